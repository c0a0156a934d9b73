/*
 * Lists the player's selectable home locations and lets the player move the club to another one.
 * Awake makes one node per entry in mTownScr.mTownHomes and marks the node whose id matches the
 * current home as selected. Picking a node asks for yes/no confirmation before calling the
 * ChangeHome server action. On success the returned home becomes current and the selection marks
 * are redrawn; an error is shown in a dialog. Back returns to the town info dialog.
 */
using System;
using UnityEngine;
using Soccer.Common;
using Soccer.Common.Util;
using System.Collections.Generic;
using Soccer.UIScene;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// UI_タウン_所在地のスクリプト
    /// </summary>
    public class UI_TownClubSelectDialog : UI_TownDialog
    {
        /// <summary>
        /// Open
        /// </summary>
        public override void Open()
        {
            base.Open();

        }


        /// <summary>
        /// Close
        /// </summary>
        public override void Close()
        {
            base.Close();

        }

        /// <summary>
        /// Every node created in Awake, kept so the selection marks can be redrawn after a change.
        /// </summary>
        List<UI_TownLocationNode> mTownLocationNodeList;
        /// <summary>
        /// Id of the home currently marked as selected.
        /// </summary>
        int mSelectedLocationId;
        [SerializeField]
        GameObject mLocationButtonBase;
        [SerializeField]
        GameObject mLocationButtonListRoot;

        protected override void Awake()
        {
            base.Awake();
            mTownLocationNodeList = new List<UI_TownLocationNode>();
            // 所在地リストを作る
            var locations = CreateTownLocationData();
            // 現在の所在地
            mSelectedLocationId = mTownScr.mTownHome.Id;

            // The first location reuses the template object itself and the rest are cloned under
            // mLocationButtonListRoot; with no homes, the template is left untouched.
            for (int i = 0, size = locations.Count; i < size; i++)
            {
                // ボタン作る
                TownLocationData data = locations[i];
                GameObject tex;
                if(i == 0)
                {
                    tex = mLocationButtonBase;
                }
                else
                {
                    tex = this.InstantiateChild(mLocationButtonBase, mLocationButtonListRoot);
                }
                
                // リストにつめる
                UI_TownLocationNode uiNote = tex.GetComponent<UI_TownLocationNode>();
                uiNote.SetData(data.id, data.name);
                uiNote.onSelect = OnSelectLocationCallBack;
                // Only the node whose id equals the current home's id is marked.
                uiNote.SetSelected(data.id == mSelectedLocationId);
                mTownLocationNodeList.Add(uiNote);
            }
        }

        /// <summary>
        /// Copies id and name of each home in mTownScr.mTownHomes, in list order.
        /// </summary>
        public List<TownLocationData> CreateTownLocationData()
        {
            List<TownLocationData> locationDataList = new List<TownLocationData>();
            for (int i = 0, size = mTownScr.mTownHomes.Count; i < size; i++)
            {
                locationDataList.Add(new TownLocationData { id = mTownScr.mTownHomes[i].Id, name = mTownScr.mTownHomes[i].Name });
            }

            return locationDataList;
        }

        /// <summary>
        /// タウン画面を作成
        /// </summary>
        public static void Create()
        {
            // ダイアログを親から全削除
            UI_DialogAbstract currDialog = UIManager.I.GetCurrentDialog();
            // Closes all open dialogs first, so this dialog replaces them.
            if (currDialog != null)
            {
                UIManager.I.CloseAllDialog();
            }

            // ダイアログを生成
            UIManager.I.CreateDialog<UI_TownClubSelectDialog>(ResourceInfo.UI.TownDialog.CreateTownClubSelectDialog());
        }



        private void OnSelectLocationCallBack(int id)
        {

            //選択した場所の情報を取得
            HomeModelAbstract.Param param = mTownScr.mTownHomes.Find(m => m.Id == id);

            // The message includes the chosen home's name; choosing no does nothing.
            UIManager.I.UIDialog.ShowYesNo
            (
                "所在地を[" + param.Name + "]に変更します\nよろしいですか？",
                () =>
                {
                    Soccer.Common.AjaxTownController.ChangeHome.Action
                    (
                        id,
                        (Soccer.Common.AjaxTownController.ChangeHome.Model.Param success) =>
                        {
                            //IDのセット
                            mTownScr.mTownHome = success.home;

                            // The selection is taken from the home the server returned, not from
                            // the clicked id.
                            mSelectedLocationId = mTownScr.mTownHome.Id;

                            //選択はずしてマスク
                            foreach (UI_TownLocationNode locationNode in mTownLocationNodeList)
                            {
                                locationNode.SetSelected(locationNode.id == mSelectedLocationId);
                            }
                        },
                        (error) => { UIManager.I.UIDialog.Show(error); },
                        null
                    );
                },
                () => { }
            );
        }
        /// <summary>
        /// 戻るボタンが押されたときの処理
        /// </summary>
        public void OnButtonBack()
        {
            UI_TownInfoDialog.Create();
        }
    }
}
