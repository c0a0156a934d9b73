/*
 * Static helpers that turn string columns into numbers, arrays, maps, colors and relative-time
 * text. Parsing uses the invariant culture and falls back to a default instead of throwing. Split
 * maps null or empty input to no items, so every list and map helper returns an empty result for
 * it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// モデルのParamの基底. 文字列カラムの変換ヘルパー
/// </summary>
[Serializable]
public class BaseParam
{
	public static int ConvertToInt(string value, int defaultValue)
	{
		int result;
		// For example "12" gives 12, while "x", "" or null gives defaultValue.
		return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
	}

	public static float ConvertToFloat(string value, float defaultValue)
	{
		float result;
		// "1.5" parses as 1.5 on any device locale, while "1,5" fails, because Float does not
		// allow thousands separators, and gives defaultValue.
		return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
	}

	/// <summary>
	/// "1,2,3" -> {1,2,3}. 数値でない要素は defaultValue
	/// </summary>
	public static int[] ConvertToIntList(string value, int defaultValue = 0, char separator = ',')
	{
		// "1,,3" gives {1, defaultValue, 3}, since the empty item fails to parse.
		string[] items = Split(value, separator);
		int[] result = new int[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			result[i] = ConvertToInt(items[i], defaultValue);
		}
		return result;
	}

	public static float[] ConvertToFloatList(string value, float defaultValue = 0f, char separator = ',')
	{
		string[] items = Split(value, separator);
		float[] result = new float[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			result[i] = ConvertToFloat(items[i], defaultValue);
		}
		return result;
	}

	/// <summary>
	/// "1:10,2:20" -> {1:10, 2:20}
	/// </summary>
	public static Dictionary<int, int> ConvertToIntMap(string value, int defaultValue = 0, char separator = ',', char pairSeparator = ':')
	{
		Dictionary<int, int> result = new Dictionary<int, int>();
		foreach (List<string> pair in ConvertToStringListList(value, separator, pairSeparator))
		{
			// "1:10,2" gives {1:10, 2:defaultValue}; a repeated key keeps the later value and a
			// non-numeric key becomes defaultValue.
			result[ConvertToInt(pair[0], defaultValue)] = pair.Count > 1 ? ConvertToInt(pair[1], defaultValue) : defaultValue;
		}
		return result;
	}

	/// <summary>
	/// "a:b,c:d" -> {{a,b},{c,d}}
	/// </summary>
	public static List<List<string>> ConvertToStringListList(string value, char separator, char innerSeparator)
	{
		List<List<string>> result = new List<List<string>>();
		foreach (string item in Split(value, separator))
		{
			// An item without innerSeparator becomes a one-element list, and "a:b:c" becomes three
			// elements.
			result.Add(new List<string>(item.Split(innerSeparator)));
		}
		return result;
	}

	/// <summary>
	/// "RRGGBB" または "RRGGBBAA"(先頭の#は任意)を色にする. 不正なら白
	/// </summary>
	public static Color ConvertColorByHex(string hex)
	{
		// Any number of leading '#' are removed, and null is treated as empty.
		hex = (hex ?? string.Empty).TrimStart('#');
		uint v;
		if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v))
		{
			return Color.white;
		}
		if (hex.Length == 6)
		{
			// Six digits get full alpha: "FF8000" becomes 0xFF8000FF, which gives (1, 0.502, 0,
			// 1).
			v = (v << 8) | 0xFF;
		}
		return new Color(((v >> 24) & 0xFF) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
	}

	/// <summary>
	/// 経過時間の表示 (例: 3分前)
	/// </summary>
	public static string ConvertElapsedTimeFormat(DateTime time)
	{
		TimeSpan span = DateTime.Now - time;
		// A time in the future gives a negative span and so also takes this first branch.
		if (span.TotalMinutes < 1)
		{
			return "たった今";
		}
		if (span.TotalHours < 1)
		{
			// Parts are truncated: 59.9 minutes shows as 59 minutes, and 90 minutes falls through
			// to 1 hour.
			return (int)span.TotalMinutes + "分前";
		}
		if (span.TotalDays < 1)
		{
			return (int)span.TotalHours + "時間前";
		}
		return (int)span.TotalDays + "日前";
	}

	/// <summary>
	/// value / max (0-1)
	/// </summary>
	public static float CalcRate(int value, int max)
	{
		// A zero max returns 0 instead of dividing; otherwise the ratio is clamped, so 150/100
		// gives 1 and -5/100 gives 0.
		return max == 0 ? 0f : Mathf.Clamp01((float)value / max);
	}

	private static string[] Split(string value, char separator)
	{
		return string.IsNullOrEmpty(value) ? new string[0] : value.Split(separator);
	}
}
