/*
 * Swaps a button's sprite and turns pressing on or off, tinting all child graphics to match.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// ボタンの画像と押下可否の切り替え. A button that can't be pressed is greyed.
	/// </summary>
	public class UI_ButtonController : MonoBehaviour
	{
		[SerializeField]
		private Button mButton;
		[SerializeField]
		private Image mImage;

		private Button ButtonScr
		{
			get
			{
				// The Button is looked up once, on first use, when none is assigned.
				if (mButton == null) { mButton = GetComponent<Button>(); }
				return mButton;
			}
		}

		public void SetBtnImage(Sprite sprite)
		{
			// Without an assigned Image, the one on this object is used.
			Image img = mImage != null ? mImage : GetComponent<Image>();
			if (img != null)
			{
				img.sprite = sprite;
			}
		}

		public void SetBtnInteractive(bool interactive)
		{
			if (ButtonScr != null)
			{
				ButtonScr.interactable = interactive;
			}
			foreach (Graphic g in GetComponentsInChildren<Graphic>(true))
			{
				// This replaces the whole colour, so any other tint on these graphics is lost.
				g.color = interactive ? Color.white : Color.gray;
			}
		}
	}
}
