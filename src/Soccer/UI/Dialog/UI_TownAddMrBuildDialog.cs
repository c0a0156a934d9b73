/*
 * Asks the player to spend diamonds on one more carpenter for the town. It shows the cost from the
 * town's mAddCarpenterNeed table, picked by the current carpenter count, and the diamonds held,
 * read as ext.Gold from the user model cache. Create replaces any open dialogs with this one, and
 * Awake fills the texts. The Add button either offers the diamond shop when ext.Gold is short or
 * calls SendRequestAddCarpenter on the town. The mRequestEnd flag makes a second Add press do
 * nothing until the callback that ends the first one runs.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
	public class UI_TownAddMrBuildDialog : UI_TownDialog
	{
		[SerializeField] private Text mCaption;
		[SerializeField] private Text mDiaNumPossesion;
		[SerializeField] private Text mDiaNumUse;

		/// <summary>
		/// Starts true. Each Add press clears it, and the callback that ends that press sets it
		/// back, so presses in between return at once.
		/// </summary>
		private bool mRequestEnd = true;
		//--------------------------------------------------------------------
		public override void Open()
		{


		}

		//--------------------------------------------------------------------
		public override void Close()
		{
			base.Close();
		}

		public override void OnBackButton()
		{
            mTownScr.Set3dNoTouch(false, 0.1f);
			UI_TownMenuDialog.Create();
		}


		//--------------------------------------------------------------------
		protected override void Awake()
		{
			base.Awake();

			// The need table is indexed from a count of two carpenters, so a user with 3
			// carpenters reads entry 1.
			int cost = mTownScr.mUser.CarpenterNum - 2;
			int need = mTownScr.mAddCarpenterNeed[cost];
			// Only the shown number is clamped to 0..999; the caption below uses the unclamped
			// need.
			mDiaNumUse.text = Mathf.Clamp(need, 0, 999).ToString();

			// The held count is set inside the cache callback. Amounts above 999999 show as
			// 999999, and negative ones show as 0.
			ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get(model =>
			{
				int possess = model.ext.Gold;
				mDiaNumPossesion.text = Singleton<TextManager>.I.Translate(
					Lang.COMMON_POSSESSION_FORMAT, Mathf.Clamp(possess, 0, 999999));
			}, false);

			mCaption.text = "<color=red>Jダイヤ" + need + "個</color>で\nクレーンを追加しますか？";
		}

        //--------------------------------------------------------------------
        public void OnClickButton(Object button)
        {
            string msg = string.Empty;

            switch (button.name)
            {
                case "Btn_Close":        OnBackButton(); break;
                case "Btn_Add":

                    
                    if (!mRequestEnd) return;
                    mRequestEnd = false;
                    // Rereads the locally cached user rather than using what Awake showed, so a
                    // purchase made since then counts.
                    UserModel.Param param = ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.GetFromLocal();
                    // Example: with 2 carpenters the need is mAddCarpenterNeed[0]. If ext.Gold is
                    // below it, the shop is offered instead of the request.
                    if (param.ext.Gold < mTownScr.mAddCarpenterNeed[param.CarpenterNum- 2])
                    {
                        //ダイヤ不足
                        mTownScr.Set3dNoTouch(true, 0.1f);

                        msg = Singleton<TextManager>.I.Translate(Lang.GACHA_BUY_DIA_CHECK, param.ext.Gold, mTownScr.mAddCarpenterNeed[param.CarpenterNum - 2]);
                        

                        // Yes opens the diamond shop and re-arms the Add button right away; No
                        // only re-arms it.
                        Singleton<UIManager>.I.UIDialog.ShowYesNo(msg, () =>
                        {
                            UI_ShopDiamondDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_ShopDiamondDialog>(ResourceInfo.UI.ShopDialog.CreateShopDiamondDialog());
                            // When the shop closes, the held count is reread from the local cache
                            // and 3D touch is turned back on.
                            dialog.onClose += () =>
                            {
                                // ゴールド更新
                                var userparam = ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.GetFromLocal();
                                int possess = userparam.ext.Gold;
                                mDiaNumPossesion.text = Singleton<TextManager>.I.Translate(
                                    Lang.COMMON_POSSESSION_FORMAT, Mathf.Clamp(possess, 0, 999999));
                                
                                mTownScr.Set3dNoTouch(false, 0.1f);
                                
                            };
                            dialog.Open();
                            
                            mRequestEnd = true;
                        }, () =>
                        {
                            mRequestEnd = true;
                        });
                        
                    }
                    else
                    {
                        // 購入確認
                        mTownScr.Set3dNoTouch(true, 0.1f);
                        msg = Singleton<TextManager>.I.Translate(Lang.TOWN_CONFIRM_ADD_KOUJI_MBOX);

                            // The first callback shows the added message, and only when that
                            // message closes does it open the town menu and re-arm the button. The
                            // second callback does both at once. Both callbacks null-check
                            // mTownScr before turning touch back on.
                            mTownScr.SendRequestAddCarpenter(() =>
                            {
                                msg = Singleton<TextManager>.I.Translate(Lang.TOWN_ADD_KOUJI);
                                Singleton<UIManager>.I.UIDialog.Show(msg, () =>
                                    {
                                        UI_TownMenuDialog.Create();
                                        if (mTownScr != null) mTownScr.Set3dNoTouch(false, 0.1f);

                                        mRequestEnd = true;
                                    }, null);
                            }, () =>
                            {
                                //No
                                UI_TownMenuDialog.Create();
                                if (mTownScr != null) mTownScr.Set3dNoTouch(false, 0.1f);
                                mRequestEnd = true;
                            }
                            );
                    }


                    break;
            }

        }



        //-------------------------------------------------------------------------
        public static void Create()
        {
            // Any open dialogs are closed first, so this dialog is created on its own.
            UI_DialogAbstract di = Singleton<UIManager>.I.GetCurrentDialog();
            if (di != null)
            {
                Singleton<UIManager>.I.CloseAllDialog();
            }
            Singleton<UIManager>.I.CreateDialog<UI_TownAddMrBuildDialog>
				(Soccer.Common.ResourceInfo.UI.TownDialog.CreateTownAddMrBuildDialog());

        }
    }
}
