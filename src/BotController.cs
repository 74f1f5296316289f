/*
 * Drives one wandering creature. Each playing frame it moves according to its state and now and
 * then changes state at random. Once damaged, it chases and hits one of two targets picked in
 * Awake, and a hit lowers either the player controller's health or the AddXP health. ChangeState
 * keeps the integer state, the BotState enum and the playing clip in step, using either legacy
 * Animation clips chosen by creature kind or an Animator. CheckObstacles runs after each Update
 * and sets turnSpeed, which the next frame's movement applies. Zero health pays kill rewards once
 * and starts a despawn countdown, and leaving range destroys the creature early.
 */
using UnityEngine;

public class BotController : MonoBehaviour {

	/// <summary>
	/// Animation state codes. state is a plain cast of stateInt and its name is sent to the
	/// Animator, so BotState members must carry these same numbers.
	/// </summary>
	const int AIDLE=0;
	const int ARUN=1;
	const int AWALK=2;
	const int AATTACK=7;
	
	/// <summary>
	/// Creature kinds, set from the object name in Awake when no Animator is found; only some kinds
	/// have clips or kill rewards below.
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
	/// Squared horizontal distance (120 units) beyond which an Animal-tagged creature removes
	/// itself.
	/// </summary>
	const int DISTTODESTROYSQR = 120*120;
	
	/// <summary>
	/// Seconds a creature killed through health loss lingers before removal, counted in scaled game
	/// time.
	/// </summary>
	const float DEADTIMER = 30;
	
	public BotType botType;
	public int botTypeInt;
	public float distToFollow;
	public float distToAttack;
	public float speedAnimal;
	public float healthCurrent;
	public float healthMax;
	public bool agressive;
	
	public BotState state;
	public int stateInt;
	
	public GameObject head;
	
	public float turnAngle = 90f;
	/// <summary>
	/// When set, movement runs backwards along forward, and the chase turns the creature to face
	/// directly away from the target.
	/// </summary>
	public bool moveback;
	public GameObject SpawnPoint;
	
	public bool isBoss;
	/// <summary>
	/// Counts down in unscaled time and wraps to TimeTextMax at -5, so the tower attack text can
	/// only turn on during the five-second window below zero.
	/// </summary>
	public float currentTimeText;
	public float TimeTextMax;
	// Конфигурация лучей
    public LayerMask raycastLayerMask;
	
	/// <summary>
	/// Blocks the random state changes in Update.
	/// </summary>
	public bool mustRun;
	
	/// <summary>
	/// Speed factor for movement. It stays zero, so the creature stands in place, until an Animal
	/// or food branch sets it.
	/// </summary>
	private float runSpeed;
	/// <summary>
	/// Yaw rate in degrees per second, written only by CheckObstacles.
	/// </summary>
	private float turnSpeed;
	
	private bool isDead=false;
	
	private Animation anim;

	public Animator animator;

	private bool rt=false;
	
	private GameManager gm;
	
	private Vector3 tv;
	
	private Quaternion tq;
	
	
	
	private bool fly=false;
	public bool isPlayer;
	
	private float sqrDist;
	private float sqrDistXZ;
	/// <summary>
	/// Keeps the creature from range-based removal and skips the height check when following.
	/// </summary>
	public bool  iNeed=false;
	
	//Player
	private Transform trPlayer;
	private Transform trThis;
	private PlayerController plc;
	private AddXP addXp;
	private int tmp_s;
	private float timeAttack;
	private float deadTimer;
	
	void Awake()	{
		gm=GameObject.Find("GameManager").GetComponent<GameManager>();
		// Kill rewards and sounds go through plc whichever target is chosen.
		plc=GameObject.Find("GameManager").GetComponent<PlayerController>();
		animator=GetComponentInChildren<Animator>();

		// Random.Range(0,100) yields 0 to 99, so values 80 to 99 give a 20% chance of targeting
		// the Player object with tripled attack reach and practically unlimited follow range;
		// otherwise the target is gm.PL.
		if(Random.Range(0,100)>=80){
			trPlayer=GameObject.Find("Player").transform;	
			distToAttack*=3;
			distToFollow=99999;
			addXp=GameObject.Find("Player").GetComponent<AddXP>();
				isPlayer=false;
		}
		else
		{
			isPlayer=true;
			trPlayer=gm.PL.transform;
		}
		
	
		trThis=transform;
		
		deadTimer=DEADTIMER;
		
		healthCurrent=healthMax;
		
		// Both ranges are squared so Update can compare them with squared distances; the tripling
		// above comes first, so a reach of 2 becomes 6 and then 36.
		distToFollow*=distToFollow;	//Обзор
		distToAttack*=distToAttack;	//Атака
		
		// Without an Animator, the kind comes from the name, with or without the (Clone) suffix
		// that Instantiate adds; an unmatched name keeps the inspector value of botTypeInt.
		if(animator == null) {
			if (this.name == "BotRat" || this.name == "BotRat(Clone)") {
				botTypeInt = RAT;
			} else if (this.name == "BotRabbit" || this.name == "BotRabbit(Clone)") {
				botTypeInt = RABBIT;
			} else if (this.name == "BotAlcatraz" || this.name == "BotAlcatraz(Clone)") {
				botTypeInt = ALCATRAZ;
			} else if (this.name == "BotStag" || this.name == "BotStag(Clone)") {
				botTypeInt = STAG;
			} else if (this.name == "BotRaven" || this.name == "BotRaven(Clone)") {
				botTypeInt = RAVEN;
			} else if (this.name == "BotMagpie" || this.name == "BotMagpie(Clone)") {
				botTypeInt = MAGPIE;
			} else if (this.name == "BotSpider" || this.name == "BotSpider(Clone)") {
				botTypeInt = SPIDER;
			} else if (this.name == "BotBee" || this.name == "BotBee(Clone)") {
				botTypeInt = BEE;
			} else if (this.name == "BotAnt" || this.name == "BotAnt(Clone)") {
				botTypeInt = ANT;
			} else if (this.name == "BotBeatle" || this.name == "BotBeatle(Clone)") {
				botTypeInt = BEATLE;
			}
			
			anim = GetComponent<Animation>();
			
			// Only stag, rabbit, spider, bee, beetle and ant start a clip here.
			if (botTypeInt == STAG) {
				anim.Play ("walk");
			} else if (botTypeInt == RABBIT) {
				anim.Play ("run");
			}  else if (botTypeInt == SPIDER) {
				anim.Play ("Muve");
			} else if (botTypeInt == BEE) {
				anim.Play ("Fly");
			} else if (botTypeInt == BEATLE) {
				anim.Play ("Mouve");
			} else if (botTypeInt == ANT) {
				anim.Play ("Muvie");
			}
		} else {
			// With an Animator, only the Human type gets its starting state applied here.
			switch(botType) {
			case BotType.Human:
				MecanimHelper.SetFinitAnimation(animator, state.ToString());
			break;
			}
		}
	}
	
	/// <summary>
	/// Resets to walking every time the object is enabled, replaying the walk clip directly instead
	/// of going through ChangeState.
	/// </summary>
	void OnEnable()	{
		
		stateInt=AWALK;
		
		state=(BotState)stateInt;
		
		if(animator == null) {
			if (botTypeInt == STAG) {
				anim.Play ("walk");
			} else if (botTypeInt == RABBIT) {
				anim.Play ("run");
			} else if (botTypeInt == SPIDER) {
				anim.Play ("Muve");
			} else if (botTypeInt == BEE) {
				anim.Play ("Fly");
			} else if (botTypeInt == BEATLE) {
				anim.Play ("Mouve");
			} else if (botTypeInt == ANT) {
				anim.Play ("Muvie");
			}
		}
		else {
			switch(botType) {
			case BotType.Human:
				MecanimHelper.SetFinitAnimation(animator, state.ToString());
			break;
			}
		}

	}
	
	/// <summary>
	/// Private int overload so Update can pass the constant codes; the public overload forwards
	/// enum values here. Several kinds reuse one movement clip for idle, run and walk.
	/// </summary>
	void ChangeState(int a) {
		stateInt=a;
		state=(BotState)stateInt;
		
		if(animator==null) {

			if(stateInt==AIDLE) {
				if(botTypeInt==STAG) {
					anim.Play("idle1");
				} else if (botTypeInt == RABBIT) {
					anim.Play ("idle1");
				} else if (botTypeInt == SPIDER) {
					anim.Play ("Muve");
				} else if (botTypeInt == BEE) {
					anim.Play ("Up");
				} else if (botTypeInt == BEATLE) {
					anim.Play ("Mouve");
				} else if (botTypeInt == ANT) {
					anim.Play ("Muvie");
				}
			}  
			//бежать
			else if(stateInt==ARUN) {
				if(botTypeInt==STAG){
					anim.Play("run");
				} else if (botTypeInt == RABBIT) {
					anim.Play("run");
				} else if (botTypeInt == SPIDER) {
					anim.Play ("Muve");
				} else if (botTypeInt == BEE) {
					anim.Play ("Fly");
				} else if (botTypeInt == BEATLE) {
					anim.Play ("Mouve");
				} else if (botTypeInt == ANT) {
					anim.Play ("Muvie");
				}
			}  
			//идти
			else if(stateInt==AWALK) {
				if(botTypeInt==STAG) {
					anim.Play("walk");
				} else if (botTypeInt == RABBIT) {
					anim.Play("hop");
				} else if (botTypeInt == SPIDER) {
					anim.Play ("Muve");
				} else if (botTypeInt == BEE) {
					anim.Play ("Fly");
				} else if (botTypeInt == BEATLE) {
					anim.Play ("Mouve");
				} else if (botTypeInt == ANT) {
					anim.Play ("Muvie");
				}
			}
			else if(stateInt==AATTACK) {
				if(botTypeInt==STAG) {
					anim.Play("hornAttack2");
				} else if (botTypeInt == RABBIT) {
					anim.Play("hop");
				}  else if (botTypeInt == SPIDER) {
					anim.Play ("Atack");
				} else if (botTypeInt == BEE) {
					anim.Play ("Atack Fly");
				} else if (botTypeInt == BEATLE) {
					anim.Play ("Atack");
				} else if (botTypeInt == ANT) {
					anim.Play ("Atack");
				}
			}
		}
		else {
			MecanimHelper.SetFinitAnimation(animator, state.ToString());
		}
		
	}
	
	public void ChangeState(BotState a) {
		ChangeState((int)a);
	}
	
	
	
	void Update()	{
		
		currentTimeText -= Time.unscaledDeltaTime;
				if (currentTimeText <= -5) {
					currentTimeText = TimeTextMax;
		}
		// Movement, AI and death handling run only in the Play state; the obstacle check at the
		// end runs regardless.
		if(gm.gameState==GameManager.GameState.Play)
		{
		 
			
			if (!isDead) {
			
				if (healthCurrent > 0) {
					// Any damage makes the creature aggressive until a BotBorder trigger resets
					// healthMax.
					if (healthCurrent < healthMax) {
						agressive = true;
					}
					
					// Run moves five times runSpeed per second and walk three times, both turning
					// by turnSpeed; idle and attack do not move here.
					if (stateInt==ARUN) {
						transform.rotation = Quaternion.Euler (0f, transform.rotation.eulerAngles.y + (turnSpeed * Time.deltaTime), 0f);
						
						if (!moveback) {
							this.transform.position += this.transform.forward * runSpeed * 5 * Time.deltaTime;
						} else {
							this.transform.position -= this.transform.forward * runSpeed * 5 * Time.deltaTime;
						}
					} else if (stateInt==AWALK) {
						transform.rotation = Quaternion.Euler (0f, transform.rotation.eulerAngles.y + (turnSpeed * Time.deltaTime), 0f);
							
						if (!moveback) {
							this.transform.position += this.transform.forward * runSpeed * 3 * Time.deltaTime;
						} else {
							this.transform.position -= this.transform.forward * runSpeed * 3 * Time.deltaTime;
						}
					}

				
					
					// Every 12th frame, Random.Range(0,80) gives 0 to 79, so idle, walk and run
					// each have a 1 in 80 chance; a Human that rolls run walks instead.
					if (Time.frameCount % 12 == 0 && !mustRun) {
						tmp_s= Random.Range(0,80);
						if(tmp_s==0)
							ChangeState(AIDLE);
						
						if(tmp_s==1)
							ChangeState(AWALK);
						
						if (tmp_s==2) {
							if(botType!=BotType.Human) {
								ChangeState (ARUN);
							} else{
								ChangeState (AWALK);
							}
						}
					}
					
					
					if (this.gameObject.CompareTag("Animal")) {
									// sqrDist is the full 3D squared distance used for following
									// and attacking; sqrDistXZ ignores height and only decides
									// removal.
									sqrDist = (trThis.position - trPlayer.position).sqrMagnitude;
									sqrDistXZ = (new Vector3(trThis.position.x, 0, trThis.position.z) - new Vector3(trPlayer.position.x, 0, trPlayer.position.z)).sqrMagnitude;
			
									// Destroy takes effect at the end of the frame, so the rest of
									// this Update still runs.
									if (sqrDistXZ > DISTTODESTROYSQR && !iNeed) {
										GameObject.Destroy(gameObject);
									}
			
									if (sqrDist < distToFollow) {
										// The target must be within 1.6 units in height unless
										// iNeed is set.
										if (iNeed || Mathf.Abs(trThis.position.y - trPlayer.position.y) < 1.6f) {
											if (agressive) {
												runSpeed = speedAnimal;	
												transform.rotation = Quaternion.Euler(0, tq.eulerAngles.y, 0f);
												
												// Faces the target, then keeps only the yaw so pitch
												// from a height difference is dropped; with moveback
												// the creature faces away instead.
												transform.rotation = Quaternion.LookRotation(trPlayer.transform.position - transform.position);
												tq = transform.rotation;
												if (!moveback) {
													transform.rotation = Quaternion.Euler (0, tq.eulerAngles.y, 0f);
												} else {
													transform.rotation = Quaternion.Euler (0, tq.eulerAngles.y - 180, 0f);
												}
												
											
												// Ranges are squared, so 0.75 of distToAttack is
												// about 0.87 of the linear reach. With reach 6
												// (squared 36), attack starts below 27, about 5.2
												// units.
												if(sqrDist<(distToAttack*0.75f)) {
													ChangeState(AATTACK);
												}
												
												// A hit is tried once per 1.5-second cooldown,
												// measured from the head object to the target; the
												// cooldown restarts whether or not the hit lands.
												if (timeAttack <= 0f) {
													tmp_s = 0;
													if (tmp_s==0) {
														if ((head.transform.position - trPlayer.position).sqrMagnitude < distToAttack) {
															// isPlayer marks the gm.PL target chosen in Awake,
															// which loses 3 health and flashes the red overlay;
															// the Player-object target loses 1 AddXP health
															// instead.
															if(isPlayer) {
																plc.healthCurrent-=3;
													
																GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
															} else {
																addXp.Healht-=1;
																// The warning text turns on only when a hit lands
																// while currentTimeText is at or below zero.
																if (currentTimeText <= 0) {
																			GameManager.Instance.TextTowerAttack.SetActive (true);
																		} else {
																			GameManager.Instance.TextTowerAttack.SetActive (false);
																		}
																}
												
															ChangeState(AATTACK);
														} else if (sqrDist < distToAttack*0.5f) {
															ChangeState(AWALK);
														}
													}
													// Beyond ten times the squared reach, about 3.2
													// times the linear distance, it switches to running.
													if (sqrDist > distToAttack * 10) {
														ChangeState (ARUN);
													}
													timeAttack=1.5f;
												} else {
													timeAttack-=Time.deltaTime;
												}
												// Inside the attack radius, speed falls to a quarter
												// so the creature closes in slowly; every other
												// branch uses full speed.
												if(sqrDist<(distToAttack*0.75f)) {
													runSpeed = speedAnimal / 4;
												} else {
													runSpeed = speedAnimal;
												}
											} else {
												runSpeed = speedAnimal;
											}
										} else {
											runSpeed = speedAnimal;
										}
									} else {
										runSpeed = speedAnimal;
									}
									
								} else if (this.gameObject.CompareTag("food")) {
									// Food removes itself beyond a 3D squared distance of 9000,
									// about 94.9 units, and never chases.
									sqrDist = (trThis.position - trPlayer.position).sqrMagnitude;
									if (sqrDist > 9000 && !iNeed) {
										GameObject.Destroy(gameObject);
									}
									runSpeed = speedAnimal;
								}
							} else if (!gameObject.CompareTag("Comp")) {
								
								// Runs once, since isDead then skips this branch; the Comp tag
								// gives neither rewards nor death handling.
								isDead=true;
								// Rewards differ per kind (spider 35, bee 45, stag 40, beetle 50,
								// ant 100 XP and currency); other kinds pay nothing but still
								// count as a kill below.
								if (botTypeInt == SPIDER) {
									 gm.playerInfo.XP += 35;
									gm.playerInfo.xpCurrency += 35;
									anim.Play ("Die");
									plc.SoundPlay ("soundFoxDie");
								} else if (botTypeInt == BEE) {
									 gm.playerInfo.XP += 45;
									gm.playerInfo.xpCurrency += 45;
								anim.Play ("Down");
						
								   // Enables gravity so the bee falls; a boss bee also disables
								   // its SpawnPoint.
								   gameObject.GetComponent<Rigidbody>().useGravity = true;
							
									
									if(isBoss){
										SpawnPoint.SetActive(false);
									}
									
									plc.SoundPlay ("soundBoarDie");
								} else if (botTypeInt == STAG) { 
									plc.currentStag+=1;
									 gm.playerInfo.XP += 40;
									gm.playerInfo.xpCurrency += 40;
									anim.Play ("death");
									plc.SoundPlay ("soundSnakeDie");
								} else if (botTypeInt == BEATLE) {
									 plc.currentWofs+=1;
									 gm.playerInfo.XP += 50;
									gm.playerInfo.xpCurrency += 50;
									anim.Play ("Die");
									plc.SoundPlay ("soundWolfDie");
								} else if (botTypeInt == ANT) {
									plc.currentBear+=1;
									gm.playerInfo.XP += 100;
									gm.playerInfo.xpCurrency += 100;
									anim.Play ("Die");
									
									plc.SoundPlay ("soundBearDie");
								}
								
								// The mission kill count lives on the same GameManager object that
								// plc was taken from.
								plc.gameObject.GetComponent<MissionManager>().killCurrent+=1;
							}
			} else {
				// The corpse is removed after deadTimer runs out.
				deadTimer-=Time.deltaTime;
				// Removal comes DEADTIMER seconds after a health death, or 3 seconds after a
				// DeadForAnimal trigger.
				if (deadTimer < 0) {
					GameObject.Destroy(gameObject);
				}
			}
		}
		
		CheckObstacles();
		
	}
	

	/// <summary>
	/// Steers away from walls with a 2-unit ray cast from one unit above the pivot along forward,
	/// limited to raycastLayerMask.
	/// </summary>
	private void CheckObstacles()
    {
        // Выпускаем луч
        Ray ray = new Ray(transform.position + Vector3.up, transform.forward);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 2.0f, raycastLayerMask))
        {
            // Vector3.Angle gives 0 to 180 degrees, so with turnAngle 90 the test reduces to the
            // hit normal's side: toward the creature's right (below 90) turns at +30, toward its
            // left (above 90) turns at -30. Exactly 90 matches neither and keeps the previous
            // turnSpeed.
            float angle = Vector3.Angle(hit.normal, transform.right);
            bool isRight = angle < turnAngle || angle > 360f - turnAngle;
            bool isLeft = angle > 180f - turnAngle && angle < 180f + turnAngle;

            if (isLeft) {
                turnSpeed = -30f;
            } else if (isRight) {
                turnSpeed = 30f;
            }
        } else {
            // With nothing ahead, the creature stops turning.
            turnSpeed = 0f;
        }
    }
	
	/// <summary>
	/// Food ignores borders; other creatures turn 180 degrees. Setting healthMax to the current
	/// health ends aggression until new damage arrives and makes HealthIndicator read full.
	/// </summary>
	void OnTriggerEnter(Collider col)	{
		
		if(!gameObject.CompareTag("food")) {
		if(col.gameObject.CompareTag("BotBorder")) {
			
				tq=transform.rotation;
				transform.rotation = Quaternion.Euler(0, tq.eulerAngles.y+180, 0f);
				
				healthMax=healthCurrent;
				agressive=false;
			}
		}

		// A DeadForAnimal trigger kills without rewards or kill counts and shortens the despawn to
		// 3 seconds.
		if(col.gameObject.CompareTag("DeadForAnimal")) {
				isDead=true;
				deadTimer=3;
		}
	}
}
