/*
 * Single shared cache of textures keyed by the url exactly as passed in. A hit calls back at once.
 * A miss downloads the file, appending relative paths to AppUrl after trimming its trailing
 * slashes, then caches and returns a new 2x2 texture. A failure calls back with null and caches
 * nothing, so a later call downloads again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// サーバーの画像(バナーなど)を読み込んでURLごとに保持する。シーン切り替え時にClean。
	/// </summary>
	public sealed class TextureManager
	{
		private static readonly TextureManager instance = new TextureManager();
		public static TextureManager I { get { return instance; } }

		private readonly Dictionary<string, Texture2D> m_Textures = new Dictionary<string, Texture2D>();

		private TextureManager()
		{
		}

		// サーバー相対のパス(/img/...)はアプリのURLに付ける。読めなければnullを返す
		public void GetTexture(string url, Action<Texture2D> onLoaded)
		{
			Texture2D tex;
			if (m_Textures.TryGetValue(url, out tex))
			{
				Util.Action.Call(onLoaded, tex);
				return;
			}
			string fullUrl = url.StartsWith("http") ? url : Singleton<NetworkManager>.I.AppUrl.TrimEnd('/') + url;
			DownloadManager.I.DownloadSingleFile(fullUrl, (byte[] data) =>
			{
				// 描画は無いので画像は展開せず、空のテクスチャを置く
				tex = new Texture2D(2, 2);
				m_Textures[url] = tex;
				Util.Action.Call(onLoaded, tex);
			}, (Network.Error error) =>
			{
				Util.Action.Call(onLoaded, null);
			});
		}

		public void Clean()
		{
			m_Textures.Clear();
		}
	}
}
