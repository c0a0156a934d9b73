/*
 * Instantiates a prefab under a parent, gets a component from a child named by a name or path, and
 * destroys a component's whole GameObject.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviourの拡張
/// </summary>
public static class MonoBehaviourExtensions
{
	// prefabを生成してparentの子にする
	public static GameObject InstantiateChild(this MonoBehaviour mb, GameObject prefab, GameObject parent)
	{
		GameObject go = Object.Instantiate(prefab);
		// worldPositionStays false keeps the prefab's local position, rotation and scale relative
		// to the new parent.
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	public static GameObject InstantiateChild(this MonoBehaviour mb, GameObject prefab, Transform parent)
	{
		return InstantiateChild(mb, prefab, parent.gameObject);
	}

	// 子(パス指定可)のコンポーネント
	public static T GetFindChildComponent<T>(this MonoBehaviour mb, string name) where T : Component
	{
		Transform child = mb.transform.Find(name);
		return child == null ? null : child.GetComponent<T>();
	}

	// オブジェクトごと破棄する
	public static void DestroyAndSetNull(this MonoBehaviour mb)
	{
		if (mb != null)
		{
			Object.Destroy(mb.gameObject);
		}
	}
}
