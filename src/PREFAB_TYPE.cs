/// <summary>
/// Serializable enum of prefab kinds, numbered from zero in the declared order.
/// </summary>
[System.Serializable]
public enum PREFAB_TYPE
{
	/// <summary>
	/// With no DEFAULT member, an unassigned field of this type reads as BARRIER_A.
	/// </summary>
	BARRIER_A,
	BARRIER_B,
	BOMB,
	SHEEP,
	BONUS,
	BOOM,
	SIGHT,
}
