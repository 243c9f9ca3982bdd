/*
 * Checks that a started scene, after one second, shows the terms window, a 1440 by 810 screen and
 * 0/6 on each of the four level counters.
 */
using UnityEngine;
using Xunit;

public class StartTests : Scene
{
    [Fact]
    public void SceneStartsWithTermsOfServiceAndResizedWindow()
    {
        Start();
        Do("wait 1");

        Assert.True(Shown("Terms of Service Window"));
        Assert.Equal(1440, Screen.width);
        Assert.Equal(810, Screen.height);
        for (int level = 0; level < 4; level++)
        {
            Assert.Equal("<color=#ffffff>0/6</color>", Text($"Level {level} Variable Counter"));
        }
    }
}
