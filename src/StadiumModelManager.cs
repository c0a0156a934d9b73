using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Builds the match stadium in two phases: LoadCollectAppend queues asset loads into fields, then
/// LoadInGame instantiates and assembles them. Fields left null by a skipped or missing asset make
/// the matching feature quietly drop out.
/// </summary>
public class StadiumModelManager : MonoBehaviour
{
	private const float PRESENT_BOARD_OFFSET = 7f;
	private const string MDL_BGM_NAME = "BGMiddle_";
	private const string MDL_SWAP_MAT_SUPSETS_NAME = "SupporterSet";
	private const string MDL_SWAP_MAT_AD_NAME = "Ad";
	private const string AD_POLY_SEARCH_NAME = "AdPoly_";
	private const string FLAG_POLY_SEARCH_NAME = "FlagPoly_";
	public const string SUPSET_POLY_SEARCH_NAME = "SupporterSetPoly_";
	private RenderTexture mTexSupSet;
	private GameObject mStadiumGo;
	private Material mMatSup;
	private Material mMatAd;
	private RenderTexture mBgMiddleTex;
	private List<Texture2D> mTexAds = new List<Texture2D>();
	private StadiumScript StadiumScr;
	private List<GameObject> mListGoal = new List<GameObject>();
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
	public void SetPresentBoardURL(string url = "")
	{
		mPresentBoardURL = url;
	}
	public void ShowPresentBoard(bool show = true)
	{
		if (mPresentBoardGo != null)
		{
			mPresentBoardGo.SetActive(show);
		}
	}
	/// <summary>
	/// Only queues loads; each callback fills a field once the bundle arrives. Run
	/// SetPresentBoardURL first, since the board model is queued only when a URL is already set.
	/// </summary>
	public void LoadCollectAppend(Soccer.Common.StadiumModel.Param model, Soccer.Common.StadiumTypeModel.Param typeModel)
	{
		{
			Soccer.Common.BundleInfoModel.Param info = Soccer.Common.AssetBundleManager.Stadium.Animation("adctrl");
			LoadCollectAppend(info, delegate(RuntimeAnimatorController obj)
			{
				adAnim = obj;
			});
		}
		{
			Soccer.Common.BundleInfoModel.Param info2 = Soccer.Common.AssetBundleManager.Stadium.Animation("flagctrl");
			LoadCollectAppend(info2, delegate(RuntimeAnimatorController obj)
			{
				flagAnim = obj;
			});
		}
		{
			Soccer.Common.BundleInfoModel.Param info3 = Soccer.Common.AssetBundleManager.Stadium.Animation("supportersetctrl");
			LoadCollectAppend(info3, delegate(RuntimeAnimatorController obj)
			{
				supportersetAnim = obj;
			});
		}
		if (typeModel.UseSupporterTexture)
		{
			{
				Soccer.Common.BundleInfoModel.Param info4 = Soccer.Common.AssetBundleManager.Stadium.SuppoterSetBase();
				LoadCollectAppend(info4, delegate(Texture2D obj)
				{
					suppoterSetBaseTexture = obj;
				});
			}
			if (typeModel.UseHomeSupporterTexture)
			{
				Soccer.Common.BundleInfoModel.Param info5 = Soccer.Common.AssetBundleManager.Stadium.SuppoterSet(model.HomeSupporterTextureId);
				LoadCollectAppend(info5, delegate(Texture2D obj)
				{
					homeSupporterTexture = obj;
				});
			}
			if (typeModel.UseAwaySupporterTexture)
			{
				Soccer.Common.BundleInfoModel.Param info6 = Soccer.Common.AssetBundleManager.Stadium.SuppoterSet(model.AwaySupporterTextureId);
				LoadCollectAppend(info6, delegate(Texture2D obj)
				{
					awaySupporterTexture = obj;
				});
			}
		}
		if (typeModel.UseAd)
		{
			{
				Soccer.Common.BundleInfoModel.Param info7 = Soccer.Common.AssetBundleManager.Stadium.Ad.AdSet();
				LoadCollectAppend(info7, delegate(GameObject obj)
				{
					adSetObject = obj;
				});
			}
		}
		{
			Soccer.Common.BundleInfoModel.Param info8 = Soccer.Common.AssetBundleManager.Stadium.Model(model.Id, model.ModelId);
			LoadCollectAppend(info8, delegate(GameObject obj)
			{
				mainModel = obj;
			});
		}
		{
			Soccer.Common.BundleInfoModel.Param info9 = Soccer.Common.AssetBundleManager.Stadium.Goal(model.GoalId);
			LoadCollectAppend(info9, delegate(GameObject obj)
			{
				goalModel = obj;
			});
		}
		if (typeModel.UseBgMiddle)
		{
			{
				Soccer.Common.BundleInfoModel.Param info10 = Soccer.Common.AssetBundleManager.Stadium.BGMiddle.Model();
				LoadCollectAppend(info10, delegate(GameObject obj)
				{
					backgroundMiddleBase = obj;
				});
			}
			if (typeModel.UseBgMiddleLarge)
			{
				Soccer.Common.BundleInfoModel.Param info11 = Soccer.Common.AssetBundleManager.Stadium.BGMiddle.Large00(model.BackgroundMiddleLarge0);
				LoadCollectAppend(info11, delegate(Texture2D obj)
				{
					backgroundMiddleLarge0 = obj;
				});
			}
			if (typeModel.UseBgMiddleSmall)
			{
				Soccer.Common.BundleInfoModel.Param info12 = Soccer.Common.AssetBundleManager.Stadium.BGMiddle.Small00(model.BackgroundMiddleSmall0);
				LoadCollectAppend(info12, delegate(Texture2D obj)
				{
					backgroundMiddleSmall0 = obj;
				});
			}
		}
		// BGLong is the only branch that checks model for null and whether the bundle info exists;
		// the other branches dereference model directly.
		if (typeModel.UseBgLong && model != null)
		{
			Soccer.Common.BundleInfoModel.Param info13 = Soccer.Common.AssetBundleManager.Stadium.BGLong(model.BackgroundLarge);
			if (info13 != null)
			{
				LoadCollectAppend(info13, delegate(Texture2D obj)
				{
					backgroundLarge = obj;
				});
			}
		}
		// The board model is loaded only for a non-empty URL, so with no URL mPresentBoardGo stays
		// null and CreatePresentBoard does nothing.
		if (!string.IsNullOrEmpty(mPresentBoardURL))
		{
			Soccer.Common.BundleInfoModel.Param info14 = Soccer.Common.AssetBundleManager.Stadium.Board.Model(1);
			LoadCollectAppend(info14, delegate(GameObject obj)
			{
				mPresentBoardGo = obj;
			});
		}
	}
	/// <summary>
	/// The callback runs only if the bundle result holds this info's path; otherwise the target
	/// field keeps its old value, which may be null.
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
	/// Steps nest because each stage waits for an async texture bake. The supporter texture must
	/// exist before the model is instantiated so SupporterSet materials can take it, and the ads
	/// texture is made inside LoadStadiumModel for the same reason.
	/// </summary>
	public void LoadInGame(Action<StadiumScript> onComplete, GameObject parentGo)
	{
		// Clear runs first so a repeat call destroys the previous stadium and goals and releases
		// their render textures, rather than leaking them.
		Clear();
		LoadSupporterSetTexture(delegate
		{
			LoadStadiumModel(delegate(GameObject loadedModel)
			{
				mStadiumGo = loadedModel;
				MaterialBinder.ResetShader(mStadiumGo, null);
				// Goal 0 is added before goal 1, so list order matches team number; SetupCloth
				// relies on this for GoalScrs indices.
				mListGoal.Add(CreateGoal(0));
				mListGoal.Add(CreateGoal(1));
				SetupAnimation(mStadiumGo);
				CreateBgMiddle(delegate(GameObject bgMiddleGo)
				{
					if (bgMiddleGo != null)
					{
						mStadiumGo.SetChild(bgMiddleGo, false);
					}
					ChangeBgLong(mStadiumGo);
					// StadiumScript is attached only when a GameManagerScript singleton exists, so
					// onComplete may get null.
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
	private void SetupCloth(GameObject parentGo)
	{
		NetHitObjScript componentInChildren = parentGo.GetComponentInChildren<NetHitObjScript>();
		if (!(componentInChildren != null))
		{
			return;
		}
		// GoalScrs is sized to the goal count before the empty check, so with no goals it stays an
		// empty array and never null.
		componentInChildren.GoalScrs = new GoalScript[mListGoal.Count];
		if (0 >= mListGoal.Count)
		{
			return;
		}
		SphereCollider componentInChildren2 = componentInChildren.gameObject.GetComponentInChildren<SphereCollider>();
		List<ClothSphereColliderPair> list = new List<ClothSphereColliderPair>();
		// All goal nets share one list holding a single sphere collider, so each Cloth collides
		// with that same sphere.
		ClothSphereColliderPair item = new ClothSphereColliderPair(componentInChildren2);
		list.Add(item);
		int i = 0;
		for (int count = mListGoal.Count; i < count; i++)
		{
			GameObject gameObject = mListGoal[i];
			Cloth componentInChildren3 = gameObject.GetComponentInChildren<Cloth>();
			// Each Cloth gets its own array copy from ToArray, built from the same one-element
			// list.
			componentInChildren3.sphereColliders = list.ToArray();
			componentInChildren.GoalScrs[i] = gameObject.GetComponentInChildren<GoalScript>();
		}
	}
	private void ChangeBgLong(GameObject stdMdlGo)
	{
		Texture2D texture2D = backgroundLarge;
		if (!(texture2D == null))
		{
			Transform targetTransformEquals = TransformTool.GetTargetTransformEquals(stdMdlGo.transform, "BGLongPoly", true, false);
			if (targetTransformEquals != null)
			{
				targetTransformEquals.gameObject.GetComponent<Renderer>().material.mainTexture = texture2D;
			}
		}
	}
	private void CreatePresentBoard(GameObject stdMdlGo)
	{
		if (!(mPresentBoardGo == null) && !string.IsNullOrEmpty(mPresentBoardURL))
		{
			Soccer.Common.TextureManager.I.GetTexture(mPresentBoardURL, delegate(Texture2D tex)
			{
				if (!(tex == null))
				{
					tex.wrapMode = TextureWrapMode.Clamp;
					// Replaces the loaded asset reference with a new instance, so later code sees
					// the instance, not the source model.
					mPresentBoardGo = UnityEngine.Object.Instantiate(mPresentBoardGo);
					Renderer componentInChildren = mPresentBoardGo.transform.GetComponentInChildren<Renderer>();
					if (componentInChildren != null)
					{
						componentInChildren.material.mainTexture = tex;
						stdMdlGo.SetChild(mPresentBoardGo, false);
						// The board sits 7 units past the half pitch length on the positive Z
						// side, where goal 1 stands; PRESENT_BOARD_OFFSET holds the same 7.
						mPresentBoardGo.transform.position = new Vector3(0f, 0f, FieldScript.PTC_HEIGHT_H + 7f);
						// A 180 degree turn on Y makes the board face back toward the pitch.
						mPresentBoardGo.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
						MaterialBinder.ResetShader2(mPresentBoardGo, "Unlit/Texture");
					}
				}
			});
		}
	}
	/// <summary>
	/// Always calls onComplete, with null when no BGMiddle model is loaded, so the caller can go on
	/// assembling.
	/// </summary>
	private void CreateBgMiddle(Action<GameObject> onComplete)
	{
		GameObject gameObject = backgroundMiddleBase;
		if (gameObject != null)
		{
			GameObject mdlBgMGo = UnityEngine.Object.Instantiate(gameObject);
			mdlBgMGo.name = "BGMiddle_";
			Texture2D texture2D = mdlBgMGo.GetComponent<Renderer>().material.mainTexture as Texture2D;
			Texture2D texture2D2 = backgroundMiddleLarge0;
			Texture2D texture2D3 = backgroundMiddleLarge1;
			Texture2D texture2D4 = backgroundMiddleSmall0;
			Texture2D texture2D5 = backgroundMiddleSmall1;
			TexturePacker texturePacker = new TexturePacker();
			MakeBillboard(texturePacker, texture2D, texture2D2, texture2D3, texture2D4, texture2D5);
			Transform transform = mdlBgMGo.transform;
			Renderer rndr = transform.GetComponent<Renderer>();
			if (mBgMiddleTex != null)
			{
				RenderTexture.ReleaseTemporary(mBgMiddleTex);
				mBgMiddleTex = null;
			}
			// The baked 512 texture is never put in mBgMiddleTex, so the release above and in
			// Clear never reaches it.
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
	/// Rects look like normalized (left, top, right, bottom). The base fills the whole sheet, large
	/// strips take full-width quarters from the top (1 to 0.75, 0.75 to 0.5), and small strips take
	/// the left half of the lower quarters. Null textures leave the base showing there; the L1 and
	/// S1 fields are never assigned here, so those slots always stay on base.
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
	private GameObject CreateGoal(int buildTeamNo, bool modelOnly = false)
	{
		GameObject gameObject = goalModel;
		GameObject gameObject2 = UnityEngine.Object.Instantiate(gameObject);
		// Adds GoalScript only when the prefab lacks one, so it is never added twice.
		if (gameObject2.GetComponentInChildren<GoalScript>() == null)
		{
			GoalScript.AddScript(gameObject2);
		}
		// The goal prefab is built for team 0. For team 1 the check colliders are renamed to the 1
		// form and moved to their own layers (21 and 18), so hits can be told apart by team.
		if (buildTeamNo == 1)
		{
			Transform transform = gameObject2.transform.Find("ShootCheck0Coll");
			if (transform != null)
			{
				transform.name = "ShootCheck1Coll";
				transform.gameObject.layer = 21;
			}
			Transform transform2 = gameObject2.transform.Find("TapCheck0Coll");
			if (transform2 != null)
			{
				transform2.name = "TapCheck1Coll";
				transform2.gameObject.layer = 18;
			}
		}
		gameObject2.name = "GoalTeam" + buildTeamNo;
		// Goal 0 sits at -PTC_HEIGHT_H and goal 1 at +PTC_HEIGHT_H, turned 180 degrees to face
		// back across the pitch.
		gameObject2.transform.position = new Vector3(0f, 0f, FieldScript.PTC_HEIGHT_H * ((buildTeamNo == 0) ? (-1) : 1));
		gameObject2.transform.rotation = Quaternion.Euler(0f, (buildTeamNo == 0) ? 0f : 180f, 0f);
		Transform targetTransformEq = gameObject2.transform.GetTargetTransformEq("GoalCheckColl", false, false);
		TransformTool.SetLayerNo(targetTransformEq, 12);
		if (modelOnly && targetTransformEq != null)
		{
			UnityEngine.Object.Destroy(targetTransformEq.gameObject);
		}
		return gameObject2;
	}
	/// <summary>
	/// Also run from OnDestroy and before each load. It destroys instances and releases temporary
	/// render textures but keeps the loaded asset references, so a reload can reuse them. Materials
	/// are only dropped as references, not destroyed.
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
				Soccer.Common.BundleInfoModel.Param info2 = Soccer.Common.AssetBundleManager.Stadium.SuppoterSet(matchStadium.AwaySupporterTextureId);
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
		if (suppoterSetBaseTexture == null)
		{
			onComplete();
			return;
		}
		TexturePacker texturePacker = new TexturePacker();
		// The base fills the sheet; home takes the top half and away the bottom half, drawn over
		// it. A null team texture leaves the base in that half.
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
		// 1024 square at RGB565 for supporter sheets, against 512 for the background.
		texturePacker.MakeRenderTex(delegate(RenderTexture loadedTexture)
		{
			mTexSupSet = loadedTexture;
			onComplete();
		}, 1024, RenderTextureFormat.RGB565, true);
	}
	private void MakeAdTex(Action<Texture2D> onComplete, GameObject parentGo)
	{
		GameObject go = UnityEngine.Object.Instantiate(adSetObject);
		go.SetActive(false);
		List<Renderer> list = new List<Renderer>();
		int i = 0;
		for (int childCount = go.transform.childCount; i < childCount; i++)
		{
			list.Add(go.transform.GetChild(i).GetComponent<Renderer>());
		}
		// A random start index with wraparound picks four neighbouring ad textures. With 3
		// children and idx 2 the order is 2, 0, 1, 2, so repeats happen when there are fewer than
		// four. A zero child count would make Range return 0 and the modulo divide by zero.
		int idx = UnityEngine.Random.Range(0, list.Count);
		List<Texture2D> list2 = new List<Texture2D>(4);
		for (int num = 0; num < 4; num++)
		{
			list2.Add(list[(idx + num) % list.Count].sharedMaterial.mainTexture as Texture2D);
		}
		TexturePacker texturePacker = new TexturePacker();
		// Four ads are stacked as full-width quarter strips, top to bottom, into a 256 texture.
		texturePacker.AddTex(list2[0], 0f, 1f, 1f, 0.75f);
		texturePacker.AddTex(list2[1], 0f, 0.75f, 1f, 0.5f);
		texturePacker.AddTex(list2[2], 0f, 0.5f, 1f, 0.25f);
		texturePacker.AddTex(list2[3], 0f, 0.25f, 1f, 0f);
		texturePacker.Make(delegate(Texture2D tex)
		{
			// The hidden ad set copy exists only to read textures and is destroyed once the bake
			// is done.
			UnityEngine.Object.Destroy(go);
			onComplete(tex);
		}, 256);
	}
	private void LoadStadiumModel(Action<GameObject> onComplete)
	{
		GameObject modelSrcGo = mainModel;
		Action loadStadiumModelAction = delegate
		{
			GameObject obj = UnityEngine.Object.Instantiate(modelSrcGo);
			Renderer[] componentsInChildren = obj.transform.GetComponentsInChildren<Renderer>();
			Renderer[] array = componentsInChildren;
			foreach (Renderer renderer in array)
			{
				renderer.shadowCastingMode = ShadowCastingMode.Off;
				renderer.receiveShadows = false;
				renderer.useLightProbes = false;
				// Renderers are marked static with shadows and light probes off.
				renderer.gameObject.isStatic = true;
				if (renderer.sharedMaterial.name.Equals("SupporterSet"))
				{
					if (mTexSupSet != null)
					{
						// One material copy is made per category and shared by every matching
						// renderer, so all SupporterSet or Ad polys point to the same texture.
						// Reset to null in Clear so the next load makes a fresh copy.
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
			onComplete(obj);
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
	private void ResetShader(GameObject ownerGo, string tarTransName, string tarShader)
	{
		Transform transform = null;
		transform = ((!ownerGo.name.Equals(tarTransName, StringComparison.OrdinalIgnoreCase)) ? TransformTool.GetTargetTransformEquals(ownerGo.transform, tarTransName, true, false) : ownerGo.transform);
		if (!(transform != null))
		{
			return;
		}
		Renderer component = transform.GetComponent<Renderer>();
		if (component != null)
		{
			Material sharedMaterial = component.sharedMaterial;
			sharedMaterial.shader = Shader.Find(tarShader);
		}
	}
	private void SetupAnimation(GameObject go)
	{
		List<Transform> list = new List<Transform>();
		List<Transform> list2 = new List<Transform>();
		List<Transform> list3 = new List<Transform>();
		// Only direct children are checked. The name tests run in order, so a name holding both
		// AdPoly_ and FlagPoly_ goes to ads.
		foreach (Transform item2 in go.transform)
		{
			if (item2.name.Contains("AdPoly_"))
			{
				list.Add(item2);
			}
			else if (item2.name.Contains("FlagPoly_"))
			{
				list2.Add(item2);
			}
			else if (item2.name.Contains("SupporterSetPoly_"))
			{
				list3.Add(item2);
			}
		}
		if (0 < list.Count && adAnim != null)
		{
			GameObject gameObject = new GameObject("AdPoly_");
			gameObject.transform.SetParent(go.transform);
			foreach (Transform item3 in list)
			{
				// Reparenting with world position kept gathers matching polys under one new node,
				// so a single Animator drives the whole group.
				item3.SetParent(gameObject.transform, true);
			}
			ApplyAnimCtrl(gameObject, adAnim);
		}
		if (0 < list2.Count && flagAnim != null)
		{
			GameObject gameObject2 = new GameObject("FlagPoly_");
			gameObject2.transform.SetParent(go.transform);
			foreach (Transform item4 in list2)
			{
				item4.SetParent(gameObject2.transform, true);
			}
			ApplyAnimCtrl(gameObject2, flagAnim);
		}
		// The supporter group is made only when both polys and a controller exist, as for ads and
		// flags.
		if (0 >= list3.Count || !(supportersetAnim != null))
		{
			return;
		}
		GameObject gameObject3 = new GameObject("SupporterSetPoly_");
		gameObject3.transform.SetParent(go.transform);
		foreach (Transform item5 in list3)
		{
			item5.SetParent(gameObject3.transform, true);
		}
		ApplyAnimCtrl(gameObject3, supportersetAnim);
	}
	private void ApplyAnimCtrl(GameObject tarGo, RuntimeAnimatorController animatorController)
	{
		Animator animator = tarGo.AddComponent<Animator>();
		animator.runtimeAnimatorController = animatorController;
	}
	public RenderTexture GetSupTex()
	{
		return mTexSupSet;
	}
	public string GetName()
	{
		return (!(mStadiumGo != null)) ? "no model" : mStadiumGo.name;
	}
}
