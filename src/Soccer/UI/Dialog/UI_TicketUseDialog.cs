/*
 * Shows a limited ticket or a medal before it is used. SetDialogData fills the labels from a
 * LimitItemModel.Param, including its expiry, while SetMedalDialogData fills them from
 * NodeItemData and leaves the expiry blank. OnUseButton invokes onSubmit without any check.
 * OnConfirmUseItemButton first reads the user's consume entries and refuses when the highest
 * in-time id is 27 or more.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.UIScene;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// アイテム使用確認ダイアログ（限定品、メダル）
    /// </summary>
    public class UI_TicketUseDialog : UI_DialogAbstract
    {
        private readonly string USE_CONFIRM_DIALOG_MESSAGE_BASE = "{0}\n使用してよろしいですか？";

        [SerializeField]
        private Text mItemName;
        [SerializeField]
        private Text mItemDescription;
        [SerializeField]
        private Text mItemLimitData;
        [SerializeField]
        private Image mItemImage;
        UI_ConfirmDialog mConfirmDialog;
        private int mItemId;

        public Action onClose;
        public Action onSubmit;

        #region "UI_DialogAbstract 実装"

        public override void Open()
        {

        }

        public override void Close()
        {
            Destroy(gameObject);
        }

        #endregion	

        public void SetDialogData(LimitItemModel.Param param)
        {
            mItemId = param.Id;
            mItemName.text = param.Name;
            mItemDescription.text = param.Description;

            mItemLimitData.text = "有効期限:" + Singleton<DataManager>.I.TimeData.GetTimeStringFormLongSlash(param.LimitTime);

            mItemImage.SetAssetBundleSprite(AssetBundleManager.Icon.GachaTicket(2, mItemId));
        }
        public void SetMedalDialogData(NodeItemData param)
        {
            mItemId = param.id;
            mItemName.text = param.name;
            mItemDescription.text = param.description;

            // The expiry label is emptied, since this path has no LimitTime to show.
            mItemLimitData.text = string.Empty;

            mItemImage.SetAssetBundleSprite(AssetBundleManager.Icon.Medal(mItemId, true));  
        }

        public void OnCloseButton()
        {
            Util.Action.CallOnce(ref onClose);
        }

        public void OnUseButton()
        {
            // UI_ItemDialog sets onSubmit to close this dialog and change scene, so pressing use
            // goes straight there.
            Util.Action.CallOnce(ref onSubmit);
        }

        public void OnConfirmUseItemButton()
        {
            ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get(modelCache =>
            {
                var last_buy_consume_item_id = -1;
                // 最後にルールアートを購入したときのアイテムid（ルールアート有効期限中）
                foreach (var use_item in modelCache.consume)
                {
                    if (Singleton<DataManager>.I.TimeData.IsInTime(use_item.ExpiredAt) && last_buy_consume_item_id < use_item.ConsumeItemId)
                    {
                        last_buy_consume_item_id = use_item.ConsumeItemId;
                    }
                }
                // Unlike UI_ItemUseDialog, only the maximum is tested and the item's own id is not
                // compared: a maximum of 27 or more blocks, and 26 passes.
                if (last_buy_consume_item_id >= 27)
                {
                    Singleton<UIManager>.I.UIDialog.Show("効果がないので\nアイテムを使用できません");
                    return;
                }
                Util.Action.CallOnce(ref onSubmit);

            }, false);

        }

        public void OnCancelUseItemButton()
        {
            // The dialog is null-checked, then cleared, so repeated calls do nothing.
            if (mConfirmDialog != null) mConfirmDialog.Close();
            mConfirmDialog = null;
        }

    }
}
