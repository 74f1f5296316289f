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

    protected static void Seconds(float seconds)
    {
        Host.Step(Mathf.RoundToInt(seconds / Host.FrameTime));
    }

    protected static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }
}
