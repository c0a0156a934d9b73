/*
 * Drives the league match-list dialog. Init stores the league, rank-condition, opponent, standing
 * and point data, then builds one list item for each standing whose user appears in the opponent
 * list. StartMatch takes an opponent user id, fetches match info into param and opens the enemy
 * formation dialog. From there the player either starts a quick match with a deck chosen from the
 * user model's DeckNo, or opens the deck status dialog, picks home or away on HomeAwayPanel, sends
 * the start request and sees the VS dialog before the InGame scene loads. param, isAway,
 * SelectedUserId and the three child-dialog fields are shared by these steps, so StartMatch must
 * complete before any later step reads them.
 */
using System;
using System.Collections.Generic;
using Soccer.Common;
using Soccer.UIScene;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	using Common = Soccer.Common;
	public class UI_LeagueMatchListDialog : UI_DialogAbstract
	{

		private const string RANKUP_CONDITION = "{0}リーグ昇格条件";

		[SerializeField]
		private GameObject mContents;
		[SerializeField]
		private LeagueInfoController mInfoController;
		[SerializeField]
		private LeagueMatchMyViewController mMyView;

		private readonly List<LeagueMatchListItem> listItems = new List<LeagueMatchListItem>();
		[SerializeField]
		private GameObject itemParent;
		[SerializeField]
		private GameObject itemPrefab;
		[Space(10)]
		[SerializeField]
		private GameObject HomeAwayPanel;
		[SerializeField]
		private Text HomeUpText;
		[SerializeField]
		private Text HomeBonusText;
		[SerializeField]
		private Text AwayUpText;
		[SerializeField]
		private Text AwayBonusText;

		[SerializeField]
		private ScrollRect mScroll;

		/// <summary>
		/// Copies of the Init arguments, kept for SetData and the match-start requests.
		/// </summary>
		private LeagueModelAbstract.Param m_League;
		private UserLeagueModel.Param m_MyLeague;
		private List<FriendModel.Param> enemies;
		private List<UserLeagueModel.Param> m_UserLeagues;
		private List<PlayPointModel.Param> m_Points;
		private LeagueRankConditionModel.Param m_LeagueRankCondition;

		/// <summary>
		/// Set by StartMatch inside its fade callback; while it is still 0, StartHomeMatch and
		/// StartAwayMatch do nothing.
		/// </summary>
		private int SelectedUserId;

		public Action onClose;
		/// <summary>
		/// Starts false, so the SwitchShow call in SetData turns it true for the first view; each
		/// later call flips it again.
		/// </summary>
		private bool isShowMain = false;
		/// <summary>
		/// Cleared once home or away is chosen; after that OnBackButton ignores every back press.
		/// </summary>
		private bool canBack = true;

		[Serializable]
		public struct ImageTextPair
		{
			public Image m_Image;
			public Text m_Text;
		}

		[SerializeField]
		private Image mStadiumBg;

		protected override void Awake()
		{
			base.Awake();
		}

		public override void Open()
		{
			// Starts a fresh bundle collection, appends the VS model and loads it, so RequestShow
			// only runs once that bundle is ready.
			AssetBundleManager.I.LoadCollectInit();

			ModelUIManager.I.AddAssetBundlesLoadCollectAppend(new List<ModelUIManager.ModelUIDataFromAssetBundle>() {
				new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.Leauge_Match_Vs, 1),
			});

			AssetBundleManager.I.LoadCollectLoad((BundlePointers ptrs) =>
			{
				ModelUIManager.I.RequestShow(ModelUIManager.ModelType.Leauge_Match_Vs, 0, -0.3f);
				// Invoke looks the method up by name, so renaming InvokeSound without changing
				// this string silences the effect. The 0.3 s delay matches the call in
				// OnEnemyFormationDialogCancelCallBack.
				Invoke("InvokeSound", .3f);
			});

			Tutorial.TutorialProgress.FirstLeagueVS();
		}

		void InvokeSound()
		{
			SoundUtil.I.CallSE(109);
		}

		public override void Close()
		{
			ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.Leauge_Match_Vs);

			UIManager.I.UIFade.OutCoroutine(() =>
			{
				// Unity's overloaded null check is true once this component has been destroyed
				// during the fade, which stops the callback from touching a dead object.
				if (this == null) return;

				Destroy(gameObject);

				if (onClose != null)
				{
					// The field is passed by ref, so the helper works on onClose itself and not on
					// a copy of the delegate.
					Common.Util.Action.CallOnce(ref onClose);
				}

				UIManager.I.UIFade.InCoroutine(null, 0.12f);
			});
		}

		public void Init(
			LeagueModelAbstract.Param league,
			UserLeagueModel.Param myLeague,
			LeagueRankConditionModel.Param leagueRankCondition,
			List<FriendModel.Param> enemyList,
			List<UserLeagueModel.Param> userLeagues,
			List<PlayPointModel.Param> points,
			Action close
		)
		{
			m_League = league;
			m_MyLeague = myLeague;
			m_LeagueRankCondition = leagueRankCondition;
			enemies = enemyList;
			m_UserLeagues = userLeagues;
			m_Points = points;

			onClose = close;

			// leagueRankCondition is read here before SetData runs, so it must not be null.
			HomeUpText.text = leagueRankCondition.EffectTextHome;
			HomeBonusText.text = leagueRankCondition.BonusTextHome;
			AwayUpText.text = leagueRankCondition.EffectTextAway;
			AwayBonusText.text = leagueRankCondition.BonusTextAway;

			SetData();
		}


		void SetData()
		{
			// The callback runs when the info controller reports that the league period has ended;
			// it shows a notice and then reloads the League scene.
			mInfoController.SetData(m_League, () =>
			{
				UIManager.I.UIDialog.Show("グランプリの開催期間が\n終了しました", () =>
				{
					SceneManager.I.ChangeScene(SceneManager.Scene.League, true);
				});
			});

			// Only the list is cleared; item objects made by an earlier SetData call stay under
			// itemParent.
			listItems.Clear();

			// The template is activated only while cloning, so every copy starts active, then
			// hidden again so the template itself never shows.
			itemPrefab.SetActive(true);
			foreach(var item in m_UserLeagues)
			{
				// A standing is matched to an opponent by user id; standings with no matching
				// opponent get no item at all.
				var enemy = enemies.Find((p) => {
					return p.userCommon.Id == item.UserId;
				});
				if (enemy == null) continue;

				var go = this.InstantiateChild(itemPrefab, itemParent);

				var listItem = go.GetComponent<LeagueMatchListItem>();
				listItem.SetData(enemy.userCommon, item, m_LeagueRankCondition, m_Points);
				listItems.Add(listItem);
			}
			itemPrefab.SetActive(false);

			mMyView.SetData(m_MyLeague);


			// The move to the top (normalized 1.0) is deferred by 0.1 s instead of being set at
			// once, so it runs after the frame in which the items were added.
			Invoke("InvokeSetPos", 0.1f);

			SwitchShow();

			HomeAwayPanel.SetActive(false);
		}

		void InvokeSetPos()
		{
			mScroll.verticalNormalizedPosition = 1.0f;
		}

		public void OnBackButton()
		{
			if (!canBack)
			{
				return;
			}

			// Back presses unwind the innermost layer first: the home/away panel, then the deck
			// status dialog, then the enemy formation dialog, and only then the dialog itself.
			if (HomeAwayPanel.activeInHierarchy)
			{
				HomeAwayPanel.SetActive(false);
				return;
			}

			if (mDeckStatusDialog != null)
			{
				OnDeckStatusBack();
				return;
			}
			
			if (mEnemyFormationDialog != null)
			{
				mEnemyFormationDialog.OnBackButton();
				return;
			}

			Close();
		}

		public void SwitchShow()
		{
			isShowMain = !isShowMain;
			foreach(var item in listItems)
			{
				item.OnChangeView(isShowMain);
			}
		}

		public void StartMatch(int targetUserId)
		{
			// The VS model plays its "Next" animation to the end before the screen fades and the
			// request is sent.
			ModelUIManager.I.SetAnimationTrigger(ModelUIManager.ModelType.Leauge_Match_Vs, "Next", true, () =>
			{
				UIManager.I.UIFade.Out(() =>
				{
					SelectedUserId = targetUserId;
					AjaxLeagueController.MatchInfo.Action(SelectedUserId, false, (AjaxLeagueController.MatchInfo.Model.Param model) => {
						param = model;
						// The background is set while the screen is faded out, so the stadium
						// image is already in place when the formation dialog fades in.
						mStadiumBg.SetAssetBundleSprite(AssetBundleManager.Quest.VS_BG(param.stadiumId, param.stadiumModelId));

						CreateEnemyFormationDialog();
						InitEnemyFormationDialog();

						UIManager.I.UIFade.In(() => {
							mEnemyFormationDialog.StartAnim();
						});
					}, (Error error) => {
						UIManager.I.UIDialog.Show(error, () => {
							SceneManager.I.ChangeScene(SceneManager.Scene.League, true);;
						});
					});
				});
			});
		}

		#region Away Match

		AjaxLeagueController.MatchInfo.Model.Param param;

		bool isAway = false;

		public void StartAwayMatch()
		{
			HomeAwayPanel.SetActive(false);

			// Guards against a button press before StartMatch has chosen an opponent.
			if (SelectedUserId <= 0) return;

			canBack = false;
			isAway = true;
			// Runs the callback the deck status dialog supplied through OnPreSubmit, with isAway
			// already set for the start request.
			Common.Util.Action.CallOnce(ref deckDialogCallback);
		}

		public void StartHomeMatch()
		{
			HomeAwayPanel.SetActive(false);

			if (SelectedUserId <= 0) return;

			canBack = false;
			isAway = false;
			Common.Util.Action.CallOnce(ref deckDialogCallback);
		}

		#endregion

		#region VSDialog

		void CreateVSDialog()
		{
			mStadiumBg.enabled = true;

			if (mVSDialog != null)
				Destroy(mVSDialog.gameObject);
			mVSDialog = UIManager.I.CreateDialog<UI_VSDialog>(ResourceInfo.UI.QuestDialog.CreateVSDialogDialog());
			mVSDialog.onFinish = OnVSDialogFinishCallBack;
			mVSDialog.Open();
		}

		void InitVSDialog()
		{
			UIManager.I.SetDisplayFooter(false);
			UIManager.I.SetDisplayHeader(false);
			UIManager.I.SetDisplayScreenTap(true);

			// Away matches use the enemy's stadium name; home matches use the player's own.
			var stadiumName = isAway ? param.stadiumNameEnemy : param.stadiumName;
			mVSDialog.Init(!isAway, stadiumName, -1, -1, param.stadiumModelId, param.user.Name, param.user.TeamId, param.enemyUser.Name, param.enemyTeam.Id);
		}

		void SetVsDialogSelectStadiumImageIndex(int stadium_id, int level)
		{
		}

		void OnVSDialogFinishCallBack()
		{
			UIManager.I.UIFade.Out(() =>
			{
				// FindObjectOfType requires a UI_League in the loaded scene; without one, reading
				// leagueTopModel throws.
				DataManager.I.SceneData.LastLeagueModel = FindObjectOfType<Soccer.UIScene.UI_League>().leagueTopModel;
				SceneManager.I.ChangeScene(SceneManager.Scene.InGame);
			});
		}


		#endregion

		#region EnemyFormationDialog


		void CreateEnemyFormationDialog()
		{
			if (mEnemyFormationDialog != null)
				Destroy(mEnemyFormationDialog.gameObject);
			mEnemyFormationDialog = UIManager.I.CreateDialog<UI_LeagueEnemyFormation>(ResourceInfo.UI.LeagueDialog.CreateLeagueMatchEnemyFormation());
			mEnemyFormationDialog.onClickOK = OnEnemyFormationDialogFinishCallBack;
			mEnemyFormationDialog.onClickCancel = OnEnemyFormationDialogCancelCallBack;
			mEnemyFormationDialog.onClickMatchStart = OnEnemyFormationQuickMatchCallback;
			mEnemyFormationDialog.Open();
		}

		void InitEnemyFormationDialog()
		{
			UIManager.I.SetDisplayFooter(false);
			UIManager.I.SetDisplayHeader(false);
			UIManager.I.SetDisplayScreenTap(true);

			mContents.SetActive(false);

			var list = CreateDeckPlayerData(param);
			mEnemyFormationDialog.Init(param.enemyUser.Name, param.enemyTeam.Id, list, m_LeagueRankCondition);
		}

		/// <summary>
		/// Builds one entry per enemy deck slot. A slot is skipped when its user card, card, person
		/// or total status lookup fails, and the slot index i is kept, so skipped slots leave gaps
		/// in the numbering.
		/// </summary>
		List<DeckPlayerData> CreateDeckPlayerData(AjaxLeagueController.MatchInfo.Model.Param p)
		{
			var list = new List<DeckPlayerData>();

			// Only the first enemy deck is read; an empty userDecks array throws here.
			var deck = p.enemyDeckInfo.userDecks[0];
			var ids = deck.UserCardIds;

			for (int i = 0; i < ids.Length; ++i)
			{
				var userCard = p.enemyDeckInfo.userCards.GetValueOrNull(ids[i]);
				if (userCard == null) continue;

				var card = p.enemyDeckInfo.cards.GetValueOrNull(userCard.CardId);
				if (card == null) continue;

				var person = p.enemyDeckInfo.persons.GetValueOrNull(card.PersonId);
				if (person == null) continue;

				var item = p.enemyDeckInfo.userCardStatusesTotal.GetValueOrNull(ids[i]);
				if (item == null) continue;

				// Positions are 1-based and mirrored onto the opponent's half, then scaled to 0–1:
				// x 30, z 80 becomes (70, 20) / 100 = (0.7, 0.2).
				var data = new DeckPlayerData(i, p.enemyUser.Id, ids[i], new Vector2(100 - deck.GetPositionX(i + 1), 100 - deck.GetPositionZ(i + 1)) / 100f, card, person, item, param.enemyUniformIconPath);

				if (p.enemyCardEquips != null)
					for (int j = 0, j_max = p.enemyCardEquips.Count; j < j_max; ++j)
					{
						if (p.enemyCardEquips[j].UserCardId == data.userCardId)
						{
							if (p.enemyCardEquips[j].SlotNum > 0)
							{
								// A card counts as awakened when any of its equip entries has at
								// least one slot and at least one of the four equip cards is
								// nonzero.
								if (p.enemyCardEquips[j].EquipCard1 != 0 || p.enemyCardEquips[j].EquipCard2 != 0 || p.enemyCardEquips[j].EquipCard3 != 0 || p.enemyCardEquips[j].EquipCard4 != 0)
								{
									data.isAwaken = true;
								}
							}
						}
					}
				list.Add(data);
			}
			return list;
		}

		void OnEnemyFormationDialogFinishCallBack()
		{
			UIManager.I.UIFade.Out(() =>
			{
				// The formation dialog is hidden rather than closed, so OnDeckStatusCancel can
				// show it again.
				mEnemyFormationDialog.gameObject.SetActive(false);
				CreateDeckStatusDialog();
			});
		}

		void OnEnemyFormationDialogCancelCallBack()
		{
			UIManager.I.UIFade.Out(() =>
			{
				// Restores the list view and hides the stadium background before the VS model is
				// shown again.
				mEnemyFormationDialog.Close();
				mContents.SetActive(true);
				mInfoController.transform.parent.gameObject.SetActive(true);

				mStadiumBg.enabled = false;

				HomeAwayPanel.SetActive(false);

				UIManager.I.UIFade.In(() =>
				{
					ModelUIManager.I.RequestShow(ModelUIManager.ModelType.Leauge_Match_Vs, 0, -0.3f);
					Invoke("InvokeSound", .3f);
				});
			});
		}

		void OnEnemyFormationQuickMatchCallback(bool isAway)
		{
			UIManager.I.UIFade.Out(() =>
			{
				Common.AjaxDeckController.Deck.Action(-1, (Common.AjaxDeckController.Deck.Model.Param result) =>
				{
					ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get((UserModel.Param userModel) =>
					{
						// DeckNo is treated as 1-based: DeckNo 1 selects userDecks[0].
						var selectDeck = result.userDecks[userModel.DeckNo - 1];

						var deck = new DeckData(selectDeck, result.userCards, result.cards, result.persons, result.userCardStatusesTotal, null, false, result.uniformIconPath);

						var myLeagueTeam = m_UserLeagues.Find(m => m.UserId == param.enemyUser.Id);
						// Defaults to true when the opponent has no standing here; otherwise it is
						// true only for a GiantKillingPlayPointId above 0, so an id of 0 sends
						// false.
						bool giantkillingFlag = true;
						if (myLeagueTeam != null)
						{
							giantkillingFlag = myLeagueTeam.GiantKillingPlayPointId > 0;
						}

						AjaxLeagueController.Start.Action(param.enemyUser.Id,
							giantkillingFlag,
							isAway
							, deck.userDeckId
							, deck.formationId
							, deck.getPlayerPositionList()
							, deck.leaderUserCardId
							, deck.cornerKickUserCardId
							, deck.freeKickUserCardId
							, deck.penaltyKickUserCardId,
							(Common.GameMatchModel.Param model) =>
							{
								// A nonempty message is shown first, and the InGame scene loads
								// only after it is dismissed.
								if (model.gkChangeMessage != String.Empty)
								{
									UIManager.I.UIDialog.Show(model.gkChangeMessage, () =>
									{
										UIManager.I.UIFade.Out(() =>
										{
											DataManager.I.SceneData.LastLeagueModel = FindObjectOfType<Soccer.UIScene.UI_League>().leagueTopModel;
											SceneManager.I.ChangeScene(SceneManager.Scene.InGame);
										});
									});
								}
								else
								{
									UIManager.I.UIFade.Out(() =>
									{
										DataManager.I.SceneData.LastLeagueModel = FindObjectOfType<Soccer.UIScene.UI_League>().leagueTopModel;
										SceneManager.I.ChangeScene(SceneManager.Scene.InGame);
									});
								}
							}, (Error error) =>
							{
								UIManager.I.UIDialog.Show(error, () =>
								{
									SceneManager.I.ChangeScene(SceneManager.Scene.League, true);;
								});
							});
					});
				});
			});
		}

		#endregion

		#region

		void CreateDeckStatusDialog()
		{
			if (mDeckStatusDialog != null)
				Destroy(mDeckStatusDialog.gameObject);
			mDeckStatusDialog = UIManager.I.CreateDialog<UI_DeckStatusDialog>(ResourceInfo.UI.DeckStatusDialog.CreateDeckStatusDialog());
			mDeckStatusDialog.bgStadiumId = -1;
			mDeckStatusDialog.bgStadiumModelId = -1;
			mDeckStatusDialog.SetFriend(-1);

			UIManager.I.SetDisplayFooter(true);
			UIManager.I.SetDisplayHeader(true);
			UIManager.I.SetDisplayScreenTap(true);
			mDeckStatusDialog.OnSubmit = OnDeckStatusSubmit;
			mDeckStatusDialog.OnCancel = OnDeckStatusCancel;
			// The deck dialog gives back its continuation here instead of submitting at once; the
			// player must first choose home or away on the panel.
			mDeckStatusDialog.OnPreSubmit = (Action callback) => {
				deckDialogCallback = callback;
				HomeAwayPanel.SetActive(true);
			};
			mDeckStatusDialog.Open();
			mDeckStatusDialog.InitRequest();

			// Hides the league info header while the deck dialog is open; both cancel paths
			// activate it again.
			mInfoController.transform.parent.gameObject.SetActive(false);
		}

		void AfterOnDeckStatusSubmit()
		{
			mDeckStatusDialog.Close();
			CreateVSDialog();
			InitVSDialog();
			UIManager.I.UIFade.In();
		}

		Action deckDialogCallback;

		void OnDeckStatusSubmit()
		{
			mDeckStatusDialog.SetSubmitedData();

			// currentDeckIdx must index into deckDataList, which SetSubmitedData is called to fill
			// beforehand.
			var deck = mDeckStatusDialog.deckDataList[mDeckStatusDialog.currentDeckIdx];

			var myLeagueTeam = m_UserLeagues.Find(m => m.UserId == param.enemyUser.Id);
			bool giantkillingFlag = true;
			if (myLeagueTeam != null)
			{
				giantkillingFlag = myLeagueTeam.GiantKillingPlayPointId > 0;
			}

			AjaxLeagueController.Start.Action(param.enemyUser.Id,
				giantkillingFlag,
				isAway
				, deck.userDeckId
				, deck.formationId
				, deck.getPlayerPositionList()
				, deck.leaderUserCardId
				, deck.cornerKickUserCardId
				, deck.freeKickUserCardId
				, deck.penaltyKickUserCardId,
				(Common.GameMatchModel.Param model) =>
				{
					// Both branches end in AfterOnDeckStatusSubmit; the message only adds a dialog
					// that must be dismissed first.
					if (model.gkChangeMessage != String.Empty) 
					{
						UIManager.I.UIDialog.Show(model.gkChangeMessage, () =>
						{
							AfterOnDeckStatusSubmit();
						}); 
					} 
					else 
					{
						AfterOnDeckStatusSubmit();
					}
				}, (Error error) =>
				{
					UIManager.I.UIDialog.Show(error, () =>
					{
						SceneManager.I.ChangeScene(SceneManager.Scene.League, true);;
					});
				});
		}

		void OnDeckStatusCancel()
		{
			UIManager.I.UIFade.Out(() =>
			{
				mDeckStatusDialog.Close();
				UIManager.I.SetDisplayFooter(false);
				UIManager.I.SetDisplayHeader(false);
				mInfoController.transform.parent.gameObject.SetActive(true);
				mEnemyFormationDialog.gameObject.SetActive(true);

				UIManager.I.UIFade.In();
			});
		}

		public void OnDeckStatusBack()
		{
			// OnBackKeyLeague gets the first chance to handle the press; only when it returns
			// false does the whole deck dialog cancel.
			if (!mDeckStatusDialog.OnBackKeyLeague())
			{
				OnDeckStatusCancel();
			}
		}

		#endregion

		/// <summary>
		/// Child dialogs created on demand; each Create method destroys the previous instance
		/// before making a new one.
		/// </summary>
		UI_VSDialog mVSDialog;
		UI_LeagueEnemyFormation mEnemyFormationDialog;
		UI_DeckStatusDialog mDeckStatusDialog;

	}

}
