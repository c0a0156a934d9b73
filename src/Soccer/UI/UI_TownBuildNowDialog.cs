/*
 * Confirms spending diamonds to build a town object at once or to finish its construction at once.
 * Create puts the target and mode into static fields and creates the dialog. Awake copies them
 * into instance fields, shows the held ext.Gold and the object's GetBuildCompleteNeedCrystal cost,
 * and picks the caption and button text by mode. On OK the button is locked for a second, and an
 * object already finished just reports completion. Otherwise the object gets SetReqCompleteByDia;
 * in COMPLETE_BY_DIA mode that happens only once ext.Gold covers the cost, and the object's
 * buy-diamond dialog is shown when it does not.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;

namespace Soccer.UI
{
    namespace Dialog
    {

        public class UI_TownBuildNowDialog : UI_TownDialog
        {
            public static TownObj targetTownObj;

            [SerializeField]
            private Text mCaption;
            [SerializeField]
            private Text mDiaNumPossesion;
            [SerializeField]
            private Text mDiaNumUse;
            [SerializeField]
            protected Text mOKButtonText;

            /// <summary>
            /// Copied from the static fields in Awake; the OK handling reads these rather than the
            /// statics.
            /// </summary>
            private Type mDialogType;
            private TownObj mTargetTownObj;

            /// <summary>
            /// Timer component added in Awake, used to re-enable the OK button after its lock.
            /// </summary>
            private WaitAndRun mWar;
            /// <summary>
            /// The two modes differ in caption and button text. On OK, only COMPLETE_BY_DIA
            /// compares the held ext.Gold against the cost before sending the request.
            /// </summary>
            public enum Type
            {
                BUILD_BY_DIA,
                COMPLETE_BY_DIA
            }

            public static Type dialogType = Type.COMPLETE_BY_DIA;
            //------------------------------------------------------------
            public override void Open()
            {


            }

            //------------------------------------------------------------
            public override void Close()
            {
                base.Close();
            }

            //------------------------------------------------------------
            protected override void Awake()
            {
                base.Awake();
                mWar = gameObject.AddComponent<WaitAndRun>();
                mDialogType = dialogType;
                mTargetTownObj= targetTownObj;
                ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get(model =>
                {
                    int possess = model.ext.Gold;
                    mDiaNumPossesion.text = Singleton<TextManager>.I.Translate(
                        Lang.COMMON_POSSESSION_FORMAT, Mathf.Clamp(possess, 0, 999999));
                }, false);


                // The cost is clamped to 0..999 for display, here and in both captions, so a cost
                // of 1200 shows as 999.
                mDiaNumUse.text = Mathf.Clamp(mTargetTownObj.GetBuildCompleteNeedCrystal(), 0, 999).ToString();

                switch (mDialogType)
                {
                    case Type.BUILD_BY_DIA:
                        mCaption.text = "<color=red>Jダイヤ" + Mathf.Clamp(mTargetTownObj.GetBuildCompleteNeedCrystal(), 0, 999) + "個</color>で\n建設しますか？";
                        mOKButtonText.text = "建設する";
                        break;

                    case Type.COMPLETE_BY_DIA:
                        mCaption.text = "<color=red>Jダイヤ" + Mathf.Clamp(mTargetTownObj.GetBuildCompleteNeedCrystal(), 0, 999) + "個</color>で\n今すぐ完成させますか？";
                        mOKButtonText.text = "完成する";
                        break;
                }
            }
            /// <summary>
            /// Locks the first Button found on the pressed object or its children for 1 second, so
            /// repeated taps in that time are ignored. If no Button is found, nothing is locked.
            /// </summary>
            void WaitAndActiveButton(GameObject btnGo)
            {
                var btn = btnGo.GetComponentInChildren<Button>();
                if (btn != null)
                {
                    btn.interactable = false;
                    mWar.Play(1.0f, () =>
                    {
                        // Rechecked because the dialog and its button may be destroyed before the
                        // timer fires.
                        if (btn != null) btn.interactable = true;
                    });
                }
            }

            //------------------------------------------------------------
            public override void OnBackButton()
            {
                Close();
            }

            //------------------------------------------------------------
            public void OnClickButton(UnityEngine.Object button)
            {

                switch (button.name)
                {
                    case "Btn_Close":					Close();   				break;
                    case "OkButton":
                        WaitAndActiveButton(button as GameObject);
                        // A construction that ended while the dialog was open gets the done
                        // message and the town menu instead of a request.
                        if (mTargetTownObj.IsConstructEnd())
                        {
                            Singleton<UIManager>.I.UIDialog.Show(Singleton<TextManager>.I.Translate(Lang.TOWN_BUILD_DONE), null, null);
                            UI_TownMenuDialog.Create();
                        }
                        else
                        {
                            switch (mDialogType)
                            {
                                case Type.BUILD_BY_DIA:
                                    if(mTargetTownObj!=null)
                                    {
                                    	// Uses the dialog's own copy of the target, which later
                                    	// Create calls do not change.
                                    	mTargetTownObj.SetReqCompleteByDia();
										UI_TownMenuDialog.Create();
                                    }	
								break;

                                case Type.COMPLETE_BY_DIA:
                                    ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get(model =>
                                    {
                                        // 持っているダイヤと足りないダイヤを調べる
                                        // モデルからダイヤ情報を得る
                                        int userCrystalNum = model.ext.Gold;
                                        // The cost is read again, unclamped, and compared with the
                                        // freshly fetched ext.Gold. For example, 30 held against
                                        // 50 needed opens the buy dialog.
                                        int needCrystal = mTargetTownObj.GetBuildCompleteNeedCrystal();


                                        // ダイヤ購入ダイアログを出してパスする
                                        if (userCrystalNum < needCrystal)
                                        {
											// After a purchase the callback refetches the user and
											// rewrites the held text without clamping. This dialog
											// stays open, so OK can be pressed again.
											mTargetTownObj.ShowBuyDiaDialog(model.ext.Gold, needCrystal, () =>
											{
												// ゴールド更新
												ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get(updatedUser =>
												{
													mDiaNumPossesion.text = Singleton<TextManager>.I.Translate(
													Lang.COMMON_POSSESSION_FORMAT, updatedUser.ext.Gold);
                                                }, false);

                                            });
                                        }
                                        // 普通に加速させる
                                        else
                                        {
                                            mTargetTownObj.SetReqCompleteByDia();
                                            UI_TownMenuDialog.Create();
                                        }


                                    }, false);
                                    break;

                            }
                            break;
                        }
                        break;
                   
		          
                }
            }

            /// <summary>
            /// Both statics must be set before CreateDialog, because Awake of the new dialog reads
            /// them.
            /// </summary>
            public static void Create(TownObj targetTownObj, Type dialogType)
            {
                UI_TownBuildNowDialog.targetTownObj = targetTownObj;
                UI_TownBuildNowDialog.dialogType = dialogType;
                Singleton<UIManager>.I.CreateDialog<UI_TownBuildNowDialog>
                    (ResourceInfo.UI.TownDialog.CreateTownBuildNowDialog());
            }
            


        }

    }
}
