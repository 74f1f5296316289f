/*
 * Sells stat upgrades and skills for currency held in the GameManager on the same object. Awake
 * loads levels and skill flags and shows the buttons for owned skills. Update recomputes prices
 * and bar fills every frame. UpgradeButton spends currency, raises a level or flag, and calls
 * SavePP, which rebuilds the PlayerController caps, writes everything and flushes.
 * GameManager.SavePlayerData also calls SavePP, so Awake must already have set gm.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeManager : MonoBehaviour {

	public Image barHealthUpgrade;
	public Image barWaterUpgrade;
	public Image barAgilityUpgrade;
	public Image barFoodUpgrade;
	
	public int healthLvl;
	public int agilityLvl;
	public int foodLvl;
	public int waterLvl;
	public int healthCount;
	public int waterCount;
	public int agilityCount;
	public int foodCount;
	
	public Text healthCountText;
	public Text waterCountText;
	public Text agilityCountText;
	public Text foodCountText;

	/// <summary>
	/// Skill flags are 0 or 1, and only UpgradeButton sets them to 1.
	/// </summary>
	private int skillHeal;
	private int skillSwipe;
	private int skillSearch;
	private int Horn;
	
	public GameObject btnHeal;
	public GameObject btnSwipe;
	public GameObject btnSearch;

	public GameObject btnHealClose;
	public GameObject btnSwipeClose;
	public GameObject btnSearchClose;
	public GameObject btnHornClose;

	public GameObject btnHealOpen;
	public GameObject btnSwipeOpen;
	public GameObject btnSearchOpen;
	public GameObject btnHornOpen;

	GameManager gm;

	public GameObject[] SkillsCostTexts;

	void Awake () {
		gm = GetComponent<GameManager> ();
		LoadPP();
	}

	private void LoadPP(){
		healthLvl = PlayerPrefs.GetInt("healthLvl");
		agilityLvl = PlayerPrefs.GetInt("agilityLvl");
		foodLvl = PlayerPrefs.GetInt("foodLvl");
		waterLvl = PlayerPrefs.GetInt("waterLvl");
		
		skillHeal = PlayerPrefs.GetInt("skillHeal");
		skillSwipe = PlayerPrefs.GetInt("skillSwipe");
		skillSearch = PlayerPrefs.GetInt("skillSearch");
		Horn = PlayerPrefs.GetInt("Horn");

		if(skillHeal==1)
		{
			btnHeal.SetActive(true);
		}

		if(skillSwipe==1)
		{
			btnSwipe.SetActive(true);
		}

		if(skillSearch==1)
		{
			btnSearch.SetActive(true);
		}

		SkillsCostTextDisabler();
	}

	public void SavePP(){

		// Uses the same formulas as GameManager.LoadPlayerData. Current values are not refilled
		// here; UpgradeButton refills the stat it raised.
		GetComponent<PlayerController> ().healthMax = 100 + Mathf.RoundToInt(100 * healthLvl);
		GetComponent<PlayerController> ().foodMax = 100 + Mathf.RoundToInt(100 * foodLvl);
		GetComponent<PlayerController> ().energyMax = 100 + Mathf.RoundToInt(100 * agilityLvl);
		// Reads Skill_0_lvl back from PlayerPrefs because this class keeps no copy of it.
		GetComponent<PlayerController> ().dmg_multiplier = ( 1f + PlayerPrefs.GetInt ( "Skill_0_lvl" , 0 ) / 10f ) * ( 1 + Horn );

		PlayerPrefs.SetInt("healthLvl", healthLvl);
		PlayerPrefs.SetInt("agilityLvl", agilityLvl);
		PlayerPrefs.SetInt("foodLvl", foodLvl);
		PlayerPrefs.SetInt("waterLvl", waterLvl);
		PlayerPrefs.SetInt("skillHeal", skillHeal);
		PlayerPrefs.SetInt("skillSwipe", skillSwipe);
		PlayerPrefs.SetInt("skillSearch", skillSearch);
		PlayerPrefs.SetInt("Horn", Horn);
		
		// Writes the balance here so that a purchase's deduction is saved.
		PlayerPrefs.SetInt("xpCurrency", gm.playerInfo.xpCurrency);
		
		PlayerPrefs.Save ();
	}


	void Update () {
		// Levels run from 0 to 10, so each level fills a tenth of the bar.
		barHealthUpgrade.fillAmount = healthLvl / 10f;
		barWaterUpgrade.fillAmount = waterLvl / 10f;
		barAgilityUpgrade.fillAmount = agilityLvl / 10f;
		barFoodUpgrade.fillAmount = foodLvl / 10f;
		
		// The next price is based on the current level. Health costs 250 plus 150 per level, so
		// level 2 costs 550; the other stats cost 200 plus 100 per level.
		healthCount = 250 + 150 * healthLvl;
		waterCount = 200 + 100 * waterLvl;
		agilityCount = 200 + 100 * agilityLvl;
		foodCount  = 200 + 100 * foodLvl;
		
		// At level 10 the label reads "bought", and UpgradeButton refuses any further purchase.
		if(healthLvl<10)
		{
			healthCountText.text=healthCount.ToString();
		}
		else
		{
			healthCountText.text="bought";
		}

		if(waterLvl<10)
		{
			waterCountText.text=waterCount.ToString();
		}
		else
		{
			waterCountText.text="bought";
		}

		if(agilityLvl<10)
		{
			agilityCountText.text=agilityCount.ToString();
		}
		else
		{
			agilityCountText.text="bought";
		}
		
		if(foodLvl<10)
		{
			foodCountText.text=foodCount.ToString();
		}
		else
		{
			foodCountText.text="bought";
		}
	}

	/// <summary>
	/// Hides cost labels for owned skills. SkillsCostTexts needs at least three entries, ordered
	/// heal, swipe, search; Horn has no label here.
	/// </summary>
	void SkillsCostTextDisabler(){
		if(skillHeal==1)
		{
			SkillsCostTexts[0].SetActive(false);
		}

		if(skillSwipe==1)
		{
			SkillsCostTexts[1].SetActive(false);
		}

		if(skillSearch==1)
		{
			SkillsCostTexts[2].SetActive(false);
		}
	}

	/// <summary>
	/// Unknown names change nothing. A stat needs its level below 10 and enough currency. A skill
	/// must be unowned and needs PLEVEL 5 (26 for Horn); prices are 1000, 7000, 3000 and 10000 for
	/// s1, s2, s3 and Horn. Each success saves at once.
	/// </summary>
	public void UpgradeButton ( string varName ){

	if(varName == "hp"){
		if(healthLvl<10 && gm.playerInfo.xpCurrency >= healthCount){
			gm.playerInfo.xpCurrency -= healthCount;
			healthLvl +=1;
			SavePP();
			// SavePP has just raised healthMax, so this refills health to the new cap.
			GetComponent<PlayerController>().healthCurrent = GetComponent<PlayerController>().healthMax ;
		}
	}
	
	if(varName == "ag"){
		if(agilityLvl<10 && gm.playerInfo.xpCurrency >= agilityCount){
			gm.playerInfo.xpCurrency -= agilityCount;
			agilityLvl +=1;
			SavePP();
			GetComponent<PlayerController>().energyCurrent = GetComponent<PlayerController>().energyMax ;
		}
	}
	
	if(varName == "fd"){
		if(foodLvl<10 && gm.playerInfo.xpCurrency >= foodCount){
			gm.playerInfo.xpCurrency -= foodCount;
			foodLvl +=1;
			SavePP();
			GetComponent<PlayerController>().foodCurrent = GetComponent<PlayerController>().foodMax ;
		}
	} 
	
	
	if(varName == "s1"){
		if(gm.playerInfo.PLEVEL >= 5 && skillHeal == 0 && gm.playerInfo.xpCurrency >= 1000){
			gm.playerInfo.xpCurrency -= 1000;
			skillHeal=1;
			btnHeal.SetActive(true);
			SavePP();
		}
	}

	if(varName == "s2"){
		if(gm.playerInfo.PLEVEL >= 5 && skillSwipe == 0 && gm.playerInfo.xpCurrency >= 7000) {
			gm.playerInfo.xpCurrency -= 7000;
			skillSwipe=1;
			btnSwipe.SetActive(true);
			SavePP();
		}
	}
	
	if(varName == "s3"){
		if(gm.playerInfo.PLEVEL >= 5 && skillSearch == 0 && gm.playerInfo.xpCurrency >= 3000) {
			gm.playerInfo.xpCurrency -= 3000;
			skillSearch=1;
			btnSearch.SetActive(true);
			SavePP();
		}
	}
	// Horn has no button to show; its effect is the doubling of dmg_multiplier in SavePP.
	if(varName == "Horn" ){
		if(gm.playerInfo.PLEVEL >= 26 && Horn == 0 && gm.playerInfo.xpCurrency >= 10000) {
			gm.playerInfo.xpCurrency -= 10000;
			Horn=1;
			SavePP();
		}
	}
	SkillsCostTextDisabler();
	}
}
