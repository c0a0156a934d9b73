/*
 * Caches Texture2D objects loaded from asset bundles, keyed by path. In the batch route,
 * SetBundleCheckFile reserves bundle entries and LoadCollectAppend passes them to
 * AssetBundleManager, fills the cache from the results and returns a path-to-texture map. GetAB
 * loads a single path through its own LoadCollectInit, LoadCollectAppend, LoadCollectLoad
 * sequence, and Add inserts a texture directly.
 */
using UnityEngine;
using System.Collections.Generic;
using Soccer.Common;

public class Tex2DCache : Singleton<Tex2DCache>
{
	public static string noImagePath = null;
	private Dictionary<string, Texture2D> mDicCache = new Dictionary<string, Texture2D>();

	private List<BundleInfoModel.Param> mListLoadReserved = new List<BundleInfoModel.Param>();
	/// <summary>
	/// Paths already reserved through the string overload, so each path is queued once per batch;
	/// cleared after LoadCollectAppend delivers its result.
	/// </summary>
	private Dictionary< string, int > mDicReservedCheck = new Dictionary<string, int>();

	protected override void Init()
	{
		mDicCache.Clear();
	}

	public void CLear()
	{
		mDicCache.Clear();
	}

	/// <summary>
	/// Queues the entry without the duplicate check the string overload applies; null is ignored.
	/// </summary>
	public void SetBundleCheckFile( BundleInfoModel.Param param )
	{
		if( param == null )
		{	return;	}
		mListLoadReserved.Add( param );
	}

	// Loadする場合はすでに読み込んでいるか否かを調べているので、LoadCollectAppendに渡してるかどうかで判定できる
	public void SetBundleCheckFile( string path )
	{
		if( mDicReservedCheck.ContainsKey( path ) )
		{	return;	}			mDicReservedCheck.Add( path, 0 );

		var info = Singleton<AssetBundleManager>.I.GetBundleInfo( path );
		if( info != null )
		{
			mListLoadReserved.Add( info );
		}
	}

    /// <summary>
    /// クリーナーに取っ払われる可能性もある
    /// </summary>
    /// <param name="onResult"></param>
	public void LoadCollectAppend( System.Action<Dictionary<string, Texture2D>> onResult )
	{
		Singleton<AssetBundleManager>.I.LoadCollectAppend( mListLoadReserved, ( BundlePointers ptrs )=>{
			Dictionary<string, Texture2D> result = new Dictionary<string, Texture2D>();
			foreach( KeyValuePair<string, BundlePointer> kvp in ptrs.results )
			{
				Texture2D cachedTex = null;
				// Keys here are the bundle pointers' paths, whereas GetAB stores under the
				// requested path; each new entry takes the first object its bundle loads, cast to
				// Texture2D.
				if( mDicCache.TryGetValue( kvp.Value.Path, out cachedTex ) )
				{
					result.Add( kvp.Value.Path, cachedTex );
				}
				else
				{
					BundlePointer ptr = null;
					if( ptrs.results.TryGetValue( kvp.Value.Path, out ptr ) )
					{
						Object[] objs = ptr.LoadAll();
				
						cachedTex = ( Texture2D )objs[ 0 ];
						mDicCache.Add( kvp.Value.Path, cachedTex );
					}

					result.Add( kvp.Value.Path, cachedTex );
				}
			}
			onResult( result );
			mDicReservedCheck.Clear();
		}, false );
	}
	
	// 既にキャッシュがあるかどうかも調べているので、SetBundleCheckFileを使わないと通信が２回かかる
	// どちらかで済ませる
	public void GetAB( string path, System.Action<Texture2D> onResult )
	{
		Texture2D tex;
		// A cached path answers synchronously, and a path with no bundle info answers null.
		if( mDicCache.TryGetValue( path, out tex ) )
		{
			onResult( tex );
			return;
		}

		var listParam = new List<BundleInfoModel.Param> ();
		var param = Singleton<AssetBundleManager>.I.GetBundleInfo( path );
		if( param == null )
		{
			onResult( null );
			return;
		}
		
		listParam.Add( param );
		
		Singleton<AssetBundleManager>.I.LoadCollectInit();
		// The append callback is empty; the texture is read in LoadCollectLoad's callback from the
		// bundle matching the path's info.
		Singleton<AssetBundleManager>.I.LoadCollectAppend(
			listParam,
			(BundlePointers result)=>{},
			false
		);
		Singleton<AssetBundleManager>.I.LoadCollectLoad(
			(BundlePointers ptrs)=>{
				BundleInfoModel.Param bundleInfo = Singleton<AssetBundleManager>.I.GetBundleInfo( path );
				Object[] objs = ptrs.results[ bundleInfo.Path ].LoadAll();
				Texture2D loadedTex = ( Texture2D )objs[ 0 ];
		
				if( loadedTex != null )
				{
					// Skips a key already present, since Dictionary.Add throws on duplicates.
					if( !mDicCache.ContainsKey( path ) )
					{
						mDicCache.Add( path, loadedTex );
					}
				}

				onResult( loadedTex );
			}
		);
	}
	
	public void Add( string key, Texture2D tex )
	{
		// The first texture stored for a key is kept and later ones are ignored.
		if( !mDicCache.ContainsKey( key ) )
		{
			mDicCache.Add( key, tex );
		}
	}
}
