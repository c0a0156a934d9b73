/*
 * Shows a paged list of players that can replace one chosen player, with the chosen player pinned
 * in its own node and the other players shown ten at a time in a reused pool of nodes. Init copies
 * the player list without the target, builds the pool, and then runs SortPage and UpdatePage in
 * that order. SortPage sorts the players, flags those that cannot be picked and moves them to the
 * end. UpdatePage fills the pool for mCurrentPage and starts a coroutine that loads one icon per
 * frame. Paging, the sort dialog's confirm callback and the scroll handler all work on the same
 * sorted list and node pool, and picking a player fades out, reports its user card id through the
 * change callback and destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Soccer.UI;
using static Soccer.UIScene.DeckPlayerData;

// 選手選択ダイアログ
namespace Soccer
{
    namespace UI
    {
        namespace Dialog
        {
            using Common = Soccer.Common;
            public class UI_ChangePlayerListDialog : UI_DialogAbstract
            {
                // プレイヤーリスト情報
                List<UIScene.PlayerListData> mPlayerList;

                // 交代する対象の情報
                UIScene.PlayerListData mTarget = null;

                // スタメンのデータ
                List<UIScene.DeckPlayerData> mStamenData;

                /// <summary>
                /// Also the size of the node pool, since Init creates exactly this many list nodes.
                /// </summary>
                public readonly int cItemInPageNum = 10;    // 1ページあたりの選手数
                /// <summary>
                /// Recomputed as ((count - 1) / cItemInPageNum) + 1, so it stays 1 for an empty
                /// list because -1 / 10 truncates to 0, while 25 players give 24 / 10 + 1 = 3.
                /// </summary>
                int mMaxPage = 1;

                /// <summary>
                /// Created once in Init and then refilled by UpdatePage for each page instead of
                /// being rebuilt.
                /// </summary>
                List<UI_ChangePlayerNode> mNodes;           // 選手ノード
                /// <summary>
                /// Rebuilt by UpdatePage and then read by index, one entry per frame, by
                /// IconDelayLoad.
                /// </summary>
                List<UI_ChangePlayerNode> mIconLoadingNodes;    // アイコンロード対象ノード
                UI_ChangePlayerNode mNodeTarget;            // 交代対象の名前表示

                /// <summary>
                /// Copy of the Init list with the target removed, in input order; every SortPage
                /// call sorts from this list again.
                /// </summary>
                List<UIScene.PlayerListData> mOtherPlayerDataList;      // 交代非対象の選手
                /// <summary>
                /// Sorted candidates with every flagged entry moved behind the selectable ones;
                /// paging and UpdatePage index into this list.
                /// </summary>
                List<UIScene.PlayerListData> mSortedPlayerDataList;     // 交代非対象の選手でソートした後の情報

                /// <summary>
                /// Read by SortPage and Open, and replaced when the sort dialog confirms.
                /// </summary>
                public UIScene.SortData currentSortData { get; set; }

                /// <summary>
                /// Only forwarded to the sort dialog's Init in OnSortMenu.
                /// </summary>
                public Dictionary<int, Common.TeamModel.Param> teamData { get; set; }

                /// <summary>
                /// Only forwarded to the sort dialog's Init in OnSortMenu.
                /// </summary>
                public bool[] rarityData { get; set; }

                /// <summary>
                /// Team id from Init, passed into every icon that _LoadIcon builds.
                /// </summary>
                int mTeamId;
                [SerializeField] Text mNumPlayers;           // 選手枠の表示
                [SerializeField] GameObject mObjButtonChange;   // 交代完了ボタン
                [SerializeField] GameObject mObjNodePrefab;     // ノード
                [SerializeField] GameObject ChangeTargetNode;   // 交換対象
                [SerializeField] GameObject ListNodeParent;     // ノードの親
                [SerializeField] GameObject mEmptyText; // 空の場合の表記
                [SerializeField] Text mNumPageCurrent;       // 現在の選手ページ
                [SerializeField] Text mNumPageMax;           // 選手リストの最大ページ数

                [SerializeField] List<Sprite> mSortTypeImageList;       // ソート表示画像
                [SerializeField] Image mSortTypeButtonImage;            // ソートボタンの画像

                /// <summary>
                /// Handed to UI_PlayerListDialog.SetFilteredAnnounce together with the current sort
                /// data.
                /// </summary>
                [SerializeField] List<MaskableGraphic> mFilteredAnnounceImages;

                System.Action<long> onChangeCallback;       // 交代の遷移
                System.Action onBackCallback;               // 戻る時に呼ばれる

                string mUniformPath = string.Empty;           // ユニフォームパス

                /// <summary>
                /// Scrolled content whose y offset OnChangeScrollPosition compares against each
                /// node; both paging methods move it back to the origin.
                /// </summary>
                [SerializeField] RectTransform scrollRectTransform;

                /// <summary>
                /// Zero-based page index; the page label shows it plus one.
                /// </summary>
                int mCurrentPage;

                /// <summary>
                /// When true, SetMaskingFlag skips the goalkeeper rule.
                /// </summary>
                bool mIsBench;

                protected override void Awake()
                {
                    base.Awake();

                    // 空のフラグを落としておく
                    mEmptyText.SetActive(false);
                }

                /// <summary>
                /// The back callback runs while the screen is faded out and before Close, the
                /// dialog closes only when IsShowBackButton is true, and the fade-in comes last.
                /// </summary>
                public override void OnBackButton()
                {
                    // バック処理
                    Singleton<Common.UIManager>.I.UIFade.Out(
                        () =>
                        {
                            // 処理終了
                            Common.Util.Action.Call(onBackCallback);
                            // ダイアログクローズ
                            if (IsShowBackButton())
                            {
                                Close();
                            }
                            Singleton<Common.UIManager>.I.UIFade.In();
                        });
                }


                // スクロールの箇所が変わった
                public void OnChangeScrollPosition(Vector2 position)
                {
                    // 先に画像の状態だけ変える(表示非表示)
                    int node_num = mNodes.Count;
                    // Visibility is judged from the content's current local y.
                    float pos = scrollRectTransform.localPosition.y;

                    for (int i = 0; i < node_num; ++i)
                    {
                        // A node counts as visible when its y plus the content offset lies within
                        // 780 units of zero; for example, node y -900 with offset 300 gives |-600|
                        // < 780, so the node gets InView.
                        if (Mathf.Abs(mNodes[i].transform.localPosition.y + pos) < 780f)
                        {
                            // 表示に変える
                            mNodes[i].InView();
                        }
                        else
                        {
                            // 非表示に変える
                            mNodes[i].OutView();
                        }
                    }
                }

                public void OnChangePageLeft()
                {
                    // Wraps from the first page to the last one, so with 3 pages, page 0 goes to
                    // page 2.
                    mCurrentPage--;
                    if (mCurrentPage < 0)
                    {
                        mCurrentPage = mMaxPage - 1;
                    }

                    // SetPageDisp recomputes mMaxPage and the labels before UpdatePage refills the
                    // nodes, and the scroll then returns to the top of the new page.
                    SetPageDisp();

                    UpdatePage();
                    scrollRectTransform.localPosition = new Vector2(0, 0);
                }

                public void OnChangePageRight()
                {
                    mCurrentPage++;
                    if (mCurrentPage >= mMaxPage)
                    {
                        // Wraps from the last page back to page 0.
                        mCurrentPage = 0;
                    }

                    SetPageDisp();

                    UpdatePage();
                    scrollRectTransform.localPosition = new Vector2(0, 0);
                }

                public void SetPageDisp()
                {
                    // Same formula as in SortPage; moving flagged entries does not change the
                    // count, so both give the same result.
                    mMaxPage = ((mSortedPlayerDataList.Count - 1) / cItemInPageNum) + 1;

                    // ページ数表示切り替え
                    mNumPageMax.text = mMaxPage.ToString();
                    mNumPageCurrent.text = (mCurrentPage + 1).ToString();
                }

                /// <summary>
                /// 選択リスト一覧表示データ設定関数
                /// </summary>
                public void Init(int user_team_id, UIScene.PlayerListData target_player,
                              List<UIScene.PlayerListData> player_data_list,
                              List<UIScene.DeckPlayerData> stamen_data_list,
                              System.Action<long> change_callback,
                              System.Action back_callback,
                              int playerSlotMax,
                              bool is_bench,
                              string uniform_path)
                {
                    // Init must run before any paging or sorting because it creates mNodes and the
                    // lists the other methods index; OnChangePlayer invokes onChangeCallback
                    // directly, so change_callback must not be null.
                    mTeamId = user_team_id;

                    // 表示する情報を代入
                    mPlayerList = player_data_list;
                    mTarget = target_player;
                    mStamenData = stamen_data_list;
                    mNodes = new List<UI_ChangePlayerNode>();
                    mIconLoadingNodes = new List<UI_ChangePlayerNode>();
                    mIsBench = is_bench;

                    // ユニフォームを代入
                    mUniformPath = uniform_path;

                    // コールバックを代入
                    onChangeCallback = change_callback;
                    onBackCallback = back_callback;

                    mPlayerList = player_data_list;
                    // The count includes the target player, so 18 players with 30 slots shows
                    // "18/30".
                    mNumPlayers.text = mPlayerList.Count.ToString() + "/" + playerSlotMax.ToString();

                    // 交換対象ノードを作成
                    GameObject node = GameObject.Instantiate(mObjNodePrefab);
                    node.transform.SetParent(ChangeTargetNode.transform);
                    UI_ChangePlayerNode node_data = node.GetComponent<UI_ChangePlayerNode>();
                    // The target node gets the same click handler, but its button is disabled
                    // right after.
                    node_data.Init(OnChangePlayer);
                    node_data.SetInfo(target_player);
                    node_data.SetDisableButton();	// オブジェクト自体を止める
                    mNodeTarget = node_data;
                    node.transform.localPosition = Vector3.zero;
                    node.transform.localScale = Vector3.one;
                    // The target's icon is built at once here, unlike the list icons, which
                    // IconDelayLoad spreads over frames.
                    GameObject prefab = Resources.Load(Common.ResourceInfo.UI.Card.CreateIcon().path) as GameObject;

                    _LoadIcon(prefab, node_data);

                    mOtherPlayerDataList = new List<UIScene.PlayerListData>(player_data_list);
                    // Remove drops the first entry equal to the target, which keeps the target out
                    // of the candidates.
                    mOtherPlayerDataList.Remove(target_player);

                    // 10人分キャッシュを作る
                    for (int i = 0; i < cItemInPageNum; i++)
                    {
                        // ノードを生成する
                        node = GameObject.Instantiate(mObjNodePrefab);
                        node_data = node.GetComponent<UI_ChangePlayerNode>();

                        node.transform.SetParent(ListNodeParent.transform);
                        node.transform.localScale = Vector3.one;
                        node_data.Init(OnChangePlayer);
                        mNodes.Add(node_data);
                    }
                    // SortPage must come first because it builds mSortedPlayerDataList and clamps
                    // mCurrentPage, and UpdatePage reads both.
                    SortPage();
                    UpdatePage();
                }


                private void SortPage()
                {
                    // Sorting starts over from mOtherPlayerDataList on every call, so earlier
                    // moves of flagged entries do not carry over.
                    mSortedPlayerDataList = UI_PlayerListDialog.SortPlayer(mOtherPlayerDataList, currentSortData);
                    // マスク用データをセットする
                    SetMaskingFlag(mTarget, mOtherPlayerDataList, mStamenData);

                    mMaxPage = ((mSortedPlayerDataList.Count - 1) / cItemInPageNum) + 1;

                    // Keeps the current page in range when a re-sort leaves fewer pages; for
                    // example, page index 3 with 2 pages becomes 1.
                    if (mMaxPage <= mCurrentPage)
                    {
                        mCurrentPage = mMaxPage - 1;
                    }

                    SetPageDisp();


                    // Moves every flagged entry to the end and keeps the order inside both groups:
                    // each flagged entry is appended and its index recorded, and the originals are
                    // removed afterwards.
                    var no_used_list = new List<int>(mSortedPlayerDataList.Count);
                    for (int i = 0, max = mSortedPlayerDataList.Count; i < max; i++)
                    {
                        if (mSortedPlayerDataList[i].is_same_registration_number
                            || mSortedPlayerDataList[i].is_same_user_card_id
                            || mSortedPlayerDataList[i].is_gk_is_change_only_gk
                            || mSortedPlayerDataList[i].isEquipped
                            )
                        {
                            no_used_list.Add(i);
                            // The loop bound is the count taken before appending, so appended
                            // entries are not visited again.
                            mSortedPlayerDataList.Add(mSortedPlayerDataList[i]);
                        }
                    }

                    // Removing from the highest index down keeps the lower recorded indices valid;
                    // for example, [A, B*, C, D*] becomes [A, B*, C, D*, B, D], and removing index
                    // 3 and then index 1 gives [A, C, B, D].
                    for (int i = no_used_list.Count - 1; i >= 0; i--)
                    {
                        mSortedPlayerDataList.RemoveAt(no_used_list[i]);
                    }
                }

                private void UpdatePage()
                {
                    // First list index of the page, so page 2 starts at index 20.
                    int index = mCurrentPage * cItemInPageNum;
                    mIconLoadingNodes.Clear();

                    for (int i = 0; i < cItemInPageNum; i++)
                    {
                        // Nodes past the end of the list are hidden, so the last page may show
                        // fewer than ten players.
                        if (index + i >= mSortedPlayerDataList.Count)
                        {
                            mNodes[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            UIScene.PlayerListData data = mSortedPlayerDataList[index + i];

                            // プレハブ状に持っていたノードを再度表示状態にして値を参照
                            mNodes[i].gameObject.SetActive(true);

                            var node = mNodes[i];
                            node.SetInfo(data);

                            //マスクをかける
                            if (data.is_same_registration_number)
                            {
                                node.SetMaskSamePlayer();
                            }
                            else if (data.is_same_user_card_id)
                            {
                                node.SetMaskStamened();
                            }
                            else if (data.is_gk_is_change_only_gk)
                            {
                                node.SetMaskGKAndOther();
                            }
                            else if (data.isEquipped)
                            {
                                node.SetMaskEquipped();
                            }
                            else
                            {
                                node.ClearMask();
                            }

                            // Only nodes that are shown are queued for icons.
                            mIconLoadingNodes.Add(node);
                        }
                    }

                    // Each page change starts another coroutine, and every one of them reads the
                    // shared mIconLoadingNodes.
                    StartCoroutine(IconDelayLoad());
                }

                IEnumerator IconDelayLoad()
                {
                    // Waits one frame before the first icon and one frame after each icon, so a
                    // page of ten icons is built over ten successive frames.
                    yield return null;
                    GameObject icon_prefab = Resources.Load(Common.ResourceInfo.UI.Card.CreateIcon().path) as GameObject;
                    for (int i = 0; i < mIconLoadingNodes.Count; ++i)
                    {
                        var node = mIconLoadingNodes[i];
                        _LoadIcon(icon_prefab, node);

                        yield return null;
                    }
                    yield break;
                }

                void _LoadIcon(GameObject icon_prefab, UI_ChangePlayerNode node)
                {
                    // Reads the data that SetInfo stored on the node, so SetInfo must be called
                    // before this.
                    UIScene.PlayerListData data = node.mMyData;

                    // アイコンを生成
                    GameObject icon = GameObject.Instantiate(icon_prefab);
                    icon.name = "PlayerIcon";

                    // アタッチ
                    UI_PlayerController dialog = icon.AddComponent<UI_PlayerController>();
                    // Builds deck data from 0, the list entry, and the team id and uniform path
                    // given to Init, with shortName cleared, only to drive the icon.
                    UIScene.DeckPlayerData dummy = new UIScene.DeckPlayerData(0, data, mTeamId, mUniformPath);
                    dummy.shortName = string.Empty;

                    // リアクションをつけない
                    dialog.isReaction = false;

                    // 初期化
                    dialog.InitData(0, mTeamId, dummy, UI_PlayerController.SETPOSITION_TYPE.NONE, false);

                    // Turns off raycastTarget on every graphic in the icon so that none of them
                    // catches pointer events.
                    var graphics = icon.GetComponentsInChildren<MaskableGraphic>();
                    for (int i = 0, max = graphics.Length; i < max; i++)
                    {
                        graphics[i].raycastTarget = false;
                    }

                    node.SetIcon(icon);
                }

                /// <summary>
                /// Resets three flags, leaving isEquipped as it is, and then checks the candidate
                /// against every starter; a flag that has been set stays true for the remaining
                /// starters, and each continue only moves on to the next starter.
                /// </summary>
                private void SetMaskingFlag(UIScene.PlayerListData targetData, List<UIScene.PlayerListData> playerList, List<UIScene.DeckPlayerData> stamenList)
                {
                    for (int i = 0, max = playerList.Count; i < max; ++i)
                    {
                        UIScene.PlayerListData player = playerList[i];

                        player.is_same_user_card_id = false;
                        player.is_same_registration_number = false;
                        player.is_gk_is_change_only_gk = false;

                        for (int n = 0, max2 = stamenList.Count; n < max2; ++n)
                        {
                            UIScene.DeckPlayerData stamenPlayer = stamenList[n];

                            // 同一IDならマスクをかける
                            if (player.userCardId == stamenPlayer.userCardId)
                            {
                                // The candidate is itself in the lineup.
                                player.is_same_user_card_id = true;
                                continue;
                            }

                            // 交換対象と違う人かつ同じ登録番号の場合
                            if (targetData.userCardId != stamenPlayer.userCardId && player.registrationNumber == stamenPlayer.registrationNumber && !stamenPlayer.isHelper)
                            {
                                // A starter other than the one being replaced, and not a helper,
                                // already has this registration number.
                                player.is_same_registration_number = true;
                                continue;
                            }

                            // Outside the bench, a goalkeeper may only swap with a goalkeeper, so
                            // replacing a GK with a DF, or a DF with a GK, sets the flag while GK
                            // for GK does not; this rule reads mTarget rather than targetData and
                            // does not depend on the starter.
                            if (!mIsBench)
                            {
                                if (mTarget.positionType == (int)POSITION_TYPE.GK && player.positionType == (int)POSITION_TYPE.GK)
                                {
                                    continue;
                                }
                                else if (mTarget.positionType == (int)POSITION_TYPE.GK || player.positionType == (int)POSITION_TYPE.GK)
                                {
                                    player.is_gk_is_change_only_gk = true;
                                    continue;
                                }
                            }
                        }
                    }
                }

                private void CheckEmpty()
                {
                    if (mSortedPlayerDataList.Count == 0)
                    {
                        mEmptyText.SetActive(true);
                    }
                    else
                    {
                        mEmptyText.SetActive(false);
                    }
                }

                /// <summary>
                /// The sort button sprite is picked by the sort type id as an index, so
                /// mSortTypeImageList needs an entry for each id.
                /// </summary>
                public override void Open()
                {
                    // ソート種別の画像を設定
                    mSortTypeButtonImage.sprite = mSortTypeImageList[UI_PlayerSortDialog.GetSortTypeId(currentSortData)];

                    UI_PlayerListDialog.SetFilteredAnnounce(currentSortData, mFilteredAnnounceImages);

                    Singleton<Common.UIManager>.I.UIFade.In();
                }

                public override void Close()
                {
                    Destroy(this.gameObject);
                }

                public void OnChangePlayer(UIScene.PlayerListData pld)
                {
                    // Every step runs inside the fade-out callback, and the dialog is destroyed
                    // before the fade-in.
                    Singleton<Common.UIManager>.I.UIFade.Out(() =>
                    {
                        // Tutorial progress is advanced twice for a single pick.
                        Tutorial.UI_TutoProgStamen.Next();
                        Tutorial.UI_TutoProgStamen.Next();

                        // コールバック
                        onChangeCallback(pld.userCardId);

                        Singleton<SoundUtil>.I.CallSysSE_Tap();

                        // ダイアログクローズ
                        GameObject.Destroy(this.gameObject);

                        Singleton<Common.UIManager>.I.UIFade.In();
                    }
                    );
                }

                // 変更処理
                public void ChangeInfo()
                {
                    // The change button stays disabled until the target node's ChangeView
                    // completes; the list nodes get empty callbacks and do not affect it.
                    ChangeButtonOff();
                    foreach (UI_ChangePlayerNode node in mNodes)
                    {
                        node.ChangeView(() => { });
                    }

                    // 交代対象のノードを変更し、完了時にボタンを使えるようにする
                    mNodeTarget.ChangeView(() => ChangeButtonOn());
                }

                // ボタンを使えないようにする
                void ChangeButtonOff()
                {
                    // ボタンの色を変える
                    Image[] images = mObjButtonChange.GetComponentsInChildren<Image>();
                    foreach (var image in images)
                    {
                        image.color = UnityEngine.Color.gray;
                    }

                    // ボタンを止める
                    Button btn = mObjButtonChange.GetComponentInChildren<Button>();
                    // Only the first Button found under the object is toggled, while every Image
                    // under it is tinted.
                    btn.interactable = false;
                }

                // ボタンが使えるようにする
                void ChangeButtonOn()
                {
                    // ボタンの色を変える
                    Image[] images = mObjButtonChange.GetComponentsInChildren<Image>();
                    foreach (var image in images)
                    {
                        image.color = UnityEngine.Color.white;
                    }

                    // ボタンを有効にする
                    Button btn = mObjButtonChange.GetComponentInChildren<Button>();
                    btn.interactable = true;
                }

                public void OnSortMenu()
                {
                    // The sort dialog starts from currentSortData, and backing out of it changes
                    // nothing here.
                    UI_PlayerSortDialog dialog = Singleton<Common.UIManager>.I.CreateDialog<UI_PlayerSortDialog>(Common.ResourceInfo.UI.DeckStatusDialog.CreatePlayerSortDialog(), true);
                    dialog.onBack = (() =>
                    {
                        //何もしない
                    });
                    dialog.onConfirmSort = ((UIScene.SortData data) =>
                    {
                        OnSortConfirmCallBack(data);
                    });

                    dialog.Init(currentSortData,
                        teamData,
                        rarityData);

                    dialog.Open();
                }

                void OnSortConfirmCallBack(UIScene.SortData data)
                {
                    // Stores a new SortData built from data instead of keeping the dialog's
                    // instance.
                    currentSortData =new UIScene.SortData(data);
                    mSortTypeButtonImage.sprite = mSortTypeImageList[UI_PlayerSortDialog.GetSortTypeId(currentSortData)];

                    // SortPage sorts again from the same source, so it replaces this result.
                    mSortedPlayerDataList = UI_PlayerListDialog.SortPlayer(mOtherPlayerDataList, currentSortData);

                    UI_PlayerListDialog.SetFilteredAnnounce(currentSortData, mFilteredAnnounceImages);

                    SortPage();
                    // The page index is kept and only clamped by SortPage, and the scroll position
                    // is not reset.
                    UpdatePage();
                }
            }
        }
    }

}
