/*
 * Runs an action over a list snapshot of a dictionary's entries, so the action may add or remove
 * keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 処理中に要素を変更してもよい繰り返し（写しを回す）
/// </summary>
public static class ForEachHelper
{
	public static void IterateDictionary<K, V>(ref Dictionary<K, V> dict, Action<KeyValuePair<K, V>> action)
	{
		foreach (var kvp in dict.ToList())
		{
			action(kvp);
		}
	}
}
