/*
 * Shows a paged grid of small player cards and lets the user flip pages with the arrow buttons or
 * a horizontal swipe. Init loads the card prefab and creates a fixed pool of
 * PLAYER_LIST_SHOW_NUM_MAX card instances under mPlayerListRoot. It stores the data list, computes
 * the last page index and calls UpdatePage, which refills that same pool for the current page
 * instead of creating new objects. Update reads a single touch only while this dialog is the
 * UIManager's current dialog, and turns a long enough, mostly horizontal swipe into OnButtonLeft
 * or OnButtonRight, which wrap around at both ends. OnButtonOK passes onConfirm by reference to
 * Action.CallOnce.
 */
using UnityEngine;
using System.Collections.Generic;
using Soccer.UIScene;
using Soccer;
using Soccer.Common;
using Soccer.Common.Util;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// カード進化プレイヤー一覧シーンのダイアログ背景の制御用クラス
	/// </summary>
	public class UI_DestributionPlayerListDialog : UI_DialogAbstract 
	{
		#region const variables
		/// <summary>
		/// Default for swipeDistance, compared against touch movement measured in screen pixels.
		/// </summary>
		const float SWIPE_DISTANCE = 50.0f;			// スワイプ移動量
		#endregion

		#region member variables
		/// <summary>
		/// Minimum horizontal travel for a swipe to turn the page; editable in the inspector,
		/// starting at SWIPE_DISTANCE.
		/// </summary>
		[SerializeField]
		private float swipeDistance = SWIPE_DISTANCE;

		private List<PlayerListData> mPlayerListDataList;		//< プレイヤー情報
		private List<UI_PlayerSmallCardController> mPlayerListIconList;	//< プレイヤーアイコンのインスタンス
		private int mCurrentPage;								//< ページ番号(0～)
		/// <summary>
		/// Zero-based index of the last page, computed as (Count - 1) / page size. If the page size
		/// were 10, 25 players give 24 / 10 = 2, so three pages; for a page size above one, an
		/// empty list gives -1 / size = 0, so one page with every icon hidden.
		/// </summary>
		private int mMaxPage;									//< 最大ページ番号	
		
		/// <summary>
		/// Set only on TouchPhase.Began while no touch is tracked, so a second Began cannot move
		/// the start point of the swipe in progress.
		/// </summary>
		Vector2 mTouchPos;								// 左右スワイプ用のタッチ座標
		bool mIsTouching;								// タッチ中か
		#endregion
		
		#region	serialized variables
		[SerializeField]
		private UI_SpriteNum	mTextNowPage;
		[SerializeField]
		private UI_SpriteNum	mTextMaxPage;
		[SerializeField]
		private GameObject mPlayerListRoot;
		[SerializeField]
		private GameObject mButtonLeft;
		[SerializeField]
		private GameObject mButtonRight;
		#endregion
		
		#region	delegate
		public System.Action onConfirm		= null;		// ＯＫ押下時
		#endregion
		
		// Use this for initialization
		protected override void Awake()
		{
			base.Awake();

			// Created here so Init can add the pooled icons to it; Init appends to this list
			// without clearing it.
			this.mPlayerListIconList	= new List<UI_PlayerSmallCardController>();
		}
		
		/// <summary>
		/// Nothing to do on open; all setup happens in Init, which the caller must invoke after
		/// creating the dialog.
		/// </summary>
		public override void Open() {}
		
		public override void Close()
		{
			// Close destroys the whole dialog object rather than hiding it.
			Destroy( this.gameObject );
		}

		void Update()
		{
			// Frames with zero or several touches are ignored, as are frames in which another
			// dialog is on top.
			if (Singleton<UIManager>.I.GetCurrentDialog() == this && Input.touchCount == 1) {
				Touch touch = Input.touches [0];

				switch (touch.phase) {
				case TouchPhase.Began:
					if (!this.mIsTouching) {
						this.mTouchPos = touch.position;
						this.mIsTouching = true;
					}
					break;
				
				case TouchPhase.Ended:
					if (this.mIsTouching) {
						float moveX = touch.position.x - this.mTouchPos.x;
						float movedX = Mathf.Abs (moveX);
					
						// A swipe counts only when horizontal travel exceeds vertical travel and
						// reaches swipeDistance; for example, a start at (100,200) and an end at
						// (30,220) give moveX -70 and |dy| 20, and since 70 >= 50 this calls
						// OnButtonLeft.
						if (movedX > Mathf.Abs (touch.position.y - this.mTouchPos.y) && movedX >= swipeDistance) {
							if (moveX < 0) {
								OnButtonLeft ();
							} else {
								OnButtonRight ();
							}
						}

						// Cleared whether or not the gesture qualified, so the next Began is
						// accepted.
						this.mIsTouching = false;
					}
					break;
				}
			}
		}
				
		/// <summary>
		/// ダイアログを初期化する
		/// </summary>
		/// <param name="player_data_list">プレイヤー情報一覧</param>
		public void Init( List<PlayerListData> player_data_list )
		{
			// プレファブ読み込み
			GameObject prefabPlayerSmallCard = Resources.Load( ResourceInfo.UI.Card.CreateSmallCard().path ) as GameObject;
			
			// データ保持
			this.mPlayerListDataList	= player_data_list;
			// Every Init starts on the first page.
			this.mCurrentPage			= 0;
			
			// 最大ページ数の算出
			this.mMaxPage				= ( ( player_data_list.Count - 1 ) / UI_PlayerListDialog.PLAYER_LIST_SHOW_NUM_MAX );
			
			// アイコンを生成
			for ( int j = 0 ; j < UI_PlayerListDialog.PLAYER_LIST_SHOW_NUM_MAX ; ++j )
			{
				// プレハブから実体を生成		
				var go	= this.InstantiateChild( prefabPlayerSmallCard, mPlayerListRoot );
				// The card objects are named "PlayerCard".
				go.name	= "PlayerCard";
				
				// コントロール雛形のGetComponent
				var icon = go.GetComponent<UI_PlayerSmallCardController>();
				// Applied once at creation; UpdatePage does not change this setting when pages
				// flip.
				icon.SetChangeCount( true );
				
				this.mPlayerListIconList.Add( icon );
				// Slots stay hidden until UpdatePage decides which of them receive data.
				go.SetActive( false );
			}
			
			// ページの切り替え
			UpdatePage();
		}
		
		//--------------------------------------------------------
		//アイコンを並び替え
		private void UpdatePage()
		{
			// ページ番号
			this.mTextNowPage.Value		= ( this.mCurrentPage + 1 );
			// The counters show one-based page numbers: mCurrentPage 0 and mMaxPage 2 display as 1
			// and 3.
			this.mTextMaxPage.Value		= ( this.mMaxPage + 1 );
			
			//ページ送りボタン
 			this.mButtonLeft.SetActive( this.mMaxPage >  0 );
			// Both arrows appear only when there is more than one page.
			this.mButtonRight.SetActive( this.mMaxPage >  0 );
			
			// i walks the data index and j the icon slot, and the loop ends once every slot is
			// handled. For page index 1 with a page size of N, i skips 0..N-1 without using a
			// slot. Slots 0..N-1 then get data N..2N-1, or are hidden once i reaches card_max.
			int i						= 0 , j = 0;
			int card_max			= this.mPlayerListDataList.Count;
			
			// カードを指定ページで表示
			for ( ; j < UI_PlayerListDialog.PLAYER_LIST_SHOW_NUM_MAX ; i++ )
			{
				//前のページのカードインデックスを飛ばす
				if ( i < ( this.mCurrentPage * UI_PlayerListDialog.PLAYER_LIST_SHOW_NUM_MAX ) )
				{
					// continue skips the j++ below, so no slot is used for cards from earlier
					// pages.
					continue;
				}
				//表示できる
				if ( i < card_max )
				{
					// The pool is reused across pages, so each shown slot gets its data and its
					// full set of display flags again every time.
					this.mPlayerListIconList[j].gameObject.SetActive( true );
					
					// カード情報設定
					this.mPlayerListIconList[j].SetData( this.mPlayerListDataList[ i ] );
					this.mPlayerListIconList[j].SetInDeckAndEquip( true, false );
					this.mPlayerListIconList[j].SetFavoriteMark( false );
					this.mPlayerListIconList[j].SetNewMark(false);
					this.mPlayerListIconList[j].SetCheckMarkEnable( false );
					this.mPlayerListIconList[j].SetClickEnable( true );
					this.mPlayerListIconList[j].SetCheckMark( false );
					this.mPlayerListIconList[j].SetDisableMask( false );
				}
				else
				{
					//非表示にしておく
					this.mPlayerListIconList[j].gameObject.SetActive( false );
				}
				// The slot index advances only after a slot has been filled or hidden.
				j++;
			}
		}
		
		/// <summary>
		/// 左矢印ボタン押下
		/// </summary>
		public void OnButtonLeft()
		{
			this.mCurrentPage--;
			// Going back from the first page wraps to the last page.
			if ( this.mCurrentPage < 0 )
			{
				this.mCurrentPage	= this.mMaxPage;
			}
			UpdatePage();
		}
		
		/// <summary>
		/// 右矢印ボタン押下
		/// </summary>
		public void OnButtonRight()
		{
			this.mCurrentPage++;
			// Going past the last page wraps to the first page.
			if ( this.mCurrentPage > this.mMaxPage )
			{
				this.mCurrentPage	= 0;
			}
			UpdatePage();
		}
		
		/// <summary>
		/// OKボタン押下
		/// </summary>
		public void OnButtonOK()
		{
			// onConfirm is passed by reference.
			Action.CallOnce( ref onConfirm );
		}
	}
}
