/*
 * Writes the gold, silver and copper medal counts into three text fields as plain integers, with
 * no grouping or unit.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    public class RouletteController : MonoBehaviour
    {
        [SerializeField]
        private Text mGoldMedalNum;

        [SerializeField]
        private Text mSilverMedalNum;

        [SerializeField]
        private Text mCopperMedalNum;

        public void SetData(long gold_medal_num, long silver_medal_num, long copper_medal_num)
        {
            mGoldMedalNum.text = gold_medal_num.ToString();
            mSilverMedalNum.text = silver_medal_num.ToString();
            mCopperMedalNum.text = copper_medal_num.ToString();
        }
    }
}
