/*
 * Loads the pieces of a stadium from asset bundles and assembles them into a scene in two phases.
 * LoadCollectAppend queues bundle requests, and each callback stores one loaded asset in a field:
 * animator controllers, textures, or prefab sources. LoadInGame reads those fields to build
 * combined textures, instantiate the stadium and two goals, group animated polygons, attach
 * background pieces and parent everything under a caller's object. The queued loads must have
 * delivered before LoadInGame runs, and SetPresentBoardURL must be called before LoadCollectAppend
 * for the board to be requested. Clear releases render textures and destroys instances, and it
 * runs both on destroy and at the start of LoadInGame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class StadiumModelManager : MonoBehaviour
{
	private const float PRESENT_BOARD_OFFSET = 7f;
	private const string MDL_BGM_NAME = "BGMiddle_";
	private const string MDL_SWAP_MAT_SUPSETS_NAME = "SupporterSet";
	private const string MDL_SWAP_MAT_AD_NAME = "Ad";
	private const string AD_POLY_SEARCH_NAME = "AdPoly_";
	private const string FLAG_POLY_SEARCH_NAME = "FlagPoly_";
	public const string SUPSET_POLY_SEARCH_NAME = "SupporterSetPoly_";
	/// <summary>
	/// Combined supporter texture built by LoadSupporterSetTexture; it is a temporary render
	/// texture, so Clear returns it with ReleaseTemporary instead of destroying it.
	/// </summary>
	private RenderTexture mTexSupSet;
	private GameObject mStadiumGo;
	/// <summary>
	/// One material copy shared by every renderer whose material is named SupporterSet; Clear nulls
	/// it so the next load builds a fresh copy with the new texture.
	/// </summary>
	private Material mMatSup;
	/// <summary>
	/// Same sharing rule as mMatSup, for renderers whose material is named Ad.
	/// </summary>
	private Material mMatAd;
	private RenderTexture mBgMiddleTex;
	/// <summary>
	/// Ad atlases built by MakeAdTex; LoadStadiumModel uses only the first entry.
	/// </summary>
	private List<Texture2D> mTexAds = new List<Texture2D>();
	private StadiumScript StadiumScr;
	/// <summary>
	/// Goal instances in build order, so index 0 is team 0 and index 1 is team 1; SetupCloth relies
	/// on this order.
	/// </summary>
	private List<GameObject> mListGoal = new List<GameObject>();
	/// <summary>
	/// An empty value means no present board is loaded or shown.
	/// </summary>
	private string mPresentBoardURL = string.Empty;
	private RuntimeAnimatorController adAnim;
	private RuntimeAnimatorController flagAnim;
	private RuntimeAnimatorController supportersetAnim;
	private Texture2D suppoterSetBaseTexture;
	private Texture2D homeSupporterTexture;
	private Texture2D awaySupporterTexture;
	private GameObject adSetObject;
	private GameObject mainModel;
	private GameObject goalModel;
	private GameObject backgroundMiddleBase;
	private Texture2D backgroundMiddleLarge0;
	private Texture2D backgroundMiddleLarge1;
	private Texture2D backgroundMiddleSmall0;
	private Texture2D backgroundMiddleSmall1;
	private Texture2D backgroundLarge;
	private GameObject mPresentBoardGo;
	private Texture2D mPresentBoardTex;
	private void OnDestroy()
	{
		Clear();
	}
	/// <summary>
	/// Call this before LoadCollectAppend, because that method checks the URL when deciding whether
	/// to queue the board model.
	/// </summary>
	public void SetPresentBoardURL(string url = "")
	{
		mPresentBoardURL = url;
	}
	/// <summary>
	/// Toggles whatever mPresentBoardGo holds: the loaded prefab until CreatePresentBoard swaps in
	/// its clone, and nothing if no board was requested.
	/// </summary>
	public void ShowPresentBoard(bool show = true)
	{
		if (mPresentBoardGo != null)
		{
			mPresentBoardGo.SetActive(show);
		}
	}
	/// <summary>
	/// Each request below is independent, and the typeModel flags decide which ones are queued. A
	/// skipped request leaves its field as it was, and the later build steps treat a null field as
	/// "leave that part out".
	/// </summary>
	public void LoadCollectAppend(Soccer.Common.StadiumModel.Param model, Soccer.Common.StadiumTypeModel.Param typeModel)
	{
		{
			// The inner braces scope each request so every block can reuse the local name info.
			Soccer.Common.BundleInfoModel.Param info = Soccer.Common.AssetBundleManager.Stadium.Animation("adctrl");
			LoadCollectAppend(info, delegate(RuntimeAnimatorController loaded)
			{
				adAnim = loaded;
			});
		}
		{
			Soccer.Common.BundleInfoModel.Param info = Soccer.Common.AssetBundleManager.Stadium.Animation("flagctrl");
			LoadCollectAppend(info, delegate(RuntimeAnimatorController loaded)
			{
				flagAnim = loaded;
			});
		}
		{
			Soccer.Common.BundleInfoModel.Param info = Soccer.Common.AssetBundleManager.Stadium.Animation("supportersetctrl");
			LoadCollectAppend(info, delegate(RuntimeAnimatorController loaded)
			{
				supportersetAnim = loaded;
			});
		}
		if (typeModel.UseSupporterTexture)
		{
			{
				Soccer.Common.BundleInfoModel.Param info = Soccer.Common.AssetBundleManager.Stadium.SuppoterSetBase();
				LoadCollectAppend(info, delegate(Texture2D loaded)
				{
					suppoterSetBaseTexture = loaded;
				});
			}
			if (typeModel.UseHomeSupporterTexture)
			{
				Soccer.Common.BundleInfoModel.Param info = Soccer.Common.AssetBundleManager.Stadium.SuppoterSet(model.HomeSupporterTextureId);
				LoadCollectAppend(info, delegate(Texture2D loaded)
				{
					homeSupporterTexture = loaded;
				});
			}
			if (typeModel.UseAwaySupporterTexture)
			{
				Soccer.Common.BundleInfoModel.Param info = Soccer.Common.AssetBundleManager.Stadium.SuppoterSet(model.AwaySupporterTextureId);
				LoadCollectAppend(info, delegate(Texture2D loaded)
				{
					awaySupporterTexture = loaded;
				});
			}
		}
		if (typeModel.UseAd)
		{
			{
				Soccer.Common.BundleInfoModel.Param info = Soccer.Common.AssetBundleManager.Stadium.Ad.AdSet();
				LoadCollectAppend(info, delegate(GameObject loaded)
				{
					adSetObject = loaded;
				});
			}
		}
		{
			Soccer.Common.BundleInfoModel.Param info = Soccer.Common.AssetBundleManager.Stadium.Model(model.Id, model.ModelId);
			LoadCollectAppend(info, delegate(GameObject loaded)
			{
				mainModel = loaded;
			});
		}
		{
			Soccer.Common.BundleInfoModel.Param info = Soccer.Common.AssetBundleManager.Stadium.Goal(model.GoalId);
			LoadCollectAppend(info, delegate(GameObject loaded)
			{
				goalModel = loaded;
			});
		}
		if (typeModel.UseBgMiddle)
		{
			{
				Soccer.Common.BundleInfoModel.Param info = Soccer.Common.AssetBundleManager.Stadium.BGMiddle.Model();
				LoadCollectAppend(info, delegate(GameObject loaded)
				{
					backgroundMiddleBase = loaded;
				});
			}
			if (typeModel.UseBgMiddleLarge)
			{
				Soccer.Common.BundleInfoModel.Param info = Soccer.Common.AssetBundleManager.Stadium.BGMiddle.Large00(model.BackgroundMiddleLarge0);
				LoadCollectAppend(info, delegate(Texture2D loaded)
				{
					backgroundMiddleLarge0 = loaded;
				});
			}
			if (typeModel.UseBgMiddleSmall)
			{
				Soccer.Common.BundleInfoModel.Param info = Soccer.Common.AssetBundleManager.Stadium.BGMiddle.Small00(model.BackgroundMiddleSmall0);
				LoadCollectAppend(info, delegate(Texture2D loaded)
				{
					backgroundMiddleSmall0 = loaded;
				});
			}
		}
		// When the bundle info is null, nothing is queued; backgroundLarge keeps its old value,
		// and if that is null ChangeBgLong leaves the model's own texture in place.
		if (typeModel.UseBgLong && model != null)
		{
			Soccer.Common.BundleInfoModel.Param info = Soccer.Common.AssetBundleManager.Stadium.BGLong(model.BackgroundLarge);
			if (info != null)
			{
				LoadCollectAppend(info, delegate(Texture2D loaded)
				{
					backgroundLarge = loaded;
				});
			}
		}
		// The board model with id 1 is requested only when a URL is set; its texture comes later
		// from the URL in CreatePresentBoard.
		if (!string.IsNullOrEmpty(mPresentBoardURL))
		{
			Soccer.Common.BundleInfoModel.Param info = Soccer.Common.AssetBundleManager.Stadium.Board.Model(1);
			LoadCollectAppend(info, delegate(GameObject loaded)
			{
				mPresentBoardGo = loaded;
			});
		}
	}
	/// <summary>
	/// Results come back keyed by info.Path. If that path is missing from the results, the callback
	/// is never invoked and the target field keeps its previous value.
	/// </summary>
	private void LoadCollectAppend<T>(Soccer.Common.BundleInfoModel.Param info, Action<T> callback) where T : UnityEngine.Object
	{
		Singleton<Soccer.Common.AssetBundleManager>.I.LoadCollectAppend(info, delegate(Soccer.Common.BundlePointers ptrs)
		{
			if (ptrs.results.ContainsKey(info.Path))
			{
				Soccer.Common.BundlePointer bundlePointer = ptrs.results[info.Path];
				Soccer.Common.Util.Action.Call(callback, bundlePointer.LoadOne<T>());
			}
		});
	}
	/// <summary>
	/// Runs as a chain of callbacks: supporter atlas, then the stadium model with its ad atlas,
	/// goals and animation groups, then the middle background. onComplete fires only at the end of
	/// that chain, which may be after this method has returned.
	/// </summary>
	public void LoadInGame(Action<StadiumScript> onComplete, GameObject parentGo)
	{
		// Clear does not null the loaded source fields such as mainModel or adAnim, so the assets
		// gathered by LoadCollectAppend are still available to the steps below.
		Clear();
		LoadSupporterSetTexture(delegate
		{
			LoadStadiumModel(delegate(GameObject loadedModel)
			{
				mStadiumGo = loadedModel;
				MaterialBinder.ResetShader(mStadiumGo, null);
				// Goal 0 is added before goal 1 so each list index matches its team number.
				mListGoal.Add(CreateGoal(0));
				mListGoal.Add(CreateGoal(1));
				// Runs before the middle background is attached, so its scan of direct children
				// sees only the model's own polygons.
				SetupAnimation(mStadiumGo);
				CreateBgMiddle(delegate(GameObject bgMiddleGo)
				{
					if (bgMiddleGo != null)
					{
						mStadiumGo.SetChild(bgMiddleGo, false);
					}
					ChangeBgLong(mStadiumGo);
					// Reset first so callers receive null when no game manager exists.
					StadiumScr = null;
					if (Singleton<GameManagerScript>.I != null)
					{
						StadiumScr = mStadiumGo.AddComponent<StadiumScript>();
					}
					if (parentGo != null)
					{
						parentGo.SetChild(mStadiumGo, false);
						foreach (GameObject item in mListGoal)
						{
							parentGo.SetChild(item, false);
						}
					}
					// SetupCloth and CreatePresentBoard are called only when parentGo is set, since
					// they dereference parentGo.
					if (parentGo != null)
					{
						SetupCloth(parentGo);
						CreatePresentBoard(parentGo);
					}
					onComplete(StadiumScr);
				});
			});
		});
	}
	/// <summary>
	/// Clear leaves mStadiumGo null and mListGoal empty, so no goals are parented here; the method
	/// returns true regardless of its other arguments.
	/// </summary>
	public bool LoadTestMode(GameObject parentGo, int stadiumId, int level, int goalId, int team0, int team1, int bgMiddle = 0, int bgLong = 0)
	{
		Clear();
		for (int i = 0; i < 2; i++)
		{
		}
		if (parentGo != null)
		{
			parentGo.SetChild(mStadiumGo, false);
			foreach (GameObject item in mListGoal)
			{
				parentGo.SetChild(item, false);
			}
		}
		return true;
	}
	/// <summary>
	/// Sizes GoalScrs to the goal count even when that count is zero. Every goal cloth then gets
	/// the same single sphere collider pair taken from the net hit object, so each net reacts to
	/// that one sphere. With two goals, GoalScrs[0] holds team 0's GoalScript and GoalScrs[1] holds
	/// team 1's.
	/// </summary>
	private void SetupCloth(GameObject parentGo)
	{
		NetHitObjScript netHitScr = parentGo.GetComponentInChildren<NetHitObjScript>();
		if (!(netHitScr != null))
		{
			return;
		}
		netHitScr.GoalScrs = new GoalScript[mListGoal.Count];
		if (0 >= mListGoal.Count)
		{
			return;
		}
		SphereCollider netSphere = netHitScr.gameObject.GetComponentInChildren<SphereCollider>();
		List<ClothSphereColliderPair> sphereColliderPairs = new List<ClothSphereColliderPair>();
		sphereColliderPairs.Add(new ClothSphereColliderPair(netSphere));
		int i = 0;
		for (int count = mListGoal.Count; i < count; i++)
		{
			GameObject goalGo = mListGoal[i];
			Cloth cloth = goalGo.GetComponentInChildren<Cloth>();
			cloth.sphereColliders = sphereColliderPairs.ToArray();
			netHitScr.GoalScrs[i] = goalGo.GetComponentInChildren<GoalScript>();
		}
	}
	/// <summary>
	/// Reading Renderer.material gives that renderer its own material instance, so only the
	/// BGLongPoly object receives the texture.
	/// </summary>
	private void ChangeBgLong(GameObject stdMdlGo)
	{
		Texture2D bgLongTex = backgroundLarge;
		if (!(bgLongTex == null))
		{
			Transform bgLongPoly = TransformTool.GetTargetTransformEquals(stdMdlGo.transform, "BGLongPoly", true, false);
			if (bgLongPoly != null)
			{
				bgLongPoly.gameObject.GetComponent<Renderer>().material.mainTexture = bgLongTex;
			}
		}
	}
	/// <summary>
	/// Runs asynchronously once the texture arrives from the URL. The stored prefab is replaced by
	/// its clone, so mPresentBoardGo points to the live instance afterwards. Clamp wrap mode keeps
	/// the image from repeating at its edges. The 180 degree yaw matches goal 1's rotation at the
	/// same end of the pitch.
	/// </summary>
	private void CreatePresentBoard(GameObject stdMdlGo)
	{
		if (!(mPresentBoardGo == null) && !string.IsNullOrEmpty(mPresentBoardURL))
		{
			Soccer.Common.TextureManager.I.GetTexture(mPresentBoardURL, delegate(Texture2D tex)
			{
				if (!(tex == null))
				{
					tex.wrapMode = TextureWrapMode.Clamp;
					mPresentBoardGo = UnityEngine.Object.Instantiate(mPresentBoardGo);
					Renderer boardRenderer = mPresentBoardGo.transform.GetComponentInChildren<Renderer>();
					if (boardRenderer != null)
					{
						boardRenderer.material.mainTexture = tex;
						stdMdlGo.SetChild(mPresentBoardGo, false);
						// The board sits PRESENT_BOARD_OFFSET (7) units past the half pitch length
						// on the positive Z side, where goal 1 stands.
						mPresentBoardGo.transform.position = new Vector3(0f, 0f, FieldScript.PTC_HEIGHT_H + PRESENT_BOARD_OFFSET);
						mPresentBoardGo.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
						MaterialBinder.ResetShader2(mPresentBoardGo, "Unlit/Texture");
					}
				}
			});
		}
	}
	/// <summary>
	/// Clones the base model and overlays the loaded billboard textures onto the base texture's
	/// layout. It bakes the result into a 512-pixel RGB565 render texture assigned to the clone's
	/// renderer. If no base was loaded, onComplete receives null and LoadInGame attaches nothing.
	/// </summary>
	private void CreateBgMiddle(Action<GameObject> onComplete)
	{
		GameObject bgMiddleSrcGo = backgroundMiddleBase;
		if (bgMiddleSrcGo != null)
		{
			GameObject mdlBgMGo = UnityEngine.Object.Instantiate(bgMiddleSrcGo);
			mdlBgMGo.name = "BGMiddle_";
			Texture2D baseTex = mdlBgMGo.GetComponent<Renderer>().material.mainTexture as Texture2D;
			TexturePacker texturePacker = new TexturePacker();
			MakeBillboard(texturePacker, baseTex, backgroundMiddleLarge0, backgroundMiddleLarge1, backgroundMiddleSmall0, backgroundMiddleSmall1);
			Renderer rndr = mdlBgMGo.transform.GetComponent<Renderer>();
			if (mBgMiddleTex != null)
			{
				RenderTexture.ReleaseTemporary(mBgMiddleTex);
				mBgMiddleTex = null;
			}
			texturePacker.MakeRenderTex(delegate(RenderTexture loadedTex)
			{
				rndr.material.mainTexture = loadedTex;
				onComplete(mdlBgMGo);
			}, 512, RenderTextureFormat.RGB565, true);
		}
		else
		{
			onComplete(null);
		}
	}
	/// <summary>
	/// The four numbers follow the base texture's 0,1,1,0, which spans the whole sheet. Large
	/// overlays take full-width quarter bands at 1 to 0.75 and 0.75 to 0.5. Small overlays take the
	/// bands at 0.5 to 0.25 and 0.25 to 0, at half width. Null overlays are simply not added.
	/// </summary>
	private static void MakeBillboard(TexturePacker texPack, Texture2D texBase, Texture2D texL0, Texture2D texL1, Texture2D texS0, Texture2D texS1)
	{
		if (texBase != null)
		{
			texPack.AddTex(texBase, 0f, 1f, 1f, 0f);
		}
		if (texL0 != null)
		{
			texPack.AddTex(texL0, 0f, 1f, 1f, 0.75f);
		}
		if (texL1 != null)
		{
			texPack.AddTex(texL1, 0f, 0.75f, 1f, 0.5f);
		}
		if (texS0 != null)
		{
			texPack.AddTex(texS0, 0f, 0.5f, 0.5f, 0.25f);
		}
		if (texS1 != null)
		{
			texPack.AddTex(texS1, 0f, 0.25f, 0.5f, 0f);
		}
	}
	/// <summary>
	/// Team 0 is placed at z = -PTC_HEIGHT_H with yaw 0, and team 1 at +PTC_HEIGHT_H with yaw 180,
	/// so both goals face the centre. Only team 1's copy renames its check colliders and moves them
	/// to its own layers, so the two goals can be told apart by name and layer.
	/// </summary>
	private GameObject CreateGoal(int buildTeamNo, bool modelOnly = false)
	{
		GameObject goal = UnityEngine.Object.Instantiate(goalModel);
		if (goal.GetComponentInChildren<GoalScript>() == null)
		{
			GoalScript.AddScript(goal);
		}
		if (buildTeamNo == 1)
		{
			// Transform.Find without a path looks only at direct children, so these colliders must
			// sit directly under the goal root.
			Transform shootCheckColl = goal.transform.Find("ShootCheck0Coll");
			if (shootCheckColl != null)
			{
				shootCheckColl.name = "ShootCheck1Coll";
				shootCheckColl.gameObject.layer = (int)LAYERNO.ShootCheck1;
			}
			Transform tapCheckColl = goal.transform.Find("TapCheck0Coll");
			if (tapCheckColl != null)
			{
				tapCheckColl.name = "TapCheck1Coll";
				tapCheckColl.gameObject.layer = 18;
			}
		}
		goal.name = "GoalTeam" + buildTeamNo;
		goal.transform.position = new Vector3(0f, 0f, FieldScript.PTC_HEIGHT_H * ((buildTeamNo == 0) ? (-1) : 1));
		goal.transform.rotation = Quaternion.Euler(0f, (buildTeamNo == 0) ? 0f : 180f, 0f);
		Transform goalCheckColl = goal.transform.GetTargetTransformEq("GoalCheckColl", false, false);
		TransformTool.SetLayerNo(goalCheckColl, (int)LAYERNO.GoalCheckColl);
		// The layer is set before the possible destroy; a model-only goal keeps its mesh but loses
		// the goal check collider.
		if (modelOnly && goalCheckColl != null)
		{
			UnityEngine.Object.Destroy(goalCheckColl.gameObject);
		}
		return goal;
	}
	/// <summary>
	/// Destroy takes effect at the end of the frame, so the destroyed objects may still exist
	/// during the current frame.
	/// </summary>
	public void Clear()
	{
		if (Singleton<DataManager>.IsValid())
		{
			Soccer.Common.StadiumModel.Param matchStadium = Singleton<DataManager>.I.SceneData.GameMatchModel.matchInfo.stadium;
			Soccer.Common.StadiumTypeModel.Param matchStadiumType = Singleton<DataManager>.I.SceneData.GameMatchModel.matchInfo.stadiumType;
			if (matchStadiumType.UseHomeSupporterTexture)
			{
				Soccer.Common.BundleInfoModel.Param info = Soccer.Common.AssetBundleManager.Stadium.SuppoterSet(matchStadium.HomeSupporterTextureId);
			}
			if (matchStadiumType.UseAwaySupporterTexture)
			{
				Soccer.Common.BundleInfoModel.Param info = Soccer.Common.AssetBundleManager.Stadium.SuppoterSet(matchStadium.AwaySupporterTextureId);
			}
		}
		if (mTexSupSet != null)
		{
			RenderTexture.ReleaseTemporary(mTexSupSet);
			mTexSupSet = null;
		}
		if (mStadiumGo != null)
		{
			UnityEngine.Object.Destroy(mStadiumGo);
			mStadiumGo = null;
		}
		if (mBgMiddleTex != null)
		{
			RenderTexture.ReleaseTemporary(mBgMiddleTex);
			mBgMiddleTex = null;
		}
		if (mListGoal != null)
		{
			{
				foreach (GameObject mList in mListGoal)
				{
					if (mList != null)
					{
						UnityEngine.Object.Destroy(mList);
					}
				}
				mListGoal.Clear();
			}
		}
		mMatSup = null;
		mMatAd = null;
		if (mTexAds != null)
		{
			mTexAds.Clear();
		}
		StadiumScr = null;
	}
	private void LoadSupporterSetTexture(Action onComplete)
	{
		// Without a base texture, onComplete runs synchronously and mTexSupSet stays null;
		// LoadStadiumModel then keeps the original SupporterSet materials.
		if (suppoterSetBaseTexture == null)
		{
			onComplete();
			return;
		}
		TexturePacker texturePacker = new TexturePacker();
		// The home texture covers the top half of the base band (1 to 0.5) and the away texture
		// the bottom half (0.5 to 0). The result is baked at 1024 pixels in RGB565.
		texturePacker.AddTex(suppoterSetBaseTexture, 0f, 1f, 1f, 0f);
		if (homeSupporterTexture != null)
		{
			texturePacker.AddTex(homeSupporterTexture, 0f, 1f, 1f, 0.5f);
		}
		if (awaySupporterTexture != null)
		{
			texturePacker.AddTex(awaySupporterTexture, 0f, 0.5f, 1f, 0f);
		}
		if (mBgMiddleTex != null)
		{
			RenderTexture.ReleaseTemporary(mBgMiddleTex);
			mBgMiddleTex = null;
		}
		texturePacker.MakeRenderTex(delegate(RenderTexture loadedTexture)
		{
			mTexSupSet = loadedTexture;
			onComplete();
		}, 1024, RenderTextureFormat.RGB565, true);
	}
	/// <summary>
	/// Picks four ad textures from the ad set's child renderers, starting at a random child and
	/// wrapping around. For example, with 6 children and a start of 4 it picks children 4, 5, 0 and
	/// 1; with 2 children and a start of 1 it picks 1, 0, 1 and 0. The textures are stacked into
	/// four quarter bands of a 256-pixel texture, and the inactive clone is destroyed once the
	/// texture is made.
	/// </summary>
	private void MakeAdTex(Action<Texture2D> onComplete, GameObject parentGo)
	{
		GameObject go = UnityEngine.Object.Instantiate(adSetObject);
		go.SetActive(false);
		List<Renderer> adRenderers = new List<Renderer>();
		int i = 0;
		for (int childCount = go.transform.childCount; i < childCount; i++)
		{
			adRenderers.Add(go.transform.GetChild(i).GetComponent<Renderer>());
		}
		int idx = UnityEngine.Random.Range(0, adRenderers.Count);
		List<Texture2D> adTexs = new List<Texture2D>(4);
		for (int offset = 0; offset < 4; offset++)
		{
			adTexs.Add(adRenderers[(idx + offset) % adRenderers.Count].sharedMaterial.mainTexture as Texture2D);
		}
		TexturePacker texturePacker = new TexturePacker();
		texturePacker.AddTex(adTexs[0], 0f, 1f, 1f, 0.75f);
		texturePacker.AddTex(adTexs[1], 0f, 0.75f, 1f, 0.5f);
		texturePacker.AddTex(adTexs[2], 0f, 0.5f, 1f, 0.25f);
		texturePacker.AddTex(adTexs[3], 0f, 0.25f, 1f, 0f);
		texturePacker.Make(delegate(Texture2D tex)
		{
			UnityEngine.Object.Destroy(go);
			onComplete(tex);
		}, 256);
	}
	/// <summary>
	/// If an ad set is loaded, the ad atlas is built first and the model is instantiated only in
	/// its callback, so mTexAds is filled before the material swap below reads it.
	/// </summary>
	private void LoadStadiumModel(Action<GameObject> onComplete)
	{
		GameObject modelSrcGo = mainModel;
		Action loadStadiumModelAction = delegate
		{
			GameObject stadiumGo = UnityEngine.Object.Instantiate(modelSrcGo);
			foreach (Renderer renderer in stadiumGo.transform.GetComponentsInChildren<Renderer>())
			{
				// Shadows and light probes are switched off and objects are marked static on every
				// renderer of the stadium clone.
				renderer.shadowCastingMode = ShadowCastingMode.Off;
				renderer.receiveShadows = false;
				renderer.useLightProbes = false;
				renderer.gameObject.isStatic = true;
				// The name check uses the clone's sharedMaterial, which still carries the asset's
				// material name. The first match creates the shared copy, and later matches reuse
				// it, so all supporter renderers share one material.
				if (renderer.sharedMaterial.name.Equals("SupporterSet"))
				{
					if (mTexSupSet != null)
					{
						if (mMatSup == null)
						{
							mMatSup = new Material(renderer.sharedMaterial);
							mMatSup.mainTexture = mTexSupSet;
						}
						renderer.sharedMaterial = mMatSup;
					}
				}
				else if (renderer.sharedMaterial.name.Equals("Ad") && 0 < mTexAds.Count)
				{
					if (mMatAd == null)
					{
						mMatAd = new Material(renderer.sharedMaterial);
						mMatAd.mainTexture = mTexAds[0];
					}
					renderer.sharedMaterial = mMatAd;
				}
			}
			onComplete(stadiumGo);
		};
		if (adSetObject != null)
		{
			MakeAdTex(delegate(Texture2D loadedTex)
			{
				mTexAds.Add(loadedTex);
				loadStadiumModelAction();
			}, modelSrcGo);
		}
		else
		{
			loadStadiumModelAction();
		}
	}
	/// <summary>
	/// Uses the owner itself when its name matches, ignoring case; otherwise it searches its
	/// descendants. Changing sharedMaterial.shader affects every renderer that uses that material,
	/// and Shader.Find returns null when no shader has that name.
	/// </summary>
	private void ResetShader(GameObject ownerGo, string tarTransName, string tarShader)
	{
		Transform target = null;
		target = ((!ownerGo.name.Equals(tarTransName, StringComparison.OrdinalIgnoreCase)) ? TransformTool.GetTargetTransformEquals(ownerGo.transform, tarTransName, true, false) : ownerGo.transform);
		if (!(target != null))
		{
			return;
		}
		Renderer targetRenderer = target.GetComponent<Renderer>();
		if (targetRenderer != null)
		{
			targetRenderer.sharedMaterial.shader = Shader.Find(tarShader);
		}
	}
	/// <summary>
	/// Iterating a Transform visits only its direct children. The polygons are first collected into
	/// lists because reparenting them during the loop would change the child list being enumerated.
	/// A name is checked against Ad, then Flag, then SupporterSet, and only the first match counts.
	/// Each group is created only when it has polygons and its controller loaded; otherwise the
	/// polygons stay where they are.
	/// </summary>
	private void SetupAnimation(GameObject go)
	{
		List<Transform> adPolys = new List<Transform>();
		List<Transform> flagPolys = new List<Transform>();
		List<Transform> supporterPolys = new List<Transform>();
		foreach (Transform child in go.transform)
		{
			if (child.name.Contains("AdPoly_"))
			{
				adPolys.Add(child);
			}
			else if (child.name.Contains("FlagPoly_"))
			{
				flagPolys.Add(child);
			}
			else if (child.name.Contains("SupporterSetPoly_"))
			{
				supporterPolys.Add(child);
			}
		}
		if (0 < adPolys.Count && adAnim != null)
		{
			GameObject adGroup = new GameObject("AdPoly_");
			adGroup.transform.SetParent(go.transform);
			foreach (Transform poly in adPolys)
			{
				// Passing true keeps each polygon's world position while it moves under the new
				// group object.
				poly.SetParent(adGroup.transform, true);
			}
			ApplyAnimCtrl(adGroup, adAnim);
		}
		if (0 < flagPolys.Count && flagAnim != null)
		{
			GameObject flagGroup = new GameObject("FlagPoly_");
			flagGroup.transform.SetParent(go.transform);
			foreach (Transform poly in flagPolys)
			{
				poly.SetParent(flagGroup.transform, true);
			}
			ApplyAnimCtrl(flagGroup, flagAnim);
		}
		if (0 >= supporterPolys.Count || !(supportersetAnim != null))
		{
			return;
		}
		GameObject supporterGroup = new GameObject("SupporterSetPoly_");
		supporterGroup.transform.SetParent(go.transform);
		foreach (Transform poly in supporterPolys)
		{
			poly.SetParent(supporterGroup.transform, true);
		}
		ApplyAnimCtrl(supporterGroup, supportersetAnim);
	}
	private void ApplyAnimCtrl(GameObject tarGo, RuntimeAnimatorController animatorController)
	{
		Animator animator = tarGo.AddComponent<Animator>();
		animator.runtimeAnimatorController = animatorController;
	}
	/// <summary>
	/// Returns null before LoadInGame has built the supporter atlas, after Clear, or when no base
	/// texture was loaded.
	/// </summary>
	public RenderTexture GetSupTex()
	{
		return mTexSupSet;
	}
	public string GetName()
	{
		return (!(mStadiumGo != null)) ? "no model" : mStadiumGo.name;
	}
}
