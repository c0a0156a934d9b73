/*
 * Gives a final confirmation before placing a building in the town, either a new one or one taken
 * from storage, as described by the static buildTarget. Awake refreshes the town's user and item
 * data and resolves the building, its level data and the stored building if there is one. It then
 * passes these to UI_TownObjInfoDialog.UpdateUIInfo to draw the costs. The build button refetches
 * the user and items and, for a new building, checks free carpenters and then either diamonds or
 * items and money. It then places the object through mTownScr.SetObjectNew. The interractable flag
 * keeps the buttons from acting while a check or placement is under way.
 */
using UnityEngine;
using DG.Tweening;
using System;
using Soccer.Common;

namespace Soccer
{
    namespace UI
    {
        namespace Dialog
        {
            public class UI_TownBuildLastCheckDialog : UI_TownDialog
            {
                /// <summary>
                /// Set by the caller before the dialog is created. A keepUserBuildingId of -1 marks
                /// a new building; any other value is the id of a stored one.
                /// </summary>
                public static TownObjBuildData		buildTarget     = null;

                /// <summary>
                /// Stays null for a new building and holds the stored building's user record
                /// otherwise.
                /// </summary>
                private UserTownBuildingModel.Param		mUserTownBuidlParam = null;
                private TownBuildingModelAbstract.Param	mTownBuildParam = null;
                private TownBuildingLevelModel.Param		mTownBuildLevelParam = null;
                /// <summary>
                /// Cleared on each button press and restored on every rejection and in the default
                /// case. After a successful placement it stays false until Open sets it again.
                /// </summary>
                private bool interractable = true;		// インタラクターブル
                //----------------------------------------------------------------
                public override void Open()
                {
                    interractable = true;
                }

                //----------------------------------------------------------------
                public override void Close()
                {
                    base.Close();
                }

                //----------------------------------------------------------------
                protected override void Awake()
                {
                    base.Awake();

                    // 一番安全なので、新しい情報に変更する
                    UI_TownObjInfoDialog.Mode mode = UI_TownObjInfoDialog.Mode.LVUP;
                    // The cached user is pushed into the town first, so the costs drawn below use
                    // current values.
                    UserModel.Param player = ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.GetFromLocal();
                    mTownScr.UpdateUser(player);
                    ModelCacheAbstrcat<UserItemModelCache, AjaxItemController.Get.Model.Param>.I.Get(itemModel =>
                    {
                        mTownScr.UpdateUserItem(itemModel.userItems);
                        // 新しく建築
                        if (buildTarget.keepUserBuildingId == -1)
                        {
                            // New building: the costs are those of level 1, and the info dialog
                            // keeps LVUP mode.
                            mUserTownBuidlParam = null;
                            mTownBuildParam = mTownScr.GetBuildingParam(buildTarget.buildingId);
                            mTownBuildLevelParam = mTownScr.GetBuildingLevelParam(buildTarget.buildingId, 1);
                        }
                        // 収納していた施設を建設
                        else
                        {
                            // Stored building: its user record supplies both the building id and
                            // its current level, and the mode becomes PICKUP.
                            mUserTownBuidlParam = mTownScr.GetUserTownBuildParam(buildTarget.keepUserBuildingId);
                            mTownBuildParam = mTownScr.GetBuildingParam(mUserTownBuidlParam.BuildingId);
                            mTownBuildLevelParam = mTownScr.GetBuildingLevelParam(mUserTownBuidlParam.BuildingId, mUserTownBuidlParam.Level);
                            mode = UI_TownObjInfoDialog.Mode.PICKUP;
                        }

                        // ビルド中の建設ゲージ
                        UI_TownObjInfoDialog.UpdateUIInfo(mode,
                            mTownScr,
                            this,
                            mUserTownBuidlParam,
                            mTownBuildParam,
                            mTownBuildLevelParam,
                            mTownBuildLevelParam, null,true);
                    }, false);
                }

                public override void OnBackButton()
                {
                    if (interractable)
                    {
                        OnClickBackButton();
                    }
                }
                //-------------------------------------------------------------
                public void OnClickBackButton()
                {
                    // Backing out reopens the building selection dialog, but not while a build
                    // press is in progress.
                    if (interractable)
						UI_TownBuildSelectDialog.Create();
                }
                
                //-------------------------------------------------------------
                public void OnClickButton(UnityEngine.Object button)
                {
                    // Any press blocks further presses until its checks end; the default case
                    // unblocks at once for unhandled buttons.
                    if (interractable)
                    {
                        interractable = false;
                        string msg = string.Empty;

                        switch (button.name)
                        {
                            case "Btn_Build"://決定
                                ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get(model =>
                                {
                                    // 最終の消費アイテム数量を調べる
                                    ModelCacheAbstrcat<UserItemModelCache, AjaxItemController.Get.Model.Param>.I.Get(itemmodel =>
                                    {
                                        // Items are refetched at press time, so the item check
                                        // below sees what the player holds now.
                                        mTownScr.UpdateUserItem(itemmodel.userItems);
                                        // 新規建設の時

                                        if (buildTarget.keepUserBuildingId == -1)
                                        {
                                            // 建設中のタスク数を調べる
                                            if (mTownScr.GetFreeCarpenterNum() <= 0)
                                            {
                                                // Reached when GetFreeCarpenterNum returns 0 or
                                                // less. Only new buildings go through this and the
                                                // checks below; a stored building goes straight to
                                                // placement.
                                                msg = Singleton<TextManager>.I.Translate(Lang.TOWN_ERROR_NO_KOUJI_NUM);
                                                Singleton<UIManager>.I.UIDialog.Show(msg,() => { }, null);
                                                interractable = true;
                                                return;
                                            }

                                            // With LevelUpGoldOnly equal to 1, only ext.Gold is
                                            // compared with NeedDia. With any other value, the
                                            // needed items and then Money are checked instead.
                                            if (mTownBuildParam.LevelUpGoldOnly == 1)
                                            {
                                                // 金の保持数が足りない時
                                                if (model.ext.Gold < mTownBuildLevelParam.NeedDia)
                                                {
                                                    // Kept so the shop's close handler can tell whether
                                                    // this dialog still exists, because Unity's != null
                                                    // test is false once the object is destroyed.
                                                    UI_TownBuildLastCheckDialog thiz = this;
                                                    msg = Singleton<TextManager>.I.Translate(
                                                        Lang.GACHA_BUY_DIA_CHECK, model.ext.Gold, mTownBuildLevelParam.NeedDia);

                                                    // Yes opens the diamond shop, and closing it redraws
                                                    // the current cost with the new gold. Either way
                                                    // this press ends here and must be repeated.
                                                    Singleton<UIManager>.I.UIDialog.ShowYesNo(msg, () =>
                                                    {
                                                        UI_ShopDiamondDialog dialog =
                                                            Singleton<UIManager>.I.CreateDialog<UI_ShopDiamondDialog>(
                                                                Soccer.Common.ResourceInfo.UI.
                                                                    ShopDialog.CreateShopDiamondDialog());
                                                        dialog.onClose += () =>
                                                        {
                                                            // ゴールド更新
                                                            if (thiz != null)
                                                            {
                                                                UserModel.Param userparam =
                                                                    ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I
                                                                        .GetFromLocal();
                                                                UI_TownObjInfoDialog.UpdateCostCurrent(thiz,
                                                                    userparam.ext.Gold);
                                                            }
                                                        };
                                                        dialog.Open();
                                                    }, null);
                                                    interractable = true;
                                                    return;
                                                }
                                            }
                                            else
                                            {
                                                // 金以外はオールokかどうか調べる
                                                string lackItemName = string.Empty;
                                                // HasLvupNeedItems fills lackItemName, which is
                                                // shown on the line under the error message.
                                                if (!mTownScr.HasLvupNeedItems(mTownBuildLevelParam, ref lackItemName))
                                                {
                                                    msg = Singleton<TextManager>.I.Translate(Lang.TOWN_ERROR_NO_ITEM) + "\n" + lackItemName;
                                                    Singleton<UIManager>.I.UIDialog.Show(msg, () => { }, null);
                                                    interractable = true;
                                                    return;
                                                }


                                                // 金が足りない
                                                if (model.Money < mTownBuildLevelParam.Money)
                                                {
                                                    // Reached when Money is below the level's Money; for
                                                    // example, 500 held against 800 needed stops the
                                                    // build.
                                                    msg = Singleton<TextManager>.I.Translate(Lang.TOWN_ERROR_NO_MONEY);
                                                    Singleton<UIManager>.I.UIDialog.Show(msg, () => { }, null);
                                                    interractable = true;
                                                    return;
                                                }
                                            }
                                        }


                                        // For placement, treasure touch is turned off and the
                                        // build target is set as a new object. SetMoveStart(false)
                                        // is then called on whichever town object is selected
                                        // after that.
                                        mTownScr.IsTreasureToucheEnable = false;
										mTownScr.SetObjectNew(buildTarget);

										mTownScr.GetSelectTownObject().SetMoveStart(false);

								}, false);
                                }, false);
                                
                                break;

                            default:
                                interractable = true;
                                break;
                        }
                    }
                }


            }
        }
    }
}
