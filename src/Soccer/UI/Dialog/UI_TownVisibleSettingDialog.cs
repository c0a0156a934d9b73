/*
 * Toggles which building categories are shown in a parent build-select dialog. The parent is held
 * in a static field that Create sets. Awake pushes each of the parent's current flags onto an
 * overlay for its button, and each category button flips its flag. Closing asks the parent to
 * refilter its list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.UI;

namespace Soccer.UI.Dialog
{
	/* 都市編集画面での特定のボタンの当たり判定をON/OFF */
	public class UI_TownVisibleSettingDialog : UI_TownDialog
	{
		private static UI_TownBuildSelectDialog parentDialog;

		/// <summary>
		/// The values double as indexes into the parent's visibleSettings and into mButtonOffList,
		/// so both lists must follow this order.
		/// </summary>
		public enum VISIBLE_SETTINGS
		{
			TOWN = 0,
			STADIUM,
			PRACTICE,
			DECORATION,
		}

		[SerializeField]
		private List<GameObject> mButtonOffList;

		public override void Open()
		{
		}

		public override void Close()
		{
			base.Close();
		}

		public override void OnBackButton()
		{
			OnButtonClose ();
		}

		protected override void Awake()
		{
			base.Awake();

			// 初期化
			for (int idx = 0, len = parentDialog.visibleSettings.Count; idx < len; idx++) {
				// mButtonOffList needs at least as many entries as the parent has settings.
				ChangeVisibleSetting (idx, parentDialog.visibleSettings [idx]);
			}
		}

		public void OnClickButton(UnityEngine.Object button)
		{
			int idx = 0;
			switch(button.name)
			{
			case "Btn_BuildTownObj":
				idx = (int)VISIBLE_SETTINGS.TOWN;
				break;
			case "Btn_BuildStadium":
				idx = (int)VISIBLE_SETTINGS.STADIUM;
				break;
			case "Btn_BuildPracticeObj":
				idx = (int)VISIBLE_SETTINGS.PRACTICE;
				break;
			case "Btn_BuildDecorationObj":
				idx = (int)VISIBLE_SETTINGS.DECORATION;
				break;
			// Unknown button names change nothing.
			default:
				return;
			}

			// 当たり判定フラグをTrueからFalseへ、FalseからTrueへ
			ChangeVisibleSetting (idx, !parentDialog.visibleSettings [idx]);
		}

		/** 閉じるボタン */
		public void OnButtonClose()
		{
			// The parent refilters before this dialog closes, using the flags changed here.
			parentDialog.OnFilterStoredList ();
			Close();
		}

		/** 見え方切り替え */
		private void ChangeVisibleSetting(int idx, bool is_on){
			parentDialog.visibleSettings[idx] = is_on;
			// The overlay is active when its category is off, so turning STADIUM off shows
			// mButtonOffList[1].
			mButtonOffList[idx].SetActive (!is_on);
		}

		public static void Create(UI_TownBuildSelectDialog parent)
		{
			parentDialog = parent;
			UIManager.I.CreateDialog<UI_TownVisibleSettingDialog>(ResourceInfo.UI.TownDialog.CreateTownVisibleSettingDialog(), true);
		}
	}
}
