/// <summary>
/// Serializable enum of material kinds; BOMB_1 to BOMB_3 hold values one to three.
/// </summary>
[System.Serializable]
public enum MATERIAL_TYPE
{
	DEFAULT,
	BOMB_1,
	BOMB_2,
	BOMB_3,
}
