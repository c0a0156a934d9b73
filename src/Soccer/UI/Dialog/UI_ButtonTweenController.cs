/*
 * Gives a UI element press feedback and an enabled or disabled look through DOTween tweens, and
 * plays a sound on click. Pointer handlers tween the transform's scale toward pressedTween and,
 * when an Image is present, its color as well. LateUpdate polls the sibling Selectable's
 * interactable flag each frame and, when it changes, tweens to disableTween's look or back to the
 * defaults captured in Awake. Every handler first checks now_button_active, which LateUpdate
 * refreshes, so a non-interactable element only plays the disabled sound on press. Each new scale
 * or color tween kills the stored one first, so it replaces the running tween instead of competing
 * with it.
 */
namespace Soccer.UI.Dialog
{
	using DG.Tweening;
	using System;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;

	public class UI_ButtonTweenController : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IPointerUpHandler, IPointerExitHandler, IEventSystemHandler, IPointerEnterHandler
	{
		/// <summary>
		/// Sound played on a successful click; None plays nothing.
		/// </summary>
		public enum ButtonSe
		{
			None,
			Tap,
			Close,
			Decide,
			Change
		}
		/// <summary>
		/// Sound played on a press while the element is not interactable; None plays nothing.
		/// </summary>
		public enum DisableButtonSe
		{
			None,
			Disable
		}
		/// <summary>
		/// Target scale, color, duration and easing for one kind of tween; pressedTween and
		/// disableTween each hold one.
		/// </summary>
		[Serializable]
		public struct ButtonTween
		{
			public Vector3 finalScale;
			public Color finalColor;
			public float tweenTime;
			public Ease easeTypeDOTween;
		}
		public UI_ButtonTweenController.ButtonSe buttonSe;
		public UI_ButtonTweenController.DisableButtonSe buttonSeDisable = UI_ButtonTweenController.DisableButtonSe.Disable;
		public UI_ButtonTweenController.ButtonTween pressedTween;
		public UI_ButtonTweenController.ButtonTween disableTween;
		private Color mDefaultButtonColor;
		private Vector3 mDefaultButtonScale;
		private bool mIsButtonDown;
		private bool mIsButtonEnter;
		private bool mIsActive;
		private bool now_button_active = true;
		private Image mButtonImage;
		private Selectable mSelectable;
		/// <summary>
		/// True when Awake found an Image; every color tween is skipped when it is false, while
		/// scale tweens still run.
		/// </summary>
		private bool mUseNoColorTween;
		private Tweener mTransformTween;
		private Tweener mColorTween;
		/// <summary>
		/// Unity calls Reset when the component is added or reset in the Inspector. With these
		/// values a press shrinks the element to 95% and darkens it over 0.1 s, and disabling
		/// darkens it almost at once at unchanged scale.
		/// </summary>
		private void Reset()
		{
			this.buttonSe = UI_ButtonTweenController.ButtonSe.Tap;
			this.buttonSeDisable = UI_ButtonTweenController.DisableButtonSe.Disable;
			this.pressedTween.finalScale = new Vector3(0.95f, 0.95f, 1f);
			this.pressedTween.finalColor = new Color(0.455f, 0.455f, 0.455f);
			this.pressedTween.tweenTime = 0.1f;
			this.pressedTween.easeTypeDOTween = Ease.OutCubic;
			this.disableTween.finalScale = new Vector3(1f, 1f, 1f);
			this.disableTween.finalColor = new Color(0.455f, 0.455f, 0.455f);
			this.disableTween.tweenTime = 0.01f;
			this.disableTween.easeTypeDOTween = Ease.Linear;
		}
		private void Awake()
		{
			this.mButtonImage = base.GetComponent<Image>();
			this.mSelectable = base.GetComponent<Selectable>();
			this.mUseNoColorTween = (null != this.mButtonImage);
			this.mIsButtonDown = false;
			this.mIsButtonEnter = false;
			// now_button_active still holds its initial true here, so mIsActive starts true; a
			// Selectable that starts non-interactable is then seen as a change in the first
			// LateUpdate and tweened to the disabled look.
			this.mIsActive = this.GetActiveStatus();
			// Without an Image the default color falls back to white; no color tween uses it in
			// that case.
			this.mDefaultButtonColor = ((!this.mUseNoColorTween) ? Color.white : this.mButtonImage.color);
			// Scale is captured once here; every restore tween returns to this value, so a
			// localScale set later from outside is undone on the next release or enable.
			this.mDefaultButtonScale = base.gameObject.GetComponent<RectTransform>().localScale;
		}
		private void LateUpdate()
		{
			// Without a Selectable the element counts as always interactable.
			if (null != this.mSelectable)
			{
				this.now_button_active = this.mSelectable.interactable;
			}
			else
			{
				this.now_button_active = true;
			}
			// Only a change of state starts tweens. Both directions use disableTween's time and
			// easing: enabling returns to the captured defaults, and disabling goes to
			// disableTween's scale and color.
			if (this.mIsActive != this.now_button_active)
			{
				if (this.now_button_active)
				{
					this.mTransformTween.Kill(false);
					this.mTransformTween = base.transform.DOScale(this.mDefaultButtonScale, this.disableTween.tweenTime).SetEase(this.disableTween.easeTypeDOTween);
					if (this.mUseNoColorTween)
					{
						this.mColorTween.Kill(false);
						this.mColorTween = this.mButtonImage.DOColor(this.mDefaultButtonColor, this.disableTween.tweenTime).SetEase(this.disableTween.easeTypeDOTween);
					}
				}
				else
				{
					this.mTransformTween.Kill(false);
					this.mTransformTween = base.transform.DOScale(this.disableTween.finalScale, this.disableTween.tweenTime).SetEase(this.disableTween.easeTypeDOTween);
					if (this.mUseNoColorTween)
					{
						this.mColorTween.Kill(false);
						this.mColorTween = this.mButtonImage.DOColor(this.disableTween.finalColor, this.disableTween.tweenTime).SetEase(this.disableTween.easeTypeDOTween);
					}
				}
				// Recording the new state stops the same transition from being started again every
				// frame.
				this.mIsActive = this.now_button_active;
			}
		}
		private bool GetActiveStatus()
		{
			return this.now_button_active;
		}
		public void OnPointerDown(PointerEventData eventData)
		{
			// A disabled press plays the disabled sound and leaves mIsButtonDown false, so the
			// later enter, exit and up events change nothing for it.
			if (!this.GetActiveStatus())
			{
				this.PlayTapSEDisable();
				return;
			}
			this.mIsButtonDown = true;
			this.mTransformTween.Kill(false);
			this.mTransformTween = base.transform.DOScale(this.pressedTween.finalScale, this.pressedTween.tweenTime).SetEase(this.pressedTween.easeTypeDOTween);
			if (this.mIsActive && this.mUseNoColorTween)
			{
				this.mColorTween.Kill(false);
				this.mColorTween = this.mButtonImage.DOColor(this.pressedTween.finalColor, this.pressedTween.tweenTime).SetEase(this.pressedTween.easeTypeDOTween);
			}
		}
		public void OnPointerEnter(PointerEventData eventData)
		{
			if (!this.GetActiveStatus())
			{
				return;
			}
			this.mIsButtonEnter = true;
			// While the press is held, re-entering darkens the color again, and leaving restores
			// the default color in OnPointerExit; the scale stays pressed in both cases.
			if (this.mIsButtonDown && this.mIsActive && this.mUseNoColorTween)
			{
				this.mColorTween.Kill(false);
				this.mColorTween = this.mButtonImage.DOColor(this.pressedTween.finalColor, this.pressedTween.tweenTime).SetEase(this.pressedTween.easeTypeDOTween);
			}
		}
		public void OnPointerExit(PointerEventData eventData)
		{
			if (!this.GetActiveStatus())
			{
				return;
			}
			this.mIsButtonEnter = false;
			if (this.mIsButtonDown && this.mIsActive && this.mUseNoColorTween)
			{
				this.mColorTween.Kill(false);
				this.mColorTween = this.mButtonImage.DOColor(this.mDefaultButtonColor, this.pressedTween.tweenTime).SetEase(this.pressedTween.easeTypeDOTween);
			}
		}
		public void OnPointerUp(PointerEventData eventData)
		{
			if (!this.GetActiveStatus())
			{
				return;
			}
			// Only a press that started on this element is released, so an up without a matching
			// down does nothing.
			if (this.mIsButtonDown)
			{
				this.SetColorNormal();
				this.mIsButtonDown = false;
			}
		}
		/// <summary>
		/// Returns the scale to the captured default; the color is restored only while the pointer
		/// is still inside, because OnPointerExit has already restored it otherwise.
		/// </summary>
		public void SetColorNormal()
		{
			this.mTransformTween.Kill(false);
			this.mTransformTween = base.transform.DOScale(this.mDefaultButtonScale, this.pressedTween.tweenTime).SetEase(this.pressedTween.easeTypeDOTween);
			if (this.mIsButtonEnter && this.mIsActive && this.mUseNoColorTween)
			{
				this.mColorTween.Kill(false);
				this.mColorTween = this.mButtonImage.DOColor(this.mDefaultButtonColor, this.pressedTween.tweenTime).SetEase(this.pressedTween.easeTypeDOTween);
			}
		}
		/// <summary>
		/// The sound is tied to the click event rather than to down, so it plays only when Unity
		/// reports a click, a press and release on the same element.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData)
		{
			if (!this.GetActiveStatus())
			{
				return;
			}
			this.PlayTapSE();
		}
		private void PlayTapSE()
		{
			switch (this.buttonSe)
			{
			case UI_ButtonTweenController.ButtonSe.Tap:
				Singleton<SoundUtil>.I.CallSysSE_Tap();
				break;
			case UI_ButtonTweenController.ButtonSe.Close:
				Singleton<SoundUtil>.I.CallSysSE_Close();
				break;
			case UI_ButtonTweenController.ButtonSe.Decide:
				Singleton<SoundUtil>.I.CallSysSE_TapDecide();
				break;
			case UI_ButtonTweenController.ButtonSe.Change:
				Singleton<SoundUtil>.I.CallSysSE_ChangeDeck();
				break;
			}
		}
		private void PlayTapSEDisable()
		{
			switch (this.buttonSeDisable)
			{
			case UI_ButtonTweenController.DisableButtonSe.Disable:
				Singleton<SoundUtil>.I.CallSE(2);
				break;
			}
		}
		private void OnUpdateImageColor(Color color)
		{
			if (this.mUseNoColorTween)
			{
				this.mButtonImage.color = color;
			}
		}
	}
}
