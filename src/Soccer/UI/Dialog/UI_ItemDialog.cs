/*
 * Runs the item inventory dialog. InitRequestedData takes the item list model and three server
 * callbacks, then fills the crystal, medal, limited and consumable lists from that model. Each
 * button handler creates a child dialog. After a sell, use or buy callback returns, the handler
 * re-reads the item model from UserItemModelCache, stores it in mRequestItemGetModel and rebuilds
 * only the affected list before it shows a one-button confirmation. All handlers share
 * mRequestItemGetModel, so InitRequestedData has to run before any button is pressed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.UIScene;

namespace Soccer.UI.Dialog
{
    public class UI_ItemDialog : UI_DialogAbstract
    {
        enum SHOW_LIST
        {
            CRYSTAL,
            CONSUME 
        }

        /// <summary>
        /// The crystal and medal lists use the same component type, and both are fed the whole
        /// model through SetUserCrystalData.
        /// </summary>
        [SerializeField]
        private UI_CrystalList mCrystalListCmp;
        [SerializeField]
        private UI_CrystalList mMedalListCmp;
        [SerializeField]
        private UI_TicketList mLimitedListCmp;
        [SerializeField]
        private UI_ConsumeList mConsumeListCmp;

        [SerializeField]
        private GameObject mTicketBtn;
        [SerializeField]
        private GameObject mMedalBtn;

        // アイテム一覧取得
        private AjaxItemController.Get.Model.Param mRequestItemGetModel;

        // アイテム購入
        private Action<int, int, Action<AjaxItemController.BuyConsumeItem.Model.Param>> mCallBackBuyConsumeItem;

        // アイテム使用
        private Action<int, Action<AjaxItemController.UseConsumeItem.Model.Param>> mCallBackUseConsumeItem;

        // クリスタル売却
        private Action<int, int, Action<AjaxItemController.SellCrystal.Model.Param>> mCallBackSendSellCrystal;

        // メダル売却
        private Action<int, int, Action<AjaxItemController.SellCrystal.Model.Param>> mCallBackBuyConsumeSendSellCrystal;

        protected override void Awake()
        {
            base.Awake();

            var content = transform.FindChild("Contents");
            
        }

        #region UIDialog_Parent 実装

        public override void Open()
        {

        }

        /// <summary>
        /// Close destroys the whole GameObject, so a closed instance cannot be opened again.
        /// </summary>
        public override void Close()
        {
            Destroy(gameObject);
        }

        #endregion

        /// <summary>
        /// データセット
        /// </summary>
        /// <param name="callBackBuyConsumeItem">Call back buy consume item.</param>
        /// <param name="callBackUseConsumeItem">Call back use consume item.</param>
        public void InitRequestedData(AjaxItemController.Get.Model.Param requestModelParam,
                                        Action<int, int, Action<AjaxItemController.BuyConsumeItem.Model.Param>> callBackBuyConsumeItem,
                                        Action<int, Action<AjaxItemController.UseConsumeItem.Model.Param>> callBackUseConsumeItem,
                                        Action<int, int, Action<AjaxItemController.SellCrystal.Model.Param>> callBackSendSellCrystal)
        {
            // コールバック処理
            mCallBackBuyConsumeItem = callBackBuyConsumeItem;
            mCallBackUseConsumeItem = callBackUseConsumeItem;
            mCallBackSendSellCrystal = callBackSendSellCrystal;
            // The model is kept because the button handlers read its user and items, and later
            // replace it with refreshed copies.
            mRequestItemGetModel = requestModelParam;

            // メダルの所持数を見て、表示有無を切り替え
            mMedalBtn.SetActive(mRequestItemGetModel.items.Find(p => p.Type == 4) != null);

            // クリスタル表示有無データ取得
            mCrystalListCmp.SetUserCrystalData(mRequestItemGetModel);
            // Each list gets the model before SetNode is called. The same data-then-SetNode order
            // is repeated after every refresh below.
            mCrystalListCmp.SetNode();

            //メダル
            mMedalListCmp.SetUserCrystalData(mRequestItemGetModel);
            mMedalListCmp.SetNode();


            // 限定品取得
            mLimitedListCmp.SetNode(mRequestItemGetModel);

            // 消費アイテム取得
            mConsumeListCmp.SetUserConsumeData(mRequestItemGetModel);
            mConsumeListCmp.SetNode();

        }

        /// <summary>
        /// 別WebView開く処理
        /// </summary>
        /// <param name="url">URL.</param>
        private void OpenWebView(string url)
        {
            // The dialog receives the relative help path given by the caller, and Start is called
            // here directly after OpenURL.
            UI_WebViewDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_WebViewDialog>(ResourceInfo.UI.Dialog.CreateWebViewDialog(), true);
            dialog.OpenURL(url);
            dialog.Start();
        }

        #region ボタン処理

        public void OnCloseButton()
        {
            Close();
        }

        public void OnClickTab(bool isOn)
        {
            // The sound plays only for the toggle that is switched on, so a tab change that also
            // turns another toggle off sounds once.
            if (isOn)
            {
                // タップ時の音
                Singleton<SoundUtil>.I.CallSysSE_Tap();
            }
        }

        public void OnSelectCrystalButton(UI_ButtonNodeItem item)
        {
            // 売却の為JM取得
            int money = 0;
            // money is set inside the callback. It holds the user's Money when SetDialogData runs
            // only if the cache answers synchronously; otherwise it is still 0.
            ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get(result => { money = result.Money; }, false);

            UI_CrystalSellDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_CrystalSellDialog>(ResourceInfo.UI.Dialog.CreateCrystalSellDialog(), true);
            NodeItemData mItemData = item.mItemData;
            dialog.SetDialogData(mItemData.num, money, mItemData.id, mItemData.price, mItemData.name, mItemData.description);

            dialog.onClose = () =>
            {
                dialog.Close();
            };
            // Sells sellNum of the chosen crystal through the callback given to InitRequestedData.
            // On its reply the item model is re-read and only the crystal list is rebuilt.
            // onSuccess runs after either confirmation button is pressed.
            dialog.onSubmit = (int sellNum, Action onSuccess) =>
            {
                mCallBackSendSellCrystal(mItemData.id, sellNum, result =>
                {

                    ModelCacheAbstrcat<UserItemModelCache, AjaxItemController.Get.Model.Param>.I.Get(model =>
                    {

                        mRequestItemGetModel = model;

                        mCrystalListCmp.SetUserCrystalData(model);
                        mCrystalListCmp.SetNode();

                        // 売却時のポップアップ
                        UI_ConfirmDialog cDialog = Singleton<UIManager>.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateSingleButtonConfirmDialog(), true);
                        // The sold item's name is looked up by result.userItem.ItemId in the
                        // refreshed model, so that item must still be listed there.
                        cDialog.message.text = mRequestItemGetModel.items.Find(m => m.Id == result.userItem.ItemId).Name + "を売却しました";
                        cDialog.SetCallback(() =>
                        {
                            cDialog.Close();
                            onSuccess();
                        }, () =>
                        {
                            cDialog.Close();
                            onSuccess();
                        });
                        cDialog.Open();

                    }, false);
                });
               
            };

            dialog.Open();
        }

        public void OnSelectMedalButton(UI_ButtonNodeItem item)
        {
            // メダル使用
            var haveGold = 0;
            if (mRequestItemGetModel != null)
            {
                haveGold = mRequestItemGetModel.user.Money;
            }
            // Medals reuse UI_TicketUseDialog with the medal prefab and SetMedalDialogData.
            // Submitting closes it and switches to the Roulette scene, with no server call here.
            var dialog = Singleton<UIManager>.I.CreateDialog<UI_TicketUseDialog>(ResourceInfo.UI.Dialog.CreateMedalUseDialog(), true);

            var mItemData = item.mItemData;

            dialog.SetMedalDialogData(mItemData);
            dialog.onClose = () =>
            {
                dialog.Close();
            };
            dialog.onSubmit = () =>
            {
                dialog.Close();
                Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.Roulette, false, false);
            };
            dialog.Open();
        }

        public void OnSelectTicektButton(UI_ButtonNodeLimitedItem item)
        {
            // チケット使用
            var haveGold = 0;
            if (mRequestItemGetModel != null)
            {
                haveGold = mRequestItemGetModel.user.Money;
            }
            // Tickets use the same dialog class with the ticket prefab. Submitting closes it and
            // switches to the Gacha scene.
            var dialog = Singleton<UIManager>.I.CreateDialog<UI_TicketUseDialog>(ResourceInfo.UI.Dialog.CreateTicketUseDialog(), true);

            var mItemData = item.mItemData;

            dialog.SetDialogData(mItemData);
            dialog.onClose = () =>
            {
                dialog.Close();
            };
            dialog.onSubmit = () =>
            {
                dialog.Close();
                Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.Gacha, false, false);
            };
            dialog.Open();
        }


        /// <summary>
        /// 通常アイテム使用ボタン
        /// </summary>
        /// <param name="item"></param>
        public void OnSelectConsumeButton(UI_ButtonNodeItem item)
        {
            // アイテムの所持数が0の場合は、使用出来ない
            var target = item.mItemData;
            // Returns before any dialog opens or sound plays when the count is zero or below.
            if (target.num <= 0)
            {
                return;
            }

            // 使用確認ダイアログの作成
            var dialog = Singleton<UIManager>.I.CreateDialog<UI_ItemUseDialog>(ResourceInfo.UI.Dialog.CreateItemUseDialog(), true);
            dialog.SetDialogData(target.id, target.name, target.description);

            dialog.onClose = () =>
            {
                dialog.Close();
            };

            // The itemId argument is not read. target.id is sent instead, which is the same id
            // that SetDialogData received.
            dialog.onSubmit = (int itemId, Action onSuccess) =>
            {
                // アイテム使用処理
                mCallBackUseConsumeItem(target.id, result =>
                {

                    ModelCacheAbstrcat<UserItemModelCache, AjaxItemController.Get.Model.Param>.I.Get(model =>
                    {

                        mRequestItemGetModel = model;

                        // Only the consumable list is rebuilt after a use, and the sound plays
                        // before the confirmation opens.
                        mConsumeListCmp.SetUserConsumeData(mRequestItemGetModel);

                        mConsumeListCmp.SetNode();


                        Singleton<SoundUtil>.I.CallSE(110);

                        // 使用時のポップアップ
                        UI_ConfirmDialog cDialog = Singleton<UIManager>.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateSingleButtonConfirmDialog(), true);
                        cDialog.message.text = mRequestItemGetModel.items.Find(m => m.Id == result.userItem.ItemId).Name + "を\n使用しました";
                        cDialog.SetCallback(() =>
                        {
                            cDialog.Close();
                            onSuccess();
                        }, null);
                        cDialog.Open();
                    }, false);
                });
            };

            dialog.Open();
        }


        /// <summary>
        /// Ｊダイヤ購入、アイテム使用ボタン
        /// </summary>
        /// <param name="item"></param>
        public void OnSelectBuyAndConsumeButton(UI_ButtonNodeDiaItem item)
        {
            // Jダイヤ購入、アイテム使用ダイアログの作成
            var dialog = Singleton<UIManager>.I.CreateDialog<UI_ItemUseAndConsumeDialog>(ResourceInfo.UI.Dialog.CreateItemUseAndConsumeDialog(), true);
            NodeItemData mItemData = item.mItemData;

            // Only onClose is wired here. The purchase itself runs inside
            // UI_ItemUseAndConsumeDialog through AjaxItemController.BuyConsumeItemUse, not through
            // mCallBackBuyConsumeItem.
            dialog.SetDialogData(mItemData);

            dialog.onClose = () =>
            {
                dialog.Close();
            };

            dialog.Open();
        }


        /// <summary>
        /// 通常アイテム購入ボタン
        /// </summary>
        public void OnBuyItemButton()
        {
            UI_ShopItemDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_ShopItemDialog>(ResourceInfo.UI.ShopDialog.CreateShopItemDialog(), true);

            // 現在のJダイヤ
            var giftDiamond = mRequestItemGetModel.user.ext.Gold;   // 単位:JM　　「dia」は使わない

            List<ConsumeItemGoodsData> consumeItemList = new List<ConsumeItemGoodsData>();
            // Sorts the stored model's items in place by ascending Order, so later lookups also
            // see the new order; Orders 3, 1, 2 become 1, 2, 3.
            mRequestItemGetModel.items.Sort((a, b) => a.Order - b.Order);
            for (int i = 0; i < mRequestItemGetModel.items.Count; i++)
            {
                var item = mRequestItemGetModel.items[i];
                // Only Type 2 items with a positive BuyPrice are offered, so an item priced 0 is
                // left out of the shop.
                if (item.Type == 2 && item.BuyPrice > 0)
                {
                    var data = new ConsumeItemGoodsData();
                    data.diamond_num = item.BuyPrice;
                    data.itemId = item.Id;
                    data.name = item.Name;
                    data.description = item.Description;
                    consumeItemList.Add(data);
                }
            }

            dialog.Init(consumeItemList, giftDiamond);
            dialog.onClose = () =>
            {
                dialog.Close();
            };
			// Every purchase requests quantity 1. After the reply the item model is re-read, the
			// confirmation opens, and then the consumable list is rebuilt.
			dialog.onConfirmBuyItem = (int item_id) => {
				mCallBackBuyConsumeItem(item_id, 1, _ => {
					ModelCacheAbstrcat<UserItemModelCache, AjaxItemController.Get.Model.Param>.I.Get(model => {
                        
						mRequestItemGetModel = model;
                        ConfirmBuyConsumeItem();

                        mConsumeListCmp.SetUserConsumeData(mRequestItemGetModel);
                        mConsumeListCmp.SetNode();

					}, false);
				});

			};

            dialog.Open();
        }

        private void ConfirmBuyConsumeItem()
        {
            UI_ConfirmDialog confirm_dialog = Singleton<UIManager>.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateSingleButtonConfirmDialog(), true);
            confirm_dialog.message.text = "アイテムを購入しました";
            // Only the first callback is set, and it only closes the popup.
            confirm_dialog.SetCallback(() =>
            {
                confirm_dialog.Close();
            }, null);
            confirm_dialog.Open();
        }

        /// <summary>
        /// 通常アイテム購入　利用規約
        /// </summary>
        public void OnAgreementButton()
        {
            Singleton<SoundUtil>.I.CallSysSE_Tap();
            // OpenWebView receives a relative help path, not a full URL.
            OpenWebView("help/gold-terms");
        }

        /// <summary>
        /// 通常アイテム購入　特定商取引法
        /// </summary>
        public void OnSpecifiedCommercialTransactionsLawButton()
        {
            Singleton<SoundUtil>.I.CallSysSE_Tap();
            OpenWebView("help/specified-commercial-transactions-law");
        }

        /// <summary>
        /// 通常アイテム購入　決済法
        /// </summary>
        public void OnFundSettlementlawButton()
        {
            Singleton<SoundUtil>.I.CallSysSE_Tap();
            OpenWebView("help/payment-law");
        }
        #endregion
    }
}
