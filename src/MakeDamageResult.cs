/*
 * Pairs the outcome of a sheep damage check with its points, as read by Explode.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MakeDamageResult {
	public MAKE_DAMAGE_RESULT value;
	public int points;
	
	public MakeDamageResult(MAKE_DAMAGE_RESULT value, int points){
		this.value = value;
		this.points = points;
	}
}
