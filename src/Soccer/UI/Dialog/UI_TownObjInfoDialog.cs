/*
 * Shows a detail dialog for one town building and lets the player store it, rename a stadium,
 * level it up or combine it with other buildings. Create writes the target object and mode into
 * static fields, closes other dialogs and instantiates the dialog. Awake copies those statics and
 * fills the UI once the user-item fetch calls back. The static UpdateUIInfo and
 * UpdateUIInfoCombination fill caption, stat, profit, material, cost and icon widgets by child
 * object name and choose which panels are visible; they take any UI_TownDialog, so they do not
 * depend on this instance. Button handlers send requests through the Town script and TownObj and
 * chain follow-up dialogs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Soccer;
using Soccer.Common;
using Soccer.UI;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// The dialog finds all of its widgets by child object name, such as "Caption", "Cost" or
    /// "Profit", so renaming objects in the prefab breaks these lookups. mTownScr is not declared
    /// in this class and is inherited from UI_TownDialog.
    /// </summary>
    public class UI_TownObjInfoDialog : UI_TownDialog
    {
        /// <summary>
        /// Color code placed inside rich-text color tags by UpdateUIInfo and MakeStepUpParam to
        /// highlight raised values; it is static but not readonly, so any change affects every
        /// later format.
        /// </summary>
        private static string PARAMETER_UP_COLOR_STR = "#00BFFF";

        /// <summary>
        /// Hand-off slot that Create writes before the dialog is instantiated and Awake reads; the
        /// button handlers and OnClickCloseButton also read it directly, so a later Create call
        /// changes what they act on.
        /// </summary>
        static public TownObj targetTownObj;
        /// <summary>
        /// Mode handed from Create to Awake in the same way; the switch at the end of Awake reads
        /// this static rather than the instance copy.
        /// </summary>
        static public UI_TownObjInfoDialog.Mode mode;

        /// <summary>
        /// Action buttons found by name inside the Awake callback; they stay null until the
        /// user-item fetch returns.
        /// </summary>
        private GameObject mStoreBtnGo;
        private GameObject mLvupBtnGo;
        private GameObject mChangeStadiumNameGo;
        private GameObject mCombinationGo;

        /// <summary>
        /// Instance copies of the static hand-off values, taken in Awake; OnUpdate, the rename
        /// callback and the level-up path use these.
        /// </summary>
        private TownObj mTargetTownObj;
        private UI_TownObjInfoDialog.Mode mMode;

        /// <summary>
        /// INFO shows current values, LVUP shows current to next level with materials, cost and
        /// build time, PICKUP hides the material section, and COMBINATION fills the dialog through
        /// UpdateUIInfoCombination instead of UpdateUIInfo.
        /// </summary>
        public enum Mode
        {
            INFO,
            LVUP,
            PICKUP,
            COMBINATION
        }

        public UI_TownObjInfoDialog()
        {
        }

        /// <summary>
        /// Empty override; all population happens in Awake.
        /// </summary>
        public override void Open()
        {
        }

        public override void Close()
        {
            base.Close();
        }

        /// <summary>
        /// Back acts like the close button, which also reopens the selection dialog for the target.
        /// </summary>
        public override void OnBackButton()
        {
            OnClickCloseButton();       
        }

        #region MonoBehaviour method

        /// <summary>
        /// Awake must run after Create has set the statics. The user model is refreshed from the
        /// local cache right away, but all widget setup waits for the user-item fetch callback, so
        /// material rows read the item amounts just handed to the Town script.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // Copied at once so that OnUpdate keeps working on this instance's target even if the
            // statics are overwritten later.
            mTargetTownObj = targetTownObj;
            mMode = mode;

            mTownScr.UpdateUser(ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.GetFromLocal());

            ModelCacheAbstrcat<UserItemModelCache, AjaxItemController.Get.Model.Param>.I.Get(res2 =>
                {
                    mTownScr.UpdateUserItem(res2.userItems);

                    // All four action buttons start hidden; the mode switch at the end re-enables
                    // only those that apply.
                    mStoreBtnGo = TransformTool.GetTargetTransformEquals(transform, "Btn_Store").gameObject;
                    mStoreBtnGo.SetActive(false);
                    mLvupBtnGo = TransformTool.GetTargetTransformEquals(transform, "Btn_Lvup").gameObject;
                    mLvupBtnGo.SetActive(false);
                    mChangeStadiumNameGo = TransformTool.GetTargetTransformEquals(transform, "Btn_ChangeName").gameObject;
                    mChangeStadiumNameGo.SetActive(false);
                    mCombinationGo = TransformTool.GetTargetTransformEquals(transform, "Btn_Combination").gameObject;
                    mCombinationGo.SetActive(false);

                    // Combination reads level 1 of the building the combination produces; every
                    // other mode reads the user's own building record.
                    if (mMode == UI_TownObjInfoDialog.Mode.COMBINATION)
                    {
                        if (targetTownObj != null)
                        {
                            Town.CombinationBuildingData combinationData = mTownScr.GetCombinationData(targetTownObj.TownBuilding.Id);
                            TownBuildingLevelModel.Param beforeBuildLevelParam = mTownScr.GetBuildingLevelParam(combinationData.param.BuildingId, 1);
                            TownBuildingModelAbstract.Param townBuildParam = mTownScr.GetBuildingParam(combinationData.param.BuildingId);
                            // UpdateUIInfoCombination returns false when a required building slot
                            // is unfilled or the user's money is short.
                            bool combinationOk = UpdateUIInfoCombination(mTownScr, this, townBuildParam, beforeBuildLevelParam, combinationData, targetTownObj);
                            // When requirements are not met the button is still shown but made
                            // non-interactive; the COMBINATION case below activates it again in
                            // either case.
                            if (combinationOk == false)
                            {
                                mCombinationGo.SetActive(true);
                                UI_ButtonController ctrl = mCombinationGo.GetComponent<UI_ButtonController>();
                                if (ctrl != null)
                                {
                                    ctrl.SetBtnInteractive(false);
                                }
                            }
                        }
                    }
                    else
                    {
                        // afterBuildLevelParam is the next level. beforeBuildLevelParam is fetched
                        // only when Status is 0, as level minus one; for any other status it stays
                        // null. For example a status-0 building at level 3 passes level 2 here,
                        // which sends UpdateUIInfo into its previous-level branch.
                        TownBuildingLevelModel.Param afterBuildLevelParam = mTownScr.GetBuildingLevelParam(mTargetTownObj.UserTownBuilding.BuildingId, mTargetTownObj.UserTownBuilding.Level + 1);
                        TownBuildingLevelModel.Param beforeBuildLevelParam = ((mTargetTownObj.UserTownBuilding.Status == 0) ? mTownScr.GetBuildingLevelParam(mTargetTownObj.UserTownBuilding.BuildingId, mTargetTownObj.UserTownBuilding.Level - 1) : null);
                        // INFO passes the current level as both current and build parameter, so
                        // the equal-level branch shows plain values; other modes pass the next
                        // level, so stats render as current → next. Coloring is on for every mode
                        // except INFO.
                        UpdateUIInfo(mMode, mTownScr, this, mTargetTownObj.UserTownBuilding
                            , mTargetTownObj.TownBuilding, mTargetTownObj.TownBuildLevelParam
                            , (mMode == Mode.INFO ? mTargetTownObj.TownBuildLevelParam : afterBuildLevelParam)
                            , beforeBuildLevelParam, (mode != Mode.INFO));
                    }

                    // Mode-specific button visibility, applied after the info widgets are filled.
                    switch (mode)
                    {
                        case Mode.INFO:
                            // Store is offered only when IsKeepOk allows it, and rename only for
                            // buildings whose StadiumId is positive.
                            if( targetTownObj.IsKeepOk() )
                            {
                                mStoreBtnGo.SetActive(true);
                            }
                            if ( targetTownObj.TownBuilding.StadiumId > 0 )
                            {
                                mChangeStadiumNameGo.SetActive(true);
                            }
                            break;

                        case Mode.LVUP:
                            mLvupBtnGo.SetActive(true);
                            break;

                        case Mode.PICKUP:
                            // PICKUP hides the whole material section after UpdateUIInfo has set
                            // it.
                            TransformTool.GetTargetTransformEquals(transform, "MaterialInfo").gameObject.SetActive(false);
                            break;

                        case Mode.COMBINATION:
                            mCombinationGo.SetActive(true);
                            break;

                        default: break;
                    }
                }
                , false
                );
        }

        /// <summary>
        /// Runs each time the base dialog calls OnUpdate. In INFO mode, for a level with positive
        /// AddMoney, it recomputes the accumulated-profit gauge from the current time so the gauge
        /// fills while the dialog is open.
        /// </summary>
        protected override void OnUpdate()
        {
            if ( mMode == Mode.INFO && mTargetTownObj.TownBuildLevelParam.AddMoney > 0f )
            {
                UpdateUIProfit( this, mTargetTownObj.UserTownBuilding, mTargetTownObj.TownBuildLevelParam );
            }
        }

        #endregion
        #region public static method

        /// <summary>
        /// Splits a count of seconds into days, hours, minutes and seconds with nested range
        /// checks. Example: remain 90061 is at least 86400, so s = 1, m = (90061 % 3600) / 60 = 61
        /// / 60 = 1, h = 90061 / 3600 = 25, d = 25 / 24 = 1 and h becomes 1, giving 1 day 1 h 1 min
        /// 1 s. Below 60 only seconds are set; a negative remain also lands in that first branch.
        /// </summary>
        public static void MakeBuildTime(out int days, out int hour, out int min, out int sec, long remain)
        {
            long d = 0;
            long h = 0;
            long m = 0;
            long s = 0;

            if (remain < 60L)
            {
                s = remain;
            }
            else
            {
                if (remain < 60L * 60L)
                {
                    s = remain % 60;
                    m = remain / 60;
                }
                else
                {
                    // Below one day the hour count cannot reach 24, so it is not reduced into
                    // days.
                    if (remain < 60L * 60L * 24)
                    {
                        s = remain % 60;
                        m = (remain % (60 * 60)) / 60;
                        h = remain / 3600;
                    }
                    else
                    {
                        s = remain % 60;
                        m = (remain % (60 * 60)) / 60;
                        h = remain / 3600;
                        d = h / 24;
                        h -= d * 24;
                    }
                }
            }

            // All arithmetic is done in long and narrowed at the end; seconds, minutes and hours
            // are already bounded by the modulo steps, only the day count is not.
            days = (int)d;
            hour = (int)h;
            min = (int)m;
            sec = (int)s;
        }

        /// <summary>
        /// Hourly income for display: a positive stored AddMoneyInHour is used as it is; otherwise
        /// the rate value is multiplied by 3600 and rounded. Example: AddMoneyInHour 0 with value
        /// 0.25 gives 900, while AddMoneyInHour 1200 gives 1200 whatever the value.
        /// </summary>
        private static int AddMoneySecondToHour(int addMoneyInHour, float value)
        {
            if (0 < addMoneyInHour)
            {
                return addMoneyInHour;
            }
            return Mathf.RoundToInt(value * ((float)60f) * 60);
        }

        #endregion

        #region ui operation

        /// <summary>
        /// Fills the info dialog for one building. townBuildLevelParam is the current level,
        /// townBuildLevelParamBuild the level being shown or built to, and townBuildLevelParamPrev
        /// an optional earlier level; which of these feed the stat texts depends on whether the
        /// earlier one is present and whether the two levels match. userTownBuildParam may be null,
        /// which fixes the caption at level 1 and zeroes the profit gauge. Material and cost
        /// widgets are filled only outside INFO.
        /// </summary>
        public static void UpdateUIInfo(UI_TownObjInfoDialog.Mode mode
            , Town townScr, UI_TownDialog townDialog
            , UserTownBuildingModel.Param userTownBuildParam, TownBuildingModelAbstract.Param townBuildParam, TownBuildingLevelModel.Param townBuildLevelParam
            , TownBuildingLevelModel.Param townBuildLevelParamBuild, TownBuildingLevelModel.Param townBuildLevelParamPrev, bool coloring = false)
        {
            // With no user record there is no stadium name or owned level, so the caption uses the
            // master name with " Lv1" added unless Category is 4.
            if ( userTownBuildParam == null )
            {
                if (townBuildParam.Category == 4)
                {
                    TransformExtender.GetTargetTransformEq(townDialog.transform, "Caption").GetComponentInChildren<UnityEngine.UI.Text>().text = townBuildParam.Name;
                }
                else
                {
                    TransformExtender.GetTargetTransformEq(townDialog.transform, "Caption").GetComponentInChildren<UnityEngine.UI.Text>().text = townBuildParam.Name + " Lv1";
                }
            }
            else
            {
                // Only an exactly empty StadiumName falls back to the master building name.
                string name = ( userTownBuildParam.StadiumName==string.Empty ? townBuildParam.Name : userTownBuildParam.StadiumName );
                if (townBuildParam.Category == 4)
                {
                    TransformExtender.GetTargetTransformEq(townDialog.transform, "Caption").GetComponentInChildren<UnityEngine.UI.Text>().text = name;
                }
                else
                {
                    string under = string.Empty;
                    // Status 0 appends the translated Lang.TOWN_UNDER_CONSTRUCTION text in
                    // parentheses after the level.
                    if (userTownBuildParam.Status == 0)
                    {
                        under = "(" + Singleton<TextManager>.I.Translate(Lang.TOWN_UNDER_CONSTRUCTION) + ")";
                    }
                    // The level shown comes from the build parameter, so INFO shows the current
                    // level and LVUP shows the next one.
                    TransformExtender.GetTargetTransformEq(townDialog.transform, "Caption").GetComponentInChildren<UnityEngine.UI.Text>().text = name + " Lv" + townBuildLevelParamBuild.Level + under;
                }
            }

            string oTex = string.Empty;
            string dTex = string.Empty;
            string tTex = string.Empty;
            string sTex = string.Empty;
            string pTex = string.Empty;
            string staTex = string.Empty;
            string followTex = string.Empty;
            string playerTex = string.Empty;

            // Three templates, a percent gain, a plain value and a signed count, each wrapped in
            // the highlight color; without coloring they lose the tags but keep the same
            // placeholder, so the string.Format calls below work either way.
            string colorPramString = "<color=" + PARAMETER_UP_COLOR_STR + ">+{0}%</color>";
            string colorString = "<color=" + PARAMETER_UP_COLOR_STR + ">{0}</color>";
            string emphasis = "<color=" + PARAMETER_UP_COLOR_STR + ">+{0}</color>";

            if ( coloring == false )
            {
                colorPramString = "+{0}%";
                colorString = "{0}";
                emphasis = "+{0}";
            }

            // Previous-level branch, taken whenever an earlier level was passed: stats, follow
            // counts and profit all come from that level alone. Positive stats use the "+n%"
            // template, while zero or negative ones print bare, so 0 gives "0%" and -3 gives
            // "-3%".
            if ( townBuildLevelParamPrev != null )
            {
                oTex = (townBuildLevelParamPrev.Offense > 0 ? string.Format( colorPramString, townBuildLevelParamPrev.Offense) : townBuildLevelParamPrev.Offense + "%");
                dTex = (townBuildLevelParamPrev.Defense > 0 ? string.Format( colorPramString, townBuildLevelParamPrev.Defense) : townBuildLevelParamPrev.Defense + "%");
                tTex = (townBuildLevelParamPrev.Technique > 0 ? string.Format( colorPramString, townBuildLevelParamPrev.Technique) : townBuildLevelParamPrev.Technique + "%");
                sTex = (townBuildLevelParamPrev.Speed > 0 ? string.Format( colorPramString, townBuildLevelParamPrev.Speed) : townBuildLevelParamPrev.Speed + "%");
                pTex = (townBuildLevelParamPrev.Power > 0 ? string.Format( colorPramString, townBuildLevelParamPrev.Power) : townBuildLevelParamPrev.Power + "%");
                staTex = (townBuildLevelParamPrev.Stamina > 0 ? string.Format( colorPramString, townBuildLevelParamPrev.Stamina) : townBuildLevelParamPrev.Stamina + "%");
                // Follow and player counts scale linearly with level; for example
                // FollowUpNumByLevel 2 at level 4 gives "+8".
                followTex = string.Format( emphasis, townBuildParam.FollowUpNumByLevel * townBuildLevelParamPrev.Level);
                playerTex = string.Format( emphasis, townBuildParam.PersonUpNumByLevel * townBuildLevelParamPrev.Level);

                Transform profitTr = TransformExtender.GetTargetTransformEq(townDialog.transform, "Profit");
                profitTr.FindChild("PanelInfo/Now/Text").GetComponent<UnityEngine.UI.Text>().text = string.Format(colorString, AddMoneySecondToHour(townBuildLevelParamPrev.AddMoneyInHour, townBuildLevelParamPrev.AddMoney));

                Transform profitCapTr = TransformExtender.GetTargetTransformEq(townDialog.transform, "ProfitCap");
                profitCapTr.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = string.Format( colorString, townBuildLevelParamPrev.AddMoneyMax );
            }
            else if ( townBuildLevelParam.Level == townBuildLevelParamBuild.Level )
            {
				oTex = (townBuildLevelParamBuild.Offense > 0 ? string.Format( colorPramString, townBuildLevelParamBuild.Offense) : townBuildLevelParamBuild.Offense + "%");
                dTex = (townBuildLevelParamBuild.Defense > 0 ? string.Format( colorPramString, townBuildLevelParamBuild.Defense) : townBuildLevelParamBuild.Defense + "%");
                tTex = (townBuildLevelParamBuild.Technique > 0 ? string.Format( colorPramString, townBuildLevelParamBuild.Technique) : townBuildLevelParamBuild.Technique + "%");
                sTex = (townBuildLevelParamBuild.Speed > 0 ? string.Format( colorPramString, townBuildLevelParamBuild.Speed) : townBuildLevelParamBuild.Speed + "%");
                pTex = (townBuildLevelParamBuild.Power > 0 ? string.Format( colorPramString, townBuildLevelParamBuild.Power) : townBuildLevelParamBuild.Power + "%");
                staTex = (townBuildLevelParamBuild.Stamina > 0 ? string.Format( colorPramString, townBuildLevelParamBuild.Stamina) : townBuildLevelParamBuild.Stamina + "%");
                followTex = string.Format( emphasis, townBuildParam.FollowUpNumByLevel * townBuildLevelParam.Level );
                playerTex = string.Format( emphasis, townBuildParam.PersonUpNumByLevel * townBuildLevelParam.Level );

                Transform profitTr = TransformExtender.GetTargetTransformEq(townDialog.transform, "Profit");
                profitTr.FindChild("PanelInfo/Now/Text").GetComponent<UnityEngine.UI.Text>().text = string.Format(colorString, AddMoneySecondToHour(townBuildLevelParam.AddMoneyInHour, townBuildLevelParam.AddMoney));

                Transform profitCapTr = TransformExtender.GetTargetTransformEq(townDialog.transform, "ProfitCap");
                profitCapTr.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = string.Format(colorString, townBuildLevelParam.AddMoneyMax);
            }
            else
            {
                // Step-up branch: each stat goes through MakeStepUpParam, and follow counts and
                // profit read "current → next" with only the next value formatted, for example
                // hourly income "900 → 1200".
                oTex = MakeStepUpParam(townBuildLevelParam.Offense, townBuildLevelParamBuild.Offense);
                dTex = MakeStepUpParam(townBuildLevelParam.Defense, townBuildLevelParamBuild.Defense);
                tTex = MakeStepUpParam(townBuildLevelParam.Technique, townBuildLevelParamBuild.Technique);
                sTex = MakeStepUpParam(townBuildLevelParam.Speed, townBuildLevelParamBuild.Speed);
                pTex = MakeStepUpParam(townBuildLevelParam.Power, townBuildLevelParamBuild.Power);
                staTex = MakeStepUpParam(townBuildLevelParam.Stamina, townBuildLevelParamBuild.Stamina);
                followTex = "+" + (townBuildParam.FollowUpNumByLevel * townBuildLevelParam.Level) + " → " + string.Format(emphasis, (townBuildParam.FollowUpNumByLevel * townBuildLevelParamBuild.Level));
                playerTex = "+" + (townBuildParam.PersonUpNumByLevel * townBuildLevelParam.Level) + " → " + string.Format(emphasis, (townBuildParam.PersonUpNumByLevel * townBuildLevelParamBuild.Level));
                
                Transform profitTr = TransformExtender.GetTargetTransformEq(townDialog.transform, "Profit");
                profitTr.FindChild("PanelInfo/Now/Text").GetComponent<UnityEngine.UI.Text>().text = string.Empty + AddMoneySecondToHour(townBuildLevelParam.AddMoneyInHour, townBuildLevelParam.AddMoney) + " → " + (string.Format(colorString, AddMoneySecondToHour(townBuildLevelParamBuild.AddMoneyInHour, townBuildLevelParamBuild.AddMoney)));

                Transform profitCapTr = TransformExtender.GetTargetTransformEq(townDialog.transform, "ProfitCap");
				profitCapTr.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = townBuildLevelParam.AddMoneyMax + " → " + (string.Format(colorString, townBuildLevelParamBuild.AddMoneyMax));
            }

            // Name, description and the six stat labels are written on every path; the looked-up
            // object names must match the prefab exactly, spelling included.
            TransformExtender.GetTargetTransformEq(townDialog.transform, "TextName").GetComponent<UnityEngine.UI.Text>().text = townBuildParam.Name;
            TransformExtender.GetTargetTransformEq(townDialog.transform, "TextInfo").GetComponent<UnityEngine.UI.Text>().text = townBuildParam.Description;
            TransformExtender.GetTargetTransformEq(townDialog.transform, "Offence").GetComponentInChildren<UnityEngine.UI.Text>().text = oTex;
            TransformExtender.GetTargetTransformEq(townDialog.transform, "Deffence").GetComponentInChildren<UnityEngine.UI.Text>().text = dTex;
            TransformExtender.GetTargetTransformEq(townDialog.transform, "Tecnic").GetComponentInChildren<UnityEngine.UI.Text>().text = tTex;
            TransformExtender.GetTargetTransformEq(townDialog.transform, "Speed").GetComponentInChildren<UnityEngine.UI.Text>().text = sTex;
            TransformExtender.GetTargetTransformEq(townDialog.transform, "Power").GetComponentInChildren<UnityEngine.UI.Text>().text = pTex;
            TransformExtender.GetTargetTransformEq(townDialog.transform, "Stamina").GetComponentInChildren<UnityEngine.UI.Text>().text = staTex;

            // ★とりあえず、固定値でTYPEをチェックする。クラブ＞選手＞宿舎＞食堂を固定で。

            if (townBuildParam.Id == 2 )
            {
                // Master Id 2 puts the follow count into the shared Follow text and Id 3 the
                // player count; any other id leaves that text untouched.
                TransformExtender.GetTargetTransformEq(TransformExtender.GetTargetTransformEq(townDialog.transform, "Follow"), "Text").GetComponent<UnityEngine.UI.Text>().text = followTex;
            }
            else if (townBuildParam.Id == 3 )
            {
                TransformExtender.GetTargetTransformEq(TransformExtender.GetTargetTransformEq(townDialog.transform, "Follow"), "Text").GetComponent<UnityEngine.UI.Text>().text = playerTex;
            }

            // For ids 2 and 3 the label of the count that is not shown is hidden, so only one
            // caption sits beside the Follow text.
            if ( townBuildParam.Id == 2
                || townBuildParam.Id == 3 )
            {
                if ( townBuildParam.Id == 2 )
                {
                    TransformExtender.GetTargetTransformEq(townDialog.transform, "LabelPlayer").gameObject.SetActive(false);
                }
                else
                {
                    TransformExtender.GetTargetTransformEq(townDialog.transform, "LabelFollow").gameObject.SetActive(false);
                }
            }

            int materialNum = 0;
            // Material rows and cost are rebuilt only outside INFO, from the build level's
            // requirements.
            if ( mode != Mode.INFO )
            {
                // 素材を更新
                materialNum = UpdateUIMaterialList(townScr, townDialog, townBuildLevelParamBuild);

                // コストを更新
                UpdateUICost(townScr, townDialog, townBuildParam, townBuildLevelParamBuild);
            }
            

            // 収益を更新
            UpdateUIProfit( townDialog, userTownBuildParam, townBuildLevelParam );

            // アイコンを更新
            UnityEngine.UI.Image icon = TransformExtender.GetTargetTransformEq(townDialog.transform, "ImageIcon").gameObject.GetComponent<UnityEngine.UI.Image>();

            // The icon path comes from the build level's model, so a level-up preview shows the
            // next level's icon; master Id 1 uses a team-specific asset-bundle path built from the
            // user's TeamId.
            string townObjPath = townScr.GetTownModelLoadParam(townBuildLevelParamBuild.ModelId).Path;
            string path = string.Empty;
            if (townBuildParam.Id == 1)
            {
                path = AssetBundleManager.Town.ClubHouseIconPath(townObjPath, townScr.mUser.TeamId);
            }
            else
            {
                path = ResourceInfo.Town.BuildingIcon(townObjPath).path;
            }

            // The icon stays hidden until the texture arrives; the callback tests icon against
            // null because Unity's overloaded null check turns true once the dialog has been
            // destroyed before loading finishes.
            icon.enabled = false;
            Singleton<Tex2DCache>.I.GetAB(path,
                (tex) =>
                {
                    if (icon != null && tex != null)
                    {
                        icon.sprite = UnityEngine.Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), Vector2.zero);
                        icon.enabled = true;
                    }
                }
            );

            // ビルド時間を表示
            GameObject timeGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "Time").gameObject;

            // 超過時間増加を表示
            GameObject followGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "Follow").gameObject;

            // 所持金増加を表示
            GameObject bonusGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "Bonus").gameObject;

            // 資産増加情報を表示
            GameObject profitGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "Profit").gameObject;
            GameObject profitGuageGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "ProfitGuage").gameObject;
            GameObject profitCapGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "ProfitCap").gameObject;

            // 素材情報を表示
            GameObject materialInfoGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "MaterialInfo").gameObject;
            GameObject materialPanelGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "MaterialPanel").gameObject;
            GameObject costGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "Cost").gameObject;
            
            UnityEngine.UI.Text timeText = timeGo.GetComponentInChildren<UnityEngine.UI.Text>();

            // The remaining-time text is always written, although the Time panel is shown only in
            // LVUP.
            string remainStr = TownTimePanel.MakeRemainText( townBuildLevelParamBuild.BuildTime, true );
            timeText.text = remainStr;
            // Every optional panel is hidden first, then the checks below turn on only the ones
            // that apply, so nothing from a previous fill remains visible.
            materialInfoGo.SetActive(false);
            timeGo.SetActive(false);
            followGo.SetActive(false);
            bonusGo.SetActive(false);
            materialPanelGo.SetActive(false);
            costGo.SetActive(false);

            profitGo.SetActive(false);
            profitGuageGo.SetActive(false);
            profitCapGo.SetActive(false);

            if (mode == Mode.LVUP)
            {
                // NeedItems "0" marks a level with no materials, matching the early return in
                // UpdateUIMaterialList.
                if (townBuildLevelParamBuild.NeedItems.Equals("0") == false)
                {
                    // ★ゲージ。
                    materialPanelGo.SetActive(true);
                }

                // Cost is shown if the level costs money, or if the building levels up with gold
                // only (LevelUpGoldOnly == 1), whose price UpdateUICost reads from NeedDia.
                if (0 < townBuildLevelParamBuild.Money)
                {

                    costGo.SetActive(true);
                }

                // cost
                if (townBuildParam.LevelUpGoldOnly == 1)
                {
                    costGo.SetActive(true);
                }

                timeGo.SetActive(true);
                // activeSelf reads the flags set just above, so the material section appears when
                // either the material panel or the cost is on.
                materialInfoGo.SetActive(materialPanelGo.activeSelf | costGo.activeSelf);
            }

            // Income-producing levels (AddMoney > 0) show profit: LVUP gets the profit and cap
            // panels, INFO gets profit and the live gauge, and PICKUP gets neither.
            if (0f < townBuildLevelParamBuild.AddMoney)
            {
                if (mode == Mode.LVUP)
                {
                    profitCapGo.SetActive(true);
                    profitGo.SetActive(true);
                }
                else if (mode != Mode.PICKUP)
                {
                    profitGuageGo.SetActive(true);
                    profitGo.SetActive(true);
                }
            }
            else
            {
                // ★とりあえず、固定値でTYPEをチェックする。クラブ＞選手＞宿舎＞食堂を固定で。
                if (townBuildParam.Id == 1)
                {
                    // 便宜上
                }
                else if (townBuildParam.Id == 2)
                {
                    // Without income, ids 2 and 3 show the Follow panel filled above, id 1 shows
                    // nothing extra, and any other id outside Category 4 shows the Bonus panel.
                    followGo.SetActive(true);
                }
                else if (townBuildParam.Id == 3)
                {
                    followGo.SetActive(true);
                }
                else if(townBuildParam.Category != 4)
                {
                    bonusGo.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Combination counterpart of UpdateUIInfo for the building the combination produces.
        /// townBuildLevelParam is the level-1 parameter Awake passes, values are never colored and
        /// never shown as step-ups. Returns true only when UpdateUIMaterial2List finds every
        /// required building slot filled and UpdateUICost finds the user's money covers the
        /// combination price.
        /// </summary>
        public static bool UpdateUIInfoCombination(Town townScr, UI_TownDialog townDialog
            , TownBuildingModelAbstract.Param townBuildParam, TownBuildingLevelModel.Param townBuildLevelParam
            , Town.CombinationBuildingData conbinationData, TownObj tarTo )
        {
            // Category 4 captions carry no level, as in UpdateUIInfo.
            if (townBuildParam.Category == 4)
            {
                TransformExtender.GetTargetTransformEq(townDialog.transform, "Caption").GetComponentInChildren<UnityEngine.UI.Text>().text = townBuildParam.Name;
            }
            else
            {
                TransformExtender.GetTargetTransformEq(townDialog.transform, "Caption").GetComponentInChildren<UnityEngine.UI.Text>().text = townBuildParam.Name + " Lv1";
            }

            string oTex = string.Empty;
            string dTex = string.Empty;
            string tTex = string.Empty;
            string sTex = string.Empty;
            string pTex = string.Empty;
            string staTex = string.Empty;
            string followTex = string.Empty;
            string playerTex = string.Empty;

            // Plain templates with the same placeholders as the uncolored set in UpdateUIInfo.
            string colorPramString = "+{0}%";
            string colorString =  "{0}";
            string emphasis = "+{0}";


            // Stats follow the single-level rule of UpdateUIInfo: positive values get a plus sign
            // and the rest print bare with a percent sign.
            oTex = (townBuildLevelParam.Offense > 0 ? string.Format(colorPramString, townBuildLevelParam.Offense) : townBuildLevelParam.Offense + "%");
            dTex = (townBuildLevelParam.Defense > 0 ? string.Format(colorPramString, townBuildLevelParam.Defense) : townBuildLevelParam.Defense + "%");
            tTex = (townBuildLevelParam.Technique > 0 ? string.Format(colorPramString, townBuildLevelParam.Technique) : townBuildLevelParam.Technique + "%");
            sTex = (townBuildLevelParam.Speed > 0 ? string.Format(colorPramString, townBuildLevelParam.Speed) : townBuildLevelParam.Speed + "%");
            pTex = (townBuildLevelParam.Power > 0 ? string.Format(colorPramString, townBuildLevelParam.Power) : townBuildLevelParam.Power + "%");
            staTex = (townBuildLevelParam.Stamina > 0 ? string.Format(colorPramString, townBuildLevelParam.Stamina) : townBuildLevelParam.Stamina + "%");
            followTex = string.Format(emphasis, (townBuildParam.FollowUpNumByLevel * townBuildLevelParam.Level));
            playerTex = string.Format(emphasis, (townBuildParam.PersonUpNumByLevel * townBuildLevelParam.Level));

            // Profit and cap texts are written even when those panels end up hidden below.
            Transform profitTr = TransformExtender.GetTargetTransformEq(townDialog.transform, "Profit");
            profitTr.FindChild("PanelInfo/Now/Text").GetComponent<UnityEngine.UI.Text>().text = string.Format(colorString, AddMoneySecondToHour(townBuildLevelParam.AddMoneyInHour, townBuildLevelParam.AddMoney));

            Transform profitCapTr = TransformExtender.GetTargetTransformEq(townDialog.transform, "ProfitCap");
            profitCapTr.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = string.Format(colorString, townBuildLevelParam.AddMoneyMax);

            TransformExtender.GetTargetTransformEq(townDialog.transform, "TextName").GetComponent<UnityEngine.UI.Text>().text = townBuildParam.Name;
            TransformExtender.GetTargetTransformEq(townDialog.transform, "TextInfo").GetComponent<UnityEngine.UI.Text>().text = townBuildParam.Description;
            TransformExtender.GetTargetTransformEq(townDialog.transform, "Offence").GetComponentInChildren<UnityEngine.UI.Text>().text = oTex;
            TransformExtender.GetTargetTransformEq(townDialog.transform, "Deffence").GetComponentInChildren<UnityEngine.UI.Text>().text = dTex;
            TransformExtender.GetTargetTransformEq(townDialog.transform, "Tecnic").GetComponentInChildren<UnityEngine.UI.Text>().text = tTex;
            TransformExtender.GetTargetTransformEq(townDialog.transform, "Speed").GetComponentInChildren<UnityEngine.UI.Text>().text = sTex;
            TransformExtender.GetTargetTransformEq(townDialog.transform, "Power").GetComponentInChildren<UnityEngine.UI.Text>().text = pTex;
            TransformExtender.GetTargetTransformEq(townDialog.transform, "Stamina").GetComponentInChildren<UnityEngine.UI.Text>().text = staTex;

            // ★とりあえず、固定値でTYPEをチェックする。クラブ＞選手＞宿舎＞食堂を固定で。

            if (townBuildParam.Id == 2)
            {
                // Same id-based choice between follow and player count as in UpdateUIInfo.
                TransformExtender.GetTargetTransformEq(TransformExtender.GetTargetTransformEq(townDialog.transform, "Follow"), "Text").GetComponent<UnityEngine.UI.Text>().text = followTex;
            }
            else if (townBuildParam.Id == 3)
            {
                TransformExtender.GetTargetTransformEq(TransformExtender.GetTargetTransformEq(townDialog.transform, "Follow"), "Text").GetComponent<UnityEngine.UI.Text>().text = playerTex;
            }

            if (townBuildParam.Id == 2
                || townBuildParam.Id == 3)
            {
                if (townBuildParam.Id == 2)
                {
                    TransformExtender.GetTargetTransformEq(townDialog.transform, "LabelPlayer").gameObject.SetActive(false);
                }
                else
                {
                    TransformExtender.GetTargetTransformEq(townDialog.transform, "LabelFollow").gameObject.SetActive(false);
                }
            }


            // ★タウンオブジェクト画面、掘り出し、改築
            // 素材を更新
            bool resLenOk = UpdateUIMaterial2List(townScr, townDialog, conbinationData, tarTo);
            // コストを更新
            resLenOk &= UpdateUICost(townScr, townDialog, conbinationData.param.Money);



            // アイコンを更新
            UnityEngine.UI.Image icon = TransformExtender.GetTargetTransformEq(townDialog.transform, "ImageIcon").gameObject.GetComponent<UnityEngine.UI.Image>();

            // Icon path from the level-1 model; id 1 again uses the team-specific club house path.
            string townObjPath = townScr.GetTownModelLoadParam(townBuildLevelParam.ModelId).Path;
            string path = string.Empty;
            if (townBuildParam.Id == 1)
            {
                path = AssetBundleManager.Town.ClubHouseIconPath(townObjPath, townScr.mUser.TeamId);
            }
            else
            {
                path = ResourceInfo.Town.BuildingIcon(townObjPath).path;
            }

            icon.enabled = false;
            Singleton<Tex2DCache>.I.GetAB(path,
                (tex) =>
                {
                    if (icon != null && tex != null)
                    {
                        icon.sprite = UnityEngine.Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), Vector2.zero);
                        icon.enabled = true;
                    }
                }
            );

            // ビルド時間を表示
            GameObject timeGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "Time").gameObject;

            // 超過時間増加を表示
            GameObject followGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "Follow").gameObject;

            // 所持金増加を表示
            GameObject bonusGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "Bonus").gameObject;

            // 資産増加情報を表示
            GameObject profitGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "Profit").gameObject;
            GameObject profitGuageGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "ProfitGuage").gameObject;
            GameObject profitCapGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "ProfitCap").gameObject;

            // 素材情報を表示
            GameObject materialInfoGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "MaterialInfo").gameObject;
            GameObject materialPanelGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "MaterialPanel").gameObject;
            GameObject material2PanelGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "Material2Panel").gameObject;
            GameObject costGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "Cost").gameObject;

            // All panels are reset, then cost appears only when the combination needs money and
            // the second material panel always appears; the first material panel is never enabled
            // on this path.
            materialInfoGo.SetActive(false);
            timeGo.SetActive(false);
            followGo.SetActive(false);
            bonusGo.SetActive(false);
            materialPanelGo.SetActive(false);
            material2PanelGo.SetActive(false);
            costGo.SetActive(false);

            profitGo.SetActive(false);
            profitGuageGo.SetActive(false);
            profitCapGo.SetActive(false);

            // cost
            if (0 < conbinationData.param.Money )
            {
                costGo.SetActive(true);
            }
            
            // ★タウンオブジェクト画面、掘り出し、改築
            material2PanelGo.SetActive(true);

            // material2PanelGo is always active at this point, so the MaterialInfo section is
            // always shown for a combination.
            materialInfoGo.SetActive(materialPanelGo.activeSelf | costGo.activeSelf | material2PanelGo.activeSelf);

            // With income the profit and cap panels show, as in LVUP; otherwise the same Follow or
            // Bonus choice as in UpdateUIInfo applies.
            if (0f < townBuildLevelParam.AddMoney)
            {
                profitCapGo.SetActive(true);
                profitGo.SetActive(true);
            }
            else
            {
                // ★とりあえず、固定値でTYPEをチェックする。クラブ＞選手＞宿舎＞食堂を固定で。
                if (townBuildParam.Id == 1)
                {
                    // 便宜上
                }
                else if (townBuildParam.Id == 2)
                {
                    followGo.SetActive(true);
                }
                else if (townBuildParam.Id == 3)
                {
                    followGo.SetActive(true);
                }
                else if (townBuildParam.Category != 4)
                {
                    bonusGo.SetActive(true);
                }
            }

            // False when any slot is missing or money is short; Awake then shows the combination
            // button as non-interactive.
            return resLenOk;
        }

        /// <summary>
        /// Builds one stat label: before, with a plus sign when positive, then, only if the value
        /// changes, an arrow and the new value with a plus sign in the highlight color. Example: 5
        /// and 8 give "+5%→" followed by a colored "+8%"; 5 and 5 give "+5%"; 0 and 3 give "0%→"
        /// followed by a colored "+3%".
        /// </summary>
        public static string MakeStepUpParam(float before, float after)
        {
            string r = (before > 0 ? "+" : string.Empty) + before + "%";
            if (before != after)
            {
                r = r + "→" + string.Format("<color=" + PARAMETER_UP_COLOR_STR + ">+{0}%</color>", after);
            }
            return r;
        }

        /// <summary>
        /// Builds one material row per entry of NeedItems, a comma-separated list of id:count
        /// pairs; "101:3,205:1" yields two rows needing 3 and 1 items. Each row is a clone of the
        /// Material template placed under the same parent, and the template is destroyed at the
        /// end. Returns the entry count, or 0 for the "0" marker. int.Parse throws on an entry that
        /// is not two integers joined by a colon.
        /// </summary>
        public static int UpdateUIMaterialList(Town townScr, UI_TownDialog townDialog, TownBuildingLevelModel.Param townBuildLevelParam)
        {
            if (townBuildLevelParam.NeedItems.Equals("0"))
            {
                return 0;
            }

            string[] materials = townBuildLevelParam.NeedItems.Split(new char[] { ',' });

            bool notEnoughItem = true;

            GameObject materialGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "Material").gameObject;
            for (int i = 0, iEnd = materials.Length; i < iEnd; i++)
            {
                string[] item = materials[i].Split(new char[] { ':' });

                int itemId = int.Parse(item[0]);
                int itemNum = int.Parse(item[1]);

                // Items the user does not own count as 0 held.
                UserItemModelAbstract.Param itemParam = townScr.GetUserItem(itemId);

                int haveNum = (itemParam != null ? itemParam.Amount : 0);

                // ★ここで、アイテム数の再代入。
                notEnoughItem = false;
                // notEnoughItem is reset per entry and set when the held amount is below the
                // required one; the icon callback reads it when the texture arrives and tints the
                // icon gray.
                if ( haveNum < itemNum )
                {
                    notEnoughItem = true;
                }

                GameObject materialClone = UnityEngine.Object.Instantiate(materialGo);
                GameObject materialTextGo = TransformExtender.GetTargetTransformEq(materialClone.transform, "Value").gameObject;

                UnityEngine.UI.Text valueText = materialTextGo.GetComponent<UnityEngine.UI.Text>();
                // Displayed numbers are clamped, required to 0..999 and held to 0..99999, so
                // 120000 held shows 99999.
                valueText.text = "x" + Mathf.Clamp(itemNum, 0, 999);

                valueText = TransformExtender.GetTargetTransformEq(materialClone.transform, "Current").GetComponent<UnityEngine.UI.Text>();
                valueText.text = Mathf.Clamp(haveNum, 0, 99999).ToString();

                // SetParent with worldPositionStays false keeps the template's local layout for
                // each clone.
                materialClone.transform.SetParent(materialGo.transform.parent, false);

                // 画像
                UnityEngine.UI.Image icon = TransformExtender.GetTargetTransformEq(materialClone.transform, "Icon").GetComponent<UnityEngine.UI.Image>();
                icon.enabled = false;
                Singleton<Tex2DCache>.I.GetAB(AssetBundleManager.Icon.Item(itemId),
                    (tex) =>
                    {
                        if (icon != null && tex != null)
                        {
                            icon.sprite = UnityEngine.Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), Vector2.zero);
                            icon.enabled = true;
                            if (notEnoughItem)
                            {
                                icon.color = Color.gray;
                            }
                        }
                    }
                );
            }
            // Destroys the template row so only the clones remain; Destroy here is the static
            // inherited from UnityEngine.Object.
            Destroy(materialGo);

            return materials.Length;
        }

        /// <summary>
        /// Builds the required-building slots for a combination and reports whether all are
        /// covered. For each required building type it asks the Town script for the user's
        /// combinable buildings of that id, passing the target's own user building id as well, and
        /// fills building.num slots from that list in order.
        /// </summary>
        public static bool UpdateUIMaterial2List(Town townScr, UI_TownDialog townDialog, Town.CombinationBuildingData combinationData, TownObj tarTo )
        {
            bool resLenOk = true;

            GameObject materialGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "Material2").gameObject;
            foreach( Town.CombinationNeedBuilding building in combinationData.needBuildings )
            {
                // 根底のIDのビルディングを探す
                List<UserTownBuildingModel.Param> combinableBuilds = townScr.GetCombinableUserTownBuilding(building.buildingId, tarTo.UserTownBuilding.Id);
                // The slot icon comes from the model of the required level, not from the user's
                // actual building.
                TownBuildingLevelModel.Param buildParam = townScr.GetBuildingLevelParam(building.buildingId, building.level);

                string townObjPath = townScr.GetTownModelLoadParam(buildParam.ModelId).Path;
                string path = ResourceInfo.Town.BuildingIcon(townObjPath).path;

                int lenCount = 0;
                // Slot i is covered only if the i-th combinable building exists, has Status 1 or 2
                // and is at least the required level. Example: num 3, required level 2, list [Lv3
                // status 1, Lv1 status 2] gives covered, short, short, so lenCount ends at 1.
                for( int i=0; i<building.num; ++i )
                {
                    UserTownBuildingModel.Param userParam = null;
                    if (i < combinableBuilds.Count)
                    {
                        userParam = combinableBuilds[i];
                    }

                    bool resourceOK = false;
                    if (userParam != null)
                    {
                        if (userParam.Status == 1 || userParam.Status == 2)
                        {
                            if (building.level <= userParam.Level)
                            {
                                // 合成可能な、建物がある！
                                resourceOK = true;
                                lenCount++;
                            }
                        }
                    }

                    GameObject materialClone = UnityEngine.Object.Instantiate(materialGo);
                    UnityEngine.UI.Text valueText = TransformExtender.GetTargetTransformEq(materialClone.transform, "Current").GetComponent<UnityEngine.UI.Text>();
                    // Each slot shows the required level, clamped to 0..99999.
                    valueText.text = Mathf.Clamp(building.level, 0, 99999).ToString();
                    materialClone.transform.SetParent(materialGo.transform.parent, false);

                    // Uncovered slots get a gray frame and, once loaded, a gray icon; resourceOK
                    // is declared inside the loop, so each callback keeps its own slot's value.
                    if (resourceOK == false)
                    {
                        UnityEngine.UI.Image frame = TransformExtender.GetTargetTransformEq(materialClone.transform, "Frame").GetComponent<UnityEngine.UI.Image>();
                        if (frame != null)
                        {
                            frame.color = Color.gray;
                        }
                    }

                    // 画像
                    UnityEngine.UI.Image icon = TransformExtender.GetTargetTransformEq(materialClone.transform, "Icon").GetComponent<UnityEngine.UI.Image>();
                    icon.enabled = false;
                    Singleton<Tex2DCache>.I.GetAB(path,
                        (tex) =>
                        {
                            if ( icon != null && tex != null )
                            {
                                icon.sprite = UnityEngine.Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), Vector2.zero);
                                icon.enabled = true;
                                if (resourceOK == false)
                                {
                                    icon.color = Color.gray;
                                }
                            }
                        }
                    );
                }

                // One under-filled building type makes the whole result false, while later types
                // are still rendered.
                if (lenCount < building.num)
                {
                    resLenOk = false;
                }
            }            

            // The template slot is destroyed after cloning, as in UpdateUIMaterialList.
            Destroy(materialGo);

            return resLenOk;
        }

        /// <summary>
        /// Cost display for a combination: the price is paid from Money, the held amount is clamped
        /// to 0..99999999, and the price turns red when short. The LabelDia child is hidden.
        /// Returns whether the held amount covers the cost; held 500 against cost 800 paints red
        /// and returns false.
        /// </summary>
        private static bool UpdateUICost(Town townScr, UI_TownDialog townDialog, int needMoney)
        {
            int cost = 0;
            int have = 0;
            string textStr = string.Empty;


            cost = needMoney;
            have = Mathf.Clamp(townScr.mUser.Money, 0, 99999999);
            textStr = "LabelDia";

            GameObject costGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "Cost").gameObject;
            GameObject valueGo = TransformExtender.GetTargetTransformEq(costGo.transform, "Value").gameObject;
            UI_SpriteNum spriteNum = valueGo.GetComponent<UI_SpriteNum>();
            if (have < cost)
            {
                spriteNum.NumColor = Color.red;
            }
            spriteNum.Value = cost;

            GameObject carrentGo = TransformExtender.GetTargetTransformEq(costGo.transform, "Carrent").gameObject;
            spriteNum = carrentGo.GetComponent<UI_SpriteNum>();
            spriteNum.Value = have;

            TransformExtender.GetTargetTransformEq(costGo.transform, textStr).gameObject.SetActive(false);

            if (have < cost)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Level-up cost display. Gold-only buildings (LevelUpGoldOnly == 1) show NeedDia against
        /// ext.Gold clamped to 0..999999 and hide LabelGold; the others show Money against the
        /// user's Money clamped to 0..99999999 and hide LabelDia. This overload does not color a
        /// shortfall.
        /// </summary>
        private static void UpdateUICost(Town townScr, UI_TownDialog townDialog, TownBuildingModelAbstract.Param townBuildParam, TownBuildingLevelModel.Param townBuildLevelParam)
        {
            int cost = 0;
            int have = 0;
            string textStr = string.Empty;

            if (townBuildParam.LevelUpGoldOnly == 1)
            {
                cost = townBuildLevelParam.NeedDia;
                have = Mathf.Clamp(townScr.mUser.ext.Gold, 0, 999999);
                textStr = "LabelGold";
            }
            else
            {
                cost = townBuildLevelParam.Money;
                have = Mathf.Clamp(townScr.mUser.Money, 0, 99999999);
                textStr = "LabelDia";
            }

            GameObject costGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "Cost").gameObject;
            GameObject valueGo = TransformExtender.GetTargetTransformEq(costGo.transform, "Value").gameObject;
            UI_SpriteNum spriteNum = valueGo.GetComponent<UI_SpriteNum>();
            spriteNum.Value = cost;

            GameObject carrentGo = TransformExtender.GetTargetTransformEq(costGo.transform, "Carrent").gameObject;
            spriteNum = carrentGo.GetComponent<UI_SpriteNum>();
            spriteNum.Value = have;

            TransformExtender.GetTargetTransformEq(costGo.transform, textStr).gameObject.SetActive(false);
        }

        /// <summary>
        /// Updates only the held-amount number on the first object named Carrent found in the
        /// dialog; a null dialog returns at once.
        /// </summary>
        public static void UpdateCostCurrent(UI_TownDialog townDialog, int amount)
        {
            if (townDialog == null )
            {
                return;
            }

            GameObject carrentGo = TransformExtender.GetTargetTransformEq(townDialog.transform, "Carrent").gameObject;
            UI_SpriteNum spriteNum;
            spriteNum = carrentGo.GetComponent<UI_SpriteNum>();
            spriteNum = carrentGo.GetComponent<UI_SpriteNum>();
            spriteNum.Value = amount;
        }

        /// <summary>
        /// Accumulated-profit gauge: the time since RefreshedAt, taken from
        /// TownObj.GetOffsetTime(0L), times the AddMoney rate, capped at AddMoneyMax and floored.
        /// Example: elapsed 100 at rate 0.5 gives 50; with a cap of 30 it becomes 30, shown as
        /// "30/30" with a full slider. A null user building gives 0.
        /// </summary>
        private static void UpdateUIProfit( UI_TownDialog townDialog, UserTownBuildingModel.Param userTownBuildParam, TownBuildingLevelModel.Param townBuildLevelParam )
        {
            Transform profitGuageTr = TransformExtender.GetTargetTransformEq(townDialog.transform, "ProfitGuage");
            
            float pftVal = ( userTownBuildParam != null ? (TownObj.GetOffsetTime(0L) - userTownBuildParam.RefreshedAt) * (float)townBuildLevelParam.AddMoney : 0);

            if ( pftVal > townBuildLevelParam.AddMoneyMax )
            {
                // 保管最大額を、超えていたら、クランプ。
                pftVal = townBuildLevelParam.AddMoneyMax;
            }
            pftVal = Mathf.Floor(pftVal);
            // 所持金増加を表示
            TransformExtender.GetTargetTransformEq(profitGuageTr, "Param").GetComponent<UnityEngine.UI.Text>().text = string.Format("{0}/{1}", pftVal, townBuildLevelParam.AddMoneyMax );

            // The slider range is set on every call so it always matches the current level's cap.
            UnityEngine.UI.Slider slider = TransformExtender.GetTargetTransformEq(profitGuageTr, "Guage").GetComponent<UnityEngine.UI.Slider>();
            slider.minValue = 0f;
            slider.maxValue = townBuildLevelParam.AddMoneyMax;
            slider.value = pftVal;
        }
        #endregion

        #region UI event

        /// <summary>
        /// 閉じるボタンのクリック
        /// </summary>
        public void OnClickCloseButton()
        {
            // Reopens the selection dialog for the same static target before this one closes.
            UI_TownSelectedDialog.Create(targetTownObj);
            Close();
        }

        /// <summary>
        /// Shared click handler dispatched on the clicked object's name; an unknown name does
        /// nothing.
        /// </summary>
        public void OnClickButton(UnityEngine.Object button)
        {
            string titleStr = string.Empty;

            switch (button.name)
            {
                case "Btn_Store":
                    // 収納を確認
                    if (targetTownObj.TownBuilding.Category == 4 )
                    {
                        // Category 4 confirmations omit the level, matching the caption rule.
                        titleStr = targetTownObj.TownBuilding.Name + Singleton<TextManager>.I.Translate(Lang.TOWN_CONFIRM_PIKUP);
                    }
                    else
                    {
                        titleStr = targetTownObj.TownBuilding.Name + "\nLv " + targetTownObj.UserTownBuilding.Level + Singleton<TextManager>.I.Translate(Lang.TOWN_CONFIRM_PIKUP);
                    }

                    // Only Yes acts: it flags the object through SetReqKeep and opens the town
                    // menu dialog; No does nothing.
                    Singleton<UIManager>.I.UIDialog.ShowYesNo(titleStr, () =>
                    {
                        targetTownObj.SetReqKeep();
                        UI_TownMenuDialog.Create();
                    },
                    () =>
                    {
                        // いいえの場合
                    });
                    break;

                case "Btn_ChangeName":
                    // スタジアム名を変更


                    UI_InputDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_InputDialog>(ResourceInfo.UI.TownDialog.CreateTownChangeStadiumNameDialog(), true);
                    // The input is pre-filled with the current stadium name. An empty entry falls
                    // back to the old name, and the rename request is still sent with it.
                    dialog.SetData( "スタジアム名変更", targetTownObj.UserTownBuilding.StadiumName, (string input_text) =>
                        {
                            input_text.Trim();
                            if ( string.IsNullOrEmpty(input_text) )
                            {
                                input_text = targetTownObj.UserTownBuilding.StadiumName;
                            }

                            // When SetReqChangeName calls back with the updated building record,
                            // the caption and the instance copy's user record are updated, then a
                            // notice is shown whose OK closes the input dialog.
                            targetTownObj.SetReqChangeName(input_text, (UserTownBuildingModel.Param userTownBuilding) =>
                                {
                                    TransformExtender.GetTargetTransformEq(transform, "Caption").GetComponentInChildren<UnityEngine.UI.Text>().text = userTownBuilding.StadiumName;
                                    mTargetTownObj.UserTownBuilding = userTownBuilding;

                                    Singleton<UIManager>.I.UIDialog.Show("スタジアム名を変更しました", () =>
                                    {
                                        // 小画面を閉じる
                                        dialog.Close();
                                    }, null);
                                }
                            );
                        }
                    );
                    dialog.Open();
                    break;

                case "Btn_Lvup":
                    // レベルアップ判定
                    // 人数とレベルは大丈夫かチェック
                    if (mTownScr.IsLevelupOk(targetTownObj) == false)
                    {
                        // Level and count rules are checked first; a failure shows
                        // TOWN_ERROR_NO_CLUB_LEVEL with the required level and aborts.
                        int requireLevel = mTownScr.GetRequireLevel(targetTownObj);

                        titleStr = Singleton<TextManager>.I.Translate(Lang.TOWN_ERROR_NO_CLUB_LEVEL, requireLevel);
                        Singleton<UIManager>.I.UIDialog.Show(titleStr, () =>
                                {

                                }, null);

                        return;
                    }

                    // Next a free worker slot from GetFreeCarpenterNum must exist; zero or fewer
                    // aborts with a message.
                    if ( mTownScr.GetFreeCarpenterNum(false) <= 0 )
                    {
                        titleStr = Singleton<TextManager>.I.Translate(Lang.TOWN_ERROR_NO_KOUJI_NUM);
                        Singleton<UIManager>.I.UIDialog.Show(titleStr, () =>
                                {

                                }, null);

                        return;
                    }


                    // 素材を確認
                    if (mTownScr.LvupLastCheck(targetTownObj))
                    {

                        // Once LvupLastCheck passes, gold-only buildings go straight to
                        // SetReqLevelUpByDia with an empty completion callback; others continue
                        // through BuildItemLastCheck on the instance copy.
                        if (targetTownObj.TownBuilding.LevelUpGoldOnly == 1)
                        {
                            targetTownObj.SetReqLevelUpByDia(this,
                                () =>
                                {

                                }
                                );
                        }
                        else
                        {
                            mTownScr.BuildItemLastCheck(mTargetTownObj);
                        }
                    }
                    break;

                default: break;
            }
        }

        /// <summary>
        /// Asks for confirmation with TOWN_COMBINATION_MSG; only Yes runs DoCombination.
        /// </summary>
        public void OnClickCombinationButton()
        {
            // 合成を確認
            string titleStr = Singleton<TextManager>.I.Translate(Lang.TOWN_COMBINATION_MSG);
            Singleton<UIManager>.I.UIDialog.ShowYesNo(titleStr, () =>
            {
                DoCombination();
            },
            null);
        }

        /// <summary>
        /// Sends the combination: gets the combination data for the target's master id, has the
        /// Town script pick the user buildings to consume and posts the request. In the callback it
        /// plays the combination demo if the Town script still exists, then closes this dialog.
        /// With no static target nothing happens.
        /// </summary>
        public void DoCombination()
        {
            if (targetTownObj != null)
            {
                // 合成のやり方
                // 必要な建物数。レベル分。必要な素材を取得。
                Town.CombinationBuildingData combinationData = mTownScr.GetCombinationData(targetTownObj.TownBuilding.Id);
                List<long> listSendBuildings = mTownScr.GetCombinationTargetBuildings(targetTownObj.UserTownBuilding.Id, combinationData);

                // 送る
                mTownScr.SendReqCombination(combinationData.param.Id, listSendBuildings, (combinationUserTownBulding) =>
                     {
                         // おわり
                         if (mTownScr != null)
                         {
                             mTownScr.CallDemoCombination(listSendBuildings, combinationData, combinationUserTownBulding);
                         }

                         Close();
                     }
                     );
            }
        }


        /// <summary>
        /// Tells the user they lack diamonds and, on OK, opens the shop dialog, with 3D touch input
        /// blocked in the meantime. When the shop closes, the user model is fetched again and the
        /// Carrent number is refreshed with ext.Gold clamped to 0..999999.
        /// </summary>
        public void ShowBuyDiaDialog()
        {
            mTownScr.Set3dNoTouch(true, 0.1f, false);

            string title = Singleton<TextManager>.I.Translate(Lang.TOWN_ERROR_NO_DIA);
            Singleton<UIManager>.I.UIDialog.Show(title, () =>
                {
                    // ダイアへ遷移。
                    UI_ShopDiamondDialog pdialog = Singleton<UIManager>.I.CreateDialog<UI_ShopDiamondDialog>(ResourceInfo.UI.ShopDialog.CreateShopDiamondDialog(), true);
                    // The close handler is attached before Open, so it is in place before the shop
                    // dialog can close.
                    pdialog.onClose += () =>
                        {
                            // UserModelのIDに変更あるかもしれないので。
                            UserModelCache.I.Get((UserModel.Param model) =>
                            {
                                mTownScr.mUser = model;

                                GameObject costGo = TransformExtender.GetTargetTransformEq(transform, "Cost").gameObject;
                                GameObject carrentGo = TransformExtender.GetTargetTransformEq(costGo.transform, "Carrent").gameObject;
                                UI_SpriteNum spriteNum = carrentGo.GetComponent<UI_SpriteNum>();
                                spriteNum.Value = Mathf.Clamp(model.ext.Gold, 0, 999999);
                            }, false);


                            // This runs right after the fetch is issued, not inside its callback,
                            // so touch returns without waiting for the new user model.
                            mTownScr.Set3dNoTouch(false, 0.1f, false);
                        };

                    pdialog.Open();
                },
                null);
        }
        #endregion

        /// <summary>
        /// タウンオブジェクトの、情報を表示
        /// </summary>
        public static void Create(TownObj targetTownObj, UI_TownObjInfoDialog.Mode mode)
        {
            // Any open dialog is closed first, so this one replaces whatever was showing.
            UI_DialogAbstract current_dialog = Singleton<UIManager>.I.GetCurrentDialog();
            if (current_dialog != null)
            {
                Singleton<UIManager>.I.CloseAllDialog();
            }

            // The statics must be set before CreateDialog, because the new instance's Awake reads
            // them to choose its target and mode.
            UI_TownObjInfoDialog.targetTownObj = targetTownObj;
            UI_TownObjInfoDialog.mode = mode;

            Singleton<UIManager>.I.CreateDialog<UI_TownObjInfoDialog>(ResourceInfo.UI.TownDialog.CreateTownObjInfoDialog(), true);
        }
    }
}
