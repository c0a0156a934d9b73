/*
 * Base class for town-screen dialogs: Awake looks up the controller, UI camera and town objects by
 * name, sets the controller's IsStop flag and, if configured, hides the town's SpUI. Every frame,
 * Update gathers the dialog's "TouchGuard" panels once, then tests each new touch against the
 * active ones. A hit sets IsStop and restarts a timer shared by all instances, and IsStop is
 * cleared once that timer runs out. Close clears IsStop, shows the SpUI again and destroys the
 * dialog object. The static helpers act on whichever dialog UIManager reports as current.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
using System.Collections.Generic;

namespace Soccer.UI.Dialog
{
    public class UI_TownDialog : UI_DialogAbstract
    {
        /// <summary>
        /// When true, Awake calls ShowSpUI(false) on the town and Close calls ShowSpUI(true).
        /// </summary>
        [SerializeField]
        private bool noSpUI = true;

        /// <summary>
        /// When true, TouchBlockCheck sets IsStop every frame whether or not anything is touched.
        /// </summary>
        [SerializeField]
        private bool modalDialog = false;

        /// <summary>
        /// When true, Update skips the timer and the guard scan, so IsStop stays as Awake set it
        /// until Close.
        /// </summary>
        [SerializeField]
        private bool noTouchGuard = false;

        protected TownController mTCtrl;
        protected Town mTownScr;
        private Camera mUICamScr = null;
        protected RenderMode mCanvasRenderMode = RenderMode.ScreenSpaceCamera;
        private int mStep = 0;
        private List<Transform> mListTouchGuardPanels = new List<Transform>();
        /// <summary>
        /// Static, so every open town dialog shares it: a hit in any dialog restarts it, and any
        /// dialog with touch guards clears IsStop once it drops below zero.
        /// </summary>
        static private float mTouchOffTimer = 0;

        public bool IsModalDialog
        {
            get { return modalDialog; }
        }

        public override void Open()
        {
        }

        protected override void Awake()
        {
            // Each lookup is by object name; if an object is missing, its field stays null.
            GameObject go_ctrl = GameObject.Find("Controller");
            if (go_ctrl != null)
            {
                mTCtrl = go_ctrl.GetComponent<TownController>();
                mTCtrl.IsStop = true;
            }

            GameObject go_uicam = GameObject.Find("UI_Camera");
            if (go_uicam != null)
            {
                mUICamScr = go_uicam.GetComponent<Camera>();
            }

            GameObject go_townscript = GameObject.Find("TownBase");
            if (go_townscript != null)
            {
                mTownScr = go_townscript.GetComponent<Town>();
            }

            if (noSpUI && mTownScr != null)
            {
                mTownScr.ShowSpUI(false);
            }

            base.Awake();
        }

        private void Update()
        {
            if (noTouchGuard == false)
            {
                // Runs before the switch below, so a modal dialog's TouchBlockCheck sets IsStop
                // again in the same frame after this clears it.
                mTouchOffTimer -= Time.deltaTime;
                if (mTouchOffTimer < 0)
                {
                    mTCtrl.IsStop = false;
                }
            }

            switch (mStep)
            {
                // Step 0 runs only on the first Update, so TouchGuard panels are collected once;
                // panels added later are never tested.
                case 0:
                    mStep++;
                    if (noTouchGuard == false)
                    {
                        mListTouchGuardPanels.Clear();
                        transform.GetTargetTransformsEq(ref mListTouchGuardPanels, "TouchGuard");
                        TouchBlockCheck();
                    }
                    break;
                case 1:
                    if (noTouchGuard == false)
                    {
                        TouchBlockCheck();
                    }
                    break;
            }

            // Subclass hook, called every frame after the touch-guard logic whatever the step.
            OnUpdate();
        }

        protected void TouchBlockCheck()
        {
            if (modalDialog)
            {
                mTCtrl.IsStop = true;
                return;
            }

            Vector2 touchPos = Vector2.zero;
            if (GetTouchPos(out touchPos) == true)
            {
                bool result = false;
                foreach (Transform targetObject in mListTouchGuardPanels)
				{
                    if (targetObject.gameObject.activeInHierarchy == false)
					{
                        continue;
                    }
                    // Inactive panels are skipped and the first hit ends the loop.
                    if (IsTouchUIPanel(mUICamScr, targetObject.gameObject, touchPos, (mCanvasRenderMode == RenderMode.ScreenSpaceOverlay)) == true)
                    {
                        result = true;
                        break;
                    }
                }

                if (result == true)
                {
                    mTCtrl.IsStop = true;
                    // Example: a hit sets 0.2 s; at 60 fps the timer goes below zero after about
                    // 12 frames, and IsStop is then cleared unless another hit restarted it.
                    mTouchOffTimer = 0.2f;
                }
            }
        }


        /// <summary>
        /// 指定座標が、TouchGuard等の触れない領域のボタンか。
        /// </summary>
        /// <param name="checkPos"></param>
        public bool IsTouchedBlockPanel(Vector2 checkPos)
        {
			// Returns false while the list is empty, that is before the first Update or when
			// noTouchGuard is set.
			for (var i = 0; i < mListTouchGuardPanels.Count; i++)
			{
				Transform targetObject = mListTouchGuardPanels[i];
				if (targetObject.gameObject.activeInHierarchy == false)
				{
					continue;
				}
                if (IsTouchUIPanel(mUICamScr, targetObject.gameObject, checkPos, (mCanvasRenderMode == RenderMode.ScreenSpaceOverlay)) == true)
				{
					return true;
				}
			}
			return false;
        }

        public static bool IsTouchUIPanel(Camera uiCamera, GameObject tarGo, Vector2 touchPos, bool screenSpaceOverlay)
        {
            // The target needs a RectTransform; its world corners come back as bottom-left,
            // top-left, top-right, bottom-right.
            RectTransform rtrans = tarGo.GetComponent<RectTransform>();

            Vector3[] fourCorners = new Vector3[4];
            rtrans.GetWorldCorners(fourCorners);

            // On an overlay canvas the world corners are already screen pixels, so only camera
            // canvases are converted; corner 2 is never read.
            if (screenSpaceOverlay == false)
            {
                fourCorners[0] = RectTransformUtility.WorldToScreenPoint(uiCamera, fourCorners[0]);
                fourCorners[1] = RectTransformUtility.WorldToScreenPoint(uiCamera, fourCorners[1]);
                fourCorners[3] = RectTransformUtility.WorldToScreenPoint(uiCamera, fourCorners[3]);
            }

            // Built from bottom-left, with width taken from bottom-right and height from top-left,
            // so rotation is ignored. Example: corners (100,50), (100,150) and (300,50) give a
            // 200x100 rect at (100,50), which contains a touch at (150,60).
            Rect buttonRect = new Rect(fourCorners[0].x, fourCorners[0].y, (fourCorners[3].x - fourCorners[0].x), (fourCorners[1].y - fourCorners[0].y));

            if (buttonRect.Contains(touchPos))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 継承クラスのアップデート。UI_TownDialog.Update()を使用しています。
        /// </summary>
        protected virtual void OnUpdate()
        {
        }

        /// <summary>
        /// Only the first touch is read, and only on the frame it begins; all other frames return
        /// false with a zero position.
        /// </summary>
        public bool GetTouchPos(out Vector2 touchedPos)
        {
            touchedPos = Vector2.zero;

            if (0 < Input.touchCount)
            {//タッチ数！

                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {//タッチ開始
                    touchedPos = Input.GetTouch(0).position;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Does not call the base Close; it restores the town state and destroys the whole dialog
        /// object.
        /// </summary>
        public override void Close()
        {
            if (mTCtrl != null)
            {
                mTCtrl.IsStop = false;
            }

            if (noSpUI && mTownScr != null)
            {
                mTownScr.ShowSpUI(true);
            }

            Destroy(gameObject);
        }

        public void GoBack()
        {
            // Closes whichever dialog UIManager reports as current, not necessarily this one.
            var curDialog = UIManager.I.GetCurrentDialog();

            if (curDialog != null)
            {
                curDialog.Close();
            }
        }

        public void GoRoot()
        {
            // Every dialog is closed first, so the town menu opens as the only dialog.
            UIManager.I.CloseAllDialog();

            UI_DialogAbstract dl = UIManager.I.CreateDialog<UI_TownMenuDialog>(ResourceInfo.UI.TownDialog.CreateTownMenuDialog(), true);
            dl.Open();
        }

        public static bool IsModalCurrDialog()
        {
            // The as-cast yields null for dialogs that are not town dialogs, so those count as not
            // modal.
            UI_TownDialog currDialog = UIManager.I.GetCurrentDialog() as UI_TownDialog;
            if (currDialog == null)
            {
                return false;
            }

            return currDialog.IsModalDialog;
        }

        public static void CloseCurrentDialog()
        {
            var curDialog = UIManager.I.GetCurrentDialog();

            // When any dialog is current, every dialog is closed, not only the current one.
            if (curDialog != null)
            {
                UIManager.I.CloseAllDialog();
            }
        }
    }
}
