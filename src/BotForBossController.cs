/*
 * Drives one wandering creature with a small state machine: each frame it moves by its current
 * state, now and then rolls a random move state, and, when tagged "Animal" and aggressive, turns
 * on the player and bites. healthCurrent is not lowered here; once it falls below healthMax the
 * creature turns aggressive until a border trigger resets the baseline. At zero health it pays XP,
 * counts a mission kill and then waits on deadTimer before destroying itself. Far creatures are
 * removed unless iNeed is set, and nothing runs outside the Play state.
 */
using UnityEngine;
using UnityEngine.UI;

public class BotForBossController : MonoBehaviour {
    /// <summary>
    /// Animation states; they are only compared with state, and ChangeState plays matching clips
    /// for bees alone.
    /// </summary>
    const int AIDLE = 0;
    const int ARUN = 1;
    const int AWALK = 2;
    const int AATTACK = 7;

    /// <summary>
    /// Creature kinds for botType; only SPIDER and BEE get distinct behavior below.
    /// </summary>
    const int RAT = 1;
    const int RABBIT = 2;
    const int ALCATRAZ = 3;
    const int STAG = 4;
    const int MAGPIE = 5;
    const int RAVEN = 6;
    const int SPIDER = 7;
    const int BEE = 8;
    const int BEATLE = 9;
    const int ANT = 10;
    /// <summary>
    /// Squared horizontal despawn range, meaning beyond 120 units.
    /// </summary>
    const int DISTTODESTROYSQR = 14400;
    /// <summary>
    /// Seconds a body lingers after a normal death.
    /// </summary>
    const float DEADTIMER = 30;

    public int botType;
    public float distToFollow;
    public float distToAttack;
    public float speedAnimal;
    public float healthCurrent;
    public float healthMax;
    public bool agressive;
    public int state;
    public GameObject head;
    public bool moveback;
    public GameObject SpawnPoint;
    public bool isBoss;

    float runSpeed;
    float turnSpeed;
    bool isDead;
    Animation anim;
    bool rt;
    GameManager gm;
    Vector3 tv;
    Quaternion tq;
    bool fly;
    float sqrDist, sqrDistXZ;
    public bool iNeed;
    Transform trPlayer;
    Transform trThis;
    PlayerController plc;
    int tmp_s;
    float timeAttack;
    float deadTimer;

    // Use this for initialization
    void Awake () {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        trPlayer = GameObject.Find("Player").transform;
        trThis = transform;
        plc = GameObject.Find("GameManager").GetComponent<PlayerController>();

        deadTimer = DEADTIMER;
        healthCurrent = healthMax;
        // Both ranges are squared once so later checks compare them with sqrMagnitude directly; a
        // 4-unit attack range becomes 16. Awake runs once, so re-enabling the object does not
        // square them again.
        distToFollow *= distToFollow;
        distToAttack *= distToAttack;
        // Bees are recognised by object name, covering the "(Clone)" suffix Instantiate adds;
        // spawners that rename clones to the prefab name match the first case.
        if (name == "BotBee" || name == "BotBee(Clone)") {
            botType = BEE;
        }

        anim = GetComponent<Animation>();
        if (botType == BEE)
            anim.Play("Fly");
    }

    /// <summary>
    /// Awake has already fetched anim before OnEnable first runs, so a re-enabled bee resumes the
    /// fly clip.
    /// </summary>
    void OnEnable() {
        if (botType == BEE)
            anim.Play("Fly");
    }

    /// <summary>
    /// Stores the new state and, for bees only, switches to the matching clip; other kinds keep
    /// whatever animation is playing.
    /// </summary>
    void ChangeState(int a) {
        state = a;
        if (state == AIDLE) {
            if (botType == BEE)
                anim.Play("Up");
        }
        else if (state == ARUN) {
            if (botType == BEE)
                anim.Play("Fly");
        }
        else if (state == AWALK) {
            if (botType == BEE)
                anim.Play("Fly");
        }
        else if (state == AATTACK) {
            if (botType == BEE)
                anim.Play("Atack Fly");
        }

    }

    // Update is called once per frame
    void Update () {
        #region
        // Nothing updates unless the game is in Play.
        if (gm.gameState != GameManager.GameState.Play)
            return;

        if(!isDead) {
            if(healthCurrent>0) {
                // Any missing health makes the creature hostile, and it stays so until a border
                // trigger lowers healthMax to the current health.
                if (healthCurrent < healthMax)
                    agressive = true;

                // Run moves five times runSpeed per second, walk three times, along forward or
                // backward when moveback is set, after yawing by turnSpeed degrees per second.
                if(state==ARUN) {
                    transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0);
                    if(moveback==false) 
                        transform.position += transform.forward * runSpeed * 5 * Time.deltaTime;
                    else
                        transform.position -= transform.forward * runSpeed * 5 * Time.deltaTime;
                }
                else if(state==AWALK) {
                    transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0);
                    if (moveback == false)
                        transform.position += transform.forward * runSpeed * 3 * Time.deltaTime;
                    else
                        transform.position -= transform.forward * runSpeed * 3 * Time.deltaTime;
                }

                // On every twelfth frame an integer roll of 1 to 79 (the upper bound is exclusive)
                // starts running on 1 or walking on 2, so each happens about once in 79 checks.
                if(Time.frameCount % 12 == 0) {
                    tmp_s = Random.Range(1, 80);
                if (tmp_s == 0) {
                    ChangeState(AIDLE);
                }
                    else if (tmp_s == 1) {
                            ChangeState(ARUN);

                        }
                    else if (tmp_s == 2) {
                        ChangeState(AWALK);
                }
            }

                if (gameObject.CompareTag("Animal"))
                {
				sqrDist = (trThis.position - trPlayer.position).sqrMagnitude;
				sqrDistXZ = (new Vector3(trThis.position.x, 0, trThis.position.z) - new Vector3(trPlayer.position.x, 0, trPlayer.position.z)).sqrMagnitude;
				// Uses the flattened distance so height differences play no part in despawning.
				if (sqrDistXZ > DISTTODESTROYSQR && !iNeed) {
					Destroy (gameObject);
				}
                    if (sqrDist < distToFollow)
                    {
                        // Chasing also needs the player within 1.6 units of height, so creatures
                        // on another level do not home in.
                        if (Mathf.Abs(trThis.position.y - trPlayer.position.y) < 1.6f && agressive)
                        {
                            runSpeed = speedAnimal;
                            transform.rotation = Quaternion.Euler(0, tq.eulerAngles.y, 0);
                            // Aims at the player, then keeps only the yaw so the body stays
                            // upright; with moveback it faces away by 180 degrees, and its
                            // reversed movement still carries it toward the player.
                            transform.rotation = Quaternion.LookRotation(gm.PL.transform.position - transform.position, Vector3.up);
                            tq = transform.rotation;
                            if (moveback == false)
                            {
                                transform.rotation = Quaternion.Euler(0, tq.eulerAngles.y, 0);
                            }
                            else
                            {
                                transform.rotation = Quaternion.Euler(0, tq.eulerAngles.y + 180, 0);
                            }


                            // Inside three quarters of the squared attack range, about 87% of the
                            // distance, the attack state is set.
                            if (sqrDist < distToAttack * 0.75f)
                            {
                                ChangeState(AATTACK);
                            }



                            // timeAttack is a 1.5-second cooldown between bite checks, counted
                            // down on frames where it has not expired.
                            if (timeAttack <= 0)
                            {
                                tmp_s = 0;
                                if (tmp_s == 0)
                                {
                                    // The bite is measured from the head against the full squared
                                    // range; a hit costs the player 3 health and starts the red
                                    // fade.
                                    if ((head.transform.position - trPlayer.position).sqrMagnitude < distToAttack)
                                    {
                                        plc.healthCurrent -= 3;
                                        GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
                                        if (botType == BEE)
                                            plc.SoundPlay("soundBoarAttack");

                                        ChangeState(AATTACK);
                                    }
                                    else
                                    {
                                        // A missed bite close in switches to walk; past ten times
                                        // the squared range, about 3.2 times the distance, the
                                        // creature runs.
                                        if (sqrDist < distToAttack * 0.5f)
                                        {
                                            ChangeState(AWALK);
                                        }
                                    }
                                }

                                if (sqrDist > distToAttack * 10)
                                {
                                    ChangeState(ARUN);
                                }



                                timeAttack = 1.5f;
                            }
                            else
                            {
                                timeAttack -= Time.deltaTime;
                            }



                            // Close to the player the speed drops to a quarter of speedAnimal;
                            // otherwise it is the full value.
                            if (sqrDist < distToAttack * 0.75f) { runSpeed = speedAnimal / 4; } else { runSpeed = speedAnimal; }
                        }
                        else { runSpeed = speedAnimal; }
                    }
                    else { runSpeed = speedAnimal; }
                }
                else if (gameObject.CompareTag("food"))
                {
				sqrDist = (trThis.position - trPlayer.position).sqrMagnitude;
				// Food despawns past a squared distance of 9000, about 95 units, measured in 3D
				// here.
				if (sqrDist > 9000 && !iNeed) {
					
					Destroy (gameObject);
				}
					
                    runSpeed = speedAnimal;
                }


            }
            else
            {
                // Objects tagged "Comp" never die: they return here every frame while health stays
                // at or below zero.
                if (gameObject.CompareTag("Comp"))
                {
                    return;
                }


                // Setting isDead first makes this reward block run once; later frames only count
                // down deadTimer.
                isDead = true;
                // Spiders pay 35 XP and the same currency, bees 45; other kinds pay nothing but
                // still raise killCurrent.
                if (botType == SPIDER)
                {
                    gm.playerInfo.XP += 35;
                    gm.playerInfo.xpCurrency += 35;
                    anim.Play("Die");
                    plc.SoundPlay("soundFoxDie");
                }
                else if (botType == BEE)
                {
                    gm.playerInfo.XP += 45;
                    gm.playerInfo.xpCurrency += 45;
                    anim.Play("Down");
                    // Gravity lets the bee drop; a boss bee also switches off its SpawnPoint.
                    GetComponent<Rigidbody>().useGravity = true;
                    if (isBoss) { SpawnPoint.SetActive(false); }
                    plc.SoundPlay("soundBoarDie");
                }

                plc.gameObject.GetComponent<MissionManager>().killCurrent++;
            }
        } else {
            // The body stays for deadTimer seconds before removal: 30 by default, 3 after a kill
            // zone.
            deadTimer -= Time.deltaTime;
            if(deadTimer<0) {
                Destroy(gameObject);
            }
        }
        #endregion
    }
    
    void OnTriggerEnter(Collider col) {
        // Food ignores border triggers; everything else turns back from them.
        if (!gameObject.CompareTag("food"))
            if (col.gameObject.CompareTag("BotBorder"))
            {

                tq = transform.rotation;
                transform.rotation = Quaternion.Euler(0, tq.eulerAngles.y + 180, 0);
                // Turning back also makes current health the new maximum and calms the creature,
                // so it leaves the player alone until damaged again.
                healthMax = healthCurrent; agressive = false;
            }

        // Marking the creature dead here bypasses the reward block, so it pays no XP and adds no
        // mission kill.
        if (col.gameObject.CompareTag("DeadForAnimal")) {
            isDead = true;
            deadTimer = 3;
        }

        
    }
}
