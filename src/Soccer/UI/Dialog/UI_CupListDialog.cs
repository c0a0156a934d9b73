/*
 * Shows one page of cups in a reused list of UI_CupNode rows, with a pager and a favourite-cup
 * slot. Init takes a page of data from the caller and rebuilds the rows through UpdateListView.
 * The pager buttons change mPageIdx and ask onGetList for the new page. onGetList answers by
 * calling back into Init. Clicking a row opens a detail popup and records that cup, so the popup's
 * apply button can place it in the favourite slot. Close may first queue a scene reload, then
 * destroys the dialog.
 */
namespace Soccer.UI.Dialog
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	using Soccer.Common;
	using Soccer.Common.Util;
	using Soccer.UI;

	/// <summary>
	/// ホームタウン、スタッフ、カップアイテムリストダイヤログ
	/// </summary>
	public class UI_CupListDialog : UI_DialogAbstract
	{
		#region Public member
		public System.Action onClose;
		/// <summary>
		/// Supplied by the caller. It is given a 1-based page number and a callback that takes the
		/// owned count, the 1-based page, the page count and that page's cups. GetTargetPageCupList
		/// feeds that callback straight into Init.
		/// </summary>
		public System.Action<int, Action<int, int, int, List<CupModelParam>>> onGetList;
		public class CupModelParam
		{
			public int id;
			public int iconId;
			public string name;
			public string description;
		}
		#endregion

		#region Private member
		private List<CupModelParam> mCupDataList;
		private List<long> mSelectPresentIdList;
		/// <summary>
		/// Zero-based page index. Init and GetTargetPageCupList convert between it and the caller's
		/// 1-based pages.
		/// </summary>
		private int mPageIdx;
		/// <summary>
		/// Total number of pages. The last valid mPageIdx is one less than this.
		/// </summary>
		private int mPageIdxMax;
		private GameObject mLabelNoPresent;
		private GameObject mPresentNodeBase;
		private Text mHaveNum;
		[SerializeField]
		private Text mCurrent;
		[SerializeField]
		private Text mMax;
		[SerializeField]
		private GameObject cupChengeDlgGo;

		[SerializeField]
		private UI_CupNode favCupNode;
		private Button mButtonleft;
		private Button mButtonRight;
		private Button mButtonBack;
		private ScrollRect mScroll;
		private bool mUserCardUpdate;
		private bool mUserTownBuildingUpdate;
		/// <summary>
		/// Cup shown in favCupNode. It is passed back into Init on every page reload, so paging
		/// keeps the favourite.
		/// </summary>
		private CupModelParam mSelItem;
		private bool mIsFriend; // 友達のカップか

		/// <summary>
		/// Set on every row click and read by OnButtonCupSelectApply.
		/// </summary>
		private CupModelParam mLastSelCup;	// 直前に見ていたカップ
		#endregion

		protected override void Awake()
		{
			base.Awake();

			mSelectPresentIdList = new List<long>();

			var contents = transform.FindChild("Contents");
			mPresentNodeBase = contents.FindChild("ScrollView/Content/CupNode").gameObject;
			// The template row stays a child of the list grid. It is hidden here and later reused
			// by UpdateListView like any other child.
			mPresentNodeBase.SetActive(false);
			mHaveNum = contents.FindChild("Pager/PlateHaveNum/Num").GetComponent<Text>();
			mScroll = contents.FindChild("ScrollView").GetComponent<ScrollRect>();
			mLabelNoPresent = contents.FindChild("LabelNoCup").gameObject;
			mLabelNoPresent.SetActive(false);
			mUserCardUpdate = false;
			cupChengeDlgGo.SetActive(false);
		}

		/// <summary>
		/// Fills the detail popup from the given cup and loads its icon through TownCupIcon. It
		/// shows one of two backgrounds depending on mIsFriend, then makes the popup visible.
		/// </summary>
		public void ShowCupChangeDlg(CupModelParam tarParam)
		{
			Singleton<TownCupIcon>.I.LoadCup(tarParam.iconId);
			Text captionText = cupChengeDlgGo.transform.FindChild("Window/Caption/Label").GetComponent<Text>();
			captionText.text = tarParam.name;
			captionText = cupChengeDlgGo.transform.FindChild("Window/TextDescription").GetComponent<Text>();
			captionText.text = tarParam.description;

			if (mIsFriend)
			{
				cupChengeDlgGo.transform.FindChild("Window/Bg").gameObject.SetActive(false);
				cupChengeDlgGo.transform.FindChild("Window/BgFriend").gameObject.SetActive(true);
			}
			else
			{
				cupChengeDlgGo.transform.FindChild("Window/Bg").gameObject.SetActive(true);
				cupChengeDlgGo.transform.FindChild("Window/BgFriend").gameObject.SetActive(false);
			}
			cupChengeDlgGo.SetActive(true);
		}

		public void SetFavCupChange(CupModelParam tarParam)
		{
			mSelItem = tarParam;
			// The favourite slot always uses row index 0, because it is not part of the paged
			// list.
			favCupNode.SetData(0, tarParam);
		}

		public override void Open()
		{
		}

		public override void Close()
		{
			// Each update flag only takes effect when the current scene matches. In that case a
			// message is shown whose callback reloads the scene. The flag is cleared either way.
			if (mUserCardUpdate)
			{
				if (SceneManager.I.CurrentScene == SceneManager.Scene.Team)
				{
					UIManager.I.UIDialog.Show(
						TextManager.I.Translate(Lang.MENU_PRESENT_ACCEPT_ADDING_CARDS),
						() => { SceneManager.I.ChangeScene(SceneManager.Scene.Team, true, false); }, null);
				}
				mUserCardUpdate = false;
			}

			if (mUserTownBuildingUpdate)
			{
				if (SceneManager.I.CurrentScene == SceneManager.Scene.Town)
				{
					UIManager.I.UIDialog.Show(
						TextManager.I.Translate(Lang.MENU_PRESENT_ACCEPT_ADDING_BUILDING),
						() => { SceneManager.I.ChangeScene(SceneManager.Scene.Town, true, false); }, null);
				}
				mUserTownBuildingUpdate = false;
			}

			// The message dialogs are owned by UIManager, so their reload callbacks still run
			// after this object is destroyed.
			Destroy(this.gameObject);
		}

		public void Init(int have_num, int page_idx, int page_max, List<CupModelParam> data_list, CupModelParam selItem, bool isFriend = false)
		{
			mIsFriend = isFriend;
			mCupDataList = data_list;
			// Converts the 1-based page to zero-based. For example, page_idx 1 with page_max 3
			// gives mPageIdx 0, which disables the left button and enables the right one.
			mPageIdx = page_idx - 1;
			mPageIdxMax = page_max;
			mHaveNum.text = have_num.ToString();

			// The rows are rebuilt before the favourite slot is set. mHaveNum must already be
			// found by Awake.
			UpdateListView();
			SetFavCupChange(selItem);
		}

		private void UpdateListView()
		{
			Transform child_grid = mPresentNodeBase.transform.parent;

			// Loops over whichever is larger, the data or the existing children. Extra data
			// creates nodes, and extra children get hidden. With 3 cups and 5 children, rows 0 to
			// 2 are filled and rows 3 and 4 are hidden.
			int node_max = mCupDataList.Count > child_grid.childCount ? mCupDataList.Count : child_grid.childCount;
			for (int i = 0; i < node_max; i++)
			{
				GameObject child = null;
				Transform curChild = (i < child_grid.childCount) ? child_grid.GetChild(i) : null;

				if (i < mCupDataList.Count)
				{
					if (null == curChild)
					{
						child = this.InstantiateChild(mPresentNodeBase, child_grid.gameObject);
					}
					else
					{
						child = curChild.gameObject;
					}
					child.SetActive(true);

					var cupNode = child.GetComponent<UI_CupNode>();
					cupNode.SetData(i, mCupDataList[i]);

					// Copies the cup into a local so each click handler captures its own row's
					// cup.
					var clickData = mCupDataList[i];
					var btn = child.GetComponent<Button>();
					UnityEngine.Events.UnityAction clickAct = () =>
					{
						OnClickCupNode(clickData);
					};
					// Clearing the listeners first stops a reused node from also firing handlers
					// from an earlier page.
					btn.onClick.RemoveAllListeners();
					btn.onClick.AddListener(clickAct);
				}
				else if (null != curChild)
				{
					curChild.gameObject.SetActive(false);
				}
			}

			mCurrent.text = (mPageIdx + 1).ToString();
			mMax.text = mPageIdxMax.ToString();

			// The pager buttons are looked up once, on the first rebuild, and kept afterwards.
			if (mButtonleft == null)
			{
				mButtonleft = transform.FindChild("Contents/Pager/ButtonLeft").GetComponentInChildren<Button>();
			}
			if (mButtonRight == null)
			{
				mButtonRight = transform.FindChild("Contents/Pager/ButtonRight").GetComponentInChildren<Button>();
			}
			if (mButtonBack == null)
			{
				mButtonBack = transform.FindChild("Contents/Pager/ButtonBack").GetComponentInChildren<Button>();
			}

			mButtonleft.interactable =(0 < mPageIdx);
			mButtonRight.interactable =(mPageIdx < (mPageIdxMax-1));
			mButtonBack.interactable = true;

			// With an empty list every row is hidden, so the no-cup label is shown instead.
			mLabelNoPresent.SetActive(0 == mCupDataList.Count);
		}

		//アイテムが押された時の挙動
		public void OnClickCupNode(CupModelParam tarData)
		{
			mLastSelCup = tarData;
			Singleton<SoundUtil>.I.CallSE(1);
			ShowCupChangeDlg(tarData);
		}
		#region method

		private void GetTargetPageCupList(bool resetPosition = false)
		{
			if (this.onGetList != null)
			{
				// Requests mPageIdx + 1 because the caller works with 1-based pages.
				this.onGetList.Invoke(mPageIdx + 1, (have_num, page_idx, page_max, present_list) =>
				{
					// Reloading a page keeps the friend mode and the favourite currently shown.
					this.Init(have_num, page_idx, page_max, present_list, mSelItem, mIsFriend);

					if (resetPosition)
					{
						// Jumps the scroll view back to the top once the new page has been
						// applied.
						mScroll.verticalNormalizedPosition = 1;
					}
				});
			}
		}
		#endregion

		#region event method
		public void OnButtonClose()
		{
			Soccer.Common.Util.Action.CallOnce(ref this.onClose);
		}
		public void OnButtonCupSelectClose()
		{
			cupChengeDlgGo.SetActive(false);
			Singleton<SoundUtil>.I.CallSE(104);

		}
		public void OnButtonCupSelectApply()
		{
			// Uses the cup last opened in the detail popup, so a row must have been clicked first.
			SetFavCupChange(mLastSelCup);
			Singleton<SoundUtil>.I.CallSE(1);
		}
		public void OnButtonLeft()
		{
			// The same bounds as the button interactable states in UpdateListView. They guard
			// calls that bypass the UI.
			if (0 < mPageIdx)
			{
				Singleton<SoundUtil>.I.CallSE(103);
				--mPageIdx;

				GetTargetPageCupList(true);
			}
		}

		public void OnButtonRight()
		{
			if(mPageIdx < (mPageIdxMax -1))
			{
				Singleton<SoundUtil>.I.CallSE(103);
				++mPageIdx;

				GetTargetPageCupList(true);
			}
		}

		public void SetUserCardUpdate(bool b)
		{
			mUserCardUpdate = b;
		}

		public void SetUserTownBuildingUpdate(bool b)
		{
			mUserTownBuildingUpdate = b;
		}
		#endregion
	}
}
