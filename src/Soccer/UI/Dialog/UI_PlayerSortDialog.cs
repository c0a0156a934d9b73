/*
 * Lets the player choose a sort key, a sort direction and five filters (club, position, rarity,
 * season, action skill) for a player list. All edits go to a working SortData that Init builds.
 * Each filter button opens a selection dialog seeded with the current flags. That dialog's OK
 * callback writes the returned flags back, and CheckFilterStatus then refreshes the summary
 * labels. Confirm saves the working data, hands it to onConfirmSort and closes without firing
 * onBack, while Back and Close fire onBack instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using Soccer;
using Soccer.Common;
using Soccer.Common.Util;
using DG.Tweening;

namespace Soccer.UI.Dialog
{
    public class UI_PlayerSortDialog : UI_DialogAbstract
    {
        // ソート項目
        public enum SORT_TYPE
        {
            /// <summary>
            /// GET starts at 1, so sort_type values are one-based and SetSortType and GetSortTypeId
            /// subtract 1 to get a list index. Reordering members shifts those indices, so the
            /// order of mSortTypeList must follow this enum.
            /// </summary>
            GET = 1,       // 入手順
            LEVEL,        // レベル
            RARITY,       // レアリティ
            LIMIT_OVER,   // 限界突破
            TOTAL,        // 総合力
            OFFENSE,       // オフェンス
            DEFENSE,       // ディフェンス
            TECHNIQUE,     // テクニック
            SPEED,         // スピード
            POWER,         // パワー
            STAMINA,       // スタミナ
            ACTIONSKILL,   // アクションスキル
        };


        // ソートデータ
        private Soccer.UIScene.SortData mSortData;

        // ソート項目配列
        [SerializeField]
        private List<GameObject> mSortTypeList;
        // 昇順表示配列 0に昇順,1に降順
        [SerializeField]
        private List<GameObject> mAscendingList;

        // ダイアログのコールバックイベント
        public System.Action onBack;
        // 絞り込みイベント
        public System.Action<Soccer.UIScene.SortData> onConfirmSort;

        /// <summary>
        /// These five labels are written only by CheckFilterStatus, which runs at the end of Init
        /// and after each filter dialog's OK.
        /// </summary>
        [SerializeField]
        private Text mClubFilter;
        [SerializeField]
        private Text mPositionFilter;
        [SerializeField]
        private Text mRarityFilter;
        [SerializeField]
        private Text mYearFilter;
        [SerializeField]
        private Text mSkillFilter;

        /// <summary>
        /// Cursor objects that SetSortType and SetAscending move onto the anchored position of the
        /// chosen option.
        /// </summary>
        [SerializeField]
        private GameObject mSelectSort;
        [SerializeField]
        private GameObject mSelectAscend;

        // クラブ一覧
        private List<string> mClubList;
        // クラブのIDリスト
        private List<int> mClubIdList;
        // 使用可否のリスト
        private List<bool> mUseClubList;

        /// <summary>
        /// Teams keyed by id. CheckFilterStatus looks up the name of the single enabled club here
        /// by slot index, so each key must equal its team's Value.Id.
        /// </summary>
        public Dictionary<int, TeamModel.Param> mTeamList;

        /// <summary>
        /// One flag per rarity tier, indexed like is_show_list_rarity. The rarity filter offers
        /// only tiers flagged true, and the loops read five entries.
        /// </summary>
        public bool[] mRarityExistList;
        
        /// <summary>
        /// 要素のソートタイプを取得する
        /// </summary>
        public static int GetSortTypeId (UIScene.SortData sort_data)
        {
            // With no data, this falls back to LIMIT_OVER - 2, that is 4 - 2 = 2, the same
            // zero-based index that a sort_type of 3 (RARITY) would give.
            if(sort_data == null)
            {
                return (int)UI_PlayerSortDialog.SORT_TYPE.LIMIT_OVER - 2;
            }

            // Converts the one-based sort_type to a zero-based index; for example, TOTAL (5) gives
            // 4.
            return sort_data.sort_type - 1;
        }

        /// <summary>
        /// ソートタイプの名前を取得する
        /// </summary>
        public static string GetSortName(UIScene.SortData sort_data)
        {
            if (sort_data == null)
            {
                return string.Empty;
            }

            // The cast accepts any int, so values outside 1 to 12 reach the default label.
            switch((SORT_TYPE)sort_data.sort_type)
            {
                case SORT_TYPE.GET:
                    return "入手順";

                case SORT_TYPE.LEVEL:
                    return "レベル";

                case SORT_TYPE.RARITY:
                    return "レアリティ";

                case SORT_TYPE.LIMIT_OVER:
                    return "限界突破";

                case SORT_TYPE.TOTAL:
                    return "総合力";

                case SORT_TYPE.OFFENSE:
                    return "オフェンス";

                case SORT_TYPE.DEFENSE:
                    return "ディフェンス";

                case SORT_TYPE.TECHNIQUE:
                    return "テクニック";

                case SORT_TYPE.SPEED:
                    return "スピード";

                case SORT_TYPE.POWER:
                    return "パワー";

                case SORT_TYPE.STAMINA:
                    return "スタミナ";

                case SORT_TYPE.ACTIONSKILL:
                    return "アクションスキル";

                default:
                    return "未定義";
            }
        }

        // ダイアログ開く時の処理
        public override void Open()
        {
        }

        // ダイアログ閉じる時の処理
        public override void Close()
        {
            // The parameterless close always runs the close event, so Back and any outside Close
            // call notify onBack.
            Close(true);
        }

        /// <summary>
        /// ダイアログ閉じる
        /// </summary>
        /// <param name="isRunCloseEvent">閉じる時のイベント実行有無</param>
        public void Close(bool isRunCloseEvent)
        {
            // イベントの受渡し
            if (isRunCloseEvent)
            {
                Soccer.Common.Util.Action.CallOnce(ref onBack);
            }

            // The dialog is destroyed whether or not the event ran.
            Destroy(gameObject);
        }


        /// <summary>
        /// 生成時の初期設定
        /// </summary>
        /// <param name="data">ソートの現在の情報</param>
        /// <param name="team_list">現在このコインで見ることのできるクラブの一覧</param>
        public void Init(UIScene.SortData data, Dictionary<int, TeamModel.Param> team_list, bool[] rarity_list)
        {
            // The working SortData is built from data with the SortData constructor. Filter and
            // sort edits go to this instance, which Confirm saves and passes out.
            mSortData = new Soccer.UIScene.SortData(data);
            mTeamList = team_list;
            mRarityExistList = rarity_list;

            // クラブ絞り込みで使用するリストの生成
            mUseClubList = new List<bool>();
            mClubList = new List<string>();
            mClubIdList = new List<int>();
            // One use flag per is_show_list slot, all false until a listed team or the trailing
            // other slot claims it. CheckFilterStatus ignores slots left false.
            for (int i = 0; i < mSortData.is_show_list.Count; i++)
            {
                mUseClubList.Add(false);
            }
            // チームリストを入れつつ存在チェック
            foreach (var team in mTeamList)
            {
                // The last is_show_list slot is reserved for other, so only teams whose Id is
                // below Count - 1 are listed. For example, with Count 10, Ids 0 to 8 are kept and
                // Id 9 or higher is skipped.
                if (mSortData.is_show_list.Count - 1 > team.Value.Id)
                {
                    // mClubList and mClubIdList stay parallel: name i shown in the filter dialog
                    // maps back to slot mClubIdList[i].
                    mClubList.Add(team.Value.Name);
                    mClubIdList.Add(team.Value.Id);
                    mUseClubList[team.Value.Id] = true;
                }
            }
            // その他フィルタ一覧へ追加
            mClubList.Add("その他");
            mClubIdList.Add(mSortData.is_show_list.Count - 1);
            mUseClubList[mSortData.is_show_list.Count - 1] = true;

            CheckFilterStatus();

            // Cursor placement is left to DelayInit.
            StartCoroutine(DelayInit());
        }

        private IEnumerator DelayInit()
        {
            // Waits one frame, then snaps both cursors to the stored sort key and direction
            // without tweening.
            yield return null;

            SetSortType(false);
            SetAscending(false);
        }

        public void OnButtonBack()
        {
            Close();
        }

        public void OnButtonConfirm()
        {
            // Saves the working data and passes it to onConfirmSort, then closes with false so
            // onBack does not also fire.
            mSortData.SaveSortData();

            Soccer.Common.Util.Action.CallOnce(ref onConfirmSort, mSortData);

            Close(false);
        }

        public void OnButtonFilterClub()
        {
            // The selection dialog receives names, current flags and ids in matching order. Its OK
            // result comes back in the same order.
            UI_SelectFilterListDialog data = UIManager.I.CreateDialog<UI_SelectFilterListDialog>(ResourceInfo.UI.DeckStatusDialog.CreateSelectFilterListDialog(), true);

            List<bool> preset = new List<bool>();
            for (int i = 0; i < mClubIdList.Count; i++)
            {
                // Every id in mClubIdList is below Count by construction in Init, so preset gets
                // one entry per listed club.
                if(mClubIdList[i] < mSortData.is_show_list.Count)
                    preset.Add(mSortData.is_show_list[mClubIdList[i]]);
            }

            data.Init(mClubList, preset, mClubIdList);
            data.onOK = OnButtonFilterOKClub;
            data.Open();
        }

        public void OnButtonFilterPosition()
        {
            UI_SelectFilterListPositionDialog data = UIManager.I.CreateDialog<UI_SelectFilterListPositionDialog>(ResourceInfo.UI.DeckStatusDialog.CreateSelectFilterListPositionDialog(), true);

            List<bool> preset = new List<bool>();
            // Position flags are read in FW, MF, DF, GK order, matching the labels in
            // CheckFilterStatus.
            for (int i = 0; i < 4; i++)
            {
                preset.Add(mSortData.is_show_list_pos[i]);
            }

            data.Init(preset);
            data.onOK = OnButtonFilterOKPosition;
            data.Open();
        }

        public void OnButtonFilterRarity()
        {
            UI_SelectFilterListRarityDialog data = UIManager.I.CreateDialog<UI_SelectFilterListRarityDialog>(ResourceInfo.UI.DeckStatusDialog.CreateSelectFilterListRarityDialog(), true);

            List<bool> preset = new List<bool>();
            // Only rarities flagged in mRarityExistList are offered, so preset is compacted. For
            // example, exist [F,T,T,F,T] gives a three-entry preset taken from tiers 1, 2 and 4.
            for (int i = 0; i < 5; i++)
            {
                if (mRarityExistList[i])
                {
                    preset.Add(mSortData.is_show_list_rarity[i]);
                }
            }

            // The dialog receives the existence flags before Init so they accompany the compacted
            // preset.
            data.ClearPresetList(mRarityExistList);
            data.Init(preset);
            data.onOK = OnButtonFilterOKRarity;
            data.Open();
        }

        public void OnButtonFilterYear()
        {
            UI_SelectFilterListYearDialog data = UIManager.I.CreateDialog<UI_SelectFilterListYearDialog>(ResourceInfo.UI.DeckStatusDialog.CreateSelectFilterListYearDialog(), true);

            List<bool> preset = new List<bool>();
            // One flag per entry of SortData.YearData.
            for (int i = 0; i < UIScene.SortData.YearData.Count; i++)
            {
                preset.Add(mSortData.is_show_list_year[i]);
            }

            data.Init(preset);
            data.onOK = OnButtonFilterOKYear;
            data.Open();
        }

        public void OnButtonFilterSkill()
        {
            UI_SelectFilterListSkillDialog data = UIManager.I.CreateDialog<UI_SelectFilterListSkillDialog>(ResourceInfo.UI.DeckStatusDialog.CreateSelectFilterListSkillDialog(), true);

            List<bool> preset = new List<bool>();
            // Seven action skill flags, all passed in index order.
            for (int i = 0; i < 7; i++)
            {
                preset.Add(mSortData.is_show_list_skill[i]);
            }

            data.Init(preset);
            data.onOK = OnButtonFilterOKSkill;
            data.Open();
        }

        public void OnButtonFilterOKClub(List<bool> ret_list)
        {
            // Result i goes to club slot mClubIdList[i], so ret_list must keep the order given to
            // the dialog.
            for (int i = 0; i < ret_list.Count; i++)
            {
                mSortData.is_show_list[mClubIdList[i]] = ret_list[i];
            }

            CheckFilterStatus();
        }

        public void OnButtonFilterOKPosition(List<bool> ret_list)
        {
            for (int i = 0; i < ret_list.Count; i++)
            {
                mSortData.is_show_list_pos[i] = ret_list[i];
            }

            CheckFilterStatus();
        }

        public void OnButtonFilterOKRarity(List<bool> ret_list)
        {
            int cnt = 0;
            // Expands the compacted result. Tiers that do not exist are forced true so they cannot
            // make the label custom, and cnt walks ret_list for the shown tiers. For example,
            // exist [F,T,T,F,T] with ret [T,F,T] yields [T,T,F,T,T].
            for (int i = 0; i < mSortData.is_show_list_rarity.Count; i++)
            {
                if (!mRarityExistList[i])
                {
                    mSortData.is_show_list_rarity[i] = true;
                }
                else 
                {
                    mSortData.is_show_list_rarity[i] = ret_list[cnt];
                    ++cnt;
                }
            }

            CheckFilterStatus();
        }

        public void OnButtonFilterOKYear(List<bool> ret_list)
        {
            for (int i = 0; i < ret_list.Count; i++)
            {
                mSortData.is_show_list_year[i] = ret_list[i];
            }

            CheckFilterStatus();
        }

        public void OnButtonFilterOKSkill(List<bool> ret_list)
        {
            for (int i = 0; i < ret_list.Count; i++)
            {
                mSortData.is_show_list_skill[i] = ret_list[i];
            }

            CheckFilterStatus();
        }

        /// <summary>
        /// Rebuilds all five summary labels from mSortData. Each section shows its all text when
        /// every flag is set, and otherwise a specific value or a custom label.
        /// </summary>
        public void CheckFilterStatus()
        {
            //-- All Clubs
            bool allClub = true;
            int enableClubNum = 0;
            int enableClubId = 0;
            // Only slots marked in mUseClubList count. enableClubId keeps the last enabled slot,
            // which is used only when exactly one slot is enabled.
            for (int i = 0; i < mSortData.is_show_list.Count; i++)
            {
                if (mUseClubList[i])
                {
                    if (!mSortData.is_show_list[i])
                    {
                        allClub = false;
                    }
                    else
                    {
                        enableClubNum++;
                        enableClubId = i;
                    }
                }
            }
            if (allClub)
            {
                mClubFilter.text = "全てのクラブを表示";
            }
            else if (enableClubNum == 1)
            {
                // A single enabled slot is either a team, named through mTeamList, or the last
                // slot, shown as other. With no slot enabled, the custom label is shown.
                if (enableClubId != mUseClubList.Count - 1)
                {
                    mClubFilter.text = mTeamList[enableClubId].Name;
                }
                else
                {
                    mClubFilter.text = "その他";
                }
            }
            else
            {
                mClubFilter.text = "カスタム設定";
            }

            //-- All Position
            bool allPos = true;
            string sPosition = string.Empty;
            List<string> posArr = new List<string>()
            {
                "FW",
                "MF",
                "DF",
                "GK"
            };
            // Joins the enabled positions with slashes; for example, FW and DF on gives FW/DF.
            // With none on, the label becomes empty.
            for (int i = 0; i < 4; i++)
            {
                if (!mSortData.is_show_list_pos[i])
                {
                    allPos = false;
                }
                else
                {
                    if (!string.IsNullOrEmpty(sPosition))
                    {
                        sPosition += "/";
                    }

                    sPosition += posArr[i];
                }
            }
            if (allPos)
            {
                mPositionFilter.text = "全てのポジションを表示";
            }
            else
            {
                mPositionFilter.text = sPosition;
            }

            //-- All Rarity
            bool allRarity = true;
            string sRarity = string.Empty;
            List<string> rarityArr = new List<string>()
            {
                "★",
                "★★",
                "★★★",
                "★★★★",
                "★★★★★",
                "★★★★★★",
            };
            // Reads the first five rarity flags. After a rarity OK, tiers that do not exist hold
            // true, so only offered tiers can turn the label custom.
            for (int i = 0; i < 5; i++)
            {
                if (!mSortData.is_show_list_rarity[i])
                {
                    allRarity = false;
                }
                else
                {
                    if (!string.IsNullOrEmpty(sRarity))
                    {
                        sRarity += "/";
                    }

                    sRarity += rarityArr[i];
                }
            }
            if (allRarity)
            {
                mRarityFilter.text = "全てのレアリティを表示";
            }
            else
            {
                mRarityFilter.text = "カスタム表示";
            }

            // ALL Year
            bool allYear = true;
            string sYear = string.Empty;
            List<string> yearArr = new List<string>() 
            {
                "2015",
                "2016",
                "その他",
            };
            // Three season flags, labelled in yearArr order and joined with slashes like
            // positions.
            for (int i = 0; i < 3; i++)
            {
                if (!mSortData.is_show_list_year[i])
                {
                    allYear = false;
                }
                else
                {
                    if (!string.IsNullOrEmpty(sYear))
                    {
                        sYear += "/";
                    }

                    sYear += yearArr[i];
                }
            }
            if (allYear)
            {
                mYearFilter.text = "全てのシーズンを表示";
            }
            else
            {
                mYearFilter.text = sYear;
            }

            //-- All Action
            bool allSkill = true;
            string sSkill = string.Empty;
            // Stops at the first disabled skill flag, since the label shows only all or custom.
            for (int i = 0; i < 7; i++)
            {
                if (!mSortData.is_show_list_skill[i])
                {
                    allSkill = false;
                    break;
                }
            }
            if (allSkill)
            {
                mSkillFilter.text = "全てのアクションスキルを表示";
            }
            else
            {
                mSkillFilter.text = "カスタム設定";
            }
        }

        // ソートタイプをセットする
        public void OnButtonSortType(int type)
        {
            // type is a one-based SORT_TYPE value. SetSortType indexes mSortTypeList with type -
            // 1, so type must be between 1 and the list's length.
            mSortData.sort_type = type;
            SetSortType(true);
        }

        // 昇順or降順をセットする
        public void OnButtonAscend(bool is_up)
        {
            // true selects entry 0 of mAscendingList and false selects entry 1.
            mSortData.is_ascending = is_up;
            SetAscending(true);
        }


        // ソートタイプのカーソルオブジェクトをセットする
        private void SetSortType(bool is_move)
        {
            // The cursor takes the option's anchoredPosition as its own, which lines up only when
            // both share the same parent space.
            Vector2 pos = mSortTypeList[mSortData.sort_type - 1].GetComponent<RectTransform>().anchoredPosition;

            // Button presses tween over 0.5 seconds with OutCubic easing, while the first
            // placement snaps.
            if (is_move)
            {
                mSelectSort.GetComponent<RectTransform>().DOAnchorPos(pos, 0.5f).SetEase(Ease.OutCubic);
            }
            else
            {
                mSelectSort.GetComponent<RectTransform>().anchoredPosition = pos;
            }
        }

        // 昇順降順のカーソルオブジェクトをセットする
        private void SetAscending(bool is_move)
        {
            Vector2 pos;
            if (mSortData.is_ascending)
            {
                pos = mAscendingList[0].GetComponent<RectTransform>().anchoredPosition;
            }
            else
            {
                pos = mAscendingList[1].GetComponent<RectTransform>().anchoredPosition;
            }

            // Moves the direction cursor the same way: tweened on a press, snapped on first
            // placement.
            if (is_move)
            {
                mSelectAscend.GetComponent<RectTransform>().DOAnchorPos(pos, 0.5f).SetEase(Ease.OutCubic);
            }
            else
            {
                mSelectAscend.GetComponent<RectTransform>().anchoredPosition = pos;
            }
        }
    }
}
