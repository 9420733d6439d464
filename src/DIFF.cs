/// <summary>
/// Serializable enum of difficulty levels, numbered zero to three from DEFAULT to HARD.
/// </summary>
[System.Serializable]
public enum DIFF
{
	DEFAULT,
	EASY,
	MEDIUM,
	HARD,
}
