/*
 * Fills one row of friend-match history with the opponent's emblem, names, time since the match,
 * score and result icon. The public SetData does nothing when friend or history is null; otherwise
 * it unpacks their fields into the private overload. That overload remembers the opponent id so
 * OnClick can open a match dialog against that user. isIdonda decides which side's score is
 * printed first, whether the new badge can show, and from whose side the result icon is picked.
 */
using Soccer.Common;
using UnityEngine;
using UnityEngine.UI;
using Soccer.UI.Dialog;

namespace Soccer.UI.Dialog
{
public class UI_FriendMatchHistoryNode : MonoBehaviour
{
	[SerializeField]
	private Image m_EnemyTeamEmblem;
	[SerializeField]
	private Text m_EnemyTeamName;
	[SerializeField]
	private Text m_EnemyUserName;
	[SerializeField]
	private Text m_BattleScore;
	[SerializeField]
	private Image m_NewImage;
	[SerializeField]
	private Text m_MatchTime;
	[SerializeField]
	private GameObject m_MatchButton;
	[SerializeField]
	private ImageSelector m_MatchResultImage;

	private int m_OppUserId;

	public void SetData(
		bool isIdonda,
		FriendModel.Param friend,
		UserFriendMatchHistoryModelAbstract.Param history)
	{
        // Both objects are needed, so a missing one leaves the row as it was.
        if (friend == null)
        {
            return;
        }

        if (history == null)
        {
            return;
        }

		SetData(
			isIdonda,
			friend.UserId,
			friend.userCommon.UserName,
			friend.userCommon.Level, 
			friend.userCommon.TeamId, 
			friend.userCommon.Name, 
			history.OwnScore, 
			history.FriendScore, 
			history.EndAt,
			friend.FollowStatus == UserFriendModel.FollowStatus.Mutual,
			history.Confirm == 0);
	}

	private void SetData(
		bool isIdonda,
		int userid,
        string userName,
		int userLevel,
		int teamId, 
		string teamName,
		int myScore, 
		int oppScore, 
		long battleTime, 
		bool isMutal, 
		bool isNew)
	{
		m_OppUserId = userid;
		m_EnemyTeamEmblem.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(teamId));
		m_EnemyTeamName.text = teamName;
		m_EnemyUserName.text = userName;

		var todaynow = Singleton<DataManager>.I.TimeData.GetServerNow();
		// battleTime is Unix seconds. Under an hour the label falls through to minutes, which
		// reads 0 for a match less than a minute old.
		var date = new System.DateTime(1970, 1, 1).ToLocalTime() + System.TimeSpan.FromSeconds(battleTime);

		System.TimeSpan span = todaynow - date;

		string time = string.Empty;
		if(span.Days > 0)
		{
			time = string.Format("{0}日前", span.Days);
		}
		else if (span.Hours > 0)
		{
			time = string.Format("{0}時間前", span.Hours);
		}
		else
		{
            time = string.Format("{0}分前", span.Minutes);
		}

		m_MatchTime.text = time;

		// The match button appears only when both users follow each other.
		m_MatchButton.SetActive(isMutal);

		// In both branches the result is judged by the left-hand number of the printed score:
		// image 0 when it is higher, 1 when lower, 2 on a draw. With own score 1, friend score 3
		// and isIdonda false, the text is "3 - 1" and image 0 is set.
		if (isIdonda)
		{
			m_NewImage.enabled = false;
			m_BattleScore.text = string.Format("{0} - {1}", myScore, oppScore);
			if(myScore > oppScore)
			{
				m_MatchResultImage.SetImage(0);
			}
			else if (myScore < oppScore)
			{
				m_MatchResultImage.SetImage(1);
			}
			else
			{
				m_MatchResultImage.SetImage(2);
			}
		}
		else
		{
			// The new badge can show only in this branch, and only when history.Confirm was 0.
			m_NewImage.enabled = isNew;
			m_BattleScore.text = string.Format("{0} - {1}", oppScore, myScore);
			if (myScore < oppScore)
			{
				m_MatchResultImage.SetImage(0);
			}
			else if (myScore > oppScore)
			{
				m_MatchResultImage.SetImage(1);
			}
			else
			{
				m_MatchResultImage.SetImage(2);
			}
		}
	}

	public void OnClick()
	{
		UI_FriendEnemyFormation.ShowMatchDialog((m_OppUserId), DataManager.MatchType.FriendMatchNotTown);
	}
}
}
