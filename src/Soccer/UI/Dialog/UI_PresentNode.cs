/*
 * Displays one entry of a present list: a title with its count, a description, a remaining-time
 * label, and either an item icon or a small player card. Awake wires up the icon and card
 * controllers from fixed child paths, creating the card from a prefab when none exists. SetData
 * fills the row and stores its index, which OnSelect reports back through onSelect.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Soccer;
using Soccer.Common;
using Soccer.UIScene;

namespace Soccer.UI.Dialog
{
	public class UI_PresentNode : MonoBehaviour
	{
		[SerializeField]
		private Text mTextTitle;

		[SerializeField]
		private Text mTextDescription;

		[SerializeField]
		private Text mTextTimeLimit;

		private UI_ItemIconController mIconCtrl;

		private UI_PlayerSmallCardController mSmallCardCtrl;

		private int mIdx;

		public Action<int> onSelect;

		private readonly string TIME_LIMIT_MESSAGE_DAY = "受取期限あと{0}日";

		private readonly string TIME_LIMIT_MESSAGE_HOUR = "受取期限あと{0}時間";

		private readonly string TIME_LIMIT_MESSAGE_MINIUTE = "受取期限あと{0}分";

		private readonly string TIME_LIMIT_MESSAGE_SECOND = "受取期限あと{0}秒";

		private void Awake()
		{
			// A new icon controller is added to the PlateIcon/Icon child on every Awake, so the
			// hierarchy must contain that path.
			this.mIconCtrl = base.transform.FindChild("PlateIcon/Icon").gameObject.AddComponent<UI_ItemIconController>();
			UI_PlayerSmallCardController smallCardCtrl = base.transform.FindChild("PlateIcon").GetComponentInChildren<UI_PlayerSmallCardController>();
			if (null == smallCardCtrl)
			{
				// When PlateIcon has no card yet, one is instantiated beside the PlateIcon/Card
				// placeholder. The placeholder's size, anchors, pivot and position are copied so
				// the card takes the same spot.
				GameObject smallCardPrefab = Resources.Load(ResourceInfo.UI.Card.CreateSmallCard().path) as GameObject;
				RectTransform placeholderRect = base.transform.FindChild("PlateIcon/Card").GetComponent<RectTransform>();
				GameObject smallCard = this.InstantiateChild(smallCardPrefab, placeholderRect.parent.gameObject);
				RectTransform smallCardRect = smallCard.GetComponent<RectTransform>();
				smallCardRect.sizeDelta = placeholderRect.sizeDelta;
				smallCardRect.anchorMax = placeholderRect.anchorMax;
				smallCardRect.anchorMin = placeholderRect.anchorMin;
				smallCardRect.pivot = placeholderRect.pivot;
				smallCardRect.anchoredPosition = placeholderRect.anchoredPosition;
				this.mSmallCardCtrl = smallCardRect.GetComponent<UI_PlayerSmallCardController>();
				// The placeholder is hidden once the real card takes its place.
				placeholderRect.gameObject.SetActive(false);
				this.mSmallCardCtrl.ShowCardOnly();
			}
			else
			{
				this.mSmallCardCtrl = smallCardCtrl;
			}
		}

		public void SetData(int idx, PresentData data)
		{
			this.mIdx = idx;
			this.mTextTitle.text = string.Format("{0} ×{1}", data.name, data.num);
			this.mTextDescription.text = data.description;
			// A limit of zero or less means there is no deadline, so the label's parent is hidden.
			if (data.time_limit <= 0L)
			{
				this.mTextTimeLimit.text = string.Empty;
				this.mTextTimeLimit.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				// time_limit is in seconds since the Unix epoch. The epoch is converted from UTC
				// to local time, the seconds are added, and the server's current time is
				// subtracted to give the time remaining.
				TimeSpan timeSpan = new DateTime(1970, 1, 1).ToLocalTime() + TimeSpan.FromSeconds((double)data.time_limit) - Singleton<DataManager>.I.TimeData.GetServerNow();
				// Only the largest unit is shown: 2 days 5 hours gives the day text with 2, 0 days
				// 3 hours gives the hour text with 3, and anything under an hour gives the minute
				// text.
				if (timeSpan.Days > 0)
				{
					this.mTextTimeLimit.text = string.Format(this.TIME_LIMIT_MESSAGE_DAY, timeSpan.Days);
				}
				else if (timeSpan.Hours > 0)
				{
					this.mTextTimeLimit.text = string.Format(this.TIME_LIMIT_MESSAGE_HOUR, timeSpan.Hours);
				}
				else
				{
					this.mTextTimeLimit.text = string.Format(this.TIME_LIMIT_MESSAGE_MINIUTE, timeSpan.Minutes);
				}
				this.mTextTimeLimit.transform.parent.gameObject.SetActive(true);
			}
			// Card presents use the card controller with itemId as the card image; every other
			// type uses the item icon.
			if (data.presentType == UserPresentModel.PresentType.Card)
			{
				this.mSmallCardCtrl.gameObject.SetActive(true);
				this.mSmallCardCtrl.SetCardImage(data.itemId);
				this.mIconCtrl.gameObject.SetActive(false);
			}
			else
			{
				this.mSmallCardCtrl.gameObject.SetActive(false);
				this.mIconCtrl.gameObject.SetActive(true);
				this.mIconCtrl.SetData(data.itemId, data.presentType, false);
			}
		}

		public void OnSelect()
		{
			Soccer.Common.Util.Action.Call<int>(this.onSelect, this.mIdx);
		}
	}
}
