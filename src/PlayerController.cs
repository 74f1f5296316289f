/*
 * Drives the player creature: it reads the joystick position from GameManager to walk, turn and
 * fly, runs timed eat, XP-banking and attack actions, and keeps health, energy and food in range
 * and shown on bars. FixedUpdate runs movement, and Update runs stats, animation, pickups and
 * mission counting; both act only while GameManager is in Play. The action methods only load
 * countdown fields and set the integer animstate. AnimUpdate drains those countdowns and maps
 * animstate to clips, while AnimalEvents acts on whatever the front trigger holds. Death goes
 * through GameManager.Lose, and a paid respawn runs as a coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    private static PlayerController _instance;

    /// <summary>
    /// Returns the cached component, else the first one found in the scene, else a PlayerController
    /// added to a new GameObject.
    /// </summary>
    public static PlayerController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PlayerController>();

                if (_instance == null)
                {
                    GameObject container = new GameObject("PlayerController");
                    _instance = container.AddComponent<PlayerController>();
                }
            }

            return _instance;
        }
    }

    public PlayerType playerType; //тип игрока
    /// <summary>
    /// Set on death so Update calls Lose only once; the respawn coroutine clears it 3.5 s after the
    /// player is revived.
    /// </summary>
    private bool oneDeath;
    #region Переменные

    public GameObject player; //игрок
    public GameObject textLoading; //текст загрузки
    public float runSpeed; //скорость бега
    /// <summary>
    /// Scales the energy bonus in runSpeed; Start sets it to 1 plus a tenth of the saved skill
    /// level.
    /// </summary>
    public float runSpeed_multiplier = 1f;
    public float dmg_multiplier = 1f;
    /// <summary>
    /// Multiplies every ground speed in MovePlayer.
    /// </summary>
    public float speedFocus; //уменьшение скорости
    public float turnSpeed; //скорость поворота
    public float attackSpeed;
    public Transform trForward;
    public Transform trCenter;
    /// <summary>
    /// Amount of xpCurrency that NewLife charges for a respawn.
    /// </summary>
    public int scoresToNewLife;

    /// <summary>
    /// While positive it counts down in Update; at zero Damage is reset to defaultDamage every
    /// frame, so any change to Damage lasts only while this timer runs.
    /// </summary>
    public float speedTimer;

    public GameObject textDeath; //текст при смерти
    public int healthMax;
    public int healthCurrent; //хп игрока
    public int energyMax;
    public int energyCurrent;
    public int foodMax;
    public int foodCurrent;
    /// <summary>
    /// Last health value seen; below 25% health, each further drop triggers the health stat fade
    /// once.
    /// </summary>
    private int hpCheck;
    public int Damage;

    public int defaultDamage;

    public Image barHealth; //полоска жизни
    public Image barEnergy;
    public Image barFood;
    public Image barFat;

    public int countAds;

    private SP_upgradeMenu SP;

    public Text counterLEVEL;

    public PlayerTriggerCollider PTC;
    public PlayerTriggerCollider PTCBack;
    public GameObject btnFood;
    public GameObject btnXP;
    public GameObject Dew;
    public GameObject Nektar;
    public Animation anim;
    /// <summary>
    /// Picks the clip in AnimUpdate: 0 and 8 Fly, 1 and 2 MouveDown, 3 is set by PlayerFood and
    /// PlayerXP, 4, 6 and 20 attack, 5 turning, 9 is set by Fly, 13 by Ground, 12 on death. The
    /// last write in a frame wins, so AnimUpdate's countdowns override what movement chose.
    /// </summary>
    public int animstate;

    public Text TEXTMISS;
    public Text TEXTINFO;

    /// <summary>
    /// Saved in Awake and restored by UpdateStats on every call.
    /// </summary>
    Vector3 trforlocalscale; //локальный скелета

    private GameManager gm;
    /// <summary>
    /// The inspector runSpeed captured in Awake; UpdateMovement rebuilds runSpeed on top of it
    /// every physics step.
    /// </summary>
    private float maxspeed;
    /// <summary>
    /// Loaded into eatf and XPf, which AnimUpdate drains 16 times faster than real time, so a value
    /// of 2 lasts 0.125 s.
    /// </summary>
    private float eattimer; //таймер поедания
    private float XPtimer; //таймер получения опыта
    private float eatf; //0/1 едим/не едим
    private float XPf;

    /// <summary>
    /// Loaded into attackf or attackfBack and drained in real time, so 0.8 s passes before another
    /// attack can start.
    /// </summary>
    private float attacktimer; // таймер удара
    private float attackf; //0/1 атакуем / не атакуем

    private float attackfBack; //0/1 атакуем / не атакуем

    private float attackfull; //0/1 атакуем / не атакуем

    private float tenergy; //таймер изменения энергии

    private bool swimbool;

    /// <summary>
    /// t paces the food drain and trft the trigger-scale pulse in UpdateStats.
    /// </summary>
    private float t;
    private float trft;

    private float oot;

    private float jumpf;
    public float jumptimer;

    public bool inair;
    public Transform trJump;
    public float jumpSpeed;

    public fadeStats inHp;
    public fadeStats ibEn;
    public fadeStats inFd;
    public fadeStats inWt;

    public GameObject[] animals;

    public Button btnHeal;
    public Button btnSwipe;
    public Button btnBeckAttack;
    public GameObject btnDown;

    public Transform stPos; //Переменные для точки старта

    public GBNHZshow lanridor; //Ссылка на скрипт рекламы
                          //Переменные для списка Скелетов
    public int currentWofs;
    public int currentEat;
    public int currentLevel;
    public int currentHair;
    public int currentBear;
    public int currentColor;
    public int currentHorse;
    public int currentChild;
    public int currentFox;
    public int currentStag;
    public int currentSting;

    public bool isFly;

    Vector3 vel;
    private bool isJump;

    public float timeLeftt;

    public string[] stayAnims;

    public GameObject FadeDeath;

    #endregion
    /// <summary>
    /// Plays the AudioSource on the scene object with exactly this name.
    /// </summary>
    public void SoundPlay(string s)
    {
        GameObject.Find(s).GetComponent<AudioSource>().Play();
    }

    public int GetPLEVEL()
    {
        return gm.playerInfo.PLEVEL;
    }
    public void SetPLEVEL(int x)
    {
        gm.playerInfo.PLEVEL = x;
    }

    /// <summary>
    /// Needs 80 energy and restores half of healthMax using integer division, so healthMax 75 heals
    /// 37, then caps at the maximum.
    /// </summary>
    public void SpellHeal()
    {
        if (energyCurrent >= 80)
        {
            healthCurrent += healthMax / 2;
            energyCurrent -= 80;

            if (energyCurrent < 0)
            {
                energyCurrent = 0;
            }

            if (healthCurrent > healthMax)
            {
                healthCurrent = healthMax;
            }
        }
    }

    /// <summary>
    /// Hits whatever the rear trigger holds, for 25 energy at double damage. attackfBack is set to
    /// attacktimer (0.8), so the 0.2 check passes at once and damage lands in this call: Damage 10
    /// with dmg_multiplier 1 removes 20 health. AnimUpdate then holds animstate 6 for 0.8 s.
    /// </summary>
    public void SpellBeckAttack()
    {
        if (eatf == 0 && attackf == 0 && attackfull == 0 && energyCurrent >= 25)
        {
            SoundPlay("soundPlayerAttack");
            energyCurrent -= 25;

            if (energyCurrent < 0)
            {
                energyCurrent = 0;
            }

            attackfBack = attacktimer;

            if (attackfBack > 0.2 && PTCBack.coltag == "Animal")
            {
                if (PTCBack.colobj != null)
                {
                    PTCBack.colobj.GetComponent<BotController>().healthCurrent -= Damage * 2 * dmg_multiplier;
                }

                SoundPlay("soundPunch");
            }

            animstate = 6;
        }
    }


    public float heightLerp;
    public bool flyUp;
    public bool flyDown;

    public bool firstPerson;
    /// <summary>
    /// Switches to flight. MovePlayer turns gravity off, and heightLerp starts at 1, so the player
    /// rises at first. The up and down buttons appear.
    /// </summary>
    public void Fly()
    {
        playerType = PlayerType.Bird;
        animstate = 9;
        heightLerp = 1f;
        flyButtons.SetActive(true);
    }

    /// <summary>
    /// heightLerp keeps its value; gravity comes back on at the next ground step of MovePlayer that
    /// is not blocked by an eat or attack countdown.
    /// </summary>
    public void Ground()
    {
        playerType = PlayerType.Ground;
        flyButtons.SetActive(false);
        animstate = 13;
    }

    public void FirstPerson(bool first)
    {
        firstPerson = first;
    }

    /// <summary>
    /// Forward lunge: for 45 energy it deals double damage to the front target at once and sets the
    /// rigidbody moving along the player's facing at attackSpeed.
    /// </summary>
    public void SpellSwipe()
    {
        if (energyCurrent >= 45 && eatf == 0 && attackf == 0)
        {
            SoundPlay("soundPlayerAttack");
            energyCurrent -= 45;

            if (energyCurrent < 0)
            {
                energyCurrent = 0;
            }

            attackf = attacktimer;

            if (attackf > 0.2 && PTC.coltag == "Animal")
            {
                if (PTC.colobj != null)
                {
                    PTC.colobj.GetComponent<BotController>().healthCurrent -= Damage * 2 * dmg_multiplier;
                }

                SoundPlay("soundPunch");
            }

            animstate = 4;
            player.GetComponent<Rigidbody>().velocity = player.transform.forward * attackSpeed;
        }
    }

    /// <summary>
    /// Turns the player by joystick x times twice turnSpeed on each call. The animation state
    /// changes only when the stick is near centre on y (|y| &lt; 0.1) and no eat or attack is
    /// running.
    /// </summary>
    public void RotatePlayer()
    {
        if (eatf == 0 && attackf == 0 && Mathf.Abs(gm.JoyPos.y) < 0.1f)
        {
            if (Mathf.Abs(gm.JoyPos.x) < 0.6f)
            {
                if (playerType == PlayerType.Ground)
                {
                    animstate = 5;
                }
                else
                {
                    animstate = 8;
                }
            }
            else
            {
                if (playerType == PlayerType.Ground)
                {
                    animstate = 5;
                }
                else
                {
                    animstate = 8;
                }
            }
        }

        player.transform.Rotate(new Vector3(0, gm.JoyPos.x * turnSpeed * 2, 0));
    }

    [SerializeField] Rigidbody rbpl;
    /// <summary>
    /// PTC is re-pointed every step to the front trigger for the current mode, so attacks and
    /// pickups read the trigger of the active body.
    /// </summary>
    public void MovePlayer()
    {
        if (playerType == PlayerType.Bird)
        {
            PTC = GameObject.Find("trforward").GetComponent<PlayerTriggerCollider>();
            player.GetComponent<Rigidbody>().useGravity = false;

            if (eatf == 0 && attackf == 0)
            {
                // Flattening the forward vector keeps pitch from moving the bird vertically;
                // height comes only from heightLerp.
                Vector3 dir = player.transform.forward;
                dir.y = 0;
                player.transform.position += dir.normalized * runSpeed * Time.fixedDeltaTime * gm.JoyPos.y;

                float targetDir = 0;
                if (flyUp)
                {
                    targetDir = 1f;
                }
                else if (flyDown)
                {
                    targetDir = -1f;
                }
                // heightLerp eases toward +1, -1 or 0 at a rate of 4 per second, so the bird
                // climbs or sinks at most one unit per second.
                heightLerp = Mathf.Lerp(heightLerp, targetDir, 4 * Time.fixedDeltaTime);
                player.transform.position += Vector3.up * heightLerp * Time.fixedDeltaTime;

                // In third person, full right stick gives 30 degrees of yaw and -30 of roll. Pitch
                // is (y + heightLerp) * 30, so climbing at full forward reaches 60 degrees. First
                // person keeps the model level.
                Vector3 newRot = Vector3.zero;
                if (!firstPerson)
                {
                    newRot.y = gm.JoyPos.x * 30;
                    newRot.z = -newRot.y;
                    newRot.x = (gm.JoyPos.y + heightLerp) * 30;
                }
                anim.transform.localEulerAngles = newRot;

                if (gm.JoyPos.y > 0.8f)
                {
                    animstate = 0;
                }
                else if (gm.JoyPos.y < -0.2f)
                {
                    animstate = 0;
                }
            }
            // Position is moved directly, and velocity is cleared every step, so the push from
            // SpellSwipe and other impulses do not carry over in flight.
            rbpl.velocity = Vector3.zero;
        }
        else if (playerType == PlayerType.Ground)
        {
            PTC = GameObject.Find("trforwardGRD").GetComponent<PlayerTriggerCollider>();

            if (eatf == 0 && attackf == 0 && attackfull == 0)
            {
                vel = Vector3.zero;
                player.GetComponent<Rigidbody>().useGravity = true;

                // Speed by stick y: above 0.8 it is runSpeed*0.3*y; between 0 and 0.8 it is
                // runSpeed*y/1.5; backwards it is runSpeed*y/3. Each is multiplied by speedFocus
                // and the step time. With y = 0.6 the player covers 0.4 runSpeed per second.
                if (gm.JoyPos.y > 0.8f)
                {
                    animstate = 1;
                    vel += transform.forward * runSpeed * 0.3f * Time.fixedDeltaTime * gm.JoyPos.y * speedFocus;
                }
                else if (gm.JoyPos.y < 0.8f && gm.JoyPos.y > 0)
                {
                    animstate = 2;
                    vel += transform.forward * runSpeed * Time.fixedDeltaTime * gm.JoyPos.y * speedFocus / 1.5f;
                }
                else if (gm.JoyPos.y < 0)
                {
                    animstate = 5;
                    vel += transform.forward * runSpeed * Time.fixedDeltaTime * gm.JoyPos.y / 3 * speedFocus;
                }

                // Each second spent moving on foot awards 5 XP; the timer keeps its value while
                // the player stands still.
                if (vel != Vector3.zero)
                {
                    XPforRun += Time.deltaTime;
                }

                if (XPforRun > 1)
                {
                    XPforRun = 0;
                    gm.playerInfo.XP += 5;
                }

                // Translate applies vel in the player's local space.
                player.transform.Translate(vel);
            }
        }
    }

    public bool isNonFood = true;

    public void FlyUp(bool up)
    {
        flyUp = up;
    }

    public void FlyDown(bool down)
    {
        flyDown = down;
    }

    /// <summary>
    /// Basic attack: it costs 5 energy and is not refused when energy is low, only clamped at zero.
    /// It deals single damage to an Animal in the front trigger during this call.
    /// </summary>
    public void PlayerAttack()
    {
        if (eatf == 0 && attackf == 0)
        {
            SoundPlay("soundPlayerAttack");
            energyCurrent -= 5;

            if (energyCurrent < 0)
            {
                energyCurrent = 0;
            }

            attackf = attacktimer;

            if (attackf > 0.2 && PTC.coltag == "Animal")
            {
                if (PTC.colobj != null)
                {
                    PTC.colobj.GetComponent<BotController>().healthCurrent -= Damage * dmg_multiplier;
                }

                SoundPlay("soundPunch");
            }

            animstate = 4;
        }
    }

    /// <summary>
    /// Works only while AnimalEvents shows the food button. Loading eatf lets AnimalEvents eat the
    /// item on a later pass while eatf is still above 0.2.
    /// </summary>
    public void PlayerFood()
    {
        if (btnFood.activeSelf)
        {
            if (eatf == 0 && attackf == 0)
            {
                animstate = 3;
                eatf = eattimer;
            }
        }
    }

    /// <summary>
    /// Same as PlayerFood, but AnimalEvents banks the item as Dew or Nektar for AddGold to pay out.
    /// </summary>
    public void PlayerXP()
    {
        if (btnXP.activeSelf)
        {
            if (XPf == 0 && attackf == 0 && eatf == 0)
            {
                animstate = 3;
                XPf = XPtimer;
            }
        }
    }

    #region start

    void Start()
    {
        // Saved skill level 3 gives a multiplier of 1.3.
        runSpeed_multiplier =  1f + PlayerPrefs.GetInt("Skill_1_lvl")/10f;
        // Saved so Update can restore Damage when speedTimer runs out.
        defaultDamage = Damage;
        timeLeftt = timeLeft;
    }
    #endregion

    /// <summary>
    /// Acts each frame on the front trigger's current item. The food button stays visible while a
    /// food or Nektar object is held. When eatf or XPf is still above 0.2, the item is destroyed
    /// and the trigger cleared, so the next frame hides the button. Food gives 10 food, 10 health
    /// and 3 energy; Nektar gives 15, 15 and 6.
    /// </summary>
    public void AnimalEvents()
    {
        if (PTC.coltag == "food" || PTC.coltag == "Nektar")
        {
            if (PTC.colobj != null)
            {
                btnFood.SetActive(true);
                ColliderCheck = true;

                //поедание
                if (eatf > 0.2f)
                {
                    EatfCheck = true;
                    if (PTC.coltag == "food")
                    {
                        DestroyCheck = true;
                        currentEat++;
                        foodCurrent += 10;
                        healthCurrent += 10;
                        energyCurrent += 3;
                        Destroy(PTC.colobj);
                        SoundPlay("soundEat");
                        eatf = 0;
                        PTC.colobj = null;
                        // Clearing coltag here keeps the Nektar check below from also matching
                        // this item.
                        PTC.coltag = null;
                    }

                    if (PTC.coltag == "Nektar")
                    {
                        // The particles take the item's position before the item is destroyed and
                        // the reference cleared.
                        Instantiate(nektarParticles, PTC.colobj.transform.position, Quaternion.identity);
                        DestroyCheck = true;
                        currentEat++;
                        foodCurrent += 15;
                        healthCurrent += 15;
                        energyCurrent += 6;
                        Destroy(PTC.colobj);
                        SoundPlay("soundEat");
                        eatf = 0;
                        PTC.colobj = null;
                        PTC.coltag = null;
                    }
                }

                //взятие опыта
                if (XPf > 0.2f)
                {
                    // Banking removes the item and shows the Dew or Nektar display; isDew or
                    // isNektar then waits for AddGold to pay out.
                    XPCheck = true;
                    isNonFood = false; //Можно ли пока есть Опыт ?

                    if (PTC.coltag == "food")
                    {
                        DestroyCheckXP = true;
                        Destroy(PTC.colobj);
                        isNonFood = false;
                        isDew = true;
                        Dew.SetActive(true);
                        SoundPlay("soundEat");
                        XPf = 0;
                        PTC.colobj = null;
                        PTC.coltag = null;
                    }

                    if (PTC.coltag == "Nektar")
                    {
                        DestroyCheckXP = true;
                        Nektar.SetActive(true);
                        isNonFood = false;
                        isNektar = true;
                        Destroy(PTC.colobj);
                        SoundPlay("soundEat");
                        XPf = 0;
                        PTC.colobj = null;
                        PTC.coltag = null;
                    }

                    btnFood.SetActive(false);
                    PTC.GetComponent<BoxCollider>().enabled = true;
                }

            }
            else
            {
                
                PTC.GetComponent<BoxCollider>().enabled = true;
                btnFood.SetActive(false);
            }
        }
        else
        {
            
            PTC.GetComponent<BoxCollider>().enabled = true;
            btnFood.SetActive(false);
        }
    }

    /// <summary>
    /// Drains the countdowns, then chooses a clip. eatf and XPf fall by 16 per second, so starting
    /// from 2 the 0.2 eat window closes after about 0.11 s. The attack timers fall by 1 per second
    /// and force animstate 4 or 6 while positive; the rear attack wins when both run. Clip speeds
    /// reset to 1 on every call before a state changes them. A dead player shows only state 12.
    /// </summary>
    public void AnimUpdate()
    {
        //how fast eat
        eatf -= Time.deltaTime * 16;
        if (eatf < 0)
        {
            eatf = 0;
        }
        XPf -= Time.deltaTime * 16;
        if (XPf < 0)
        {
            XPf = 0;
        }
        attackf -= Time.deltaTime;
        if (attackf < 0)
        {
            attackf = 0;
        }
        else
        {
            animstate = 4;
        }

        attackfBack -= Time.deltaTime;
        if (attackfBack < 0)
        {
            attackfBack = 0;
        }
        else
        {
            animstate = 6;
        }

        attackfull -= Time.deltaTime;
        if (attackfull < 0)
        {
            attackfull = 0;
        }

        foreach (AnimationState state in anim)
        {
            state.speed = 1;
        }

        //jump
        if (isJump)
        {
            jumpf -= Time.deltaTime;
            animstate = 7;
            if (jumpf < 0)
            {
                jumpf = 0;
                isJump = false;
            }
        }

        if (healthCurrent > 0)
        {
            if (animstate == 0)
            {
                anim.CrossFade("Fly");
            }
            else
            if (animstate == 1)
            {
                anim.CrossFade("MouveDown");
                foreach (AnimationState state in anim)
                {
                    state.speed = 1.3f;
                }
            }
            else if (animstate == 2)
            {
                anim.CrossFade("MouveDown");
            }
            else if (animstate == 3)
            {
                foreach (AnimationState state in anim)
                {
                    state.speed = 2.5f;
                }
                if (playerType == PlayerType.Bird)
                {
                    anim.CrossFade("Fly");
                }
                else
                {
                    anim.CrossFade("MouveDown");
                }
            }
            else if (animstate == 10)
            {
                anim.CrossFade("NONE");
            }
            else if (animstate == 4)
            {
                foreach (AnimationState state in anim)
                {
                    state.speed = 1f;
                }
                anim.CrossFade("Atack Fly");
            }
            else if (animstate == 20)
            {
                foreach (AnimationState state in anim)
                {
                    state.speed = 1f;
                }
                anim.CrossFade("Atack Fly");
            }
            else if (animstate == 5)
            {
                anim.Play("MouveDown");
            }
            else if (animstate == 6)
            {
                anim.CrossFade("Atack Fly");
            }
            else if (animstate == 7)
            {
                anim.Play("Atack Fly");
            }
            else if (animstate == 8)
            {
                anim.Play("Fly");
            }
            else if (animstate == 9)
            {
                anim.Play("Up");
            }
            else if (animstate == 13)
            {
                anim.Play("Down");
            }
        }
        else
        {
            if (animstate == 12)
            {
                anim.Play("Down");
            }
        }
    }

    //тут базовые переменные и корректировка анимации
    public void UpdateStatsNow()
    {
        UpdateStats();
    }
    void UpdateStats()
    {
        // trForward returns to its saved scale on every call, and once per second its depth is set
        // to 0.01 for that frame only.
        trForward.localScale = trforlocalscale;
        trft += Time.deltaTime;
        if (trft > 1f)
        {
            trft = 0;
            trForward.localScale = new Vector3(trforlocalscale.x, trforlocalscale.y, 0.01f);
        }

        // Food falls by 2 every 4 s, so foodMax 100 empties in 200 s. At zero, each tick costs 3
        // health, starts the food stat fade and flashes the red fader.
        t += Time.deltaTime;
        if (t > 4)
        {
            t = 0;
            foodCurrent -= 2;
            if (foodCurrent <= 0)
            {
                healthCurrent -= 3;
                inFd.sas = 3;
                GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
                foodCurrent = 0;
            }
        }
        // A full XP bar (250 + PLEVEL * 250, as GameManager fills it) raises the level; what is
        // left over starts the next one.
        int xpNeeded = 250 + GetPLEVEL() * 250;
        if (gm.playerInfo.XP >= xpNeeded)
        {
            // At PLEVEL 1, 500 XP is needed, so XP 620 becomes 120 and PLEVEL becomes 2. Only one
            // level is gained per call, so a larger surplus levels up over later frames.
            gm.playerInfo.XP -= xpNeeded;
            SetPLEVEL(GetPLEVEL() + 1);
        }
        counterLEVEL.text = gm.playerInfo.PLEVEL.ToString();
    }

    //тут двигается игрок
    void UpdateMovement()
    {
        // Energy adds up to five times runSpeed_multiplier on top of maxspeed. Energy 50 of 100
        // gives integer 50; times a multiplier of 1.2 that is 60, and divided by 20 it adds 3.
        // energyMax must be nonzero for the integer division.
        runSpeed = (((energyCurrent * 100) / energyMax) * runSpeed_multiplier) / 20 + maxspeed;
        // RotatePlayer runs only while the stick has sideways input.
        if (gm.JoyPos.x < 0f)
        {
            RotatePlayer();
        }
        else if (gm.JoyPos.x > 0f)
        {
            RotatePlayer();
        }
        MovePlayer();

        // With the stick centred and no eating in progress, the idle clip is chosen: 8 in flight,
        // 0 on foot.
        if (gm.JoyPos.y == 0f && gm.JoyPos.x == 0f && eatf == 0)
        {
            if (playerType == PlayerType.Bird)
            {
                animstate = 8;
            }
            else
            {
                animstate = 0;
            }
        }

        //рассчёт регенации энергии
        tenergy += Time.deltaTime;
        // Standing idle regains 1 energy every 0.15 s, about 6.7 per second, up to energyMax.
        // Pushing forward past 0.5 costs 1 per second. Other input leaves energy alone while
        // tenergy keeps growing, so the first idle or forward tick afterwards comes at once.
        if (gm.JoyPos.y == 0f && gm.JoyPos.x == 0f )
        {
            if (tenergy > 0.15f)
            {
                tenergy = 0f;
                energyCurrent += 1;
                if (energyCurrent >= energyMax)
                {
                    energyCurrent = energyMax;
                }
            }
        }
        else
        {
            if (gm.JoyPos.y > 0.5f)
            {
                if (tenergy > 1)
                {
                    tenergy = 0;
                    energyCurrent -= 1;
                    if (energyCurrent <= 0)
                    {
                        energyCurrent = 0;
                    }
                }
            }
        }
    }

    void UpdateDebug()
    {
    }

    #region ESKE

    /// <summary>
    /// Places the player at stPos, captures inspector values and resolves references. GameManager
    /// must sit on this same GameObject. LoadPlayerData runs before PLEVEL is read, so the floor of
    /// 1 applies to the loaded data.
    /// </summary>
    void Awake()
    {
        player.transform.position = stPos.position;
        player.transform.rotation = stPos.rotation;

        jumptimer = 0.8f;
        maxspeed = runSpeed;

        //для Бега
        trforlocalscale = trForward.localScale;

        //для Систем врагов
        // Only objects tagged Animal at load are tracked. Radar pairs each entry with the blip at
        // the same index, so creatures spawned later never appear.
        animals = GameObject.FindGameObjectsWithTag("Animal");

        player.GetComponent<Rigidbody>().useGravity = true;

        gm = GetComponent<GameManager>();
        anim = GameObject.Find("Bee").GetComponent<Animation>();
        rbpl = player.GetComponent<Rigidbody>();
        animstate = 0;
        eattimer = 2f;
        XPtimer = 2f;
        attacktimer = 0.8f;
        gm.LoadPlayerData();

        healthCurrent = healthMax;
        energyCurrent = energyMax;
        foodCurrent = foodMax;

        //при старте проверка своего левла
        if (gm.playerInfo.PLEVEL <= 1)
        {
            gm.playerInfo.PLEVEL = 1;
        }

        if (healthCurrent <= 0)
        {
            healthCurrent = healthMax;
            energyCurrent = gm.playerInfo.PENERGY;
            foodCurrent = foodMax;
            if (gm.playerInfo.PLEVEL <= 1)
            {
                gm.playerInfo.PLEVEL = 1;
            }
        }

    }
    #endregion

    public void NewLife()
    {
        // Coins are taken immediately, once per death; the respawn follows 1.2 s later.
        if (gm.gameState == GameManager.GameState.Lose && GameManager.Instance.playerInfo.xpCurrency >= scoresToNewLife)
        {
            // Switching to Pause right away makes a repeat call during the wait fail the Lose
            // check, so it is not charged again.
            gm.gameState = GameManager.GameState.Pause;
            GameManager.Instance.playerInfo.xpCurrency -= scoresToNewLife;
            StartCoroutine(death());
        }


    }
    /// <summary>
    /// After 1.2 s the respawn sound and fade start. 0.1 s later the player returns to stPos with
    /// full stats, the game screen replaces the lose screen, the state becomes Play and time scale
    /// is set to 1. oneDeath stays true for another 3.5 s, so a death in that window is acted on
    /// only after it clears.
    /// </summary>
    IEnumerator death()
    {
        yield return new WaitForSeconds(1.2f);
        SoundPlay("soundRespawn");
        FadeDeath.GetComponent<FadeRed>().StartFade();
        yield return new WaitForSeconds(0.1f);
        player.transform.position = stPos.position;
        player.transform.rotation = stPos.rotation;
        healthCurrent = healthMax;
        energyCurrent = energyMax;
        foodCurrent = foodMax;
        GameManager.Instance.screenGame.SetActive(true);
        gm.screenLose.SetActive(false);
        GameManager.Instance.gameState = GameManager.GameState.Play;
        Time.timeScale = 1.0f;



        yield return new WaitForSeconds(3.5f);
        FadeDeath.GetComponent<Image>().enabled = false;
        oneDeath = false;
        // Reports currentLevel under the event key shown through the LANRIDORFlurry component.
        FindObjectOfType<LANRIDORFlurry>().pSetEventKeyVal("Player died at level", currentLevel.ToString());
    }

    public GameObject flyButtons;

    /// <summary>
    /// Plays the win sound, hides the object named GameMenu and hands over to GameManager.Win.
    /// </summary>
    public void WINWIN()
    {
        SoundPlay("soundWin");
        GameObject.Find("GameMenu").SetActive(false);
        gm.Win();
    }

    /// <summary>
    /// Pays out banked items: 50 xpCurrency for Dew and 75 for Nektar. Each payout adds to
    /// countAds, and every fourth one calls ShowNow on GBNHZshow. With both flags set, one call
    /// pays 125 and counts two.
    /// </summary>
    public void AddGold()
    {
        isNonFood = true;

        //Монетка за сапожок
        if (isDew)
        {
            Dew.SetActive(false);
            GameManager.Instance.playerInfo.xpCurrency += 50;
            isDew = false;
            SoundPlay("soundLvl");
            GameManager.Instance.bntGold.SetActive(false);
            countAds++;
            if (countAds >= 4)
            {
                GameObject.Find("GBNHZshow").GetComponent<GBNHZshow>().ShowNow();
                countAds = 0;
            }
        }
        //Монетка за Нэктор
        if (isNektar)
        {
            Nektar.SetActive(false);
            GameManager.Instance.playerInfo.xpCurrency += 75;
            isNektar = false;
            SoundPlay("soundLvl");
            countAds++;
            GameManager.Instance.bntGold.SetActive(false);
            if (countAds >= 4)
            {
                GameObject.Find("GBNHZshow").GetComponent<GBNHZshow>().ShowNow();
                countAds = 0;
            }
        }
    }

    void UpdateMissionCheck()
    {
        // Each item eaten or banked in AnimalEvents counts toward a collect mission.
        if (DestroyCheck || DestroyCheckXP)
        {
            // Both flags set in the same frame count as one.
            GetComponent<MissionManager>().objectCurrent++;
            DestroyCheck = false;
            DestroyCheckXP = false;
        }
    }

    private void Loading()
    {
        FaderImage.raycastTarget = true;
        times += 0.001f;
    }

    float alpha;
    float times;
    bool bload;
    public Image FaderImage;

    /// <summary>
    /// Movement runs at the physics rate, so Time.deltaTime inside it equals the fixed step.
    /// </summary>
    public void FixedUpdate()
    {
        if (gm.gameState == GameManager.GameState.Play)
        {
            UpdateMovement();
        }
    }
    void Update()
    {
        // The down button shows only for a bird that is not in the air.
        if (playerType == PlayerType.Bird)
        {
            if (inair)
                btnDown.SetActive(false);
            else
                btnDown.SetActive(true);
        }
        else
        if (playerType == PlayerType.Ground)
        {
            btnDown.SetActive(false);
        }

        // Integer percentage: healthMax 200 with health 50 gives 25, which is inside the zone. The
        // fade fires once for each new low, not every frame.
        if (healthCurrent * 100 / healthMax <= 25)
        {
            if (hpCheck > healthCurrent)
            {
                inHp.sas = 3;
                hpCheck = healthCurrent;
            }

        }
        else { hpCheck = healthCurrent; }


        if (healthCurrent <= 0 && oneDeath == false)
        {
            oneDeath = true;
            animstate = 12;
            gm.Lose();
        }

        if (speedTimer > 0)
        {
            speedTimer -= Time.deltaTime;
        }
        else
        {
            speedTimer = 0f;
            Damage = defaultDamage;
        }

        barHealth.fillAmount = (float) healthCurrent / (float) healthMax;
        barEnergy.fillAmount = (float) energyCurrent / (float) energyMax;
        barFood.fillAmount = (float) foodCurrent / (float) foodMax;

        // AnimalEvents runs later in this method, so gains it makes are capped on the next frame.
        if (healthCurrent > healthMax)
        {
            healthCurrent = healthMax;
        }
        if (energyCurrent > energyMax)
        {
            energyCurrent = energyMax;
        }
        if (foodCurrent > foodMax)
        {
            foodCurrent = foodMax;
        }

        // Order matters. AnimUpdate drains the timers before AnimalEvents checks eatf and XPf, and
        // the mission flags AnimalEvents sets are counted in the same frame.
        if (gm.gameState == GameManager.GameState.Play)
        {
            UpdateStats();
            AnimUpdate();
            AnimalEvents();
            UpdateMissionCheck();
            UpdateDebug();
        }
    }

    bool ColliderCheck;

    public float timeLeft = 20f;

    bool EatfCheck;
    bool XPCheck;

    /// <summary>
    /// Set by AnimalEvents when an item is eaten or banked, and cleared by UpdateMissionCheck.
    /// </summary>
    bool DestroyCheck;
    bool DestroyCheckXP;

    public float LoadTime = 1f;

    /// <summary>
    /// Banked-item flags, cleared when AddGold pays them out.
    /// </summary>
    public bool isNektar;
    public bool isDew;
    public GameObject nektarParticles;
    /// <summary>
    /// Seconds spent moving on foot toward the next 5 XP.
    /// </summary>
    float XPforRun;
    int txt;
}
