/*
 * Shows up to three sub-mission rows for a league rank condition and plays the newly completed
 * ones in order. Init fills in each row whose mission id is in the dictionary and records whether
 * that row should animate. StartAnim later walks those records, runs each row's own get animation
 * in turn, and then reveals the clear marker when isClear was passed. A mouse button press in
 * Update calls SetAnimSkip once, which sets the skip flag on every row and on this component.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Result_League_Subquest : MonoBehaviour
{
    [SerializeField]
    private LeagueConditionNode[] conditions;

    [SerializeField]
    private Image m_Add;

    [SerializeField]
    private GameObject m_Clear;


    /// <summary>
    /// Holds one entry per mission found in Init, in mission 1, 2, 3 order. An entry is true when
    /// the mission was not done before (per preState) and Count has now reached TargetCount.
    /// </summary>
    private List<bool> isAnimList;
    private bool isClear = false;
    private bool isSkip = false;
    

    public void Init(Dictionary<int, Soccer.Common.SubMissionModel.Param> submissions, Soccer.Common.LeagueRankConditionModel.Param condition, List<bool> preState, bool isClear)
    {
        if (m_Add != null)
        {
            m_Add.enabled = false;
        }
        if (m_Clear != null)
        {
            m_Clear.SetActive(false);
        }
        this.isClear = isClear;
        isAnimList = new List<bool>();
        Soccer.Common.SubMissionModel.Param param;

        // Each of the three slots reads a fixed preState index, so preState needs an entry for
        // every slot that gets filled.
        if (submissions.ContainsKey(condition.SubMissionId1))
        {
            conditions[0].gameObject.SetActive(true);
            param = submissions[condition.SubMissionId1];
            conditions[0].SetData(param, preState[0]);
            // !(Count < TargetCount) is the same as Count >= TargetCount; for example, a mission
            // at 5 of 5 animates only if its preState was false.
            isAnimList.Add(!preState[0] && !(param.Count < param.TargetCount));
        }
        else
        {
            conditions[0].gameObject.SetActive(false);
        }

        if (submissions.ContainsKey(condition.SubMissionId2))
        {
            conditions[1].gameObject.SetActive(true);
            param = submissions[condition.SubMissionId2];
            conditions[1].SetData(param, preState[1]);
            isAnimList.Add(!preState[1] && !(param.Count < param.TargetCount));
        }
        else
        {
            conditions[1].gameObject.SetActive(false);
        }

        if (submissions.ContainsKey(condition.SubMissionId3))
        {
            conditions[2].gameObject.SetActive(true);
            param = submissions[condition.SubMissionId3];
            conditions[2].SetData(param, preState[2]);
            isAnimList.Add(!preState[2] && !(param.Count < param.TargetCount));
        }
        else
        {
            conditions[2].gameObject.SetActive(false);
        }
    }

    void SetAnimSkip()
    {
        foreach (var condition in this.conditions)
        {
            condition.isSkip = true;
        }
        this.isSkip = true;
    }

    void Update()
    {
        // The !isSkip guard makes the skip apply once; later clicks are ignored.
        if (!isSkip && Input.GetMouseButtonDown(0))
        {
            SetAnimSkip();
        }
    }

    public IEnumerator StartAnim()
    {
        // Entry i is paired with conditions[i], and the length check stops indexing past the end
        // of the row array.
        for (int i = 0; i < isAnimList.Count; i++)
        {
            if (i >= conditions.Length)
            {
                break;
            }
            if (isAnimList[i])
            {
                Singleton<SoundUtil>.I.CallSE(9);
                // Waits for each row's animation to finish before starting the next, so the rows
                // play one after another.
                yield return StartCoroutine(conditions[i].StartGetAnim());
            }
        }
        // The clear marker is shown only when isClear was set in Init and both objects are
        // assigned. A 0.7 s pause comes before the sound and a 0.3 s pause after it, so StartAnim
        // ends about 1 s after the marker appears.
        if (isClear && m_Add != null && m_Clear != null)
        {
            m_Add.enabled = true;
            m_Clear.SetActive(true);
            yield return new WaitForSeconds(0.7f);
            Singleton<SoundUtil>.I.CallSE(108);
            yield return new WaitForSeconds(0.3f);
        }
    }
}
