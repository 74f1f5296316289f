using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the image out at 1.1 alpha per second, then relights it fully while sas is above zero, so
/// it flashes sas more times.
/// </summary>
public class fadeStats : MonoBehaviour {
	public int sas;
	private Image im;
	// Use this for initialization
	void Start () {
		im = GetComponent<Image> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (im.color.a > 0) {
			Color c = im.color;
			c.a=(c.a -(Time.deltaTime * 1.1f));
			im.color=c;
		} else {
			if(sas>0){
				im.color=new Color(1,1,1,1);
				sas--;
			}
		}
	}
}
