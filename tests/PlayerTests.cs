/*
 * Plays the game scene frame by frame through the bee's controller: joystick walking, flying,
 * hunger, eating and banking, attacks and spells, and skill cooldowns. Each test reads the
 * resulting positions, meters and UI state. Energy starts at 100 and the heal spell costs 80, so
 * several tests cast it only to make the bee tired.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class PlayerTests : SceneTest
{
    /// <summary>
    /// Measures position and heading on the player object, not on the animated model.
    /// </summary>
    Transform Bee { get { return pc.player.transform; } }

    /// <summary>
    /// Both axes are set together, then one frame runs so the controller reads the new stick before
    /// time is counted.
    /// </summary>
    static void Stick(float x, float y)
    {
        CrossPlatformInputManager.SetAxis("Horizontal", x);
        CrossPlatformInputManager.SetAxis("Vertical", y);
        Host.Step();
    }

    [Fact]
    public void JoystickWalksTurnsSpendsAndRegainsEnergyAndEarnsXP()
    {
        StartGame();
        Stick(0, 1);
        // Three seconds at full forward stick give about 3 units a second (z near 9), cost 2
        // energy and earn 10 XP.
        Seconds(3);
        Assert.InRange(Bee.position.z, 8.5f, 9.5f);
        Assert.Equal(98, pc.energyCurrent);
        Assert.Equal(10, gm.playerInfo.XP);

        // Half a second of full right stick turns the heading to about 104 degrees, and after
        // releasing the stick one idle second restores energy from 98 to 100.
        Stick(1, 0);
        Seconds(0.5f);
        Stick(0, 0);
        Assert.Equal(104f, Bee.eulerAngles.y, 1);
        Seconds(1);
        Assert.Equal(100, pc.energyCurrent);
    }

    [Fact]
    public void StickAndEnergySetTheWalkingSpeed()
    {
        StartGame();
        float[] moved = new float[4];
        float[] sticks = { 1, 0.5f, -1, 1 };
        // Each pass measures one second of travel: full stick, half stick, full back stick, and
        // full stick after the heal leaves 20 energy.
        for (int i = 0; i < 4; i++)
        {
            if (i == 3) pc.SpellHeal(); // spends 80 energy
            Stick(0, sticks[i]);
            float z = Bee.position.z;
            int e = pc.energyCurrent;
            Seconds(1);
            moved[i] = Bee.position.z - z;
            // Half stick spends no energy over the second.
            if (i == 1) Assert.Equal(e, pc.energyCurrent);
        }
        // Half stick covers 3.3 units where full stick covers 3, and low energy cuts full stick to
        // 1.8.
        Assert.Equal(new[] { 3f, 3.3f, -3.3f, 1.8f }, System.Array.ConvertAll(moved, m => (float)System.Math.Round(m, 1)));
    }

    [Fact]
    public void FlyClimbsAndDescendsAndTheDownButtonShowsOnlyOnTheGround()
    {
        StartGame();
        // One second of climbing raises the bee to about 2 units, switches off gravity and keeps
        // the down button hidden while airborne.
        pc.Fly();
        pc.FlyUp(true);
        Seconds(1);
        Assert.True(pc.flyButtons.activeSelf);
        Assert.InRange(Bee.position.y, 1.9f, 2.1f);
        Assert.True(pc.inair);
        Assert.False(pc.btnDown.activeSelf);
        Assert.Equal("trforward", pc.PTC.name);
        Assert.False(pc.player.GetComponent<Rigidbody>().useGravity);

        pc.FlyUp(false);
        pc.FlyDown(true);
        // Two seconds of descent are enough to land from 2 units, which brings the down button
        // back.
        Seconds(2);
        Assert.False(pc.inair);
        Assert.True(pc.btnDown.activeSelf);

        // Ground swaps the trail effect back to its ground variant and turns gravity on again.
        pc.Ground();
        Host.Step();
        Assert.False(pc.flyButtons.activeSelf);
        Assert.False(pc.btnDown.activeSelf);
        Assert.Equal("trforwardGRD", pc.PTC.name);
        Assert.True(pc.player.GetComponent<Rigidbody>().useGravity);
    }

    [Fact]
    public void FlyingTiltsTheModelExceptInFirstPersonAndKeepsLevelWithoutButtons()
    {
        StartGame();
        pc.Fly();
        // Three seconds of forward stick in flight cover about 30 units and pitch the model more
        // than 25 degrees.
        Stick(0, 1);
        Seconds(3);
        float y = Bee.position.y;
        Assert.True(pc.anim.transform.localEulerAngles.x > 25);
        Assert.InRange(Bee.position.z, 29, 31);
        // First-person view zeroes the model's tilt, and with no climb or descend button held the
        // height drifts by at most 0.1.
        pc.FirstPerson(true);
        Seconds(1);
        Assert.Equal(Vector3.zero, pc.anim.transform.localEulerAngles);
        Assert.InRange(Bee.position.y - y, 0, 0.1f);
    }

    [Fact]
    public void FoodFallsEveryFourSecondsAndStarvingCostsHealthWithARedFlash()
    {
        StartGame();
        // The first food tick lands by 4.1 seconds and costs 2 while health is untouched.
        Seconds(4.1f);
        Assert.Equal(98, pc.foodCurrent);
        Assert.Equal(100, pc.healthCurrent);

        // At 2 food per tick, 100 food lasts 50 ticks, so health first drops at about 200 seconds;
        // the frame cap ends the loop if it never does.
        for (int frames = 0; pc.healthCurrent == 100 && frames < 11000; frames++) Host.Step();
        Assert.InRange(Time.time, 200, 202);
        Assert.Equal(0, pc.foodCurrent);
        Assert.Equal(97, pc.healthCurrent);
        Assert.True(GameObject.Find("FadeRed").GetComponent<Image>().color.a > 0.5f);
        Assert.True(pc.inFd.GetComponent<Image>().color.a > 0);
        // Each further tick at empty food costs 3 health: 97 becomes 94.
        Seconds(4.1f);
        Assert.Equal(94, pc.healthCurrent);
    }

    [Fact]
    public void EatsFoodInFrontAndBanksNectarForCoins()
    {
        StartGame();
        Seconds(60); // hungry: food 72
        // The heal spell here only drains energy from 100 to 20, since health is full.
        pc.SpellHeal(); // tired: energy 20
        GameObject flower = Put("food");
        Assert.True(pc.btnFood.activeSelf);
        pc.PlayerFood();
        Host.Step(2);
        Assert.True(flower == null);
        // The flower adds 10 food (72 to 82) and leaves energy at 23.
        Assert.Equal(new[] { 82, 100, 23 }, new[] { pc.foodCurrent, pc.healthCurrent, pc.energyCurrent });
        Assert.False(pc.btnFood.activeSelf);

        GameObject nektar = Put("Nektar");
        // Collecting nectar instead of eating it stores it for AddGold, which pays 75 coins and
        // clears the held nectar; food does not change.
        pc.PlayerXP();
        Host.Step();
        Assert.True(nektar == null);
        Assert.True(pc.Nektar.activeSelf);
        Assert.Equal(82, pc.foodCurrent);
        pc.AddGold();
        Assert.Equal(75, gm.playerInfo.xpCurrency);
        Assert.False(pc.Nektar.activeSelf);

        Put("Nektar");
        // Eating nectar adds 15 food (82 to 97) and spawns its particle effect.
        pc.PlayerFood();
        Host.Step();
        Assert.Equal(97, pc.foodCurrent);
        Assert.NotNull(GameObject.Find("NektarParticles(Clone)"));
    }

    [Fact]
    public void NothingInFrontOrAnAttackInProgressLeavesFoodAlone()
    {
        StartGame();
        // With nothing in front, eating, collecting and banking change nothing, so the coin count
        // stays 0.
        pc.PlayerFood();
        pc.PlayerXP();
        pc.AddGold();
        Seconds(1);
        Assert.Equal(0, gm.playerInfo.xpCurrency);

        GameObject flower = Put("food");
        // An attack in progress blocks eating for the following frames, so the flower survives and
        // food stays at 100.
        pc.PlayerAttack();
        pc.PlayerFood();
        Host.Step(5);
        Assert.True(flower != null);
        Assert.Equal(100, pc.foodCurrent);
    }

    [Fact]
    public void BankedFlowersPayFiftyAndEveryFourthPickupShowsAnAd()
    {
        StartGame();
        // Each banked flower pays 50 coins, so four give 200, and the fourth pickup triggers
        // exactly one ad request.
        for (int i = 0; i < 4; i++)
        {
            Put("food");
            pc.PlayerXP();
            Host.Step();
            Assert.True(pc.Dew.activeSelf);
            pc.AddGold();
        }
        Assert.Equal(200, gm.playerInfo.xpCurrency);
        Assert.Equal(1, gm.gb.requests);
    }

    [Fact]
    public void AttacksAndSpellsHitTheCreatureInFrontOrBehind()
    {
        StartGame();
        BotController ant = Put(GameObject.Find("BotAnt"), 1.2f).GetComponent<BotController>();
        // Two attacks in the same frame land only one 10-point hit and spend 5 energy.
        pc.PlayerAttack();
        pc.PlayerAttack();
        Assert.Equal(90, ant.healthCurrent);
        Assert.Equal(95, pc.energyCurrent);

        Seconds(1); // rested: energy 100
        // The swipe costs 45 energy, deals 20 damage and launches the bee forward at attackSpeed.
        pc.SpellSwipe();
        Assert.Equal(70, ant.healthCurrent);
        Assert.Equal(55, pc.energyCurrent);
        Assert.Equal(Bee.forward * pc.attackSpeed, pc.player.GetComponent<Rigidbody>().velocity);

        Seconds(1);
        // Moving the ant 1.2 units behind the bee lets the back attack hit it for another 20,
        // costing 25 energy.
        Put(ant.gameObject, -1.2f);
        int energy = pc.energyCurrent;
        pc.SpellBeckAttack();
        Assert.Equal(50, ant.healthCurrent);
        Assert.Equal(energy - 25, pc.energyCurrent);
    }

    [Fact]
    public void SpellsNeedTheirEnergyHealIsCappedAndTheBasicAttackIsFree()
    {
        StartGame();
        BotController ant = Put(GameObject.Find("BotAnt"), 1.2f).GetComponent<BotController>();
        // Healing at full health still spends its 80 energy.
        pc.SpellHeal();
        Assert.Equal(100, pc.healthCurrent);
        Assert.Equal(20, pc.energyCurrent);
        // At 20 energy neither the 45-energy swipe, a second heal nor the 25-energy back attack
        // fires, so the ant and the energy stay unchanged.
        pc.SpellSwipe();
        pc.SpellHeal();
        Put(ant.gameObject, -1.2f);
        int energy = pc.energyCurrent;
        pc.SpellBeckAttack();
        Assert.Equal(100, ant.healthCurrent);
        Assert.Equal(energy, pc.energyCurrent);

        Stick(0, 1);
        // Walking drains energy toward 3 or less; the loop cap prevents an endless run.
        for (int i = 0; pc.energyCurrent > 3 && i < 2000; i++) Host.Step();
        Stick(0, 0);
        Put(ant.gameObject, 1.2f);
        pc.PlayerAttack();
        // The basic attack still hits for 10 at low energy, and energy never goes below 0.
        Assert.Equal(90, ant.healthCurrent);
        Assert.Equal(0, pc.energyCurrent);
    }

    [Fact]
    public void CooldownOverlayKeepsTheSkillButtonOffUntilTimeAndEnergyAllow()
    {
        PlayerPrefs.SetInt("skillHeal", 1);
        StartGame();
        btnCd cd = pc.btnHeal.GetComponentInChildren<btnCd>();
        Assert.True(pc.btnHeal.interactable);

        pc.SpellHeal();
        // A 3-second timer half elapsed at 1.5 seconds gives a fill near 0.5.
        cd.SetTimer(3);
        Seconds(1.5f);
        Assert.False(pc.btnHeal.interactable);
        Assert.InRange(cd.GetComponent<Image>().fillAmount, 0.45f, 0.55f);
        // After the timer runs out the button stays off while energy is below the heal's 80.
        Seconds(1.6f);
        Assert.False(pc.btnHeal.interactable);
        Assert.InRange(pc.energyCurrent, 20, 79);

        // Once energy reaches 80, one more frame makes the button interactable again.
        for (int i = 0; pc.energyCurrent < 80 && i < 1000; i++) Host.Step();
        Host.Step();
        Assert.True(pc.btnHeal.interactable);
    }
}
