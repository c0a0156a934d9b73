/*
 * In-game options menu that opens the flick, sound and camera setting dialogs. Each sub-dialog is
 * created, given an empty onClose, initialized and opened. Its canvas is then moved onto this
 * dialog's camera so it renders the same way. CreateInGameOptionDialog wires onClose to forward
 * once to the caller's close callback, and Close fires that callback before destroying the dialog.
 */
using UnityEngine;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// ゲーム内のオプションダイアログ
    /// </summary>
    public class UI_InGameOptionDialog : UI_DialogAbstract
    {
        public System.Action onClose;

        public override void Open()
        {
            
        }

        public override void Close()
        {
            Util.Action.CallOnce(ref onClose);
            GameObject.Destroy(gameObject);
        }

        /// <summary>
        /// オプションダイアログを生成
        /// </summary>
        /// <returns></returns>
        public static UI_InGameOptionDialog CreateInGameOptionDialog(System.Action close)
        {
            UI_InGameOptionDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_InGameOptionDialog>(ResourceInfo.UI.InGameDialog.CreateOptionDialog(), true);
            // Wraps the caller's callback so closing forwards to it through CallOnce.
            dialog.onClose = () => {
                Util.Action.CallOnce(ref close);
            };

            dialog.Open();

            return dialog;
        }


        /// <summary>
        /// 閉じるボタン押下処理
        /// </summary>
        public void OnCloseButton()
        {
            Close();
        }


        /// <summary>
        /// フリック感度のボタン
        /// </summary>
        public void OnClickFlickButton()
        {
            // Here the flick dialog gets Init before Open, while the sound and camera dialogs get
            // Init after Open.
            var dialog = Singleton<UIManager>.I.CreateDialog<UI_FlickSettingDialog>(ResourceInfo.UI.MenuDialog.CreateFlickSettingDialog(), true);
            dialog.onClose = () => { };
            dialog.Init();
            dialog.Open();
            this.SetCanvasCamera(dialog.GetComponent<Canvas>());
        }


        /// <summary>
        /// サウンドボタン押下処理
        /// </summary>
        public void OnClickSoundButton()
        {
            UI_SoundSettingDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_SoundSettingDialog>(ResourceInfo.UI.MenuDialog.CreateSoundSettingDialog(), true);
            dialog.onClose = () => { };
            dialog.Init();
            dialog.Open();
            this.SetCanvasCamera(dialog.GetComponent<Canvas>());
        }


        /// <summary>
        /// カメラボタン押下処理
        /// </summary>
        public void OnClickCameraButton()
        {
            var dialog = Singleton<UIManager>.I.CreateDialog<UI_CameraSettingDialog>(ResourceInfo.UI.MenuDialog.CreateCameraSettingDialog(), true);
            dialog.onClose = () => { };
            dialog.Init();
            dialog.Open();
            this.SetCanvasCamera(dialog.GetComponent<Canvas>());
        }

        /// <summary>
        /// Switches the given canvas to ScreenSpaceCamera, using this dialog's canvas camera. It
        /// does nothing if either canvas is missing or this canvas has no camera.
        /// </summary>
        public void SetCanvasCamera(Canvas canvas)
        {
            if (canvas == null)
            {
                return;
            }
            Camera cameraObj = this.GetComponent<Canvas>().worldCamera;
            if (cameraObj == null)
            {
                return;
            }

            canvas.renderMode = UnityEngine.RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = cameraObj;
        }
    }
}
