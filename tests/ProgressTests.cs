/*
 * Loads saved player progress into the game scene and checks the derived stats and HUD, then
 * covers tutorial and pause freezes, XP levelling, the one-time purchase bonus and the two ad
 * triggers (pause count and play time).
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class ProgressTests : SceneTest
{
    [Fact]
    public void SavedProgressLoadsAndTutorialPausesUntilClosed()
    {
        // healthLvl 1 raises health to 200, Skill_0_lvl 3 with Horn gives a 2.6 damage multiplier,
        // and the sting cooldown reads 24.
        PlayerPrefs.SetInt("XP", 120);
        PlayerPrefs.SetInt("PLEVEL", 3);
        PlayerPrefs.SetInt("xpCurrency", 900);
        PlayerPrefs.SetInt("healthLvl", 1);
        PlayerPrefs.SetInt("Skill_0_lvl", 3);
        PlayerPrefs.SetInt("Horn", 1);
        PlayerPrefs.SetInt("LevelCurrent", 4);
        // StartGame(false) leaves the tutorial window open, and while it shows, the game stays
        // paused: five seconds of stick neither move the bee nor consume food.
        StartGame(false);
        Assert.Equal(new[] { 120, 3, 900, 4 }, new[] { gm.playerInfo.XP, gm.playerInfo.PLEVEL, gm.playerInfo.xpCurrency, gm.playerInfo.LevelCurrent });
        Assert.Equal(200, pc.healthCurrent);
        Assert.Equal(2.6f, pc.dmg_multiplier, 3);
        Assert.Equal(24, StingBehaviour.Instance.CoolDown);
        Assert.Equal("900", gm.CurrencyText.text);
        Assert.Equal(0.12f, gm.xpBar.fillAmount, 3);

        Assert.True(gm.totObj.activeSelf);
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        Seconds(5);
        Assert.Equal(GameManager.GameState.Pause, gm.gameState);
        Assert.Equal(100, pc.foodCurrent);
        Assert.Equal(0f, pc.player.transform.position.z);

        // Closing the tutorial resumes play, so the same five seconds now move the bee and cost 2
        // food.
        CloseTutorial();
        Seconds(5);
        Assert.Equal(98, pc.foodCurrent);
        Assert.True(pc.player.transform.position.z > 1);

        // A restart comes back without the tutorial, in Play, at normal time scale.
        gm.LevelRestart();
        Host.Step();
        Assert.False(GameManager.Instance.totObj.activeSelf);
        Assert.Equal(GameManager.GameState.Play, GameManager.Instance.gameState);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void FreshStartDefaultsAndTheBonusIsPaidOnlyWhenBoughtAndOnce()
    {
        StartGame(false);
        Assert.Equal(1, gm.playerInfo.PLEVEL);
        Assert.Equal(100, pc.healthMax);
        Assert.Equal(1f, pc.dmg_multiplier);
        // The bonus is withheld while its component is disabled.
        gm.SaveTutor();
        Assert.Equal(0, gm.playerInfo.xpCurrency);

        // With tutor reset to 0 and the component enabled, the first call pays 100000 and sets
        // tutor to 1, so the second call pays nothing.
        PlayerPrefs.SetInt("tutor", 0);
        gm.GetComponent<IfYouBuyItIGiveYouMoney>().enabled = true;
        gm.SaveTutor();
        gm.SaveTutor();
        Assert.Equal(100000, gm.playerInfo.xpCurrency);
        Assert.Equal(1, PlayerPrefs.GetInt("tutor"));
    }

    [Fact]
    public void AFullXPBarRaisesTheLevelKeepingTheRestAndLevelFiveOpensTheSkills()
    {
        PlayerPrefs.SetInt("XP", 420);
        StartGame();
        // The kill pushes XP past the first level threshold; the surplus 20 is kept, and the level
        // label and bar reflect level 2.
        KillInFront(GameObject.Find("BotAnt").GetComponent<BotController>());
        Assert.Equal(2, gm.playerInfo.PLEVEL);
        Assert.Equal(20, gm.playerInfo.XP);
        Assert.Equal("2", pc.counterLEVEL.text);
        Assert.Equal(0.027f, gm.xpBar.fillAmount, 3);

        PlayerPrefs.SetInt("XP", 1245);
        PlayerPrefs.SetInt("PLEVEL", 4);
        PlayerPrefs.SetInt("xpCurrency", 1000);
        StartGame();
        UpgradeManager um = gm.GetComponent<UpgradeManager>();
        // Below level 5 the heal skill is not sold even with 1000 coins.
        um.UpgradeButton("s1");
        Assert.False(um.btnHeal.activeSelf);
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        // A second and a half of walking earns enough XP to reach level 5, after which the same
        // purchase spends all 1000 coins and shows the heal button.
        Seconds(1.5f);
        Assert.Equal(5, gm.playerInfo.PLEVEL);
        um.UpgradeButton("s1");
        Assert.True(um.btnHeal.activeSelf);
        Assert.Equal(0, gm.playerInfo.xpCurrency);
    }

    [Fact]
    public void PauseFreezesPlayAndResumeRestartsIt()
    {
        StartGame();
        // In Pause the time scale is 0, so five seconds of stick move nothing and cost no food.
        gm.ChangeState("Pause");
        gm.screenPause.SetActive(true);
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        Seconds(5);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(gm.isPause);
        Assert.Equal(0f, pc.player.transform.position.z);
        Assert.Equal(100, pc.foodCurrent);

        gm.screenPause.SetActive(false);
        // Back in Play, time runs again: the bee moves and food drops by 2.
        gm.ChangeState("Play");
        Seconds(5);
        Assert.False(gm.isPause);
        Assert.True(pc.player.transform.position.z > 1);
        Assert.Equal(98, pc.foodCurrent);
    }

    [Fact]
    public void PauseHoldsOnlyWithIsPauseAndUnknownStatesChangeNothing()
    {
        StartGame();
        // State names are case-sensitive; "pause" and "Resume" are ignored and the earlier Pause
        // holds.
        gm.ChangeState("Pause");
        gm.ChangeState("pause");
        gm.ChangeState("Resume");
        Host.Step();
        Assert.Equal(GameManager.GameState.Pause, gm.gameState);
        Assert.Equal(0f, Time.timeScale);

        // Clearing isPause lets the next frame restore time scale 1, while setting it keeps a
        // manual 0.
        gm.IsPauseFalse();
        Host.Step();
        Assert.Equal(1f, Time.timeScale);
        gm.IsPauseTrue();
        Time.timeScale = 0;
        Host.Step();
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void EveryThirdPauseShowsAnAd()
    {
        StartGame();
        int[] shown = new int[6];
        // Every call adds one to the saved "ads" counter, and an ad is requested on every third
        // call: after calls 3 and 6.
        for (int i = 0; i < 6; i++)
        {
            gm.CountPauses();
            shown[i] = gm.gb.requests;
        }
        Assert.Equal(new[] { 0, 0, 1, 1, 1, 2 }, shown);
        Assert.Equal(6, PlayerPrefs.GetInt("ads"));
    }

    [Fact]
    public void AdEveryAdsDelaySecondsOfPlayNotOfPause()
    {
        StartGame();
        // With a 2-second delay the first ad comes at 2.1 seconds of play.
        gm.adsDelay = 2;
        Seconds(2.1f);
        Assert.Equal(1, gm.gb.requests);
        gm.ChangeState("Pause");
        // Paused seconds do not count toward the delay.
        Seconds(3);
        Assert.Equal(1, gm.gb.requests);
        gm.ChangeState("Play");
        // After resuming, 1.5 seconds give no ad and another 0.6 do, since the count needs more
        // than 2 seconds of play.
        Seconds(1.5f);
        Assert.Equal(1, gm.gb.requests);
        Seconds(0.6f);
        Assert.Equal(2, gm.gb.requests);
    }
}
