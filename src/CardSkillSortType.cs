/// <summary>
/// The explicit values make Id, which is 0, the default sort.
/// </summary>
public enum CardSkillSortType
{
	Id = 0,
	Level = 1
}
