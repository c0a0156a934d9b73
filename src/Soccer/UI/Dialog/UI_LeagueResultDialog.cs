/*
 * Plays the end-of-league result sequence for the user's club. Init fills the plates from the
 * reward model and registers trophies, model UI, effects and jingles with the asset bundle collect
 * loader. Once loading finishes, it starts the Direction coroutine. Direction chains coroutines
 * that reveal the club plate, count up rank and points, show trophies and rewards, and wait for
 * taps or the OK button between stages. When LeagueAppVersion is zero only the point-ranking stage
 * runs; otherwise point ranking, high-score ranking and the best-eleven dialog run in turn, all
 * sharing mModel and the same plate, reward and trophy objects. The sequence ends by calling
 * Close, which destroys the dialog and changes to the League scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Soccer.Common;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Soccer.UIScene;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// リーグ：リザルト ダイアログ.
    /// </summary>
    public class UI_LeagueResultDialog : UI_DialogAbstract
    {
        /// <summary>順位初期値</summary>
        private const int RANK_DEF = 999999;
        /// <summary>ポイント初期値</summary>
        private const int POINT_DEF = 0;
        /// <summary>結果表示時間[sec]</summary>
        private const float SHOW_SEC = 1f;

        /// <summary> 戻るを押した際のイベント </summary>
        public Action onClose;

        /// <summary> 報酬獲得戻りモデル </summary>
        private Soccer.Common.AjaxLeagueController.GetLastReward.Model.Param mModel;

        /// <summary>
        /// 閉じるボタン
        /// </summary>
        [SerializeField]
        private Button m_OkButton;

        /// <summary>
        /// リーグ名欄
        /// </summary>
        [SerializeField]
        private LeagueInfoController m_LeagueInfo;


        /// <summary>
        /// クラブプレート全体
        /// </summary>
        [Space(10)]
        [SerializeField]
        private GameObject m_ClubPlate;

        /// <summary>
        /// プロフィールアイコン
        /// </summary>
        [SerializeField]
        private Image m_Emblem;

        /// <summary>
        /// クラブ名欄
        /// </summary>
        [SerializeField]
        private Text m_ClubName;

        /// <summary>
        /// ユーザー名欄
        /// </summary>
        [SerializeField]
        private Text m_UserName;

        /// <summary>
        /// リーグ順位記号欄
        /// </summary>
        [SerializeField]
        private ImageSelector m_LeagueRank;

        /// <summary>
        /// 順位プレート全体
        /// </summary>
        [Space(10)]
        [SerializeField]
        private GameObject m_RankPlate;

        /// <summary>
        /// リーグ順位欄
        /// </summary>
        [SerializeField]
        private Text m_LeagueRankingTitle;

        /// <summary>
        /// リーグ順位欄
        /// </summary>
        [SerializeField]
        private Text m_LeagueRanking;

        /// <summary>
        /// リーグポイント全体
        /// </summary>
        [SerializeField]
        private GameObject m_PointObj;

        /// <summary>
        /// リーグポイント欄
        /// </summary>
        [SerializeField]
        private Text m_LeaguePoint;

        /// <summary>
        /// ハイスコア全体
        /// </summary>
        [SerializeField]
        private GameObject m_HighscoreObj;

        /// <summary>
        /// ハイスコア欄
        /// </summary>
        [SerializeField]
        private Text m_Highscore;

        /// <summary>
        /// 報酬ヘッダー
        /// </summary>
        [Space(10)]
        [SerializeField]
        private Text m_RewardsHeader;

        /// <summary>
        /// 報酬関連全て
        /// </summary>
        [SerializeField]
        private GameObject m_Rewards;

        /// <summary>
        /// 報酬オブジェクト
        /// </summary>
        [SerializeField]
        private UI_Result_Rewards m_RewardsObj;


        /// <summary>
        /// 表彰台用プールプレートオブジェクト
        /// </summary>
        [Space(10), SerializeField]
        private GameObject m_TrophyRenderPrefab;
        /// <summary>
        /// Trophy renderer instance created from m_TrophyRenderPrefab in Init. It is instantiated
        /// without a parent, so it is not destroyed along with this dialog; OnDestroy removes it
        /// explicitly.
        /// </summary>
        private GameObject m_TrophyObj;

        /// <summary>
        /// 表彰台用の各種オブジェクト
        /// </summary>
        [SerializeField]
        private GameObject m_TrophyRenderImage;
        /// <summary>
        /// 表彰台用の各種オブジェクト
        /// </summary>
        [SerializeField]
        private GameObject m_TrophyTextBG;
        /// <summary>
        /// 表彰台用の各種オブジェクト
        /// </summary>
        [SerializeField]
        private Text m_TrophyText;

        private GameObject m_RankingTrophy;
        private GameObject m_HiscoreTrophy;

        #region overried methods
        protected override void Awake()
        {
            base.Awake();
        }
        // 本ダイアログが遷移した時に呼ばれる.
        public override void Open()
        {
            // BGM停止
            Singleton<SoundUtil>.I.StopBgm();
        }

        // 閉じる時の処理
        public override void Close()
        {
            // このオブジェクトは板かを相応しくないので、ここで Deleteします。
            Destroy(gameObject);

            // リーグ上位に飛ばす
            Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.League,true,false);
        }

        /// <summary>
        /// Needed because m_TrophyObj lives outside this dialog's hierarchy; without this the
        /// trophy renderer would stay in the scene after the dialog is gone.
        /// </summary>
        private void OnDestroy()
        {
            if (m_TrophyObj != null)
            { Destroy(m_TrophyObj); }
        }
        #endregion overried methods
        /// <summary>
        /// Flag polled by WaitForClickOK and set by OnClickOK. It is reset at the start of each
        /// wait, so a click made before the wait began does not count.
        /// </summary>
        bool isSKip = false;
        /// <summary>データ設定</summary>
        /// <param name="param">リザルトパラメータ.</param>
        public void Init(Soccer.Common.AjaxLeagueController.GetLastReward.Model.Param param)
        {
            // The header and footer are hidden for the whole result sequence; this dialog does not
            // restore them itself before changing scenes.
            Singleton<UIManager>.I.SetDisplayHeader(false);
            Singleton<UIManager>.I.SetDisplayFooter(false);
            // Kept for the coroutines, which all read the model after loading finishes rather than
            // receiving it as an argument.
            mModel = param;
            var lastLadgue = param.lastLeague;
            m_LeagueInfo.SetPastData(lastLadgue);

            // クラブエンブレム取得
            m_Emblem.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(param.user.TeamId));
            // クラブ名
            m_ClubName.text = param.user.Name;
            // ユーザー名
            m_UserName.text = param.user.UserName;
            // 順位記号
            m_LeagueRank.SetImage(param.userLeagueLog.LeagueRank);
            // リーグ順位（普通に獲得しているこの画面と同じなので天井を0にして見せています。）
            m_LeagueRanking.text = "0<size=48>位</size>";
            // リーグ獲得ポイント
            m_LeaguePoint.text = "0pt";
            // ハイスコア
            m_Highscore.text = string.Format("{0}pt", param.userLeagueLog.MaxScore.ToString("N0"));

            // 各欄を閉じる
            m_RankPlate.SetActive(false);
            // Every plate starts hidden; the Direction coroutines activate them one stage at a
            // time, so skipping these lines would show everything before the animation starts.
            m_ClubPlate.SetActive(false);
            m_Rewards.SetActive(false);
            // Pool表彰台
            m_TrophyRenderImage.SetActive(false);
            m_TrophyTextBG.SetActive(false);

            // The OK button appears only inside WaitForClickOK, after rewards have been shown.
            m_OkButton.gameObject.SetActive(false);

            // 戻った時はリーグ画面に戻る
            onClose = () =>
            {
                // Only assigned here; Close performs the same League scene change on its own.
                Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.League,true,false);
            };
            // AssetBundle Managerのまとめ読み込みを初期化
            Singleton<AssetBundleManager>.I.LoadCollectInit();

            // Trophy and model or effect requests must be appended after LoadCollectInit and
            // before LoadCollectLoad, so that they join the same batch whose completion callback
            // starts Direction.
            m_TrophyObj = Instantiate(m_TrophyRenderPrefab);
            // Up to two IDs are collected, pool trophy first and then max-score ranking trophy.
            // For example, if both trophies were earned the list holds two image IDs; if neither
            // was earned it stays empty and nothing is appended.
            List<int> param_trophyImageIdList = new List<int>();
            if (param.acquiredTrophy != null)
            {
                param_trophyImageIdList.Add(param.acquiredTrophy.ImageId);
            }
            if (param.acquiredMaxScoreRankingTrophy != null)
            {
                param_trophyImageIdList.Add(param.acquiredMaxScoreRankingTrophy.ImageId);
            }
            if (param_trophyImageIdList.Count > 0)
            {
                m_TrophyObj.GetComponent<UI_TrophyRender>().AppendAssetBundleTrophies(param_trophyImageIdList);
            }

            // モデルUIとエフェクトとサウンドを追加する
            AppendAssetBundleInfos();
            // まとめて読み込みの開始命令をだす。　終わったら引数のアクションが実行される。
            Singleton<AssetBundleManager>.I.LoadCollectLoad((ptrs) =>
            {
                // リザルト演出
                StartCoroutine(Direction());
            });

        }
        /// <summary>
        /// Bound to the OK button; it only ends WaitForClickOK's loop and does not close the dialog
        /// itself.
        /// </summary>
        public void OnClickOK()
        {
            isSKip = true;
        }
        /// <summary>
        /// Shows the OK button and yields one frame at a time until OnClickOK flips the flag, then
        /// hides the button again.
        /// </summary>
        private IEnumerator WaitForClickOK()
        {
            m_OkButton.gameObject.SetActive(true);
            isSKip = false;
            while (!isSKip)
            {
                yield return null;
            }
            m_OkButton.gameObject.SetActive(false);
            yield break;
        }
        private IEnumerator Direction()
        {
            // モデル表示
            yield return StartCoroutine(ShowModelUI());

            // クラブ名欄
            m_ClubPlate.SetActive(true);
            // From() makes the plate grow from zero height to its current Y scale over 0.25
            // seconds instead of shrinking it.
            m_ClubPlate.transform.DOScaleY(0f, 0.25f).From();
            Singleton<SoundUtil>.I.CallSE(103);
            // 少し待って
            yield return new WaitForSeconds(0.1f);

            // Version zero leagues show points and high score together and run only the
            // point-ranking stage; other versions run point ranking, then high-score ranking, then
            // best eleven.
            if (mModel.lastLeague.LeagueAppVersion == 0)
            {
                m_PointObj.SetActive(true);
                m_HighscoreObj.SetActive(true);
                m_Highscore.text = $"{mModel.userLeagueLog.MaxScore:N0}pt";
                // リーグの順位・ポイント
                yield return StartCoroutine(ShowPointRankingReward());
            }
            else
            {
                m_PointObj.SetActive(true);
                m_HighscoreObj.SetActive(false);

                // ポイント順位報酬を見せる.
                yield return StartCoroutine(ShowPointRankingReward());

                // クラブ名欄
                m_ClubPlate.SetActive(true);
                // ShowPointRankingReward folds this plate to zero height when point rewards were
                // shown, so it is scaled back to 1 here; if nothing was folded it is already at 1
                // and nothing visibly changes.
                m_ClubPlate.transform.DOScaleY(1f, 0.25f);
                Singleton<SoundUtil>.I.CallSE(103);
                // 少し待って
                yield return new WaitForSeconds(0.1f);

                // もうみるものが無い事を示すためにポイントを非表示にしておく
                m_PointObj.SetActive(false);
                // Swaps the point row for the high-score row, which ShowHiscoreRankingReward then
                // counts up into.
                m_HighscoreObj.SetActive(true);

                // 最高点順位報酬を見せる.
                yield return StartCoroutine(ShowHiscoreRankingReward());
                // ベストイレブンを見せる
                yield return StartCoroutine(ShowBestEleven());
            }

            // 戻してやるんだ！
            Close();
        }


        /// <summary>
        /// Rank-and-points stage. It resets the rank plate, counts up to userLeagueLog.Ranking and
        /// Point, and shows the pool trophy if one was earned. It waits for a touch, then shows
        /// point-ranking rewards and waits for OK only when acquiredPresents is non-empty.
        /// </summary>
        private IEnumerator ShowPointRankingReward()
        {
            // 報酬の各欄はとりあえず閉じておく
            m_RewardsHeader.text = mModel.leagueRankingRewardCaption;
            m_RankPlate.SetActive(false);
            m_LeagueRankingTitle.text = "総合順位";
            // Zero Y scale is the starting point for the DOScaleY(1) grow animation further down.
            m_RankPlate.transform.localScale = new Vector3(1f, 0f, 1f);
            yield return null;

            // 表彰台
            bool showTrophy = (mModel.acquiredTrophy != null);
            // The trophy name is set now so that ShowTrophy reveals the correct caption later.
            if (showTrophy)
            {
                m_TrophyText.text = mModel.acquiredTrophy.Name;
            }

            // 順位をドーンと見せて
            Singleton<SoundUtil>.I.CallSE(103);
            // The texts are cleared before the plate grows so the placeholder values from Init do
            // not flash before ShowLeagueAnim writes its starting numbers.
            m_RankPlate.SetActive(true);
            m_LeagueRanking.text = string.Empty;
            m_LeaguePoint.text = string.Empty;
            m_RankPlate.transform.DOScaleY(1f, 0.25f);
            // 少し待って
            yield return new WaitForSeconds(0.5f);

            // リーグポイントの結果表示
            yield return StartCoroutine(ShowLeagueAnim(mModel.userLeagueLog.Ranking, m_LeaguePoint, mModel.userLeagueLog.Point));

            // 表彰台を表示
            if (showTrophy)
            {
                // Pool表彰台
                m_TrophyObj.GetComponent<UI_TrophyRender>().ShowTrophy(mModel.acquiredTrophy.ImageId);

                // Pool表彰台
                yield return StartCoroutine(ShowTrophy());
                // タップ待ち
                while (Input.touchCount == 0 || Input.GetTouch(0).phase != TouchPhase.Began) { yield return null; }
                // Pool表彰台
                yield return StartCoroutine(HideTrophy());
            }
            else
            {
                // タップ待ち
                while (Input.touchCount == 0 || Input.GetTouch(0).phase != TouchPhase.Began) { yield return null; }
            }

            // 報酬の有無に応じてその後見せる物が変わる
            if (mModel != null && mModel.acquiredPresents != null && mModel.acquiredPresents.Count > 0)
            {
                // 報酬あり
                // まずは順位欄を畳んで
                m_RankPlate.transform.DOScaleY(0f, 0.25f);
                // The delay staggers the two plates so the club plate folds 0.1 seconds after the
                // rank plate starts.
                m_ClubPlate.transform.DOScaleY(0f, 0.25f).SetDelay(0.1f);
                // 少し待って
                yield return new WaitForSeconds(0.5f);
                // 報酬をドーンと見せて
                m_Rewards.SetActive(true);

                // The reward panel opens whenever acquiredPresents is non-empty. The item list is
                // built only from leagueRankingReward, so when that is null the panel stays empty
                // but the OK wait still happens.
                if (mModel.leagueRankingReward != null)
                {
                    var rewardDataList = new List<QuestClearRewardData>();
                    var p = mModel.leagueRankingReward;
                    // A non-zero SelectableCardType adds one SelectCard entry ahead of the fixed
                    // presents. For example, a card type plus two details gives a three-item list
                    // with the card first.
                    if (p.SelectableCardType != 0)
                    {
                        var data = new QuestClearRewardData();
                        data.itemId = (int)p.SelectableCardType;
                        data.rewardName = p.SelectableCardTypeText;
                        data.type = UserPresentModel.PresentType.SelectCard;
                        rewardDataList.Add(data);
                    }
                    // Details are added in their stored order, and their integer Type is cast
                    // directly to PresentType. PresentDetails must be non-null here.
                    for (int i = 0; i < p.PresentDetails.Count; i++)
                    {
                        var detail = p.PresentDetails[i];
                        var data = new QuestClearRewardData();
                        data.itemId = detail.ValueId;
                        data.rewardName = detail.Text;
                        data.type = ((UserPresentModel.PresentType)detail.Type);
                        rewardDataList.Add(data);
                    }
                    // 報酬表示を行う
                    yield return StartCoroutine(m_RewardsObj.ShowReward(rewardDataList));
                }

                // （この画面もチーム画面に戻る前に報酬を受け取りましたをクリックする必要があります）
                yield return StartCoroutine(WaitForClickOK());
            }
        }
        /// <summary>
        /// High-score stage, mirroring ShowPointRankingReward. It counts up to MaxScoreRanking and
        /// MaxScore, uses the max-score trophy, and uses the max-score presents and rewards.
        /// </summary>
        private IEnumerator ShowHiscoreRankingReward()
        {
            // 上でポイント報酬を受け取ってないと報酬部分にはアクセスできない。
            m_RewardsHeader.text = mModel.leagueMaxScoreRankingRewardCaption;
            // The reward panel from the point stage is still active only when acquiredPresents was
            // non-empty, which is the same condition that opened it; it is hidden before reusing
            // the panel.
            if (mModel != null && mModel.acquiredPresents != null && mModel.acquiredPresents.Count > 0)
            {
                yield return StartCoroutine(m_RewardsObj.HideReward2());
                m_Rewards.SetActive(false);
            }

            // 報酬の各欄はとりあえず閉じておく
            m_LeagueRankingTitle.text = "ハイスコア";
            m_RankPlate.SetActive(false);
            // As in the point stage, the plate is collapsed to zero height so the later
            // DOScaleY(1) grows it.
            m_RankPlate.transform.localScale = new Vector3(1f, 0f, 1f);
            yield return null;

            // 表彰台
            bool showTrophy = (mModel.acquiredMaxScoreRankingTrophy != null);
            if (showTrophy)
            {
                m_TrophyText.text = mModel.acquiredMaxScoreRankingTrophy.Name;
            }

            // 順位をドーンと見せて
            Singleton<SoundUtil>.I.CallSE(103);
            m_RankPlate.SetActive(true);
            m_LeagueRanking.text = string.Empty;
            // Only m_Highscore is cleared, because ShowLeagueAnim writes into it for this stage
            // instead of m_LeaguePoint.
            m_Highscore.text = string.Empty;
            m_RankPlate.transform.DOScaleY(1f, 0.25f);
            // 少し待って
            yield return new WaitForSeconds(0.5f);

            // リーグポイントの結果表示
            yield return StartCoroutine(ShowLeagueAnim(mModel.userLeagueLog.MaxScoreRanking, m_Highscore, mModel.userLeagueLog.MaxScore));

            // 表彰台を表示
            if (showTrophy)
            {
                // Pool表彰台
                m_TrophyObj.GetComponent<UI_TrophyRender>().ShowTrophy(mModel.acquiredMaxScoreRankingTrophy.ImageId);

                // Pool表彰台
                yield return StartCoroutine(ShowTrophy());
                // タップ待ち
                while (Input.touchCount == 0 || Input.GetTouch(0).phase != TouchPhase.Began) { yield return null; }
                // Pool表彰台
                yield return StartCoroutine(HideTrophy());
            }
            else
            {
                // タップ待ち
                while (Input.touchCount == 0 || Input.GetTouch(0).phase != TouchPhase.Began) { yield return null; }
            }

            // 報酬の有無に応じてその後見せる物が変わる
            if (mModel != null && mModel.acquiredMaxScoreRankingPresents != null && mModel.acquiredMaxScoreRankingPresents.Count > 0)
            {
                // 報酬あり
                // まずは順位欄を畳んで
                m_RankPlate.transform.DOScaleY(0f, 0.25f);
                // Same staggered fold as the point stage, leaving room for the reward panel.
                m_ClubPlate.transform.DOScaleY(0f, 0.25f).SetDelay(0.1f);
                // 少し待って
                yield return new WaitForSeconds(0.5f);
                // 報酬をドーンと見せて
                m_Rewards.SetActive(true);

                // This is the high-score counterpart of the reward list build. The panel opens
                // whenever acquiredMaxScoreRankingPresents is non-empty, even if
                // leagueHighScoreRankingReward is null.
                if (mModel.leagueHighScoreRankingReward != null)
                {
                    var rewardDataList = new List<QuestClearRewardData>();
                    var p = mModel.leagueHighScoreRankingReward;
                    if (p.SelectableCardType != 0)
                    {
                        var data = new QuestClearRewardData();
                        data.itemId = (int)p.SelectableCardType;
                        data.rewardName = p.SelectableCardTypeText;
                        data.type = UserPresentModel.PresentType.SelectCard;
                        rewardDataList.Add(data);
                    }
                    for (int i = 0; i < p.PresentDetails.Count; i++)
                    {
                        var detail = p.PresentDetails[i];
                        var data = new QuestClearRewardData();
                        data.itemId = detail.ValueId;
                        data.rewardName = detail.Text;
                        data.type = ((UserPresentModel.PresentType)detail.Type);
                        rewardDataList.Add(data);
                    }
                    // 報酬表示を行う
                    yield return StartCoroutine(m_RewardsObj.ShowReward(rewardDataList));
                }

                // （この画面もチーム画面に戻る前に報酬を受け取りましたをクリックする必要があります）
                yield return StartCoroutine(WaitForClickOK());
            }
        }

        private IEnumerator ShowBestEleven()
        {
            // 11人ないとベストイレブンの発表はしない感じ
            if (mModel.userLeagueTalentCardsFw.Count < 3
                || mModel.userLeagueTalentCardsMf.Count < 4
                || mModel.userLeagueTalentCardsDf.Count < 3
                || mModel.userLeagueTalentCardsGk.Count < 1)
            {
                // Best eleven needs at least 3 FW, 4 MF, 3 DF and 1 GK cards, which is 11 in
                // total; with fewer in any group, the stage ends at once and Direction closes.
                yield break;
            }
            // 順位欄を畳んで
            m_RankPlate.transform.DOScaleY(0f, 0.25f);
            m_ClubPlate.transform.DOScaleY(0f, 0.25f);
            // The announcement text model is hidden so it does not sit over the best-eleven
            // dialog.
            Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.League_Result_Anouncement_Txt);
            // 少し待って
            yield return new WaitForSeconds(0.25f);

            // The high-score reward panel was opened only under this same condition, so it is
            // hidden only then.
            if (mModel != null && mModel.acquiredMaxScoreRankingPresents != null && mModel.acquiredMaxScoreRankingPresents.Count > 0)
            {
                yield return StartCoroutine(m_RewardsObj.HideReward2());
                m_Rewards.SetActive(false);
            }

            bool isWait = true;
            // The dialog's callback clears isWait. Until it fires, this coroutine, and therefore
            // Direction's later Close call, does not continue.
            UI_LeagueBestElevenDialog.ShowDialog(mModel, () =>
            {
                isWait = false;
            });
            while (isWait)
            {
                yield return null;
            }

            yield break;
        }

        /// <summary>モデルUIのオートロード</summary>
        private void AppendAssetBundleInfos()
        {
            // Jingles are registered here too, so they load in the same collect batch as the model
            // UI and effect.
            AppendJingleSound();
            // モデルUI
            if (Singleton<ModelUIManager>.IsValid())
            {
                // Registration happens only when ModelUIManager exists. The curtain, the
                // announcement text and Besteleven_result are queued here; the last is later
                // replayed by ShowTrophy.
                var dataList = new List<ModelUIManager.ModelUIDataFromAssetBundle>();
                dataList.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.League_Result_Anouncement_Cartain, 1, 1, 1));
                dataList.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.League_Result_Anouncement_Txt, 1, 0, 1));
                dataList.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.Besteleven_result, 1, 0, 1));
                // ここで予約
                Singleton<ModelUIManager>.I.AddAssetBundlesLoadCollectAppend(dataList);
            }

            // エフェクト
            if (Singleton<EffectUIManager>.IsValid())
            {
                // LevelUpB is the effect ShowTrophy plays behind each trophy and HideTrophy
                // removes.
                var dataList = new List<EffectUIManager.EffectUIDataFromAssetBundle>();
                dataList.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.LevelUpB, 1, 1, 1));
                // ここで予約
                Singleton<EffectUIManager>.I.AddAssetBundlesLoadCollectAppend(dataList);
            }
        }

        /// <summary>モデルUIの表示</summary>
        private IEnumerator ShowModelUI()
        {
            // 表示は全部一気に出す. ごりおしです。
            Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.League_Result_Anouncement_Cartain);
            // Curtain and text are requested together in the same frame.
            Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.League_Result_Anouncement_Txt);

            // ちょっと待って
            yield return new WaitForSeconds(0.3f);
            // The jingle starts 0.3 seconds after the models appear.
            Singleton<SoundUtil>.I.CallJingle("jingle_003");
            // The BGM is muted for 1.2 seconds, with the 0.25 values passed as further timing
            // arguments to MuteBgmTime, so the jingle plays over silence.
            Singleton<SoundUtil>.I.MuteBgmTime(0f + 1.2f, 0.25f, 0.25f, 0f);
            // With the earlier 0.3 seconds, the stage lasts 5.0 seconds before Direction shows the
            // club plate.
            yield return new WaitForSeconds(0.0f + 4.7f);

            yield break;
        }
        /// <summary>
        /// Shrinks the trophy image and caption over 0.25 seconds and then deactivates them. The
        /// LevelUpB effect is hidden only after the shrink.
        /// </summary>
        private IEnumerator HideTrophy()
        {
            // Killing by GameObject finds only tweens tagged with SetTarget(GameObject). That is
            // why every trophy tween here sets its target explicitly; a plain shortcut tween
            // targets the transform and would survive this Kill.
            DOTween.Kill(m_TrophyRenderImage);
            DOTween.Kill(m_TrophyTextBG);

            m_TrophyRenderImage.transform.DOScale(0f, 0.25f).SetTarget(m_TrophyRenderImage);
            m_TrophyTextBG.transform.DOScale(0f, 0.25f).SetTarget(m_TrophyTextBG);

            yield return new WaitForSeconds(0.25f);
            m_TrophyRenderImage.SetActive(false);
            m_TrophyTextBG.SetActive(false);

            Singleton<EffectUIManager>.I.RequestHide(EffectUIManager.EffectType.LevelUpB);
            yield break;
        }
        private IEnumerator ShowTrophy()
        {
            // Any running grow or shrink is stopped first, so a half-finished HideTrophy tween
            // cannot pull the trophy back down.
            DOTween.Kill(m_TrophyRenderImage);
            DOTween.Kill(m_TrophyTextBG);
            // Hide-then-show restarts the effect, and the Besteleven_result model below, from the
            // beginning even if they are already visible.
            Singleton<EffectUIManager>.I.RequestHide(EffectUIManager.EffectType.LevelUpB);

            Singleton<EffectUIManager>.I.RequestShow(EffectUIManager.EffectType.LevelUpB, 0f, -5.5f);
            Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.Besteleven_result);
            Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.Besteleven_result);

            m_TrophyRenderImage.SetActive(true);
            // Both parts start at zero scale and grow to 1 over 0.25 seconds; the wait below lets
            // the grow finish before the caller starts waiting for a tap.
            m_TrophyRenderImage.transform.localScale = Vector3.zero;
            m_TrophyTextBG.transform.localScale = Vector3.zero;
            m_TrophyRenderImage.transform.DOScale(1f, 0.25f).SetTarget(m_TrophyRenderImage);
            m_TrophyTextBG.SetActive(true);
            m_TrophyTextBG.transform.DOScale(1f, 0.25f).SetTarget(m_TrophyTextBG);

            yield return new WaitForSeconds(0.25f);
            yield break;
        }
        /// <summary>
        /// Fires the Next trigger on both announcement models. It waits only for the curtain's
        /// completion callback, because the text trigger is given no callback.
        /// </summary>
        private IEnumerator HideModelUI()
        {
            bool isWait = true;
            // ベスト11に表示を切り替え
            Singleton<ModelUIManager>.I.SetAnimationTrigger(ModelUIManager.ModelType.League_Result_Anouncement_Cartain, "Next", true, () => { isWait = false; });
            // エピタクシー表示に切り替え
            Singleton<ModelUIManager>.I.SetAnimationTrigger(ModelUIManager.ModelType.League_Result_Anouncement_Txt, "Next", false);

            while (isWait)
            {
                yield return null;
            }

            yield break;
        }

        /// <summary>
        /// Counts the rank down from RANK_DEF and the value up from POINT_DEF over SHOW_SEC, then
        /// writes the exact goals. The rank always goes to m_LeagueRanking, while pointText lets
        /// the caller choose points or high score. A goalRank of zero or less shows 圏外 instead of a
        /// number for the whole animation.
        /// </summary>
        IEnumerator ShowLeagueAnim(int goalRank, Text pointText, int goalPoint)
        {
            var rank = RANK_DEF;
            var point = POINT_DEF;
            var startTime = Time.time;
            if (goalRank > 0)
            {
                m_LeagueRanking.text = $"{rank:N0}<size=48>位</size>";
            }
            else
            {
                m_LeagueRanking.text = "圏外";
            }
            pointText.text = $"{point:N0}pt";

            while (Time.time < startTime + SHOW_SEC)
            {
                // The count-up sound effect is called every frame while the numbers change.
                Singleton<SoundUtil>.I.CallSysSE_Result_CountUp();
                var multi = (Time.time - startTime) / SHOW_SEC;
                // Linear interpolation from RANK_DEF toward goalRank. For example, with goalRank 1
                // at multi 0.5, (1 - 999999) * 0.5 = -499999, plus 999999 gives 500000. A
                // goalPoint of 1200 at the same moment shows 600.
                rank = (int)((goalRank - RANK_DEF) * multi) + RANK_DEF;
                point = (int)(goalPoint * multi);
                if (goalRank > 0)
                {
                    m_LeagueRanking.text = $"{rank:N0}<size=48>位</size>";
                }
                else
                {
                    m_LeagueRanking.text = "圏外";
                }

                pointText.text = $"{point:N0}pt";

                yield return null;
            }

            // SE（タダン）
            Singleton<SoundUtil>.I.CallJingle("jingle_006");
            // The BGM is muted for the 3.5 seconds around the jingle_006 jingle. PlayBGM is then
            // scheduled for the same 3.5 seconds to restart bgm_102.
            Singleton<SoundUtil>.I.MuteBgmTime(3.5f, 0.25f, 0.25f, 0f);
            // Invoke looks up PlayBGM by its string name, so renaming that method silently stops
            // the BGM from restarting.
            Invoke("PlayBGM", 3.5f);

            // The loop ends before multi reaches 1, so its last frame can fall short of the goal;
            // these lines set the exact final rank and value.
            if (goalRank > 0)
            {
                m_LeagueRanking.text = $"{goalRank:N0}<size=48>位</size>";
            }
            else
            {
                m_LeagueRanking.text = "圏外";
            }
            pointText.text = $"{goalPoint:N0}pt";

            yield break;
        }

        /// <summary>
        /// Only reached through Invoke in ShowLeagueAnim, once per stage that counts up.
        /// </summary>
        void PlayBGM()
        {
            Singleton<SoundUtil>.I.CallBgm("bgm_102");
        }

        /// <summary>
        /// モデルレベルアップログ用ジングルサウンド
        /// </summary>
        public void AppendJingleSound()
        {
            // Called from AppendAssetBundleInfos, between LoadCollectInit and LoadCollectLoad, so
            // the result jingles are loaded before CallJingle uses them.
            Singleton<SoundUtil>.I.AddCollectSoundAppends(AssetBundleManager.ResultDialogJingles());
        }


    }
}
