/*
 * Shows the play count over a fixed denominator of 5 in one text field; for example, play_num 3
 * becomes "3/5".
 */
using UnityEngine;
using Soccer.Common;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    public class LeaguePlayController : MonoBehaviour
    {
        private const string FORMAT_REST = "{0}/5";

        [SerializeField]
        private Text mRestPlayText;

        public void SetData(int play_num, int win_num, int lose_num, int draw_num)
        {
            mRestPlayText.text = string.Format(FORMAT_REST, play_num);
        }
    }
}
