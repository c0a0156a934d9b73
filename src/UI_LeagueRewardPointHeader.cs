/*
 * Header for one point tier: it shows the target, and shows the remaining points only when rest is
 * above zero, so the default -1 hides them.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LeagueRewardPointHeader : MonoBehaviour
{
	[SerializeField] private Text m_TargetPoint = null;
	[SerializeField] private Text m_RestPoint = null;

	public void SetData(int target, int rest = -1)
	{
		m_TargetPoint.text = string.Format("{0:N0}pt達成", target);
		if (rest > 0)
		{
			m_RestPoint.enabled = true;
			m_RestPoint.text = string.Format("残り{0:N0}pt", rest);
		}
		else
		{
			m_RestPoint.enabled = false;
		}
	}
}
