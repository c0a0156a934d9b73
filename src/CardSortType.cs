/// <summary>
/// Members are numbered implicitly, from Id at 0 through Suggestion at 12.
/// </summary>
public enum CardSortType
{
	Id,
	Rarity,
	Level,
	Hp,
	Sp,
	Attack,
	Defense,
	Total,
	LimitBreak,
	LeaderSkill,
	ActionSkill,
	Correlation,
	Suggestion
}
