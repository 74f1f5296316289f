using UnityEngine;

/// <summary>
/// Simple button with 4 different states
/// Normal - when button not touched
/// Down - when button touched
/// Stay - when button was touched and still touched or resized (when slide)
/// but it was started to be touched by the button
/// Up - when button was touched before but not slided to and of it,
/// so it's not touched anymore
/// </summary>
public class SmartButton : Control
{
	public enum ButtonState
	{
		Normal,
		Down,
		Stay,
		Up
	}
	
	public Texture2D buttonTexture;
	public bool enableMultiTouch;
	public ButtonState buttonState;

	protected override void Update ()
	{
		base.Update ();

		// Mouse states take priority; touch is checked only when the mouse is Out or Hover.
		switch (mouseState) {
		case MouseState.Out:
			CheckTouches ();	
			break;
		case MouseState.Hover:
			CheckTouches ();
			break;
		case MouseState.Down:
			buttonState = ButtonState.Down;
			break;
		case MouseState.Up:
			buttonState = ButtonState.Up;
			break;
		case MouseState.Stay:
			buttonState = ButtonState.Stay;
			break;
		}
	}

	/// <summary>
	/// Checks the if the button is touched at all.
	/// </summary>
	void CheckTouches ()
	{
		if (hasTouches) {
			
			if (enableMultiTouch) {
				// With multitouch on, the last touch in the list decides the state.
				for (int i = 0; i < touches.Count; i++) {
					
					if (touches [i].phase == TouchPhase.Began) {
						buttonState = ButtonState.Down;
					} else {
						buttonState = ButtonState.Stay;
					}
				}
			} else if (GetTouch (0).phase == TouchPhase.Began) {
				buttonState = ButtonState.Down;
			} else {
				buttonState = ButtonState.Stay;
			}
		} else {
			// A touch that has just ended gives Up for one frame, then the button is Normal.
			buttonState = (buttonState == ButtonState.Down || buttonState == ButtonState.Stay) ? ButtonState.Up : ButtonState.Normal;
		}
	}
	
	/// <summary>
	/// Draw method
	/// </summary>
	void OnGUI ()
	{
		GUI.DrawTexture (ControlRect, buttonTexture, ScaleMode.ScaleToFit);
	}
}
