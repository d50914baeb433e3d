/*
 * Loads the level scene and steps simulated time with Program.Run and Program.Frame to check its
 * oxygen and health bars, camera, pause menu and start-up panel against the starting values of 120
 * oxygen and 100 health.
 */
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
    [Fact]
    public void Oxygen_drains_and_its_methods_change_it()
    {
        Load(1);
        Oxygen oxygen = Find<Oxygen>();
        // Two seconds drain the starting 120 oxygen to 118; taking 30 and then 8 leaves 80.
        Program.Run(2);
        Assert.Equal(118, oxygen.currentoxygen, 0.1);
        oxygen.OxygenHurt(30);
        oxygen.OxygenExhausted(8);
        Assert.Equal(80, oxygen.currentoxygen, 0.1);
        oxygen.AddOxygen(5);
        Assert.Equal(85, oxygen.currentoxygen, 0.1);
        // The raise lifts the maximum from 120 to 130 and refills oxygen to it; a frame runs
        // before the slider is read.
        oxygen.AddmaxOxygen(10);
        Program.Frame();
        Assert.Equal(130, oxygen.slider.maxValue);
        Assert.Equal(oxygen.currentoxygen, oxygen.slider.value);
        Assert.Equal(130, oxygen.currentoxygen, 0.1);
    }

    [Fact]
    public void Oxygen_is_clamped_at_its_maximum_and_floored_at_0()
    {
        Load(1);
        Oxygen oxygen = Find<Oxygen>();
        // Adding 50 to a full 120 stays at 120, and taking 500 stops at 0 instead of going
        // negative.
        oxygen.AddOxygen(50);
        Assert.Equal(120, oxygen.currentoxygen);
        oxygen.OxygenHurt(500);
        Program.Frame();
        Assert.Equal(0, oxygen.currentoxygen);
    }

    [Fact]
    public void Health_drops_10_every_1_5_seconds_without_oxygen_and_its_methods_change_it()
    {
        Load(1);
        HPBar health = Find<HPBar>();
        Program.Run(1);
        Assert.Equal(100, health.currenthp);
        // Once oxygen is empty, the first 10 health comes off within 1.1 seconds and the next 10
        // after 1.5 more.
        Find<Oxygen>().OxygenHurt(500);
        Program.Run(1.1f);
        Assert.Equal(90, health.currenthp);
        Program.Run(1.5f);
        Assert.Equal(80, health.Slider.value);
        health.Hphurt(30);
        Assert.Equal(50, health.currenthp);
        health.AddHp(5);
        Assert.Equal(55, health.currenthp);
        // No frame runs before the slider is read, so the raise to 110 must reach the slider at
        // once.
        health.AddmaxHp(10);
        Assert.Equal(110, health.maxhp);
        Assert.Equal(110, health.Slider.value);
    }

    [Fact]
    public void Health_is_clamped_at_its_maximum_and_floored_at_0()
    {
        Load(1);
        HPBar health = Find<HPBar>();
        health.AddHp(50);
        Assert.Equal(100, health.currenthp);
        health.Hphurt(500);
        Program.Frame();
        Assert.Equal(0, health.currenthp);
        Assert.Equal(0, health.Slider.value);
    }

    [Fact]
    public void Camera_keeps_its_offset_easing_after_the_player_and_stays_while_the_player_is_inactive()
    {
        Load(1);
        Transform camera = Find<CameraFollow>().transform;
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        player.transform.position = new Vector3(4, 2, 0);
        // One frame moves the camera only part of the way to x 4; three seconds bring it to (4, 2)
        // with its z of -10.
        Program.Frame();
        Assert.InRange(camera.position.x, 0.001f, 3.9f);
        Program.Run(3);
        Assert.Equal(4, camera.position.x, 0.01);
        Assert.Equal(2, camera.position.y, 0.01);
        Assert.Equal(-10, camera.position.z, 0.01);
        player.SetActive(false);
        player.transform.position = new Vector3(-4, 0, 0);
        Program.Run(1);
        Assert.Equal(4, camera.position.x, 0.01);
    }

    [Fact]
    public void Pause_stops_game_time_and_resume_and_menu_run_it_again()
    {
        Load(1);
        Oxygen oxygen = Find<Oxygen>();
        Press("Pause");
        Assert.Equal(1, Count("PanelPause"));
        float held = oxygen.currentoxygen;
        // While paused, oxygen holds and only one enemy exists; 3.1 seconds after resuming, a
        // second enemy has spawned.
        Program.Run(5);
        Assert.Equal(held, oxygen.currentoxygen);
        Assert.Equal(1, Count("Enemy1") + Count("Enemy2"));
        Press("Resume");
        Assert.Equal(0, Count("PanelPause"));
        Program.Run(3.1f);
        Assert.True(oxygen.currentoxygen < held);
        Assert.Equal(2, Count("Enemy1") + Count("Enemy2"));
        Press("Pause");
        // Leaving for the menu must also set the time scale back to 1, or the menu would run with
        // time stopped.
        Press("menu");
        Assert.Equal("NewMainmanu", Engine.sceneName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void The_game_end_fade_in_panel_is_hidden_at_start()
    {
        // Engine.Load skips the first frame that Load runs, so the panel can be counted before
        // start hides it.
        Engine.Load(1);
        Assert.Equal(1, Count("PanelFadein"));
        Program.Frame();
        Assert.Equal(0, Count("PanelFadein"));
    }
}
