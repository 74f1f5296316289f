using UnityEngine;

/// <summary>
/// Plays a random clip from nameAnim once none of the four named idle clips is playing.
/// </summary>
public class panpam : MonoBehaviour {
	Animation anim;
	public string[] nameAnim;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animation> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!anim.IsPlaying ("idle0") && !anim.IsPlaying ("brrrr") && !anim.IsPlaying ("kopito") && !anim.IsPlaying ("idle")) {
			anim.CrossFade(nameAnim[Random.Range(0,nameAnim.Length)]);
		}
	}
}
