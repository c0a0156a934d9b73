/*
 * Keeps per-name bundle version tables, read from JSON files in the cache directory, and serves
 * bundles as Resources assets wrapped in BundlePointer objects that are cached by path in
 * m_Loaded. A load request either starts its own coroutine that runs one frame later or, between
 * LoadCollectInit and LoadCollectLoad, is queued in m_Collects so that all queued requests load in
 * one coroutine. A version update from a server model rewrites the saved table and drops loaded
 * entries whose Id changed, so the next load reads them again. The Unload methods only forget
 * entries in m_Loaded; scene, match-cache and Clean paths decide which ones go.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace Soccer.Common
{
	/// <summary>
	/// アセットバンドルの版の管理と読み込み。
	/// 読み込みは LoadCollectInit → LoadCollectAppend(複数) → LoadCollectLoad のまとめ読み。
	/// この環境にはバンドルの配信元が無いため、Resources に同じパスのアセットが無いバンドルは読み込めない（結果に入らず、アセットはnull）。
	/// </summary>
	public partial class AssetBundleManager : Singleton<AssetBundleManager>
	{
		/// <summary>版情報のファイル名</summary>
		public static class VERSION_INFO_JSON
		{
			/// <summary>
			/// Used as a key into m_VersionInfo and, with ".json" added, as a file name in the
			/// cache directory.
			/// </summary>
			public const string VERSION = "version_info";
			public const string LOADING_VERSION = "loading_version";
		}

		/// <summary>
		/// One queued request: the bundles to read, a callback that gets only this request's
		/// results, and whether missing bundles are logged.
		/// </summary>
		class Collect
		{
			public List<BundleInfoModel.Param> list;
			public UnityAction<BundlePointers> onLoaded;
			public bool throwOnFail;
		}

		/// <summary>
		/// IncludeFields lets System.Text.Json read and write public fields such as isSound and
		/// shouldCache, which it skips by default.
		/// </summary>
		static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { IncludeFields = true };

		// 版情報（ファイル名 → パス → 情報）
		private readonly Dictionary<string, Dictionary<string, BundleInfoModel.Param>> m_VersionInfo = new Dictionary<string, Dictionary<string, BundleInfoModel.Param>>();
		// 読み込み済み
		private readonly Dictionary<string, BundlePointer> m_Loaded = new Dictionary<string, BundlePointer>();
		// まとめ読みの予約
		private readonly List<Collect> m_Collects = new List<Collect>();
		/// <summary>
		/// True from LoadCollectInit until LoadCollectLoad or UnloadLoadingPointers; while true,
		/// LoadCollectAppend queues requests instead of starting a coroutine.
		/// </summary>
		private bool m_IsCollecting = false;
		private int m_DownloaderVersion;

		/// <summary>
		/// For example, "version_info" becomes persistentDataPath/AssetBundles/version_info.json.
		/// </summary>
		static string VersionInfoPath(string name)
		{
			return Path.Combine(BundleInfoModel.CacheDirectory, name + ".json");
		}

		// 版情報を読む（無ければ空）
		Dictionary<string, BundleInfoModel.Param> GetVersionInfo(string name)
		{
			Dictionary<string, BundleInfoModel.Param> table;
			// Each name is read from disk only once and then served from m_VersionInfo, so later
			// file changes are seen only after DeleteCacheVersionInfoJSON clears it; a missing
			// file is cached as an empty table.
			if (!m_VersionInfo.TryGetValue(name, out table))
			{
				table = new Dictionary<string, BundleInfoModel.Param>();
				if (File.Exists(VersionInfoPath(name)))
				{
					foreach (var p in JsonSerializer.Deserialize<List<BundleInfoModel.Param>>(File.ReadAllText(VersionInfoPath(name)), JsonOptions))
					{
						// If the JSON holds the same Path twice, the later entry wins.
						table[p.Path] = p;
					}
				}
				m_VersionInfo[name] = table;
			}
			return table;
		}

		public BundleInfoModel.Param GetBundleInfo(string path)
		{
			return GetBundleInfo(VERSION_INFO_JSON.VERSION, path);
		}

		// 版情報に無いパスは版0の情報を返す
		public BundleInfoModel.Param GetBundleInfo(string versionInfoName, string path)
		{
			BundleInfoModel.Param info;
			// The default Param made for an unknown path is not added to the table, so each call
			// returns a new object.
			if (!GetVersionInfo(versionInfoName).TryGetValue(path, out info))
			{
				info = new BundleInfoModel.Param { Path = path };
			}
			return info;
		}

		public List<BundleInfoModel.Param> GetBundleInfoByStartWith(string prefix, string versionInfoName)
		{
			return GetVersionInfo(versionInfoName).Values.Where(p => p.Path.StartsWith(prefix)).ToList();
		}

		/// <summary>
		/// 通信で受け取った版の更新(abv)を版情報に反映して保存する
		/// </summary>
		public void UpdateVersionInfoJSON(BaseModel model, Action onComplete)
		{
			// Only entries already in the table are updated: an abv Id that matches nothing is
			// dropped, and every entry sharing a matching Id gets the new Version.
			var table = GetVersionInfo(VERSION_INFO_JSON.VERSION);
			foreach (var abv in model.abv)
			{
				foreach (var p in table.Values.Where(p => p.Id == abv.Id))
				{
					p.Version = abv.Version;
					// Forgetting the loaded pointer makes the next LoadBundle read the bundle
					// again instead of returning the one built for the old version.
					Unload(p);
				}
			}
			// The directory must exist before WriteAllText; the whole table is then saved,
			// including unchanged entries.
			BundleInfoModel.CreateCacheDirectory();
			File.WriteAllText(VersionInfoPath(VERSION_INFO_JSON.VERSION), JsonSerializer.Serialize(table.Values.ToList(), JsonOptions));
			Util.Action.Call(onComplete);
		}

		public static void DeleteCacheVersionInfoJSON()
		{
			File.Delete(VersionInfoPath(VERSION_INFO_JSON.VERSION));
			File.Delete(VersionInfoPath(VERSION_INFO_JSON.LOADING_VERSION));
			// The method is static so it can run before the singleton exists; IsValid guards
			// access to I, and clearing the cache makes the next GetVersionInfo read the
			// now-deleted files as empty tables.
			if (IsValid())
			{
				I.m_VersionInfo.Clear();
			}
		}

		public void SetDownloaderVersion(int version)
		{
			m_DownloaderVersion = version;
		}

		// バンドルを一つ読む（読めなければnull）
		BundlePointer LoadBundle(BundleInfoModel.Param info)
		{
			BundlePointer ptr;
			// A cached pointer is returned whatever version info carries; only Unload forces a
			// fresh read.
			if (!m_Loaded.TryGetValue(info.Path, out ptr))
			{
				// Resources.Load takes a path relative to a Resources folder without extension, so
				// info.Path must have that form.
				Object asset = Resources.Load(info.Path);
				if (asset == null)
				{
					// Nothing is cached on failure, so a later call tries again.
					return null;
				}
				// The pointer keeps the first Param object seen for this path, even if later calls
				// pass a different object.
				ptr = new BundlePointer(info, new[] { asset });
				m_Loaded[info.Path] = ptr;
			}
			return ptr;
		}

		// throwOnFailなら読めなかったバンドルをエラーとしてログに出す
		BundlePointers LoadBundles(List<BundleInfoModel.Param> list, bool throwOnFail)
		{
			// throwOnFail only logs; missing bundles are left out of results and loading
			// continues.
			var ptrs = new BundlePointers();
			foreach (var info in list)
			{
				BundlePointer ptr = LoadBundle(info);
				if (ptr != null)
				{
					ptrs.results[info.Path] = ptr;
				}
				else if (throwOnFail)
				{
					Debug.LogError("AssetBundle not found: " + info.Path);
				}
			}
			return ptrs;
		}

		public void LoadCollectInit()
		{
			// Requests already queued are dropped without their callbacks.
			m_Collects.Clear();
			m_IsCollecting = true;
		}

		/// <summary>
		/// まとめ読みに加える（まとめ読み中でなければ次のフレームに読む）
		/// </summary>
		public void LoadCollectAppend(List<BundleInfoModel.Param> list, UnityAction<BundlePointers> onLoaded = null, bool throwOnFail = true)
		{
			var collect = new Collect { list = list, onLoaded = onLoaded, throwOnFail = throwOnFail };
			if (m_IsCollecting)
			{
				m_Collects.Add(collect);
			}
			else
			{
				// Outside a collection each append gets its own coroutine with no onComplete.
				StartCoroutine(LoadCoroutine(new List<Collect> { collect }, null));
			}
		}

		public void LoadCollectAppend(BundleInfoModel.Param info, UnityAction<BundlePointers> onLoaded = null, bool throwOnFail = true)
		{
			LoadCollectAppend(new List<BundleInfoModel.Param> { info }, onLoaded, throwOnFail);
		}

		public void LoadCollectAppendSound(List<BundleInfoModel.Param> list, UnityAction<BundlePointers> onLoaded = null)
		{
			foreach (var info in list)
			{
				// The flag is set on the caller's Param objects, so it stays on them; false means
				// missing sound bundles are not logged.
				info.isSound = true;
			}
			LoadCollectAppend(list, onLoaded, false);
		}

		public void LoadCollectLoad(UnityAction<BundlePointers> onComplete)
		{
			// The queue is copied before clearing, so appends made from callbacks, or a new
			// LoadCollectInit, cannot change the batch being loaded.
			var collects = new List<Collect>(m_Collects);
			m_Collects.Clear();
			m_IsCollecting = false;
			StartCoroutine(LoadCoroutine(collects, onComplete));
		}

		IEnumerator LoadCoroutine(List<Collect> collects, UnityAction<BundlePointers> onComplete)
		{
			// Waiting one frame means callbacks never run inside the append or load call itself.
			yield return null;
			var all = new BundlePointers();
			foreach (var collect in collects)
			{
				BundlePointers ptrs = LoadBundles(collect.list, collect.throwOnFail);
				// A path requested twice appears once in the combined result, and both entries are
				// the same cached pointer.
				foreach (var kv in ptrs.results) all.results[kv.Key] = kv.Value;
				// Each request's callback runs in queue order, all before onComplete gets the
				// combined result.
				if (collect.onLoaded != null) collect.onLoaded(ptrs);
			}
			if (onComplete != null) onComplete(all);
		}

		// サウンドのバンドルを用意する
		public IEnumerator PrepareSoundBundle(BundleInfoModel.Param info, Action onComplete)
		{
			// The loaded pointer is discarded; this only fills m_Loaded before onComplete runs one
			// frame later.
			yield return null;
			LoadBundle(info);
			Util.Action.Call(onComplete);
		}

		public void LoadAsset(string path, string assetName, Action<Object> onLoaded, string extension = null)
		{
			LoadAsset<Object>(GetBundleInfo(path), assetName, onLoaded, extension);
		}

		/// <summary>
		/// バンドルからアセットを一つ読む（読めなければnull）
		/// </summary>
		public void LoadAsset<T>(BundleInfoModel.Param info, string assetName, Action<T> onLoaded, string extension = null) where T : Object
		{
			// false means a missing bundle is not logged and the callback gets null instead.
			LoadCollectAppend(new List<BundleInfoModel.Param> { info }, (BundlePointers ptrs) =>
			{
				BundlePointer ptr;
				ptrs.results.TryGetValue(info.Path, out ptr);
				// LoadOne returns the first asset of type T, or null when none matches.
				Util.Action.Call(onLoaded, ptr == null ? null : ptr.LoadOne<T>());
			}, false);
		}

		public Object LoadAssetImmediate(string path)
		{
			return LoadAssetImmediate(GetBundleInfo(path));
		}

		public Object LoadAssetImmediate(BundleInfoModel.Param info)
		{
			// Unlike LoadAsset this runs synchronously, with no frame wait and no queue.
			BundlePointer ptr = LoadBundle(info);
			return ptr == null ? null : ptr.LoadOne<Object>();
		}

		public void Unload(string path)
		{
			// Removing an unknown path does nothing; the next load of the path calls
			// Resources.Load again.
			m_Loaded.Remove(path);
		}

		public void Unload(BundleInfoModel.Param info)
		{
			Unload(info.Path);
		}

		public void Unload(BundlePointer ptr, bool isForce = false)
		{
			// Match-cached pointers survive unless isForce is true.
			if (ptr != null && (isForce || !ptr.IsMatchCached))
			{
				Unload(ptr.info.Path);
			}
		}

		// 試合用キャッシュのうち、次に読むもの以外を解放する
		public void RemoveUnusedMatchCache(List<BundleInfoModel.Param> keep)
		{
			// ToList takes a snapshot because Unload removes from m_Loaded during the loop; for
			// example, with A and B match-cached and keep = [B], only A is removed.
			foreach (var ptr in m_Loaded.Values.Where(p => p.IsMatchCached && !keep.Any(k => k.Path == p.info.Path)).ToList())
			{
				Unload(ptr, true);
			}
		}

		// シーン切り替えで解放するもの（版情報のUnloadScene）
		public void UnloadByScene()
		{
			// Match-cached pointers are excluded here and would be skipped by the non-forced
			// Unload anyway.
			foreach (var ptr in m_Loaded.Values.Where(p => p.info.UnloadScene != 0 && !p.IsMatchCached).ToList())
			{
				Unload(ptr);
			}
		}

		// 読み込み予約を取り消す
		public void UnloadLoadingPointers()
		{
			// Queued requests are dropped without callbacks; coroutines already started keep
			// running.
			m_Collects.Clear();
			m_IsCollecting = false;
		}

		public void StopAllDownloads()
		{
			UnloadLoadingPointers();
			// Stopping the coroutines means started loads never call back.
			StopAllCoroutines();
		}

		public void Clean()
		{
			StopAllDownloads();
			// Everything is forgotten, including the match cache.
			m_Loaded.Clear();
		}
	}
}
