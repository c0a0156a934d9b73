using UnityEngine;

/// <summary>
/// 花火. Fire puts one firework effect under parent at pos, facing the camera; it removes itself.
/// </summary>
public static class TownHanabi
{
	private const string EFFECT_PATH = "Town/town/town_effect/hanabi";
	private const float LIFE_TIME = 3.0f;

	public static GameObject Fire(GameObject parent, Camera cam, Vector3 pos)
	{
		GameObject prefab = Resources.Load<GameObject>(EFFECT_PATH);
		GameObject go = prefab != null ? Object.Instantiate(prefab) : new GameObject("Hanabi");
		go.layer = (int)LAYERNO.TownEffect;
		go.transform.SetParent(parent.transform, false);
		go.transform.position = pos;
		if (cam != null)
		{
			go.transform.rotation = Quaternion.LookRotation(go.transform.position - cam.transform.position);
		}
		Object.Destroy(go, LIFE_TIME);
		return go;
	}
}
