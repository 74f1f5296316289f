using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cooldown overlay: the Image fill shrinks while the timer runs, and the parent button stays
/// disabled until the timer ends and there is enough energy.
/// </summary>
public class btnCd : MonoBehaviour {

	public float timer;
	public float startTimer;
	public int water;
	public int energy;
	public PlayerController pl;
	private Button button;
	public float CD_multiplier = 1;
	// Use this for initialization
	void Start () {
		pl = GameObject.Find ("GameManager").GetComponent<PlayerController> ();
		button = transform.parent.GetComponent<Button>();
		if(button == null)
			button = transform.parent.GetComponentInChildren<Button>(true);
	}
	
	public void SetTimer(int xTime){
		// The base time is scaled, e.g. SetTimer(10) with a multiplier of 0.5 gives 5 seconds.
		startTimer = xTime*CD_multiplier;
		timer = startTimer;
	}
	// Update is called once per frame
	void Update () {

		if (timer > 0f) {
			GetComponent<Image>().enabled=true;
			timer -= Time.deltaTime;
            button.interactable=false;
		}
		else{
			if(pl.energyCurrent>=energy){
				button.interactable=true;
			}
			else{
				button.interactable=false;
			}
		}
		// Before the first SetTimer, or after SetTimer(0), startTimer is 0 and the fill is empty.
		GetComponent<Image>().fillAmount=startTimer>0 ? (timer/startTimer) : 0f;
	}
}
