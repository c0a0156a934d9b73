/*
 * Opens a full-screen scene by hiding the header and footer and enabling screen tap, then requests
 * the card gacha cabinet list. On success it creates a UI_AdvDialog and reports completion through
 * onComplete. Close destroys that dialog before the base close runs.
 */
using Soccer.Common;
using Soccer.UI.Dialog;
using UnityEngine;

namespace Soccer.UIScene
{
    public class UI_Adv : UI_Scene<UI_Adv>
    {
        private UI_AdvDialog mDlg;

        public UI_Adv() { }

        protected override void Awake()
        {
            base.Awake();
        }

        public override void Open(System.Action<bool> onComplete)
        {
            Singleton<Soccer.Common.UIManager>.I.SetDisplayFooter(false);
            Singleton<Soccer.Common.UIManager>.I.SetDisplayHeader(false);
            Singleton<Soccer.Common.UIManager>.I.SetDisplayScreenTap(true);

            InitRequest(onComplete);
        }

        private void InitRequest(System.Action<bool> onComplete)
        {
            System.Action<AjaxGachaController.CardGachaCabinetList.Model.Param> result_OK = (result) =>
            {
                // The dialog is kept in mDlg so that Close can destroy it.
                mDlg = Singleton<Soccer.Common.UIManager>.I.CreateDialog<
                    UI_AdvDialog>(Soccer.Common.ResourceInfo.UI.AdvDialog.CreateAdvDialog(), true);

                onComplete(true);
            };
            System.Action<Soccer.Common.Error> result_NG = null;
            // The error handler is empty, so after a failed request the dialog is not created and
            // onComplete is not called.
            result_NG = (error) =>
            {
            };
            Soccer.Common.AjaxGachaController.CardGachaCabinetList.Action(result_OK, result_NG, null);
        }

        private void DestroyGameObject()
        {
            // Unity's bool conversion is false for null or destroyed objects, and mDlg is cleared
            // afterwards, so a second Close does nothing here.
            if (mDlg)
            {
                GameObject.Destroy(mDlg.gameObject);
                mDlg = null;
            }
        }

        public override void Close()
        {
            DestroyGameObject();
            base.Close();

        }

        private void InitRequestArea(System.Action<bool> onComplete)
        {
            Soccer.Common.AjaxQuestController.Area.Action(1, 0,
                (result) =>
                {
                    onComplete(true);
                }, null, null);
        }
    }
}
