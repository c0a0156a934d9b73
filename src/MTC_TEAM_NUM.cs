// 試合のチーム数
public enum MTC_TEAM_NUM
{
	MAX = 2,
}
