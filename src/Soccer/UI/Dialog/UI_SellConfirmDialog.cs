/*
 * Confirmation dialog for selling items. SetData shows what the sale yields in a fixed set of
 * serialized icon and count slots. SetCallback stores a yes handler and an optional no handler,
 * and the two buttons pass them to CallOnce. Open does nothing and Close destroys the game object.
 */
namespace Soccer.UI.Dialog {
    using UnityEngine.UI;
    using UnityEngine;
    using Soccer.Common;
    using System.Collections.Generic;
    using System;

    public class UI_SellConfirmDialog : UI_DialogAbstract {
        /// <summary>
        /// メッセージ
        /// </summary>
        public Text message;
        /// <summary>
        /// 確認ボタンが押されたら受け取れるコールバック。
        /// </summary>
        System.Action yesCallback = null;
        /// <summary>
        /// キャンセルボタンが押されたら受け取れるコールバック。
        /// </summary>
        System.Action noCallback = null;
        /// <summary>
        /// 取得アイテムアイコンのバインダー
        /// </summary>
        [SerializeField]
        List<UI_ItemIconController> mItemIconCtrlList;

        /// <summary>
        /// 取得アイテム数ラベルのバインダー
        /// </summary>
        [SerializeField]
        List<Text> mItemGainNumList;

        /// <summary>
        /// 生成直後の初期化処理
        /// </summary>
        protected override void Awake() {
            base.Awake();
        }

        public override void Open() {}

        /// <summary>
        /// noCallback may be omitted, in which case the no button passes a null field to CallOnce.
        /// </summary>
        public void SetCallback(Action yesCallback, Action noCallback = null) {
            this.yesCallback = yesCallback;
            this.noCallback = noCallback;
        }

        /// <summary>
        /// アイテムのIDと売却により取得するアイテム数をUIに反映する。
        /// </summary>
        /// <param name="item_id_list">アイテムIDの羅列</param>
        /// <param name="gain_num_list">売却取得数の羅列</param>
        public void SetData(List<int> item_id_list, List<int> gain_num_list) {
            // The loop runs over the serialized slot count. Both argument lists and
            // mItemGainNumList therefore need at least that many entries, or indexing throws.
            int iLen = mItemIconCtrlList.Count;
            for( int i_idx = 0; i_idx < iLen; i_idx++) {
                // A slot whose gain is zero or negative is hidden, and its icon and text keep
                // their earlier contents.
                mItemIconCtrlList[i_idx].gameObject.SetActive( 0 < gain_num_list[i_idx]);
                if( 0 < gain_num_list[i_idx] ) {
                    mItemIconCtrlList[i_idx].SetData(item_id_list[i_idx], UserPresentModel.PresentType.Item, false);
                    // The displayed count is clamped to 0–999. For example, a gain of 1500 shows
                    // as "x999".
                    mItemGainNumList[i_idx].text = string.Format("x{0}", Mathf.Clamp(gain_num_list[i_idx],0,999));
                }
            }
        }

        public override void Close() {
            Destroy(gameObject);
        }

        /// <summary>
        /// ボタンが押された時
        /// </summary>
        public void OnYesButton() {
            Soccer.Common.Util.Action.CallOnce(ref yesCallback);
        }

        public void OnNoButton() {
            Soccer.Common.Util.Action.CallOnce(ref noCallback);
        }
    }
}
