using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the touch controls: each frame it collects the touches inside ControlRect (GUI
/// coordinates, y from the top) and the mouse's state over it.
/// </summary>
public class Control : MonoBehaviour
{
	public enum MouseState
	{
		Out,
		Hover,
		Down,
		Up,
		Stay
	}

	public Rect ControlRect;
	public MouseState mouseState;
	public List<Touch> touches = new List<Touch> ();

	public bool hasTouches {
		get { return touches.Count > 0; }
	}

	public Touch GetTouch (int i)
	{
		return touches [i];
	}

	protected virtual void Start ()
	{
	}

	protected virtual void Update ()
	{
		touches.Clear ();
		for (int i = 0; i < Input.touchCount; i++) {
			if (ControlRect.Contains (ToGui (Input.GetTouch (i).position))) {
				touches.Add (Input.GetTouch (i));
			}
		}

		if (!ControlRect.Contains (ToGui (Input.mousePosition))) {
			mouseState = MouseState.Out;
		} else if (Input.GetMouseButtonDown (0)) {
			mouseState = MouseState.Down;
		} else if (Input.GetMouseButton (0)) {
			mouseState = MouseState.Stay;
		} else if (Input.GetMouseButtonUp (0)) {
			mouseState = MouseState.Up;
		} else {
			mouseState = MouseState.Hover;
		}
	}

	// Screen positions count y up from the bottom, GUI rects down from the top.
	Vector2 ToGui (Vector2 p)
	{
		return new Vector2 (p.x, Screen.height - p.y);
	}
}
