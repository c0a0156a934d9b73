/*
 * Confirms the use of an owned consumable. OnUseButton opens a yes/no dialog, and yes runs
 * OnConfirmUseItemButton. That method checks the user's in-time consume entries from
 * UserModelCache and then either shows a no-effect message or invokes onSubmit with the item id
 * and a callback that closes this dialog. UI_ItemDialog's onSubmit calls that callback only after
 * the server replies.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// アイテム使用確認ダイアログ（通常アイテム）
    /// </summary>
    public class UI_ItemUseDialog : UI_DialogAbstract
    {
        private readonly string USE_CONFIRM_DIALOG_MESSAGE_BASE = "{0}を\n使用してよろしいですか？";

        private Text mItemName;
        private Text mItemDescription;
        private Image mItemImage;
        UI_ConfirmDialog mConfirmDialog;
        private int mItemId;

        public Action onClose;
        public Action<int, Action> onSubmit;

        protected override void Awake()
        {
            base.Awake();

            var trans = transform;
            mItemName = trans.FindChild("Contents/Caption/ItemName").GetComponent<Text>();
            mItemDescription = trans.FindChild("Contents/Description/ItemDescription").GetComponent<Text>();
            mItemImage = trans.FindChild("Contents/ItemImage").GetComponent<Image>();
        }

        #region "UI_DialogAbstract 実装"

        public override void Open()
        {

        }

        public override void Close()
        {
            Destroy(gameObject);
        }

        #endregion	
        /// <summary>
        /// SetDialogData must come first: onSubmit sends mItemId, and the confirm message reuses
        /// the name label's text.
        /// </summary>
        public void SetDialogData(int item_id, string item_name, string item_description)
        {
            mItemId = item_id;

            mItemName.text = item_name;
            mItemDescription.text = item_description;
            mItemImage.SetAssetBundleSprite(AssetBundleManager.Icon.Item(item_id, true));
        }

        public void OnCloseButton()
        {
            Util.Action.CallOnce(ref onClose);
        }

        public void OnUseButton()
        {
            // 使用確認ダイアログの作成
            mConfirmDialog = Singleton<UIManager>.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmDialog(), true);
            mConfirmDialog.message.text = string.Format(USE_CONFIRM_DIALOG_MESSAGE_BASE, mItemName.text);
            mConfirmDialog.SetCallback(() =>
            {
                // The field is cleared here because OnCancelUseItemButton closes whatever
                // mConfirmDialog holds, without a null check.
                mConfirmDialog.Close();
                mConfirmDialog = null;
                OnConfirmUseItemButton();
            }, OnCancelUseItemButton);
            mConfirmDialog.Open();
        }

        public void OnConfirmUseItemButton()
        {
            ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get(modelCache =>
            {
                var last_buy_consume_item_id = -1;
                // 最後にルールアートを購入したときのアイテムid（ルールアート有効期限中）
                foreach (var use_item in modelCache.consume)
                {
                    // The block is checked only for the entry that raises the running maximum. It
                    // stops when that entry's id equals this item's id or is 27 or more.
                    if (Singleton<DataManager>.I.TimeData.IsInTime(use_item.ExpiredAt) && last_buy_consume_item_id < use_item.ConsumeItemId)
                    {
                        last_buy_consume_item_id = use_item.ConsumeItemId;

                        // システム上ありえないけど、チケットにはルールアートが対象になっていない
                        if (use_item.ConsumeItemId == mItemId || use_item.ConsumeItemId >= 27)
                        {
                            Singleton<UIManager>.I.UIDialog.Show("効果がないので\nアイテムを使用できません");
                            // return leaves the callback, so onSubmit is not called and the dialog
                            // stays open.
                            return;
                        }
                    }
                }
                // onSubmit gets mItemId and () => Close() as its success action.
                Util.Action.CallOnce(ref onSubmit, mItemId, () => Close());

            }, false);

        }

        public void OnCancelUseItemButton()
        {
            mConfirmDialog.Close();
            mConfirmDialog = null;
        }

    }
}
