/*
 * Fills a friend's town header from a user record: name, level, club, emblem, hometown, comment
 * and an optional trophy. The header also offers a match dialog and a trophy dialog for that
 * friend. SetData must run before either button handler, because both read mFriend.
 */
namespace Soccer.UI.Dialog
{
	using Common = Soccer.Common;
	using UnityEngine;
	using UnityEngine.UI;

	using Soccer.Common;

	public class UI_FriendTown : MonoBehaviour
	{
		private const string FORMAT_TOWN = "{0}<size=21>のタウン</size>";

		[SerializeField]
		private Text m_UserName;
		[SerializeField]
		private Text m_UserLevel;
		[SerializeField]
		private Text m_ClubName;
		[SerializeField]
		private Text m_HomeTownName;
		[SerializeField]
		private Text m_AppealComment;
		[SerializeField]
		private Image m_ClubEmblem;

		[Space(10f)]
		[SerializeField]
		private GameObject m_TrophyObj;
		[SerializeField]
		private Image m_TrophyImgae;

		[SerializeField]
		private GameObject m_BattleObj;

		private Common.UserModel.Param mFriend;

		public void SetData(Common.UserModel.Param friend, string hometown, bool isMutual)
		{
			this.mFriend = friend;
			this.m_HomeTownName.text = hometown;
			this.m_ClubEmblem.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(friend.TeamId));
			// Puts the user name before a smaller-sized suffix, using rich-text size markup.
			this.m_UserName.text = string.Format(FORMAT_TOWN, friend.UserName);
			this.m_UserLevel.text = friend.Level.ToString();
			this.m_ClubName.text = friend.Name;
			this.m_AppealComment.text = friend.AppealComment;

			// The battle button is only shown when the friendship is mutual.
			this.m_BattleObj.SetActive(isMutual);

			// A trophy is only shown when one exists and has a positive image id. Otherwise its
			// object is hidden.
			if (null != friend.trophy && 0 < friend.trophy.ImageId)
			{
				this.m_TrophyObj.SetActive(true);
				this.m_TrophyImgae.SetAssetBundleSprite(AssetBundleManager.Trophy.Icon(friend.trophy.ImageId));
			}
			else
			{
				this.m_TrophyObj.SetActive(false);
			}
		}


		#region UIButton event
		public void OnClickMatch()
		{
			UI_FriendEnemyFormation.ShowMatchDialog(this.mFriend.Id, DataManager.MatchType.FriendMatchTown);
		}

		public void ShowTrophyDialog() {
			// Repeats the check from SetData, so clicking does nothing when no trophy is
			// displayed.
			if (null != mFriend.trophy && 0 < mFriend.trophy.ImageId) {
				UI_FriendTrophyDialog.ShowTrophyDialog(mFriend.Id, mFriend.trophy.Id, null);
			}
		}
		#endregion UIButton event
	}
}
