/// <summary>
/// Serializable enum of leg animation states, numbered from zero in the declared order.
/// </summary>
[System.Serializable]
public enum ANIMATION_LEGS_STATE
{
	/// <summary>
	/// Being first, DEFAULT is zero and is what an unassigned field holds.
	/// </summary>
	DEFAULT,
	RUN,
	STAY,
}
