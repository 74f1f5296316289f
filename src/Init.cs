/*
 * Instantiates each prefab in prefs once, in array order, when this object awakes.
 */
using UnityEngine;

public class Init : MonoBehaviour {

	
	public GameObject[] prefs;
	
	void Awake() {
		foreach(GameObject go in prefs) {
				Instantiate(go);	
		}
	}
}
