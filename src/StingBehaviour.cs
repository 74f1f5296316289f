/*
 * Runs the player's sting attack as a scene singleton. HumanWaspTrigger calls SetHuman and
 * UnsetHuman, which show and hide the sting button. Sting starts ProvideSting, which takes control
 * from PlayerController, moves the player onto the human over stingTime and calls ApplySting. It
 * then updates the counters, XP and prefs, backs off over another stingTime and gives control
 * back. CoolDown is derived from the skill level and pushed into the btnCd multiplier.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StingBehaviour : MonoBehaviour
{
    private static StingBehaviour _instance;

    public GameObject stingButton;
    public Text stingedText;

    private int coolDown;
    private PlayerController playerController;
    private Transform playerTransform;

    private GameManager gameManager;

    public float stingTime = 0.5f;
    private Coroutine provideStingCoroutine;

    public btnCd coolDownButton;
    public HumanWaspTrigger currentHuman;

    public static StingBehaviour Instance
    {
        get
        {
            // The lookup runs on first access and is cached; if the scene has none, a message is
            // logged and null is returned.
            if (_instance == null)
            {
                _instance = FindObjectOfType<StingBehaviour>();

                if (_instance == null)
                {
                    Debug.Log("Failed to get sting instance");
                }
            }

            return _instance;
        }
    }

    public int CoolDown
    {
        get
        {
            return coolDown;
        }

        set
        {
            coolDown = value;
            // For example, CoolDown 30 gives 0.5, which btnCd.SetTimer multiplies into its start
            // time.
            coolDownButton.CD_multiplier = coolDown / 60f;
        }
    }

    void Start()
    {
        playerController = PlayerController.Instance;
        playerTransform = playerController.player.transform;
        gameManager = GameManager.Instance;
        // GetInt returns 0 for a missing key, giving 30; skill level 5 gives 20, which is a
        // multiplier of about 0.33.
        CoolDown = 30 - PlayerPrefs.GetInt("Skill_0_lvl") * 2;
    }

    void Update()
    {
    }

    public void SetHuman(HumanWaspTrigger human)
    {
        currentHuman = human;
        stingButton.SetActive(true);
    }

    public void UnsetHuman(HumanWaspTrigger human)
    {
        // Clears only when the leaving human is still the target.
        if (currentHuman == human)
        {
            currentHuman = null;
            stingButton.SetActive(false);
        }
    }

    public void Sting()
    {
        // With no registered human, the call does nothing.
        if (currentHuman != null)
        {
            provideStingCoroutine = StartCoroutine(ProvideSting());
        }
    }

    IEnumerator ProvideSting()
    {
        playerController.enabled = false;
        float t = 0;
        playerController.anim.CrossFade("Atack Fly");

        Vector3 startPos = playerTransform.position;
        // t / stingTime climbs from 0 to just over 1, and Vector3.Lerp clamps it. The target is
        // read every frame, so the player follows a moving human.
        while (t <= stingTime)
        {
            t += Time.deltaTime;
            Vector3 targetPos = currentHuman.transform.position;
            Vector3 forwardLerp = currentHuman.transform.position - playerTransform.position;
            playerTransform.position = Vector3.Lerp(startPos, targetPos, t / stingTime);
            playerTransform.forward = Vector3.Lerp(playerTransform.forward, forwardLerp, t / stingTime);
            yield return 0;
        }

        currentHuman.ApplySting();
        playerController.currentSting++;
        stingedText.text = playerController.currentSting.ToString();
        // A skill point is added on every 2nd sting (2, 4, 6…) and DelayedAds runs on every 3rd
        // (3, 6, 9…); at 6 both happen.
        if (playerController.currentSting % 2 == 0)
            PlayerPrefs.SetInt("AvailableSkillPoints", PlayerPrefs.GetInt("AvailableSkillPoints") + 1);
        if (playerController.currentSting % 3 == 0)
            StartCoroutine(DelayedAds());
        gameManager.playerInfo.XP += 35;
        gameManager.playerInfo.xpCurrency += 35;
        gameManager.SavePlayerData();
        playerController.SoundPlay("soundEat");
        currentHuman = null;

        // Forward is flattened to the horizontal before the target point is set one unit behind
        // the player.
        Vector3 forward = playerTransform.forward;
        forward.y = 0;
        playerTransform.forward = forward.normalized;
        t = 0;
        startPos = playerTransform.position - playerTransform.forward;
        while (t <= stingTime)
        {
            t += Time.deltaTime;
            // Lerping from the current position each frame makes the player ease toward startPos.
            playerTransform.position = Vector3.Lerp(playerTransform.position, startPos, t / stingTime);
            yield return 0;
        }
        playerController.enabled = true;
    }

    IEnumerator DelayedAds()
    {
        // Waits 5 seconds, then calls ShowNow.
        yield return new WaitForSeconds(5);
        GBNHZshow.Instance.ShowNow();
    }
}
