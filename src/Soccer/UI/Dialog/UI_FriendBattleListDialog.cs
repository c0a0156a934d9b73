/*
 * A paged friend-battle dialog with three tabs: mutual friends with their win, loss and draw
 * totals, and the two match-history lists HISTORY_IDONDA and HISTORY_IDOMARETA. CreateDialog
 * fetches the first friend page before the dialog exists, fills it, then calls Init and Open.
 * Later tab and arrow presses go through SetData, which requests a page and rebuilds the rows in
 * the response callback. currentType and currentPage are the state shared by all of these. Rows
 * are clones of hidden template nodes under one parent and are cleared on each rebuild. The window
 * scales in on Open and scales out on Close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

using Soccer.Common;
using FriendParam = Soccer.Common.FriendModel.Param;
using Action = Soccer.Common.Util.Action;

namespace Soccer.UI.Dialog
{
	public class UI_FriendBattleListDialog : UI_DialogAbstract
	{
		/// <summary>
		/// The default value FRINED is what currentType starts as, matching the friend list that
		/// CreateDialog shows first.
		/// </summary>
		enum ListType
		{
			FRINED = 0,
			HISTORY_IDONDA,
			HISTORY_IDOMARETA,
		}

		[SerializeField] Transform m_Window;
		ListType currentType;
		/// <summary>
		/// Zero-based page index; the friend request is sent currentPage + 1, while the history
		/// requests are sent currentPage itself.
		/// </summary>
		int currentPage;
		int friendNum;
		int friendPageMax;
		List<FriendModel.Param> mFriendDataList;

		[SerializeField][Space(10)]
		ScrollRect mScrollRect;
		[SerializeField]
		Transform mFriendListParent;
		[SerializeField]
		GameObject mFriendNode;
		[SerializeField]
		GameObject mHistoryNode;

		[SerializeField]
		Text mTextNoList;
		[SerializeField]
		GameObject mObjNoList;
		[SerializeField][Space(10)]
		GameObject mFooter;
		[SerializeField]
		GameObject mRuleObj;
		[SerializeField]
		Text mFollowCountText;
		[SerializeField]
		Button mLeftBtn;
		[SerializeField]
		Button mRighFBtn;
		[SerializeField]
		Text mCurrentPageText;
		[SerializeField]
		Text mMaxPageText;

		[SerializeField][Space(10)]
		UI_BadgeController m_Badge;
		System.Action<int> onFriendbattleBadgeUpdate;
		int lastFriendMatchNum = 0;


		public System.Action onBack;

		public static void CreateDialog(System.Action close, System.Action<int> onUpdateBadge)
		{
			// Page 1 here matches currentPage 0 in the one-based friend request used by SetData.
			AjaxFriendController.MatchEnableList.Action(1, (param) =>
			{
				var dialog = UIManager.I.CreateDialog<UI_FriendBattleListDialog>(ResourceInfo.UI.MenuDialog.CreateFriendBattleListDialog(), true);
				// SetFriendList runs before Init. Init hides the template nodes afterwards, but
				// each clone was activated on its own, so the clones stay visible.
				dialog.SetFriendList(param.paging, param.friends, param.matchTotals);
				dialog.Init(close, onUpdateBadge);
				dialog.Open();
			});
		}

		protected override void Awake()
		{
			base.Awake();
			// Starts collapsed so the tween in Open grows the window from nothing.
			m_Window.localScale = new Vector3(0f, 0f, 0f);
		}

		public override void Open()
		{
			m_Window.DOScale(1f, 0.2f);
		}

		public override void Close()
		{
			// The back callback runs before the 0.2 s scale-out, and the GameObject is destroyed
			// only when that tween completes.
			Action.CallOnce(ref onBack);
			m_Window.DOScale(0f, 0.2f)
				.OnComplete(()=> GameObject.Destroy(this.gameObject));
		}

		public void Init(System.Action close, System.Action<int> onUpdateBadge)
		{
			onBack = close;
			onFriendbattleBadgeUpdate = onUpdateBadge;

			mFriendNode.SetActive(false);
			mHistoryNode.SetActive(false);
			UserModelCache.I.Get(mod =>
			{
				lastFriendMatchNum = mod.fmachedNum;
				m_Badge.OnChangeNumber(mod.fmachedNum);
			});
		}

		void SetData(ListType type, int page)
		{
			// Same tab and same page: no request is made.
			if (type == currentType && page == currentPage) return;

			// Switching tabs resets to page 0 and ignores the page argument. For example, on
			// friend page 2 a history tab passes 2 but loads page 0.
			if (type != currentType)
			{
				currentPage = 0;
				currentType = type;
			}
			else if (page != currentPage)
			{
				currentPage = page;
			}

			switch (currentType)
			{
				case ListType.FRINED:
					AjaxFriendController.MatchEnableList.Action(currentPage + 1, (param) =>
					{
						SetFriendList(param.paging, param.friends, param.matchTotals);
					});
					break;
				case ListType.HISTORY_IDONDA:
					AjaxFriendController.MatchHistory.Action(currentPage, (param) =>
					{
						SetHistoryList(true, param.friends, param.histories);
					});
					break;
				case ListType.HISTORY_IDOMARETA:
					AjaxFriendController.MatchedHistory.Action(currentPage, (param) =>
					{
						SetHistoryList(false, param.friends, param.histories);

						//--バッジ更新を反映するためCacheから再取得
						UserModelCache.I.Get(res =>
						{
							m_Badge.OnChangeNumber(res.fmachedNum);
						});
					});
					break;
			}
		}

		public void SetFriendList(
			PagingModel.Param paging, 
			List<FriendParam> friends,
			List<UserFriendMatchTotalModelAbstract.Param> histories)
		{
			ClearList();
			for (int i = 0; i < friends.Count; i++)
			{
				// Friends with no matching totals entry are skipped, so fewer rows than friends
				// can appear.
				var history = histories.Find(p => p.FriendId == friends[i].UserId);
				if (history == null) continue;
				var node = this.InstantiateChild(mFriendNode, mFriendListParent.gameObject); 
				node.SetActive(true);
				node.GetComponent<UI_FriendMatchFriendNode>().SetData(friends[i], history.WinCount, history.LoseCount, history.DrawCount);
			}

			// The empty message depends on friends.Count, not on how many rows were made.
			if (friends.Count > 0)
			{
				mObjNoList.SetActive(false);
			}
			else
			{
				mObjNoList.SetActive(true);
				mTextNoList.text = "相互フォローのユーザーはいません";
			}

			// The labels show the server's Page and MaxPage, while the arrows use the local
			// zero-based page. For example, currentPage 0 with MaxPage 3 enables only the right
			// arrow.
			mCurrentPageText.text = paging.Page.ToString();
			mMaxPageText.text = paging.MaxPage.ToString();
			mLeftBtn.interactable = currentPage > 0;
			mRighFBtn.interactable = currentPage < paging.MaxPage - 1;
			mFollowCountText.text = paging.Count.ToString();

			// The footer holding the follow count shows only on the friend tab; the rule panel
			// shows only on the history tabs.
			mFooter.SetActive(true);
			mRuleObj.SetActive(false);
		}

		/// <summary>
		/// HISTORY_IDONDA rows look up the friend by the history's FriendId, and the other tab
		/// looks it up by UserId. No caller here passes maxPage, so it stays 10 and the right arrow
		/// is enabled up to currentPage 8.
		/// </summary>
		public void SetHistoryList(bool isIdonda, 
			List<FriendParam> friends, 
			List<UserFriendMatchHistoryModelAbstract.Param> histories, int maxPage = 10)
		{		
			ClearList();
			for (int i = 0; i < histories.Count; i++)
			{
				var history = histories[i];
				FriendModel.Param frends;
				if (isIdonda)
				{
					frends = friends.Find(p => p.UserId == history.FriendId);
				}
				else
				{
					frends = friends.Find(p => p.UserId == history.UserId);
				}
				if (frends == null) continue;

				var node = this.InstantiateChild(mHistoryNode, mFriendListParent.gameObject);
				node.SetActive(true);
				node.GetComponent<UI_FriendMatchHistoryNode>().SetData(isIdonda, frends, history);
			}

			if (friends.Count > 0)
			{
				mObjNoList.SetActive(false);
			}
			else
			{
				mObjNoList.SetActive(true);
				if(isIdonda)
				{
					mTextNoList.text = "フレンドへの対戦履歴はありません";
				}
				else
				{
					mTextNoList.text = "フレンドからの対戦履歴はありません";
				}
			}

			// Displays the zero-based page as one-based.
			mCurrentPageText.text = (currentPage + 1).ToString();
			mMaxPageText.text = maxPage.ToString();
			mLeftBtn.interactable = currentPage > 0;
			mRighFBtn.interactable = currentPage < maxPage - 1;

			mFooter.SetActive(false);
			mRuleObj.SetActive(true);

		}

		void ClearList()
		{
			// Keeps the two template nodes that share this parent. Destroy takes effect at frame
			// end, so the loop still visits every child.
			foreach (Transform child in mFriendListParent)
			{
				if (child != mFriendNode.transform && child != mFriendListParent && child != mHistoryNode.transform)
				{
					GameObject.Destroy(child.gameObject);
				}
			}
		}

		public void OnButtonBack()
		{
			Close();
		}

		public void OnClickFriendTab()
		{
			SetData(ListType.FRINED, currentPage);
		}

		public void OnClickHistoryIdondaTab()
		{
			SetData(ListType.HISTORY_IDONDA, currentPage);
		}

		public void OnClickHistoryIdomaretaTab()
		{
			SetData(ListType.HISTORY_IDOMARETA, currentPage);
		}

		public void onClickLeft()
		{
			// No lower bound is checked here; the list setters disable the left arrow at page 0.
			SetData(currentType, currentPage - 1);
		}

		public void onClickRight()
		{
			SetData(currentType, currentPage + 1);
		}

		public void OnClickTab(bool isOn)
		{
			// Plays the tap sound only for the toggle being switched on, not for the one switching
			// off.
			if (isOn) SoundUtil.I.CallSysSE_Tap();
		}
	}
}
