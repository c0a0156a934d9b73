/*
 * Formats one goal row: the time text depends on the half and on whether the goal came in added
 * time, and the scorer's name goes in the own or enemy column while the other column is cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.UI.Dialog;

public class UI_StatsScoreNode : MonoBehaviour
{
	private const string FORMAT_FIRST = "前半 {0}分";
	private const string FORMAT_FIRST_PLUS = "前半 {0}分+{1}分";
	private const string FORMAT_LATTER = "後半 {0}分";
	private const string FORMAT_LATTER_PLUS = "後半 {0}分+{1}分";

	[SerializeField] private Text m_OwnPlayer;
	[SerializeField] private Text m_EnemyPlayer;
	[SerializeField] private Text m_Time;
	
	public void SetData(int halftime, int addSec, int defaultHalf, int defaultAdd, UI_GameStatsDialog.ScoreData data)
	{
		int plus = 0;
		if (data.isAdditional)
		{
			// Seconds past the half's end are scaled into added minutes, with a minimum of 1; with
			// halftime 300, addSec 60, defaultAdd 3 and seconds 330, (30 * 3) / 60 = 1.5, which
			// rounds up to 2.
			plus = Mathf.Max(1, Mathf.CeilToInt((data.seconds - halftime) * defaultAdd / (float)addSec));
		}

		if (data.isFirstHalf)
		{
			if (data.isAdditional)
			{
				// Shows the full-length minute passed in plus the added minute, so 45 and 2 give
				// "前半 45分+2分".
				m_Time.text = string.Format(FORMAT_FIRST_PLUS,defaultHalf,plus);
			}
			else
			{
				// With 372 seconds, (372 - 12) / 60 = 6 and the text is "前半 6分"; with 373 seconds
				// the result rounds up to 7.
				m_Time.text = string.Format(FORMAT_FIRST,Mathf.CeilToInt((data.seconds - 12) / 60f));
			}
		}
		else
		{
			if (data.isAdditional)
			{
				m_Time.text = string.Format(FORMAT_LATTER_PLUS,defaultHalf,plus);
			}
			else
			{
				m_Time.text = string.Format(FORMAT_LATTER,Mathf.CeilToInt((data.seconds - 12) / 60f));
			}
		}

		
		if (data.isOwnPlayer)
		{
			m_OwnPlayer.text = data.playerName;
			m_EnemyPlayer.text = string.Empty;
		}
		else
		{
			m_OwnPlayer.text = string.Empty;
			m_EnemyPlayer.text = data.playerName;
		}
	}
}
