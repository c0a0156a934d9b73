/*
 * Fills the base panel of a friend entry with the user name, the comment and a last-login label
 * measured against the server clock.
 */
namespace Soccer.UI.Dialog
{
	using System;
	using UnityEngine;
	using UnityEngine.UI;

	public class UI_FriendNodeBase : MonoBehaviour
	{
		[SerializeField]
		private Text m_UserName;
		[SerializeField]
		private Text m_LastLoginDate;
		[SerializeField]
		private Text m_Comment;
		public void SetData(string userName, long loginDate, string comment)
		{
			this.m_UserName.text = userName;
			this.m_LastLoginDate.text = this.GetLastLoginTime(loginDate);
			this.m_Comment.text = comment;
		}
		/// <summary>
		/// loginAt is seconds since the Unix epoch; it is turned into local time and subtracted
		/// from server now, and the label uses the largest non-zero unit. For example, 26 h ago
		/// gives Days 1 and a label in days, and 90 min gives Hours 1. If loginAt is later than
		/// server now, every part is zero or negative and the seconds label shows that value.
		/// </summary>
		private string GetLastLoginTime(long loginAt)
		{
			DateTime serverNow = Singleton<DataManager>.I.TimeData.GetServerNow();
			TimeSpan t = serverNow - (new DateTime(1970, 1, 1).ToLocalTime() + TimeSpan.FromSeconds((double)loginAt));
			if (t.Days > 0)
			{
				return string.Format("＜最終ログイン {0}日前＞", t.Days);
			}
			if (t.Hours > 0)
			{
				return string.Format("＜最終ログイン {0}時間前＞", t.Hours);
			}
			if (t.Minutes > 0)
			{
				return string.Format("＜最終ログイン {0}分前＞", t.Minutes);
			}
			return string.Format("＜最終ログイン {0}秒前＞", t.Seconds);
		}
	}
}
