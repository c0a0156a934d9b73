/*
 * Offers one item for purchase with Jダイヤ, and the item is applied at once. SetDialogData stores
 * the NodeItemData and fills the labels. OnUseButton reads the user's ext.Gold from UserModelCache
 * and opens a confirmation. On OK it either shows a shortage dialog that leads to the diamond
 * shop, or re-reads the cache, compares the item with the highest consume entry still in time, and
 * calls ConsumeItem. ConsumeItem sends the buy-and-use request and, after the result message,
 * closes through onClose.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.UIScene;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// アイテム使用確認ダイアログ
    /// </summary>
    public class UI_ItemUseAndConsumeDialog : UI_DialogAbstract
    {
        /// <summary>
        /// Awake looks these three up by child path, so the prefab needs Contents/Caption/ItemName,
        /// Contents/Description/ItemDescription and Contents/ItemImage.
        /// </summary>
        private Text mItemName;
        private Text mItemDescription;
        private Image mItemImage;

        public Action onClose;

        [SerializeField]
        private Text m_Price;

        /// <summary>
        /// {0} is the held count and {1} the price: holding 30 with a price of 50 reads
        /// 所持数：30個(必要数：50個).
        /// </summary>
        private readonly string LACK_OF_DIAMOND_MESSAGE = "Ｊダイヤが不足しています\n" +
                                                          "所持数：{0}個(必要数：{1}個)\n" +
                                                          "Jダイヤを購入しますか？";
        UI_ConfirmDialog mConfirmDialog;
        NodeItemData mData;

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

        public void SetDialogData(NodeItemData data)
        {
            // SetDialogData must run before OnUseButton, which reads mData for the name, price and
            // id.
            mData = data;
            mItemName.text = mData.name;
            mItemDescription.text = mData.description;
            mItemImage.SetAssetBundleSprite(AssetBundleManager.Icon.Item(mData.id, true));
            m_Price.text = mData.price.ToString();
        }

        public void OnCloseButton()
        {
            // This is also reached after a successful purchase, from the message callback in
            // ConsumeItem.
            Util.Action.CallOnce(ref onClose);
        }

        public void OnUseButton()
        {
            ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get(model =>
            {
                // The balance is read once here and reused for both the shortage check and the
                // request; it is not read again after the confirmation.
                var haveDia = model.ext.Gold;

                var dlg = Singleton<UIManager>.I.CreateDialog<UI_ConfirmDiaItemDialog>(ResourceInfo.UI.Dialog.CreateConfirmDiaItemDialog(), true);
                dlg.Init(Singleton<TextManager>.I.Translate(Lang.MENU_ITEM_BUY_MESSAGE_MAIN, mData.name, mData.price, haveDia), Singleton<TextManager>.I.Translate(Lang.MENU_ITEM_BUY_MESSAGE_SUB), haveDia, mData.price);

                dlg.okCallback = () =>
                {
                    dlg.Close();
                    // The check is strict, so a price equal to the balance passes: a price of 50
                    // with 50 held goes on to the purchase.
                    if (mData.price > haveDia)
                    {
                        var dialog = Singleton<UIManager>.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmDialog(), true);
                        dialog.message.text = string.Format(LACK_OF_DIAMOND_MESSAGE, haveDia, mData.price);
                        dialog.SetCallback(() =>
                        {
                            dialog.Close();
                            UI_ShopDiamondDialog diaDlg = Singleton<UIManager>.I.CreateDialog<UI_ShopDiamondDialog>(ResourceInfo.UI.ShopDialog.CreateShopDiamondDialog(), true);
                            diaDlg.Open();
                        }, () =>
                        {
                            dialog.Close();
                        });

                        dialog.Open();
                    }
                    else
                    {
                        ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get(modelCache =>
                        {
                            // Finds the largest ConsumeItemId among consume entries whose
                            // ExpiredAt is still in time, or -1 if there is none; in-time ids 3
                            // and 5 give 5.
                            var last_buy_consume_item_id = -1;
                            // 最後にルールアートを購入したときのアイテムid（ルールアート有効期限中）
                            foreach (var use_item in modelCache.consume)
                            {
                                if (Singleton<DataManager>.I.TimeData.IsInTime(use_item.ExpiredAt) && last_buy_consume_item_id < use_item.ConsumeItemId)
                                {
                                    last_buy_consume_item_id = use_item.ConsumeItemId;
                                }
                            }

                            // 「ルールアート購入はじめて or 有効期限切れ購入 」又は「アイテム上書き購入」
                            if ((last_buy_consume_item_id < 0)
                                || (last_buy_consume_item_id < mData.id)
                               )
                            {
                                //Jダイヤ購入、アイテム使用処理
                                if (last_buy_consume_item_id >= 0)
                                {
                                    // 確認画面
                                    Singleton<UIManager>.I.UIDialog.ShowYesNo("アイテムを購入すると\nより効果の高いアイテムの\n効果を優先して発動します\n\nよろしいですか？", () =>
                                    {
                                        ConsumeItem(mData.name, haveDia);
                                    });
                                }
                                else
                                {
                                    ConsumeItem(mData.name, haveDia);
                                }
                            }
                            else if (last_buy_consume_item_id == mData.id)
                            {
                                //効果がないことを表示
                                Singleton<UIManager>.I.UIDialog.Show("効果がないので\nアイテムを購入できません");
                            }
                            else
                            {
                                //Shopの購入するアイテムが既存アイテムよりランクが低い場合
                                //効果がないことを表示
                                Singleton<UIManager>.I.UIDialog.Show("効果がないので\nアイテムを購入できません");
                            }
                        }, false);
                    }
                };

                dlg.cancelCallback = () =>
                {
                    dlg.Close();
                };

                dlg.Open();
            }, false);
        }

        public void ConsumeItem(string itemName, int haveDia)
        {

            // Sends the item id and the balance read in OnUseButton. itemName is used only in the
            // result message.
            AjaxItemController.BuyConsumeItemUse.Action(mData.id, haveDia,
                                                                     (res) =>
                                                                     {
                                                                         Singleton<SoundUtil>.I.CallSE(110);
                                                                         Singleton<UIManager>.I.UIDialog.Show(
                                                                             string.Format("{0}を購入しました\n\n<color=red><size=24>※効果を発動します</size></color>",
                                                                                           itemName), () =>
                                                                                           {
                                                                                               // Closing the message calls OnCloseButton, so
                                                                                               // whatever onClose was set to runs; UI_ItemDialog
                                                                                               // sets it to close this dialog.
                                                                                               OnCloseButton();
                            });
                                                                     });
        }

        public void OnCancelUseItemButton()
        {
            // The dialog is null-checked before Close and cleared afterwards, so a second call
            // does nothing.
            if (mConfirmDialog != null) mConfirmDialog.Close();
            mConfirmDialog = null;
        }

    }

}
