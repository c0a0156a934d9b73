/*
 * Drives the team screen on top of the shared deck-status dialog. It opens the player list, bond,
 * sell and training sub-dialogs with callbacks wired back into itself, and runs a member-change
 * mode for editing five decks. Entering that mode copies the decks into temporary DeckData, builds
 * draggable icons for the field, the bench, set play and a scrollable tray, and hands them to a
 * UI_TrayOperation component that reports changes through CheckTrayData and CheckMoveData. Paging
 * animates the icons out, saves the deck on screen, wraps the deck index and reloads. Confirming
 * submits the changed decks, and BackChangeMembers then tears every icon and temporary list down
 * and restores the normal menus.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic ;
using DG.Tweening;
using Soccer.Common;
using Soccer.UIScene;
using Soccer.UI.Tutorial;

namespace Soccer.UI.Dialog
{
	public class UI_TeamDialog : UI_DeckStatusDialog
	{
		/// <summary>
		/// Number of decks edited in member-change mode. The per-deck lists are sized to it, and
		/// ChangeMembersMode copies deckDataList[0] to deckDataList[4], so deckDataList must hold
		/// at least this many decks.
		/// </summary>
		private readonly int    deck_num_max = 5;
		/// <summary>
		/// Vertical spacing in UI units between tray icons. It also sets the tray content height,
		/// which is the spacing times the icon count plus 20.
		/// </summary>
		private readonly float  icon_vertical_space = 110f;

		/// <summary>
		/// Root of the member-change UI. Its active state is what IsChangeMembersMenuActive
		/// reports, and Awake hides it until the mode is entered.
		/// </summary>
		protected	GameObject					mChangeMembersRoot ;
		/// <summary>
		/// Tray contents for each deck. Each list starts as its own copies of the cards passed to
		/// ChangeMembersMode, and CheckTrayData rewrites the current one from the tray icons. Null
		/// outside member-change mode.
		/// </summary>
		protected	List<List<DeckPlayerData>>	mCMChangeMembers ;

		/// <summary>
		/// Equipment button. It is hidden when the equipment list is null and disabled when the
		/// list is empty.
		/// </summary>
		[SerializeField]
		protected	GameObject					mEquipButton ;

		/// <summary>
		/// Tinted grey or white to match whether the equipment button is usable. It may be
		/// unassigned, so every use checks it for null.
		/// </summary>
		[SerializeField]
		protected	Image						mEquipButtonImage ;

		/// <summary>
		/// Called after a successful sale with the sold user card ids and a continuation. The
		/// result message and the local list cleanup run only inside that continuation.
		/// </summary>
		public		Action<List<long>, Action>	OnConfirmSellPlayer ;

		/// <summary>
		/// Only one training dialog is tracked. Opening another one closes this one first.
		/// </summary>
		private		UI_PlayerTrainingDialog		mPlayerTrainingDialog ;	// 選手育成ダイアログ

		/// <summary>
		/// Write-only setter that lets outside code replace or clear the tracked training dialog,
		/// which OnBackKey forwards the back key to.
		/// </summary>
		public UI_PlayerTrainingDialog PlayerTrainingDialog
		{
			set => mPlayerTrainingDialog = value;						// 選手育成ダイアログ
		}

		/// <summary>
		/// Sets the scene path, marks the base dialog as the team variant, wires swipes on the
		/// change root to deck paging and hides that root. If the first-roster tutorial step is
		/// pending, it also starts polling for the moment to show it.
		/// </summary>
		protected override void	Awake()
		{
			base.Awake() ;

			// Must match the clone name that Unity gives the instantiated prefab, as must the
			// hard-coded GameObject.Find paths used for the tray.
			mSceneTreePath = "UIView/UI_TeamDialog(Clone)/Contents/" ;

			isTeam = true ;

			Transform	objScroll	= transform.FindChild("Contents") ;

			mChangeMembersRoot = objScroll.FindChild("ChangeMembers").gameObject ;

			// スワイプ処理追加
			UI_SwipeController swipe = mChangeMembersRoot.GetComponentInChildren<UI_SwipeController>() ;
			// A left swipe pages with -1, which adds one to currentChangeIdx. A right swipe pages
			// with +1, which subtracts one.
			swipe.onSwipe = (bool is_left) => { OnChangeDeckButtonForChangeMemebrs(is_left ? -1 : 1) ; } ;

			mChangeMembersRoot.SetActive( false ) ;

			// 選手一覧チュートリアル.
			if( TutorialProgress.IsFirstStamen() == true )
			{
				StartCoroutine( CheckFirstNavi() ) ;
			}
		}

		// チュートリアル用に待つ
		IEnumerator	CheckFirstNavi()
		{
			// Checks once per frame until the fade has finished and the tutorial description has
			// loaded, then advances the tutorial and stops. If that never happens, the coroutine
			// keeps running for as long as the object lives.
			while( true )
			{
				// フェードが終わった時と説明ダイアログが完全に表示が終わったら
				if( Singleton<UIManager>.I.UIFade.IsFadeNow() == false &&
					UI_TutorialOverlapDescription.IsLoadTutorial() == true )
				{
					TutorialProgress.FirstStamenOpen() ;
					yield break ;
				}
				yield return null ;
			}
		}

		/// <summary>
		/// Does not call base.Open. It adds a UI_DeckDisplayTransfer bound to this dialog, and deck
		/// paging later animates through it via mDispTransfer.
		/// </summary>
		public override void Open()
		{
			var transfer = gameObject.AddComponent<UI_DeckDisplayTransfer>();
			transfer.SetupTeamDialog(mSceneTreePath, this);
			mDispTransfer = transfer ;
		}
		public override void Close()
		{
			base.Close() ;
		}

		/**
		 * 選手リストで選択済みのデッキフラグ立て
		 */
		private void CheckInDeckFlag()
		{
			// Recomputes in_deck for every player by searching every deck for the same user card
			// id, stopping both loops at the first match. A player found in no deck is reset to
			// false.
			for( int player = 0 ; player < playerListDataList.Count ; player++ )
			{
				playerListDataList[player].in_deck = false ;
				for( int deck = 0 ; deck < deckDataList.Count ; deck++ )
				{
					for( int j = 0 ; j < deckDataList[deck].playerDataList.Count ; j++ )
					{
						if( playerListDataList[player].userCardId == deckDataList[deck].playerDataList[j].userCardId )
						{
							playerListDataList[player].in_deck = true ;
							break ;
						}
					}
					if( playerListDataList[player].in_deck == true )
					{
						break ;
					}
				}
			}
		}

		/**
		 * 選手一覧ボタンを押した時の処理
		 */
		public void OnPlayerListButton()
		{
			mTeam.CallCardDispHide() ;														// Unityちゃん非表示
			// A new list dialog is created on each press and kept in mPlayerListDialog, which the
			// back key, the sale flow and the NEW-flag update use later.
			mPlayerListDialog	= UIManager.I.CreateDialog<UI_PlayerListDialog>( ResourceInfo.UI.DeckStatusDialog.CreatePlayerListDialog(), true ) ;
			TutorialProgress.FirstStamenPlayerList() ;
			mPlayerListDialog.callType				= mCallType ;
			mPlayerListDialog.onCloseCallBack		= OnBackPlayerListCallBack ;
			mPlayerListDialog.onClickPlayerIconCallback	= OnClickPlayerIconCallBack ;
			mPlayerListDialog.onGetPlayerDetailData	= OnGetPlayerDetailData ;
			mPlayerListDialog.onConfirmSellCallBack = OnSellPlayerListConfirmSell ;
			mPlayerListDialog.onFavoriteCallBack	= OnFavoriteCallBack ;
			mPlayerListDialog.onConfirmChangeCallBack = OnChangeMembersMode ;				// 「変更」ボタンを押した時のプレイヤーリストで「編成する」ボタンが押せるようにする為のイベント登録
			mPlayerListDialog.onNewUpdateCallBack	= OnNewUpdateCallBack ;
			mPlayerListDialog.currentSortData		= new SortData( currentSortData ) ;
			// in_deck must be refreshed before Init hands playerListDataList to the dialog, so
			// that deck membership shows correctly.
			CheckInDeckFlag() ;
			mPlayerListDialog.Init( currentDeckIdx, mUserTeamId, playerListDataList, playerSlotMax ) ;
			mPlayerListDialog.teamData = GetSelectedTeamData() ;
			mPlayerListDialog.rarityData = GetExistRarityData() ;
			mPlayerListDialog.Open() ;
			// Records the deck being viewed, so a change mode started from this list opens on the
			// same deck.
			currentChangeIdx = currentDeckIdx ;
		}

		/**
		 * 絆ボタンを押した時の処理
		 */
		public override void OnPlayerBondButton()
		{
			mTeam.CallCardDispHide() ;																// Unityちゃん非表示
			mPlayerBondDialog	= UIManager.I.CreateDialog<UI_PlayerBondDialog>( ResourceInfo.UI.DeckStatusDialog.CreatePlayerBondDialog(), true ) ;
			mPlayerBondDialog.onCloseCallBack		= OnBackPlayerBondCallBack ;
			mPlayerBondDialog.onGetPlayerDetailData	= OnGetPlayerDetailData ;
			mPlayerBondDialog.onFavoriteCallBack	= OnFavoriteCallBack ;
			mPlayerBondDialog.onNewUpdateCallBack	= OnNewUpdateCallBack ;
			mPlayerBondDialog.onEquipCard			= OnEquipCard ;
			mPlayerBondDialog.currentSortData		= new SortData( currentSortData ) ;
			CheckInDeckFlag() ;
			// The bond dialog always starts at deck index 0 and also receives the card, action
			// skill and actionSkillDangles data from the model.
			mPlayerBondDialog.Init( 0, mUserTeamId, playerListDataList, playerSlotMax , model.cards , model.actionSkills , model.actionSkillDangles ) ;
			mPlayerBondDialog.teamData = GetSelectedTeamData() ;
			mPlayerBondDialog.rarityData = GetExistRarityData() ;
			mPlayerBondDialog.Open() ;
			currentChangeIdx = currentDeckIdx ;
		}

		/**
		 * 選手一覧でアイコンを押した時の処理
		 * 選手リストの「育成」にも対応させるためのメソッド
		 */
		private void OnClickPlayerIconCallBack( int userId, long user_card_id )
		{
			// 選手詳細ダイアログ
			mPlayerDetailDialog = UIManager.I.CreateDialog<UI_PlayerStatusDialog>(ResourceInfo.UI.DeckStatusDialog.CreatePlayerStatusDialog() , true) ;
			mPlayerDetailDialog.InitTeamId(mUserTeamId) ;
			mPlayerDetailDialog.Open() ;
			mPlayerDetailDialog.onBackCallBack = () => { mPlayerDetailDialog.Close() ; } ;
			mPlayerDetailDialog.OnSubmitTraining = OnSubmitTraining ;
			mPlayerDetailDialog.OnSubmitLimitOver = OnSubmitLimitOver ;
			mPlayerDetailDialog.OnSubmitEquipBreak = OnSubmitEquipBreak ;
			mPlayerDetailDialog.onFavoriteCallBack = OnFavoriteCallBack ;
			mPlayerDetailDialog.OnGetPlayerTrainingData = OngetPlayerTrainingData ;
			// The dialog is opened and wired first. Init runs only once the detail data for the
			// card has arrived.
			OnGetPlayerDetailData( user_card_id, () =>
			{
				mPlayerDetailDialog.Init( mCallType, userId, user_card_id, null ) ;	// CallTypeを引き渡す
			} ) ;
		}

		public override bool IsOrganizeMenuActive()
		{
			// True while either the organize menu or the member-change root is showing.
			if( mOrganizeMenu.activeSelf == true )	return true ;
			if( mChangeMembersRoot.activeSelf == true )return true ;
			return false ;
		}

		/// <summary> 成長のボダンを押した際の処理(Unitychar専用) </summary>
		public void OnClickTraining()
		{
			// クラブの強化ボタンクラス呼び出し
			OnClickTrainingPlayerIconCallback( mTeam.GetCurrentUserCardId().userId, mTeam.GetCurrentUserCardId().userCardId );
		}

		/**
		 * 選手の売却ボタンを押した時の処理
		 */
		public void OnSellPlayerListButton()
		{
			mTeam.CallCardDispHide() ;																// Unityちゃん非表示
			mPlayerListDialog	= UIManager.I.CreateDialog<UI_PlayerListDialog>( ResourceInfo.UI.DeckStatusDialog.CreatePlayerListDialog(), true ) ;
			TutorialProgress.FirstStamenPlayerSell() ;
			// Same setup as the list button but in SELL mode. It sets no rarity data and does not
			// record currentChangeIdx.
			mPlayerListDialog.callType				= UI_PlayerListDialog.CALL_TYPE.SELL ;
			mPlayerListDialog.onCloseCallBack		= OnBackPlayerListCallBack ;
			mPlayerListDialog.onClickPlayerIconCallback	= OnClickPlayerIconCallBack ;
			mPlayerListDialog.onGetPlayerDetailData	= OnGetPlayerDetailData ;
			mPlayerListDialog.onConfirmSellCallBack = OnSellPlayerListConfirmSell ;
			mPlayerListDialog.onFavoriteCallBack	= OnFavoriteCallBack ;
			mPlayerListDialog.onConfirmChangeCallBack = OnChangeMembersMode ;				// 「変更」ボタンを押した時のプレイヤーリストで「編成する」ボタンが押せるようにする為のイベント登録
			mPlayerListDialog.onNewUpdateCallBack	= OnNewUpdateCallBack ;
			mPlayerListDialog.currentSortData		= new SortData( currentSortData ) ;
			CheckInDeckFlag() ;
			mPlayerListDialog.Init( currentDeckIdx, mUserTeamId, playerListDataList, playerSlotMax ) ;
			mPlayerListDialog.teamData = GetSelectedTeamData() ;
			mPlayerListDialog.Open() ;
		}

		/**
		* 編成ボタンを押した時の処理
		*/
		public override void CheckChangeMembersModeOpen()
		{
			// Card ids left in the static UI_Team.s_card_ids start the mode. With none pending,
			// nothing happens. Each player whose master card id is listed is added by user card
			// id, so several owned copies of one card all join.
			List<int>	cidArr = UI_Team.s_card_ids ;
			if( cidArr == null )	return ;
			List<long>	cardList = new List<long>() ;
			for( int i = 0 ; i < playerListDataList.Count ; i++ )
			{
				for( int j = 0 ; j < cidArr.Count ; j++ )
				{
					if( playerListDataList[i].cardId == cidArr[j] )
					{
						cardList.Add( playerListDataList[i].userCardId ) ;
					}
				}
			}
			// こっから変更モードにする.
			UI_Team.s_card_ids = null ;
			// The static list was cleared just above, so each request is used only once.
			ChangeMembersMode( cardList ) ;
		}

		/**
		 * 選手リストの「編成する」ボタンが押せるようにする為の処理
		 */
		public override bool IsChangeMembersMenuActive()
		{
			return mChangeMembersRoot.activeSelf ;
		}

		/**
		 * 選手リストの「編成する」ボタンが押せるようにする為の処理
		 */
		public void OnChangeMembersMode( List<long> cardlist )
		{
			// Copies the list's sort settings back before closing it, so the next list opens with
			// the same sort.
			currentSortData = new SortData( mPlayerListDialog.currentSortData ) ;
			mPlayerListDialog.Close() ;

			ChangeMembersMode( cardlist ) ;
		}

		/**
		* 選手リストの「編成する」ボタンが押せるようにする為の処理
		*/
		public void ChangeMembersMode( List<long> cardlist )
		{
			// Hides the normal menus and shows the change root before any per-deck state is
			// rebuilt.
			ChangeMembersSetView() ;
			currentChangeIdx = currentDeckIdx ;

			// Each deck gets its own DeckPlayerData objects for the same cards, so tray edits on
			// one deck never touch another deck's entries. Cards in cardlist with no matching
			// player are skipped.
			mCMChangeMembers	= new List<List<DeckPlayerData>>( deck_num_max ) ;
			for( int i = 0 ; i < deck_num_max ; i++ )
			{
				mCMChangeMembers.Add( new List<DeckPlayerData>() ) ;
			}
			mIsChangedDeck		= new List<bool>( deck_num_max ) ;
			for( int i = 0 ; i < deck_num_max ; i++ )
			{
				mIsChangedDeck.Add( false );
			}

			for( int i = 0 ; i < cardlist.Count ; i++ )
			{
				for( int j = 0 ; j < playerListDataList.Count ; j++ )
				{
					if( playerListDataList[j].userCardId == cardlist[i] )
					{
						for( int k = 0 ; k < deck_num_max ; k++ )
						{
							mCMChangeMembers[k].Add( new DeckPlayerData( 0 , playerListDataList[j], mUserTeamId , model.uniformIconPath ) ) ;
						}
						break ;
					}
				}
			}
			
			// Working copies of the decks. Edits stay here until confirming submits them.
			mCMTempDecks = new List<DeckData>() ;
			for( int i = 0 ; i < deck_num_max ; i++ )
			{
				mCMTempDecks.Add( new DeckData( deckDataList[i] ) ) ;
			}

			mCMIconField	= new List<UI_PlayerController>() ;
			mCMIconBench	= new List<UI_PlayerController>() ;
			mCMIconSetplay	= new List<UI_PlayerController>() ;
			mCMIconTray		= new List<UI_PlayerController>() ;

			// One icon prefab is loaded and instantiated for every kind of slot.
			GameObject			go		= Resources.Load( ResourceInfo.UI.Card.CreateIcon().path ) as GameObject ;
			GameObject			fieldObj	= mChangeMembersRoot.transform.FindChild( "Field/Position" ).gameObject ;
			Rect				field	= fieldObj.GetComponent<RectTransform>().rect ;
			Rect				outfield= mChangeMembersRoot.transform.FindChild( "Field" ).gameObject.GetComponent<RectTransform>().rect ;
			var					pol		= mChangeMembersRoot.transform.FindChild("StrongPoint").GetComponent<UI_PositionGridController>() ;
			GameObject			parent	= fieldObj ;

			// Field icons are bound to the working deck's entries 0 to MAIN_MEMBER_NUM_MAX-1, so
			// that deck must have at least that many player entries.
			for( int i = 0 ; i < MAIN_MEMBER_NUM_MAX ; i++ )
			{
				var	iconObj	= this.InstantiateChild( go , parent ) ;
				iconObj.name = PLAYER_ICON_NAME ;
				var	iconPlayer = iconObj.AddComponent<UI_PlayerController>() ;
				iconPlayer.fieldRect = field ;
				iconPlayer.posgridCtrl = pol ;			// 関数取得用GameObject 取得
				iconPlayer.isDraggable	= true ;
				iconPlayer.SetOffset() ;
				iconPlayer.InitData( i, mUserTeamId, mCMTempDecks[currentChangeIdx].playerDataList[i] ) ;
				iconPlayer.EnableName();
				iconPlayer.SetCallBack(CallParameterChangeMCs);
				mCMIconField.Add( iconPlayer ) ;
			}

			// Bench slots cover the indexes from BENCH_PLAYER_IDX_BASE up to FRIEND_PLAYER_IDX.
			// Each starts as placeholder bench data with userCardId -2.
			for( int i = 0 ; i < FRIEND_PLAYER_IDX - BENCH_PLAYER_IDX_BASE ; i++ )
			{
				var	iconObj	= this.InstantiateChild( go , parent ) ;
				iconObj.name = BENCH_PLAYER_ICON_NAME ;
				var	iconPlayer = iconObj.AddComponent<UI_PlayerController>() ;
				iconPlayer.fieldRect = field ;
				iconPlayer.outFieldRect = outfield ;
				iconPlayer.SetOffset() ;
				iconPlayer.InitData( BENCH_PLAYER_IDX_BASE + i, mUserTeamId, new DeckPlayerData() { isBench = true, userCardId = -2 } );
				iconPlayer.posgridCtrl	= pol ;			// 関数取得用GameObject 取得
				iconPlayer.SetCallBack(CallParameterChangeMCs);
				iconPlayer.isDraggable	= true ;
				mCMIconBench.Add( iconPlayer ) ;
			}

			for( int i = 0 ; i < SET_PLAYER_NUM_MAX ; i++ )
			{
				var	iconObj	= this.InstantiateChild( go , parent ) ;
				iconObj.name = SET_PLAYER_ICON_NAME ;
				var	iconPlayer = iconObj.AddComponent<UI_PlayerController>() ;
				iconPlayer.fieldRect = field ;
				iconPlayer.outFieldRect = outfield ;
				iconPlayer.SetOffset() ;
				// The set-play type is SETPLAY_0 plus the loop index, so the values SETPLAY_0 to
				// SETPLAY_0+SET_PLAYER_NUM_MAX-1 must all exist in the enum.
				iconPlayer.InitData( -1, mUserTeamId, new DeckPlayerData() { userCardId = -2 } , (UI_PlayerController.SETPOSITION_TYPE)((int)UI_PlayerController.SETPOSITION_TYPE.SETPLAY_0+i) );
				iconPlayer.EnableName();
				iconPlayer.SetCallBack(CallParameterChangeMCs);
				mCMIconSetplay.Add( iconPlayer ) ;
			}

			// TrayParentの親要素
			GameObject Content = GameObject.Find("UIView/UI_TeamDialog(Clone)/Contents/ChangeMembers/IconTray/ScrollView/Content");
			//Contentのサイズ変更
			Content.GetComponent<RectTransform>().sizeDelta
				= new Vector2(140, icon_vertical_space * mCMChangeMembers[currentChangeIdx].Count + 20);
			// Tray items are stacked downward from half the content height. With 4 cards the
			// height is 110*4/2 = 220, so the items sit at y 110, 0, -110 and -220.
			float height = icon_vertical_space * mCMChangeMembers[currentChangeIdx].Count / 2;
			// trayの親オブジェクトを作成、そこに座標を合わせる
			for (int i = 0; i < mCMChangeMembers[currentChangeIdx].Count; i++)
			{
				// orgParentオブジェクト作成
				GameObject trayParent = new GameObject();
				trayParent.transform.SetParent(Content.transform);
				RectTransform rect = trayParent.AddComponent<RectTransform>();
				rect.localScale = Vector3.one;
				rect.anchoredPosition = new Vector2(50f, height - (icon_vertical_space * (i + 1)));

				var child = this.InstantiateChild(go, trayParent);
				child.name = SET_PLAYER_ICON_NAME;
				var icon = child.AddComponent<UI_PlayerController>();
				// The entry is flagged as tray data before the icon reads it in InitData.
				mCMChangeMembers[currentChangeIdx][i].isTray = true;
				icon.InitData(-1, mUserTeamId, mCMChangeMembers[currentChangeIdx][i]);
				icon.SetCallBack(CallParameterChangeMCs);
				icon.EnableName();
				icon.isDraggable = true;
				mCMIconTray.Add(icon);
			}

			// Added to this object and found again with GetComponent by paging and by
			// CheckTrayData. BackChangeMembers destroys it.
			UI_TrayOperation	moveTray = gameObject.AddComponent<UI_TrayOperation>() ;
			moveTray.fieldParent = fieldObj.transform ;
			moveTray.SetOwnerDialog( this ) ;
			moveTray.iconChangeCallback = CheckTrayData;
			moveTray.iconMoveCallback = CheckMoveData ;
			// SetDeckData also rebuilds the tray through MakeTrayIcon, so the tray list handed
			// over on the next line holds the rebuilt icons.
			SetDeckData( currentChangeIdx ) ;
			moveTray.SetPlayerIconList( mCMIconField, mCMIconSetplay, mCMIconBench ,mCMIconTray);
			// Captain and tray masks are applied last, once the operation knows all four icon
			// lists.
			moveTray.SetCaptain() ;
			moveTray.CheckTrayMask( ) ;
		}

		/**
		 * ゴリゴリ入れ替わりシークエンス
		 */

		private void MakeTrayIcon()
		{
			// Outside the editing mode there is no icon list, so nothing is rebuilt.
			if (mCMIconTray == null) return;
			// Rebuilds the tray from scratch for the current deck. Destroy takes effect only at
			// the end of the frame, so the old children still exist for the rest of this frame.
			GameObject parent = GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/ChangeMembers/IconTray/ScrollView/Content");

			for (int i = parent.transform.childCount - 1; i >= 0; i--)
			{
				Destroy(parent.transform.GetChild(i).gameObject);
			}
			mCMIconTray.Clear();

			GameObject go = Resources.Load(ResourceInfo.UI.Card.CreateIcon().path) as GameObject;
			var pol = mChangeMembersRoot.transform.FindChild("StrongPoint").GetComponent<UI_PositionGridController>();          // 関数取得用GameObject 取得

			//Contentのサイズ変更
			parent.GetComponent<RectTransform>().sizeDelta = new Vector2(140, (icon_vertical_space * mCMChangeMembers[currentChangeIdx].Count + 20));
			float height = icon_vertical_space * mCMChangeMembers[currentChangeIdx].Count / 2;
			for (int i = 0; i < mCMChangeMembers[currentChangeIdx].Count; i++)
			{
				// orgParentオブジェクト作成
				GameObject trayParent = new GameObject();
				// Named with its index, unlike the parents created on entering the mode.
				trayParent.name = "TrayParent_" + i;
				trayParent.transform.SetParent(parent.transform);
				trayParent.transform.localPosition = Vector3.zero;
				RectTransform rect = trayParent.AddComponent<RectTransform>();
				rect.localScale = Vector3.one;
				rect.anchoredPosition = new Vector2(50f, height - (icon_vertical_space * (i + 1)));

				var child = this.InstantiateChild( go, trayParent);
				child.name = SET_PLAYER_ICON_NAME + i;
				var icon = child.AddComponent<UI_PlayerController>();
				mCMChangeMembers[currentChangeIdx][i].isTray = true;
				icon.InitData(-1, mUserTeamId, mCMChangeMembers[currentChangeIdx][i]);
				icon.EnableName();
				icon.SetCallBack(CallParameterChangeMCs);
				icon.posgridCtrl = pol;			// 関数取得用GameObject 取得
				icon.isDraggable = true;
				mCMIconTray.Add(icon);
			}
		}
		private void CheckTrayData()
		{
			// Runs after a tray change. It removes icons whose user card id repeats, then stores
			// the remaining tray order as the current deck's list and refreshes the tray
			// operation.
			int now = currentChangeIdx;

			//要素被りチェック
			for (int i = 0; i < mCMIconTray.Count; i++)
			{
				for (int j = 0; j < mCMIconTray.Count; j++)
				{
					//同じ要素は比較しない
					if (i == j) continue;

					//データ被り
					if (mCMIconTray[i].playerData.userCardId == mCMIconTray[j].playerData.userCardId)
					{
						//カードは不可視で被りを後方に
						GameObject duplicateObj = mCMIconTray[i].gameObject;
						// The duplicate is hidden and its parent moved last instead of destroyed,
						// and the remaining slots are then re-laid out.
						duplicateObj.SetActive(false);
						duplicateObj.transform.parent.transform.SetAsLastSibling();
						mCMIconTray.RemoveAt(i);
						RePositionTray();

						break;
					}
				}
			}

			// The deck's tray list is rebuilt in icon order, so the order after a drag becomes the
			// stored order.
			mCMChangeMembers[now].Clear();
			for ( int i = 0; i < mCMIconTray.Count; i++)
			{
				mCMChangeMembers[now].Add(mCMIconTray[i].playerData);
			}

			gameObject.GetComponent<UI_TrayOperation>().UpdateTrayList(mCMIconTray);
			gameObject.GetComponent<UI_TrayOperation>().CheckTrayMask();
		}

		private void RePositionTray()
		{
			GameObject Content = GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/ChangeMembers/IconTray/ScrollView/Content");
			// Lays out every Content child, hidden ones included, with the same formula as the
			// tray builders, so a hidden duplicate moved last takes the bottom slot.
			float height = icon_vertical_space * Content.transform.childCount / 2;
			for (int i = 0; i < Content.transform.childCount; i++)
			{
				Transform tf = Content.transform.GetChild(i);
				tf.GetComponent<RectTransform>().anchoredPosition = new Vector2(50, height - (icon_vertical_space * (i + 1)));
			}
		}

		/**
		* デッキを左右にスライド移動
		*/
		public void OnChangeDeckButtonForChangeMemebrs(int direction)
		{
			// Every icon stops reacting and shrinks to zero over 0.2 s while the deck panel
			// transfers. The callback then swaps the data and scales the icons back up.
			for (int i = 0; i < mCMIconField.Count; i++)
			{
				mCMIconField[i].isReaction = false;
				mCMIconField[i].gameObject.GetComponent<RectTransform>().DOScale(Vector2.zero, 0.2f);
			}
			for (int i = 0; i < mCMIconBench.Count; i++)
			{
				mCMIconBench[i].isReaction = false;
				mCMIconBench[i].gameObject.GetComponent<RectTransform>().DOScale(Vector2.zero, 0.2f);
			}
			for (int i = 0; i < mCMIconSetplay.Count; i++)
			{
				mCMIconSetplay[i].isReaction = false;
				mCMIconSetplay[i].gameObject.GetComponent<RectTransform>().DOScale(Vector2.zero, 0.2f);
			}
			for (int i = 0; i < mCMIconTray.Count; i++)
			{
				mCMIconTray[i].isReaction = false ;
				mCMIconTray[i].gameObject.GetComponent<RectTransform>().DOScale( Vector2.zero , 0.2f ) ;
			}

			Singleton<SoundUtil>.I.CallSysSE_ChangeDeck() ;			// デッキ切り替え音

			mDispTransfer.ChangeDeckPanel(
				direction,
				() =>
				{
					// Sent to every component under the change root. Components without this
					// method are ignored.
					mChangeMembersRoot.BroadcastMessage( "ResetStatusDisp", null, SendMessageOptions.DontRequireReceiver ) ;

					// 切り替え前の保存
					SaveDeckData() ;

					// 表示Deckを切り替える
					currentChangeIdx -= direction ;
					// The index wraps around. From deck 0, direction 1 gives -1, which becomes 4.
					// From deck 4, direction -1 gives 5, which becomes 0.
					if( currentChangeIdx < 0 )					currentChangeIdx = deck_num_max-1 ;
					if( currentChangeIdx >= deck_num_max)		currentChangeIdx = 0 ;

					SetDeckData( currentChangeIdx ) ;
					// The icon lists and the captain are re-sent after SetDeckData has rebuilt the
					// tray. CheckTrayData then drops duplicates and stores the tray for the new
					// deck.
					gameObject.GetComponent<UI_TrayOperation>().SetPlayerIconList( mCMIconField, mCMIconSetplay, mCMIconBench , mCMIconTray) ;
					gameObject.GetComponent<UI_TrayOperation>().SetCaptain() ;
					CheckTrayData();

					// The status panel shows the working copy of the new deck, not the saved deck.
					mDeckStatusPanelCtrl.UpdateInfo( mCMTempDecks[currentChangeIdx], playerListDataList );

					for( int i = 0 ; i < mCMIconField.Count ; i++ )
					{
						mCMIconField[i].isReaction = true ;
						mCMIconField[i].gameObject.GetComponent<RectTransform>().DOScale( Vector2.one , 0.2f) ;
					}
					for( int i = 0 ; i < mCMIconBench.Count ; i++)
					{
						mCMIconBench[i].isReaction = true;
						mCMIconBench[i].gameObject.GetComponent<RectTransform>().DOScale(Vector2.one, 0.2f);
					}
					for( int i = 0 ; i < mCMIconSetplay.Count ; i++)
					{
						mCMIconSetplay[i].isReaction = true;
						mCMIconSetplay[i].gameObject.GetComponent<RectTransform>().DOScale(Vector2.one, 0.2f);
					}
					for (int i = 0; i < mCMIconTray.Count; i++)
					{
						mCMIconTray[i].isReaction = true;
						mCMIconTray[i].gameObject.GetComponent<RectTransform>().DOScale(Vector2.one, 0.2f);
					}
				} ) ;
		}

		protected override void SetDeckData( int deck_index )
		{
			// Loads the deck through the base class, rebuilds the tray, then rebinds each tray
			// icon to this deck's entry and recentres it in its parent. The tray is built from
			// currentChangeIdx and rebound from deck_index, and both callers here pass
			// currentChangeIdx.
			base.SetDeckData( deck_index ) ;
			MakeTrayIcon();

			// ベンチ以外は入れ替え終了時に一気に切り替わるので、ベンチだけ途中経過で切り替える
			for( int i = 0 ; i < mCMIconTray.Count ; i++ )
			{
				mCMIconTray[i].UpdateData( mCMChangeMembers[deck_index][i] ) ;
				mCMIconTray[i].SetPositionNI(Vector2.zero);
			}
		}

		/**
		 * 編成を戻る（ここから先、上のレイヤ含めて編成条件を返すメソッドを呼んでおきます。）
		 */
		public void OnReturnMajorMode()
		{
			bool	changed = false ;
			// Asks for confirmation only when some deck's changed flag is true. Choosing no leaves
			// the mode open.
			for( int i = 0 ; i < mIsChangedDeck.Count ; i++ )
			{
				if( mIsChangedDeck[i] == true )
				{
					changed = true ;
					break ;
				}
			}
			if( changed == true )
			{
				UIManager.I.UIDialog.ShowYesNo(ORGANIZE_CANCEL_MESSAGE, () => { BackChangeMembers() ; }, () => {} );
			}
			else
			{
				BackChangeMembers() ;
			}
		}

		/**
		 * 編成戻る処理
		 */
		protected void BackChangeMembers()
		{
			// Destroys the icons and the tray operation, then clears and nulls every list from the
			// session. With mCMIconTray null, MakeTrayIcon does nothing until the mode is entered
			// again.
			ClearGameObjectInList( mCMIconField ) ;
			mCMIconField	= null ;
			ClearGameObjectInList( mCMIconBench ) ;
			mCMIconBench	= null ;
			ClearGameObjectInList( mCMIconSetplay ) ;
			mCMIconSetplay	= null ;
			ClearGameObjectInList(mCMIconTray);
			mCMIconTray = null;
			var scr = gameObject.GetComponent<UI_TrayOperation>();
			if (scr != null)
				Destroy(scr);

			//Trayの中身を削除し、クリアする
			GameObject trayObject = GameObject.Find("/UIView/UI_TeamDialog(Clone)/Contents/ChangeMembers/IconTray/ScrollView/Content");
			// Tray children are destroyed directly, so tray parents hidden as duplicates are
			// removed as well.
			foreach (Transform ts in trayObject.transform){
				Destroy(ts.gameObject);
			}

			mCMTempDecks.Clear() ;
			mCMTempDecks = null ;
			foreach( List<DeckPlayerData>	temp in mCMChangeMembers )
			{
				temp.Clear() ;
			}
			mCMChangeMembers.Clear() ;
			mCMChangeMembers = null ;
			mIsChangedDeck.Clear() ;
			mIsChangedDeck = null ;

			mChangeMembersRoot.SetActive( false ) ;
			SetMenuActive( true ) ;

			// With no equipment the button is disabled and greyed. Otherwise only the image is
			// whitened, and the button's interactable state is left as it is.
			if( model.userCardEquips.Count == 0 )
			{
				var comp = mEquipButton.GetComponentInChildren<Button>() ;
				if( comp != null )
				{
					comp.interactable = false ;
				}
				if( mEquipButtonImage != null )
				{
					mEquipButtonImage.color = Color.gray ;
				}
			}
			else if( mEquipButtonImage != null )
			{
				mEquipButtonImage.color = Color.white ;
			}

			// Reloads the team model, so the display reflects the decks as they are after the
			// edit.
			mTeam.OffModelAndLoad() ;
			mTeam.SetModelAppear() ;		// ここでもう一度 最新情報を表示する

			//ヘッダーの意識を元に戻す
			SetNowInfoUpHead();
		}

		/**
		 * ロースター変更メニューの表示
		 */
		protected void ChangeMembersSetView()
		{
			// Hides the deck selector, the organize menu, the header and the footer, puts the
			// status panel in its editing mode and shows the change root.
			mDeckSelectMenu.SetActive( false ) ;
			mDeckSelectorRoot.SetActive( false ) ;
			mOrganizeMenu.SetActive( false ) ;
			mDeckStatusPanelCtrl.ChangeMode( false ) ;
			UIManager.I.SetDisplayFooter( false ) ;
			UIManager.I.SetDisplayHeader( false ) ;
			mChangeMembersRoot.SetActive( true ) ;
		}

		/**
		 * 編成確定ボタンを押した時の処理
		 */
		public void OnConfrimChangeMembers()
		{
			UIManager.I.UIFade.Out( () =>
			{
				// Runs behind a fade-out, and every path ends with BackChangeMembers and a
				// fade-in. With no deck flagged as changed, nothing is saved or submitted.
				int		count = 0 ;
				for( int i = 0 ; i < mIsChangedDeck.Count ; i++ )
				{
					if( mIsChangedDeck[i] == true )
					{
						count ++ ;
					}
				}
				if( count == 0 )
				{
					BackChangeMembers() ;
					UIManager.I.UIFade.In() ;
					return ;
				}

				// The deck on screen is saved here, because paging saves a deck only when leaving
				// it.
				SaveDeckData();

				// Both callbacks close the mode in the same way.
				OnSubmitDialogAllDeck
				(
					() =>
					{
						BackChangeMembers() ;
						UIManager.I.UIFade.In() ;
					} ,
					() =>
					{
						BackChangeMembers() ;
						UIManager.I.UIFade.In() ;
					}
				) ;
			},
			0.12f, 0f ) ;
		}

		/**
		 * 育成ボタンを押した時の処理
		 * 基本チーム画面専用
		 */
		public void OnTrainingPlayerListButton()
		{
			mTeam.CallCardDispHide() ;																// Unityちゃん非表示
			mPlayerListDialog	= UIManager.I.CreateDialog<UI_PlayerListDialog>( ResourceInfo.UI.DeckStatusDialog.CreatePlayerListDialog(), true ) ;
			mPlayerListDialog.currentSortData		= new SortData( currentSortData ) ;
			// CLUB_TRAINING sends icon taps to the training dialog instead of the detail dialog,
			// and sets no sell or change callbacks.
			mPlayerListDialog.callType				= UI_PlayerListDialog.CALL_TYPE.CLUB_TRAINING ;
			mPlayerListDialog.onClickPlayerIconCallback	= OnClickTrainingPlayerIconCallback ;
			mPlayerListDialog.onCloseCallBack		= OnBackPlayerListCallBack ;
			mPlayerListDialog.onGetPlayerDetailData	= OnGetPlayerDetailData ;
			mPlayerListDialog.onFavoriteCallBack	= OnFavoriteCallBack ;
			mPlayerListDialog.onNewUpdateCallBack	= OnNewUpdateCallBack ;
			CheckInDeckFlag() ;
			mPlayerListDialog.Init( currentDeckIdx, mUserTeamId, playerListDataList, playerSlotMax ) ;
			mPlayerListDialog.teamData = GetSelectedTeamData() ;
			mPlayerListDialog.Open() ;
		}

		/**
		 * 育成選手一覧でアイコンを押した時の処理
		 */
		private void OnClickTrainingPlayerIconCallback( int userId, long usercardId )
		{
			UIManager.I.UIFade.Out( () =>
			{
				// After a fade-out the training data is fetched. In its callback any open training
				// dialog is closed and a new one is created, wired, filled and opened, then the
				// fade is reversed and OnNewUpdateCallBack is given the card.
				Soccer.Common.Util.Action.Call( OngetPlayerTrainingData, usercardId, (PlayerTrainingData resultData) =>
				{
					if (mPlayerTrainingDialog !=null)
					{
						mPlayerTrainingDialog.Close();
					}
					mPlayerTrainingDialog	= UIManager.I.CreateDialog<UI_PlayerTrainingDialog>( ResourceInfo.UI.TeamDialog.CreatePlayerTrainingDialog(), true ) ;
					mPlayerTrainingDialog.playerTrainingData = resultData;
					mPlayerTrainingDialog.onSubmitTraining = OnSubmitTraining ;
					mPlayerTrainingDialog.onSubmitLimitOver = OnSubmitLimitOver ;
					mPlayerTrainingDialog.onSubmitEquipBreak = OnSubmitEquipBreak ;
					mPlayerTrainingDialog.onCloseTrainingDialog	= OnCloseTrainingDialog ;
					if( OnButtonTrainingCallBack != null )
					{
						OnButtonTrainingCallBack( usercardId ) ;
					}
					mPlayerTrainingDialog.Init() ;
					mPlayerTrainingDialog.Open() ;
					UIManager.I.UIFade.In() ;
					OnNewUpdateCallBack( usercardId ) ;
				} ) ;
			},
			0.12f, 0f ) ;
		}

		/**
		 * 選手リストの所持上限を確認する
		 */
		private void OnSellPlayerListConfirmSell( List<long> sellTargetList, Action callback )
		{
			// Zero lets the sale proceed. 1 and 2 refuse it: the callback runs first, then a
			// message explains the reason, with 2 referring to the goalkeeper requirement.
			int result = CheckMinimumDeckMember(sellTargetList);
			if(result > 0)
			{
				Soccer.Common.Util.Action.Call( callback ) ;
				switch(result)
				{
					case 1: UIManager.I.UIDialog.Show("残りの選手でデッキを\n編成できない為\n放出できません", () => { }, () => { }); break;
					case 2: UIManager.I.UIDialog.Show("放出できません\nGKはチームに一人以上必要です", () => { }, () => { });  break;
				}
				return;
			}

			// After the server sells the cards, OnConfirmSellPlayer receives the ids, and the rest
			// of the flow runs in its continuation.
			AjaxDeckController.SellCard.Action( sellTargetList, ( Model ) =>
			{
				Soccer.Common.Util.Action.Call( OnConfirmSellPlayer, sellTargetList, () =>
				{
					// 空いたカード設定（遷移時にまとめて処理していたので移動）
					string message = "選手を放出し、\nアイテムを受け取りました\n" ;
					// When the server reports that decks were rebuilt, the whole Team scene is
					// reloaded after the message instead of patching the local data.
					if( Model.updateDeckInfo == true )
					{
						message += "\n放出した選手が含まれていた\nデッキは自動で再編成されました\n\nデータを取得します" ;
						UIManager.I.UIDialog.Show(message, () =>
						{
							SceneManager.I.ChangeScene(SceneManager.Scene.Team, true, false);
						} );
						return;
					}

					// New equipment data replaces the model's copy and is reapplied to every
					// player before the starting members' equipment is checked.
					if( Model.userCardEquips != null )
					{
						model.userCardEquips = Model.userCardEquips ;
						for( int i = 0 , max = playerListDataList.Count ; i < max ; i ++ )
						{
							playerListDataList[i].SetEquipCardListAndEquipped( model.userCardEquips,
							model.userCards , model.cards , model.actionSkills , model.actionSkillDangles ) ;
						}
						CheckStamenEquip() ;
					}

					// 完了後（異常終了もここで処理）
					UIManager.I.UIDialog.Show( message, () =>
					{
						{
							// The local data drops the sold cards only after the message is
							// dismissed. The player list is filtered, model.userCards loses each
							// id, and the list dialog is refreshed before the callback runs.
							List<PlayerListData>	allList = new List<PlayerListData>() ;
							foreach( PlayerListData player in playerListDataList )
							{
								if( sellTargetList.IndexOf( player.userCardId ) < 0 )
								{
									allList.Add( player ) ;
								}
							}
							playerListDataList = allList ;
						}
						foreach( long userCardId in sellTargetList )
						{
							model.userCards.Remove( userCardId ) ;
						}
						mPlayerListDialog.UpdatePlayerDataList( playerListDataList , true ) ;
						Soccer.Common.Util.Action.Call( callback ) ;
					} );
				} ) ;
			} ) ;
		}

		/**
		 * NEWのフラグを立てる
		 */
		public void OnShowNewCardDetail( long userCardId )
		{
			// Once the server marks the card as checked, every local entry with that id loses its
			// NEW flag and an open list dialog is refreshed. The callback's model parameter is not
			// used.
			AjaxDeckController.UpdateCardCheck.Action( userCardId, ( AjaxDeckController.Model.Param model ) =>
			{
				foreach( PlayerListData player in playerListDataList )
				{
					if( player.userCardId == userCardId )
					{
						player.isNew = false ;
					}
				}
				if( mPlayerListDialog != null )
				{
					mPlayerListDialog.UpdatePlayerDataList( playerListDataList , true ) ;
				}
			} ) ;
		}




		// アイコンを入れ替えたときの表示内容を変更
		protected void CallParameterChangeMCs(UI_PlayerController _player)
		{
			// Any icon change makes every component under the change root refresh its status
			// display. The icon passed in is not used.
			mChangeMembersRoot.BroadcastMessage("ChangeStatusDisp_In_UIPlayerController", null, SendMessageOptions.DontRequireReceiver);
		}


		/**
		 * 初期化
		 * Param		onComplete	終了処理コールバック
		 */
		protected override void InitData(Action<bool> onComplete)
		{
			// カードフィルタで使用するので先頭に配置
			Soccer.Common.UserTownBuildingModel.Param	us = model.userTownBuildings.Find
			(
				( Soccer.Common.UserTownBuildingModel.Param m ) =>
				{
					return m.Id == model.user.UserStadiumBuildingId ;
				}
			) ;
			// The background stadium ids come from the user's stadium building, found by the id
			// stored on the user. They are set before base.InitData because the card filter uses
			// them.
			Soccer.Common.TownBuildingModelAbstract.Param	tb		= model.townBuildings[ us.BuildingId ] ;
			bgStadiumId		= tb.StadiumId ;
			bgStadiumModelId= us.StadiumModelId ;

			base.InitData( onComplete );

			#region アイテム

			// The equipment button is hidden when the list is null, disabled and greyed when it is
			// empty, and whitened otherwise.
			if( model.userCardEquips == null )
			{
				mEquipButton.SetActive( false ) ;
			}
			else if( model.userCardEquips.Count == 0 )
			{
				var comp = mEquipButton.GetComponentInChildren<Button>();
				if( comp != null )
				{
					comp.interactable = false;
				}
				if( mEquipButtonImage != null )
				{
					mEquipButtonImage.color = Color.gray;
				}
			}
			else if( mEquipButtonImage != null )
			{
				mEquipButtonImage.color = Color.white;
			}
			#endregion
		}


		/**
		 * カード情報更新
		 */
		public override void UpdateEquipData( UserCardEquipmentModelAbstract.Param newEquip )
		{
			// After the base update, a non-empty list enables and whitens the button. An empty
			// list leaves it unchanged.
			base.UpdateEquipData( newEquip ) ;

			if( model.userCardEquips == null )
			{
				mEquipButton.SetActive( false ) ;
			}
			else if( model.userCardEquips.Count > 0 )
			{
				var comp = mEquipButton.GetComponentInChildren<Button>() ;
				if( comp != null )
				{
					comp.interactable = true ;
				}
				if( mEquipButtonImage != null )
				{
					mEquipButtonImage.color = Color.white ;
				}
			}
		}


		/**
		 * バックキー
		 */
		public bool OnBackKey()
		{
			// Closes the topmost layer in a fixed order: change mode, tactics, change list,
			// organize menu, training, detail, bond, list dialog, then the focused view. It
			// returns true when the key was handled.
			if( IsChangeMembersMenuActive() == true )
			{
				// Leaving the mode this way skips the unsaved-changes confirmation that
				// OnReturnMajorMode shows.
				BackChangeMembers() ;
				return true ;
			}
			if( mTacticsSettingDialog != null )
			{
				mTacticsSettingDialog.OnCloseButton();
				return true;
			}
			if( mChangePlayerListDialog != null )
			{
				mChangePlayerListDialog.OnBackButton();
				return true;
			}
			if( IsOrganizeMenuActive() == true )
			{
				// While the organize setup coroutine is running, the key is consumed but ignored.
				if( mSetupOrganizeCoroutine == null )
				{
					OnBackButton() ;
				}
				return true ;
			}
			if( mPlayerTrainingDialog != null )
			{
				mPlayerTrainingDialog.OnBackButton();
				return true;
			}
			if( mPlayerDetailDialog != null )
			{
				mPlayerDetailDialog.OnButtonBack() ;
				return true ;
			}
			if( mPlayerBondDialog != null )
			{
				mPlayerBondDialog.OnButtonBack() ;
				return true ;
			}
			if( mPlayerListDialog != null )
			{
				mPlayerListDialog.OnButtonBack() ;
				return true ;
			}

			if( mTeam.IsFocus() == true )
			{
				OnBackPerson2View() ;
				return true ;
			}

			return false ;
		}
	}
}
