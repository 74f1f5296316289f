/*
 * Checks creature behaviour in the started scene: wandering and turning, biting and chasing after
 * a hit, going for the tower, paying for and counting kills, removal of bodies and of far
 * creatures, and the boss fight. Bot finds a creature by name prefix and isPlayer flag. Place sets
 * the creature at height 1 with a yaw. Each test then runs Host.Step or Seconds and reads health,
 * XP and rotation.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CreatureTests : SceneTest
{
    /// <summary>
    /// Returns the first BotController whose name starts with name and whose isPlayer matches, so
    /// the flag can pick between creatures with the same prefix; with no match the test fails with
    /// the message built here.
    /// </summary>
    BotController Bot(string name, bool isPlayer = true)
    {
        foreach (BotController b in Object.FindObjectsOfType<BotController>())
            if (b.name.StartsWith(name) && b.isPlayer == isPlayer) return b;
        throw new Xunit.Sdk.XunitException("no " + name + " with isPlayer " + isPlayer);
    }

    /// <summary>
    /// Fixes y at 1; yaw 0 faces +z and 180 faces -z. Returns the same component so the call can
    /// sit inside an assignment.
    /// </summary>
    static T Place<T>(T bot, float x, float z, float yaw = 0) where T : Component
    {
        bot.transform.position = new Vector3(x, 1, z);
        bot.transform.rotation = Quaternion.Euler(0, yaw, 0);
        return bot;
    }

    /// <summary>
    /// Alpha of the FadeRed image, above 0.5 right after a bite.
    /// </summary>
    static float Red { get { return GameObject.Find("FadeRed").GetComponent<Image>().color.a; } }

    [Fact]
    public void CreatureWandersAndTurnsAwayFromAnObstacleAndABorder()
    {
        StartGame();
        // Started at (18.5, 27.5) facing +z, the bee has moved past z 27.9 and turned to a yaw
        // between 10 and 20 degrees within 0.5 s.
        BotController bee = Place(Bot("BotBee"), 18.5f, 27.5f);
        Seconds(0.5f);
        Assert.InRange(bee.transform.eulerAngles.y, 10, 20);
        Assert.True(bee.transform.position.z > 27.9f);

        BotController ant = Bot("BotAnt");
        Put(ant.gameObject);
        pc.PlayerAttack();
        Host.Step();
        Assert.True(ant.agressive);
        // An angered ant put at z 104.6 turns to yaw 180 after one step and stops being
        // aggressive.
        Place(ant, 0, 104.6f);
        Host.Step();
        Assert.Equal(180, ant.transform.eulerAngles.y, 1);
        Assert.False(ant.agressive);
        Assert.Equal(90, ant.healthMax);
    }

    [Fact]
    public void HitCreatureShowsItsHealthChasesAndBitesThePlayer()
    {
        StartGame();
        BotController bee = Place(Bot("BotBee"), 0, 1.2f);
        Host.Step();
        pc.PlayerAttack();
        Host.Step();
        // After one hit the health bar scale is 50/60 ≈ 0.833; the bee bites at once (100 → 97)
        // and again within 1.6 s (→ 94).
        Assert.Equal(50f / 60, bee.GetComponentInChildren<HealthIndicator>().ind.localScale.x, 3);
        Assert.Equal(97, pc.healthCurrent);
        Assert.True(Red > 0.5f);
        Seconds(1.6f);
        Assert.Equal(94, pc.healthCurrent);

        // With the player moved to z -8, the angered bee follows: after 3 s it is between z -5 and
        // -1, facing -z.
        pc.player.transform.position = new Vector3(0, 1, -8);
        Seconds(3);
        Assert.InRange(bee.transform.position.z, -5, -1);
        Assert.Equal(180, bee.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void UnhurtCreatureWalksPastThePlayerWithoutBiting()
    {
        StartGame();
        // Facing -z from z 2 and never hit, the bee walks past without biting, so health stays
        // 100.
        Place(Bot("BotBee"), 0, 2, 180);
        Seconds(3);
        Assert.Equal(100, pc.healthCurrent);
    }

    [Fact]
    public void TowerTargetingCreatureDamagesTheTowerNotTheBee()
    {
        StartGame();
        // isPlayer false picks the spider that goes for the tower: once hit and placed at z -3,
        // Healht reads 99 and TextTowerAttack shows, while the player keeps 100 health.
        BotController spider = Bot("BotSpider", false);
        Put(spider.gameObject);
        pc.PlayerAttack();
        Host.Step();
        Place(spider, 0, -3);
        Host.Step();
        Assert.Equal(99, pc.player.GetComponent<AddXP>().Healht);
        Assert.True(gm.TextTowerAttack.activeSelf);
        Assert.Equal(100, pc.healthCurrent);
    }

    [Fact]
    public void KilledCreaturePaysOnceCountsTheKillAndItsBodyGoesAfterThirtySeconds()
    {
        StartGame();
        BotController ant = Bot("BotAnt");
        KillInFront(ant);
        // Read after the kill, so the check covers only the 29.5 s that follow, in which health
        // does not change.
        float health = pc.healthCurrent;
        // The reward of 100 is paid once although time keeps running; the body is still there at
        // 29.5 s and gone by 30.6 s.
        Seconds(29.5f);
        Assert.Equal(100, gm.playerInfo.XP);
        Assert.Equal(100, gm.playerInfo.xpCurrency);
        Assert.Equal(1, gm.GetComponent<MissionManager>().killCurrent);
        Assert.Equal(1, pc.currentBear);
        Assert.Equal(health, pc.healthCurrent);
        Assert.True(ant != null);
        Seconds(1.1f);
        Assert.True(ant == null);
    }

    [Fact]
    public void SwampKillsWithoutRewardAndFarCreaturesDespawnUnlessNeeded()
    {
        StartGame();
        // The ant at (-60, -57) dies with no XP; the spider at z 121 goes after one step, while
        // the bee 121 away stays because iNeed is set.
        BotController ant = Place(Bot("BotAnt"), -60, -57);
        BotController spider = Place(Bot("BotSpider", false), 0, 121);
        BotController bee = Place(Bot("BotBee"), 121, 0);
        bee.iNeed = true;
        Host.Step();
        Assert.True(spider == null);
        Seconds(3.1f);
        Assert.True(ant == null);
        Assert.True(bee != null);
        Assert.Equal(0, gm.playerInfo.XP);
    }

    [Fact]
    public void BossFoughtWithAttacksBitesBackAndDiesWithItsRewardClosingItsNest()
    {
        StartGame();
        BotController boss = System.Array.Find(Object.FindObjectsOfType<BotController>(), b => b.isBoss);
        // Put at 1.7 and hit once, the boss drops to 290 health, turns aggressive and bites back
        // (100 → 97).
        Put(boss.gameObject, 1.7f);
        pc.PlayerAttack();
        Host.Step();
        Assert.Equal(290, boss.healthCurrent);
        Assert.True(boss.agressive);
        Assert.Equal(97, pc.healthCurrent);

        KillInFront(boss);
        // Killing the boss pays 45, deactivates its SpawnPoint, counts one kill and turns gravity
        // on for the body, which is gone after 30.1 s.
        Assert.Equal(45, gm.playerInfo.XP);
        Assert.Equal(45, gm.playerInfo.xpCurrency);
        Assert.False(boss.SpawnPoint.activeSelf);
        Assert.Equal(1, gm.GetComponent<MissionManager>().killCurrent);
        Assert.True(boss.GetComponent<Rigidbody>().useGravity);
        Seconds(30.1f);
        Assert.True(boss == null);
    }
}
