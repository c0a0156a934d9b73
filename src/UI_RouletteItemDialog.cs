/*
 * Lists roulette prizes by cloning a hidden template under a root object. Init first adds prizes
 * grouped by a fixed order of item types. It then adds the prizes of any other type in list order.
 * In both passes, a prize whose items equal those of an already added prize is skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using static Rou;
using System;
using Soccer.UI.Dialog;

/// <summary>
/// 景品タグの一覧表示のダイアログ
/// </summary>
public class UI_RouletteItemDialog : UI_DialogAbstract
{
    #region メンバ変数

    [SerializeField] private GameObject prizeRootGo;
    [SerializeField] private GameObject prizeSrcGo;

    #endregion

    #region メソッド

    override public void Open()
    {
    }

    override public void Close()
    {
        // GameObjectを削除する
        Destroy(this.gameObject);
    }

    public void Init(List<RouletteInfo.Prize> listPrize)
    {
        List<RouletteInfo.Prize> listSortPrize = new List<RouletteInfo.Prize>();

        listSortPrize.Sort(CompareByItemType);

        // Group order is itemType 5 first, then 6, 2 and 99. For example, types [2,5,7,5] with
        // distinct items are added as 5, 5, 2, and then 7 in the second pass.
        int[] arItemType = { 5, 6, 2, 99 };

        // カテゴリ、ID順に並び替える
        for (int iType = 0; iType < arItemType.Length; ++iType)
        {
            for (int iPrize = 0; iPrize < listPrize.Count; ++iPrize)
            {
                RouletteInfo.Prize prize = listPrize[iPrize];
                if (prize.itemType != arItemType[iType])
                {
                    continue;
                }

                // object.Equals compares the two prizes' items values. A prize is therefore
                // skipped if its items equal those of an added prize, even when its type differs.
                RouletteInfo.Prize ret = listSortPrize.Find(delegate(RouletteInfo.Prize tar)
                {
                    return object.Equals(tar.items, listPrize[iPrize].items);
                });

                if (ret != null)
                {
                    continue;
                }

                AddPrize(prize);
                listSortPrize.Add(prize);
            }
        }

        // This pass adds prizes whose type is not in arItemType. Prizes already added in the
        // grouped pass are in listSortPrize and are skipped here.
        for (int iPrize = 0; iPrize < listPrize.Count; ++iPrize)
        {
            RouletteInfo.Prize ret = listSortPrize.Find(delegate(RouletteInfo.Prize tar)
            {
                return object.Equals(tar.items, listPrize[iPrize].items);
            });

            if (ret != null)
            {
                continue;
            }

            AddPrize(listPrize[iPrize]);
            listSortPrize.Add(listPrize[iPrize]);
        }
    }

    private static int CompareByItemType(RouletteInfo.Prize lhs, RouletteInfo.Prize rhs)
    {
        return rhs.itemType - lhs.itemType;
    }

    private void AddPrize(RouletteInfo.Prize prize)
    {
        GameObject prizeGo = Instantiate(prizeSrcGo);
        UI_RoulettePrize uiPrize = prizeGo.GetComponent<UI_RoulettePrize>();
        uiPrize.SetPrize(prize);
        prizeGo.SetActive(true);
        prizeGo.transform.SetParent(prizeRootGo.transform);
        // SetParent keeps the world scale by default, so the local scale is reset to 1 after
        // parenting.
        prizeGo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    /// <summary>
    /// 閉じるボタン押下
    /// </summary>
    public void OnButtonClose()
    {
        Close();
    }

    #endregion
}
