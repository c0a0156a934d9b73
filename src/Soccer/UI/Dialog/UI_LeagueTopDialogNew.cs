/*
 * Drives a league top screen: the caller picks one of the Init methods for the player's league
 * state, and that method sets buttons, the info and record controllers, then loads asset bundles
 * and shows rank models, a character message dialog and boost effects when loading ends. Every
 * load follows one order: LoadCollectInit starts a collection, Append and LoadPlayerModel calls
 * fill it, and LoadCollectLoad runs a callback that first returns if this component was destroyed
 * meanwhile. The message dialog and the boost effect list are shared state that OnEnable and
 * OnDisable show or hide with the screen. Click handlers mostly forward to the public action
 * fields.
 */
using Soccer.Common;
using Soccer.Common.Util;
using Soccer.UI.Tutorial;
using Soccer.UIScene;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	public class UI_LeagueTopDialogNew : UI_DialogAbstract
	{
		[SerializeField]
		private Button m_ButtonReward;

		[SerializeField]
		private Button m_ButtonMatch;

		[SerializeField]
		private Image m_BonusMatch;

		[SerializeField]
		private Button m_ButtonCondition;

		[SerializeField]
		private LeagueInfoController mLeagueInfoCtrl;

		[SerializeField]
		private LeagueRecordControllerNew mLeagueRecordCtrl;

		[SerializeField]
		private LeagueBoostButton m_LeagueBoost;

		[SerializeField]
		private GameObject m_LeagueBoostCardsButton;

		[SerializeField]
		private GameObject m_InputMask;

		/// <summary>
		/// Character message dialog owned by this screen: null until LoadPlayerModel creates it,
		/// toggled by OnEnable and OnDisable, and destroyed in OnDestroy.
		/// </summary>
		private UI_MsgRTDialog m_MsgRTDialog;

		private List<ModelUIManager.ModelType> models;

		/// <summary>
		/// Boost effects to display; a non-empty list is what makes OnEnable re-show them, and the
		/// boost-expiry callback in SetBoost empties it.
		/// </summary>
		private readonly List<EffectUIManager.EffectUIDataFromAssetBundle> m_BoostEffectUI = new List<EffectUIManager.EffectUIDataFromAssetBundle>();

		/// <summary>
		/// Callbacks set by the owner of this screen; the click handlers below only invoke them
		/// through Action.Call.
		/// </summary>
		public System.Action onSelectPlay;

		public System.Action onSelectRanking;

		public System.Action onSelectMaxRanking;

		public System.Action onSelectPlayerRanking;

		public System.Action onSelectAnalysis;

		public System.Action onSelectRewards;

		public System.Action onSelectBoost;

		public System.Action onSelectBoostCards;

		public System.Action onSelectConditions;

		public System.Action onSelectDaily;

		private Canvas mCanvas;

		protected override void Awake()
		{
			base.Awake();
			this.m_MsgRTDialog = null;
			// Cached here because InitFirstVist and InitNotEntry disable this canvas at their
			// start and re-enable it at the end of their chain.
			this.mCanvas = base.GetComponent<Canvas>();
		}

		public override void Open()
		{
		}

		public override void Close()
		{
			// Destroying the GameObject runs OnDisable and then OnDestroy, so the message dialog
			// is removed along with the screen.
			UnityEngine.Object.Destroy(base.gameObject);
		}

		private void OnDestroy()
		{
			if (this.m_MsgRTDialog != null)
			{
				UnityEngine.Object.Destroy(this.m_MsgRTDialog.gameObject);
				this.m_MsgRTDialog = null;
			}
		}

		public void InitNotLevel(Soccer.Common.AjaxLeagueController.Top.Model.Param param)
		{
			// The param is not read; this state leaves the screen for the Quest scene.
			Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.Quest, false, false);
		}

		/// <summary>
		/// First-visit flow: hides the canvas and blocks input, sends the entry request, then plays
		/// the league-open model, then opens the league's web page, and only after that page's
		/// callback re-enables the canvas and changes to the League scene. With param.league.Id 12
		/// the page path is "news/league12".
		/// </summary>
		public void InitFirstVist(Soccer.Common.AjaxLeagueController.Top.Model.Param param)
		{
			this.mCanvas.enabled = false;
			this.m_InputMask.SetActive(true);
			this.m_LeagueBoostCardsButton.SetActive(false);

			Soccer.Common.AjaxLeagueController.Entry.Action("よろしくお願いします", delegate (Soccer.Common.AjaxLeagueController.Entry.Model.Param model)
			{
				Singleton<AssetBundleManager>.I.LoadCollectInit();
				Singleton<ModelUIManager>.I.AddAssetBundlesLoadCollectAppend(new List<ModelUIManager.ModelUIDataFromAssetBundle>
				{
					new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.League_Open, 1, 0, 1)
				});
				Singleton<AssetBundleManager>.I.LoadCollectLoad(delegate (BundlePointers ptrs)
				{
					// The load completes later; if the screen was destroyed in the meantime the
					// Unity null check is true and the chain stops before mCanvas is touched.
					if (this == null)
					{
						return;
					}
					Singleton<SoundUtil>.I.CallSound("se_adc_203");
					Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.League_Open, true, delegate
					{
						UI_WebViewDialog.ShowWebview("news/league" + param.league.Id, delegate
						{
							this.mCanvas.enabled = true;
							Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.League, true, false);
						});
					});
				});
			}, null, null);
		}

		/// <summary>
		/// Same sequence as InitFirstVist, except that the entry request is sent with an empty
		/// string.
		/// </summary>
		public void InitNotEntry(Soccer.Common.AjaxLeagueController.Top.Model.Param param)
		{
			Canvas canvas = base.GetComponent<Canvas>();
			this.mCanvas.enabled = false;
			this.m_InputMask.SetActive(true);
			this.m_LeagueBoostCardsButton.SetActive(false);
			Soccer.Common.AjaxLeagueController.Entry.Action(string.Empty, delegate (Soccer.Common.AjaxLeagueController.Entry.Model.Param model)
			{
				Singleton<AssetBundleManager>.I.LoadCollectInit();
				Singleton<ModelUIManager>.I.AddAssetBundlesLoadCollectAppend(new List<ModelUIManager.ModelUIDataFromAssetBundle>
				{
					new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.League_Open, 1, 0, 1)
				});
				Singleton<AssetBundleManager>.I.LoadCollectLoad(delegate (BundlePointers ptrs)
				{
					if (this == null)
					{
						return;
					}
					Singleton<SoundUtil>.I.CallSound("se_adc_203");
					Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.League_Open, true, delegate
					{
						UI_WebViewDialog.ShowWebview("news/league" + param.league.Id, delegate
						{
							this.mCanvas.enabled = true;
							Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.League, true, false);
						});
					});
				});
			}, null, null);
		}

		public void InitEntried(Soccer.Common.AjaxLeagueController.Top.Model.Param param, Soccer.Common.AjaxLeagueController.Entry.Model.Param entry = null)
		{
			// Controls start in a neutral state: input unblocked, boost button disabled with zero
			// values and the cards button hidden until the load callback decides.
			this.m_InputMask.SetActive(false);
			this.m_ButtonMatch.interactable = true;
			this.m_LeagueBoost.SetBoostBtn(false, 0, 0);
			this.m_LeagueBoostCardsButton.SetActive(false);
			// A null or empty NPC list both hide the bonus marker.
			if (param.leagueNpcs != null && param.leagueNpcs.Count > 0)
			{
				this.m_BonusMatch.enabled = true;
			}
			else
			{
				this.m_BonusMatch.enabled = false;
			}
			this.m_ButtonReward.interactable = true;
			// Ranks below 8 enable the condition button and rank 8 or above disables it, e.g. rank
			// 7 enables it and rank 8 does not.
			if (param.userLeague.LeagueRank < 8)
			{
				this.m_ButtonCondition.interactable = true;
			}
			else
			{
				this.m_ButtonCondition.interactable = false;
			}
			// From here on userLeague comes from the entry result when one is passed, so the rank
			// models, record and boost expiry use the entry's values.
			if (entry != null)
			{
				param.userLeague = entry.userLeague;
			}
			// Read before loading; when true the card bonus dialog is not opened automatically in
			// the callback.
			bool isLast = TutorialProgress.FirstLeagueTop();
			// The callback given to the info controller shows a message dialog whose own callback
			// changes to the League scene.
			this.mLeagueInfoCtrl.SetData(param.league, delegate
			{
				Singleton<Soccer.Common.UIManager>.I.UIDialog.Show("グランプリの開催期間が\n終了しました", delegate
				{
					Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.League, true, false);
				}, null);
			}, false);
			Singleton<DataManager>.I.SceneData.LastLeagueModel = null;
			// Starts the collection that LoadPlayerModel and AppendModelUIAssetBundleNormal add
			// to; LoadCollectLoad below then loads it and runs the callback.
			Singleton<AssetBundleManager>.I.LoadCollectInit();
			this.LoadPlayerModel(param.leagueBalloonFirst, param.leagueBalloonLoops, param.person);
			this.AppendModelUIAssetBundleNormal(param.userLeague.LeagueRank, entry != null);
			Singleton<AssetBundleManager>.I.LoadCollectLoad(delegate (BundlePointers ptrs)
			{
				if (this == null)
				{
					return;
				}
				this.ShowLeagueStart(param.userLeague.LeagueRank, param.leagueDailyMission != null);
				mLeagueRecordCtrl.SetData(UI_League.LEAGUE_STATE.ENTRIED, param.userLeague, param.leagueRankCondition);
				// Three boost cases: BoostNeedGold of 0 or less shows no effects with the button
				// disabled; a cost with BoostExpiredAt still in time shows the effects with the
				// button disabled; a cost with an expired time hides the effects and enables the
				// button.
				if (param.league.BoostNeedGold > 0)
				{
					if (Singleton<DataManager>.I.TimeData.IsInTime(param.userLeague.BoostExpiredAt))
					{
						this.SetBoost(true, false, param.league.BoostBonusPercent, param.league.BoostNeedGold, param.userLeague.BoostExpiredAt, false);
					}
					else
					{
						this.SetBoost(false, true, param.league.BoostBonusPercent, param.league.BoostNeedGold, param.userLeague.BoostExpiredAt, false);
					}
				}
				else
				{
					this.SetBoost(false, false, param.league.BoostBonusPercent, param.league.BoostNeedGold, param.userLeague.BoostExpiredAt, false);
				}

				// The cards button needs at least one member bonus; the dialog also opens by
				// itself when isLast is false and scene data's IsShowCardBonus returns true for
				// this league id.
				bool playerBonus = param.playMemberBonuses != null && param.playMemberBonuses.Count > 0;

				this.m_LeagueBoostCardsButton.SetActive(playerBonus);
				if (!isLast && playerBonus && Singleton<DataManager>.I.SceneData.IsShowCardBonus(param.league.Id))
				{
					OnClickBoostCardsButton();
				}
			});
		}

		/// <summary>
		/// Aggregating state: match and condition buttons are off, rewards stay on, the boost is
		/// shown as off, and the class model and first message appear after the load.
		/// </summary>
		public void InitAggregating(Soccer.Common.AjaxLeagueController.Top.Model.Param param)
		{
			this.m_InputMask.SetActive(false);
			this.m_ButtonMatch.interactable = false;
			this.m_ButtonReward.interactable = true;
			this.m_ButtonCondition.interactable = false;
			this.m_LeagueBoostCardsButton.SetActive(false);
			this.mLeagueInfoCtrl.SetAggregatingData(param.league);
			this.mLeagueRecordCtrl.SetData(UI_League.LEAGUE_STATE.AGGREGATING, param.userLeague, param.leagueRankCondition);
			Singleton<AssetBundleManager>.I.LoadCollectInit();
			this.LoadPlayerModel(param.leagueBalloonFirst, param.leagueBalloonLoops, param.person);
			this.AppendModelUIAssetBundleNormal(param.userLeague.LeagueRank, false);
			Singleton<AssetBundleManager>.I.LoadCollectLoad(delegate (BundlePointers ptrs)
			{
				if (this == null)
				{
					return;
				}
				this.ShowLeagueClassModelUI(param.userLeague.LeagueRank, param.leagueDailyMission != null);
				this.m_MsgRTDialog.SetFirstMessage(1f);
				this.SetBoost(false, false, param.league.BoostBonusPercent, param.league.BoostNeedGold, param.userLeague.BoostExpiredAt, false);
			});
		}

		public void InitNoLeague(Soccer.Common.AjaxLeagueController.Top.Model.Param param)
		{
			// No league running: match, reward and condition buttons are all off.
			this.m_InputMask.SetActive(false);
			this.m_ButtonMatch.interactable = false;
			this.m_ButtonReward.interactable = false;
			this.m_ButtonCondition.interactable = false;
			this.m_LeagueBoostCardsButton.SetActive(false);
			// The info controller's callback shows a message and then changes to the League scene.
			this.mLeagueInfoCtrl.SetOyasumiData(param.league, delegate
			{
				Singleton<Soccer.Common.UIManager>.I.UIDialog.Show("新しいグランプリが\n始まりました\n\nトップに戻ります", delegate
				{
					Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.League, true, false);
				}, null);
			});
			this.mLeagueRecordCtrl.SetData(UI_League.LEAGUE_STATE.NO_LEAGUE, param.userLeague, param.leagueRankCondition);
			Singleton<AssetBundleManager>.I.LoadCollectInit();
			this.LoadPlayerModel(param.leagueBalloonFirst, param.leagueBalloonLoops, param.person);
			// Rank -1 matches no case in the switch, so only the outline model is queued here and
			// shown below.
			this.AppendModelUIAssetBundleNormal(-1, false);
			Singleton<AssetBundleManager>.I.LoadCollectLoad(delegate (BundlePointers ptrs)
			{
				if (this == null)
				{
					return;
				}
				this.ShowLeagueClassModelUI(-1, param.leagueDailyMission != null);
				this.SetBoost(false, false, param.league.BoostBonusPercent, param.league.BoostNeedGold, param.userLeague.BoostExpiredAt, false);
			});
		}

		/// <summary>
		/// When the screen is inactive, neither the class model nor the first message is shown.
		/// </summary>
		private void ShowLeagueStart(int rank, bool isShowDaily)
		{
			if (!base.gameObject.activeInHierarchy)
			{
				return;
			}
			this.ShowLeagueClassModelUI(rank, isShowDaily);
			this.m_MsgRTDialog.SetFirstMessage(1f);
		}

		/// <summary>
		/// Queues the LeagueGet model and LeagueGetF effect, each only when its manager singleton
		/// IsValid; the caller must start the collection before and load it after.
		/// </summary>
		public void AppendModelUIAssetBundleFirstVist()
		{
			if (Singleton<ModelUIManager>.IsValid())
			{
				List<ModelUIManager.ModelUIDataFromAssetBundle> list = new List<ModelUIManager.ModelUIDataFromAssetBundle>();
				list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.LeagueGet, 1, 0, 1));
				Singleton<ModelUIManager>.I.AddAssetBundlesLoadCollectAppend(list);
			}
			if (Singleton<EffectUIManager>.IsValid())
			{
				List<EffectUIManager.EffectUIDataFromAssetBundle> effectList = new List<EffectUIManager.EffectUIDataFromAssetBundle>();
				effectList.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.LeagueGetF, 1, 0, 1));
				Singleton<EffectUIManager>.I.AddAssetBundlesLoadCollectAppend(effectList);
			}
		}

		/// <summary>
		/// Always queues the outline model, plus one class model for league_class 1 to 8, mapped 1
		/// to H through 8 to A; any other value, such as -1, queues only the outline.
		/// </summary>
		public void AppendModelUIAssetBundleNormal(int league_class, bool isEntry)
		{
			if (Singleton<ModelUIManager>.IsValid())
			{
				List<ModelUIManager.ModelUIDataFromAssetBundle> list = new List<ModelUIManager.ModelUIDataFromAssetBundle>();
				list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.League_Class_OutLine, 2, 1, 1));
				switch (league_class)
				{
				case 1:
					list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.League_Class_H, 1, 1, 1));
					break;
				case 2:
					list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.League_Class_G, 1, 1, 1));
					break;
				case 3:
					list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.League_Class_F, 1, 1, 1));
					break;
				case 4:
					list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.League_Class_E, 1, 1, 1));
					break;
				case 5:
					list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.League_Class_D, 1, 1, 1));
					break;
				case 6:
					list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.League_Class_C, 1, 1, 1));
					break;
				case 7:
					list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.League_Class_B, 1, 1, 1));
					break;
				case 8:
					list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.League_Class_A, 1, 1, 1));
					break;
				}
				Singleton<ModelUIManager>.I.AddAssetBundlesLoadCollectAppend(list);
			}
		}

		/// <summary>
		/// Uses the same rank-to-model mapping as AppendModelUIAssetBundleNormal, so the rank
		/// passed here must match the one used when queuing bundles; each model is requested with
		/// 0.1 and x = -3.70.
		/// </summary>
		public void ShowLeagueClassModelUI(int league_class, bool isShowDaily)
		{
			if (!base.gameObject.activeInHierarchy)
			{
				return;
			}
			float positionX = -3.70f;
			Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.League_Class_OutLine, 0.1f, positionX);
			switch (league_class)
			{
			case 1:
				Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.League_Class_H, 0.1f, positionX);
				break;
			case 2:
				Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.League_Class_G, 0.1f, positionX);
				break;
			case 3:
				Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.League_Class_F, 0.1f, positionX);
				break;
			case 4:
				Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.League_Class_E, 0.1f, positionX);
				break;
			case 5:
				Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.League_Class_D, 0.1f, positionX);
				break;
			case 6:
				Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.League_Class_C, 0.1f, positionX);
				break;
			case 7:
				Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.League_Class_B, 0.1f, positionX);
				break;
			case 8:
				Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.League_Class_A, 0.1f, positionX);
				break;
			}
		}

		/// <summary>
		/// Hides the outline and the model for the given rank with the same mapping, without the
		/// activeInHierarchy check that showing uses.
		/// </summary>
		public void HideLeagueClassModelUI(int league_class)
		{
			Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.League_Class_OutLine, 0);
			switch (league_class)
			{
			case 1:
				Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.League_Class_H, 0);
				break;
			case 2:
				Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.League_Class_G, 0);
				break;
			case 3:
				Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.League_Class_F, 0);
				break;
			case 4:
				Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.League_Class_E, 0);
				break;
			case 5:
				Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.League_Class_D, 0);
				break;
			case 6:
				Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.League_Class_C, 0);
				break;
			case 7:
				Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.League_Class_B, 0);
				break;
			case 8:
				Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.League_Class_A, 0);
				break;
			}
		}

		public void LoadPlayerModel(LeagueBalloonModelAbstract.Param balloon, List<LeagueBalloonModelAbstract.Param> balloonList, PersonCustomModel.Param person)
		{
			// The dialog is created only once; later calls return here, so the messages of the
			// first call remain.
			if (this.m_MsgRTDialog != null)
			{
				return;
			}
			Canvas canvas = base.gameObject.GetComponent<Canvas>();
			// Defaults: one first message and two loop messages with window types 1 and 0, paired
			// by index.
			string message = "<chr_anm0>リーグ\u0008<br>頑張ってね！<m_anm0><stop>";
			// windowTypes and messages are paired by index below, so both must always have the
			// same length.
			int[] windowTypes = new int[]
			{
				1,
				0
			};
			string[] messages = new string[]
			{
				"<chr_anm1>応援してるよー！<m_anm0><stop>",
				"<chr_anm6>全力で挑んでね！<m_anm0><stop>"
			};
			// A balloon replaces the first message; a balloon list replaces both arrays with its
			// own length, each message getting "<stop>" appended like the defaults. A list of 3
			// gives three loop messages with their window types; an empty list gives none.
			if (balloon != null)
			{
				message = balloon.Message + "<stop>";
			}
			if (balloonList != null)
			{
				int count = balloonList.Count;
				messages = new string[count];
				windowTypes = new int[count];
				for (int i = 0; i < count; i++)
				{
					windowTypes[i] = balloonList[i].WindowType;
					messages[i] = balloonList[i].Message + "<stop>";
				}
			}
			// The first message always uses window type 0, whatever the balloon's WindowType is.
			UI_MsgRTDialog.MessageClass firstMessage = new UI_MsgRTDialog.MessageClass(0, message);
			UI_MsgRTDialog.MessageClass[] messageList = new UI_MsgRTDialog.MessageClass[messages.Length];
			for (int j = 0; j < messages.Length; j++)
			{
				messageList[j] = new UI_MsgRTDialog.MessageClass(windowTypes[j], messages[j]);
			}
			this.m_MsgRTDialog = UI_MsgRTDialog.CreateInstancePlayer(firstMessage, messageList, 1, person, canvas.worldCamera, 9, delegate
			{
			});
		}

		/// <summary>
		/// Sets the boost button from btnEnable, hands SetText a callback that hides the effects,
		/// enables the button and empties the effect list, and shows the effects only when isBoost
		/// is true.
		/// </summary>
		public void SetBoost(bool isBoost, bool btnEnable, int multi, int dia, long expiredAt, bool isAnim = false)
		{
			this.m_LeagueBoost.SetBoostBtn(btnEnable, dia, multi);
			this.m_LeagueBoost.SetText(multi, expiredAt, delegate
			{
				this.HideBoostEffectUI();
				this.m_LeagueBoost.SetBoostBtn(true, dia, multi);
				this.m_BoostEffectUI.Clear();
			});
			if (isBoost)
			{
				this.ShowBoostEffectUI(isAnim);
			}
		}

		/// <summary>
		/// Rebuilds the list with the two loop effects and loads only those IsLoaded reports
		/// missing; with any missing, showing waits for the load, otherwise it happens at once.
		/// Effects already active are skipped, so repeated calls from OnEnable do not request them
		/// twice.
		/// </summary>
		private void ShowBoostEffectUI(bool isStartAnim)
		{
			this.m_BoostEffectUI.Clear();
			this.m_BoostEffectUI.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.GrandPrixBoostLoopF, 1, 0, 1));
			this.m_BoostEffectUI.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.GrandPrixBoostLoopB, 1, 1, 1));
			List<EffectUIManager.EffectUIDataFromAssetBundle> list = new List<EffectUIManager.EffectUIDataFromAssetBundle>();
			for (int i = 0; i < this.m_BoostEffectUI.Count; i++)
			{
				if (!Singleton<EffectUIManager>.I.IsLoaded((int)this.m_BoostEffectUI[i].type, 0))
				{
					list.Add(this.m_BoostEffectUI[i]);
				}
			}
			if (list.Count > 0)
			{
				Singleton<AssetBundleManager>.I.LoadCollectInit();
				Singleton<EffectUIManager>.I.AddAssetBundlesLoadCollectAppend(list);
				Singleton<AssetBundleManager>.I.LoadCollectLoad(delegate (BundlePointers ptrs)
				{
					if (this == null)
					{
						return;
					}
					for (int j = 0; j < this.m_BoostEffectUI.Count; j++)
					{
						// After the asynchronous load the screen may have been deactivated, so
						// showing also needs activeInHierarchy.
						if (base.gameObject.activeInHierarchy && !Singleton<EffectUIManager>.I.IsActive((int)this.m_BoostEffectUI[j].type, 0))
						{
							Singleton<EffectUIManager>.I.RequestShow(this.m_BoostEffectUI[j].type);
						}
					}
				});
			}
			else
			{
				for (int j = 0; j < this.m_BoostEffectUI.Count; j++)
				{
					if (!Singleton<EffectUIManager>.I.IsActive((int)this.m_BoostEffectUI[j].type, 0))
					{
						Singleton<EffectUIManager>.I.RequestShow(this.m_BoostEffectUI[j].type);
					}
				}
			}
		}

		/// <summary>
		/// Hides the effects but keeps the list, so OnEnable can show them again.
		/// </summary>
		private void HideBoostEffectUI()
		{
			for (int i = 0; i < this.m_BoostEffectUI.Count; i++)
			{
				Singleton<EffectUIManager>.I.RequestHide(this.m_BoostEffectUI[i].type, 0);
			}
		}

		/// <summary>
		/// The dialog object and the boost effects follow this screen's active state.
		/// </summary>
		private void OnEnable()
		{
			if (this.m_MsgRTDialog != null)
			{
				this.m_MsgRTDialog.gameObject.SetActive(true);
			}
			if (this.m_BoostEffectUI.Count > 0)
			{
				this.ShowBoostEffectUI(false);
			}
		}

		private void OnDisable()
		{
			if (this.m_MsgRTDialog != null)
			{
				this.m_MsgRTDialog.gameObject.SetActive(false);
			}
			if (this.m_BoostEffectUI.Count > 0)
			{
				this.HideBoostEffectUI();
			}
		}

		/// <summary>
		/// Dispatches on the clicked GameObject's name; names not listed do nothing.
		/// </summary>
		public void OnClickButton(GameObject button)
		{
			string name = button.name;
			switch (name)
			{
			case "Btn_Play":
				Soccer.Common.Util.Action.Call(this.onSelectPlay);
				break;
			case "Btn_Ranking":
				Soccer.Common.Util.Action.Call(this.onSelectRanking);
				break;
			case "Btn_Help":
				// The league id comes from the UI_League found in the scene, e.g. id 5 opens
				// "news/league5".
				UI_WebViewDialog.ShowWebview("news/league" + UnityEngine.Object.FindObjectOfType<UI_League>().leagueTopModel.league.Id, null);
				break;
			case "Btn_NextLeague":
				Singleton<Soccer.Common.UIManager>.I.UIDialog.Show("現在リーグは\n開催されていません", null, null);
				break;
			}
		}

		/// <summary>
		/// Each remaining handler forwards to its matching callback through Action.Call.
		/// </summary>
		public void OnClickTotalRanking()
		{
			Soccer.Common.Util.Action.Call(this.onSelectRanking);
		}

		public void OnClickHiscoreRanking()
		{
			Soccer.Common.Util.Action.Call(this.onSelectMaxRanking);
		}

		public void ShowLeagurPlayerRanking()
		{
			Soccer.Common.Util.Action.Call(this.onSelectPlayerRanking);
		}

		public void OnClickAnalyse()
		{
			Soccer.Common.Util.Action.Call(this.onSelectAnalysis);
		}

		public void OnClickRewards()
		{
			Soccer.Common.Util.Action.Call(this.onSelectRewards);
		}

		public void OnClickConditions()
		{
			Soccer.Common.Util.Action.Call(this.onSelectConditions);
		}

		public void OnClickDailyMissions()
		{
			Soccer.Common.Util.Action.Call(this.onSelectDaily);
		}

		public void OnClickBoostButton()
		{
			Soccer.Common.Util.Action.Call(this.onSelectBoost);
		}

		public void OnClickBoostCardsButton()
		{
			Soccer.Common.Util.Action.Call(this.onSelectBoostCards);
		}
	}
}
