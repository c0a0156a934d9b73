/*
 * Runs a two-step dialog for choosing a skill-inheritance partner: first a paged list of awakened
 * cards (equipAwakenCount above zero, 20 per page), then a paged list of every other owned card
 * (10 per page) from which one partner is picked. Init builds one pool of 20 small-card
 * controllers that both lists share, moving them between the two list roots when the mode changes.
 * mNowMode decides which page refresh runs after a page button, a swipe or a re-sort. Picking an
 * awakened card stores it as the master, looks up its current partner and opens the partner view.
 * There, taps toggle the partner, refresh its skill panel and may raise a position warning, and
 * DecideBond hands the master, new and previous ids to onEquipCard. Init must run before Open,
 * paging or any view switch, and currentSortData must be set before Open reads it.
 */
using UnityEngine.EventSystems;

namespace Soccer.UI.Dialog
{
using Common = Soccer.Common;
using Soccer.UI.Tutorial;
using Soccer.UIScene;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.IO;
using Soccer.Common;
using UnityEngine;
using UnityEngine.UI;


public class UI_PlayerBondDialog : UI_DialogAbstract
{
	/// <summary>
	/// Which of the two lists is showing. Paging, sorting, back and card taps all branch on this.
	/// </summary>
	enum VIEW_TITLE_TYPE
	{
		AWAKEN_LIST = 0,
		BOND_LIST = 1,
	}

	/// <summary>
	/// Cards per page in the awakened list, and the size of the card pool that Init creates.
	/// </summary>
	public static int PLAYER_LIST_SHOW_NUM_MAX = 20;			// 表示するプレイヤー人数最大
	/// <summary>
	/// Cards per page in the partner list. Its controllers are pool entries at index 10 and above,
	/// so this must not exceed half of PLAYER_LIST_SHOW_NUM_MAX.
	/// </summary>
	public static int PLAYER_LIST_SHOW_BOND_NUM_MAX = 10;		// 表示するプレイヤー人数最大
	/// <summary>
	/// Every owned card as given to Init. Selections are looked up here, and both filtered lists
	/// are rebuilt from it.
	/// </summary>
	List<PlayerListData>			mOriginalPlayerDataList;	// マスターにして
	/// <summary>
	/// Only the entries with equipAwakenCount above zero, sorted by rarity. Rebuilt each time the
	/// awakened view opens.
	/// </summary>
	List<PlayerListData>			mAwakenPlayerDataList;
	/// <summary>
	/// The original list minus the master card, sorted by currentSortData. Page offsets index into
	/// this list.
	/// </summary>
	List<PlayerListData>			mBondPlayerDataList;
	List<PlayerListData>			mBondOriginalPlayerDataList;	// プレイヤーをソートするとボンドリストが消えるのでボンド用のデータをとっておく

	int								mCurrentPage;
	int								mMaxPage;

	[SerializeField]
	GameObject						mAwakenCardListRoot = null;		// 覚醒済みカードのルート
	[SerializeField]
	GameObject						mBondCardListRoot = null;		// ボンド先カードのルート
	/// <summary>
	/// Holds all 20 pooled controllers. SetMasterSelectView moves every one of them back under
	/// mAwakenCardListRoot.
	/// </summary>
	List<UI_PlayerSmallCardBondController> mMasterCardList;			// 覚醒済みのプレイヤーだけを表示するカードリスト
	/// <summary>
	/// Holds the same controller objects as mMasterCardList from index 10 onward, not separate
	/// instances. The partner view reparents them to mBondCardListRoot.
	/// </summary>
	List<UI_PlayerSmallCardBondController> mBondCardList;			// ボンド先のプレイヤーだけを表示するカードリスト

	[SerializeField]
	List<GameObject>				mViewTitleList;					// 覚醒済み選手 or ボンド先選手
	GameObject						mViewTitlePanel;				// 選手人数を表示

	[SerializeField]
	Text							mTextNowPage = null;			// 何ページ目か
	[SerializeField]
	Text							mTextMaxPage = null;			// 全部で何ページあるか
	[SerializeField]
	Text							mPlayerNum = null;				// 表示中の選手人数
	[SerializeField]
	Text							mPlayerNumMax = null;			// 全選手人数
	[SerializeField]
	Text							mListPlayersCategory = null;	// [選手人数]　：　全何人のうち

	[SerializeField]
	UnityEngine.UI.Image			mMasterCardImage = null;	// マスターの絵

	/// <summary>
	/// The card id most recently requested through SetMasterCardImage. The asset-load callback
	/// checks it so that an older load cannot replace a newer image.
	/// </summary>
	int								mSetCardId;					// ロードする直前にセットされているカードID

	[SerializeField]
	List<GameObject>				mBondWindowInfos = null;	// ボンド情報ウィンドウ

	[SerializeField]
	GameObject						mBondNoSelectObj = null;	// ボンド未設定のオブジェクト

	[SerializeField]
	GameObject						mButtonListLeft = null;
	[SerializeField]
	GameObject						mButtonListRight = null;

	[SerializeField]
	GameObject						mButtonMasterActSkillLeft = null;
	[SerializeField]
	GameObject						mButtonMasterActSkillLeftView = null;
	[SerializeField]
	GameObject						mButtonMasterActSkillRight = null;
	[SerializeField]
	GameObject						mButtonMasterActSkillRightView = null;

	[SerializeField]
	GameObject						mButtonBondActSkillLeft = null;
	[SerializeField]
	GameObject						mButtonBondActSkillLeftView = null;
	[SerializeField]
	GameObject						mButtonBondActSkillRight = null;
	[SerializeField]
	GameObject						mButtonBondActSkillRightView = null;

	[SerializeField]
	GameObject						mActionSkillPrefab = null;		// アクションスキルのプレハブ
	[SerializeField]
	GameObject						mActionSkillMasterRoot = null;	// マスターのアクションスキルを表示する場所
	UI_ActionSkillBase				mActionSkillMaster;				// マスターのアクションスキル
	[SerializeField]
	GameObject						mActionSkillBondRoot = null;	// ボンド先のアクションスキルを表示する場所
	UI_ActionSkillBase				mActionSkillBond;				// ボンド先のアクションスキル


	[SerializeField]
	GameObject						mBondSelectChangeDispInfo = null;	// ボンド情報ウィンドウ

	[SerializeField]
	RectTransform					mBgWindow = null;	// ウィンドウ全体

	[SerializeField]
	GameObject						mDecideButton = null;	// 決定ボタン

	[SerializeField]
	UI_ButtonLongPressHandler		mMasterCardHandler = null;	// カード長押し

	[SerializeField]
	GameObject						mSortButton = null;

	/// <summary>
	/// The detail dialog most recently opened by a long press. Its back callback closes whichever
	/// dialog this field holds at that moment.
	/// </summary>
	UI_PlayerStatusDialog			mPlayerDetailDialog;

	int mUserTeamId;

	// タッチ入力でリストスクロール
	Vector2                 mTouchPos;                  //!< 座標保持
	/// <summary>
	/// Set on a single-touch Began and cleared on Ended. A touch must start while this dialog is
	/// current to count as a swipe.
	/// </summary>
	bool                    mIsTouching;                //!< タッチ中かどうか
	/// <summary>
	/// Set in Awake, using the screen height at that moment. A swipe must cover
	/// at least one eighth of the screen height, for example 240 px on a 1920 px tall screen.
	/// </summary>
	float swipeDistance;     //!< スワイプとみなす距離
	/// <summary>
	/// Toggled by OnChangeBondInfo. When true, partner cards show deck and equip marks; when false,
	/// they show their action skill names.
	/// </summary>
	bool	isDispDeckAndEquip = true;	// 右上の情報がデッキか装備か

	[SerializeField]
	GameObject              mEmptyText;                 //!< 空の時に表示
	[SerializeField]
	GameObject              mEmptyTextAwaken;           //!< 空の時に表示(覚醒済み選手)
	[SerializeField]
	List<Sprite>	mSortTypeImageList;	// ソートの種別のスプライト
	[SerializeField]
	Image	mSortTypeButtonImage;	// ソートの種別ボタンのイメージ
	[SerializeField]
	List<MaskableGraphic>	mFilteredAnnounceImages;
	float	mActionSkillMoveWidth = 1000f;	// アクションスキルのリストが動く幅
	/// <summary>
	/// Each scroll arrow is placed at plus or minus this X before its bounce tween starts, so
	/// repeated refreshes do not drift.
	/// </summary>
	[SerializeField]
	float	mActionSkillArrowPosX = 293f;	// 矢印が左右にいるときのＸ座標

	public SortData							currentSortData { get; set; }

	public Dictionary<int, Soccer.Common.TeamModel.Param> teamData { get; set; }

	public bool[]						rarityData { get; set; }

	/// <summary>
	/// 閉じるイベント通知コールバック.
	/// </summary>
	public System.Action onCloseCallBack;

	/// <summary>
	/// プレイヤーカードをクリックしたコールバック.
	/// </summary>
	public System.Action<int, long> onClickPlayerCardCallback;

	/// <summary>
	/// プレイヤーカードを長タップしたコールバック.
	/// </summary>
	public System.Action<long> onLongClickPlayerIconCallBack;

	/// <summary>
	/// お気に入り変更コールバック.
	/// </summary>
	public Action<long, bool> onFavoriteCallBack;

	/// <summary>
	/// 新規入手マーク解除.
	/// </summary>
	public Action<long> onNewUpdateCallBack;

	/// <summary>
	/// 選手詳細情報取得.
	/// </summary>
	public Action<long, Action> onGetPlayerDetailData;

	/// <summary>
	/// 選手能力情報取得.
	/// </summary>
	public Action<long, Action> onGetPlayerTrainingData;

	/// <summary>
	/// カードを装備.
	/// </summary>
	public Action<long, long, long> onEquipCard;

	/// <summary>
	/// Set by SetMasterSelectView and SetBondSelectView. Nothing else changes it.
	/// </summary>
	VIEW_TITLE_TYPE	mNowMode = VIEW_TITLE_TYPE.AWAKEN_LIST;
	PlayerListData	mCardMaster;	// 子スキルを使用するカード
	PlayerListData	mCardBond;		// 親スキルを継承するカード
	/// <summary>
	/// Compared by reference with mCardBond. The decide button is enabled only when the current
	/// choice differs from this, and both null counts as equal.
	/// </summary>
	PlayerListData	mDefaultCardBond;	// 親スキルをもともと継承しているカード

	/// <summary>
	/// Indexed directly by cardId in SetActionSkill and CheckActionSkillEquipWarning, so a card
	/// missing from this dictionary throws KeyNotFoundException.
	/// </summary>
	Dictionary<int, Soccer.Common.CardModel.Param> cards;
	Dictionary<int, Soccer.Common.ActionSkillModel.Param> actionSkills; 
	/// <summary>
	/// Keyed by a card's ActionSkillId. When an entry exists, the card has several skills, listed
	/// in SkillIdList, and the arrows page through them.
	/// </summary>
	Dictionary<int, Soccer.Common.ActionSkillDangleModel.Param> actionSkillDangles;

	/// <summary>
	/// Count returned by SetActionSkill: 1 for a card with a single skill or no card, otherwise the
	/// SkillIdList length. Used as the exclusive upper bound when showing arrows.
	/// </summary>
	int	mMasterActionSkillNum;			// 子供スキルの数
	int	mBondActionSkillNum;			// 親スキルの数
	/// <summary>
	/// Kept inside 0 to count minus 1 by the arrow handlers. Reset to 0 when a new card has fewer
	/// skills.
	/// </summary>
	int	mMasterActionSkillIndex;		// 現在のアクションスキルのインデックス
	int	mBondActionSkillIndex;			// 現在の状態のアクションスキルのインデックス
	float	mMasterActionSkillHeight;	// アクションスキルの高さ
	float	mBondActionSkillHeight;		// アクションスキルの高さ

	protected override void Awake()
	{
		base.Awake();

		swipeDistance = Screen.height / 16f * 2f;
		// Capacities only. Init fills both lists.
		mMasterCardList = new List<UI_PlayerSmallCardBondController>( PLAYER_LIST_SHOW_NUM_MAX );
		mBondCardList = new List<UI_PlayerSmallCardBondController>( PLAYER_LIST_SHOW_BOND_NUM_MAX );

		Transform	contents = this.transform.FindChild( "Contents" );

		mEmptyText.SetActive( false );
		mEmptyTextAwaken.SetActive( false );
		mMasterActionSkillIndex = 0;
		mBondActionSkillIndex = 0;

		// The skill roots' starting Y positions, read once before any layout change.
		mMasterActionSkillHeight = mActionSkillMasterRoot.GetComponent<RectTransform>().anchoredPosition.y;
		mBondActionSkillHeight = mActionSkillBondRoot.GetComponent<RectTransform>().anchoredPosition.y;
	}

	public override void Open()
	{
		// The sort-type sprite is chosen by the index that GetSortTypeId returns, so
		// mSortTypeImageList needs one sprite for every sort type.
		mSortTypeButtonImage.sprite = mSortTypeImageList[UI_PlayerSortDialog.GetSortTypeId( currentSortData )];

		TutorialProgress.FirstAwakenSet();
	}

	public override void Close()
	{
		// Destroys the whole dialog object. onCloseCallBack is not called here; OnButtonBack calls
		// it.
		UnityEngine.Object.Destroy( this.gameObject );
	}

	void Update()
	{
		// Swipes are read only while this dialog is on top. Otherwise any touch in progress is
		// dropped, so a dialog opened above this one cannot trigger a page turn.
		if( Singleton<Common.UIManager>.I.GetCurrentDialog() == this )
		{
			if( Input.touchCount == 1 )
			{
				var touch = Input.touches[ 0 ];
				switch( touch.phase )
				{
				case TouchPhase.Began:
					if( !mIsTouching )
					{
						mTouchPos = touch.position;
						mIsTouching = true;
					}
					break;

				case TouchPhase.Ended:
					if( mIsTouching )
					{
						var     moveX = touch.position.x - mTouchPos.x;
						var     distanceX = Mathf.Abs( moveX );
						var     distanceY = Mathf.Abs( touch.position.y - mTouchPos.y );

						// A swipe counts only when it is mostly horizontal and at least
						// swipeDistance long. For example, a 300 px right and 50 px up movement on
						// a 1920 px screen passes, and a positive moveX goes to the previous page.
						if( distanceX > distanceY && distanceX >= this.swipeDistance )
						{
							Singleton<SoundUtil>.I.CallSysSE_ChangeDeck();

							// 左
							if( moveX > 0 )
							{
								OnButtonLeft();
							}
							// 右
							else
							{
								OnButtonRight();
							}
						}

						mIsTouching = false;
					}
					break;
				}
			}
		}
		else
		{
			// Clears the flag so that releasing a touch begun under another dialog does not count
			// as a swipe.
			this.mIsTouching = false;
		}
	}

	/// <summary>
	/// Keeps the master lookup tables and the card list, creates one action-skill panel under each
	/// skill root and builds the 20-card pool. A positive current_select_card opens the partner
	/// view straight away for that card. mCardBond and mDefaultCardBond are not assigned on that
	/// path, so they keep their previous values, which are null on first use.
	/// </summary>
	public void Init( long current_select_card, int user_team_id, List<PlayerListData> player_data_list, int playerSlotMax, Dictionary<int, Soccer.Common.CardModel.Param> cardList, Dictionary<int, Soccer.Common.ActionSkillModel.Param> actionSkillList, Dictionary<int, Soccer.Common.ActionSkillDangleModel.Param> actionSkillDangleList )
	{
		// The small-card prefab is loaded once here and instantiated for every pool entry.
		GameObject	cardObj = Resources.Load( Common.ResourceInfo.UI.Card.CreateSmallCardBond().path ) as GameObject;

		// 引数    
		this.cards = cardList;
		this.actionSkills = actionSkillList;
		this.actionSkillDangles = actionSkillDangleList;

		this.mUserTeamId = user_team_id;
		this.mOriginalPlayerDataList = player_data_list;
		// Each panel is made once and then refilled by SetActionSkill as the selection or skill
		// index changes.
		GameObject asObj = this.InstantiateChild( this.mActionSkillPrefab, this.mActionSkillMasterRoot );
		this.mActionSkillMaster = asObj.GetComponent<UI_ActionSkillBase>();
		asObj = this.InstantiateChild( this.mActionSkillPrefab, this.mActionSkillBondRoot );
		this.mActionSkillBond = asObj.GetComponent<UI_ActionSkillBase>();

		mMasterCardHandler.onLongClick = OnLongClickMasterCardIconCallBack;

		// 最低MAXは作成しておく
		for( int i = 0; i < PLAYER_LIST_SHOW_NUM_MAX; i++ )
		{
			// Every pooled card sends its tap to OnClickPlayerIconMasterCallback and its long
			// press to OnLongClickPlayerIconCallBack. The tap handler checks mNowMode, so one
			// handler serves both lists.
			var smallCard = this.InstantiateChild( cardObj, mAwakenCardListRoot );
			smallCard.name = "PlayerCard";

			// 画像は最初レアリティカードを表示
			var	scp = smallCard.GetComponent<UI_PlayerSmallCardBondController>();
			scp.onSelect = OnClickPlayerIconMasterCallback;
			scp.SetChangeCount( false );	// カンストの絵にしない

			var btnP = smallCard.GetComponent<UI_ButtonLongPressHandler>();
			btnP.onLongClick = OnLongClickPlayerIconCallBack;

			// 覚醒済みとボンドでリストを分けている
			this.mMasterCardList.Add( scp );
			// Indexes 10 to 19 also go into the partner list, giving it exactly
			// PLAYER_LIST_SHOW_BOND_NUM_MAX entries.
			if( i >= PLAYER_LIST_SHOW_BOND_NUM_MAX )
			{
				this.mBondCardList.Add( scp );
			}
			smallCard.SetActive( false );
		}

		// The match is by userCardId. If no entry matches, mCardMaster keeps its earlier value,
		// and UpdateBondPage reads mCardMaster.cardId.
		if( current_select_card > 0 )
		{
			for( int i = 0, max = player_data_list.Count; i < max; ++i )
			{
				if( current_select_card == player_data_list[ i ].userCardId )
				{
					this.mCardMaster = player_data_list[ i ];
					break;
				}
			}
			// Opens the partner view for the preselected master.
			this.SetBondSelectView();
		}
		else
		{
			// Without a preselected card, all selections are cleared and the awakened list is
			// shown.
			this.mCardMaster = null;
			this.mCardBond = null;
			this.mDefaultCardBond = null;
			this.SetMasterSelectView();
		}
	}

	/// <summary>
	/// ボーナス選択を行っていないので覚醒済みカード一覧を表示する
	/// </summary>
	void SetMasterSelectView()
	{
		mNowMode = VIEW_TITLE_TYPE.AWAKEN_LIST;
		mSortButton.SetActive( false );
		UI_PlayerListDialog.ClearFilteredAnnounce( mFilteredAnnounceImages );

		// 選択ボタン関係をオフに
		mBondSelectChangeDispInfo.SetActive( false );
		for( int i = 0, count = mBondWindowInfos.Count; i < count; i++ )
		{
			mBondWindowInfos[i].SetActive( false );
		}

		// 覚醒済のApexPlayerだけをリストに残す
		int	awakenCount = 0;
		// The first pass only counts matches so the filtered list can be given its exact capacity.
		// The second pass fills it in the original order.
		for( int i = 0, max = this.mOriginalPlayerDataList.Count; i < max; i++ )
		{
			if( this.mOriginalPlayerDataList[i].equipAwakenCount > 0 )
			{
				awakenCount++;
			}
		}

		mAwakenPlayerDataList = new List<PlayerListData>( awakenCount );
		for( int i = 0, max = this.mOriginalPlayerDataList.Count; i < max; i++ )
		{
			if( this.mOriginalPlayerDataList[i].equipAwakenCount > 0 )
			{
				mAwakenPlayerDataList.Add( mOriginalPlayerDataList[i] );
			}
		}

		// The awakened list is always sorted by rarity. currentSortData only affects which
		// parameter each card shows.
		this.mAwakenPlayerDataList = UI_PlayerListDialog.SortRarity( mAwakenPlayerDataList, false );

		// 選択ボタン関係をオフに
		mAwakenCardListRoot.SetActive( true );
		mBondCardListRoot.SetActive( false );

		mViewTitleList[0].SetActive( true );
		mViewTitleList[1].SetActive( false );
		mPlayerNum.text = this.mAwakenPlayerDataList.Count.ToString();	// 全員
		// Last page index, zero-based. For 45 awakened cards, 44 / 20 gives 2, so three pages. For
		// 0 cards, -1 / 20 truncates to 0, so one empty page.
		this.mMaxPage = ( this.mAwakenPlayerDataList.Count - 1 ) / PLAYER_LIST_SHOW_NUM_MAX;
		mPlayerNumMax.text = this.mOriginalPlayerDataList.Count.ToString();
		this.mCurrentPage = 0;					// 最初のページへ

		// アクションスキル
		mActionSkillBondRoot.SetActive( false );
		mActionSkillMasterRoot.SetActive( false );
		mBondNoSelectObj.SetActive( false );
		this.OffSkillScroll();
		// 決定ボタンオフ
		mDecideButton.SetActive( false );

		mListPlayersCategory.text = "覚醒済み選手";
		this.mNowMode = VIEW_TITLE_TYPE.AWAKEN_LIST;

		// Contentの大きさを戻す
		mBgWindow.sizeDelta = new Vector2( 683f, 919f );

		// マスター一覧だけを表示するようにする
		for( int i = 0, max = this.mMasterCardList.Count; i < max; i++ )
		{
			// Moves the controllers back after the partner view has taken indexes 10 to 19 under
			// its own root.
			this.mMasterCardList[i].gameObject.transform.SetParent( mAwakenCardListRoot.transform );
		}

		// Resets to the first page and draws it, through ProcSortPlayer's awakened branch.
		ProcSortPlayer();
	}

	/// <summary>
	/// ボンドを設定
	/// </summary>
	void SetBondSelectView()
	{
		mNowMode = VIEW_TITLE_TYPE.BOND_LIST;
		// 選択ボタン関係をオンに
		mBondSelectChangeDispInfo.SetActive( true );
		for( int i = 0, count = mBondWindowInfos.Count; i < count; i++ )
		{
			mBondWindowInfos[i].SetActive( true );
		}
		mSortButton.SetActive( true );
		UI_PlayerListDialog.SetFilteredAnnounce( currentSortData, mFilteredAnnounceImages );

		mAwakenCardListRoot.SetActive( false );
		mBondCardListRoot.SetActive( true );

		mActionSkillBondRoot.SetActive( true );
		mBondNoSelectObj.SetActive( false );
		mActionSkillMasterRoot.SetActive( true );
		// Each panel shows its stored index, clamped inside SetActionSkill. The stored index is
		// then reset to 0 if the card has fewer skills than it points past.
		mMasterActionSkillNum = SetActionSkill( mActionSkillMaster, mCardMaster, mMasterActionSkillIndex );
		if( mMasterActionSkillIndex >= mMasterActionSkillNum )
		{
			mMasterActionSkillIndex = 0;
		}
		mBondActionSkillNum = SetActionSkill( mActionSkillBond, mCardBond, mBondActionSkillIndex );
		if( mBondActionSkillIndex >= mBondActionSkillNum )
		{
			mBondActionSkillIndex = 0;
		}

		mViewTitleList[0].SetActive( false );
		mViewTitleList[1].SetActive( true );

		// ボンド先一覧だけを表示するようにする
		for( int i = 0, max = this.mBondCardList.Count; i < max; i++ )
		{
			this.mBondCardList[i].transform.SetParent( mBondCardListRoot.transform );
		}

		// 決定ボタン出す
		mDecideButton.SetActive( true );

		this.mListPlayersCategory.text = "選手人数";
		// ボンド先選手一覧を作る
		mBondPlayerDataList = new List<PlayerListData>( mOriginalPlayerDataList );
		// The master cannot be its own partner. Remove compares references, so the entry taken
		// from mOriginalPlayerDataList is the one removed.
		mBondPlayerDataList.Remove( mCardMaster );
		mBondPlayerDataList = UI_PlayerListDialog.SortPlayer( mBondPlayerDataList, currentSortData );

		// The total count excludes the master card.
		mPlayerNumMax.text = ( this.mOriginalPlayerDataList.Count - 1 ).ToString();
		mPlayerNum.text = mBondPlayerDataList.Count.ToString();
		// Ten per page. For example, 23 candidates give (23 - 1) / 10 = 2, so three pages.
		this.mMaxPage = ( this.mBondPlayerDataList.Count - 1 ) / PLAYER_LIST_SHOW_BOND_NUM_MAX;
		this.mCurrentPage = 0;					// 最初のページへ
		// 現在のボンド先が何ページ目か設定する
		if( mCardBond != null )
		{
			for( int i = 0, max = this.mBondPlayerDataList.Count; i < max; i++ )
			{
				if( this.mBondPlayerDataList[i] == this.mCardBond )
				{
					// Opens on the page that holds the current partner. For example, the partner
					// at index 23 gives 23 / 10 = page 2, shown as "3".
					this.mCurrentPage = i / PLAYER_LIST_SHOW_BOND_NUM_MAX;
					break;
				}
			}
		}
		// Also draws the master image and sets the decide button state.
		UpdateBondPage();
	}

	/// <summary>
	/// 覚醒済みの選手が表示されている状態からページをめくる
	/// </summary>
	void UpdateAwakenPage()
	{
		// The master portrait belongs to the partner view only. It is turned back on by
		// SetMasterCardImage.
		mMasterCardImage.enabled = false;

		mTextNowPage.text = ( this.mCurrentPage + 1 ).ToString();
		mTextMaxPage.text = ( this.mMaxPage + 1 ).ToString();

		Button		btn = mButtonListLeft.GetComponentInChildren<Button>();
		if( btn != null )
		{
			// Both page buttons are disabled when there is only one page. Swipes still call the
			// same handlers.
			btn.interactable = ( this.mMaxPage > 0 );
		}
		btn = mButtonListRight.GetComponentInChildren<Button>();
		if( btn != null )
		{
			btn.interactable = ( this.mMaxPage > 0 );
		}

		mEmptyText.SetActive( false );
		if( mAwakenPlayerDataList.Count == 0 )
		{
			mEmptyTextAwaken.SetActive( true );
		}
		else
		{
			mEmptyTextAwaken.SetActive( false );
		}

		// 現在のページを表示
		int	j = 0;
		// j walks the data and i walks the display slots. The continue skips i++, so slots fill
		// only once j reaches the page start. For example, on the second page of 45 entries, j 20
		// to 39 fill slots 0 to 19. On the third page, j 40 to 44 fill slots 0 to 4 and hide slots
		// 5 to 19.
		for( int i = 0, max = PLAYER_LIST_SHOW_NUM_MAX, listMax = this.mAwakenPlayerDataList.Count; i < max; j++ )
		{
			// 前ページの分はスキップ
			if( j < this.mCurrentPage * PLAYER_LIST_SHOW_NUM_MAX )
			{
				continue;
			}
		
			// 有効なプレイヤーの時
			if( j < listMax )
			{
				this.mMasterCardList[i].gameObject.SetActive( true );
				// Cleared first because pooled controllers may still show an image from an earlier
				// page.
				this.mMasterCardList[i].SetBondCardImage( 0 );
				this.mMasterCardList[i].SetData( this.mAwakenPlayerDataList[j] );
				this.mMasterCardList[i].SetDispParameter( ( UI_PlayerSortDialog.SORT_TYPE )currentSortData.sort_type );
				this.mMasterCardList[i].OffSkillName();
				this.mMasterCardList[i].SetInDeckAndEquip( mAwakenPlayerDataList[j].in_deck, mAwakenPlayerDataList[j].isEquipped );

				var isNew = mAwakenPlayerDataList[j].isNew;
				this.mMasterCardList[i].SetNewMark( isNew );

				mMasterCardList[i].SetCheckMarkEnable( true );
				mMasterCardList[i].SetClickEnable( true );
				mMasterCardList[i].SetCheckMark( false );
				mMasterCardList[i].SetColorWhite();
				mMasterCardList[i].SetDisableMask( false );
				mMasterCardList[i].SetNameColorBlack();

				// ボンド関係
				if( mAwakenPlayerDataList[j].equipCardIdList != null && mAwakenPlayerDataList[j].equipCardIdList.Count > 0 )
				{
					// Only the first id in equipCardIdList is shown as the card's partner image.
					this.mMasterCardList[i].SetBondCardImage( mAwakenPlayerDataList[j].equipCardIdList[0] );
				}
				else
				{
					this.mMasterCardList[i].SetBondCardImage( 0 );
				}
			}
			// カードはオフにすれば消える
			else
			{
				this.mMasterCardList[i].gameObject.SetActive( false );
			}
			i++;
		}
	}

	/// <summary>
	/// ボンド先が選択された状態のページめくり
	/// </summary>
	void UpdateBondPage()
	{
		// All eight arrow objects are hidden first, so CheckSkillScroll turns on only those that
		// still apply.
		OffSkillScroll();
		CheckSkillScroll();
		mTextNowPage.text = ( this.mCurrentPage + 1 ).ToString();
		mTextMaxPage.text = ( this.mMaxPage + 1 ).ToString();
		Button		btn = mButtonListLeft.GetComponentInChildren<Button>();
		if( btn != null )
		{
			btn.interactable = ( this.mMaxPage > 0 );
		}
		btn = mButtonListRight.GetComponentInChildren<Button>();
		if( btn != null )
		{
			btn.interactable = ( this.mMaxPage > 0 );
		}

		mEmptyTextAwaken.SetActive( false );
		if( this.mBondPlayerDataList.Count == 0 )
		{
			mEmptyText.SetActive( true );
		}
		else
		{
			mEmptyText.SetActive( false );
		}

		// 現在のページを表示
		int	j = 0;
		int	k = 0;
		// Same slot walk as UpdateAwakenPage, but with 10 slots. k stays 0, so the page starts at
		// mCurrentPage * 10.
		for( int i = 0, max = PLAYER_LIST_SHOW_BOND_NUM_MAX, listMax = this.mBondPlayerDataList.Count; i < max; j++ )
		{
			// 前ページの分はスキップ
			if( j < k + this.mCurrentPage * PLAYER_LIST_SHOW_BOND_NUM_MAX )
			{
				continue;
			}

			// 有効なプレイヤーの時
			if( j < listMax )
			{
				var controller = mBondCardList[i];
				var data = mBondPlayerDataList[j];

				controller.gameObject.SetActive( true );
				controller.OffBondCard();
				controller.SetData( data );
				controller.SetDispParameter( ( UI_PlayerSortDialog.SORT_TYPE )currentSortData.sort_type );
				// Selects what the lower label of each card shows, based on the toggle that
				// OnChangeBondInfo flips.
				if( isDispDeckAndEquip )
				{
					controller.OffSkillName();
					controller.SetInDeckAndEquip( data.in_deck, data.isEquipped );
				}
				else
				{
					var	skillName = string.Empty;
					// Several skill names are joined with a blank line between them, so ["A","B"]
					// becomes "A\n\nB". With no list, the single action_skill_name is used.
					if( data.action_skill_names != null && data.action_skill_names.Count > 0 )
					{
						for( int nameIdx = 0, nameCount = data.action_skill_names.Count; nameIdx < nameCount; nameIdx++ )
						{
							if( nameIdx != 0 )
							{
								skillName += "\n\n";
							}
							skillName += data.action_skill_names[nameIdx];
						}
					}
					else
					{
						skillName = data.action_skill_name;
					}

					// The category shown comes from the first category entry only, or 0 when there
					// is none.
					if( data.action_skill_categories != null && data.action_skill_categories.Count > 0 )
					{
						mBondCardList[i].SetActionSkillName( skillName, data.action_skill_categories[0] );
					}
					else
					{
						mBondCardList[i].SetActionSkillName( skillName, 0 );
					}
				}

				var isNew = mBondPlayerDataList[j].isNew;
				mBondCardList[i].SetNewMark( isNew );

				mBondCardList[i].SetCheckMarkEnable( true );
				mBondCardList[i].SetClickEnable( true );
				// The check mark follows the current partner by reference, so it moves correctly
				// across pages and after re-sorts.
				if( mCardBond == this.mBondPlayerDataList[j] )
				{
					mBondCardList[i].SetCheckMark( true );
				}
				else
				{
					mBondCardList[i].SetCheckMark( false );
				}
				mBondCardList[i].SetColorWhite();
				mBondCardList[i].SetDisableMask( false );
				mBondCardList[i].SetNameColorBlack();
			}
			// カードはオフにすれば消える
			else
			{
				this.mBondCardList[i].gameObject.SetActive( false );
			}
			i++;
		}

		// 親のスキル表示を行う
		SetMasterCardImage( mCardMaster.cardId );

		// This requires mCardMaster to be set, because its cardId is read just above. The decide
		// button is enabled only when the partner differs from the one the master had on entry.
		if( mDefaultCardBond == mCardBond )
		{
			mDecideButton.GetComponentInChildren<Button>().interactable = false;
		}
		else
		{
			mDecideButton.GetComponentInChildren<Button>().interactable = true;
		}
		// With no partner chosen, the partner skill panel gives way to the "not set" placeholder.
		// OnClickPlayerIconMasterCallback turns the panel back on when a partner is picked.
		if( mCardBond == null )
		{
			mActionSkillBondRoot.SetActive( false );
			mBondNoSelectObj.SetActive( true );
		}
	}

	/// <summary>
	/// ソートして一覧更新
	/// </summary>
	void ProcSortPlayer()
	{
		// Every path that re-sorts or refreshes data returns to the first page.
		if( mNowMode == VIEW_TITLE_TYPE.AWAKEN_LIST )
		{
			mPlayerNum.text = mAwakenPlayerDataList.Count.ToString();
			mPlayerNumMax.text = mOriginalPlayerDataList.Count.ToString();
			this.mMaxPage = ( this.mAwakenPlayerDataList.Count - 1 ) / PLAYER_LIST_SHOW_NUM_MAX;
			this.mCurrentPage = 0;
			UpdateAwakenPage();
		}
		else if( mNowMode == VIEW_TITLE_TYPE.BOND_LIST )
		{
			// The master is removed after sorting here, the reverse of the order in
			// SetBondSelectView. The resulting list and counts are the same.
			mBondPlayerDataList = UI_PlayerListDialog.SortPlayer( this.mOriginalPlayerDataList, currentSortData );
			mBondPlayerDataList.Remove( mCardMaster );
			mPlayerNumMax.text = ( this.mOriginalPlayerDataList.Count - 1 ).ToString();
			mPlayerNum.text = mBondPlayerDataList.Count.ToString();
			this.mMaxPage = ( this.mBondPlayerDataList.Count - 1 ) / PLAYER_LIST_SHOW_BOND_NUM_MAX;
			this.mCurrentPage = 0;
			UpdateBondPage();
		}
	}

	public void OnButtonBack()
	{
		// From the awakened list, back closes through onCloseCallBack. From the partner view, back
		// returns to the awakened list and keeps the current mCardMaster.
		if( mNowMode == VIEW_TITLE_TYPE.AWAKEN_LIST )
		{
			Common.Util.Action.CallOnce( ref onCloseCallBack );
		}
		else
		{
			SetMasterSelectView();
		}
	}

	/// <summary>
	/// ソートボタン押下
	/// </summary>
	public void OnSortMenu()
	{
		// Going back from the sort dialog does nothing. Only a confirm changes the sort.
		var sortDialog = Singleton<Common.UIManager>.I.CreateDialog<UI_PlayerSortDialog>( Common.ResourceInfo.UI.DeckStatusDialog.CreatePlayerSortDialog() );
		sortDialog.onBack = () => {};
		sortDialog.onConfirmSort = ( SortData data ) => { this.OnSortConfirmCallBack( data ); };

		sortDialog.Init( this.currentSortData, this.teamData,  this.rarityData );
		sortDialog.Open();
	}

	/// <summary>
	/// ソート確定押下
	/// </summary>
	void OnSortConfirmCallBack( SortData data )
	{
		// A copy is stored, so the sort dialog's object is not shared with this one.
		this.currentSortData = new SortData( data );
		mSortTypeButtonImage.sprite = mSortTypeImageList[UI_PlayerSortDialog.GetSortTypeId( currentSortData )];
		UI_PlayerListDialog.SetFilteredAnnounce( currentSortData, mFilteredAnnounceImages );
		ProcSortPlayer();
	}

	#region アクションスキルスクロール関係
	/// <summary>
	/// Each arrow handler hides every arrow, moves its index by one and clamps it, refills its
	/// panel, and then shows only the arrows that still have somewhere to go.
	/// </summary>
	public void OnButtonMasterSkillLeft()
	{
		OffSkillScroll();
		--mMasterActionSkillIndex;
		if( mMasterActionSkillIndex < 0 )
		{
			mMasterActionSkillIndex = 0;
		}
SetActionSkill( mActionSkillMaster, mCardMaster, mMasterActionSkillIndex );
		CheckSkillScroll();
	}
	public void OnButtonMasterSkillRight()
	{
		OffSkillScroll();
		++mMasterActionSkillIndex;
		// The index is clamped to the last skill. For example, with 3 skills and index 2, a tap
		// keeps it at 2.
		if( mMasterActionSkillIndex >= mMasterActionSkillNum )
		{
			mMasterActionSkillIndex = mMasterActionSkillNum - 1;
		}
		SetActionSkill( mActionSkillMaster, mCardMaster, mMasterActionSkillIndex );
		CheckSkillScroll();
	}

	public void OnButtonBondSkillLeft()
	{
		OffSkillScroll();
		--mBondActionSkillIndex;
		if( mBondActionSkillIndex < 0 )
		{
			mBondActionSkillIndex = 0;
		}
		SetActionSkill( mActionSkillBond, mCardBond, mBondActionSkillIndex );
		CheckSkillScroll();
	}
	public void OnButtonBondSkillRight()
	{
		OffSkillScroll();
		++mBondActionSkillIndex;
		if( mBondActionSkillIndex >= mBondActionSkillNum )
		{
			mBondActionSkillIndex = mBondActionSkillNum - 1;
		}
		SetActionSkill( mActionSkillBond, mCardBond, mBondActionSkillIndex );
		CheckSkillScroll();
	}

	/// <summary>
	/// Hides both the tap targets and their visible arrows for both panels.
	/// </summary>
	void OffSkillScroll()
	{
		mButtonBondActSkillLeft.SetActive( false );
		mButtonBondActSkillRight.SetActive( false );
		mButtonBondActSkillLeftView.SetActive( false );
		mButtonBondActSkillRightView.SetActive( false );

		mButtonMasterActSkillLeft.SetActive( false );
		mButtonMasterActSkillRight.SetActive( false );
		mButtonMasterActSkillLeftView.SetActive( false );
		mButtonMasterActSkillRightView.SetActive( false );
	}

	/// <summary>
	/// A left arrow shows when the index is above 0, and a right arrow when it is below count - 1.
	/// For example, with 3 skills, index 0 shows only right, index 1 shows both and index 2 shows
	/// only left. A single skill shows neither.
	/// </summary>
	void CheckSkillScroll()
	{
		RectTransform	arrow;
		if( mBondActionSkillIndex > 0 )
		{
			mButtonBondActSkillLeft.SetActive( true );
			mButtonBondActSkillLeftView.SetActive( true );
			arrow = mButtonBondActSkillLeftView.GetComponent<RectTransform>();
			// Any running tween is killed before the reset, so repeated calls do not stack tweens
			// on the same arrow.
			arrow.DOKill();
			arrow.anchoredPosition = new Vector2( -mActionSkillArrowPosX, arrow.anchoredPosition.y );
			// Bounces 10 px outward and back over one second, forever.
			arrow.DOAnchorPos( new Vector2( arrow.anchoredPosition.x - 10f, arrow.anchoredPosition.y ), 1f ).SetEase( Ease.Linear ).SetLoops( -1, LoopType.Yoyo );
		}
		// Same pattern for the right arrow, moving in the positive X direction.
		if( mBondActionSkillIndex < mBondActionSkillNum - 1 )
		{
			mButtonBondActSkillRight.SetActive( true );
			mButtonBondActSkillRightView.SetActive( true );
			arrow = mButtonBondActSkillRightView.GetComponent<RectTransform>();
			arrow.DOKill();
			arrow.anchoredPosition = new Vector2( mActionSkillArrowPosX, arrow.anchoredPosition.y );
			arrow.DOAnchorPos( new Vector2( arrow.anchoredPosition.x + 10f, arrow.anchoredPosition.y ), 1f ).SetEase( Ease.Linear ).SetLoops( -1, LoopType.Yoyo );
		}

		if( mMasterActionSkillIndex > 0 )
		{
			mButtonMasterActSkillLeft.SetActive( true );
			mButtonMasterActSkillLeftView.SetActive( true );
			arrow = mButtonMasterActSkillLeftView.GetComponent<RectTransform>();
			arrow.DOKill();
			arrow.anchoredPosition = new Vector2( -mActionSkillArrowPosX, arrow.anchoredPosition.y );
			arrow.DOAnchorPos( new Vector2( arrow.anchoredPosition.x - 10f, arrow.anchoredPosition.y ), 1f ).SetEase( Ease.Linear ).SetLoops( -1, LoopType.Yoyo );
		}
		if( mMasterActionSkillIndex < mMasterActionSkillNum - 1 )
		{
			mButtonMasterActSkillRight.SetActive( true );
			mButtonMasterActSkillRightView.SetActive( true );
			arrow = mButtonMasterActSkillRightView.GetComponent<RectTransform>();
			arrow.DOKill();
			arrow.anchoredPosition = new Vector2( mActionSkillArrowPosX, arrow.anchoredPosition.y );
			arrow.DOAnchorPos( new Vector2( arrow.anchoredPosition.x + 10f, arrow.anchoredPosition.y ), 1f ).SetEase( Ease.Linear ).SetLoops( -1, LoopType.Yoyo );
		}
	}
	#endregion

	/// <summary>
	/// 左押下 前ページへ
	/// </summary>
	public void OnButtonLeft()
	{
		// Wraps around. For example, with mMaxPage 2, going left from page 0 shows page 2.
		this.mCurrentPage--;
		// 前ページがない場合は最終ページへ飛ぶ
		if( this.mCurrentPage < 0 )
		{
			this.mCurrentPage = mMaxPage;
		}
		if( mNowMode == VIEW_TITLE_TYPE.AWAKEN_LIST )
		{
			this.UpdateAwakenPage();
		}
		else if( mNowMode == VIEW_TITLE_TYPE.BOND_LIST )
		{
			this.UpdateBondPage();
		}
	}

	/// <summary>
	/// 右押下　次ページへ
	/// </summary>
	public void OnButtonRight()
	{
		// Wraps from the last page back to page 0.
		this.mCurrentPage++;
		// 次ページがない場合は初ページへ飛ぶ
		if( this.mCurrentPage > mMaxPage )
		{
			this.mCurrentPage = 0;
		}
		if( mNowMode == VIEW_TITLE_TYPE.AWAKEN_LIST )
		{
			this.UpdateAwakenPage();
		}
		else if( mNowMode == VIEW_TITLE_TYPE.BOND_LIST )
		{
			this.UpdateBondPage();
		}
	}

	/// <summary>
	/// 覚醒済みカードをタップ
	/// </summary>
	void OnClickPlayerIconMasterCallback( UI_PlayerSmallCardController cmp )
	{
		// The same handler serves both lists, and mNowMode decides whether a tap picks the master
		// or toggles the partner.
		Singleton<SoundUtil>.I.CallSysSE_Tap();

		if( mNowMode == VIEW_TITLE_TYPE.AWAKEN_LIST )
		{
			// 引数のがボロ切れなので改めて取得する
			var	targetId = cmp.playerListData.userCardId;
			// The entry is looked up again by userCardId in mOriginalPlayerDataList. Later
			// reference comparisons and Remove calls depend on it being that exact list object.
			this.mCardMaster = this.mOriginalPlayerDataList.Find(
				delegate ( PlayerListData x )
				{
				return  ( x.userCardId == targetId );
				} );

			// 装備中の選手が親になれるかどうか
			if( mCardMaster.isEquipped )
			{
				// A card that is itself equipped as a partner cannot become a master. The view
				// stays on the awakened list, although mCardMaster keeps the found entry.
				Singleton<Common.UIManager>.I.UIDialog.Show( Singleton<Common.TextManager>.I.Translate( Common.Lang.STAMEN_EQUIP_EQUIPTOEQUIP ) );
				return;
			}

			// デフォルトで装備しているカードを設定しておく
			if( this.mCardMaster.equipCardIdList != null && mCardMaster.equipCardIdList.Count > 0)
			{
				// The current partner is matched by cardId, not userCardId, against the first
				// equipCardIdList entry. With several owned copies of that card, Find returns the
				// first.
				this.mCardBond = this.mOriginalPlayerDataList.Find(
					delegate ( PlayerListData x )
					{
						return ( x.cardId == mCardMaster.equipCardIdList[0] );
					} );
			}
			else
			{
				this.mCardBond = null;
			}
			// Records the partner on entry so the decide button stays disabled until the choice
			// changes.
			mDefaultCardBond = mCardBond;
			SetBondSelectView();
		}
		else if( this.mNowMode == VIEW_TITLE_TYPE.BOND_LIST )
		{
			var targetId = cmp.playerListData.userCardId;
			// 一度選択されたときは解除
			if( mCardBond != null && mCardBond.userCardId == targetId )
			{
				// Tapping the selected partner again clears the selection.
				this.mCardBond = null;
			}
			else
			{
				this.mCardBond = this.mOriginalPlayerDataList.Find(
					delegate ( PlayerListData x )
					{
						return ( x.userCardId == targetId );
					} );
			}

			// Only a non-null choice re-enables the skill panel. The cleared case is handled at
			// the end of UpdateBondPage.
			if( mCardBond != null )
			{
				mActionSkillBondRoot.SetActive( true );
				mBondNoSelectObj.SetActive( false );
			}
			// A null partner returns 1, so the index resets to 0 unless it already is.
			mBondActionSkillNum = SetActionSkill( mActionSkillBond, mCardBond, mBondActionSkillIndex );
			if( mBondActionSkillIndex >= mBondActionSkillNum )
			{
				mBondActionSkillIndex = 0;
			}
			// The warning may show on every selection that matches, not only on a change.
			CheckActionSkillEquipWarning( mCardMaster, mCardBond );

			this.UpdateBondPage();
		}
	}

	/// <summary>
	/// Opens the detail dialog for the current master. Init runs only after onGetPlayerDetailData
	/// calls back, so the caller must supply the data before that continuation.
	/// </summary>
	void OnLongClickMasterCardIconCallBack( GameObject target )
	{
		var data = mCardMaster;
		this.mPlayerDetailDialog = Singleton<Common.UIManager>.I.CreateDialog<UI_PlayerStatusDialog>( Common.ResourceInfo.UI.DeckStatusDialog.CreatePlayerStatusDialog() );
		this.mPlayerDetailDialog.InitTeamId( mUserTeamId );
		this.mPlayerDetailDialog.onBackCallBack = () =>
		{
			this.mPlayerDetailDialog.Close();
		};
		this.mPlayerDetailDialog.onFavoriteCallBack = this.OnFavoriteCallBack;

		// Init and Open are deferred into the fetch callback, while the dialog object exists from
		// this point on.
		this.onGetPlayerDetailData( data.userCardId, () => {
			this.mPlayerDetailDialog.Init( UI_PlayerListDialog.CALL_TYPE.SELL, data.userId, data.userCardId, null );
			this.mPlayerDetailDialog.Open();
		} );

		// The outer listener is told about the long press right away, before the detail fetch
		// finishes.
		Common.Util.Action.Call( this.onLongClickPlayerIconCallBack, data.userCardId );
	}

	/// <summary>
	/// Same flow as the master long press, but for whichever pooled card was pressed, read from its
	/// controller's playerListData.
	/// </summary>
	void OnLongClickPlayerIconCallBack( GameObject target )
	{
		var player = target.GetComponent<UI_PlayerSmallCardController>();
		var data = player.playerListData;
		this.mPlayerDetailDialog = Singleton<Common.UIManager>.I.CreateDialog<UI_PlayerStatusDialog>( Common.ResourceInfo.UI.DeckStatusDialog.CreatePlayerStatusDialog() );
		this.mPlayerDetailDialog.InitTeamId( mUserTeamId );
		this.mPlayerDetailDialog.onBackCallBack = () =>
		{
			this.mPlayerDetailDialog.Close();
		};
		this.mPlayerDetailDialog.onFavoriteCallBack = this.OnFavoriteCallBack;

		this.onGetPlayerDetailData( data.userCardId, () => {
			this.mPlayerDetailDialog.Init( UI_PlayerListDialog.CALL_TYPE.SELL, data.userId, data.userCardId, null );
			this.mPlayerDetailDialog.Open();
		} );

		Common.Util.Action.Call( this.onLongClickPlayerIconCallBack, data.userCardId );
	}

	public void OnChangeBondInfo()
	{
		// Redraws the partner page so every visible card switches its label.
		isDispDeckAndEquip = !isDispDeckAndEquip;
		UpdateBondPage();
	}

	void OnFavoriteCallBack( long user_card_id, bool is_favorite )
	{
		Common.Util.Action.Call( onFavoriteCallBack, user_card_id, is_favorite );
	}

	/// <summary>
	/// ボンドを決定する
	/// </summary>
	public void DecideBond()
	{
		// 選手が選択されていない場合リターン
		if( mCardMaster == null )
		{
			return;
		}

		// A cleared partner is sent as 0, and so is a master that had no partner on entry. For
		// example, removing a partner sends (master, 0, old).
		long cardId;
		if( mCardBond == null )
		{
			cardId = 0;
		}
		else
		{
			cardId = mCardBond.userCardId;
		}

		long oldCardId = 0;
		if( mDefaultCardBond != null )
		{
			oldCardId = mDefaultCardBond.userCardId;
		}
		Common.Util.Action.Call( this.onEquipCard, mCardMaster.userCardId, cardId, oldCardId );
	}

	/// <summary>
	/// マスターカード画像表示
	/// </summary>
	public void SetMasterCardImage( int card_id )
	{
		// The cache is checked first. On a hit, the image shows at once.
		var sprite = Singleton<Common.ResourceManager>.I.GetCardSprite( card_id,false );
		if( sprite != null ) 
		{
			this.mMasterCardImage.enabled = true;
			this.mMasterCardImage.sprite = sprite;
		}
		else
		{
			// On a miss, the image stays hidden until the asset arrives, and the requested id is
			// recorded for the callback's check.
			this.mSetCardId = card_id;
			var path = Common.AssetBundleManager.PlayerSprite.CardSmall( card_id );
			this.mMasterCardImage.enabled = false;

			Singleton<Common.AssetBundleManager>.I.LoadAsset( path, Path.GetFileName( path ), ( UnityEngine.Object asset ) =>
			{
				// Unity's null check fails once this dialog is destroyed, which stops a late load
				// from touching destroyed objects.
				if( this != null )
				{
					// Only the latest request is applied. If the master changed while loading,
					// this result is dropped and not cached.
					if( mSetCardId == card_id )
					{
						var spriteCreate = asset.CreateSpriteFromTexture2d();
						this.mMasterCardImage.sprite = spriteCreate;
						this.mMasterCardImage.enabled = true;

						// Cached so the next request for this card skips the asset load.
						Singleton<Common.ResourceManager>.I.StoreCardSprite( mSetCardId, spriteCreate, false );
					}
				}
			},"prefab");
		}
	}

	/// <summary>
	/// プレイヤー一覧のデータを最新に更新
	/// </summary>
	public void UpdataPlayerData( Soccer.UIScene.PlayerDetailData data )
	{
		// 持っているプレイヤー一覧を更新
		foreach( var player in this.mOriginalPlayerDataList )
		{
			// Only the first entry with a matching userCardId is updated in place, so references
			// held elsewhere see the new data.
			if( data.userCardId == player.userCardId )
			{
				player.UpdateData( data );
				break;
			}
		}

		// Redraws the current view and returns to its first page.
		ProcSortPlayer();
	}

	/// <summary>
	/// 子スキルの警告表示.(GKスキル所有の場合に警告を表示)
	/// </summary>
	public void CheckActionSkillEquipWarning( PlayerListData master, PlayerListData equip )
	{
		// Nothing is checked until both a master and a partner are set.
		if( null == equip || null == master )
		{
			return;
		}

		// 親のカードデータ
		var card = this.cards[equip.cardId];
		// Collects the partner card's skills: every entry in SkillIdList when a split entry
		// exists, otherwise the card's single skill. Missing skills are added as null and skipped
		// below.
		List<Common.ActionSkillModel.Param> lstCard = new List<Soccer.Common.ActionSkillModel.Param>();

		// アクションスキル分散チェック
		var dangle = this.actionSkillDangles.GetValueOrNull( card.ActionSkillId );
		// The same split-or-single lookup as SetActionSkill, so the warning covers every skill
		// that the arrows can show.
		if( dangle != null )
		{
			for( int i = 0, max = dangle.SkillIdList.Count; i < max; i++ )
			{
				var data = this.actionSkills.GetValueOrNull( dangle.SkillIdList[i] );
				if( lstCard != null )
				{
					lstCard.Add( data );
				}
			}
		}
		else
		{
			// アクション用データ取得
			var data = this.actionSkills.GetValueOrNull( card.ActionSkillId );
			if( lstCard != null )
			{
				lstCard.Add( data );
			}
		}

		// A dialog is shown for each skill with PositionSetting 5 when the master's positionType
		// is not GK. Two such skills give two dialogs.
		for( int j = 0, max2 = lstCard.Count; j < max2; j++ )
		{
			// 子がFWカード以外でGKスキル保有
			if( master.positionType != (int)PersonPosition.GK && lstCard[j] != null &&
				lstCard[j].PositionSetting == 5 )
			{
				// The message text comes from TextManager under STAMEN_EQUIP_GKSKILLIGNORE.
				Singleton<Common.UIManager>.I.UIDialog.Show( Singleton<Common.TextManager>.I.Translate( Common.Lang.STAMEN_EQUIP_GKSKILLIGNORE ) );
			}
		}
	}

	/// <summary>
	/// アクションスキルのセット
	/// </summary>
	public int SetActionSkill( UI_ActionSkillBase asb, PlayerListData data, int index )
	{
		// With no card, the panel is left untouched and 1 is returned, so callers treat the card
		// as having one skill.
		if( data == null )
		{
			return 1;
		}

		// Indexed directly, so data.cardId must be present in the cards dictionary.
		var card = this.cards[data.cardId];

		// アクションスキル分散チェック
		var dangle = this.actionSkillDangles.GetValueOrNull( card.ActionSkillId );
		if( dangle != null )
		{
			// An index past the split list falls back to the first skill. For example, index 3
			// with 2 skills shows skill 0.
			if( index >= dangle.SkillIdList.Count )
			{
				index = 0;
			}

			// Only the entry at index is drawn. If its skill id is missing from actionSkills, the
			// panel keeps what it showed before.
			for( int i = 0, max = dangle.SkillIdList.Count; i < max; i++ )
			{
				if( index != i )
				{
					continue;
				}

				var d = this.actionSkills.GetValueOrNull( dangle.SkillIdList[i] );
				if( d != null )
				{
					asb.SetInfo( d.Name, data.action_skill_level, d.Description, d.PlayerGridArea );
				}
			}

			// Returns the split list's length even when some of its ids are missing.
			return dangle.SkillIdList.Count;
		}
		else
		{
			var d = this.actionSkills.GetValueOrNull( card.ActionSkillId );
			if( d != null )
			{
				asb.SetInfo( d.Name, data.action_skill_level, d.Description, d.PlayerGridArea );
			}
			else
			{
				asb.SetEmptyInfo();
			}
			// A single-skill card always counts as 1. A missing skill record shows the panel's
			// empty state instead of stale text.
			return 1;
		}
	}
}
}
