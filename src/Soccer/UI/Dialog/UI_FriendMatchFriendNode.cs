/*
 * Fills one opponent row in a friend-match list with the opponent's card image, level, team and
 * user names, time since last login, and a win, loss and draw record. SetData stores the friend
 * data that both click handlers read, so it must run first. OnClick opens the match dialog for
 * that user, and OnClickPlayerIconCallBack opens a player status dialog for the friend's team and
 * card.
 */
using Soccer.Common;
using UnityEngine;
using UnityEngine.UI;
using Soccer.UI.Dialog;

namespace Soccer.UI.Dialog
{
public class UI_FriendMatchFriendNode : MonoBehaviour
{
    const string FORMAT_HISTORY = "{0}勝 {1}敗 {2}分";

	[SerializeField]
	private Image m_EnemyCaptainImage;
	[SerializeField]
	private Text m_EnemyUserLevel;
	[SerializeField]
	private Text m_EnemyTeamName;
	[SerializeField]
	private Text m_EnemyUserName;
	[SerializeField]
	private Text m_EnemyLastLogin;
	[SerializeField]
	private Text m_EnemyMatchHistory;

    private FriendModel.Param m_Friend;

	public void SetData(
		FriendModel.Param friend,
		int win,
		int lose, 
		int draw)
	{
        m_Friend = friend;

		m_EnemyCaptainImage.SetAssetBundleSprite(AssetBundleManager.PlayerCard.CardPath(friend.card.Id, false));

		m_EnemyUserLevel.text = friend.userCommon.Level.ToString();
		m_EnemyTeamName.text = friend.userCommon.Name;
		m_EnemyUserName.text = friend.userCommon.UserName;
		m_EnemyLastLogin.text = GetLastLoginTime(friend.userCommon.LoginAt);
		m_EnemyMatchHistory.text = string.Format(FORMAT_HISTORY, win, lose, draw);
	}

	public void OnClick()
	{
		UI_FriendEnemyFormation.ShowMatchDialog(m_Friend.UserId, DataManager.MatchType.FriendMatchNotTown);
	}

    /// <summary>
    /// loginAt is Unix seconds: the epoch converted to local time, plus loginAt, is subtracted from
    /// server time. Only the largest non-zero unit is shown, so 1 day 5 hours reads as 1 day, and 3
    /// hours 20 minutes reads as 3 hours.
    /// </summary>
    private string GetLastLoginTime(long loginAt)
    {
        System.TimeSpan span = 
            Singleton<DataManager>.I.TimeData.GetServerNow() - (
                new System.DateTime(1970, 1, 1).ToLocalTime() + 
                System.TimeSpan.FromSeconds(loginAt));

        if (span.Days > 0)
        {
            return string.Format("＜最終ログイン {0}日前＞", span.Days);
        }

        if (span.Hours > 0)
        {
            return string.Format("＜最終ログイン {0}時間前＞", span.Hours);
        }

        if (span.Minutes > 0)
        {
            return string.Format("＜最終ログイン {0}分前＞", span.Minutes);
        }
        return string.Format("＜最終ログイン {0}秒前＞", span.Seconds);
    }

    public void OnClickPlayerIconCallBack()
    {
        UI_PlayerStatusDialog mPlayerStatusDialog = Singleton<UIManager>.I.CreateDialog<UI_PlayerStatusDialog>(ResourceInfo.UI.DeckStatusDialog.CreatePlayerStatusDialog());
        mPlayerStatusDialog.InitTeamId(m_Friend.userCommon.TeamId);
        mPlayerStatusDialog.onBackCallBack = () => { mPlayerStatusDialog.Close(); };
        mPlayerStatusDialog.Init(UI_PlayerListDialog.CALL_TYPE.FRIEND, m_Friend.userCommon.Id, m_Friend.userCardStatusTotal.Id, null);
        mPlayerStatusDialog.Open();
    }
}
}
