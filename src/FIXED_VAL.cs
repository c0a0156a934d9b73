// 試合の固定値
public enum FIXED_VAL
{
	PLAYER_NUM = 11,	// 1チームの人数
}
