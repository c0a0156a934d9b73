/*
 * Displays one mission row: title, reward icon and count, progress gauge, time limit, a new badge
 * and an optional select button. The full SetData sets the title and reward through the short
 * overload, then fills in the progress state. OnSelect reports the row index given to SetData.
 */
namespace Soccer.UI.Dialog
{
	using Common = Soccer.Common;
	using UnityEngine;

	using UnityEngine.UI;
	using Soccer.Common;

	public class UI_TownMissionNode : MonoBehaviour
	{
		private int mNodeIdx;
		[SerializeField]
		private Text mTextTitle;
		[SerializeField]
		private Text mTextProgress;
		[SerializeField]
		private Text mTextTimeLimit;
		[SerializeField]
		private Slider mProgressGuage;

		[SerializeField]
		private Image mRewardIcon;
		[SerializeField]
		private Text mRewordCount;
		[SerializeField]
		private GameObject mNew;

		[SerializeField]
		// 制限外の時に色を変える
		private Image m_GaugeImage;

		[SerializeField]
		// ボタンの切り替えが必要
		private Button m_SelectButton;

		#region Public members

		public System.Action<int> onSelect;
		#endregion

		void Awake()
		{
		}

		public void SetData(
			int idx,
			string title, int now_progress, int max_progress,
			string time_limit, int item_type, int item_id, int reward_num, bool is_new, bool is_limitover, bool isSecret,
			bool canSelect = false
		)
		{
			// The reward and title are set first, through the short overload, so both overloads
			// share that code.
			this.SetData(idx, title, item_type, item_id, reward_num, isSecret);

			// A limit-over mission shows a full gray gauge with no progress text.
			if (is_limitover)
			{
				this.mTextProgress.text = string.Empty;
				this.mProgressGuage.maxValue = max_progress;
				this.mProgressGuage.value = max_progress;
				this.m_GaugeImage.color = Color.gray;
			}
			else
			{
				// For example, progress 3 of 10 shows "3/10" with the gauge at 3 of 10.
				this.mTextProgress.text = string.Format("{0}/{1}", now_progress, max_progress);
				this.mProgressGuage.maxValue = max_progress;
				this.mProgressGuage.value = now_progress;
				this.m_GaugeImage.color = Color.white;
			}

			// The time-limit text is only written when the string is non-empty. Otherwise the
			// label is disabled.
			if (0 < time_limit.Length)
			{
				this.mTextTimeLimit.text = time_limit;
			}
			else
			{
				this.mTextTimeLimit.enabled = false;
			}

			this.mNew.SetActive(is_new);

			// The select button is optional, so it is only touched when assigned.
			if (null != this.m_SelectButton)
			{
				this.m_SelectButton.interactable = canSelect;
			}
		}

		//シークレット報酬は非表示にして設定
		public void SetData(int idx, string title, int item_type, int item_id, int reward_num, bool isSecret)
		{
			this.mNodeIdx = idx;
			this.LoadRewardIcon(item_type, item_id, isSecret);
			this.mTextTitle.text = title;

			// A positive count shows as "x" plus the number, so 5 gives "x5". The number is capped
			// at 999999999. Zero or less leaves the count empty.
			if (0 < reward_num)
			{
				this.mRewordCount.text = string.Format("x{0}", Mathf.Clamp(reward_num, 0, 999999999));
			}
			else
			{
				this.mRewordCount.text = string.Empty;
			}
		}

		private void LoadRewardIcon(int item_type, int item_id, bool isSecret)
		{
			// A secret reward always shows the same placeholder icon, whatever the item type or
			// id.
			if (isSecret)
			{
				this.mRewardIcon.SetAssetBundleSprite(AssetBundleManager.Icon.Other(1));
				return;
			}

			// Positive ids are items or gacha tickets. The ids -1, -2 and -3 select the diamond,
			// gold and spirit icons. Any other id leaves the current icon unchanged.
			if (0 < item_id)
			{
				if (item_type == (int)UserPresentModel.PresentType.GachaTicket)
				{
					this.mRewardIcon.SetAssetBundleSprite(AssetBundleManager.Icon.GachaTicket(1, item_id));
				}
				else
				{
					this.mRewardIcon.SetAssetBundleSprite(AssetBundleManager.Icon.Item(item_id));
				}
			}
			else if (-1 == item_id)
			{
				this.mRewardIcon.SetAssetBundleSprite(AssetBundleManager.Icon.Diamond(1));
			}
			else if (-2 == item_id)
			{
				this.mRewardIcon.SetAssetBundleSprite(AssetBundleManager.Icon.Gold());
			}
			else if (-3 == item_id)
			{
				this.mRewardIcon.SetAssetBundleSprite(AssetBundleManager.Icon.Spirit());
			}
		}

		//====================================
		// Event handler
		//====================================
		public void OnSelect()
		{
			Common.Util.Action.Call<int>(this.onSelect, this.mNodeIdx);
		}
	}
}
