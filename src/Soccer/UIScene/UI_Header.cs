/*
 * Drives the header bar, which shows club name, level and experience gauge, spirit, gold and
 * diamond counts, two badges and item-effect banners. Awake finds some children by path, and the
 * rest come from serialized fields. UpdateUserData reads a user model from UserModelCache and
 * pushes it into the setters. OnPlayIn and OnPlayOut slide the header parts and switch the object
 * on or off; a delayed Invoke deactivates it after play-out unless a later play-in cancels it. The
 * item dialog forwards buy, use and sell requests to AjaxItemController, and each use rebuilds the
 * banners from the returned consume list.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Soccer.Common;
using Soccer.UI.Common;
using Soccer.UI.Dialog;

namespace Soccer.UIScene
{
    public class UI_Header : MonoBehaviour
    {
        /// <summary>
        /// These and the other unserialized references are assigned in Awake and stay null until
        /// Awake has run.
        /// </summary>
        GameObject mHeader;
        GameObject mItemButton;
        GameObject mMenuButton;
        Text mLabelClubName;

        [SerializeField]
        Text mNumClubLevel;
        [SerializeField]
        Text mNumSpirit;
        [SerializeField]
        Text mNumGold;
        [SerializeField]
        Button mBuyButton;
        [SerializeField]
        Text mNumDiamond;

        Slider mGuageClubExp;

        [SerializeField]
        UI_BadgeController mBadgeController;

        [SerializeField]
        UI_BadgeController mMessageBadgeController;

        UI_ItemBanner mItemEffect;

        /// <summary>
        /// Holds the last applied team id, so SetTeamId can skip reloading the same header sprite.
        /// </summary>
        int mTeamId;

        public string ClubName { set { mLabelClubName.text = value; } }

        /// <summary>
        /// Values are clamped before formatting, so -5 shows "0" and 123456789 shows the cap
        /// 99,999,999. N0 adds the current culture's group separators.
        /// </summary>
        public int Spirit { set { this.mNumSpirit.text = Mathf.Clamp(value, 0, 99999999).ToString("N0"); } }

        public int Gold { set { this.mNumGold.text = Mathf.Clamp(value, 0, 99999999).ToString("N0"); } }

        /// <summary>
        /// Diamonds use a lower cap than spirit and gold: anything above 999999 shows as 999,999.
        /// </summary>
        public int Diamond { set { this.mNumDiamond.text = Mathf.Clamp(value, 0, 999999).ToString("N0"); } }

        /// <summary>
        /// FindChild returns null for a missing path, so reading .gameObject or calling
        /// GetComponent on a missing child throws here.
        /// </summary>
        void Awake()
        {
            var t = this.transform;
            mHeader = t.FindChild("Header").gameObject;
            mItemButton = t.FindChild("UI_Button_Item").gameObject;
            mMenuButton = t.FindChild("UI_Button_Menu").gameObject;

            mLabelClubName = t.FindChild("Header/UI_Label_ClubName").GetComponent<Text>();
            mGuageClubExp = t.FindChild("Header/UI_Guage_ClubExp").GetComponent<Slider>();
            mItemEffect = this.transform.FindChild("Header/UI_ItemEffect").GetComponent<UI_ItemBanner>();

            if (GetComponent<Canvas>() != null)
            {
                UI_CameraManager.I.ChangeRenderModeCamera(GetComponent<Canvas>(), false);
            }
        }

        public void SetTeamId(int teamId)
        {
            // The load is skipped only when the header Image is already enabled and the id
            // matches; with a disabled Image the sprite is loaded again even for the same id.
            if (mHeader.GetComponent<Image>().enabled && mTeamId == teamId)
            {
                return;
            }

            // Team id 0 is replaced by 15 before it is cached and used to build the sprite path.
            if (teamId == 0)
            {
                teamId = 15;
            }

            mTeamId = teamId;

            mHeader.GetComponent<Image>().SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamHeaderPath(teamId));
        }

        /// <summary>
        /// The gauge spans the current level's experience range: min 100, max 250 and exp 175 put
        /// the slider halfway.
        /// </summary>
        public void ChangeClubLevelExp(int club_level, int club_exp, int club_min_exp, int club_max_exp)
        {
            this.mNumClubLevel.text = club_level.ToString();
            this.mGuageClubExp.minValue = club_min_exp;
            this.mGuageClubExp.maxValue = club_max_exp;
            this.mGuageClubExp.value = club_exp;
        }

        /// <summary>
        /// Each button is null-checked, so a header without one of them still works. Disabling both
        /// the Button and its tween controller stops clicks and the press animation, and every
        /// graphic under the button is tinted gray.
        /// </summary>
        public void OffButton()
        {
            if (mMenuButton != null)
            {
                mMenuButton.GetComponent<Button>().enabled = false;
                mMenuButton.GetComponent<UI_ButtonTweenController>().enabled = false;
                foreach (var g in mMenuButton.GetComponentsInChildren<MaskableGraphic>())
                {
                    g.color = Color.gray;
                }
            }

            if (mItemButton != null)
            {
                mItemButton.GetComponent<Button>().enabled = false;
                mItemButton.GetComponent<UI_ButtonTweenController>().enabled = false;
                foreach (var g in mItemButton.GetComponentsInChildren<MaskableGraphic>())
                {
                    g.color = Color.gray;
                }
            }

            if (mBuyButton != null)
            {
                mBuyButton.GetComponent<Button>().enabled = false;
                mBuyButton.GetComponent<UI_ButtonTweenController>().enabled = false;
                foreach (var g in mBuyButton.GetComponentsInChildren<MaskableGraphic>())
                {
                    g.color = Color.gray;
                }
            }
        }

        /// <summary>
        /// Re-enables the same components and sets every graphic under each button to white.
        /// </summary>
        public void OnButton()
        {
            if (mMenuButton != null)
            {
                mMenuButton.GetComponent<Button>().enabled = true;
                mMenuButton.GetComponent<UI_ButtonTweenController>().enabled = true;
                foreach (var g in mMenuButton.GetComponentsInChildren<MaskableGraphic>())
                {
                    g.color = Color.white;
                }
            }

            if (mItemButton != null)
            {
                mItemButton.GetComponent<Button>().enabled = true;
                mItemButton.GetComponent<UI_ButtonTweenController>().enabled = true;
                foreach (var g in mItemButton.GetComponentsInChildren<MaskableGraphic>())
                {
                    g.color = Color.white;
                }
            }

            if (mBuyButton != null)
            {
                mBuyButton.GetComponent<Button>().enabled = true;
                mBuyButton.GetComponent<UI_ButtonTweenController>().enabled = true;
                foreach (var g in mBuyButton.GetComponentsInChildren<MaskableGraphic>())
                {
                    g.color = Color.white;
                }
            }
        }

        public void ChangeBadgeNum(int badge_num)
        {
            mBadgeController.OnChangeNumber(badge_num);
        }

        public void ChangeMailBadgeNum(int badge_num)
        {
            mMessageBadgeController.OnChangeNumber(badge_num);
        }

        /// <summary>
        /// Appends one banner without clearing; SetItemEffects clears the banner list first.
        /// </summary>
        public void SetItemEffect(UI_ItemBanner.BannerType effect_type, UI_ItemBanner.MultipleType multiple_type, long expiredTime, long usedTime)
        {
            mItemEffect.AddData(effect_type, multiple_type, expiredTime, usedTime);
        }

        /// <summary>
        /// CancelInvoke drops any deactivation still pending from an OnPlayOut within the last 0.3
        /// seconds. Without it, that call would hide the header after it had slid back in. The
        /// object is then activated and refreshed from the cached user data.
        /// </summary>
        public void OnPlayIn()
        {
            mHeader.GetComponent<UI_SlideTweenController>().PlayIn(null);
            mItemButton.GetComponent<UI_SlideTweenController>().PlayIn(null);
            mMenuButton.GetComponent<UI_SlideTweenController>().PlayIn(null);
            CancelInvoke("OnAfterPlayOut");
            this.gameObject.SetActive(true);
            UpdateUserData();
        }

        public void OnPlayOut()
        {
            mHeader.GetComponent<UI_SlideTweenController>().PlayOut(null);
            mItemButton.GetComponent<UI_SlideTweenController>().PlayOut(null);
            mMenuButton.GetComponent<UI_SlideTweenController>().PlayOut(null);
            // The 0.3-second delay lets the slide-out run before the object is deactivated. Invoke
            // finds OnAfterPlayOut by its name string, so renaming that method stops the
            // deactivation without any compile error.
            Invoke("OnAfterPlayOut", 0.3f);
        }

        void OnAfterPlayOut()
        {
            this.gameObject.SetActive(false);
        }

        public void OnMenuButton()
        {
            var dialog = UIManager.I.CreateDialog<UI_MenuDialog>(ResourceInfo.UI.Dialog.CreateMenuDialog());
            dialog.Open();
        }

        /// <summary>
        /// Input is blocked while the item list loads and turned back on in both the success and
        /// null-model branches. A non-null abc token is passed to ApplicationManager before the
        /// dialog opens, and a null model shows an error dialog instead.
        /// </summary>
        void OpenItemDialog()
        {
            UIManager.I.UIFade.SetInputOff();
            UserItemModelCache.I.Get(
                        model =>
                        {
                            Soccer.Common.AjaxItemController.Get.Model.Param m = null;
							if (model != null) {
								if (model.abc != null) {
									ApplicationManager.I.UpdateAbcItemToken(model.abc);
								}

                                m = model;
                                var dialog = UIManager.I.CreateDialog<UI_ItemDialog>(ResourceInfo.UI.Dialog.CreateItemDialog());
                                dialog.InitRequestedData(m, OnSubmitItemBuyConsumeItem, OnSubmitItemUseConsumeItem, OnSubmitItemSellCrystal);
                                dialog.Open();
                                UIManager.I.UIFade.SetInputOn();
                            }
                            else
                            {
                                UIManager.I.UIFade.SetInputOn();

                                UIManager.I.UIDialog.Show(TextManager.I.Translate(Lang.ERROR_NOT_REACHABLE), null);
                            }
                        }, isForce: true);
        }

        private void OnSubmitItemBuyConsumeItem(int itemId, int count, Action<AjaxItemController.BuyConsumeItem.Model.Param> callback)
        {
           // Passes the server result to the dialog's callback unchanged.
           AjaxItemController.BuyConsumeItem.Action(itemId, count, result => {
                callback(result);
            });
        }

        private void OnSubmitItemUseConsumeItem(int itemId, Action<AjaxItemController.UseConsumeItem.Model.Param> callback)
        {
            Soccer.Common.AjaxItemController.UseConsumeItem.Action(itemId,
                result =>
                {
                    // After the dialog's callback runs, the banners are rebuilt from the updated
                    // consume list in the result.
                    callback(result);
                    this.SetItemEffects(result.user.consume);
                });
        }

        public void OnClickBuyDia()
        {
            var dialog = UIManager.I.CreateDialog<UI_ShopDiamondDialog>(ResourceInfo.UI.ShopDialog.CreateShopDiamondDialog());
            dialog.Open();
        }

        /// <summary>
        /// Fetches the user model from UserModelCache and rebuilds the banners from its consume
        /// list.
        /// </summary>
        public void SetItemEffects()
        {
            UserModelCache.I.Get(model =>
            {
                this.SetItemEffects(model.consume);
            }, true);
        }

        /// <summary>
        /// The banners are cleared first, so the result reflects only this list. Single-stat items
        /// add one DOUBLE banner each. Bundle items add four banners (EXP, GOLD, SPIRITS, CRYSTAL)
        /// with the bundle's multiplier. Unknown ids are ignored. Example: [ExpUp2,
        /// Triple_Up_4_Items] yields five banners. A null list throws in the foreach.
        /// </summary>
        public void SetItemEffects(List<UserConsumeItemUseModelAbstract.Param> consumes)
        {
            this.mItemEffect.ClearBanners();
            foreach (var c in consumes)
            {
                switch (c.ConsumeItemId)
                {
                    case (int)ItemModel.Param.ConsumeType.ExpUp2:
                        SetItemEffect(UI_ItemBanner.BannerType.EXP, UI_ItemBanner.MultipleType.DOUBLE, c.ExpiredAt, c.UsedAt);
                        break;
                    case (int)ItemModel.Param.ConsumeType.MoneyUp2:
                            SetItemEffect(UI_ItemBanner.BannerType.GOLD, UI_ItemBanner.MultipleType.DOUBLE, c.ExpiredAt, c.UsedAt);
                        break;
                    case (int)ItemModel.Param.ConsumeType.SpiritsUp2:
                            SetItemEffect(UI_ItemBanner.BannerType.SPIRITS, UI_ItemBanner.MultipleType.DOUBLE, c.ExpiredAt, c.UsedAt);
                        break;
                    case (int)ItemModel.Param.ConsumeType.CrystalUp2:
                            SetItemEffect(UI_ItemBanner.BannerType.CRYSTAL, UI_ItemBanner.MultipleType.DOUBLE, c.ExpiredAt, c.UsedAt);
                        break;
                        case (int)ItemModel.Param.ConsumeType.Double_Up_4_Items:
                            SetItemEffect(UI_ItemBanner.BannerType.EXP, UI_ItemBanner.MultipleType.DOUBLE, c.ExpiredAt, c.UsedAt);
                            SetItemEffect(UI_ItemBanner.BannerType.GOLD, UI_ItemBanner.MultipleType.DOUBLE, c.ExpiredAt, c.UsedAt);
                            SetItemEffect(UI_ItemBanner.BannerType.SPIRITS, UI_ItemBanner.MultipleType.DOUBLE, c.ExpiredAt, c.UsedAt);
                            SetItemEffect(UI_ItemBanner.BannerType.CRYSTAL, UI_ItemBanner.MultipleType.DOUBLE, c.ExpiredAt, c.UsedAt);
                            break;
                        case (int)ItemModel.Param.ConsumeType.Triple_Up_4_Items:
                            SetItemEffect(UI_ItemBanner.BannerType.EXP, UI_ItemBanner.MultipleType.TRIPLE, c.ExpiredAt, c.UsedAt);
                            SetItemEffect(UI_ItemBanner.BannerType.GOLD, UI_ItemBanner.MultipleType.TRIPLE, c.ExpiredAt, c.UsedAt);
                            SetItemEffect(UI_ItemBanner.BannerType.SPIRITS, UI_ItemBanner.MultipleType.TRIPLE, c.ExpiredAt, c.UsedAt);
                            SetItemEffect(UI_ItemBanner.BannerType.CRYSTAL, UI_ItemBanner.MultipleType.TRIPLE, c.ExpiredAt, c.UsedAt);
                            break;
                        case (int)ItemModel.Param.ConsumeType.Quintuple_Up_4_Items:
                            SetItemEffect(UI_ItemBanner.BannerType.EXP, UI_ItemBanner.MultipleType.QUINTUPLE, c.ExpiredAt, c.UsedAt);
                            SetItemEffect(UI_ItemBanner.BannerType.GOLD, UI_ItemBanner.MultipleType.QUINTUPLE, c.ExpiredAt, c.UsedAt);
                            SetItemEffect(UI_ItemBanner.BannerType.SPIRITS, UI_ItemBanner.MultipleType.QUINTUPLE, c.ExpiredAt, c.UsedAt);
                            SetItemEffect(UI_ItemBanner.BannerType.CRYSTAL, UI_ItemBanner.MultipleType.QUINTUPLE, c.ExpiredAt, c.UsedAt);
                            break;
                        default: break;
                }
            }
        }

        /// <summary>
        /// Reads the user model from UserModelCache and applies it through the overload below.
        /// </summary>
        public void UpdateUserData()
        {
            UserModelCache.I.Get(model => UpdateUserData(model), false);
        }

        public void UpdateUserData(Soccer.Common.UserModel.Param user)
        {
            this.ClubName = user.Name;
            this.SetTeamId(user.TeamId);

            this.ChangeClubLevelExp(user.Level, user.Exp, user.NowLevelExp, user.NextLevelExp);
            this.Spirit = user.Spirit;
            this.Gold = user.Money;
            // The gold counter shows user.Money, while the diamond counter shows user.ext.Gold.
            this.Diamond = user.ext.Gold;

            this.ChangeBadgeNum(user.ext.PresentNum);
            this.ChangeMailBadgeNum(user.ext.DirectionMessageNum);
        }

        /// <summary>
        /// Passes the sell result to the dialog's callback unchanged.
        /// </summary>
        private void OnSubmitItemSellCrystal(int id,int count, Action<AjaxItemController.SellCrystal.Model.Param> callback)
        {
            AjaxItemController.SellCrystal.Action(id, count, result => {
                callback(result);
            });
        }

        public void OnItemButton()
        {
            this.OpenItemDialog();
        }

        public void OnTitleButton()
        {
        }

        public void OnDebugOnOffButton()
        {
        }
    }
}
