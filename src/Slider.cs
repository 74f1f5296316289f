/*
 * Each OnGUI pass draws a slider in ControlRect, horizontal or vertical depending on orientation,
 * and writes the dragged result back into value within minValue and maxValue.
 */
using UnityEngine;

public class Slider : Control 
{
	public enum Orientation
	{
		Vertical,
		Horizontal
	}

	public float value;
	public float minValue, maxValue;
	public Orientation orientation;
	public GUIStyle sliderStyle;
	public GUIStyle thumbStyle;

	void OnGUI ()
	{
		if (orientation == Orientation.Horizontal) {
			value = GUI.HorizontalSlider (ControlRect, value, minValue, maxValue, sliderStyle, thumbStyle);
		} else if (orientation == Orientation.Vertical) {
			value = GUI.VerticalSlider (ControlRect, value, minValue, maxValue, sliderStyle, thumbStyle);
		}
	}
}
