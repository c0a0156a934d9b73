/*
 * Paged list of followed friends. Awake runs Init, which fetches the follow count and cap, fills
 * the footer counters, derives the page count at ten per page and loads page 1. Each page load
 * destroys the current nodes, then numbers a new request so that only the newest response builds
 * nodes. The arrow handlers step the page and reload it. Choosing a friend sends the town to that
 * friend and closes the dialog. Tapping a player icon opens a status dialog on top.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
using System.Collections.Generic;

namespace Soccer.UI.Dialog
{
    public class UI_TownFriendListDialog : UI_TownDialog
    {
        [SerializeField]
        private UI_ListNodeController mFriendNodeCtrl = null;

        [SerializeField]
        private GameObject mNonFriendMessage = null;

        private List<FriendModel.Param> mFriendDataList = null;
        private List<UI_FriendNode> mFriendList = null;

        private UI_PlayerStatusDialog mPlayerDetailDialog = null;

        private Text mCurrPageText = null;
        /// <summary>
        /// One-based; the arrows stay in range only because UpdateArrowButton disables them at the
        /// first and last page.
        /// </summary>
        private int mCurrPage = 1;
        private int mMaxPage = 1;
        private GameObject mFooterDummyGo = null; //フッター用ダミー
        /// <summary>
        /// Increased on each page request; a callback compares it with the number it captured.
        /// </summary>
        private int mListRequestId = 0;

        //早送りボタン
        private Button mArrowLeftButton = null;
        private Button mArrowRightButton = null;

        protected override void Awake()
        {
            base.Awake();
            Init();
        }

        public override void Open()
        {
            base.Open();
        }

        public override void Close()
        {
            base.Close();
        }

        public static void Create()
        {
            var curDialog = UIManager.I.GetCurrentDialog();

            if (curDialog != null)
            {
                UIManager.I.CloseAllDialog();
            }
            UIManager.I.CreateDialog<UI_TownFriendListDialog>(ResourceInfo.UI.TownDialog.CreateTownFriendListDialog(), true);
        }

        public void Init()
        {
            // Fixed child paths; the footer lookups assume these children exist.
            var trFotter = gameObject.transform.FindChild("Contents/FollowFooter");

            mArrowLeftButton = trFotter.FindChild("PlatePageNum/UI_ButtonArrowLeftYellow").GetComponent<Button>();
            mArrowRightButton = trFotter.FindChild("PlatePageNum/UI_ButtonArrowRightYellow").GetComponent<Button>();

            mCurrPage = 1;
            AjaxFriendController.Info.Action
            (
                infoResult =>
            {
                //フッター用ダミー
                mFooterDummyGo = gameObject.transform.FindChild("Contents/ScrollView/Content/FooterDummy").gameObject;
                // Kept inactive because it serves as the template that UpdateFriendList copies.
                mFooterDummyGo.SetActive(false);

                if (infoResult.followCount == 0)
                {
                    mNonFriendMessage.SetActive(true);
                }
                else
                {
                    mNonFriendMessage.SetActive(false);

                    // Example: 23 follows gives 23 / 10.0 = 2.3, rounded up to 3 pages; exactly 10
                    // gives 1 page.
                    mMaxPage = Mathf.CeilToInt(infoResult.followCount / 10.0f);
                    if (1 < mMaxPage)
                    {
                        // The page label is bound only when there are several pages, so
                        // mCurrPageText stays null for a single page, where both arrows are
                        // disabled.
                        mCurrPageText = trFotter.FindChild("PlatePageNum/NowIndex").GetComponent<Text>();
                        mCurrPageText.text = mCurrPage.ToString();
                        trFotter.FindChild("PlatePageNum/MaxIndex").GetComponent<Text>().text = mMaxPage.ToString();
                    }

                    trFotter.FindChild("Count/CurrentCount").GetComponent<Text>().text = infoResult.followCount.ToString();
                    trFotter.FindChild("Count/MaxCount").GetComponent<Text>().text = infoResult.followMax.ToString();
                }

                // Runs after mMaxPage is set; if followCount is 0, mMaxPage stays 1 and both
                // arrows are disabled.
                UpdateArrowButton();
                // The first load asks for the footer copy even when there is only one page.
                UpdateFriendList(mCurrPage, true);
            },
                null,
                null
            );
        }

        public void UpdateFriendList(int page, bool insertFooterDummy = false)
        {
            // The old nodes are destroyed right away, before the new page's response arrives.
            if (mFriendList != null)
            {
                int i = 0;
                int length = 0;
                for (i = 0, length = mFriendList.Count; i < length; ++i)
                {
                    Destroy(mFriendList[i].gameObject);
                }

                mFriendList.Clear();
            }

            //いったん、フッター用ダミーのオブジェクトを削除しておく
            Transform footerTr = mFriendNodeCtrl.transform.parent.GetTargetTransformEq("FooterDummy(Clone)");
            if (footerTr != null)
            {
                Destroy(footerTr.gameObject);
            }


            int requestId = ++mListRequestId;
            AjaxFriendController.FollowList.Action
            (
                page,
                result =>
                {
                    // Example: two quick right-arrow taps send requests 2 and 3; if page 2's reply
                    // comes after page 3's, the IDs differ and it is dropped.
                    if (requestId != mListRequestId)
                    {
                        return;
                    }
                    mFriendDataList = result.friends;
                    // Only the latest request fills the list, so earlier responses are ignored.
                    mFriendList = new List<UI_FriendNode>();
                    foreach (var fndInfo in mFriendDataList)
                    {
                        GameObject node = mFriendNodeCtrl.Create();
                        node.SetActive(true);

                        UI_FriendNode fndNode = node.GetComponent<UI_FriendNode>();
                        fndNode.SetFrindNodeData(fndInfo, false);
                        fndNode.onSelectedCallBack = OnButtonSelectFriend;
                        fndNode.onClickPlayerIconCallBack = OnClickPlayerIconCallBack;

                        mFriendList.Add(fndNode);
                    }

                    //フッター用のダミーを追加
                    if (insertFooterDummy)
                    {
                        // Added after the nodes, under the same parent, so it sits at the end of
                        // the scroll content.
                        GameObject footer = mFriendNodeCtrl.InstantiateChild(mFooterDummyGo, mFriendNodeCtrl.transform.parent.gameObject);
                        footer.SetActive(true);
                    }

                },
            null,
            null
            );
        }

        public void OnButtonBack()
        {
            UI_TownMenuDialog.Create();
        }

        public override void OnBackButton()
        {

            OnButtonBack();
        }

        public void OnButtonChangeView()
        {
            if (mFriendList != null)
            {
                // The first node gets true and every later node false.
                bool mode = true;
                foreach (var node in mFriendList)
                {
                    node.ChangeViewMode(mode);
                    mode = false;
                }
            }
        }

        public void OnButtonSelectFriend(int user_id)
        {
            mTownScr.GoFriendTown(user_id);
            // The base Close clears IsStop, shows the SpUI again and destroys this dialog.
            Close();
        }

        void OnClickPlayerIconCallBack(FriendModel.Param fnd)
        {
            mPlayerDetailDialog = UIManager.I.CreateDialog<UI_PlayerStatusDialog>(ResourceInfo.UI.DeckStatusDialog.CreatePlayerStatusDialog(), true);
            mPlayerDetailDialog.onBackCallBack = () =>
            {
                // The back callback closes only the status dialog and leaves this list open.
                mPlayerDetailDialog.Close();
            };
            mPlayerDetailDialog.Init(UI_PlayerListDialog.CALL_TYPE.FRIEND, fnd.UserId, fnd.UserCardId);
            mPlayerDetailDialog.Open();
        }

        void UpdateArrowButton()
        {
            // Example: on page 1 of 3 the left arrow is off and the right is on; on page 3 the
            // left is on and the right is off.
            mArrowLeftButton.interactable = mCurrPage != 1;
            mArrowRightButton.interactable = mCurrPage < mMaxPage;
        }

        public void OnClickRight()
        {
            ++mCurrPage;
            mCurrPageText.text = mCurrPage.ToString();
            UpdateArrowButton();
            // The footer copy is requested only when there are several pages.
            UpdateFriendList(mCurrPage, 1 < mMaxPage);

            SoundUtil.I.CallSE(103);
        }

        public void OnClickLeft()
        {
            --mCurrPage;
            mCurrPageText.text = mCurrPage.ToString();
            UpdateArrowButton();
            UpdateFriendList(mCurrPage, 1 < mMaxPage);

            SoundUtil.I.CallSE(103);
        }
    }
}
