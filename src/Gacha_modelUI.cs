/*
 * Manages the UI effects, the server-side draw and the asset bookkeeping of the gacha scene.
 * AppendModelUIAssetBundle adds rarity and rainbow model and effect entries to the open collect
 * batch, and ShowUIEffectSet and HideUIEffectSet show or clear them during reveals. DrawGacha
 * sends the draw request, unloads the last result's bundles, turns the reply into GachaResultData
 * and moves to GACHA_AB_INIT. The remaining methods look up skills, people, cabinets and tickets,
 * and load or unload card textures, characters, background and ball through the same batches.
 */
using UnityEngine;

using Soccer.Common;
using Soccer.UIScene;
using System.Collections.Generic;
using Soccer.UI.Dialog;

public partial class Gacha : MonoBehaviour
{
    /// <summary>
    /// Each manager gets entries only when its singleton exists; both lists join the collect batch
    /// that StepAbInit opened.
    /// </summary>
    public void AppendModelUIAssetBundle(GachaCabinetModel.Param cabinet)
    {
        var isMulti6 = this.HasMulti6Gacha(cabinet);

        #region ModelUI
        if (Singleton<ModelUIManager>.IsValid())
        {
            List<ModelUIManager.ModelUIDataFromAssetBundle> list = new List<ModelUIManager.ModelUIDataFromAssetBundle>();
            list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.Rare2, 1, 0,1));
            list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.Rare3, 1, 0,1));
            list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.Rare4, 1, 0,1));
            list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.Rare5, 1, 0,1));

            list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.Niji, 1, 0,1));
            list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.NijiHigh, 1,0,1));
            list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.NijiStar, 1, 0,1));

            list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.Nijicrys05, 1,0,1));
            ModelUIManager.I.AddAssetBundlesLoadCollectAppend(list);
        }
        #endregion
        #region EffectUI
        if (Singleton<EffectUIManager>.IsValid())
        {
            List<EffectUIManager.EffectUIDataFromAssetBundle> list = new List<EffectUIManager.EffectUIDataFromAssetBundle>();
            list.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.NijiB, 2));
            list.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.NijiF, 0));
            list.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.NijiHighB, 2));
            list.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.NijiHighF, 0));
            list.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.NijiStarB, 2));
            list.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.NijiStarF, 0));

            list.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.NijiCrys05b, 2));
            list.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.NijiCrys05f, 0));

            list.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.Rare2B, 2));
            list.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.Rare2F, 0));
            list.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.Rare3B, 2));
            list.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.Rare3F, 0));
            list.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.Rare4B, 2));
            list.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.Rare4F, 0));
            list.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.Rare5b, 2));
            list.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.Rare5f, 0));

            // 有料11連ガチャに対応する為、ロード数を11個にする
            list.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.Gac1F, 0, 0, 11));
            list.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.Gac1B, 2, 1, 11));
            list.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.Gac2F, 0, 0, 1));
            list.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.Gac2B, 2, 1, 1));
            list.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.Gac3B, 2, 1, 1));


            // The entries with count 6 are loaded only when HasMulti6Gacha finds a Type 2 gacha on
            // the cabinet.
            if (isMulti6)
            {
                list.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.Gac5Ren1F, 0, 0, 6));
                list.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.Gac5Ren1B, 2, 1, 6));
            }

            EffectUIManager.I.AddAssetBundlesLoadCollectAppend(list);
        } 
#endregion
    }

    /// <summary>
    /// Releases every object held by both managers, not only the ones added here.
    /// </summary>
    public void ReleaseUIEffect()
    {
        ModelUIManager.I.ReleaseObjectAll();
        EffectUIManager.I.ReleaseObjectAll();
    }

    /// <summary>
    /// Shows the front effect, then the model, then the back effect. The front slot takes each
    /// type's B effect and the back slot its F effect, while Rare5 and Nijicrys05 show only the
    /// model. A type that isn't listed shows NijiB in both slots.
    /// </summary>
    private void ShowUIEffectSet(Soccer.Common.ModelUIManager.ModelType type)
    {
        var frontEffect = EffectUIManager.EffectType.NijiB;
        var backEffect = EffectUIManager.EffectType.NijiB;

        bool isSkipEffect = false;
        bool isSkipBackEffect = false;

        // モデルは必ず出すので意識しなくていい
        switch (type)
        {
        case ModelUIManager.ModelType.Niji:
            frontEffect = EffectUIManager.EffectType.NijiB;
            backEffect = EffectUIManager.EffectType.NijiF;
            break;

        case ModelUIManager.ModelType.NijiHigh:
            frontEffect = EffectUIManager.EffectType.NijiHighB;
            backEffect = EffectUIManager.EffectType.NijiHighF;
            break;

        case ModelUIManager.ModelType.NijiStar:
            frontEffect = EffectUIManager.EffectType.NijiStarB;
            backEffect = EffectUIManager.EffectType.NijiStarF;
            break;

        case ModelUIManager.ModelType.Nijicrys05:
            isSkipEffect = true;
            isSkipBackEffect = true;
            break;

        case ModelUIManager.ModelType.Rare2:
            frontEffect = EffectUIManager.EffectType.Rare2B;
            backEffect = EffectUIManager.EffectType.Rare2F;
            break;

        case ModelUIManager.ModelType.Rare3:
            frontEffect = EffectUIManager.EffectType.Rare3B;
            backEffect = EffectUIManager.EffectType.Rare3F;
            break;

        case ModelUIManager.ModelType.Rare4:
            frontEffect = EffectUIManager.EffectType.Rare4B;
            backEffect = EffectUIManager.EffectType.Rare4F;
            break;

        case ModelUIManager.ModelType.Rare5:
            isSkipEffect = true;
            isSkipBackEffect = true;
            break;
        }
        if (isSkipEffect == false)
        {
            EffectUIManager.I.RequestShow(frontEffect);
        }
        ModelUIManager.I.RequestShow(type);

        if (isSkipBackEffect == false)
        {
            EffectUIManager.I.RequestShow(backEffect);
        }

    }

    /// <summary>
    /// Called before each reveal and at the end so the previous card's effects don't stay on
    /// screen.
    /// </summary>
    private void HideUIEffectSet()
    {
        EffectUIManager.I.RequestHideAll();
        ModelUIManager.I.RequestHideAll();
    }

    /// <summary>
    /// Linear search of the people sent with the last draw reply; returns null when the id is
    /// absent.
    /// </summary>
    public Soccer.Common.PersonCustomModel.Param GetGachaResultPerson(int personId)
    {
        foreach (var p in mGachaResultPersons)
        {
            if (p.Id == personId) return p;
        }
        return null;
    }

    public PersonCustomModel.Param GetCabinetPerson(GachaCabinetModel.Param cabinet, int personId)
    {
        foreach (var p in cabinet.persons)
        {
            if (p.Id == personId) return p;
        }
        return null;
    }

    #region 操作系
    // 1つの機のピックアップ選手はすでに持ってる
    // ガチャ機リストだけ持ってくる
    public List<GachaCabinetModel.Param> GetGachaCabinetAll()
    {
        return this.mListSortedGachaCabinets;
    }

    public GachaCabinetModel.Param GetSelectedCabinet()
    {
        var cabinet = GetTargetCabinet(mCurrCabinetId);
        return cabinet;
    }

    /// <summary>
    /// Only the first gacha's ticket id is used. The method returns the user tickets of that ticket
    /// type, or an empty list when the gacha has no known ticket.
    /// </summary>
    public List<UserGachaTicketModelAbstract.Param> GetSelectedCabinetTicket()
    {
        var list = new List<UserGachaTicketModelAbstract.Param>();
        var cabinet = this.GetSelectedCabinet();

        var gachaTicket = mDicGachaTickets.GetValueOrNull(cabinet.gachas[0].GachaTicketId);
        if (gachaTicket == null) {
            return list;
        }

        foreach (var ticket in mListUserGachaTickets) {
            if(gachaTicket.Id == ticket.TicketId) {
                list.Add(ticket);
            }
        }
        return list;
    }

    /// <summary>
    /// Removes only the first user ticket with the same Id; null or no match leaves the list
    /// unchanged.
    /// </summary>
    public void RemoveGachaTicket(UserGachaTicketModelAbstract.Param useUserTicket)
    {
        if (useUserTicket == null) { return; }
        int index = -1;
        for (int i = 0; i < mListUserGachaTickets.Count; i++) {
            var ticket = mListUserGachaTickets[i];
            if(ticket.Id == useUserTicket.Id) {
                index = i;
                break;
            }
        }
        if(index != -1) {
            mListUserGachaTickets.RemoveAt(index);
        }
    }


    /// <summary>
    /// Clears the draw flags so the next StepInit opens the select dialog. After the fade it closes
    /// the open dialog and reloads through AB_INIT.
    /// </summary>
    public void ChangeCabinet(int cabinetId)
    {
        mCurrCabinetId = cabinetId;
        mIsDrawCacha = false;
        mUseTicket = false;
        UIManager.I.UIFade.Out(() =>
        {
            var curDialog = UIManager.I.GetCurrentDialog();
            curDialog.Close();

            SetStep(MainStep.AB_INIT);
        }, 0.12f);
    }

    public void SetBkEffCameraActive(bool active)
    {
        mGachaBkEffCamGo.SetActive(active);
    }

    public void SetChrCameraActive(bool active)
    {
        mGachaChr3dCamGo.SetActive(active);
    }

    /// <summary>
    /// Forwards back to a result dialog anywhere in the scene and reports whether one was found.
    /// </summary>
    public bool OnBackButton()
    {
        var dlg = UnityEngine.Object.FindObjectOfType<UI_GachaResultDialog>();
        if(dlg != null) {
            dlg.OnButtonBack();

            return true;
        }
        return false;
    }
    #endregion
    #region レジェンド系
    // リザルト用のカードデータをもらう。
    // 多分プレハブとしてもらった思ったほうがいい。
    // =============================================================================

    private void LoadLegendCardsAB(
        List<Soccer.Common.CardModel.Param> cards,
        System.Action<Dictionary<int, GameObject>> onResult)
    {
        // Only cards with CardType 1 are queued. The callback maps each legend card id to its
        // bundle's first asset, kept as a prefab, and repeated ids are loaded once. onResult gets
        // the dictionary even when it is empty.
        var res = new Dictionary<int, GameObject>();
        var loadList = new List<BundleInfoModel.Param>();

        for (int i = 0; i < cards.Count; i++)
        {
            var card = cards[i];
            if (IsLegendCard(cards[i]) == false) continue;
            loadList.Add(AssetBundleManager.I.GetBundleInfoModel_CardLegend(card.Id));
        }

        AssetBundleManager.I.LoadCollectAppend(loadList, (result) =>
        {
            for (int i = 0; i < cards.Count; i++)
            {
                var card = cards[i];
                if (IsLegendCard(cards[i]) == false) continue;

                var url = AssetBundleManager.I.GetBundleInfoModel_CardLegend(card.Id).Path;

                if (res.ContainsKey(card.Id)) { continue; }

                var assets = result.results[url].LoadAll();
                var go = (GameObject)assets[0];

                res.Add(card.Id, go);
            }

            onResult.Invoke(res);
        }, false);
    }

    /// <summary>
    /// Same as LoadLegendCardsAB, except every legend card's bundle is looked up with the one fixed
    /// id in tarCardNo, so all legend card ids map to that single prefab.
    /// </summary>
    private void LoadLegendCardsABTest2(
        List<Soccer.Common.CardModel.Param> cards,
        System.Action<Dictionary<int, GameObject>> onResult)
    {
        var res = new Dictionary<int, GameObject>();
        int tarCardNo = 0;

        var loadList = new List<BundleInfoModel.Param>();

        for (int i = 0; i < cards.Count; i++)
        {
            var card = cards[i];
            if (IsLegendCard(card))
            {
                tarCardNo = 1787;
            }
            else
            {
                continue;
            }

            loadList.Add(AssetBundleManager.I.GetBundleInfoModel_CardLegend(tarCardNo));
        }

        tarCardNo = 0;

        AssetBundleManager.I.LoadCollectAppend(loadList, (result) =>
        {
            for (int i = 0; i < cards.Count; i++)
            {
                var card = cards[i];
                if (IsLegendCard(card))
                {
                    tarCardNo = 1787;
                }
                else
                {
                    continue;
                }

                var url = AssetBundleManager.I.GetBundleInfoModel_CardLegend(tarCardNo).Path;

                if (res.ContainsKey(card.Id)) { continue; }

                var assets = result.results[url].LoadAll();
                var go = (GameObject)assets[0];

                res.Add(card.Id, go);
            }

            onResult.Invoke(res);
        }, false);
    }

    /// <summary>
    /// Queues bundles from the fixed ids in testCardNo, one per card up to three, whatever the
    /// cards are. The callback then maps the first three cards' ids to those prefabs in order.
    /// </summary>
    private void LoadLegendCardsABTest(
        List<Soccer.Common.CardModel.Param> cards,
        System.Action<Dictionary<int, GameObject>> onResult)
    {
        var res = new Dictionary<int, GameObject>();
        int[] testCardNo = new int[]{1747, 1787, 1787};
        int cardIndex = 0;

        var loadList = new List<BundleInfoModel.Param>();

        for( int i = 0; i < cards.Count; i++)
        {
            var card = cards[i];
            if( cardIndex >= testCardNo.Length )
            {
                break;
            }
            loadList.Add ( AssetBundleManager.I.GetBundleInfoModel_CardLegend( testCardNo[cardIndex++] ) );
        }

        cardIndex = 0;

        AssetBundleManager.I.LoadCollectAppend(loadList, (result) =>
            {
                for( int i = 0; i < cards.Count; i++)
                {
                    var card = cards[i];
                    if( cardIndex >= testCardNo.Length )
                    {
                        break;
                    }
                    var url = AssetBundleManager.I.GetBundleInfoModel_CardLegend( testCardNo[cardIndex++] ).Path;

                    if (res.ContainsKey(card.Id)) { continue; }


                    var assets = result.results[url].LoadAll();
                    var go = (GameObject)assets[0];

                    res.Add(card.Id, go);
                }

                onResult.Invoke(res);
            }, false);
    }

    public Dictionary<int, GameObject> GetGachaLegendCardPrefabs()
    {
        return mDicLegendCardPrefabs;
    }

    /// <summary>
    /// Legend cabinets have ButtonId 101 to 199. As a side effect, 199 is rewritten to 2 on the
    /// shared cabinet object, so its button sprites then load with id 2.
    /// </summary>
    public bool IsLegendGacha(GachaCabinetModel.Param cabinet)
    {
        if (100 < cabinet.ButtonId && cabinet.ButtonId < 200)
        {
            if( cabinet.ButtonId == 199 ) {
                cabinet.ButtonId = 2;
            }
            return true;
        }

        return false;
    }
    #endregion

    /// <summary>
    /// Returns an empty string when the skill table is missing or lacks the id; the leader and
    /// action getters below follow the same rule.
    /// </summary>
    public string GetPassiveSkillName(int id)
    {
        if (mPassiveSkills == null)
        {
            return string.Empty;
        }

        if (mPassiveSkills.ContainsKey(id))
        {
            return mPassiveSkills[id].Name;
        }
        return string.Empty;
    }

    public string GetLeaderSkillName(int id)
    {
        if (mLeaderSkills == null)
        {
            return string.Empty;
        }

        if (mLeaderSkills.ContainsKey(id))
        {
            return mLeaderSkills[id].Name;
        }
        return string.Empty;
    }


    public string GetActionSkillName(int id)
    {
        if (mActionSkills == null)
        {
            return string.Empty;
        }

        if (mActionSkills.ContainsKey(id))
        {
            return mActionSkills[id].Name;
        }
        return string.Empty;
    }

    /// <summary>
    /// アクションスキルのリストを取得する
    /// </summary>
    /// <param name="card"></param>
    /// <returns></returns>
    public List<string> GetActionSkillNames(CardModelAbstract.Param card)
    {
        // An action skill listed in the dangle table expands into the names of all its SkillIdList
        // entries; any other id gives one name. mListActionSkillDangles must already be set by
        // InitGacha.
        List<string> names = new List<string>();
        if (card == null)
        {
            return names;
        }

        if (mListActionSkillDangles.ContainsKey(card.ActionSkillId)) {
            var actionSkillDangle = this.mListActionSkillDangles[card.ActionSkillId];
            if (actionSkillDangle != null) {
                for (int i = 0, max = actionSkillDangle.SkillIdList.Count; i < max; i++)
                {
                    names.Add(this.GetActionSkillName(actionSkillDangle.SkillIdList[i]));
                }
            }
        }
        else
        {
            names.Add(this.GetActionSkillName(card.ActionSkillId));
        }

        return names;
    }
    // ---------------------------------

    public void DrawGacha(GachaModelAbstract.Param gacha, int buttonId, bool useTicket = false, System.Action onSuccess = null, System.Action onError = null)
    {
        // Marks a draw as in flight so IsBackOk refuses back until StepInit runs.
        mIsGachaDrawEnd = false;

        // The previous result's characters and textures are released now, while mGachaResultCards
        // still names them; the reply replaces that list.
        UnloadDrawCharaAB();
        UnLoadCardAB();

        // Runs inside the fade-out after a successful reply. It stores the result lists, rebuilds
        // the result character store, fills GachaResultData and moves to GACHA_AB_INIT.
        System.Action<AjaxGachaController.DrawCardGacha.Model.Param> showResultAction = (result) =>
        {
             mIsDrawCacha = true;

             // 結果を保存しておく
             mGachaResultCards = result.cards;
             mGachaResultUserCards = result.userCards;
             mGachaResultPersons = result.persons;

             if (mGachaResChrStoreGo != null) { Destroy(mGachaResChrStoreGo); }
             mGachaResChrStoreGo = new GameObject("GachaResChrStore");
             mGachaMainGo.SetChild(mGachaResChrStoreGo);

             // ------- ガチャリザルトデータの中身作成
             mGachaResultData = new GachaResultData();
             mGachaResultData.gacha_name = result.gacha.Name;
             mGachaResultData.have_diamond = result.user.ext.Gold;
             mGachaResultData.replay_cost = result.gacha.RequiredCost;
             mGachaResultData.reply_gacha = gacha;
             mGachaResultData.button_id = buttonId;
             mGachaResultData.resultCharDataList = new List<GachaGainCharData>();

             // send_present_box becomes true if any new card went to the present box.
             for (int index = 0, iMax = mGachaResultCards.Count; index < iMax; ++index)
             {
                 if (mGachaResultUserCards[index].ext.IsNewCard && mGachaResultUserCards[index].ext.IsPresentBox)
                 {
                     mGachaResultData.send_present_box = true;
                 }

                 var card = mGachaResultCards[index];
                 var person = GetGachaResultPerson(card.PersonId);

                 // カードに定義されてるPersonデータ

                 var isNew = mGachaResultUserCards[index].ext.IsNewCard;

                 var isDup = mGachaResultUserCards[index].ext.IsDuplicated;
                 var colorNames = new string[]{
                    Singleton<TextManager>.I.Translate(Lang.COMMON_NIJI1_NAME),
                    Singleton<TextManager>.I.Translate(Lang.COMMON_NIJI2_NAME),
                    Singleton<TextManager>.I.Translate(Lang.COMMON_NIJI3_NAME),
                    Singleton<TextManager>.I.Translate(Lang.COMMON_NIJI4_NAME),
                };

                 // Indexed by rarity. A duplicate takes its crystal id from here and other cards
                 // get 0. A nonzero id also picks colorNames[rarity - 2], so a duplicate of rarity
                 // 4 gets the third name.
                 var tmpCrystalIds = new int[] { 0, 19, 20, 21, 22, 36 };


                 // 虹 = rare - 2, index 1
                var dupColor = isDup ? tmpCrystalIds[card.Rarity] : 0;

                 // Passive skill slots with id 0 become empty strings, so the list always has six
                 // entries.
                 var gachaCharData = new GachaGainCharData()
                 {
                     is_new = isNew,
                     crystal_id = dupColor,
                     crystal_name = dupColor > 0 ? colorNames[card.Rarity - 2] : string.Empty,
                     personId = card.PersonId,
                     cardId = card.Id,
                     teamId = person.TeamId,
                     modelId = person.ModelId,
                     is_legend = card.CardType == 1,
                     rarity = card.Rarity,
                     player_name = person.Name,
                     player_specialname = card.SpecialName,
                     release_date = string.Format("{0}", person.VersionId),

                     positionType = person.Position,

                     passive_skill_name_list = new List<string>(){	
                                             card.PassiveSkillId1 == 0? string.Empty: GetPassiveSkillName(card.PassiveSkillId1),
                                             card.PassiveSkillId2 == 0? string.Empty: GetPassiveSkillName(card.PassiveSkillId2),
                                             card.PassiveSkillId3 == 0? string.Empty: GetPassiveSkillName(card.PassiveSkillId3),
                                             card.PassiveSkillId4 == 0? string.Empty: GetPassiveSkillName(card.PassiveSkillId4),
                                             card.PassiveSkillId5 == 0? string.Empty: GetPassiveSkillName(card.PassiveSkillId5),
                                             card.PassiveSkillId6 == 0? string.Empty: GetPassiveSkillName(card.PassiveSkillId6)
                                         },
                     player_param_list = card.GetParameterList(person.IsGK),
                 };
                 gachaCharData.action_skill_name = GetActionSkillName(card.ActionSkillId);
                 gachaCharData.action_skill_names = GetActionSkillNames(card);

                 gachaCharData.captain_skill_name = GetLeaderSkillName(card.LeaderSkillId);

                 mGachaResultData.resultCharDataList.Add(gachaCharData);
             }



             SetStep(MainStep.GACHA_AB_INIT);

             SetTopEffFlash(false);

        if (onSuccess != null) { onSuccess.Invoke(); }
        };

        // On success the ticket flag is stored and any used ticket is removed from the local list
        // before the fade. On error only onError runs.
        AjaxGachaController.DrawCardGacha.Action(gacha.Id, useTicket, (result) =>
            {
                this.mUseTicket = useTicket;
                if (result.usedUserGachaTicket != null) {
                    this.RemoveGachaTicket(result.usedUserGachaTicket);
                }

				UIManager.I.UIFade.Out(() =>
				{

					UIManager.I.SetDisplayFooter(false);
					UIManager.I.SetDisplayHeader(false);

                    showResultAction.Invoke(result);


				}, 0.1f, 0.1f);

            }, (_error) => {
                if (onError != null) { onError.Invoke(); }
            });
    }
    // ============================================================================
    // -----------------
    private void LoadCardFromAB(List<CardModel.Param> cards, bool isSmall, System.Action<Dictionary<int, Texture2D>> onResult)
    {
        // Queues a small or large texture bundle for each card. The callback maps each card id to
        // its bundle's first asset as a Texture2D, loading repeated ids once.
        var loadList = new List<BundleInfoModel.Param>();

        for (int i = 0; i < cards.Count; i++)
        {
            var card = cards[i];
            loadList.Add(isSmall ? AssetBundleManager.I.GetBundleInfoModel_CardSmall(card.Id) : AssetBundleManager.I.GetBundleInfoModel_CardLarge(card.Id));
        }

        AssetBundleManager.I.LoadCollectAppend(loadList, (result) =>
        {
            Dictionary<int, Texture2D> res = new Dictionary<int, Texture2D>();
            for (int i = 0; i < cards.Count; i++)
            {
                var card = cards[i];
                var url = isSmall ? AssetBundleManager.I.GetBundleInfoModel_CardSmall(card.Id).Path : AssetBundleManager.I.GetBundleInfoModel_CardLarge(card.Id).Path;

                if (res.ContainsKey(card.Id)) { continue; }

                var assets = result.results[url].LoadAll();
                var tex = (Texture2D)assets[0];

                res.Add(card.Id, tex);
            }

            onResult.Invoke(res);

        }, false);
    }

    /// <summary>
    /// Unloads both sizes for every card of the last result, listing each bundle once; it does
    /// nothing before the first draw.
    /// </summary>
    private void UnLoadCardAB()
    {
        if (mGachaResultCards == null) { return; }

        var cards = mGachaResultCards;
        var urls = new List<BundleInfoModel.Param>(cards.Count * 2);
        for (int i = 0; i < cards.Count; i++)
        {
            var card = cards[i];

            var smallUrl = AssetBundleManager.I.GetBundleInfoModel_CardSmall(card.Id);
            if (!urls.Contains(smallUrl)) urls.Add(smallUrl);

            var largeUrl = AssetBundleManager.I.GetBundleInfoModel_CardLarge(card.Id);
            if (!urls.Contains(largeUrl)) urls.Add(largeUrl);
        }
        for (int i = 0; i < urls.Count; i++)
        {
            AssetBundleManager.I.Unload(urls[i]);
        }
    }

    // ----

    private void LoadDrawCharaFormAB(GameObject parent, System.Action onResult)
    {
        // Result characters use the Town animation type and group 2, which StepGachaDrawInit reads
        // back with GetModel(2, i). Once the character data has been appended, LoadModels builds
        // the models under parent and then calls onResult.
        var listDrawChrLd = new List<CharaLoadData>();


        for (int i = 0; i < mGachaResultCards.Count; i++)
        {
            var card = mGachaResultCards[i];
            var person = GetGachaResultPerson(card.PersonId);
            var charaLoadingData = CreateCharaLoadData(person, CharaLoadData.CharaAnimType.Town);

            listDrawChrLd.Add(charaLoadingData);
        }

        ChrModelManager.I.LoadCollectAppend(listDrawChrLd, () =>
        {
            ChrModelManager.I.LoadModels(success =>
            {
                onResult.Invoke();
            }, parent, listDrawChrLd, 2);
        });
    }

    /// <summary>
    /// Rebuilds the same load data as LoadDrawCharaFormAB so the matching characters are unloaded.
    /// </summary>
    void UnloadDrawCharaAB()
    {
        if (mGachaResultCards == null) return;

        var charaLoadingList = new List<CharaLoadData>();


        for (int i = 0; i < mGachaResultCards.Count; i++)
        {
            var card = mGachaResultCards[i];
            var person = GetGachaResultPerson(card.PersonId);
            var charaLoadingData = CreateCharaLoadData(person, CharaLoadData.CharaAnimType.Town);


            charaLoadingList.Add(charaLoadingData);
        }
        ChrModelManager.I.UnloadCharacter(charaLoadingList);
    }

    // ----

    private void LoadPickupCharaFormAB(GameObject parent, List<CharaLoadData> loadingList, System.Action onResult)
    {
        // Pickup models use group 0, which CreatePickupChr reads back with GetModel(0, i).
        ChrModelManager.I.LoadCollectAppend(loadingList, () =>
        {
            ChrModelManager.I.LoadModels(success =>
            {
                onResult.Invoke();
            }, parent, loadingList, 0);
        });
    }

    private void LoadGachaBgAB(GameObject parentGo, int id, System.Action onResult)
    {
        var loadList = new List<BundleInfoModel.Param>();
        string url = AssetBundleManager.Gacha.Bg(id);
        loadList.Add(AssetBundleManager.I.GetBundleInfo(url));


        AssetBundleManager.I.LoadCollectAppend(loadList, (ptrs) =>
        {
            var go = (GameObject)Instantiate(ptrs.results[url].LoadAll()[0]);

            MaterialBinder.ResetShader(go, null);

            parentGo.SetChild(go);

            onResult.Invoke();
        }, false);

    }

    /// <summary>
    /// Keeps the ball prefab for GetBallPrefab, which legend characters receive. It also places an
    /// instance at zero scale under the background root with a GachaBall component.
    /// </summary>
    private void LoadGachaBallAB(int ballNo, System.Action onResult)
    {
        var loadList = new List<BundleInfoModel.Param>();
        string url = "Ball/ball" + ballNo;
        loadList.Add(AssetBundleManager.I.GetBundleInfo(url));

        AssetBundleManager.I.LoadCollectAppend(loadList, (ptrs) =>
        {
            mBallPr = (GameObject) ptrs.results[url].LoadAll()[0];
            mBallGo = Instantiate(mBallPr);
            MaterialBinder.ResetShader(mBallGo, null);
            mBallScr = mBallGo.AddComponent<GachaBall>();
            mBallGo.transform.localScale = new Vector3(0f, 0f, 0f);

            mGachaBgGo.SetChild(mBallGo);


            onResult.Invoke();
        }, false);

    }
}
