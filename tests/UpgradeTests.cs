/*
 * Buys stat levels, skills and skill points through UpgradeManager and the skill-point window,
 * checking prices, caps and effects on health, damage, cooldowns, speed and herd size, and that
 * purchases persist after a reload.
 */
using UnityEngine;
using Xunit;

public class UpgradeTests : SceneTest
{
    UpgradeManager um;

    /// <summary>
    /// Coins and player level are stored before the scene starts so the managers read them on load.
    /// </summary>
    void Begin(int coins, int plevel = 1)
    {
        PlayerPrefs.SetInt("xpCurrency", coins);
        PlayerPrefs.SetInt("PLEVEL", plevel);
        StartGame();
        um = gm.GetComponent<UpgradeManager>();
    }

    /// <summary>
    /// The window starts inactive and is found among inactive children; activating it and stepping
    /// one frame lets it refresh its texts and buttons.
    /// </summary>
    SP_upgradeMenu OpenWindow()
    {
        SP_upgradeMenu sp = GameObject.Find("Canvas").GetComponentInChildren<SP_upgradeMenu>(true);
        Assert.False(sp.gameObject.activeSelf);
        sp.gameObject.SetActive(true);
        Host.Step();
        return sp;
    }

    /// <summary>
    /// Places a spider 1.5 units ahead and attacks once; starting from 40, the remaining health
    /// shows the damage dealt.
    /// </summary>
    float HitSpider()
    {
        BotController spider = Put(GameObject.Find("BotSpider"), 1.5f).GetComponent<BotController>();
        pc.PlayerAttack();
        return spider.healthCurrent;
    }

    [Fact]
    public void CoinsBuyAStatLevelAndASkillThatStayAfterReload()
    {
        // The first health level costs 250 (1300 to 1050) and raises both maximum and current
        // health from 100 to 200.
        Begin(1300, 5);
        Assert.Equal("250", um.healthCountText.text);
        um.UpgradeButton("hp");
        Assert.Equal(1050, gm.playerInfo.xpCurrency);
        Assert.Equal(200, pc.healthMax);
        Assert.Equal(200, pc.healthCurrent);
        // At level 5 the heal skill costs 1000, leaving 50, and hides its price text.
        um.UpgradeButton("s1");
        Assert.Equal(50, gm.playerInfo.xpCurrency);
        Assert.True(um.btnHeal.activeSelf);
        Assert.False(um.SkillsCostTexts[0].activeSelf);

        gm.LevelRestart();
        StartGame(false);
        um = gm.GetComponent<UpgradeManager>();
        // After reload the next health level shows 400, and one of ten levels fills the bar to
        // 0.1.
        Assert.Equal("400", um.healthCountText.text);
        Assert.Equal(0.1f, um.barHealthUpgrade.fillAmount, 3);
        Assert.Equal(200, pc.healthMax);
        Assert.Equal(50, gm.playerInfo.xpCurrency);
        Assert.True(um.btnHeal.activeSelf);
    }

    [Fact]
    public void PurchasesWithoutCoinsOrLevelFiveChangeNothing()
    {
        Begin(199);
        // 199 coins are short of every stat level, and an unknown name like "xx" is ignored.
        foreach (string name in new[] { "hp", "ag", "fd", "xx" }) um.UpgradeButton(name);
        Assert.Equal(199, gm.playerInfo.xpCurrency);
        Assert.Equal(0, um.healthLvl + um.agilityLvl + um.foodLvl);
        Begin(20000);
        // At player level 1 even 20000 coins buy no skill or horn.
        foreach (string name in new[] { "s1", "s2", "s3", "Horn" }) um.UpgradeButton(name);
        Assert.Equal(20000, gm.playerInfo.xpCurrency);
        Assert.False(um.btnHeal.activeSelf || um.btnSwipe.activeSelf || um.btnSearch.activeSelf);
        Assert.Equal(1f, pc.dmg_multiplier);
    }

    [Fact]
    public void StatsStopAtLevelTenAndSkillsSellOnce()
    {
        // A stat at level 10 shows "bought", keeps health at 1100 and refuses further purchases.
        PlayerPrefs.SetInt("healthLvl", 10);
        Begin(30000, 26);
        Assert.Equal("bought", um.healthCountText.text);
        um.UpgradeButton("hp");
        Assert.Equal(1100, pc.healthMax);
        Assert.Equal(30000, gm.playerInfo.xpCurrency);

        // The horn doubles the damage multiplier, so one hit on the spider deals 20.
        um.UpgradeButton("Horn");
        Assert.Equal(2f, pc.dmg_multiplier);
        Assert.Equal(40 - 20f, HitSpider(), 3);
        um.UpgradeButton("Horn");
        um.UpgradeButton("s3");
        um.UpgradeButton("s3");
        // The horn (10000) and the third skill (3000) are each charged once despite repeated
        // calls.
        Assert.Equal(30000 - 10000 - 3000, gm.playerInfo.xpCurrency);
        Assert.True(um.btnSearch.activeSelf);
    }

    [Fact]
    public void DamagePointHitsHarderDashPointShortensSkillCooldownsNotTheSting()
    {
        PlayerPrefs.SetInt("AvailableSkillPoints", 2);
        PlayerPrefs.SetInt("skillHeal", 1);
        Begin(0);
        SP_upgradeMenu sp = OpenWindow();
        Assert.Equal("Available Skill Points (SP): 2", sp.Text_AvailableSkillPoints.text);
        Assert.True(sp.Button_UpgradeDamage.interactable);
        // A damage point uses one of two points; the next needs 2 while 1 remains, so the button
        // turns off.
        sp.BTN_UpgradeSkill(0);
        Assert.Equal("Available Skill Points (SP): 1", sp.Text_AvailableSkillPoints.text);
        Assert.Equal("2 SP", sp.Text_SpNeedDamage.text);
        Assert.False(sp.Button_UpgradeDamage.interactable);

        // One damage point turns a 10-point hit into 11.
        Assert.Equal(40 - 11f, HitSpider(), 3);
        btnCd cd = Find<StingBehaviour>().coolDownButton;
        // The sting's timer is shortened from 60 to 28 here, and the dash point leaves that
        // unchanged.
        cd.SetTimer(60);
        Assert.Equal(28f, cd.startTimer, 3);

        // Standing 4 units from the human bot brings the sting's cooldown button into the active
        // hierarchy.
        pc.player.transform.position = GameObject.Find("BotHuman").transform.position + new Vector3(0, 0, 4);
        Host.Step();
        Assert.True(cd.gameObject.activeInHierarchy);
        // The dash point shortens the heal cooldown from 20 to 19.
        sp.BTN_UpgradeSkill(2);
        btnCd heal = pc.btnHeal.GetComponentInChildren<btnCd>();
        heal.SetTimer(20);
        Assert.Equal(19f, heal.startTimer, 3);
        cd.SetTimer(60);
        Assert.Equal(28f, cd.startTimer, 3);
    }

    [Fact]
    public void BoughtPointsRaiseSpeedAndHerd()
    {
        PlayerPrefs.SetInt("AvailableSkillPoints", 1);
        Begin(1000);
        SP_upgradeMenu sp = OpenWindow();
        // One speed point raises runSpeed to 10.5 and uses the only point, disabling the herd
        // button.
        sp.BTN_UpgradeSkill(1);
        Host.Step();
        Assert.Equal(10.5f, pc.runSpeed, 3);
        Assert.False(sp.Button_UpgradeHerd.interactable);

        // Buying a point costs all 1000 coins and saves the new balance of 0.
        sp.BTN_BuyExp();
        Assert.Equal(0, gm.playerInfo.xpCurrency);
        Assert.Equal(0, PlayerPrefs.GetInt("xpCurrency"));
        Assert.True(sp.Button_UpgradeHerd.interactable);
        sp.BTN_UpgradeSkill(3);
        Assert.Equal(1, gm.playerInfo.allyAmount);
        Assert.Equal("1", sp.HerdMaxAmount.text);
        // With 0 coins the second purchase adds no point, so the saved count stays 0.
        sp.BTN_BuyExp();
        Assert.Equal(0, PlayerPrefs.GetInt("AvailableSkillPoints"));
    }

    [Fact]
    public void SkillButtonsNeedMorePointsThanTheLevelAndStopAtTen()
    {
        PlayerPrefs.SetInt("AvailableSkillPoints", 2);
        PlayerPrefs.SetInt("Skill_1_lvl", 10);
        PlayerPrefs.SetInt("Skill_3_lvl", 2);
        Begin(0);
        SP_upgradeMenu sp = OpenWindow();
        Assert.True(sp.Button_UpgradeDamage.interactable);
        // Speed at level 10 reads MAX and stays disabled.
        Assert.Equal("MAX", sp.Text_SpNeedSpeed.text);
        Assert.False(sp.Button_UpgradeSpeed.interactable);
        // Herd at level 2 needs 3 points, more than the 2 available, so it is disabled; its bar
        // reads 2 of 10.
        Assert.Equal("3 SP", sp.Text_SpNeedHerd.text);
        Assert.False(sp.Button_UpgradeHerd.interactable);
        Assert.Equal(0.2f, sp.Bar_Herd.fillAmount, 3);
    }
}
