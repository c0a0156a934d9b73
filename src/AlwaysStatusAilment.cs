/// <summary>
/// Lists the status ailment kinds and the two target selection modes.
/// </summary>
public enum StatusAilmentType
{
	None,
	Poison,
	Burn,
	Paralysis,
	SkillSeal,
	Slow,
	Dark,
	AtkUp,
	DefUp,
	AtkDown,
	DefDown,
	Unhurt,
	Tough,
	Protect
}

public enum TargetType
{
	Legacy,
	Nearest
}
