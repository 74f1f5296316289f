/*
 * Turns a human bot into a sting target while the player is inside this trigger, and carries out
 * the bot's reaction to a sting. Entering registers this trigger with the StingBehaviour singleton
 * and starts a delay after which the bot switches to Run. Leaving unregisters it and stops that
 * delay. StingBehaviour calls ApplySting: the first sting knocks the bot into running, and the
 * next one kills it and destroys this trigger's GameObject.
 */
using System.Collections;
using UnityEngine;

public class HumanWaspTrigger : MonoBehaviour
{
    public bool waspIsNear;
    public BotController bot;
    public WaspTimer waspTimer;
    public AudioSource shout;
    private StingBehaviour sting;
    private Coroutine waspAround;
    private int stingedCounter;

    void Start()
    {
        sting = StingBehaviour.Instance; 
        bot = GetComponentInParent<BotController>();
        shout = GetComponent<AudioSource>();
    }

    void Update()
    {
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            waspIsNear = true;
            sting.SetHuman(this);
            // getTime is the delay in seconds; the handle is kept so that leaving the trigger can
            // stop it.
            waspAround = StartCoroutine(WaspAround(waspTimer.getTime));
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            waspIsNear = false;
            sting.UnsetHuman(this);
            // Guards a leave that had no matching enter.
            if (waspAround != null)
            {
                StopCoroutine(waspAround);
            }
        }
    }

    IEnumerator WaspAround(float time)
    {
        yield return new WaitForSeconds(time);
        bot.ChangeState(BotState.Run);
    }

    public void ApplySting()
    {
        shout.Play();
        // stingedCounter is 0 only on the first sting; after the increment, every later sting
        // takes the death branch.
        if (stingedCounter == 0)
        {
            bot.ChangeState(BotState.GetHit);
            bot.mustRun = true; // to not jump in the Run() State
            bot.ChangeState(BotState.Run);
            sting.UnsetHuman(this);
            StartCoroutine(StopRunning());
            stingedCounter++;
        }
        else
        {
            bot.enabled = false;
            MecanimHelper.SetFinitAnimation(bot.animator, BotState.Die.ToString());
            sting.UnsetHuman(this);
            Destroy(gameObject);
        }
    }

    IEnumerator StopRunning()
    {
        // mustRun stays set for 20 seconds after the first sting.
        yield return new WaitForSeconds(20);
        bot.mustRun = false; // to let thebot to search free waypoint 
    }
}
