/*
 * Checks that a click in a story scene shows a black panel and loads the next scene after three
 * seconds of game time, so scenes 4, 5 and 6 lead on to the level and scene 3 returns to the menu.
 */
using UnityEngine;
using Xunit;

public class StoryTests : Play
{
    [Theory]
    [InlineData(4, 5)]
    [InlineData(5, 6)]
    [InlineData(6, 1)]
    [InlineData(3, 0)]
    public void A_click_fades_to_black_and_loads_the_next_scene_3_seconds_later(int scene, int next)
    {
        Load(scene);
        Assert.Equal(0, Count("PanelFadedBlack"));
        Engine.Click();
        Program.Frame();
        Assert.Equal(1, Count("PanelFadedBlack"));
        Program.Run(2.9f);
        Assert.Equal(scene, Engine.sceneIndex);
        Program.Run(0.2f);
        Assert.Equal(next, Engine.sceneIndex);
    }

    [Fact]
    public void The_wait_stalls_while_time_is_paused()
    {
        Load(4);
        Engine.Click();
        Program.Frame();
        // With the time scale at 0, five seconds pass without the scene changing.
        Time.timeScale = 0;
        Program.Run(5);
        Assert.Equal(4, Engine.sceneIndex);
        Time.timeScale = 1;
        Program.Run(3.1f);
        Assert.Equal(5, Engine.sceneIndex);
    }
}
