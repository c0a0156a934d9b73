/*
 * Builds the scrollable list of town buildings that the player can pick to place. It has two
 * modes, chosen by the static buildType that Create sets before the dialog is instantiated. In
 * store mode it lists kept buildings, with identical building/level pairs merged into one row that
 * shows a count. It also clears their new flags on the server and hides categories switched off in
 * visibility flags that last across openings. In other modes it lists buildable entries of the
 * current category in priority order. Pressing a row's button stores a TownObjBuildData in
 * UI_TownBuildLastCheckDialog.buildTarget, closes this dialog and opens that confirmation dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Soccer.Common;
using Soccer.Common.Util;
using Soccer.UIScene;
using Soccer;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{

    /// <summary>
    /// UI_タウン_建物設置のスクリプト
    /// </summary>
    public class UI_TownBuildSelectDialog : UI_TownDialog
    {
        /// <summary>
        /// Values start at 1 and are compared with a building's Category, so Category - 1 indexes
        /// the visibility flags; the four values below STORE (1 to 4) each get one flag.
        /// </summary>
        public enum BuildType
        {
            TOWN_OBJ = 1,
            STADIUM,            
            PRACTICE,
            DECORATION,
            STORE,
        }

        /// <summary>
        /// Pairs a buildable entry with the Priority of its building master so
        /// GetSortedBuidlableParams can order the entries.
        /// </summary>
        public class BuildableModelSortData
        {
            public int priority;
            public TownBuildableModelAbstract.Param buildable;
        }
        /// <summary>
        /// One store row: every kept building with the same buildingId and level, where
        /// userBuildingId and param come from the first instance met and num counts all instances.
        /// </summary>
        public class KeepBuildingMergeData
        {
            public long userBuildingId;
            public long buildingId;
            public int priority;
            public int level;
            public int num;
            public UserTownBuildingModel.Param param;
        }

        /// <summary>
        /// Template row, cloned once per list entry by AddList and AddListFromStore.
        /// </summary>
        [SerializeField]
        private GameObject listItemSrcGo;

        /// <summary>
        /// Parent of the rows; its children are destroyed before each rebuild.
        /// </summary>
        [SerializeField]
        private GameObject listItemEntryTargetGo;

        /// <summary>
        /// Visibility flags for this instance, one per category 1 to 4 at index Category - 1; it
        /// stays null outside store mode.
        /// </summary>
        private List<bool> mVisibleSettings = null;

        /// <summary>
        /// Returns the same list instance, so any change made through it is what OnFilterStoredList
        /// reads on its next call.
        /// </summary>
        public List<bool> visibleSettings { get { return mVisibleSettings; } }

        /// <summary>
        /// Static so Create can set it before Awake runs on the new instance; the parameterless
        /// Create reuses the last value.
        /// </summary>
        static public BuildType buildType = BuildType.TOWN_OBJ;

        /// <summary>
        /// Static copy of the flags that outlives the dialog; Awake seeds each new instance from
        /// it, and OnFilterStoredList writes back into it.
        /// </summary>
        private static List<bool> visibleSettingsStore = null;

        /// <summary>
        /// Selection handed to the confirmation dialog through its static buildTarget.
        /// </summary>
        private TownObjBuildData mBuildTarget = null;

        /// <summary>
        /// Open
        /// </summary>
        public override void Open()
        {

        }


        /// <summary>
        /// Close
        /// </summary>
        public override void Close()
        {
            base.Close();
        }

        /// <summary>
        /// OnBackButton
        /// </summary>
        public override void OnBackButton()
        {
            // Back goes to the build menu dialog.
            UI_TownBuildMenuDialog.Create();
        }

        /// <summary>
        /// Awake
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            mVisibleSettings = null;


            //初期化
            for (int i = 0; i < listItemEntryTargetGo.transform.childCount; ++i)
            {
                // Destroy is deferred to the end of the frame, so childCount and GetChild(i) stay
                // valid while this loop runs.
                Destroy(listItemEntryTargetGo.transform.GetChild(i).gameObject);
            }

            // Store mode: kept buildings, filtered by category.
            if (buildType == BuildType.STORE)
            {
                int cnt = 0;

                mVisibleSettings = new List<bool>();

                // Runs for i = 1 to 4, giving four flags; cnt walks visibleSettingsStore from
                // index 0 in step with it.
                for (int i = (int)BuildType.TOWN_OBJ; i < (int)BuildType.STORE; ++i)
                {
                    if (visibleSettingsStore != null)
                    {
                        mVisibleSettings.Add(visibleSettingsStore[cnt]);
                        cnt++;
                    }
                    else
                    {
                        mVisibleSettings.Add(true);
                    }
                }

                // On the first store opening every category starts visible; later openings copy
                // the stored flags above.
                if (visibleSettingsStore == null)
                {
                    visibleSettingsStore = new List<bool>();
                    for (int i = (int)BuildType.TOWN_OBJ; i < (int)BuildType.STORE; ++i)
                    {
                        visibleSettingsStore.Add(true);
                    }
                }

                //リストアップ
                List<UserTownBuildingModel.Param> paramList = mTownScr.GetKeepedBuilding();
                Dictionary<long, KeepBuildingMergeData> KeepBuildings = GetMargeSameKeepBuildings(paramList);

                List<long> newResetIdList = new List<long>();
                // Collects every kept building still flagged new and clears the flag on the local
                // param object.
                foreach (UserTownBuildingModel.Param param in paramList)
                {
                    if (param.IsNew > 0)
                    {
                        newResetIdList.Add(param.Id);
                        param.IsNew = 0;
                    }
                }

                // The server is only called when at least one building was new, and all of their
                // ids go in one request.
                if (newResetIdList.Count > 0)
                {
                    // Success does nothing, and the last two arguments are passed as null.
                    Soccer.Common.AjaxTownController.RemoveNewMark.Action
                    (
                        newResetIdList,
                        (success) =>
                        {

                        },
                        null,
                        null
                    );
                }

                // Builds the rows; this also copies mVisibleSettings into visibleSettingsStore,
                // which must already hold at least four entries, as ensured above.
                OnFilterStoredList();
            }
            else
            {
                //倉庫以外であれば
                TransformTool.GetTargetTransformEquals(this.gameObject.transform, "ButtonFilter").gameObject.SetActive(false);

                //フィルター前提データ
                List<TownBuildableModelAbstract.Param> sortedList = GetSortedBuidlableParams(mTownScr.mBuildableParam);
                // Entries come in priority order; an entry is skipped when BuildFirstLevel is 0,
                // when its building's Category differs from buildType, or when its BuildingId is
                // 1.
                foreach (TownBuildableModelAbstract.Param param in sortedList)
                {
                    //closedであれば飛ばす。
                    if (param.BuildFirstLevel == 0) { continue; }

                    //typeが違うのであれば飛ばす
                    if ((BuildType)mTownScr.GetBuildingParam(param.BuildingId).Category != buildType) { continue; }

                    //村役場設置は飛ばす
                    if (param.BuildingId == 1) { continue; }

                    AddList(param);
                }
            }

        }

        /// <summary>
        /// Wraps each buildable entry with its building's Priority, sorts, then unwraps, so the
        /// returned list holds the same entries ordered by ascending priority.
        /// </summary>
        private List<TownBuildableModelAbstract.Param> GetSortedBuidlableParams(List<TownBuildableModelAbstract.Param> listBuildable)
        {
            List<BuildableModelSortData> list = new List<BuildableModelSortData>();
            foreach (TownBuildableModelAbstract.Param param in listBuildable)
            {
                TownBuildingModelAbstract.Param bdParam = mTownScr.GetBuildingParam(param.BuildingId);
                BuildableModelSortData data = new BuildableModelSortData();
                data.priority = bdParam.Priority;
                data.buildable = param;
                list.Add(data);
            }
            // The sort by building id runs first and the sort by priority runs last, so priority
            // decides the final order.
            list.Sort(SortByBuildingId);
            list.Sort(SortByPriority);

            List<TownBuildableModelAbstract.Param> result = new List<TownBuildableModelAbstract.Param>();
            foreach (BuildableModelSortData data in list)
            {
                result.Add(data.buildable);
            }
            return result;
        }

        /// <summary>
        /// Rebuilds the store rows from current data. It saves the flags to the static copy,
        /// destroys the old rows, and re-reads and merges the kept buildings. It then adds one row
        /// per group whose category flag is on. Only valid in store mode, since mVisibleSettings is
        /// null otherwise.
        /// </summary>
        public void OnFilterStoredList()
        {
            //初期化
            for (int i = 0; i < mVisibleSettings.Count; ++i)
            {
                visibleSettingsStore[i] = mVisibleSettings[i];
            }
            for (int i = 0; i < listItemEntryTargetGo.transform.childCount; ++i)
            {
                Destroy(listItemEntryTargetGo.transform.GetChild(i).gameObject);
            }

            //リストアップ
            List<UserTownBuildingModel.Param> paramList = mTownScr.GetKeepedBuilding();
            Dictionary<long, KeepBuildingMergeData> KeepBuildings = GetMargeSameKeepBuildings(paramList);

            foreach (KeyValuePair<long, KeepBuildingMergeData> data in KeepBuildings)
            {
                //フィルターをおこなっている場所は飛ばす
                int catNum = mTownScr.GetBuildingParam((int)data.Value.buildingId).Category - 1;

                if (!mVisibleSettings[catNum]) { continue; }

                // The row shows the first instance's data with the group's count as the keep
                // number.
                AddListFromStore(data.Value.param, data.Value.num);
            }
        }

        /// <summary>
        /// Groups kept buildings by (BuildingId, Level) and keys each group by its first instance's
        /// Id. Example: ids 100, 101 and 102 of building 7 at level 2 and id 103 at level 3 give
        /// key 100 with num 3 and key 103 with num 1. The groups are then sorted and the dictionary
        /// is refilled in that order for OnFilterStoredList to enumerate.
        /// </summary>
        public Dictionary<long, KeepBuildingMergeData> GetMargeSameKeepBuildings(List<UserTownBuildingModel.Param> listKeepBuilding)
        {
            Dictionary<long, KeepBuildingMergeData> mergedList = new Dictionary<long, KeepBuildingMergeData>();

            //同じ種類のものを集約する。
            foreach (UserTownBuildingModel.Param param in listKeepBuilding)
            {
                bool isContinue = false;
                // Scans every group per building, so the cost grows with the product of the two
                // counts; since each (id, level) pair has one group, at most one match is found.
                foreach (KeyValuePair<long, KeepBuildingMergeData> merged in mergedList)
                {
                    if (merged.Value.buildingId == param.BuildingId && merged.Value.level == param.Level)
                    {
                        merged.Value.num++;
                        isContinue = true;
                    }
                }
                if (isContinue)
                {
                    continue;
                }

                TownBuildingModelAbstract.Param bdParam = mTownScr.GetBuildingParam(param.BuildingId);

                KeepBuildingMergeData dat = new KeepBuildingMergeData();
                dat.userBuildingId = param.Id;
                dat.buildingId = param.BuildingId;
                dat.priority = bdParam.Priority;
                dat.level = param.Level;
                dat.num = 1;
                dat.param = param;

                mergedList.Add(param.Id, dat);
            }

            //優先度での表示切替を行う。
            //本来優先度の引き出しが正しくないが、処理上の都合でここで揃える
            List<KeepBuildingMergeData> tempList = new List<KeepBuildingMergeData>();
            foreach (KeyValuePair<long, KeepBuildingMergeData> merged in mergedList)
            {
                tempList.Add(merged.Value);
            }

            // Sorted by building id, then level, then priority; the last sort, by priority, sets
            // the final order.
            tempList.Sort(SortByBuildingId);

            tempList.Sort(SortByLevel);

            tempList.Sort(SortByPriority);

            // Cleared and refilled so the dictionary is built again in the sorted order.
            mergedList.Clear();
            foreach (KeepBuildingMergeData merged in tempList)
            {
                mergedList.Add(merged.userBuildingId, merged);
            }
            return mergedList;
        }

        private static int SortByPriority(KeepBuildingMergeData lhs, KeepBuildingMergeData rhs)
        {
            // Ascending: a lower priority value comes first.
            return lhs.priority - rhs.priority;
        }
        private static int SortByPriority(BuildableModelSortData lhs, BuildableModelSortData rhs)
        {
            return lhs.priority - rhs.priority;
        }

        private static int SortByBuildingId(KeepBuildingMergeData lhs, KeepBuildingMergeData rhs)
        {
            // buildingId is long, so the difference is computed as long and cast to int.
            return (int)(lhs.buildingId - rhs.buildingId);
        }
        private static int SortByBuildingId(BuildableModelSortData lhs, BuildableModelSortData rhs)
        {
            return lhs.buildable.BuildingId - rhs.buildable.BuildingId;
        }

        private static int SortByLevel(KeepBuildingMergeData lhs, KeepBuildingMergeData rhs)
        {
            // Operands reversed, so higher levels come first.
            return rhs.level - lhs.level;
        }



        /// <summary>
        /// Fills one store row: name, description, the level as "Lv N" (hidden for DECORATION), the
        /// keep count, the new badge and the icon. The three build-level labels are hidden here,
        /// and the button passes the kept instance's Id.
        /// </summary>
        private void AddListFromStore(UserTownBuildingModel.Param param, int keepCount = 1)
        {
            TownBuildingModelAbstract.Param bdParam = mTownScr.GetBuildingParam(param.BuildingId);

            GameObject baseChild = Instantiate<GameObject>(listItemSrcGo);

            TransformTool.SetParent(listItemEntryTargetGo, baseChild);
            baseChild.transform.localScale = new Vector3(1, 1, 1);

            //建物名称
            TransformTool.GetTargetTransformEquals(baseChild.transform, "TextName").gameObject.GetComponent<Text>().text = bdParam.Name;

            //建物説明
            TransformTool.GetTargetTransformEquals(baseChild.transform, "TextInfo").gameObject.GetComponent<Text>().text = bdParam.Description;

            //建築ボタンゲームオブジェクト
            Button buildButton = TransformTool.GetTargetTransformEquals(baseChild.transform, "Btn_Build").gameObject.GetComponentInChildren<Button>();

            TransformTool.GetTargetTransformEquals(baseChild.transform, "LabelLevel").gameObject.SetActive(false);
            TransformTool.GetTargetTransformEquals(baseChild.transform, "LabeltBuild").gameObject.SetActive(false);
            TransformTool.GetTargetTransformEquals(baseChild.transform, "TextBuildLevel").gameObject.SetActive(false);

            Text buildNumText = TransformTool.GetTargetTransformEquals(baseChild.transform, "TextBuildNum").gameObject.GetComponent<Text>();
            buildNumText.text = "Lv " + param.Level;
            if (bdParam.Category == (int)BuildType.DECORATION)
            {
                buildNumText.gameObject.SetActive(false);
            }

            Text keepNumText = TransformTool.GetTargetTransformEquals(baseChild.transform, "TextKeepNum").gameObject.GetComponent<Text>();
            keepNumText.gameObject.SetActive(true);
            // Example: keepCount 3 gives the translated keep-count label, a space, then "3".
            keepNumText.text = TextManager.I.Translate(Lang.TOWN_KEEP_COUNT) + " " + keepCount;

            TransformTool.GetTargetTransformEquals(baseChild.transform, "New").gameObject.SetActive((param.IsNew > 0));

            //画像
            Image img = baseChild.transform.GetTargetTransformEq("ImageIcon").gameObject.GetComponent<Image>();
            // The icon uses the model of the kept instance's own level.
            TownBuildingLevelModel.Param tbdParam = mTownScr.GetBuildingLevelParam(param.BuildingId, param.Level);
            string modelName = mTownScr.GetTownModelLoadParam(tbdParam.ModelId).Path;
            string buildingIconPath = string.Empty;

            buildingIconPath = ResourceInfo.Town.BuildingIcon(modelName).path;

            // The image stays hidden until the texture arrives. The callback checks img because
            // the row may have been destroyed by a refilter before loading ends.
            img.enabled = false;
            Tex2DCache.I.GetAB(buildingIconPath, (Texture2D tex) =>
            {
                if (img != null && tex != null)
                {
                    img.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                    img.enabled = true;
                }
            });

            // Clears listeners from earlier runtime adds on the clone before this row's handler is
            // attached.
            buildButton.onClick.RemoveAllListeners();
            buildButton.onClick.AddListener(() =>
            {
                OnBuildingButton(param.BuildingId, param.Id);
            });
        }

        /// <summary>
        /// Fills one buildable row. remainNum is the entry's BuildingNum minus the count already
        /// built, and the row shows "built/max". Example: BuildingNum 3 with 3 built gives
        /// remainNum 0, so "3/3" turns red and the button is disabled; with 2 built, the button
        /// opens placement.
        /// </summary>
        private void AddList(TownBuildableModelAbstract.Param param)
        {
            TownBuildingModelAbstract.Param bdParam = mTownScr.GetBuildingParam(param.BuildingId);

            int buildingSum = mTownScr.GetBuildCount(param.BuildingId);

            int remainNum = param.BuildingNum - buildingSum;
            GameObject baseChild = Instantiate<GameObject>(listItemSrcGo);
            TransformTool.SetParent(listItemEntryTargetGo, baseChild);
            baseChild.transform.localScale = new Vector3(1, 1, 1);

            //建物名称
            TransformTool.GetTargetTransformEquals(baseChild.transform, "TextName").gameObject.GetComponent<Text>().text = bdParam.Name;

            //建物説明
            TransformTool.GetTargetTransformEquals(baseChild.transform, "TextInfo").gameObject.GetComponent<Text>().text = bdParam.Description;

            //建築ボタンゲームオブジェクト
            Button buildButton = TransformTool.GetTargetTransformEquals(baseChild.transform, "Btn_Build").gameObject.GetComponentInChildren<Button>();

            //建物レベル
            TransformTool.GetTargetTransformEquals(baseChild.transform, "TextBuildLevel").gameObject.GetComponent<Text>().text = "" + param.BuildFirstLevel;

            //建物の数
            Text buildNum = TransformTool.GetTargetTransformEquals(baseChild.transform, "TextBuildNum").gameObject.GetComponent<Text>();
            buildNum.text = buildingSum + "/" + param.BuildingNum;

            //画像
            Image img = baseChild.transform.GetTargetTransformEq("ImageIcon").gameObject.GetComponent<Image>();
            // Buildable rows always show the level 1 model's icon.
            TownBuildingLevelModel.Param tbdParam = mTownScr.GetBuildingLevelParam(param.BuildingId, 1);
            string modelName = mTownScr.GetTownModelLoadParam(tbdParam.ModelId).Path;
            string buildingIconPath = String.Empty;

            buildingIconPath = ResourceInfo.Town.BuildingIcon(modelName).path;

            img.enabled = false;
            Tex2DCache.I.GetAB(buildingIconPath, (Texture2D tex) =>
            {
                if (img != null && tex != null)
                {
                    img.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                    img.enabled = true;
                }
            });

            if (0 < remainNum)
            {
                buildButton.onClick.AddListener(() =>
                {
                    // -1 is passed as keepUserBuildingId for a new build, where store rows pass
                    // the kept instance's Id.
                    OnBuildingButton(param.BuildingId, -1);
                });
            }
            else
            {
                buildButton.interactable = false;
                buildNum.color = Color.red;
            }
        }

        /// <summary>
        /// 戻るボタンが押された時
        /// </summary>
        public void OnClickBackButton()
        {
            UI_TownBuildMenuDialog.Create();
        }


        /// <summary>
        /// OnClicButton
        /// </summary>
        public void OnClickButton(UnityEngine.Object button)
        {
            // Only the filter button is handled here; it opens the visibility dialog with this
            // dialog passed in.
            switch (button.name)
            {
                case "ButtonFilter":
                    UI_TownVisibleSettingDialog.Create(this);
                    break;
            }
        }

        /// <summary>
        /// 建物ボタンが押された時
        /// </summary>
        public void OnBuildingButton(int buildingId, long keepUserBuildingId)
        {
            // Builds the selection from the pressed row.
            mBuildTarget = new TownObjBuildData();
            mBuildTarget.buildingId = buildingId;
            mBuildTarget.keepUserBuildingId = keepUserBuildingId;

            //毎回ボタンデータを取得すると、どの建築物選択しているかわからないので、ここで取得する
            if (mBuildTarget != null)
            {
                SoundUtil.I.CallSound("se_sys_001");
                // The static target is set before the confirmation dialog is created.
                UI_TownBuildLastCheckDialog.buildTarget = mBuildTarget;
                // Closes whichever dialog UIManager reports as current, then opens the
                // confirmation dialog.
                UIManager.I.GetCurrentDialog().Close();
                UIManager.I.CreateDialog<UI_TownBuildLastCheckDialog>(ResourceInfo.UI.TownDialog.CreateTownBuildLastCheckDialog());
            }
        }


        /// <summary>
        /// UULabel Delegate
        /// </summary>
        public void OnClickListItem(UnityEngine.Object button)
        {
            // Reset so a button name that matches no case leaves nothing selected and opens no
            // dialog.
            mBuildTarget = null;
            switch (button.name)
            {
                // These three fixed button names map to building ids 5, 10 and 11 as new builds
                // (-1); Btn_Back only returns to the menu.
                case "Btn_BI_Build_n0":

                    mBuildTarget = new TownObjBuildData();
                    mBuildTarget.keepUserBuildingId = -1;
                    mBuildTarget.buildingId = 5;
                    break;

                case "Btn_BI_Build_n1":
                    mBuildTarget = new TownObjBuildData();
                    mBuildTarget.keepUserBuildingId = -1;
                    mBuildTarget.buildingId = 10;
                    break;
                case "Btn_BI_Build_n2":
                    mBuildTarget = new TownObjBuildData();
                    mBuildTarget.keepUserBuildingId = -1;
                    mBuildTarget.buildingId = 11;
                    break;

                case "Btn_Back":
                    OnBackButton();
                    break;
            }
            //毎回ボタンデータを取得すると、どの建築物選択しているかわからないので、ここで取得する

            if (mBuildTarget != null)
            {
                SoundUtil.I.CallSound("se_sys_001");
                UI_TownBuildLastCheckDialog.buildTarget = mBuildTarget;
                UIManager.I.GetCurrentDialog().Close();
                UIManager.I.CreateDialog<UI_TownBuildLastCheckDialog>(ResourceInfo.UI.TownDialog.CreateTownBuildLastCheckDialog());
            }
        }

        /// <summary>
        /// Closes every open dialog, then records type in the static buildType before
        /// instantiating, because Awake reads it during creation.
        /// </summary>
        public static UI_TownBuildSelectDialog Create(BuildType type)
        {
            // ダイアログを親から全削除
            UI_DialogAbstract currDialog = UIManager.I.GetCurrentDialog();
            if (currDialog != null)
            {
                UIManager.I.CloseAllDialog();
            }

            buildType = type;

            return UIManager.I.CreateDialog<UI_TownBuildSelectDialog>(ResourceInfo.UI.TownDialog.CreateTownBuildSelectDialog());
        }


        /// <summary>
        /// Reopens using the last buildType and sets the window caption that matches it; the
        /// caption is not set when creation returns null.
        /// </summary>
        public static void Create()
        {
            UI_TownBuildSelectDialog dialog = null;

            dialog = Create(buildType);

            if (dialog != null)
            {
                switch (buildType)
                {
                    case BuildType.TOWN_OBJ:
                        dialog.GetComponent<UI_DialogWindowController>().CaptionText = "タウン施設";
                        break;
                    case BuildType.STADIUM:
                        dialog.GetComponent<UI_DialogWindowController>().CaptionText = "スタジアム";
                        break;
                    case BuildType.PRACTICE:
                        dialog.GetComponent<UI_DialogWindowController>().CaptionText = "選手強化施設";
                        break;
                    case BuildType.STORE:
                        dialog.GetComponent<UI_DialogWindowController>().CaptionText = "倉庫";
                        break;
                    case BuildType.DECORATION:
                        dialog.GetComponent<UI_DialogWindowController>().CaptionText = "デコレーション";
                        break;
                    default:
                        break;
                }
            }
        }



    }
}
