/*
 * Extends the bundle Param with sound and cache flags and names the cache directory under
 * persistentDataPath, where AssetBundleManager keeps its version JSON.
 */
using System;
using System.IO;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// アセットバンドルの情報（パスと版）
	/// </summary>
	public class BundleInfoModel : BundleInfoModelAbstract
	{
		/// <summary>
		/// new hides the base Param, so code typed as BundleInfoModel.Param sees the extra fields.
		/// </summary>
		[Serializable]
		public new class Param : BundleInfoModelAbstract.Param
		{
			// サウンドのバンドルか
			public bool isSound;
			// 読み込み後もキャッシュに残すか
			public bool shouldCache;
		}

		// バンドルのキャッシュ置き場
		public static string CacheDirectory
		{
			get { return Path.Combine(Application.persistentDataPath, "AssetBundles"); }
		}

		public static void CreateCacheDirectory()
		{
			// CreateDirectory does nothing when the directory already exists.
			Directory.CreateDirectory(CacheDirectory);
		}
	}
}
