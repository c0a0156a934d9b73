/*
 * Pause menu for the tutorial training: close it, skip training after a yes/no confirmation, or
 * open flick settings as a sub-dialog held in mDialog. The confirmation text depends on
 * TutorialProgress.IsTutorial(), but both branches behave the same way: Yes runs onCancelTraining
 * and closes without onClose, and No restores taps. Taps are blocked by the isTapBtn flag on the
 * child UI_DialogWindow plus disabled raycasts on child Images. They are lifted again by the No
 * branch or when the flick dialog closes.
 */
using Soccer.Common;
using Soccer.UI.Tutorial;
using System;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    using Common = Soccer.Common;
    public class UI_TutorialTrainingPauseDialog : UI_DialogAbstract
    {
        public Action onClose;
        public Action onCancelTraining;
        private UI_DialogAbstract mDialog;


        /// <summary>
        /// Cached after the first GetComponentInChildren that finds a window.
        /// </summary>
        private UI_DialogWindow m_DialogWindow;
        private UI_DialogWindow mDialogWindow
        {
            get
            {
                if (m_DialogWindow == null)
                {
                    m_DialogWindow = GetComponentInChildren<UI_DialogWindow>();
                }

                return m_DialogWindow;
            }
        }

        /// <summary>
        /// ダイアログを開く処理
        /// </summary>
        override public void Open()
        {
        }

        /// <summary>
        /// ダイアログを閉じる処理
        /// </summary>
        override public void Close()
        {
            Close(true);
        }

        /// <summary>
        /// ダイアログを閉じる処理
        /// </summary>
        public void Close(bool isRunCloseEvent)
        {
            // The skip path passes false, so onClose, which wraps the caller's close, does not run
            // after onCancelTraining.
            if (isRunCloseEvent)
            {
                Common.Util.Action.CallOnce(ref onClose);
            }
            Destroy(gameObject);
        }
        public void Init(Action onCancelTraining)
        {
            this.onCancelTraining = onCancelTraining;
        }

        /// <summary>
        /// 一時停止ダイアログの表示
        /// </summary>
        /// <param name="onClose">ダイアログが閉じた時に呼ばれるコールバック</param>
        /// <param name="onCancelTraining"></param>
        public static void CreateTutorialTrainingPauseDialog(Action close, Action cancelTrainging)
        {
            var dialog = UIManager.I.CreateDialog<UI_TutorialTrainingPauseDialog>(
                ResourceInfo.UI.TutorialDialog.CreateTutoTraingingPauseDialog(), true);
            dialog.onClose = () =>
            {
                Common.Util.Action.CallOnce(ref close);
            };
            dialog.Init(cancelTrainging);
            // ダイアログを表示
            dialog.Open();
        }

        /// <summary>
        /// ダイアログ閉じるボタン押した
        /// 【呼び出し元】シーンに設置しているUnityのButtonコンポーネント
        /// </summary>
        public void OnCloseButton()
        {
            SetButtonInteractive(false);
            // The flick sub-dialog is closed first so it does not stay on screen after the pause
            // menu is destroyed.
            if (mDialog != null)
            {
                mDialog.Close();
            }
            Close();
        }

        /// <summary>
        /// ドロー画面ボタン押した
        /// 【呼び出し元】シーンに設置しているUnityのButtonコンポーネント
        /// </summary>
        public void OnClickCancelTraining()
        {
            if (mDialogWindow.isTapBtn)
            {
                return;
            }
            mDialogWindow.isTapBtn = true;
            SetButtonInteractive(false);
            // Only the message key differs between the two branches; the Yes and No actions are
            // the same.
            if (TutorialProgress.IsTutorial())
            {
                UIManager.I.UIDialog.ShowYesNo(TextManager.I.Translate(Lang.TUTORIAL_SKIP_TRAINING),
                    () =>
                    {
                        Common.Util.Action.CallOnce(ref onCancelTraining);
                        Close(false);
                    },
                    () =>
                    {
                        SetButtonInteractive(true);
                        mDialogWindow.isTapBtn = false;
                    });
            }
            else
            {
                UIManager.I.UIDialog.ShowYesNo(TextManager.I.Translate(Lang.TUTORIAL_SKIP_TRAINING_AFTER),
                    () =>
                    {
                        Common.Util.Action.CallOnce(ref onCancelTraining);
                        Close(false);
                    },
                    () =>
                    {
                        SetButtonInteractive(true);
                        mDialogWindow.isTapBtn = false;
                    });
            }
        }

        /// <summary>
        /// 操作設定ボタン押した
        /// 【呼び出し元】シーンに設置しているUnityのButtonコンポーネント
        /// </summary>
        public void OnClickFlickButton()
        {
            if (mDialogWindow.isTapBtn)
            {
                return;
            }
            mDialogWindow.isTapBtn = true;
            SetButtonInteractive(false);
            var dialog = UIManager.I.CreateDialog<UI_FlickSettingDialog>(
                ResourceInfo.UI.MenuDialog.CreateFlickSettingDialog(), true);
            // Unlike the match pause menu, this callback also calls dialog.Close() on the flick
            // dialog itself after restoring taps.
            dialog.onClose = () =>
            {
                SetButtonInteractive(true);
                mDialogWindow.isTapBtn = false;
                dialog.Close();
            };
            dialog.Init();
            dialog.Open();
            // Any earlier sub-dialog is closed once the new one is open, and mDialog is then
            // replaced.
            if (mDialog != null)
            {
                mDialog.Close();
            }
            mDialog = dialog;
        }

        // Button操作をコントロールする
        public void SetButtonInteractive(bool isActive)
        {
            // Disabling raycastTarget on each active Image under the dialog blocks every button at
            // once.
            Image[] children = GetComponentsInChildren<Image>();
            for (int i = 0; i < children.Length; i++)
            {
                children[i].raycastTarget = isActive;
            }
        }
    }
}
