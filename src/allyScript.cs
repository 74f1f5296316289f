/*
 * Moves one creature each frame in one of two modes. Start picks a random texture, an initial
 * wander flag and, for a child, a smaller scale. As an ally (set by neutralToAlly) it follows the
 * "Player" object. While a trigger has caught an "Animal" target and the player is within 100
 * units, it flies at that target and lowers its BotController health. When neutral, it randomly
 * stands or wanders and is steered back once more than 10 units from its spawn point.
 */
using UnityEngine;

public class allyScript : MonoBehaviour {
	public bool isAlly;
	public bool needFight;
	public int lvlNeed;
	public float turnSpeed;
	bool changeRot;
	bool changeStand;
	bool changeWalkRot;
	public Animation anim;
	GameObject pl;
	GameObject enemy;
	public float damage;
	Vector3 startPos;
	public Texture[] horseTexture;
	public SkinnedMeshRenderer mat;
	public string[] stayAnims;
	public bool iFuckedWithYou;
	public bool iAmYourChild;
	public GameObject plane;
	// Use this for initialization
	void Start () {
		pl = GameObject.Find ("Player");
		startPos = transform.position;
		// a is 0–9; only 0 and 1 set changeStand, so the other eight values leave its default.
		int a = Random.Range(0, 10);
		if (a == 0) {
			changeStand = false;
		}
		if (a == 1) {
			changeStand = true;
		}
		mat.material.mainTexture = horseTexture [Random.Range (0, horseTexture.Length)];
		if (iAmYourChild==true) {
			iFuckedWithYou=true;
			transform.localScale=new Vector3(0.6f,0.6f,0.6f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Pitch and roll are cleared every frame, which keeps the creature upright.
		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
		if (isAlly) {
			if(plane.activeInHierarchy==true){
				plane.SetActive(false);
			}
			// Past 100 units from the player, the else branch follows the player but keeps the
			// enemy reference.
			if(enemy!=null&&Vector3.Distance(transform.position,pl.transform.position)<100){
				if(enemy.GetComponent<BotController>().agressive==true && enemy.GetComponent<BotController>().healthCurrent>0){
					transform.rotation=Quaternion.LookRotation(enemy.transform.position-transform.position,Vector3.up);
					if(Vector3.Distance(transform.position,enemy.transform.position)>3){
						anim.CrossFade("Fly");
						// Flight speed is 1.7 × 6 = 10.2 units per second.
						transform.position+=transform.forward*1.7f*6*Time.deltaTime;
					}
					else{
						anim.CrossFade("Atack Fly");
						// There is a 1-in-100 chance per frame, so the hit rate depends on frame
						// rate: about 0.6 hits per second at 60 fps.
						int a = Random.Range(0,100);
						if(a==0){
							enemy.GetComponent<BotController>().healthCurrent-=damage;
						}
					}
				}
				else{
					// The target is no longer aggressive or has no health left, so it is dropped
					// and the creature returns to the player.
					enemy=null;
					transform.rotation=Quaternion.LookRotation(pl.transform.position-transform.position,Vector3.up);
					if(Vector3.Distance(transform.position,pl.transform.position)>8){
						transform.position+=transform.forward*1.7f*6*Time.deltaTime;
						anim.CrossFade("Fly");
					}
					else{
						// An idle clip is chosen only when Fly is not playing.
						if(!anim.IsPlaying("Fly")){
							anim.CrossFade(stayAnims[Random.Range(0,stayAnims.Length)]);
						}
					}
				}
			}
			else{
				transform.rotation=Quaternion.LookRotation(pl.transform.position-transform.position,Vector3.up);
				if(Vector3.Distance(transform.position,pl.transform.position)>8){
					anim.CrossFade("Fly");
					transform.position+=transform.forward*1.7f*6*Time.deltaTime;
				}
				else{
					if(!anim.IsPlaying("Fly")){
						anim.CrossFade(stayAnims[Random.Range(0,stayAnims.Length)]);
					}
				}
			}
		} else {
			// There are 201 possible values, so each flag flips with a 1-in-201 chance per frame.
			int a=Random.Range(0,201);
			if(a==0){
				changeStand=false;
			}
			if(a==200){
				changeStand=true;
			}
			if(changeStand==true){
				int random=Random.Range(0,201);
				if(random==0){
					changeRot=false;
				}
				if(random==200){
					changeRot=true;
				}
				int random2=Random.Range(0,201);
				if(random2==0){
					changeWalkRot=false;
				}
				if(random2==200){
					changeWalkRot=true;
				}
				// changeWalkRot decides whether to turn while walking, and changeRot decides the
				// direction.
				if(changeWalkRot==true){
					if(changeRot==true){
						transform.rotation=Quaternion.Euler(0,transform.rotation.eulerAngles.y+(turnSpeed*Time.deltaTime),0);
					}
					else{
						transform.rotation=Quaternion.Euler(0,transform.rotation.eulerAngles.y-(turnSpeed*Time.deltaTime),0);
					}
				}
				anim.Play("Fly");
				transform.position+=transform.forward*Time.deltaTime;
				// Past 10 units from startPos, an extra turn at twice turnSpeed bends the path
				// back around.
				if(Vector3.Distance(transform.position,startPos)>10){
					transform.rotation=Quaternion.Euler(0,transform.rotation.eulerAngles.y-((turnSpeed*2)*Time.deltaTime),0);
				}
			}
			else{
				if(!anim.IsPlaying("Fly")){
					anim.CrossFade(stayAnims[Random.Range(0,stayAnims.Length)]);
				}
			}
		}
	}
	void OnCollisionEnter(Collision coll){
		if (coll.gameObject.CompareTag ("ally")) {
			// The pushback is opposite the impulse from another ally, which separates the two
			// bodies.
			GetComponent<Rigidbody> ().AddForce (coll.impulse*-1);
		}
	}
	void OnTriggerStay(Collider coll){
		if (isAlly==true) {
			if(coll.CompareTag("Animal")){
				// The first Animal is kept; others cannot replace it until an exit clears it.
				if(enemy==null){
					enemy=coll.gameObject;
				}
			}
		}
	}
	void OnTriggerExit(Collider coll){
		if (isAlly==true) {
			if(coll.CompareTag("Animal")){
				// Any Animal leaving clears the target, even if it is not the one held.
				enemy=null;
			}
		}
	}
}
