/*
 * Tracks one mission at a time. GetMission picks a random target and reward, other code raises
 * objectCurrent or killCurrent, and Update shows progress and calls SetMission once the target is
 * met. SetMission adds misCount to the XP and currency of the GameManager on this object and
 * returns to id 0. Id 3 sets no target, and Update does not check it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionManager : MonoBehaviour {
	

	public int myMisId;
	public int objectMax;
	public int objectCurrent;
	public int killMax;
	public int killCurrent;
	public int misCount;

	public Text misText;
	public Text misProgress;
	public Text misCountText;
    private bool misComplete;
    public GameObject misWindow;
    public GameObject misBtn;

	void Start () {
		misText.text= "Mission doesn't exist";
		misProgress.text="?/?";
		misCountText.text= "0";
	}
	
	void Update () {
		// Other code advances the counters; misComplete makes the payout happen once.
		if(myMisId==1 && misComplete==false)
		{
			misProgress.text=objectCurrent+"/"+objectMax;
			if(objectCurrent>=objectMax)
			{
                misComplete = true;
                SetMission();
			}
		}

		if(myMisId==2 && misComplete == false)
		{
			misProgress.text=killCurrent+"/"+killMax;
			if(killCurrent>=killMax)
			{
                misComplete = true;
                SetMission();
			}
		}
	}

	public void SetMission()
	{
        // Acts only after Update has set misComplete, so calls from elsewhere do nothing before
        // then.
        if (misComplete == true)
        {
            if (myMisId == 1)
            {
                objectCurrent = 0;
                objectMax = 0;
            }
            else if (myMisId == 2)
            {
                killCurrent = 0;
                killMax = 0;
            }
            else if (myMisId == 3)
            {

            }

            this.GetComponent<GameManager>().playerInfo.XP += misCount;
            this.GetComponent<GameManager>().playerInfo.xpCurrency += misCount;
            misText.text = "No task";
            misProgress.text = "?/?";
            misCountText.text = "0";
            myMisId = 0;
            misComplete = false;
        }
	}

	public void GetMission(int id, string animalName)//takeAMission
	{
        GameObject.Find("GameManager").GetComponent<PlayerController>().SoundPlay("soundMissionActive");
        myMisId = id;
		if (myMisId != 0 )
		{

			if(myMisId==1)
			{
				// Integer Random.Range excludes its upper bound, so the target is 5 to 10 objects,
				// paying 500 to 1000.
				objectMax=Random.Range(5, 11); 
				objectCurrent=0;
				misCount=objectMax*100;
				misText.text="Collected "+objectMax.ToString()+" objects";
				misCountText.text= misCount.ToString();
			}
			else if(myMisId==2)
			{
				// Gives 1 to 5 kills, paying 125 to 625.
				killMax=Random.Range(1, 6);
				killCurrent=0;
				misCount=killMax*125;
				misText.text="Defent "+ killMax.ToString()+" "+animalName;
				misCountText.text= misCount.ToString();
			}
			else if(myMisId==3)
			{
			}
		}
        else
        {
            // Id 0 cancels the mission. The counters reset and Update stops tracking, but the
            // texts keep their old values.
            killCurrent = 0;
            objectCurrent = 0;
        }
	}
    
}
