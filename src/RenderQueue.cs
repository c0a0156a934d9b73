/*
 * Sets or offsets renderQueue on every material of every renderer under a GameObject, inactive
 * children included. Renderer.materials returns per-renderer material instances, so the shared
 * material assets keep their queue.
 */
using UnityEngine;

/// <summary>
/// 子を含むレンダラーの描画順(renderQueue)の設定
/// </summary>
public static class RenderQueue
{
	public static void SetQueue(GameObject go, int queue)
	{
		foreach (Renderer rend in go.GetComponentsInChildren<Renderer>(true))
		{
			foreach (Material mat in rend.materials) mat.renderQueue = queue;
		}
	}

	public static void AddQueue(GameObject go, int add)
	{
		foreach (Renderer rend in go.GetComponentsInChildren<Renderer>(true))
		{
			foreach (Material mat in rend.materials) mat.renderQueue += add;
		}
	}
}
