/*
 * Shows one dropped item or medal on the quest-clear screen. Awake adds an icon controller to this
 * object, and Init fills that icon, writes the count and plays a pop-in scale.
 */
namespace Soccer.UI.Dialog
{
    using DG.Tweening;
    using Soccer.Common;
    using Soccer.UIScene;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// クエストクリア時にランダムアイテムドロップUIのアイテムを制御
    /// </summary>
    public class UI_GetItemIconController : MonoBehaviour
    {
        /// <summary>
        /// アイテム、メダルのアイコン制御クラス
        /// </summary>
        private UI_ItemIconController mItemIconCtrl;

        /// <summary>
        /// 獲得した個数のテキスト
        /// </summary>
        [SerializeField] private Text mNumCtrl;

        /// <summary>
        /// 初期化
        /// </summary>
        private void Awake()
        {
            mItemIconCtrl = gameObject.AddComponent<UI_ItemIconController>();
        }

        public void Init(ResultItemData data, bool is_use_item_effect = false)
        {
            // Only Item and Medal set an icon. Any other itemType leaves the icon as it was.
            switch (data.itemType)
            {
                case ResultItemData.ItemType.Item:
                    mItemIconCtrl.SetData(data.itemId, UserPresentModel.PresentType.Item, false);
                    break;
                case ResultItemData.ItemType.Medal:
                    mItemIconCtrl.SetData(data.itemId, UserPresentModel.PresentType.Medal, false);
                    break;
            }

            if (is_use_item_effect)
            {
                mNumCtrl.color = Color.cyan;
            }

            // The count is clamped to 0..999, so 1500 shows as ×999 and -3 shows as ×0.
            mNumCtrl.text = string.Format("×{0}", Mathf.Clamp(data.num, 0, 999));

            // From() makes the tween start at scale 0.1 and grow back to the current scale over
            // 0.2 s.
            this.transform.DOScale(0.1f, 0.2f).From();
        }
    }
}
