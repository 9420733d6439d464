/*
 * Maps a prefab type to a prefab reference set on a scene object and spawns copies of it. The
 * scene's Prefabs component is looked up on first use and cached in a static field, so one must
 * exist in the scene.
 */
using UnityEngine;

[System.Serializable]
public class Prefabs : MonoBehaviour {
	private static Prefabs _prefabs;
	public BarrierClass barrierPrefabA;
	public BarrierClass barrierPrefabB;
	public BombClass bombPrefab;
	public SheepClass sheepPrefab;
	public BonusClass bonusPrafab;
	public Boom boomPrafab;
	public GameObject sightPrefab;
	
	private static Object GetPrefab(PREFAB_TYPE prefabType)
	{
		if(!_prefabs) _prefabs = (Prefabs)FindObjectOfType(typeof(Prefabs));
		
		switch(prefabType)
		{
			case PREFAB_TYPE.BARRIER_A:
				return _prefabs.barrierPrefabA;
			case PREFAB_TYPE.BARRIER_B:
				return _prefabs.barrierPrefabB;
			case PREFAB_TYPE.BOMB:
				return _prefabs.bombPrefab;
			case PREFAB_TYPE.SHEEP:
				return _prefabs.sheepPrefab;
			case PREFAB_TYPE.BONUS:
				return _prefabs.bonusPrafab;
			case PREFAB_TYPE.BOOM:
				return _prefabs.boomPrafab;
			case PREFAB_TYPE.SIGHT:
				return _prefabs.sightPrefab;
		}
		return null;
	}
	
	public static Object CreateFromPrefab(PREFAB_TYPE prefabType)
	{
		Object prefab = GetPrefab(prefabType);
		// A type with no case, or an unset field, yields null instead of a copy.
		return (prefab) ? Instantiate(prefab) : null;
	}
}
