/*
 * Drives the gacha cabinet screen. It builds draw buttons and a ticket button from a cabinet's
 * gacha list, and it confirms cost or ticket use before asking the Gacha script to draw. It also
 * rotates a preview of pickup characters together with matching card models. Update runs a
 * MainStep machine: INIT builds two demo card slots and picks the first card, CHANGE_CARD animates
 * characters and cards in and out, and CHANGE_CARD_WAIT waits ten seconds or for a forced change
 * before rotating again. StepInit reads the list from SetPickupChrList on the first Update, so
 * entries set after that are not built into the demo cards.
 */
using System;
using System.Collections.Generic;
using Soccer;
using Soccer.Common;
using UnityEngine;
using UnityEngine.UI;
using Soccer.UI.Tutorial;
using Soccer.UI.Dialog;

public class GachaBox : MonoBehaviour
{
	public const int GACHA_TYPE_10 = 1;
	/// <summary>
	/// GACHA_TYPE_ONETIME is passed when choosing the ticket icon in SetGachaCabinet.
	/// </summary>
	public const int GACHA_TYPE_ONETIME = 2;
	public const int GACHA_TYPE_ONETIME_DECISION = 4;

    public UnityEngine.Sprite[] PositionIconList { get { return _positionIconList; }}
    [SerializeField]
    private UnityEngine.UI.Text specialNametext;
    [SerializeField]
    private UnityEngine.UI.Text actionSkilText;
    [SerializeField]
    private UnityEngine.UI.Text captainSkilText;
    [SerializeField]
    private UnityEngine.UI.Text playerSeason;
    [SerializeField]
    private UnityEngine.UI.Image positionIcon;
    [SerializeField]
    private UnityEngine.GameObject cardMdlGo;
    [SerializeField]
    private UnityEngine.GameObject[] rareStars;
    [SerializeField]
    private UnityEngine.GameObject m_GachaBtnPrefab;
    [SerializeField]
    private UnityEngine.GameObject ticketGachaButtonGo;
    [SerializeField]
    private UnityEngine.UI.Image ticketButtonImg;
    [SerializeField]
    private UnityEngine.UI.Text limitDateText;
    [SerializeField]
    private UnityEngine.UI.Text ticketNumText;
    [SerializeField]
    private UnityEngine.UI.Image ticketImg;
    [Header("ミニバナー")]
    [SerializeField]
    private UI_GachaMiniBanner m_GachaMiniBanner;

    private Gacha mGachaScr;
    [SerializeField]
    private Sprite[] _positionIconList;

    private List<PickupChr> mListPickupChr  = new List<PickupChr>();

    /// <summary>
    /// Two demo card slots that ChangeCard uses in turn, so one can leave while the other appears.
    /// </summary>
    private GachaDemoCard[] mDemoCards = new GachaDemoCard[2];
    /// <summary>
    /// Stays true until the first card change finishes. While it is set, StepChangeCard does not
    /// animate a previous character out.
    /// </summary>
    private bool        mIsFirstChara = true;

    public enum MainStep
    {
        INIT,
        CHANGE_CARD,
        CHANGE_CARD_WAIT,

        NO_CHAR,        //一体もいない
    }

    private List<string>    mListActionSkillNames = new List<string>();

    private MainStep    mStep0;
    private int         mStep1;
    private float       mTimer1;

    /// <summary>
    /// Set by ChangeGachaChar and consumed by ForceChangeCharaCheck, which only runs during
    /// CHANGE_CARD_WAIT.
    /// </summary>
    private bool        mIsForceChangeChara;
    private bool        mIsForceChangeCharaNext;

    private GameObject  mGachaCardDemoGo;

    private GachaCabinetModel.Param mCabinet;

    private bool isTutorial = false;

    /// <summary>
    /// True while a draw is running. OnClickButton ignores clicks while it is set, and draw success
    /// or failure clears it.
    /// </summary>
    private bool mGachaButtonStop = false;

    private UI_LoopText mSkillLoopText = null;

    void Start()
    {
        // Looks up the Gacha script by object name. This overwrites whatever SetGachaCabinet
        // stored if that call ran first.
        mGachaScr = GameObject.Find("GachaBase").GetComponent<Gacha>();
        mStep0 = MainStep.INIT;
        
    }

    /// <summary>
    /// Changing the main step always restarts the sub-step at the given value, 0 by default. step2
    /// is not stored.
    /// </summary>
    public void SetStep( MainStep step0, int step1 = 0, int step2 = 0 )
    {
        mStep0 = step0;
        mStep1 = step1;
    }

    /// <summary>
    /// Changes only the sub-step. The main step and step2 arguments are not used.
    /// </summary>
    public void SetStep1( MainStep step0, int step1 = 0, int step2 = 0 )
    {
        mStep1 = step1;
    }

    public void ChangeGachaChar( bool is_next )
    {
        mIsForceChangeChara = true;
        // The flag is stored inverted. With is_next true, ForceChangeCharaCheck calls GoPrevCard
        // (index +1). With false, it calls GoNextCard (index -1).
        mIsForceChangeCharaNext = !is_next;
    }

	void Update()
	{
		switch ( mStep0 )
		{
            case MainStep.INIT:
                StepInit();
                break;

            case MainStep.CHANGE_CARD:
                StepChangeCard();
                break;

            case MainStep.CHANGE_CARD_WAIT:
                StepChangeCardWait();
                break;

            case MainStep.NO_CHAR:
                break;
		}
	}

    void OnDestroy()
    {
        // The demo card container is parented under the Gacha main object rather than this one, so
        // it is destroyed here explicitly.
        if(mGachaCardDemoGo != null)
        {
            Destroy(mGachaCardDemoGo);
        }
    }

    void StepInit()
    {
        //各カードを作成
        mGachaCardDemoGo = new GameObject("GachaCardDemoTmp");
        // For each of the two slots, builds a "normal" card model with the sparkle effect. It also
        // builds one legend card per pickup character whose card Id has a prefab, named by that Id
        // so SwitchCardImage can find it. Ids without an entry are skipped, and a null prefab is
        // logged and skipped.
        mGachaScr.GachaMainGo.SetChild( mGachaCardDemoGo );

        Dictionary<int, GameObject> gacha_legend_card = mGachaScr.GetGachaLegendCardPrefabs();
        for (int i = 0; i < mDemoCards.Length; ++i)
        {
            GameObject demo_card = new GameObject("Card");
            demo_card.transform.SetParent(mGachaCardDemoGo.transform);
            mDemoCards[i] = demo_card.AddComponent<GachaDemoCard>();

            //ノーマルカードを作成
            GameObject gacha_demo_card_normal_go = UnityEngine.Object.Instantiate(cardMdlGo);
            gacha_demo_card_normal_go.name = "normal";
            GachaKira kira = gacha_demo_card_normal_go.AddComponent<GachaKira>();
            kira.SetMaterial( mGachaScr.CardKiraMaterial, false );
            kira.StartEffect();
            gacha_demo_card_normal_go.transform.SetParent(demo_card.transform, false);

            //伝説系カードを作成
            for (int card_idx = 0, card_max = mListPickupChr.Count; card_idx < card_max; ++card_idx)
            {
                var card = mListPickupChr[card_idx].cardParam;
                if (!gacha_legend_card.ContainsKey(card.Id))
                {
                    continue;
                }
                var pre = gacha_legend_card[card.Id];
                if (pre == null)
                {
                    MyDebug.LogWarning("card.Id = " + card.Id + " is missing.");
                    continue;
                }
                GameObject gacha_legend_card_go = GachaLegendCard.Create(demo_card, pre, GachaLegendCard.CardState.Pickup);
                gacha_legend_card_go.name = card.Id.ToString();
            }
            // Applies layer 9 to the whole card tree, including the children created above.
            TransformTool.SetLayerNo( demo_card.transform, 9 );
        }

        //プレイヤーはいじった後に再表示
        foreach( PickupChr pc in mListPickupChr )
        {
            // All characters start hidden; StepChangeCard brings the selected one in.
            pc.chrScr.gameObject.SetActive(false);
        }

        if( 0 < mListPickupChr.Count )
        {
            //１体目を表示
            SetPreviewPlayer( mListPickupChr[0] );

            // Starting from the last index lets GoNextCard step down to the first card shown. With
            // three characters it selects index 1; with one it stays at 0.
            mCurrCard = mListPickupChr.Count - 1;
            mIsFirstChara = true;
            GoNextCard(false);
        }else{
            // With no pickup characters there is nothing to preview, so the machine idles in
            // NO_CHAR.
            SetStep( MainStep.NO_CHAR );
        }
    }


    public void SetPickupChrList( List<PickupChr> listPickupChr )
    {
        mListPickupChr.Clear();
        // The entries are copied into this list, so later changes to the caller's list do not
        // reach the preview.
        mListPickupChr.AddRange(listPickupChr);
    }

    public void OnClickGachaTitle()
    {
        if( mCabinet != null )
        {
            // The page path is "news/gacha" followed by the cabinet Id. Nothing happens until
            // SetGachaCabinet has set a cabinet.
            UI_WebViewDialog.ShowWebview("news/gacha" + mCabinet.Id , null);
        }
    }

    public void SetGachaCabinet(Gacha gachaScr, GachaCabinetModel.Param cabinet, List<UserGachaTicketModelAbstract.Param> listUserTicket)
    {
        mGachaScr = gachaScr;

        mCabinet = cabinet;
        bool ticket_ok = false;
        int ticket_num = UnityEngine.Random.Range(0, 9999);
        long limit_time = -1;
        // Tutorial mode is progress 4 or lower. In it, only Normal type gachas get buttons, and
        // the ticket button and mini banner are not shown.
        isTutorial = TutorialProgress.GetProgress() <= 4;

        // Tickets count as available when the list has any entry. The shown count is the list
        // length, and the expiry is taken from the first ticket when it is non-zero.
        if (listUserTicket != null && 0 < listUserTicket.Count)
        {
            ticket_ok = true;
            ticket_num = listUserTicket.Count;
            if(listUserTicket[0].ExpireAt != 0)
            {
                limit_time = listUserTicket[0].ExpireAt;
            }
        }
		GameObject btn;
        for (int i = 0; i < cabinet.gachas.Count; i++)
		{
			// Copied on each pass so each button's lambda captures its own index instead of the
			// shared loop variable.
			var index = i;
			//チュートリアル中は単発ガチャを表示しない
			bool gacha_is_active = true;
			if ( isTutorial && mCabinet.gachas[index].Type != (int)UserGachaModelAbstract.Type.Normal)
			{
			    gacha_is_active = false;
			}
			if ( gacha_is_active )
			{
                // Each button is cloned from the template and placed beside it under the same
                // parent. The template itself is hidden after the loop.
                btn = MonoBehaviourExtensions.InstantiateChild(this, m_GachaBtnPrefab, m_GachaBtnPrefab.transform.parent.gameObject);
				btn.GetComponent<GachaBtn>().SetData(
					mGachaScr.GetGachaButton(mCabinet.gachas[index].Type),
					mCabinet.gachas[index].RequiredCost,
					() => {
						OnClickButtonGacha(index);
					});
			}
		}
		m_GachaBtnPrefab.SetActive(false);
		//チュートリアル中はチケットガチャを表示しない
        if (!isTutorial && ticket_ok )
        {
            ticketGachaButtonGo.SetActive(true);
            // Moving the ticket button to the last sibling index keeps it after the draw buttons
            // created above.
            ticketGachaButtonGo.transform.SetSiblingIndex(ticketGachaButtonGo.transform.parent.childCount - 1);
            ticketNumText.text = string.Format("{0}", ticket_num);
            ticketButtonImg.sprite = mGachaScr.GetGachaButton((int)UserGachaModelAbstract.Type.Normal);
            ticketImg.SetAssetBundleSprite( AssetBundleManager.Icon.GachaTicket(GACHA_TYPE_ONETIME, cabinet.ButtonId) );
            // When no expiry was given, limit_time stays -1, and it is shown as "-".
            if(limit_time <= 0)
            {
                limitDateText.text = "-";
            }else{
                limitDateText.text = string.Format("(期限:{0})", Singleton<DataManager>.I.TimeData.GetTimeStringFormLongSlash(limit_time));
            }
        }else{
            ticketGachaButtonGo.SetActive(false);
        }
		//チュートリアル中はミニバナーを表示しない
		if (!isTutorial)
		{
	        // Picking another cabinet from the mini banner hands control to the Gacha script's
	        // ChangeCabinet.
	        m_GachaMiniBanner.onClickBanner = mGachaScr.ChangeCabinet;
	        m_GachaMiniBanner.SetData( mCabinet );
		}
    }

    //通常ガチャ
    public void OnClickButtonGacha(int gachaIndex)
	{
		if (mCabinet == null)
		{
		    return;
		}
		// Confirms the cost first, and the draw only starts from the confirm callback. On success,
		// a Once type gacha is removed from the cabinet list, then the current dialog is closed
		// and the tutorial advances. When gold is short, answering yes opens the diamond shop
		// dialog.
		GachaStartCheck(mCabinet.gachas [gachaIndex],
			() => {//行ける
                mGachaButtonStop = true;
                mGachaScr.DrawGacha(mCabinet.gachas [gachaIndex], mCabinet.ButtonId, false, 
				() => {//成功
					if ( mCabinet.gachas [gachaIndex].Type == (int)UserGachaModelAbstract.Type.Once )
					{
						mCabinet.gachas.Remove( mCabinet.gachas [gachaIndex] );
					}
					mGachaButtonStop = false;
					UIManager.I.GetCurrentDialog().Close();
                    UI_TutoProgGacha.Next();
				},
				() => {//失敗
					mGachaButtonStop = false;
				});
			},
			() => {//ダイヤが足りない
				var dlg = UIManager.I.CreateDialog<UI_ShopDiamondDialog>(ResourceInfo.UI.ShopDialog.CreateShopDiamondDialog());
				dlg.Open();
            }, false);
	}

    public void OnClickButton( UnityEngine.Object button )
    {
        // Ignored while a draw started from here or from OnClickButtonGacha is still running.
        if(mGachaButtonStop)
        {
            return;
        }
        // Dispatches on the clicked object's name; only the ticket button is handled.
        switch( button.name )
        {
            case "Btn_GachaTicket":
                if( mCabinet != null )
                {
                    // Ticket draws use the cabinet's first gacha entry. The short-of-diamonds
                    // handler is empty, because useTicket skips the cost check.
                    GachaStartCheck(mCabinet.gachas[0],
                        ()=>{//行ける
                            mGachaButtonStop = true;
                            mGachaScr.DrawGacha( mCabinet.gachas[0], mCabinet.ButtonId, true,
                            ()=>{//成功
								mGachaButtonStop = false;
                                UIManager.I.GetCurrentDialog().Close();
                                UI_TutoProgGacha.Next();
                            },
                            ()=>{//失敗
                                mGachaButtonStop = false;
                            });
                        },()=>{//ダイヤが足りない
                        }, true);
                }
                break;
        }
    }
//ガチャが引けるか確認する
    public void GachaStartCheck(GachaModelAbstract.Param gachaParam, System.Action onGoGacha, System.Action onBuyDia, bool useTicket = false)
    {
        // With useTicket, the player is only asked yes or no, and the message shows the selected
        // cabinet's ticket count.
        if (useTicket)
		{
            string message = TextManager.I.Translate(Lang.GACHA_CONFIRM_TICKET, mGachaScr.GetSelectedCabinetTicket().Count);
            UIManager.I.UIDialog.ShowYesNo(message, () => {
                onGoGacha();
            });
        }else{
            // Fetches the user model and compares its Gold with RequiredCost inside the callback.
            // A cost equal to the balance is enough: cost 50 with 50 gold opens the confirm
            // dialog, while cost 60 opens the buy prompt. onGoGacha runs only after OK, and cancel
            // just closes the dialog.
            UserModelCache.I.Get((model)=>
            {
				var hasGold = model.ext.Gold;
                if (gachaParam.RequiredCost <= hasGold)
                {
                    string message = TextManager.I.Translate(Lang.GACHA_CONFIRM_DIA, gachaParam.RequiredCost, gachaParam.Name, hasGold);
                    var dlg = UIManager.I.CreateDialog<UI_ConfirmDiaGachaDialog>(ResourceInfo.UI.GachaDialog.CreateConfirmDiaGachaDialog());
                    dlg.Init(message, hasGold, gachaParam.RequiredCost);
                    dlg.okCallback = () =>{
                        dlg.Close();
                        onGoGacha ();
                    };
                    dlg.cancelCallback = () =>{
                        dlg.Close();
                    };
                    dlg.Open();
                }else{//ダイヤが足りない
                    string message = TextManager.I.Translate(Lang.GACHA_BUY_DIA_CHECK, hasGold, gachaParam.RequiredCost);
                    UIManager.I.UIDialog.ShowYesNo(message, () =>
                    {
                        onBuyDia();
                    });
                }
			});
		}
    }

    public void SetPreviewPlayer( PickupChr pickup )
    {
        if (mSkillLoopText == null)
        {
            // Looks up the loop text component once and keeps it for later previews.
            mSkillLoopText = actionSkilText.GetComponent<UI_LoopText>();
        }
        CardModelAbstract.Param card = pickup.cardParam;
        PersonModelAbstract.Param per = pickup.personParam;
        if (mSkillLoopText != null)
        {
            List<string> skillNames = mGachaScr.GetActionSkillNames(card);
            // Fewer than four skill names cycle every 2.8 seconds; four or more cycle every 2.1
            // seconds.
            mSkillLoopText.SetInterval(skillNames.Count < 4 ? 2.8f : 2.1f);
            mSkillLoopText.SetText(skillNames);
        }
        specialNametext.text = card.SpecialName;
        captainSkilText.text = mGachaScr.GetLeaderSkillName(card.LeaderSkillId);
        playerSeason.text = string.Empty + per.VersionId;
        // The position value is used directly as an index into the serialized icon list.
        positionIcon.sprite = PositionIconList[per.Position];
        for( int i = 0 ; i < rareStars.Length ; i ++ )
        {
            // Shows the stars whose index is below the rarity: rarity 3 with five star objects
            // shows the first three.
            rareStars[i].SetActive( (i < card.Rarity) );
        }
    }

    /// <summary>
    /// Indices into mListPickupChr for the selected character and the one selected before it.
    /// </summary>
    int mCurrCard;
    int mPrevCard;

    bool mIsMoveCardNext;
    bool mCardChangeFast;

	//次へをリクエスト
	void GoNextCard(bool fast=false)
	{
		mIsMoveCardNext = true;
		mCardChangeFast = fast;

		mPrevCard = mCurrCard;
		// C# keeps the sign of a negative remainder, so stepping down from 0 gives -1. The next
		// line wraps that to the last index: with three entries, 0 becomes 2.
		mCurrCard = (mCurrCard - 1) % mListPickupChr.Count;
		mCurrCard = (mCurrCard < 0) ? mListPickupChr.Count - 1 : mCurrCard;

		SetStep(MainStep.CHANGE_CARD);
	}

	//前へをリクエスト
	void GoPrevCard(bool fast=false)
	{
		mIsMoveCardNext = false;
		mCardChangeFast = fast;

		mPrevCard = mCurrCard;
		// Steps up and wraps around, so with three entries 2 becomes 0.
		mCurrCard = (mCurrCard + 1) % mListPickupChr.Count;

		SetStep(MainStep.CHANGE_CARD);
	}

    int FrickCheck()
    {
        return 0;
    }

    /// <summary>
    /// Counts card changes; its value modulo 2 picks which demo slot is showing.
    /// </summary>
    int mUseDemoCard;

	void ChangeCard(bool isMoveFast)
	{
		//今のカードを消す
		mDemoCards[mUseDemoCard % mDemoCards.Length].SetLeave(isMoveFast);
        // The slot that was showing leaves first. The counter then advances so the other slot
        // appears with the newly selected character's card.
        mUseDemoCard ++;

		//次のカードを出す
		mDemoCards[mUseDemoCard % mDemoCards.Length].SetAppear(isMoveFast);
		SwitchCardImage( mDemoCards[mUseDemoCard % mDemoCards.Length].gameObject, mListPickupChr[mCurrCard] );
	}

    void SwitchCardImage( GameObject cardGo, PickupChr chrScr )
    {
        // Hides every child of the slot, then shows the legend card named by the card Id and
        // restarts its pickup animation. If there is none, the "normal" model is shown with the
        // pickup texture for that Id.
        for( int i = 0, imax = cardGo.transform.childCount; i < imax; ++i )
        {
            cardGo.transform.GetChild(i).gameObject.SetActive(false);
        }

        Transform cardTr = cardGo.transform.FindChild(chrScr.cardParam.Id.ToString());
        if(cardTr != null)
        {
            GameObject go = cardTr.gameObject;
            GachaLegendCard card = go.GetComponentsInChildren<GachaLegendCard>(true)[0];
            card.RestartPickup();
            go.SetActive(true);
        }else{
            GameObject go = cardGo.transform.FindChild("normal").gameObject;
            go.GetComponent<Renderer>().material.mainTexture = mGachaScr.GetPickupCardTex( chrScr.cardParam.Id );
            go.SetActive(true);
        }
    }

    void StepChangeCard()
    {
        // Both lookups run on every CHANGE_CARD frame, so mPrevCard and mCurrCard must be valid
        // indices into the current list.
        GachaChr prevChr = mListPickupChr[mPrevCard].chrScr;
        GachaChr currChr = mListPickupChr[mCurrCard].chrScr;

        switch( mStep1 )
        {
            case 0:
                // The first frame blanks the skill texts so the old info is not shown during the
                // swap, then branches by direction.
                if(mSkillLoopText != null)
                {
                    mSkillLoopText.SetText( null );
                }
                if(captainSkilText != null)
                {
                    captainSkilText.text = string.Empty;
                }

                if( mIsMoveCardNext )
                {
                    mStep1 ++;
                }else{
                    mStep1 += 2;
                }
                break;
            case 1:
                //前へ
                if(!mIsFirstChara)
                {
                    // Next direction: the old character exits left and the new one enters from the
                    // right. Setting the sub-step to 3 skips the other direction's branch.
                    prevChr.SetLeaveLeftOut( mCardChangeFast );    //前のキャラ
                }
                currChr.SetAppearRightIn( mCardChangeFast );   //新しいキャラ 
                ChangeCard(mCardChangeFast);        //カードもいれかわるよ
                mStep1 = 3;
                mTimer1 = 0;
                break;
            case 2:
                //後へ
                if(!mIsFirstChara)
                {
                    prevChr.SetLeaveRightOut( mCardChangeFast );    //前のキャラ
                }
                currChr.SetAppearLeftIn( mCardChangeFast );   //新しいキャラ 
                ChangeCard(mCardChangeFast);        //カードもいれかわるよ
                mStep1 ++;
                mTimer1 = 0;
                break;
            case 3:
                // Half a second after the swap starts, the info panel switches to the new
                // character.
                mTimer1 += UnityEngine.Time.deltaTime;
                if( 0.5f < mTimer1 )
                {
                    SetPreviewPlayer(mListPickupChr[mCurrCard]);
                    mStep1 = 100;
                }
                break;
            case 100:
                // Clearing mIsFirstChara here means every later change animates the outgoing
                // character.
                mIsFirstChara = false;
                mTimer1 = 0;
                SetStep(MainStep.CHANGE_CARD_WAIT);
                break;
        }
    }

    void StepChangeCardWait()
    {
        // mTimer1 was reset when CHANGE_CARD ended, so this counts time since the card settled.
        // After ten seconds the preview advances on its own through GoPrevCard.
        mTimer1 += UnityEngine.Time.deltaTime;
        if( 10 < mTimer1 )
        {
            GoPrevCard();
        }
        ForceChangeCharaCheck();
    }

    public void ForceChangeCharaCheck()
    {
        if( mIsForceChangeChara )
        {
            mIsForceChangeChara = false;
            // The request is dropped, not kept, when neither the previous nor the current
            // character reports that it can be changed.
            if(!mListPickupChr[mPrevCard].chrScr.ChangeAble()
                && !mListPickupChr[mCurrCard].chrScr.ChangeAble())
            {//入れ替えが不可能なので
                return;
            }
            if( mIsForceChangeCharaNext )
            {
                GoNextCard(true);
            }else{
                GoPrevCard(true);
            }
        }
    }
}
