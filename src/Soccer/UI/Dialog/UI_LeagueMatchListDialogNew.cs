/*
 * Drives a league match screen: it lists rival users and league NPCs from a match-list response,
 * then walks the player through a chain of dialogs to the in-game scene. Init stores the response
 * and builds the list through SetData. StartMatch fetches match info for the chosen rival and
 * opens the enemy formation dialog. Its callbacks start a quick match, return to the list, or open
 * the deck status dialog, where the home/away panel picks a side before the Start request and a VS
 * dialog. Fields such as param, isAway, SelectedUserId and the dialog references are set by
 * earlier steps and read by later ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	using Common = Soccer.Common;

	public class UI_LeagueMatchListDialogNew : UI_DialogAbstract
	{
		private const string RANKUP_CONDITION = "{0}リーグ昇格条件";
		/// <summary>
		/// Filled with win, loss and draw counts, the point total with thousands separators (N0),
		/// and the current win streak; SetData and the formation-cancel path both format it from
		/// m_MyLeague.
		/// </summary>
		private const string FORMAT_LOOP = "◆戦績：{0}勝{1}敗{2}引分　◆累計ポイント:{3}pt　<color=yellow>{4}連勝中</color>";

		/// <summary>
		/// Serializable so Unity can show and store the pair in the inspector.
		/// </summary>
		[Serializable]
		public struct ImageTextPair
		{
			public Image m_Image;
			public Text m_Text;
		}

		[SerializeField]
		GameObject mContents;
		[SerializeField]
		LeagueMatchMyViewController mMyView;
		/// <summary>
		/// Parent of the generated rows; the row templates below may also sit under it, which is
		/// why SetData skips them when clearing.
		/// </summary>
		[SerializeField]
		GameObject itemParent;
		[SerializeField]
		GameObject itemPrefabNPC;
		[SerializeField]
		GameObject itemPrefabBonus;
		[SerializeField]
		GameObject itemPrefabNormal;
		/// <summary>
		/// Side-choice panel, shown when the deck dialog's OnPreSubmit fires and hidden by the side
		/// buttons, the back button, list rebuilds and formation cancel.
		/// </summary>
		[SerializeField]
		[Space( 10 )]
		GameObject HomeAwayPanel;
		[SerializeField]
		Text HomeUpText;
		[SerializeField]
		Text HomeBonusText;
		[SerializeField]
		Text AwayUpText;
		[SerializeField]
		Text AwayBonusText;
		[SerializeField]
		ScrollRect mScroll;

		[Space( 10 )]
		[SerializeField]
		private UI_LoopScrollText m_LoopText;
		[Space( 10 )]
		[SerializeField]
		private LeagueBoostButton m_LeagueBoostButton;

		/// <summary>
		/// Raised when the deck status dialog is opened; on a later cancel out of the enemy
		/// formation dialog the list is refetched once and the flag cleared.
		/// </summary>
		private bool isUpdateMyView = false;

		Soccer.Common.LeagueModelAbstract.Param m_League;
		Soccer.Common.UserLeagueModel.Param m_MyLeague;
		List<Soccer.Common.FriendModel.Param> enemies;
		List<Soccer.Common.UserLeagueModel.Param> m_UserLeagues;
		List<Soccer.Common.PlayPointModel.Param> m_Points;
		List<Soccer.Common.LeagueNpcModelAbstract.Param> leagueNpcs;
		Dictionary<int, Soccer.Common.QuestEnemyDeckModel.Param> questEnemyDecks;
		Soccer.Common.LeagueRankConditionModel.Param m_LeagueRankCondition;

		/// <summary>
		/// Rival chosen in StartMatch; zero until then, and the home/away handlers stop early while
		/// it is not positive.
		/// </summary>
		int SelectedUserId;

		public Action onClose;

		/// <summary>
		/// Cleared once a side is picked; nothing in this class sets it back, so the back button is
		/// ignored from then on.
		/// </summary>
		private bool canBack = true;

		protected override void Awake()
		{
			base.Awake();
		}

		/// <summary>
		/// Queues the VS model's asset bundle and, once loaded, shows the model and schedules the
		/// sound after 0.3 seconds; the tutorial step runs at once, not after the load.
		/// </summary>
		public override void Open()
		{
			Singleton<Soccer.Common.AssetBundleManager>.I.LoadCollectInit();
			Singleton<Soccer.Common.ModelUIManager>.I.AddAssetBundlesLoadCollectAppend( new System.Collections.Generic.List<Soccer.Common.ModelUIManager.ModelUIDataFromAssetBundle>()
			{
			new Soccer.Common.ModelUIManager.ModelUIDataFromAssetBundle( Soccer.Common.ModelUIManager.ModelType.Leauge_Match_Vs, 1, 0, 1 )
			} );

			Singleton<Soccer.Common.AssetBundleManager>.I.LoadCollectLoad( ( Soccer.Common.BundlePointers ptrs ) =>
			{
				Singleton<Soccer.Common.ModelUIManager>.I.RequestShow( Soccer.Common.ModelUIManager.ModelType.Leauge_Match_Vs, 0f, 0.8f );
				// 効果音
				Invoke( "InvokeSound", 0.3f );
			} );

			// チュートリアル進行
			Soccer.UI.Tutorial.TutorialProgress.FirstLeagueVS();
		}

		// 効果音
		private void InvokeSound()
		{
			// Reached only through Invoke by name, so renaming this method silently drops the
			// sound.
			Singleton<SoundUtil>.I.CallSE( SoundUtil.SE.BATTLE_SIGN_APPEAR );
		}

		/// <summary>
		/// Releases the VS model first, then fades out; destruction and the close callback wait for
		/// the fade to finish.
		/// </summary>
		public override void Close()
		{
			Singleton<Soccer.Common.ModelUIManager>.I.ReleaseObject( Soccer.Common.ModelUIManager.ModelType.Leauge_Match_Vs );

			Singleton<Soccer.Common.UIManager>.I.UIFade.OutCoroutine( () =>
			{
				// Unity's overloaded equality reports a destroyed object as null, so a dialog
				// destroyed during the fade skips the rest.
				if( this == null )
				{
					return;
				}
				Destroy( gameObject );
				if( onClose != null )
				{
					Soccer.Common.Util.Action.CallOnce( ref onClose );
				}
				Singleton<Soccer.Common.UIManager>.I.UIFade.InCoroutine( null, 0.12f, 0.0f );
			}, 0.12f, 0.0f );
		}

		/// <summary>
		/// Copies the response into fields, fills the home/away bonus texts, rebuilds the list and
		/// sets the boost button from the league percent and the user's expiry; UpdateMyView calls
		/// it again with a fresh response, reusing the stored rank condition and close callback.
		/// </summary>
		public void Init( Soccer.Common.AjaxLeagueController.MatchList.Model.Param model, Soccer.Common.LeagueRankConditionModel.Param leagueRankCondition, Action close )
		{
			m_League = model.league;
			m_MyLeague = model.userLeague;
			m_LeagueRankCondition = leagueRankCondition;
			enemies = model.enemyUsers;
			m_UserLeagues = model.userLeagues;
			m_Points = model.playPoints;
			leagueNpcs = model.leagueNpcs;
			onClose = close;

			HomeUpText.text = leagueRankCondition.EffectTextHome;
			HomeBonusText.text = leagueRankCondition.BonusTextHome;

			AwayUpText.text = leagueRankCondition.EffectTextAway;
			AwayBonusText.text = leagueRankCondition.BonusTextAway;

			SetData( model.playMemberTotalBonus );

			m_LeagueBoostButton.SetText( model.league.BoostBonusPercent , model.userLeague.BoostExpiredAt, null );
		}

		/// <summary>
		/// Requests a new match list and re-runs Init with it; no error handler is passed.
		/// </summary>
		void UpdateMyView()
		{
			Soccer.Common.AjaxLeagueController.MatchList.Action( ( Soccer.Common.AjaxLeagueController.MatchList.Model.Param model ) =>
			{
				Init( model, m_LeagueRankCondition, onClose );
			}, null, null );
		}

		/// <summary>
		/// Clears earlier rows, adds NPC rows, then normal user rows, then fills the player's own
		/// view; rows only appear for entries found in both m_UserLeagues and enemies.
		/// </summary>
		void SetData( int memberBonus )
		{
			// loop
			m_LoopText.SetScrollText( string.Format( FORMAT_LOOP, m_MyLeague.WinCount, m_MyLeague.LoseCount, m_MyLeague.DrawCount, m_MyLeague.Point.ToString( "N0" ), m_MyLeague.KeepWinning ), 10.0f );

			// init list
			foreach( Transform child in itemParent.transform )
			{
				// The templates are kept so later rebuilds can still clone them.
				if( child.gameObject == itemPrefabBonus || child.gameObject == itemPrefabNormal || child.gameObject == itemPrefabNPC || child.gameObject == itemParent )
				{
					continue;
				}
				GameObject.Destroy( child.gameObject );
			}
			// Templates are activated before cloning so the clones start active, and deactivated
			// again once both loops are done.
			itemPrefabNormal.SetActive( true );
			itemPrefabNPC.SetActive( true );
			itemPrefabBonus.SetActive( true );

			// NPCの生成
			if( leagueNpcs != null )
			{
				for( int i = 0; i < leagueNpcs.Count; i++ )
				{
					var npc = leagueNpcs[i];

					// 対象ユーザーがリーグに所属していない場合
					var ul = m_UserLeagues.Find( p => p.UserId == ( npc.Id + Soccer.Common.AjaxLeagueController.NPC_USER_ID_FROM ) );
					if( ul == null ) { continue; }
					var enemy = enemies.Find( p => p.userCommon.Id == ul.UserId );

					// プレイヤー情報が取得できない場合
					if( enemy == null ) { continue; }

					GameObject go;
					// NPCs whose NeedWinning is in SPECIAL_NPC_IDS get the bonus template; the
					// rest get the plain NPC template, both driven by LeagueMatchListItemNPC.
					if( Soccer.Common.AjaxLeagueController.SPECIAL_NPC_IDS.Contains( npc.NeedWinning ) )
					{
						go = this.InstantiateChild( itemPrefabBonus, itemParent );
					}
					else
					{
						go = this.InstantiateChild( itemPrefabNPC, itemParent );
					}
					var data = go.GetComponent<LeagueMatchListItemNPC>();
					data.SetData( enemy.userCommon, ul, m_LeagueRankCondition, npc );
				}
			}

			for( int i = 0; i < m_UserLeagues.Count; i++ )
			{
				var userLeague = m_UserLeagues[i];
				// Ids above NPC_USER_ID_FROM fall in the NPC range handled by the loop above, so
				// they are not listed again as normal users.
				if( userLeague.UserId > Soccer.Common.AjaxLeagueController.NPC_USER_ID_FROM )
				{
					continue;
				}
				var enemy = enemies.Find( p => p.userCommon.Id == userLeague.UserId );
				if( enemy == null )
				{
					continue;
				}

				var go = this.InstantiateChild( itemPrefabNormal, itemParent );
				var data = go.GetComponent<LeagueMatchListItemNew>();
				data.SetData( enemy.userCommon, userLeague, m_LeagueRankCondition );
			}

			// オブジェクトの非表示
			itemPrefabNormal.SetActive( false );
			itemPrefabNPC.SetActive( false );
			itemPrefabBonus.SetActive( false );

			// my
			mMyView.SetData( m_MyLeague, memberBonus );

			// スクロール位置
			Invoke( "InvokeSetPos", 0.1f );

			// A rebuild always ends with the side-choice panel hidden.
			HomeAwayPanel.SetActive( false );
		}

		/// <summary>
		/// A normalized vertical position of 1 is the top of the ScrollRect; SetData delays this by
		/// 0.1 seconds through Invoke, so the method name must not change.
		/// </summary>
		void InvokeSetPos()
		{
			mScroll.verticalNormalizedPosition = 1.0f;
		}

		/// <summary>
		/// Back closes the innermost open layer first: side panel, then deck status dialog, then
		/// formation dialog, and closes this dialog only when none of them is open.
		/// </summary>
		public void OnBackButton()
		{
			if( !canBack )
			{
				return;
			}
			if( HomeAwayPanel.activeInHierarchy )
			{
				HomeAwayPanel.SetActive( false );
				return;
			}

			if( mDeckStatusDialog != null )
			{
				OnDeckStatusBack();
				return;
			}
			else if( mEnemyFormationDialog != null )
			{
				mEnemyFormationDialog.OnBackButton();
				return;
			}
			Close();
		}

		/// <summary>
		/// Plays the model's "Next" trigger, fades out, then fetches match info for the rival; the
		/// formation dialog is built only after the response, and on error the league scene is
		/// reloaded.
		/// </summary>
		public void StartMatch( int targetUserId )
		{
			Singleton<Soccer.Common.ModelUIManager>.I.SetAnimationTrigger( Soccer.Common.ModelUIManager.ModelType.Leauge_Match_Vs, "Next", true, () =>
				{
					Singleton<Soccer.Common.UIManager>.I.UIFade.Out( () =>
					{
						// The scrolling text is hidden for the whole match flow; only the
						// formation-cancel path shows it again.
						m_LoopText.transform.parent.gameObject.SetActive( false );

						SelectedUserId = targetUserId;
						Common.AjaxLeagueController.MatchInfo.Action( SelectedUserId, false, ( model ) =>
						{
							param = model;
							Soccer.Common.ImageExtensions.SetAssetBundleSprite( mStadiumBg, Common.AssetBundleManager.Quest.VS_BG( param.stadiumId, param.stadiumModelId ) );
							CreateEnemyFormationDialog();
							InitEnemyFormationDialog();
							Singleton<Soccer.Common.UIManager>.I.UIFade.In( () =>
							{
								mEnemyFormationDialog.StartAnim();
							}, 0.12f, 0.0f );
						}, ( error ) =>
						{
							Singleton<Soccer.Common.UIManager>.I.UIDialog.Show( error, () =>
							{
								Singleton<Soccer.Common.SceneManager>.I.ChangeScene( Soccer.Common.SceneManager.Scene.League );
							} );
						} );
					}, 0.12f, 0.0f );
				} );

		}

		/// <summary>
		/// Sets isAway before firing the stored callback, because OnDeckStatusSubmit and
		/// InitVSDialog read it.
		/// </summary>
		public void StartAwayMatch()
		{
			HomeAwayPanel.SetActive( false );
			if( SelectedUserId <= 0 ) { return; }
			canBack = false;
			isAway = true;
			// Fires the callback the deck dialog handed over in OnPreSubmit.
			Soccer.Common.Util.Action.CallOnce( ref deckDialogCallback );
		}

		public void StartHomeMatch()
		{
			HomeAwayPanel.SetActive( false );
			if( SelectedUserId <= 0 ) { return; }
			canBack = false;
			isAway = false;
			Soccer.Common.Util.Action.CallOnce( ref deckDialogCallback );
		}

		/// <summary>
		/// Any earlier VS dialog is destroyed so only one exists; its finish callback leads to the
		/// scene change.
		/// </summary>
		void CreateVSDialog()
		{
			mStadiumBg.enabled = true;
			if( mVSDialog != null ) { Destroy( mVSDialog.gameObject ); }
			mVSDialog = Singleton<Soccer.Common.UIManager>.I.CreateDialog<UI_VSDialog>( Soccer.Common.ResourceInfo.UI.QuestDialog.CreateVSDialogDialog(), true );
			mVSDialog.onFinish = OnVSDialogFinishCallBack;
			mVSDialog.Open();
		}

		/// <summary>
		/// The first Init argument is the home flag, the inverse of isAway.
		/// </summary>
		void InitVSDialog()
		{
			Singleton<Soccer.Common.UIManager>.I.SetDisplayFooter( false );
			Singleton<Soccer.Common.UIManager>.I.SetDisplayHeader( false );
			Singleton<Soccer.Common.UIManager>.I.SetDisplayScreenTap( true );
			// Away matches show the rival's stadium name, home matches the player's.
			var stadium_name = isAway ? param.stadiumNameEnemy : param.stadiumName;
			mVSDialog.Init( !isAway, stadium_name, -1, -1, param.stadiumModelId, param.user.Name, param.user.TeamId, param.enemyUser.Name, param.enemyTeam.Id );
		}

		private void SetVsDialogSelectStadiumImageIndex( int stadium_id, int level )
		{
		}

		/// <summary>
		/// Stores the league top model in scene data before switching to the in-game scene; if no
		/// UI_League is found, nothing happens after the fade.
		/// </summary>
		void OnVSDialogFinishCallBack()
		{
			Singleton<Soccer.Common.UIManager>.I.UIFade.Out( () =>
			{
				Soccer.UIScene.UI_League league = GameObject.FindObjectOfType<Soccer.UIScene.UI_League>();
				if( league != null )
				{
					Singleton<DataManager>.I.SceneData.LastLeagueModel = league.leagueTopModel;
					Singleton<Soccer.Common.SceneManager>.I.ChangeScene( Soccer.Common.SceneManager.Scene.InGame, false, false );
				}
			}, 0.12f, 0.0f );
		}

		/// <summary>
		/// Match info from StartMatch, read by the formation dialog, the VS dialog and both Start
		/// requests.
		/// </summary>
		Soccer.Common.AjaxLeagueController.MatchInfo.Model.Param param;
		bool isAway = false;

		/// <summary>
		/// Handed over by the deck dialog in OnPreSubmit and fired by StartHomeMatch or
		/// StartAwayMatch.
		/// </summary>
		Action deckDialogCallback;
		UI_VSDialog mVSDialog = null;
		UI_LeagueEnemyFormation mEnemyFormationDialog = null;

		[SerializeField]
		private Image mStadiumBg;

		/// <summary>
		/// Replaces any earlier formation dialog and wires its OK, cancel and quick-match buttons
		/// to the handlers below.
		/// </summary>
		void CreateEnemyFormationDialog()
		{
			if( mEnemyFormationDialog != null ) { Destroy( mEnemyFormationDialog.gameObject ); }
			mEnemyFormationDialog = Singleton<Soccer.Common.UIManager>.I.CreateDialog<UI_LeagueEnemyFormation>( Soccer.Common.ResourceInfo.UI.LeagueDialog.CreateLeagueMatchEnemyFormation(), true );
			mEnemyFormationDialog.onClickOK = OnEnemyFormationDialogFinishCallBack;
			mEnemyFormationDialog.onClickCancel = OnEnemyFormationDialogCancelCallBack;
			mEnemyFormationDialog.onClickMatchStart = OnEnemyFormationQuickMatchCallback;
			mEnemyFormationDialog.Open();
		}
		/// <summary>
		/// Hides the list contents and header/footer while the rival's formation is shown.
		/// </summary>
		void InitEnemyFormationDialog()
		{
			Singleton<Soccer.Common.UIManager>.I.SetDisplayFooter( false );
			Singleton<Soccer.Common.UIManager>.I.SetDisplayHeader( false );
			Singleton<Soccer.Common.UIManager>.I.SetDisplayScreenTap( true );

			mContents.SetActive( false );

			var dpd = CreateDeckPlayerData( param );
			mEnemyFormationDialog.Init( param.enemyUser.Name, param.enemyTeam.Id, dpd, m_LeagueRankCondition );
		}

		/// <summary>
		/// Builds one entry per usable slot of the rival's first deck; the list index i stays the
		/// slot number even when earlier slots were skipped.
		/// </summary>
		List<Soccer.UIScene.DeckPlayerData> CreateDeckPlayerData( Soccer.Common.AjaxLeagueController.MatchInfo.Model.Param p )
		{
			var dpdl = new List<Soccer.UIScene.DeckPlayerData>();

			// first deck only

			var deck = p.enemyDeckInfo.userDecks[0];
			var userCardIds = deck.UserCardIds;
			for( int i = 0; i < userCardIds.Length; i++ )
			{
				var uc = p.enemyDeckInfo.userCards.GetValueOrNull( userCardIds[i] );
				// A missing user card, card, person or status skips that slot.
				if( uc == null ) { continue; }
				var c = p.enemyDeckInfo.cards.GetValueOrNull( uc.CardId );
				if( c == null ) { continue; }
				var cp = p.enemyDeckInfo.persons.GetValueOrNull( c.PersonId );
				if( cp == null ) { continue; }
				var ucs = p.enemyDeckInfo.userCardStatusesTotal.GetValueOrNull( userCardIds[i] );
				if( ucs == null ) { continue; }

				// Positions are read 1-based and mirrored onto the 0 to 1 range, so an X of 30
				// becomes (100 - 30) / 100 = 0.7.
				var id = new Soccer.UIScene.DeckPlayerData( i, p.enemyUser.Id, userCardIds[i], new UnityEngine.Vector2( 100 - deck.GetPositionX( i + 1 ), 100 - deck.GetPositionZ( i + 1 ) ) / 100.0f, c, cp, ucs, p.enemyUniformIconPath );
				// A card is marked awakened if any equip entry for it has a positive SlotNum and
				// at least one of its four equip cards non-zero.
				if( p.enemyCardEquips != null )
				{
					for( int j = 0, n = p.enemyCardEquips.Count; j < n; j++ )
					{
						if( p.enemyCardEquips[j].UserCardId == id.userCardId )
						{
							if( p.enemyCardEquips[j].SlotNum > 0 )
							{
								if( p.enemyCardEquips[j].EquipCard1 != 0 ||
									p.enemyCardEquips[j].EquipCard2 != 0 ||
									p.enemyCardEquips[j].EquipCard3 != 0 ||
									p.enemyCardEquips[j].EquipCard4 != 0 )
								{
									id.isAwaken = true;
								}
							}
						}
					}
				}

				dpdl.Add( id );
			}

			return dpdl;
		}

		/// <summary>
		/// The formation dialog is only deactivated, not closed, so OnDeckStatusCancel can show it
		/// again.
		/// </summary>
		void OnEnemyFormationDialogFinishCallBack()
		{
			Singleton<Soccer.Common.UIManager>.I.UIFade.Out( () =>
			{
				mEnemyFormationDialog.gameObject.SetActive( false );
				CreateDeckStatusDialog();
			}, 0.12f, 0.0f );
		}

		/// <summary>
		/// Closes the formation dialog and restores the list, refetching it once if the deck dialog
		/// was visited, then replays the VS model and sound.
		/// </summary>
		void OnEnemyFormationDialogCancelCallBack()
		{
			Singleton<Soccer.Common.UIManager>.I.UIFade.Out( () =>
			{
				mEnemyFormationDialog.Close();
				if( isUpdateMyView )
				{
					UpdateMyView();
					isUpdateMyView = false;
				}
				mContents.SetActive( true );
				mStadiumBg.enabled = false;
				HomeAwayPanel.SetActive( false );
				Singleton<Soccer.Common.UIManager>.I.UIFade.In( () =>
				{
					m_LoopText.transform.parent.gameObject.SetActive( true );
					m_LoopText.SetScrollText( string.Format( FORMAT_LOOP, m_MyLeague.WinCount, m_MyLeague.LoseCount, m_MyLeague.DrawCount, m_MyLeague.Point.ToString( "N0" ), m_MyLeague.KeepWinning ), 10.0f );
					Singleton<Soccer.Common.ModelUIManager>.I.RequestShow( Soccer.Common.ModelUIManager.ModelType.Leauge_Match_Vs, 0f, 0.8f );
					// 効果音
					Invoke( "InvokeSound", 0.3f );
				}, 0.12f, 0.0f );
			}, 0.12f, 0.0f );
		}

		/// <summary>
		/// Skips the deck dialog: loads the player's decks and user model, builds deck data from
		/// the current deck and sends Start with the side passed by the formation dialog.
		/// </summary>
		void OnEnemyFormationQuickMatchCallback( bool isAway )
		{
			Singleton<Soccer.Common.UIManager>.I.UIFade.Out( () =>
			{
				Soccer.Common.AjaxDeckController.Deck.Action(-1, (deckModel) =>
				{
					Soccer.Common.ModelCacheAbstrcat<Soccer.Common.UserModelCache, Soccer.Common.UserModel.Param>.I.Get((userModel) =>
					{
						// DeckNo is 1-based, so DeckNo 1 reads userDecks[0].
						var userDeck = deckModel.userDecks[userModel.DeckNo - 1];
						var deckData = new Soccer.UIScene.DeckData( userDeck, deckModel.userCards, deckModel.cards, deckModel.persons, deckModel.userCardStatusesTotal, null, false, deckModel.uniformIconPath );

						Soccer.Common.UserLeagueModel.Param target = m_UserLeagues.Find( m => m.UserId == param.enemyUser.Id );

						// A rival with no league row counts as first; otherwise a
						// GiantKillingPlayPointId of 0 gives false and any positive value true.
						bool isFirst = true;
						if( target != null )
						{
							isFirst = target.GiantKillingPlayPointId > 0;
						}
						Soccer.Common.AjaxLeagueController.Start.Action( param.enemyUser.Id, isFirst, isAway, deckData.userDeckId, deckData.formationId, deckData.getPlayerPositionList(), deckData.leaderUserCardId, deckData.cornerKickUserCardId, deckData.freeKickUserCardId, deckData.penaltyKickUserCardId, ( model ) =>
						{
							// A non-empty goalkeeper-change message is shown before the fade; both
							// branches end in the in-game scene.
							if( model.gkChangeMessage != string.Empty )
							{
								Singleton<Soccer.Common.UIManager>.I.UIDialog.Show( model.gkChangeMessage, () =>
								{
									Singleton<Soccer.Common.UIManager>.I.UIFade.Out( () =>
									{
										Singleton<DataManager>.I.SceneData.LastLeagueModel = GameObject.FindObjectOfType<Soccer.UIScene.UI_League>().leagueTopModel;
										Singleton<Soccer.Common.SceneManager>.I.ChangeScene( Soccer.Common.SceneManager.Scene.InGame, false, false );
									}, 0.12f, 0.0f );
								}, null );
							}
							else
							{
								Singleton<Soccer.Common.UIManager>.I.UIFade.Out( () =>
								{
									Singleton<DataManager>.I.SceneData.LastLeagueModel = GameObject.FindObjectOfType<Soccer.UIScene.UI_League>().leagueTopModel;
									Singleton<Soccer.Common.SceneManager>.I.ChangeScene( Soccer.Common.SceneManager.Scene.InGame, false, false );
								}, 0.12f, 0.0f );
							}
						}, ( error ) =>
						{
							Singleton<Soccer.Common.UIManager>.I.UIDialog.Show( error, () =>
							{
								Singleton<Soccer.Common.SceneManager>.I.ChangeScene( Soccer.Common.SceneManager.Scene.League );
							} );
						} );
					}, false);
				}, null);
			}, 0.12f, 0.0f );
		}
		/// <summary>
		/// Deck status dialog opened from the formation OK button; OnBackButton routes back presses
		/// to it while the reference is set.
		/// </summary>
		private UI_DeckStatusDialog mDeckStatusDialog;
		// パーティ編成中デッキ記録ダイアログを作成する
		private void CreateDeckStatusDialog()
		{
			if( mDeckStatusDialog != null )
			{
				Destroy( mDeckStatusDialog.gameObject );
			}
			mDeckStatusDialog = Singleton<Soccer.Common.UIManager>.I.CreateDialog<UI_DeckStatusDialog>( Soccer.Common.ResourceInfo.UI.DeckStatusDialog.CreateDeckStatusDialog(), true );
			mDeckStatusDialog.bgStadiumId = -1;
			mDeckStatusDialog.bgStadiumModelId = -1;

			mDeckStatusDialog.SetFriend( -1 );

			Singleton<Soccer.Common.UIManager>.I.SetDisplayFooter( true );
			Singleton<Soccer.Common.UIManager>.I.SetDisplayHeader( true );
			Singleton<Soccer.Common.UIManager>.I.SetDisplayScreenTap( true );
			// 確定ボタン押下時処理
			mDeckStatusDialog.OnSubmit = OnDeckStatusSubmit;
			// キャンセルボタン押下時処理
			mDeckStatusDialog.OnCancel = OnDeckStatusCancel;
			// 確定ボタンが押されたタイミング
			mDeckStatusDialog.OnPreSubmit = ( callback ) =>
			{
				// Submitting the deck first stores the dialog's continuation and asks for a side;
				// the side buttons resume it.
				deckDialogCallback = callback;
				HomeAwayPanel.SetActive( true );
			};
			mDeckStatusDialog.Open();
			mDeckStatusDialog.InitRequest( null, -1 );

			// Opening this dialog marks the list for a refetch if the player later backs out to
			// it.
			isUpdateMyView = true;
		}

		/// <summary>
		/// Runs after a successful Start: closes the deck dialog, opens and fills the VS dialog,
		/// then fades in.
		/// </summary>
		void AfterOnDeckStatusSubmit()
		{
			mDeckStatusDialog.Close();

			CreateVSDialog();
			InitVSDialog();

			Singleton<Soccer.Common.UIManager>.I.UIFade.In();
		}

		// パーティ編成中 - デッキ記録ダイアログを閉じた時
		private void OnDeckStatusSubmit()
		{
			// Submitted data is applied first so the deck read from currentDeckIdx reflects the
			// player's edits.
			mDeckStatusDialog.SetSubmitedData();

			var d = mDeckStatusDialog.deckDataList[mDeckStatusDialog.currentDeckIdx];

			Soccer.Common.UserLeagueModel.Param target = m_UserLeagues.Find( m => m.UserId == param.enemyUser.Id );
			bool isFirst = true;
			if( target != null ) {
				isFirst = target.GiantKillingPlayPointId > 0;
			}
			// isFirst follows the same rule as the quick match; a goalkeeper-change message, when
			// present, is shown before AfterOnDeckStatusSubmit.
			Soccer.Common.AjaxLeagueController.Start.Action( param.enemyUser.Id, isFirst, isAway, d.userDeckId, d.formationId, d.getPlayerPositionList(), d.leaderUserCardId, d.cornerKickUserCardId, d.freeKickUserCardId, d.penaltyKickUserCardId, ( model ) =>
			{
				if( model.gkChangeMessage != string.Empty )
				{
					Singleton<Soccer.Common.UIManager>.I.UIDialog.Show( model.gkChangeMessage, () =>
					{
					AfterOnDeckStatusSubmit();
					}, null );
				}
				else
				{
					AfterOnDeckStatusSubmit();
				}
			}, ( error ) =>
			{
				Singleton<Soccer.Common.UIManager>.I.UIDialog.Show( error, () =>
				{
					Singleton<Soccer.Common.SceneManager>.I.ChangeScene( Soccer.Common.SceneManager.Scene.League );
				} );
			} );
		}

		/// <summary>
		/// Returns to the formation dialog, hiding header and footer again as
		/// InitEnemyFormationDialog does.
		/// </summary>
		private void OnDeckStatusCancel()
		{
			Singleton<Soccer.Common.UIManager>.I.UIFade.Out( () =>
			{
				mDeckStatusDialog.Close();
				Singleton<Soccer.Common.UIManager>.I.SetDisplayFooter( false );
				Singleton<Soccer.Common.UIManager>.I.SetDisplayHeader( false );
				mEnemyFormationDialog.gameObject.SetActive( true );

				Singleton<Soccer.Common.UIManager>.I.UIFade.In();
			}, 0.12f, 0.0f );
		}

		/// <summary>
		/// When OnBackKeyLeague returns false, the back press is treated as a cancel.
		/// </summary>
		public void OnDeckStatusBack()
		{
			if( !mDeckStatusDialog.OnBackKeyLeague() )
			{
				OnDeckStatusCancel();
			}
		}
	}
}
