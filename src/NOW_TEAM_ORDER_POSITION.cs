// チーム内の並び位置（先頭・中間）
public enum NOW_TEAM_ORDER_POSITION
{
	/// <summary>
	/// Explicit values keep the front and middle order numbers fixed.
	/// </summary>
	FRONT = 0,
	MID = 1,
}
