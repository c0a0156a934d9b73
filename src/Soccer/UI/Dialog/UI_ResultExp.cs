/*
 * Animates experience gained after a quest or league clear: a running total climbs toward its
 * target while a slider, a level label and a remaining-to-next-level label follow it, and each
 * crossed threshold pauses for a level-up jingle, model and two effects. The two StartExpAdd
 * coroutines do the same work on different inputs; the league one first turns the server's level
 * table into a list indexed by level through GetExpList. Both read the isSkip flag, which Update
 * sets on a new touch and SetSkip sets from outside; once set, the remaining experience is applied
 * without per-frame steps.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Soccer.Common;
using Soccer.UIScene;

namespace Soccer.UI.Dialog
{
    public class UI_ResultExp : MonoBehaviour
    {
        [SerializeField] private Text GetExp;
        [SerializeField] private Text Level;
        [SerializeField] private Text RemainExp;
        [SerializeField] private Slider ExpGauge;

        /// <summary>
        /// Set by a touch in Update or by SetSkip and cleared at the start of each count and before
        /// every level-up pause; a tap during a pause ends the pause and, because the flag stays
        /// set, also ends the stepped count.
        /// </summary>
        bool isSkip;

        /// <summary>
        /// Labels and gauge read zero until a StartExpAdd call fills them.
        /// </summary>
        void Start()
        {
            GetExp.text = 0.ToString("N0");
            Level.text = 0.ToString("N0");
            RemainExp.text = 0.ToString("N0");
            ExpGauge.value = 0;
        }

        private QuestResultData testData()
        {
            var data = new QuestResultData();
            data.level = 1; data.exp = 0;
            data.expList = new List<int>();
            return data;
        }

        /// <summary>
        /// expList[level] is the total needed to leave that level and expList[level - 1] the total
        /// at which it began, so the gauge is drawn between those two totals and the code treats
        /// exp as a total on the same scale.
        /// </summary>
        public IEnumerator StartExpAdd(QuestResultData mQuestResultData)
        {
            bool is_lv_up = false;
            isSkip = false;

            int now_lv = mQuestResultData.level;
            int now_exp = 0;
            int max_exp = 0;
            // A level at or past the end of the table leaves now_exp and max_exp at 0, so the
            // threshold loop never runs and only the gained number climbs.
            if (now_lv < mQuestResultData.expList.Count)
            {
                now_exp = mQuestResultData.exp;
                max_exp = mQuestResultData.expList[now_lv];
            }

            int add_exp = mQuestResultData.addExp;
            // Gains above 1000 move in tenths, e.g. 2505 steps by 250 ten times and then by the
            // last 5; smaller gains move 1 per frame, so 800 takes 800 frames.
            int div = (add_exp > 1000) ? add_exp / 10 : 1;

            Level.text = now_lv.ToString("N0");
            // The remaining label and gauge value are first written inside the loop, after the
            // first step.
            ExpGauge.minValue = mQuestResultData.expList[now_lv - 1];
            ExpGauge.maxValue = max_exp;

            while (add_exp > 0 && !isSkip)
            {
                SoundUtil.I.CallSysSE_Result_CountUp();

                now_exp += div;
                add_exp -= div;

                // Shrinks the last step to what is left, so add_exp lands on exactly 0 and never
                // goes negative.
                if (add_exp < div) div = add_exp;

                // A step may pass more than one threshold, so levels are raised until the next
                // threshold is ahead.
                while (max_exp > 0 && now_exp >= max_exp)
                {
                    now_lv++;
                    is_lv_up = true;
                    // Past the last table entry the rest of the gain is dropped, the labels show
                    // the full gain and zero remaining, and the gauge is filled; break leaves
                    // now_lv one above the final index.
                    if (now_lv >= mQuestResultData.expList.Count)
                    {
                        add_exp = 0;
                        Level.text = now_lv.ToString("N0");
                        RemainExp.text = 0.ToString("N0");
                        GetExp.text = Mathf.Clamp(mQuestResultData.addExp, 0, 999999).ToString("N0");
                        ExpGauge.value = max_exp;
                        break;
                    }
                    max_exp = mQuestResultData.expList[now_lv];
                    Level.text = now_lv.ToString("N0");
                    ExpGauge.minValue = mQuestResultData.expList[now_lv - 1];
                    ExpGauge.maxValue = max_exp;
                }

                // After the max-level branch max_exp is still the old threshold, so this clamps to
                // 0 and GetExp shows the full gain, matching what that branch wrote.
                RemainExp.text = Mathf.Clamp(max_exp - now_exp, 0, 999999).ToString("N0");
                GetExp.text = Mathf.Clamp(mQuestResultData.addExp - add_exp, 0, 999999).ToString("N0");
                ExpGauge.value = now_exp;

                // A tap during the 3-second wait ends it and leaves isSkip set, so the outer loop
                // exits and the remaining gain is applied at once below.
                if (is_lv_up)
                {
                    isSkip = false;
                    is_lv_up = false;

                    var goal = Time.time + 3.0f;

                    Singleton<SoundUtil>.I.MuteBgmTime(4.9f, 0.25f, 0.25f, 0f);
                    Singleton<SoundUtil>.I.CallJingle("jingle_013");
                    Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.LevelUp);
                    Singleton<EffectUIManager>.I.RequestShow(EffectUIManager.EffectType.LevelUpB);
                    Singleton<EffectUIManager>.I.RequestShow(EffectUIManager.EffectType.LevelUpF);

                    while (goal > Time.time && !isSkip)
                        yield return null;

                    // Hidden whether the wait timed out or was skipped.
                    Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.LevelUp);
                    Singleton<EffectUIManager>.I.RequestHide(EffectUIManager.EffectType.LevelUpB);
                    Singleton<EffectUIManager>.I.RequestHide(EffectUIManager.EffectType.LevelUpF);
                }
                else
                {
                    // Without a level-up, one step per frame.
                    yield return null;
                }
            }

            // Runs only after a skip: applies the rest of the gain within one frame, with no
            // count-up sound, updating the same labels.
            while (add_exp > 0)
            {
                now_exp += div;
                add_exp -= div;

                if (add_exp < div) div = add_exp;

                // Same threshold handling as the stepped loop, without pauses; crossings here are
                // only flagged and celebrated once after the loop.
                while (max_exp > 0 && now_exp >= max_exp)
                {
                    is_lv_up = true;
                    now_lv++;
                    if (now_lv >= mQuestResultData.expList.Count)
                    {
                        add_exp = 0;
                        Level.text = now_lv.ToString("N0");
                        RemainExp.text = 0.ToString("N0");
                        GetExp.text = Mathf.Clamp(mQuestResultData.addExp, 0, 999999).ToString("N0");
                        ExpGauge.value = max_exp;
                        break;
                    }
                    max_exp = mQuestResultData.expList[now_lv];
                    Level.text = now_lv.ToString("N0");
                    ExpGauge.minValue = mQuestResultData.expList[now_lv - 1];
                    ExpGauge.maxValue = max_exp;
                }

                RemainExp.text = Mathf.Clamp(max_exp - now_exp, 0, 999999).ToString("N0");
                GetExp.text = Mathf.Clamp(mQuestResultData.addExp - add_exp, 0, 999999).ToString("N0");
                ExpGauge.value = now_exp;
            }
            // is_lv_up is true here only if the instant finish crossed a threshold, since the
            // stepped loop clears it after each pause; isSkip is cleared first because the skip
            // that led here left it set and would otherwise end the celebration at once.
            if (is_lv_up)
            {
                isSkip = false;
                is_lv_up = false;

                var goal = Time.time + 3.0f;

                Singleton<SoundUtil>.I.MuteBgmTime(4.9f, 0.25f, 0.25f, 0f);
                Singleton<SoundUtil>.I.CallJingle("jingle_013");
                Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.LevelUp);
                Singleton<EffectUIManager>.I.RequestShow(EffectUIManager.EffectType.LevelUpB);
                Singleton<EffectUIManager>.I.RequestShow(EffectUIManager.EffectType.LevelUpF);

                while (goal > Time.time && !isSkip)
                    yield return null;

                Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.LevelUp);
                Singleton<EffectUIManager>.I.RequestHide(EffectUIManager.EffectType.LevelUpB);
                Singleton<EffectUIManager>.I.RequestHide(EffectUIManager.EffectType.LevelUpF);
            }

            yield break;
        }

        /// <summary>
        /// Pads with one zero per level below the first entry's Level so each entry lands at index
        /// Level - 1; e.g. entries for levels 3 and 4 with Exp 100 and 250 give [0, 0, 100, 250].
        /// Entries are appended in list order, so indexes match levels only when they run
        /// consecutively. A null list gives an empty list.
        /// </summary>
        List<int> GetExpList(List<LevelUserExperienceModelAbstract.Param> list)
        {
            var ExpList = new List<int>();
            if (list != null)
            {
                for (int i = 0; i < list[0].Level - 1; ++i)
                {
                    ExpList.Add(0);
                }
                foreach (var param in list)
                {
                    ExpList.Add(param.Exp);
                }
            }
            return ExpList;
        }

        /// <summary>
        /// Same count-up as the quest overload, fed from the league clear result; unlike it, the
        /// remaining label and gauge value are set before the first step.
        /// </summary>
        public IEnumerator StartExpAdd(AjaxLeagueController.Clear.Model.Param res) {
            var expList = GetExpList(res.expLevels);
            bool is_lv_up = false;
            isSkip = false;

            int now_lv = res.userLevel;
            int now_exp = 0;
            int max_exp = 0;
            if (now_lv < expList.Count)
            {
                now_exp = res.getExp;
                max_exp = expList[now_lv];
            }

            int add_exp = res.getAddExp;
            int div = (add_exp > 1000) ? add_exp / 10 : 1;

            Level.text = now_lv.ToString("N0");
            ExpGauge.minValue = expList[now_lv - 1];
            ExpGauge.maxValue = max_exp;
            RemainExp.text = Mathf.Clamp(max_exp - now_exp, 0, 999999).ToString("N0");
            ExpGauge.value = now_exp;

            // Stepping, level-up pauses and skip handling match the quest overload above.
            while (add_exp > 0 && !isSkip)
            {
                SoundUtil.I.CallSysSE_Result_CountUp();

                now_exp += div;
                add_exp -= div;

                if (add_exp < div) div = add_exp;

                while (max_exp > 0 && now_exp >= max_exp)
                {
                    now_lv++;
                    is_lv_up = true;
                    if (now_lv >= expList.Count)
                    {
                        add_exp = 0;
                        Level.text = now_lv.ToString("N0");
                        RemainExp.text = 0.ToString("N0");
                        GetExp.text = Mathf.Clamp(res.getAddExp, 0, 999999).ToString("N0");
                        ExpGauge.value = max_exp;
                        break;
                    }
                    max_exp = expList[now_lv];
                    Level.text = now_lv.ToString("N0");
                    ExpGauge.minValue = expList[now_lv - 1];
                    ExpGauge.maxValue = max_exp;
                }

                RemainExp.text = Mathf.Clamp(max_exp - now_exp, 0, 999999).ToString("N0");
                GetExp.text = Mathf.Clamp(res.getAddExp - add_exp, 0, 999999).ToString("N0");
                ExpGauge.value = now_exp;

                if (is_lv_up)
                {
                    isSkip = false;
                    is_lv_up = false;

                    var goal = Time.time + 3.0f;

                    Singleton<SoundUtil>.I.MuteBgmTime(4.9f, 0.25f, 0.25f, 0f);
                    Singleton<SoundUtil>.I.CallJingle("jingle_013");
                    Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.LevelUp);
                    Singleton<EffectUIManager>.I.RequestShow(EffectUIManager.EffectType.LevelUpB);
                    Singleton<EffectUIManager>.I.RequestShow(EffectUIManager.EffectType.LevelUpF);

                    while (goal > Time.time && !isSkip)
                        yield return null;

                    Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.LevelUp);
                    Singleton<EffectUIManager>.I.RequestHide(EffectUIManager.EffectType.LevelUpB);
                    Singleton<EffectUIManager>.I.RequestHide(EffectUIManager.EffectType.LevelUpF);
                }
                else
                {
                    yield return null;
                }
            }

            while (add_exp > 0)
            {
                now_exp += div;
                add_exp -= div;

                if (add_exp < div) div = add_exp;

                while (max_exp > 0 && now_exp >= max_exp)
                {
                    is_lv_up = true;
                    now_lv++;
                    if (now_lv >= expList.Count)
                    {
                        add_exp = 0;
                        Level.text = now_lv.ToString("N0");
                        RemainExp.text = 0.ToString("N0");
                        GetExp.text = Mathf.Clamp(res.getAddExp, 0, 999999).ToString("N0");
                        ExpGauge.value = max_exp;
                        break;
                    }
                    max_exp = expList[now_lv];
                    Level.text = now_lv.ToString("N0");
                    ExpGauge.minValue = expList[now_lv - 1];
                    ExpGauge.maxValue = max_exp;
                }

                RemainExp.text = Mathf.Clamp(max_exp - now_exp, 0, 999999).ToString("N0");
                GetExp.text = Mathf.Clamp(res.getAddExp - add_exp, 0, 999999).ToString("N0");
                ExpGauge.value = now_exp;
            }
            if (is_lv_up)
            {
                isSkip = false;
                is_lv_up = false;

                var goal = Time.time + 3.0f;

                Singleton<SoundUtil>.I.MuteBgmTime(4.9f, 0.25f, 0.25f, 0f);
                Singleton<SoundUtil>.I.CallJingle("jingle_013");
                Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.LevelUp);
                Singleton<EffectUIManager>.I.RequestShow(EffectUIManager.EffectType.LevelUpB);
                Singleton<EffectUIManager>.I.RequestShow(EffectUIManager.EffectType.LevelUpF);

                while (goal > Time.time && !isSkip)
                    yield return null;

                Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.LevelUp);
                Singleton<EffectUIManager>.I.RequestHide(EffectUIManager.EffectType.LevelUpB);
                Singleton<EffectUIManager>.I.RequestHide(EffectUIManager.EffectType.LevelUpF);
            }

            yield break;
        }



        /// <summary>
        /// Lets other code skip as a tap would.
        /// </summary>
        public void SetSkip()
        {
            isSkip = true;
        }

        /// <summary>
        /// Only the first touch in its Began phase counts, so a held finger sets the flag once, on
        /// the frame it lands.
        /// </summary>
        private void Update()
        {
            if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
            {
                isSkip = true;
            }
        }
    }
}
