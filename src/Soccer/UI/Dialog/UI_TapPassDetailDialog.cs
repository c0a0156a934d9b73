/*
 * A popup whose window scales in on Open with a jingle and a short BGM mute, and scales out before
 * closing. ShowTapPassDialog creates, wires and opens it in one call.
 */
using DG.Tweening;
using Soccer.Common;
using UnityEngine;

namespace Soccer.UI.Dialog
{
	public class UI_TapPassDetailDialog : UI_DialogAbstract
	{
		[SerializeField] private RectTransform m_Window;

		public System.Action onClose;

        private bool isAnim = false;

		public static void ShowTapPassDialog(System.Action close)
        {
	        var dialog = Singleton<UIManager>.I.CreateDialog<UI_TapPassDetailDialog>(ResourceInfo.UI.TutorialDialog.CreateTapPassDetailDialog(), true);

            dialog.onClose = close;

            dialog.Open();
	    }
	    public override void Open()
		{
			Singleton<SoundUtil>.I.CallJingle("jingle_106");
			Singleton<SoundUtil>.I.MuteBgmTime(1.66f,0.25f,0.25f);

			// From() makes scale 0 the start value, so the window grows to its layout scale over
			// 0.25 seconds.
			m_Window.DOScale(0, 0.25f).From();
		}

		public override void Close()
		{
			if (onClose != null) {
				onClose ();
			}

			Destroy(gameObject);
		}
		public void CloseAnim()
        {
            // isAnim makes repeated OK taps start only one shrink. When the shrink completes,
            // Close runs onClose and destroys the object.
            if (!isAnim)
            {
                isAnim = true;

                // ウィンドウを閉じるアニメ
                m_Window.DOScale(0, 0.25f).OnComplete( () => {
	                Close();
                } );
            }
        }

        #region Callback
        public void OnButtonOK()
        {
        	CloseAnim ();
        }
        #endregion
		
	}
}
