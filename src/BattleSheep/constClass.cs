/*
 * Holds gameplay tuning values for the camera, field, bombs, sheep, bots, barriers and bonuses as
 * public static fields. Any code can read or change them without an instance. Most values come in
 * min and max pairs or as radii, heights and durations, and the comments beside a field give its
 * unit where one is stated.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CONST
{
	public static Vector3 defaultCameraPos = new Vector3(0, 11, -6.8f);
	public static Vector3 defaultCameraRot = new Vector3(45, 0, 0);
	public static float cameraSpeed = 1;

    public static float deltaX = 16;
    public static float deltaZ = 12;
    public static float fieldDimention = 15;
	public static float bombRadius = 0.15f;
	public static float barrierRadius = 0.5f;
	public static float posRandom = 0.1f;
	public static float sheepPosY = 0;
	public static float sheepDeadPosY = -1.3f;
	public static float sheepSitPosY = -0.7f;
	public static float explosionHeight = 0.8f;
	public static float takeHeight = 0.85f;
	public static float takeOffset = 0.4f;
	public static float bonusPosY = 0.15f;

	/// <summary>
	/// Range pairs. The spawn pair has min equal to max, so a range drawn from it is always exactly
	/// 3.
	/// </summary>
	public static float minTimeToBoom = 10;
	public static float maxTimeToBoom = 15;

	public static float minTimeToSpawn = 3;
	public static float maxTimeToSpawn = 3;

	public static float explodeBombRadius = 1.5f;
	public static float minExplosionDistance = 3;
	public static float maxExplosionDistance = 5;
	public static float minExplosionDecTime = 3;
	public static float maxExplosionDecTime = 7;
	public static float minExplosionTime = 0.1f;

	public static float takeBombRadius = 0.75f;

	public static int minBombCount = 10;
	public static int maxBombCount = 30;

	public static float throwVelocity = 10.0f;

	public static float throwDistance = 5.0f;
	/// <summary>
	/// Both values are computed once at static initialisation: 5 * 0.8 = 4 and 5 / 10 = 0.5.
	/// Changing throwDistance later does not update them.
	/// </summary>
	public static float mustTakeDistance = throwDistance*0.8f;
	public static float flyTime = throwDistance/throwVelocity;

	public static float changeDirectionProbability = 1;
	public static float changeDirDelay = 0.3f;
	public static float moveSpeed = 3;
	public static float lowGamageDist = 1.5f;
	public static float highGamageDist = 0.7f;
    
	public static int initLife = 2;
	public static int botCount = 5;
 
	public static float deadTime = 2.0f;
	public static float sitDownTime = 1.0f;
	public static float standUpTime = 1.0f;
	
	public static float throwDirectionProbability = 1;
	public static float minThrowTime = 0.5f;
	public static float minTakeTime = 2.0f;

	public static float minBotCount = 2;
	public static float maxBotCount = 14;

	public static float canThrowTimeBot = 3f;	// in seconds
	public static float canThrowTimePlayer = 1f;	// in seconds

	public static int barrierCount = 10;
	public static float barrierBetween = 2.5f;

	public static float respawnTime = 2.0f;
	public static float visibleTime = 10;
	
	
    public static float takeBonusRadius = 0.5f;
    public static float boostTime = 5.0f;
    public static float boostMultiplier = 1.5f;

    /// <summary>
    /// Unlike the rest, this is an instance field and needs a CONST object to be read.
    /// </summary>
    public int bombCount = 20;
}
