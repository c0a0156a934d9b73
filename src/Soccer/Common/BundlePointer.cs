/*
 * Holds the assets of one loaded bundle together with its Param; AssetBundleManager creates one
 * per path and forgets it on unload, and IsMatchCached keeps it through non-forced unloads.
 */
using System.Linq;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// 読み込んだアセットバンドル一つ（中のアセット）
	/// </summary>
	public class BundlePointer
	{
		public BundleInfoModel.Param info;
		// 試合用にキャッシュしているか
		public bool IsMatchCached;

		public string Path { get { return info.Path; } }
		private readonly Object[] m_Assets;

		public BundlePointer(BundleInfoModel.Param info, Object[] assets)
		{
			this.info = info;
			m_Assets = assets;
		}

		public Object[] LoadAll()
		{
			// Returns the internal array itself, so changes made by a caller are visible to every
			// holder of this pointer.
			return m_Assets;
		}

		// 名前を指定したらその名前のアセットだけ（nullなら全て）
		public Object[] LoadAll(string assetName)
		{
			return assetName == null ? m_Assets : m_Assets.Where(a => a.name == assetName).ToArray();
		}

		public T LoadOne<T>() where T : Object
		{
			// With T = Object this is simply the first asset.
			return m_Assets.OfType<T>().FirstOrDefault();
		}
	}
}
