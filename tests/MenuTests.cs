/*
 * Presses named buttons in the main menu (scene 0) and the shop (scene 2), then checks the scene
 * index, the coin count shown and the maxima saved in PlayerPrefs that the level (scene 1) starts
 * from.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : Play
{
    /// <summary>
    /// Single throws unless exactly one slider has this name, so a missing or duplicated bar fails
    /// the test.
    /// </summary>
    static Slider Bar(string name) => Object.FindObjectsOfType<Slider>().Single(s => s.gameObject.name == name);

    [Fact]
    public void Play_loads_the_first_story_scene()
    {
        Load(0);
        Press("PlayGame");
        Assert.Equal(4, Engine.sceneIndex);
    }

    [Fact]
    public void Shop_opens_and_its_buttons_go_back_to_the_menu()
    {
        Load(0);
        Press("Shopmammba");
        Assert.Equal(2, Engine.sceneIndex);
        Press("Damdungdamdai");
        Assert.Equal(0, Engine.sceneIndex);
        Load(2);
        Press("assasinngonigga");
        Assert.Equal(0, Engine.sceneIndex);
    }

    [Fact]
    public void Coins_show_on_menu_and_shop_and_last_across_scenes()
    {
        Load(0);
        // The menu shows the 0 coins the test base sets; after Cheats it shows 500, and the shop
        // shows the same count once loaded.
        Assert.Equal("0", Find<TextMeshProUGUI>().text);
        Press("Cheats");
        Assert.Equal("500", Find<TextMeshProUGUI>().text);
        Press("Shopmammba");
        Program.Frame();
        Assert.Equal("500", Find<TextMeshProUGUI>().text);
    }

    [Theory]
    [InlineData("BuyHealth", "PlayerMaxHP", "Health", 110)]
    [InlineData("BuyAir", "MaxOxygen", "Oxygen", 130)]
    public void Purchase_spends_50_and_raises_the_saved_maximum_the_level_starts_from(string button, string key, string bar, int raised)
    {
        CoinKeeper.CoinRemaining = 60;
        Load(2);
        Press(button);
        Assert.Equal(10, CoinKeeper.CoinRemaining);
        // The restart comes after the purchase, so the new maximum must outlive it and be read
        // back through PlayerPrefs; the default of 0 fails the check if the key was never saved.
        Engine.Restart();
        Assert.Equal(raised, PlayerPrefs.GetInt(key, 0));
        Load(1);
        Assert.Equal(raised, Bar(bar).maxValue);
        Assert.Equal(raised, Bar(bar).value, 0.1);
    }

    [Fact]
    public void Purchase_is_refused_below_50_coins()
    {
        CoinKeeper.CoinRemaining = 49;
        Load(2);
        Press("BuyHealth");
        Press("BuyAir");
        Assert.Equal(49, CoinKeeper.CoinRemaining);
        // The defaults equal the starting maxima, so these pass whether the keys are absent or
        // still hold the original values.
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerMaxHP", 100));
        Assert.Equal(120, PlayerPrefs.GetInt("MaxOxygen", 120));
    }

    [Fact]
    public void Reset_returns_the_level_to_100_health_and_120_oxygen()
    {
        CoinKeeper.CoinRemaining = 100;
        Load(2);
        Press("BuyHealth");
        Press("BuyAir");
        Load(0);
        Press("SetZero");
        Engine.Restart();
        Load(1);
        Assert.Equal(100, Bar("Health").maxValue);
        Assert.Equal(120, Bar("Oxygen").maxValue);
    }

    [Theory]
    [InlineData(0, "ExitGame")]
    [InlineData(1, "Exit")]
    public void Quit_ends_the_game(int scene, string button)
    {
        Load(scene);
        Press(button);
        Assert.True(Engine.quit);
    }
}
