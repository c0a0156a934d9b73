/*
 * Extension methods that set sprites on Image and SpriteRenderer, either from bundle assets
 * through AssetBundleManager.LoadAsset or from server URLs through TextureManager. Textures are
 * turned into sprites when they arrive. Loads finish later (bundles at least one frame later), so
 * each callback checks again that its target still exists.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.Common
{
	/// <summary>
	/// Imageにアセットバンドル・サーバーの画像を設定する拡張
	/// </summary>
	public static class ImageExtensions
	{
		// テクスチャ(またはスプライト)からスプライトを作る
		public static Sprite CreateSpriteFromTexture2d(this UnityEngine.Object asset)
		{
			// as gives null for a null asset or one of another type, so only Sprite and Texture2D
			// assets produce a result.
			Sprite sprite = asset as Sprite;
			Texture2D tex = asset as Texture2D;
			if (sprite == null && tex != null)
			{
				// Uses the whole texture with a centered pivot; a new Sprite is made on each call.
				sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
			}
			return sprite;
		}

		public static void SetAssetBundleSprite(this Image image, string path)
		{
			SetAssetBundleSpriteWithCallback(image, path, null);
		}

		// 読み込めたら設定してonLoadedを呼ぶ
		public static void SetAssetBundleSpriteWithCallback(this Image image, string path, Action<Sprite> onLoaded)
		{
			// The file name part of the path is passed as the asset name.
			Singleton<AssetBundleManager>.I.LoadAsset(path, System.IO.Path.GetFileName(path), (UnityEngine.Object asset) =>
			{
				Sprite sprite = asset.CreateSpriteFromTexture2d();
				// Unity's == null is also true for a destroyed Image; a missing asset leaves the
				// image unchanged and onLoaded is not called.
				if (image == null || sprite == null) return;
				image.sprite = sprite;
				Util.Action.Call(onLoaded, sprite);
			});
		}

		public static void SetAssetBundleSprite(this SpriteRenderer renderer, string path)
		{
			Singleton<AssetBundleManager>.I.LoadAsset(path, System.IO.Path.GetFileName(path), (UnityEngine.Object asset) =>
			{
				Sprite sprite = asset.CreateSpriteFromTexture2d();
				if (renderer != null && sprite != null) renderer.sprite = sprite;
			});
		}

		// サーバーの画像（読み込むまではdefaultSprite）
		public static void SetNetImage(this Image image, string url, Sprite defaultSprite = null, Action<Sprite> onLoaded = null)
		{
			// The default sprite stays visible until the download arrives and stays if it fails.
			if (defaultSprite != null) image.sprite = defaultSprite;
			TextureManager.I.GetTexture(url, (Texture2D tex) =>
			{
				Sprite sprite = tex.CreateSpriteFromTexture2d();
				if (image == null || sprite == null) return;
				image.sprite = sprite;
				Util.Action.Call(onLoaded, sprite);
			});
		}
	}
}
