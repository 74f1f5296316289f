using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Copies the currency label every frame to mirror it.
/// </summary>
public class imurroryou : MonoBehaviour {
	public GameManager gm;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		GetComponent<Text> ().text = gm.CurrencyText.text;
	}
}
