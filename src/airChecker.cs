using UnityEngine;

/// <summary>
/// Marks the player as grounded while touching anything on layer 12, and airborne once it leaves.
/// </summary>
public class airChecker : MonoBehaviour {
	public PlayerController pl;
	// Use this for initialization
	void Start () {
		pl = GameObject.Find ("GameManager").GetComponent<PlayerController> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void OnTriggerStay(Collider coll){
		// Layer 12 is matched by number, so renumbering layers breaks this check.
		if (coll.gameObject.layer == 12) {
			pl.inair = false;
		}
	}
	void OnTriggerExit(Collider col)
	{
		if(col.gameObject.layer == 12)
		{
			pl.inair=true;
		}
	}
}
