/// <summary>
/// Serializable enum of damage outcomes; DEFAULT, value zero, is neither injured nor killed.
/// </summary>
[System.Serializable]
public enum MAKE_DAMAGE_RESULT
{
	DEFAULT,
	INJURED,
	KILLED,
}
