/*
 * Runs six extra active skills for a player. Each one is a step-by-step routine driven by the
 * shared fields mPhase1 and mTimer1, and each call advances it by one step. Most of them follow
 * the same path: a 0.06 s start delay, then a skill demo bracketed by GameMgrScr.ActSklActON and
 * ActSklActOFF, then a timed chase of the ball or of its traced landing point. Each cancel
 * condition ends the skill with actionEffectOFF and PlSetPhase(PLM_WAIT). The shooting skills
 * share one aiming block that ends in ActSkillShootVolleyOn. The one-two routine works as the
 * receiver: it watches the sender's OneTwoDuoPhase and reports back through PlOneTwoRevInvSub and
 * PlSetOneTwoPhase.
 */
using UnityEngine;
using DG.Tweening;
public partial class PlayerScript : MonoBehaviour
{

    //------------------------------------------------------------
    // [追加アクティブスキルフェーズ] 精密スライディング
    // [phase 0 ]
    // [投稿セットへ引き継ぎ]
    private void Ph0_ExtraSkill_Sub_ExquisiteSldShoot()
    {
        // Chase window in seconds. Phase 2 loads it into mTimer1 when the demo ends, and phase 3
        // cancels once that timer drops below zero. Phase 0 also adds 3.0 to it for the skill's
        // actionSkillNoCheckTimeDict entry, which gives 6.0.
        float pStayWaitTimer = 3.0f;
        // Despite its name, phase 4 uses this as a distance. The shot fires once ToIBallDistXZ is
        // below 3.0.
        float pBallHitTimer = 3.0f;      // ボールに接触して大丈夫な時間
        // Horizontal distance to the ball at which phase 3 picks a sliding animation and moves on
        // to phase 4.
        float pActSklChkRng = 3.0f;

        // Phase 0 runs once per activation only if mPhase1 is 0 when the skill starts. Every phase
        // shown only increments mPhase1 or leaves the skill through PlSetPhase.
        switch (this.mPhase1)
        {
            case 0:
                ++mPhase1;
                // Short start delay that phase 1 counts down with game time (DeltaTime3D).
                mTimer1 = 0.06f;
                // The entry is keyed by invocationActionSkillId and overwritten on each
                // activation. With pStayWaitTimer at 3.0 it is set to 6.0.
                actionSkillNoCheckTimeDict[invocationActionSkillId] = pStayWaitTimer + 3.0f;       // フィールドから元の位置（ハーフ戻り位置）に戻ることはないのでバグ防止で+3.0fしておく
                break;

            case 1: // 数フレーム待ち
                // Phase 1 uses DeltaTime3D, while phase 2 switches to RealTimeSpan.
                this.mTimer1 -= TimeManager.I.DeltaTime3D;
                if (this.mTimer1 < 0.0f)
                {
                    ++this.mPhase1;
                    // The run animation starts when phase 2 begins, whether or not a demo is
                    // shown.
                    SetAnimNo(ChrAnimNo.PlRun, 1.0f);

                    // The demo only starts when skills are enabled. For team 0 the demo wait is
                    // 0.5 s. For the other team it is 0.0, so phase 2 ends on its first unpaused
                    // call in which any real time has passed.
                    if (PlMgrScr.IsActSklEnable())
                    {
                        if (this.PlayerTm == 0)
                        {
                            this.mTimer1 = 0.5f;     // 自チームの時はデモを見せる
                        }
                        else
                        {
                            this.mTimer1 = 0.0f;     // デモは必要ない時
                        }

                        // Paired with ActSklActOFF(PlayerTm) in phase 2. IsActSklDemoOn mirrors
                        // whether the demo is running.
                        GameMgrScr.ActSklActON(this.invocationActionSkillId, this.invocationActionSkillLv, this.PlayerTm, this.PlayerNo);
                        IsActSklDemoOn = true;
                    }
                    else {
                        // No ActSklActON call here. Phase 2 still calls ActSklActOFF, because the
                        // disabled check there forces the timer to -1.
                        this.mTimer1 = 0.0f;     // デモは必要ない時
                    }
                }
                break;
            case 2: // ちょっと待つ
                // While the game is paused, phase 2 does nothing, so neither the demo timer nor
                // the phase moves.
                if (!GameMgrScr.IsGamePause())
                {
                    this.mTimer1 -= TimeManager.I.RealTimeSpan;  // ここはポーズに関わらず終了させたいのでリアルタイムに置き換え

                    // Forcing -1 makes the check below pass in this same call, so a skill-disable
                    // during the demo ends it at once.
                    if (!PlMgrScr.IsActSklEnable()) {
                        this.mTimer1 = -1.0f;   // スキル不可能なら終了
                    }

                    // When the demo ends, the timer is reloaded with the chase window, so from
                    // phase 3 on mTimer1 means time left to reach the ball.
                    if (this.mTimer1 < 0.0f)    
                    {
                        ++this.mPhase1;
                        //--- デモ終了タイミング
                        GameMgrScr.ActSklActOFF(this.PlayerTm);
                        IsActSklDemoOn = false;
                        //---
                        this.mTimer1 = pStayWaitTimer;       // 胴上げ時間（相手方が手を出せる時間）
                    }
                }
                break;
            case 3: // 通常ドリブル
                // After 3.0 s of DeltaTime3D this goes negative and phase 3 cancels below.
                this.mTimer1 -= TimeManager.I.DeltaTime3D;

                BallScript pBalScr = PlMgrScr.GetPlBallScr();


                //-----------------------------------------
                //
                // 3.20 違反の場合は発動キャンセル
                //
                //-----------------------------------------
                bool isInvocationCancel = false;


                //----------------------
                // 落下点計算
                Vector3 pBalNextPos = pBalScr.GetTracePos();
                //----------------------

                //-----------------
                if (!FieldScr.checkLineSimple(pBalNextPos))
                {
                    // A rejected traced landing point cancels the skill. The flags are collected
                    // first and acted on in one place, so every condition is checked before the
                    // single exit.
                    isInvocationCancel = true;
                }
                //-----------------

                if (PlMgrScr.IsBallKeepPlayer() || this.mTimer1 < 0.0f)
                {
                    // The skill ends if any player holds the ball or the chase window has run out.
                    isInvocationCancel = true;
                }

                // シュートされたら終了
                if (PlMgrScr.BkInfo_IsShoot())
                {
                    // A shot recorded in the BkInfo state also ends the chase.
                    isInvocationCancel = true;
                }

                //--- 発動キャンセル
                if (isInvocationCancel) {
                    // On cancel, effects are switched off and the player returns to PLM_WAIT. The
                    // return skips this call's movement.
                    actionEffectOFF();
                    PlSetPhase(PlMovePhase.PLM_WAIT);
                    return;
                }


                // The direction is normalized in 3D, but only x and z are applied below, so a
                // raised ball shortens the ground step. For example, a ball 3 up and 4 across
                // gives an x/z length of 0.8, so the player covers 80% of pRunSpeedOfDT.
                Vector3 pPlBcNml = (pBalScr._transform.position - _transform.position).normalized;
                // Turns the player to face the ball before moving.
                DirRotByNmlVec(pPlBcNml);


                float pSonicDashScale = 2.0f; // スキルではないので倍率は固定値
                // Speed is max speed times 2.0. For example, with GetMaxSpeed() at 7 and
                // DeltaTime3D at 0.02 the step is 7 × 2 × 0.02 = 0.28 per call.
                float pRunSpeed = GetMaxSpeed() * pSonicDashScale;
                float pRunSpeedOfDT = pRunSpeed * timeManager.DeltaTime3D;

                Vector3 pPlayerPos = _transform.position;
                pPlayerPos.x += pPlBcNml.x * pRunSpeedOfDT;
                pPlayerPos.z += pPlBcNml.z * pRunSpeedOfDT;
                // Only x and z change; the player's height stays as it was.
                _transform.position = pPlayerPos;

                // ToIBallDistXZ is read, not computed, in this method. Below 3.0 the slide starts.
                if (ToIBallDistXZ < pActSklChkRng )
                {
                    //-------- 決定アニメーション
                    if (this.PlSldDirXZNml.z > 0.0f)
                    {
                        // The side is chosen by the signs of PlSldDirXZNml, which this method
                        // never writes, so it holds whatever value was set earlier. When x and z
                        // are both positive, or both zero or negative, the result is PlSlidingL.
                        // For example, (0.6, 0.8) and (-0.6, -0.8) give L, and (0.6, -0.8) gives
                        // R.
                        if (this.PlSldDirXZNml.x > 0.0f)
                        {
                            SetAnimNo(ChrAnimNo.PlSlidingL);
                        }
                        else
                        {
                            SetAnimNo(ChrAnimNo.PlSlidingR);
                        }
                    }
                    else {
                        if (this.PlSldDirXZNml.x > 0.0f)
                        {
                            SetAnimNo(ChrAnimNo.PlSlidingR);
                        }
                        else
                        {
                            SetAnimNo(ChrAnimNo.PlSlidingL);
                        }
                    }
                    //--------            
                    ++this.mPhase1;
                }

                break;
            // Phase 4 has no timer. It lasts until the slide motion ends, someone holds the ball,
            // a shot is recorded, or the shot below fires.
            case 4:

                BallScript pBalScr2 = PlMgrScr.GetPlBallScr();

                bool isInvocationCancel2 = false;

                // 誰かにボールがとられても終了
                if (PlMgrScr.IsBallKeepPlayer())
                {
                    isInvocationCancel2 = true;
                }

                // シュートされたら終了
                if (PlMgrScr.BkInfo_IsShoot())
                {
                    isInvocationCancel2 = true;
                }

                // When the slide animation finishes without the ball coming within range, the
                // skill ends without a shot.
                if (IsMotionEnd())
                {
                    isInvocationCancel2 = true;
                }


                //--- 発動キャンセル
                if (isInvocationCancel2)
                {
                    actionEffectOFF();
                    PlSetPhase(PlMovePhase.PLM_WAIT);
                    return;
                }


                // ボールが近づいたらシュート

                if (ToIBallDistXZ < pBallHitTimer)   // 3.0m以下
                {
                    //---- シュートリプレイ有効化
                    SetShootReplayNo(1);    // なんとなくフェーズ1を使用
                    //----

                    // シュート方向の決定
                    tKickId = KICKID.K_NONE;
                    // Aiming: the reference point is pTmGKScr's position, or the goal center (z =
                    // GOAL_LINE for team 0, otherwise -GOAL_LINE) when it is null. On the player's
                    // side of x, the limit point sits at x = ±5.7 on that goal line. If the
                    // reference is at or beyond that limit, the shot aims at the goal center;
                    // otherwise it aims at the midpoint of the reference x and the limit.
                    float pGlWidth = 5.7f;
                    // Player 0 of TargetTm. A null result falls back to the goal center.
                    PlayerScript pTmGKScr = PlMgrScr.GetPlayerScr(TargetTm, 0);
                    Vector3 pGoalShootVec = Vector3.zero;
                    if (pTmGKScr == null)
                    {
                        pGoalShootVec = (this.PlayerTm == 0) ? new Vector3(0.0f, 0.0f, GOAL_LINE) : new Vector3(0.0f, 0.0f, -(GOAL_LINE));
                    }
                    else {
                        pGoalShootVec = pTmGKScr._transform.position;
                    }
                    // NG位置計算
                    Vector3 pNgPos = Vector3.zero;
                    Vector3 pGlPos = Vector3.zero;
                    // The side is set by the player's own x. Exactly 0 counts as the negative
                    // side.
                    if (this._transform.position.x > 0.0f)
                    {
                        pNgPos = (this.PlayerTm == 0) ? new Vector3(pGlWidth, 0.0f, GOAL_LINE) : new Vector3(pGlWidth, 0.0f, -(GOAL_LINE));
                        if (pGoalShootVec.x >= pNgPos.x)
                        {
                            pGlPos = (this.PlayerTm == 0) ? new Vector3(0.0f, 0.0f, GOAL_LINE) : new Vector3(0.0f, 0.0f, -(GOAL_LINE));
                        }
                        else
                        {
                            // For example, with the player at x = 4 and pTmGKScr at x = 1.0, the
                            // aim x is (1.0 + 5.7) / 2 = 3.35. With pTmGKScr at x = 6.0 the branch
                            // above aims at x = 0.
                            pGlPos = new Vector3((pGoalShootVec.x + pNgPos.x) / 2.0f, pNgPos.y, pNgPos.z);
                        }
                    }
                    else
                    {
                        pNgPos = (this.PlayerTm == 0) ? new Vector3(-(pGlWidth), 0.0f, GOAL_LINE) : new Vector3(-(pGlWidth), 0.0f, -(GOAL_LINE));
                        if (pGoalShootVec.x <= pNgPos.x)
                        {
                            pGlPos = (this.PlayerTm == 0) ? new Vector3(0.0f, 0.0f, GOAL_LINE) : new Vector3(0.0f, 0.0f, -(GOAL_LINE));
                        }
                        else
                        {
                            // Mirror case. With pTmGKScr at x = -2, the aim x is (-2 + -5.7) / 2 =
                            // -3.85. At x = -6 the shot goes to the center instead.
                            pGlPos = new Vector3((pGoalShootVec.x + pNgPos.x) / 2.0f, pNgPos.y, pNgPos.z);
                        }
                    }

                    // The aim point has y = 0, and the vector is normalized in 3D from the
                    // player's position. tKickId was set to K_NONE above and is passed to the
                    // shot.
                    Vector3 pGolVec = (pGlPos - this._transform.position).normalized;
                    DirRotByNmlVec(pGolVec);
                    // mPhase1 is not changed here.
                    ActSkillShootVolleyOn(this.tKickId, pGolVec, -1.0f, true,invocationActionSkillId, invocationActionSkillLv);
                }

                break;
        }

    }


    //------------------------------------------------------------
    // [追加アクティブスキルフェーズ] 山口インターセプト地上
    // [phase 0 ]
    private void Ph0_ExtraSkill_Sub_YamaguchiInterceptGrn()
    {
        // Loaded into mTimer1 when the demo ends. Phase 3 cancels when that timer runs out without
        // reaching the ball. Unlike the other skills here, no actionSkillNoCheckTimeDict entry is
        // set.
        float pStayWaitTimer = 3.0f;
        // Speed multiplier used by both the early chase in phase 1 and the main chase in phase 3.
        float pInterpSpdRate = 1.6f;
        // Step length of the current call. Phase 3 reuses it in the hold correction after reaching
        // the ball.
        float pInterpDist;

        switch (this.mPhase1)
        {
            case 0:
                ++mPhase1;
                mTimer1 = 0.06f;
                // Here the run animation and the facing toward the ball start in phase 0, before
                // the delay, not at the end of phase 1.
                SetAnimNo(ChrAnimNo.PlRun, 1.0f);

                BallScript pBalScrInit= PlMgrScr.GetPlBallScr();
                // PlSldDirXZNml holds the 3D-normalized direction to the ball. It is rewritten on
                // each movement call and used for the x/z step.
                this.PlSldDirXZNml = (pBalScrInit._transform.position - this._transform.position).normalized;
                DirRotByNmlVec(this.PlSldDirXZNml);
                break;
            case 1: // 数フレーム待ち
                // While the 0.06 s delay runs, the else branch below already moves the player
                // toward the ball, so the chase starts before the demo.
                this.mTimer1 -= TimeManager.I.DeltaTime3D;

                if (this.mTimer1 < 0.0f)
                {
                    ++this.mPhase1;

                    if (PlMgrScr.IsActSklEnable())
                    {
                        if (this.PlayerTm == 0)
                        {
                            this.mTimer1 = 0.5f;     // 自チームの時はデモを見せる
                        }
                        else
                        {
                            this.mTimer1 = 0.0f;     // デモは必要ない時
                        }

                        GameMgrScr.ActSklActON(this.invocationActionSkillId, this.invocationActionSkillLv, this.PlayerTm, this.PlayerNo);
                        IsActSklDemoOn = true;
                    }
                    else {
                        this.mTimer1 = 0.0f;     // デモは必要ない時
                    }

                }
                else {

                    // Runs only on calls where the delay has not yet expired.
                    BallScript pBalScrC = PlMgrScr.GetPlBallScr();

                    // 移動ベクトルの算出
                    this.PlSldDirXZNml = (pBalScrC._transform.position - this._transform.position).normalized;
                    DirRotByNmlVec(this.PlSldDirXZNml);

                    float pInterpSpeedRateC = pInterpSpdRate; // スキルではないので倍率は固定値
                    // For example, max speed 7 × 1.6 = 11.2 per second. At DeltaTime3D 0.02 that
                    // is a 0.224 step.
                    float pRunSpeedC = GetMaxSpeed() * pInterpSpeedRateC;
                    pInterpDist = pRunSpeedC * timeManager.DeltaTime3D;

                    Vector3 pPlayerPosC = _transform.position;
                    pPlayerPosC.x += this.PlSldDirXZNml.x * pInterpDist;
                    pPlayerPosC.z += this.PlSldDirXZNml.z * pInterpDist;
                    _transform.position = pPlayerPosC;

                }

                break;
            case 2: // ちょっと待つ
                // Paused play freezes the demo wait, as in the other skills.
                if (!GameMgrScr.IsGamePause())
                {
                    this.mTimer1 -= TimeManager.I.RealTimeSpan;  

                    if (!PlMgrScr.IsActSklEnable())
                    {
                        this.mTimer1 = -1.0f;   // スキル不可能なら終了
                    }

                    if (this.mTimer1 < 0.0f)
                    {
                        ++this.mPhase1;
                        //--- デモ終了タイミング
                        GameMgrScr.ActSklActOFF(this.PlayerTm);
                        IsActSklDemoOn = false;
                        //---
                        this.mTimer1 = pStayWaitTimer;       // 胴上げ時間（相手方が手を出せる時間）

                        BallScript pBalScrC3 = PlMgrScr.GetPlBallScr();
                        // Called once, at the moment phase 3 begins, on the ball fetched here.
                        pBalScrC3.ScaleBallSize(0.1f,false );
                    }
                }
                break;
            case 3: // 通常ドリブル
                // Checked before any movement. If another player or this one already holds the
                // ball, the skill ends this call.
                if (PlMgrScr.IsBallKeepPlayer())
                {
                    PlSetPhase(PlMovePhase.PLM_WAIT);
                    actionEffectOFF();
                    return;
                }

                BallScript pBalScr = PlMgrScr.GetPlBallScr();

                // 移動ベクトルの算出
                this.PlSldDirXZNml = (pBalScr._transform.position - this._transform.position).normalized;
                DirRotByNmlVec(this.PlSldDirXZNml);

                float pInterpSpeedRate = pInterpSpdRate; // スキルではないので倍率は固定値
                float pRunSpeed = GetMaxSpeed() * pInterpSpeedRate;
                pInterpDist = pRunSpeed * timeManager.DeltaTime3D;

                Vector3 pPlayerPos = _transform.position;
                pPlayerPos.x += this.PlSldDirXZNml.x * pInterpDist;
                pPlayerPos.z += this.PlSldDirXZNml.z * pInterpDist;
                _transform.position = pPlayerPos;

                // The chase timer is lowered after the step, and its expiry is only checked when
                // the ball is out of reach.
                this.mTimer1 -= TimeManager.I.DeltaTime3D;

                // Reach is 1.0 plus the ball's moveXZFrmSpeed. For example, a ball moving 0.3 per
                // frame is caught within 1.3.
                float pBallTchDist = 1.0f; // 接触と取得をPhase分けない（スピード見た目より小さくしておく）
                bool isInvocationCancel = false;
                bool isBallTouch = false;



                // なす不可能トラップ判定チェック　3.2
                if (TrapCheck())
                {
                    // When TrapCheck is true, effects and BallGetAtckOFF are switched off and a
                    // 1.2 s run boost at rate 1.6 is granted. The return does not call PlSetPhase
                    // or change mPhase1, so the next call runs phase 3 again.
                    actionEffectOFF();
                    BallGetAtckOFF();
                    // スキル発動中のボール取得禁止でのNG(あまりに気持ち良いのスキップ中に、弾かれるというが気持ち良くないため。)
                    this.runUpTimer = 1.2f;
                    this.runUpRate = 1.6f;

                    // Defence stamina comes from the invoked skill, with its timer set to 3
                    // seconds.
                    actionDefeStm = GetinvocationActionSkillStamina();
                    actionDefeStmTiemr = 3f;
                    return;
                }
                else {

                    // ボールを持っていたらフラグだけセットして終わる
                    if (IsBallKeep())
                    {
                        // Holding the ball sets both flags, but the reach check below still runs
                        // in this call.
                        isInvocationCancel = true;
                        isBallTouch = true;
                    }

                    // ボールが届いてたらホールドフェーズへ
                    if (this.ToIBallDistXZ < (pBallTchDist + pBalScr.moveXZFrmSpeed))
                    {
                        // Moves to phase 4, though the cancel block below already sends the player
                        // to PLM_WAIT in this call.
                        ++this.mPhase1;
                        //----- 落下とXZの距離合わせ
                        float pDecval = (ToIBallDistXZ - pInterpDist) / 2.0f;  // 1フレーム戻す + 半分補正する
                        Vector3 pPlayerPos2 = _transform.position;
                        pPlayerPos2.x += this.PlSldDirXZNml.x * pDecval;
                        pPlayerPos2.z += this.PlSldDirXZNml.z * pDecval;
                        _transform.position = pPlayerPos2;
                        //-----
                        // ホールドモードON
                        PlMgrScr.SetBallKeepPlayer(PlayerTm, PlayerNo, 1.0f, true);
                        //---
                        isInvocationCancel = true;
                        // After SetBallKeepPlayer both flags are set, so the cancel block and the
                        // boost block below both run.
                        isBallTouch = true;
                    }
                    else if (this.mTimer1 < 0.0f) // 待ち時間
                    {
                        // The timeout is only checked when the ball was not reached this call
                        // (else-if).
                        isInvocationCancel = true;
                    }

                    //--- 発動キャンセル
                    if (isInvocationCancel)
                    {
                        // Ends the skill for a hold or a timeout. For a timeout the boost block
                        // below is skipped.
                        PlSetPhase(PlMovePhase.PLM_WAIT);
                        actionEffectOFF();
                    }

                    //----------------
                    // スキル発動中のボール取得禁止でのNG(あまりに気持ち良いのスキップ中に、弾かれるというが気持ち良くないため。)
                    if (isBallTouch)
                    {
                        // Grants the same run boost and stamina as the TrapCheck branch, so a
                        // catch and a trap give the same reward.
                        actionEffectOFF();
                        BallGetAtckOFF();
                        this.runUpTimer = 1.2f;
                        this.runUpRate = 1.6f;

                        actionDefeStm = GetinvocationActionSkillStamina();
                        actionDefeStmTiemr = 3f;
                    }
                    // This break closes phase 3. The TrapCheck branch returns, so neither path
                    // falls into case 4.
                    break;
                }

            // Phase 4 only ends the skill. The hold path in phase 3 already sends the player to
            // PLM_WAIT before this can run.
            case 4:
                // Order matches the phase 3 exits: PLM_WAIT first, then effects off.
                PlSetPhase(PlMovePhase.PLM_WAIT);
                actionEffectOFF();
                break;
        }

    }

    //------------------------------------------------------------
    // [追加アクティブスキルフェーズ] 山口インターセプト滞空
    // [phase 0 ]
    private void Ph0_ExtraSkill_Sub_YamaguchiInterceptFly()
    {
        // Chase window for phase 3, and with +3.0 the actionSkillNoCheckTimeDict value, giving
        // 6.0.
        float pStayWaitTimer = 3.0f;

        switch (this.mPhase1)
        {
            case 0:
                ++mPhase1;
                mTimer1 = 0.06f;
                // Same 6.0-second entry as the other chase skills, keyed by the invoked skill id.
                actionSkillNoCheckTimeDict[invocationActionSkillId] = pStayWaitTimer + 3.0f;       // フィールドから元の位置（ハーフ戻り位置）に戻ることはないのでバグ防止で+3.0fしておく
                break;

            case 1: // 数フレーム待ち
                // Same 0.06 s game-time delay as the other skills; no movement happens during it
                // here.
                this.mTimer1 -= TimeManager.I.DeltaTime3D;
                if (this.mTimer1 < 0.0f)
                {
                    ++this.mPhase1;
                    SetAnimNo(ChrAnimNo.PlRun, 1.0f);

                    if (PlMgrScr.IsActSklEnable())
                    {
                        if (this.PlayerTm == 0)
                        {
                            this.mTimer1 = 0.5f;     // 自チームの時はデモを見せる
                        }
                        else
                        {
                            this.mTimer1 = 0.0f;     // デモは必要ない時
                        }

                        GameMgrScr.ActSklActON(this.invocationActionSkillId, this.invocationActionSkillLv, this.PlayerTm, this.PlayerNo);
                        IsActSklDemoOn = true;
                    }
                    else
                    {
                        this.mTimer1 = 0.0f;     // デモは必要ない時
                    }
                }
                break;

            case 2: // ちょっと待つ
                if (!GameMgrScr.IsGamePause())
                {
                    // Real time is used, so the demo length does not depend on DeltaTime3D.
                    this.mTimer1 -= TimeManager.I.RealTimeSpan;  // ここはポーズに関わらず終了させたいのでリアルタイムに置き換え

                    if (!PlMgrScr.IsActSklEnable())
                    {
                        this.mTimer1 = -1.0f;   // スキル不可能なら終了
                    }

                    if (this.mTimer1 < 0.0f)    
                    {
                        ++this.mPhase1;
                        //--- デモ終了タイミング
                        GameMgrScr.ActSklActOFF(this.PlayerTm);
                        IsActSklDemoOn = false;
                        //---
                        this.mTimer1 = pStayWaitTimer;       // 胴上げ時間（相手方が手を出せる時間）
                    }
                }
                break;

            case 3: // 通常ドリブル
                // The chase window counts down with game time. Below zero the cancel check further
                // down ends the skill.
                this.mTimer1 -= TimeManager.I.DeltaTime3D;

                BallScript pBalScr = PlMgrScr.GetPlBallScr();
                

                //-----------------------------------------
                //
                // 3.20 違反の場合は発動キャンセル
                //
                //-----------------------------------------
                bool isInvocationCancel = false;

                // なす不可能トラップ判定チェック　3.2
                if (TrapCheck()) {
                    // Same TrapCheck reward as the ground intercept: effects off, a 1.2 s run
                    // boost at 1.6, and defence stamina. mPhase1 stays 3.
                    actionEffectOFF();
                    BallGetAtckOFF();
                    // スキル発動中のボール取得禁止でのNG(あまりに気持ち良いのスキップ中に、弾かれるというが気持ち良くないため。)
                    this.runUpTimer = 1.2f;
                    this.runUpRate = 1.6f;

                    actionDefeStm = GetinvocationActionSkillStamina();
                    actionDefeStmTiemr = 3f;
                    return;
                }else{

                    // ボールを持っていたらボールキープ飛ぶ
                    if (IsBallKeep())
                    {
                        // ダッシュ倍率アップ によるダイビングヘッド
                        this.dogFightPowerUpRate = 1.5f;
                        // When this player holds the ball, a 1.5 power-up for 3.0 s is granted
                        // along with stamina and the run boost. The cancel flag then ends the
                        // skill in this call.
                        this.dogFightPowerUpTimer = 3.0f;

                        actionDefeStm = GetinvocationActionSkillStamina();
                        actionDefeStmTiemr = 3f;

                        //ダッシュ回数による　走力アップ
                        this.runUpTimer = 1.2f;
                        this.runUpRate = 1.6f;

                        isInvocationCancel = true;
                    }

                    //----------------------
                    // 落下点計算
                    Vector3 pBalNextPos = pBalScr.GetTracePos();
                    //----------------------

                    //-----------------
                    if (!FieldScr.checkLineSimple(pBalNextPos))
                    {
                        // A landing point rejected by FieldScr.checkLineSimple cancels the skill.
                        isInvocationCancel = true;
                    }
                    //-----------------

                    if (PlMgrScr.IsBallKeepPlayer() || this.mTimer1 < 0.0f)
                    {
                        // Any ball holder or an expired chase window cancels the skill.
                        isInvocationCancel = true;
                    }

                    // シュートされたら終了
                    if (PlMgrScr.BkInfo_IsShoot())
                    {
                        isInvocationCancel = true;
                    }
                    
                    //--- 発動キャンセル
                    if (isInvocationCancel)
                    {
                        // The single exit for every cancel flag set above. It returns before the
                        // target is computed.
                        actionEffectOFF();
                        PlSetPhase(PlMovePhase.PLM_WAIT);
                        return;
                    }


                    // The target is moved from the traced landing point toward the ball's current
                    // position by 0.8, so the player meets the ball slightly
                    // earlier on its path.
                    Vector3 pPlBcNml = (pBalScr._transform.position - pBalNextPos).normalized;
                    // For example, a landing point at (0, 0, 10) with the ball at (0, 0, 14) gives
                    // a unit vector of (0, 0, 1) and a target of (0, 0, 10.8).
                    pBalNextPos += pPlBcNml*0.8f;       // 少し通常より先読みしておく

                    // The remaining distance is measured in 3D to the shifted target, so height
                    // differences count toward the 0.7 threshold.
                    Vector3 pMoveVec = (pBalNextPos - this._transform.position);
                    float pMoveLeng = pMoveVec.magnitude;
                    pMoveVec.Normalize();

                    DirRotByNmlVec(pMoveVec);


                    float pSonicDashScale = 1.6f; // スキルではないので倍率は固定値
                    // Fixed 1.6 multiplier, lower than the 2.0 used by the shooting skills.
                    float pRunSpeed = GetMaxSpeed() * pSonicDashScale;
                    float pRunSpeedOfDT = pRunSpeed * timeManager.DeltaTime3D;

                    Vector3 pPlayerPos = _transform.position;
                    pPlayerPos.x += pMoveVec.x * pRunSpeedOfDT;
                    pPlayerPos.z += pMoveVec.z * pRunSpeedOfDT;
                    _transform.position = pPlayerPos;

                    // 指定総距離（ほとんど目の前）に来たら技待ちに移行
                    if (pMoveLeng < 0.7f)
                    {
                        // Within 0.7 of the target, phase 4 runs on the next call and ends the
                        // skill with the boosts.
                        ++this.mPhase1;
                
                    }

                    break;
                }
            case 4:

                //---- ダッシュ倍率アップ によるダイビングヘッド
                this.dogFightPowerUpRate = 1.5f;
                // Phase 4 runs once: it grants the same power-up, stamina and run boost as the
                // ball-held branch, then ends the skill.
                this.dogFightPowerUpTimer = 3.0f;

                actionDefeStm = GetinvocationActionSkillStamina();
                actionDefeStmTiemr = 3f;

                //---- ダッシュ回数による　走力アップ
                this.runUpTimer = 1.2f;
                this.runUpRate = 1.6f;


                //--------
                actionEffectOFF();
                PlSetPhase(PlMovePhase.PLM_WAIT);

                break;
        }

    }
    
    //------------------------------------------------------------
    // [追加アクティブスキルフェーズ] ワンツー
    // [phase 0 ]
    private void Ph0_ExtraSkill_Sub_OneTwoRev()
    {
        // Ten seconds are loaded into mTimer1 when the sender is ready. Phase 1 decrements it, but
        // this method never compares it.
        float pStayWaitTimer = 10.0f;

        switch (this.mPhase1)
        {
            case 0:     // 受け手 投げ手のタイミングをまつ。
                // The receiver waits here with no timeout until the sender in its own team,
                // OneTwoSndPlNo, reports OneTwoDuoPhase 1.
                PlayerScript pSenderPlScr = PlMgrScr.GetPlayerScr(PlayerTm, OneTwoSndPlNo);

                if (pSenderPlScr.OneTwoDuoPhase == 1)
                {
                    ++mPhase1;
                    // Body hits stay off while the receiver runs. Each cancel and each hand-off in
                    // phases 1 and 2 turns them back on.
                    bodyHitDisable = true;
                    mTimer1 = pStayWaitTimer;
                    SetAnimNo(ChrAnimNo.PlRun, 1.0f);
                }
                break;

            case 1:     // 受け手 移動ベクトルを求めて移動させる
                // Counts down the 10-second value, but nothing in this method reads it afterwards.
                this.mTimer1 -= TimeManager.I.DeltaTime3D;

                BallScript pBalScr = PlMgrScr.GetPlBallScr();

                //-----------------------------------------
                //
                // 3.20 違反の場合は発動キャンセル
                //
                //-----------------------------------------
                bool isInvocationCancel = false;

                // OneTwoTwoCheckMiss2 is given the sender's pass vector and the receiver's target.
                // A true result cancels the move.
                if (OneTwoTwoCheckMiss2(OneTwoSndVec, OneTwoRcvTagPos))
                {
                    isInvocationCancel = true;
                }

                // 誰かにボールがとられても終了
                if (PlMgrScr.IsBallKeepPlayer())
                {
                    isInvocationCancel = true;
                }

                // スルーパス可能（オンサイド）の判定を送り手基準にする
                PlayerScript pSenderPlScr2 = PlMgrScr.GetPlayerScr(PlayerTm, OneTwoSndPlNo);
                // The offside line comes from the opposing team and is checked against the
                // sender's z, not the receiver's.
                float pOffsideLineZ = PlMgrScr.GetOffsideLineZ(TargetTm);

                if (PlayerTm == 0)
                {
                    // Team 0 cancels when the sender is at or past the line. For example, with the
                    // line at z = 20, a sender at 20.0 cancels. Other teams use the mirrored ≤
                    // test.
                    if (pSenderPlScr2._transform.position.z >= pOffsideLineZ)
                    {
                        isInvocationCancel = true;
                    }
                }
                else
                {
                    if (pSenderPlScr2._transform.position.z <= pOffsideLineZ)
                    {
                        isInvocationCancel = true;
                    }
                }
                //--- 発動キャンセル
                if (isInvocationCancel)
                {
                    PlSetPhase(PlMovePhase.PLM_WAIT);
                    // Sets the sender's one-two phase to -1 so the sender sees the cancel. Body
                    // hits are restored before returning.
                    PlSetOneTwoPhase(OneTwoSndPlNo, -1);
                    bodyHitDisable = false;
                    return;
                }



                // The step uses OneTwoRcvRunSpd directly, with no DeltaTime3D factor, so the
                // distance moved per call is fixed.
                Vector3 pMoveVec = (OneTwoRcvTagPos - this._transform.position);
                float pMoveLeng = pMoveVec.magnitude;
                pMoveVec.Normalize();
                DirRotByNmlVec(pMoveVec);


                // 移動開始
                Vector3 pPlayerPos = _transform.position;
                pPlayerPos.x += pMoveVec.x * OneTwoRcvRunSpd;
                pPlayerPos.z += pMoveVec.z * OneTwoRcvRunSpd;
                _transform.position = pPlayerPos;

                // リターンパス判定用　速度に依存しないように計算しおす
                OneTwoRcvShotPos = _transform.position;
                // The return-pass start point and direction are recomputed from the receiver's
                // actual position on each call, so they match wherever the receiver stands.
                OneTwoRcvVec = (this.OneTwoSndTagPos - OneTwoRcvShotPos).normalized;

                // 落下点などが取得できたら送り側に通知して終了
                if (OneTwoTwoVolleyCheckON(this.OneTwoSndTagPos))
                {
					// Passes the full set of send and receive data to the sender. The sender's
					// one-two phase is then set to 2, body hits are restored, and mPhase1 jumps by
					// 2 to the idle phase 3, skipping phase 2.
					pSenderPlScr2.PlOneTwoRevInvSub(OneTwoSndPlNo, this.OneTwoRcvPlNo, this.OneTwoSndVec, this.OneTwoSndShotPos, this.OneTwoSndTagPos, this.OneTwoRcvVec, this.OneTwoRcvShotPos, this.OneTwoRcvTagPos, this.OneTwoRcvRunSpd);

                    PlSetOneTwoPhase(OneTwoSndPlNo, 2);
                    bodyHitDisable = false;
                    mPhase1 += 2;

                }
                else if (pMoveLeng < 0.5f)
                {
                    // 目標位置に着いたら送り手の方を向いて待つ
                    SetAnimNo(ChrAnimNo.Pla0700, 1.0f);
                    // At the target, the receiver faces back along the reversed pass vector and
                    // waits in phase 2. bodyHitDisable is still true.
                    DirRotByNmlVec(OneTwoSndVec * -1.0f);
                    ++mPhase1;
                }break;

            case 2:     // 受け手 ボールに追いつかれた。送り手の判断でリターンパスがあるかもしれない。ボールがきたら止める 止めたらタイミングを送り手に戻して終了
                      

                // In phase 2 the receiver no longer moves; it only turns toward the ball and
                // repeats the checks.
                BallScript pBalScr2 = PlMgrScr.GetPlBallScr();


                //-----------------------------------------
                //
                // 3.20 違反の場合は発動キャンセル
                //
                //-----------------------------------------
                bool isInvocationCancel2 = false;

                // Same miss check as phase 1, with the same pass vector and target.
                if (OneTwoTwoCheckMiss2(OneTwoSndVec, OneTwoRcvTagPos))
                {
                    isInvocationCancel2 = true;
                }

                // 誰かにボールがとられても終了
                if (PlMgrScr.IsBallKeepPlayer())
                {
                    isInvocationCancel2 = true;
                }

                // スルーパス可能（オンサイド）の判定を送り手基準にする
                PlayerScript pSenderPlScr3 = PlMgrScr.GetPlayerScr(PlayerTm, OneTwoSndPlNo);
                // Same sender-based offside test as phase 1, against the opposing team's line.
                float pOffsideLineZ2 = PlMgrScr.GetOffsideLineZ(TargetTm);

                if (PlayerTm == 0)
                {
                    if (pSenderPlScr3._transform.position.z >= pOffsideLineZ2)
                    {
                        isInvocationCancel2 = true;
                    }
                }
                else
                {
                    if (pSenderPlScr3._transform.position.z <= pOffsideLineZ2)
                    {
                        isInvocationCancel2 = true;
                    }
                }

                //--- 発動キャンセル
                if (isInvocationCancel2)
                {
                    // Same cancel steps as phase 1, in a different order.
                    PlSetPhase(PlMovePhase.PLM_WAIT);
                    bodyHitDisable = false;
                    PlSetOneTwoPhase(OneTwoSndPlNo, -1);
                    return;
                }




                // ボールが到着した後は追尾する
                Vector3 pBalNml = (pBalScr2._transform.position - this._transform.position).normalized;
                // Keeps facing the ball while waiting.
                DirRotByNmlVec(pBalNml);


                // リターンパス判定用　速度に依存しないように計算しおす
                OneTwoRcvShotPos = _transform.position;
                // Recomputed from the stationary position, so the return pass is planned from
                // where the receiver stopped.
                OneTwoRcvVec = (this.OneTwoSndTagPos - OneTwoRcvShotPos).normalized;

                // 落下点などが取得できたら送り側に通知して終了
                if (OneTwoTwoVolleyCheckON(this.OneTwoSndTagPos))
                {
					// Same hand-off as phase 1. Here mPhase1 advances by one, to phase 3.
					pSenderPlScr3.PlOneTwoRevInvSub(OneTwoSndPlNo, this.OneTwoRcvPlNo, this.OneTwoSndVec, this.OneTwoSndShotPos, this.OneTwoSndTagPos, this.OneTwoRcvVec, this.OneTwoRcvShotPos, this.OneTwoRcvTagPos, this.OneTwoRcvRunSpd);

                    PlSetOneTwoPhase(OneTwoSndPlNo, 2);
                    bodyHitDisable = false;
                    ++mPhase1;
                }
                break;

            case 3: // 止めて終了
                // Phase 3 does nothing, so the receiver stays with mPhase1 at 3.
                break;
        }
        
    }

    // ストライカーショット
    private void Ph0_ExtraSkill_Sub_StrikerShoot()
    {
        // Chase window for phase 3, and with +3.0 the 6.0 value stored for the skill id.
        float pStayWaitTimer = 3.0f;
        // Used as a distance: the shot needs ToIBallDistXZ below 3.0.
        float pBallHitTimer = 3.0f;      // ボールに接触して大丈夫な時間
        // Set in phase 3 or phase 4. The block after the switch then aims and fires the shot in
        // the same call.
        bool isShootRotIn = false;      // スキル発動で打つ場合はこちらを使用。shootrotinの使用しないようにして安全に終了さえる

        switch (this.mPhase1)
        {
            case 0:
                ++mPhase1;
                mTimer1 = 0.06f;
                actionSkillNoCheckTimeDict[invocationActionSkillId] = pStayWaitTimer + 3.0f;       // フィールドから元の位置（ハーフ戻り位置）に戻ることはないのでバグ防止で+3.0fしておく
                break;

            case 1: // 数フレーム待ち
                this.mTimer1 -= TimeManager.I.DeltaTime3D;
                if (this.mTimer1 < 0.0f)
                {
                    ++this.mPhase1;
                    SetAnimNo(ChrAnimNo.PlRun, 1.0f);

                    // Same demo start as the other skills: 0.5 s for team 0, 0.0 otherwise, and
                    // none when skills are disabled.
                    if (PlMgrScr.IsActSklEnable())
                    {
                        if (this.PlayerTm == 0)
                        {
                            this.mTimer1 = 0.5f;     // 自チームの時はデモを見せる
                        }
                        else
                        {
                            this.mTimer1 = 0.0f;     // デモは必要ない時
                        }

                        GameMgrScr.ActSklActON(this.invocationActionSkillId, this.invocationActionSkillLv, this.PlayerTm, this.PlayerNo);
                        IsActSklDemoOn = true;
                    }
                    else {
                        this.mTimer1 = 0.0f;     // デモは必要ない時
                    }
                }
                break;
            case 2: // ちょっと待つ
                if (!GameMgrScr.IsGamePause())
                {
                    // Phase 2 freezes while paused and otherwise counts real time.
                    this.mTimer1 -= TimeManager.I.RealTimeSpan;  // ここはポーズに関わらず終了させたいのでリアルタイムに置き換え

                    if (!PlMgrScr.IsActSklEnable()) {
                        this.mTimer1 = -1.0f;   // スキル不可能なら終了
                    }

                    if (this.mTimer1 < 0.0f)
                    {
                        ++this.mPhase1;
                        //--- デモ終了タイミング
                        GameMgrScr.ActSklActOFF(this.PlayerTm);
                        IsActSklDemoOn = false;
                        //---
                        this.mTimer1 = pStayWaitTimer;       // 胴上げ時間（相手方が手を出せる時間）
                    }
                }
                break;
            case 3: // ボール近づけるフェーズ
                // The chase window runs on game time and expires after 3.0 s of DeltaTime3D.
                this.mTimer1 -= TimeManager.I.DeltaTime3D;

                BallScript pBalScr = PlMgrScr.GetPlBallScr();


                //-----------------------------------------
                //
                // 3.20 違反の場合は発動キャンセル
                //
                //-----------------------------------------
                bool isInvocationCancel = false;



                //----------------------
                // 落下点計算
                Vector3 pBalNextPos = pBalScr.GetTracePos();
                //----------------------

                //-----------------
                if (!FieldScr.checkLineSimple(pBalNextPos))
                {
                    // A traced landing point rejected by FieldScr cancels the skill.
                    isInvocationCancel = true;
                }
                //-----------------

                if (PlMgrScr.IsBallKeepPlayer() || this.mTimer1 < 0.0f)
                {
                    isInvocationCancel = true;
                }

                // シュートされたら終了
                if (pBalScr.isBound || PlMgrScr.BkInfo_IsShoot())
                {
                    // Unlike the sliding skill, a bounce (isBound) also cancels the chase here.
                    isInvocationCancel = true;
                }
                
                //--- 発動キャンセル
                if (isInvocationCancel)
                {
                    // A cancel returns before movement, so the shot block after the switch cannot
                    // run in this call.
                    actionEffectOFF();
                    PlSetPhase(PlMovePhase.PLM_WAIT);
                    return;
                }


                // Unit vector from the landing point toward the ball. The shift below moves the
                // target 0.8 along it.
                Vector3 pPlBcNml = (pBalScr._transform.position - pBalNextPos).normalized;
                // The target is shifted from the landing point toward the ball's current position
                // by 0.8.
                pBalNextPos += pPlBcNml*0.8f;       // 少し通常より先読みしておく

                Vector3 pMoveVec = (pBalNextPos - this._transform.position);
                // A 3D distance to the shifted target, compared with 0.7 below.
                float pMoveLeng = pMoveVec.magnitude;
                pMoveVec.Normalize();

                DirRotByNmlVec(pMoveVec);


                float pSonicDashScale = 2.0f; // スキルではないので倍率は固定値
                // Run speed is max speed × 2.0, applied per call through DeltaTime3D.
                float pRunSpeed = GetMaxSpeed() * pSonicDashScale;
                float pRunSpeedOfDT = pRunSpeed * timeManager.DeltaTime3D;

                Vector3 pPlayerPos = _transform.position;
                pPlayerPos.x += pMoveVec.x * pRunSpeedOfDT;
                pPlayerPos.z += pMoveVec.z * pRunSpeedOfDT;
                _transform.position = pPlayerPos;

                // 見た目の挙動から射撃にしている
                if(pBalScr.GetBallActStatusFlags().IsOn(4) && ToIBallDistXZ < pBallHitTimer)
                {
                    // Ball status flag 4 plus being within 3.0 fires the shot. mPhase1 goes to 5
                    // so the next call ends the skill. This break leaves the switch, not the
                    // method, so the shot block below still runs.
                    isShootRotIn = true;
                    this.mPhase1 += 2; 
                    break;
                }
                else if (pMoveLeng < 0.7f)
                {
                    // Close to the target with no shot yet, the player plays Pla0700 and waits in
                    // phase 4.
                    SetAnimNo(ChrAnimNo.Pla0700,1.0f);  // 地上スキル であることは前提なのでTACKLE_OVERパラメータは気にしない
                    ++this.mPhase1;     // 指定総距離（ほとんど目の前）に来たら滞空（スキル前のアニメーション停止）のPhaseに行く
                }
                break;
            case 4:
                // フォワードの始動モーションが遅れていた。
                BallScript pBalScr2 = PlMgrScr.GetPlBallScr();

                // Phase 4 does not move the player; it only turns toward the ball and watches for
                // cancel or shot.
                bool isInvocationCancel2 = false;

                // 誰かにボールがとられても終了
                if (PlMgrScr.IsBallKeepPlayer())
                {
                    isInvocationCancel2 = true;
                }

                // シュートされたら終了
                if (pBalScr2.isBound || PlMgrScr.BkInfo_IsShoot())
                {
                    // A bounce or a recorded shot ends the waiting phase.
                    isInvocationCancel2 = true;
                }

                //--- 発動キャンセル
                if (isInvocationCancel2)
                {
                    actionEffectOFF();
                    PlSetPhase(PlMovePhase.PLM_WAIT);
                    return;
                }


                // Keeps facing the ball so the later shot starts from the current heading.
                Vector3 pPlBcNml2 = (pBalScr2._transform.position - _transform.position).normalized;
                DirRotByNmlVec(pPlBcNml2);

                // 見た目の挙動から飛びつきにしている。
                if(pBalScr2.GetBallActStatusFlags().IsOn(4) && ToIBallDistXZ < pBallHitTimer)
                {
                    isShootRotIn = true;
                    // Moves to phase 5 so the call after the shot ends the skill.
                    this.mPhase1 += 1; 
                }break;
            case 5:
                // Phase 5 only ends the skill after a shot has been fired.
                actionEffectOFF();
                PlSetPhase(PlMovePhase.PLM_WAIT);

                break;

        }

        // 射撃開始フェーズはどこからでも
        if (isShootRotIn)
        {
            //---- シュートリプレイ有効化
            SetShootReplayNo(1);    // なんとなくフェーズ1を使用
            //----

            // シュート方向の決定
            tKickId = KICKID.K_NONE;
            // Same aiming as the sliding skill. It uses the position of pTmGKScr, or the goal
            // center if it is null, against the ±5.7 limit on the player's side.
            float pGlWidth = 5.7f;
            PlayerScript pTmGKScr = PlMgrScr.GetPlayerScr(TargetTm, 0);
            Vector3 pGoalShootVec = Vector3.zero;
            // A null lookup of player 0 of TargetTm aims at the goal center.
            if (pTmGKScr == null)
            {
                pGoalShootVec = (this.PlayerTm == 0) ? new Vector3(0.0f, 0.0f, GOAL_LINE) : new Vector3(0.0f, 0.0f, -(GOAL_LINE));
            }
            else {
                pGoalShootVec = pTmGKScr._transform.position;
            }
            // NG位置計算
            Vector3 pNgPos = Vector3.zero;
            Vector3 pGlPos = Vector3.zero;
            // Players at x = 0 use the negative side.
            if (this._transform.position.x > 0.0f)
            {
                pNgPos = (this.PlayerTm == 0) ? new Vector3(pGlWidth, 0.0f, GOAL_LINE) : new Vector3(pGlWidth, 0.0f, -(GOAL_LINE));
                if (pGoalShootVec.x >= pNgPos.x)
                {
                    pGlPos = (this.PlayerTm == 0) ? new Vector3(0.0f, 0.0f, GOAL_LINE) : new Vector3(0.0f, 0.0f, -(GOAL_LINE));
                }
                else
                {
                    // For example, pTmGKScr at x = 2 gives an aim x of (2 + 5.7) / 2 = 3.85.
                    pGlPos = new Vector3((pGoalShootVec.x + pNgPos.x) / 2.0f, pNgPos.y, pNgPos.z);
                }
            }
            else
            {
                pNgPos = (this.PlayerTm == 0) ? new Vector3(-(pGlWidth), 0.0f, GOAL_LINE) : new Vector3(-(pGlWidth), 0.0f, -(GOAL_LINE));
                if (pGoalShootVec.x <= pNgPos.x)
                {
                    pGlPos = (this.PlayerTm == 0) ? new Vector3(0.0f, 0.0f, GOAL_LINE) : new Vector3(0.0f, 0.0f, -(GOAL_LINE));
                }
                else
                {
                    // For example, pTmGKScr at x = -1 gives an aim x of (-1 + -5.7) / 2 = -3.35.
                    pGlPos = new Vector3((pGoalShootVec.x + pNgPos.x) / 2.0f, pNgPos.y, pNgPos.z);
                }
            }

            Vector3 pGolVec = (pGlPos - this._transform.position).normalized;
            DirRotByNmlVec(pGolVec);
            // The shot uses tKickId K_NONE and the invoked skill's id and level. mPhase1 was
            // already advanced by the phase that set the flag.
            ActSkillShootVolleyOn(this.tKickId, pGolVec, -1.0f, true,invocationActionSkillId, invocationActionSkillLv);
        }
        
    }


    //------------------------------------------------------------
    // [追加アクティブスキルフェーズ] VG炸裂シュート
    // [phase 0 ]
    // シュート phase ２を引き継ぐ
    private void Ph0_ExtraSkill_Sub_VGoalShoot()
    {
        //--------
        float pStayWaitTimer = 3.0f;
        // Used as a distance for both the loose-ball and the normal shot checks.
        float pBallHitTimer = 3.0f;      // ボールに接触して大丈夫な時間
        // Set in phase 3 or 4. The block after the switch then fires the shot.
        bool isShootRotIn = false;      // スキル発動で打つ場合はこちらを使用。shootrotinの使用しないようにして安全に終了さえる

        // Fetched once per call, before the switch, and shared by every phase.
        BallScript pBalScr = PlMgrScr.GetPlBallScr();
        //--------

        switch (this.mPhase1)
        {
            case 0:
                ++mPhase1;
                mTimer1 = 0.06f;
                // Same 6.0-second entry as the other chase skills.
                actionSkillNoCheckTimeDict[invocationActionSkillId] = pStayWaitTimer + 3.0f;       // フィールドから元の位置（ハーフ戻り位置）に戻ることはないのでバグ防止で+3.0fしておく
                break;

            case 1: // 数フレーム待ち
                this.mTimer1 -= TimeManager.I.DeltaTime3D;
                if (this.mTimer1 < 0.0f)
                {
                    ++this.mPhase1;
                    SetAnimNo(ChrAnimNo.PlRun, 1.0f);

                    if (PlMgrScr.IsActSklEnable())
                    {
                        if (this.PlayerTm == 0)
                        {
                            this.mTimer1 = 0.5f;     // 自チームの時はデモを見せる
                        }
                        else
                        {
                            this.mTimer1 = 0.0f;     // デモは必要ない時
                        }

                        GameMgrScr.ActSklActON(this.invocationActionSkillId, this.invocationActionSkillLv, this.PlayerTm, this.PlayerNo);
                        IsActSklDemoOn = true;
                    }
                    else {
                        this.mTimer1 = 0.0f;     // デモは必要ない時
                    }
                }
                break;
            case 2: // ちょっと待つ
                if (!GameMgrScr.IsGamePause())
                {
                    // Real time drives the demo wait.
                    this.mTimer1 -= TimeManager.I.RealTimeSpan;  // ここはポーズに関わらず終了させたいのでリアルタイムに置き換え

                    if (!PlMgrScr.IsActSklEnable()) {
                        this.mTimer1 = -1.0f;   // スキル不可能なら終了
                    }

                    if (this.mTimer1 < 0.0f)
                    {
                        ++this.mPhase1;
                        //--- デモ終了タイミング
                        GameMgrScr.ActSklActOFF(this.PlayerTm);
                        IsActSklDemoOn = false;
                        //---
                        this.mTimer1 = pStayWaitTimer;       // 胴上げ時間（相手方が手を出せる時間）
                    }
                }
                break;
            case 3: // ボール近づけるフェーズ
                // Chase window on game time. It also applies to the loose-ball path.
                this.mTimer1 -= TimeManager.I.DeltaTime3D;



                //-----------------------------------------
                //
                // 3.20 違反の場合は発動キャンセル
                //
                //-----------------------------------------
                bool isInvocationCancel = false;



                //----------------------
                // 落下点計算
                Vector3 pBalNextPos = pBalScr.GetTracePos();
                //----------------------

                //-----------------
                if (!FieldScr.checkLineSimple(pBalNextPos))
                {
                    // A rejected traced landing point sets the cancel flag. Unlike the other
                    // skills, the cancel is acted on only after movement.
                    isInvocationCancel = true;
                }
                //-----------------

                if (PlMgrScr.IsBallKeepPlayer() || this.mTimer1 < 0.0f)
                {
                    isInvocationCancel = true;
                }

                // シュートされたら終了
                if (PlMgrScr.BkInfo_IsShoot())
                {
                    // A recorded shot sets the cancel flag. Movement and aiming checks below still
                    // run first.
                    isInvocationCancel = true;
                }


                // ボールがこぼれた前に動いている状態だったら
                if (pBalScr.GetBallActStatusFlags().IsOn(12) || pBalScr.isBound)
                {
                    // ゴール日などあり得ないくらいの位置である。
                    if (this.PlayerTm == 0)
                    {
                        // In this branch (flag 12 or a bounce), team 0 cancels when the player is
                        // more than 3.0 beyond the ball in z. For example, with the ball at z =
                        // 20, a player at z = 23.5 cancels. Other teams use the mirrored test.
                        if (this._transform.position.z > pBalScr._transform.position.z + 3.0f)
                        {
                            isInvocationCancel = true;
                        }
                    }
                    else
                    {
                        if (this._transform.position.z < pBalScr._transform.position.z - 3.0f)
                        {
                            isInvocationCancel = true;
                        }
                    }

                    // Only when not already cancelled does the player run straight at the ball,
                    // with no landing-point lead.
                    if (!isInvocationCancel)
                    {
                        // ボールの位置へ直接向かう
                        pBalNextPos = pBalScr._transform.position;

                        // Direction to the ball's current position, normalized in 3D. Only x and z
                        // are applied.
                        Vector3 pMoveVec2 = (pBalNextPos - this._transform.position).normalized;
                        DirRotByNmlVec(pMoveVec2);

                        float pSonicDashScale = 2.0f; // スキルではないので倍率は固定値
                        float pRunSpeed = GetMaxSpeed() * pSonicDashScale;
                        float pRunSpeedOfDT = pRunSpeed * timeManager.DeltaTime3D;

                        Vector3 pPlayerPos = _transform.position;
                        pPlayerPos.x += pMoveVec2.x * pRunSpeedOfDT;
                        pPlayerPos.z += pMoveVec2.z * pRunSpeedOfDT;
                        _transform.position = pPlayerPos;

                        // On the loose-ball path the shot needs only the 3.0 distance, with no
                        // status-flag check.
                        if (ToIBallDistXZ < pBallHitTimer)
                        {
                            isShootRotIn = true;
                            this.mPhase1 += 2;
                        }
                    }


                }
                else {
                    // Normal path: chase the landing point, shifted toward the ball by
                    // 0.8.
                    Vector3 pPlBcNml = (pBalScr._transform.position - pBalNextPos).normalized;
                    // For example, landing at (0, 0, 10) and the ball at (0, 0, 14) gives a target
                    // of (0, 0, 10.8).
                    pBalNextPos += pPlBcNml * 0.8f;       // 少し通常より先読みしておく

                    // 通常Phase
                    Vector3 pMoveVec = (pBalNextPos - this._transform.position);
                    // 3D distance to the shifted target, compared with 0.7 below.
                    float pMoveLeng = pMoveVec.magnitude;
                    pMoveVec.Normalize();

                    // The player turns before moving along the normalized vector.
                    DirRotByNmlVec(pMoveVec);


                    float pSonicDashScale = 2.0f; // スキルではないので倍率は固定値
                    float pRunSpeed = GetMaxSpeed() * pSonicDashScale;
                    float pRunSpeedOfDT = pRunSpeed * timeManager.DeltaTime3D;

                    Vector3 pPlayerPos = _transform.position;
                    pPlayerPos.x += pMoveVec.x * pRunSpeedOfDT;
                    pPlayerPos.z += pMoveVec.z * pRunSpeedOfDT;
                    _transform.position = pPlayerPos;

                    // 見た目の挙動から射撃にしている
                    if (pBalScr.GetBallActStatusFlags().IsOn(14) && ToIBallDistXZ < pBallHitTimer)
                    {
                        // This path needs ball status flag 14, where the striker shot uses flag 4.
                        isShootRotIn = true;
                        this.mPhase1 += 2;
                    }
                    else if (pMoveLeng < 0.7f)
                    {
                        // Close to the target with no shot yet, the player plays Pla0700 and waits
                        // in phase 4.
                        SetAnimNo(ChrAnimNo.Pla0700, 1.0f);  // 地上スキル であることは前提なのでTACKLE_OVERパラメータは気にしない

                        ++this.mPhase1;     // 指定総距離（ほとんど目の前）に来たら滞空（スキル前のアニメーション停止）のPhaseに行く
                    }
                }

                //--- 発動キャンセル
                if (isInvocationCancel)
                {
                    // This return also skips the shot block, even if isShootRotIn was set above in
                    // this call. Movement on the normal path has already happened.
                    actionEffectOFF();
                    PlSetPhase(PlMovePhase.PLM_WAIT);
                    return;
                }
                // Reached only without a cancel, so a set isShootRotIn fires the shot after the
                // switch.
                break; 
            // Phase 4 stands still, facing the ball, until flag 14 and range trigger the shot or a
            // cancel ends it.
            case 4:
                // フォワードの始動モーションが遅れていた。

                bool isInvocationCancel2 = false;

                // 誰かにボールがとられても終了
                if (PlMgrScr.IsBallKeepPlayer())
                {
                    isInvocationCancel2 = true;
                }

                // シュートされたら終了
                if (pBalScr.isBound || PlMgrScr.BkInfo_IsShoot())
                {
                    // A bounce or a recorded shot ends the wait.
                    isInvocationCancel2 = true;
                }

                //--- 発動キャンセル
                if (isInvocationCancel2)
                {
                    actionEffectOFF();
                    PlSetPhase(PlMovePhase.PLM_WAIT);
                    return;
                }


                Vector3 pPlBcNml2 = (pBalScr._transform.position - _transform.position).normalized;
                DirRotByNmlVec(pPlBcNml2);

                // 見た目の挙動から飛びつきにしている。
                if (pBalScr.GetBallActStatusFlags().IsOn(14) && ToIBallDistXZ < pBallHitTimer)
                {
                    // Moves to phase 5 so the call after the shot ends the skill.
                    isShootRotIn = true;
                    this.mPhase1 += 1;
                }
                break;
            case 5:
                // Phase 5 only switches effects off and returns the player to PLM_WAIT.
                actionEffectOFF();
                PlSetPhase(PlMovePhase.PLM_WAIT);

                break;
        }
        // 射撃開始フェーズはどこからでも
        if (isShootRotIn)
        {
            //---- シュートリプレイ有効化
            SetShootReplayNo(1);    // なんとなくフェーズ1を使用
            //----

            // シュート方向の決定
            tKickId = KICKID.K_NONE;
            // Same aiming as the other shots. The aim goes to the goal center when pTmGKScr is
            // missing or at or beyond the ±5.7 limit, and otherwise to the midpoint.
            float pGlWidth = 5.7f;
            PlayerScript pTmGKScr = PlMgrScr.GetPlayerScr(TargetTm, 0);
            Vector3 pGoalShootVec = Vector3.zero;
            if (pTmGKScr == null)
            {
                pGoalShootVec = (this.PlayerTm == 0) ? new Vector3(0.0f, 0.0f, GOAL_LINE) : new Vector3(0.0f, 0.0f, -(GOAL_LINE));
            }
            else {
                pGoalShootVec = pTmGKScr._transform.position;
            }
            // NG位置計算
            Vector3 pNgPos = Vector3.zero;
            Vector3 pGlPos = Vector3.zero;
            // The side is chosen by the player's own x, so the limit point is on that side.
            if (this._transform.position.x > 0.0f)
            {
                pNgPos = (this.PlayerTm == 0) ? new Vector3(pGlWidth, 0.0f, GOAL_LINE) : new Vector3(pGlWidth, 0.0f, -(GOAL_LINE));
                if (pGoalShootVec.x >= pNgPos.x)
                {
                    pGlPos = (this.PlayerTm == 0) ? new Vector3(0.0f, 0.0f, GOAL_LINE) : new Vector3(0.0f, 0.0f, -(GOAL_LINE));
                }
                else
                {
                    pGlPos = new Vector3((pGoalShootVec.x + pNgPos.x) / 2.0f, pNgPos.y, pNgPos.z);
                }
            }
            else
            {
                pNgPos = (this.PlayerTm == 0) ? new Vector3(-(pGlWidth), 0.0f, GOAL_LINE) : new Vector3(-(pGlWidth), 0.0f, -(GOAL_LINE));
                if (pGoalShootVec.x <= pNgPos.x)
                {
                    pGlPos = (this.PlayerTm == 0) ? new Vector3(0.0f, 0.0f, GOAL_LINE) : new Vector3(0.0f, 0.0f, -(GOAL_LINE));
                }
                else
                {
                    pGlPos = new Vector3((pGoalShootVec.x + pNgPos.x) / 2.0f, pNgPos.y, pNgPos.z);
                }
            }

            Vector3 pGolVec = (pGlPos - this._transform.position).normalized;
            DirRotByNmlVec(pGolVec);
            // The shot uses tKickId K_NONE and this skill's id and level. mPhase1 was already
            // advanced to 5 by the phase that set the flag.
            ActSkillShootVolleyOn(this.tKickId, pGolVec, -1.0f, true,invocationActionSkillId, invocationActionSkillLv);
        }
    }

}
