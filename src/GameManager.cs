/*
 * Runs one play session. Awake restores the saved player record from PlayerPrefs into playerInfo
 * and into the PlayerController on the same object. Each frame, Update mirrors currency and XP
 * into the UI and reads the joystick axes while playing. ChangeState, Win and Lose set gameState,
 * isPause and Time.timeScale together; Update turns a zero timeScale back to 1 whenever isPause is
 * false, so any pause must also set isPause. Every scene exit saves first and resets timeScale to
 * 1, because a frozen timeScale carries over into the next scene, and SavePlayerData ends by
 * calling UpgradeManager.SavePP, which flushes PlayerPrefs.
 */
using UnityEngine;
using ProBuilder2.Common;
using System;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class GameManager : MonoBehaviour {


	private static GameManager _instance;

	/// <summary>
	/// Finds the first GameManager in the scene on first use and creates a new object holding one
	/// only if none exists; later calls return the cached reference.
	/// </summary>
	public static GameManager Instance
	{
		
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<GameManager> ();
				if (_instance == null)
				{
					GameObject go = new GameObject ("GameManager");
					_instance = go.AddComponent<GameManager> ();
				}
			}
			return _instance;
		}
	}

    /// <summary>
    /// Stays 0 until SaveTutor stores 1. While it is 0, LoadPlayerData shows totObj and requests
    /// the Pause state.
    /// </summary>
    private int tutor;
	public GBNHZshow gb;
	/// <summary>
	/// Seconds between Update's calls to GBNHZshow.Instance.ShowNow, counted from lastAds.
	/// </summary>
	public float adsDelay = 180f;

	public enum GameState{
		Play = 0, Pause = 1, Win = 2, Lose = 3
	}

	[System.Serializable]
	public struct PlayerData{
		public int XP;
		public int PLEVEL;
		public int PHEALTH;
		public int PENERGY; 
		public int PFOOD;
		public int MyAlly;
		public int MyChildren;
		public int allyAmount;
		public int childAmount;
		public int xpCurrency;

		public int LevelCurrent;
		public int LevelEnded;
		public int GameMode;
	}

	public GameObject screenGame, screenPause, screenWin, screenLose, TextTowerAttack;
	public Text totemMoney;
	public GameObject bntGold;

	public GameState gameState;
	public GameObject PL;
	public string gameURL;
	public  Text CurrentLoseMoney;
	public bool isPause;
	public Vector2 JoyPos;
	public float lastAds;

	public PlayerData playerInfo;
	public Text CurrencyText; 
	public Image xpBar; 

	/// <summary>
	/// Loads saved data first, because Update and the UI read playerInfo from the first frame on.
	/// </summary>
	void Awake(){
		LoadPlayerData ();
		ChangeState ("Play");
	}

	void Start () {
		lastAds = Time.time;
		GenerateNektarMarks ();
	}
	/// <summary>
	/// Only objects tagged Nektar that exist at Start get a copy of nektarMark, placed 30 units
	/// above the object in its local space; objects spawned later get no mark.
	/// </summary>
	private void GenerateNektarMarks(){
		GameObject[] nektars = GameObject.FindGameObjectsWithTag ("Nektar");
		foreach (GameObject nektar in nektars) {
			if (nektar != null) {
				GameObject mark = Instantiate (nektarMark);
				mark.transform.parent = nektar.transform;
				mark.transform.localPosition = new Vector3 (0f, 30f, 0f);
			}
		}
	}
	public GameObject nektarMark;
	public void IsPauseTrue(){
		isPause = true;
	}
	public void IsPauseFalse(){
		isPause = false;
	}
	public void SetJoy(Vector2 v){
		JoyPos = v;
	}

	/// <summary>
	/// Keeps a persisted counter under "ads" and calls ShowNow when the stored count is 2, 5, 8 and
	/// so on. The first call reads 0 and does nothing; the third call reads 2 and shows.
	/// </summary>
	public void CountPauses(){
		int pauses = PlayerPrefs.GetInt ("ads");
		if (pauses % 3 == 2) {
			GBNHZshow.Instance.ShowNow ();
		}
		PlayerPrefs.SetInt ("ads", pauses + 1);
	}

	void Update(){

		// If anything sets timeScale to 0 without also setting isPause, this resets time and audio
		// volume on the next frame.
		if (Time.timeScale == 0 && !isPause) {
			Time.timeScale  = 1f;
			AudioListener.volume = 1;
		}

		// Time.time is scaled time, so this interval does not advance while timeScale is 0.
		if(lastAds + adsDelay < Time.time){
			lastAds = Time.time;
			GBNHZshow.Instance.ShowNow ();
		}

		CurrentLoseMoney.text = playerInfo.xpCurrency.ToString();

		CurrencyText.text = playerInfo.xpCurrency.ToString(); 

		// The XP needed per level grows by 250 for each level. At PLEVEL 1 the bar is XP / 500, so
		// 250 XP shows half full.
		xpBar.fillAmount = (float)playerInfo.XP / (250 + playerInfo.PLEVEL * 250);  

		// Outside Play the axes are not read, so JoyPos keeps its last value or whatever SetJoy
		// wrote.
		if(gameState == GameState.Play){
			JoyPos.x = CrossPlatformInputManager.GetAxis("Horizontal");
			JoyPos.y = CrossPlatformInputManager.GetAxis("Vertical");
		}
	}

    /// <summary>
    /// Win and Lose leave isPause unchanged, unlike Play and Pause. An unknown string only logs a
    /// warning and changes nothing.
    /// </summary>
    public void ChangeState(string state){
		switch (state) {
		case "Play":
			isPause = false;
			gameState = GameState.Play;
			Time.timeScale = 1f;
			break;
		case "Pause":
			isPause = true;
			gameState = GameState.Pause;
			Time.timeScale = 0f;
			break;
		case "Win":
			gameState = GameState.Win;
			Time.timeScale = 0f;
			break;
		case "Lose":
			gameState = GameState.Lose;
			Time.timeScale = 0f;
			break;
		default:
			Debug.LogWarning ("STATE NOT FOUND!");
			break;
		}
	}

	/// <summary>
	/// The "lvls" flag tells MenuManager.Start which panel to open: 0 shows the modes panel, and
	/// any other argument is stored as 1, which opens the level list.
	/// </summary>
	public void LoadMenu(int lvls){
        if (lvls == 0)
        {
            PlayerPrefs.SetInt("lvls", 0);
        }
        else
        {
            PlayerPrefs.SetInt("lvls", 1);
        }
		SavePlayerData();
		Time.timeScale = 1f;
		Application.LoadLevel("menu");
	}	
 
	public void LevelRestart(){
		SavePlayerData();
		Time.timeScale = 1f;
		Application.LoadLevel("game");
	}

	public void LevelNext(){
        // Win has already advanced the level (level 10 does not advance).
		SavePlayerData();
		Time.timeScale = 1f;
		Application.LoadLevel("game");
	}

	// state functions
   public  void Win(){
		// Records the finished level and advances the current one, capped at 10. Finishing level
		// 10 leaves LevelCurrent at 10, so LevelNext replays it. Saving here lets SavePlayerData
		// raise MaxOpenLevel to the new level.
		playerInfo.LevelEnded = playerInfo.LevelCurrent;
		playerInfo.LevelCurrent = Mathf.Min(playerInfo.LevelCurrent + 1, 10);

		SavePlayerData();
		gameState = GameState.Win;
		isPause = true;
		Time.timeScale = 0f;
		screenGame.SetActive ( false );
		screenWin.SetActive ( true );
		// Stores the number of seconds into the current 180-second cycle of Time.time.
		PlayerPrefs.SetFloat ("ADS_Timer", Time.time % 180f);
	}

	/// <summary>
	/// Unlike Win, this leaves timeScale alone. scoresToNewLife becomes the current currency plus
	/// 300; for example, a balance of 700 shows 1000 in totemMoney.
	/// </summary>
	public void Lose(){
		gb.ShowNow ();
		gameState = GameState.Lose;
		isPause = true;
		Debug.Log ("Lose");
		screenGame.SetActive ( false );
		PlayerController.Instance.scoresToNewLife = playerInfo.xpCurrency + 300;
		totemMoney.text = PlayerController.Instance.scoresToNewLife.ToString ();
		screenLose.SetActive ( true );
		// Needs a scene object named soundWin that has an AudioSource.
		GameObject.Find ("soundWin").GetComponent<AudioSource>().mute = true;
	}

	/// <summary>
	/// Keys that were never saved fall back as follows: PLEVEL 1, PENERGY 50, tutor 0, and 0 for
	/// the other counters. The level and mode fields keep their inspector values when their keys
	/// are missing.
	/// </summary>
	public void LoadPlayerData(){
		if(PlayerPrefs.HasKey ("LevelCurrent")){
			playerInfo.LevelCurrent = PlayerPrefs.GetInt ("LevelCurrent");
		}
		if(PlayerPrefs.HasKey ("LevelEnded")){
			playerInfo.LevelEnded = PlayerPrefs.GetInt ("LevelEnded");
		}
		if(PlayerPrefs.HasKey ("GAMEMODE")){
			playerInfo.GameMode = PlayerPrefs.GetInt ("GAMEMODE");
		}
		// Writes a zero balance on first run, so HasKey("xpCurrency") is true from then on.
		if (!PlayerPrefs.HasKey ("xpCurrency")) {
			PlayerPrefs.SetInt ("xpCurrency", 0);
		}
        playerInfo.XP = PlayerPrefs.GetInt("XP");
        playerInfo.allyAmount = PlayerPrefs.GetInt("allyAmount");
        playerInfo.childAmount = PlayerPrefs.GetInt("childAmount");
		playerInfo.MyAlly = PlayerPrefs.GetInt("MyAlly");
        playerInfo.MyChildren = PlayerPrefs.GetInt("MyChildren");
        playerInfo.PLEVEL = PlayerPrefs.GetInt("PLEVEL", 1); 
        playerInfo.xpCurrency = PlayerPrefs.GetInt("xpCurrency");
        playerInfo.PENERGY = PlayerPrefs.GetInt("PENERGY", 50);
        tutor = PlayerPrefs.GetInt("tutor", 0);

        // Each upgrade level adds 100 to the cap, so healthLvl 3 gives 100 + 300 = 400. The
        // current value starts at the cap.
        GetComponent<PlayerController>().healthMax = 100 + Mathf.RoundToInt(100 * PlayerPrefs.GetInt("healthLvl"));
        GetComponent<PlayerController>().healthCurrent = GetComponent<PlayerController>().healthMax;

        GetComponent<PlayerController>().foodMax = 100 + Mathf.RoundToInt(100 * PlayerPrefs.GetInt("foodLvl"));
        GetComponent<PlayerController>().foodCurrent = GetComponent<PlayerController>().foodMax;

        GetComponent<PlayerController>().energyMax = 100 + Mathf.RoundToInt(100  * PlayerPrefs.GetInt("agilityLvl"));
        GetComponent<PlayerController>().energyCurrent = GetComponent<PlayerController>().energyMax;

        if (tutor == 0)
        {
            totObj.SetActive(true);
            ChangeState("Pause");
        }
        else
        {
            totObj.SetActive(false);
            ChangeState("Play");
        }

		// Skill_0_lvl adds 10% per level, and Horn = 1 doubles the result, so level 2 with Horn
		// gives (1 + 0.2) * 2 = 2.4. The same level lowers StingBehaviour's CoolDown from 30 by 2
		// per level, so level 5 gives 20.
		GetComponent<PlayerController> ().dmg_multiplier = ( 1f + PlayerPrefs.GetInt ( "Skill_0_lvl" , 0 ) / 10f ) * ( 1 + PlayerPrefs.GetInt ( "Horn" , 0 ) );
		StingBehaviour.Instance.CoolDown = 30 - PlayerPrefs.GetInt ( "Skill_0_lvl" ) * 2;

	}

    /// <summary>
    /// Marks the tutorial done. If "money" is still 0 and the IfYouBuyItIGiveYouMoney component is
    /// enabled, it calls getMoney, which stores 100 under "money", so the grant happens at most
    /// once. PlayerPrefs.Save runs after both writes.
    /// </summary>
    public void SaveTutor(){
        PlayerPrefs.SetInt("tutor", 1);

	    int k = PlayerPrefs.GetInt ("money", 0);
	    if (k == 0 && this.GetComponent<IfYouBuyItIGiveYouMoney>().enabled) {
		    this.GetComponent<IfYouBuyItIGiveYouMoney>().getMoney();
	    }
        PlayerPrefs.Save ();
    }

	/// <summary>
	/// Writes PLEVEL, XP, currency, allies, children and level progress, but not PENERGY or
	/// GameMode. SavePP then writes upgrades and currency again and flushes. MaxOpenLevel can only
	/// increase here.
	/// </summary>
	public void SavePlayerData(){
		PlayerPrefs.SetInt ("LevelCurrent" , playerInfo.LevelCurrent);
		PlayerPrefs.SetInt ("LevelEnded"   , playerInfo.LevelEnded);
		PlayerPrefs.SetInt ("MyChildren" , playerInfo.MyChildren);
		PlayerPrefs.SetInt ("MyAlly" , playerInfo.MyAlly);
        PlayerPrefs.SetInt("allyAmount" , playerInfo.allyAmount);
        PlayerPrefs.SetInt("childAmount" , playerInfo.childAmount);
        PlayerPrefs.SetInt("XP" , playerInfo.XP);
		PlayerPrefs.SetInt ("PLEVEL" , playerInfo.PLEVEL);
        PlayerPrefs.SetInt("xpCurrency", playerInfo.xpCurrency);
		this.GetComponent<UpgradeManager> ().SavePP ();

		int maxOpenLevel = PlayerPrefs.GetInt("MaxOpenLevel", 1);
		if (playerInfo.LevelCurrent > maxOpenLevel) {
			PlayerPrefs.SetInt("MaxOpenLevel" , playerInfo.LevelCurrent);
		}
	}
	public GameObject totObj;

	//other functions
	public void OpenGameURL(string sURL){
		Application.OpenURL(sURL);
	}
}
