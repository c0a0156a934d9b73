/*
 * Plays the reward animation that shows the result of a town building combination, then removes
 * itself. Show stores the callback and starts DoBuildGetEffect. SetUpAndShow loads one fixed asset
 * bundle set, waiting frame by frame until the load callback fires. It then shows the other-reward
 * panel filled from the building's master data and waits for its animation to finish. After that
 * the dialog destroys its game object and invokes the callback once.
 */
using System;
using Soccer.Common;
using Soccer.Common.Util;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// UI_タウン_建物合成結果のスクリプト
    /// </summary>
    public class UI_TownCombinationResultDialog : UI_TownDialog
    {
        /// <summary>
        /// Root of the reward presentation; hidden in Awake and shown only while the animation
        /// runs.
        /// </summary>
        [SerializeField]
        private RectTransform   mContents;      //!< コンテンツ.

        /// <summary>
        /// その他報酬パネル.
        /// </summary>
        [SerializeField]
        UI_ResultBigReward_OtherPanel mOtherPanel;

        /// <summary>
        /// Set by Show and invoked once by DoBuildGetEffect after Close.
        /// </summary>
        private System.Action mResultCb;

        protected override void Awake()
        {
            base.Awake();
            mContents.gameObject.SetActive(false);
        }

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
            // ダイアログをけす
            UnityEngine.Object.Destroy(gameObject);
        }

        public IEnumerator SetUpAndShow(int townBuildingId)
        {
            // 新しく読み込むものだけロード
            List<ModelUIManager.ModelUIDataFromAssetBundle> loadList = new List<ModelUIManager.ModelUIDataFromAssetBundle>();
            
            loadList.Add(
                new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.GetTown, 1, 0, 1)
            );

            if (0 < loadList.Count)
            {
                AssetBundleManager.I.LoadCollectInit();
                ModelUIManager.I.AddAssetBundlesLoadCollectAppend(loadList);
                bool isInit = false;
                AssetBundleManager.I.LoadCollectLoad(
                    (BundlePointers ptrs) =>
                    {
                        isInit = true;
                    }
                );

                // Polls once per frame until the load callback sets isInit.
                while (isInit == false)
                {
                    yield return null;
                }
            }

            SetBigRewardActive(true);
            TownBuildingModelAbstract.Param townBuilding = mTownScr.GetBuildingParam(townBuildingId);

            mOtherPanel.gameObject.SetActive(true);
            // Filled with building data for townBuildingId and a count of 1.
            mOtherPanel.SetData("合成完了！", UserPresentModel.PresentType.TownBuilding, townBuildingId, townBuilding.Name, 1, townBuilding);

            // Waits for the panel's animation to end before hiding it.
            yield return StartCoroutine(mOtherPanel.ShowAnim(false));
            mOtherPanel.gameObject.SetActive(false);

            SetBigRewardActive(false);
        }

        public IEnumerator DoBuildGetEffect(int buildingId)
        {
            yield return StartCoroutine(SetUpAndShow(buildingId));
            // Destroy is deferred to the end of the frame, so the callback below still runs.
            Close();
            Soccer.Common.Util.Action.CallOnce(ref mResultCb);
        }

        public void Show(int buildingId, System.Action onResult)
        {
            mResultCb = onResult;
            StartCoroutine(DoBuildGetEffect(buildingId));
        }
        /// <summary>
        /// 大演出の表示を切り替え.
        /// </summary>
        /// <param name="isShowBigReward"></param>
        public void SetBigRewardActive(bool isShowBigReward)
        {
            mContents.gameObject.SetActive(isShowBigReward);
        }
    }
}
