/// <summary>
/// Two-member enum in which Absolute is 0, so it is the default value.
/// </summary>
public enum AppearPositionType
{
	Absolute,
	PlayerRelative
}
