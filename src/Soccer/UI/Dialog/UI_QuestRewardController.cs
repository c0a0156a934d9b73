/*
 * Slides one quest-clear reward row in from past the right edge and reports its index when it
 * arrives. Awake finds the reward text, adds an icon controller to the ItemIcon child and parks
 * the row off screen. Init fills the icon and the GET message. Play tweens the x position through
 * OnMove and then calls OnComplete. ResetPosition puts the row back at its start, so Play can run
 * again.
 */
namespace Soccer.UI.Dialog
{
    using DG.Tweening;
    using Soccer.Common;
    using Soccer.UIScene;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// いくつかのUIをInitから連続して動かす制御
    /// </summary>
    public class UI_QuestRewardController : MonoBehaviour
    {
        /// <summary>
        /// 報酬獲得テキストのカラー
        /// </summary>
        private readonly string REWARD_COLOR = "#FF0066";

        /// <summary>
        /// 移動時間(秒)
        /// </summary>
        private readonly float MOVE_TIME = 0.5f;
        
        /// <summary>
        /// 終着点のX座標
        /// </summary>
        private readonly float FINISH_POS_X;

        /// <summary>
        /// 移動する対象
        /// </summary>
        private RectTransform mMyTransform;

        /// <summary>
        /// アイテムアイコンを制御するクラス
        /// </summary>
        private UI_ItemIconController mItemIconCtrl;

        /// <summary>
        /// アイテムアイコンの獲得テキスト
        /// </summary>
        private Text mTextReward;

        /// <summary>
        /// 開始位置
        /// </summary>
        private float mStartPosX;

        /// <summary>
        /// Controllerのインデックス
        /// </summary>
        private int mIdx;

        /// <summary>
        /// スライドイン終了時に呼ばれる
        /// </summary>
        public Action<int> onSlideInFinish;

        /// <summary>
        /// 初期化
        /// </summary>
        private void Awake()
        {
            mMyTransform = GetComponent<RectTransform>();
            mTextReward = mMyTransform.FindChild("TextReward").GetComponent<Text>();
            // AddComponent attaches a new icon controller to the ItemIcon child each time Awake
            // runs, rather than looking up an existing one.
            mItemIconCtrl = mMyTransform.FindChild("ItemIcon").gameObject.AddComponent<UI_ItemIconController>();

            // The start x is the screen width plus half the row width, so the row begins just
            // outside the right edge. For example, 1080 + 500 * 0.5 = 1330.
            mStartPosX = Screen.width + mMyTransform.sizeDelta.x * 0.5f;

            var pos = mMyTransform.anchoredPosition;
            pos.x = mStartPosX;
            mMyTransform.anchoredPosition = pos;
        }

        /// <summary>
        /// クエストクリア時にランダムアイテムドロップUIを更新
        /// </summary>
        /// <param name="idx">表示順</param>
        /// <param name="data"></param>
        public void Init(int idx, QuestClearRewardData data)
        {
            mIdx = idx;
            mItemIconCtrl.SetData(data.itemId, data.type);

            // showItemOnly is checked first, so it wins over IsPresent and gives only the short
            // GET line. Only an IsPresent reward without showItemOnly adds the second line asking
            // the player to check presents.
            if (data.showItemOnly)
            {
                mTextReward.text = string.Format("<color={0}>{1}</color>をGET!", REWARD_COLOR, data.rewardName);
            }
            else if (data.IsPresent)
            {
                mTextReward.text = string.Format("<color={0}>{1}</color>をGET!\nプレゼントを確認してください", REWARD_COLOR, data.rewardName);
            }
            else
            {
                mTextReward.text = string.Format("<color={0}>{1}</color>をGET!", REWARD_COLOR, data.rewardName);
            }
        }

        /// <summary>
        /// 初期位置に戻す
        /// </summary>
        public void ResetPosition()
        {
            // Only x is reset; y keeps whatever the layout set.
            var pos = mMyTransform.anchoredPosition;
            pos.x = mStartPosX;
            mMyTransform.anchoredPosition = pos;
        }

        /// <summary>
        /// 開始
        /// </summary>
        public void Play()
        {
            // The row slides from mStartPosX to FINISH_POS_X in 0.5 s. FINISH_POS_X has no
            // initializer and so is 0. There is no slide back out, so the row stays in place until
            // ResetPosition is called.
            DOTween.To(OnMove, mStartPosX, FINISH_POS_X, MOVE_TIME).OnComplete(OnComplete);
        }

        /// <summary>
        /// 移動時コールバック
        /// </summary>
        /// <param name="val"></param>
        public void OnMove(float val)
        {
            var pos = mMyTransform.anchoredPosition;
            pos.x = val;
            mMyTransform.anchoredPosition = pos;
        }

        /// <summary>
        /// 完全に終了時
        /// </summary>
        public void OnComplete()
        {
            // The index from Init goes with the callback so the caller can start the next row in
            // order.
            Util.Action.CallOnce(ref onSlideInFinish, mIdx);
        }
    }
}
