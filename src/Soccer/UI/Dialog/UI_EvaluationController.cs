/*
 * Slides an evaluation banner in from past the right edge of the screen, holds it there, slides it
 * back out, and then reports its index. Awake collects the child objects under BattleEvaluation
 * and TrainingEvaluation and parks the panel off screen. Init sets the message and picks which
 * titles show. Play builds a DOTween sequence that drives OnMove each frame and ends in
 * OnComplete. Awake has to run before Init or Play, since both use the transform and lists it
 * fills.
 */
namespace Soccer.UI.Dialog
{
    using Soccer.Common;
    using DG.Tweening;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class UI_EvaluationController : MonoBehaviour
    {
        private readonly float MOVE_TIME = 0.5f;
        private readonly float WAIT_TIME = 4.0f;
        /// <summary>
        /// This has no initializer, so it holds the default 0 and the banner stops at anchored x 0.
        /// </summary>
        private readonly float FINISH_POS_X;

        private RectTransform mMyTransform;
        private float mStartPosX;

        private Text mTextMessage;

        private List<GameObject> mBattleEvaluationTitleList;
        private List<GameObject> mTrainingEvaluationTitleList;

        private int mIdx;

        public Action<int> onMoveFinish;

        private void Awake()
        {
            mBattleEvaluationTitleList = new List<GameObject>();
            mTrainingEvaluationTitleList = new List<GameObject>();

            mMyTransform = GetComponent<RectTransform>();

            mTextMessage = mMyTransform.FindChild("TextMessage").GetComponent<Text>();

            var battle_nodes = mMyTransform.FindChild("BattleEvaluation");
            foreach (Transform tf in battle_nodes)
            {
                if (tf != battle_nodes)
                {
                    mBattleEvaluationTitleList.Add(tf.gameObject);
                }
            }

            var training_nodes = mMyTransform.FindChild("TrainingEvaluation");
            foreach (Transform tf in training_nodes)
            {
                if (tf != training_nodes)
                {
                    mTrainingEvaluationTitleList.Add(tf.gameObject);
                }
            }

            // Adding half the panel width to the screen width keeps the banner fully off screen.
            // For example, a 1080-wide screen and a 600-wide panel give a start x of 1380.
            mStartPosX = Screen.width + mMyTransform.sizeDelta.x * 0.5f;
            var pos = mMyTransform.anchoredPosition;
            pos.x = mStartPosX;
            mMyTransform.anchoredPosition = pos;
        }

        public void Init(int idx, int evaluation_id, string title)
        {
            mIdx = idx;
            mTextMessage.text = title;

            // Both lists are keyed by the same evaluation_id, so the child at that position in
            // each list is shown and every other child is hidden. An id outside both ranges hides
            // all titles.
            for (int cnt = 0, max = mBattleEvaluationTitleList.Count; cnt < max; ++cnt)
            {
                mBattleEvaluationTitleList[cnt].SetActive(evaluation_id == cnt);
            }
            for (int cnt = 0, max = mTrainingEvaluationTitleList.Count; cnt < max; ++cnt)
            {
                mTrainingEvaluationTitleList[cnt].SetActive(evaluation_id == cnt);
            }
        }

        public void Play()
        {
            var seq = DOTween.Sequence();
            // The run is 0.5 s in, 4 s held and 0.5 s out, so the finish callback comes about 5 s
            // after Play.
            seq.Append(DOTween.To(OnMove, mStartPosX, FINISH_POS_X, MOVE_TIME));
            seq.AppendInterval(WAIT_TIME);
            seq.Append(DOTween.To(OnMove, FINISH_POS_X, mStartPosX, MOVE_TIME));
            seq.OnComplete(OnComplete);
        }

        public void OnMove(float val)
        {
            var pos = mMyTransform.anchoredPosition;
            pos.x = val;
            mMyTransform.anchoredPosition = pos;
        }

        public void OnComplete()
        {
            // mIdx is passed along so a caller driving several banners can tell which one
            // finished.
            Util.Action.CallOnce(ref onMoveFinish, mIdx);
        }
    }
}
