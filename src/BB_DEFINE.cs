// ピンボール（野球）トレーニングの定数
public static class BB_DEFINE
{
	// キック表（BB_KickUse.mKickIds）の行
	public const int BB_KICK_POSITION_FW = 0;
	/// <summary>
	/// These are row indices, so changing a value changes which row is read.
	/// </summary>
	public const int BB_KICK_POSITION_MF = 1;
	public const int BB_KICK_POSITION_DF = 2;
	public const int BB_KICK_POSITION_GK = 3;
	// キック表の空き
	public const int BB_INVALID_KICK_NO = -1;
	// 最高レアリティ
	public const int BB_RARITY_MAX = 5;
}
