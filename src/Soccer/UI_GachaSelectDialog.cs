/*
 * Builds the gacha selection dialog over the gacha scene that is already loaded: Awake finds that
 * scene's root and its Gacha component, which supplies the info text, the selected cabinet and its
 * ticket, pickup characters, the cabinet list for the banner strip and the badge settings. While
 * tutorial progress is 4 or less, the title, top button and banner strip are hidden. Buttons then
 * go to the Gacha component to change cabinets, to the GachaBox to page characters, or to shop and
 * web-view dialogs. Close destroys the dialog and an empty object it parented under the gacha
 * scene root.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

using Soccer.Common;
using Soccer.UIScene;
using Soccer.UI.Tutorial;

namespace Soccer
{
    namespace UI
    {
        namespace Dialog
        {
            // ガチャ選択ダイアログ
            public class UI_GachaSelectDialog : UI_DialogAbstract
            {
                [SerializeField] private GameObject bannerListGo;
                [SerializeField] private Text infoText;
                [SerializeField] private GameObject m_GachaListBtn;
                [SerializeField] private GameObject m_GachaDetailObj;
                [SerializeField] private Image m_DiaBadgeImage;

                /// <summary>
                /// Gacha component of the scene behind the dialog; all cabinet, pickup and badge
                /// data read here comes from it.
                /// </summary>
                private Gacha mGachaScr;
                /// <summary>
                /// Empty object created in Awake under the gacha scene root; Close destroys it
                /// separately because it is not a child of this dialog.
                /// </summary>
                private GameObject mChrStoreGo;
                private ScrollRect mScrollRect;
                private GachaBox mGachaBox;
                /// <summary>
                /// Set at the end of Awake, after the GachaBox and banner strip are filled; IsReady
                /// reports it.
                /// </summary>
                private bool mIsReady = false;
                /// <summary>
                /// True while tutorial progress is 4 or less; it also makes CreateBanner hide the
                /// banner strip.
                /// </summary>
                private bool isTutorial = false;

                // 初期化
                protected override void Awake()
                {
                    base.Awake();
                    // Prefers the instantiated root with the (Clone) suffix and falls back to the
                    // plain name; Awake needs one of them to exist.
                    GameObject previousSceneRoot =
                        GameObject.Find("GachaMain_prefab(Clone)") != null ?
                        GameObject.Find("GachaMain_prefab(Clone)") :
                        GameObject.Find("GachaMain_prefab");

                    mGachaScr = previousSceneRoot.GetComponentInChildren<Gacha>();
                    mChrStoreGo = new GameObject("DemoChrStore");
                    previousSceneRoot.SetChild(mChrStoreGo);
                    mScrollRect = transform.GetTargetTransformEq("Scroll View").gameObject.GetComponent<ScrollRect>();
                    infoText.text = mGachaScr.GetGachaInfoText();
                    Transform gachaBoxTrans = transform.GetTargetTransformEq("GachaBox");
                    mGachaBox = gachaBoxTrans.GetComponent<GachaBox>();

                    isTutorial = TutorialProgress.GetProgress() <= 4;
                    if (isTutorial)
                    {
                        gachaBoxTrans.transform.GetTargetTransformEq("Title").gameObject.SetActive(false);
                        GameObject.Find("/UI_GachaSelectDialog(Clone)/TopButton").SetActive(false);
                        // These lookups use absolute scene paths, so they depend on the dialog
                        // sitting at the scene root under its (Clone) name.
                        GameObject.Find("/UI_GachaSelectDialog(Clone)/Scroll View/Viewport/Content").GetComponent<VerticalLayoutGroup>().padding = new RectOffset(0, 0, 190, 0);
                    }
                    else
                    {
                        GameObject bannerPar = gachaBoxTrans.transform.GetTargetTransformEq("Title").gameObject;
                        GameObject banner = bannerPar.transform.GetTargetTransformEq("Banner").gameObject;
                        Image bannerImage = banner.GetComponent<Image>();
                        string imagePath = mGachaScr.GetSelectedCabinet().HeaderImagePath;
                        // Without a configured header path the image is fetched by cabinet ID; in
                        // both branches the callback sets the title's LayoutElement minimum height
                        // to the sprite's pixel height (bounds height times pixels per unit), so
                        // the layout follows the downloaded image.
                        if (string.IsNullOrEmpty(imagePath))
                        {
                            bannerImage.SetNetImage("/img/gacha/header/" + mGachaScr.mCurrCabinetId + ".png", null, (spr) =>
                            {
                                bannerPar.GetComponent<LayoutElement>().minHeight = spr.bounds.size.y * spr.pixelsPerUnit;
                            });
                        }
                        else
                        {
                            bannerImage.SetNetImage(imagePath, null, (spr) =>
                            {
                                bannerPar.GetComponent<LayoutElement>().minHeight = spr.bounds.size.y * spr.pixelsPerUnit;
                            });
                        }
                    }

                    // These calls run before mIsReady is set, so IsReady returning true means the
                    // box and the banner strip are filled.
                    mGachaBox.SetGachaCabinet(mGachaScr, mGachaScr.GetSelectedCabinet(), mGachaScr.GetSelectedCabinetTicket());
                    mGachaBox.SetPickupChrList(mGachaScr.ListPickupChr);
                    CreateBanner(mGachaScr.GetGachaCabinetAll());

                    mIsReady = true;

                    // Swipes on the box go to OnSwipe, which pages characters in the GachaBox.
                    gachaBoxTrans.GetComponentInChildren<UI_SwipeController>().onSwipe = OnSwipe;

                    // The gacha detail object is shown only when the Gacha component's list flag
                    // is set.
                    m_GachaDetailObj.SetActive(mGachaScr.GachaListFlg);

                    // A positive badge ID shows the badge with an endless yoyo pulse between scale
                    // 1.0 and 0.9, one second each way; DOKill and the scale reset stop an earlier
                    // tween from stacking or leaving a shrunken start scale.
                    if (mGachaScr.GachaBadgeId > 0)
                    {
                        m_DiaBadgeImage.gameObject.SetActive(true);
                        m_DiaBadgeImage.SetAssetBundleSprite(Soccer.Common.AssetBundleManager.Gacha.Badge(mGachaScr.GachaBadgeId));

                        RectTransform scaleObj = m_DiaBadgeImage.gameObject.GetComponent<RectTransform>();
                        scaleObj.DOKill();
                        scaleObj.localScale = new Vector3(1f, 1f, 1f);
                        scaleObj.DOScale(new Vector3(0.9f, 0.9f, 1f), 1f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
                        CheckBadge(mGachaScr.BadgeExpiredTime);
                    }
                    else
                    {
                        m_DiaBadgeImage.gameObject.SetActive(false);
                    }

                }

                //残り時間をチェック
                private void CheckBadge(long expiredTime)
                {
                    StartCoroutine(coCheckBadge(expiredTime));
                }

                /// <summary>
                /// Checks once per frame until the server-time check reports the expiry as past,
                /// then hides the badge; Unity stops the coroutine if this component's object is
                /// destroyed first.
                /// </summary>
                IEnumerator coCheckBadge(long expiredTime)
                {
                    while (DataManager.I.TimeData.IsInTime(expiredTime))
                    {
                        yield return null;
                    }
                    m_DiaBadgeImage.gameObject.SetActive(false);
                }

                // ガチャ詳細表示
                public void OnClickGachaDetail()
                {
                    UI_WebViewDialog.ShowWebview("gacha/list/id/" + mGachaScr.GetSelectedCabinet().Id);
                }

                // イベントバナーの設定
                public void SetEventBanner(List<EventBannerData> event_banner_list)
                {
                    // A non-empty list initializes the event banner controller; a null or empty
                    // list hides the whole UI_EventBanner object instead.
                    UI_EventBannerController banner = this.transform.GetTargetTransformEquals("UI_EventBanner").GetComponentInChildren<UI_EventBannerController>();
                    if (event_banner_list != null && event_banner_list.Count > 0)
                    {
                        banner.Init(event_banner_list);
                    }
                    else
                    {
                        this.transform.GetTargetTransformEquals("UI_EventBanner").gameObject.SetActive(false);
                    }
                }


                /// <summary>
                /// Fills the banner strip with one clone of its child Banner template for each
                /// cabinet other than the current one, naming each clone by cabinet ID so
                /// OnClickBanner can parse it back, and then destroys the template. With one
                /// cabinet or fewer, or in tutorial, the strip and the gacha list button are
                /// hidden. For example, cabinets 10, 11 and 12 with current cabinet 11 give clones
                /// named 10 and 12.
                /// </summary>
                public void CreateBanner(List<GachaCabinetModel.Param> listSortedCabinets)
                {
                    if (listSortedCabinets.Count <= 1 || isTutorial)
                    {
                        bannerListGo.SetActive(false);
                        m_GachaListBtn.SetActive(false);
                        return;
                    }

                    if (bannerListGo != null)
                    {
                        GameObject prefab = bannerListGo.transform.GetTargetTransformEq("Banner").gameObject;
                        for (int i = 0; i < listSortedCabinets.Count; i++)
                        {
                            if (mGachaScr.mCurrCabinetId == listSortedCabinets[i].Id)
                                continue;

                            GameObject bannerObj = GameObject.Instantiate(prefab);
                            // Textures arrive later, so each callback captures its own bannerObj
                            // and sets the sprite then; without a configured path the URL is built
                            // from the cabinet ID.
                            if (string.IsNullOrEmpty(listSortedCabinets[i].BannerImagePath))
                            {
                                TextureManager.I.GetTexture("/img/gacha/banner/" + listSortedCabinets[i].Id + ".png", (texture) =>
                                {
                                    Image image = bannerObj.GetComponent<Image>();
                                    image.sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), Vector2.zero);
                                });
                            }
                            else
                            {
                                TextureManager.I.GetTexture(listSortedCabinets[i].BannerImagePath, (texture) =>
                                {
                                    Image image = bannerObj.GetComponent<Image>();
                                    image.sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), Vector2.zero);
                                });
                            }
                            bannerObj.name = string.Empty + listSortedCabinets[i].Id;
                            bannerListGo.SetChild(bannerObj);
                            // Scale is reset after parenting so the clone stays at unit scale
                            // under the strip.
                            bannerObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        }
                        // Destroying the template after the loop keeps it out of the strip; the
                        // clones already exist, so they are unaffected.
                        GameObject.Destroy(prefab);
                    }
                }

                /// <summary>
                /// Expects an object whose name is a cabinet ID, as CreateBanner sets it; int.Parse
                /// throws on any other name.
                /// </summary>
                public void OnClickBanner(Object banner)
                {
                    SoundUtil.I.CallSound("se_sys_001");
                    mGachaScr.ChangeCabinet(int.Parse(banner.name));
                }

                // オープン時
                public override void Open()
                {
                }

                // クローズ時
                public override void Close()
                {

                    // The this != null checks use Unity's overloaded equality, so a Close after
                    // this component is destroyed skips both destroys.
                    if (this != null && gameObject != null)
                    {
                        GameObject.Destroy(gameObject);
                    }
                    if (this != null && mChrStoreGo != null)
                    {
                        GameObject.Destroy(mChrStoreGo);
                    }
                }

                // 準備が終わったかどうか
                public bool IsReady()
                {
                    return mIsReady;
                }

                /// <summary>
                /// Requests a draw for gacha type 4 and shows the user name with the card and
                /// person counts in a dialog; the error callback takes no action.
                /// </summary>
                public void DrawCardGacha()
                {
                    int gacha_type = 4;

                    AjaxGachaController.DrawCardGacha.Action(gacha_type, false, (result) =>
                    {
                        string message = result.user.Name + " draw gacha! \n\n result:\n";
                        message += "cardsCount:" + result.cards.Count + "\n";
                        message += "personsCount:" + result.persons.Count + "\n";

                        Singleton<UIManager>.I.UIDialog.Show(message);
                        
                    }, (error) =>
                    {

                    });
                }


                public void OnClickDiaBuyButton()
                {
                    UI_ShopDiamondDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_ShopDiamondDialog>(Soccer.Common.ResourceInfo.UI.ShopDialog.CreateShopDiamondDialog());
                    dialog.Open();
                }

                /// <summary>
                /// Opens the item shop with the given goods and diamond count; confirming buys one
                /// unit of the item, then requests the user item model and, when it arrives, shows
                /// a single-button purchase-complete dialog.
                /// </summary>
                private void OpenShopItemDialog(List<ConsumeItemGoodsData> goods_list, int have_diamond)
                {
                    UI_ShopItemDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_ShopItemDialog>(Soccer.Common.ResourceInfo.UI.ShopDialog.CreateShopItemDialog());
                    dialog.Init(goods_list, have_diamond);
                    dialog.onClose = () =>
                    {
                        dialog.Close();
                    };
                    dialog.onConfirmBuyItem = (item_id) =>
                      {
                          AjaxItemController.BuyConsumeItem.Action(item_id, 1, (result) =>
                          {
                              ModelCacheAbstrcat<UserItemModelCache, AjaxItemController.Get.Model.Param>.I.Get((model) =>
                              {
                                  UI_ConfirmDialog confirm_dialog = Singleton<UIManager>.I.CreateDialog<UI_ConfirmDialog>(Soccer.Common.ResourceInfo.UI.Common.CreateSingleButtonConfirmDialog());
                                  confirm_dialog.message.text = Singleton<Soccer.Common.TextManager>.I.Translate(Soccer.Common.Lang.ITEM_BUY_COMPLETE);
                                  confirm_dialog.SetCallback(() =>
                                  {
                                      confirm_dialog.Close();
                                  }, null);
                                  confirm_dialog.Open();
                              });
                          });
                      };
                    dialog.Open();
                }

                /// <summary>
                /// Creates a web view dialog, points it at the given path and calls Start directly
                /// to show it.
                /// </summary>
                private void OpenWebView(string url)
                {
                    UI_WebViewDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_WebViewDialog>(Soccer.Common.ResourceInfo.UI.Dialog.CreateWebViewDialog());
                    dialog.OpenURL(url);
                    dialog.Start();
                }

                /// <summary>
                /// Ends any drag, then scrolls down by the box's share of the content height, where
                /// 1 is the top: with content height 2000 and box height 500 the position becomes 1
                /// - 500/2000 = 0.75.
                /// </summary>
                public void OnClickGachaListButton()
                {
                    mScrollRect.GetComponent<UI_ScrollViewController>().OnEndDrag(null);
                    RectTransform gachaBoxRect = transform.GetTargetTransformEq("GachaBox").GetComponent<RectTransform>();
                    Vector2 size = mScrollRect.content.sizeDelta;
                    mScrollRect.verticalNormalizedPosition = 1f - gachaBoxRect.sizeDelta.y / size.y;
                }

                /// <summary>
                /// Turns every item of Type 2 into shop goods with price, ID, name and description,
                /// then opens the item shop with the user's Gold as the diamond count.
                /// </summary>
                public void OnClickItemBuyButton()
                {
                    ModelCacheAbstrcat<UserItemModelCache, AjaxItemController.Get.Model.Param>.I.Get((itemModel) =>
                     {
                         ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get((userModel) =>
                         {
                             List<ConsumeItemGoodsData> goods_list = new List<ConsumeItemGoodsData>();
                             for (int i = 0; i < itemModel.items.Count; i++)
                             {
                                 ItemModelAbstract.Param item = itemModel.items[i];
                                 if (item.Type == 2)
                                 {
                                     ConsumeItemGoodsData consume_goods = new ConsumeItemGoodsData();
                                     consume_goods.diamond_num = item.BuyPrice;
                                     consume_goods.itemId = item.Id;
                                     consume_goods.name = item.Name;
                                     consume_goods.description = item.Description;
                                     goods_list.Add(consume_goods);
                                 }
                             }
                             OpenShopItemDialog(goods_list, userModel.ext.Gold);
                         }, true);
                     });
                }

                public void OnLeftButton()
                {
                    mGachaBox.ChangeGachaChar(false);
                }

                public void OnRightButton()
                {
                    mGachaBox.ChangeGachaChar(true);
                }

                /// <summary>
                /// After the swipe sound, a true direction pages left through
                /// ChangeGachaChar(false) and false pages right.
                /// </summary>
                public void OnSwipe(bool dir)
                {
                    SoundUtil.I.CallSound("se_sys_103");

                    if (dir) OnLeftButton();
                    else OnRightButton();
                }

                /// <summary>
                /// The three legal-notice buttons differ only in the help page path they open.
                /// </summary>
                public void OnAgreementButton()
                {
                    SoundUtil.I.CallSysSE_Tap();
                    OpenWebView("help/gold-terms");
                }

                public void OnSpecifiedCommercialTransactionsLawButton()
                {
                    SoundUtil.I.CallSysSE_Tap();
                    OpenWebView("help/specified-commercial-transactions-law");
                }

                public void OnFundSettlementlawButton()
                {
                    SoundUtil.I.CallSysSE_Tap();
                    OpenWebView("help/payment-law");
                }

                /// <summary>
                /// Opens the same page as OnClickGachaDetail, but through the shared web-view
                /// dialog and with a tap sound.
                /// </summary>
                public void OnGachaCardListButton()
                {
                    SoundUtil.I.CallSysSE_Tap();
                    OpenWebView("gacha/list/id/" + mGachaScr.GetSelectedCabinet().Id);
                }
            }
        }
    }
}
