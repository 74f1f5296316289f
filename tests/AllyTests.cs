/*
 * Runs the wasp's sting and the bee recruiting. Place moves the player next to a target, Host.Step
 * and Seconds let time pass, and the asserts check rewards, counters, button visibility and
 * creature states. StartSting fills the shared fields. It reads human from the trigger up front,
 * so the human can still be checked after the trigger object is destroyed. Approach writes the
 * herd points to PlayerPrefs before StartGame and stands the player two units from the neutral
 * bee.
 */
using UnityEngine;
using Xunit;

public class AllyTests : SceneTest
{
    StingBehaviour sting;
    HumanWaspTrigger wasp;
    BotController human;

    /// <summary>
    /// Puts the player dz units along +z from the target and runs one Host.Step, so the asserts
    /// that follow see the scene after it has reacted to the move.
    /// </summary>
    void Place(Transform near, float dz)
    {
        pc.player.transform.position = near.position + new Vector3(0, 0, dz);
        Host.Step();
    }

    void StartSting()
    {
        StartGame();
        sting = Find<StingBehaviour>();
        wasp = Find<HumanWaspTrigger>();
        human = wasp.bot;
    }

    [Fact]
    public void StingDivesAtTheHumanPaysAndMakesItFleeTheSecondStingKills()
    {
        StartSting();
        AudioSource shout = wasp.GetComponent<AudioSource>();
        // Four units off is close enough for the sting button to show.
        Place(human.transform, 4);
        Assert.True(sting.stingButton.activeSelf);
        sting.Sting();
        Host.Step();
        // One step after Sting, pc.enabled is false during the dive; 1.2 s later it is true again
        // and the player sits within 2 units of the human.
        Assert.False(pc.enabled);
        Seconds(1.2f);
        Assert.True(pc.enabled);
        Assert.InRange(Vector3.Distance(pc.player.transform.position, human.transform.position), 0, 2);
        // The first sting pays 35 to both XP and xpCurrency, sets the counter text to 1, makes the
        // human run and hides the button.
        Assert.Equal(35, gm.playerInfo.XP);
        Assert.Equal(35, gm.playerInfo.xpCurrency);
        Assert.Equal("1", sting.stingedText.text);
        Assert.Equal(BotState.Run, human.state);
        Assert.True(human.mustRun);
        Assert.False(sting.stingButton.activeSelf);

        // The player leaves to 30 units and comes back to 1 before the second sting.
        Place(human.transform, 30);
        Place(human.transform, 1);
        sting.Sting();
        Seconds(1.2f);
        // The second sting destroys the trigger object (Unity-style == null) and disables the
        // human; the shout has played once per sting, xpCurrency is 2 × 35 = 70 and one skill
        // point is granted.
        Assert.True(wasp == null);
        Assert.False(sting.stingButton.activeSelf);
        Assert.False(human.enabled);
        Assert.Equal(2, shout.plays);
        Assert.Equal("2", sting.stingedText.text);
        Assert.Equal(70, gm.playerInfo.xpCurrency);
        Assert.Equal(1, PlayerPrefs.GetInt("AvailableSkillPoints"));

        // The third sting, at the other human, asks for an ad 5 s later; its flight ends after 20 s.
        human = Find<HumanWaspTrigger>().bot;
        // With the first trigger destroyed, Find reaches the other human's trigger.
        Place(human.transform, 2);
        sting.Sting();
        // The two waits bracket the five-second mark: no request at 4.7 s, one at 5.7 s.
        Seconds(4.7f);
        Assert.Equal(0, gm.gb.requests);
        Seconds(1);
        Assert.Equal(1, gm.gb.requests);
        Assert.True(human.mustRun);
        Seconds(15);
        Assert.False(human.mustRun);
    }

    [Fact]
    public void HumanFleesOnlyWhenTheWaspStaysAroundAndNoTargetMeansNoSting()
    {
        StartSting();
        // With no human near, Sting leaves pc enabled, so no dive starts.
        sting.Sting();
        Host.Step();
        Assert.True(pc.enabled);

        Place(human.transform, 2);
        Assert.True(sting.stingButton.activeSelf);
        // One second beside the human and then leaving to 30 units hides the button, and a Sting
        // from there does nothing; twelve seconds later the human still is not running.
        Seconds(1);
        Place(human.transform, 30);
        Assert.False(sting.stingButton.activeSelf);
        sting.Sting();
        Host.Step();
        Assert.True(pc.enabled);
        Seconds(12);
        Assert.NotEqual(BotState.Run, human.state);

        // Staying two units away, one step at a time and at most 650 steps, ends with the human
        // running, and this flight pays no XP.
        for (int i = 0; i < 650 && human.state != BotState.Run; i++) Place(human.transform, 2);
        Assert.Equal(BotState.Run, human.state);
        Assert.Equal(0, gm.playerInfo.XP);
    }

    allyScript Approach(int herd)
    {
        // Set before StartGame, so the herd points are in place when the scene starts.
        PlayerPrefs.SetInt("allyAmount", herd);
        StartGame();
        allyScript bee = GameObject.Find("NeutralBee").GetComponent<allyScript>();
        Place(bee.transform, 2);
        return bee;
    }

    [Fact]
    public void RecruitedBeeBreedsAChildAndBothFollowThePlayer()
    {
        allyScript bee = Approach(2);
        neutralToAlly recruit = Find<neutralToAlly>();
        Assert.True(recruit.btnGetAlly.activeSelf);
        // The first GetOverHere recruits: the bee is tagged ally, and allyAmount goes from the 2
        // set in Approach to 1.
        recruit.GetOverHere();
        Assert.Equal("ally", bee.tag);
        Assert.True(bee.isAlly);
        Assert.Equal(1, gm.playerInfo.allyAmount);
        Assert.Equal(1, gm.playerInfo.MyAlly);

        Seconds(0.5f);
        // Half a second later the same call breeds instead: BeeChild(Clone) appears offset (2, 0,
        // 2) from the bee at scale 0.6, allyAmount stays 1 and hChild keeps the neutral tag.
        Assert.True(recruit.btnGetChild.activeSelf);
        recruit.GetOverHere();
        Host.Step();
        allyScript child = GameObject.Find("BeeChild(Clone)").GetComponent<allyScript>();
        Assert.Equal(bee.transform.position + new Vector3(2, 0, 2), child.transform.position);
        Assert.Equal(0.6f, child.transform.localScale.x, 3);
        Assert.True(child.isAlly && child.CompareTag("ally"));
        Assert.Equal(1, gm.playerInfo.MyChildren);
        Assert.Equal(1, gm.playerInfo.MyAlly);
        Assert.Equal(1, gm.playerInfo.allyAmount);
        Assert.Equal(0, gm.playerInfo.childAmount);
        Assert.Equal("neutral", recruit.hChild.tag);

        Vector3 far = new Vector3(40, 1, -40);
        // With the player moved straight to (40, 1, -40), both bees follow and are within 8.5
        // units of it after 5 s.
        pc.player.transform.position = far;
        Seconds(5);
        Assert.InRange(Vector3.Distance(bee.transform.position, far), 0, 8.5f);
        Assert.InRange(Vector3.Distance(child.transform.position, far), 0, 8.5f);
        // Standing on the child does not offer breeding again.
        Place(child.transform, 0);
        Assert.False(recruit.btnGetChild.activeSelf);
    }

    [Fact]
    public void WithoutHerdPointsAtLevel5TheBeeOnlyShowsTheHint()
    {
        // At PLEVEL 5 with no herd points, the recruit button stays hidden and only the hint text
        // and AllyCanvas(Clone) appear; GetOverHere then changes nothing.
        PlayerPrefs.SetInt("PLEVEL", 5);
        allyScript bee = Approach(0);
        neutralToAlly recruit = Find<neutralToAlly>();
        Assert.False(recruit.btnGetAlly.activeSelf);
        Assert.Equal("Increase your herd points to recruit new bear", recruit.textLvl.GetComponent<UnityEngine.UI.Text>().text);
        Assert.NotNull(GameObject.Find("AllyCanvas(Clone)"));
        recruit.GetOverHere();
        Assert.Equal("neutral", bee.tag);
        Assert.False(bee.isAlly);
    }

    [Fact]
    public void AlliesAttackOnlyAggressiveCreaturesNearby()
    {
        allyScript bee = Approach(1);
        Find<neutralToAlly>().GetOverHere();
        BotController spider = GameObject.Find("BotSpider").GetComponent<BotController>();
        // A spider five units off and 0.8 up that nobody has attacked keeps its 40 health for 3 s
        // beside the recruited bee.
        spider.transform.position = bee.transform.position + new Vector3(5, 0.8f, 0);
        Seconds(3);
        Assert.Equal(40f, spider.healthCurrent);

        Put(spider.gameObject);
        // Once the player attacks it, its health falls below 30 within 10 s.
        pc.PlayerAttack();
        Seconds(10);
        Assert.True(spider.healthCurrent < 30);
    }
}
