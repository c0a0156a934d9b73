/// <summary>
/// Adds All at 0, and every other name keeps its AttributeType number; for example, Water is 2 in
/// both enums.
/// </summary>
public enum AttributeTypeFilterType
{
	All,
	Flame,
	Water,
	Thunder,
	Normal
}
