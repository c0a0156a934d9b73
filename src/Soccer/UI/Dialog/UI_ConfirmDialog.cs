/*
 * A yes/no dialog that keeps one callback per answer and hands each to the CallOnce helper by
 * reference. A yes press clears the no callback first, so the Close that follows cannot also fire
 * it; a Close with no prior yes press runs the no callback, as the comment inside Close explains.
 * Close then destroys the dialog's game object.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    public class UI_ConfirmDialog : UI_DialogAbstract
    {
        public Text message;

        private Action yesCallback;
        private Action noCallback;

        /// <summary>
        /// Opening needs no work here; the dialog is shown as soon as it exists.
        /// </summary>
        public override void Open()
        {

        }

        public override void Close()
        {
            // ESCによるCloseでCallOnceを候補しているので
            // ボタンが押されていない場合は
            // ESCで開いたことにしてcancelのCallbackを呼ぶ
            Soccer.Common.Util.Action.CallOnce(ref noCallback);

            // Guards against Close being reached after Unity has already destroyed the component
            // or its object.
            if (this != null && this.gameObject != null)
            {
                Destroy(this.gameObject);
            }
        }

        /// <summary>
        /// The no callback is optional; without it a no press or a plain Close runs nothing.
        /// </summary>
        public void SetCallback(Action yesCallback, Action noCallback = null)
        {
            this.yesCallback = yesCallback;
            this.noCallback = noCallback;
        }

        public void OnYesButton()
        {
            // Clearing this first stops a later Close from also reporting a cancel.
            noCallback = null;
            Soccer.Common.Util.Action.CallOnce(ref yesCallback);
        }

        public void OnNoButton()
        {
            // Does not close the dialog itself; destroying it is left to Close.
            Soccer.Common.Util.Action.CallOnce(ref noCallback);
        }
    }
}
