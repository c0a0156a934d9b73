// 選手番号の特殊値
public enum PlayerNum
{
	NONE_PLAYERNO = -1,	// 誰も持っていない
}
