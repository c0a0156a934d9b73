/*
 * Plays a run of full-screen reward reveals over a result screen. SetUpAndShow first gathers one
 * 3D model type for the trophy and for each present type it finds, loads them all through the
 * asset bundle manager, and waits for the load callback. It then swaps the main result panel for
 * the reward panel. The trophy is shown first, then each present in list order, each waiting for
 * the player's OK. Cards that carry card and person details go to the card panel and everything
 * else goes to the other panel, and the main panel returns at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Soccer.Common;

public class UI_ResultBigReward : MonoBehaviour
{
    [SerializeField]
    private RectTransform m_MainResultPanel;
    [SerializeField]
    private RectTransform m_BigRewardPanel;
    [SerializeField]
    private UI_ResultBigReward_CardPanel m_CardPanel;
    [SerializeField]
    private UI_ResultBigReward_OtherPanel m_OtherPanel;

    private void Awake()
    {
        m_BigRewardPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Must be run as a coroutine, and presents must not be null because it is enumerated several
    /// times below.
    /// </summary>
    public IEnumerator SetUpAndShow(List<UserPresentModel.Param> presents, TrophyModelAbstract.Param trophy)
    {
        // Holds one entry per model type, not per present. For example, three Gold presents add
        // GetDiamond once. The Gold to GetDiamond and Money to GetGold pairing matches the model
        // types that the other panel's SetData picks.
        var list = new List<ModelUIManager.ModelUIDataFromAssetBundle>();
        if (trophy != null)
        {
            list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.GetTrophy));
        }
        if (presents.Where(p => p.Type == UserPresentModel.PresentType.Card).Any())
        {
            list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.GetCard));
        }
        if (presents.Where(p => p.Type == UserPresentModel.PresentType.Gold).Any())
        {
            list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.GetDiamond));
        }
        if (presents.Where(p => p.Type == UserPresentModel.PresentType.Money).Any())
        {
            list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.GetGold));
        }
        if (presents.Where(p => p.Type == UserPresentModel.PresentType.Item).Any())
        {
            list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.GetItem));
        }
        if (presents.Where(p => p.Type == UserPresentModel.PresentType.Spirit).Any())
        {
            list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.GetSpirits));
        }
        if (presents.Where(p => p.Type == UserPresentModel.PresentType.GachaTicket).Any())
        {
            list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.GetTicket));
        }
        if (presents.Where(p => p.Type == UserPresentModel.PresentType.TownBuilding).Any())
        {
            list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.GetTown));
        }
        // If there is no trophy and no present of the eight types above, nothing is shown, even
        // when presents holds entries of other types.
        if (list.Count == 0)
        {
            yield break;
        }
        // The collect init, append and load must run in this order so the load covers the appended
        // model bundles.
        AssetBundleManager.I.LoadCollectInit();
        ModelUIManager.I.AddAssetBundlesLoadCollectAppend(list);
        // The callback flips this flag, and the loop polls it once per frame. If the callback
        // never fires, the coroutine waits forever.
        var isInit = false;
        AssetBundleManager.I.LoadCollectLoad((ptrs) =>
        {
            isInit = true;
        });
        while (!isInit)
        {
            yield return null;
        }

        SetBigRewardActive(true);
        if (trophy != null)
        {
            // The panel is activated before its animation runs because that animation starts a
            // coroutine on the panel itself.
            m_OtherPanel.gameObject.SetActive(true);
            m_OtherPanel.SetData(trophy);

            yield return StartCoroutine(m_OtherPanel.ShowAnim(true));
            m_OtherPanel.gameObject.SetActive(false);
        }

        foreach (var present in presents)
        {
            // A Card present that lacks card or person details falls to the other panel, which
            // uses ValueId as the card id for its image.
            if (present.Type == UserPresentModel.PresentType.Card
                && present.presentDetail.Card != null
                && present.presentDetail.Person != null)
            {
                m_CardPanel.gameObject.SetActive(true);
                m_CardPanel.SetData(present.ResultText, present.presentDetail.Card, present.presentDetail.Person);

                yield return StartCoroutine(m_CardPanel.StartAnim());
                m_CardPanel.gameObject.SetActive(false);
            }
            else
            {
                m_OtherPanel.gameObject.SetActive(true);
                m_OtherPanel.SetData(
                    present.ResultText, present.Type, present.ValueId, present.Name, present.Amount,
                    present.presentDetail.TownBuilding);
                
                yield return StartCoroutine(m_OtherPanel.ShowAnim(false));
                m_OtherPanel.gameObject.SetActive(false);
            }
        }

        SetBigRewardActive(false);
    }

    /// <summary>
    /// The two panels are always set to opposite states, so exactly one of them is visible.
    /// </summary>
    public void SetBigRewardActive(bool isShowBigReward)
    {
        m_MainResultPanel.gameObject.SetActive(!isShowBigReward);
        m_BigRewardPanel.gameObject.SetActive(isShowBigReward);
    }
}
