/*
 * Town info panel: Awake reads the town bonus and writes the player, follow, revenue and area
 * labels. OnClickButton routes by the clicked object's name to bonus details for FW, MF, DF or GK,
 * to club selection, or to the stadium selector. The selector is built from the town's stadium
 * buildings and calls back into OnChangeStadium or CancelOnChangeStadium. A confirmed change is
 * sent to the server, and on success the town's home stadium ID is updated and a message is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.UIScene;

namespace Soccer.UI.Dialog
{
    public class UI_TownInfoDialog : UI_TownDialog

    {
        /// <summary>
        /// Read once in Awake and passed to the bonus detail dialogs; it is never refreshed while
        /// this dialog is open.
        /// </summary>
        private Town.TownBonusInfo mBonusInfo;
        private bool mIsInPushButton = false;
        private UI_SelectStadiumDialog mSelectStadiumDialog = null;

        public override void Open()
        {
        }

        public override void Close()
        {
            base.Close();
        }
        /// <summary>
        /// Opens the town menu, then destroys this dialog through the base Close.
        /// </summary>
        public override void OnBackButton()
        {
            UI_TownMenuDialog.Create();

            Close();
        }

        protected override void Awake()
        {
            base.Awake();

            mIsInPushButton = false;

            // Needs mTownScr, which base.Awake finds by the name "TownBase".
            mBonusInfo = mTownScr.GetTownBonus();

            //人材
            gameObject.transform.GetTargetTransformEq("InfoPlayerMax").GetComponentInChildren<Text>().text = "" + mBonusInfo.personUpCount;
            //ファン
            gameObject.transform.GetTargetTransformEq("InfoFollowMax").GetComponentInChildren<Text>().text = "" + mBonusInfo.followUpCount;
            //収入UP
            gameObject.transform.GetTargetTransformEq("InfoRevenueMax").GetComponentInChildren<Text>().text = "" + mBonusInfo.maxAddMoney;
            //エリア
            gameObject.transform.GetTargetTransformEq("InfoArea").GetComponentInChildren<Text>().text = "" + mTownScr.mTownHome.Name;
        }

        public void OnClickButton(Object button)
        {
            // Names with no matching case are ignored; the stadium case plays no tap sound.
            switch (button.name)
            {
            case "BtnFw":
                SoundUtil.I.CallSysSE_Tap();
                UI_TownBonusInfoDialog.Create(TownObj.TownEffectPosition.TOWN_EFFECT_POSITION_FW, mBonusInfo);
                break;
            case "BtnMf":
                SoundUtil.I.CallSysSE_Tap();
                UI_TownBonusInfoDialog.Create(TownObj.TownEffectPosition.TOWN_EFFECT_POSITION_MF, mBonusInfo);
                break;
            case "BtnDf":
                SoundUtil.I.CallSysSE_Tap();
                UI_TownBonusInfoDialog.Create(TownObj.TownEffectPosition.TOWN_EFFECT_POSITION_DF, mBonusInfo);
                break;
            case "BtnGk":
                SoundUtil.I.CallSysSE_Tap();
                UI_TownBonusInfoDialog.Create(TownObj.TownEffectPosition.TOWN_EFFECT_POSITION_GK, mBonusInfo);
                break;
            case "BtnChangeArea":
                SoundUtil.I.CallSysSE_Tap();
                UI_TownClubSelectDialog.Create();
                break;
            case "Stadium":
                CreateStadiumDialog();
                break;
            default:
                break;
            }
        }

        public void OnChangeStadium(long userTownBuildingId)
        {
            if (mIsInPushButton == true)
            {
                return;
            }
            mIsInPushButton = false;

            // The selector is closed before the request, so it is gone whether the update succeeds
            // or fails.
            if (mSelectStadiumDialog != null)
            {
                mSelectStadiumDialog.Close();
                mSelectStadiumDialog = null;
            }

            AjaxDeckController.UpdateStadium.Action(
            userTownBuildingId,
            (model) =>
            {
                if (mTownScr != null)
                {
                    // The local home stadium ID changes only after the server accepts the update.
                    mTownScr.mHomeStadiumUserBuildingId = userTownBuildingId;
                }

                UIManager.I.UIDialog.Show("スタジアムを変更しました", null);
            },
            (error) =>
            {
                UIManager.I.UIDialog.Show(error, () => { });
            });
        }

        public void CancelOnChangeStadium()
        {
            if (mIsInPushButton == true)
            {
                return;
            }
            mIsInPushButton = false;

            if (mSelectStadiumDialog != null)
            {
                mSelectStadiumDialog.Close();
                mSelectStadiumDialog = null;
            }
        }

        public void CreateStadiumDialog()
        {
            var list = mTownScr.GetUserTownBuildingStadium();
            mSelectStadiumDialog = UIManager.I.CreateDialog<UI_SelectStadiumDialog>(ResourceInfo.UI.Common.CreateSelectStadiumDialog(), true);
            // stadiumLevel is the model level plus one, so model level 0 shows as level 1;
            // typeName is the name with that word removed.
            var stadiumList = new System.Collections.Generic.List<StadiumData>();
            foreach (var item in list)
            {
                var stadium = new StadiumData()
                {
                    id = item.Id,
                    stadiumId = mTownScr.GetBuildingParam(item.BuildingId).StadiumId,
                    stadiumLevel = mTownScr.GetUserTownModelLevel(item.BuildingId, item.Level) + 1,
                    name = item.StadiumName,
                    typeName = item.StadiumName.Replace("スタジアム", string.Empty)
                };
                stadiumList.Add(stadium);

                //スタジアムのIDが取得できていない場合は、これが初めての変更なので、取得したデータをテンポラリに保存しておく。
                if (mTownScr.mHomeStadiumUserBuildingId == -1)
                {
                    mTownScr.mHomeStadiumUserBuildingId = item.Id;
                }
            }
            // Callbacks are set before Open, and Init receives the current home stadium ID to mark
            // the selection.
            mSelectStadiumDialog.SetCallback(OnChangeStadium, CancelOnChangeStadium);
            mSelectStadiumDialog.Open();
            mSelectStadiumDialog.Init(stadiumList, mTownScr.mHomeStadiumUserBuildingId);
        }

        public static void Create()
        {
            var curDialog = UIManager.I.GetCurrentDialog();

            if (curDialog != null)
            {
                // Every open dialog is closed first, so the info dialog opens alone; its Awake
                // then fills the labels.
                UIManager.I.CloseAllDialog();
            }
            UIManager.I.CreateDialog<UI_TownInfoDialog>(ResourceInfo.UI.TownDialog.CreateTownInfoDialog(), true);
        }
    }
}
