using System;
using UnityEngine;
using System.Runtime.InteropServices;

public class MainStageWindowHandler : MonoBehaviour
{
    [DllImport("user32.dll")]
    private static extern IntPtr GetActiveWindow(); // should find the specific window's pointer via checking active ones 

    [DllImport("user32.dll")]
    private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

    // Close the window, stopping all background processes
    public void Close()
    {
        // Application.Quit has no effect inside the Editor.
        Application.Quit();
    }
    /// <summary>
    /// Uses Win32 calls, so this only works on Windows. GetActiveWindow returns the active window
    /// of the calling thread.
    /// </summary>
    public void Minimize()
    {
        // 6 is the Win32 ShowWindow command that minimizes the window.
        int SW_MINIMIZE = 6;
        ShowWindow(GetActiveWindow(), SW_MINIMIZE);
    }

    private bool IsDistroSupported(string distro)
    {
        // Supported distros: Ubuntu, Debian, Fedora, Arch, LinuxMint
        return distro == "Ubuntu" || distro == "Debian" || distro == "Fedora" || distro == "Arch" || distro == "LinuxMint";
    }
}
