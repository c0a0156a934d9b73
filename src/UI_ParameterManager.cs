/*
 * Shows parameter values, the action skill level and the total, and previews gains in yellow. Init
 * stores base values. ResetParam redraws the base in white, and both add methods reset before
 * drawing, so previews never stack.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

using Soccer.UIScene;

public class UI_ParameterManager : MonoBehaviour
{
    /// <summary>
    /// Length must not exceed the count of base values given to Init.
    /// </summary>
    [SerializeField] private ParamPair[] m_Params;
    [SpaceAttribute(10)] [SerializeField] private Text m_ActionSkillLevel;
    [SerializeField] private Text m_TotalPow;

    private List<int> BaseParams; 
    private int BaseActionSkill;
    private int BaseTotal;

    [Serializable]
    public struct ParamPair
    {
        public Text current;

        /// <summary>
        /// Set by Init; SetParam always adds to this base.
        /// </summary>
        private int baseInt;

        public void Init(int cur)
        {
            baseInt = cur;
            current.text = Mathf.Clamp(cur, 0, 999).ToString();
            current.color = Color.white;
        }
        public void SetParam(int plus)
        {
            current.text = Mathf.Clamp(baseInt + plus, 0, 999).ToString();
            // A gain of zero or less stays white.
            current.color = plus > 0 ? Color.yellow : Color.white;
        }
    }

    public void Init(List<int> baseParams, int action)
    {
        BaseParams = baseParams;
		// Stored plus one for display: action 0 shows "Lv.1".
		BaseActionSkill = action+1;
        BaseTotal = 0;
        // Sums all base values, including any beyond the displayed slots.
        foreach (int cur in baseParams)
        {
            BaseTotal += cur;
        }
        ResetParam();
    }

    public void ResetParam()
    {
        for (int i = 0; i < m_Params.Length; ++i)
        {
            m_Params[i].Init(BaseParams[i]);
        }
        m_ActionSkillLevel.text = string.Format("Lv.{0}", BaseActionSkill);
        m_ActionSkillLevel.color = Color.white;
        m_TotalPow.text = Mathf.Clamp(BaseTotal, 0, 9999).ToString();
        m_TotalPow.color = Color.white; 
    }

    public void AddParam(PlayerDetailData.PARAM_IDX index, int add)
    {
        ResetParam();
        // MAX means the action skill: add goes to its level, always in yellow. Otherwise base 40
        // with add 5 shows "45" in yellow and the total also rises by 5.
        if (index != PlayerDetailData.PARAM_IDX.MAX)
        {
            m_Params[(int)index].SetParam(add);
            m_TotalPow.text = Mathf.Clamp(BaseTotal+add, 0, 9999).ToString();
            m_TotalPow.color = (add > 0) ? Color.yellow : Color.white;
        }
        else
        {
                m_ActionSkillLevel.text = string.Format("Lv.{0}", (BaseActionSkill + add).ToString());
                m_ActionSkillLevel.color = Color.yellow;
        }
    }

    /// <summary>
    /// addparams needs an entry per slot; gains of +3 and -1 sum to 2, so the total turns yellow.
    /// </summary>
    public void AddParamAll(List<int> addparams)
    {
        ResetParam();
        int sum = 0;
        for (int i = 0; i < m_Params.Length; ++i)
        {
            m_Params[i].SetParam(addparams[i]);
            sum += addparams[i];
        }
        m_TotalPow.text = Mathf.Clamp(BaseTotal + sum, 0, 9999).ToString();
        m_TotalPow.color = (sum > 0) ? Color.yellow : Color.white;
    }
}
