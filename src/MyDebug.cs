/*
 * Sends warning messages on to Unity's Debug.LogWarning.
 */
using UnityEngine;

/// <summary>
/// デバッグ出力
/// </summary>
public static class MyDebug
{
	public static void LogWarning(object message)
	{
		Debug.LogWarning(message);
	}
}
