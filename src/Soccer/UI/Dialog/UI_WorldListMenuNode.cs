/*
 * One entry in a vertical list that snaps to fixed steps, showing an area banner with its
 * completion. Update compares the content's scroll offset with this entry's slot (FixedSize ×
 * index), then fades and shifts the banner by that distance. It plays a sound when the banner
 * comes close to its slot. SetData assigns the index and visuals, and OnSelect reports the index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
	public class UI_WorldListMenuNode : MonoBehaviour
	{
		[SerializeField]
		private Image mImage;
		[SerializeField]
		private Text m_CompRate;
		[SerializeField]
		private Image m_CompImage;
		private RectTransform mImageTransform;
		[SerializeField]
		private UI_FixedScrollViewController mScrollViewCtrl;
		private int mIdx;
		private CanvasGroup mCanvasGroup;
		private RectTransform mContentTransform;
		public Action<int> onSelect;
		private readonly float MENU_ALPHA_RATE = 2.5f;
		private readonly float MENU_POS_X_RATE = 24f;
		/// <summary>
		/// Starts true so that no sound plays when the entry begins already close to its slot.
		/// </summary>
		private bool seFlg = true;
		private void Awake()
		{
			this.mCanvasGroup = base.GetComponent<CanvasGroup>();
			this.mContentTransform = this.mScrollViewCtrl.GetComponent<ScrollRect>().content.GetComponent<RectTransform>();
			this.mImageTransform = this.mImage.GetComponent<RectTransform>();
		}
		private void Update()
		{
			// Distance in pixels from this slot: with FixedSize 200, index 2 and content y -380,
			// it is |380 − 400| = 20.
			float distance = Mathf.Abs(Mathf.Abs(this.mContentTransform.anchoredPosition.y) - this.mScrollViewCtrl.FixedSize * this.mIdx);
			// Alpha falls to zero at 2.5 slots away: 1 − 20 / 500 = 0.96.
			this.mCanvasGroup.alpha = Mathf.Clamp01(1f - distance / (this.mScrollViewCtrl.FixedSize * this.MENU_ALPHA_RATE));
			Vector2 anchoredPosition = this.mImageTransform.anchoredPosition;
			// Shifts the banner right by 24 px per slot of distance: 20 / 200 × 24 = 2.4.
			anchoredPosition.x = distance / this.mScrollViewCtrl.FixedSize * this.MENU_POS_X_RATE;
			this.mImageTransform.anchoredPosition = anchoredPosition;
			// The sound plays only when x drops from 10 or more to below 10; seFlg blocks repeats
			// until the banner moves away again.
			if (anchoredPosition.x < 10f)
			{
				if (!this.seFlg)
				{
					this.seFlg = true;
					Singleton<SoundUtil>.I.CallSysSE_Town_Moving();
				}
			}
			else
			{
				this.seFlg = false;
			}
		}
		public void SetData(int list_idx, int club_id, int comp)
		{
			this.mIdx = list_idx;
			this.mImage.SetAssetBundleSprite(Soccer.Common.AssetBundleManager.TeamIcon.TeamAreaBannerPath(club_id));
			// At 100 or more the completion image replaces the text; below that it shows, for
			// example, "85％".
			if (comp >= 100)
			{
				this.m_CompImage.enabled = true;
				this.m_CompRate.text = string.Empty;
			}
			else
			{
				this.m_CompImage.enabled = false;
				this.m_CompRate.text = string.Format("{0}％", comp);
			}
		}
		public void OnSelect()
		{
			Singleton<SoundUtil>.I.CallSysSE_Tap();
			Soccer.Common.Util.Action.Call<int>(this.onSelect, this.mIdx);
		}
	}
}
