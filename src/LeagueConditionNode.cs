/*
 * Renders one mission condition row (clear mark, title, fill bar, progress text) and plays its
 * clear-stamp animation. SetData fills the row; StartGetAnim is a coroutine that callers yield on,
 * and it ends when the stamp's scale tween completes or isSkip is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using Soccer.Common;

public class LeagueConditionNode : MonoBehaviour
{
	[SerializeField]
	Image m_CondtionState = null;

	[SerializeField]
	Text m_CondtionTitle = null;

	[SerializeField]
	Image m_ConditionProgress = null;

	[SerializeField]
	Text m_ProgressText = null;

	/// <summary>
	/// Set true from outside to end StartGetAnim's wait early; the tweens themselves keep running.
	/// </summary>
	public bool isSkip = false;

	/// <summary>
	/// リーグデータのセット
	/// </summary>
	public void SetData(Soccer.Common.SubMissionModel.Param param, bool isClear)
	{
		SetData(isClear, param.Text, param.Count, param.TargetCount);
	}

	public void SetData(bool state, string title, int progress, int max)
	{
		m_CondtionState.enabled = state;
		m_CondtionTitle.text = title;
		// Fill is the progress ratio, e.g. 3 of 5 gives 0.6 and the text "3/5"; when max is above
		// 1000, only the count shows.
		m_ConditionProgress.fillAmount = (progress / (float)max);
		if(max > 1000){
			m_ProgressText.text = progress.ToString();
		
		}else{
			m_ProgressText.text = string.Format("{0}/{1}", progress, max);
		}
	}

	public IEnumerator StartGetAnim()
	{
	
		bool isAnim = true;
		m_CondtionState.enabled = true;
		m_CondtionState.DOFade(0f, 1f).From();
		m_CondtionState.transform.DOScale(10f, 0.3f).From().OnComplete(()=>{isAnim = false;});
		while(isAnim && !isSkip){
			yield return null;
		}
		yield break;
	}
}
