using UnityEngine;
using Xunit;

// Engine state is static: one test at a time, each from a fresh stand-in.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the scenes as the program does; each test starts from a reset stand-in and empty prefs.
/// </summary>
public abstract class SceneTest
{
    protected GameManager gm;
    protected PlayerController pc;

    protected SceneTest()
    {
        Host.Reset();
        Debug.print = false;
        Scenes.Register();
    }

    protected static void Load(string scene)
    {
        Application.LoadLevel(scene);
        Host.Step();
    }

    /// <summary>Loads "game"; closes the tutorial as its close button does, unless told not to.</summary>
    protected void StartGame(bool closeTutorial = true)
    {
        Load("game");
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        pc = gm.GetComponent<PlayerController>();
        if (closeTutorial)
        {
            CloseTutorial();
            Host.Step();
        }
    }

    /// <summary>What the tutorial's close button does.</summary>
    protected void CloseTutorial()
    {
        gm.SaveTutor();
        gm.totObj.SetActive(false);
        gm.ChangeState("Play");
    }

    /// <summary>Puts an object in front of the bee, where its front trigger holds it.</summary>
    protected GameObject Put(GameObject go, float z = 1.2f)
    {
        go.transform.position = pc.player.transform.TransformPoint(new Vector3(0, 0, z));
        Host.Step();
        return go;
    }

    protected GameObject Put(string tag, float z = 1.2f)
    {
        return Put(GameObject.FindGameObjectsWithTag(tag)[0], z);
    }

    /// <summary>Attacks the creature in front, as the attack button does, until it dies.</summary>
    protected void KillInFront(BotController bot)
    {
        Put(bot.gameObject);
        for (int i = 0; i < 100 && bot.healthCurrent > 0; i++)
        {
            pc.PlayerAttack();
            Seconds(0.3f);
        }
        Host.Step(2);
    }

    protected static void Seconds(float seconds)
    {
        Host.Step(Mathf.RoundToInt(seconds / Host.FrameTime));
    }

    protected static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }
}
