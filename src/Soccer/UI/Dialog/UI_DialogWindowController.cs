/*
 * Wraps the Contents object in an instance of a dialog window prefab. Awake creates the window as
 * a child and hides Contents behind a CanvasGroup at zero alpha. Start, which Unity runs after
 * Awake, sizes the window, moves Contents inside it, shows it again, builds the option flags from
 * the Show fields and opens the window. Close hands the close request to the window, which plays
 * its tween and then fires OnClose.
 */
namespace Soccer.UI.Dialog
{
	using UnityEngine;
	using UnityEngine.UI;

	public class UI_DialogWindowController : MonoBehaviour
	{
		public UI_DialogWindow DialogWindowPrefab;
		public GameObject Contents;
		public Vector2 Size;
		public bool ShowCaption;
		public string CaptionText;
		public bool ShowCloseButton;
		public bool ShowBackButton;
		public Button.ButtonClickedEvent OnClose;
		public Button.ButtonClickedEvent OnBack;
		private UI_DialogWindow dialogWindowInstance;
		private CanvasGroup m_CG;
		private void Awake()
		{
			GameObject windowObj = this.InstantiateChild(this.DialogWindowPrefab.gameObject, base.gameObject);
			// Contents stays hidden until Start has moved it into the window, so it never shows at
			// its old place.
			this.m_CG = this.Contents.AddComponent<CanvasGroup>();
			this.m_CG.alpha = 0f;
			this.dialogWindowInstance = windowObj.GetComponent<UI_DialogWindow>();
		}
		private void Start()
		{
			RectTransform windowRect = this.dialogWindowInstance.Window.GetComponent<RectTransform>();
			RectTransform selfRect = base.GetComponent<RectTransform>();
			windowRect.sizeDelta = this.Size;
			this.dialogWindowInstance.GetComponent<RectTransform>().sizeDelta = selfRect.sizeDelta;
			// Passing false keeps Contents' local position, rotation and scale, now relative to
			// the window.
			this.Contents.transform.SetParent(this.dialogWindowInstance.Window.transform, false);
			this.m_CG.alpha = 1f;
			UI_DialogWindow.DialogOption dialogOption = UI_DialogWindow.DialogOption.None;
			if (this.ShowCloseButton)
			{
				dialogOption |= UI_DialogWindow.DialogOption.CloseButton;
			}
			// The events are handed over even when the matching button is hidden, so a close
			// through Close still fires OnClose.
			this.dialogWindowInstance.CloseEvent = this.OnClose;
			if (this.ShowBackButton)
			{
				dialogOption |= UI_DialogWindow.DialogOption.BackButton;
			}
			this.dialogWindowInstance.BackEvent = this.OnBack;
			if (this.ShowCaption)
			{
				dialogOption |= UI_DialogWindow.DialogOption.Caption;
			}
			this.dialogWindowInstance.OpenWindow(dialogOption, this.CaptionText);
		}
		public void Close()
		{
			this.dialogWindowInstance.CloseWindow();
		}
	}
}
