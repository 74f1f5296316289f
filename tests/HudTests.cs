/*
 * Checks the helpers that update every frame: the radar and map arrow, marks over nektar and the
 * boss, day and night, hiding of far objects, extras made on load, tips, the bear's idles, stat
 * and red flashes, and the touch and mouse controls. Most tests start from StartPaused and then
 * run frames with Host.Step or Seconds. Touch replaces the touch list with a single touch and runs
 * one frame. The control tests place touches by screen corner, relative to Screen.width and
 * Screen.height.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : SceneTest
{
    /// <summary>
    /// White with zero alpha, the colour a radar dot has when it shows nothing.
    /// </summary>
    static readonly Color Hidden = new Color(1, 1, 1, 0);

    static Transform Obj(string name)
    {
        return GameObject.Find(name).transform;
    }

    // Pauses so that the creatures stand still while the HUD keeps drawing.
    void StartPaused()
    {
        StartGame();
        gm.ChangeState("Pause");
        Host.Step();
    }

    [Fact]
    public void RadarShowsNearbyCreaturesAroundThePlayerAndTheArrowTurnsWithIt()
    {
        StartPaused();
        Radar radar = Find<Radar>();
        // Each of the six animals gets a dot: red for a creature with a BotController, yellow
        // otherwise. The dot sits at the animal's offset from the player, world x mapped to x and
        // world z to y. The seventh dot is hidden.
        Assert.Equal(6, pc.animals.Length);
        for (int i = 0; i < pc.animals.Length; i++)
        {
            Vector3 s = pc.animals[i].transform.position - pc.player.transform.position;
            bool enemy = pc.animals[i].GetComponent<BotController>() != null;
            Assert.Equal(enemy ? Color.red : Color.yellow, radar.gr[i].GetComponent<Image>().color);
            Assert.Equal(new Vector3(s.x, s.z, 0), radar.gr[i].transform.localPosition);
        }
        Assert.Equal(Hidden, radar.gr[6].GetComponent<Image>().color);
        Assert.Equal(180, Obj("MapArrow").eulerAngles.y, 3);

        // Moving animal 0 to (60, 1, 40), destroying animal 1 and turning the player to yaw 90
        // hides dots 0 and 1 but not dot 2. It also turns the radar to 90 on z and the map arrow
        // from 180 to 270.
        pc.animals[0].transform.position = new Vector3(60, 1, 40);
        Object.Destroy(pc.animals[1]);
        pc.player.transform.eulerAngles = new Vector3(0, 90, 0);
        Host.Step(2);
        Assert.Equal(Hidden, radar.gr[0].GetComponent<Image>().color);
        Assert.Equal(Hidden, radar.gr[1].GetComponent<Image>().color);
        Assert.NotEqual(Hidden, radar.gr[2].GetComponent<Image>().color);
        Assert.Equal(90, radar.transform.eulerAngles.z, 3);
        Assert.Equal(270, Obj("MapArrow").eulerAngles.y, 3);
    }

    [Fact]
    public void MarksHangOverNektarAndTheBossFacingTheCamera()
    {
        StartPaused();
        GameObject[] nektar = GameObject.FindGameObjectsWithTag("Nektar");
        Assert.Equal(2, nektar.Length);
        Vector3 cam = Camera.main.transform.position;
        foreach (GameObject flower in nektar)
        {
            // Each flower's first child is its mark, 30 units straight above it and facing the
            // camera.
            Transform mark = flower.transform.GetChild(0);
            Assert.Equal("NektarMark(Clone)", mark.name);
            Assert.Equal(flower.transform.position + new Vector3(0, 30, 0), mark.position);
            Assert.Equal((cam - mark.position).normalized, mark.forward);
        }

        Transform bossMark = Obj("BossMark");
        Transform boss = bossMark.parent;
        boss.position = new Vector3(-20, 3, 30);
        boss.eulerAngles = new Vector3(0, 0, 90); // rolled over: the mark still sits over it
        Host.Step();
        // Comparing as Vector2 leaves the mark's height out of the check.
        Assert.Equal(new Vector2(-20, 30), new Vector2(bossMark.position.x, bossMark.position.z));
        Assert.Equal((cam - bossMark.position).normalized, bossMark.forward);

        Object.Destroy(nektar[0]);
        Host.Step();
        // Destroying one flower leaves exactly one NektarMark(Clone).
        Assert.Single(Object.FindObjectsOfType<iAmYourMarck>(), m => m.name == "NektarMark(Clone)");
    }

    [Fact]
    public void DayTurnsToNightAndBackInAboutAMinute()
    {
        StartPaused();
        Assert.Equal(1, RenderSettings.ambientIntensity, 2);
        Time.timeScale = 157; // fast forward: 3.14 s a frame
        // Ten frames, 31.4 s, reach night at intensity 0.2 with the skybox _Exposure following it;
        // ten more, 62.8 s in all, bring it back to 1.
        Host.Step(10);
        Assert.Equal(0.2f, RenderSettings.ambientIntensity, 2);
        Assert.Equal(RenderSettings.ambientIntensity, RenderSettings.skybox.GetFloat("_Exposure"));
        Host.Step(10);
        Assert.Equal(1, RenderSettings.ambientIntensity, 2);
    }

    [Fact]
    public void OptimizerHidesFarFoodAndShowsItAgainWhenNear()
    {
        StartPaused();
        GameObject flower = GameObject.Find("Flower");
        flower.transform.position = new Vector3(0, 1, 200);
        // The cut lies between these spots: at z 200 the flower is deactivated within 5 frames,
        // and at z 100 it is active again.
        Host.Step(5);
        Assert.False(flower.activeSelf);
        flower.transform.position = new Vector3(0, 1, 100);
        Host.Step(5);
        Assert.True(flower.activeSelf);
    }

    [Fact]
    public void LoadMakesCloudsAndShowsTheSurvivalTimerOnlyInSurvival()
    {
        StartGame();
        Assert.NotNull(GameObject.Find("Clouds(Clone)"));
        Assert.Null(GameObject.Find("SurvivalTimer"));

        // Set before the second StartGame, so that start runs in survival mode and shows the
        // timer.
        PlayerPrefs.SetInt("GAMEMODE", 1);
        StartGame();
        Assert.NotNull(GameObject.Find("SurvivalTimer"));
    }

    [Fact]
    public void TipsWaitForTheTutorialThenSlideUpAndGo()
    {
        // While the tutorial is open the tip stays in place for 4 s.
        StartGame(false);
        Transform tip = Obj("TutorTip");
        Seconds(4);
        Assert.Equal(Vector3.zero, tip.localPosition);

        CloseTutorial();
        pc.player.transform.position = new Vector3(12, 1, -9); // beside the neutral bee, no ally points
        // After CloseTutorial the tip is still in place at 2.9 s and moving up by 3.1 s; by 5.1 s
        // it is gone together with the ally hint.
        Seconds(2.9f);
        Transform hint = Obj("AllyCanvas(Clone)");
        Assert.Equal(Vector3.zero, tip.localPosition);
        Seconds(0.2f);
        Assert.True(tip.localPosition.y > 0);
        Seconds(2);
        Assert.True(tip == null);
        Assert.True(hint == null);
    }

    [Fact]
    public void BearKeepsPlayingOneOfItsIdles()
    {
        StartPaused();
        Animation bear = Obj("BigBear").GetComponent<Animation>();
        string[] idles = bear.GetComponent<panpam>().nameAnim;
        // Playing roar is replaced by one of panpam's nameAnim idles within one frame.
        Assert.Contains(bear.playing, idles);
        bear.Play("roar");
        Host.Step();
        Assert.Contains(bear.playing, idles);
    }

    [Fact]
    public void StatFlashRelightsAsManyTimesAsAskedAndRedFadeDiesOut()
    {
        StartGame();
        Image flash = pc.inHp.GetComponent<Image>();
        // With sas at 2, the flash reaches full alpha on exactly two of 150 frames and ends faded
        // out.
        pc.inHp.sas = 2;
        int lit = 0;
        for (int i = 0; i < 150; i++)
        {
            Host.Step();
            if (flash.color.a == 1) lit++;
        }
        Assert.Equal(2, lit);
        Assert.True(flash.color.a <= 0);

        FadeRed red = Obj("FadeRed").GetComponent<FadeRed>();
        Image redImage = red.GetComponent<Image>();
        // StartFade sets red at alpha 0.6, and 0.1 s later it is 0.4, a fall of 2 per second.
        // After 0.4 s in all it has stopped at 0 and on is false.
        red.StartFade();
        Assert.Equal(new Color(1, 0, 0, 0.6f), redImage.color);
        Seconds(0.1f);
        Assert.Equal(0.4f, redImage.color.a, 3);
        Seconds(0.3f);
        Assert.Equal(new Color(1, 0, 0, 0), redImage.color);
        Assert.False(red.on);
    }

    static void Touch(float x, float y, TouchPhase phase)
    {
        Host.touches.Clear();
        Host.touches.Add(new Touch { position = new Vector2(x, y), phase = phase });
        Host.Step();
    }

    [Fact]
    public void ButtonsAndSliderReactToTouchesInsideTheirRectOnly()
    {
        StartGame();
        ButtonControl jump = Find<ButtonControl>(); // top left
        RepeatButtonControl attack = Find<RepeatButtonControl>(); // bottom right
        // Jump reacts only to a touch that begins inside its rect: height - 300 misses and height
        // - 100 hits. The next frame's Stationary touch already reads as not pressed.
        Touch(100, Screen.height - 300, TouchPhase.Began);
        Assert.False(jump.isPressed);
        Touch(100, Screen.height - 100, TouchPhase.Began);
        Assert.True(jump.isPressed);
        Touch(100, Screen.height - 100, TouchPhase.Stationary);
        Assert.False(jump.isPressed);

        // Attack stays pressed through a Moved touch and lets go once no touch is left.
        Touch(Screen.width - 120, 120, TouchPhase.Began);
        Assert.True(attack.isPressed);
        Touch(Screen.width - 120, 120, TouchPhase.Moved);
        Assert.True(attack.isPressed);
        Host.touches.Clear();
        Host.Step();
        Assert.False(attack.isPressed);

        Slider height = Find<Slider>(); // left, 400 high, from 0 at its top to 1
        // The asserted values fit a 400-high slider with its top at y 420: (420 - 100) / 400 = 0.8
        // and (420 - 300) / 400 = 0.3. A touch at x 200 is outside and leaves the value, and with
        // no touches the held mouse sets it.
        Touch(50, 100, TouchPhase.Moved);
        Assert.Equal(0.8f, height.value, 3);
        Touch(200, 100, TouchPhase.Moved);
        Assert.Equal(0.8f, height.value, 3);
        Host.touches.Clear();
        Host.mousePosition = new Vector3(50, 300, 0);
        Host.mouseButton = true;
        Host.Step();
        Assert.Equal(0.3f, height.value, 3);
    }

    [Fact]
    public void SmartButtonFollowsMouseFirstThenTouches()
    {
        StartGame();
        SmartButton fly = Find<SmartButton>();
        // Pressing the mouse gives Down, then Stay on the next frame. On the frame the mouse is
        // released the button reads Up, even though a touch begins there.
        Host.mousePosition = new Vector3(Screen.width - 120, Screen.height - 380, 0);
        Host.mouseButton = true;
        Host.Step();
        Assert.Equal(SmartButton.ButtonState.Down, fly.buttonState);
        Host.Step();
        Assert.Equal(SmartButton.ButtonState.Stay, fly.buttonState);
        Host.mouseButton = false;
        Touch(Screen.width - 120, Screen.height - 380, TouchPhase.Began);
        Assert.Equal(SmartButton.ButtonState.Up, fly.buttonState);

        // Touches then go through the same cycle: Began gives Down, Stationary gives Stay, no
        // touch gives Up, and one frame later Normal.
        Touch(Screen.width - 120, Screen.height - 380, TouchPhase.Began);
        Assert.Equal(SmartButton.ButtonState.Down, fly.buttonState);
        Touch(Screen.width - 120, Screen.height - 380, TouchPhase.Stationary);
        Assert.Equal(SmartButton.ButtonState.Stay, fly.buttonState);
        Host.touches.Clear();
        Host.Step();
        Assert.Equal(SmartButton.ButtonState.Up, fly.buttonState);
        Host.Step();
        Assert.Equal(SmartButton.ButtonState.Normal, fly.buttonState);
    }
}
