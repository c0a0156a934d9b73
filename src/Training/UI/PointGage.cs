/*
 * Animates a vertical score gauge with rank markers for a training match. Init reads the five
 * grade thresholds from the match, builds a threshold list and a matching list of marker images,
 * places each marker along the gauge span in proportion to its threshold over the SS threshold,
 * and zeroes both values. Callers raise Value; each frame Update lets mTargetValue climb toward it
 * and UpdateGage resizes the fill bar and promotes the rank when mTargetValue crosses a higher
 * threshold. A promotion shrinks the previous rank image, pulses the new one, plays sounds and
 * spawns a rank-up effect at the fill's top. Init must run before Value is raised, since
 * UpdateGage reads the lists and maximum it sets.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using DG.Tweening;
using Soccer.Common;
namespace Training.UI
{
    public class PointGage : MonoBehaviour
    {
        // 配置スタート位置
        private RectTransform mPointStartPos;
        // 配置最終位置
        private RectTransform mPointEndPos;
        private RectTransform mGage;

        private RectTransform mRankSS;
        private RectTransform mRankS;
        private RectTransform mRankA;
        private RectTransform mRankB;
        private RectTransform mRankC;
        private RectTransform mRankSSImage;
        private RectTransform mRankSImage;
        private RectTransform mRankAImage;
        private RectTransform mRankBImage;
        private RectTransform mRankCImage;
        //ランク判定テキスト表示
        Text mTextRankSS;
        Text mTextRankS;
        Text mTextRankA;
        Text mTextRankB;
        Text mTextRankC;
        /// <summary>
        /// Score the gauge is heading for, set through Value; it may exceed mMaxValue, in which
        /// case the fill stops at full while mTargetValue keeps rising for rank checks.
        /// </summary>
        private float mValue;

        /// <summary>
        /// Displayed value: it climbs toward mValue in UpdateGage and drives both the fill height
        /// and the rank checks.
        /// </summary>
        private float mTargetValue;

        // ゲージのMaxの値
        private float mMaxValue;

        //
        // ランクダウンは無い
        // 現在のランクが達成点数に届いたら表示される。
        //

        // ランクポイント配列
        private List<int> mRankPointList;

        /// <summary>
        /// Rank image for each index of mRankPointList; indices 0 and 1 both hold the C image, so
        /// the no-rank index and C share one marker.
        /// </summary>
        private List<RectTransform> mRankImageList;

        // 現在のランク
        private int mCurrentRank;

        // ゲージ増量スピード
        private readonly float GageAddSpeed = 0.3f;
        // ランクアップボイスを消すフラグ
        bool mNoneRankupVoice = false;
        /// <summary>
        /// ゲージの値
        /// </summary>
        public float Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        /// <summary>
        /// ターゲット値における現在のランク
        /// </summary>
        public int CurrentRank
        {
            get
            {
                // Scans from the highest threshold down and returns the first index mTargetValue
                // has reached. Example with thresholds 0, 100, 200, 300, 400, 500 and mTargetValue
                // 250: index 2. Index 0 holds 0, so any non-negative value returns at least 0.
                for (int i = mRankPointList.Count - 1; i >= 0; i--)
                {
                    if (mRankPointList[i] <= mTargetValue)
                    {
                        return i;
                    }
                }

                return 0;
            }
        }

        void Awake()
        {
            mPointStartPos = base.transform.FindChild("PointStartPos").GetComponent<RectTransform>();
            mPointEndPos = base.transform.FindChild("PointEndPos").GetComponent<RectTransform>();
            mGage = base.transform.FindChild("Gage").GetComponent<RectTransform>();

            mRankSS = base.transform.FindChild("rankSS").GetComponent<RectTransform>();
            mRankSSImage = mRankSS.FindChild("SetPlayerTraningGaugeRankSS").GetComponent<RectTransform>();
            mRankS = base.transform.FindChild("rankS").GetComponent<RectTransform>();
            mRankSImage = mRankS.FindChild("SetPlayerTraningGaugeRankS").GetComponent<RectTransform>();
            mRankA = base.transform.FindChild("rankA").GetComponent<RectTransform>();
            mRankAImage = mRankA.FindChild("SetPlayerTraningGaugeRankA").GetComponent<RectTransform>();
            mRankB = base.transform.FindChild("rankB").GetComponent<RectTransform>();
            mRankBImage = mRankB.FindChild("SetPlayerTraningGaugeRankB").GetComponent<RectTransform>();
            mRankC = base.transform.FindChild("rankC").GetComponent<RectTransform>();
            mRankCImage = mRankC.FindChild("SetPlayerTraningGaugeRankC").GetComponent<RectTransform>();
            mTextRankSS = base.transform.FindChild("rankSS/RankSSText").GetComponent<Text>();
            mTextRankS = base.transform.FindChild("rankS/RankSText").GetComponent<Text>();
            mTextRankA = base.transform.FindChild("rankA/RankAText").GetComponent<Text>();
            mTextRankB = base.transform.FindChild("rankB/RankBText").GetComponent<Text>();
            mTextRankC = base.transform.FindChild("rankC/RankCText").GetComponent<Text>();
            mRankImageList = new List<RectTransform>();
            mRankImageList.Add(mRankCImage);
            mRankImageList.Add(mRankCImage);
            mRankImageList.Add(mRankBImage);
            mRankImageList.Add(mRankAImage);
            mRankImageList.Add(mRankSImage);
            mRankImageList.Add(mRankSSImage);
        }

        public void Init(GameMatchInfoModel.Param match, bool isNoneRunkupVoice = false)
        {
            mNoneRankupVoice = isNoneRunkupVoice;
            mValue = 0.0f;
            mTargetValue = 0.0f;
            // The SS threshold is the full scale, so the SS marker sits at the end position and
            // the fill reaches full exactly at SS.
            mMaxValue = match.ScoreGradeSS;
            // ランク判定基準値
            int RANK_STANDARD_SS = match.ScoreGradeSS;
            int RANK_STANDARD_S = match.ScoreGradeS;
            int RANK_STANDARD_A = match.ScoreGradeA;
            int RANK_STANDARD_B = match.ScoreGradeB;
            int RANK_STANDARD_C = match.ScoreGradeC;
            // Ordered so the index equals the rank number: 0 for no rank, then C, B, A, S, SS; the
            // top-down loops in CurrentRank and UpdateGage rely on thresholds rising with the
            // index.
            mRankPointList = new List<int>();
            mRankPointList.Add(0);
            mRankPointList.Add(RANK_STANDARD_C);
            mRankPointList.Add(RANK_STANDARD_B);
            mRankPointList.Add(RANK_STANDARD_A);
            mRankPointList.Add(RANK_STANDARD_S);
            mRankPointList.Add(RANK_STANDARD_SS);
            mTextRankSS.text = RANK_STANDARD_SS.ToString();
            mTextRankS.text = RANK_STANDARD_S.ToString();
            mTextRankA.text = RANK_STANDARD_A.ToString();
            mTextRankB.text = RANK_STANDARD_B.ToString();
            mTextRankC.text = RANK_STANDARD_C.ToString();
            // A zero C threshold is reached at the very start, so its label and scale mark are
            // hidden; CurrentRank then returns 1 after the reset, making C the starting rank.
            if (RANK_STANDARD_C == 0)
            {
                mTextRankC.gameObject.SetActive(false);
                Transform ScaleImg = mRankC.FindChild("SetPlayerTraningGaugeScale");
                ScaleImg.gameObject.SetActive(false);
            }
            // ゲージ高さ
            float GAGE_HEIGHT = mPointStartPos.anchoredPosition.y;
            float GAGE_MAX_HEIGHT = mPointEndPos.anchoredPosition.y - mPointStartPos.anchoredPosition.y;

            // ランク目印の表示位置
            var point = 0f;
            // Each marker y is start.y + span * threshold / max. Example: start.y -200, end.y 200,
            // max 500, threshold 300 gives -200 + 400 * 0.6 = 40.
            point = RANK_STANDARD_SS / mMaxValue;
            Vector2 rankPos = mRankSS.anchoredPosition;
            rankPos.y = GAGE_HEIGHT + GAGE_MAX_HEIGHT * point;
            mRankSS.anchoredPosition = rankPos;

            point = RANK_STANDARD_S / mMaxValue;
            rankPos = mRankS.anchoredPosition;
            rankPos.y = GAGE_HEIGHT + GAGE_MAX_HEIGHT * point;
            mRankS.anchoredPosition = rankPos;

            point = RANK_STANDARD_A / mMaxValue;
            rankPos = mRankA.anchoredPosition;
            rankPos.y = GAGE_HEIGHT + GAGE_MAX_HEIGHT * point;
            mRankA.anchoredPosition = rankPos;

            point = RANK_STANDARD_B / mMaxValue;
            rankPos = mRankB.anchoredPosition;
            rankPos.y = GAGE_HEIGHT + GAGE_MAX_HEIGHT * point;
            mRankB.anchoredPosition = rankPos;

            point = RANK_STANDARD_C / mMaxValue;
            rankPos = mRankC.anchoredPosition;
            rankPos.y = GAGE_HEIGHT + GAGE_MAX_HEIGHT * point;
            mRankC.anchoredPosition = rankPos;

            //最初は0ランク
            mCurrentRank = CurrentRank;

            // Draws the empty gauge at once, since Update skips while both values are equal.
            UpdateGage();
        }

        // Update is called once per frame
        void Update()
        {
            // Runs only while the displayed value differs from mValue; once they match the gauge
            // stays still.
            if(mValue != mTargetValue)
            {
                UpdateGage();
            }
        }

        /// <summary>
        /// ゲージ更新
        /// </summary>
        void UpdateGage()
        {
            // ターゲット値が現在値になるまで増量を行う
            mTargetValue += mMaxValue * GageAddSpeed * Time.deltaTime;

            // ターゲット値が現在値を超えないようにする
            if (mTargetValue >= mValue)
            {
                // The displayed value rises by mMaxValue * 0.3 per second, so empty to full takes
                // about 3.3 s; max 500 at 0.02 s frames adds 3 per frame. Overshoot snaps to
                // mValue, and if mValue was lowered the displayed value drops to it at once.
                mTargetValue = mValue;
            }

            // numVal feeds only the fill and is capped at the smaller of mValue and mMaxValue, so
            // the bar stops at full while mTargetValue can pass the maximum.
            float numVal = mTargetValue;

            // 値が最大ゲージ数より大きい場合は最大ゲージ数にする
            float gageNum = (mValue > mMaxValue) ? mMaxValue : mValue;

            // 数字は最大ゲージ数を超えないようにする
            // スコア部分は最大値を超えてもスコアは増える
            if (numVal >= gageNum)
            {
                numVal = gageNum;
            }

            // ゲージの高さと長さ
            float GAGE_HEIGHT = mPointStartPos.anchoredPosition.y;
            float GAGE_MAX_HEIGHT = mPointEndPos.anchoredPosition.y - mPointStartPos.anchoredPosition.y;
            // A zero maximum gives an empty bar instead of dividing by zero.
            float gageRate = mMaxValue == 0 ? 0 : (numVal / mMaxValue);

            // ゲージ位置
            Vector2 gageSize = mGage.sizeDelta;
            // Height grows with the rate and the anchored y is the midpoint of the filled span, so
            // the bar extends upward from the start position; span 400 at rate 0.5 gives height
            // 200 centred 100 above start.
            gageSize.y = (GAGE_MAX_HEIGHT * gageRate);
            mGage.sizeDelta = gageSize;

            Vector2 gagePos = mGage.anchoredPosition;
            gagePos.y = GAGE_HEIGHT + (GAGE_MAX_HEIGHT * gageRate) / 2f;
            mGage.anchoredPosition = gagePos;

            // ランクを更新する
            // 0より大きいランクをチェック
            for (int i = mRankPointList.Count - 1; i > mCurrentRank; i--)
            {
                // Walks thresholds from the top down to just above the current rank, so the first
                // hit is the highest rank reached and the break allows one promotion per call;
                // from rank 1, passing 200 and 300 in one frame goes straight to rank 3.
                if (mRankPointList[i] <= mTargetValue)
                {
                    // 順位が上位になっていたら、その数値

                    var oldRankNumber = mCurrentRank;
                    // 新しくなった順位として取得
                    mCurrentRank = i;

                    if (oldRankNumber < i)
                    {
                        // 以前のランク
                        if (oldRankNumber >= 0)
                        {
                            if (mRankImageList != null)
                            {
                                // Kills the old image's looping pulse before shrinking it to 0.75
                                // over 0.2 s.
                                mRankImageList[oldRankNumber].DOKill();
                                mRankImageList[oldRankNumber].DOScale(new Vector3(0.75f, 0.75f, 1f), 0.2f);
                            }
                            Singleton<SoundUtil>.I.CallJingle("jingle_106");

                            //------
                            //音再生
                            //----

                            if (Singleton<SoundUtil>.I.CheckSoundSourcePlaying("vic_training0003") == false)
                            {
                                // The voice plays only while the vic_training0003 source is silent
                                // and Init did not suppress rank-up voices; the jingle above plays
                                // regardless.
                                if (mNoneRankupVoice == false)
                                {
                                    Singleton<SoundUtil>.I.CallSound("vic_training0002");
                                }
                            }
                        }
                        //------
                        //ランク表示のスケールを変える
                        //----
                        if (mRankImageList[mCurrentRank] != null)
                        {
                            // Pulses the new rank image up to 1.2 in 0.4 s, down to 0.9 in 0.5 s,
                            // then loops between 0.9 and 1.1 indefinitely until a later promotion
                            // kills it; the callbacks read mCurrentRank when they run, not when
                            // queued.
                            mRankImageList[mCurrentRank].DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.4f).OnComplete(() =>
                            {
                                mRankImageList[mCurrentRank].DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.5f).OnComplete(() =>
                                {
                                    mRankImageList[mCurrentRank].DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.5f).SetLoops(-1, LoopType.Yoyo);
                                });
                            });
                        }

                        // The rank-up effect goes on layer 13 under this gauge, at the fill's top
                        // edge: start.y + span * rate.
                        GameObject newEfct = Soccer.Common.TrainingObjectSetup.InstantiateObject("Effects/Training/rankup");
                        TransformTool.SetLayerNo(newEfct.transform, 13);
                        RectTransform rec = newEfct.AddComponent<RectTransform>();
                        rec.SetParent(transform);

                        rec.anchoredPosition = new Vector2(0f, GAGE_HEIGHT + (GAGE_MAX_HEIGHT * gageRate));

                       
                    }
                    break;
                }
            }
        }
    }
}
