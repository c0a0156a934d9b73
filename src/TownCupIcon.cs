using System.IO;
using Soccer.Common;
using UnityEngine;

/// <summary>
/// 街のカップ（トロフィー）表示. LoadCup replaces the shown cup model with the trophy model of the
/// given icon id.
/// </summary>
public class TownCupIcon : Singleton<TownCupIcon>
{
	private GameObject mCupGo;

	public void LoadCup(int iconId)
	{
		string path = AssetBundleManager.Trophy.Modle(iconId);
		Singleton<AssetBundleManager>.I.LoadAsset(path, Path.GetFileName(path), loaded =>
		{
			if (this == null || loaded == null)
			{
				return;
			}
			if (mCupGo != null)
			{
				Destroy(mCupGo);
			}
			mCupGo = this.InstantiateChild((GameObject)loaded, gameObject);
			foreach (Renderer renderer in mCupGo.GetComponentsInChildren<Renderer>())
			{
				renderer.material.shader = Shader.Find(renderer.material.shader.name);
			}
		}, "prefab");
	}
}
