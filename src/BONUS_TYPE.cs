/// <summary>
/// Serializable enum of bonus kinds; DEFAULT is zero, the value unset fields hold.
/// </summary>
[System.Serializable]
public enum BONUS_TYPE
{
	DEFAULT,
	LIFE,
	ARMOR,
	BOOST,
}
