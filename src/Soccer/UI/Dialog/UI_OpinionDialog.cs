/*
 * Sends the text typed in the scene's OpinionInputField to the server and shows the server's
 * reply. HttpRequestLock blocks repeat submissions until the request's last callback clears it.
 */
using Soccer.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    public class UI_OpinionDialog : UI_DialogAbstract
    {
        public UI_OpinionDialog()
        {
        }

        public override void Open()
        {
        }

        public override void Close()
        {
            UnityEngine.Object.Destroy(gameObject);
        }

        // 送信ボタン
        public void OnSubmitButton()
        {
            if (HttpRequestLock){
                return;
            }
            
            HttpRequestLock = true;

            var go = GameObject.Find("OpinionInputField");
            var inputField = go.GetComponent<InputField>();
            var opinion = inputField.text;

            // Empty text releases the lock before the error message appears, so the player can
            // type and submit again.
            if (string.IsNullOrEmpty(opinion))
            {
                HttpRequestLock = false;
                UIManager.I.UIDialog.Show(Lang.OPINION_ERROR_EMPTY);
                return;
            }

            Soccer.Common.AjaxOpinionController.Send.Action(opinion, (result) =>
            {
                // Only a successful send closes the dialog, after its message is dismissed; on
                // error the dialog stays open.
                UIManager.I.UIDialog.Show(result.message, () =>
                {
                    Close();
                });
            }, (error) =>
            {
                UIManager.I.UIDialog.Show(error);
            }, (model) =>
            {
                HttpRequestLock = false;
            });
        }

        // 閉じるボタン
        public void OnCloseButton()
        {
            Close();
        }
    }
}
