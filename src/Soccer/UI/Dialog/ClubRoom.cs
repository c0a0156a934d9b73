using System.Collections.Generic;
using Soccer.Common;
using UnityEngine;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// クラブハウス背景. Loads the listed clubhouse bundles ("Quest/Clubhouse/" + name) on top of each
	/// other under this object, or the default clubhouse from Resources when none is listed, as the
	/// story screen does.
	/// </summary>
	public class ClubRoom : MonoBehaviour
	{
		private const string CLUBHOUSE_PATH = "Quest/Clubhouse/";
		private const string DEFAULT_CLUBHOUSE = "Clubhouse/clubhouse_00";

		public void AppendAssetBundleModel(string[] bgs)
		{
			if (bgs == null || bgs.Length == 0)
			{
				AddClubHouse(Resources.Load<GameObject>(DEFAULT_CLUBHOUSE));
				return;
			}
			var infos = new List<BundleInfoModel.Param>();
			foreach (string bg in bgs)
			{
				BundleInfoModel.Param info = Singleton<AssetBundleManager>.I.GetBundleInfo(CLUBHOUSE_PATH + bg);
				if (info != null)
				{
					infos.Add(info);
				}
			}
			Singleton<AssetBundleManager>.I.LoadCollectAppend(infos, ptrs =>
			{
				if (this == null)
				{
					return;
				}
				foreach (BundleInfoModel.Param info in infos)
				{
					if (ptrs.results.ContainsKey(info.Path))
					{
						AddClubHouse(ptrs.results[info.Path].LoadOne<GameObject>());
					}
				}
			}, false);
		}

		private void AddClubHouse(GameObject prefab)
		{
			if (prefab == null)
			{
				return;
			}
			GameObject clubHouse = this.InstantiateChild(prefab, gameObject);
			foreach (Renderer item in clubHouse.GetComponentsInChildren<Renderer>())
			{
				item.material.shader = Shader.Find(item.material.shader.name);
			}
			clubHouse.transform.SetLayerNo(0);
			clubHouse.transform.localPosition = Vector3.zero;
			clubHouse.transform.localEulerAngles = Vector3.zero;
			clubHouse.transform.localScale = Vector3.one;
		}
	}
}
