/// <summary>
/// Numbering starts at 1, so Unicorn is 3 and the default value 0 names no costume.
/// </summary>
public enum BattleCostumeType
{
	Phoenix = 1,
	Leviathan,
	Unicorn
}
