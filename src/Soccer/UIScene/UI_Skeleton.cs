/*
 * Minimal scene controller: Open shows the footer, header and screen tap and reports completion at
 * once, while Awake and Close only defer to the base class.
 */
using UnityEngine;
using Soccer.Common;

namespace Soccer.UIScene
{
    /// <summary>
    /// 雛形シーン.
    /// </summary>
    public class UI_Skeleton : UIController
    {
        /// <summary>
        /// Awake内の処理です.
        /// </summary>
        protected override void Awake ()
        {
            base.Awake ();
        }

        /// <summary>
        /// Open処理.
        /// </summary>
        public override void Open(System.Action<bool> onComplete)
        {
            UIManager.I.SetDisplayFooter(true);
            UIManager.I.SetDisplayHeader(true);
            UIManager.I.SetDisplayScreenTap(true);

            // Called synchronously with true, so the scene is ready as soon as Open returns.
            onComplete(true);
        }

        /// <summary>
        /// 終了時に呼ばれる処理.
        /// </summary>
        public override void Close()
        {
            base.Close();
        }
    }
}
