// The start: loads the menu, picks level 1 and plays a short session through the scripts' own
// public methods, as the buttons and the joystick would, printing what the game shows.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public static class Program
{
    static void Show(string what)
    {
        PlayerController pc = PlayerController.Instance;
        GameManager gm = GameManager.Instance;
        System.Console.WriteLine(string.Format(
            "== {0,-20} health {1}/{2}  energy {3}/{4}  food {5}/{6}  XP {7}  coins {8}  {9}  position {10} heading {11:F0}",
            what, pc.healthCurrent, pc.healthMax, pc.energyCurrent, pc.energyMax, pc.foodCurrent, pc.foodMax,
            gm.playerInfo.XP, gm.playerInfo.xpCurrency, gm.gameState, pc.player.transform.position,
            pc.player.transform.eulerAngles.y));
    }

    public static int Main()
    {
        // A fixed seed makes every run draw the same random numbers, so the printed session
        // repeats exactly.
        Random.InitState(1);
        // Scenes must be registered before the first LoadLevel, because Register is what ties the
        // names "menu" and "game" to their builders.
        Scenes.Register();
        Application.LoadLevel("menu");
        Host.Step();
        // Looked up after the load, when the menu's objects exist.
        MenuManager menu = Object.FindObjectOfType<MenuManager>();
        System.Console.WriteLine("== menu: scene " + Application.loadedLevelName + ", modes shown " + menu.modes.activeSelf
            + ", level 2 locked " + menu.locked[1].activeSelf);

        menu.LoadLevel(1);
        Host.Step();
        GameManager gm = GameManager.Instance;
        PlayerController pc = PlayerController.Instance;
        MissionManager mm = gm.GetComponent<MissionManager>();
        Show("game loaded");
        System.Console.WriteLine("== tutorial shown " + gm.totObj.activeSelf + ", level " + gm.playerInfo.LevelCurrent);

        // Closing the tutorial takes three calls here: SaveTutor, the state change to Play, and
        // hiding the panel, which Scenes builds active.
        gm.SaveTutor();
        gm.ChangeState("Play");
        gm.totObj.SetActive(false);
        Host.Step();
        Show("tutorial closed");

        // The axis stays at 1 through all 60 steps until it is set back to 0 below, like a
        // joystick held forward.
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        Host.Step(60);
        Show("walked forward");
        // pc.PTC is the trforwardGRD trigger 1.2 ahead of the player, and the first nectar flower
        // stands at z 5, straight ahead of the start on the line of this walk.
        System.Console.WriteLine("== food button shown " + pc.btnFood.activeSelf + " (" + pc.PTC.coltag + " in front)");

        CrossPlatformInputManager.SetAxis("Vertical", 0);
        pc.PlayerFood();
        Host.Step(3);
        Show("ate the nectar");
        // Scenes places two Nektar-tagged flowers, so a count of one left means eating removed the
        // flower in front.
        System.Console.WriteLine("== eaten " + pc.currentEat + ", nectar left " + GameObject.FindGameObjectsWithTag("Nektar").Length);

        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        Host.Step(20);
        // Releasing the axis and stepping once more lets the turn stop before the heading is
        // printed.
        CrossPlatformInputManager.SetAxis("Horizontal", 0);
        Host.Step();
        Show("turned right");

        // Each FlyUp and FlyDown true/false pair stands for pressing and releasing a held button,
        // and the steps between them are the hold time.
        pc.Fly();
        pc.FlyUp(true);
        Host.Step(60);
        pc.FlyUp(false);
        Show("flew up");
        System.Console.WriteLine("== in air " + pc.inair + ", fly buttons shown " + pc.flyButtons.activeSelf + ", down button shown " + pc.btnDown.activeSelf);

        pc.FlyDown(true);
        Host.Step(80);
        pc.FlyDown(false);
        Show("flew down");
        System.Console.WriteLine("== in air " + pc.inair + ", down button shown " + pc.btnDown.activeSelf);
        pc.Ground();
        Host.Step(5);
        Show("landed");

        pc.PlayerAttack();
        Host.Step(10);
        Show("attacked");

        mm.GetMission(2, "bee");
        Host.Step();
        System.Console.WriteLine("== mission: " + mm.misText.text + ", progress " + mm.misProgress.text + ", reward " + mm.misCountText.text);

        gm.ChangeState("Pause");
        gm.CountPauses();
        gm.screenPause.SetActive(true);
        Host.Step(10);
        Show("paused");

        gm.screenPause.SetActive(false);
        gm.ChangeState("Play");
        Host.Step(100);
        // The label treats 100 steps as 2 seconds, which is 0.02 s per step.
        Show("resumed, 2 s later");
        System.Console.WriteLine("== creatures " + GameObject.FindGameObjectsWithTag("Animal").Length + ", flowers "
            + GameObject.FindGameObjectsWithTag("food").Length + ", ad requests " + gm.gb.requests);
        return 0;
    }
}
