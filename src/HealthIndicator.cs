/*
 * Shows a creature's health as two bars scaled along x, the filled one by proc and the empty one
 * by 1 - proc, and turns to face the Camera object each frame.
 */
using UnityEngine;


public class HealthIndicator : MonoBehaviour {

	private GameObject cam;
	
	public BotController botc;
	
	public Transform ind;
	public Transform indb;
	
	public float proc;
	
	void Awake() {
		cam=GameObject.Find("Camera");
	}
	
	void Update()
	{
		proc =botc.healthCurrent/botc.healthMax;
		
		// Negative health is clamped so neither bar scales past its range.
		if(proc<0)
			proc=0;

		ind.localScale=new Vector3(proc,1,1);
		indb.localScale=new Vector3(1-proc,1,1);
		
		transform.LookAt(cam.transform.position);
	}
}
