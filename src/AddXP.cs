using UnityEngine;

/// <summary>
/// The tower's health on the "Player" object; creatures that target the tower take it down.
/// </summary>
public class AddXP : MonoBehaviour {
	public int Healht;
}
