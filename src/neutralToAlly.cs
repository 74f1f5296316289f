/*
 * Handles recruiting and breeding through the player's trigger sphere. Touching a "neutral"
 * creature shows the recruit button when allyAmount allows; otherwise it sets a message and spawns
 * allyConvas. Touching an ally that has not yet been partnered remembers it and shows the child
 * button once the times countdown reaches zero. GetOverHere, the button handler, either converts
 * the neutral creature into an ally or spawns a child from the hChild template. After either
 * action, this object's SphereCollider is turned off for 0.3 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class neutralToAlly : MonoBehaviour {
	public GameObject btnGetAlly;
	public GameObject btnGetChild;
	GameObject ally;
	GameObject allyLover;
	float timer;
	bool isActiveAlly;
	GameObject misObj;
	public GameObject plGm;
	public GameObject hChild;
	SP_upgradeMenu SP;
	public FadeRed fadeToSex;
	GameManager gm;
	public GameObject textLvl;
	public float times;
	public	GameObject allyConvas;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// times only counts down after a recruitable neutral contact has set isActiveAlly, and
		// nothing here resets it.
		if (isActiveAlly == true) {
			times -= Time.deltaTime;
		}
		if (timer > 0) {
			timer-=Time.deltaTime;
			// The sphere stays disabled every frame until timer runs out, then it is switched back
			// on.
			GetComponent<SphereCollider>().enabled=false;
		}
		else{
			if(GetComponent<SphereCollider>().enabled==false){
				GetComponent<SphereCollider>().enabled=true;
			}
		}
	}
	void OnTriggerEnter(Collider coll){
		if(coll.CompareTag ("neutral")){
			// Recruiting requires at least one allyAmount.
			if(plGm.GetComponent<GameManager>().playerInfo.allyAmount>=1){
				misObj=null;
				allyLover=null;
				ally = coll.gameObject;
				btnGetAlly.SetActive (true);
				isActiveAlly = true;
			}
			else{
				// Every level band below 50 writes the same message; at level 50 or higher the
				// text is left unchanged.
				if(plGm.GetComponent<GameManager>().playerInfo.PLEVEL<5){
					textLvl.GetComponent<Text>().text="Increase your herd points to recruit new bear";
				}
				if(plGm.GetComponent<GameManager>().playerInfo.PLEVEL<15&&plGm.GetComponent<GameManager>().playerInfo.PLEVEL>=5){
					textLvl.GetComponent<Text>().text="Increase your herd points to recruit new bear";
				}
				if(plGm.GetComponent<GameManager>().playerInfo.PLEVEL<25&&plGm.GetComponent<GameManager>().playerInfo.PLEVEL>=15){
					textLvl.GetComponent<Text>().text="Increase your herd points to recruit new bear";
				}
				if(plGm.GetComponent<GameManager>().playerInfo.PLEVEL<30&&plGm.GetComponent<GameManager>().playerInfo.PLEVEL>=25){
					textLvl.GetComponent<Text>().text="Increase your herd points to recruit new bear";
				}
				if(plGm.GetComponent<GameManager>().playerInfo.PLEVEL<35&&plGm.GetComponent<GameManager>().playerInfo.PLEVEL>=30){
					textLvl.GetComponent<Text>().text="Increase your herd points to recruit new bear";
				}
				if(plGm.GetComponent<GameManager>().playerInfo.PLEVEL<50&&plGm.GetComponent<GameManager>().playerInfo.PLEVEL>=35){
					textLvl.GetComponent<Text>().text="Increase your herd points to recruit new bear";
				}

			    // A new copy of allyConvas is created on every such contact.
			    Instantiate(allyConvas);
			}
		}
		if (coll.CompareTag ("ally")) {
			// Only an ally whose partner flag is still false becomes allyLover; the button also
			// waits for times to reach 0 or less.
			if(coll.gameObject.GetComponent<allyScript>().iFuckedWithYou==false){
				allyLover=coll.gameObject;
				if(times<=0){
					btnGetChild.SetActive (true);
				}
			}
		}
	}
	/// <summary>
	/// Either tag leaving clears all targets and hides both buttons, even if another candidate
	/// still overlaps.
	/// </summary>
	void OnTriggerExit(Collider coll){
		if (coll.CompareTag ("neutral")) {
			ally = null;
			misObj=null;
			allyLover=null;
			btnGetAlly.SetActive (false);
			btnGetChild.SetActive (false);
		}
		if (coll.CompareTag ("ally")) {
			ally = null;
			misObj=null;
			allyLover=null;
			btnGetAlly.SetActive (false);
			btnGetChild.SetActive (false);
		}
	}
	public void GetOverHere(){
		// A held neutral creature always takes precedence, and its enter already cleared
		// allyLover.
		if (ally != null) {
			if (plGm.GetComponent<GameManager>().playerInfo.allyAmount>=1){
				plGm.GetComponent<PlayerController>().currentHorse++;
				GetComponent<SphereCollider>().enabled = false;
				btnGetAlly.SetActive (false);
				btnGetChild.SetActive(false);
				timer = 0.3f;
				// Enabling its SphereCollider, retagging it and setting isAlly switch allyScript
				// into follow-and-fight mode.
				ally.GetComponent<SphereCollider> ().enabled = true;
				ally.tag = "ally";
				ally.GetComponent<allyScript> ().isAlly = true;
				// A recruit spends one allyAmount, adds one MyAlly and grants one childAmount.
				plGm.GetComponent<GameManager> ().playerInfo.MyAlly++;
				plGm.GetComponent<GameManager>().playerInfo.allyAmount--;
				FindObjectOfType<GBNFlurry>().pSetEventStr("Player and another bear are good friends now");
				plGm.GetComponent<GameManager>().playerInfo.childAmount++;
				Debug.Log("Child"+plGm.GetComponent<GameManager>().playerInfo.childAmount);
				ally = null;
			}
		} else {
			if(allyLover!=null){
				Debug.Log("####Chilllld  "+plGm.GetComponent<GameManager>().playerInfo.childAmount);
				if(allyLover.GetComponent<allyScript>().iFuckedWithYou==false){
					Debug.Log("####Chilllld  "+plGm.GetComponent<GameManager>().playerInfo.childAmount);
					// A child requires at least one childAmount, which is spent below.
					if(plGm.GetComponent<GameManager>().playerInfo.childAmount>=1){
						Debug.Log("FUCK");
						plGm.GetComponent<PlayerController>().currentChild++;
						plGm.GetComponent<GameManager> ().playerInfo.MyChildren++;
						fadeToSex.GetComponent<Image>().enabled=true;
						StartCoroutine(fade());
						fadeToSex.StartFade();
						// The partner flag blocks this ally from being chosen again.
						allyLover.GetComponent<allyScript>().iFuckedWithYou=true;
						// hChild is used as a template: it is set up as a child ally, copied 2
						// units along x and z from the partner, then restored to neutral values so
						// the template itself stays unchanged.
						hChild.GetComponent<allyScript>().iAmYourChild=true;
						hChild.GetComponent<allyScript>().isAlly=true;
						GetComponent<SphereCollider>().enabled = false;
						btnGetAlly.SetActive(false);
						btnGetChild.SetActive(false);
						timer = 0.3f;
						hChild.GetComponent<SphereCollider>().enabled=true;
						hChild.GetComponent<CapsuleCollider>().radius=1.4f;
						hChild.GetComponent<CapsuleCollider>().center=new Vector3(0,1.7f,0.27f);
						hChild.tag="ally";
						Instantiate(hChild,new Vector3(allyLover.transform.position.x+2,allyLover.transform.position.y,allyLover.transform.position.z+2),allyLover.transform.rotation);
						hChild.GetComponent<allyScript>().iAmYourChild=false;
						hChild.GetComponent<SphereCollider>().enabled=false;
						hChild.GetComponent<allyScript>().isAlly=false;
						hChild.GetComponent<CapsuleCollider>().radius=0.8f;
						hChild.GetComponent<CapsuleCollider>().center=new Vector3(0,0.86f,0.27f);
						hChild.tag="neutral";
						plGm.GetComponent<GameManager>().playerInfo.childAmount--;
						FindObjectOfType<GBNFlurry>().pSetEventStr("Player get a new child");
					}
				}
			}
		}
	}
	/// <summary>
	/// Hides the overlay image 2 seconds after the child is made.
	/// </summary>
	IEnumerator fade(){
		yield return new WaitForSeconds (2);
		fadeToSex.GetComponent<Image>().enabled=false;
	}
}
