// ボールの行動状態のビット番号（BallScript.GetBallActStatusFlags().IsOn で調べる。BallScript.BALL_STATS と同じ番号）
public enum BallActStatusFlag
{
	ON_KICK_STATUS = 14,	// キックされて飛んでいる
}
