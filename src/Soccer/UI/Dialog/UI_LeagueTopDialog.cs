/*
 * Drives the league top dialog, which shows one of several league states chosen by which Init
 * method the caller invokes. InitFirstVist and InitNotEntry send an entry request, play an opening
 * model, open a web page and then reload the League scene. InitEntried, InitAggregating and
 * InitNoLeague set the buttons and the info, record and daily-mission controllers, and build the
 * character speech dialog. Each of those three then calls LoadCollectInit, appends the class-stage
 * models to load, and calls LoadCollectLoad, whose callback shows the models for the user's rank.
 * The speech dialog in m_MsgRTDialog is created once, follows this object's active state and is
 * destroyed with it, while button clicks are passed on through the public onSelect delegates.
 */
namespace Soccer.UI.Dialog
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
	using Soccer.Common;
	using Soccer.Common.Util;
	using UIScene;
	using DG.Tweening;
	using AjaxLeagueModel = Soccer.Common.AjaxLeagueController.Top.Model;

	public class UI_LeagueTopDialog : UI_DialogAbstract
	{
		[SerializeField]
		Button m_ButtonReward;
		[SerializeField]
		Button m_ButtonMatch;
		[SerializeField]
		Button m_ButtonCondition;

		[SerializeField]
		CanvasGroup m_Conditions;

		[SerializeField]
		LeagueInfoController mLeagueInfoCtrl;
		[SerializeField]
		LeagueRecordController mLeagueRecordCtrl;
		[SerializeField]
		LeagueDailyMissionController mLeagueDailyController;
		[SerializeField]
		GameObject mDailyClear;

		[SerializeField]
		GameObject m_InputMask;

		/// <summary>
		/// Speech dialog created by LoadPlayerModel; it is a separate object, so OnEnable,
		/// OnDisable and OnDestroy manage its life by hand.
		/// </summary>
		UI_MsgRTDialog m_MsgRTDialog = null;

		List<ModelUIManager.ModelType> models;

		protected override void Awake()
		{
			base.Awake();
			m_MsgRTDialog = null;
			// mCanvas is switched off during the entry flows and back on just before the scene
			// change.
			this.mCanvas = this.GetComponent<Canvas>();
		}

		public override void Open() { }

		public override void Close()
		{
			// Closing destroys the whole dialog, which runs OnDestroy and takes the speech dialog
			// with it.
			UnityEngine.Object.Destroy(gameObject);
		}

		void OnDestroy()
		{
			if (m_MsgRTDialog != null) {
				// The speech dialog is not a child that Unity removes with this object, so it is
				// destroyed here and the reference is cleared.
				UnityEngine.Object.Destroy(m_MsgRTDialog.gameObject);
				m_MsgRTDialog = null;
			}
		}

		/// <summary>
		/// リーグがない場合
		/// </summary>
		public void InitNotLevel(AjaxLeagueModel.Param param)
		{
			//シーンリロード
			Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.Quest, false);
		}

		/// <summary>
		/// リーグ初見
		/// 選手アニメーション
		/// </summary>
		/// <param name="param"></param>
		public void InitFirstVist(AjaxLeagueModel.Param param)
		{
			//UIの入力をMaskか
			this.mCanvas.enabled = false;
			// The UI canvas is hidden and the input mask is shown, so nothing can be pressed while
			// the entry request and the asset load run.
			m_InputMask.SetActive(true);
			// The first argument is sent with the entry request, and the remaining steps run only
			// inside its success callback.
			AjaxLeagueController.Entry.Action("よろしくお願いします"
				, (model) => 
				{
					//リーグ初回登録
					Singleton<AssetBundleManager>.I.LoadCollectInit ();
					// Between LoadCollectInit and LoadCollectLoad only the League_Open model is
					// queued, so the load callback can show it.
					ModelUIManager.I.AddAssetBundlesLoadCollectAppend(
						new List<ModelUIManager.ModelUIDataFromAssetBundle> { 
							new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.League_Open, 1, 0, 1), 
						});
					Singleton<AssetBundleManager>.I.LoadCollectLoad (
						(ptrs) => 
						{
							// Unity's overloaded null check is true once this component is
							// destroyed, so a load that finishes after the dialog closed does
							// nothing.
							if (this == null) return;
							Singleton<SoundUtil>.I.CallSound("se_adc_203");
							ModelUIManager.I.RequestShow(ModelUIManager.ModelType.League_Open, true, () =>
							{
								// The page path ends in the league Id, so a league with Id 5 opens
								// "news/league5". After the page is closed, the canvas is restored
								// and the League scene is reloaded, which shows the new state.
								UI_WebViewDialog.ShowWebview("news/league" + param.league.Id, () => {
									//ランキングへ
									this.mCanvas.enabled = true;
									Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.League, true);
								});
							});
						});
					});
		}

		/// <summary>
		/// リーグ参加不可
		/// </summary>
		/// <param name="param"></param>
		public void InitNotEntry(AjaxLeagueModel.Param param)
		{
			// Same flow as InitFirstVist, except that an empty string is sent with the entry
			// request.
			UnityEngine.Canvas canvas = GetComponent<Canvas>();

			//UIの入力をMaskか
			this.mCanvas.enabled = false;
			m_InputMask.SetActive(true);
			AjaxLeagueController.Entry.Action(string.Empty
				, (model) => 
				{
					//リーグ初回登録
					Singleton<AssetBundleManager>.I.LoadCollectInit ();
					ModelUIManager.I.AddAssetBundlesLoadCollectAppend(
						new List<ModelUIManager.ModelUIDataFromAssetBundle> { 
							new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.League_Open, 1, 0, 1), 
						});
					Singleton<AssetBundleManager>.I.LoadCollectLoad (
						(ptrs) => 
						{
							if (this == null) return;
							Singleton<SoundUtil>.I.CallSound("se_adc_203");
							ModelUIManager.I.RequestShow(ModelUIManager.ModelType.League_Open, true, () =>
							{
								UI_WebViewDialog.ShowWebview("news/league" + param.league.Id, () => {
									//ランキングへ
									this.mCanvas.enabled = true;
									Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.League, true);
								});
							});
						});
					});
				}

		/// <summary>
		/// リーグ参加済み
		/// </summary>
		/// <param name="param"></param>
		public void InitEntried(AjaxLeagueModel.Param param, AjaxLeagueController.Entry.Model.Param entry = null)
		{
			// Unlike the first-visit flows, input stays open here, and the match and reward
			// buttons are enabled.
			m_InputMask.SetActive(false);

			m_ButtonMatch.interactable = true;
			m_ButtonReward.interactable = true;
			// The condition button is enabled only below rank 8. Rank 3 gives an active button at
			// full opacity, while rank 8 greys it out at 0.5 alpha. This check reads the rank
			// before any entry override below.
			if (param.userLeague.LeagueRank < 8)
			{
				m_ButtonCondition.interactable = true;
				m_Conditions.alpha = 1.0f;
			}
			else
			{
				m_ButtonCondition.interactable = false;
				m_Conditions.alpha = 0.5f;
			}
			if (entry != null)
			{
				// When an entry result is passed in, its userLeague replaces the one from the top
				// response, and every later step uses that rank.
				param.userLeague = entry.userLeague;
			}

			Soccer.UI.Tutorial.TutorialProgress.FirstLeagueTop();


			//シーズン・体験期間
			this.mLeagueInfoCtrl.SetData(
				param.league,
				() =>
				{
					//検出後、TOPへ
					Singleton<UIManager>.I.UIDialog.Show (
						"グランプリの開催期間が\n終了しました",
						() => 
						{
							// When the info controller reports that the season period has ended,
							// the user is told so, and the League scene is reloaded after the
							// dialog is confirmed.
							Singleton<SceneManager>.I.ChangeScene(
								SceneManager.Scene.League,
								true);
						}, null);
				},
				false);

			// The last league model is read once and cleared at once, so only the first
			// InitEntried after it is set sees it. A non-null value selects the animated start in
			// ShowLeagueStart.
			AjaxLeagueModel.Param lastLeague = Singleton<DataManager>.I.SceneData.LastLeagueModel;
			Singleton<DataManager>.I.SceneData.LastLeagueModel = null;

            //デイリー
            mLeagueDailyController.SetData(param.leagueDailyMission, param.leagueDailyMissionReward, param.leagueDailyMissionExpiredAt, () =>
            {
                //更新
                Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.League, false);
            });

            //クリアマーク
            mDailyClear.SetActive((param.leagueDailyMission.Count >= param.leagueDailyMission.TargetCount));

            // The steps from here to LoadCollectLoad must stay in this order: start the
            // collection, then build the speech dialog, then append the class models, then load.
            Singleton<AssetBundleManager>.I.LoadCollectInit ();

			//メッセージ情報
			LoadPlayerModel (param.leagueBalloonFirst, param.leagueBalloonLoops, param.person);

			// A true isEntry is passed only when an entry result was given.
			// AppendModelUIAssetBundleNormal does not read that flag.
			AppendModelUIAssetBundleNormal(param.userLeague.LeagueRank, entry != null);
			Singleton<AssetBundleManager>.I.LoadCollectLoad (
				(ptrs) => 
				{
					if (this == null) return;
					// With no previous league the models appear at once, and with one the staged
					// coroutine runs. The record controller gets the previous league, so it can
					// compare against it.
					ShowLeagueStart(param.userLeague.LeagueRank, (lastLeague != null));
					//ユーザーのランキング情報
					mLeagueRecordCtrl.SetData (
						UI_League.LEAGUE_STATE.ENTRIED,
						param.userLeague,
						param.leagueRankCondition,
						lastLeague);
				});
		}

		/// <summary>
		/// グランプリ集計中
		/// </summary>
		/// <param name="param"></param>
		public void InitAggregating(AjaxLeagueModel.Param param)
		{
			m_InputMask.SetActive(false);

			// While results are being counted, only the reward button works, and the condition
			// panel is dimmed.
			m_ButtonMatch.interactable = false;
			m_ButtonReward.interactable = true;
			m_ButtonCondition.interactable = false;
			m_Conditions.alpha = 0.5f;

			//グランプリ情報（集計中）
			this.mLeagueInfoCtrl.SetAggregatingData(param.league);
			//ユーザーのランキング情報
			mLeagueRecordCtrl.SetData (
				UI_League.LEAGUE_STATE.AGGREGATING,
				param.userLeague,
				param.leagueRankCondition, null);

			//クリア
			mLeagueDailyController.gameObject.SetActive(false);
			mDailyClear.SetActive(false);

			Singleton<AssetBundleManager>.I.LoadCollectInit ();

			//メッセージ情報
			LoadPlayerModel (param.leagueBalloonFirst, param.leagueBalloonLoops, param.person);

			// The rank is passed so the model for the user's current class is queued next to the
			// outline.
			AppendModelUIAssetBundleNormal(param.userLeague.LeagueRank, false);
			Singleton<AssetBundleManager>.I.LoadCollectLoad (
				(ptrs) => 
				{
					if (this == null) return;
					//ショーステージランプ
					ShowLeagueClassModelUI(param.userLeague.LeagueRank);
					// The speech dialog is already built, because LoadPlayerModel runs before
					// LoadCollectLoad is called.
					m_MsgRTDialog.SetFirstMessage (1f);
				});
		}

		/// <summary>
		/// 進行中のグランプリなし
		/// </summary>
		/// <param name="param"></param>
		public void InitNoLeague(AjaxLeagueModel.Param param)
		{
			// With no league running, all three buttons are disabled and the daily-mission area is
			// hidden.
			m_InputMask.SetActive(false);

			m_ButtonMatch.interactable = false;
			m_ButtonReward.interactable = false;
			m_ButtonCondition.interactable = false;
			m_Conditions.alpha = 0.5f;

			//次の開催予定のグランプリ
			this.mLeagueInfoCtrl.SetOyasumiData(
				param.league,
				() =>
				{
					//検出したらTOPへ
					Singleton<UIManager>.I.UIDialog.Show (
						"新しいグランプリが\n始まりました\n\nトップに戻ります",
						() => 
						{
							// When the info controller detects that a new league has started, the
							// user is told, and the League scene is reloaded.
							Singleton<SceneManager>.I.ChangeScene(
								SceneManager.Scene.League,
								true);
						}, null);
				});
			//ユーザーのランキング情報
			mLeagueRecordCtrl.SetData (
				UI_League.LEAGUE_STATE.NO_LEAGUE,
				param.userLeague,
				param.leagueRankCondition, null);

			//クリア
			mLeagueDailyController.gameObject.SetActive(false);
			mDailyClear.SetActive(false);

			Singleton<AssetBundleManager>.I.LoadCollectInit ();

			//メッセージ情報
			LoadPlayerModel (param.leagueBalloonFirst, param.leagueBalloonLoops, param.person);

			// Rank -1 matches no case, so only the outline model is queued and later shown.
			AppendModelUIAssetBundleNormal(-1, false);
			Singleton<AssetBundleManager>.I.LoadCollectLoad (
				(ptrs) => 
				{
					if (this == null) return;
					//ショーステージランプ
					ShowLeagueClassModelUI(-1);
				});
		}

		/// <summary>
		/// リーグスタート
		/// </summary>
		void ShowLeagueStart(int rank, bool isUp)
		{
			// StartCoroutine cannot run on an inactive object, and the models should not appear
			// for a hidden dialog, so the method returns at once if this object is inactive.
			if (!gameObject.activeInHierarchy) return;
			if (!isUp) {
				ShowLeagueClassModelUI (rank);
				// Without a previous league the outline, the class model and the balloon all
				// appear together.
				m_MsgRTDialog.SetFirstMessage (1f);
			} else {
				StartCoroutine (coShowLeagueStart (rank));
			}
		}

		/// <summary>
		/// Staged reveal: the outline first, the class model 2 seconds later, and the balloon 0.5
		/// seconds after that, 2.5 seconds in all. Unity stops the coroutine if the object is
		/// deactivated before then.
		/// </summary>
		IEnumerator coShowLeagueStart(int rank)
		{
			//ショーステージランプ
			ModelUIManager.I.RequestShow (ModelUIManager.ModelType.League_Class_OutLine);
			yield return new WaitForSeconds (2.0f);

			//ショーステージ
			switch (rank) {
			case 1:
				ModelUIManager.I.RequestShow (ModelUIManager.ModelType.League_Class_H);
				break;
			case 2:
				ModelUIManager.I.RequestShow (ModelUIManager.ModelType.League_Class_G);
				break;
			case 3:
				ModelUIManager.I.RequestShow (ModelUIManager.ModelType.League_Class_F);
				break;
			case 4:
				ModelUIManager.I.RequestShow (ModelUIManager.ModelType.League_Class_E);
				break;
			case 5:
				ModelUIManager.I.RequestShow (ModelUIManager.ModelType.League_Class_D);
				break;
			case 6:
				ModelUIManager.I.RequestShow (ModelUIManager.ModelType.League_Class_C);
				break;
			case 7:
				ModelUIManager.I.RequestShow (ModelUIManager.ModelType.League_Class_B);
				break;
			case 8:
				ModelUIManager.I.RequestShow (ModelUIManager.ModelType.League_Class_A);
				break;
			}
			yield return new WaitForSeconds (0.5f);
			//吹き出し
			m_MsgRTDialog.SetFirstMessage (1f);
		}

		/// <summary>
		/// Queues the LeagueGet model and the LeagueGetF effect. Each manager is used only when
		/// IsValid returns true.
		/// </summary>
		public void AppendModelUIAssetBundleFirstVist()
		{
			if (ModelUIManager.IsValid())
			{
				ModelUIManager.I.AddAssetBundlesLoadCollectAppend(
					new List<ModelUIManager.ModelUIDataFromAssetBundle>(){
						new ModelUIManager.ModelUIDataFromAssetBundle (ModelUIManager.ModelType.LeagueGet, 1, 0, 1),
					});
			}
			if (EffectUIManager.IsValid())
			{
				EffectUIManager.I.AddAssetBundlesLoadCollectAppend(
					new List<EffectUIManager.EffectUIDataFromAssetBundle>() {
						new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.LeagueGetF, 1, 0, 1),
					});
			}
		}

		/// <summary>
		/// Queues the outline model together with at most one class model. It must be called
		/// between LoadCollectInit and LoadCollectLoad for the models to be loaded.
		/// </summary>
		public void AppendModelUIAssetBundleNormal(int league_class, bool isEntry)
		{
			if (ModelUIManager.IsValid()) 
			{
				List<ModelUIManager.ModelUIDataFromAssetBundle> modelList = new List<ModelUIManager.ModelUIDataFromAssetBundle> ();

				//ライン
				modelList.Add(new ModelUIManager.ModelUIDataFromAssetBundle (ModelUIManager.ModelType.League_Class_OutLine, 2, 0, 1 ));

				// Uses the same rank-to-class mapping as ShowLeagueClassModelUI. For example, rank
				// 6 queues League_Class_C, and a rank outside 1 to 8 queues only the outline.
				switch (league_class) {
				case 1: {
						modelList.Add (new ModelUIManager.ModelUIDataFromAssetBundle (ModelUIManager.ModelType.League_Class_H, 1, 0, 1));
						break;
					}
				case 2: {
						modelList.Add (new ModelUIManager.ModelUIDataFromAssetBundle (ModelUIManager.ModelType.League_Class_G, 1, 0, 1));
						break;
					}
				case 3: {
						modelList.Add (new ModelUIManager.ModelUIDataFromAssetBundle (ModelUIManager.ModelType.League_Class_F, 1, 0, 1));
						break;
					}
				case 4: {
						modelList.Add (new ModelUIManager.ModelUIDataFromAssetBundle (ModelUIManager.ModelType.League_Class_E, 1, 0, 1));
						break;
					}
				case 5: {
						modelList.Add (new ModelUIManager.ModelUIDataFromAssetBundle (ModelUIManager.ModelType.League_Class_D, 1, 0, 1));
						break;
					}
				case 6: {
						modelList.Add (new ModelUIManager.ModelUIDataFromAssetBundle (ModelUIManager.ModelType.League_Class_C, 1, 0, 1));
						break;
					}
				case 7: {
						modelList.Add (new ModelUIManager.ModelUIDataFromAssetBundle (ModelUIManager.ModelType.League_Class_B, 1, 0, 1));
						break;
					}
				case 8: {
						modelList.Add (new ModelUIManager.ModelUIDataFromAssetBundle (ModelUIManager.ModelType.League_Class_A, 1, 0, 1));
						break;
					}
				}
				ModelUIManager.I.AddAssetBundlesLoadCollectAppend(modelList);
			}
		}

		/// <summary>
		/// ショーステージUIの表示
		/// </summary>
		public void ShowLeagueClassModelUI(int league_class)
		{
			// Only the outline and class models queued by AppendModelUIAssetBundleNormal for the
			// same rank are requested here.
			if (!gameObject.activeInHierarchy) return;

			//ショーステージライン
			ModelUIManager.I.RequestShow (ModelUIManager.ModelType.League_Class_OutLine);

			switch (league_class) {
			case 1: {
					ModelUIManager.I.RequestShow (ModelUIManager.ModelType.League_Class_H);
					break;
				}
			case 2: {
					ModelUIManager.I.RequestShow (ModelUIManager.ModelType.League_Class_G);
					break;
				}
			case 3: {
					ModelUIManager.I.RequestShow (ModelUIManager.ModelType.League_Class_F);
					break;
				}
			case 4: {
					ModelUIManager.I.RequestShow (ModelUIManager.ModelType.League_Class_E);
					break;
				}
			case 5: {
					ModelUIManager.I.RequestShow (ModelUIManager.ModelType.League_Class_D);
					break;
				}
			case 6: {
					ModelUIManager.I.RequestShow (ModelUIManager.ModelType.League_Class_C);
					break;
				}
			case 7: {
					ModelUIManager.I.RequestShow (ModelUIManager.ModelType.League_Class_B);
					break;
				}
			case 8: {
					ModelUIManager.I.RequestShow (ModelUIManager.ModelType.League_Class_A);
					break;
				}
			}
		}

		/// <summary>
		/// ショーステージUIの非表示
		/// </summary>
		public void HideLeagueClassModelUI(int league_class)
		{
			//ショーステージライン
			ModelUIManager.I.RequestHide (ModelUIManager.ModelType.League_Class_OutLine, 0);

			// Mirror of ShowLeagueClassModelUI with the same rank mapping. There is no
			// active-object check, so hiding also works when the dialog is inactive.
			switch (league_class) {
			case 1: {
					ModelUIManager.I.RequestHide (ModelUIManager.ModelType.League_Class_H, 0);
					break;
				}
			case 2: {
					ModelUIManager.I.RequestHide (ModelUIManager.ModelType.League_Class_G, 0);
					break;
				}
			case 3: {
					ModelUIManager.I.RequestHide (ModelUIManager.ModelType.League_Class_F, 0);
					break;
				}
			case 4: {
					ModelUIManager.I.RequestHide (ModelUIManager.ModelType.League_Class_E, 0);
					break;
				}
			case 5: {
					ModelUIManager.I.RequestHide (ModelUIManager.ModelType.League_Class_D, 0);
					break;
				}
			case 6: {
					ModelUIManager.I.RequestHide (ModelUIManager.ModelType.League_Class_C, 0);
					break;
				}
			case 7: {
					ModelUIManager.I.RequestHide (ModelUIManager.ModelType.League_Class_B, 0);
					break;
				}
			case 8: {
					ModelUIManager.I.RequestHide (ModelUIManager.ModelType.League_Class_A, 0);
					break;
				}
			}
		}

		/// <summary>
		/// 選手メッセージをロードする
		/// balloonがnullの場合は既定の1つめのMessage
		/// balloonListがnullの場合は既定の2つめのMessage
		/// </summary>
		public void LoadPlayerModel(LeagueBalloonModelAbstract.Param balloon,
			List<LeagueBalloonModelAbstract.Param> balloonList,
			PersonCustomModel.Param person)
		{
			// The speech dialog is built only once. Later Init calls keep the existing one and
			// ignore the new balloon data.
			if(m_MsgRTDialog != null)
			{
				return;
			}


			Canvas canvas = gameObject.GetComponent<Canvas> ();
			string message = "<chr_anm0>リーグ\b<br>頑張ってね！<m_anm0><stop>";
			// windowTypes and messages are parallel: entry i pairs a window type with a message, so
			// both must have the same length. The defaults give two messages with window types 1 and 0.
			int[] windowTypes = new int[] { 1, 0 };
			// Two default messages are used when no loop list is given.
			string[] messages = new string[] { "<chr_anm1>応援してるよー！<m_anm0><stop>", "<chr_anm6>全力で挑んでね！<m_anm0><stop>" };
			if (balloon != null) {
				// Each message given by the server gets "<stop>" appended, as the default strings
				// already end with it.
				message = balloon.Message + "<stop>";

			}
			if (balloonList != null) {
				// The list replaces both default arrays at the same length, so the pairing by
				// index holds. An empty list gives no loop messages.
				int count = balloonList.Count;
				messages = new string[count];
				windowTypes = new int[count];
				for (int i = 0; i < count; i++) {
					windowTypes [i] = balloonList [i].WindowType;
					messages [i] = balloonList [i].Message + "<stop>";
				}
			}

			// The first message always uses window type 0, whichever balloon was given.
			UI_MsgRTDialog.MessageClass firstMessage = new UI_MsgRTDialog.MessageClass(0, message);
			UI_MsgRTDialog.MessageClass[] messageList = new UI_MsgRTDialog.MessageClass[messages.Length];
			for(int i=0; i<messages.Length; i++)
			{
				messageList[i] = new UI_MsgRTDialog.MessageClass(windowTypes[i], messages[i]);
			}
			// The speech dialog is built on this canvas's world camera, so it renders in the same
			// view as this dialog.
			m_MsgRTDialog = UI_MsgRTDialog.CreateInstancePlayer(firstMessage, messageList,
				1, person, canvas.worldCamera, UI_MsgRTDialog.SortingLayer.UI, () =>
				{
				});
		}

		void OnEnable()
		{
			if (m_MsgRTDialog != null)
			{
				// The speech dialog is shown and hidden together with this object, so it never
				// stays on screen while the league top is hidden.
				m_MsgRTDialog.gameObject.SetActive(true);
			}
		}

		void OnDisable()
		{
			if (m_MsgRTDialog != null)
			{
				m_MsgRTDialog.gameObject.SetActive(false);
			}
		}
		#region ボタンイベント

		public void OnClickButton(GameObject button)
		{
			// Routes a click by the clicked GameObject's name. Names that are not listed are
			// ignored.
			switch (button.name)
			{
			case "Btn_Play":
				{
                    // リーグの試合で試合して遊ぶ
                    Soccer.Common.Util.Action.Call(onSelectPlay);
				}
				break;
			case "Btn_Ranking":
				{
                    Soccer.Common.Util.Action.Call(onSelectRanking);
				}
				break;
			case "Btn_Help":
				{
					// Looks up the UI_League in the scene to find the current league Id for the
					// help page, which uses the same path pattern as the entry flows.
					UI_WebViewDialog.ShowWebview("news/league" + GameObject.FindObjectOfType<UI_League>().leagueTopModel.league.Id, null);
				}
				break;
			case "Btn_NextLeague":
				{
					Singleton<UIManager>.I.UIDialog.Show (
						"現在リーグは\n開催されていません", null, null);
				}
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// トレンド分析
		/// </summary>
		public void OnClickAnalyse()
		{
			Soccer.Common.Util.Action.Call(onSelectAnalysis);
		}
		/// <summary>
		/// ご褒美一覧
		/// </summary>
		public void OnClickRewards()
		{
			Soccer.Common.Util.Action.Call(onSelectRewards);
		}
		/// <summary>
		/// 昇格条件確認
		/// </summary>
		public void OnClickConditions()
		{
			Soccer.Common.Util.Action.Call(onSelectConditions);
		}
		#endregion


        /// <summary>
        /// Handlers set by the owner of this dialog. The click methods above only forward to them
        /// through Action.Call.
        /// </summary>
        public System.Action onSelectPlay;
		public System.Action onSelectRanking;
		public System.Action onSelectAnalysis;
		public System.Action onSelectRewards;
		public System.Action onSelectConditions;

		/// <summary>
		/// Cached in Awake from this GameObject's Canvas component.
		/// </summary>
		Canvas mCanvas;
	}
}
