/*
 * Shows one page of presents in a scrolling list and lets the player receive a single present or
 * the whole page. The owner supplies each page through Init with the held count, a 1-based page
 * number, the page count and the present list, and UpdateListView then fits the rows to that list.
 * Paging and receiving hand a 1-based page number to the onGetList or onSubmit delegates, together
 * with a callback that feeds the reply back into Init. Close first shows a scene-reload prompt if
 * the card or building flags were set, then destroys the dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using Soccer.Common;
using Soccer.UIScene;
using Soccer.Common.Util;

namespace Soccer.UI.Dialog
{
	// プレゼント一覧ダイアログ
	public class UI_PresentListDialog : UI_DialogAbstract 
	{
		List<PresentData> mPresentDataList;
		/// <summary>
		/// Zero-based page index. Init subtracts 1 from the page it is given, and requests add 1
		/// back, so a page of 1 is stored as 0.
		/// </summary>
		int mPageIdx;
		/// <summary>
		/// Page count, used as the exclusive upper bound for the wrap-around in the pager buttons.
		/// </summary>
		int mPageIdxMax;
		GameObject mLabelNoPresent;

		GameObject mPresentNodeBase;

		UnityEngine.UI.Text mHaveNum;
		[SerializeField]
		UnityEngine.UI.Text mCurrent;
		[SerializeField]
		UnityEngine.UI.Text mMax;
		UnityEngine.UI.Button mButtonleft;
		UnityEngine.UI.Button mButtonRight;
		UnityEngine.UI.Button mButtonReceive;

		UnityEngine.UI.ScrollRect mScroll;



		/// <summary>
		/// Set by the owner through SetUserCardUpdate, read in Close and cleared there whether or
		/// not a prompt was shown.
		/// </summary>
		bool mUserCardUpdate;
		bool mUserTownBuildingUpdate;

		// 閉じたときに呼ばれる
		public System.Action onClose;

		// プレゼントの受け取り処理を呼ばせる
		public System.Action<int, List<long>, System.Action<int,int, int, List<PresentData>>> onSubmit;

		// 指定ページのプレゼントリストを取得
		public System.Action<int, System.Action<int,int, int, List<PresentData>>> onGetList;

		readonly string PRESENT_RECEIVE_CONFIRM_MESSAGE = "{0}個のプレゼントを\n受け取ります\nよろしいですか？";

		/// <summary>
		/// Ids passed to onSubmit. The list is cleared and refilled on each receive action, with
		/// either one id or every id on the page.
		/// </summary>
		readonly List<long> mSelectPresentIdList = new List<long>();

		protected override void Awake()
		{
			base.Awake();
			Transform contents = transform.FindChild("Contents");
			// The template row is itself a child of Content, so UpdateListView may reuse it as a
			// visible row as well as clone it.
			mPresentNodeBase   = contents.FindChild("ScrollView/Content/PresentNode").gameObject;
			mPresentNodeBase.SetActive(false);

			mHaveNum = contents.FindChild("Pager/PlateHaveNum/Num").GetComponent<UnityEngine.UI.Text>();
			mScroll =  contents.FindChild("ScrollView").GetComponent<UnityEngine.UI.ScrollRect>();

			mLabelNoPresent = contents.FindChild("LabelNoPresent").gameObject;
			mLabelNoPresent.SetActive(false);

			mUserCardUpdate = false;
		}

		public override void Open() {

		}

		public override void Close() {

			// The reload prompt appears only in Team, or in Quest or League while a deck status
			// dialog exists. Confirming it reloads the current scene.
			if(mUserCardUpdate) {
				if(Singleton<SceneManager>.I.CurrentScene == SceneManager.Scene.Team) {
					Singleton<UIManager>.I.UIDialog.Show(Singleton<TextManager>.I.Translate(Lang.MENU_PRESENT_ACCEPT_ADDING_CARDS),
						()=>{
							Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.Team, true);
						});
				}
				else if(Singleton<SceneManager>.I.CurrentScene == SceneManager.Scene.Quest && UI_DeckStatusDialog.sIsExist){
					Singleton<UIManager>.I.UIDialog.Show(Singleton<TextManager>.I.Translate(Lang.MENU_PRESENT_ACCEPT_ADDING_CARDS_QUEST),
						()=>{
							Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.Quest, true);
						});
				}
				else if(Singleton<SceneManager>.I.CurrentScene == SceneManager.Scene.League && UI_DeckStatusDialog.sIsExist){
					Singleton<UIManager>.I.UIDialog.Show(Singleton<TextManager>.I.Translate(Lang.MENU_PRESENT_ACCEPT_ADDING_CARDS_LEAGUE),
						()=>{
							Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.League, true);
						});
				}
				mUserCardUpdate = false;
			}

			if(mUserTownBuildingUpdate) {
				if(Singleton<SceneManager>.I.CurrentScene == SceneManager.Scene.Town) {
					Singleton<UIManager>.I.UIDialog.Show(Singleton<TextManager>.I.Translate(Lang.MENU_PRESENT_ACCEPT_ADDING_BUILDING),
						()=>{
							Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.Town, true);
						});
				}
				mUserTownBuildingUpdate = false;
			}

			GameObject.Destroy(gameObject);
		}


		public void Init(int have_num, int page_idx, int page_max, List<PresentData> data_list) {

			// Unity's overloaded equality is true once the object has been destroyed, so a reply
			// that arrives after Close is ignored here.
			if(this == null) return;
			mPresentDataList = data_list;
			mPageIdx = page_idx - 1;
			mPageIdxMax = page_max;
			mHaveNum.text = have_num.ToString();

			UpdateListView();
		}

		void UpdateListView() {

			Transform parent = mPresentNodeBase.transform.parent;

			// Loops over the larger of the list size and the existing child count. With 3 presents
			// and 5 children, rows 0–2 are filled and 3–4 are deactivated rather than destroyed.
			// With 5 presents and 2 children, 3 rows are cloned.
			int loop_count = (mPresentDataList.Count > parent.childCount) ? mPresentDataList.Count : parent.childCount;
			for (int i = 0; i < loop_count; i++) {

				GameObject node_obj = null;
				Transform now_transform = (i < parent.childCount) ? parent.GetChild(i) : null;

				// 配列に値が入っていればノードをActiveにして配置
				if (i < mPresentDataList.Count) {
					if(null == now_transform) {
						node_obj = this.InstantiateChild(mPresentNodeBase, parent.gameObject);
					}
					else {
						node_obj = now_transform.gameObject;
					}

					node_obj.SetActive(true);

					UI_PresentNode node = node_obj.GetComponent<UI_PresentNode>();
					// The row keeps its index so that its onSelect can hand it back to
					// OnReceiveSelectPresent, which looks it up in mPresentDataList.
					node.SetData(i, mPresentDataList[i]);
					node.onSelect = this.OnReceiveSelectPresent;

				} else if(null != now_transform) {
					now_transform.gameObject.SetActive(false);
				}
			}

			mCurrent.text = (mPageIdx+1).ToString();
			mMax.text = mPageIdxMax.ToString();

			// The pager and receive buttons are found on first use and cached.
			if(null == mButtonleft) { mButtonleft = transform.FindChild("Contents/Pager/ButtonLeft").GetComponentInChildren<UnityEngine.UI.Button>(); }
			if(null == mButtonRight) { mButtonRight = transform.FindChild("Contents/Pager/ButtonRight").GetComponentInChildren<UnityEngine.UI.Button>(); }
			if(null == mButtonReceive) { mButtonReceive = transform.FindChild("Contents/ButtonReceive").GetComponentInChildren<UnityEngine.UI.Button>(); }

			// An empty page disables the receive-all button and shows the no-present label.
			mButtonReceive.interactable = mPresentDataList.Count > 0;

			mLabelNoPresent.SetActive(mPresentDataList.Count == 0);
		}


		void GetTargetPagePresentList(bool resetPosition=false) {
			// 指定ページのプレゼント一覧を取得
			if(onGetList != null) {
				// The reply goes through Init. On a page change, resetPosition scrolls back to the
				// top, where a normalized vertical position of 1 is the top edge.
				onGetList(mPageIdx+1, (have_num, page_idx, page_max, present_list)=>{
					Init(have_num, page_idx, page_max, present_list);

					// Checked again because the reply can arrive after the dialog is destroyed.
					if(resetPosition && this != null) {
						mScroll.verticalNormalizedPosition = 1;
					}

				});
			}
		}

		void ProcSubmitReceivePresent() {
			var confirm_dialog = Singleton<UIManager>.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmDialog());
			confirm_dialog.SetCallback(()=>{
				confirm_dialog.Close();
				Singleton<SoundUtil>.I.CallSE(110);

				if(onSubmit != null) {
					// The server reply replaces the current page through Init, so received
					// presents drop out of the list.
					onSubmit(mPageIdx+1, mSelectPresentIdList, (have_num, page_idx, page_max, new_present_list)=>{
						Init(have_num, page_idx, page_max, new_present_list);
					});
				}
			}, ()=>{
				confirm_dialog.Close();
			});
			// The confirmation text shows the number of selected ids, for example 5 when the whole
			// page of 5 is being received.
			confirm_dialog.message.text = string.Format(PRESENT_RECEIVE_CONFIRM_MESSAGE, mSelectPresentIdList.Count);
			confirm_dialog.Open();
		}




		public void OnButtonClose() {
			Soccer.Common.Util.Action.CallOnce(ref onClose);
		}
		public void OnReceiveSelectPresent(int idx) {
			mSelectPresentIdList.Clear();
			// Uses the row index from the node to pick the id from the current page.
			mSelectPresentIdList.Add(mPresentDataList[idx].id);

			ProcSubmitReceivePresent();


		}

		public void OnButtonNotes() {
			Singleton<SoundUtil>.I.CallSysSE_Tap();
			UI_WebViewDialog.ShowWebview("help/0009");
		}

		public void OnButtonReceiveTargetPagePresent() {
			mSelectPresentIdList.Clear();
			if(mPresentDataList != null) {
				foreach(var present in mPresentDataList) {
					mSelectPresentIdList.Add(present.id);
				}
			}

			ProcSubmitReceivePresent();
		}

		public void OnButtonLeft() {
			Singleton<SoundUtil>.I.CallSE(103);
			// Wraps from the first page to the last. With a page count of 3, moving left from
			// index 0 gives index 2, shown as page 3.
			mPageIdx--;
			if(mPageIdx < 0) {
				mPageIdx = mPageIdxMax - 1;
			}

			GetTargetPagePresentList(true);
		}

		public void OnButtonRight() {
			Singleton<SoundUtil>.I.CallSE(103);
			mPageIdx++;
			// Wraps from the last page back to index 0.
			if(mPageIdx >= mPageIdxMax) {
				mPageIdx = 0;
			}
			GetTargetPagePresentList(true);
		}

		public void SetUserCardUpdate(bool b) {
			mUserCardUpdate = b;
		}
		public void SetUserTownBuildingUpdate(bool b) {
			mUserTownBuildingUpdate = b;
		}
	}
}
