/*
 * Flashes a UI Image. StartFade sets its alpha to intensity, then Update lowers the alpha by speed
 * per second, keeping the color, until it drops below zero and is clamped off.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeRed : MonoBehaviour
{

	public bool on = false;
	public float intensity;
	public float speed;
	private float t;
	private Color cimg;
	
	void Awake()	{
		t=0;
	}
	
	public void  StartFade(){
		GetComponent<Image>().color=new Color (GetComponent<Image>().color.r,GetComponent<Image>().color.g,GetComponent<Image>().color.b,intensity);
		t=intensity;
		on=true;
	}
	
	void  Update (){
		if(on)
		{
			// Example: intensity 0.6 and speed 2 clear the flash in 0.3 seconds; calling StartFade
			// mid-fade restarts from full intensity.
			t-=Time.deltaTime*speed;
			
			GetComponent<Image>().color=new Color(GetComponent<Image>().color.r,GetComponent<Image>().color.g,GetComponent<Image>().color.b, t);
			
			if(t<0){
				t=0;
				GetComponent<Image>().color = new Color(GetComponent<Image>().color.r,GetComponent<Image>().color.g,GetComponent<Image>().color.b, 0);
				on=false;
			}
			
		}

	}
	
}
