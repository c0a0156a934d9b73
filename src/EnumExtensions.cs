/*
 * Parses an enum name, returning a fallback value when parsing fails, and checks whether an enum
 * value is one of its type's defined constants.
 */
using System;

/// <summary>
/// enumの補助
/// </summary>
public static class EnumExtensions
{
	// 名前からenumの値（無ければdefaultValue）
	public static T GetByString<T>(string name, T defaultValue) where T : struct
	{
		T value;
		return Enum.TryParse(name, out value) ? value : defaultValue;
	}

	// 定義されている値か
	public static bool IsDefined(this Enum value)
	{
		return Enum.IsDefined(value.GetType(), value);
	}
}
