/*
 * Menu dialog that passes coach order, tactics setting and deck copy choices on to a parent deck
 * status dialog. SetParent must be called before any button handler runs. Deck copy opens a copy
 * dialog filled with the parent's deck names and current index. Each confirm handler hands the
 * result to the parent and then destroys this menu.
 */
using System.Collections.Generic;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// 監督命令・戦術設定選択ダイアログ
	/// </summary>
	public class UI_TacticsMenuDialog : UI_DialogAbstract
	{
		/** 親 */
		private UI_DeckStatusDialog m_parent;

		/** 監督命令選択ボタン */
		public void OnSelectCoachOrder()
		{
			m_parent.OnSVOrderButton();
		}

		/** 戦術設定ボタン */
		public void OnSelectTacticsSetting()
		{
			m_parent.OnTacticsSettingButton();
		}

		/** デッキコピーボタン */
		public void OnSelectDeckCopy()
		{
			/* コピー先のデッキを選択 */
			UI_CopyDeckDialog copy = UIManager.I.CreateDialog<UI_CopyDeckDialog>(ResourceInfo.UI.DeckStatusDialog.CreateCopyDeckDialog(), true);
			copy.Init(m_parent.GetDeckNameList(), m_parent.currentChangeIdx);
			// The copy dialog's button press comes back here, so the copy runs through the parent
			// and this menu closes.
			copy.onPressButton = OnCopyDeckConfirmCallBack;		// 確定コールバック
			copy.Open();
		}

		/** 監督命令の確定を受け取る */
		public void OnCoachOrderConfirmCallBack(List<int> id_list)
		{
			m_parent.OnSVOrderConfirmCallBack(id_list);

			// 閉じる
			Close();
		}

		/** 戦術設定の確定を受け取る */
		public void OnConfirmTacticsSetting(List<int> tactics_param_list)
		{
			m_parent.OnConfirmTacticsSetting(tactics_param_list);

			// 閉じる
			Close();
		}

		// デッキコピー確定
		public void OnCopyDeckConfirmCallBack(int select_button)
		{
			// select_button goes to the parent unchanged as the copy target.
			m_parent.CopyDeck(select_button);
			Close();
		}

		/*
		 * セットアップ
		 */
		public void SetParent(UI_DeckStatusDialog dlg)
		{
			m_parent = dlg;
		}

		/** ダイアログを破棄して消す */
		public override void Close()
		{
			// The game object is destroyed rather than hidden, so a closed menu cannot be opened
			// again.
			UnityEngine.Object.Destroy(gameObject);
		}

		public override void Open()
		{
		}

		/*
		 * 共通のボタンコールバック
		 */

		/** ダイアログを閉じて戻る */
		public void OnCloseButton()
		{
			Close();
		}
	}
}
