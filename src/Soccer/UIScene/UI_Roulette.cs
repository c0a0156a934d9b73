/*
 * Runs the league roulette scene. Open hides the header, footer and screen tap, instantiates the
 * roulette prefab and creates the league roulette dialog. It then requests the roulette chosen by
 * the static RouletteId. Only after that reply has been turned into a Rou.RouletteInfo and handed
 * to the dialog does the roulette's LoadAB start. Meanwhile a coroutine polls the Rou component
 * until it is ready. Each draw the dialog asks for goes through a purchase request whose reply
 * updates the stored item amount, and Close stops sound and destroys the instantiated roulette.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using Soccer.Common;
using Soccer.UI.Dialog;
using Soccer.UI.Tutorial;

namespace Soccer.UIScene
{
    /// <summary>
    /// リーグルーレットシーン.
    /// </summary>
    public class UI_Roulette : UIController
    {
        /// <summary>
        /// Template for the roulette object; Open instantiates a copy and Close destroys that copy.
        /// </summary>
        [UnityEngine.SerializeField]
        private Prefab RouletteMain_prefab;
        
        /// <summary>
        /// ルーレットGameObject.
        /// </summary>
        private UnityEngine.GameObject mRouletteMainGo;

        /// <summary>
        /// ルーレットスクリプト.
        /// </summary>
        private Rou mRouScr;

        /// <summary>
        /// リーグルーレットダイアログ.
        /// </summary>
        private UI_LeagueRouletteDialog m_LeagueRouletteDialog;

        /// <summary>
        /// ルーレット情報.
        /// </summary>
        private Rou.RouletteInfo mRouletteInfo;

        /// <summary>
        /// ルーレットID.
        /// </summary>
        public static int mRouletteId = 1;
        
        /// <summary>
        /// ルーレットID.
        /// </summary>
        public static int RouletteId
        {
            // The property and the public field read and write the same static, which starts at 1.
            // The value is shared by every instance and kept between scene openings, and
            // InitLeagueRouletteDialog reads it when it requests the list.
            get
            {
                return mRouletteId;
            }
            set
            {
                mRouletteId = value;
            }
        }

        /// <summary>
        /// 起動時処理.
        /// </summary>
        protected override void Awake ()
        {
            base.Awake ();
        }

        /// <summary>
        /// Open内の処理です.
        /// </summary>
        /// <param name="onComplete">初期化完了時のコールバック</param>
        public override void Open(Action<bool> onComplete)
        {
            UIManager.I.SetDisplayFooter(false);
            UIManager.I.SetDisplayHeader(false);
            UIManager.I.SetDisplayScreenTap(false);

            //ルーレットを生成
            mRouletteMainGo = UnityEngine.Object.Instantiate (RouletteMain_prefab.gameObject);
            mRouScr = mRouletteMainGo.GetComponentInChildren<Rou> ();

            // The dialog must exist before the list request, because the request's success handler
            // calls Init and Open on it. LoadAB is passed in as that handler's continuation, so it
            // runs only after the roulette info has reached the dialog.
            CreateLeagueRouletteDialog();
            InitLeagueRouletteDialog(() => {
                mRouScr.LoadAB();
            });

            // Started by name, so StopCoroutine with the same string can stop it. It runs
            // alongside the list request rather than after it.
            StartCoroutine("InitializeWait", onComplete);
        }

        /// <summary>
        /// 準備完了待ち.
        /// </summary>
        /// <param name="onComplete">初期化完了時のコールバック</param>
        private IEnumerator InitializeWait(Action<bool> onComplete)
        {
            // Polls every 0.5 seconds instead of every frame. onComplete is only ever called with
            // true and only once IsStartReady holds, so if readiness never comes the callback is
            // never made.
            while (!mRouScr.IsStartReady())
            {
                yield return new UnityEngine.WaitForSeconds(0.5f);
            }

            //UI表示
            onComplete(true);
        }

        /// <summary>
        /// オブジェクトの破棄を行う.
        /// </summary>
        private void DestroyGameObject()
        {
            UnityEngine.Object.Destroy(mRouletteMainGo);
        }

        /// <summary>
        /// Close内の処理です.
        /// </summary>
        public override void Close()
        {
            SoundUtil.I.StopAllSound(string.Empty);
            DestroyGameObject();
            base.Close();
        }

        /// <summary>
        /// リーグルーレットダイアログを生成します.
        /// </summary>
        private void CreateLeagueRouletteDialog()
        {
            UIManager.I.SetDisplayFooter(false);
            UIManager.I.SetDisplayHeader(false);

            //リーグルーレットダイアログ生成
            this.m_LeagueRouletteDialog = UIManager.I.CreateDialog<UI_LeagueRouletteDialog>(ResourceInfo.UI.LeagueDialog.CreateLeagueRouletteDialog(), true);
            // Routes the dialog's back hook to BackScene; OnBackButton clears this hook before it
            // plays the close effect.
            this.m_LeagueRouletteDialog.onBack = this.OnLeagueRouletteBack;
        }

        /// <summary>
        /// 引くボタンが押された際の入り口.
        /// </summary>
        /// <param name="onSuccess">成功時のコールバック.</param>
        /// <param name="onError">エラー時のコールバック.</param>
        public void OnRouletteStartCallback(System.Action<int ,int> onSuccess, Action onError)
        {
            // Buys a draw with the roulette item's Id and No. On success the returned amount
            // overwrites the stored one, and the draw result is shifted down by one, so a server
            // result of 5 arrives as 4. On error only the error dialog is shown, its close action
            // does nothing, and onSuccess is not called.
            AjaxRouletteController.Purchase.Action(mRouletteInfo.rouItemParam.Id, mRouletteInfo.rouItemParam.No, 
            (AjaxRouletteController.Purchase.Model.Param result) =>
            {
                //アイテム所持数を決定
                mRouletteInfo.userItemParam.Amount = result.userItem.Amount;
                onSuccess(result.result - 1, result.userItem.Amount);
                
            },
            (Common.Error err) =>
            {

                UIManager.I.UIDialog.Show(err, () =>
                {
                    return;
                });

                return;
            });
        }

        /// <summary>
        /// リーグルーレットダイアログを表示.
        /// </summary>
        private void InitLeagueRouletteDialog(Action onSuccess)
        {
            //ルーレット情報を取得
            AjaxRouletteController.GetList.Action(RouletteId,
            (AjaxRouletteController.GetList.Model.Param result) =>
            {
                // Each reply builds a fresh RouletteInfo, replacing any earlier one, from the
                // server's user item, roulette and roulette item records.
                mRouletteInfo = new Rou.RouletteInfo();
                mRouletteInfo.userItemParam = result.userItem;
                mRouletteInfo.rouParam = result.roulette;
                mRouletteInfo.rouItemParam = result.rouletteItem;
                // EndAt is taken as DateTime ticks. Zero or less leaves period unset. A positive
                // value becomes the long time string of that moment followed by まで, so the date
                // part is left out.
                if(0 < result.rouletteItem.EndAt)
                {
                    DateTime dt = new DateTime(result.rouletteItem.EndAt);

                    mRouletteInfo.period = dt.ToLongTimeString() + "まで";
                }

                //交換する景品を決定
                var typeList = new List<int>()
                {
                    result.rouletteItem.Type1,
                    result.rouletteItem.Type2,
                    result.rouletteItem.Type3,
                    result.rouletteItem.Type4,
                    result.rouletteItem.Type5,
                    result.rouletteItem.Type6,
                    result.rouletteItem.Type7,
                    result.rouletteItem.Type8,
                    result.rouletteItem.Type9,
                    result.rouletteItem.Type10,
                    result.rouletteItem.Type11,
                    result.rouletteItem.Type12
                };
                // The twelve Type and ItemData fields are listed in the same order, so entry n of
                // typeList pairs with entry n of dataList when SetPrize receives them.
                var dataList = new List<string>()
                {
                    result.rouletteItem.ItemData1,
                    result.rouletteItem.ItemData2,
                    result.rouletteItem.ItemData3,
                    result.rouletteItem.ItemData4,
                    result.rouletteItem.ItemData5,
                    result.rouletteItem.ItemData6,
                    result.rouletteItem.ItemData7,
                    result.rouletteItem.ItemData8,
                    result.rouletteItem.ItemData9,
                    result.rouletteItem.ItemData10,
                    result.rouletteItem.ItemData11,
                    result.rouletteItem.ItemData12
                };
                mRouletteInfo.SetPrize(typeList, dataList, result.itemName);

                //リーグルーレットダイアログ表示
                this.m_LeagueRouletteDialog.Init(mRouletteInfo, mRouScr, () => { });
                // Assigned after Init and before Open, so once the dialog is open its start
                // callback goes to the purchase request.
                this.m_LeagueRouletteDialog.onRouletteStartCallback = this.OnRouletteStartCallback;
                this.m_LeagueRouletteDialog.Open();
                // onSuccess is not called on error; the error dialog takes the player back
                // instead.
                onSuccess();
            },
            (Common.Error err) =>
            {
                //エラーダイアログ
                UIManager.I.UIDialog.Show(err, () =>
                {
                    // When the list request fails, the dialog is never opened and LoadAB is never
                    // started; dismissing the error dialog leads back through BackScene.
                    this.OnLeagueRouletteBack();
                });

                //戻る
                return;
            });
        }

        #region TEST
        /// <summary>
        /// 引くボタンが押された際の入り口.
        /// </summary>
        /// <param name="onSuccess">成功時のコールバック.</param>
        /// <param name="onError">エラー時のコールバック.</param>
        public void TEST_OnRouletteStartCallback(System.Action<int, int> onSuccess, Action onError)
        {
            //アイテム所持数を決定
            mRouletteInfo.userItemParam.Amount--;

            //景品を決定
            var prize = UnityEngine.Random.Range(0, 12);

            onSuccess(prize, mRouletteInfo.userItemParam.Amount);
        }

        /// <summary>
        /// リーグルーレットダイアログを表示.
        /// </summary>
        private void TEST_InitLeagueRouletteDialog(Action onSuccess)
        {
            //リーグルーレットダイアログ表示
            this.m_LeagueRouletteDialog.Init(mRouletteInfo, mRouScr, () => { });
            this.m_LeagueRouletteDialog.onRouletteStartCallback = this.TEST_OnRouletteStartCallback;
            this.m_LeagueRouletteDialog.Open();
            onSuccess();
        }
        #endregion

        /// <summary>
        /// リーグルーレットダイアログの戻るボタンが押された際の処理です.
        /// </summary>
        private void OnLeagueRouletteBack()
        {
            SceneManager.I.BackScene();
        }

        /// <summary>
        /// バックキーを押した時の挙動です.
        /// UI認識があり、trueの場合はバックボタンが通常動作します.
        /// falseの場合はなにも返さないのと同じ状態です.
        /// </summary>
        public override bool OnBackButton()
        {
            // If the roulette allows going back, the dialog's back hook is cleared, its close
            // effect is started here and false is returned. Otherwise true is returned and nothing
            // is done here.
            if (this.mRouScr.IsBackable() == true)
            {
                this.m_LeagueRouletteDialog.onBack = null;
                StartCoroutine(this.m_LeagueRouletteDialog.PlayCloseEffect());
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
