/*
 * Pause menu shown during a tutorial match: it can resume, skip the match after a yes/no
 * confirmation, or open flick, sound or camera settings as a sub-dialog. Only one sub-dialog is
 * kept in mDialog; opening another closes the old one, and closing the pause menu closes it too.
 * While a confirmation or sub-dialog is open, the isTapBtn flag on the child UI_DialogWindow and
 * disabled raycasts on every child Image block further taps. The No branch of the confirmation or
 * the sub-dialog's onClose lifts both. Skipping runs onCancelMatch and closes without running
 * onClose.
 */
using Soccer.Common;
using Soccer.UI.Tutorial;
using System;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    using Common = Soccer.Common;
    public class UI_TutorialMatchPauseDialog : UI_DialogAbstract
    {
        public Action onClose;
        public Action onCancelMatch;
        private UI_DialogAbstract mDialog;


        /// <summary>
        /// Looked up on first use and cached; if no UI_DialogWindow is found, the lookup is
        /// repeated on every access.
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
            // The skip path passes false so that only onCancelMatch fires, and the resume callback
            // does not fire as well.
            if (isRunCloseEvent)
            {
                Common.Util.Action.CallOnce(ref onClose);
            }
            Destroy(gameObject);
        }
        public void Init(Action onCancelMatch)
        {
            this.onCancelMatch = onCancelMatch;
        }

        /// <summary>
        /// 一時停止ダイアログの表示
        /// </summary>
        /// <param name="onClose">ダイアログが閉じた時に呼ばれるコールバック</param>
        /// <param name="onCancelMatch"></param>
        public static void CreateTutorialMatchPauseDialog(Action close, Action cancelMatch)
        {
            var dialog = UIManager.I.CreateDialog<UI_TutorialMatchPauseDialog>(
                ResourceInfo.UI.TutorialDialog.CreateTutoMatchPauseDialog(), true);
            // The caller's close is wrapped so it is routed through CallOnce with its own captured
            // variable.
            dialog.onClose = () =>
            {
                Common.Util.Action.CallOnce(ref close);
            };
            dialog.Init(cancelMatch);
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
            // Any open settings sub-dialog is closed before this menu is destroyed.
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
        public void OnClickCancelMatch()
        {
            // isTapBtn stops a second tap from acting before the confirmation appears or while it
            // is open.
            if (mDialogWindow.isTapBtn)
            {
                return;
            }
            mDialogWindow.isTapBtn = true;
            SetButtonInteractive(false);

            UIManager.I.UIDialog.ShowYesNo(TextManager.I.Translate(Lang.TUTORIAL_SKIP_MATCH),
                () =>
                {
                    Common.Util.Action.CallOnce(ref onCancelMatch);
                    Close(false);
                },
                () =>
                {
                    // Choosing No restores the flag and the raycasts so the menu responds again.
                    mDialogWindow.isTapBtn = false;
                    SetButtonInteractive(true);
                });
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
            // The new sub-dialog's onClose restores taps on this menu.
            var dialog = UIManager.I.CreateDialog<UI_FlickSettingDialog>(
                ResourceInfo.UI.MenuDialog.CreateFlickSettingDialog(), true);
            dialog.onClose = () =>
            {
                mDialogWindow.isTapBtn = false;
                SetButtonInteractive(true);

            };
            dialog.Init();
            dialog.Open();
            // The previous sub-dialog is closed only after the new one is open, and mDialog then
            // points at the new one.
            if (mDialog != null)
            {
                mDialog.Close();
            }
            mDialog = dialog;
        }

        /// <summary>
        /// サウンド設定ボタン押した
        /// 【呼び出し元】シーンに設置しているUnityのButtonコンポーネント
        /// </summary>
        public void OnClickSoundButton()
        {
            if (mDialogWindow.isTapBtn)
            {
                return;
            }
            mDialogWindow.isTapBtn = true;
            SetButtonInteractive(false);
            var dialog = UIManager.I.CreateDialog<UI_SoundSettingDialog>(
                ResourceInfo.UI.MenuDialog.CreateSoundSettingDialog(), true);
            dialog.onClose = () =>
            {
                mDialogWindow.isTapBtn = false;
                SetButtonInteractive(true);
            };
            dialog.Init();
            dialog.Open();

            if (mDialog != null)
            {
                mDialog.Close();

            }
            mDialog = dialog;
        }

        /// <summary>
        /// カメラ切り替えボタン押した
        /// 【呼び出し元】シーンに設置しているUnityのButtonコンポーネント
        /// </summary>
        public void OnClickCameraButton()
        {
            if (mDialogWindow.isTapBtn)
            {
                return;
            }
            mDialogWindow.isTapBtn = true;
            SetButtonInteractive(false);
            var dialog = UIManager.I.CreateDialog<UI_CameraSettingDialog>(
                    ResourceInfo.UI.MenuDialog.CreateCameraSettingDialog(), true);
            dialog.onClose = () =>
            {
                mDialogWindow.isTapBtn = false;
                SetButtonInteractive(true);
            };
            dialog.Init();
            dialog.Open();

            if (mDialog != null)
            {
                mDialog.Close();

            }
            mDialog = dialog;
        }

        // Button操作をコントロールする
        public void SetButtonInteractive(bool isActive)
        {
            // Switching off raycastTarget on every active Image under the dialog stops its buttons
            // from receiving clicks without changing how they look.
            Image[] children = GetComponentsInChildren<Image>();
            for (int i = 0; i < children.Length; i++)
            {
                children[i].raycastTarget = isActive;
            }
        }
    }
}
