/*
 * Drives the in-match pause window. The window pops in and out with a scale tween, and the dialog
 * fills its texts, clear condition and up to three sub-quota rows from caller data. It routes the
 * back, option, retire, retry and formation buttons to sub-dialogs, server requests and the public
 * callbacks. While a sub-dialog or request is pending, touches on this window are blocked through
 * SetButtonInteractive. Only the latest child dialog is kept in mDialog, so opening a new one
 * closes the previous one. Every child canvas is pointed at the same child camera.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;
using Soccer.UI.Tutorial;
using Soccer.Common;
using UnityEngine.UI;
using Soccer.Common.Util;

namespace Soccer.UI.Dialog
{
    public class UI_PauseDialog : UI_DialogAbstract
    {
        [SerializeField]
        private RectTransform mWindow;

        [SerializeField]
        private Text mTextAreaName;

        [SerializeField]
        private Text mTextStageName;

        [SerializeField]
        private Text mTextClearCondition;

        [SerializeField]
        private Text mClearQuotaTitle;

        [SerializeField]
        private List<GameObject> mClearQuotaList;

        [SerializeField]
        private GameObject mClearConditionPanel;

        [SerializeField]
        private GameObject mQuotaPanel;

        [SerializeField]
        private GameObject m_RetryButton;

        [SerializeField]
        private GameObject m_FormationButton;

        /// <summary>
        /// Set by Init. It later chooses the quota title, the retire warning text and which server
        /// endpoints the retry flow calls.
        /// </summary>
        private bool isLeague;

        /// <summary>
        /// The child dialog most recently opened from this window. Opening another one or pressing
        /// back closes it first.
        /// </summary>
        private UI_DialogAbstract mDialog;

        public System.Action onBack;
        public System.Action onRetire;
        public System.Action onRetry;
        public System.Action onFormation;

        /// <summary>
        /// Starting at zero scale keeps the window invisible until Open tweens it in.
        /// </summary>
        protected override void Awake ()
        {
            base.Awake();
            Canvas canvas = GetComponent<Canvas>();
            SetCanvasCamera(canvas);
            mWindow.localScale = new Vector3(0f, 0f, 0f);
        }

        /// <summary>
        /// Looks for a child named "PauseDialog_Camera" under this dialog and switches the given
        /// canvas to screen-space-camera rendering through it. Sub-dialogs are passed here too, so
        /// they draw through the same camera. A null canvas or a missing camera leaves the canvas
        /// untouched.
        /// </summary>
        public void SetCanvasCamera(Canvas canvas)
        {
            if (canvas == null)
            {
                return;
            }
            Transform camTrs = transform.FindChild("PauseDialog_Camera");
            Camera objCam = camTrs != null ? camTrs.GetComponent<Camera>() : null;
            if (objCam == null)
            {
                return;
            }
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = objCam;
        }
    
        /// <summary>
        /// Resets the scale to zero before tweening to 1 over 0.2 seconds, so a second Open replays
        /// the pop-in instead of starting from the current scale.
        /// </summary>
        public override void Open ()
        {
            mWindow.localScale = new Vector3(0f, 0f, 0f);
            mWindow.DOScale(1f, 0.2f);
        }

        public override void Close()
        {
            Close(true);
        }

        /// <summary>
        /// Passing false closes the window without firing onBack. Either way the GameObject is
        /// destroyed only after the 0.2 second shrink tween completes.
        /// </summary>
        public void Close(bool runCloseEvent)
        {
            if (runCloseEvent)
            {
                Soccer.Common.Util.Action.CallOnce(ref onBack);
            }
            mWindow.DOScale(0f, 0.2f).OnComplete(() => {
                Destroy(gameObject);
            });
        }

        /// <summary>
        /// Game mode shows the formation button, and shows the retry button only outside a league.
        /// Both modes then share Init.
        /// </summary>
        public void InitForGame(string area_name, string stage_name, string clear_condition, List<string> quota_list, List<bool> clear_quota_list, bool isLeague)
        {

            if (isLeague)
            {
                m_RetryButton.SetActive(false);
            }
            else
            {
                m_RetryButton.SetActive(true);
            }
            m_FormationButton.SetActive(true);

            this.Init(area_name, stage_name, clear_condition, quota_list, clear_quota_list, isLeague);
        }

        /// <summary>
        /// Training hides both retry and formation before the shared Init.
        /// </summary>
        public void InitForTraining(string area_name, string stage_name, string clear_condition, List<string> quota_list, List<bool> clear_quota_list, bool isLeague)
        {
            m_RetryButton.SetActive(false);
            m_FormationButton.SetActive(false);
            this.Init(area_name, stage_name, clear_condition, quota_list, clear_quota_list, isLeague);
        }

        /// <summary>
        /// A null or empty stage name hides the stage label, and an empty clear condition hides its
        /// panel. The quota panel appears only when clear_quota_list is non-empty and at least one
        /// quota_list entry has text.
        /// </summary>
        public void Init(string area_name, string stage_name, string clear_condition, List<string> quota_list, List<bool> clear_quota_list, bool isLeague)
        {
            this.isLeague = isLeague;
            mTextAreaName.text = area_name;

            if (!string.IsNullOrEmpty(stage_name))
            {
                mTextStageName.gameObject.SetActive(true);
                mTextStageName.text = stage_name;
            }
            else
            {
                mTextStageName.gameObject.SetActive(false);
            }

            if (!string.IsNullOrEmpty(clear_condition))
            {
                mClearConditionPanel.SetActive(true);
                mTextClearCondition.text = clear_condition;
            }
            else
            {
                mClearConditionPanel.SetActive(false);
            }

            bool is_active_quota = false;
            if (clear_quota_list != null && clear_quota_list.Count > 0)
            {
                // 表示物があるかをチェック
                for (int i=0 ; i < quota_list.Count ; ++i)
                {
                    if (!string.IsNullOrEmpty(quota_list[i]))
                    {
                        is_active_quota = true;
                        break;
                    }
                }
            }

            if (is_active_quota)
            {
                mQuotaPanel.SetActive(true);

                // League pauses label the quota block as promotion missions, and all other pauses
                // label it as sub clear conditions.
                if (isLeague)
                {
                    mClearQuotaTitle.text = "昇格ミッション";
                }
                else
                {
                    mClearQuotaTitle.text = "サブクリア条件";
                }

                // 表示物があれば表示
                for (int i=0 ; i < 3 ; ++i)
                {
                    if (clear_quota_list.Count > i && !string.IsNullOrEmpty(quota_list[i]))
                    {
                        mClearQuotaList[i].SetActive(true);
                        mClearQuotaList[i].GetComponentInChildren<Toggle>().isOn = clear_quota_list[i];
                        mClearQuotaList[i].GetComponentInChildren<Text>().text = quota_list[i];
                    }
                    else
                    {
                        mClearQuotaList[i].SetActive(false);
                    }
                }
            }
            else
            {
                mQuotaPanel.SetActive(false);
            }
        }

        /// <summary>
        /// Hides or shows the whole GameObject without playing the scale tween.
        /// </summary>
        public void SetVisible(bool is_show)
        {
            this.gameObject.SetActive(is_show);
        }

        /// <summary>
        /// Buttons are left disabled here because onBack is expected to dismiss the window.
        /// </summary>
        public void OnBackButton()
        {
            SetButtonInteractive(false);
            if (mDialog != null) {
                mDialog.Close();
            }
            Soccer.Common.Util.Action.CallOnce(ref onBack);
        }

        /// <summary>
        /// The option dialog's close callback turns input back on and reapplies the flick
        /// sensitivity from the saved config, so a changed setting takes effect in the running
        /// match.
        /// </summary>
        public void OnOptionButton()
        {
            SetButtonInteractive(false);
            UI_InGameOptionDialog dialog = Soccer.UI.Dialog.UI_InGameOptionDialog.CreateInGameOptionDialog(()=> {
                SetButtonInteractive(true);
                Singleton<GameManagerScript>.I.PuniFlickSensi(Singleton<DataManager>.I.Config.FlickSensitive);
            });
            SetCanvasCamera(dialog.GetComponent<Canvas>());
            if (mDialog != null) {
                mDialog.Close();
            }
            mDialog = dialog;
        }

        /// <summary>
        /// On confirm, only onRetire fires and input stays blocked. On cancel, input comes back and
        /// only the confirm dialog closes. In a league, the message warns that the win-streak
        /// condition will not be met.
        /// </summary>
        public void OnRetireButton()
        {
            SetButtonInteractive(false);
            UI_ConfirmDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmDialog(),true);
            if (isLeague)
            {
                dialog.message.text = "リタイアします\n\n連勝条件は満たされません\nよろしいですか？";
            }
            else
            {
                dialog.message.text = "リタイアします\nよろしいですか？";
            }
            dialog.SetCallback(() =>
                {
                    dialog.Close();
                    Soccer.Common.Util.Action.CallOnce(ref onRetire);
                },
                () =>
                {
                    SetButtonInteractive(true);
                    dialog.Close();
                }
            );
            dialog.Open();
            SetCanvasCamera(dialog.GetComponent<Canvas>());
            if (mDialog != null) {
                mDialog.Close();
            }
            mDialog = dialog;
        }

        /// <summary>
        /// Called with the server's CheckRetry answer. If retry is allowed, a confirm dialog posts
        /// the match result and then fires onRetry. If it is not allowed, a plain message dialog
        /// just restores input when dismissed.
        /// </summary>
        private void showRetryDialog(bool canRetry, string message) {
            if (canRetry)
            {
                UI_ConfirmDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmDialog(),true);
                dialog.message.text = message.ReplaceHTML();
                dialog.SetCallback(() =>
                    {
                        // リトライ前に試合情報を保存する
                        string send_string = Singleton<GameManagerScript>.I.gameResultData.GetSendString();

                        // The endpoint choice mirrors OnRetryButton: league, then any match type
                        // other than OtherMatch, then quest. In each branch, success fires
                        // onRetry, an error restores input, and the completion handler closes the
                        // confirm dialog.
                        if (isLeague)
                        {
                            AjaxLeagueController.Retry.Action(send_string,
                                (AjaxLeagueController.Retry.Model.Param model) =>
                                {
                                    Soccer.Common.Util.Action.CallOnce(ref onRetry);
                                },
                                (Error error) =>
                                {
                                    SetButtonInteractive(true);
                                },
                                (AjaxLeagueController.Retry.Model complete) =>
                                {
                                    dialog.Close();
                                }
                            );
                        }
                        else if (Singleton<DataManager>.I.SceneData.MatchType != DataManager.MatchType.OtherMatch)
                        {
                            // フリー対戦
                            AjaxFriendController.Retry.Action(send_string,
                                (AjaxFriendController.Retry.Model.Param model) =>
                                {
                                    Soccer.Common.Util.Action.CallOnce(ref onRetry);
                                },
                                (Error error) =>
                                {
                                    SetButtonInteractive(true);
                                },
                                (AjaxFriendController.Retry.Model complete) =>
                                {
                                    dialog.Close();
                                }
                            );
                        }
                        else
                        {
                            AjaxQuestController.Retry.Action(send_string,
                                (AjaxQuestController.Retry.Model.Param model) =>
                                {
                                    Soccer.Common.Util.Action.CallOnce(ref onRetry);

                                },
                                (Error error) =>
                                {
                                    SetButtonInteractive(true);
                                },
                                (AjaxQuestController.Retry.Model complete) =>
                                {
                                    dialog.Close();
                                }
                            );
                        }
                    },
                    () =>
                    {
                        SetButtonInteractive(true);
                        dialog.Close();
                    }
                );
                dialog.Open();
                SetCanvasCamera(dialog.GetComponent<Canvas>());
                if (mDialog != null) {
                    mDialog.Close();
                }
                mDialog = dialog;
            }
            else
            {
                Singleton<UIManager>.I.UIDialog.Show(
                    message.ReplaceHTML(), 
                    () =>
                    {
                        SetButtonInteractive(true);
                    }
                );
            }
        }
        
        /// <summary>
        /// Asks the matching server endpoint whether a retry is allowed before showing anything. A
        /// request error re-enables input.
        /// </summary>
        public void OnRetryButton() {
            SetButtonInteractive(false);
            if (isLeague) {
                AjaxLeagueController.CheckRetry.Action(
                    (AjaxLeagueController.CheckRetry.Model.Param model) =>
                    {
                        showRetryDialog(model.canRetry, model.message);
                    },
                    (Error error) => {
                        SetButtonInteractive(true);
                    }
                );
            }
            else if (Singleton<DataManager>.I.SceneData.MatchType != DataManager.MatchType.OtherMatch)
            {
                // フリー対戦
                AjaxFriendController.CheckRetry.Action(
                    (AjaxFriendController.CheckRetry.Model.Param model) =>
                    {
                        showRetryDialog(model.canRetry, model.message);
                    },
                    (Error error) => {
                        SetButtonInteractive(true);
                    }
                );
            }
            else
            {
                AjaxQuestController.CheckRetry.Action(
                    (AjaxQuestController.CheckRetry.Model.Param model) =>
                    {
                        showRetryDialog(model.canRetry, model.message);
                    },
                    (Error error) => {
                        SetButtonInteractive(true);
                    }
                );
            }
        }

        /// <summary>
        /// Does not block input and uses Call rather than CallOnce, so repeated taps can fire
        /// onFormation again.
        /// </summary>
        public void OnFormationButton() {
            Soccer.Common.Util.Action.Call(onFormation);
        }

        /// <summary>
        /// Toggling raycastTarget on every child Image blocks taps without greying out the window.
        /// </summary>
        public void SetButtonInteractive(bool isActive)
        {
            Image[] imgs = this.GetComponentsInChildren<Image>();
            for (int i=0;i<imgs.Length;++i){
                imgs[i].raycastTarget = isActive;
            }
        }
    }
}
