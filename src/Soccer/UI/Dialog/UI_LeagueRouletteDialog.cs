/*
 * Runs a league roulette dialog in stages: an intro animation, a play button that spends medals
 * through an external start callback, a spin that the player stops, and a result display. Awake
 * disables the current EventSystem so input is blocked until the intro coroutine turns it back on,
 * and each stage of the spin coroutine toggles it again. OnClickButton dispatches on the clicked
 * object's name. Btn_Play calls onRouletteStartCallback, whose success callback records the hit
 * index and calls PlayRoulette, which drives PlayTurnRouletteEffect by polling mRouScr for state
 * changes. Init must set mRouScr before Open runs, because the intro polls it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Soccer.Common;
using Soccer.UI;
using DG.Tweening;

namespace Soccer.UI.Dialog
{
    public class UI_LeagueRouletteDialog : UI_DialogAbstract
    {

        /// <summary>
        /// The pause before the spin starts, applied only when mStepupCount is greater than zero.
        /// </summary>
        const float RANKUP_ROU_START_WAIT_TIME = 0.5f;
        const float RANKUP_ROU_STOP_WAIT_TIME = 0.5f;

        EventSystem mEventSystem;
        Rou.RouletteInfo mRouletteInfo;

        //ルーレット停止フラグ
        bool mIsRouletteStop;

		[SerializeField]
		RouletteButtonController mRouletteTopCtrl = null;

		[SerializeField]
		RoulettePlayButtonController mRoulettePlayButtonCtrl = null;

		[SerializeField]
		RouletteResultController mRouletteResultCtrl = null;

        //下部ボタンエリア
		[SerializeField]
        RectTransform mBottomButtons = null;

        public System.Action onBack;

        /// <summary>
        /// The first argument is the success callback and takes the hit item index and a medal
        /// number, of which only the index is used; the second is the error callback.
        /// </summary>
        public Action<Action<int, int>, Action> onRouletteStartCallback;
        public Rou mRouScr;

        int mResultItemNo;

		[SerializeField]
		GameObject mFloatingPanelGo = null;
		[SerializeField]
		Text mFloatingPanelText = null;

        int mHitGoodsIndex;
        int mStepupCount;

        protected override void Awake()
        {
            base.Awake();

            mEventSystem = EventSystem.current;
            // All UI input stays off until PlayShowRouletteEffect finishes.
            mEventSystem.enabled = false;
            // A zero duration snaps the bottom buttons off-screen straight away, ready for the
            // slide-in.
            BottomButtonsPlayEffect(false, 0.0f);
        }

        public override void Open()
        {
            SetUpShowRouletteEffect();
        }

        public override void Close()
        {
            GameObject.Destroy(this.gameObject);
        }
        
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="rouletteInfo">ルーレット情報</param>
        public void Init(Rou.RouletteInfo rouletteInfo, Rou rouScr, Action onResult)
        {
            mRouletteInfo = rouletteInfo;
			mRouletteTopCtrl.SetData(rouletteInfo.rouParam.TitleAssetId, rouletteInfo.period);
			mRoulettePlayButtonCtrl.SetData(rouletteInfo.rouParam.ButtonAssetId, mRouletteInfo.rouParam.UseAmount);
			mRoulettePlayButtonCtrl.UpdateHaveMedalNum(mRouletteInfo.userItemParam.Amount);
            mRouScr = rouScr;
            mRouScr.SetRouletteData(mRouletteInfo, onResult);

        }

        /// <summary>
        /// ルーレット回し
        /// </summary>
        void PlayRoulette()
        {
            mIsRouletteStop = false;

            int hitItemNo = mResultItemNo;

            // hitItemNo must be a valid index into listPrize, since it comes straight from the
            // start callback.
            Rou.RouletteInfo.Prize hitPrize = mRouletteInfo.listPrize[hitItemNo];
			mRouletteResultCtrl.SetData(hitPrize, 1);

            mHitGoodsIndex = hitItemNo;

            SetUpTurnRouletteEffect();
        }
        // ルーレット始まるエフェクト
        void SetUpShowRouletteEffect()
        {
            mEventSystem.enabled = false;
            StartCoroutine(PlayShowRouletteEffect());
        }
        IEnumerator PlayShowRouletteEffect()
        {
            float show_effect_duration = 0.5f;
            // Waits for mRouScr's opening demo; the buttons slide in over 0.5 s, then the play
            // button over 0.2 s, and only then is input enabled.
            while( !mRouScr.IsOpenDemoEnd())
            {
                yield return null;
            }
            BottomButtonsPlayEffect(true, show_effect_duration);
            mRouletteTopCtrl.PlayInEffect(show_effect_duration);
            yield return new WaitForSeconds(show_effect_duration);
            show_effect_duration = 0.2f;
            mRoulettePlayButtonCtrl.PlayInEffect(show_effect_duration);
            yield return new WaitForSeconds(show_effect_duration);
            mEventSystem.enabled = true;
            yield break;
        }
        // ルーレット回転エフェクト
        void SetUpTurnRouletteEffect()
        {
            mEventSystem.enabled = false;
            StartCoroutine(PlayTurnRouletteEffect());
        }
        IEnumerator PlayTurnRouletteEffect()
        {
            float t = 1f;
            // A positive step-up count adds the 0.5 s wait, tells StartRoulette to use its step-up
            // mode, and later keeps the stop button from fading.
            if(0 < mStepupCount)
            {
                yield return new WaitForSeconds(RANKUP_ROU_START_WAIT_TIME);
            }
            mRouScr.StartRoulette(mHitGoodsIndex, 0 < mStepupCount);
            // With t = 1, the top fades over 0.7 s, the bottom buttons over 1 s and the play
            // button over 0.3 s.
            mRouletteTopCtrl.PlayOutEffect(t - 0.3f);
            BottomButtonsPlayEffect(false, t);
            mRoulettePlayButtonCtrl.PlayOutEffect(t - 0.7f);
            while( !mRouScr.IsRouletteReady() )
            {
                yield return null;
            }
            mRoulettePlayButtonCtrl.ShowStopButton();
            mEventSystem.enabled = true;
            // Btn_Stop sets this flag; input is enabled only from the moment the stop button is
            // shown.
            while( !mIsRouletteStop )    // ルーレット停止ボタンが押された
            {
                yield return null;
            }
            mRouScr.StopRoulette();
            mEventSystem.enabled = false;
            if(mStepupCount == 0)
            {
                mRoulettePlayButtonCtrl.FadeOutStopButton(0.1f);
            }
            while( !mRouScr.IsDiscStop() )
            {
                yield return null;
            }
            bool fadeEnd = false;
            // Fades to white and, once the screen is covered, fades back in and restores black as
            // the fade colour. The coroutine resumes at the covered moment, so ResetRoulette
            // happens out of sight.
            Singleton<UIManager>.I.UIFade.FadeColorValue = Color.white;
            Singleton<UIManager>.I.UIFade.Out(()=>
            {
                fadeEnd = true;
                Singleton<UIManager>.I.UIFade.In(()=>{
                    Singleton<UIManager>.I.UIFade.FadeColorValue = Color.black;
                }, 0.2f, 0.5f);
            });
            while( !fadeEnd )
            {
                yield return null;
            }
            mRouScr.ResetRoulette();
            Rou.RouletteInfo.Prize hitPrize = mRouletteInfo.listPrize[mResultItemNo];
            // 結果画面エフェクト開始
            Rou.ShowEffect(hitPrize.itemType);
            // Results with several items play an effect coroutine that is awaited; a single item
            // uses PlayInEffect, whose returned duration is not waited on before input is
            // re-enabled.
            if( 1 < hitPrize.items.Count )
            {
                yield return StartCoroutine(mRouletteResultCtrl.PlayManyItemEffect());
            }
            else
            {
				t = mRouletteResultCtrl.PlayInEffect(); 
            }
            mEventSystem.enabled = true;
        }

        /// <summary>
        /// ルーレットUI表示
        /// </summary>
        public void ShowRouletteUIs()
        {
			mRouletteTopCtrl.PlayInEffect(0.2f);
			mRoulettePlayButtonCtrl.PlayInEffect(0.2f);
            BottomButtonsPlayEffect(true, 0.2f);
        }

        public IEnumerator PlayCloseEffect()
        {
            float t = 0.5f;
			mRoulettePlayButtonCtrl.PlayOutEffect(t);
			mRouletteTopCtrl.PlayOutEffect(t);
            BottomButtonsPlayEffect(false, t);
            yield break;

        }

        void BottomButtonsPlayEffect( bool is_in, float duration  )
        {
            if(is_in)
            {
                mBottomButtons.DOAnchorPos( Vector3.zero, duration );
            }
            else
            {
                // Slides the buttons down by twice their height and keeps the x position.
                mBottomButtons.DOAnchorPos( new Vector2(mBottomButtons.anchoredPosition.x, -mBottomButtons.sizeDelta.y * 2.0f), duration);
            }
        }

        public void OnClickButton(GameObject button)
        {
            switch(button.name)
            {
                case "Btn_Back":
                    StartCoroutine(PlayCloseEffect());
                    Util.Action.CallOnce(ref onBack);
                    break;

                case "Btn_Play":
                    // Nothing happens when the medals owned are fewer than the cost.
                    if(mRouletteInfo.rouParam.UseAmount <= mRouletteInfo.userItemParam.Amount)
                    {
                        onRouletteStartCallback(
                            (hitItemNo, medalNum) => {
                                // The medal count shown is read from userItemParam.Amount, not
                                // from the callback's medalNum.
                                mRoulettePlayButtonCtrl.UpdateHaveMedalNum(mRouletteInfo.userItemParam.Amount);
                                mResultItemNo = hitItemNo;
                                PlayRoulette();
                            },
                            () => {
								// ルーレット開始に伴うエラー
                            }
                        );
                    }
                    break;

                case "Btn_Stop":
                    mIsRouletteStop = true;
                    break;

                // Hides the result and any model UI, then slides the roulette controls back in
                // over 0.2 s for another spin.
                case "Btn_FinishResult":
					mRouletteResultCtrl.Hide();
					Singleton<ModelUIManager>.I.RequestHideAll();
                    ShowRouletteUIs();
					break;

                case "Btn_Feature":
					// 特典一覧
					UI_RouletteItemDialog ui_item = Singleton<UIManager>.I.CreateDialog<UI_RouletteItemDialog>(ResourceInfo.UI.Roulette.CreateRouletteItemDialog(), true);
					ui_item.Init(mRouletteInfo.listPrize);
					break;
            }
        }
    }
}
