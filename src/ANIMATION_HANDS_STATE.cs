/// <summary>
/// Serializable enum of hand animation states; DEFAULT is value zero, so unset fields read DEFAULT.
/// </summary>
[System.Serializable]
public enum ANIMATION_HANDS_STATE
{
	DEFAULT,
	WITHOUT_BOMB,
	WITH_BOMB,
}
