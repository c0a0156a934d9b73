/*
 * Shows a dialog window through scale tweens. Awake collapses Window to zero scale; OpenWindow
 * shows or hides the optional close button, caption and back button children by flag, then plays
 * openTweenList. CloseWindow and OnBackButtonClick play closeTweenList and afterwards fire
 * CloseEvent or BackEvent. Both close paths share isTapBtn, so only the first close or back
 * request runs its tween and event.
 */
namespace Soccer.UI.Dialog
{
	using DG.Tweening;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	public class UI_DialogWindow : MonoBehaviour
	{
		/// <summary>
		/// Flags combine: CloseButton | Caption, value 5, shows those two children and hides
		/// BackButton.
		/// </summary>
		[Flags]
		public enum DialogOption
		{
			None = 0,
			CloseButton = 1,
			BackButton = 2,
			Caption = 4
		}
		[Serializable]
		public struct DialogTween
		{
			public Vector3 finalScale;
			public float tweenTime;
			public Ease easeTypeDOTween;
		}
		public GameObject Window;
		public List<UI_DialogWindow.DialogTween> openTweenList;
		public List<UI_DialogWindow.DialogTween> closeTweenList;
		public Button.ButtonClickedEvent CloseEvent
		{
			get;
			set;
		}
		public Button.ButtonClickedEvent BackEvent
		{
			get;
			set;
		}
		/// <summary>
		/// Set by the first close or back request; nothing in this class clears it, so later
		/// requests are ignored.
		/// </summary>
		public bool isTapBtn;
		private void Awake()
		{
			if (this.Window != null)
			{
				// Zero scale keeps the window invisible until the open tween grows it.
				this.Window.transform.localScale = Vector3.zero;
			}
		}
		public void OpenWindow(UI_DialogWindow.DialogOption option = UI_DialogWindow.DialogOption.None, string captionText = "")
		{
			if (this.Window != null)
			{
				Transform closeButton = this.Window.transform.FindChild("CloseButton");
				if (closeButton != null)
				{
					closeButton.gameObject.SetActive((option & UI_DialogWindow.DialogOption.CloseButton) != UI_DialogWindow.DialogOption.None);
				}
				Transform caption = this.Window.transform.FindChild("Caption");
				if (caption != null)
				{
					caption.gameObject.SetActive((option & UI_DialogWindow.DialogOption.Caption) != UI_DialogWindow.DialogOption.None);
					// An empty captionText leaves the caption's current text in place.
					if (!string.IsNullOrEmpty(captionText))
					{
						Transform captionTextTrans = this.Window.transform.FindChild("Caption/Text");
						if (captionTextTrans != null)
						{
							captionTextTrans.GetComponent<Text>().text = captionText;
						}
					}
				}
				Transform backButton = this.Window.transform.FindChild("BackButton");
				if (backButton != null)
				{
					backButton.gameObject.SetActive((option & UI_DialogWindow.DialogOption.BackButton) != UI_DialogWindow.DialogOption.None);
				}
			}
			this.SetScaleDOTween(this.openTweenList, null);
		}
		public void CloseWindow()
		{
			if (this.isTapBtn)
			{
				return;
			}
			this.isTapBtn = true;
			// The event fires only after the close tween finishes, and its listeners are then
			// removed so they run once.
			this.SetScaleDOTween(this.closeTweenList, delegate
			{
				if (this.CloseEvent != null)
				{
					this.CloseEvent.Invoke();
					this.CloseEvent.RemoveAllListeners();
				}
			});
		}
		public void OnCloseButtonClick()
		{
			this.CloseWindow();
		}
		public void OnBackButtonClick()
		{
			if (this.isTapBtn)
			{
				return;
			}
			this.isTapBtn = true;
			this.SetScaleDOTween(this.closeTweenList, delegate
			{
				if (this.BackEvent != null)
				{
					this.BackEvent.Invoke();
					this.BackEvent.RemoveAllListeners();
				}
			});
		}
		/// <summary>
		/// Steps are appended, so they play one after another: steps of 0.1 s and 0.15 s reach the
		/// callback at 0.25 s. With an empty list the callback is the sequence's only item. The
		/// scaled transform is the child found by the name "Window", not the Window field.
		/// </summary>
		private void SetScaleDOTween(List<UI_DialogWindow.DialogTween> targetTweenList, TweenCallback complete = null)
		{
			Sequence sequence = DOTween.Sequence();
			Transform window = base.transform.FindChild("Window");
			int i = targetTweenList.Count - 1;
			for (int j = 0; j <= i; j++)
			{
				UI_DialogWindow.DialogTween dialogTween = targetTweenList[j];
				sequence.Append(window.DOScale(dialogTween.finalScale, dialogTween.tweenTime).SetEase(dialogTween.easeTypeDOTween));
			}
			sequence.AppendCallback(complete);
		}
	}
}
