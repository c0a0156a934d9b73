/*
 * Draws the kick-range radar chart for one batting position, keeping only kicks whose card rarity
 * is within a limit, and pulses the area's alpha while it is enabled.
 */
using DG.Tweening;
using Soccer.Common;
using Soccer.UI.Dialog;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.UIScene
{
    public class UI_BaseballKickArea : MonoBehaviour
    {
        [SerializeField]
        private CanvasGroup CG;

        [SerializeField]
        private UI_RaderFreeChartController m_Chart;

        private List<BB_KickData> mKickDatas;  //ベースボールカード(キックレンジ)のマスターデータ
        private BB_KickUse mKickUse;  //キックレンジ見た目

        private void SetSize(float size)
        {
            transform.localScale = new Vector3(size, 1f, 1f);
        }

        /// <summary>
        /// Killing tweens targeted at this first keeps loops from stacking on re-enable; the fade
        /// then loops between 0.25 and 0.4 until OnDisable kills it.
        /// </summary>
        private void OnEnable()
        {
            DOTween.Kill(this, false);
            CG.alpha = 0.25f;
            CG.DOFade(0.4f, 1f).SetLoops(-1, LoopType.Yoyo).SetTarget(this);

        }

        private void OnDisable()
        {
            DOTween.Kill(this, false);
        }

        public void InitArea(BaseballPlaceInfo info)
        {
            mKickDatas = info.mKickDatas;
            mKickUse = info.mKickUse;
            SetArea(0, 100);
        }

        /// <summary>
        /// mKickIds is indexed [position, slot], and a negative id means an empty slot. An
        /// out-of-range position leaves the chart empty. Kicks of rarity 5 or more are flagged in
        /// AddKick.
        /// </summary>
        public void SetArea(int position, int rarity = 100)
        {
            m_Chart.ResetKicks();
            if (position >= mKickUse.mKickIds.GetLength(0) || 0 > position)
            {
                m_Chart.Refresh();
                return;
            }
            for (int j = 0; j < mKickUse.mKickIds.GetLength(1); j++)  //一選手のキック数のループ
            {
                //選手ポジションから取得
                int id = mKickUse.mKickIds[position, j];

                if (id >= 0 && mKickDatas[id].mCardRarity <= rarity)
                {
                    m_Chart.AddKick(mKickDatas[id].mCardRarity >= 5, mKickDatas[id].mDistanceMin, mKickDatas[id].mDistanceMax, mKickDatas[id].mGuideColor, mKickDatas[id].mDistanceCurve);
                }
            }
            m_Chart.Refresh();
        }
    }
}
