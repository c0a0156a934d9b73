/*
 * Shows a paged list of users in one of three modes: accounts the player follows, followers, or
 * search results. It builds one row object from a template for each entry it is given. Init fixes
 * the mode, caption, footers and page count and makes the first build; in search mode that build
 * also starts a recommended search. All fetching and follow changes go through public callback
 * fields that the owner assigns, and each callback gets a continuation through which results come
 * back into UpdateFriendList or the count adjusters. currentPage, friendPageMax and
 * mCurrentSeachType are shared by the paging buttons, searches and refreshes, and a delegate
 * assigned after Init is not used for the request Init itself sends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
namespace Soccer.UI.Dialog
{
    public class UI_FriendListDialog : UI_DialogAbstract
    {
        /// <summary>
        /// NONE is never stored in mCurrentSeachType; refreshes and paging pass it to run again
        /// whichever search ran last.
        /// </summary>
        public enum SEARCH_TYPE
        {
            NONE,           // 何もしない	
            RECOMMEND,      // おすすめ
            CLUBNAME,       // クラブ名
            USERNAME,       // ユーザ名

        }
        /// <summary>
        /// FOLLOW and FOLLOWER use the numbered page footer, which is fed by a known total count;
        /// SEARCH uses the arrow-only footer, whose next button depends on how many results came
        /// back.
        /// </summary>
        public enum LIST_TYPE
        {
            FOLLOW = 0,     // フォロー一覧
            FOLLOWER = 1,   // フォロワー一覧
            SEARCH = 2,     // 検索
        }

        private LIST_TYPE mCurrentListType = LIST_TYPE.SEARCH;
        private SEARCH_TYPE mCurrentSeachType = SEARCH_TYPE.RECOMMEND;

        /// <summary>
        /// Zero-based index of the page on screen; the fetch delegates receive it plus one, and the
        /// page label also shows it plus one.
        /// </summary>
        private int currentPage;
        /// <summary>
        /// Last text entered in a search input dialog, reused when a name search is paged or
        /// refreshed.
        /// </summary>
        private string searchText;

        /// <summary>
        /// Total entries in the follow or follower list, set by Init and lowered by the count
        /// adjusters; friendPageMax is derived from it.
        /// </summary>
        private int friendNum;
        /// <summary>
        /// Zero-based index of the last page, computed as (friendNum - 1) / pageMax.
        /// </summary>
        private int friendPageMax;
        /// <summary>
        /// Holds the very list passed to UpdateFriendList rather than a copy; OnButtonSelectFriend
        /// looks up entries here by user id.
        /// </summary>
        private List<FriendModel.Param> mFriendDataList;
        private List<UI_FriendNode> mFriendList;

        [SerializeField]
        private ScrollRect mScrollRect;
        [SerializeField]
        private Transform mFriendListParent;

        /// <summary>
        /// Inactive template cloned for each row; it stays a child of mFriendListParent and is
        /// skipped when the rows are cleared.
        /// </summary>
        [SerializeField]
        private GameObject mFriendNodeBase;

        /// <summary>
        /// The parent object of this text is the empty-list panel, and that panel is what gets
        /// shown or hidden.
        /// </summary>
        [SerializeField]
        private Text mTextNoList;
        [SerializeField]
        private Text mTextCaption;
        [SerializeField]
        private GameObject mSearchButtons;


        [Space(10)]
        [SerializeField]
        private GameObject mSeachFooter;
        [SerializeField]
        private Button mLeftSearchBtn;
        [SerializeField]
        private Button mRightSearchBtn;


        [Space(10)]
        [SerializeField]
        private GameObject mFollowFollowerFooter;
        [SerializeField]
        private Button mLeftFFBtn;
        [SerializeField]
        private Button mRightFFBtn;
        [SerializeField]
        private Text mCurrentPageText;
        [SerializeField]
        private Text mMaxPageText;

        /// <summary>
        /// Rows per page (viewMax from Init); a search result of exactly this many rows is what
        /// enables the next-page arrow.
        /// </summary>
        private int pageMax;

        public Action onBack;
        public Action<FriendModel.Param, int> onClickPlayerIcon;

        /// <summary>
        /// Each action delegate takes a user id and a continuation; this dialog adjusts counts and
        /// refreshes the list only inside that continuation, when the owner calls it back.
        /// </summary>
        public Action<int, Action<int>> onRemoveFollower;
        public Action<int, Action<int>> onRemoveFollowed;
        public Action<int, Action<int>> onSetFollow;
        /// <summary>
        /// Search and list delegates take the query and/or a one-based page number, plus a
        /// continuation that receives the rows to show.
        /// </summary>
        public Action<string, int, Action<List<FriendModel.Param>>> onClubNameSearch;
        public Action<string, int, Action<List<FriendModel.Param>>> onUserNameSearch;
        public Action<int, Action<List<FriendModel.Param>>> onUpdateFollowList;
        public Action<int, Action<List<FriendModel.Param>>> onUpdateFollowerList;
        public Action<Action<List<FriendModel.Param>>> onRecommendedSearch;

        [Space(10)]
        [SerializeField]
        private Text mFFCountHeader;
        [SerializeField]
        private Text mFFCurrentNum;
        [SerializeField]
        private Text mFFMaxNum;
        /// <summary>
        /// Displayed follow or follower count and its limit, both set by SetFFCount.
        /// </summary>
        private int curFollow;
        private int maxFollow;

        /// <summary>
        /// Creates both lists before Init can run, and hides the empty-list panel and the row
        /// template until there is data.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            mFriendList = new List<UI_FriendNode>();
            mFriendDataList = new List<FriendModel.Param>();

            mTextCaption.text = string.Empty;

            mTextNoList.transform.parent.gameObject.SetActive(false);
            mFriendNodeBase.SetActive(false);
        }

        public override void Open()
        {

        }

        /// <summary>
        /// Fires onBack through CallOnce, then destroys the whole dialog object.
        /// </summary>
        public override void Close()
        {
            Util.Action.CallOnce(ref onBack);
            Destroy(gameObject);
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="friendNum">フォロワ＆フォロー数</param>
        public void Init(LIST_TYPE list_type, List<FriendModel.Param> list_data, int viewMax, int friendNum = 0)
        {
            // viewMax must be non-zero for the follow lists, because the page count below divides
            // by it.
            pageMax = viewMax;
            mCurrentListType = list_type;
            //フォロー一覧
            if (mCurrentListType == LIST_TYPE.FOLLOW)
            {
                mTextCaption.text = Singleton<TextManager>.I.Translate(Lang.FRIEND_CAPTION_FORROW);
                mFollowFollowerFooter.SetActive(true);
                mSeachFooter.SetActive(false);
                this.friendNum = friendNum;
                // Example: 25 entries at 10 per page give 24 / 10 = 2, so the last page index is 2
                // and the label shows 3. With 0 entries, -1 / 10 truncates to 0 and the label
                // shows 1.
                this.friendPageMax = (friendNum - 1) / pageMax;
                mMaxPageText.text = (friendPageMax + 1).ToString();
            }
            //フォロワー一覧
            else if (mCurrentListType == LIST_TYPE.FOLLOWER)
            {
                mTextCaption.text = Singleton<TextManager>.I.Translate(Lang.FRIEND_CAPTION_FORROWER);
                mFollowFollowerFooter.SetActive(true);
                mSeachFooter.SetActive(false);
                this.friendNum = friendNum;
                this.friendPageMax = (friendNum - 1) / pageMax;
                mMaxPageText.text = (friendPageMax + 1).ToString();
            }
            //フレンド検索
            else if (mCurrentListType == LIST_TYPE.SEARCH)
            {
                mTextCaption.text = Singleton<TextManager>.I.Translate(Lang.FRIEND_CAPTION_SEARCH);
                // The search footer is not touched here; each search result sets its visibility.
                mFollowFollowerFooter.SetActive(false);
            }

            // Passing is_init as true makes a search list start a recommended search after this
            // first build.
            UpdateFriendList(list_data, true);
        }

        /// <summary>
        /// フォロー・フォロワ数の更新
        /// </summary>
        /// <param name="header">ヘッダ</param>
        /// <param name="current">現在のフォロー数｜フォロワ数</param>
        /// <param name="max">MAX値</param>
        public void SetFFCount(string header, int current, int max)
        {
            curFollow = current;
            maxFollow = max;
            mFFCountHeader.text = header;
            mFFCurrentNum.text = curFollow.ToString();
            mFFMaxNum.text = maxFollow.ToString();
        }

        /// <summary>
        /// フォロー・フォロワ数を加算
        /// </summary>
        public void IncFFCount()
        {
            // Raises the displayed count by one. friendNum is lowered by one and the last page is
            // recomputed the same way as in DecFFCount, but currentPage is not clamped here.
            ++curFollow;
            mFFCurrentNum.text = curFollow.ToString();
            friendNum--;
            this.friendPageMax = (friendNum - 1) / pageMax;
            mMaxPageText.text = (friendPageMax + 1).ToString();
        }

        /// <summary>
        /// フォロー・フォロワ数を減算
        /// </summary>
        public void DecFFCount()
        {
            --curFollow;
            mFFCurrentNum.text = curFollow.ToString();
            friendNum--;
            this.friendPageMax = (friendNum - 1) / pageMax;
            mMaxPageText.text = (friendPageMax + 1).ToString();
            // Pulls the current page back when a removal shrinks the page count. With 21 entries
            // at 10 per page on page index 2, removal leaves friendNum at 20, giving friendPageMax
            // 19 / 10 = 1, so currentPage drops to 1 before UpdateList fetches it again.
            while (currentPage > friendPageMax)
            {
                currentPage--;
            }
        }

        /// <summary>
        /// フレンドリストの更新
        /// </summary>
        private void UpdateFriendList(List<FriendModel.Param> list_data, bool is_init = false)
        {
            // Clearing mFriendDataList before it is replaced means a null list_data leaves it
            // empty, which then shows the empty-list panel.
            mFriendDataList.Clear();
            mFriendList.Clear();
            // 初期化
            foreach (Transform tr in mFriendListParent)
            {
                if (tr != mFriendNodeBase.transform && tr != mFriendListParent)
                {
                    Destroy(tr.gameObject);
                }
            }

            // 一覧の生成
            if (list_data != null)
            {
                mFriendDataList = list_data;
                foreach (var data in mFriendDataList)
                {
                    GameObject node = this.InstantiateChild(mFriendNodeBase, mFriendListParent.gameObject);
                    node.SetActive(true);
                    UI_FriendNode node_script = node.GetComponent<UI_FriendNode>();
                    node_script.SetFrindNodeData(data);
                    // Each row reports its selection and its icon clicks back to this dialog.
                    node_script.onSelectedCallBack = OnButtonSelectFriend;
                    node_script.onClickPlayerIconCallBack = OnClickPlayerIconCallBack;
                    mFriendList.Add(node_script);
                }
            }

            // フォロー一覧
            if (mCurrentListType == LIST_TYPE.FOLLOW)
            {
                mTextNoList.text = Singleton<TextManager>.I.Translate(Lang.FRIEND_NOTFOUND_FORROW);
                // The arrow buttons are enabled only when a neighbouring page exists: page index 0
                // disables the left arrow, and friendPageMax disables the right one.
                mCurrentPageText.text = (currentPage + 1).ToString();
                mLeftFFBtn.interactable = currentPage > 0;
                mRightFFBtn.interactable = currentPage < friendPageMax;
            }
            else if (mCurrentListType == LIST_TYPE.FOLLOWER)
            {
                mTextNoList.text = Singleton<TextManager>.I.Translate(Lang.FRIEND_NOTFOUND_FORROWER);
                mCurrentPageText.text = (currentPage + 1).ToString();
                mLeftFFBtn.interactable = currentPage > 0;
                mRightFFBtn.interactable = currentPage < friendPageMax;
            }
            else if (mCurrentListType == LIST_TYPE.SEARCH)
            {
                mTextNoList.text = Singleton<TextManager>.I.Translate(Lang.FRIEND_NOTFOUND_SEARCH);
                // The recommended search ends by calling UpdateFriendList without is_init, so this
                // runs only once per Init.
                if (is_init)
                {
                    OnButtonRecommendedSearch();
                }
            }
            mTextNoList.transform.parent.gameObject.SetActive(mFriendDataList.Count == 0);
            mSearchButtons.SetActive(mCurrentListType == LIST_TYPE.SEARCH);

            // Vector2.up is (0, 1), which scrolls the view back to the top-left.
            mScrollRect.normalizedPosition = Vector2.up;
        }

        /// <summary>
        /// フレンドの一覧を更新
        /// </summary>
        private void UpdateFolowList(int user_id, bool isFollow)
        {
            // Rows are matched on mHelperId. On the follow and search lists the row is removed
            // outright; on the follower list it stays and only shows the new follow state.
            UI_FriendNode target_node = mFriendList.Find(p => p.mHelperId == user_id);
            if (mCurrentListType == LIST_TYPE.FOLLOW || mCurrentListType == LIST_TYPE.SEARCH)
            {
                Destroy(target_node.gameObject);
            }
            else if (target_node != null)
            {
                target_node.ChangeFollowState(isFollow);
            }
        }
        

        /// <summary>
        /// 閉じるボタンが押された
        /// </summary>
        public void OnButtonBack()
        {
            Close();
        }

        public void OnButtonChangeView()
        {
            // The first row gets the top view mode, and every row after it gets the other mode.
            if (mFriendList != null)
            {
                bool is_top_view = true;
                foreach (var node in mFriendList)
                {
                    node.ChangeViewMode(is_top_view);
                    is_top_view = false;
                }
            }
        }

        /// <summary>
        /// フレンドアイコンが押された
        /// </summary>
        public void OnButtonSelectFriend(int user_id)
        {
            var friend = mFriendDataList.Find(x => x.userCommon.Id == user_id);
            // Each of the three actions below forwards the user id to the owner's delegate. When
            // the owner calls back, the counts are adjusted if this list type is affected, the
            // settings dialog closes, and the current page is fetched again.
            UI_FollowSettingDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_FollowSettingDialog>(ResourceInfo.UI.MenuDialog.CreateFollowSettingDialog());
            dialog.onSetFollow = () =>
            {
                Util.Action.Call<int, Action<int>>(onSetFollow, user_id, (int id) =>
                {
                    if (mCurrentListType == LIST_TYPE.FOLLOW)
                    {
                        IncFFCount();
                    }
                    dialog.Close();
                    UpdateList();
                });
            };
            // The dialog's onRemoveFollow is routed to onRemoveFollower, and onRemoveFollowed to
            // onRemoveFollowed. The count changes only on the follow list for the former and only
            // on the follower list for the latter.
            dialog.onRemoveFollow = () =>
            {
                Util.Action.Call<int, Action<int>>(onRemoveFollower, user_id, (int id) =>
                {
                    if (mCurrentListType == LIST_TYPE.FOLLOW)
                    {
                        DecFFCount();
                    }
                    dialog.Close();
                    UpdateList();
                });
            };
            dialog.onRemoveFollowed = () =>
            {
                Util.Action.Call<int, Action<int>>(onRemoveFollowed, user_id, (int id) =>
                {
                    if (mCurrentListType == LIST_TYPE.FOLLOWER)
                    {
                        DecFFCount();
                    }
                    dialog.Close();
                    UpdateList();
                });
            };

            dialog.Init(friend);
            dialog.Open();
        }

        /// <summary>
        /// リストの更新
        /// </summary>
        private void UpdateList(int page = -1)
        {
            // A negative page, which is the default, means fetch currentPage again.
            if (page < 0)
            {
                page = currentPage;
            }

            switch (mCurrentListType)
            {
                case LIST_TYPE.FOLLOW:
                case LIST_TYPE.FOLLOWER:
                    UpdateFollowFollowerList(page);
                    break;
                case LIST_TYPE.SEARCH:
                    // NONE keeps the search type last used, so a refresh repeats the same search
                    // on the same page.
                    UpdateSeachList(SEARCH_TYPE.NONE, page);
                    break;
            }
        }

        public void UpdateFollowFollowerList(int page)
        {
            switch (mCurrentListType)
            {
                case LIST_TYPE.FOLLOW:
                    // The delegates take one-based page numbers, hence page + 1.
                    Util.Action.Call<int, Action<List<FriendModel.Param>>>(onUpdateFollowList, page + 1, (List<FriendModel.Param> search_result) =>
                    {
                        UpdateFriendList(search_result);
                    });
                    break;
                case LIST_TYPE.FOLLOWER:
                    Util.Action.Call<int, Action<List<FriendModel.Param>>>(onUpdateFollowerList, page + 1, (List<FriendModel.Param> search_result) =>
                    {
                        UpdateFriendList(search_result);
                    });
                    break;
            }
        }

        /// <summary>
        /// 検索リストの取得
        /// </summary>
        public void UpdateSeachList(SEARCH_TYPE type, int page)
        {
            if (type != SEARCH_TYPE.NONE)
            {
                mCurrentSeachType = type;
            }

            switch (mCurrentSeachType)
            {
                case SEARCH_TYPE.RECOMMEND:
                    // The recommended list ignores the page argument and is not paged, so its
                    // footer is hidden.
                    Util.Action.Call<Action<List<FriendModel.Param>>>(onRecommendedSearch, (List<FriendModel.Param> recommmended_list) =>
                    {
                        UpdateFriendList(recommmended_list);
                        mSeachFooter.SetActive(false);
                    });
                    break;
                case SEARCH_TYPE.USERNAME:
                    Util.Action.Call<string, int, Action<List<FriendModel.Param>>>(onUserNameSearch, searchText, page + 1, (List<FriendModel.Param> search_result) =>
                    {
                        UpdateFriendList(search_result);
                        mSeachFooter.SetActive(true);
                        // page is the zero-based index captured when the request was made. The
                        // right arrow depends on a full page: with pageMax 10, a result of 10 rows
                        // may have more after it, while 7 rows marks the last page.
                        mLeftSearchBtn.interactable = page > 0;
                        mRightSearchBtn.interactable = search_result != null && search_result.Count == pageMax;
                    });
                    break;
                case SEARCH_TYPE.CLUBNAME:
                    Util.Action.Call<string, int, Action<List<FriendModel.Param>>>(onClubNameSearch, searchText, page + 1, (List<FriendModel.Param> search_result) =>
                    {
                        UpdateFriendList(search_result);
                        mSeachFooter.SetActive(true);
                        mLeftSearchBtn.interactable = page > 0;
                        mRightSearchBtn.interactable = search_result != null && search_result.Count == pageMax;
                    });
                    break;
                case SEARCH_TYPE.NONE:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// おすすめフレンド検索
        /// </summary>
        public void OnButtonRecommendedSearch()
        {
            UpdateSeachList(SEARCH_TYPE.RECOMMEND, 0);
        }

        /// <summary>
        /// 部活名検索
        /// </summary>
        public void OnButtonClubNameSearch()
        {
            // A new club-name search starts again from the first page.
            currentPage = 0;
            UI_InputDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_InputDialog>(ResourceInfo.UI.Common.CreateInputDialog());
            dialog.SetData(
                Singleton<TextManager>.I.Translate(Lang.FRIEND_CAPTION_SEARCH_CLUBNAME),
                string.Empty,
                (string input_name) =>
                {
                    dialog.Close();
                    searchText = input_name;
                    UpdateSeachList(SEARCH_TYPE.CLUBNAME, currentPage);
                }
            );
            dialog.Open();
        }

        /// <summary>
        /// ユーザ名検索
        /// </summary>
        public void OnButtonUserNameSearch()
        {
            currentPage = 0;
            UI_InputDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_InputDialog>(ResourceInfo.UI.Common.CreateInputDialog());
            dialog.SetData(
                Singleton<TextManager>.I.Translate(Lang.FRIEND_CAPTION_SEARCH_USERNAME),
                string.Empty,
                (string input_name) =>
                {
                    dialog.Close();
                    searchText = input_name;
                    UpdateSeachList(SEARCH_TYPE.USERNAME, currentPage);
                }
            );
            dialog.Open();
        }

        public void OnClickSeachLeft()
        {
            if (currentPage > 0)
            {
                currentPage--;
                UpdateSeachList(SEARCH_TYPE.NONE, currentPage);
            }
        }

        public void OnClickSearchRight()
        {
            // There is no upper bound here; the right arrow stays clickable only after a full page
            // of results, as set in UpdateSeachList.
            currentPage++;
            UpdateSeachList(SEARCH_TYPE.NONE, currentPage);
        }


        public void OnClickFollowFollowerLeft()
        {
            if (currentPage > 0)
            {
                currentPage--;
                UpdateFollowFollowerList(currentPage);
            }
        }

        public void OnClickFollowFollowerRight()
        {
            // Bounded by friendPageMax, so the view never moves past the last page.
            if (currentPage < friendPageMax)
            {
                currentPage++;
                UpdateFollowFollowerList(currentPage);
            }
        }

        private void OnClickPlayerIconCallBack(FriendModel.Param friend)
        {
            // Forwards the row's data together with its team id to the owner, if a handler is
            // assigned.
            if (onClickPlayerIcon != null)
            {
                onClickPlayerIcon(friend, friend.userCommon.TeamId);
            }
        }

    }
}
