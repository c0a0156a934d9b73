/*
 * Fills an item confirmation dialog with a caption, an optional small caption, the held count
 * clamped to 0..999999 and the count to be used.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using Soccer.Common;

namespace Soccer.UI.Dialog
{
	public class UI_ConfirmDiaItemDialog : UI_ConfirmDiaGachaDialog
	{
		[SerializeField]
		private Text mSmallCaption;

		public override void Open()
		{
		}

		public override void Close()
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}

		public void Init(string message, string small_message, int pos_num, int use_num)
		{
			// Only the small caption is null-checked; the caption and both count texts must be
			// assigned in the prefab.
			this.mCaption.text = message;
			if (this.mSmallCaption != null)
			{
				this.mSmallCaption.text = small_message;
			}
			this.mDiaNumPossesion.text = Singleton<TextManager>.I.Translate(Lang.COMMON_POSSESSION_FORMAT, new object[]
			{
				Mathf.Clamp(pos_num, 0, 999999)
			});
			this.mDiaNumUse.text = use_num.ToString();
		}
	}
}
