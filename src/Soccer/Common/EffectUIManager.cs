/*
 * Preloads UI effect prefabs from asset bundles into a pool of inactive instances, one Info entry
 * per copy, and forwards typed show, hide and release requests to the int-based methods of
 * BaseUIManager. Three loaders fill mInfoList. LoadObjectFromAssetBundle instantiates as soon as
 * the bundle callback fires. QueueObjectToAssetBundle sends each callback through a ticket queue,
 * so instantiation runs in the order the callbacks arrive, across frames, while isLoadingModels
 * reports pending work. AddAssetBundlesLoadCollectAppend resolves a whole list in one batched
 * load. Every loader parents copies under mParent0 or mParent1 by cameraDepth, indexed by depth,
 * reassigns each renderer's shader by name and leaves the copy inactive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Soccer.Common;

namespace Soccer.Common
{
	/**
		ロードの安全確保のためあまり多くしない方がいい
	*/
	public class EffectUIManager : BaseUIManager<EffectUIManager>
	{
		/// <summary>
		/// Values run from None = 0 to Gac5Ren1B = 71, and the trailing numbers match the implicit
		/// values. Num = 59 sits between SkillUp and FriendshipF, so FriendshipF through Gac5Ren1B
		/// take 60 to 71. These integers are what Info.mType and the int overloads receive, so
		/// inserting a member shifts every value after it.
		/// </summary>
		public enum EffectType
		{
			None,

			ItemEffectF,       //  1
			ItemEffectB,       //  2
			LevelUpF,          //  3
			LevelUpB,          //  4
			ClearBonus,        //  5
			SbLevelF,          //  6
			SbLevelB,          //  7
			SbSkill,           //  8
			GoalF,             //  9
			GoalB,             // 10
			Win,               // 11
			WinF,              // 12
			WinB,              // 13
			RunkUp,            // 14
			TownLevelUp,       // 15
			VsF,               // 16
			VsB,               // 17
			CongratulationsF,  // 18
			CongratulationsB,  // 19
			Ext01F1,           // 20
			Ext01F2,           // 21

			NijiF,             // 22
			NijiB,             // 23
			NijiHighF,         // 24
			NijiHighB,         // 25
			NijiStarF,         // 26
			NijiStarB,         // 27
			Rare2F,            // 28
			Rare2B,            // 29
			Rare3F,            // 30
			Rare3B,            // 31
			Rare4F,            // 32
			Rare4B,            // 33

			SuccessF,          // 34
			SuccessB,          // 35
			ShootKimeroF,      // 36
			ShootKimeroB,      // 37

			SkillB,            // 38
			PSkillB,           // 39
			TrainingCompleteF, // 40
			TrainingCompleteB, // 41

			UiRed, // 42

			Gac1F, // 43
			Gac1B, // 44
			Gac2F, // 45
			Gac2B, // 46
			Gac3B, // 47
		
			SelectAF, // 48
			SelectBF, // 49
			SelectCF, // 50
			SelectDF, // 51
			SelectEF, // 52
			
			LeagueUpF,    // 53
			LeagueDF,     // 54
			LeagueDB,     // 55
			LeagueGetF,   // 56

			GenkaiF,      // 57

			SkillUp,		//58

			Num, // 59

			FriendshipF,	//60
			SkillRelease,		//61

			GrandPrixBoostAllF, // 62
			GrandPrixBoostAllB, // 63
			GrandPrixBoostLoopF, // 64
			GrandPrixBoostLoopB, // 65
			NijiCrys05b, // 66
			NijiCrys05f, // 67
			Rare5b, // 68
			Rare5f, // 69
			Gac5Ren1F, // 70
			Gac5Ren1B // 71
		}

		/// <summary>
		/// Casts the int to EffectType and turns the matching ResourceInfo.EffectUI factory result
		/// into a string. None, Num and any integer without a case leave name null, and the
		/// Substring call then throws NullReferenceException.
		/// </summary>
		public static string GetBundleName( int type )
		{
			string name = null;
			switch( ( EffectType )type ) {
			case EffectType.ItemEffectF: name = ResourceInfo.EffectUI.CreateItemEffectF().ToString(); break;
			case EffectType.ItemEffectB: name = ResourceInfo.EffectUI.CreateItemEffectB().ToString(); break;
			case EffectType.LevelUpF: name = ResourceInfo.EffectUI.CreateLevelUpF().ToString(); break;
			case EffectType.LevelUpB: name = ResourceInfo.EffectUI.CreateLevelUpB().ToString(); break;
			case EffectType.ClearBonus: name = ResourceInfo.EffectUI.CreateClearBonus().ToString(); break;
			case EffectType.SbLevelF: name = ResourceInfo.EffectUI.CreateSbLevelF().ToString(); break;
			case EffectType.SbLevelB: name = ResourceInfo.EffectUI.CreateSbLevelB().ToString(); break;
			case EffectType.SbSkill: name = ResourceInfo.EffectUI.CreateSbSkill().ToString(); break;
			case EffectType.GoalF: name = ResourceInfo.EffectUI.CreateGoalF().ToString(); break;
			case EffectType.GoalB: name = ResourceInfo.EffectUI.CreateGoalB().ToString(); break;
			case EffectType.Win: name = ResourceInfo.EffectUI.CreateWin().ToString(); break;
			case EffectType.WinF: name = ResourceInfo.EffectUI.CreateWinF().ToString(); break;
			case EffectType.WinB: name = ResourceInfo.EffectUI.CreateWinB().ToString(); break;
			case EffectType.RunkUp: name = ResourceInfo.EffectUI.CreateRunkUp().ToString(); break;
			case EffectType.TownLevelUp: name = ResourceInfo.EffectUI.CreateTownLevelUp().ToString(); break;
			case EffectType.VsF: name = ResourceInfo.EffectUI.CreateVsF().ToString(); break;
			case EffectType.VsB: name = ResourceInfo.EffectUI.CreateVsB().ToString(); break;
			case EffectType.CongratulationsF: name = ResourceInfo.EffectUI.CreateCongratulationsF().ToString(); break;
			case EffectType.CongratulationsB: name = ResourceInfo.EffectUI.CreateCongratulationsB().ToString(); break;
			case EffectType.Ext01F1: name = ResourceInfo.EffectUI.CreateExt01F1().ToString(); break;
			case EffectType.Ext01F2: name = ResourceInfo.EffectUI.CreateExt01F2().ToString(); break;
			case EffectType.NijiF: name = ResourceInfo.EffectUI.CreateNijiF().ToString(); break;
			case EffectType.NijiB: name = ResourceInfo.EffectUI.CreateNijiB().ToString(); break;
			case EffectType.NijiHighF: name = ResourceInfo.EffectUI.CreateNijiHighF().ToString(); break;
			case EffectType.NijiHighB: name = ResourceInfo.EffectUI.CreateNijiHighB().ToString(); break;
			case EffectType.NijiStarF: name = ResourceInfo.EffectUI.CreateNijiStarF().ToString(); break;
			case EffectType.NijiStarB: name = ResourceInfo.EffectUI.CreateNijiStarB().ToString(); break;
			case EffectType.Rare2F: name = ResourceInfo.EffectUI.CreateRare2F().ToString(); break;
			case EffectType.Rare2B: name = ResourceInfo.EffectUI.CreateRare2B().ToString(); break;
			case EffectType.Rare3F: name = ResourceInfo.EffectUI.CreateRare3F().ToString(); break;
			case EffectType.Rare3B: name = ResourceInfo.EffectUI.CreateRare3B().ToString(); break;
			case EffectType.Rare4F: name = ResourceInfo.EffectUI.CreateRare4F().ToString(); break;
			case EffectType.Rare4B: name = ResourceInfo.EffectUI.CreateRare4B().ToString(); break;
			case EffectType.SuccessF: name = ResourceInfo.EffectUI.CreateSuccessF().ToString(); break;
			case EffectType.SuccessB: name = ResourceInfo.EffectUI.CreateSuccessB().ToString(); break;
			case EffectType.ShootKimeroF: name = ResourceInfo.EffectUI.CreateShootKimeroF().ToString(); break;
			case EffectType.ShootKimeroB: name = ResourceInfo.EffectUI.CreateShootKimeroB().ToString(); break;
			case EffectType.SkillB: name = ResourceInfo.EffectUI.CreateSkillB().ToString(); break;
			case EffectType.PSkillB: name = ResourceInfo.EffectUI.CreatePSkillB().ToString(); break;
			case EffectType.TrainingCompleteF: name = ResourceInfo.EffectUI.CreateTrainingCompleteF().ToString(); break;
			case EffectType.TrainingCompleteB: name = ResourceInfo.EffectUI.CreateTrainingCompleteB().ToString(); break;
			case EffectType.UiRed: name = ResourceInfo.EffectUI.CreateUiRed().ToString(); break;
			case EffectType.Gac1F: name = ResourceInfo.EffectUI.CreateGac1F().ToString(); break;
			case EffectType.Gac1B: name = ResourceInfo.EffectUI.CreateGac1B().ToString(); break;
			case EffectType.Gac2F: name = ResourceInfo.EffectUI.CreateGac2F().ToString(); break;
			case EffectType.Gac2B: name = ResourceInfo.EffectUI.CreateGac2B().ToString(); break;
			case EffectType.Gac3B: name = ResourceInfo.EffectUI.CreateGac3B().ToString(); break;
			case EffectType.SelectAF: name = ResourceInfo.EffectUI.CreateSelectAF().ToString(); break;
			case EffectType.SelectBF: name = ResourceInfo.EffectUI.CreateSelectBF().ToString(); break;
			case EffectType.SelectCF: name = ResourceInfo.EffectUI.CreateSelectCF().ToString(); break;
			case EffectType.SelectDF: name = ResourceInfo.EffectUI.CreateSelectDF().ToString(); break;
			case EffectType.SelectEF: name = ResourceInfo.EffectUI.CreateSelectEF().ToString(); break;
			case EffectType.GenkaiF: name = ResourceInfo.EffectUI.CreateGenkaiF().ToString(); break;
			case EffectType.FriendshipF: name = ResourceInfo.EffectUI.CreateFriendshipF().ToString(); break;
			case EffectType.LeagueUpF: name = ResourceInfo.EffectUI.CreateLeagueUpF().ToString(); break;
			case EffectType.LeagueDF: name = ResourceInfo.EffectUI.CreateLeagueDF().ToString(); break;
			case EffectType.LeagueDB: name = ResourceInfo.EffectUI.CreateLeagueDB().ToString(); break;
			case EffectType.LeagueGetF: name = ResourceInfo.EffectUI.CreateLeagueGetF().ToString(); break;
			case EffectType.SkillUp:		name = ResourceInfo.EffectUI.CreateSkillup().ToString(); break;
			case EffectType.SkillRelease:	name = ResourceInfo.EffectUI.CreateSkillRelease().ToString();	break;
			case EffectType.GrandPrixBoostAllF: name = ResourceInfo.EffectUI.CreateGrandprixBoostAllF().ToString();	break;
			case EffectType.GrandPrixBoostAllB: name = ResourceInfo.EffectUI.CreateGrandprixBoostAllB().ToString();	break;
			case EffectType.GrandPrixBoostLoopF: name = ResourceInfo.EffectUI.CreateGrandprixBoostLoopF().ToString();	break;
			case EffectType.GrandPrixBoostLoopB: name = ResourceInfo.EffectUI.CreateGrandprixBoostLoopB().ToString();	break;
			case EffectType.NijiCrys05b: name = ResourceInfo.EffectUI.CreateNijiCrys05b().ToString();	break;
			case EffectType.NijiCrys05f: name = ResourceInfo.EffectUI.CreateNijiCrys05f().ToString();	break;
			case EffectType.Rare5b: name = ResourceInfo.EffectUI.CreateRare5b().ToString();	break;
			case EffectType.Rare5f: name = ResourceInfo.EffectUI.CreateRare5f().ToString();	break;
			case EffectType.Gac5Ren1F: name = ResourceInfo.EffectUI.CreateGac5Ren1f().ToString();	break;
			case EffectType.Gac5Ren1B: name = ResourceInfo.EffectUI.CreateGac5Ren1b().ToString();	break;
			}
			// Drops the first nine characters, so a 14-character name yields its last 5. A name
			// shorter than nine throws ArgumentOutOfRangeException.
			return name.Substring( 9 );
		}

		/// <summary>
		/// Returns at once when the type is already pooled or depth is out of range for the chosen
		/// parent array. Otherwise it creates num copies inside the LoadEffectUI callback, with
		/// mSameIndex 0 to num-1. The caller is not told when the copies exist, and a null prefab
		/// or a num of 0 adds nothing.
		/// </summary>
		public void LoadObjectFromAssetBundle( EffectType type, int depth = 1, int cameraDepth = 0, int num = 1 )
		{
			// mInfoListにすでに無いかどうか
			Info info = SearchInfo( ( int )type );
			if( info != null ) {
				return;
			}

			// 深度が取得できないなら処理しない
			if( cameraDepth == 0 && ( depth >= mParent0.Length ) ) {
				return;
			}
			if( cameraDepth == 1 && ( depth >= mParent1.Length ) ) {
				return;
			}

			AssetBundleManager.EffectUI.LoadEffectUI( (int)type, (prefab) => {
				if( prefab != null ) {
					for( int n = 0; n < num; n++ ) {
						var modelInfo = new Info();
						modelInfo.mType = (int)type;
						modelInfo.mSameIndex = n;
						modelInfo.mIsUse = false;
						switch (cameraDepth) {
						case 0:
							modelInfo.mObject = this.InstantiateChild(prefab, mParent0[depth]);
							break;
						case 1:
							modelInfo.mObject = this.InstantiateChild(prefab, mParent1[depth]);
							break;
						}
						// Activated before the renderer search because GetComponentsInChildren
						// without includeInactive skips inactive GameObjects, so a prefab saved
						// inactive would yield no renderers.
						modelInfo.mObject.SetActive(true);

						// シェーダー修正
						Renderer[] rends = modelInfo.mObject.GetComponentsInChildren<Renderer>();
						Shader curShader = null;
						foreach(Renderer rend in rends) {
							// シェーダー変更（テスト段階）
							curShader = rend.material.shader; // 現在のシェーダを取得
							// Reading rend.material gives this renderer its own material instance,
							// so assigning the shader Shader.Find returns for the same name
							// changes only this copy.
							rend.material.shader = Shader.Find(curShader.name); // エディタ用シェーダを設定
						}

						modelInfo.mObject.SetActive(false);

						mInfoList.Add(modelInfo);
					}
				}
			} );
		}

		/// <summary>
		/// Counts QueueObjectToAssetBundle requests not yet finished. Each call adds one on entry,
		/// and each early return or finished coroutine takes one away, so isLoadingModels reads
		/// true from the call until its coroutine ends.
		/// </summary>
		private int loadingModels = 0;
		public bool isLoadingModels
		{
			get
			{
				return loadingModels > 0;
			}
		}

		/// <summary>
		/// Holds the ticket numbers of waiting QueueOrLoadModel coroutines in arrival order. The
		/// head is the one allowed to run, and only that coroutine removes it.
		/// </summary>
		List<int> loadQueue = new List<int>();

		/// <summary>
		/// Takes a ticket, waits until it reaches the head of loadQueue, and then repeats the
		/// pooled and depth checks, because an earlier queued request for the same type may have
		/// finished meanwhile. Every exit path removes the head and decrements loadingModels,
		/// keeping the two in step.
		/// </summary>
		private IEnumerator QueueOrLoadModel( EffectType type, int depth, int cameraDepth, int num, GameObject prefab )
		{
			// The new ticket is one past the newest: with tickets [3, 4] waiting this gets 5, and
			// an empty queue restarts at 0. StartCoroutine runs this code up to the first yield at
			// once, so tickets follow callback order.
			int queueNumber = loadQueue.Count > 0 ? loadQueue[loadQueue.Count - 1] + 1 : 0;
			loadQueue.Add(queueNumber);
			yield return null;
			while (loadQueue[0] != queueNumber)
			{
				yield return null;
			}
			if( prefab != null )
			{
				Info modelInfo = SearchInfo( (int)type );
				if( modelInfo != null || ( cameraDepth == 0 && ( depth >= mParent0.Length ) || cameraDepth == 1 && ( depth >= mParent1.Length ) ) )
				{
					loadQueue.RemoveAt(0);
					--loadingModels;
					yield break;
				}
				if( prefab != null ) {
					for( int n = 0; n < num; n++ ) {
						var info = new Info();
						info.mType = (int)type;
						info.mSameIndex = n;
						info.mIsUse = false;
						switch (cameraDepth) {
						case 0:
							info.mObject = this.InstantiateChild(prefab, mParent0[depth]);
							break;
						case 1:
							info.mObject = this.InstantiateChild(prefab, mParent1[depth]);
							break;
						}
						info.mObject.SetActive(true);

						// シェーダー修正
						Renderer[] rends = info.mObject.GetComponentsInChildren<Renderer>();
						Shader curShader = null;
						foreach(Renderer rend in rends) {
							// シェーダー変更（テスト段階）
							curShader = rend.material.shader; // 現在のシェーダを取得
							rend.material.shader = Shader.Find(curShader.name); // エディタ用シェーダを設定
						}

						info.mObject.SetActive(false);

						mInfoList.Add(info);
					}
				}
			}
			// Waiting a frame before releasing the head keeps the next queued request from
			// instantiating in the same frame as this one.
			yield return null;
			loadQueue.RemoveAt(0);
			--loadingModels;
		}

		public void QueueObjectToAssetBundle( EffectType type, int depth = 1, int cameraDepth = 0, int num = 1 )
		{
			// Counted before any check, so each early return below has to undo the increment.
			++loadingModels;
			// mInfoListにすでに無いかどうか
			Info info = SearchInfo( (int)type );
			if( info != null ) {
				--loadingModels;
				return;
			}

			// 深度が取得できないなら処理しない
			if( cameraDepth == 0 && ( depth >= mParent0.Length ) ) {
				--loadingModels;
				return;
			}
			if( cameraDepth == 1 && ( depth >= mParent1.Length ) ) {
				--loadingModels;
				return;
			}

			AssetBundleManager.EffectUI.LoadEffectUI( (int)type, (prefab) => {
				// The coroutine does the instantiation, not this lambda. A null prefab is passed
				// on too, so the coroutine still decrements loadingModels.
				StartCoroutine(QueueOrLoadModel(type, depth, cameraDepth, num, prefab));
			} );
		}
		/// <summary>
		/// Describes one request for AddAssetBundlesLoadCollectAppend. path stays null until that
		/// method fills it from the bundle info, and it then serves as the key into the load
		/// results.
		/// </summary>
		public class EffectUIDataFromAssetBundle
		{
			public EffectType type;
			public int depth;
			public int cameraDepth;
			public int num;
			public string path;

			public EffectUIDataFromAssetBundle(EffectType type, int depth = 1, int cameraDepth = 0, int num = 1)
			{
				this.type = type;
				this.depth = depth;
				this.cameraDepth = cameraDepth;
				this.num = num;
				this.path = null;
			}
		}
		/// <summary>
		/// Resolves every request's bundle path first, then makes one LoadCollectAppend call and
		/// creates num copies for each request whose path appears in the results. Unlike the other
		/// loaders it does not check SearchInfo or depth, so depth must be a valid index into the
		/// parent array for cameraDepth. A type that is already pooled gets further entries, with
		/// mSameIndex starting again at 0.
		/// </summary>
		public void AddAssetBundlesLoadCollectAppend(List<EffectUIDataFromAssetBundle> list)
		{
			var paths = new List<BundleInfoModel.Param>();
			foreach (var model in list)
			{
					var param = AssetBundleManager.EffectUI.GetBundleInfoModel((int)model.type);
					model.path = param.Path;
					paths.Add(param);
			}
			Singleton<AssetBundleManager>.I.LoadCollectAppend(paths, (BundlePointers ptrs) =>
			{
				foreach (var model in list)
				{
					// Requests whose path is missing from the results are skipped without notice.
					// Two requests for the same type share a path, and both instantiate.
					if (ptrs.results.ContainsKey(model.path))
					{
						BundlePointer ptr = ptrs.results[model.path];
						// Only the first asset that LoadAll returns is used, cast to GameObject.
						GameObject prefab = (GameObject)ptr.LoadAll()[0];

						if (prefab != null)
						{
							for (int n = 0; n < model.num; n++)
							{
								var info = new Info();
								info.mType = (int)model.type;
								info.mSameIndex = n;
								info.mIsUse = false;
								switch (model.cameraDepth)
								{
									case 0:
										info.mObject = this.InstantiateChild(prefab, mParent0[model.depth]);
										break;
									case 1:
										info.mObject = this.InstantiateChild(prefab, mParent1[model.depth]);
										break;
								}
								info.mObject.SetActive(true);

								// シェーダー修正
								Renderer[] rends = info.mObject.GetComponentsInChildren<Renderer>(true);
								Shader curShader = null;
								foreach (Renderer rend in rends)
								{
									// シェーダー変更（テスト段階）
									curShader = rend.material.shader; // 現在のシェーダを取得
									rend.material.shader = Shader.Find(curShader.name); // エディタ用シェーダを設定
								}

								info.mObject.SetActive(false);

								mInfoList.Add(info);
							}
						}
					}
				}

			}, false);
		}

		public void ReleaseObject( EffectType type )
		{
			ReleaseObject( (int)type );
		}

		/// <summary>
		/// The EffectType overloads only cast to int and forward to the base class's int overloads,
		/// which supply the return value.
		/// </summary>
		public int RequestShow( EffectType type )
		{
			return RequestShow( (int)type );
		}
		public int RequestShow( EffectType type, float posx, float posy )
		{
			return RequestShow( (int)type, posx, posy );
		}
		/// <summary>
		/// This overload has no position, so it passes 0, 0 as posx and posy.
		/// </summary>
		public int RequestShow( EffectType type, bool autoHide, System.Action autoHideCallback = null )
		{
			return RequestShow( (int)type, 0, 0, autoHide, autoHideCallback );
		}
		public int RequestShow( EffectType type, float posx, float posy, bool autoHide, System.Action autoHideCallback = null )
		{
			return RequestShow( (int)type, posx, posy, autoHide, autoHideCallback );
		}
		/// <summary>
		/// sameIndex defaults to 0, the mSameIndex that every loader gives the first copy of a
		/// type.
		/// </summary>
		public void RequestHide( EffectType type, int sameIndex = 0 )
		{
			RequestHide( (int)type, sameIndex );
		}
	}
}
