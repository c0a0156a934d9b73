/*
 * Fills one stat row with own and enemy values through the row's shared format string, then fades
 * the row in after the given delay.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Soccer.UI.Dialog;

public class UI_StatsStatsNode : MonoBehaviour
{
	[SerializeField] private Text m_OwnPoint;
	[SerializeField] private Text m_EnemyPoint;
	[SerializeField] private Text m_StatsName;
	
	
	public void SetData(UI_GameStatsDialog.StatsData data, float delayShow = 0)
	{
		// Two values are passed as {0} and {1} when the array holds more than one; otherwise only
		// the first is passed.
		if (data.own_pt.Length > 1)
		{
			m_OwnPoint.text = string.Format(data.str_format, data.own_pt[0], data.own_pt[1]);
		}
		else
		{
			m_OwnPoint.text = string.Format(data.str_format, data.own_pt[0]);
		}

		if (data.enemy_pt.Length > 1)
		{
			m_EnemyPoint.text = string.Format(data.str_format, data.enemy_pt[0], data.enemy_pt[1]);
		}
		else
		{
			m_EnemyPoint.text = string.Format(data.str_format, data.enemy_pt[0]);
		}

		m_StatsName.text = data.stats_name;

		//アニメーション
		var cg = gameObject.AddComponent<CanvasGroup>();
		// The CanvasGroup added just before is set to transparent, then faded to full over 0.5
		// seconds once delayShow has passed, so rows appear one after another.
		cg.alpha = 0f;
		cg.DOFade(1,0.5f).SetDelay(delayShow);
	}
}
