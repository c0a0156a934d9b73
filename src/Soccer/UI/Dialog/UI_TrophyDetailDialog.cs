/*
 * Shows a trophy's name, description and rendered image, plus an optional button to make it the
 * appeal trophy. ShowTrophyDetailDialog creates the dialog, assigns both delegates, calls Init and
 * opens it. The set button passes the stored trophy to onChangeAppealTrophy and then closes. Close
 * raises onClose and destroys both the separately instantiated render object and the dialog.
 */
using UnityEngine;

using UnityEngine.UI;
using Soccer.Common;
using Soccer.Common.Util;

namespace Soccer.UI.Dialog
{
	public class UI_TrophyDetailDialog : UI_DialogAbstract
	{
		[SerializeField]
		Text m_TrophyName;
		[SerializeField]
		Text m_TrophyDescription;

		[SerializeField]
		Button m_SetTrophyButton;

		[Space(10)]
		[SerializeField]
		GameObject m_TrophyRenderPrefab;
		GameObject m_TrophyRenderObj;

		public System.Action onClose;

		TrophyModelAbstract.Param mTrophy;
		public System.Action<TrophyModelAbstract.Param> onChangeAppealTrophy;
		int appealTrophyId;

		public static void ShowTrophyDetailDialog(TrophyModelAbstract.Param trophy, bool canChangeAppealTrophy, System.Action<TrophyModelAbstract.Param> onSetAppeal, System.Action onClose = null)
		{
			var dialog = Singleton<UIManager>.I.CreateDialog<UI_TrophyDetailDialog>(Soccer.Common.ResourceInfo.UI.MenuDialog.CreateTrophyDetailDialog());
			dialog.onClose = onClose;
			dialog.onChangeAppealTrophy = onSetAppeal;

			dialog.Init(trophy, canChangeAppealTrophy);
			dialog.Open ();

		}

		public override void Open() {
		}


		public override void Close() {
			Soccer.Common.Util.Action.CallOnce(ref onClose);

			if (m_TrophyRenderObj != null) {
				GameObject.Destroy(m_TrophyRenderObj);
			}

			GameObject.Destroy(this.gameObject);
		}

		public void OnClickClose()
		{
			Close();
		}

		public void OnClickSetFavorite()
		{
			Soccer.Common.Util.Action.CallOnce(ref onChangeAppealTrophy, mTrophy);
			Close();
		}

		public void Init(TrophyModelAbstract.Param trophy, bool canChangeTrophy){
			mTrophy = trophy;

			// The set button is shown only when the caller allows the appeal trophy to be changed.
			m_SetTrophyButton.gameObject.SetActive(canChangeTrophy);
			m_TrophyName.text = mTrophy.Name;
			// Turns each "<br>" in the description into a CRLF line break.
			m_TrophyDescription.text = mTrophy.Description.Replace("<br>", "\r\n");

			// Instantiated without a parent, so it is not destroyed along with the dialog, and
			// Close destroys it explicitly.
			m_TrophyRenderObj = GameObject.Instantiate(m_TrophyRenderPrefab);

			m_TrophyRenderObj.GetComponent<UI_TrophyRender>().SetTrophy(trophy.ImageId);

		}

	}
}
