/*
 * Holds one level's settings, a time and three object counts, built by Create.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LevelClass 
{
	public float levelTime;
    public int barrierCount;
    public int bombCount;
    public int sheepCount;
	
	/// <summary>
	/// Copies each argument to its matching field unchecked, so negative values pass through.
	/// </summary>
	public static LevelClass Create(float levelTime, int barrierCount, int bombCount, int sheepCount)
	{
		LevelClass levelClass = new LevelClass();
		levelClass.barrierCount = barrierCount;
        levelClass.levelTime = levelTime;
        levelClass.bombCount = bombCount;
        levelClass.sheepCount = sheepCount;
		return levelClass;
	}
	
}
