/*
 * Drives a roulette play button. SetData loads the play and stop sprites for a button id and
 * writes the cost label, and UpdateHaveMedalNum shows the player's medal count. PlayInEffect and
 * PlayOutEffect tween the button's scale to show or hide it. A separate stop overlay is switched
 * on at full opacity by ShowStopButton and faded away by FadeOutStopButton.
 */
using DG.Tweening;
using Soccer.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	public class RoulettePlayButtonController : MonoBehaviour
	{
		[SerializeField]
		private System.Collections.Generic.List<Sprite> cPlayButtonImgList;

		[SerializeField]
		private System.Collections.Generic.List<Sprite> cStopButtonImgList;

		[SerializeField]
		private Text mCostText;

		[SerializeField]
		private UI_SpriteNum mHaveMedalNum;

		[SerializeField]
		private Image mMedalIcon;

		[SerializeField]
		private Image mPlayButtonImage;

		[SerializeField]
		private Image mStopButtonImage;

		[SerializeField]
		private CanvasGroup mStopButton;

		private RectTransform mRectTransform;

		private void Awake()
		{
			// Cached before PlayOutEffect(0f) runs, because both scale effects tween this
			// transform.
			mRectTransform = GetComponent<RectTransform>();
			mStopButton.gameObject.SetActive(false);
			// A zero-length tween starts the button collapsed at scale zero, so it stays invisible
			// until PlayInEffect scales it back to one.
			PlayOutEffect(0f);
		}

		public void SetData(int buttonId, int cost)
		{
			// Sprite variant 1 of the button id goes to the play face and variant 2 to the stop
			// face.
			string path = AssetBundleManager.Roulette.ButtonSprite(buttonId, 1);
			mPlayButtonImage.SetAssetBundleSprite(path);
			path = AssetBundleManager.Roulette.ButtonSprite(buttonId, 2);
			mStopButtonImage.SetAssetBundleSprite(path);
			// A cost of 300, for example, is shown as "300で".
			mCostText.text = $"{cost}で";
		}

		public void UpdateHaveMedalNum(long have_medal)
		{
			mHaveMedalNum.Value = (int)have_medal;
		}

		public void PlayInEffect(float duration)
		{
			mRectTransform.DOScale(Vector3.one, duration);
		}

		public void PlayOutEffect(float duration)
		{
			mRectTransform.DOScale(Vector3.zero, duration);
		}

		public void ShowStopButton()
		{
			mStopButton.gameObject.SetActive(true);
			mStopButton.alpha = 1f;
		}

		public void FadeOutStopButton(float duration)
		{
			// The alpha always runs from 1 to 0, so call ShowStopButton first. The overlay is
			// deactivated only when the tween completes, which keeps the fade visible.
			DOTween.To(delegate(float val)
			{
				mStopButton.alpha = val;
			}, 1f, 0f, duration).OnComplete(delegate
			{
				mStopButton.gameObject.SetActive(false);
			});
		}
	}
}
