/*
 * Shows one trophy's icon, name and description and opens the trophy detail dialog when clicked.
 * Any appeal-trophy change from the dialog is forwarded to onAppealTrophyChange together with this
 * node's user trophy id.
 */
using System;
using Soccer.Common;
using UnityEngine;
using UnityEngine.UI;

public class UI_TrophyNode : MonoBehaviour
{
	[SerializeField]
	private Image m_TrophyImage;

	[SerializeField]
	private Text m_TrophyName;

	[SerializeField]
	private Text m_TrophyDescription;

	[Space(10f)]
	[SerializeField]
	private bool isAppealTrophy;

	private TrophyModelAbstract.Param m_Trophy;

	private int m_utid;

	public Action<TrophyModelAbstract.Param, int> onAppealTrophyChange;

	public void SetTorophyData(TrophyModelAbstract.Param trophy, int userTrohyId)
	{
		this.m_Trophy = trophy;
		this.m_utid = userTrohyId;
		this.m_TrophyImage.SetAssetBundleSprite(AssetBundleManager.Trophy.Icon(this.m_Trophy.ImageId));
		this.m_TrophyName.text = this.m_Trophy.Name;
		// "<br>" markers in the description become CRLF line breaks for the Text component.
		this.m_TrophyDescription.text = this.m_Trophy.Description.Replace("<br>", "\r\n");
	}

	public void OnClickTrophy()
	{
		// The second argument is the inverse of isAppealTrophy; the callback pairs the trophy the
		// dialog returns with the stored user trophy id.
		Soccer.UI.Dialog.UI_TrophyDetailDialog.ShowTrophyDetailDialog(this.m_Trophy, !this.isAppealTrophy, delegate(TrophyModelAbstract.Param tr)
		{
			Soccer.Common.Util.Action.Call<TrophyModelAbstract.Param, int>(this.onAppealTrophyChange, tr, this.m_utid);
		}, null);
	}
}
