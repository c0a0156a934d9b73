/*
 * Pause menu for the tap-pass tutorial step with two choices: close it, or skip the step after a
 * yes/no confirmation. Closing runs onClose; confirming the skip runs onAction and closes with
 * false, so onClose does not also run. While the confirmation is open, the isTapBtn flag on the
 * child UI_DialogWindow and disabled raycasts on child Images block further taps. Choosing No
 * lifts both.
 */
using Soccer.Common;
using System;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    using Common = Soccer.Common;
    public class UI_TutorialTapPassPauseDialog : UI_DialogAbstract
    {
        public Action onClose;
        public Action onAction;


        /// <summary>
        /// Looked up on first access and cached after that.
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
            if (isRunCloseEvent)
            {
                Common.Util.Action.CallOnce(ref onClose);
            }
            Destroy(gameObject);
        }
        public void Init(Action onAction)
        {
            this.onAction = onAction;
        }

        /// <summary>
        /// 一時停止ダイアログの表示
        /// </summary>
        /// <param name="onClose">ダイアログが閉じた時に呼ばれるコールバック</param>
        /// <param name="onAction"></param>
        public static void CreateTutorialTapPassPauseDialog(Action close, Action onAction)
        {
            // The caller's close is wrapped in its own CallOnce and stored as onClose, while Init
            // stores onAction for the skip path.
            var dialog = UIManager.I.CreateDialog<UI_TutorialTapPassPauseDialog>(
                ResourceInfo.UI.TutorialDialog.CreateTutoTapPassPauseDialog(), true);
            dialog.onClose = () =>
            {
                Common.Util.Action.CallOnce(ref close);
            };
            dialog.Init(onAction);
            // ダイアログを表示
            dialog.Open();
        }

        /// <summary>
        /// ダイアログ閉じるボタン押した
        /// 【呼び出し元】シーンに設置しているUnityのButtonコンポーネント
        /// </summary>
        public void OnCloseButton()
        {
            // Raycasts are switched off before closing, so no button under the dialog takes
            // another tap.
            SetButtonInteractive(false);
            Close();
        }

        /// <summary>
        /// ドロー画面ボタン押した
        /// 【呼び出し元】シーンに設置しているUnityのButtonコンポーネント
        /// </summary>
        public void OnClickCancelTapPass()
        {
            if (mDialogWindow.isTapBtn)
            {
                return;
            }
            mDialogWindow.isTapBtn = true;
            SetButtonInteractive(false);

            UIManager.I.UIDialog.ShowYesNo(TextManager.I.Translate(Lang.TUTORIAL_SKIP_TAPPASS),
                () =>
                {
                    Common.Util.Action.CallOnce(ref onAction);
                    // Closing with false skips onClose, so only onAction runs on a confirmed skip.
                    Close(false);
                },
                () =>
                {
                    mDialogWindow.isTapBtn = false;
                    SetButtonInteractive(true);
                });
        }

        // Button操作をコントロールする
        public void SetButtonInteractive(bool isActive)
        {
            // Same raycast switch as the other pause menus: with isActive false, no active Image
            // under the dialog takes clicks.
            Image[] children = GetComponentsInChildren<Image>();
            for (int i = 0; i < children.Length; i++)
            {
                children[i].raycastTarget = isActive;
            }
        }
    }
}
