/*
 * Runs the league screen: it loads the assets the screen needs, asks the server for the league top
 * data, and shows the screen that matches the player's league state. Open queues UI effect bundles
 * and jingle sounds into one asset-bundle load batch. When that batch finishes, the league top
 * request runs; its response is kept in leagueTopModel and turned into a LEAGUE_STATE by GetState.
 * InitLeagueTop then builds the top dialog, the result dialog or the present-select flow. Every
 * button handler on the top dialog reads the shared leagueTopModel and state, so they only work
 * after a successful top request. Each handler hides the top dialog and its class model while a
 * sub-dialog is open, and a close callback shows them again.
 */
using DG.Tweening;
using Soccer.Common;
using Soccer.UI.Dialog;
using Soccer.UI.Tutorial;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Soccer.UIScene
{
    /// <summary>
    /// UIController for the league scene; the dialogs it creates are held in fields so later button
    /// handlers and OnBackButton can reach them.
    /// </summary>
    public class UI_League : Common.UIController
    {
        /// <summary>
        /// Rank letters map to integers that rise with rank, from H = 1 up to SS = 10, so a larger
        /// value means a higher rank.
        /// </summary>
        public enum LEAGUE_RANK
        {
            SS = 10,
            S = 9,
            A = 8,
            B = 7,
            C = 6,
            D = 5,
            E = 4,
            F = 3,
            G = 2,
            H = 1,
        }
        /// <summary>
        /// GetState produces these values from the server flags, and InitLeagueTop uses them to
        /// choose which Init method of the top dialog runs or whether the result dialog opens
        /// instead.
        /// </summary>
        public enum LEAGUE_STATE
        {
            NOT_LEVEL = 0,
            FIRST_VIST = 1,
            NOT_ENTRY = 2,
            ENTRIED = 3,
            AGGREGATING = 4,
            RESULT = 5,
            NO_LEAGUE = 6,
        }
        /// <summary>
        /// Passed to UI_LeagueRankingDialog.Init; both ranking handlers here pass TOP.
        /// </summary>
        public enum RANKING_TYPE
        {
            ALL = 0,
            USER = 1,
            TOP = 2,
            FRIEND = 3
        }

        /// <summary>
        /// Spawned in Open only while m_BgModelGo is null, and destroyed in both Close and
        /// OnDestroy.
        /// </summary>
        [SerializeField]
        GameObject BgModel_prefab;
        /// <summary>
        /// The plain and New dialog fields come in pairs, and LeagueAppVersion decides which one is
        /// filled: 0 fills the plain field, any other value fills the New one. Code that uses them
        /// repeats the same version test so it only touches the filled field.
        /// </summary>
        private UI_LeagueTopDialog m_LeagueTopDialog;
        private UI_LeagueMatchListDialog m_LeagueMatchDialog;
        private UI_LeagueTopDialogNew m_LeagueTopDialogNew;
        private UI_LeagueMatchListDialogNew m_LeagueMatchDialogNew;
        private GameObject m_BgModelGo;

        /// <summary>
        /// Set by InitRequestLeagueTop from the server response and read by nearly every handler;
        /// OnClickBoostBtn replaces its user and userLeague after a successful boost.
        /// </summary>
        [HideInInspector] public AjaxLeagueController.Top.Model.Param leagueTopModel;
        private int ROULETTE_ITEM_NUM = 12;
        /// <summary>
        /// Stays at ENTRIED until GetState runs; the analysis dialog receives it, and the rewards
        /// dialog gets true unless it equals AGGREGATING.
        /// </summary>
        private LEAGUE_STATE state = LEAGUE_STATE.ENTRIED;
        private const int ROULETTE_CARD_NUM = 18;
        /// <summary>
        /// Format string with two placeholders: {0} is the gold the user holds and {1} is the boost
        /// cost, filled by string.Format in OnClickBoostBtn.
        /// </summary>
        private readonly string LACK_OF_DIAMOND_MESSAGE = "Ｊダイヤが不足しています\n所持数：{0}個(必要数：{1}個)\nJダイヤを購入しますか？";
        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// onComplete is not called here; it runs only after the asset batch has loaded and the
        /// league top request has answered.
        /// </summary>
        public override void Open(Action<bool> onComplete)
        {
            Singleton<UIManager>.I.SetDisplayFooter(true);
            Singleton<UIManager>.I.SetDisplayHeader(true);
            Singleton<UIManager>.I.SetDisplayScreenTap(true);

            // Reusing an existing background keeps a repeated Open from spawning a second copy.
            if (m_BgModelGo == null)
            {
                m_BgModelGo = Instantiate(BgModel_prefab);
            }
            // The collect-init call comes before both append helpers, and the load call comes
            // after them, so the effects and jingles join one batch. Its completion callback is
            // what starts the server request.
            Singleton<AssetBundleManager>.I.LoadCollectInit();
            AppendModelUIAssetBundle();
            AppendJingleSound();
            Singleton<AssetBundleManager>.I.LoadCollectLoad(
                (ptr) =>
                {
                    InitRequestLeagueTop(onComplete);
                });
        }

        /// <summary>
        /// Destroys the background and releases all UI effects before the base class closes the
        /// controller; setting the field to null lets a later Open create a new background.
        /// </summary>
        public override void Close()
        {
            if (m_BgModelGo != null)
            {
                Destroy(m_BgModelGo);
                m_BgModelGo = null;
            }
            ReleaseUIEffect();
            base.Close();
        }
        /// <summary>
        /// Also destroys the background when the object is destroyed without Close; Close sets the
        /// field to null first, so the object is never destroyed twice.
        /// </summary>
        protected override void OnDestroy()
        {
            if (m_BgModelGo != null)
            {
                Destroy(m_BgModelGo);
                m_BgModelGo = null;
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Creates the top dialog that matches LeagueAppVersion and wires its buttons. Version 0
        /// gets UI_LeagueTopDialog with five callbacks. Any other version gets
        /// UI_LeagueTopDialogNew with ten, adding high-score ranking, player ranking, boost, boost
        /// cards and daily missions. Callers must Init and Open the returned dialog themselves.
        /// </summary>
        private void CreateLeagueTopDialog()
        {
            Singleton<UIManager>.I.SetDisplayFooter(true);
            Singleton<UIManager>.I.SetDisplayHeader(true);

            // The league BGM starts every time a top dialog is built; the present-select flow
            // starts the same track.
            Singleton<SoundUtil>.I.CallBgm("bgm_102");
            // The version is read from leagueTopModel, not from a parameter, so leagueTopModel
            // must be assigned before this runs.
            if (leagueTopModel.league.LeagueAppVersion == 0)
            {
                m_LeagueTopDialog = Singleton<UIManager>.I.CreateDialog<UI_LeagueTopDialog>(
                                        ResourceInfo.UI.LeagueDialog.CreateLeagueTopDialog(leagueTopModel.league.LeagueAppVersion),
                                        true);

                m_LeagueTopDialog.onSelectPlay = OnLeagueTopPlay;
                m_LeagueTopDialog.onSelectAnalysis = OnLeagueTopAnalysis;
                m_LeagueTopDialog.onSelectRanking = OnLeagueTopRanking;
                m_LeagueTopDialog.onSelectRewards = OnLeagueTopRerwards;
                m_LeagueTopDialog.onSelectConditions = OnClickConditionBtn;
            }
            else
            {
                m_LeagueTopDialogNew = Singleton<UIManager>.I.CreateDialog<UI_LeagueTopDialogNew>(
                                        ResourceInfo.UI.LeagueDialog.CreateLeagueTopDialog(leagueTopModel.league.LeagueAppVersion),
                                        true);

                m_LeagueTopDialogNew.onSelectPlay = OnLeagueTopPlay;
                m_LeagueTopDialogNew.onSelectAnalysis = OnLeagueTopAnalysis;
                m_LeagueTopDialogNew.onSelectRanking = OnLeagueTopRanking;
                m_LeagueTopDialogNew.onSelectMaxRanking = OnLeagueTopHiscoreRanking;
                m_LeagueTopDialogNew.onSelectPlayerRanking = onLeagueTopPlayerRanking;
                m_LeagueTopDialogNew.onSelectBoost = OnClickBoostBtn;
                m_LeagueTopDialogNew.onSelectBoostCards = OnClickBoostCardsBtn;
                m_LeagueTopDialogNew.onSelectRewards = OnLeagueTopRerwards;
                m_LeagueTopDialogNew.onSelectConditions = OnClickConditionBtn;
                m_LeagueTopDialogNew.onSelectDaily = OnClickDailyBtn;
            }
        }

        /// <summary>
        /// Hides header and footer, then fetches the last league reward and opens the result dialog
        /// with it. If the request fails, the error message is shown, and dismissing it changes to
        /// the Login scene.
        /// </summary>
        private void CreateLeagueResultDialog()
        {
            Singleton<UIManager>.I.SetDisplayFooter(false);
            Singleton<UIManager>.I.SetDisplayHeader(false);

            AjaxLeagueController.GetLastReward.Action((model)=> 
            {
                var leagueId = model.lastLeague.Id;
                var dialog = Singleton<UIManager>.I.CreateDialog<UI_LeagueResultDialog>(
                    ResourceInfo.UI.LeagueDialog.CreateLeagueResultDialog(),
                    true);
                dialog.Init(model);
                dialog.Open();
            },
            (error) =>
            {
                Singleton<UIManager>.I.UIDialog.Show(error.GetErrorMessage(),
                    () =>
                    {
                        Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.Login, true);
                    });
            });
             
        }

        /// <summary>
        /// The success path stores the model before InitLeagueTop because CreateLeagueTopDialog and
        /// the state branches read leagueTopModel rather than their argument.
        /// </summary>
        private void InitRequestLeagueTop(Action<bool> onComplete)
        {
            AjaxLeagueController.Top.Action(
                (model) =>
                {
                    // Unity's overloaded equality makes a destroyed component compare equal to
                    // null. If the screen is gone by the time the response arrives, the handler
                    // stops before touching any fields, and onComplete is not called.
                    if (this == null)
                    {
                        return;
                    }

                    leagueTopModel = model;
                    InitLeagueTop(model);
                    onComplete(true);
                },
                (error) =>
                {
                    // On failure the error dialog is shown, onComplete still receives true, and
                    // the scene changes to Quest right away. Dismissing the dialog requests the
                    // Quest scene again.
                    Singleton<UIManager>.I.UIDialog.Show(error,
                        () =>
                        {
                            Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.Quest);
                        });
                    onComplete(true);
                    Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.Quest);
                });
        }

        /// <summary>
        /// A pending card present (stHasCards) takes priority over every state: the present-select
        /// flow runs and this method returns early. In that case state keeps its previous value and
        /// QuestIsLeague is not reset.
        /// </summary>
        private void InitLeagueTop(AjaxLeagueController.Top.Model.Param param)
        {
            if (param.stHasCards)
            {
                OnGetPresentSelectReward();
                return;
            }

            // Storing the state in the field lets the analysis and rewards handlers use it later.
            state = GetState(param);
            // Every top-dialog case has the same three steps: create and wire the dialog, call the
            // Init method for that state, then Open. RESULT is the one case that opens the result
            // dialog instead.
            switch (state)
            {
                case LEAGUE_STATE.NOT_LEVEL:
                    CreateLeagueTopDialog();
                    if (leagueTopModel.league.LeagueAppVersion == 0)
                    {
                        m_LeagueTopDialog.InitNotLevel(param);
                        m_LeagueTopDialog.Open();
                    }
                    else
                    {
                        m_LeagueTopDialogNew.InitNotLevel(param);
                        m_LeagueTopDialogNew.Open();
                    }
                    break;
                case LEAGUE_STATE.FIRST_VIST:
                    CreateLeagueTopDialog();
                    if (leagueTopModel.league.LeagueAppVersion == 0)
                    {
                        m_LeagueTopDialog.InitFirstVist(param);
                        m_LeagueTopDialog.Open();
                    }
                    else
                    {
                        m_LeagueTopDialogNew.InitFirstVist(param);
                        m_LeagueTopDialogNew.Open();
                    }
                    break;
                case LEAGUE_STATE.NOT_ENTRY:
                    CreateLeagueTopDialog();
                    if (leagueTopModel.league.LeagueAppVersion == 0)
                    {
                        m_LeagueTopDialog.InitNotEntry(param);
                        m_LeagueTopDialog.Open();
                    }
                    else
                    {
                        m_LeagueTopDialogNew.InitNotEntry(param);
                        m_LeagueTopDialogNew.Open();
                    }
                    break;
                case LEAGUE_STATE.ENTRIED:
                    CreateLeagueTopDialog();
                    if (leagueTopModel.league.LeagueAppVersion == 0)
                    {
                        // The second InitEntried argument is null on this path.
                        m_LeagueTopDialog.InitEntried(param, null);
                        m_LeagueTopDialog.Open();
                    }
                    else
                    {
                        m_LeagueTopDialogNew.InitEntried(param, null);
                        m_LeagueTopDialogNew.Open();
                    }
                    break;
                case LEAGUE_STATE.AGGREGATING:
                    CreateLeagueTopDialog();
                    if (leagueTopModel.league.LeagueAppVersion == 0)
                    {
                        m_LeagueTopDialog.InitAggregating(param);
                        m_LeagueTopDialog.Open();
                    }
                    else
                    {
                        m_LeagueTopDialogNew.InitAggregating(param);
                        m_LeagueTopDialogNew.Open();
                    }
                    break;
                case LEAGUE_STATE.RESULT:
                    CreateLeagueResultDialog();
                    break;
                case LEAGUE_STATE.NO_LEAGUE:
                    // Besides showing the top dialog, NO_LEAGUE marks the first-league tutorial
                    // step as closed.
                    CreateLeagueTopDialog();
                    if (leagueTopModel.league.LeagueAppVersion == 0)
                    {
                        m_LeagueTopDialog.InitNoLeague(param);
                        m_LeagueTopDialog.Open();
                    }
                    else
                    {
                        m_LeagueTopDialogNew.InitNoLeague(param);
                        m_LeagueTopDialogNew.Open();
                    }
                    TutorialProgress.FirstLeagueClosed();
                    break;

            }
            // Runs after any state branch, including RESULT, clearing the quest-is-league flag in
            // the shared scene data.
            Singleton<DataManager>.I.SceneData.QuestIsLeague = false;
        }

        /// <summary>
        /// Maps the server flags to one state in a fixed priority order. stNoLeague wins first.
        /// Next, first-time and not-entered users become NO_LEAGUE while aggregating or results are
        /// in progress. After that, stAfterEntry, stAggregating and stResult are checked in that
        /// order. Example: stFirstTime false, stNotEntry false, stAfterEntry true and stAggregating
        /// true gives ENTRIED, because stAfterEntry is tested first.
        /// </summary>
        private LEAGUE_STATE GetState(AjaxLeagueController.Top.Model.Param param)
        {
            if (param.stNoLeague)
            {
                return LEAGUE_STATE.NO_LEAGUE;
            }
            else
            {
                // A first visit while aggregating or showing results (e.g. stFirstTime and
                // stResult both true) yields NO_LEAGUE rather than RESULT.
                if (param.stFirstTime)
                {
                    if (param.stAggregating || param.stResult)
                    {
                        return LEAGUE_STATE.NO_LEAGUE;
                    }
                    else
                    {
                        return LEAGUE_STATE.FIRST_VIST;
                    }
                }
                else
                {
                    // A user who did not enter sees NO_LEAGUE during aggregating or results; only
                    // users who are neither first-time nor not-entered can reach AGGREGATING or
                    // RESULT.
                    if (param.stNotEntry)
                    {
                        if (param.stAggregating || param.stResult)
                        {
                            return LEAGUE_STATE.NO_LEAGUE;
                        }
                        else
                        {
                            return LEAGUE_STATE.NOT_ENTRY;
                        }
                    }
                    else if (param.stAfterEntry)
                    {
                        return LEAGUE_STATE.ENTRIED;
                    }
                    else if (param.stAggregating)
                    {
                        return LEAGUE_STATE.AGGREGATING;
                    }
                    else if (param.stResult)
                    {
                        return LEAGUE_STATE.RESULT;
                    }
                    else
                    {
                        // All flags false also falls through to NO_LEAGUE.
                        return LEAGUE_STATE.NO_LEAGUE;

                    }
                }
            }
        }

        /// <summary>
        /// Unity's int Random.Range excludes its maximum, so the value passed to onComplete is
        /// between 1 and 98 inclusive.
        /// </summary>
        private void OnLeagueTopUpdateRank(Action<int> onComplete)
        {
            int rank = UnityEngine.Random.Range(1, 99);
            onComplete(rank);
        }

        /// <summary>
        /// Fades out over 0.12 seconds, then asks the server for the match list inside the fade
        /// callback. On success it replaces any earlier match dialog, opens the new one and hides
        /// the top screen. The third callback given to the request fades the screen back in.
        /// </summary>
        private void OnLeagueTopPlay()
        {
            Singleton<UIManager>.I.UIFade.OutCoroutine(() =>
            {
                AjaxLeagueController.MatchList.Action(
                    (model) =>
                    {
                        if (leagueTopModel.league.LeagueAppVersion == 0)
                        {
                            // Closing the previous match dialog first keeps a single instance in
                            // the field, which is also the field OnBackButton checks.
                            if (m_LeagueMatchDialog != null)
                            {
                                m_LeagueMatchDialog.Close();
                            }

                            m_LeagueMatchDialog = Singleton<UIManager>.I.CreateDialog<UI_LeagueMatchListDialog>(
                                ResourceInfo.UI.LeagueDialog.CreateLeagueMatchListDialog(leagueTopModel.league.LeagueAppVersion),
                                true);
                            m_LeagueMatchDialog.Open();
                            // The plain match dialog gets the league, user league, rank condition
                            // and the three lists from the response separately. Its close callback
                            // reverses each hiding step that follows.
                            m_LeagueMatchDialog.Init(
                                leagueTopModel.league,
                                leagueTopModel.userLeague,
                                leagueTopModel.leagueRankCondition,
                                model.enemyUsers, model.userLeagues,
                                model.playPoints,
                                () =>
                                {
                                    Singleton<UIManager>.I.SetDisplayHeader(true);
                                    Singleton<UIManager>.I.SetDisplayFooter(true);
                                    m_LeagueTopDialog.gameObject.SetActive(true);
                                    m_LeagueTopDialog.ShowLeagueClassModelUI(leagueTopModel.userLeague.LeagueRank);
                                });
                            // These four lines are the inverse of the close callback above:
                            // header, footer, top dialog and class model are hidden while the
                            // match list is open.
                            Singleton<UIManager>.I.SetDisplayHeader(false);
                            Singleton<UIManager>.I.SetDisplayFooter(false);
                            m_LeagueTopDialog.gameObject.SetActive(false);
                            m_LeagueTopDialog.HideLeagueClassModelUI(leagueTopModel.userLeague.LeagueRank);
                        }
                        else
                        {
                            if (m_LeagueMatchDialogNew != null)
                            {
                                m_LeagueMatchDialogNew.Close();
                            }

                            m_LeagueMatchDialogNew = Singleton<UIManager>.I.CreateDialog<UI_LeagueMatchListDialogNew>(
                                ResourceInfo.UI.LeagueDialog.CreateLeagueMatchListDialog(leagueTopModel.league.LeagueAppVersion),
                                true);
                            m_LeagueMatchDialogNew.Open();
                            // The New match dialog receives the whole response model instead of
                            // separate lists.
                            m_LeagueMatchDialogNew.Init(
                                model,
                                leagueTopModel.leagueRankCondition,
                                () =>
                                {
                                    Singleton<UIManager>.I.SetDisplayHeader(true);
                                    Singleton<UIManager>.I.SetDisplayFooter(true);
                                    m_LeagueTopDialogNew.gameObject.SetActive(true);
                                    // The second argument tells the class model UI whether daily
                                    // mission data exists; it is true only when leagueDailyMission
                                    // is non-null.
                                    m_LeagueTopDialogNew.ShowLeagueClassModelUI(leagueTopModel.userLeague.LeagueRank, leagueTopModel.leagueDailyMission != null);
                                });
                            Singleton<UIManager>.I.SetDisplayHeader(false);
                            Singleton<UIManager>.I.SetDisplayFooter(false);
                            m_LeagueTopDialogNew.gameObject.SetActive(false);
                            m_LeagueTopDialogNew.HideLeagueClassModelUI(leagueTopModel.userLeague.LeagueRank);
                        }

                    },
                    (error) =>
                    {
                        // Request errors show a dialog whose close action does nothing.
                        Singleton<UIManager>.I.UIDialog.Show(error, () => { });
                    },
                    (model) =>
                    {
                        Singleton<UIManager>.I.UIFade.InCoroutine(null, 0.12f, 0.0f);
                    });
            }, 0.12f, 0);
        }

        /// <summary>
        /// Opens the analysis dialog for the current version after a 0.12 second fade, passing the
        /// stored state and the user's league summary, then fades back in. Header and footer are
        /// not hidden on this path, but onClose turns them on.
        /// </summary>
        private void OnLeagueTopAnalysis()
        {
            Singleton<UIManager>.I.UIFade.OutCoroutine(() =>
            {
                if (leagueTopModel.league.LeagueAppVersion == 0)
                {
                    var dialog = Singleton<UIManager>.I.CreateDialog<UI_LeagueAnalysisDialog>(
                        new ResourceInfo("UI/Dialog/League/UI_LeagueAnalysisDialog"),
                        true);
                    m_LeagueTopDialog.gameObject.SetActive(false);
                    dialog.onClose = () =>
                    {
                        // The null check protects the case where the top dialog has been destroyed
                        // before the analysis dialog closes.
                        if (m_LeagueTopDialog != null)
                        {
                            m_LeagueTopDialog.gameObject.SetActive(true);
                        }

                        Singleton<UIManager>.I.SetDisplayHeader(true);
                        Singleton<UIManager>.I.SetDisplayFooter(true);
                    };
                    dialog.Init(state, leagueTopModel.league, leagueTopModel.userLeague, leagueTopModel.userLeagueSummary);
                    dialog.Open();
                }
                else
                {
                    var dialog = Singleton<UIManager>.I.CreateDialog<UI_LeagueAnalysisDialogNew>(
                            new ResourceInfo("UI/Dialog/League/UI_LeagueAnalysisDialogNew"),
                        true);
                    // Only the New branch hides the class model here, and its onClose shows it
                    // again with the daily-mission flag.
                    m_LeagueTopDialogNew.gameObject.SetActive(false);
                    m_LeagueTopDialogNew.HideLeagueClassModelUI(leagueTopModel.userLeague.LeagueRank);
                    dialog.onClose = () =>
                    {
                        if (m_LeagueTopDialogNew != null)
                        {
                            m_LeagueTopDialogNew.gameObject.SetActive(true);
                            m_LeagueTopDialogNew.ShowLeagueClassModelUI(leagueTopModel.userLeague.LeagueRank, leagueTopModel.leagueDailyMission != null);
                        }

                        Singleton<UIManager>.I.SetDisplayHeader(true);
                        Singleton<UIManager>.I.SetDisplayFooter(true);
                    };
                    dialog.Init(state, leagueTopModel.league, leagueTopModel.userLeague, leagueTopModel.userLeagueSummary);
                    dialog.Open();
                }
                Singleton<UIManager>.I.UIFade.InCoroutine(null, 0.12f, 0.0f);
            }, 0.12f, 0);
        }

        /// <summary>
        /// Opens the rewards dialog and hides the top screen. Both versions use the
        /// UI_LeagueRewardsDialog class but load different prefabs. The first Init argument is
        /// false only while state is AGGREGATING; for example, ENTRIED passes true.
        /// </summary>
        private void OnLeagueTopRerwards()
        {
            Singleton<UIManager>.I.UIFade.OutCoroutine(() =>
            {
                UI_LeagueRewardsDialog dialog;
                if (leagueTopModel.league.LeagueAppVersion == 0)
                {
                    dialog = Singleton<UIManager>.I.CreateDialog<UI_LeagueRewardsDialog>(
                        new ResourceInfo("UI/Dialog/League/UI_LeagueRewardsDialog"),
                        true);
                    dialog.Open();
                    dialog.Init(state != LEAGUE_STATE.AGGREGATING, leagueTopModel.league, leagueTopModel.userLeague, leagueTopModel.cardPresentFlg, () =>
                    {
                        Singleton<UIManager>.I.SetDisplayHeader(true);
                        Singleton<UIManager>.I.SetDisplayFooter(true);
                        m_LeagueTopDialog.gameObject.SetActive(true);
                        m_LeagueTopDialog.ShowLeagueClassModelUI(leagueTopModel.userLeague.LeagueRank);
                    });
                    Singleton<UIManager>.I.SetDisplayHeader(false);
                    Singleton<UIManager>.I.SetDisplayFooter(false);
                    m_LeagueTopDialog.gameObject.SetActive(false);
                    m_LeagueTopDialog.HideLeagueClassModelUI(leagueTopModel.userLeague.LeagueRank);
                    // Each branch fades back in by itself, so the fade-in happens after the dialog
                    // swap has been made.
                    Singleton<UIManager>.I.UIFade.InCoroutine(null, 0.12f, 0.0f);
                }
                else
                {

                    dialog = Singleton<UIManager>.I.CreateDialog<UI_LeagueRewardsDialog>(
                        new ResourceInfo("UI/Dialog/League/UI_LeagueRewardsDialogNew"),
                        true);
                    dialog.Open();
                    dialog.Init(state != LEAGUE_STATE.AGGREGATING, leagueTopModel.league, leagueTopModel.userLeague, leagueTopModel.cardPresentFlg, () =>
                    {
                        Singleton<UIManager>.I.SetDisplayHeader(true);
                        Singleton<UIManager>.I.SetDisplayFooter(true);
                        m_LeagueTopDialogNew.gameObject.SetActive(true);
                        m_LeagueTopDialogNew.ShowLeagueClassModelUI(leagueTopModel.userLeague.LeagueRank, leagueTopModel.leagueDailyMission != null);
                    });
                    Singleton<UIManager>.I.SetDisplayHeader(false);
                    Singleton<UIManager>.I.SetDisplayFooter(false);
                    m_LeagueTopDialogNew.gameObject.SetActive(false);
                    m_LeagueTopDialogNew.HideLeagueClassModelUI(leagueTopModel.userLeague.LeagueRank);
                    Singleton<UIManager>.I.UIFade.InCoroutine(null, 0.12f, 0.0f);

                }
            }, 0.12f, 0);
        }

        /// <summary>
        /// Shows the total-score ranking with the TOP ranking type and the server's aggregating
        /// flag. The close callback checks LeagueAppVersion again when it runs, to decide which top
        /// dialog to restore.
        /// </summary>
        private void OnLeagueTopRanking()
        {
            Singleton<UIManager>.I.UIFade.OutCoroutine(() =>
            {
                var dialog = Singleton<UIManager>.I.CreateDialog<UI_LeagueRankingDialog>(
                    new ResourceInfo("UI/Dialog/League/UI_LeagueRankingDialog"),
                    true);
                dialog.Open();
                dialog.Init(UI_LeagueRankingDialog.RankingType.TotalScore,
                    leagueTopModel.stAggregating, RANKING_TYPE.TOP,
                    () =>
                    {
                        Singleton<UIManager>.I.SetDisplayHeader(true);
                        Singleton<UIManager>.I.SetDisplayFooter(true);
                        if (leagueTopModel.league.LeagueAppVersion == 0)
                        {
                            m_LeagueTopDialog.gameObject.SetActive(true);
                            m_LeagueTopDialog.ShowLeagueClassModelUI(leagueTopModel.userLeague.LeagueRank);
                        }
                        else
                        {
                            m_LeagueTopDialogNew.gameObject.SetActive(true);
                            m_LeagueTopDialogNew.ShowLeagueClassModelUI(leagueTopModel.userLeague.LeagueRank, leagueTopModel.leagueDailyMission != null);
                        }
                    },
                    leagueTopModel.league);
                Singleton<UIManager>.I.SetDisplayHeader(false);
                Singleton<UIManager>.I.SetDisplayFooter(false);
                if (leagueTopModel.league.LeagueAppVersion == 0)
                {
                    m_LeagueTopDialog.gameObject.SetActive(false);
                    m_LeagueTopDialog.HideLeagueClassModelUI(leagueTopModel.userLeague.LeagueRank);
                }
                else
                {
                    m_LeagueTopDialogNew.gameObject.SetActive(false);
                    m_LeagueTopDialogNew.HideLeagueClassModelUI(leagueTopModel.userLeague.LeagueRank);
                }
                Singleton<UIManager>.I.UIFade.InCoroutine(null, 0.12f, 0.0f);
            }, 0.12f, 0);
        }

        /// <summary>
        /// Same flow as OnLeagueTopRanking but requests RankingType.Hiscore; only the New top
        /// dialog's onSelectMaxRanking is wired to it.
        /// </summary>
        private void OnLeagueTopHiscoreRanking()
        {
            Singleton<UIManager>.I.UIFade.OutCoroutine(() =>
            {
                var dialog = Singleton<UIManager>.I.CreateDialog<UI_LeagueRankingDialog>(
                    new ResourceInfo("UI/Dialog/League/UI_LeagueRankingDialog"),
                    true);
                dialog.Open();
                dialog.Init(UI_LeagueRankingDialog.RankingType.Hiscore,
                    leagueTopModel.stAggregating, RANKING_TYPE.TOP,
                    () =>
                    {
                        Singleton<UIManager>.I.SetDisplayHeader(true);
                        Singleton<UIManager>.I.SetDisplayFooter(true);
                        if (leagueTopModel.league.LeagueAppVersion == 0)
                        {
                            m_LeagueTopDialog.gameObject.SetActive(true);
                            m_LeagueTopDialog.ShowLeagueClassModelUI(leagueTopModel.userLeague.LeagueRank);
                        }
                        else
                        {
                            m_LeagueTopDialogNew.gameObject.SetActive(true);
                            m_LeagueTopDialogNew.ShowLeagueClassModelUI(leagueTopModel.userLeague.LeagueRank, leagueTopModel.leagueDailyMission != null);
                        }
                    },
                    leagueTopModel.league);
                Singleton<UIManager>.I.SetDisplayHeader(false);
                Singleton<UIManager>.I.SetDisplayFooter(false);
                if (leagueTopModel.league.LeagueAppVersion == 0)
                {
                    m_LeagueTopDialog.gameObject.SetActive(false);
                    m_LeagueTopDialog.HideLeagueClassModelUI(leagueTopModel.userLeague.LeagueRank);
                }
                else
                {
                    m_LeagueTopDialogNew.gameObject.SetActive(false);
                    m_LeagueTopDialogNew.HideLeagueClassModelUI(leagueTopModel.userLeague.LeagueRank);
                }
                Singleton<UIManager>.I.UIFade.InCoroutine(null, 0.12f, 0.0f);
            }, 0.12f, 0);
        }

        /// <summary>
        /// The player-ranking dialog receives two callbacks: the first hides header, footer, top
        /// dialog and class model, and the second restores them. Both callbacks handle either
        /// version, though only the New top dialog wires this handler.
        /// </summary>
        void onLeagueTopPlayerRanking()
        {
            UI_LeaguePlayerRankingDialog.ShowDialog(
                () => {
                    Singleton<UIManager>.I.SetDisplayHeader(false);
                    Singleton<UIManager>.I.SetDisplayFooter(false);
                    if (leagueTopModel.league.LeagueAppVersion == 0)
                    {
                        m_LeagueTopDialog.gameObject.SetActive(false);
                        m_LeagueTopDialog.HideLeagueClassModelUI(leagueTopModel.userLeague.LeagueRank);
                    }
                    else
                    {
                        m_LeagueTopDialogNew.gameObject.SetActive(false);
                        m_LeagueTopDialogNew.HideLeagueClassModelUI(leagueTopModel.userLeague.LeagueRank);
                    }
                },
                () => {
                    Singleton<UIManager>.I.SetDisplayHeader(true);
                    Singleton<UIManager>.I.SetDisplayFooter(true);
                    if (leagueTopModel.league.LeagueAppVersion == 0)
                    {
                        m_LeagueTopDialog.gameObject.SetActive(true);
                        m_LeagueTopDialog.ShowLeagueClassModelUI(leagueTopModel.userLeague.LeagueRank);
                    }
                    else
                    {
                        m_LeagueTopDialogNew.gameObject.SetActive(true);
                        m_LeagueTopDialogNew.ShowLeagueClassModelUI(leagueTopModel.userLeague.LeagueRank, leagueTopModel.leagueDailyMission != null);
                    }
                }
                );
        }

        /// <summary>
        /// Shows the rank-up conditions from the user's league, the rank condition and the
        /// submissions held in leagueTopModel.
        /// </summary>
        private void OnClickConditionBtn()
        {
            UI_LeagueConditionDialog.Show(
                leagueTopModel.userLeague,
                leagueTopModel.leagueRankCondition,
                leagueTopModel.submissions);
        }

        private void OnClickDailyBtn()
        {
            // The daily mission dialog receives the whole top model.
            UI_LeagueDailyMissionDialog.Show(leagueTopModel);
        }

        /// <summary>
        /// A null or empty bonus list makes the click do nothing.
        /// </summary>
        private void OnClickBoostCardsBtn()
        {
            if (leagueTopModel.playMemberBonuses != null && leagueTopModel.playMemberBonuses.Count > 0)
            {
                UI_LeagueBoostCardDialog.CreateDialog(leagueTopModel.playMemberBonuses, null);
            }
        }

        /// <summary>
        /// Gets the cached user, then opens a confirmation that shows the boost cost, the duration
        /// in minutes and the bonus percent. BoostEffectSecond / 60 turns seconds into minutes; for
        /// example 1800 gives 30. The current gold and the cost are passed so the dialog can show
        /// them.
        /// </summary>
        private void OnClickBoostBtn()
        {
            UserModelCache.I.Get((user) =>
            {
                var dlg = Singleton<UIManager>.I.CreateDialog<UI_ConfirmDiaItemDialog>(
                ResourceInfo.UI.Dialog.CreateConfirmDiaBoostDialog(), true);
                dlg.Init(Singleton<TextManager>.I.Translate(Lang.MENU_BOOST_BUY_MESSAGE_MAIN,
                    leagueTopModel.league.BoostNeedGold, leagueTopModel.league.BoostEffectSecond / 60, leagueTopModel.league.BoostBonusPercent),
                    string.Empty, user.ext.Gold, leagueTopModel.league.BoostNeedGold);
                dlg.okCallback = () =>
                {
                    // The gold check happens on OK using the gold read when the dialog opened.
                    // Example: cost 50 and gold 50 passes, because the test is <=. Gold 30 goes to
                    // the shortage dialog showing 30 and 50.
                    if (leagueTopModel.league.BoostNeedGold <= user.ext.Gold)
                    {
                        dlg.Close();
                        // The request sends the cost and the current gold. For non-zero versions,
                        // the response replaces user and userLeague in the shared model, and the
                        // boost display is updated with the new expiry time.
                        AjaxLeagueController.Boost.Action(leagueTopModel.league.BoostNeedGold, user.ext.Gold, (param) =>
                        {
                            if (leagueTopModel.league.LeagueAppVersion == 0)
                            {
                            }
                            else
                            {
                                leagueTopModel.user = param.user;
                                leagueTopModel.userLeague = param.userLeague;
                                m_LeagueTopDialogNew.SetBoost(
                                    true,
                                    false,
                                    leagueTopModel.league.BoostBonusPercent,
                                    leagueTopModel.league.BoostNeedGold,
                                    param.userLeague.BoostExpiredAt, true);
                            }
                        }, null, null);
                    }
                    else
                    {
                        // Shortage dialog: the first callback closes it and opens the diamond
                        // shop, the second only closes it.
                        var dialog = Singleton<UIManager>.I.CreateDialog<UI_ConfirmDialog>(
                            ResourceInfo.UI.Common.CreateConfirmDialog(), true);
                        dialog.message.text = string.Format(LACK_OF_DIAMOND_MESSAGE, user.ext.Gold, leagueTopModel.league.BoostNeedGold);
                        dialog.SetCallback(
                            () => {
                                dialog.Close();
                                var shopDialog = Singleton<UIManager>.I.CreateDialog<UI_ShopDiamondDialog>(ResourceInfo.UI.ShopDialog.CreateShopDiamondDialog(), true);
                                shopDialog.Open();
                            }, 
                            () => {
                                dialog.Close();
                            });
                        dialog.Open();
                    }
                };
                // Cancel only closes the confirmation; no request is sent.
                dlg.cancelCallback = () =>
                {
                    dlg.Close();
                };
                dlg.Open();
            }, false);
        }

        /// <summary>
        /// Used when the top response reports cards to choose. After the fade-out, it fetches the
        /// selectable cards, hides header and footer, starts the league BGM and opens the
        /// present-select dialog. When that dialog finishes, the League scene reloads, so the
        /// league top data is requested again.
        /// </summary>
        private void OnGetPresentSelectReward()
        {
            Singleton<UIManager>.I.UIFade.Out(() =>
            {
                AjaxLeagueController.GetSelectableCardList.Action(
                    (model) => {
                        Singleton<UIManager>.I.SetDisplayHeader(false);
                        Singleton<UIManager>.I.SetDisplayFooter(false);
                        Singleton<SoundUtil>.I.CallBgm("bgm_102");
                        UI_LeaguePresentSelectDialog.CreateDialog(
                            model,
                            () => 
                            {
                                Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.League, true);
                            });
                    }, null, null);
            }, 0.12f, 0);
        }
        /// <summary>
        /// Does nothing unless EffectUIManager reports itself valid. Otherwise it adds the Gac2F
        /// and Gac2B effect entries to the asset batch that Open has already started.
        /// </summary>
        public void AppendModelUIAssetBundle()
        {
            if (EffectUIManager.IsValid())
            {
                List<EffectUIManager.EffectUIDataFromAssetBundle> ans = new List<EffectUIManager.EffectUIDataFromAssetBundle>();
                ans.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.Gac2F, 0, 0, 1));
                ans.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.Gac2B, 2, 0, 1));
                EffectUIManager.I.AddAssetBundlesLoadCollectAppend(ans);
            }
        }

        /// <summary>
        /// Adds the league jingles to the sound load collection that Open loads in the same batch.
        /// </summary>
        private void AppendJingleSound()
        {
            Singleton<SoundUtil>.I.AddCollectSoundAppends(AssetBundleManager.LeagueJingles(), null);
        }

        /// <summary>
        /// Releases every object held by EffectUIManager; Close calls it before the base close.
        /// </summary>
        public void ReleaseUIEffect()
        {
            EffectUIManager.I.ReleaseObjectAll();
        }      

        /// <summary>
        /// Only the version-0 match list field is checked. When it is set, that dialog handles the
        /// back button and true is returned; otherwise false is returned.
        /// </summary>
        public override bool OnBackButton()
        {
            if (m_LeagueMatchDialog != null)
            {
                m_LeagueMatchDialog.OnBackButton();
                return true;
            }
            return false;
        }
    }
}
