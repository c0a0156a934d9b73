/*
 * Shows a friend's appeal trophy, or a no-trophy placeholder, and opens that friend's trophy list
 * on click. SetData stores the user ID and trophy ID that OnClickTrophyList later passes to
 * UI_FriendTrophyDialog, so SetData has to run before a click does anything useful.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
	public class UI_FriendNodeTrophy : MonoBehaviour
	{
		[SerializeField] UI_TrophyNode m_Trophy;					// TrophyNodeの参照
		[SerializeField] GameObject m_NoTrophy;					// 未所持表示画像
		[SerializeField] ImageSelector m_BackGround;			// バックグラウンド
		int m_UserId;											// ユーザーID
		int m_AppealTrophyId;									// アピールトロフィーID


		public void SetData(int userId, int appealTrophyId, TrophyModelAbstract.Param model)
		{
			m_UserId = userId;										// ユーザーID
			m_AppealTrophyId = appealTrophyId;						// アピールトロフィーID

			// A trophy ID of zero or less and a null model both count as no trophy. In that case
			// background image 1 and the placeholder are shown and the trophy node is hidden.
			if(m_AppealTrophyId <= 0 || model == null)
			{
				m_BackGround.SetImage(1);							// バックグラウンド

				m_Trophy.gameObject.SetActive(false);				// トロフィー
				m_NoTrophy.SetActive(true);							// 所持しているトロフィーがありません
			}
			else
			{
				m_BackGround.SetImage(0);							// バックグラウンド

				m_Trophy.gameObject.SetActive(true);				// トロフィー
				m_NoTrophy.SetActive(false);						// 所持しているトロフィーがありません
				m_Trophy.SetTorophyData(model, m_AppealTrophyId);	// トロフィー設定
			}
		}


		public void OnClickTrophyList()
		{
			// Passes the IDs kept from the last SetData call. Before any SetData call, both are
			// zero.
			UI_FriendTrophyDialog.ShowTrophyDialog(m_UserId, m_AppealTrophyId, null);	// トロフィーの所持リスト
		}



	}
}
