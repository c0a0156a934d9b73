// ポジション（PlStatus.category、PersonPosition と同じ値）
public enum POSITION_CATEGORY
{
	/// <summary>
	/// Numbering starts at 1, so 0 matches no position.
	/// </summary>
	ATTACK_FEELDER = 1,
	MIDDLE_FEELDER = 2,
	DIFFENDER = 3,
	GOAL_KEEPER = 4,
}
