/*
 * Shows the pre-match versus screen: the home or away marker, the stadium background and name, and
 * both clubs' names and emblems. Init fills these views, and Open registers the versus model and
 * two effects for asset bundle loading. When loading finishes, the two club plates fade and slide
 * in, then the model and effects are shown and a sound effect follows. The screen ends either by
 * tap or automatically a fixed time after loading; both paths hide the model and effects and raise
 * onFinish, and Close releases them before destroying the dialog.
 */
namespace Soccer.UI.Dialog
{
		using System;
		using System.Collections.Generic;
		using Soccer;
		using Soccer.Common;
		using Soccer.UIScene;
		using UnityEngine;
		using UnityEngine.UI;
		using DG.Tweening;

		public class UI_VSDialog : UI_DialogAbstract
		{
				/// <summary>
				/// These values double as indices into mLocationList, which Awake fills with the
				/// home marker first and the away marker second.
				/// </summary>
				private enum LOCATION
				{
						HOME,
						AWAY
				}

				/// <summary>
				/// Seconds from the end of asset loading to AutoNextFade, counted alongside the 1 s
				/// plate animation and the 0.5 s sound delay.
				/// </summary>
				private readonly float AUTO_NEXT_TIME = 3.4f;

				private GameObject mVSGameView;

				private List<GameObject> mLocationList;

				private Image stadiumBG;

				[SerializeField]
				private Image BlackBG;

				private Text mTextStadiumName;

				private Text mTextOwnClubName;

				private Image mOwnClubIcon;

				private Text mTextEnemyClubName;

				private Image mEnemyClubIcon;

				private GameObject mButtonTapToNext;

				private bool mIsHomeStadium;

				/// <summary>
				/// Raised through Util.Action.CallOnce, either by the tap button or by
				/// AutoNextFade.
				/// </summary>
				public Action onFinish;



				protected override void Awake ()
				{
						base.Awake();

						mLocationList = new List<GameObject>();

						Transform contents = this.transform.FindChild("Contents");
						this.stadiumBG = contents.FindChild("Background").GetComponent<Image>();
						this.mButtonTapToNext = contents.FindChild("TapToNext").gameObject;
						this.mVSGameView = contents.FindChild("VSGameView").gameObject;

						Transform gameViewTrans = mVSGameView.transform;
						this.mLocationList.Add(gameViewTrans.FindChild("PlateLocation/LocationHome").gameObject);
						this.mLocationList.Add(gameViewTrans.FindChild("PlateLocation/LocationAway").gameObject);

						this.mTextStadiumName = gameViewTrans.FindChild("PlateStadium/TextStadiumName").GetComponent<Text >();

						this.mTextOwnClubName = gameViewTrans.FindChild("PlateOwn/ClubNamePlate/ClubName").GetComponent<Text >();
						this.mOwnClubIcon = gameViewTrans.FindChild("PlateOwn/ClubIcon").GetComponent<Image>();

						this.mTextEnemyClubName = gameViewTrans.FindChild("PlateEnemy/ClubNamePlate/ClubName").GetComponent<Text >();
						this.mEnemyClubIcon = gameViewTrans.FindChild("PlateEnemy/ClubIcon").GetComponent<Image>();
				}

				public override void Open ()
				{
						float duration = 1.0f;
						// The plates start 100 units away, own above and enemy below, and slide
						// back to their saved positions once assets load.
						float offset_pos_y = 100.0f;

						CanvasGroup own_cg = this.mVSGameView.transform.FindChild("PlateOwn").GetComponent<CanvasGroup>();
						var own = own_cg.GetComponent<RectTransform>();
						Vector2 own_pos = own.anchoredPosition;
						own.anchoredPosition = new Vector2(own_pos.x, own_pos.y + offset_pos_y);

						CanvasGroup ene_cg = this.mVSGameView.transform.FindChild("PlateEnemy").GetComponent<CanvasGroup>();
						var ene = ene_cg.GetComponent<RectTransform>();
						Vector2 ene_pos = ene.anchoredPosition;
						ene.anchoredPosition = new Vector2(ene_pos.x, ene_pos.y - offset_pos_y);

						// Collection must begin before AppendModelUIAssetBundle registers entries
						// and before LoadCollectLoad starts the load.
						Singleton<AssetBundleManager>.I.LoadCollectInit();

						AppendModelUIAssetBundle();

						Singleton<AssetBundleManager>.I.LoadCollectLoad(
								(BundlePointers ptrs) => {
										Singleton<SoundUtil>.I.CallSound("se_adc_203");

										var seq = DOTween.Sequence();
										// One alpha tween drives both plates, while Join runs
										// their position tweens at the same time.
										seq.Append(DOTween.To((float val) => { own_cg.alpha = val; ene_cg.alpha = val; }, 0.0f, 1.0f, duration));
										seq.Join(own.DOAnchorPos(own_pos, duration));
										seq.Join(ene.DOAnchorPos(ene_pos, duration));
										seq.OnComplete(
												() => {
														// The model and effects are shown only after the
														// plates arrive, about 1 s after loading.
														Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.Versus);
														Singleton<EffectUIManager>.I.RequestShow(EffectUIManager.EffectType.VsB);
														Singleton<EffectUIManager>.I.RequestShow(EffectUIManager.EffectType.VsF);
														// Invoke looks methods up by name, so renaming
														// PlayVSSE or AutoNextFade would silently stop these
														// calls.
														this.Invoke("PlayVSSE",0.5f);
												}
										);

										// This is scheduled at load time rather than after the
										// sequence, so the automatic finish comes 3.4 s after
										// loading.
										this.Invoke("AutoNextFade", AUTO_NEXT_TIME);
								}
						);
				}

				private void PlayVSSE()
				{
						Singleton<SoundUtil>.I.CallSE(109);
				}

				private void AppendModelUIAssetBundle()
				{
						// Each manager registers its entries only if its singleton exists; the
						// model and effect types queued here are the ones shown in Open and
						// released in Close.
						if(Singleton<ModelUIManager>.IsValid())
						{
								var data = new List<ModelUIManager.ModelUIDataFromAssetBundle>();
								data.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.Versus, 1));

								Singleton<ModelUIManager>.I.AddAssetBundlesLoadCollectAppend(data);
						}

						if(Singleton<EffectUIManager>.IsValid())
						{
								var data = new List<EffectUIManager.EffectUIDataFromAssetBundle>();
								data.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.VsB, 0));
								data.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.VsF, 2));

								Singleton<EffectUIManager>.I.AddAssetBundlesLoadCollectAppend(data);
						}
				}



				public override void Close ()
				{
						// Releases the model and effects requested in Open before the object is
						// destroyed.
						Singleton<ModelUIManager>.I.ReleaseObject(ModelUIManager.ModelType.Versus);
						Singleton<EffectUIManager>.I.ReleaseObject(EffectUIManager.EffectType.VsB);
						Singleton<EffectUIManager>.I.ReleaseObject(EffectUIManager.EffectType.VsF);

						GameObject.Destroy(this.gameObject);
				}

				/// <summary>
				/// バトル用初期化
				/// </summary>
				/// <param name="data">Data.</param>
				public void Init(QuestVSViewData data)
				{
						// Home matches take stadium details from the user's stadium data, others
						// from the quest stage; club names and ids pass through unchanged.
						if(data.isHomeStadium)
						{
								Init(data.isHomeStadium, data.userStadiumData.name, data.userStadiumData.stadiumId,
										data.userStadiumData.stadiumLevel, data.userStadiumData.stadiumModelId,
										data.clubName, data.clubId, data.enemyClubName, data.enemyClubId);
						}
						else
						{
								Init(data.isHomeStadium, data.questStage.StadiumName, data.questStage.StadiumId,
										data.questStage.StadiumLevel, data.questStage.StadiumModelId,
										data.clubName, data.clubId, data.enemyClubName, data.enemyClubId);
						}
				}

				/// <summary>
				/// 共通初期化
				/// </summary>
				/// <param name="isHome">Is home.</param>
				/// <param name="stadiumname">Stadiumname.</param>
				/// <param name="stadiumId">Stadium identifier.</param>
				/// <param name="stadiumLevel">Stadium level.</param>
				/// <param name="stadiumModelId">Stadium model identifier.</param>
				/// <param name="userClubName">User club name.</param>
				/// <param name="userClubId">User club identifier.</param>
				/// <param name="enemyClubName">Enemy club name.</param>
				/// <param name="enemyClubId">Enemy club identifier.</param>
				public void Init(bool isHome, string stadiumname, int stadiumId, int stadiumLevel, int stadiumModelId,
						string userClubName, int userClubId, string enemyClubName, int enemyClubId)
				{
						this.mButtonTapToNext.SetActive(false);

						this.mIsHomeStadium = isHome;

						if(isHome)
						{
								this.mLocationList[(int)LOCATION.HOME].SetActive(true);
								this.mLocationList[(int)LOCATION.AWAY].SetActive(false);
						}
						else
						{
								this.mLocationList[(int)LOCATION.HOME].SetActive(false);
								this.mLocationList[(int)LOCATION.AWAY].SetActive(true);
						}

						// A negative stadium id or model id hides both background images and
						// leaves the stadium sprite unset.
						if(stadiumId < 0 || stadiumModelId < 0)
						{
								BlackBG.enabled = false;
								stadiumBG.enabled = false;
						}
						else
						{
								this.stadiumBG.SetAssetBundleSprite(AssetBundleManager.Quest.VS_BG(stadiumId, stadiumModelId));
						}

						this.mTextStadiumName.text = stadiumname;

						this.mTextOwnClubName.text = userClubName;
						this.mOwnClubIcon.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(userClubId));

						this.mTextEnemyClubName.text = enemyClubName;
						this.mEnemyClubIcon.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(enemyClubId));
				}

				public void OnButtonTapToNext()
				{
						// Differs from AutoNextFade only by the tap sound.
						Singleton<SoundUtil>.I.CallSysSE_Tap();
						Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.Versus);
						Singleton<EffectUIManager>.I.RequestHide(EffectUIManager.EffectType.VsB);
						Singleton<EffectUIManager>.I.RequestHide(EffectUIManager.EffectType.VsF);
						Util.Action.CallOnce(ref this.onFinish);
				}

				public void AutoNextFade()
				{
						Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.Versus);
						Singleton<EffectUIManager>.I.RequestHide(EffectUIManager.EffectType.VsB);
						Singleton<EffectUIManager>.I.RequestHide(EffectUIManager.EffectType.VsF);
						Util.Action.CallOnce(ref this.onFinish);
				}

				/// <summary>
				/// VS演出終了、TAP演出開始
				/// </summary>
				public void OnActiveTapToNext()
				{
						this.mButtonTapToNext.SetActive(true);
						// The label is found by absolute scene path, which matches only when this
						// dialog's instance is named "UI_VSDialog(Clone)" under "/UIView" and the
						// label is active.
						GameObject btn = GameObject.Find("/UIView/UI_VSDialog(Clone)/Contents/TapToNext/UI_TapToNext(Clone)/Label");
						btn.AddComponent<UI_AlphaFlashController>();
				}
		}
}
