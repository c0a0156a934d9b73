/*
 * Packs the main textures of many models into shared 1024-pixel square atlases cut into equal
 * blocks, and rewrites each model's mesh UVs so it samples its own block through one shared atlas
 * material. Init must run first, since it sets the block grid and creates the dictionary and
 * pending list. Set reuses a key's block and material; otherwise NewEntry claims the next block in
 * turn. Once the block counter wraps to 0 with a full atlas pending, BindTexture packs those
 * textures through TexturePacker before a new material is opened. The static helpers reassign
 * shaders, materials and textures on any model.
 */
using UnityEngine;
using System.Collections.Generic;



/* -- memo--
 
1024 / 256 = 4columns
2048 / 256 = 8columns
4096 / 256 = 16columns

1024 / 128 = 8columns
2048 / 128 = 16columns
4096 / 128 = 32columns

1024 / 64 = 16columns
2048 / 64 = 32columns
4096 / 64 = 64columns

1024 / 32 = 32columns
2048 / 32 = 64columns
4096 / 32 = 128columns
 
 */
public class MaterialBinder : MonoBehaviour {

	/// <summary>
	/// Records where a keyed model was placed: materialNo indexes mListMaterial, whose atlas sits
	/// at the same index in mListTexture, and blockNo is its cell in that atlas.
	/// </summary>
	public class MatInfo
	{
		public int materialNo;
		public int blockNo;
		public Texture2D tex;
	}

	private const int TEX_SIZE = 1024;

	/// <summary>
	/// Blocks per atlas row, blocks per atlas, and the side of one block in UV units; with
	/// Init(256) these are 4, 16 and 0.25.
	/// </summary>
	private int mBlockWidth;
	private int mBlockMax;
	private float mBlockUvWidth;
	private int mBlockSize = 128;

	private Dictionary<string, MatInfo> mDicMaterials;
	private List<Texture2D> mListTexture = new List<Texture2D>();
	private List<Material> mListMaterial = new List<Material>();

	private List<Texture2D> mListPackTargetTexture;

	/// <summary>
	/// mInsertBlock is the block the next new key receives, cycling from 0 to mBlockMax-1;
	/// mBindStart is the first pending texture not yet drawn into the current atlas.
	/// </summary>
	private int mInsertBlock;
	private int mBindStart;


	/// <summary>
	/// The default of 256 replaces the field's initial 128; the grid covers the whole atlas only
	/// when blockSize divides 1024 evenly.
	/// </summary>
	public void Init( int blockSize = 256 )
	{
		mBlockSize = blockSize;
		mBlockWidth = TEX_SIZE / mBlockSize;
		mBlockMax = mBlockWidth * mBlockWidth;
		mBlockUvWidth = 1.0f / mBlockWidth;

		mDicMaterials = new Dictionary<string, MatInfo>();
		mListMaterial = new List<Material>();

		mListPackTargetTexture = new List<Texture2D>();
	}


	/// <summary>
	/// Destroys only the materials and atlases built here; the model textures collected in the
	/// pending list are left alone.
	/// </summary>
	public void Destroy()
	{
		foreach( Material mat in mListMaterial )
		{
			Object.Destroy( mat );
		}
		foreach( Texture2D tex in mListTexture )
		{
			Object.Destroy( tex );
		}
		mDicMaterials.Clear();
	}

	/// <summary>
	/// A known key is served synchronously from its stored block and material; a new key goes
	/// through NewEntry, whose success flag is dropped.
	/// </summary>
	public void Set( System.Action onComplete, string key, GameObject modelGo )
	{
		if( mDicMaterials.ContainsKey( key ) )
		{
			MatInfo info = mDicMaterials[ key ];

			ReplaceUVMesh( modelGo, info.blockNo );
			RebindMaterial( modelGo, mListMaterial[ info.materialNo ] );
			onComplete();

			return;
		}

		NewEntry((bool success)=>{
			onComplete();
		},key, modelGo );
	}

	// ----------------------------------------
	public void NewEntry( System.Action<bool> onComplete,string key, GameObject modelGo )
	{
		// Gathered before RebindMaterial swaps materials, so renderers[0] still carries the
		// model's own texture when onBoundTexture reads it.
		Renderer[] renderers = modelGo.GetComponentsInChildren<Renderer>();

		// ------------------------------
		// ------------------------------
		System.Action onBoundTexture = ()=>
		{
			mListPackTargetTexture.Add( renderers[ 0 ].material.mainTexture as Texture2D );

			MatInfo info = new MatInfo();
			// The newest material belongs to the atlas being filled, so every key claimed before
			// the next wrap shares it.
			info.materialNo = mListMaterial.Count - 1;
			info.blockNo = mInsertBlock;
			mDicMaterials.Add( key, info );

			ReplaceUVMesh( modelGo, mInsertBlock );
			RebindMaterial( modelGo, mListMaterial[ mListMaterial.Count - 1 ] );
			// Wraps after the last block; with 16 blocks, block 15 is followed by 0, which makes
			// the next NewEntry open a new material.
			mInsertBlock = ( mInsertBlock + 1 ) % mBlockMax;
			
			onComplete(true);
		};

		// ------------------------------
		// ------------------------------
		if( mInsertBlock == 0 )
		{
			// A full atlas's worth is pending after a wrap; it is packed first so the finished
			// material gets its texture before a fresh material takes block 0.
			if( mBlockMax <= mListPackTargetTexture.Count )
			{
				BindTexture((bool success)=>{
					mListMaterial.Add( new Material( Shader.Find("Unlit/Texture") ) );
					onBoundTexture();
				});
			}
			else
			{
				// With less than a full atlas pending, for instance on the first entry, a material
				// is opened without packing.
				mListMaterial.Add( new Material( Shader.Find("Unlit/Texture") ) );
				onBoundTexture();
			}
		}
		else
		{
			onBoundTexture();
		}
	}


	public void BindTexture( System.Action<bool> onComplete )
	{
		// Equal means every pending texture is already in an atlas, so nothing is packed and false
		// is reported.
		if( mBindStart == mListPackTargetTexture.Count )
		{
			onComplete( false );
			return;
		}

		System.Action SetMaterials = ()=>{
			
			// Entries are nulled rather than removed so later indices keep matching their blocks;
			// PackTexture skips nulls, and the list is emptied only when a full atlas resets
			// mBindStart to 0.
			for( int n=0, max=mListPackTargetTexture.Count; n<max; n++ )
			{
				mListPackTargetTexture[ n ] = null;
			}
			if( mBindStart == 0 )
			{
				mListPackTargetTexture.Clear();
			}

			// Pairs the last atlas with the material at the same index.
			mListMaterial[ mListTexture.Count - 1 ].mainTexture = mListTexture[ mListTexture.Count - 1 ];
			onComplete( true );
		};

		// Equal counts mean the newest material already has an atlas, so that atlas is drawn as
		// the background, only entries from mBindStart are added on top, and the old texture is
		// destroyed and replaced.
		if( mListTexture.Count == mListMaterial.Count )
		{
			PackTexture( (Texture2D newTex)=>{
				// A full list, 16 of 16, yields 0 and clears the list; a partial list of 5 yields
				// 5, so a later bind starts at entry 5.
				mBindStart = mListPackTargetTexture.Count % mBlockMax;

				Object.Destroy( mListTexture[ mListTexture.Count - 1 ] );
				mListTexture[ mListTexture.Count - 1 ] = newTex;

				SetMaterials();
			}, mListTexture[ mListTexture.Count - 1 ], mBindStart );
		}
		else
		{
			// Otherwise the newest material has no atlas yet, so a new one is appended.
			PackTexture( (Texture2D newTex)=>{
				mBindStart = mListPackTargetTexture.Count % mBlockMax;

				mListTexture.Add( newTex );

				SetMaterials();
			}, null, mBindStart );
		}
	}


	/// <summary>
	/// The four floats per texture run left, top, right, bottom in 0..1 with top at 1, as the
	/// full-atlas call (0,1,1,0) shows; block n sits at column n % width, row n / width from the
	/// top, so with width 4 block 5 covers x 0.25..0.5 and y 0.75..0.5.
	/// </summary>
	private void PackTexture( System.Action<Texture2D> onComplete, Texture2D baseTex, int startPos = 0 )
	{
		var tp = new TexturePacker();
		Texture2D tex = null;

		if( baseTex != null )
		{
			tp.AddTex( baseTex, 0, 1, 1, 0 );
		}

		for( int n=startPos, max=mListPackTargetTexture.Count; n<max; n++ )
		{
			tex = mListPackTargetTexture[ n ];
			if( tex == null )
			{
			continue;
			}

			int lpX = n % mBlockWidth;
			int lpY = n / mBlockWidth;
			tp.AddTex( tex, lpX * mBlockUvWidth, 1.0f - (lpY * mBlockUvWidth), lpX * mBlockUvWidth + mBlockUvWidth, 1.0f - (lpY * mBlockUvWidth) - mBlockUvWidth );
		}

		tp.Make( (Texture2D loadedTexture)=>{
			onComplete( loadedTexture );
		}, TEX_SIZE );
	}


	/// <summary>
	/// Assigning sharedMaterial makes every renderer use the same atlas material object.
	/// </summary>
	private void RebindMaterial( GameObject modelGo, Material material )
	{
		Renderer[] renderers = modelGo.GetComponentsInChildren<Renderer>();

		for( int n=0, max=renderers.Length; n<max; n++ )
		{
			renderers[ n ].sharedMaterial = material;
		}
	}

	// マテリアルが複数あったら、1つにまとめる
	public static void MargeMaterial( GameObject modelGo )
	{
		Renderer[] renderers = modelGo.GetComponentsInChildren<Renderer>();
		if( renderers.Length <= 1 )
		{
			return;
		}
		
		Material material = renderers[ 0 ].sharedMaterial;
		for( int n=1, max=renderers.Length; n<max; n++ )
		{
			renderers[ n ].sharedMaterial = material;
		}
	}


	/// <summary>
	/// Maps each mesh's 0..1 UVs into the block's cell: for width 4 and block 5, u lands in
	/// 0.25..0.5 and v in -0.5..-0.25, one whole unit below the 0.5..0.75 rows PackTexture fills,
	/// which is the same place under repeat wrapping.
	/// </summary>
	private void ReplaceUVMesh( GameObject mdlGo, int blockNo )
	{
		MeshFilter[] mfs = mdlGo.GetComponentsInChildren<MeshFilter>();

		for( int n=0, max=mfs.Length; n<max; n++ )
		{
			MeshFilter mf = mfs[ n ];
			Vector2[] uv = mf.mesh.uv;
			Vector2[] nuv = new Vector2[ uv.Length ];

			int w = TEX_SIZE / mBlockSize;

			float baseUvWidth = 1.0f / w;

			float uvStartX = baseUvWidth * ( blockNo % w );
			float uvStartY = baseUvWidth * ( ( blockNo / w ) + 1 );

			for( int k=0, max2=uv.Length; k<max2; k++ )
			{
				nuv[ k ] = new Vector2( uv[ k ].x * baseUvWidth + uvStartX, uv[ k ].y * baseUvWidth - uvStartY );
			}

			mf.mesh.uv = nuv;

			// All submeshes are then merged into one submesh of a fresh mesh, with no transforms
			// applied, so the single atlas material covers the whole model.
			List<CombineInstance> listCI = new List<CombineInstance>();
			
			for( int k=0; k<mf.mesh.subMeshCount; k++ )
			{
				CombineInstance ci = new CombineInstance() {
					mesh = mf.sharedMesh,
					subMeshIndex = k
				};
				listCI.Add( ci );
			}
			
			mf.mesh = new Mesh();
			mf.sharedMesh.CombineMeshes( listCI.ToArray(), true, false );
		}
	}

	/// <summary>
	/// With a shader name, each renderer's own material instance gets it; without one, the shared
	/// material looks its shader up again by its current name, or takes Unlit/Texture when it has
	/// none, which affects every renderer sharing that material.
	/// </summary>
	public static void ResetShader( GameObject mdl, string shaderName = null )
	{
		Renderer[] renderers = mdl.GetComponentsInChildren<Renderer>();

		foreach( var renderer in renderers )
		{
			if( shaderName != null )
			{
				renderer.material.shader = Shader.Find( shaderName );
			}
			else
			{
				// Jenkinsビルド（？）したときだけ必要とかあるから、無いと止まる
				if( renderer.sharedMaterial.shader == null )
				{
					renderer.sharedMaterial.shader = Shader.Find( "Unlit/Texture" );
				}
				else
				{
					renderer.sharedMaterial.shader = Shader.Find( renderer.sharedMaterial.shader.name );
				}
			}
		}
	}

	// パーティクルシステムが付いていたら処理をし、子も再帰的に調べる
	public static void ResetParticleSystemShader( GameObject mdl, string shaderName = null )
	{
		// Same shader rule as ResetShader, applied only to objects that carry both a
		// ParticleSystem and a Renderer.
		ParticleSystem ps = mdl.GetComponent<ParticleSystem>();

		if( ps != null )
		{
			Renderer renderer = ps.GetComponent<Renderer>();

			if( renderer != null )
			{
				if( shaderName != null )
				{
					renderer.material.shader = Shader.Find( shaderName );
				}
				else
				{
					if( renderer.sharedMaterial.shader == null )
					{
						renderer.sharedMaterial.shader = Shader.Find( "Unlit/Texture" );
					}
					else
					{
						renderer.sharedMaterial.shader = Shader.Find( renderer.sharedMaterial.shader.name );
					}					
				}
			}
		}

		for( int n=0; n<mdl.transform.childCount; n++ )
		{
			ResetParticleSystemShader( mdl.transform.GetChild( n ).gameObject, shaderName );
		}
	}

	/// <summary>
	/// ２つ以上のマテリアルが付いていた場合
	/// </summary>
	/// <param name="mdl"></param>
	public static void ResetShader2( GameObject mdl, string shaderName = null )
	{
		// Same rule as ResetShader but over every material slot, always through
		// renderer.materials, so even the no-name case acts on per-renderer instances.
		Renderer[] renderers = mdl.GetComponentsInChildren<Renderer>();

		foreach( var renderer in renderers )
		{
			for( int n=0; n<renderer.materials.Length; n++ )
			{
				if( shaderName != null )
				{
					renderer.materials[ n ].shader = Shader.Find( shaderName );
				}
				else
				{
					// Jenkinsビルド（？）したときだけ必要とかあるから、無いと止まる
					if( renderer.materials[ n ].shader == null )
					{
						renderer.materials[ n ].shader = Shader.Find( "Unlit/Texture" );
					}
					else
					{
						renderer.materials[ n ].shader = Shader.Find( renderer.materials[ n ].shader.name );
					}
				}
			}
		}
	}

	/// <summary>
	/// Uses renderer.material, so each renderer gets its own material instance carrying the
	/// texture.
	/// </summary>
	public static void ReplaceAllTexture( GameObject mdl, Texture2D tex )
	{
		Renderer[] renderers = mdl.transform.GetComponentsInChildren<Renderer>();
		foreach( var renderer in renderers )
		{
			renderer.material.mainTexture = tex;
		}
	}

}
