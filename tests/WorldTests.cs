/*
 * Integration tests that start the game scene, advance simulated time and check food and animal
 * spawning and mission progress and rewards through scene objects. Food is counted only within one
 * unit of a point and only when parented under "_Bots". Kills go through the base class's
 * KillInFront. Random.InitState is called right before GetMission so any random draws it makes are
 * repeatable.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : SceneTest
{
    static readonly Vector3 Point0 = new Vector3(40, 1, 0);

    static int FoodAt(Vector3 p)
    {
        // sqrMagnitude < 1 means a distance under one unit, so only food sitting on the point is
        // counted.
        return GameObject.FindGameObjectsWithTag("food").Count(f => (f.transform.position - p).sqrMagnitude < 1 && f.transform.parent.name == "_Bots");
    }

    void Kill(string name)
    {
        KillInFront(GameObject.Find(name).GetComponent<BotController>());
    }

    [Fact]
    public void SpawnPointsFillTheRingWithOneFlowerEachAndAnimalsUpToTheRadarCap()
    {
        StartGame();
        Assert.Equal(6, GameObject.FindGameObjectsWithTag("Animal").Length);
        Seconds(3);
        // After three seconds the animal count must equal the length of Radar's gr array.
        Assert.Equal(Find<Radar>().gr.Length, GameObject.FindGameObjectsWithTag("Animal").Length);
        foreach (SpawnBot point in Object.FindObjectsOfType<SpawnBot>())
        {
            Assert.Equal(1, FoodAt(point.transform.position));
        }
    }

    [Fact]
    public void PointsCloserThan30OrFartherThan120DoNotSpawn()
    {
        StartGame();
        Seconds(1);
        // The existing flower is removed so that later counts can only see a respawn.
        Object.Destroy(GameObject.FindGameObjectsWithTag("food").First(f => (f.transform.position - Point0).sqrMagnitude < 1));
        // The player is 10 units away, inside the 30-unit minimum, so nothing should spawn.
        pc.player.transform.position = Point0 + new Vector3(0, 0, 10);
        Seconds(1);
        Assert.Equal(0, FoodAt(Point0));
        // At 260 units the player is beyond the 120-unit maximum.
        pc.player.transform.position = new Vector3(300, 1, 0);
        Seconds(1);
        Assert.Equal(0, FoodAt(Point0));

        // The origin is 40 units from Point0, within range, so the flower comes back.
        pc.player.transform.position = new Vector3(0, 1, 0);
        Seconds(1);
        Assert.Equal(1, FoodAt(Point0));
    }

    [Fact]
    public void KillMissionCountsOnlyLaterKillsAndPaysOnce()
    {
        StartGame();
        MissionManager mm = gm.GetComponent<MissionManager>();
        Kill("BotBee");
        Random.InitState(1);
        mm.GetMission(2, "creatures");
        Assert.Equal("Defent 2 creatures", mm.misText.text);
        Assert.Equal("250", mm.misCountText.text);

        Kill("BotSpider");
        // The bee was killed before the mission started, so only the spider counts.
        Assert.Equal("1/2", mm.misProgress.text);
        Assert.Equal(45 + 35, gm.playerInfo.xpCurrency);
        Kill("BotAnt");
        // The ant adds 100, and the 250 reward is paid once when the count reaches two.
        Assert.Equal(45 + 35 + 100 + 250, gm.playerInfo.xpCurrency);
        Assert.Equal(45 + 35 + 100 + 250, gm.playerInfo.XP);
        Assert.Equal("No task", mm.misText.text);
        Assert.Equal("?/?", mm.misProgress.text);
    }

    [Fact]
    public void CollectMissionCountsItemsEatenOrBankedInFrontAndPaysOnce()
    {
        StartGame();
        Seconds(1);
        MissionManager mm = gm.GetComponent<MissionManager>();
        Random.InitState(14);
        mm.GetMission(1, "");
        Assert.Equal("Collected 5 objects", mm.misText.text);
        for (int i = 0; i < 5; i++)
        {
            Put(i < 2 ? "Nektar" : "food");
            // Even steps eat the item and odd steps bank it; both must count.
            if (i % 2 == 0) pc.PlayerFood(); else pc.PlayerXP();
            Host.Step(2);
            // The fifth item completes the mission, so progress resets instead of showing 5/5.
            Assert.Equal(i < 4 ? (i + 1) + "/5" : "?/?", mm.misProgress.text);
        }
        Assert.Equal(500, gm.playerInfo.xpCurrency);
        Assert.Equal("No task", mm.misText.text);
    }

    [Fact]
    public void MissionPaysNothingUntilDoneAndIdZeroClearsTheCounters()
    {
        StartGame();
        MissionManager mm = gm.GetComponent<MissionManager>();
        Kill("BotSpider");
        Assert.Equal(1, mm.killCurrent);
        // Id zero resets the kill counter.
        mm.GetMission(0, "");
        Assert.Equal(0, mm.killCurrent);

        mm.GetMission(3, "");
        Kill("BotAnt");
        mm.SetMission();
        Host.Step();
        Assert.Equal(3, mm.myMisId);
        // Mission 3 is unfinished, so only the two kill rewards are in xpCurrency.
        Assert.Equal(35 + 100, gm.playerInfo.xpCurrency);
    }
}
