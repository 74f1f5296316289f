using UnityEngine;

/// <summary>
/// An Animator bool that MecanimHelper sets back after a delay.
/// </summary>
public class AnimToSet {
	public Animator animator;
	public string name;
	public bool boolValue;
}
