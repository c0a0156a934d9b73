/*
 * Runs the baseball batting training's per-batter flow: advancing to the next batter, turning each
 * result into a dialog entry, voice lines and sound effects, switching the camera and score gauge,
 * and forcing an end with a fixed result set. Voice lines come from weighted LotName tables, which
 * InitRandomSound must fill before PlayJudgeSound or VoiceLot read them. Phase changes go through
 * SetPhase1 with IN_GAME_PHASE values. CheckRunningTapSkip hands over to NextBatter, which either
 * restarts for the next batter or moves to GAMESET once the batter index reaches the number of
 * control players.
 */
using DG.Tweening;
using Soccer.Common;
using UnityEngine;
using Soccer.UI.Dialog;
using UnityEngine.SceneManagement;

public partial class GameManagerScript : Singleton<GameManagerScript>
{
    /// <summary>
    /// 練習：野球打撃
    /// </summary>
    private partial class GameMgrTrnBaseballPinball : TrainingModule
    {
        enum GAME_RUNNING_PHASE
        {
            RUN_INIT,
            RUN_REQUEST,
            RUNNING,
            RUN_END,
        }

        enum GAME_RESULT_PHASE
        {
            INIT,
            FINISH,
            WAIT,
        }

        enum OPENING_PHASE
        {
            INIT,
            PLAY,
			FINISH,
        }

        /// <summary>
        /// Cast to int for SetPhase1; WAIT parks the loop while a fade or callback finishes, as
        /// CheckRunningTapSkip does before its fade-out.
        /// </summary>
        enum IN_GAME_PHASE
        {
            INIT,
            GAME,
            JUDGE,
            JUDGE_RESULT,
            RUNNING,
            RESTART,
            GAMESET,
            WAIT,
        }

        enum CAMERA_MODE
        {
            FREE,
            BOX,
            HIT,
            RUNNING,
            HOMEIN,
        }

        /// <summary>
        /// Values are cast to and from the int resultBatter field, so their order matters: None is
        /// 0, Hit1 is 1, Hr1 is 4, Out1 is 8 and Num is 11.
        /// </summary>
        enum ResultBatter
        {
            None,
            Hit1,
            Hit2,
            Hit3,
            Hr1,
            Hr2,
            Hr3,
            Hr4,
            Out1,
            Out2,
            Out3,
            Num,
        }
        /// <summary>
        /// The long alias has the same value as Cyclehit, so either name compares equal.
        /// </summary>
        private enum ResultAttribute
        {
            None,
            Cyclehit,
            Num,
            RESULT_ATTRIBUTE_BB_CYCLE_ATTACK = Cyclehit,
        }

        /// <summary>
        /// Weighted random picker over names. With maxFlag false the draw range is the sum of the
        /// added rates, so with positive rates a name is always returned; with maxFlag true the
        /// range is fixed at 10000 and any share not covered by rates returns null.
        /// </summary>
        public class LotName
        {
            /// <summary>
            /// Draw range used only when maxFlag is set.
            /// </summary>
            readonly int RandMax = 10000;
            int count;
            int mRandMax;
            bool mMaxFlag;
            /// <summary>
            /// Parallel lists: a rate and its name share an index.
            /// </summary>
            System.Collections.Generic.List<int> mRates = new System.Collections.Generic.List<int>();
            System.Collections.Generic.List<string> mNames = new System.Collections.Generic.List<string>();
            public LotName(bool maxFlag = false)
            {
                mMaxFlag = maxFlag;
                if(mMaxFlag)
                {
                    mRandMax = RandMax;
                }else
                {
                    mRandMax = 0;
                }
            }
            public void AddValue(int rate, string name)
            {
                mRates.Add(rate);
                mNames.Add(name);
                // Cached for the RandomName loop.
                count = mRates.Count;
                if(!mMaxFlag)
                {
                    mRandMax += rate;
                }
            }

            public string RandomName()
            {
                // The int overload of Range excludes the upper bound, so rand lies in
                // 0..mRandMax-1; with no entries and maxFlag false both bounds are 0 and the loop
                // returns null.
                int rand = UnityEngine.Random.Range(0, mRandMax);
                int value = 0;
                for (int i = 0; i < count; i++)
                {
                    value += mRates[i];
                    // Uses <=, so the first entry wins one extra value: for rates 2333, 2333, 2333
                    // (range 6999) rand 0..2333 picks the first, 2334..4666 the second, 4667..6998
                    // the third.
                    if (rand <= value)
                    {
                        return mNames[i];
                    }
                }
                // Reached when rand lies past every cumulative rate, as in maxFlag tables: with a
                // single 2000 entry, rand 2001..9999 returns null.
                return null;
            }
        }

        /// <summary>
        /// Linear search returning the slot in mRunnerIds that holds this control-player index, or
        /// RUNNER_NONE when no slot holds it.
        /// </summary>
        private int GetRunnerId(int index)
        {
            for(int i=0;i< mRunnerIds.Length;++i)
            {
                if(mRunnerIds[i] == index)
                {
                    return i;
                }
            }
            return RUNNER_NONE;
        }

        /// <summary>
        /// Hides each active control player that holds no runner slot, leaving players on base
        /// visible at game set; null entries are skipped.
        /// </summary>
        private void PlayerGamesetHide()
        {
            for(int i=0;i< mControlPlayers.Count;++i)
            {
                PlayerScript pl = mControlPlayers[i];

                if (pl != null)
                {
                    int runnerIndex = GetRunnerId(i);
                    if (runnerIndex == RUNNER_NONE && pl.gameObject.activeSelf)
                    {
                        pl.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Writes nine fixed result entries into gameResultData slots 0 to 8, then disables input
        /// before the finish presentation; TimeupEnd runs only from the PlayFinish callback, after
        /// the sequence ends.
        /// </summary>
        public override void ForceBaseballEnd()
        {
            base.ForceBaseballEnd();

            //強制リザルトデータ
            var resultBaseball = new ResultBaseball[9];

            resultBaseball[0] = new ResultBaseball() {resultBatter=1, kickType = 1, score = 0, userCardId = 101, attribute = 0 };
            resultBaseball[1] = new ResultBaseball() {resultBatter=2, kickType = 2, score = 0, userCardId = 102, attribute = 0 };
            resultBaseball[2] = new ResultBaseball() {resultBatter=3, kickType = 3, score = 2, userCardId = 103, attribute = 0 };
            resultBaseball[3] = new ResultBaseball() {resultBatter=4, kickType = 1, score = 2, userCardId = 104, attribute = 1 };
            resultBaseball[4] = new ResultBaseball() {resultBatter=1, kickType = 1, score = 0, userCardId = 105, attribute = 0 };
            resultBaseball[5] = new ResultBaseball() {resultBatter=8, kickType = 1, score = 0, userCardId = 106, attribute = 0 };
            resultBaseball[6] = new ResultBaseball() {resultBatter=8, kickType = 2, score = 0, userCardId = 107, attribute = 0 };
            resultBaseball[7] = new ResultBaseball() {resultBatter=1, kickType = 3, score = 0, userCardId = 108, attribute = 0 };
            resultBaseball[8] = new ResultBaseball() {resultBatter=2, kickType = 2, score = 1, userCardId = 109, attribute = 0 };
            

            for (int i=0;i< resultBaseball.Length;++i)
            {
                gameMgr.gameResultData.SetBaseball(i, resultBaseball[i]);
            }

            DisableInput();

            PlayFinish(() =>
            {
                TimeupEnd();
            });
        }

        /// <summary>
        /// The far view disables the on-screen control and, when isShowScore is true, fades the
        /// point gauge out; the near view reverses both. When isShowScore is false the gauge is
        /// left as SetScoreHide set it.
        /// </summary>
        public void SetCamera(bool isFar)
        {
            gameMgr.CameraScr.SetCameraUpMode(isFar);
            if (isFar)
            {
                gameMgr.PuniconScr.PuniconDiable();
            }
            else
            {
                gameMgr.PuniconScr.PuniconEnable();                
            }
            if (isShowScore)
            {
                gameMgr.trainingUI.FadePointGauge(!isFar);
            }
        }
        /// <summary>
        /// Stores the flag SetCamera checks, so later camera switches won't bring a hidden gauge
        /// back.
        /// </summary>
        public void SetScoreHide(bool isHide)
        {
            isShowScore = !isHide;
            gameMgr.trainingUI.FadePointGauge(!isHide);
        }


        /// <summary>
        /// 開始_オープニング_カメラ開始
        /// </summary>
        void StartOpeningCamera()
        {
            // Puts the training anchor 110 units up at z -28, pitched 45 degrees down; lerp is
            // then turned off so the camera jumps there instead of sweeping.
            mTrainingPos.position = new Vector3(0f, 110f, -28f);
            mTrainingPos.rotation = Quaternion.Euler(45.0f, 0f, 0f);

            gameMgr.CameraScr.SetCameraLerpNone();
        }

        /// <summary>
        /// ゲーム初期化_カメラ関連_箱焦点
        /// </summary>
        void InitBoxCamera()
        {
            mCameraMode = CAMERA_MODE.BOX;
            // Lerp is off so the camera cuts straight to the box mode when a batter is set up.
            gameMgr.CameraScr.SetCameraLerpNone();
        }

        /// <summary>
        /// Applies the run-up rate only to control players active in the hierarchy; inactive ones
        /// keep their previous rate. The default of 1 passes a rate of 1.
        /// </summary>
        void SetPlRunSpeed(float speed = 1f)
        {
            for (int i = 0; i < mControlPlayers.Count; i++)
            {
                PlayerScript pl = mControlPlayers[i];
                if (pl.gameObject.activeInHierarchy)
                {
                    pl.setTrnRunUpRate(speed);
                }
            }
        }

        /// <summary>
        /// ゲームプレイ_移動_タップスキップ確認
        /// </summary>
        void CheckRunningTapSkip()
        {
            PuniStatusData data = gameMgr.PlMgrScr.GetPuniStatus();

            // The phase goes to WAIT first so later frames stop running this check and only one
            // fade starts; the current run is committed with AddRunner before NextBatter runs
            // inside the fade-out callback.
            if (data.IsTapOn)
            {
                SetPhase1((int)IN_GAME_PHASE.WAIT);
                AddRunner(mRunCount, false);
                PlayFadeOut(() =>
                {
                    gameMgr.trainingUI.HideSlideTechPoint();
                    HideRunningModelUI();
                    NextBatter();
                }, FADE_TIME, FADE_TIME);
            }
        }

        /// <summary>
        /// Hides every home-run and score model UI in one pass, one RequestHide per model type.
        /// </summary>
        void HideRunningModelUI()
        {
            ModelUIManager.I.RequestHide(ModelUIManager.ModelType.Baseball_Hr1);
            ModelUIManager.I.RequestHide(ModelUIManager.ModelType.Baseball_Hr2);
            ModelUIManager.I.RequestHide(ModelUIManager.ModelType.Baseball_Hr3);
            ModelUIManager.I.RequestHide(ModelUIManager.ModelType.Baseball_Hr4);
            ModelUIManager.I.RequestHide(ModelUIManager.ModelType.Baseball_ScoreFlash);
            ModelUIManager.I.RequestHide(ModelUIManager.ModelType.Baseball_Score01);
            ModelUIManager.I.RequestHide(ModelUIManager.ModelType.Baseball_Score12);
            ModelUIManager.I.RequestHide(ModelUIManager.ModelType.Baseball_Score23);
            ModelUIManager.I.RequestHide(ModelUIManager.ModelType.Baseball_Score34);
            ModelUIManager.I.RequestHide(ModelUIManager.ModelType.Baseball_Score45);
            ModelUIManager.I.RequestHide(ModelUIManager.ModelType.Baseball_Score56);
            ModelUIManager.I.RequestHide(ModelUIManager.ModelType.Baseball_Score67);
            ModelUIManager.I.RequestHide(ModelUIManager.ModelType.Baseball_Score78);
            ModelUIManager.I.RequestHide(ModelUIManager.ModelType.Baseball_Score89);
        }

        /// <summary>
        /// ゲームプレイ_次の打者
        /// </summary>
        void NextBatter()
        {           
            // Records the finished batter in the dialog before the index moves on.
            SetBatterResult(mBatterIndex, mResultBaseball.resultBatter);
            int nextBatterIndex = mBatterIndex+1;
            // With the debug flag set, the same batter index is reused so the at-bat repeats
            // indefinitely.
            if (mDebugBatterInfinity)
            {
                nextBatterIndex = mBatterIndex;
            }
            InitBatter(nextBatterIndex);
            // mBatterIndex is read after InitBatter(nextBatterIndex); once it reaches
            // mControlPlayers.Count the game goes to the set branch instead of restarting.
            if (mBatterIndex < mControlPlayers.Count)
            {
                UpdatePlayerPosition();
                // With mDebugPlaceReset on, the goal positions from the previous batter are kept.
                if (!mDebugPlaceReset)
                {
                    CreateGoalPosition();
                }
                InitBoxCamera();
                SetPhase1((int)IN_GAME_PHASE.RESTART);
            }
            else
            {
                //得点結果表示はゲームセット後に表示する
                UpdatePlayerPosition(true);
                InitGameSet();
                SetPhase1((int)IN_GAME_PHASE.GAMESET);
            }
        }

        /// <summary>
        /// Maps the int result to the dialog's hit result: the four home-run kinds collapse to
        /// HomeRun and the three out kinds to OUT, while None, Num or any other value leaves
        /// HitResult.None.
        /// </summary>
        void SetBatterResult(int batterIndex, int resultBatter)
        {
            UI_BaseballGameDialog.HitResult result = UI_BaseballGameDialog.HitResult.None;
            switch ((ResultBatter)resultBatter)
            {
                case ResultBatter.Hit1:
                    result = UI_BaseballGameDialog.HitResult.Hit;
                    break;
                case ResultBatter.Hit2:
                    result = UI_BaseballGameDialog.HitResult.TwoBase;
                    break;
                case ResultBatter.Hit3:
                    result = UI_BaseballGameDialog.HitResult.ThreeBase;
                    break;
                case ResultBatter.Hr1:
                case ResultBatter.Hr2:
                case ResultBatter.Hr3:
                case ResultBatter.Hr4:
                    result = UI_BaseballGameDialog.HitResult.HomeRun;
                    break;
                case ResultBatter.Out1:
                case ResultBatter.Out2:
                case ResultBatter.Out3:
                    result = UI_BaseballGameDialog.HitResult.OUT;
                    break;
            }
            mBaseballGameDialog.SetResult(batterIndex, result);
        }

        /// <summary>
        /// True only for Hr1 to Hr4, values 4 to 7.
        /// </summary>
        private bool IsHR(int resultBatter)
        {
            switch (resultBatter)
            {
                case (int)ResultBatter.Hr1:
                case (int)ResultBatter.Hr2:
                case (int)ResultBatter.Hr3:
                case (int)ResultBatter.Hr4:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// ゲームプレイ_何で判定サウンド
        /// </summary>
        void PlayJudgeSound()
        {
            // Hit2 and Hit3 share one effect; home runs play only a voice here because their
            // jingle comes from PlayHrSound; all three out kinds draw from mOut1Sound.
            ResultBatter result = (ResultBatter)mResultBaseball.resultBatter;
            switch (result)
            {
                case ResultBatter.Hit1:
                    VoiceLot(mHit1Sound);
                    SoundUtil.I.CallSound("se_adc_201");
                    break;
                case ResultBatter.Hit2:
                    VoiceLot(mHit2Sound);
                    SoundUtil.I.CallSound("se_adc_202");
                    break;
                case ResultBatter.Hit3:
                    VoiceLot(mHit3Sound);
                    SoundUtil.I.CallSound("se_adc_202");
                    break;
                case ResultBatter.Hr1:
                    VoiceLot(mHr1Sound);
                    break;
                case ResultBatter.Hr2:
                    VoiceLot(mHr2Sound);
                    break;
                case ResultBatter.Hr3:
                    VoiceLot(mHr3Sound);
                    break;
                case ResultBatter.Hr4:
                    VoiceLot(mHr4Sound);
                    break;
                case ResultBatter.Out1:
                case ResultBatter.Out2:
                case ResultBatter.Out3:
                    VoiceLot(mOut1Sound);
                    SoundUtil.I.CallSound("se_adc_210");
                    break;
            }
        }

        /// <summary>
        ///  BGM ジングル
        /// </summary>
        void PlayHrSound()
        {
            // Plays one jingle for any home-run kind; every other result is silent here.
            ResultBatter result = (ResultBatter)mResultBaseball.resultBatter;
            switch (result)
            {
                case ResultBatter.Hr1:
                case ResultBatter.Hr2:
                case ResultBatter.Hr3:
                case ResultBatter.Hr4:
                    SoundUtil.I.CallSound("se_adc_203");
                    break;
            }
        }

        /// <summary>
        /// Skips playback when the lottery returns null, which maxFlag tables do for their
        /// uncovered share, or when it returns an empty name.
        /// </summary>
        void VoiceLot(LotName lotName)
        {
            string voice = lotName.RandomName();
            if (voice != null && voice != string.Empty)
            {
                SoundUtil.I.CallSound(voice);
            }
        }
        /// <summary>
        /// Must run before any VoiceLot call on these tables. Tables built with true cap the draw
        /// at 10000: mKickStart0Sound speaks only for rand 0..2000, about one draw in five, and
        /// mKickEndSound splits 0..1000 and 1001..2000, staying silent otherwise. The others sum
        /// their own rates, so they always pick a name.
        /// </summary>
        void InitRandomSound()
        {
            mKickStart0Sound = new LotName(true);
            mKickStart0Sound.AddValue(2000, "vic_baseball0004");

            mKickStart7Sound = new LotName();
            mKickStart7Sound.AddValue(1000, "vic_baseball0037");

            mKickStart8Sound = new LotName();
            mKickStart8Sound.AddValue(1000, "vic_baseball0036");

            mKickStart9Sound = new LotName();
            mKickStart9Sound.AddValue(1000, "vic_baseball0035");

            mKickEndSound = new LotName(true);
            mKickEndSound.AddValue(1000, "vic_baseball0003");
            mKickEndSound.AddValue(1000, "vic_baseball0005");

            mHit1Sound = new LotName();
            mHit1Sound.AddValue(2333, "vic_baseball0006");
            mHit1Sound.AddValue(2333, "vic_baseball0007");
            mHit1Sound.AddValue(2333, "vic_baseball0008");

            mHit2Sound = new LotName();
            mHit2Sound.AddValue(2333, "vic_baseball0009");
            mHit2Sound.AddValue(2333, "vic_baseball0010");
            mHit2Sound.AddValue(2333, "vic_baseball0011");

            mHit3Sound = new LotName();
            mHit3Sound.AddValue(2333, "vic_baseball0012");
            mHit3Sound.AddValue(2333, "vic_baseball0013");
            mHit3Sound.AddValue(2333, "vic_baseball0014");

            mHr1Sound = new LotName();
            mHr1Sound.AddValue(5000, "vic_baseball0015");
            mHr1Sound.AddValue(5000, "vic_baseball0016");

            // 9000 and 1000 out of 10000, so the second line plays about one draw in ten.
            mHr2Sound = new LotName();
            mHr2Sound.AddValue(9000, "vic_baseball0017");
            mHr2Sound.AddValue(1000, "vic_baseball0018");

            mHr3Sound = new LotName();
            mHr3Sound.AddValue(5000, "vic_baseball0019");
            mHr3Sound.AddValue(5000, "vic_baseball0020");

            mHr4Sound = new LotName();
            mHr4Sound.AddValue(5000, "vic_baseball0021");
            mHr4Sound.AddValue(5000, "vic_baseball0022");

            // Shares of 1500, 1500, 1500 and 500 give a range of 5000; the last line only wins
            // rand 4501..4999, about one draw in ten.
            mOut1Sound = new LotName();
            mOut1Sound.AddValue(1500, "vic_baseball0024");
            mOut1Sound.AddValue(1500, "vic_baseball0025");
            mOut1Sound.AddValue(1500, "vic_baseball0033");
            mOut1Sound.AddValue(500, "vic_baseball0034");
        }
    }



}
