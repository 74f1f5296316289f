/*
 * Gives static callers a singleton MonoBehaviour on which to run coroutines. SetFinitAnimation
 * sets an Animator bool and, after a delay, sets it to the opposite value, which makes a one-shot
 * pulse. Instance() creates the host object on demand, and Awake registers it.
 */
using System.Collections;
using UnityEngine;
/// <summary>
/// ВНИМАНИЕ: Not Thread-safe 
/// </summary>
public class MecanimHelper : MonoBehaviour {
	//Singleton
	static MecanimHelper instance;

	public  static MecanimHelper Instance(){
		if(instance == null){
			GameObject go = new GameObject("MecanimHelper", new System.Type[] {typeof(MecanimHelper)});
			MecanimHelper manager = go.GetComponent<MecanimHelper>();
			manager.Awake();
			
			return manager;
		} else {
			return instance;
		}
	}
	
	#region Unity events
	void Awake(){
		instance = this;
	}
	#endregion
	
	#region Animation
	
	public static void SetFinitAnimation(Animator animator, string _name){
		SetFinitAnimation(animator, _name, true);
	}
	
	/// <summary>
	/// The pulse lasts 0.1 seconds of scaled time, because WaitForSeconds does not advance while
	/// timeScale is 0.
	/// </summary>
	public static void SetFinitAnimation(Animator animator, string _name, bool _value){
		if(instance == null){
			MecanimHelper.Instance();
		}
		animator.SetBool(_name, _value);
		AnimToSet animToSet = new AnimToSet();
		animToSet.animator = animator;
		animToSet.name = _name;
	
		animToSet.boolValue = !_value;
		instance.StartCoroutine(instance.ChangeAnimState(animToSet, 0.1f));
	}

	/// <summary>
	/// Unlike the other two overloads, this one does not create the helper, so Instance() or the
	/// helper's Awake must already have run.
	/// </summary>
	public static void SetFinitAnimation(Animator animator, string _name, bool _value, float delay){
		animator.SetBool(_name, _value);
		AnimToSet animToSet = new AnimToSet();
		animToSet.animator = animator;
		animToSet.name = _name;
		
		animToSet.boolValue = !_value;
		instance.StartCoroutine(instance.ChangeAnimState(animToSet, delay));
	}
	
	IEnumerator ChangeAnimState(AnimToSet animToSet, float time){
		yield return new WaitForSeconds(time);
		// Skips the reset if the Animator was destroyed during the wait.
		if(animToSet.animator != null){
			animToSet.animator.SetBool(animToSet.name, animToSet.boolValue);
		}
	}
	#endregion
}
