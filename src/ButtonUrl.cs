/*
 * Opens a fixed channel web page through Application.OpenURL when its public method is called.
 */
using UnityEngine;

public class ButtonUrl : MonoBehaviour {

	public void OpenUrlYouTube()
	{
		Application.OpenURL ("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID?sub_confirmation=1");
	}
}
