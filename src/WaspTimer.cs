/*
 * Each read of getTime returns a new uniform random value between startTime and endTime, 8 to 12
 * by default.
 */
using UnityEngine;
using System;

[Serializable]
public class WaspTimer{
	public float startTime = 8f;
	public float endTime = 12f;
	
	public float getTime{
		get{
			return startTime + UnityEngine.Random.value * (endTime - startTime);
		}
	}
}
