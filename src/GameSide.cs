// どちらのチームか（試合結果イベント用）
public enum GameSide
{
	Own = 0,		// 自チーム
	Opponent = 1,	// 相手チーム
	Home = Own,
	Away = Opponent,
}
