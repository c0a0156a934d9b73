// ラインアウトしたライン
public enum FieldLine
{
	/// <summary>
	/// Same values as the reIndex codes from FieldScript's line checks.
	/// </summary>
	TouchLine = 0,
	GoalLine = 1,
}
