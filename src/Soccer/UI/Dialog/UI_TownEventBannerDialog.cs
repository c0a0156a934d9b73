/*
 * Event-banner dialog that is hidden and shown again instead of destroyed. SetEventBanner binds
 * the banner controller, or hides the banner if the list is empty. Close deactivates the object
 * and saves the current banner index. Popup pushes the dialog back onto UIManager's stack,
 * reactivates it, restores the index and restarts the banner on the next frame.
 */
using System.Collections.Generic;
using System.Collections;
using Soccer.Common;
using Soccer.UIScene;

namespace Soccer.UI.Dialog
{
    public class UI_TownEventBannerDialog : UI_TownDialog
    {
        //イベントバナーコントローラー
        UI_EventBannerController eb_ctrl;

        /// <summary>
        /// Banner index saved by Close and restored by Popup.
        /// </summary>
        int stopBannerCount;

        public override void Open()
        {
            base.Open();
        }

        /// <summary>
        /// Overrides the base Close without calling it: nothing is destroyed, IsStop is left set
        /// and the SpUI stays hidden.
        /// </summary>
        public override void Close()
        {
            gameObject.SetActive(false);
            if(eb_ctrl != null)
            {
                stopBannerCount = eb_ctrl.mCurrentBannerIdx;
            }
        }

        public void SetEventBanner(List<EventBannerData> event_banner_list)
        {
            // With an empty list eb_ctrl stays null, so Popup later skips the banner restart.
            if (event_banner_list.Count > 0)
            {
                eb_ctrl = transform.GetTargetTransformEquals("UI_EventBanner").GetComponentInChildren <UI_EventBannerController>();
                eb_ctrl.Init(event_banner_list);
            }else
            {
                transform.GetTargetTransformEquals("UI_EventBanner").gameObject.SetActive(false);
            }
        }

        protected override void Awake()
        {
            base.Awake();
        }

        public void Popup()
        {
            if(gameObject != null)
            {
                UI_TownEventBannerDialog udb = gameObject.GetComponent<UI_TownEventBannerDialog>();
                UIManager.I.AddDialogStack(udb);
                gameObject.SetActive(true);

                if(eb_ctrl != null)
                {
                    eb_ctrl.mCurrentBannerIdx = stopBannerCount;
                    // Started after SetActive(true) because Unity cannot start a coroutine on an
                    // inactive object.
                    StartCoroutine(PsBannerRestart());
                }
            }

        }
 
        IEnumerator PsBannerRestart()
        {
            // Waits one frame after reactivation before refreshing the banner and restarting its
            // cycle.
            yield return null;

            eb_ctrl.UpdateCurrentBanner();


            eb_ctrl.RestartCoroutine();
        }


        /// <summary>
        /// Hides the dialog without saving the banner index or touching the dialog stack.
        /// </summary>
        public void Blind()
        {
            gameObject.SetActive(false);
        }
    }
}
