// 試合結果（UI_Result_*.ResultImageEnum と同じ並び）
public static class RESULT_TYPE
{
	/// <summary>
	/// Numbering from 0 lets these values index the result images directly.
	/// </summary>
	public const int WIN = 0;
	public const int DRAW = 1;
	public const int LOSE = 2;
}
