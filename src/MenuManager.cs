/*
 * Drives the main menu. Start restores the saved level and mode, unlocks level buttons up to
 * MaxOpenLevel, and picks the modes or levels panel from the "lvls" flag written by
 * GameManager.LoadMenu, then clears that flag. LoadLevel and LoadSurvival store the chosen level
 * and mode in PlayerPrefs before loading a scene, and GameManager.LoadPlayerData reads them back
 * there.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour {
	[System.Serializable]
	public struct PlayerData{
		public int LevelCurrent;
		public int LevelEnded;
		public int LevelMax;
		public int GAMEMODE;
	}
	
	public GameObject textLoading, not;
    public GameObject modes;
    public GameObject lvls;

	public PlayerData playerInfo;

    public GameObject[] locked;
	/******** FUNCTIONS *****/
	private void SavePlayerData(){		
		PlayerPrefs.SetInt ("LevelCurrent" , playerInfo.LevelCurrent);
		PlayerPrefs.SetInt ("LevelEnded"   , playerInfo.LevelEnded);
        PlayerPrefs.SetInt("GAMEMODE" , playerInfo.GAMEMODE);
    }

	/// <summary>
	/// A level above MaxOpenLevel is ignored without feedback. For an open level, mode 0 and the
	/// level are saved before the scene loads.
	/// </summary>
	public void LoadLevel(int levelID){

        int maxOpenLevel = PlayerPrefs.GetInt("MaxOpenLevel", 1);
        if (levelID <= maxOpenLevel)
        {
            PlayerPrefs.SetInt("lvls", 0);
            playerInfo.GAMEMODE = 0;
            playerInfo.LevelCurrent = levelID;
            SavePlayerData();
            textLoading.SetActive(true);
            Debug.Log("Level " + levelID + " loaded");
            Application.LoadLevel("game");
        }
        
	}

	public void LoadSurvival(){
		Debug.Log ("SURVIVAL MODE ACTIVATED");
		// Mode 1 is saved with the unchanged LevelCurrent.
		playerInfo.GAMEMODE = 1;
		SavePlayerData ();
		textLoading.SetActive(true);
		Application.LoadLevel("Game");
	}

    void Start(){
		LoadPlayerData ();
        int showLevels = PlayerPrefs.GetInt("lvls", 0);
        if (showLevels == 0)
        {
            modes.SetActive(true);
            lvls.SetActive(false);
        }
        else
        {
            modes.SetActive(false);
            lvls.SetActive(true);
        }
        // Reset so that the next menu visit shows the modes panel unless LoadMenu sets the flag
        // again.
        PlayerPrefs.SetInt("lvls", 0);
    }

	private void LoadPlayerData(){
		if(PlayerPrefs.HasKey ("LevelCurrent")){
			playerInfo.LevelCurrent = PlayerPrefs.GetInt ("LevelCurrent");
		}
		if(PlayerPrefs.HasKey ("LevelEnded")){
			playerInfo.LevelEnded = PlayerPrefs.GetInt ("LevelEnded");
		}
        if (PlayerPrefs.HasKey("GAMEMODE"))
        {
            playerInfo.GAMEMODE = PlayerPrefs.GetInt("GAMEMODE");
        }

        // MaxOpenLevel is raised to the saved current level. The loop unlocks locked[1] to
        // locked[maxOpenLevel-1]; 4 unlocks three entries. locked[0] is never changed, and locked
        // needs at least maxOpenLevel entries.
        int maxOpenLevel = PlayerPrefs.GetInt("MaxOpenLevel", 1);
        if (playerInfo.LevelCurrent >= maxOpenLevel)
        {
            maxOpenLevel = playerInfo.LevelCurrent;
            PlayerPrefs.SetInt("MaxOpenLevel", maxOpenLevel);
        }
        for (int i = 1; i < maxOpenLevel; i++)
        {
            locked[i].SetActive(false);
        }
	}

	//other functions
	public void OpenGameURL(string sURL){
		Application.OpenURL(sURL);
	}
}
