// 利き足（PlStatus.dominantFoot）
public enum BB_DOMINANT_FOOT
{
	/// <summary>
	/// NONE is zero, the default for an unset field.
	/// </summary>
	NONE = 0,
	RIGHT = 1,
	LEFT = 2,
}
