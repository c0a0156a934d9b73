/*
 * Shows a scrollable league ranking list for one of several tabs, paged by a signed offset. Init
 * stores the settings and asks for the first page. SetRankingData picks the total-score or
 * high-score request and pushes the response into shared fields, which SetData turns into row
 * objects. After a one-frame wait the scroll jumps to a position and the layout components are
 * switched off, which turns on the row culling in OnScrollValueChange. Close fades out, destroys
 * the dialog, runs the close callback and fades back in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.UIScene;

namespace Soccer.UI.Dialog
{
    public class UI_LeagueRankingDialog : UI_DialogAbstract
    {
        /// <summary>
        /// Rows built by SetData, each with its normalized list position, used by
        /// OnScrollValueChange to show or hide rows; cleared on every rebuild.
        /// </summary>
        private readonly List<ChildObj> m_children = new List<ChildObj>();

        public enum RankingType
        {
            Hiscore,
            TotalScore,
        }

        [SerializeField] private GameObject m_RankingMyItemPrefab;
        [SerializeField] private GameObject m_RankingItemPrefab;
        [SerializeField] private Transform m_RankingItemParent;
        [SerializeField] private Button m_RightBtn;
        private LeagueModelAbstract.Param mLeague;
        private List<UserLeagueModel.Param> rankings;
        private List<FriendModel.Param> enemies;
        /// <summary>
        /// Page offset committed by the last successful response; arrow buttons request this plus
        /// or minus one, and tab switches keep it.
        /// </summary>
        private int beforeCount = 0;

        public System.Action onClose;

        /// <summary>
        /// Tab currently shown, reused by the arrow buttons so paging stays on the same tab.
        /// </summary>
        private UI_League.RANKING_TYPE curretnType;
        private bool isAggregating;

        LeagueModelAbstract.Param m_CurrentLeague;

        /// <summary>
        /// Culls rows once SetData has finished positioning them and there are more than ten: a row
        /// stays active only within 6.5 row heights of the view's top. Example with 20 rows:
        /// pageUnit is 0.05, so the limit is 0.325, and at the top (pos.y 1) only rows 0 to 6 stay
        /// active. Layout components are off by then, so hiding rows doesn't shift the others.
        /// </summary>
        public void OnScrollValueChange(Vector2 pos)
        {
            if (isInitScroll && m_children.Count > 10)
            {
                for (int i = 0; i < m_children.Count; i++)
                {
                    m_children[i].mCanvas.gameObject.SetActive(Mathf.Abs(1-pos.y - m_children[i].pos) < (pageUnit*6.5f));
                }
            }
        }

        /// <summary>
        /// Pairs a row's CanvasGroup with its position i / count, measured from the top of the
        /// list.
        /// </summary>
        private class ChildObj
        {
            public CanvasGroup mCanvas;
            public float pos;
            public ChildObj(CanvasGroup cg,float p)
            {
                mCanvas = cg;
                pos = p;
            }
        }

        [SerializeField, Space(10f)] LeagueInfoController mInfoController;

        [SerializeField] GameObject m_AggregatingText;

        [SerializeField] ScrollRect m_Scroll;
        [SerializeField] ImageSelector m_Header;

        float pageUnit;
        RankingType m_Type;
        bool isInitScroll;

        protected override void Awake()
        {
            base.Awake();
        }

        public override void Open()
        {
        }

        public override void Close()
        {
            Singleton<UIManager>.I.UIFade.OutCoroutine(() =>
            {
                // The dialog may already be destroyed by the time the fade finishes; in that case
                // nothing else runs, including the fade-in.
                if (this == null)
                {
                    return;
                }
                Destroy(gameObject);
                if (onClose != null)
                {
                    Soccer.Common.Util.Action.CallOnce(ref onClose);
                }
                Singleton<UIManager>.I.UIFade.InCoroutine();
            });
        }

        /// <summary>
        /// Requests the page at offset +1. No upper bound is checked here.
        /// </summary>
        public void OnClickLeft()
        {
            SetRankingData(curretnType, 1);
        }

        /// <summary>
        /// Requests the page at offset -1. SetData only makes this button interactable while the
        /// committed offset is above zero.
        /// </summary>
        public void OnClickRight()
        {
            SetRankingData(curretnType, -1);
        }

        /// <summary>
        /// Stores the aggregation flag and ranking kind, then picks the header image by the enum's
        /// integer value (Hiscore 0, TotalScore 1). The row prefabs are deactivated so they serve
        /// as hidden templates before the first request. onClose is assigned after the request is
        /// sent; this is fine because the response arrives through a callback.
        /// </summary>
        public void Init(RankingType rank_type, bool isAggregating, UI_League.RANKING_TYPE type, System.Action close, LeagueModelAbstract.Param currentLeague = null)
        {
            this.isAggregating = isAggregating;
            m_Type = rank_type;

            m_Header.SetImage((int)m_Type);

            m_CurrentLeague = currentLeague;

            m_RankingItemPrefab.SetActive(false);
            m_RankingMyItemPrefab.SetActive(false);
            SetRankingData(type);
            onClose = close;
        }

        /// <summary>
        /// During aggregation, offset zero shows the aggregating text instead of a list, and the
        /// offset is reset to 0 with the right button disabled. Otherwise it sends a request for
        /// the new offset. The offset is committed in the callback only when a response arrives.
        /// Example: with beforeCount 2, OnClickRight requests offset 1, and beforeCount becomes 1
        /// on response.
        /// </summary>
        public void SetRankingData(UI_League.RANKING_TYPE type, int deltaCount = 0)
        {
            curretnType = type;
            if (isAggregating && beforeCount + deltaCount == 0)
            {
                m_AggregatingText.SetActive(true);
                m_Scroll.gameObject.SetActive(false);
                beforeCount = 0;
                m_RightBtn.interactable = false;
                mInfoController.SetAggregatingData(m_CurrentLeague);
                return;
            }
            m_AggregatingText.SetActive(false);
            m_Scroll.gameObject.SetActive(true);
            int target = beforeCount + deltaCount;
            // The ranking kind chooses the request; both callbacks fill the same fields the same
            // way. ALL and TOP share the top-league list.
            if (m_Type == RankingType.TotalScore)
            {
                AjaxLeagueController.Ranking.Action(type, beforeCount + deltaCount,(res) =>
                {
                    beforeCount = target;
                    if (rankings != null)
                    {
                        rankings.Clear();
                    }
                    mLeague = res.league;
                    enemies = res.userCommons;
                    switch (type)
                    {
                        case UI_League.RANKING_TYPE.ALL:
                        case UI_League.RANKING_TYPE.TOP:
                            rankings = res.rankingTopLeagues;
                            break;
                        case UI_League.RANKING_TYPE.USER:
                            rankings = res.rankingUserLeagues;
                            break;
                        case UI_League.RANKING_TYPE.FRIEND:
                            rankings = res.rankingFriendLeagues;
                            break;
                    }
                    SetData();
                });
            }
            else
            {
                AjaxLeagueController.RankingMaxScore.Action(type, beforeCount + deltaCount, (res) =>
                {
                    beforeCount = target;
                    if (rankings != null)
                    {
                        rankings.Clear();
                    }
                    mLeague = res.league;
                    enemies = res.userCommons;
                    switch (type)
                    {
                        case UI_League.RANKING_TYPE.ALL:
                        case UI_League.RANKING_TYPE.TOP:
                            rankings = res.rankingTopLeagues;
                            break;
                        case UI_League.RANKING_TYPE.USER:
                            rankings = res.rankingUserLeagues;
                            break;
                        case UI_League.RANKING_TYPE.FRIEND:
                            rankings = res.rankingFriendLeagues;
                            break;
                    }

                    SetData();
                });
            }
        }

        void SetData()
        {
            // The right arrow works only above offset zero, so the offset can't go below zero
            // through that button.
            m_RightBtn.interactable = beforeCount > 0;
            ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get(model =>
            {
                // Layout components are turned back on so the new rows get stacked and the content
                // is resized; they are switched off again after the scroll is positioned.
                m_RankingItemParent.GetComponent<ContentSizeFitter>().enabled = true;
                m_RankingItemParent.GetComponent<VerticalLayoutGroup>().enabled = true;
                // Turns off culling while the rows are rebuilt.
                isInitScroll = false;
                GameObject col = null;
                // Removes old rows but keeps the two template prefabs, which live under the same
                // parent.
                foreach (Transform c in m_RankingItemParent)
                {
                    if (c == m_RankingItemParent || c == m_RankingItemPrefab.transform || c == m_RankingMyItemPrefab.transform)
                    {
                        continue;
                    }
                    GameObject.Destroy(c.gameObject);
                }
                m_children.Clear();
                // The callback passed to the info controller shows a message and then changes to
                // the League scene; when it fires is up to the controller.
                mInfoController.SetData(mLeague, () =>
                {
                    Singleton<UIManager>.I.UIDialog.Show("グランプリの開催期間が\n終了しました", () =>
                    {
                        Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.League, true, false);
                    }, null);
                }, true);
                if (rankings.Count > 0)
                {
                    pageUnit = 1f / rankings.Count;
                }
                int myIdx = 0;
                // The signed-in user's entry uses the "my" prefab. On the USER tab its index is
                // remembered so the scroll can centre on it.
                for (int i = 0; i < rankings.Count; i++)
                {
                    var data = rankings[i];
                    if (data.UserId == model.Id)
                    {
                        col = Instantiate(m_RankingMyItemPrefab);
                    }
                    else
                    {
                        col = Instantiate(m_RankingItemPrefab);
                    }
                    col.transform.SetParent(m_RankingItemParent, false);
                    col.transform.localScale = Vector3.one;
                    col.SetActive(true);
                    m_children.Add(new ChildObj(col.GetComponent<CanvasGroup>(), (i / (float)rankings.Count)));
                    if (curretnType == UI_League.RANKING_TYPE.USER && data.UserId == model.Id)
                    {
                        myIdx = i;
                    }
                    var enemy = enemies.Find(p => p.userCommon.Id == data.UserId);
                    // Passes whether this is offset zero and whether the list is high score.
                    // Tapping a row hides this dialog while the formation dialog is open and shows
                    // it again when that closes.
                    col.GetComponent<LeagueRankingListItem>().SetData(data, enemy.userCommon, data.UserId == model.Id, beforeCount == 0, m_Type == RankingType.Hiscore,
                    (userLeague, user, isMe) =>
                    {
                        gameObject.SetActive(false);
                        UI_LeagueFormationDialog.ShowEnemyFormation(userLeague, user, isMe, m_Type == RankingType.Hiscore, () => gameObject.SetActive(true));
                    });
                }

                // For more than five rows, the scroll aims to put the user's row about four rows
                // below the top. Example: 100 rows with myIdx 50 gives (50-4)/91 ≈ 0.505, so the
                // position is about 0.495. myIdx stays 0 on the other tabs, which clamps to
                // position 1, the top.
                if (rankings.Count > 5)
                {
                    SetScrollPosition(1f - Mathf.Clamp((myIdx - 4) / (float)(rankings.Count - 9), 0f, 1f), () =>
                    {
                        m_RankingItemParent.GetComponent<ContentSizeFitter>().enabled = false;
                        m_RankingItemParent.GetComponent<VerticalLayoutGroup>().enabled = false;
                        isInitScroll = true;
                    });
                }
                else
                {
                    SetScrollPosition(1f, () =>
                    {
                        m_RankingItemParent.GetComponent<ContentSizeFitter>().enabled = false;
                        m_RankingItemParent.GetComponent<VerticalLayoutGroup>().enabled = false;
                        isInitScroll = true;
                    });
                }
            });
        }

        void SetScrollPosition(float pos, System.Action complete)
        {
            StartCoroutine(coSetScrollPos(pos, complete));
        }

        /// <summary>
        /// Waits one frame so the new rows are laid out and the content is sized before the
        /// normalized position is applied. After that, the completion callback freezes the layout
        /// and enables culling.
        /// </summary>
        System.Collections.IEnumerator coSetScrollPos(float pos, System.Action complete)
        {
            yield return null;
            m_Scroll.verticalNormalizedPosition = pos;
            Soccer.Common.Util.Action.Call(complete);
            yield break;
        }

        [SerializeField, Space(10f)] GameObject m_Top100OffBtn;
        [SerializeField] GameObject m_UserOffBtn;
        [SerializeField] GameObject m_FriendOffBtn;

        public void OnBackButton()
        {
            Close();
        }

        /// <summary>
        /// Toggle handlers: the "off" graphic shows while the tab is unselected. Only the toggle
        /// being turned on requests data, so a tab switch causes one request.
        /// </summary>
        public void OnTop100Tab(bool isOn)
        {
            m_Top100OffBtn.SetActive(!isOn);
            if (isOn)
            {
                SetRankingData(UI_League.RANKING_TYPE.TOP);
            }
        }

        public void OnUserTab(bool isOn)
        {
            m_UserOffBtn.SetActive(!isOn);
            if (isOn)
            {
                SetRankingData(UI_League.RANKING_TYPE.USER);
            }
        }

        public void OnFriendTab(bool isOn)
        {
            m_FriendOffBtn.SetActive(!isOn);
            if (isOn)
            {
                SetRankingData(UI_League.RANKING_TYPE.FRIEND);
            }
        }
    }
}
