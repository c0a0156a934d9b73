/*
 * Keeps one cached param object per param type in a static dictionary keyed by the type's full
 * name. On top of it sits a per-subclass singleton that serves that param from the cache, or from
 * a server call the subclass supplies. Concurrent server fetches are merged: the first caller
 * starts the request, and later callers wait in a pool that the single result answers. Notify
 * passes the cached value to the listeners registered on a singleton.
 */
namespace Soccer.Common
{
	using System;
	using System.Collections.Generic;


	public static class ModelCache
	{

		/// <summary> For caching. </summary>
		static Dictionary<string, BaseParam> m_Cache = new Dictionary<string, BaseParam>();


		public static void Set<TBaseModelParam>(TBaseModelParam model) where TBaseModelParam : BaseParam, new()
		{
			// The full type name is the key, so every cache class that uses the same param type
			// shares this one entry, and Set overwrites it.
			string key = typeof(TBaseModelParam).FullName;
			m_Cache[key] = model;
		}

		public static bool IsExists<TBaseModelParam>() where TBaseModelParam : BaseParam, new()
		{
			string key = typeof(TBaseModelParam).FullName;
			return m_Cache.ContainsKey(key);
		}

		public static TBaseModelParam Get<TBaseModelParam>() where TBaseModelParam : BaseParam, new()
		{
			string key = typeof(TBaseModelParam).FullName;
			// Returns null when nothing is cached for the type.
			return IsExists<TBaseModelParam>() ? (TBaseModelParam)m_Cache[key] : null;
		}

		public static void Clear<TBaseModelParam>() where TBaseModelParam : BaseParam, new()
		{
			string key = typeof(TBaseModelParam).FullName;

			if (IsExists<TBaseModelParam>())
			{
				m_Cache.Remove(key);
			}
		}

		public static void ClearAll()
		{
			m_Cache.Clear();
		}

	}

	public abstract class ModelCacheAbstrcat<TModelCache, TBaseModelParam> where TModelCache : ModelCacheAbstrcat<TModelCache, TBaseModelParam>, new() where TBaseModelParam : BaseParam, new()
	{

		/// <summary>
		/// Created once per closed generic type, so each subclass has its own instance, listener
		/// table and pool while all of them share ModelCache.
		/// </summary>
		static TModelCache m_Instance = new TModelCache();
		public static TModelCache I
		{
			get
			{
				return m_Instance;
			}

		}

		/// <summary> コールバックを定義した場合はDictionaryに登録されて、notifyで呼び出される </summary>
		protected Dictionary<string, List<IModelEventLisitener<TBaseModelParam>>> m_ModelEventListener = new Dictionary<string, List<IModelEventLisitener<TBaseModelParam>>>();

		/// <summary> プールに登録されていたら、結果が返ってきた時に元のactivityに戻る </summary>
		protected List<Action<TBaseModelParam>> m_LoadPool = new List<Action<TBaseModelParam>>();


		/// <summary>
		/// Get the specified callback and isForce.
		/// </summary>
		/// <param name="callback"></param>
		/// <param name="isForce"> IsForceがtrueならローカルを見ないで、強制的にgetFromServerする </param>
		public void Get(Action<TBaseModelParam> callback, bool isForce = false)
		{
			if (isForce)
			{
				GetFromServer(callback);
			}
			else
			{

				TBaseModelParam model = GetFromLocal();

				if (model != null)
				{
					if (callback != null)
					{
						callback(model);
					}
				}
				else
				{
					GetFromServer(callback);
				}
			}
		}

		public TBaseModelParam GetFromLocal()
		{
			return ModelCache.Get<TBaseModelParam>();
		}

		protected void GetFromServer(Action<TBaseModelParam> callback)
		{

			// プールに登録されていたら、結果が返ってきた時に元のactivityに戻る
			if (m_LoadPool.Count > 0)
			{
				m_LoadPool.Add(callback);
				return;
			}
			else
			{
				m_LoadPool.Add(callback);
			}

			Action((result) =>
			{
				// A null result is not cached, so the next Get goes to the server again.
				if (result != null)
				{
					Set(result);
					Util.Action.CallOnce(ref m_LoadPool, result);
				}
				else
				{
					Util.Action.CallOnce<TBaseModelParam>(ref m_LoadPool, null);
				}

				// コールバックのpoolをclear(TMP対策)
				m_LoadPool.Clear();
			});
		}

		/// <summary>
		/// Subclasses override this to start the request and pass its result, or null, to the
		/// callback.
		/// </summary>
		protected virtual void Action(Action<TBaseModelParam> callback)
		{

		}

		public void Set(TBaseModelParam model, bool isNotify = false)
		{
			ModelCache.Set<TBaseModelParam>(model);

			if (isNotify)
			{
				Notify();
			}
		}

		public void Clear()
		{
			ModelCache.Clear<TBaseModelParam>();
		}

		public void Notify(bool isForceFromServer = false)
		{
			if (isForceFromServer)
			{
				Get((model) =>
				{
					Notify();
				}, true);
			}
			else
			{
				// キャッシュがなかったら、サーバーから取得してNotifyする
				if (ModelCache.IsExists<TBaseModelParam>())
				{
					string key = typeof(TBaseModelParam).FullName;
					// The key is always this param type's full name, so the table holds at most
					// one listener list.
					if (!m_ModelEventListener.ContainsKey(key)) { return; }
					TBaseModelParam model = ModelCache.Get<TBaseModelParam>();


					foreach (var listener in m_ModelEventListener[key])
					{
						listener.OnModelCacheNotify(model);
					}
				}
				else
				{
					Get((model) =>
					{
						Notify();
					});
				}
			}
		}


		public void AddEventListener(IModelEventLisitener<TBaseModelParam> listener)
		{
			string key = typeof(TBaseModelParam).FullName;

			if (!m_ModelEventListener.ContainsKey(key))
			{
				m_ModelEventListener[key] = new List<IModelEventLisitener<TBaseModelParam>>();
			}
			m_ModelEventListener[key].Add(listener);
		}

		public void RemoveEventListener(IModelEventLisitener<TBaseModelParam> listener)
		{
			string key = typeof(TBaseModelParam).FullName;

			if (m_ModelEventListener.ContainsKey(key))
			{
				m_ModelEventListener[key].Remove(listener);
			}
		}
	}


}
