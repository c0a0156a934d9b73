// アクションスキルマーク（SkillMarkSpr の並び）
public enum ACTSKILL_MARK
{
	/// <summary>
	/// Implicit values count up from zero; reordering changes every later number.
	/// </summary>
	EMPTY_MARK = 0,
	SHOOT,
	PASSBALL,
	SHOOTCHANCE_RESULT,
	SELECT_1,
	SELECT_2,
}
