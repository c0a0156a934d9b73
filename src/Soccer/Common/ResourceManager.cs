/*
 * Wraps Unity's Resources loading and keeps two card sprite caches. Every Load variant is
 * synchronous: the callback forms call back before returning, and the list forms drop assets that
 * fail to load. The normal and high-quality caches each pair an id list with a sprite list kept
 * index-aligned. StoreCardSprite appends and evicts nine entries from the front when a cache is
 * full. GetCardSprite moves hits near the front to the back so they outlast the next eviction.
 * ClearCardSprite empties both caches, which SceneManager does on each scene change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

//=============================================================================
/**
 * リソース管理
 */
//=============================================================================
namespace Soccer.Common
{
	/// <summary>
	/// リソース管理クラス
	/// </summary>
	public class ResourceManager : Singleton<ResourceManager>
	{
		// 【定数】スプライトのキャッシュ数
		private const int SPRITE_CACHA_COUNT_MAX = 200; 
		// 【定数】HQスプライトのキャッシュ数
		private const int HQ_SPRITE_CACHA_COUNT_MAX = 100; 
		//------------------------------
		// 【メンバー】スプライトキャッシュ用リスト
		private List<Sprite> mSpList = new List<Sprite>( SPRITE_CACHA_COUNT_MAX ); 	
		//------------------------------
		// 【メンバー】スプライトキャッシュ用カードIDリスト
		private List<int> mSpCardIdList = new List<int>( SPRITE_CACHA_COUNT_MAX );		
		//------------------------------
		// 【メンバー】HDスプライトキャッシュ用リスト
		private List<Sprite> mHQSpList = new List<Sprite>( HQ_SPRITE_CACHA_COUNT_MAX );	
		//------------------------------
		// 【メンバー】HDスプライトキャッシュ用カードIDリスト
		private List<int> mHQSpCardIdList = new List<int>( HQ_SPRITE_CACHA_COUNT_MAX );		

		/// <summary>
		/// リソースをロードする
		/// @params リソース情報クラス
		/// </summary>
		public object Load( ResourceInfo resourceInfo) 
		{
			// Loads with no type filter, so the result is whatever asset sits at the path, or null
			// when none exists.
			return Resources.Load( resourceInfo.path );
		}
		/// <summary>
		/// リソースをロードする ロード完了時にコールバックを発行する 
		/// @params リソース情報クラス
		/// @params ロード完了時に発行されるコールバック
		/// </summary>
		public void Load(ResourceInfo resourceInfo, Action <UnityEngine.Object> onLoaded) 
		{
			// The callback runs inside this call, before Load returns, and receives null if
			// nothing was found at the path.
			onLoaded(Resources.Load( resourceInfo.path ));
		}

		/// <summary>
		/// リソースをロードする
		/// @params リソース情報クラス
		/// @TParam 指定するリソースの型
		/// </summary>
		public T Load<T>( ResourceInfo resourceInfo ) where T : UnityEngine.Object
		{
			// Passing typeof(T) restricts the lookup to that type, and the as cast yields null
			// instead of throwing.
			return Resources.Load( resourceInfo.path, typeof(T) ) as T;
		}

		/// <summary>
		/// PrefabまとめてLoad
		/// @param リソース情報クラス
		/// </summary>
		public Prefab LoadPrefab( ResourceInfo resourceInfo ) 
		{
			Prefab prefab = new Prefab();
			// The explicit cast throws if the asset at the path is not a GameObject, while a
			// missing asset passes through as null.
			prefab.gameObject = (GameObject)Resources.Load( resourceInfo.path );
			return prefab;
		}

		/// <summary>
		/// リソースをロードする ロード完了時にコールバックを発行する 
		/// @params リソース情報クラス
		/// @TParam 指定するリソースの型
		/// @params ロード完了時に発行されるコールバック
		/// </summary>
		public void Load<T>(ResourceInfo resourceInfo, Action <T> onLoaded) where T : UnityEngine.Object
		{
			onLoaded( Resources.Load( resourceInfo.path, typeof(T) ) as T );
		}

		/// <summary>
		/// リソースをロードする。Failしたリソースはロードしたリストに入らない。
		/// </summary>
		/// <param name="resourceInfos">リソース情報</param>
		/// <param name="onLoaded">ロード完了時に発行されるコールバック</param>
		public void Load( List<ResourceInfo> resourceInfos, Action <List<UnityEngine.Object>> onLoaded )
		{
			List<UnityEngine.Object> res = new List<UnityEngine.Object>();
			foreach (ResourceInfo resInfo in resourceInfos) {
				UnityEngine.Object asset = Resources.Load(resInfo.path);
				// Missing assets are dropped rather than stored as null, so result indices need
				// not match resourceInfos: three paths with the second missing give a two-element
				// list.
				if (asset == null){ continue; }
				res.Add(asset);
			}
			onLoaded( res );
		}

		/// <summary>
		/// リソースをロードする。Failしたリソースはロードしたリストに入らない。
		/// </summary>
		/// <param name="resourceInfos">リソース情報</param>
		/// <param name="onLoaded">ロード完了時に発行されるコールバック</param>
		public void Load<T>( List<ResourceInfo> resourceInfos, Action <List<T>> onLoaded ) where T : UnityEngine.Object
		{
			List<T> res = new List<T>();
			foreach (ResourceInfo resInfo in resourceInfos) {
				T asset = Resources.Load(resInfo.path, typeof(T)) as T;
				// Same filtering as the untyped overload; here an asset of a different type also
				// counts as missing.
				if (asset == null){ continue; }
				res.Add(asset);
			}
			onLoaded( res );
		}

		/// <summary>
		/// ディレクトリ内のリソースをロードする
		/// </summary>
		/// <param name="resourceInfo">リソース情報（ResourceInfo.Dir.Xxx）</param>
		public void LoadAll( ResourceInfo resourceInfo, Action <UnityEngine.Object[]> onLoaded )
		{
			// 指定ディレクトリの子要素を取得。サブディレクトリは除く。
			onLoaded( Resources.LoadAll( resourceInfo.path ) );
		}

		/// <summary>
		/// ディレクトリ内のリソースをロードする
		/// </summary>
		/// <param name="resourceInfo">リソース情報（ResourceInfo.Dir.Xxx）</param>
		/// <param name="onLoaded">ロード完了時に発行されるコールバック</param>
		public void LoadAll<T>( ResourceInfo resourceInfo, Action <T[]> onLoaded ) where T : UnityEngine.Object
		{
			// 指定ディレクトリの子要素を取得。サブディレクトリは除く。
			onLoaded( Resources.LoadAll<T>( resourceInfo.path ) );
		}

		//------------------------------
		// スプライトをキャッシュから取得する
		//------------------------------
		public Sprite GetCardSprite( int cardId, bool isHQ ) {
		
			Sprite sp = null;

			if( isHQ )
			{
				// The id list and sprite list are parallel: the position of cardId in one is the
				// position of its sprite in the other, so every change below touches both at the
				// same index.
				int index = mHQSpCardIdList.IndexOf( cardId );
			
				if( index >= 0 )
				{
					sp = mHQSpList[index];
					
					// 先頭20番以内にあるときは最後尾に持っていく
 					int rankingOffset = 20;
					// Only hits among the first 20 entries, the next ones to be evicted, move to
					// the end; a hit at index 20 or later stays put. A hit at index 3 becomes the
					// last entry, and the entries after it shift down by one.
					if( index < rankingOffset )
					{
						mHQSpCardIdList.RemoveAt( index );
						mHQSpList.RemoveAt( index );
						
						mHQSpCardIdList.Add( cardId );
						mHQSpList.Add( sp );
					}
				}
			}
			else
			{
				// Same lookup and reordering as the HQ branch, applied to the normal-quality
				// lists.
				int index = mSpCardIdList.IndexOf( cardId );
			
				if( index >= 0 )
				{
					sp = mSpList[index];
					
					// 先頭20番以内にあるときは最後尾に持っていく
					int rankingOffset = 20;
					if( index < rankingOffset )
					{
						mSpCardIdList.RemoveAt( index );
						mSpList.RemoveAt( index );
						
						mSpCardIdList.Add( cardId );
						mSpList.Add( sp );
					}
				}
			}
			
			// On a miss this is null and neither list has changed.
			return sp;
		}
		//------------------------------
		// スプライトをキャッシュに登録する
		//------------------------------
		public void StoreCardSprite( int cardId, Sprite sp, bool isHQ ) {
			// キャラクターID 0　は未実装なので飛ばす
			if( cardId == 0 ) {
				// Id 0 is never stored, so GetCardSprite always misses for it.
				return;
			}
			
			if( isHQ )
			{
				// An id already present is left alone, so storing it again neither replaces its
				// sprite nor moves it.
				if( mHQSpCardIdList.Contains( cardId ) == false )
				{
					// ハイクオリティリストが上限に達したら先頭の9枚を削除する。
					if( mHQSpCardIdList.Count >= HQ_SPRITE_CACHA_COUNT_MAX )
					{
						// When full, the nine oldest entries are dropped in one step before the
						// add: a full HQ list of 100 becomes 91, then 92 after the add, so the
						// next eight stores need no eviction.
						mHQSpCardIdList.RemoveRange( 0, 9 );
						mHQSpList.RemoveRange( 0, 9 );
					}
					
					mHQSpCardIdList.Add( cardId );
					mHQSpList.Add( sp );
				}
			}
			else
			{
				if( mSpCardIdList.Contains( cardId ) == false )
				{
					// 通常リストが上限に達したら先頭の9枚を削除する。
					if( mSpCardIdList.Count >= SPRITE_CACHA_COUNT_MAX )
					{
						// Same batch eviction for the normal list: 200 entries become 191, then
						// 192 after the add.
						mSpCardIdList.RemoveRange( 0, 9 );
						mSpList.RemoveRange( 0, 9 );
					}
					
					mSpCardIdList.Add( cardId );
					mSpList.Add( sp );
				}
			}
		}
		//------------------------------
		// スプライトキャッシュをクリアする
		//------------------------------
		public void ClearCardSprite() {
			// All four lists are cleared together so each id list stays aligned with its sprite
			// list.
			mSpList.Clear();
			mSpCardIdList.Clear();
			mHQSpList.Clear();
			mHQSpCardIdList.Clear();
		}
	}
}
