/* Stand-in for the two Win32 window calls of MainStageWindowHandler (and IsIconic, which the
   player's `show` reads): there is one window, and it is reported on standard output. */
#include <stdio.h>

static int minimized;

void *GetActiveWindow(void) { return &minimized; }

int ShowWindow(void *window, int command)
{
    minimized = command == 6;
    printf("window: %s\n", minimized ? "minimized" : "shown");
    fflush(stdout);
    return 1;
}

int IsIconic(void *window) { return minimized; }
