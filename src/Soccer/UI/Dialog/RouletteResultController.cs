/*
 * Presents a roulette prize. SetData stores the prize, sets the icon and writes the name line.
 * Then one of two paths runs: PlayInEffect plays the animated reveal of a single item, and the
 * PlayManyItemEffect coroutine hands a list of rewards to the multi-item view. Both paths first
 * call Reset, which hides the backgrounds, OK button and name plate and kills the looping icon
 * tween by its "item_icon_yoyo" id. Both read mPrize, so SetData must come first. Hide clears
 * every effect and deactivates the object.
 */
using DG.Tweening;
using static Rou;
using Soccer.Common;
using Soccer.UIScene;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	public class RouletteResultController : MonoBehaviour
	{
		private RouletteInfo.Prize mPrize;

		[SerializeField]
		private Image mCongraturationImage;

		[SerializeField]
		private Image mRankUpImage;

		[SerializeField]
		private CanvasGroup mWhiteBg;

		[SerializeField]
		private GameObject mHalfBlackBg;

		[SerializeField]
		private UI_ItemIconController mItemIcon;

		private RectTransform mItemIconTransform;

		[SerializeField]
		private Text mTextItemName;

		[SerializeField]
		private GameObject mOKButton;

		private GameObject mItemNamePlate;

		[SerializeField]
		private GameObject itemGo;

		[SerializeField]
		private GameObject itemManyGo;

		[SerializeField]
		private UI_Result_Rewards itemManyScr;

		private void Awake()
		{
			// Reset runs with the object active, and the object then stays hidden until one of the
			// effect methods activates it again.
			base.gameObject.SetActive(true);
			// The name plate is the text's parent, so Reset and the reveal switch the whole plate,
			// not only the text.
			mItemNamePlate = mTextItemName.transform.parent.gameObject;
			mItemIconTransform = mItemIcon.GetComponent<RectTransform>();
			Reset();
			base.gameObject.SetActive(false);
		}

		private void Reset()
		{
			mWhiteBg.alpha = 0f;
			mHalfBlackBg.SetActive(value: false);
			mItemIconTransform.localScale = Vector3.one;
			mItemIconTransform.gameObject.SetActive(value: false);
			mOKButton.SetActive(value: false);
			mItemNamePlate.SetActive(value: false);
			mCongraturationImage.gameObject.SetActive(value: false);
			mRankUpImage.gameObject.SetActive(value: false);
			// Stops the endless pulse started at the end of PlayInEffect; without this, replaying
			// the reveal would leave the earlier loop running alongside the new one.
			DOTween.Kill("item_icon_yoyo");
		}

		public void SetData(RouletteInfo.Prize prize, int level = 1)
		{
			mPrize = prize;
			mItemIcon.SetData(prize.iconId, (RouletteItemModel.RouletteItemType)prize.itemType, level);
			// Only the first name is used in single-item mode.
			mTextItemName.text = $"{prize.names[0]}\nをGETしました！";
		}

		public IEnumerator PlayManyItemEffect()
		{
			itemGo.SetActive(false);
			itemManyGo.SetActive(true);
			itemManyScr.Reset();
			Reset();
			base.gameObject.SetActive(true);
			List<QuestClearRewardData> rewards = new List<QuestClearRewardData>();
			int i = 0;
			// Builds one reward per prize item, pairing items[i] with names[i], so names needs at
			// least as many entries as items.
			for (int len = mPrize.items.Count; i < len; i++)
			{
				// An itemType of 99 maps to ROULETTE_ITEM; any other value is cast straight to a
				// PresentType.
				rewards.Add(new QuestClearRewardData
				{
					itemId = mPrize.items[i].valueId,
					type = ((mPrize.itemType == 99) ? UserPresentModel.PresentType.ROULETTE_ITEM : ((UserPresentModel.PresentType)mPrize.itemType)),
					rewardName = mPrize.names[i],
					amount = mPrize.items[i].amount,
					showItemOnly = true
				});
			}
			mHalfBlackBg.SetActive(value: true);
			// The dimmed background shows for half a second before the rewards animate in, and the
			// OK button appears 0.1 s after they finish.
			yield return new WaitForSeconds(0.5f);
			yield return StartCoroutine(itemManyScr.ShowReward(rewards));
			yield return new WaitForSeconds(0.1f);
			mOKButton.SetActive(value: true);
		}

		/// <summary>
		/// Returns the length of the intro chain, 0.5 + 0.5 + 0.2 = 1.2 s, so callers can wait on
		/// it. The endless pulse that follows is not counted.
		/// </summary>
		public float PlayInEffect()
		{
			float scale_in_duration = 0.5f;
			float white_out_duration = 0.5f;
			float white_fade_out = 0.2f;
			Vector3 endValue = new Vector3(1.15f, 1.15f, 1f);
			itemGo.SetActive(true);
			itemManyGo.SetActive(false);
			Reset();
			base.gameObject.SetActive(true);
			mItemIconTransform.gameObject.SetActive(value: true);
			// Chain: the icon grows to 1.15, the effect starts, a white flash fades in, the
			// background and name plate are revealed under the flash, the flash fades out, and
			// then the icon pulses between 1.15 and 1 every 2 s while OK appears.
			mItemIconTransform.DOScale(endValue, scale_in_duration).OnComplete(delegate
			{
				// Item type 5 requests the Gac2B effect; every other type requests Gac2F.
				if (mPrize.itemType == 5)
				{
					Singleton<EffectUIManager>.I.RequestShow(EffectUIManager.EffectType.Gac2B);
				}
				else
				{
					Singleton<EffectUIManager>.I.RequestShow(EffectUIManager.EffectType.Gac2F);
				}
				DOTween.To(delegate(float val)
				{
					mWhiteBg.alpha = val;
				}, 0f, 1f, white_out_duration).OnComplete(delegate
				{
					mHalfBlackBg.SetActive(value: true);
					mItemNamePlate.SetActive(value: true);
					DOTween.To(delegate(float val2)
					{
						mWhiteBg.alpha = val2;
					}, 1f, 0f, white_fade_out).OnComplete(delegate
					{
						mItemIconTransform.DOScale(Vector3.one, 2f).SetLoops(-1, LoopType.Yoyo).SetId("item_icon_yoyo");
						mOKButton.SetActive(value: true);
					});
				});
			});
			return scale_in_duration + white_out_duration + white_fade_out;
		}

		public void Hide()
		{
			// This also removes the effect requested during PlayInEffect.
			Singleton<EffectUIManager>.I.RequestHideAll();
			base.gameObject.SetActive(false);
		}
	}
}
