/*
 * Shows and buys skill upgrades kept in PlayerPrefs: Skill_0_lvl to Skill_3_lvl hold the damage,
 * speed, dash and herd levels, and AvailableSkillPoints the spendable points. OnEnable finds
 * PlayerController and GameManager before UpdateWindow needs them, then pushes multipliers derived
 * from the levels into the player, the sting and the btnCd buttons. Each purchase rewrites
 * PlayerPrefs, refreshes the window, saves through GameManager and reapplies the multipliers.
 */
using UnityEngine;
using UnityEngine.UI;

public class SP_upgradeMenu : MonoBehaviour {
    /// <summary>
    /// A float, so the level divisions below yield fractions: level 4 fills a bar to 0.4.
    /// </summary>
    const float MAXUPGRADE = 10;

    PlayerController playerController;
    GameManager gameManager;

    public Text Text_AvailableSkillPoints;
    public Text Text_SpNeedDamage;
    public Text Text_SpNeedSpeed;
    public Text Text_SpNeedDash;
    public Text Text_SpNeedHerd;

    public Text HerdMaxAmount;

    public Button Button_UpgradeDamage;
    public Button Button_UpgradeSpeed;
    public Button Button_UpgradeDash;
    public Button Button_UpgradeHerd;

    public Image Bar_Damage;
    public Image Bar_Speed;
    public Image Bar_Dash;
    public Image Bar_Herd;

    public int AvailableSP;
    int UpgradeLevel_Damage;
    int UpgradeLevel_Speed;
    int UpgradeLevel_Dash;
    int UpgradeLevel_Herd;

    // Use this for initialization
    void Start () {
        UpdateWindow();
    }

    // Update is called once per frame
    void Update () {
    }

    void OnEnable() {
        playerController = FindObjectOfType<PlayerController>();
        gameManager = FindObjectOfType<GameManager>();
        UpdateWindow();
        UpdateStatsInOtherScripts();
    }

    /// <summary>
    /// Grants one spendable point; the window shows it only after UpdateWindow runs.
    /// </summary>
    public void LvlUP() {
        PlayerPrefs.SetInt("AvailableSkillPoints", PlayerPrefs.GetInt("AvailableSkillPoints") + 1);
    }

    void UpdateWindow() {
        AvailableSP = PlayerPrefs.GetInt("AvailableSkillPoints");
        UpgradeLevel_Damage = PlayerPrefs.GetInt("Skill_0_lvl");
        UpgradeLevel_Speed = PlayerPrefs.GetInt("Skill_1_lvl");
        UpgradeLevel_Dash = PlayerPrefs.GetInt("Skill_2_lvl");
        UpgradeLevel_Herd = PlayerPrefs.GetInt("Skill_3_lvl");
        
        Text_AvailableSkillPoints.text = "Available Skill Points (SP): " + AvailableSP;
        // The next level costs its own number in points: at level 2 the label reads "3 SP".
        Text_SpNeedDamage.text = (UpgradeLevel_Damage + 1) + " SP";
        Text_SpNeedSpeed.text = (UpgradeLevel_Speed + 1) + " SP";
        Text_SpNeedDash.text = (UpgradeLevel_Dash + 1) + " SP";
        Text_SpNeedHerd.text = (UpgradeLevel_Herd + 1) + " SP";

        HerdMaxAmount.text = UpgradeLevel_Herd.ToString();

        Bar_Damage.fillAmount = UpgradeLevel_Damage / MAXUPGRADE;
        Bar_Speed.fillAmount = UpgradeLevel_Speed / MAXUPGRADE;
        Bar_Dash.fillAmount = UpgradeLevel_Dash / MAXUPGRADE;
        Bar_Herd.fillAmount = UpgradeLevel_Herd / MAXUPGRADE;

        // Enabled only when points cover that cost (AvailableSP > level means at least level + 1)
        // and the level is under 10.
        if ((AvailableSP > UpgradeLevel_Damage) && (UpgradeLevel_Damage < MAXUPGRADE)) {
            Button_UpgradeDamage.interactable = true;
        } else Button_UpgradeDamage.interactable = false;

        if (UpgradeLevel_Damage >= MAXUPGRADE) Text_SpNeedDamage.text = "MAX";

        if ((AvailableSP > UpgradeLevel_Speed) && (UpgradeLevel_Speed < MAXUPGRADE)) {
            Button_UpgradeSpeed.interactable = true;
        } else Button_UpgradeSpeed.interactable = false;

        if (UpgradeLevel_Speed >= MAXUPGRADE) Text_SpNeedSpeed.text = "MAX";

        if ((AvailableSP > UpgradeLevel_Dash) && (UpgradeLevel_Dash < MAXUPGRADE)) {
            Button_UpgradeDash.interactable = true;
        } else Button_UpgradeDash.interactable = false;

        if (UpgradeLevel_Dash >= MAXUPGRADE) Text_SpNeedDash.text = "MAX";

        if ((AvailableSP > UpgradeLevel_Herd) && (UpgradeLevel_Herd < MAXUPGRADE)) {
            Button_UpgradeHerd.interactable = true;
        } else Button_UpgradeHerd.interactable = false;

        if (UpgradeLevel_Herd >= MAXUPGRADE) Text_SpNeedHerd.text = "MAX";

        // Every refresh also saves player data through GameManager.
        gameManager.SavePlayerData();
    }

    void UpdateStatsInOtherScripts() {
        // Damage level 5 with Horn at 1 gives (1 + 0.5) × 2 = 3; the same level lowers the sting
        // cooldown from 30 to 20.
        playerController.dmg_multiplier = (1 + (PlayerPrefs.GetInt("Skill_0_lvl") / MAXUPGRADE)) * (1 + PlayerPrefs.GetInt("Horn", 0));
        StingBehaviour.Instance.CoolDown = 30 - PlayerPrefs.GetInt("Skill_0_lvl") * 2;
        // Speed level 3 gives a 1.3 run multiplier.
        playerController.runSpeed_multiplier = 1 + (PlayerPrefs.GetInt("Skill_1_lvl") / MAXUPGRADE);
       // With Dash level 10, each affected button gets a 0.5 cooldown multiplier.
       var buttons = FindObjectsOfType<btnCd>();
        foreach (var btn in buttons) {
            // Each Dash level takes a twentieth off a skill cooldown; the sting keeps its own.
            if (btn != StingBehaviour.Instance.coolDownButton) btn.CD_multiplier = 1 - PlayerPrefs.GetInt("Skill_2_lvl") / (2 * MAXUPGRADE);
        }
    }

    public void BTN_UpgradeSkill (int index) {
        string skillName = "Skill_" + index + "_lvl";

        // Raises the level first and then subtracts the new level, matching the shown cost: level
        // 2 becomes 3 and takes 3 points.
        PlayerPrefs.SetInt(skillName, PlayerPrefs.GetInt(skillName) + 1);
        PlayerPrefs.SetInt("AvailableSkillPoints", PlayerPrefs.GetInt("AvailableSkillPoints") - PlayerPrefs.GetInt(skillName));

        UpdateWindow();
        UpdateStatsInOtherScripts();

		// The herd skill also adds one ally.
		if (index == 3) {
			gameManager.playerInfo.allyAmount += 1;
		}

		FindObjectOfType<LANRIDORFlurry>().pSetEventKeyVal("Player upgraded skill", index.ToString());
    }

    public void BTN_BuyExp () {
		// Trades 1000 XP currency for one skill point; the analytics event below is sent even when
		// the balance is short.
		if(gameManager.playerInfo.xpCurrency >= 1000){
			gameManager.playerInfo.xpCurrency -= 1000;
			LvlUP ();
			UpdateWindow ();
		}

		FindObjectOfType<LANRIDORFlurry> ().pSetEventStr ("Buy Exp for money");
    }
}
