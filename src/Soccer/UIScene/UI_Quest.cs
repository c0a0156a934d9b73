/*
 * Runs the quest screen. Open loads model-UI and quest sound bundles, then asks the server for the
 * current area. The reply sets the BGM, may show the Logbo popup, a tutorial jump or a news page,
 * and then LoadQuestData opens one of four views: world map, area map, stage select or event
 * quest. Moving between views mostly goes back through InitRequestArea, so views are rebuilt from
 * a fresh reply kept in requestAreaModel. Picking a stage requests phase info and starts either a
 * match chain (enemy formation, helper, deck, start, VS, in-game) or a training chain (optional
 * present pick, deck, start, training scene).
 */
using Soccer.Common;
using Soccer.UI.Dialog;
using Soccer.UI.Tutorial;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Soccer.UIScene
{
	/// <summary>
	/// Holds both 3D map objects and every quest dialog in fields. Most dialogs are destroyed and
	/// recreated rather than reused, so each Create method first tears down the dialogs that cannot
	/// coexist with its own. OnBackButton tests these fields in a fixed order to find the step that
	/// the back key should cancel.
	/// </summary>
	public class UI_Quest : UI_Scene<UI_Quest>
	{
		//------------------------------
		// Prefab
		//------------------------------

		[SerializeField] private Prefab QuestMapWorld_prefab;	// ワールド
		[SerializeField] private Prefab QuestMapBase_prefab;	// エリア
		/// <summary>
		/// Live map instances. Creating the world map destroys the area map and creating the area
		/// map destroys the world map, so only one is kept alive at a time.
		/// </summary>
		private QuestMapWorld mQuestMapWorld;
		private QuestMapBase mQuestMapBase;

		/// <summary>
		/// Map dialogs for the three map kinds. CreateWorldMapDialog, CreateBaseMapDialog and
		/// CreateEventMapDialog each destroy all three before making their own.
		/// </summary>
		private UI_WorldMapDialog mWorldMapDialog;	// ワールド用
		private UI_BaseMapDialog mBaseMapDialog;	// エリア用
		private UI_EventMapDialog mEventMapDialog;	// イベント用

		/// <summary>
		/// Dialogs of the stage-select, match and training chains. OnBackButton uses a non-null
		/// field here to find the active step.
		/// </summary>
		private UI_StageSelectDialog mStageSelectDialog;
		private UI_EventQuestDialog mEventQuestDialog;
		private UI_HelperSelectDialog mHelperSelectDialog;
		private UI_DeckStatusDialog mDeckStatusDialog;
		private UI_PlayerStatusDialog mPlayerStatusDialog;
		private UI_TrainingDeckDialog mTrainingDeckDialog;
		private UI_BaseballDeckDialog mBaseballDeckDialog;
		private UI_VSDialog mVSDialog;
		private UI_EnemyFormation mEnemyFormationDialog;
		private UI_PresentQuestSelectDialog mPresentQuestSelectDialog;

		/// <summary>
		/// Instantiated by ShowLoginBonus only when the area reply sets loginBonusUpdate, and
		/// destroyed when its popup closes.
		/// </summary>
		[SerializeField] private Prefab Logbo_prefab;	// ログボ

		//------------------------------
		// Model
		//------------------------------

		[SerializeField] Soccer.Common.AjaxQuestController.Area.Model.Param requestAreaModel;
		/// <summary>
		/// Cached server replies. LoadQuestData sets requestAreaModel above, and most area, stage
		/// and event lookups read it. OnStageSelectSubmit replaces requestPhaseInfoModel for each
		/// chosen stage, and the match and training chains read it. CreateTrainingDeckDialog fills
		/// requestTrainingMemberModel for player detail lookups. CreateWorldMap replaces
		/// requestWorldModel on each world map build.
		/// </summary>
		[SerializeField] Soccer.Common.AjaxQuestController.PhaseInfo.Model.Param requestPhaseInfoModel;
		[SerializeField] Soccer.Common.AjaxDeckController.Deck.Model.Param requestTrainingMemberModel;
		[SerializeField] Soccer.Common.AjaxQuestController.World.Model.Param requestWorldModel;

		/// <summary>
		/// Rebuilt only when a reply carries banners. Otherwise the previous list stays and is
		/// passed again to the area or event dialog.
		/// </summary>
		private List<EventBannerData> event_banner_data_list = null;	// エリア用バナーリスト

		/// <summary>
		/// Filled from phase info for training stages and passed to the training or baseball deck
		/// dialog. InitEnemyFormationDialog resets it to null on the match path.
		/// </summary>
		private TrainingTipsData mTrainingTipsData;
		/// <summary>
		/// Decks in the same order as the lists handed to the training deck dialog.
		/// OnTrainingDeckGameStart indexes it with the dialog's currentDeckIdx, so both must be
		/// filled in one pass and in the same order.
		/// </summary>
		private List<DeckData> mTrainingDeckData;
		/// <summary>
		/// Set to false when a match formation step opens and to true when a training deck step
		/// opens.
		/// </summary>
		private bool mIsTrainingMode;

		//------------------------------
		// 使用画像
		//------------------------------

		[SerializeField] private Image mStadiumBg;

		/// <summary>
		/// Helper picked in the helper dialog, or NO_HELPER_ID when the match disables helpers. It
		/// is passed to the deck status dialog and to the quick-match deck request.
		/// </summary>
		private int mHelperId;
		/// <summary>
		/// The four views that LoadQuestData can open. Values are only compared, never stored.
		/// </summary>
		private enum InitType
		{
			World = 0,
			Base = 1,
			QuestSelect = 2,
			Event = 3,
		}
		private enum LastStageState
		{
			ClearAreaToNextArea,	// エリアをクリアして、次のエリアが解放された
			ClearStageToNextStage,	// ステージをクリアして、次のステージが解放された
			CompleteArea,			// エリアコンプリートした
			CompleteStage,			// ステージコンプリートした
			ClearWorld,				// ワールドクリアした
			Normal,					// 特になし
		}

		/// <summary>
		/// Built lazily by InitEnemyFormationDialog and reused while the user moves back and forth
		/// between formation, helper and deck steps. It is set to null when the chain is cancelled
		/// back to the map, so the next stage builds it fresh from its own phase info.
		/// </summary>
		private QuestVSViewData vs_data;

		[NonSerialized] public static string CHANGE_QUEST_DATA_CONFIRM_MESSAGE = "クエスト内容を今年度版へ移行します\n昨年度版へは戻れなくなりますが\nよろしいですか？";
		/// <summary>
		/// Sentinel put in mHelperId when the helper step is skipped because the match has
		/// DisableHelper == 1.
		/// </summary>
		[NonSerialized] public static int NO_HELPER_ID = -1;

		/// <summary>
		/// The training deck list is created here so CreateTrainingDeckDialog can Clear it without
		/// a null check. The stadium background stays hidden until a match or training step turns
		/// it on.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			mTrainingDeckData = new List<DeckData>();
			mStadiumBg.enabled = false;
		}

		//------------------------------
		// 状態遷移
		//------------------------------

		public override void Open(Action<bool> onComplete)
		{
			// Restores normal game speed on entry. WaitForSeconds in ShowEffectModelUI runs on
			// scaled time and would stall at a scale of zero.
			Time.timeScale = 1f;

			// All loading runs inside the fade-out callback, so the screen stays covered. Calls
			// between LoadCollectInit and LoadCollectLoad add the model-UI and quest BGM bundles
			// to one batch. The area request starts only after that batch has loaded, and
			// onComplete is reported only after the area view has been chosen, before the fade-in
			// and tutorial setup.
			UIManager.I.UIFade.Out(() => {
                // ロードリスト初期化
                AssetBundleManager.I.LoadCollectInit();

                // モデルUI用のアセットバンドル情報登録
                AppendModelUIAssetBundle();

                // クエスト用音声をロード
                LoadQuestSound();

                AssetBundleManager.I.LoadCollectLoad((BundlePointers ptrs) =>
                    {
                        // isStartAnimCamera is true here, so a freshly built area map runs its
                        // opening camera motion on entry.
                        InitRequestArea(true, (bool ret) =>
                            {
                                Soccer.Common.Util.Action.CallOnce(ref onComplete, ret);
                                UIManager.I.UIFade.In(() => {
									UI_TutoProgQuest.Setup();
                                });
                            }
                        );
                    }
                );
            }, 0f, 0f);
		}

		/// <summary>
		/// BGM of the current map, chosen in AjaxActionReturn or CreateWorldMap. It is replayed
		/// when a step cancels back to the map, and it is handed over as OverrideBGMName before
		/// leaving for story, in-game or training, so the next entry resumes it. "bgm_003" is the
		/// fallback when neither world nor portal names one. It plays without the extra bundle load
		/// that other names get.
		/// </summary>
		private string Base_Bgm_Name = "bgm_003";

		/// <summary>
		/// The map objects are instantiated without a parent, so they are destroyed here explicitly
		/// after the base close, and the fields are cleared.
		/// </summary>
		public override void Close()
		{
			base.Close();
			if (mQuestMapWorld)
			{
				Destroy(mQuestMapWorld.gameObject);
				mQuestMapWorld = null;
			}

			if (mQuestMapBase)
			{
				Destroy(mQuestMapBase.gameObject);
				mQuestMapBase = null;
			}
		}

		/// <summary>
		/// Only adds the quest BGM set to the bundle batch that Open has already started. Loading
		/// happens at Open's LoadCollectLoad.
		/// </summary>
		private void LoadQuestSound()
		{
			SoundUtil.I.AddCollectSoundAppends(AssetBundleManager.Quest.BGM(), null);
		}

		/// <summary>
		/// Opens its own one-item batch for the bundle path "Sound_Bgm/snd_" + bgm + "_prefab",
		/// loads it and then runs the callback. For example, "bgm_010" becomes
		/// "Sound_Bgm/snd_bgm_010_prefab". Callers play the BGM only inside the callback, after its
		/// bundle has loaded.
		/// </summary>
		private void AddQuestBGM(string bgm, Action callback)
		{
			AssetBundleManager.I.LoadCollectInit();
			SoundUtil.I.AddCollectSoundAppends(new string[] { "Sound_Bgm/snd_" + bgm + "_prefab" }, null);
			AssetBundleManager.I.LoadCollectLoad((BundlePointers ptrs) =>
				{
					Soccer.Common.Util.Action.CallOnce(ref callback);
				}
			);
		}

		//------------------------------
		// 公開メソッド
		//------------------------------
		public void ShowAreaMap(int worldId, Action<bool> complete, bool worldIsEvent = false)
		{
			// If an area map already exists and worldId equals the held event world id, the call
			// completes with false and does nothing. Otherwise the world becomes the selection and
			// the area is requested with forceRebuild, so the existing area map is destroyed and
			// rebuilt for the new world.
			if (this.mQuestMapBase != null)
			{
				if (worldId == DataManager.I.SceneData.SelectEventWorldId)
				{
					Soccer.Common.Util.Action.CallOnce(ref complete, false);
					return;
				}
			}
			DataManager.I.SceneData.SelectQuestWorldId = worldId;
			InitRequestArea(true, complete, true);
		}

		//------------------------------
		// 通信に関するクラス
		//------------------------------

		// 更新
		void InitRequestArea(bool isStartAnimCamera, Action<bool> onComplete, bool forceRebuild = false)
		{
			// 隠し策戦書を見つけた場合
			if (DataManager.I.SceneData.SecretAreaTownMissionId > 0)
			{
				// Secret-mission branch. The pending mission id is read and set to 0 before the
				// request, so a later refresh takes the normal branch. World id 0 is sent;
				// AjaxActionReturn then adopts whatever world the server replies with.
				int worldId = 0;
				long missionId = DataManager.I.SceneData.SecretAreaTownMissionId;
				DataManager.I.SceneData.SecretAreaTownMissionId = 0;
				AjaxQuestController.Area.Action(
					worldId,
					missionId,
					(AjaxQuestController.Area.Model.Param result) =>
					{
						AjaxActionReturn(result, isStartAnimCamera, onComplete, forceRebuild);
					},
					(Error error) =>
					{
						// On failure the selected world is reset to 0 and the world map is built
						// instead, with an empty celebration list. Area map input is re-enabled in
						// case that map still exists.
						DataManager.I.SceneData.SelectQuestWorldId = 0;
						CreateWorldMap(
							onComplete,
							new List<ModelUIManager.ModelType>()
						);
						InputEnableQuestMapBase();
					}
				);
			}
			else
			{
				// Normal branch: asks for the selected world with no mission id. The error
				// handling matches the secret branch.
				int worldId = DataManager.I.SceneData.SelectQuestWorldId;
				long missionId = 0;
				AjaxQuestController.Area.Action(
					worldId,
					missionId,
					(AjaxQuestController.Area.Model.Param result) =>
					{
						AjaxActionReturn(result, isStartAnimCamera, onComplete, forceRebuild);
					},
					(Error error) =>
					{
						DataManager.I.SceneData.SelectQuestWorldId = 0;
						CreateWorldMap(
							onComplete,
							new List<ModelUIManager.ModelType>()
						);
						InputEnableQuestMapBase();
					}
				);
			}
		}

		// 30年4月以降バージョン
		private void AjaxActionReturn(AjaxQuestController.Area.Model.Param result, bool isStartAnimCamera, Action<bool> onComplete, bool forceRebuild = false)
		{
			// Unity overloads == so that a destroyed component compares equal to null. A reply
			// that arrives after the scene was closed is dropped here.
			if (this == null) return;
			// The server's world and portal become the selection, which replaces the 0 sent by the
			// secret-mission branch.
			DataManager.I.SceneData.SelectQuestWorldId = result.questWorld.Id;
			DataManager.I.SceneData.SelectQuestPortal = result.questWorld.PortalId;

			// BGM precedence: a one-shot OverrideBGMName from SceneData wins and is cleared after
			// use. Next comes the world's BgmName, then the BgmName of the portal matching the
			// world's PortalId, then bgm_003. Example: returning from a match with override
			// "bgm_020" plays that name even if the world names another.
			if (string.IsNullOrEmpty(DataManager.I.SceneData.OverrideBGMName) == true)
			{
				// ワールドにBGMが設定されている場合は、エリア設定をオーバーライドする
				if (result.questWorld != null && string.IsNullOrEmpty(result.questWorld.BgmName) == false)
				{
					Base_Bgm_Name = result.questWorld.BgmName;
				}
				else
				{
					// ポータルにBGMが設定されている場合はそちら設定選択、何もない場合はデフォルト
					QuestPortalModelAbstract.Param portalInfo =
						result.questPortals.Find(
						(p) =>
						{
							return p.Id == result.questWorld.PortalId;
						});
					if (portalInfo != null && string.IsNullOrEmpty(portalInfo.BgmName) == false)
					{
						Base_Bgm_Name = portalInfo.BgmName;
					}
					else
					{
						Base_Bgm_Name = "bgm_003";
					}
				}
			}
			else
			{
				Base_Bgm_Name = DataManager.I.SceneData.OverrideBGMName;
				DataManager.I.SceneData.OverrideBGMName = string.Empty;	// クリアしておく
			}
			// A name other than the default needs its bundle loaded first, so InitQuestData waits
			// for AddQuestBGM's callback. The default name goes straight on.
			if (Base_Bgm_Name != "bgm_003")
			{
				AddQuestBGM(Base_Bgm_Name, () =>
					{
						InitQuestData(result, isStartAnimCamera, onComplete, forceRebuild);
					}
				);
			}
			else
			{
				InitQuestData(result, isStartAnimCamera, onComplete, forceRebuild);
			}
		}

		/// <summary>
		/// Stores the new-event count and runs the Logbo step if flagged, then starts the BGM and
		/// routes the user. A tutorial play stage id leads to a training scene through a tutorial
		/// match request. A tutorial story stage id leads to the story scene. Otherwise the quest
		/// view loads, after the news web view when the Logbo popup was shown or the reply has
		/// unconfirmed news. The play stage id is tested first, so it wins when both ids are set.
		/// </summary>
		private void InitQuestData(Soccer.Common.AjaxQuestController.Area.Model.Param result, bool isStartAnimCamera, Action<bool> onComplete, bool forceRebuild = false)
		{
			DataManager.I.SceneData.SelectQuestNewEventCount = result.newEventCount;

			ShowLoginBonus(
				result,
				(bool showLogbo) =>
				{
					SoundUtil.I.CallBgm(Base_Bgm_Name);

					if (result.tapPassPlayQuestStageId > 0)
					{
						// チュートリアルで使用するおしゃべりクエスト
						DataManager.I.SceneData.SelectQuestStageId = result.tapPassPlayQuestStageId;
						DataManager.I.SceneData.SelectEventPresentId = 0;

						// クエスト表示
						DataManager.I.SceneData.QuestTopWorldMap = true;

						// The returned match model is stored in SceneData first.
						// ChangeTrainingScene then picks the scene from the training type of that
						// stored match.
						AjaxTutorialController.PuniconMatch.Action(
							result.tapPassPlayQuestStageId,
							(GameMatchModel.Param puniModel) =>
							{
								DataManager.I.SceneData.GameMatchModel = puniModel;
								QuestTrainingSetModelAbstract.Param trainingSetInfo = DataManager.I.SceneData.GameMatchModel.training.questTrainingSet;
								ChangeTrainingScene(trainingSetInfo.TrainingType);
							},
							(Error error) =>
							{
								// A failed tutorial match request shows the server message and
								// then changes to the Quest scene again.
								UIManager.I.UIDialog.Show(error.message, () =>
									{
										SceneManager.I.ChangeScene(SceneManager.Scene.Quest, true, false);
									}
								);
							}
						);
					}
					else if (result.tapPassStoryQuestStageId > 0)
					{
						// おしゃべり編最後に使用するストーリー
						DataManager.I.SceneData.SelectQuestStageId = result.tapPassStoryQuestStageId;
						DataManager.I.SceneData.ScenarioSettingId = result.tapPassStoryScenarioSettingId;
						DataManager.I.SceneData.IsTutoEvent = true;
						SceneManager.I.ChangeScene(SceneManager.Scene.Story, false, false);
					}
					else
					{
						// showLogbo is true only when the Logbo popup was shown in this pass.
						if (showLogbo || result.isUnconfirmedNews)
						{
							UI_WebViewDialog.ShowNoticeWebView("news/show", () =>
							{
								LoadQuestData(result, isStartAnimCamera, onComplete, forceRebuild);

							});
						}
						else
						{
							LoadQuestData(result, isStartAnimCamera, onComplete, forceRebuild);
						}
					}
				}
			);
		}

		/// <summary>
		/// ログボ表示
		/// </summary>
		/// <param name="res">学園情報</param>
		/// <param name="callback">コールバック</param>
		private void ShowLoginBonus(AjaxQuestController.Area.Model.Param res, Action<bool> callback)
		{
			// When a login-bonus update is flagged, both maps are hidden and destroyed before the
			// Logbo instance appears. The callback gets true once the popup closes, after the
			// instance is destroyed. Otherwise the callback gets false at once. InitQuestData uses
			// the true result to open the news page.
			if (res.loginBonusUpdate == true)
			{
				SetQuestObjVisible(false);
				DestroyQuestMapBase();
				DestroyQuestMapWorld();

				GameObject mLogboGo = Instantiate(Logbo_prefab.gameObject);
				Logbo logbo = mLogboGo.GetComponentInChildren<Logbo>();
				logbo.Open(res, () =>
					{
						UnityEngine.Object.Destroy(mLogboGo);
						Soccer.Common.Util.Action.CallOnce(ref callback, true);
						SetQuestObjVisible(true);
					}
				);
			}
			else
			{
				Soccer.Common.Util.Action.CallOnce(ref callback, false);
			}
		}

		// 表示状態に呼応したQuestデータをロードして生成する
		private void LoadQuestData(Soccer.Common.AjaxQuestController.Area.Model.Param result, bool isStartAnimCamera, Action<bool> onComplete, bool forceRebuild)
		{
			// The view switch runs inside a fade-out. UIFade.In at the end is called right after
			// the view is chosen, without waiting for the asynchronous world or area builds to
			// finish.
			UIManager.I.UIFade.Out(() =>
				{
					UIManager.I.SetDisplayFooter(true);
					UIManager.I.SetDisplayScreenTap(true);

					// Default view if no branch below picks another.
					InitType mInitType = InitType.Base;
					// The reply becomes the area model that later area, stage and event lookups
					// read, until the next area request replaces it.
					requestAreaModel = result;

					// ワールドマップかエリアマップを判別
					if (result.worldEventType == 1)
					{
						// イベントマップはマップのIDを保持しておく
						DataManager.I.SceneData.SelectEventWorldId = result.questWorld.Id;
					}
					else
					{
						// Any world event type other than 1 sets the held event world id to -1.
						// ShowAreaMap compares against this value.
						DataManager.I.SceneData.SelectEventWorldId = -1;
					}

					// 各エリアのバナーリスト
					if (result.banners != null)
					{
						// The list is rebuilt from scratch only when banners are present.
						event_banner_data_list = new List<EventBannerData>();
						foreach (BannerModel.Param banner in result.banners)
						{
							event_banner_data_list.Add(new EventBannerData(banner));
						}
					}

					// インゲーム終了して戻ってくる時かどうか判定
					QuestStageModel.Param selectStage =
						GetQuestStage(DataManager.I.SceneData.SelectQuestStageId);

					// Celebration model types for the map to show. At most one is added, chosen by
					// the first progress flag that matches.
					List<ModelUIManager.ModelType> models = new List<ModelUIManager.ModelType>();

					// 表示状態を判定

					if (DataManager.I.SceneData.isCallFromEventBanner || DataManager.I.SceneData.SelectQuestEventId > 0)
					{
						// An event-banner entry or a pending event id takes precedence, so in the
						// event branch the server's progress flags are not read.
						mInitType = InitType.Event;
					}
					else
					{
						//　エリアマップ表示
						LastStageState mLastState;
						// Progress flags are tested in a fixed order: world complete, world
						// cleared, area complete, new area opened or area cleared, new secret
						// area. The first one that matches wins. Example: compWorld 1 together
						// with clearedArea 1 gives the World view with the Complete model.
						// World-level results go back to the world map; area-level results rebuild
						// the area map.
						if (requestAreaModel.compWorld > 0)
						{
							mInitType = InitType.World;
							models.Add(ModelUIManager.ModelType.Complete);
							mLastState = LastStageState.CompleteArea;
						}
						else if (requestAreaModel.clearedWorld > 0)
						{
							mInitType = InitType.World;
							models.Add(ModelUIManager.ModelType.Clear);
							mLastState = LastStageState.ClearAreaToNextArea;
						}
						else if (requestAreaModel.compArea > 0)
						{
							mInitType = InitType.Base;
							models.Add(ModelUIManager.ModelType.Complete);
							mLastState = LastStageState.CompleteStage;
						}
						else if (requestAreaModel.openNewArea > 0 || requestAreaModel.clearedArea > 0)
						{
							mInitType = InitType.Base;
							models.Add(ModelUIManager.ModelType.Clear);
							mLastState = LastStageState.ClearStageToNextStage;
						}
						else if (requestAreaModel.openNewSecretAreaId > 0)
						{
							mInitType = InitType.Base;
							mLastState = LastStageState.ClearStageToNextStage;
						}
						else
						{
							// 攻略から戻るときはここに来る
							if (DataManager.I.SceneData.QuestTopWorldMap)
							{
								// No progress event. QuestTopWorldMap returns to the world map.
								// QuestTopAreaMap, or a stored stage id not found in this area,
								// opens stage select for a pending area id, or the area map if
								// none is pending. Otherwise stage select reopens at the stage
								// last played.
								mInitType = InitType.World;
							}
							else if (DataManager.I.SceneData.QuestTopAreaMap || selectStage == null)
							{
								if (DataManager.I.SceneData.SelectQuestAreaId > 0)
									mInitType = InitType.QuestSelect;
								else
									mInitType = InitType.Base;
							}
							else
							{
								mInitType = InitType.QuestSelect;
							}
							mLastState = LastStageState.Normal;
						}
					}

					// ワールド戻りフラグをクリアする
					DataManager.I.SceneData.QuestTopWorldMap = false;
					// The return flags are one-shot: they are cleared on every path, so the next
					// entry decides afresh.
					DataManager.I.SceneData.QuestTopAreaMap = false;

					// ロードリスト初期化
					AssetBundleManager.I.LoadCollectInit();

					// Starts the batch that the chosen view's setup registers bundles into; it is
					// loaded after the switch.
					switch (mInitType)
					{
						case InitType.World:
							{
								// A forced portal is applied only if it appears in the reply's
								// portal list, and it is cleared either way.
								if (DataManager.I.SceneData.ForceQuestPortal > 0)
								{
									if (result.questPortals.Find((p) => { return p.Id == DataManager.I.SceneData.ForceQuestPortal; }) != null)
									{
										DataManager.I.SceneData.SelectQuestPortal = DataManager.I.SceneData.ForceQuestPortal;
									}

									DataManager.I.SceneData.ForceQuestPortal = 0;
								}

								CreateWorldMap(
									onComplete,
									models,
                                    DataManager.I.SceneData.SelectQuestPortal
								);
								InputEnableQuestMapBase();
							}
							break;

						// isABInit is true because the batch opened above is still collecting.
						// isNew marks a newly opened area, and the secret area id lets the map
						// reveal that area.
						case InitType.Base:
							{
								// エリアマップ生成
								CreateBaseMap(
									true,
									requestAreaModel.openNewArea > 0,
									isStartAnimCamera,
									onComplete,
									requestAreaModel.openNewSecretAreaId,
									models,
									forceRebuild);

								InputEnableQuestMapBase();
							}
							break;

						// A pending SelectQuestAreaId opens that area and is then consumed.
						// Without one, selectStage is not null here, because the fallback branch
						// chooses QuestSelect with an unknown stage only when an area id is
						// pending.
						case InitType.QuestSelect:
							{
								InputEnableQuestMapBase();
								if (DataManager.I.SceneData.SelectQuestAreaId > 0)
								{
									OpenStageSelectDialog(DataManager.I.SceneData.SelectQuestAreaId);
									DataManager.I.SceneData.SelectQuestAreaId = 0;
								}
								else
								{

									OpenStageSelectDialog(selectStage);
								}
								// This view has no asynchronous build, so completion is reported
								// at once.
								Soccer.Common.Util.Action.CallOnce(ref onComplete, true);
							}
							break;
						case InitType.Event:
							{
								// The event dialog sits over the area map, so map input is
								// switched off. The banner flag is consumed. A pending event id
								// opens that event; otherwise the default event list opens.
								InputDisableQuestMapBase();

								DataManager.I.SceneData.isCallFromEventBanner = false;
								if (DataManager.I.SceneData.SelectQuestEventId > 0)
								{
									CreateEventQuestDialog(DataManager.I.SceneData.SelectQuestEventId);
								}
								else
								{
									CreateEventQuestDialog();
								}
								Soccer.Common.Util.Action.CallOnce(ref onComplete, true);
							}
							break;
					}
					// Loads whatever the chosen branch registered. Nothing here waits for this
					// load to finish.
					AssetBundleManager.I.LoadCollectLoad(
						(BundlePointers ptrs) =>
						{
						}
					);

					UIManager.I.UIFade.In();
				}, 0f, 0f);
		}
		/// <summary>
		/// Shows or hides every map object and map or stage dialog together. Canvas-based dialogs
		/// are toggled through Canvas.enabled, so they keep their state while hidden. Used to hide
		/// the map behind full-screen steps (Logbo, enemy formation, training deck) and to restore
		/// it when those steps are cancelled.
		/// </summary>
		public void SetQuestObjVisible(bool isShow)
		{
			if (mQuestMapWorld != null)
				mQuestMapWorld.SetVisible(isShow);
			if (mQuestMapBase != null)
				mQuestMapBase.SetVisible(isShow);
			if (mBaseMapDialog != null)
				mBaseMapDialog.GetComponent<Canvas>().enabled = isShow;
			if (mWorldMapDialog != null)
				mWorldMapDialog.GetComponent<Canvas>().enabled = isShow;
			if (mEventMapDialog != null)
				mEventMapDialog.GetComponent<Canvas>().enabled = isShow;

			if (mStageSelectDialog != null)
				mStageSelectDialog.SetVisible(isShow);
			if (mEventQuestDialog != null)
				mEventQuestDialog.GetComponent<Canvas>().enabled = isShow;
		}
		#region ワールドマップ用

		/// <summary>
		/// Requests the world list for a portal, where -1 means the selected one. The reply is kept
		/// in requestWorldModel and the server's current portal becomes the selection. In both BGM
		/// branches the order is dialog, then map, then data, because InitWorldMapData hands data
		/// to the map object created just before it. onComplete and models may be null, as in the
		/// fiscal-year switch.
		/// </summary>
		void CreateWorldMap(Action<bool> onComplete, List<ModelUIManager.ModelType> models, int portalId = -1)
		{
			if( portalId < 0 ){
				portalId = DataManager.I.SceneData.SelectQuestPortal;
			}
			AjaxQuestController.World.Action(
				(AjaxQuestController.PortalId)portalId,
				(AjaxQuestController.World.Model.Param result)=>{
					// UI_Questはレスポンス毎にシーンの一部を再生成しているので今回はこの対応でキャッシュされているデータを使い続けるようにする
					this.requestWorldModel = result;
					DataManager.I.SceneData.SelectQuestPortal = result.currentQuestPortal;
					QuestPortalModelAbstract.Param portalInfo = result.questPortals.Find(
						(p) =>
						{
							return p.Id == result.currentQuestPortal;
						});
					// A missing portal, an empty name or bgm_003 falls back to the default, which
					// plays without a bundle load. Any other portal BGM is loaded first through
					// AddQuestBGM.
					if (portalInfo == null || string.IsNullOrEmpty(portalInfo.BgmName) == true || portalInfo.BgmName == "bgm_003")
					{
						Base_Bgm_Name = "bgm_003";
						SoundUtil.I.CallBgm(Base_Bgm_Name);

						CreateWorldMapDialog();
						CreateQuestMapWorld();
						InitWorldMapData(onComplete, models);
					}
					else
					{
						Base_Bgm_Name = portalInfo.BgmName;
						AddQuestBGM(Base_Bgm_Name, () =>
						{
							SoundUtil.I.CallBgm(Base_Bgm_Name);

							CreateWorldMapDialog();
							CreateQuestMapWorld();
							InitWorldMapData(onComplete, models);
						});
					}
				},
				null,
				null
			);
		}

		// ワールド用ダイアログ生成
		void CreateWorldMapDialog()
		{
			// The header is hidden on the world map. All three map dialogs are destroyed before
			// the world dialog is created, so a stale area or event dialog cannot remain under it.
			UIManager.I.SetDisplayHeader(false);
			mStadiumBg.enabled = false;

			if (mWorldMapDialog != null)
			{
				Destroy(mWorldMapDialog.gameObject);
			}

			if (mBaseMapDialog != null)
			{
				Destroy(mBaseMapDialog.gameObject);
			}

			if (mEventMapDialog != null)
			{
				Destroy(mEventMapDialog.gameObject);
			}

			mWorldMapDialog = UIManager.I.CreateDialog<UI_WorldMapDialog>(ResourceInfo.UI.QuestDialog.CreateWorldMapDialog());
			mWorldMapDialog.onShiftThisFiscalYear = this.OnWorldMapShiftThisFiscalYear;
			mWorldMapDialog.onPreSelect = this.OnWorldMapPreSelectBaseMap;
			// Taps in the world dialog and on the 3D world map go to the same handlers, and both
			// open the chosen world as a normal world.
			mWorldMapDialog.onSelect = (QuestWorldNodeData d) => { this.OnWorldMapSelectBaseMap(d, false); };

			mWorldMapDialog.Open();
		}

		/// <summary>
		/// ワールド用情報初期化
		/// </summary>
		void InitWorldMapData(Action<bool> onComplete, List<ModelUIManager.ModelType> models)
		{
			// True when the reply lists any portal other than the selected one, so there is
			// another portal to switch to. With only one portal, or a null list, it stays false.
			bool isThisYear = false;
			if (requestWorldModel.questPortals != null)
			{
				isThisYear =
					requestWorldModel.questPortals.Find((p) => { return p.Id != DataManager.I.SceneData.SelectQuestPortal; }) != null ?
					true : false;
			}

			// 表示用データ生成
			List<QuestWorldNodeData> mWorldList = new List<QuestWorldNodeData>();

			// サーバデータから取得したワールドリストをUI表示用のデータに格納する
			for (int i = 0; i < requestWorldModel.questWorlds.Count; i++)
			{
				// One display node per server world, in server order.
				QuestWorldNodeData dat = new QuestWorldNodeData(requestWorldModel.questWorlds[i]);
				mWorldList.Add(dat);
			}

			// サーバデータから取得した各ワールドの進行状態のリストをUI表示用のデータに格納する
			for (int i = 0; i < requestWorldModel.userQuestWorlds.Count; i++)
			{
				// Each user progress record is matched to its node by world id, so worlds without
				// a record keep the node's default progress and rates. Status values 0 to 3 map to
				// New, Work, Clear and Complete; any other value leaves progress as it was.
				UserQuestWorldModelAbstract.Param info = requestWorldModel.userQuestWorlds[i];

				for (int j = 0; j < mWorldList.Count; j++)
				{
					if (mWorldList[j].id == info.QuestWorldId)
					{
						// 各ワールドの進行状態をリストに格納する
						switch (info.Status)
						{
							case 0:
								mWorldList[j].progress = QuestWorldNodeData.Progress.New;
								break;
							case 1:
								mWorldList[j].progress = QuestWorldNodeData.Progress.Work;
								break;
							case 2:
								mWorldList[j].progress = QuestWorldNodeData.Progress.Clear;
								break;
							case 3:
								mWorldList[j].progress = QuestWorldNodeData.Progress.Complete;
								break;
						}
						// 全ワールドの進行状態（ワールククリア率）
						mWorldList[j].clearRateOnNormal = Mathf.RoundToInt(info.StageCompCount * 100 / info.StageCount);
						// The multiply and divide are integer operations, so the percentage is
						// truncated before RoundToInt. For example, 7 completed of 12 stages gives
						// 700 / 12 = 58.
						mWorldList[j].clearRateOnHard = Mathf.RoundToInt(info.StageCompCount * 100 / info.StageCount);
					}
				}
			}

			// Both inits depend on the world dialog existing. mQuestMapWorld was created just
			// before in CreateWorldMap. Dialog and map both focus on the team remembered for the
			// current portal. hasAnotherPortalNew comes from the last area reply, not from the
			// world reply.
			if (mWorldMapDialog != null)
			{
				// ダイアログ側初期化
				mWorldMapDialog.Init(
					DataManager.I.SceneData.GetSelectQuestTeamIdForPortal(DataManager.I.SceneData.SelectQuestPortal),
					isThisYear,
					this.requestWorldModel.openNewWorld,
					mWorldList,
					DataManager.I.SceneData.SelectQuestPortal,
					this.requestAreaModel.hasAnotherPortalNew > 0
				);

				// データ受け渡し
				mQuestMapWorld.Init(
					mWorldList,
					DataManager.I.SceneData.GetSelectQuestTeamIdForPortal(DataManager.I.SceneData.SelectQuestPortal),
					requestWorldModel.currentQuestPortal,
					requestWorldModel.person,
					requestWorldModel.openNewWorld,
					onComplete,
					models
				);
			}
		}

		// ワールドマップ生成
		void CreateQuestMapWorld()
		{
			// Destroys the area map, then instantiates the world map only if none exists and wires
			// its taps to the world dialog's handlers. An existing map only gets input back.
			// UI_TutoProgQuest.Build runs only when a new map is instantiated.
			DestroyQuestMapBase();

			if (mQuestMapWorld == null)
			{
				GameObject mQuestMapWorldGo = Instantiate(QuestMapWorld_prefab.gameObject);
				// チュートリアル生成
				UI_TutoProgQuest.Build();
				if (mQuestMapWorldGo)
				{
					mQuestMapWorld = mQuestMapWorldGo.GetComponent<QuestMapWorld>();
					mQuestMapWorld.onSelectStage = (QuestWorldNodeData d) => { this.OnWorldMapSelectBaseMap(d, false); };
					mQuestMapWorld.onPreSelectStage = this.OnWorldMapPreSelectBaseMap;
					mQuestMapWorld.InputEnable();
				}
			}
			else
			{
				mQuestMapWorld.InputEnable();
			}
		}

		void InputEnableQuestMapWorld()
		{
			if (mQuestMapWorld != null)
				mQuestMapWorld.InputEnable();
		}

		void InputDisableQuestMapWorld()
		{
			if (mQuestMapWorld != null)
				mQuestMapWorld.InputDisable();
		}

		/// <summary>
		/// The field is not cleared. Unity's == null on a destroyed object becomes true only after
		/// destruction finishes at the end of the frame, so a null check in the same frame still
		/// sees the old map.
		/// </summary>
		void DestroyQuestMapWorld()
		{
			if (mQuestMapWorld != null)
				Destroy(mQuestMapWorld.gameObject);
		}

		// ワールド上部、今シーズン／前シーズにボタン押下時。
		void OnWorldMapShiftThisFiscalYear()
		{
			// Switches to the first portal in the reply whose id differs from the selected one,
			// and rebuilds the world map for it with no completion callback or models. The team
			// selection is reset to 0 so the new portal does not inherit the old team.
			if (requestWorldModel != null && requestWorldModel.questPortals != null)
			{
				for (int i = 0; i < requestWorldModel.questPortals.Count; ++i)
				{
					DataManager.I.SceneData.SelectQuestTeamId = 0;
					if (requestWorldModel.questPortals[i].Id != DataManager.I.SceneData.SelectQuestPortal)
					{
						CreateWorldMap(null, null, requestWorldModel.questPortals[i].Id);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Keeps the world dialog and the 3D map in step. A pick from the top menu moves the map's
		/// focus to that team; a pick on the map pre-selects it in the dialog.
		/// </summary>
		void OnWorldMapPreSelectBaseMap(int team_id, bool from_menu)
		{
			if (from_menu)
			{	// 上部メニュー経由
				this.mQuestMapWorld.ForcusTarget(team_id);
			}
			else
			{	// シミュレータ経由
				this.mWorldMapDialog.PreSelectBaseMap(team_id);
			}
		}

		/// <summary>
		/// Stores the chosen world, and its team for normal worlds, and flags a return to the area
		/// map. It clears the selected area so the area map starts at the user's last played area,
		/// then closes the world dialog and requests the area with no completion callback.
		/// LoadQuestData then opens the area map unless a progress flag or a pending area id leads
		/// elsewhere.
		/// </summary>
		void OnWorldMapSelectBaseMap(QuestWorldNodeData select_data, bool worldIsEvent)
		{
			if (worldIsEvent)
			{
				DataManager.I.SceneData.SelectEventWorldId = select_data.id;
			}
			else
			{
				// ワールドID
				DataManager.I.SceneData.SelectQuestWorldId = select_data.id;
				DataManager.I.SceneData.SelectQuestTeamId = select_data.teamId;
			}


			DataManager.I.SceneData.QuestTopAreaMap = true;
			DataManager.I.SceneData.SelectAreaId = 0;

			UIManager.I.SetDisplayHeader(true);

			if (mWorldMapDialog != null)
			{
				mWorldMapDialog.Close();
			}

			DataManager.I.SceneData.QuestTopAreaMap = true;
			InitRequestArea(true, null);
		}

		#endregion

		#region エリアマップ用

		// エリアマップ生成
		void CreateBaseMap(
			bool isABInit,
			bool isNew,
			bool isStartAnimCamera,
			Action<bool> onComplete,
			int openSecretNumber,
			List<ModelUIManager.ModelType> models = null,
			bool forceRebuild = false
		)
		{
			// ダイアログとモデル生成

			if (requestAreaModel.worldEventType == 0) // 通常のクエストの場合
			{
				// Event type 0 gets the normal area dialog and any other type gets the event map
				// dialog. InitAreaMapDialog tests the same field, so it fills the dialog made
				// here.
				CreateBaseMapDialog();
			}
			else
			{
				CreateEventMapDialog();
			}
			// The map object is built or reused between creating the dialog and filling it. The
			// dialog is filled from the same requestAreaModel as the map.
			CreateQuestMapBase(isABInit, isStartAnimCamera, isNew, onComplete, openSecretNumber, models, forceRebuild);

			// 各ダイアログ用に生成したオブジェクトにデータをセットする
			InitAreaMapDialog();
		}

		/// <summary>
		///  エリア用ダイアログ生成
		/// </summary>
		void CreateBaseMapDialog()
		{
			// The header is shown on the area map. The normal dialog wires back, difficulty,
			// fiscal-year and stage taps; the event variant below wires only back and stage taps.
			UIManager.I.SetDisplayHeader(true);
			mStadiumBg.enabled = false;

			if (mBaseMapDialog != null)
			{
				Destroy(mBaseMapDialog.gameObject);
			}
			if (mWorldMapDialog != null)
			{
				Destroy(mWorldMapDialog.gameObject);
			}
			if (mEventMapDialog != null)
			{
				Destroy(mEventMapDialog.gameObject);
			}

			mBaseMapDialog = UIManager.I.CreateDialog<UI_BaseMapDialog>(ResourceInfo.UI.QuestDialog.CreateBaseMapDialog());
			mBaseMapDialog.onBack = this.OnBaseMapCancel;
			mBaseMapDialog.onChangeDifficult = this.OnBaseMapChangeDifficult;
			mBaseMapDialog.onShiftThisFiscalYear = this.OnBaseMapShiftThisFiscalYear;
			mBaseMapDialog.onSelectStage = this.OnBaseMapSelectStage;
			mBaseMapDialog.Open();
		}

		/// <summary>
		/// イベントエリア用ダイアログ生成
		/// </summary>
		void CreateEventMapDialog()
		{
			UIManager.I.SetDisplayHeader(true);
			mStadiumBg.enabled = false;

			if (mBaseMapDialog != null)
			{
				Destroy(mBaseMapDialog.gameObject);
			}
			if (mWorldMapDialog != null)
			{
				Destroy(mWorldMapDialog.gameObject);
			}
			if (mEventMapDialog != null)
			{
				Destroy(mEventMapDialog.gameObject);
			}

			mEventMapDialog = UIManager.I.CreateDialog<UI_EventMapDialog>(ResourceInfo.UI.QuestDialog.CreateEventMapDialog());
			mEventMapDialog.onBack = this.OnBaseMapCancel;
			mEventMapDialog.onSelectStage = this.OnBaseMapSelectStage;
			mEventMapDialog.Open();
		}

		// クエストのモデル用生成とダイアログ初期化と非ダイアログ用初期化
		private void CreateQuestMapBase(
			bool isABInit,
			bool isStartAnimCamera = true,
			bool isNew = false,
			Action<bool> complete = null,
			int openSecretNumber = 0,
			List<ModelUIManager.ModelType> models = null,
			bool forceRebuild = false
		)
		{
			//ワールドマップ削除
			DestroyQuestMapWorld();

			// A forced rebuild destroys the area map and clears the field directly. Destroy is
			// deferred to the end of the frame, so without clearing, the null check below would
			// reuse the dying map. Unused assets are then unloaded and a GC is run so the previous
			// world's assets are freed before the new map loads.
			if (forceRebuild)
			{
				DestroyQuestMapBase();
				mQuestMapBase = null;
				Resources.UnloadUnusedAssets();
				GC.Collect();

			}

			// Only a new instance gets data. A reused map keeps its current state and just gets
			// input back.
			if (mQuestMapBase == null)
			{
				GameObject mQuestMapBaseGo = Instantiate(QuestMapBase_prefab.gameObject);

				if (mQuestMapBaseGo)
				{
					mQuestMapBase = mQuestMapBaseGo.GetComponent<QuestMapBase>();
					mQuestMapBase.onSelectStage = this.OnBaseMapSelectStage;

					// When isABInit is true, the caller already has a batch open, so data
					// registers into it. When false, this method opens and loads its own batch
					// around the init.
					if (isABInit)
					{
						InitAreaMapModelData(models, openSecretNumber, isStartAnimCamera, complete, isNew);
					}
					else
					{
						AssetBundleManager.I.LoadCollectInit();
						InitAreaMapModelData(models, openSecretNumber, isStartAnimCamera, complete, isNew);
						AssetBundleManager.I.LoadCollectLoad(
							(BundlePointers ptr) =>
							{
							})
						;
					}
					mQuestMapBase.InputEnable();
				}
			}
			else
			{
				mQuestMapBase.InputEnable();
			}
		}

		// 戻ってきたときなどにエリアデータを初期化する
		private void InitAreaMapModelData(List<ModelUIManager.ModelType> models, int openSecretNumber, bool isStartAnimCamera = true, Action<bool> complete = null, bool isNew = false)
		{
			// Builds area nodes and a start index. The world's team is recorded both as the
			// current team and as the team remembered for this portal, which the world map reads
			// back later. Everything is then handed to the map object.
			List<QuestAreaNodeData> mAreaList = CreateQuestAreaNodeData();
			int mStageIndex = SearchQuestAreaStartIndexFromAreaId(mAreaList);

			DataManager.I.SceneData.SelectQuestTeamId = requestAreaModel.questWorld.TeamId;
			DataManager.I.SceneData.SetSelectQuestTeamIdForPortal(
				DataManager.I.SceneData.SelectQuestPortal,
													  requestAreaModel.questWorld.TeamId);

			mQuestMapBase.Init(

				requestAreaModel.questWorld,
				requestAreaModel.questWorld.AssetBundleDirectoryName,
				requestAreaModel.questWorld.PortalId,
				mAreaList,
				mStageIndex,
				requestAreaModel.person,
				openSecretNumber,
				models,
				requestAreaModel.tapItemObjects,
				requestAreaModel.userTapItemObjects,
				isStartAnimCamera,
				complete,
				isNew
			);

			mQuestMapBase.InputEnable();
		}

		/// <summary>
		/// 各ダイアログ用に生成したオブジェクトにデータをセットする
		/// </summary>
		private void InitAreaMapDialog()
		{
			UIManager.I.SetDisplayHeader(true);

			// This node list is built separately from the one passed to the map, but both come
			// from the same requestAreaModel, so they match.
			List<QuestAreaNodeData> mAreaList = CreateQuestAreaNodeData();
			int mStageIndex = SearchQuestAreaStartIndexFromAreaId(mAreaList);
			string mNameDrawString = requestAreaModel.questWorld.NameInAreaView;

			if (requestAreaModel.worldEventType == 0) // 通常のクエストの場合
			{
				mBaseMapDialog.Init(
					DataManager.I.SceneData.SelectQuestTeamId,
					mNameDrawString,
					requestAreaModel.questWorld.PortalId,
					mAreaList,
					this.event_banner_data_list,
					this.requestAreaModel.hasAnotherPortalNew > 0
				);
			}
			else
			{
				mEventMapDialog.Init(
					mNameDrawString,
					mAreaList,
					this.event_banner_data_list,
					this.OnEventMapClose
				);
			}
		}

		/// <summary>
		/// 選択中のエリアIDから該当ステージ
		/// </summary>
		/// <returns></returns>
		private int SearchQuestAreaStartIndexFromAreaId(List<QuestAreaNodeData> nodeList)
		{
			// Start area priority: first the area the user last tapped (SelectAreaId), then the
			// area of the user's recorded stage status, else index 0. The node's index is
			// returned, not the area id. Example: SelectAreaId 0 and status area 305, whose node
			// has index 3, returns 3.
			int mStageIndex = 0;
			QuestAreaNodeData mSelectivevQuestAreaNodeData = null;

			int selectAreaId = DataManager.I.SceneData.SelectAreaId;
			if (selectAreaId > 0)
			{
				mSelectivevQuestAreaNodeData = nodeList.Find((m) => { return m.id == selectAreaId; });
			}

			if (mSelectivevQuestAreaNodeData == null && requestAreaModel != null)
			{
				UserQuestStageStatusModelAbstract.Param userParam = this.requestAreaModel.userQuestStageStatus;

				if (userParam != null)
				{
					mSelectivevQuestAreaNodeData = nodeList.Find((m) => { return m.id == userParam.QuestAreaId; });
				}
			}


			if (mSelectivevQuestAreaNodeData != null)
			{
				mStageIndex = mSelectivevQuestAreaNodeData.index;
			}

			return mStageIndex;
		}

		/// <summary>
		/// サーバーから取得したクエストエリア分情報を元に、ダイアログ側で使用できる表示用リストを生成し返却する。
		/// </summary>
		/// <returns></returns>
		List<QuestAreaNodeData> CreateQuestAreaNodeData()
		{
			// One node per server area, in server order, with i passed as its index and progress
			// worked out from the user's stage records.
			List<QuestAreaNodeData> mAreaList = new List<QuestAreaNodeData>();

			for (int i = 0; i < requestAreaModel.questAreas.Count; i++)
			{
				// ダイアログ用のクエスト情報
				QuestAreaModelAbstract.Param param = requestAreaModel.questAreas[i];
				// ダイアログ表示用
				var mQuestAreaNodeData = new QuestAreaNodeData(i, param);
				//進行状態初期化
				mQuestAreaNodeData.progress = CalcQuestAreaProgress(mQuestAreaNodeData.id);
				mAreaList.Add(mQuestAreaNodeData);
			}
			return mAreaList;
		}

		/// <summary>
		/// ステージに対してのプレイ状況から該当の進行状態を決定する
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		QuestAreaNodeData.Progress CalcQuestAreaProgress(int id)
		{
			QuestAreaNodeData.Progress progress = QuestAreaNodeData.Progress.Close;
			// The second list leaves out story stages. It is used below to test whether every
			// non-story stage with a record is Complete.
			List<QuestStageModel.Param> stageList = requestAreaModel.questStages.FindAll((m) => { return m.QuestAreaId == id; });
			List<QuestStageModel.Param> withoutStoryList = stageList.FindAll((m) => { return m.Type != QuestStageNodeData.STAGE_TYPE_STORY; });
			List<QuestAreaNodeData.Progress> stageProgress = new List<QuestAreaNodeData.Progress>();
			List<QuestAreaNodeData.Progress> withoutStoryQuestAreaProgress = new List<QuestAreaNodeData.Progress>();
			// Only stages that have a user record are counted. If the reply has no userQuestStages
			// list, every count is 0.
			if (requestAreaModel.userQuestStages != null)
			{
				for (int i = 0; i < stageList.Count; i++)
				{
					UserQuestStageModel.Param param = requestAreaModel.userQuestStages.Find((m) => { return m.QuestStageId == stageList[i].Id; });
					if (param != null)
					{
						stageProgress.Add(CalcQuestStageProgress(param));
					}
				}

				for (int i = 0; i < withoutStoryList.Count; i++)
				{
					UserQuestStageModel.Param param = requestAreaModel.userQuestStages.Find((m) => { return m.QuestStageId == withoutStoryList[i].Id; });
					if (param != null)
					{
						withoutStoryQuestAreaProgress.Add(CalcQuestStageProgress(param));
					}
				}
			}

			int stageNumber = stageProgress.Count;
			int withoutStoryStageNumber = withoutStoryQuestAreaProgress.Count;
			// CalcQuestStageProgress returns Close only for a null record, and nulls are skipped
			// above, so closeNumber is 0 here. The Close branch is therefore taken exactly when
			// stageNumber is 0, meaning no stage of the area has a record.
			int closeNumber = stageProgress.FindAll((m) => { return m == QuestAreaNodeData.Progress.Close; }).Count;
			int newNumber = stageProgress.FindAll((m) => { return m == QuestAreaNodeData.Progress.New; }).Count;
			int clearNumber = stageProgress.FindAll((m) => { return m == QuestAreaNodeData.Progress.Clear; }).Count;
			int completeNumber = stageProgress.FindAll((m) => { return m == QuestAreaNodeData.Progress.Complete; }).Count;

			if (closeNumber == stageNumber)
			{
				progress = QuestAreaNodeData.Progress.Close;
			}
			else if ((completeNumber + clearNumber) == stageNumber)
			{
				// Example: two match stages Complete and one story stage Clear. stageNumber is 3,
				// complete 2 plus clear 1 equals 3, and completeNumber 2 equals
				// withoutStoryStageNumber 2, so the area is Complete. With one match stage only
				// Clear, completeNumber 1 differs from 2, so the area is Clear.
				if (completeNumber == withoutStoryStageNumber)
				{
					progress = QuestAreaNodeData.Progress.Complete;
				}
				else
				{
					progress = QuestAreaNodeData.Progress.Clear;
				}
			}
			else if ((closeNumber + newNumber) == stageNumber)
			{
				// All recorded stages New gives New. Any mix that includes Work, or New together
				// with Clear, falls through to Work.
				progress = QuestAreaNodeData.Progress.New;
			}
			else
			{
				progress = QuestAreaNodeData.Progress.Work;
			}

			return progress;
		}

		/// <summary>
		/// 各ステージへの状態チェック
		/// </summary>
		/// <param name="userParam"></param>
		/// <returns></returns>
		QuestAreaNodeData.Progress CalcQuestStageProgress(UserQuestStageModel.Param userParam)
		{
			// A null record is Close. Otherwise the result starts as Work and becomes New when
			// PlayCount is 0. A clear count then overrides it: cleared with all three sub-missions
			// gives Complete, cleared otherwise gives Clear. Example: PlayCount 4, ClearedCount 1,
			// sub-missions 1, 0, 2 gives Clear. The clear checks come last, so a cleared record
			// with PlayCount 0 still reads Clear or Complete.
			QuestAreaNodeData.Progress mQuestAreaNodeDataProgress = QuestAreaNodeData.Progress.Close;

			if (userParam != null)
			{
				mQuestAreaNodeDataProgress = QuestAreaNodeData.Progress.Work;
				if (userParam.PlayCount == 0)
				{
					mQuestAreaNodeDataProgress = QuestAreaNodeData.Progress.New;
				}
				if (userParam.ClearedCount > 0)
				{
					if (userParam.ClearSubMission1Count > 0 && userParam.ClearSubMission2Count > 0 && userParam.ClearSubMission3Count > 0)
					{
						mQuestAreaNodeDataProgress = QuestAreaNodeData.Progress.Complete;
					}
					else
					{
						mQuestAreaNodeDataProgress = QuestAreaNodeData.Progress.Clear;
					}
				}
			}
			return mQuestAreaNodeDataProgress;
		}

		void InputEnableQuestMapBase()
		{
			if (mQuestMapBase != null)
				mQuestMapBase.InputEnable();
		}

		void InputDisableQuestMapBase()
		{
			if (mQuestMapBase != null)
				mQuestMapBase.InputDisable();
		}

		void DestroyQuestMapBase()
		{
			if (mQuestMapBase != null)
				Destroy(mQuestMapBase.gameObject);
		}

		/// <summary>
		/// Back from the area map: inside a fade-out, closes the area dialog, disables map input
		/// and builds the world map for the selected portal. The fade-in is the world map's
		/// completion callback, so the screen stays covered until that map reports done.
		/// </summary>
		void OnBaseMapCancel()
		{
			UIManager.I.UIFade.Out(() =>
				{
					if (mBaseMapDialog != null)
					{
						mBaseMapDialog.Close();
					}

					InputDisableQuestMapBase();

					CreateWorldMap(
						(bool ret) =>
						{
							UIManager.I.UIFade.In();
						},
						null
					);
				});
		}

		/// <summary>
		/// Stores the difficulty and reloads the area with a forced rebuild and no opening camera
		/// motion. QuestTopAreaMap makes LoadQuestData return to the area map.
		/// </summary>
		void OnBaseMapChangeDifficult(bool is_normal)
		{
			DataManager.I.SceneData.SelectQuestNormal = is_normal;

			DataManager.I.SceneData.QuestTopAreaMap = true;

			InputDisableQuestMapBase();
			InitRequestArea(false, null, true);
		}

		void OnBaseMapShiftThisFiscalYear()
		{
			// タスキの上部から年度のメニューを切り替えられるのは、ワールドマップのみなのでここには来ない
		}

		/// <summary>
		/// The tapped area's id is stored before the dialog is filled. A later return to the area
		/// map then starts at this area, and the event id is cleared so cancelling stage select
		/// goes back to the map rather than reloading into the event list.
		/// </summary>
		void OnBaseMapSelectStage(QuestAreaNodeData select_data)
		{
			if (mBaseMapDialog)
			{
				mBaseMapDialog.Close();
			}


			InputDisableQuestMapBase();
			CreateStageSelectDialog();

			DataManager.I.SceneData.SelectAreaId = select_data.id;
			DataManager.I.SceneData.SelectQuestEventId = 0;
			InitStageSelectData(DataManager.I.SceneData.SelectAreaId);
		}

		/// <summary>
		/// Used on return to the last played stage. For an event stage only an empty dialog is
		/// created; data is filled only for normal stages, from that stage's area.
		/// </summary>
		void OpenStageSelectDialog(QuestStageModel.Param questStage)
		{
			if (mBaseMapDialog != null)
			{
				mBaseMapDialog.Close();
				Destroy(mBaseMapDialog.gameObject);
				mBaseMapDialog = null;
			}

			if (mEventMapDialog != null)
			{
				mEventMapDialog.Close();
				Destroy(mEventMapDialog.gameObject);
				mEventMapDialog = null;
			}

			InputDisableQuestMapBase();
			CreateStageSelectDialog();

			if (questStage.QuestEventId > 0)
			{
			}
			else
			{
				InitStageSelectData(questStage.QuestAreaId);
			}
		}

		/// <summary>
		/// Same teardown as the stage overload, then fills the dialog for the given area id.
		/// </summary>
		void OpenStageSelectDialog(int areaId)
		{
			if (mBaseMapDialog != null)
			{
				mBaseMapDialog.Close();
				Destroy(mBaseMapDialog.gameObject);
				mBaseMapDialog = null;
			}

			if (mEventMapDialog != null)
			{
				mEventMapDialog.Close();
				Destroy(mEventMapDialog.gameObject);
				mEventMapDialog = null;
			}

			InputDisableQuestMapBase();
			CreateStageSelectDialog();

			InitStageSelectData(areaId);
		}

		/// <summary>
		/// Closes and destroys the area, event quest, event map and previous stage select dialogs,
		/// so only one stage list exists, then creates and opens a new one wired to submit and
		/// cancel.
		/// </summary>
		void CreateStageSelectDialog()
		{
			UIManager.I.SetDisplayHeader(true);
			mStadiumBg.enabled = false;

			if (mBaseMapDialog)
			{
				mBaseMapDialog.Close();
				Destroy(mBaseMapDialog.gameObject);
				mBaseMapDialog = null;
			}

			if (mEventQuestDialog)
			{
				mEventQuestDialog.Close();
				Destroy(mEventQuestDialog.gameObject);
				mEventQuestDialog = null;
			}

			if (mEventMapDialog != null)
			{
				mEventMapDialog.Close();
				Destroy(mEventMapDialog.gameObject);
				mEventMapDialog = null;
			}

			if (mStageSelectDialog != null)
			{
				mStageSelectDialog.Close();
				Destroy(mStageSelectDialog.gameObject);
				mStageSelectDialog = null;
			}

			mStageSelectDialog = UIManager.I.CreateDialog<UI_StageSelectDialog>(ResourceInfo.UI.QuestDialog.CreateStageSelectDialog());
			mStageSelectDialog.OnSubmit = this.OnStageSelectSubmit;
			mStageSelectDialog.OnCancel = this.OnStageSelectCancel;
			mStageSelectDialog.Open();
		}

		/// <summary>
		/// Finds the area by id; on duplicate ids the last match wins. It returns silently if the
		/// area is absent, which leaves the dialog empty. Then it builds one node for each stage of
		/// that area that has a user stage record, so stages without a record are not listed.
		/// </summary>
		void SetQuestStageSelectData(int questAreaId)
		{
			QuestAreaModelAbstract.Param questAreaModel = null;
			foreach (QuestAreaModelAbstract.Param model in requestAreaModel.questAreas)
			{
				if (model.Id == questAreaId)
				{
					questAreaModel = model;
				}
			}

			if (questAreaModel == null)
			{
				return;
			}

			List<QuestStageNodeData> node_list = new List<QuestStageNodeData>();

			foreach (QuestStageModel.Param questStageModel in requestAreaModel.questStages)
			{
				if (questStageModel.QuestAreaId != questAreaId)
				{
				}
				else
				{
					// 各QuestStageに対応したUserQuestStageを取得
					UserQuestStageModel.Param qus = null;
					// Type 1 ＝ 試合／Type 2 ＝ 試合+ローテ ／ type 4 ＝ 体験
					switch (questStageModel.Type)
					{
						// Match, training and baseball stages look up their match and enemy deck.
						// Either may be null and is passed through as is. A ListDisplayType of 2
						// turns on the node's list icon.
						case QuestStageNodeData.STAGE_TYPE_MATCH:
						case QuestStageNodeData.STAGE_TYPE_TRAINING:
						case QuestStageNodeData.STAGE_TYPE_BASEBALL:
							QuestMatchModel.Param questMatchModel = requestAreaModel.questMatches.Find((m) => { return m.QuestStageId == questStageModel.Id; });
							QuestEnemyDeckModel.Param questEnemyDeckModel = null;

							if (questMatchModel != null)
							{
								questEnemyDeckModel = requestAreaModel.questEnemyDecks.Find((m) => { return m.Id == questMatchModel.QuestEnemyDeckId; });
							}

							qus = requestAreaModel.userQuestStages.Find((m) => { return m.QuestStageId == questStageModel.Id; });
							if (qus != null)
							{
								QuestStageNodeData node = new QuestStageNodeData(questStageModel, questMatchModel, questEnemyDeckModel, qus, requestAreaModel.submissions);
								if (questMatchModel != null)
								{
									node.isShowListIcon = questMatchModel.ListDisplayType == 2;
								}
								node_list.Add(node);
							}
							break;
						// Story stages need only their user record. They have no match data.
						case QuestStageNodeData.STAGE_TYPE_STORY:
							foreach (UserQuestStageModel.Param userQuestStage in requestAreaModel.userQuestStages)
							{
								if (userQuestStage.QuestStageId == questStageModel.Id)
								{
									qus = userQuestStage;
									break;
								}
							}

							if (qus != null)
							{
								node_list.Add(new QuestStageNodeData(questStageModel, qus));
							}
							break;
						default:
							break;
					}
				}
			}

			// ダイアログにデータ設定
			AssetBundleManager.I.LoadCollectInit();
			// Init runs between LoadCollectInit and LoadCollectLoad, so the bundles the dialog
			// requests load in one batch. Once loaded, a pending retry stage id runs that stage's
			// click event and is then consumed.
			mStageSelectDialog.Init(questAreaModel.Name, node_list, requestAreaModel, questAreaModel.BaseBgData, false);	// mStageSelectDialog initialize
			AssetBundleManager.I.LoadCollectLoad(
				(BundlePointers ptrs) =>
				{
					// リトライの場合はゲームスタートを実行する
					if (DataManager.I.SceneData.RunQuestStageId > 0)
					{
						mStageSelectDialog.RunClickEvent(DataManager.I.SceneData.RunQuestStageId);
						DataManager.I.SceneData.RunQuestStageId = 0;
					}

				}
			);
		}

		void InitStageSelectData(int questAreaId)
		{
			SetQuestStageSelectData(questAreaId);
		}

		/// <summary>
		/// Called from the stage select and event quest dialogs. Story stages change to the story
		/// scene and hand over the current BGM. Other stages request phase info: a match opens the
		/// enemy formation step, and a training set either shows the present pick dialog (when the
		/// event group allows it) or goes straight to the deck step. A request error shows the
		/// message and changes to the Quest scene.
		/// </summary>
		public void OnStageSelectSubmit(int selectedQuestStageId, bool is_story = false)
		{
			DataManager.I.SceneData.SelectQuestStageId = selectedQuestStageId;

			UIManager.I.UIFade.Out(() =>
				{
					if (is_story)
					{
						UIManager.I.SetDisplayFooter(false);
						UIManager.I.SetDisplayHeader(false);
						UIManager.I.SetDisplayScreenTap(true);

						DataManager.I.SceneData.OverrideBGMName = Base_Bgm_Name;
						DataManager.I.SceneData.SelectQuestStageId = selectedQuestStageId;
						DataManager.I.SceneData.ScenarioSettingId = GetQuestStage(selectedQuestStageId).ScenarioSettingId;

						if (mEventQuestDialog != null)
						{
							mEventQuestDialog.SetSelectEvent();
						}
						SceneManager.I.ChangeScene(SceneManager.Scene.Story, false, false);
					}
					else
					{
						// The present id is reset so a stage without a present pick starts with
						// none. The present dialog's submit sets it again.
						DataManager.I.SceneData.SelectEventPresentId = 0;
						AjaxQuestController.PhaseInfo.Action(

							selectedQuestStageId,
							(AjaxQuestController.PhaseInfo.Model.Param result) =>
							{
								this.requestPhaseInfoModel = result;
								if (result.questMatch != null)
								{
									mIsTrainingMode = false;

									CreateEnemyFormationDialog();
									InitEnemyFormationDialog();

									UIManager.I.UIFade.In(() =>
										{
											mEnemyFormationDialog.StartAnim();
										}
									);
								}
								else if (result.questTrainingSet != null)
								{

									if (result.eventGroup != null && result.eventGroup.IsPresentSelectable())
									{
										UI_PresentQuestSelectDialog dlg =
											UIManager.I.CreateDialog<UI_PresentQuestSelectDialog>(ResourceInfo.UI.QuestDialog.CreatePresentQuestSelectDialog());
										dlg.onBack = () =>
										{
											dlg.Close();
										};
										dlg.onSubmit = (int select_team_id) =>
										{
											dlg.Close();
											mIsTrainingMode = true;
											SetTrainingTipsDataFromPhaseInfo();
											CreateTrainingDeckDialog();

											int targetId = -1;
											// select_team_id is used as an index into
											// eventPresentCards. The present whose ValueId equals
											// that card's Id is stored, or -1 if none matches.
											// Example: index 1 picks card Id 88, and a present
											// with ValueId 88 and Id 5 stores 5. The deck dialog
											// is created before this; the id is read only at game
											// start.
											int valId = result.eventPresentCards[select_team_id].Id;
											for (int i = 0; i < result.eventPresents.Count; ++i)
											{
												if (result.eventPresents[i].ValueId == valId)
												{
													targetId = result.eventPresents[i].Id;
													break;
												}
											}

											if (targetId == -1)
											{
											}

											DataManager.I.SceneData.SelectEventPresentId = targetId;

										};

										// データ連携
										dlg.mEventList = result.questStageCautions;
										dlg.mPlayersList = result.eventPresentCards;
										dlg.mPersons = result.eventPresentPersons;
										dlg.mTeams = result.eventPresentTeams;
										dlg.mCaptainSkills = result.eventPresentLeaderSkills;
										dlg.mActionSkills = result.eventPresentActionSkills;

										// Kept so OnBackButton can route the back key to this
										// dialog. Its data is assigned above and its Init runs in
										// the fade-in callback.
										mPresentQuestSelectDialog = dlg;
										UIManager.I.UIFade.In(() =>
											{
												dlg.Init();
												dlg.Open();
											}
										);
									}
									else
									{
										mIsTrainingMode = true;
										SetTrainingTipsDataFromPhaseInfo();
										// 最初から対戦相手の表示なしでトレーニング開始
										CreateTrainingDeckDialog();
									}
								}
								else
								{
								}
							},
							(Error error) =>
							{
								UIManager.I.UIDialog.Show(error.message, () =>
									{
										SceneManager.I.ChangeScene(SceneManager.Scene.Quest, true, false);
									}
								);
							}
						);
					}
				});
		}

		/// <summary>
		/// Inside an event, cancel sets the banner flag and changes to the Quest scene, so
		/// LoadQuestData reopens the event list. Otherwise the dialog closes and the area is
		/// requested again with QuestTopAreaMap set, which returns to the area map.
		/// </summary>
		public void OnStageSelectCancel()
		{
			if (DataManager.I.SceneData.SelectQuestEventId > 0)
			{
				DataManager.I.SceneData.isCallFromEventBanner = true;
				SceneManager.I.ChangeScene(SceneManager.Scene.Quest, true, false);
			}
			else
			{
				mStageSelectDialog.Close();
				DataManager.I.SceneData.QuestTopAreaMap = true;
				InitRequestArea(false, null);
			}
		}

		/// <summary>
		/// Opens the default event list with no event id.
		/// </summary>
		public void ShowEventQuestFromQuest()
		{
			CreateEventQuestDialog();

		}

		#endregion

		#region イベント用メソッド
		/// <summary>
		/// eventId -1 means no specific event. Any previous event or stage select dialog is closed
		/// and destroyed first. Open is called before Init here.
		/// </summary>
		void CreateEventQuestDialog(int eventId = -1)
		{
			UIManager.I.SetDisplayHeader(true);
			if (mStadiumBg != null)
			{
				mStadiumBg.enabled = false;
			}

			if (mEventQuestDialog)
			{
				mEventQuestDialog.Close();
				Destroy(mEventQuestDialog.gameObject);
				mEventQuestDialog = null;
			}
			if (mStageSelectDialog != null)
			{
				mStageSelectDialog.Close();
				Destroy(mStageSelectDialog.gameObject);
				mStageSelectDialog = null;
			}

			mEventQuestDialog = UIManager.I.CreateDialog<UI_EventQuestDialog>(ResourceInfo.UI.QuestDialog.CreateEventQuestDialog());
			mEventQuestDialog.onClose = this.OnEventQuestClose;
			mEventQuestDialog.onSelectStage = this.OnStageSelectSubmit;
			mEventQuestDialog.onEventPageCheck = this.CheckEventPage;
			mEventQuestDialog.Open();
			mEventQuestDialog.Init(requestAreaModel, eventId);
		}


		/// <summary>
		/// Per-event result of the news check, filled by CheckEventPage. It lives as long as this
		/// scene instance.
		/// </summary>
		private readonly Dictionary<int, bool> m_EventPageDict = new Dictionary<int, bool>();
		/// <summary>
		/// Answers from the cache when the event id is known. Otherwise it requests the server,
		/// stores the flag and then answers. Two calls before the first reply both send requests,
		/// and the later reply overwrites the entry.
		/// </summary>
		void CheckEventPage(int eventId, Action<bool> callback)
		{
			if (m_EventPageDict.ContainsKey(eventId))
			{
				Soccer.Common.Util.Action.Call(callback, m_EventPageDict[eventId]);
			}
			else
			{
				
				AjaxQuestController.EventNewsCheck.Action(eventId,
					(AjaxQuestController.EventNewsCheck.Model.Param ret) =>
					{
						if (m_EventPageDict.ContainsKey(eventId))
						{
							m_EventPageDict[eventId] = ret.newsFlg;
						}
						else
						{
							m_EventPageDict.Add(eventId, ret.newsFlg);
						}
						Soccer.Common.Util.Action.Call(callback, ret.newsFlg);
					}
					);
			}

		}

		/// <summary>
		/// Clears the event id and closes the event dialog. The header is hidden again over the
		/// world map. If neither map exists, as when the scene opened straight into the event list,
		/// the area is requested with QuestTopAreaMap inside a fade, so the area map or a pending
		/// stage select is built behind it.
		/// </summary>
		void OnEventQuestClose()
		{
			DataManager.I.SceneData.SelectQuestEventId = 0;
			mEventQuestDialog.Close();

			if (mQuestMapWorld != null)
			{
				UIManager.I.SetDisplayHeader(false);
			}

			if (mQuestMapBase == null && mQuestMapWorld == null)
			{
				DataManager.I.SceneData.QuestTopAreaMap = true;
				UIManager.I.UIFade.Out(() =>
					{
						InitRequestArea(false, (bool ret) =>
							{
								UIManager.I.UIFade.In();
							}
						);
					}
				);
			}
		}

		/// <summary>
		/// Back from the event map returns to the default event list.
		/// </summary>
		void OnEventMapClose()
		{
			CreateEventQuestDialog();
		}

		#endregion

		#region ItemDataからStageDataへのメソッド

		/// <summary>
		/// Three flags, one per sub-mission, in order. They are all false when the stage has no
		/// user record.
		/// </summary>
		List<bool> GetQuestStageSubmissionClearFlag(int questStageId)
		{
			UserQuestStageModel.Param userParam = requestAreaModel.userQuestStages.Find((m) => { return m.QuestStageId == questStageId; });
			List<bool> result = new List<bool> { false, false, false };
			if (userParam != null)
			{
				result[0] = userParam.ClearSubMission1Count > 0;
				result[1] = userParam.ClearSubMission2Count > 0;
				result[2] = userParam.ClearSubMission3Count > 0;
			}
			return result;
		}

		/// <summary>
		/// Returns null when the id is not among this area's stages.
		/// </summary>
		QuestStageModel.Param GetQuestStage(int questStageId)
		{
			return requestAreaModel.questStages.Find((m) => { return m.Id == questStageId; });
		}

		/// <summary>
		/// Reads the stage's fields directly, so the stage id must exist in requestAreaModel.
		/// </summary>
		List<string> GetQuestStageSubmissionText(int questStageId)
		{
			QuestStageModel.Param questStage = GetQuestStage(questStageId);
			List<string> result = new List<string> {
				GetSubmissionText(questStage.SubMissionId1),
				GetSubmissionText(questStage.SubMissionId2),
				GetSubmissionText(questStage.SubMissionId3)
			};
			return result;
		}

		/// <summary>
		/// "-" stands for a sub-mission id that is missing from the reply's submissions.
		/// </summary>
		string GetSubmissionText(int subMissionId)
		{
			string result = "-";

			if (requestAreaModel.submissions.ContainsKey(subMissionId))
			{
				SubMissionModel.Param submissionParam = requestAreaModel.submissions[subMissionId];
				result = submissionParam.Text;
			}

			return result;
		}
		#endregion

		#region ヘルパー選択
		/// <summary>
		/// Header and footer calls and creation are skipped when UIManager is not valid. Otherwise
		/// any old helper dialog is destroyed and a new one is wired to submit, cancel and
		/// player-icon taps.
		/// </summary>
		void CreateHelperSelectDialog()
		{
			if (mStadiumBg != null)
			{
				mStadiumBg.enabled = false;
			}

			if (UIManager.IsValid())
			{
				UIManager.I.SetDisplayHeader(true);
				UIManager.I.SetDisplayFooter(true);
			}

			if (mHelperSelectDialog != null)
			{
				Destroy(mHelperSelectDialog.gameObject);
			}

			if (UIManager.IsValid())
			{
				mHelperSelectDialog = UIManager.I.CreateDialog<UI_HelperSelectDialog>(ResourceInfo.UI.HelperDialog.CreateHelperSelectDialog());
				mHelperSelectDialog.onSubmit = new Action<int>(this.OnHelperSelectSubmit);
				mHelperSelectDialog.onCancel = this.OnHelperSelectCancel;
				mHelperSelectDialog.onClickPlayerIcon = this.OnClickPlayerIcon;

				mHelperSelectDialog.Open();
			}
		}

		/// <summary>
		/// Must follow CreateHelperSelectDialog. It fills the dialog with friends and the stage's
		/// NPC helper flag from the current phase info.
		/// </summary>
		void InitHelperData()
		{
			mHelperSelectDialog.Init(requestPhaseInfoModel.friends, requestPhaseInfoModel.questStage.QuestNpcHelper);
		}

		/// <summary>
		/// The deck status dialog is created inside the fade-out. The helper dialog is closed right
		/// away, before that fade completes.
		/// </summary>
		void OnHelperSelectSubmit(int helper_id)
		{
			mHelperId = helper_id;

			UIManager.I.SetDisplayFooter(false);
			UIManager.I.SetDisplayHeader(false);

			UIManager.I.UIFade.Out(() =>
				{
					this.CreateDeckStatusDialog();
				});

			mHelperSelectDialog.Close();
		}

		/// <summary>
		/// Cancels the whole match chain: restores the map and BGM and drops vs_data, so the next
		/// stage rebuilds it.
		/// </summary>
		void OnHelperSelectCancel()
		{
			this.SetQuestObjVisible(true);
			SoundUtil.I.CallBgm(Base_Bgm_Name);
			vs_data = null;

			mHelperSelectDialog.Close();
		}

		/// <summary>
		/// Replaces any open player status dialog with one for the tapped friend's card. Its back
		/// callback only closes it.
		/// </summary>
		void OnClickPlayerIcon(FriendModel.Param friend)
		{
			if (mPlayerStatusDialog != null)
			{
				Destroy(mPlayerStatusDialog.gameObject);
			}

			mPlayerStatusDialog = UIManager.I.CreateDialog<UI_PlayerStatusDialog>(ResourceInfo.UI.DeckStatusDialog.CreatePlayerStatusDialog());
			mPlayerStatusDialog.Open();
			mPlayerStatusDialog.onBackCallBack = this.OnBackFromHelperDetailCallBack;
			mPlayerStatusDialog.Init(UI_PlayerListDialog.CALL_TYPE.FRIEND, friend.UserId, friend.UserCardId);
		}
		void OnBackFromHelperDetailCallBack()
		{
			mPlayerStatusDialog.Close();
		}

		#endregion

		#region 対戦演出
		/// <summary>
		/// Shown after the match start request succeeds. The stadium background set during the
		/// formation step stays visible behind it.
		/// </summary>
		void CreateVSDialog()
		{
			mStadiumBg.enabled = true;

			if (mVSDialog != null)
			{
				Destroy(mVSDialog.gameObject);
			}

			mVSDialog = UIManager.I.CreateDialog<UI_VSDialog>(ResourceInfo.UI.QuestDialog.CreateVSDialogDialog());
			mVSDialog.onFinish = this.OnVSDialogFinishCallBack;
			mVSDialog.Open();
		}

		/// <summary>
		/// Hides header and footer and fills the dialog with the vs_data that
		/// InitEnemyFormationDialog built.
		/// </summary>
		void InitVSDialog()
		{
			UIManager.I.SetDisplayFooter(false);
			UIManager.I.SetDisplayHeader(false);
			UIManager.I.SetDisplayScreenTap(true);

			mVSDialog.Init(vs_data);
		}

		/// <summary>
		/// バトル内の背景画像設定
		/// </summary>
		/// <param name="stadium_id"></param>
		/// <param name="stadium_model_id"></param>
		void SetVsDialogSelectStadiumImageIndex(int stadium_id, int stadium_model_id)
		{
			// Sets the shared stadium background from a VS sprite chosen by stadium and model id.
			// The formation, training and baseball steps all use it.
			mStadiumBg.SetAssetBundleSprite(AssetBundleManager
			                                .Quest
			                                .VS_BG(stadium_id, stadium_model_id));
		}

		/// <summary>
		/// The current BGM is handed over before changing to the in-game scene, so returning to
		/// quest resumes it.
		/// </summary>
		void OnVSDialogFinishCallBack()
		{
			if (mVSDialog != null)
				mVSDialog.Close();
			DataManager.I.SceneData.OverrideBGMName = Base_Bgm_Name;

			if (this.mEventQuestDialog != null)
				mEventQuestDialog.SetSelectEvent();
			SceneManager.I.ChangeScene(SceneManager.Scene.InGame);
		}
		#endregion

		#region 敵チーム編成
		/// <summary>
		/// Plays the formation BGM, hides the map and shows the stadium background. Finish, back
		/// and quick-match taps go to the three handlers below.
		/// </summary>
		void CreateEnemyFormationDialog()
		{
			SoundUtil.I.CallBgm("bgm_001");

			this.SetQuestObjVisible(false);

			mStadiumBg.enabled = true;

			if (mEnemyFormationDialog != null)
			{
				Destroy(mEnemyFormationDialog.gameObject);
			}

			mEnemyFormationDialog = UIManager.I.CreateDialog<UI_EnemyFormation>(ResourceInfo.UI.QuestDialog.CreateEnemyFormationDialog());
			mEnemyFormationDialog.onFinish = this.OnEnemyFormationDialogFinishCallBack;
			mEnemyFormationDialog.onBack = this.OnEnemyFormationCancel;
			mEnemyFormationDialog.onQuickMatch = this.OnEnemyFormationQuickMatch;
			mEnemyFormationDialog.Open();
		}

		void InitEnemyFormationDialog()
		{
			// vs_data is built only when absent, so returning to the formation step reuses it.
			// Enemy data, the stadium choice and the home flag all come from
			// requestPhaseInfoModel.
			if (vs_data == null)
			{
				vs_data = new QuestVSViewData();
				vs_data.enemyPlayerList = new List<DeckPlayerData>();

				vs_data.clubId = requestPhaseInfoModel.user.TeamId;
				vs_data.clubName = requestPhaseInfoModel.user.Name;
				vs_data.enemyClubId = requestPhaseInfoModel.questEnemyDeck.TeamId;
				vs_data.enemyClubName = requestPhaseInfoModel.enemyTeam.Name;
				vs_data.isHomeStadium = requestPhaseInfoModel.questStage.IsAway == 0 ? true : false;	// 敵スタジアムかどうか

				QuestEnemyDeckModel.Param questEneDeck = requestPhaseInfoModel.questEnemyDeck;
				List<PersonModel.Param> personList = requestPhaseInfoModel.enemyPersons;
				List<CardModel.Param> cardList = requestPhaseInfoModel.enemyCards;
				List<UserCardStatusModel.Param> userStatusList = requestPhaseInfoModel.enemyCardStatuses;
				List<Vector2> enemyPositionList = requestPhaseInfoModel.enemyFormation.enemyPositions;

				// One player per enemy deck card. The card is found by id, the person by the
				// card's PersonId, and the status by card id.
				for (int i = 0, max = questEneDeck.CardIds.Length; i < max; ++i)
				{
					int card_id = questEneDeck.CardIds[i];
					var enemy_card = cardList.Find((x) => { return x.Id == card_id; });
					var enemy_person = personList.Find((x) => { return x.Id == enemy_card.PersonId; });
					var enemy_user_status = userStatusList.Find((x) => { return x.Id == card_id; });

					// The position comes from enemyPositions by the same index i, so that list
					// needs at least as many entries as CardIds.
					DeckPlayerData dpd = new DeckPlayerData(i, 0, i, enemyPositionList[i], enemy_card, enemy_person, enemy_user_status, requestPhaseInfoModel.enemyUniformIconPath);
					vs_data.enemyPlayerList.Add(dpd);
				}

				vs_data.questStage = requestPhaseInfoModel.questStage;

				// ユーザスタジアム情報初期化
				StadiumData sd = new StadiumData();
				sd.id = this.requestPhaseInfoModel.userTownBuildingStadium.Id;
				sd.stadiumId = this.requestPhaseInfoModel.townBuildingStadium.StadiumId;
				sd.name = this.requestPhaseInfoModel.userTownBuildingStadium.StadiumName;
				sd.stadiumLevel = this.requestPhaseInfoModel.userTownBuildingStadium.Level;
				sd.typeName = this.requestPhaseInfoModel.townBuildingStadium.Name;
				sd.stadiumModelId = this.requestPhaseInfoModel.userTownBuildingStadium.StadiumModelId;
				vs_data.userStadiumData = sd;
			}


			// A home match shows the user's own stadium; an away match shows the stage's stadium.
			if (vs_data.isHomeStadium)
			{
				SetVsDialogSelectStadiumImageIndex(vs_data.userStadiumData.stadiumId, vs_data.userStadiumData.stadiumModelId);
			}
			else
			{
				SetVsDialogSelectStadiumImageIndex(vs_data.questStage.StadiumId, vs_data.questStage.StadiumModelId);
			}

			// Tips data is cleared because this is the match path, not training.
			mTrainingTipsData = null;
			UIManager.I.SetDisplayFooter(false);
			UIManager.I.SetDisplayHeader(false);
			UIManager.I.SetDisplayScreenTap(true);


			// The helper step is offered only when the match allows helpers and the stage has an
			// NPC helper. A QuickMatchType of 1 enables quick match.
			bool hasHelper = requestPhaseInfoModel.questMatch.DisableHelper == 0 &&
				requestPhaseInfoModel.questStage.QuestNpcHelper == true;
			mEnemyFormationDialog.Init(vs_data, hasHelper, requestPhaseInfoModel.questMatch.QuickMatchType == 1);
		}

		/// <summary>
		/// With helpers disabled, the helper step is skipped with NO_HELPER_ID and the deck status
		/// dialog opens in a fade-out. Otherwise the helper dialog opens.
		/// </summary>
		void OnEnemyFormationDialogFinishCallBack()
		{
			mEnemyFormationDialog.Close();

			if( requestPhaseInfoModel.questMatch.DisableHelper == 1)
			{
				// NPCのヘルパーを使用しない場合は、デッキ選択もスキップする
				mHelperId = NO_HELPER_ID;
				UIManager.I.SetDisplayFooter(false);
				UIManager.I.SetDisplayHeader(false);
				UIManager.I.UIFade.Out(() =>
					{
						this.CreateDeckStatusDialog();
					});
			}
			else
			{
				CreateHelperSelectDialog();
				InitHelperData();
			}
		
		}

		/// <summary>
		/// Back from formation: restores header, footer, map and BGM, hides the stadium and drops
		/// vs_data.
		/// </summary>
		void OnEnemyFormationCancel()
		{
			// 対戦相手の表示をキャンセルして戻る場合
			UIManager.I.SetDisplayFooter(true);
			UIManager.I.SetDisplayHeader(true);
			UIManager.I.SetDisplayScreenTap(true);
			mStadiumBg.enabled = false;
			this.SetQuestObjVisible(true);
			SoundUtil.I.CallBgm(Base_Bgm_Name);
			vs_data = null;
			mEnemyFormationDialog.Close();

		}

		/// <summary>
		/// Skips helper and deck steps. The user's decks are requested with the current mHelperId,
		/// the deck numbered by userModel.DeckNo is started, and the scene changes to in-game.
		/// </summary>
		void OnEnemyFormationQuickMatch()
		{
			UIManager.I.UIFade.Out(() =>
				{
					mEnemyFormationDialog.Close();

					AjaxDeckController.Deck.Action(
						mHelperId,
						(AjaxDeckController.Deck.Model.Param result)=>{
							List<DeckData> deck_list = new List<DeckData>();
							foreach (UserDeckModel.Param user_deck in result.userDecks)
							{
								DeckData dd = new DeckData(user_deck, result.userCards, result.cards, result.persons, result.userCardStatusesTotal, null, false, result.uniformIconPath);
								deck_list.Add(dd);
							}
							UserModelCache.I.Get((UserModel.Param userModel) =>
								{
									// DeckNo is 1-based, so DeckNo 1 selects deck_list[0].
									DeckData deckData = deck_list[userModel.DeckNo - 1];
									DataManager.I.SceneData.SelectedDeck = deckData;
									DataManager.I.SceneData.BattleTrainingSelectPlayerIdList = null;
									AjaxQuestController.Start.Action(
										DataManager.I.SceneData.SelectQuestStageId,
										DataManager.I.SceneData.SelectEventPresentId,
										deckData.userDeckId,
										deckData.formationId,
										deckData.getPlayerPositionList(),
										deckData.leaderUserCardId,
										deckData.cornerKickUserCardId,
										deckData.freeKickUserCardId,
										deckData.penaltyKickUserCardId,
										false,
										false,
										(GameMatchModel.Param model) =>
										{
											DataManager.I.SceneData.OverrideBGMName = Base_Bgm_Name;
											// Sets OpeningDemo on the match model already stored
											// in SceneData, not on the reply parameter.
											DataManager.I.SceneData.GameMatchModel.match.OpeningDemo = 2;

											if (this.mEventQuestDialog != null)
												mEventQuestDialog.SetSelectEvent();
											SceneManager.I.ChangeScene(SceneManager.Scene.InGame);
										},
										(Error error) => {
											// On failure the deck cancel path runs first, then the
											// selection is reset and the Quest scene is loaded
											// again at the area map.
											UIManager.I.UIDialog.Show(error,()=>{
												OnDeckStatusCancel();
												DataManager.I.SceneData.QuestTopAreaMap = true;
												DataManager.I.SceneData.SelectQuestEventId = 0;
												DataManager.I.SceneData.SelectQuestStageId = 0;
												SceneManager.I.ChangeScene( SceneManager.Scene.Quest, true, false );
											});
										}
									);
								});
						}
						,null,null
					);
				}
			);
		}

		#endregion

		#region トレーニング

		/// <summary>
		/// Copies the training set from phase info into tips data and adds the stage's sub-mission
		/// clear flags and texts. Needs requestAreaModel to hold the stage.
		/// </summary>
		void SetTrainingTipsDataFromPhaseInfo()
		{
			mTrainingTipsData = new TrainingTipsData();
			mTrainingTipsData.id = requestPhaseInfoModel.questTrainingSet.Id;
			mTrainingTipsData.title = requestPhaseInfoModel.questTrainingSet.Name;
			mTrainingTipsData.description = requestPhaseInfoModel.questTrainingSet.Description;
			mTrainingTipsData.trainingType = requestPhaseInfoModel.questTrainingSet.TrainingType;
			mTrainingTipsData.timeLimit = requestPhaseInfoModel.questTrainingSet.TimeCondition;
			mTrainingTipsData.playNum = requestPhaseInfoModel.questTrainingSet.SelfPersonNum;
			mTrainingTipsData.clearHint = requestPhaseInfoModel.questTrainingSet.TrainingTips;

			mTrainingTipsData.subQuestClearFlagList = GetQuestStageSubmissionClearFlag(requestPhaseInfoModel.questStage.Id);
			mTrainingTipsData.subQuestTitleList = GetQuestStageSubmissionText(requestPhaseInfoModel.questStage.Id);
		}

		/// <summary>
		/// Baseball stages open the baseball deck dialog at once from phase info. Other training
		/// requests the user's decks first and builds the dialog in the reply. Both show the
		/// stadium background and open the dialog in a fade-in.
		/// </summary>
		void CreateTrainingDeckDialog()
		{
			this.SetQuestObjVisible(false);
			SoundUtil.I.CallBgm("bgm_104");
			if (requestPhaseInfoModel.questStage.Type != QuestStageNodeData.STAGE_TYPE_BASEBALL)
			{
				mStadiumBg.enabled = true;

				List<List<DeckPlayerData>> dpd_list = new List<List<DeckPlayerData>>();

				// mTrainingDeckData取得するためにリクエスト
				AjaxDeckController.Deck.Action(
					-1,
					(AjaxDeckController.Deck.Model.Param result)=>{
						// Kept for player detail lookups. The deck list is refilled in reply
						// order, along with dpd_list, so the indices stay aligned.
						this.requestTrainingMemberModel = result;
						mTrainingDeckData.Clear();
						foreach (UserDeckModel.Param user_deck in result.userDecks)
						{
							DeckData dd = new DeckData(user_deck, result.userCards, result.cards, result.persons, result.userCardStatusesTotal, result.friend, true, result.uniformIconPath);
							dpd_list.Add(dd.playerDataList);
							mTrainingDeckData.Add(dd);
						}
						
						if (mTrainingDeckDialog != null)
						{
							Destroy(mTrainingDeckDialog.gameObject);
						}
						
						mTrainingDeckDialog = UIManager.I.CreateDialog<UI_TrainingDeckDialog>(ResourceInfo.UI.QuestDialog.CreateTrainingDeckDialog());
						mTrainingDeckDialog.onBack = this.OnTrainingDeckBack;
						mTrainingDeckDialog.onGameStart = this.OnTrainingDeckGameStart;
						mTrainingDeckDialog.onGetPlayerDetailData = this.OnTrainingDeckGetPlayerDetailData;
						
						UserModelCache.I.Get((UserModel.Param model) =>
							{
								int team_id = model.TeamId;

								// An away stage shows the stage's stadium; otherwise the user's
								// town stadium is shown.
								if( requestPhaseInfoModel.questStage.IsAway > 0 ){
									SetVsDialogSelectStadiumImageIndex( requestPhaseInfoModel.questStage.StadiumId , requestPhaseInfoModel.questStage.StadiumModelId ); 
								}else{
									SetVsDialogSelectStadiumImageIndex( requestPhaseInfoModel.townBuildingStadium.StadiumId , requestPhaseInfoModel.userTownBuildingStadium.StadiumModelId ); 
								}
								
								mTrainingDeckDialog.Init(team_id, dpd_list, mTrainingTipsData);
								UIManager.I.UIFade.In(() =>
									{
										UIManager.I.SetDisplayFooter(true);
										UIManager.I.SetDisplayHeader(true);
										mTrainingDeckDialog.Open();
									}
								);
							}
						);
					}
					,null,null
				);
			}else{
				
				mStadiumBg.enabled = true;
				if( requestPhaseInfoModel.questStage.IsAway > 0 ){
					SetVsDialogSelectStadiumImageIndex( requestPhaseInfoModel.questStage.StadiumId , requestPhaseInfoModel.questStage.StadiumModelId ); 
				}else{
					SetVsDialogSelectStadiumImageIndex( requestPhaseInfoModel.townBuildingStadium.StadiumId , requestPhaseInfoModel.userTownBuildingStadium.StadiumModelId ); 
				}
				
				UIManager.I.SetDisplayFooter(false);
				UIManager.I.SetDisplayHeader(false);
				
				mBaseballDeckDialog = UI_BaseballDeckDialog.CreateDialog(
					requestPhaseInfoModel,
					mTrainingTipsData,
					this.OnBaseballDeckGameStart,
					this.OnBaseballDeckBack
				);
			
				UIManager.I.UIFade.In(() =>
						{
							mBaseballDeckDialog.Open();
						}
					);
			}
		}

		/// <summary>
		/// Back from the training deck: restores the map, hides the stadium and replays the map
		/// BGM.
		/// </summary>
		void OnTrainingDeckBack()
		{
			this.SetQuestObjVisible(true);
			mStadiumBg.enabled = false;
			SoundUtil.I.CallBgm(Base_Bgm_Name);

			mTrainingDeckDialog.Close();

			if (mEventQuestDialog != null)
			{
			}
		}

		/// <summary>
		/// Restores header, footer, map and BGM, then closes and drops the baseball dialog.
		/// </summary>
		void OnBaseballDeckBack()
		{
			UIManager.I.SetDisplayFooter(true);
			UIManager.I.SetDisplayHeader(true);
			this.SetQuestObjVisible(true);
			mStadiumBg.enabled = false;
			SoundUtil.I.CallBgm(Base_Bgm_Name);

			if( mBaseballDeckDialog != null ){
				mBaseballDeckDialog.Close();
				mBaseballDeckDialog = null;
			}
		}

		/// <summary>
		/// Hands over the map BGM and maps the training type to its in-game training scene. A type
		/// with no case here changes no scene.
		/// </summary>
		void ChangeTrainingScene(int trainingType)
		{
			if (mEventQuestDialog != null)
			{
				mEventQuestDialog.SetSelectEvent();
			}
			DataManager.I.SceneData.OverrideBGMName = Base_Bgm_Name;
			switch (trainingType)
			{
				// トレーニング記載にもトレーニングパッタンがあるのでそれに合わせてシーン追加する
				case 1:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnPassA);
					break;
				case 2:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnShootA);
					break;
				case 3:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnDribbleA);
					break;
				case 4:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnVolleyA);
					break;
				case 5:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnDefenseA);
					break;
				case 6:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnSetPlayA);
					break;
				case 7:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnFormationA);
					break;
				case 8:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnPassB);
					break;
				case 9:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnShootB);
					break;
				case 10:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnDribbleB);
					break;
				case 11:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnVolleyB);
					break;
				case 12:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnDefenseB);
					break;
				case 13:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnSetPlayB);
					break;
				case 14:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnFormationB);
					break;
				case 15:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnPassC);
					break;
				case 16:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnShootC);
					break;
				case 17:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnDribbleC);
					break;
				case 18:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnVolleyC);
					break;
				case 19:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnDefenseC);
					break;
				case 20:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnPassC);
					break;
				case 21:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnFormationC);
					break;
				case 31:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnDribbleE);
					break;
				case 50:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnNewShootA);
					break;
				case 60:
					SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnBaseballA);
					break;
			}
		}

		/// <summary>
		/// Stores the chosen cards and the deck picked in the dialog, then starts training. A
		/// non-empty server message on the stored match is shown before the scene change.
		/// </summary>
		void OnTrainingDeckGameStart(List<long> user_card_id_list)
		{

			UIManager.I.UIFade.Out(() =>
				{

					DataManager.I.SceneData.BattleTrainingSelectPlayerIdList = user_card_id_list.ToArray();
					int mCurrentDeckIdx = mTrainingDeckDialog.currentDeckIdx;
					DataManager.I.SceneData.SelectedDeck = mTrainingDeckData[mCurrentDeckIdx];

					DeckData deckData = mTrainingDeckData[mCurrentDeckIdx];

					AjaxQuestController.StartTraining.Action(
						DataManager.I.SceneData.SelectQuestStageId,
						DataManager.I.SceneData.SelectEventPresentId,
						deckData.userDeckId,
						deckData.formationId,
						deckData.getTrainingPlayerPositionList(user_card_id_list),
						false,
						false,
						(GameMatchModel.Param model) =>
						{
							mTrainingDeckDialog.Close();

							QuestTrainingSetModelAbstract.Param param = DataManager.I.SceneData.GameMatchModel.training.questTrainingSet;

							if (DataManager.I.SceneData.GameMatchModel.message != string.Empty)
							{
								UIManager.I.UIDialog.Show(DataManager.I.SceneData.GameMatchModel.message, () =>
									{
										ChangeTrainingScene(param.TrainingType);
									}
								);
							}
							else
							{
								ChangeTrainingScene(param.TrainingType);
							}
						},
						(Error error) => {
							UIManager.I.UIDialog.Show(error.message,()=>{
								SceneManager.I.ChangeScene( SceneManager.Scene.Quest, true, false );
							});
						}
					);
				}
			);
		}

		/// <summary>
		/// Baseball passes the raw card id list instead of a deck and sets the selected deck to
		/// null. The server message is handled as in the training path.
		/// </summary>
		void OnBaseballDeckGameStart(List<long> user_card_id_list)
		{
			UIManager.I.UIFade.Out(() =>
				{
					DataManager.I.SceneData.BattleTrainingSelectPlayerIdList = user_card_id_list.ToArray();
					DataManager.I.SceneData.SelectedDeck = null;
					
					AjaxQuestController.StartTraining.Action(
						DataManager.I.SceneData.SelectQuestStageId,
						DataManager.I.SceneData.SelectEventPresentId,
						user_card_id_list,
						false,
						false,
						(GameMatchModel.Param model) =>
						{
							// UI_BaseballDeckDialogについては、OnTrainingDeckGameStartのダイアログ閉じるでnull例外落ちしたのでこでは閉じない
							
							QuestTrainingSetModelAbstract.Param param = DataManager.I.SceneData.GameMatchModel.training.questTrainingSet;
							
							if (DataManager.I.SceneData.GameMatchModel.message != string.Empty)
							{
								UIManager.I.UIDialog.Show(DataManager.I.SceneData.GameMatchModel.message, () =>
									{
										ChangeTrainingScene(param.TrainingType);
									}
								);
							}
							else
							{
								ChangeTrainingScene(param.TrainingType);
							}
						},
						(Error error) => {
							UIManager.I.UIDialog.Show(error.message,()=>{
								SceneManager.I.ChangeScene( SceneManager.Scene.Quest, true, false );
							});
						}
					);
				}
			);
		}
		
		/// <summary>
		/// Looks up the card in the deck reply cached by CreateTrainingDeckDialog and answers
		/// synchronously.
		/// </summary>
		void OnTrainingDeckGetPlayerDetailData(long user_card_id, Action<PlayerDetailData> callback)
		{
			PlayerDetailData playerDetailData = requestTrainingMemberModel.GetPlayerDetailData(user_card_id);
			callback.Invoke(playerDetailData);
		}

		#endregion

		#region メンバー詳細情報画面

		/// <summary>
		/// The background is taken from the stage's stadium when away, else from the user's town
		/// stadium. Display tips stay shown until the dialog's own request completes.
		/// </summary>
		void CreateDeckStatusDialog()
		{
			mStadiumBg.enabled = true;

			if (mDeckStatusDialog != null)
			{
				Destroy(mDeckStatusDialog.gameObject);
			}

			mDeckStatusDialog = UIManager.I.CreateDialog<UI_DeckStatusDialog>(ResourceInfo.UI.DeckStatusDialog.CreateDeckStatusDialog());
			if( requestPhaseInfoModel.questStage.IsAway > 0 ){
				mDeckStatusDialog.bgStadiumId = requestPhaseInfoModel.questStage.StadiumId;
				mDeckStatusDialog.bgStadiumModelId = requestPhaseInfoModel.questStage.StadiumModelId;
			}else{
				mDeckStatusDialog.bgStadiumId = requestPhaseInfoModel.townBuildingStadium.StadiumId;
				mDeckStatusDialog.bgStadiumModelId = requestPhaseInfoModel.userTownBuildingStadium.StadiumModelId;
			}
			mDeckStatusDialog.SetFriend(mHelperId);

			UIManager.I.SetDisplayFooter(true);
			UIManager.I.SetDisplayHeader(true);
			UIManager.I.SetDisplayScreenTap(true);

			mDeckStatusDialog.OnSubmit = this.OnDeckStatusSubmit;
			mDeckStatusDialog.OnCancel = this.OnDeckStatusCancel;

			mDeckStatusDialog.Open();

			UIManager.I.ShowDisplayTips();

			mDeckStatusDialog.InitRequest((bool success) =>
				{
					UIManager.I.HideDisplayTips();

				},
			mHelperId);
		}

		/// <summary>
		/// Stores the chosen deck and clears the training card list, which marks this as a match
		/// start. The success callback checks the dialog again before switching to the VS step.
		/// </summary>
		void OnDeckStatusSubmit()
		{
			if (mDeckStatusDialog == null)
			{
				return;
			}

			mDeckStatusDialog.SetSubmitedData();

			DeckData deckData = mDeckStatusDialog.deckDataList[mDeckStatusDialog.currentDeckIdx];
			DataManager.I.SceneData.SelectedDeck = mDeckStatusDialog.deckDataList[mDeckStatusDialog.currentDeckIdx];
			DataManager.I.SceneData.BattleTrainingSelectPlayerIdList = null;

			AjaxQuestController.Start.Action(
				DataManager.I.SceneData.SelectQuestStageId,
				DataManager.I.SceneData.SelectEventPresentId,
				deckData.userDeckId,
				deckData.formationId,
				deckData.getPlayerPositionList(),
				deckData.leaderUserCardId,
				deckData.cornerKickUserCardId,
				deckData.freeKickUserCardId,
				deckData.penaltyKickUserCardId,
				false,
				false,
				(GameMatchModel.Param model) =>{
					// 対戦相手の表示に戻る場合
					if( mDeckStatusDialog == null ){
						return;
					}
					
					mDeckStatusDialog.Close();

					this.CreateVSDialog();
					this.InitVSDialog();

					UIManager.I.UIFade.In();
				},
				(Error error) => {
					UIManager.I.UIDialog.Show(error,()=>{
						OnDeckStatusCancel();
						DataManager.I.SceneData.QuestTopAreaMap = true;
						DataManager.I.SceneData.SelectQuestEventId = 0;
						DataManager.I.SceneData.SelectQuestStageId = 0;
						SceneManager.I.ChangeScene( SceneManager.Scene.Quest, true, false );
					});
				}
			);
		}

		/// <summary>
		/// With helpers disabled there was no helper step, so back returns to the map and drops
		/// vs_data. Otherwise it returns to helper selection.
		/// </summary>
		void OnDeckStatusCancel()
		{
			if( requestPhaseInfoModel.questMatch.DisableHelper == 1)
			{
				// NPCのヘルパーを使用しない場合は、デッキ選択もスキップする
				UIManager.I.SetDisplayFooter(true);
				UIManager.I.SetDisplayHeader(true);
				UIManager.I.SetDisplayScreenTap(true);
				mStadiumBg.enabled = false;
				this.SetQuestObjVisible(true);
				SoundUtil.I.CallBgm(Base_Bgm_Name);
				vs_data = null;
			}
			else
			{
				// ヘルパー選択時に戻る場合	
				CreateHelperSelectDialog();
				InitHelperData();
			}

			if (mDeckStatusDialog != null)
			{
				mDeckStatusDialog.Close();
			}
		}

		#endregion

		#region モデルUI

		/// <summary>
		/// クエスト画面用のモデルUIを、引き継ぎにより追加での読み込みをリストへ追加する。
		/// </summary>
		public void AppendModelUIAssetBundle()
		{
			// Adds five celebration and secret-area model types to the batch that Open has
			// started, only when ModelUIManager is valid.
			if (ModelUIManager.IsValid())
			{
				List<ModelUIManager.ModelUIDataFromAssetBundle> mList = new List<ModelUIManager.ModelUIDataFromAssetBundle>{
					new ModelUIManager.ModelUIDataFromAssetBundle(
						ModelUIManager.ModelType.New,
						1,
						0,
						1
					),
					new ModelUIManager.ModelUIDataFromAssetBundle(
						ModelUIManager.ModelType.Clear,
						1,
						0,
						1
					),
					new ModelUIManager.ModelUIDataFromAssetBundle(
						ModelUIManager.ModelType.Complete,
						1,
						0,
						1
					),
					new ModelUIManager.ModelUIDataFromAssetBundle(
						ModelUIManager.ModelType.Open_SecretArea,
						1,
						0,
						1
					),
					new ModelUIManager.ModelUIDataFromAssetBundle(
						ModelUIManager.ModelType.Open_SecretArea_Key,
						1,
						0,
						1
					)
				};
				ModelUIManager.I.AddAssetBundlesLoadCollectAppend(mList);
			}
		}

		/// <summary>
		/// Waits delay seconds, shows the model, waits showtime seconds, then hides it. Both waits
		/// use scaled time.
		/// </summary>
		IEnumerator ShowEffectModelUI(ModelUIManager.ModelType type, float showtime, float delay = 0f)
		{
			yield return new WaitForSeconds(delay);
			ModelUIManager.I.RequestShow(type);
			yield return new WaitForSeconds(showtime);
			ModelUIManager.I.RequestHide(type);
		}
		#endregion

		/// <summary>
		/// Tests open steps from innermost to outermost. The first non-null field handles the back
		/// key and returns true. During the tutorial the app quits. While the VS dialog is up the
		/// key is consumed with no action. False means no quest step handled it.
		/// </summary>
		public override bool OnBackButton()
		{
			if (TutorialProgress.IsTutorial())
			{// チュートリアルが止まったり帰られて親の審査が面倒なので戻るボタンはどこにいても即終了に
				Native.applicationQuit();
				return true;
			}
			else if (this.mVSDialog != null)
			{
				return true;
			}
			else if (this.mDeckStatusDialog != null)
			{
				if (!mDeckStatusDialog.OnBackKeyInQuest())
					this.OnDeckStatusCancel();
				return true;
			}
			else if (this.mHelperSelectDialog != null)
			{
				this.OnHelperSelectCancel();
				return true;
			}
			else if (this.mEnemyFormationDialog != null)
			{
				this.OnEnemyFormationCancel();
				return true;
			}
			else if (this.mTrainingDeckDialog != null)
			{
				this.OnTrainingDeckBack();
				return true;
			}
			else if (this.mBaseballDeckDialog != null)
			{
				this.OnBaseballDeckBack();
				return true;
			}
			else if (this.mStageSelectDialog != null)
			{
				this.OnStageSelectCancel();
				return true;
			}
			else if (this.mPresentQuestSelectDialog != null)
			{
				mPresentQuestSelectDialog.OnButtonBackKey();
				return true;
			}
			else if (this.mEventQuestDialog != null)
			{
				this.mEventQuestDialog.OnButtonBack();
				return true;
			}
			else if (this.mEventMapDialog != null)
			{
				this.mEventMapDialog.OnBackButton();
				return true;
			}
			return false;
		}
	}
}
