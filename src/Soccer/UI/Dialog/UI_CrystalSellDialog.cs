/*
 * Lets the player choose how many of one owned item to sell, and keeps the plus and minus buttons,
 * slider, count and total-price displays in step. SetDialogData must run before Open, because it
 * sets the owned count and unit price that bound every later change. The buttons go through
 * ChangeSellNum and SetSellNum, and the slider goes through OnChangeSellNum; all of them end in
 * SetSellNumValue, which recomputes the total and the button states. Selling opens a confirmation
 * dialog. On confirm, the count goes to onSubmit together with a callback that destroys this
 * dialog.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
	public class UI_CrystalSellDialog : UI_DialogAbstract
	{
		
		[SerializeField]
		private Text mCrystalName;
		[SerializeField]
		private Text mCrystalDesccription;
		[SerializeField]
		private Image mCrystalImage;
		[SerializeField]
		private UI_SpriteNum mCrystalSellNum;
		[SerializeField]
		private UI_SpriteNum mCrystalHaveNum;
		[SerializeField]
		private UI_SpriteNum mHaveMoney;
		[SerializeField]
		private UI_SpriteNum mSellTotalPrice;
		[SerializeField]
		private Selectable mSellNumAddButton;
		[SerializeField]
		private Selectable mSellNumSubButton;
		[SerializeField]
		private Button mSellConfirmButton;

		// 所持数
		private int mNum;
		// 売却数
		private int mSellNum;
		// 単価
		private int mPrice;
		// 売却合計金額
		private int mTotalPrice;
		// 売却確認ダイアログ
		private UI_ConfirmDialog mConfirmDialog;

		[SerializeField]
		private UnityEngine.UI.Slider m_NumChangeSlider;

		/// <summary>
		/// Receives the chosen count and an action that closes this dialog; the dialog stays open
		/// until the receiver invokes that action.
		/// </summary>
		public Action<int, Action> onSubmit;
		public Action onClose;
		
		/// <summary>
		/// Placeholders are the item name, the count and the gold total.
		/// </summary>
		private readonly string SELL_CONFIRM_DIALOG_MESSAGE_BASE = "{0} {1}個を\n{2}ゴールドで売却しますか？";
		
		
		
		
		/// <summary>
		/// Awake this instance.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			Transform trans = transform;

			mCrystalSellNum.Value = 0;
			mCrystalHaveNum.Value = 0;
			mHaveMoney.Value = 0;
			mSellTotalPrice.Value = 0;
		}
		
		
		
		
		/// <summary>
		/// Open this instance.
		/// </summary>
		public override void Open()
		{
			// All three buttons start disabled. With an owned count of 0, ChangeSellNum(0) does
			// nothing, so they stay disabled; otherwise the count resets to 0 and only the plus
			// button is enabled.
			mSellNumAddButton.interactable = false;
			mSellNumSubButton.interactable = false;
			mSellConfirmButton.interactable = false;
			ChangeSellNum (0);
		}
		
		
		
		
		/// <summary>
		/// Close this instance.
		/// </summary>
		public override void Close()
		{
			GameObject.Destroy(this.gameObject);
		}
		
		
		
		/// <summary>
		/// Sets the dialog data.
		/// </summary>
		public void SetDialogData(int have_num, int money, int crystal_id, int crystal_price,
		string crystal_name, string crystal_description)
		{
			// 所持数
			mNum = have_num;
			// 単価
			mPrice = crystal_price;
			
			mCrystalName.text = crystal_name;
			mCrystalDesccription.text = crystal_description;
			// Display values are capped at 5 and 8 digits, while mNum itself is kept unclamped.
			mCrystalHaveNum.Value = Mathf.Clamp(mNum, 0, 99999);
			mHaveMoney.Value = Mathf.Clamp(money, 0, 99999999);
			
			// アイコン画像取得
			mCrystalImage.SetAssetBundleSprite(AssetBundleManager.Icon.Item(crystal_id, true));

			m_NumChangeSlider.minValue = 0;
			// The slider range is 0 to the owned count.
			m_NumChangeSlider.maxValue = mNum;
			m_NumChangeSlider.value    = 0;
		}



		
		/// <summary>
		/// 売却数変更
		/// </summary>
		/// <param name="change_value">Change_value.</param>
		private void ChangeSellNum(int change_value)
		{
			// 売却数変更
			if (change_value >= 0 && mSellNum < mNum || change_value < 0 && mSellNum > 0) {
				// A step of 0 means reset to 0 rather than add. The condition parses as (step >= 0
				// and below max) or (step < 0 and above 0).
				SetSellNum (change_value == 0 ? 0 : mSellNum + change_value);

				// mSellNum is already updated here, so this checks whether the step landed on a
				// bound. With mNum 5, going from 4 to 5 gives 5+1 = 6 = mNum+1, and going from 1
				// to 0 gives 0-1 = -1; only then does the tap sound play.
				if (mSellNum+change_value == -1 || mSellNum+change_value== mNum +1)
					SoundUtil.I.CallSysSE_Tap ();	
			}
		}
		
		
		
		
		/// <summary>
		/// スライダーによる値変更
		/// </summary>
		/// <param name="value">Value.</param>
		public void OnChangeSellNum( float value )
		{
			// The value comes from the slider, so it is only truncated and clamped, not written
			// back.
			int v = Mathf.Clamp((int)value, 0, mNum);
			SetSellNumValue(v);
		}
		

		/// <summary>
		/// 売る数変更
		/// </summary>
		/// <param name="value">Value.</param>
		public void SetSellNum(int value)
		{
			int _value = Mathf.Clamp(value, 0, mNum);
			// Button-driven changes move the slider to match before applying the value.
			m_NumChangeSlider.value = _value;
			SetSellNumValue(_value);
		}

		public void SetSellNumValue( int value )
		{
			mSellNum = value;
			// The total is count times unit price, e.g. 3 at 120 gives 360.
			mTotalPrice = mSellNum * mPrice;
			mCrystalSellNum.Value = Mathf.Clamp(mSellNum, 0, 99999);
			mSellTotalPrice.Value = Mathf.Clamp(mTotalPrice, 0, 99999999);
			// ボタン有効無効変更
			if(mSellNum <= 0)
			{
				// At 0 nothing can be sold or reduced; plus stays usable only if anything is
				// owned.
				mSellNumSubButton.interactable = false;
				mSellConfirmButton.interactable = false;
				if(mNum > 0)
				{
					mSellNumAddButton.interactable = true;
				}
			}else if(!mSellConfirmButton.interactable)
			{
				// Leaving 0 for the first time enables confirm and minus, and leaves plus as it
				// was.
				mSellConfirmButton.interactable = true;
				mSellNumSubButton.interactable = true;
			}else if(mNum > 0)
			{
				mSellNumAddButton.interactable = true;
			}
			if(mSellNum >= mNum)
			{
				// Reaching the owned count disables plus after the branches above. For example,
				// with mNum 3 and the slider moved to 3, plus ends off while confirm and minus are
				// on.
				mSellNumAddButton.interactable = false;
			}
		}		
		/// <summary>
		/// 閉じる
		/// </summary>
		public void OnCloseButton()
		{
			Soccer.Common.Util.Action.CallOnce(ref onClose);
		}
		
		
		/// <summary>
		/// 増加ボタン
		/// </summary>
		public void OnIncreaseButton()
		{
			ChangeSellNum (1);
		}
		
		
		
		/// <summary>
		/// 減算ボタン
		/// </summary>
		public void OnDecreaseButton()
		{
			ChangeSellNum (-1);
		}
		
		
		
		/// <summary>
		/// 売却ボタン
		/// </summary>
		public void OnSellButton()
		{
			mConfirmDialog = Singleton<UIManager>.I.CreateDialog<UI_ConfirmDialog>(
				ResourceInfo.UI.Common.CreateConfirmDialog(), true
				);
	
			// The shown total uses the same 8-digit cap as the display.
			mConfirmDialog.message.text = string.Format(SELL_CONFIRM_DIALOG_MESSAGE_BASE, mCrystalName.text, mSellNum, Mathf.Clamp(mTotalPrice, 0, 99999999));
			mConfirmDialog.SetCallback(OnConfirmSellButton, OnCancelSellButton);
			mConfirmDialog.Open();
		}
		
		
		/// <summary>
		/// 売却確認ボタン
		/// </summary>
		public void OnConfirmSellButton()
		{
			mConfirmDialog.Close();
			// Cleared so that a later sell press builds a new confirmation.
			mConfirmDialog = null;
			
			// Close runs only when the onSubmit receiver calls the action it is given.
			Soccer.Common.Util.Action.CallOnce (ref onSubmit, mSellNum, ()=> {
				Close();	
			});

		}
		
		
		/// <summary>
		/// 売却キャンセルボタン
		/// </summary>
		public void OnCancelSellButton()
		{
			mConfirmDialog.Close();
			mConfirmDialog = null;
		}
	}
}
