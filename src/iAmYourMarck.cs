using UnityEngine;

/// <summary>
/// Follows the parent on X and Z but keeps its own height and a fixed 180-degree yaw.
/// </summary>
public class iAmYourMarck : MonoBehaviour {

	private Transform pl;

	// Use this for initialization
	void Start () {
		pl = transform.parent;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position=new Vector3 (pl.position.x, transform.position.y, pl.position.z);
		transform.eulerAngles = Vector3.up * 180;
	}
}
