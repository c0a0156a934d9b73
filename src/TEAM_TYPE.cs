// チーム（0:自チーム）
public enum TEAM_TYPE
{
	HOME = 0,
	/// <summary>
	/// The opposing side to HOME.
	/// </summary>
	AWAY = 1,
}
