using UnityEngine;

/// <summary>
/// Billboard that turns toward the main camera every frame.
/// </summary>
public class lookatCam : MonoBehaviour {

	private Transform cam;
	// Use this for initialization
	void Start () {
	cam = Camera.main.transform;
	}
	
	// Update is called once per frame
	void Update () {
		transform.LookAt (cam);
	}
}
