// シュートトレーニングのコンボ表示キー
public enum KEY_PLPTS
{
	/// <summary>
	/// Explicit values keep these combo display keys fixed if members move.
	/// </summary>
	NORM = 0,
	CORNER = 1,
}
