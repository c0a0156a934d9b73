/// <summary>
/// Lists the target groups a special skill can apply to.
/// </summary>
public enum SpecialSkillTarget
{
	Owner,
	AllPlayer,
	AllAlivePlayer,
	AllEnemy,
	AllAliveEnemy,
	AreaAllPlayer,
	AreaAllEnemy
}
