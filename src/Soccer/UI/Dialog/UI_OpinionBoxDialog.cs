/*
 * Sends a free-text opinion to the server. OnEnterOpinion keeps the latest text, and
 * OnSubmitButton sends it only when it is non-empty, closing the dialog after showing the server's
 * reply message; an empty entry shows a warning and keeps the dialog open.
 */
using DG.Tweening;
using Soccer.Common;
using Soccer.Common.Util;
using System;
using Action = System.Action;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog {
    public class UI_OpinionBoxDialog : UI_DialogAbstract {

        private string mOpinion;

        [SerializeField]
        private InputField mInputOpinion;

        public Action onClose;

        public override void Open() {


        }

        public override void Close() {
            Destroy(gameObject);
        }

        public void OnCloseButton() {
            Util.Action.CallOnce(ref onClose);
        }

        public void OnSubmitButton() {
            if ( !string.IsNullOrEmpty(mOpinion) ) {
                //意見送信
                AjaxOpinionController.Send.Action(mOpinion, delegate (AjaxOpinionController.Send.Model.Param result) {
                    Singleton<UIManager>.I.UIDialog.Show(result.message,()=> {});
                    OnCloseButton();
                },
                delegate (Error error) {
                    Singleton<UIManager>.I.UIDialog.Show(error, null);
                },
                delegate (AjaxOpinionController.Send.Model model) {
                    // Clears the HttpRequestLock flag inherited from UI_DialogAbstract. After a
                    // failed send the dialog stays open with the error shown.
                    HttpRequestLock = false;
                });
            } else {
                Singleton<UIManager>.I.UIDialog.Show(Lang.OPINION_ERROR_EMPTY, () => { });
            }
            
        }

        public void OnEnterOpinion(string opinion) {
            mOpinion = opinion;
        }
    }
}
