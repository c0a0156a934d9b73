/*
 * Fills a confirmation dialog with a match score, two team names and two team emblems, on top of
 * the inherited caption, possession count and use count. Init writes each value only when its
 * widget is assigned, so a prefab missing some of these widgets still works.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using Soccer.Common;

namespace Soccer.UI.Dialog
{
	public class UI_ConfirmDiaContinueDialog : UI_ConfirmDiaGachaDialog
	{
		[SerializeField]
		private Text mScore;

		[SerializeField]
		private Text mOwnTeam;

		[SerializeField]
		private Text mOppTeam;

		[SerializeField]
		private Image mOwnEmblem;

		[SerializeField]
		private Image mOppEmblem;

		public override void Open()
		{
		}

		public override void Close()
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}

		public void Init(string message, int pos_num, int use_num, int own_score, int opp_score, string own_team, int own_teamid, string opp_team, int opp_teamid)
		{
			if (this.mCaption != null)
			{
				this.mCaption.text = message;
			}
			if (this.mDiaNumPossesion != null)
			{
				// The held count is clamped to 0..999999 before formatting, so 1234567 shows as
				// 999999 and -5 shows as 0.
				this.mDiaNumPossesion.text = Singleton<TextManager>.I.Translate(Lang.COMMON_POSSESSION_FORMAT, new object[]
				{
					Mathf.Clamp(pos_num, 0, 999999)
				});
			}
			if (this.mDiaNumUse != null)
			{
				this.mDiaNumUse.text = use_num.ToString();
			}
			if (this.mScore != null)
			{
				// The own score comes first: 2 and 1 give "2 - 1".
				this.mScore.text = string.Format("{0} - {1}", own_score, opp_score);
			}
			if (this.mOwnTeam != null)
			{
				this.mOwnTeam.text = own_team;
			}
			if (this.mOppTeam != null)
			{
				this.mOppTeam.text = opp_team;
			}
			if (this.mOwnEmblem != null)
			{
				// Emblems are loaded by team id, not by the team names shown above.
				this.mOwnEmblem.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(own_teamid));
			}
			if (this.mOppEmblem != null)
			{
				this.mOppEmblem.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(opp_teamid));
			}
		}
	}
}
