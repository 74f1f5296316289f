using UnityEngine;

public class Map_ArrowRotator : MonoBehaviour {

	private Transform playerTransform;

	// Use this for initialization
	void Start () {
		// Needs an object named "Player" in the scene when Start runs.
		playerTransform = GameObject.Find ("Player").transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Points opposite the player's yaw; pitch and roll are dropped.
		transform.eulerAngles = new Vector3 ( 0, playerTransform.eulerAngles.y + 180 , 0);
	}
}
