using UnityEngine;

/// <summary>
/// Repeat button control is simple button + additional functionality 
/// which tells if button is still pressed (touched)
/// </summary>
public class RepeatButtonControl : Control 
{

	public Texture2D buttonTexture;
	public bool isPressed;

	protected override void Update ()
	{
		base.Update ();
		// True on every frame the control has any touch.
		isPressed = hasTouches;
	}

	void OnGUI ()
	{
		GUI.DrawTexture (ControlRect, buttonTexture, ScaleMode.ScaleToFit);
	}
}
