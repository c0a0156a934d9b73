/// <summary>
/// Numbering starts at 1, so default(AttributeType), which is 0, matches no named member.
/// </summary>
public enum AttributeType
{
	Flame = 1,
	Water,
	Thunder,
	Normal
}
