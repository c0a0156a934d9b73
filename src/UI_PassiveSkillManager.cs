/*
 * Shows passive skill names in icon slots. InitPassiveSkills scans the training cost tables for
 * the gauge and level that open each skill and replaces placeholder names with translated "needs
 * level" text. It writes the slots and returns the first slot whose name changed since the last
 * call. UpdatePassiveSkills marks new skills cyan with a looping scale tween. Both methods kill
 * running tweens first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

using Soccer.UIScene;

using Soccer.Common;

public class UI_PassiveSkillManager : MonoBehaviour {

	/// <summary>
	/// Its length also bounds the scan of cost_data_list and the slots written, so both lists need
	/// that many entries.
	/// </summary>
	[SerializeField] private IconTextPair[] m_IconTexts;

    private List<string> passiveSkillNames;

     /// <summary>
     /// Gauge id with a 1-based level.
     /// </summary>
     private struct TargetLvId
     {
         public int targetId;
         public int targetLv;

         public TargetLvId(int ti, int tl){
             targetId = ti;
             targetLv = tl;
         }
     }


     /// <summary>
     /// Kept so each call can stop the previous pulses.
     /// </summary>
     private readonly List<Tweener> mTween = new List<Tweener>();

     [System.Serializable]
     public struct IconTextPair {
		public GameObject parent;
        public Image Icon;
        public Text Text;
	}

     public int InitPassiveSkills (List<string>  passive_skill_name_list, List<List<PlayerTrainingData.TrainingCost>> cost_data_list, bool isWrite = true)
     {
        foreach(var tween in mTween)
        {
            tween.Kill(true);
        }
        mTween.Clear();
        
        // Keyed by 0-based skill index: gauge 2, entry 4 opening skill 3 stores key 2 as (2, 5).
        // Add throws if two entries share a skill number.
        Dictionary<int, TargetLvId> lockInfo = new Dictionary<int, TargetLvId>();
        for (int i = 0; i < m_IconTexts.Length; ++i) {
            for (int j = 0; j < cost_data_list[i].Count; ++j)
            {
                if (cost_data_list[i][j].type != PlayerTrainingData.TRAINING_GAUGE_TYPE.SKILL)
                {
                    continue;
                }
                lockInfo.Add(cost_data_list[i][j].openSkillNo-1,new TargetLvId(i, j + 1));
            }
        }

        for (int i = 0; i < passive_skill_name_list.Count; ++i)
        {
            // Placeholder names are replaced in the caller's list; lockInfo must hold that index,
            // or the lookup throws.
            if(passive_skill_name_list[i] == "未開放")
            {
                passive_skill_name_list[i] = GetSkillViewData(lockInfo[i].targetId, lockInfo[i].targetLv);
            }
        }

        return SetPassiveSkillName(passive_skill_name_list,isWrite);
	}

    /// <summary>
    /// Returns the first differing index, or -1 when none differs or on the first call. It stores a
    /// copy of the list, and with isWrite false it only records.
    /// </summary>
    private int SetPassiveSkillName(List<string> passiveSkillList , bool isWrite = true)
    {
        int changeSkillIdx = -1;

        if (passiveSkillNames != null && passiveSkillList != null)
        {
            for (int i = 0; i < passiveSkillNames.Count && i < passiveSkillList.Count; ++i)
            {
                if (passiveSkillNames[i] != passiveSkillList[i])
                {
                    changeSkillIdx = i;
                    break;
                }
            }
        }

        passiveSkillNames = new List<string>(passiveSkillList);

        if (isWrite)
        {
            for (int i = 0; i < m_IconTexts.Length; ++i)
            {
                // Clears scale left over from a tween.
                m_IconTexts[i].Icon.GetComponent<RectTransform>().localScale = Vector3.one;
                if(string.IsNullOrEmpty(passiveSkillNames[i]) == true)
                {
                    // An empty name hides the slot; a name starting with the placeholder shows
                    // text without an icon.
                    m_IconTexts[i].parent.SetActive(false);
                    continue;
                }

                if(passiveSkillNames[i].StartsWith("未開放")== true)
                {
                    m_IconTexts[i].parent.SetActive(true);
                    m_IconTexts[i].Icon.enabled = false;
                    m_IconTexts[i].Text.text = passiveSkillNames[i];
                    continue;
                }

                m_IconTexts[i].parent.SetActive(true);
                m_IconTexts[i].Icon.enabled = true;
                m_IconTexts[i].Text.text = passiveSkillNames[i];                
            }
        }
        return changeSkillIdx;
    }

    public void UpdatePassiveSkills(Dictionary<int, string> new_skill_name_dict)
    {
        foreach (var tween in mTween)
        {
            tween.Kill(true);
            ((RectTransform)tween.target).localScale = Vector3.one;
        }
        mTween.Clear();

        foreach (int index in new_skill_name_dict.Keys)
        {
            // Keys are slot indices; the name is wrapped in rich-text cyan and the icon turned on.
            m_IconTexts[index].Text.text = string.Format("<color=cyan>{0}</color>", new_skill_name_dict[index]);
            m_IconTexts[index].Icon.enabled = true;

            // Scales to 1.2 over 0.5 s and back, endlessly.
            mTween.Add(m_IconTexts[index].Icon.GetComponent<RectTransform>()
                .DOScale(1.2f,0.5f)
                        .SetLoops(-1, LoopType.Yoyo)
                        .OnComplete(()=>{m_IconTexts[index].Icon.GetComponent<RectTransform>().localScale = Vector3.one;}));
        }
    }
    
    /// <summary>
    /// Maps a gauge id to its translated requirement text with the level; an unmatched id returns
    /// the literal "{0}".
    /// </summary>
    private static string GetSkillViewData(int targetId, int targetLv)
    {
        string format_text = "{0}";
            
        switch ((PlayerTrainingData.TRAINING_GAUGE_ID)targetId)
          {
              case PlayerTrainingData.TRAINING_GAUGE_ID.GAUGE_OFFENCE:
                  format_text = Singleton<TextManager>.I.Translate(Lang.TRAINING_ABILITY_UNOPEN_NEED_OFFENSE, targetLv);
                  break;

              case PlayerTrainingData.TRAINING_GAUGE_ID.GAUGE_DEFENCE:
                  format_text = Singleton<TextManager>.I.Translate(Lang.TRAINING_ABILITY_UNOPEN_NEED_DEFENSE, targetLv);
                  break;

              case PlayerTrainingData.TRAINING_GAUGE_ID.GAUGE_TECHNIC:
                  format_text = Singleton<TextManager>.I.Translate(Lang.TRAINING_ABILITY_UNOPEN_NEED_TECHNIQUE, targetLv);
                  break;

              case PlayerTrainingData.TRAINING_GAUGE_ID.GAUGE_MOBILITY:
                  format_text = Singleton<TextManager>.I.Translate(Lang.TRAINING_ABILITY_UNOPEN_NEED_SPEED, targetLv);
                  break;

              case PlayerTrainingData.TRAINING_GAUGE_ID.GAUGE_POWER:
                  format_text = Singleton<TextManager>.I.Translate(Lang.TRAINING_ABILITY_UNOPEN_NEED_POWER, targetLv);
                  break;

              case PlayerTrainingData.TRAINING_GAUGE_ID.GAUGE_STAMINA:
                  format_text = Singleton<TextManager>.I.Translate(Lang.TRAINING_ABILITY_UNOPEN_NEED_STAMINA, targetLv);
                  break;
          }
          return format_text;
    }
    
    
    
    public void ShowPassiveEffect(int passiveId)
    {
    }
}
