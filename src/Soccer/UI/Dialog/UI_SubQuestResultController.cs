/*
 * Slides a sub-quest result panel in from the right and signals when it lands. Awake collects the
 * toggles under IconList and the texts under LabelList. Init writes clear states and labels by
 * position and parks the panel off screen. UpdateIcon later changes only the toggles, and Play
 * tweens x to 0 before calling onFinish.
 */
namespace Soccer.UI.Dialog
{
    using DG.Tweening;
    using Soccer.Common;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class UI_SubQuestResultController : MonoBehaviour
    {
        private readonly float SLIDE_IN_TIME = 0.2f;

        private RectTransform mMyTransform;
        private Toggle[] mClearIconList;
        private Text[] mSubQuestTextList;

        public Action onFinish;

        private void Awake()
        {
            mMyTransform = GetComponent<RectTransform>();
            mClearIconList = mMyTransform.FindChild("IconList").GetComponentsInChildren<Toggle>();
            mSubQuestTextList = mMyTransform.FindChild("LabelList").GetComponentsInChildren<Text>();

        }

        public void Init(List<bool> clear_icon_list, List<string> sub_quest_text_list)
        {
            // Entries are matched by position. A list longer than the toggles found in Awake
            // throws on the extra index, and a shorter one leaves the remaining toggles unchanged.
            for (int cnt = 0, max = clear_icon_list.Count; cnt < max; ++cnt)
            {
                mClearIconList[cnt].isOn = clear_icon_list[cnt];
            }

            for (int cnt = 0, max = sub_quest_text_list.Count; cnt < max; ++cnt)
            {
                mSubQuestTextList[cnt].text = sub_quest_text_list[cnt];
            }

            var pos = mMyTransform.anchoredPosition;
            // The panel is parked half its rect width past the screen width. Play starts from this
            // x.
            pos.x = Screen.width + mMyTransform.rect.size.x * 0.5f;
            mMyTransform.anchoredPosition = pos;
        }

        /// <summary>
        /// Refreshes clear marks without moving the panel or touching the labels.
        /// </summary>
        public void UpdateIcon(List<bool> clear_icon_list)
        {
            for (int cnt = 0, max = clear_icon_list.Count; cnt < max; ++cnt)
            {
                mClearIconList[cnt].isOn = clear_icon_list[cnt];
            }
        }

        public void Play()
        {
            // The tween starts from the current x, not a stored start. Calling Play again
            // mid-slide continues from wherever the panel is, over another 0.2 s.
            DOTween.To(OnMove, mMyTransform.anchoredPosition.x, 0, SLIDE_IN_TIME).OnComplete(OnComplete);
        }

        public void OnMove(float value)
        {
            var pos = mMyTransform.anchoredPosition;
            pos.x = value;
            mMyTransform.anchoredPosition = pos;
        }

        public void OnComplete()
        {
            Util.Action.CallOnce(ref onFinish);
        }
    }
}
