/*
 * Holds the result sequence, combo tracking, technical-point handling and enemy repositioning for
 * the defense-tackle training module, and defines the phase values that Phase1 takes in its
 * opening, in-game and result steps. GameResultInit starts the score playback, and its callback
 * hands off to GameResultFinish. mComboCount is shared by CalcTechnicalPointCombo, which raises
 * it, and EndTechnicalPointCombo, which TimeupEnd calls to clear it. UpdateEnemyWaitingPosition
 * uses each enemy's TrainingTmpFlag to carry a "was in damage" mark from one call to the next.
 */
using Soccer.Common;
using UnityEngine;
using Training;
using Training.UI;

public partial class GameManagerScript : Singleton<GameManagerScript>
{
    partial class GameMgrTrnDefenseTackle : TrainingModule
    {
        //---------------------------------------
        enum OPENING_PHASE
        {
            INIT,           //初期化
            PLAY,           //オープニング再生中
            FINISH,         //オープニング終了
        }

        //---------------------------------------
        enum IN_GAME_PHASE
        {
            INIT,           //初期化
            RUN,            //ランニング中
            JUDGE,          //ボールが近くに来たか
            JUDGE_RESULT,   //判定結果
            RESTART,        //リトライ
            WAIT,           //何もしない
            TIMEUP,         //タイムアップ
            GAMESET,        //ゲームセット（結果へ）
        }

        //---------------------------------------
        enum GAME_RESULT_PHASE
        {
            INIT,           // 初期化
            FINISH,         // スコア計算終了
            WAIT,           // 決着演出中
        }

        //-----------------------------------
        void GameResultInit()
        {
            //フデード開始
            gameMgr.FadeStepFadeIn();
            //ステップ移行
            SetPhase1((int)GAME_RESULT_PHASE.WAIT);

            // The phase is already WAIT when playback starts, so the INIT step is left at once;
            // the callback runs only after the score display ends, and it moves the phase to
            // FINISH.
            PlayScore(GetTotalTechnicalPoint(), () =>
            {
                HideTelopResultRank();
                //ステップ移行
                SetPhase1((int)GAME_RESULT_PHASE.FINISH);
            });
        }

        //---------------------------------------
        void GameResultFinish()
        {
            //ステップ移行
            SetPhase1((int)GAME_RESULT_PHASE.WAIT);
            // The phase returns to WAIT before FinishGame, so the FINISH step is left and
            // FinishGame is not reached again from FINISH.
            FinishGame();
        }

        //---------------------------------------
        protected override void TimeupEnd()
        {
            // Base time-up handling runs first, and then the combo count is cleared so no combo
            // carries into the result.
            base.TimeupEnd();

            //技術點コンボ終了
            EndTechnicalPointCombo();
        }

        //---------------------------------------
        void RestartGame()
        {
            //ステップ移行
            SetPhase1((int)IN_GAME_PHASE.RESTART);
        }
        /// <summary>
        /// For each enemy this either records a damage state or, once out of damage, walks the
        /// enemy back to its spot and gives it a ball. Enemies that mDiffSettings marks as movers
        /// still get the recovery step but are never repositioned.
        /// </summary>
        void UpdateEnemyWaitingPosition()
        {
            for (int i = 0; i < mEnemyPlayers.Length; i++)
            {
                var pl = mEnemyPlayers[i];
                if (pl.GetPhase() == PlMovePhase.PLM_DAMAGE)
                {
                    // The mark lets the recovery below run exactly once, on the first call after
                    // the enemy leaves the damage phase.
                    pl.TrainingTmpFlag = true;
                }
                else
                {
                    if (pl.TrainingTmpFlag == true)
                    {
                        pl.TrainingTmpFlag = false;
                        pl.BallGetDmgOFF();
                        pl.bodyHitDisable = true;
                    }
                    // Movers skip positioning here; only the recovery block above applies to them.
                    if (mDiffSettings.IsMovePlayer(i)) continue;
                    Vector3 waitPos;
                    // A placed enemy uses its own place position, and any other enemy uses a
                    // shared wait position looked up through its wait id.
                    if (mDiffSettings.IsPlacePlayer(i))
                    {
                        waitPos = mDiffSettings.GetEnemyPlacePos(i);
                    }
                    else
                    {
                        var waitid = mDiffSettings.GetEnemyWaitId(i);
                        waitPos = mDiffSettings.GetEnemyWaitPos(waitid);
                    }
                    // The threshold is 1 unit. At a distance of 1.5 the enemy is sent running to
                    // waitPos; at 0.8 it turns and holds a ball.
                    if (Vector3.Distance(pl.transform.position, waitPos) > 1f)
                    {
                        mEnemyPlayers[i].SetRunPhase(waitPos);
                    }
                    else
                    {
                        // This runs on every call while the enemy stays within range, so the
                        // facing is eased toward -z with factor 0.4 over successive frames.
                        pl.DirRotByNmlVec(Vector3.back, 0.4f);

                        // The ball is looked up by the enemy's index i, and it is activated and
                        // re-fitted to the player's origin on each call.
                        var ball = gameMgr.GameTrnGetBall(i);
                        ball.gameObject.SetActive(true);
                        ball.FitPlayer(pl.gameObject);
                        ball.transform.localPosition = Vector3.zero;
                    }
                }
            }
        }

        /// <summary>
        /// The base handling runs first. Point ids 46 and 48 get the Bonus effect and a gallery
        /// bonus word, and every other id gets the Base effect. The effect is shown on the
        /// controlled player, and the added points go into the running total.
        /// </summary>
        protected override void TechPtsCallBack(GameTechPtsData techPtsData)
        {
            base.TechPtsCallBack(techPtsData);

            var effectType = PointEffectManager.PointType.Base;
            if (techPtsData.id == 46 || techPtsData.id == 48)
            {
                effectType = PointEffectManager.PointType.Bonus;
                gameMgr.trainingGallery.RequestBonusWord();
            }
            //技術点効果生成
            CreateMainPointEffect(
                mControlPlayer.transform, techPtsData.addPoint, techPtsData.cmbCtr, effectType
                , 0.5f
                );
            AddTotalTechnicalPoint(techPtsData.addPoint);
        }

        //---------------------------------------
        void CalcTechnicalPointCombo()
        {
            // The first hit makes the count 1 and the delay 0, so no combo points are given. The
            // second hit makes the count 2 and the delay 1, which plays the tap sound and awards
            // addPlayPts(PTS_TKL_COMB_N, 1) at the ball.
            mComboCount++;

            int delayTime = mComboCount - 1;
            if (delayTime > 0)
            {
                //SE再生
                SoundUtil.I.CallSysSE_Tap();
                //技術點取得
                int addPoint = addPlayPts(PLPTS.PTS_TKL_COMB_N, delayTime);
                //技術点効果生成
                CreateMainPointEffect(
                    gameMgr.BallGo.transform.position, addPoint, delayTime, PointEffectManager.PointType.Combo
                    , 0.5f
                    );
                AddTotalTechnicalPoint(addPoint);
            }
        }

        //---------------------------------------
        void EndTechnicalPointCombo()
        {
            // Only the count is cleared, so the next hit starts again from a count of 1.
            mComboCount = 0;
        }

        //---------------------------------------
        void AllEnemyDamageOff()
        {
            //プレイヤー                    
            for (int i = 0; i < mEnemyPlayers.Length; i++)
            {
                var pl = mEnemyPlayers[i];
                if (pl != null)
                {
                    pl.BallGetDmgOFF();
                    pl.bodyHitDisable = true;
                    pl.TrainingTmpFlag = false;
                }
            }
        }
    }
}
