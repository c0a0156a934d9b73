/*
 * Loads 3D UI effect prefabs from asset bundles and keeps pooled, hidden copies for the base
 * manager to show and hide. Each ModelType finds its bundle through a same-named factory method on
 * ResourceInfo.ModelUI. AddObjects instantiates the pool under a parent layer, swaps materials for
 * cached copies and registers the copies in the base list. Loads can be fire-and-forget, counted
 * for isLoadingModels, or batched; the show, hide, trigger and IsActive wrappers pass the enum to
 * the base as int.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// 3DのUI演出(ModelUI)の読み込みと表示。EffectUIManagerのModelUI版。
	/// プレハブは ResourceInfo.ModelUI のパスのアセットバンドルから読み込む。
	/// </summary>
	public class ModelUIManager : BaseUIManager<ModelUIManager>
	{
		/// <summary>
		/// Each name must have a matching Create method on ResourceInfo.ModelUI after Normalize,
		/// and member order fixes the int ids passed to the base manager.
		/// </summary>
		public enum ModelType
		{
			None,
			BallLost,
			Baseball_Gameset,
			Baseball_Hit1,
			Baseball_Hit2,
			Baseball_Hit3,
			Baseball_Hr1,
			Baseball_Hr2,
			Baseball_Hr3,
			Baseball_Hr4,
			Baseball_Out1,
			Baseball_Out2,
			Baseball_Out3,
			Baseball_Playball,
			Baseball_Score01,
			Baseball_Score12,
			Baseball_Score23,
			Baseball_Score34,
			Baseball_Score45,
			Baseball_Score56,
			Baseball_Score67,
			Baseball_Score78,
			Baseball_Score89,
			Baseball_ScoreFlash,
			Besteleven_cardget,
			Besteleven_dialog,
			Besteleven_result,
			Clear,
			Complete,
			CornerKick,
			Draw,
			Ext01,
			Foul,
			FreeKick,
			GenkaiF,
			GetCard,
			GetDiamond,
			GetGold,
			GetItem,
			GetSpirits,
			GetTicket,
			GetTown,
			GetTrophy,
			Goal,
			GoalKick,
			GoalMini,
			Halfend_1,
			Halfend_2,
			ItemEffect,
			KickOff,
			KickOff1st,
			KickOff2nd,
			LeagueGet,
			LeagueUp,
			League_Class_A,
			League_Class_B,
			League_Class_C,
			League_Class_D,
			League_Class_E,
			League_Class_F,
			League_Class_G,
			League_Class_H,
			League_Class_OutLine,
			League_MatchResult_ClassUp_Light,
			League_MatchResult_ClassUp_ToA,
			League_MatchResult_ClassUp_ToB,
			League_MatchResult_ClassUp_ToC,
			League_MatchResult_ClassUp_ToD,
			League_MatchResult_ClassUp_ToE,
			League_MatchResult_ClassUp_ToF,
			League_MatchResult_ClassUp_ToG,
			League_MatchResult_ClassUp_Txt,
			League_MatchResult_Clear_ClassUp,
			League_MatchResult_Clear_Daily,
			League_MatchResult_Clear_Point,
			League_Open,
			League_ResultBoost,
			League_Result_Anouncement_Cartain,
			League_Result_Anouncement_Txt,
			Leauge_Match_Vs,
			LensFlares,
			LensFlaresSmall,
			LevelUp,
			LoginBonus,
			Lose,
			Miss,
			New,
			NextChallenge,
			Niji,
			NijiHigh,
			NijiStar,
			Nijicrys05,
			Nokori0s,
			Nokori10s,
			Nokori1s,
			Nokori2s,
			Nokori30s,
			Nokori3s,
			Nokori4s,
			Nokori5s,
			Nokori6s,
			Nokori7s,
			Nokori8s,
			Nokori9s,
			Nuki2,
			Nuki3,
			Nuki4,
			Offside,
			OpenGrandprix,
			OpenTapPass,
			OpenTour2015,
			OpenTown,
			Open_SecretArea,
			Open_SecretArea_Key,
			PassiveSkill,
			PenaltyKick,
			RankUp,
			Rare2,
			Rare3,
			Rare4,
			Rare5,
			RedCard,
			ResultNewRecord,
			ResultRankA,
			ResultRankB,
			ResultRankC,
			ResultRankN,
			ResultRankS,
			ResultRankSS,
			SbLevelMax,
			SbLevelUp,
			SbSkillGet,
			SbSkillUp,
			ScoreGet1,
			ScoreGet2,
			ScoreGet3,
			ScoreGet4,
			ScoreGet5,
			Skill_Kakusei,
			Success,
			ThrowIn,
			TownComplete,
			TownLevelUp,
			TrainingComp,
			TrainingMiss,
			TrainingStart,
			TryAgain,
			UiBlue,
			UiRed,
			Versus,
			Win,
			YellowCard,
		}

		/// <summary>
		/// AddAssetBundlesLoadCollectAppend でまとめ読みする演出
		/// </summary>
		public class ModelUIDataFromAssetBundle
		{
			public ModelType type;
			public int depth;
			public int cameraDepth;
			public int poolSize;
			/// <summary>
			/// Filled in by AddAssetBundlesLoadCollectAppend so its callback can match load results
			/// back to each entry.
			/// </summary>
			public string path;

			public ModelUIDataFromAssetBundle(ModelType type, int depth = 1, int cameraDepth = 0, int poolSize = 1)
			{
				this.type = type;
				this.depth = depth;
				this.cameraDepth = cameraDepth;
				this.poolSize = poolSize;
			}
		}

		// 読み込み中の数（QueueObjectToAssetBundle）
		private int loadingModels = 0;
		/// <summary>
		/// True while any QueueObjectToAssetBundle load has not yet called back.
		/// </summary>
		public bool isLoadingModels { get { return loadingModels > 0; } }

		// シェーダーを差し替えたマテリアル（元の名前 → 差し替え後）
		private readonly Dictionary<string, Material> mCachedMaterials = new Dictionary<string, Material>();

		/// <summary>
		/// Maps an enum name to a lower-case factory name: "League_Class_A" becomes "LeagueRankA"
		/// then "leagueranka", and "League_Result_Anouncement_Txt" becomes "resulttxt". Prefixes
		/// are replaced before underscores are stripped, or they would no longer match.
		/// </summary>
		static string Normalize(string name)
		{
			return name.Replace("Leauge_Match_Vs", "LeagueMatchVS").Replace("League_Class_", "LeagueRank")
				.Replace("League_MatchResult_", "LeagueResult").Replace("League_Result_Anouncement_", "Result").Replace("_", "").ToLower();
		}

		// 演出のリソース情報（ResourceInfo.ModelUI.Create～）
		public static ResourceInfo GetResourceInfo(ModelType type)
		{
			// Method names are compared lower-cased, so "createleagueranka" finds
			// CreateLeagueRankA; First throws when nothing matches, and the method is invoked as
			// static with no arguments.
			string name = "create" + Normalize(type.ToString());
			return (ResourceInfo)typeof(ResourceInfo.ModelUI).GetMethods().First(m => m.Name.ToLower() == name).Invoke(null, null);
		}

		public static BundleInfoModel.Param GetBundleInfoModel(ModelType type)
		{
			return Singleton<AssetBundleManager>.I.GetBundleInfo(GetResourceInfo(type).path);
		}

		// 生成して非表示で登録する
		void AddObjects(ModelType type, GameObject prefab, int depth, int cameraDepth, int num)
		{
			// A type already in the base list is not added again, so loading the same type twice
			// keeps the first pool.
			if (prefab == null || SearchInfo((int)type) != null) return;
			// cameraDepth 0 selects the first parent set and any other value the second; a depth
			// past that set's length drops the load without adding anything.
			GameObject[] parents = cameraDepth == 0 ? mParent0 : mParent1;
			if (depth >= parents.Length) return;
			for (int n = 0; n < num; n++)
			{
				var info = new Info();
				info.mType = (int)type;
				// Copies are numbered 0 to num-1, and RequestHide and IsActive pick one by this
				// index.
				info.mSameIndex = n;
				info.mObject = this.InstantiateChild(prefab, parents[depth]);
				foreach (Renderer rend in info.mObject.GetComponentsInChildren<Renderer>(true))
				{
					rend.sharedMaterial = GetCachedMaterial(rend.sharedMaterial);
				}
				info.mObject.SetActive(false);
				mInfoList.Add(info);
			}
		}

		/// <summary>
		/// Copies are keyed by material name and kept until ClearCachedMaterials, so all materials
		/// sharing a name get the first copy made. Shader.Find looks the shader up again by name
		/// among those available at run time.
		/// </summary>
		Material GetCachedMaterial(Material material)
		{
			if (material == null) return null;
			Material cached;
			if (!mCachedMaterials.TryGetValue(material.name, out cached))
			{
				cached = new Material(material);
				cached.shader = Shader.Find(material.shader.name);
				mCachedMaterials[material.name] = cached;
			}
			return cached;
		}

		public void ClearCachedMaterials()
		{
			mCachedMaterials.Clear();
		}

		void Load(ModelType type, Action<GameObject> onLoaded)
		{
			var param = GetBundleInfoModel(type);
			// The asset inside the bundle is named after the last segment of the bundle path.
			Singleton<AssetBundleManager>.I.LoadAsset<GameObject>(param, System.IO.Path.GetFileName(param.Path), onLoaded);
		}

		public void LoadObjectFromAssetBundle(ModelType type, int depth = 1, int cameraDepth = 0, int num = 1)
		{
			Load(type, prefab => AddObjects(type, prefab, depth, cameraDepth, num));
		}

		public void QueueObjectToAssetBundle(ModelType type, int depth = 1, int cameraDepth = 0, int num = 1)
		{
			// Counted before Load so isLoadingModels is already true while waiting; the count
			// drops only after the copies are registered.
			++loadingModels;
			Load(type, prefab =>
			{
				AddObjects(type, prefab, depth, cameraDepth, num);
				--loadingModels;
			});
		}

		public void AddAssetBundlesLoadCollectAppend(List<ModelUIDataFromAssetBundle> list)
		{
			var paths = new List<BundleInfoModel.Param>();
			foreach (var model in list)
			{
				var param = GetBundleInfoModel(model.type);
				// Entries whose path is missing from the load results are skipped in the callback.
				model.path = param.Path;
				paths.Add(param);
			}
			Singleton<AssetBundleManager>.I.LoadCollectAppend(paths, (BundlePointers ptrs) =>
			{
				foreach (var model in list)
				{
					BundlePointer ptr;
					if (ptrs.results.TryGetValue(model.path, out ptr))
					{
						AddObjects(model.type, ptr.LoadOne<GameObject>(), model.depth, model.cameraDepth, model.poolSize);
					}
				}
			}, false);
		}

		public void ReleaseObject(ModelType type)
		{
			ReleaseObject((int)type);
		}

		public int RequestShow(ModelType type)
		{
			return RequestShow((int)type);
		}
		public int RequestShow(ModelType type, float posx, float posy)
		{
			return RequestShow((int)type, posx, posy);
		}
		public int RequestShow(ModelType type, bool autoHide, Action autoHideCallback = null)
		{
			return RequestShow((int)type, 0, 0, autoHide, autoHideCallback);
		}
		public int RequestShow(ModelType type, float posx, float posy, bool autoHide, Action autoHideCallback = null)
		{
			return RequestShow((int)type, posx, posy, autoHide, autoHideCallback);
		}

		public void RequestHide(ModelType type, int sameIndex = 0)
		{
			RequestHide((int)type, sameIndex);
		}
		// keepUIで指定したUIは残す（NONEなら通常どおり）
		public void RequestHide(ModelType type, KeepUI keepUI)
		{
			RequestHide((int)type, 0);
		}

		public void SetAnimationTrigger(ModelType type, string triggerName = "Next", bool autoHide = false, Action autoHideCallback = null)
		{
			SetAnimationTrigger((int)type, triggerName, autoHide, autoHideCallback);
		}

		public bool IsActive(ModelType type, int sameIndex = 0)
		{
			return IsActive((int)type, sameIndex);
		}
	}
}
