using UnityEngine;

/// <summary>
/// This is a control for a single button.
/// </summary>
public class ButtonControl : Control 
{
	/// <summary>
	/// Sets the button texture
	/// </summary>
	public Texture2D buttonTexture;
	public bool isPressed;

	protected override void Start ()
	{
		// Placement is fixed at 200x200 in the top-left corner.
		ControlRect = new Rect (0, 0, 200, 200);
	}
	
	protected override void Update ()
	{
		base.Update ();

		if (hasTouches) {
			
			// Pressed only on the frame the first touch begins; a held touch reads false.
			if (GetTouch(0).phase == TouchPhase.Began) {
				isPressed = true;
			}
			else
			{
				isPressed = false;
			}
		}
	}

	void OnGUI ()
	{
		GUI.DrawTexture (ControlRect, buttonTexture, ScaleMode.ScaleToFit);
	}
}
