/*
 * Fixed table of nine level settings in three groups of three; GameLogic indexes it by level
 * number and reads each entry's time and object counts.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Levels
{
public static LevelClass[] all = new LevelClass[]
{
		LevelClass.Create(200, 20, 7, 3),
		LevelClass.Create(180, 20, 8, 4),
		LevelClass.Create(160, 19, 9, 5),
		
		LevelClass.Create(150, 19, 10, 6),
		LevelClass.Create(160, 18, 11, 7),
		LevelClass.Create(160, 18, 12, 8),
		
		LevelClass.Create(180, 17, 13, 9),
		LevelClass.Create(180, 16, 14, 10),
		LevelClass.Create(200, 15, 15, 11)		
};
}
