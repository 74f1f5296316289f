using UnityEngine;
using UnityEngine.SceneManagement;

public class IfYouBuyItIGiveYouMoney : MonoBehaviour {

	// Use this for initialization
	void Start () {
	 }
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Adds 100000 to the balance and sets "money" to 100, the flag SaveTutor checks.
	/// </summary>
	public void getMoney(){
		GameObject.Find ("GameManager").GetComponent<GameManager> ().playerInfo.xpCurrency = GameObject.Find ("GameManager").GetComponent<GameManager> ().playerInfo.xpCurrency + 100000;
		PlayerPrefs.SetInt ("money",100);
	}
}
