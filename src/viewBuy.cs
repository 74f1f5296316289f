/*
 * Shop entry for the skin at index id. Start shows its sprite and restores ownership from
 * PlayerPrefs. buyTexture charges xpCurrency once and then applies the texture to the shared
 * horseView material. buyColor charges colorCount on every use, and resetColor copies the material
 * colour back into the picker.
 */
using UnityEngine;
using UnityEngine.UI;
using uCPf;

public class viewBuy : MonoBehaviour {

	public Sprite[] spArray;
	public Texture[] textureArray;
	public Material horseView;
	public int[] textureCount;
	public bool[] bought;
	public int id;
	public Image colorPicker;
	public int colorCount;
	public GameManager gm;
	public ColorPicker cP;
	public GameObject MyCoin;
	// Use this for initialization
	void Start () {
		GetComponent<Image> ().sprite = spArray [id];
		// A skin bought before comes back from PlayerPrefs: owned, its coin icon hidden.
		if(PlayerPrefs.HasKey("CustomSkinCoin"+id)){
			bought[id] = true;
			MyCoin.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void buyTexture(){
		// A skin already owned is applied for free.
		if (!bought [id]) {
			// For example, a cost of 100 with 150 available leaves 50; with less than the cost,
			// nothing happens.
			if (gm.playerInfo.xpCurrency >= textureCount [id]) {
				gm.playerInfo.xpCurrency -= textureCount [id];
				horseView.mainTexture = textureArray [id];
				bought [id] = true;
				MyCoin.SetActive(false);
				// Only the key's presence is checked in Start; the stored value 1 is not read.
				PlayerPrefs.SetInt("CustomSkinCoin"+id,1);
				gm.GetComponent<PlayerController>().currentHair++;
			}
		}
		else {
			horseView.mainTexture = textureArray [id];
		}
	}
	public void buyColor(){
		if(gm.playerInfo.xpCurrency>=colorCount){
			gm.playerInfo.xpCurrency-=colorCount;
			horseView.color=colorPicker.color;
			gm.GetComponent<PlayerController>().currentColor++;
		}
	}
	public void resetColor(){
		// When the colours differ, both the picker Image and the ColorPicker take the material's
		// colour.
		if (colorPicker.color != horseView.color) {
			colorPicker.color=horseView.color;
			cP.color=horseView.color;
		}
	}
}
