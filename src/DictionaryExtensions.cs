/*
 * Lookup that returns default(V), null for reference types, instead of throwing on a missing key.
 */
using System.Collections.Generic;

/// <summary>
/// Dictionaryの拡張
/// </summary>
public static class DictionaryExtensions
{
	// キーが無ければ既定値(null)
	public static V GetValueOrNull<K, V>(this Dictionary<K, V> dict, K key)
	{
		V value;
		dict.TryGetValue(key, out value);
		return value;
	}
}
