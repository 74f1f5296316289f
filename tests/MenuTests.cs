/*
 * Drives the menu scene through its level slots, mode buttons and return paths, checking which
 * panel shows, which slots saved progress unlocks and what level and mode the game scene receives.
 */
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void MenuShowsModesUnlocksSavedLevelsAndStartsThePickedLevel()
    {
        // A saved current level of 3 leaves slot index 2 open and index 3 locked, and MaxOpenLevel
        // is written as 3.
        PlayerPrefs.SetInt("LevelCurrent", 3);
        Load("menu");
        MenuManager menu = Find<MenuManager>();
        Assert.True(menu.modes.activeSelf);
        Assert.False(menu.lvls.activeSelf);
        Assert.False(menu.locked[2].activeSelf);
        Assert.True(menu.locked[3].activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("MaxOpenLevel"));

        menu.LoadLevel(3);
        Host.Step();
        Assert.Equal("game", Application.loadedLevelName);
        Assert.Equal(3, GameManager.Instance.playerInfo.LevelCurrent);
        Assert.Equal(0, GameManager.Instance.playerInfo.GameMode);
    }

    [Fact]
    public void LockedLevelIsIgnored()
    {
        Load("menu");
        Find<MenuManager>().LoadLevel(2);
        Host.Step();
        Assert.Equal("menu", Application.loadedLevelName);
        // Without saved progress slot 2 stays locked, so the call neither changes scene nor writes
        // LevelCurrent.
        Assert.False(PlayerPrefs.HasKey("LevelCurrent"));
    }

    [Fact]
    public void BackToMenuWithLevelListOpensItOnce()
    {
        StartGame();
        gm.LoadMenu(1);
        Host.Step();
        MenuManager menu = Find<MenuManager>();
        Assert.True(menu.lvls.activeSelf);
        Assert.False(menu.modes.activeSelf);

        // The first menu load consumes the level-list request, so a plain reload shows the modes
        // panel again.
        Load("menu");
        Assert.True(Find<MenuManager>().modes.activeSelf);
    }

    [Fact]
    public void SurvivalLoadsTheGameInModeOne()
    {
        Load("menu");
        Find<MenuManager>().LoadSurvival();
        Host.Step();
        Assert.Equal("game", Application.loadedLevelName);
        Assert.Equal(1, GameManager.Instance.playerInfo.GameMode);
    }
}
