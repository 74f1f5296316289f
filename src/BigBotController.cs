using UnityEngine;

/// <summary>
/// Has no behaviour yet.
/// </summary>
public class BigBotController : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
