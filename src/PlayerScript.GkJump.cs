/*
 * Drives the goalkeeper's dive, rush-out, side-step, miss-step, ball-put and anger behaviours as
 * small state machines. mPhase1 holds the major step and mPhase2 the sub-step, and the timers
 * mTimer1 and mTimer2 are shared between steps. The ph0_ methods dispatch on mPhase1 to helpers
 * that launch a parabolic jump, integrate it in GkJumpCalcAir, and pick landing, freeze and get-up
 * animations by GKJumpDir, GKJumpKind and GKHandBall. Most jump paths end in GkJumpLandWait, which
 * returns to PLM_WAIT. GKCollSet enlarges the keeper's colliders for a jump and GKCollReset
 * restores them. A rush-out judges once whether the keeper takes the ball from its holder or
 * knocks it loose, and the emGk methods stun or wrong-foot the opposing keeper.
 */
using System;
using DG.Tweening;
using Soccer;
using Soccer.Common;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class PlayerScript : MonoBehaviour
{

    #region GKジャンプアウト挙動

    /// <summary>
    /// Straight-up jump at a shot. mPhase1 0 turns the keeper and launches it over two calls,
    /// mPhase1 1 integrates the flight and may punch once, and mPhase1 2 waits out the landing.
    /// mTimer2 gates the punch: it is 0 while a punch is still allowed and -1 once one has been
    /// made.
    /// </summary>
    private void ph0_GKJumpVS()
    {

        // The ball script is fetched once per call and read by both the launch step and the punch
        // check.
        BallScript firstBallScr = PlMgrScr.GetPlBallScr();

        switch (mPhase1)
        {
            case 0:
                {
                    switch (mPhase2)
                    {
                        case 0:
                            {
                                // parablicRate2 is the per-second velocity change that
                                // GkJumpCalcAir applies, and only y is set, so gravity is the only
                                // acceleration in flight.
                                parablicRate2 = new Vector3(0, GKJUMP_GRAVITY, 0);
                                // Team 0 turns toward the point (0,0,1) and team 1 toward
                                // (0,0,-1), which DirRotByTargetPos receives as its target with
                                // lerp 1.0.
                                var target = (
                                    PlayerTm == 0
                                        ?
                                        new Vector3(0, 0, 1)
                                        : 
                                        new Vector3(0, 0, -1));
                                this.DirRotByTargetPos(
                                    target,
                                    1.0f);
                                ++mPhase2;
                                 // GKJumpDir 0 marks a straight jump, and GkJumpCalcAir uses it to
                                 // stop the rise while this keeper keeps the ball.
                                 GKJumpDir = 0;
                                SetAnimNo(ChrAnimNo.Gka0360);
                            }
                            break;
                        case 1:
                            {
                                // On the second call the jump moves to the flight step, and
                                // mTimer2 is reset to 0 so that the punch check in mPhase1 1 is
                                // open.
                                ++mPhase1;
                                mPhase2 = 0;
                                mTimer2 = 0;

                                // Launch velocity in the keeper's local frame is 16 up and 6
                                // forward. A ball higher than 5 raises it to 18 up and 7 forward.
                                // Multiplying by the rotation turns the local forward axis into
                                // the keeper's facing.
                                Vector3 parablicRate = new Vector3(0, 16, 6);
                                if( firstBallScr._transform.position.y > 5)
                                {
                                    parablicRate = new Vector3(0, 18, 7);
                                }
                                mVec2 = this._transform.rotation * parablicRate;
                                // parablicRate1 is the live velocity that GkJumpCalcAir advances
                                // each call, and mVec2 receives the same launch value.
                                parablicRate1 = this._transform.rotation * parablicRate;
                            }
                            break;
                    }
                }
                break;
            case 1:
                // 空中移動
                if (!this.GkJumpCalcAir())
                {
                    // Touching the ground ends the flight and starts the landing wait with mTimer1
                    // reset. The punch check below still runs on this same call.
                    ++mPhase1;
                    mPhase2 = 0;
                    mTimer1 = 0;
                    SetAnimNo(ChrAnimNo.Gka0361);
                }

                // A punch is tried only while nobody keeps the ball and no punch has been made yet
                // in this jump.
                if (!PlMgrScr.IsBallKeepPlayer() && mTimer2 >= 0)
                {
                    BallKickInfoData ballInfo = PlMgrScr.GetBallKickInfo();
                    // The reach point is the keeper's position raised by GK_JUMP_LINE_Y and moved
                    // 0.5 along z, positive for team 0 and negative for team 1.
                    var plP = this._transform.position;
                    plP.y += GK_JUMP_LINE_Y;
                    plP.z += PlayerTm == 0 ? 0.5f : -0.5f;

                    float df = (firstBallScr._transform.position - plP).magnitude;

                    // The keeper punches when the ball is within 1.6 of the reach point, or when
                    // the collision trigger has flagged a hit.
                    if (df < 1.6f || mIsBallHitCollTrig)
                    {
                        // ボールの弾道を変える
                        float chruption = Random.Range(-10.0f, 10.0f);
                        // Random x in [-10,10] against z of ±10 limits the punch to 45 degrees off
                        // the z axis. For example, chruption 10 for team 0 gives (10,0,10)/14.14,
                        // about (0.707,0,0.707).
                        var newordKickDir = PlayerTm == 0 ? new Vector3(chruption, 0, 10).normalized : new Vector3(chruption, 0, -10).normalized;
                        this.KickGkPunchBall(newordKickDir, 40, 7);
                        // Setting -1 closes the gate so later frames of the same jump cannot punch
                        // again. The trigger flag is cleared so it has to be raised anew.
                        mTimer2 = -1;
                        PlMgrScr.BkInfo_OffCentering();
                        mIsBallHitCollTrig = false;
                    }

                }
                break;
            case 2:
                this.GkJumpLandWait();
                break;
        }

    }

    /// <summary>
    /// 飛出しシュートストップのサイドジャンプのチェック用
    /// 移動制限を超えてたら処理停止
    /// </summary>
    private bool GkSideJumpCheck()
    {
        // A side jump is blocked only when the keeper is more than 6 from the centre on x; between
        // -6 and 6 every jump passes. The L and R phases are swapped for team 1. For example, a
        // team 1 keeper at x = 7 fails for PLM_GK_JUMP_L but passes for PLM_GK_JUMP_R.
        bool canJump = true;
        if (PlayerTm == 0)
        {// 左
            if (this._transform.position.x < -6f)
            {
                // 左ジャンプだけNoGKJump
                if (mPhase0 == PlMovePhase.PLM_GK_JUMP_L)
                {
                    canJump = false;
                }
            }
            else if (this._transform.position.x > 6f)
            {
                // 右ジャンプだけNoGKJump
                if (mPhase0 == PlMovePhase.PLM_GK_JUMP_R)
                {
                    canJump = false;
                }
            }
        }
        else
        {// 右
            if (this._transform.position.x < -6f)
            {
                // 左ジャンプだけNoGKJump
                if (mPhase0 == PlMovePhase.PLM_GK_JUMP_R)
                {
                    canJump = false;
                }
            }
            else if (this._transform.position.x > 6f)
            {
                // 右ジャンプだけNoGKJump
                if (mPhase0 == PlMovePhase.PLM_GK_JUMP_L)
                {
                    canJump = false;
                }
            }
        }

        return canJump;
    }

    /// <summary>
    /// 飛出しシュートストップサイドジャンプチェック
    /// 自チームは★2以上
    /// 対戦相手チームは任意
    /// </summary>
    private bool GkJumpRarityCk()
    {
        // Returns true for rarity 2 or higher, and also for a team 0 player with PlEnemyFlag set,
        // whatever its rarity.
        bool isAllowed = false;

        if (Param.rarity >= 2)
        {
            isAllowed = true;
        }

        if (PlayerTm == 0 && PlEnemyFlag)
        {
            isAllowed = true;
        }

        return isAllowed;
    }

    /// <summary>
    /// Returns the GKJumpKind for a side dive. Rarity 3 or lower gives 1, the parry variant with
    /// Eject animations, and rarity 4 or higher gives 0, the full dive. Combined with
    /// GkJumpRarityCk, a rarity 2 or 3 keeper that is allowed to side jump always parries.
    /// </summary>
    int JumpKindSet()
    {
        int kind = 0;         //ジャンプ挙動 0:ジャンプ 1:弾いた

        if (Param.rarity <= 3)     //★3以下は弾く
        {
            kind = 1;
        }
        return kind;
    }

    /// <summary>
    /// Launches a dive toward the predicted shot end. mPhase2 0 turns the keeper, nudges it and
    /// picks the direction. mPhase2 1 nudges again, sets the launch velocity by GKJumpDir, enlarges
    /// the colliders and hands over to the next mPhase1 step. mPhase2 2 and 3 count down and run an
    /// action-skill demo, then return to mPhase2 1 with mTimer2 = 1.
    /// </summary>
    private void GkJumpStart()
    {
        var ball = PlMgrScr.GetPlBallScr();

        // shootEndPos is recomputed on every call from the ball and the keeper's z, so the nudges
        // below follow a point that can move between calls. When FieldScr.CheckBallGoal returns
        // true, the goalPostX it outputs replaces shootEndPos.x.
        Vector3 shootEndPos;
        float goalPostX;
        float endPosition;

        // ボールゴールラインチェック
        ball.CheckBallGoalLine(out shootEndPos,
                                out endPosition,
                                _transform.position.z,
                                false);

        //ゴールの位置で方向修正する
        if (FieldScr.CheckBallGoal(
                        PlayerTm,                //チームナンバー
                        _transform.position.z,   //プレイヤー位置
                        out goalPostX))
        {
            shootEndPos.x = goalPostX;
        }


        switch (mPhase2)
        {
            case 0:     //回転処理
                {
                    // After a won dog fight the keeper faces the ball, and for the side jump
                    // phases it faces the fixed team point. For a straight jump it faces that
                    // point only when the ball is on its own goal side, lower z for team 0 or
                    // higher z for team 1, and otherwise faces the ball.
                    var target = (
                                        PlayerTm == 0
                                            ? new Vector3(0, 0, 1)
                                            : new Vector3(0, 0, -1)
                                    );
                    if (this.PlDogFightSts == PL_DOGFIGHT_STS.WIN)
                    {//メダル勝利時はボールへ向く
                        this.DirRotByTargetPos(
                               ball._transform.position,
                               1.0f);
                    }
                    else if (mPhase0 != PlMovePhase.PLM_GK_JUMP)
                    {// 飛出し時は基本ボール
                        this.DirRotByTargetPos(
                               target,
                               1.0f);
                    }
                    else
                    {// 基本ボール（但し自ゴール側のみ）
                        if (PlayerTm == 0)
                        {
                            if (ball._transform.position.z < _transform.position.z)
                            {// 自ゴール側
                                this.DirRotByTargetPos(
                                               target,
                                               1.0f);
                            }
                            else
                            {// その他（ボール）
                                this.DirRotByTargetPos(
                                               ball._transform.position,
                                               1.0f);
                            }
                        }
                        else
                        {
                            if (ball._transform.position.z > _transform.position.z)
                            {// 自ゴール側
                                this.DirRotByTargetPos(
                                               target,
                                               1.0f);
                            }
                            else
                            {// その他（ボール）
                                this.DirRotByTargetPos(
                                               ball._transform.position,
                                               1.0f);
                            }
                        }
                    }

                    // Gravity is set for GkJumpCalcAir, and mTimer2 = 1 tells mPhase2 1 to apply
                    // its second nudge once.
                    parablicRate2 = new Vector3(0, GKJUMP_GRAVITY, 0);
                    mTimer2 = 1;
                    ++mPhase2;

                    // The keeper steps half a unit toward shootEndPos.x when that point is more
                    // than 0.5 away. For example, end x 3 with keeper x 1 moves the keeper to 1.5,
                    // and if the end point stays put, the second nudge in mPhase2 1 adds 0.6 to
                    // reach 2.1.
                    var diff = shootEndPos.x - _transform.position.x;
                    var plP = _transform.position;
                    if (diff < -0.5f)
                    {
                        plP.x -= 0.5f;
                    }
                    else if (diff > 0.5f)
                    {
                        plP.x += 0.5f;
                    }
                    _transform.position = plP;

                    
                    // GKJumpDir 0, 1 and 2 mean straight, left and right. mPhase2 1 uses it to
                    // choose the velocity, and the landing helpers use it to choose animations.
                    switch (mPhase0)
                    {
                        case PlMovePhase.PLM_GK_JUMP:
                            {
                                GKJumpDir = 0;
                                GKJumpKind = 0; //ジャンプ挙動 0:ジャンプ 1:弾いた
                                SetAnimNo(ChrAnimNo.GkJumpStart);
                            }
                            break;
                        case PlMovePhase.PLM_GK_JUMP_L:
                            {
                                // A side jump that fails the rarity or x-limit check becomes a
                                // side step. GKJumpDir is still set so that the side step picks
                                // the left or right animation from it.
                                if (GkJumpRarityCk() && GkSideJumpCheck())
                                {
                                    GKJumpDir = 1;
                                    GKJumpKind = 0; //ジャンプ挙動 0:ジャンプ 1:弾いた
                                    SetAnimNo(ChrAnimNo.GkJumpLStart);
                                }
                                else
                                {
                                    GKJumpDir = 1;
                                    GKJumpKind = 0; //ジャンプ挙動 0:ジャンプ 1:弾いた
                                    PlSetPhase(PlMovePhase.PLM_GK_SIDE_STEP_HAND, 0, 0);
                                }

                            }
                            break;
                        case PlMovePhase.PLM_GK_JUMP_R:
                            {
                                if (GkJumpRarityCk() && GkSideJumpCheck())
                                {
                                    GKJumpDir = 2;
                                    GKJumpKind = 0; //ジャンプ挙動 0:ジャンプ 1:弾いた
                                    SetAnimNo(ChrAnimNo.GkJumpRStart);
                                }
                                else
                                {
                                    GKJumpDir = 2;
                                    GKJumpKind = 0; //ジャンプ挙動 0:ジャンプ 1:弾いた
                                    PlSetPhase(PlMovePhase.PLM_GK_SIDE_STEP_HAND, 0, 0);
                                }
                            }
                            break;

                    }

                }
                break;
            case 1:    //モーション切り替え処理
                {
                    // Only the first pass after mTimer2 was set to 1 applies the nudge of up to
                    // 0.6, and setting -1 stops it from repeating.
                    if (mTimer2 > 0)
                    {
                        mTimer2 = -1;
                        var diff = shootEndPos.x - _transform.position.x;
                        var plP = _transform.position;
                        if (diff < -0.6f)
                        {
                            plP.x -= 0.6f;
                        }
                        else if (diff > 0.6f)
                        {
                            plP.x += 0.6f;
                        }
                        _transform.position = plP;

                    }

                    switch (GKJumpDir)
                    {

                        case 0:
                            {//Playerの移動
                                // A straight jump goes 18 up with no forward speed, or 10 up and 6
                                // forward after a won dog fight.
                                float gkJart_Up = 0;
                                float gkJart_Up2 = 18;

                                if (this.PlDogFightSts == PL_DOGFIGHT_STS.WIN)
                                {//メダル勝利
                                    gkJart_Up = 6;
                                    gkJart_Up2 = 10;
                                }

                                Vector3 parablicRate = new Vector3(0, gkJart_Up2, gkJart_Up);
                                // When plRarityRate() allows it and the end point is more than 0.3
                                // off on x, a local x of ±2 is added, with the sign opposite to
                                // diff.
                                if (plRarityRate())
                                {//星判定可に修正
                                    float diff = shootEndPos.x - _transform.position.x;

                                    if (diff < -0.3f)
                                    {
                                        parablicRate = new Vector3(2, gkJart_Up2, gkJart_Up);
                                    }
                                    else if (diff > 0.3f)
                                    {
                                        parablicRate = new Vector3(-2, gkJart_Up2, gkJart_Up);
                                    }
                                }
                                mVec2 = this._transform.rotation * parablicRate;
                                parablicRate1 = this._transform.rotation * parablicRate;
                                SetAnimNo(ChrAnimNo.GkJumpAir);
                            }
                            break;


                        case 1:
                            {//Playerの移動
                                // Left dive. A shot that is not low gets (-12,18,0), a high arc. A
                                // low shot gets 10 up, with -15 sideways when the end point is
                                // more than 3 away on x and -13 otherwise; for example, |diff| 4
                                // gives (-15,10,0).
                                GKJumpKind = JumpKindSet();

                                Vector3 parablicRate;
                                if (!gkJumpLowCheck())
                                {
                                    parablicRate = new Vector3(-12, 18, 0);
                                }
                                else
                                {
                                    float diff = (Mathf.Abs(shootEndPos.x - _transform.position.x));
                                    if (diff > 3f) parablicRate = new Vector3(-15, 10, 0);
                                    else parablicRate = new Vector3(-13, 10, 0);
                                }

                                mVec2 = this._transform.rotation * parablicRate;
                                parablicRate1 = this._transform.rotation * parablicRate;


                                // Kind 0 plays the dive air animation, and kind 1 plays the Eject
                                // variant with 1.5 passed to SetAnimNo.
                                if (GKJumpKind == 0)
                                {
                                    SetAnimNo(ChrAnimNo.GkJumpLAir);
                                }
                                else
                                {
                                    SetAnimNo(ChrAnimNo.GkEjectLAir, 1.5f);
                                }
                            }
                            break;

                        case 2:
                            {//Playerの移動
                                // This mirrors the left dive with positive local x values and the
                                // R animations.
                                GKJumpKind = JumpKindSet();

                                Vector3 parablicRate;
                                if (!gkJumpLowCheck())
                                {
                                    parablicRate = new Vector3(12, 18, 0);
                                }
                                else
                                {
                                    float diff = (Mathf.Abs(shootEndPos.x - _transform.position.x));
                                    if (diff > 3f) parablicRate = new Vector3(15, 10, 0);
                                    else parablicRate = new Vector3(13, 10, 0);
                                }
                                mVec2 = this._transform.rotation * parablicRate;
                                parablicRate1 = this._transform.rotation * parablicRate;

                                if (GKJumpKind == 0)
                                {
                                    SetAnimNo(ChrAnimNo.GkJumpRAir);
                                }
                                else
                                {
                                    SetAnimNo(ChrAnimNo.GkEjectRAir, 1.5f);
                                }
                            }
                            break;
                    }
                    // Colliders are enlarged just before the flight step, and the landing helpers
                    // restore them through GKCollReset.
                    GKCollSet();

                    ++mPhase1;
                    mPhase2 = 0;


                }
                break;
            case 2:
                {
                    // When mTimer2 runs out it becomes the demo length: 0.5 s for team 0 and 0 for
                    // team 1, or 0 when the action skill is disabled. If the skill is enabled, the
                    // skill demo is switched on.
                    mTimer2 -= TimeManager.I.DeltaTime3D;
                    if (mTimer2 < 0)
                    {
                        ++mPhase2;

                        mTimer2 = PlayerTm == 0 ? 0.5f : 0;
                        if (PlMgrScr.IsActSklEnable() == false)
                        {
                            mTimer2 = 0;
                        }
                        else
                        {
                            GameManagerScript.I.ActSklActON(this.invocationActionSkillId, this.invocationActionSkillLv, this.PlayerTm, this.PlayerNo);
                            this.IsActSklDemoOn = true;
                        }
                    }
                }
                break;
            case 3:
                {

                    // The demo timer counts RealTimeSpan and stands still while the game is
                    // paused, and disabling the skill ends it at once. The exit returns to mPhase2
                    // 1 with mTimer2 = 1, so the launch runs with its second nudge.
                    if (!GameManagerScript.I.IsGamePause())
                    {
                        mTimer2 -= TimeManager.I.RealTimeSpan;
                        if (PlMgrScr.IsActSklEnable() == false)
                        {
                            mTimer2 = -1;
                        }
                        if (mTimer2 < 0)
                        {
                            mPhase2 = 1;
                            mTimer2 = 1;
                            GameManagerScript.I.ActSklActOFF(this.PlayerTm);
                            this.IsActSklDemoOn = false;
                        }
                    }
                }

                break;
        }
    }

    /// <summary>
    /// A shot counts as low when the kick info's targetAng is under 10, and the side dives then use
    /// the flatter 10-up arc.
    /// </summary>
    private bool gkJumpLowCheck()
    {
        bool isLow = false;

        BallKickInfoData ballInfo = PlMgrScr.GetBallKickInfo();
        if (ballInfo.targetAng < 10)
        {
            isLow = true;
        }

        return isLow;
    }


    /// <summary>
    /// Flight step for a dive launched by GkJumpStart. It advances the parabola and, on touching
    /// down, moves to the next mPhase1 step with mTimer1 = 0 and a landing animation passed 2.0.
    /// Side dives choose the catch, no-catch or Eject landing by GKHandBall and GKJumpKind, and
    /// GKJumpDir 3 or 4 sets no animation here.
    /// </summary>
    private void GKJumpComFall()
    {
        //放物線空中移動
        if (!this.GkJumpCalcAir())
        {
            ++mPhase1;
            mPhase2 = 0;
            mTimer1 = 0;
            switch (GKJumpDir)
            {
                case 0:
                    {
                        SetAnimNo(ChrAnimNo.GkJumpLand, 2.0f);
                    }
                    break;
                case 1:
                    {
                        if (GKJumpKind == 0)
                        {
                            if (GKHandBall)
                            {
                                SetAnimNo(ChrAnimNo.GkJumpLLand, 2.0f);
                            }
                            else
                            {
                                SetAnimNo(ChrAnimNo.GkJumpLLand2, 2.0f);
                            }
                        }
                        else
                        {
                            SetAnimNo(ChrAnimNo.GkEjectLLand, 2.0f);
                        }
                    }
                    break;
                case 2:
                    {
                        if (GKJumpKind == 0)
                        {
                            if (GKHandBall)
                            {
                                SetAnimNo(ChrAnimNo.GkJumpRLand, 2.0f);
                            }
                            else
                            {
                                SetAnimNo(ChrAnimNo.GkJumpRLand2, 2.0f);
                            }
                        }
                        else
                        {
                            SetAnimNo(ChrAnimNo.GkEjectRLand, 2.0f);
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Explicit Euler step: position moves by the current velocity, then the velocity takes the
    /// gravity step. For example, velocity y 18 and a 0.02 s step raise the keeper by 0.36 before
    /// gravity applies. Returns true while the keeper is airborne.
    /// </summary>
    bool GkJumpCalcAir()
    {
        Vector3 currPos = this._transform.position;

        currPos += this.parablicRate1 * TimeManager.I.DeltaTime3D;
        this.parablicRate1 += this.parablicRate2 * TimeManager.I.DeltaTime3D;


        // On a straight jump while this keeper keeps the ball, any upward speed is cut to 0, so
        // the keeper stops rising but keeps moving horizontally.
        if (parablicRate1.y > 0 && GKJumpDir == 0 && IsBallKeep())
        {
            parablicRate1.y = 0;
        }

        bool isInAir = true;
        // Going below ground clamps y to 0 and reports the landing. The velocity is left unchanged
        // for the next launch to overwrite.
        if (currPos.y < 0)
        {
            currPos.y = 0.0f;
            isInAir = false;
        }

        _transform.position = currPos;

        return isInAir;
    }
    /// <summary>
    /// Waits for the landing animation to end, then restores colliders, switches effects off and
    /// starts the freeze. mTimer1 starts at 0.3 and GkJumpFreez counts up to gkResponseFreezeTime,
    /// so a freeze time of 1.0 holds for about 0.7 s.
    /// </summary>
    private void GkJumpLand()
    {
        if (IsMotionEnd())
        {
            this.GKCollReset();
            actionEffectOFF();
            ++mPhase1;
            mPhase2 = 0;
            mTimer1 = 0.3f;

            // GKJumpDir 1 or 3 (left dive or left rush-out) takes the L freeze animations, and
            // every other value, including a straight jump, takes the R ones.
            if (GKJumpDir == 1 || GKJumpDir == 3)
            {
                if (GKJumpKind == 0)
                {
                    if (GKHandBall)
                    {
                        SetAnimNo(ChrAnimNo.GkJumpLFreez);
                    }
                    else
                    {
                        SetAnimNo(ChrAnimNo.GkJumpLFreez2);
                    }
                }
                else
                {
                    SetAnimNo(ChrAnimNo.GkEjectLFreez);
                }
            }
            else
            {
                if (GKJumpKind == 0)
                {
                    if (GKHandBall)
                    {
                        SetAnimNo(ChrAnimNo.GkJumpRFreez);
                    }
                    else
                    {
                        SetAnimNo(ChrAnimNo.GkJumpRFreez2);
                    }
                }
                else
                {
                    SetAnimNo(ChrAnimNo.GkEjectRFreez);
                }
            }

        }
    }

    /// <summary>
    /// Holds the freeze until mTimer1 passes gkResponseFreezeTime. The 1.0 stored afterwards is the
    /// cap that GkJumpLandWait counts down, so the get-up ends at motion end or after 1 s. Only
    /// GKJumpDir 1 selects the L get-up animations, and any other value selects R.
    /// </summary>
    private void GkJumpFreez()
    {
        this.mTimer1 += TimeManager.I.DeltaTime3D;
        if (mTimer1 > Param.gkResponseFreezeTime)
        {
            ++mPhase1;
            mTimer1 = 1.0f;
            if (GKJumpDir == 1)
            {
                if (GKJumpKind == 0)
                {
                    if (GKHandBall)
                    {
                        SetAnimNo(ChrAnimNo.GkJumpLGetUp, 2.0f);
                    }
                    else
                    {
                        SetAnimNo(ChrAnimNo.GkJumpLGetUp2, 2.0f);
                    }
                }
                else
                {
                    SetAnimNo(ChrAnimNo.GkEjectLGetUp, 2.0f);
                }
            }
            else
            {
                if (GKJumpKind == 0)
                {
                    if (GKHandBall)
                    {
                        SetAnimNo(ChrAnimNo.GkJumpRGetUp, 2.0f);
                    }
                    else
                    {
                        SetAnimNo(ChrAnimNo.GkJumpRGetUp2, 2.0f);
                    }
                }
                else
                {
                    SetAnimNo(ChrAnimNo.GkEjectRGetUp, 2.0f);
                }
            }

        }
    }
    /// <summary>
    /// Final step shared by the jump kinds. It counts mTimer1 down and ends on animation end or
    /// when the timer goes below 0, restoring colliders and returning to PLM_WAIT. The timeout is
    /// whatever mTimer1 the previous step left.
    /// </summary>
    private void GkJumpLandWait()
    {
        mTimer1 -= TimeManager.I.DeltaTime3D;
        if (this.IsMotionEnd() || mTimer1 < 0)
        {
            this.GKCollReset();
            this.PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
        }
    }

    #endregion

    #region GKジャンプアウト挙動

    /// <summary>
    /// Rush-out to take the ball. mPhase1 0 starts it, 1 plays the fall and judges the tackle, 2
    /// lands, 3 freezes and 4 waits. After the step, the position is clamped on every call: x to
    /// [-17,17], and z to at most -34 for team 0 or at least GK_JUMPOUT_LINE for team 1.
    /// </summary>
    private void ph0_GKJumpOutL()
    {
        switch (mPhase1)
        {
            case 0:
                this.GkJumpOutStart();
                break;
            case 1:
                this.GKJumpOutFall();
                this.GKCollChangeCheck();
                break;
            case 2:
                this.GkJumpOutLand();
                break;
            case 3:
                this.GkJumpOutFreez();
                break;
            case 4:
                this.GkJumpLandWait();
                break;
        }

        // The clamp reads _transform and writes plP back, so an out-of-range move made by the step
        // helper is corrected within the same call.
        Vector3 plP = this._transform.position;

        if (this._transform.position.x > 17.0f)
        {
            plP.x = 17.0f;
        }

        if (this._transform.position.x < -17.0f)
        {
            plP.x = -17.0f;
        }

        //設定されている限界位置にする
        if (this.PlayerTm == 0)
        {
            if (this._transform.position.z > -34.0f)
            {
                plP.z = -34.0f;
            }
        }
        else if (this._transform.position.z < GK_JUMPOUT_LINE)
        {
            plP.z = GK_JUMPOUT_LINE;
        }

        this._transform.position = plP;
    }

    /// <summary>
    /// Same steps and clamp as ph0_GKJumpOutL. The side comes only from mPhase0, which
    /// GkJumpOutStart reads to set GKJumpDir 4.
    /// </summary>
    private void ph0_GKJumpOutR()
    {
        switch (mPhase1)
        {
            case 0:
                this.GkJumpOutStart();
                break;
            case 1:
                this.GKJumpOutFall();
                this.GKCollChangeCheck();
                break;
            case 2:
                this.GkJumpOutLand();
                break;
            case 3:
                this.GkJumpOutFreez();
                break;
            case 4:
                this.GkJumpLandWait();
                break;
        }

        Vector3 plP = this._transform.position;

        if (this._transform.position.x > 17.0f)
        {
            plP.x = 17.0f;
        }

        if (this._transform.position.x < -17.0f)
        {
            plP.x = -17.0f;
        }

        //設定されている限界位置にする
        if (this.PlayerTm == 0)
        {
            if (this._transform.position.z > -34.0f)
            {
                plP.z = -34.0f;
            }
        }
        else if (this._transform.position.z < GK_JUMPOUT_LINE)
        {
            plP.z = GK_JUMPOUT_LINE;
        }

        this._transform.position = plP;
    }

    /// <summary>
    /// mPhase2 0 does the whole start in one call: it faces the ball, enlarges colliders, sets
    /// GKJumpDir 3 or 4 with its animation, and moves to mPhase1 1. mPhase2 1 and 2 are the
    /// action-skill countdown and the real-time demo, and the end of mPhase2 2 also advances
    /// mPhase1.
    /// </summary>
    private void GkJumpOutStart()
    {
        var ball = PlMgrScr.GetPlBallScr();

        switch (mPhase2)
        {
            case 0:
                {
                    this.DirRotByTargetPos(
                        ball._transform.position,
                        1.0f);

                    // This value is overwritten a few lines later by 0.1, so the
                    // gkResponse set here is not the delay that is used.
                    mTimer2 = Param.gkResponse;
                    ++mPhase2;

                    GKCollSet();

                    switch (mPhase0)
                    {
                        case PlMovePhase.PLM_GK_JUMPOUT_L:
                            {
                                GKJumpDir = 3;
                                SetAnimNo(ChrAnimNo.Gka0500);
                            }
                            break;
                        case PlMovePhase.PLM_GK_JUMPOUT_R:
                            {
                                GKJumpDir = 4;
                                SetAnimNo(ChrAnimNo.Gka0510);
                            }
                            break;
                    }

                    ++mPhase1;
                    mPhase2 = 0;
                    mTimer2 = 0.1f;



                    // 0.8 is the chance that the tackle takes the ball. GKJumpOutFall compares a
                    // random draw against it and sets it to 0 after a save.
                    actionSkillGKRobRate = 0.8f;

                    break;
                }
            case 1:
                {
                    // Same countdown-then-demo rule as in GkJumpStart: a 0.5 s demo for team 0,
                    // and none for team 1 or when the skill is disabled.
                    mTimer2 -= TimeManager.I.DeltaTime3D;
                    if (mTimer2 < 0)
                    {
                        ++mPhase2;

                        mTimer2 = PlayerTm == 0 ? 0.5f : 0;
                        if (PlMgrScr.IsActSklEnable() == false)
                        {
                            mTimer2 = 0;
                        }
                        else
                        {
                            GameManagerScript.I.ActSklActON(this.invocationActionSkillId, this.invocationActionSkillLv, this.PlayerTm, this.PlayerNo);
                            this.IsActSklDemoOn = true;
                        }
                    }
                }
                break;
            case 2:
                {

                    // Unlike GkJumpStart, ending the demo here advances mPhase1 and resets
                    // mPhase2.
                    if (!GameManagerScript.I.IsGamePause())
                    {
                        mTimer2 -= TimeManager.I.RealTimeSpan;
                        if (PlMgrScr.IsActSklEnable() == false)
                        {
                            mTimer2 = -1;
                        }
                        if (mTimer2 < 0)
                        {
                            ++mPhase1;
                            mPhase2 = 0;
                            GameManagerScript.I.ActSklActOFF(this.PlayerTm);
                            this.IsActSklDemoOn = false;
                        }
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Does two jobs per call: it moves to landing when the rush-out animation ends, and it judges
    /// the tackle once mTimer2 has run out. rob is drawn on every call, and both comparisons below
    /// use the same draw.
    /// </summary>
    private void GKJumpOutFall()
    {
        float rob = Random.Range(0.0f, 1.0f);
        if (this.IsMotionEnd())
        {
            ++mPhase1;
            mTimer1 = 0;
            // The landing animation for the side uses the hand-ball version when GKHandBall is
            // set, and the other version otherwise.
            switch (GKJumpDir)
            {
                case 3:
                    {
                        if (GKHandBall)
                        {
                            SetAnimNo(ChrAnimNo.Gka0501);
                        }
                        else
                        {
                            SetAnimNo(ChrAnimNo.Gka0503);
                        }
                    }
                    break;
                case 4:
                    {
                        if (GKHandBall)
                        {
                            SetAnimNo(ChrAnimNo.Gka0511);
                        }
                        else
                        {
                            SetAnimNo(ChrAnimNo.Gka0513);
                        }
                    }
                    break;
            }


        }

        // The tackle is judged once, after the 0.1 s delay. mPhase2 becomes 1 only when
        // the ball is within 2 units. Further away, the check repeats every frame.
        mTimer2 -= TimeManager.I.DeltaTime3D;
        if (mTimer2 < 0)
        {
            if (mPhase2 == 0)
            {
                // catchHandFlag stays true when the ball is near and nobody keeps it, or when the
                // holder was staggered. It goes false when the ball is too far, when the holder is
                // boosting its action skill, or when the holder's passive check lets it keep the
                // ball.
                bool catchHandFlag = true;
                var ball = PlMgrScr.GetPlBallScr();
                // Distance is measured in 3D between the transform positions, so ball height
                // counts toward the 2-unit limit.
                if ((ball._transform.position - this._transform.position).magnitude < 2.0f)
                {//ボールがキーパーのアバターの移動範囲2以内であれば
                    ++mPhase2;

                    var ballGkMan = this.PlMgrScr.GetBallKeepPlayerScr(); //元々キープしてたGK
                    if (ballGkMan != null)
                    {
                        if (!ballGkMan.actionSkillStartFlag)
                        {//増幅中はシュートを阻止させない
                            // Because rob is shared, the first branch always leads to taking the
                            // ball below, while the third branch staggers the holder yet ends in a
                            // save kick. With a rate of 0.8, rob 0.5 takes the ball, and rob 0.9
                            // with the passive check false staggers the holder and knocks the ball
                            // loose.
                            if (rob < actionSkillGKRobRate)
                            {
                                ballGkMan.PlToDamage(PlayerScript.PL_DMG_TYPE.YOROMEKI);
                                ballGkMan.AICommanderEnd();
                            }
                            else if (ballGkMan.passiveJpDriCheck())
                            {
                                catchHandFlag = false;
                                ballGkMan.passiveJpDriSet();
                            }
                            else
                            {
                                ballGkMan.PlToDamage(PlayerScript.PL_DMG_TYPE.YOROMEKI);
                                ballGkMan.AICommanderEnd();
                            }
                        }
                        else
                        {
                            catchHandFlag = false;
                        }
                    }
                }
                else
                {
                    catchHandFlag = false;
                }


                //判定が済んだらボールを手に持たせる
                if (catchHandFlag)
                {
                    GKKickRequest = false;

                    if (rob < actionSkillGKRobRate)
                    {
                        GKHandBall = true;
                        // 今までのボールキーププレイヤーのキー解除(二重キープ防止)
                        PlMgrScr.SetBallKeepPlayer(-1, -1, 0.5f, false);
                        // キーセット
                        PlMgrScr.SetBallKeepPlayer(PlayerTm, PlayerNo, 0.5f, false);
                    }
                    else
                    {   //セーブ
                        GKHandBall = false;
                        // A rate of 0 makes any later draw fail until GkJumpOutStart sets 0.8
                        // again.
                        actionSkillGKRobRate = 0;

                        // A saved ball is kicked loose at a random yaw between -60 and
                        // 60 degrees from the keeper's facing.
                        var dir = Quaternion.Euler(0, UnityEngine.Random.Range(-60f, 60), 0) * PlChrDirXZNml;

                        this.KickLooseBallGk(dir);
                    }
                }
            }
        }

    }
    /// <summary>
    /// Leaves landing when the animation ends or after 0.5 s, restores colliders and starts the
    /// freeze from mTimer1 = 0, so the rush-out freeze lasts the full gkResponseFreezeTime.
    /// </summary>
    private void GkJumpOutLand()
    {
        mTimer1 += TimeManager.I.DeltaTime3D;
        if (this.IsMotionEnd() || mTimer1 > 0.5f)
        {
            GKCollReset();
            actionEffectOFF();
            ++mPhase1;
            mPhase2 = 0;
            mTimer1 = 0;
        }
    }
    /// <summary>
    /// After the freeze, the get-up animation is chosen by side (GKJumpDir 3 is L, otherwise R) and
    /// by ball in hand, and GkJumpLandWait gets a 1 s cap.
    /// </summary>
    private void GkJumpOutFreez()
    {
        mTimer1 += TimeManager.I.DeltaTime3D;
        if (mTimer1 > Param.gkResponseFreezeTime)
        {
            ++mPhase1;
            mTimer1 = 1.0f;

            if (GKJumpDir == 3)
            {
                if (GKHandBall)
                {
                    SetAnimNo(ChrAnimNo.Gka0502);
                }
                else
                {
                    SetAnimNo(ChrAnimNo.Gka0504);
                }
            }
            else
            {
                if (GKHandBall)
                {
                    SetAnimNo(ChrAnimNo.Gka0512);
                }
                else
                {
                    SetAnimNo(ChrAnimNo.Gka0514);
                }
            }
        }
    }

    #endregion

    #region GKちょいジャンプ挙動


    /// <summary>
    /// Short hop used when a side dive is refused. The keeper faces, waits gkResponse seconds,
    /// widens its body collider and plays the hand step, then reuses the dive's landing, freeze and
    /// wait steps.
    /// </summary>
    private void ph0_GKSideStepHand()
    {
        var ball = PlMgrScr.GetPlBallScr();
        switch (mPhase1)
        {
            case 0:
                {
                    var target = (
                        PlayerTm == 0
                            ? new Vector3(0, 0, 1)
                            : new Vector3(0, 0, -1));
                    // Team 0 faces the fixed team point when the ball's z is lower than its own
                    // and the ball otherwise; team 1 uses the opposite comparison.
                    if (PlayerTm == 0)
                    {
                        if (ball._transform.position.z < _transform.position.z)
                        {// 自ゴール側
                            this.DirRotByTargetPos(
                                target,
                                1.0f);
                        }
                        else
                        {// その他（ボール）
                            this.DirRotByTargetPos(
                                ball._transform.position,
                                1.0f);
                        }
                    }
                    else
                    {
                        if (ball._transform.position.z > _transform.position.z)
                        {// 自ゴール側
                            this.DirRotByTargetPos(
                                target,
                                1.0f);
                        }
                        else
                        {// その他（ボール）
                            this.DirRotByTargetPos(
                                ball._transform.position,
                                1.0f);
                        }
                    }

                    ++mPhase1;
                    mTimer1 = 0;
                }
                break;
            case 1:
                mTimer1 += TimeManager.I.DeltaTime3D;
                // gkResponse is the reaction delay. For example, 0.2 starts the step on the first
                // call after 0.2 s of DeltaTime3D have accumulated.
                if (Param.gkResponse < mTimer1)
                {
                    ++mPhase1;
                    mTimer1 = 0;

                    // The body collider becomes 1 + bodyRange wide, 2.5 high and 0.7 deep, so
                    // bodyRange 0.5 gives (1.5,2.5,0.7). GKCollReset later restores mBodyCollSize.
                    var col = this.mBodyCollSize;
                    col.x = 1.0f + Param.bodyRange;
                    col.y = 2.5f;
                    col.z = 0.7f;
                    mBodyColl.size = col;

                    ChrAnimNo an = ChrAnimNo.GkSideStepHandR;
                    if (GKJumpDir == 1)
                    {
                        an = ChrAnimNo.GkSideStepHandL;
                    }

                    // A ball below 1.2 turns the hand step into a foot step. mPhase0 is assigned
                    // directly rather than through PlSetPhase, so mPhase1 keeps its value of 2.
                    if (ball._transform.position.y < 1.2f)
                    {
                        mPhase0 = PlMovePhase.PLM_GK_SIDE_STEP_FOOT;
                        an = ChrAnimNo.GkSideStepFootR;
                        if (GKJumpDir == 1)
                        {
                            an = ChrAnimNo.GkSideStepFootL;
                        }
                    }

                    SetAnimNo(an);
                }
                break;
            case 2:
                this.GkJumpLand();
                break;
            case 3:
                this.GkJumpFreez();
                break;
            case 4:
                this.GkJumpLandWait();
                break;
        }
    }

    /// <summary>
    /// Foot version of the side step with the same facing, delay and collider change. It then runs
    /// its own landing (Gka0404 or Gka0406), a freeze for gkResponseFreezeTime, and a get-up with a
    /// 1 s cap.
    /// </summary>
    private void ph0_GKSideStepFoot()
    {
        var ball = PlMgrScr.GetPlBallScr();

        switch (mPhase1)
        {
            case 0:
                {
                    var target = (
                        PlayerTm == 0
                            ? new Vector3(0, 0, 1)
                            : new Vector3(0, 0, -1));
                    if (PlayerTm == 0)
                    {
                        if (ball._transform.position.z < _transform.position.z)
                        {// 自ゴール側
                            this.DirRotByTargetPos(
                                target,
                                1.0f);
                        }
                        else
                        {// その他（ボール）
                            this.DirRotByTargetPos(
                                ball._transform.position,
                                1.0f);
                        }
                    }
                    else
                    {
                        if (ball._transform.position.z > _transform.position.z)
                        {// 自ゴール側
                            this.DirRotByTargetPos(
                                target,
                                1.0f);
                        }
                        else
                        {// その他（ボール）
                            this.DirRotByTargetPos(
                                ball._transform.position,
                                1.0f);
                        }
                    }

                    ++mPhase1;
                    mTimer1 = 0;

                }
                break;
            case 1:
                mTimer1 += TimeManager.I.DeltaTime3D;
                if (Param.gkResponse < mTimer1)
                {
                    ++mPhase1;
                    mTimer1 = 0;

                    var col = this.mBodyCollSize;
                    col.x = 1.0f + Param.bodyRange;
                    col.y = 2.5f;
                    col.z = 0.7f;
                    mBodyColl.size = col;

                    ChrAnimNo an = ChrAnimNo.GkSideStepFootR;
                    if (GKJumpDir == 1)
                    {
                        an = ChrAnimNo.GkSideStepFootL;
                    }
                    SetAnimNo(an);
                }
                break;
            case 2:
                if (IsMotionEnd())
                {
                    GKCollReset();
                    actionEffectOFF();
                    ++mPhase1;
                    mPhase2 = 0;
                    mTimer1 = 0;

                    // GKJumpDir 1 or 3 takes Gka0404; here GKJumpDir comes from the refused side
                    // jump.
                    if (GKJumpDir == 1 || GKJumpDir == 3)
                    {
                        SetAnimNo(ChrAnimNo.Gka0404);
                    }
                    else
                    {
                        SetAnimNo(ChrAnimNo.Gka0406);
                    }

                }
                break;
            case 3:
                mTimer1 += TimeManager.I.DeltaTime3D;
                if (mTimer1 > Param.gkResponseFreezeTime)
                {
                    ++mPhase1;
                    mTimer1 = 1.0f;
                    // Only GKJumpDir 1 takes Gka0405, and any other value takes Gka0407.
                    if (GKJumpDir == 1)
                    {
                        SetAnimNo(ChrAnimNo.Gka0405);
                    }
                    else
                    {
                        SetAnimNo(ChrAnimNo.Gka0407);
                    }
                }
                break;
            case 4:
                this.GkJumpLandWait();
                break;
        }
    }


    /// <summary>
    /// A positive reactionTime freezes the opposing keeper without a miss step. -1 freezes him for
    /// 3.5 s and wrong-foots him. Any other value does nothing.
    /// </summary>
    private void emGkNoReactionSet(float reactionTime, Vector3 dirXZNml, bool isXYTap)
    {
        if (reactionTime > 0)
        {
            emGkNoReactionTimeSet(reactionTime, false);
        }
        else if (reactionTime == -1f)
        {
            // On the -1 path gkMissStep keeps its default of true, and the miss direction is set
            // after the 3.5 s timer.
            emGkNoReactionTimeSet(3.5f);
            emGkMissDirSet(dirXZNml, isXYTap);
        }
    }

    /// <summary>
    /// Writes to the player at index 0 of TargetTm, and does nothing when that lookup returns null.
    /// </summary>
    private void emGkNoReactionTimeSet(float setTime, bool missStep = true)
    {
        var gkMan = PlMgrScr.GetPlayerScr(this.TargetTm, 0);
        if (gkMan != null)
        {
            gkMan.gkNoReactionTimer = setTime;
            gkMan.gkMissStep = missStep;
        }
    }

    /// <summary>
    /// Decides which way the opposing keeper steps wrong. A tap uses the sign of dirXZNml.x.
    /// Otherwise the shot line is projected onto the goal line. For example, with distance 20,
    /// direction (0.6,0,0.8) and shooter x -5, orobit is 25 and position is 10, giving true. With a
    /// z of -0.8, orobit becomes -25 and position -20, giving false.
    /// </summary>
    private void emGkMissDirSet(Vector3 dirXZNml, bool isXZTap)
    {
        var gkMan = PlMgrScr.GetPlayerScr(this.TargetTm, 0);
        if (gkMan != null)
        {
            //プレイヤーのXZ平面での向き
            if (isXZTap)
            {
                if (dirXZNml.x > 0)
                {
                    gkMan.gkMissStepDir = true;
                }
                else
                {
                    gkMan.gkMissStepDir = false;
                }
            }
            else
            {
                //ゴールライン
                var goalLine = PlayerTm == 0 ? GOAL_LINE : -GOAL_LINE;
                //ゴールラインまでの距離
                var goalLineLaneZ = Mathf.Abs(goalLine - this._transform.position.z);

                // A nearly sideways direction would mean dividing by almost zero, so the side is
                // chosen by a coin flip instead.
                if (Mathf.Abs(dirXZNml.z) < 0.001f)
                {
                    if (Random.Range(0, 1.0f) < 0.5f)
                    {
                        gkMan.gkMissStepDir = true;
                    }
                    else
                    {
                        gkMan.gkMissStepDir = false;
                    }
                }
                else
                {
                    float orobit = goalLineLaneZ / dirXZNml.z;
                    float position = orobit * dirXZNml.x + this._transform.position.x;

                    if (position > 0)
                    {
                        gkMan.gkMissStepDir = true;
                    }
                    else
                    {
                        gkMan.gkMissStepDir = false;
                    }
                }
            }
            // The flag is inverted for a team 0 keeper, so the same shot sets opposite flags for
            // the two teams.
            if (gkMan.PlayerTm == 0)
            {
                if (gkMan.gkMissStepDir)
                {
                    gkMan.gkMissStepDir = false;
                }
                else
                {
                    gkMan.gkMissStepDir = true;
                }
            }
        }
    }

    /// <summary>
    /// Waits 0.05 s, then plays Gka0410 when gkMissStepDir is false or Gka0411 when it is true.
    /// When the animation ends, gkNoReactionTimer is set to -1 and the keeper returns to PLM_WAIT.
    /// </summary>
    private void ph0_GKMissStep()
    {
        switch (mPhase1)
        {
            case 0:
                ++mPhase1;
                mTimer1 = 0.1f * 0.5f;
                break;
            case 1:
                mTimer1 -= TimeManager.I.DeltaTime3D;
                if (mTimer1 < 0)
                {
                    ++mPhase1;

                    if (!gkMissStepDir)
                    {
                        SetAnimNo(ChrAnimNo.Gka0410);
                    }
                    else
                    {
                        SetAnimNo(ChrAnimNo.Gka0411);
                    }
                }
                break;

            case 2:

                if (IsMotionEnd())
                {
                    gkNoReactionTimer = -1f;
                    // 通常待機モードに遷移する
                    this.PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                }
                break;
        }
    }

    #endregion

    #region ボール持ち挙動

    /// <summary>
    /// Puts the held ball down and kicks it forward. It clears the pending keeper kick and plays
    /// the put-down animation, then releases the hand ball and calls KeeperKickON.
    /// </summary>
    private void ph0_GKBallPut()
    {
        switch (mPhase1)
        {
            case 0:
                {
                    ++mPhase1;
                    GKKickRequest = false;

                    SetAnimNo(ChrAnimNo.Gkb0400);
                }
                break;
            case 1:
                {
                    if (IsMotionEnd())
                    {
                        // 手持ち状態を解除する
                        GKHandBall = false;
                        // キーパー側
                        var KickDir = new Vector3(Random.Range(-2.0f, 2.0f), 0, PlayerTm == 0 ? 10 : -10).normalized;
                        // The kick direction has random x in [-2,2] against z of ±10, so it leaves
                        // at most about 11.3 degrees off the team's z axis. For example, x 2
                        // normalises to about (0.196,0,0.981).
                        this.KeeperKickON(
                            KickDir,
                            true,
                            false,
                            -1,
                            false);
                    }
                }
                break;
        }
    }

    #endregion

    #region ブチギレ処理

    // キーパーボール持ち上げブチ切れ挙動処理
    private void ph0_GKAngrey()
    {
        // an is reset on every call, so a gkAngerKind outside 0 to 2 plays Gka0600 in both the
        // first and the second switch.
        var an = ChrAnimNo.Gka0600;
        var ball = PlMgrScr.GetPlBallScr();

        switch (mPhase1)
        {
            case 0:
                ++mPhase1;
                // The first call starts a 0.1 s delay, turns toward the ball and plays the idle
                // animation.
                mTimer1 = 0.1f;
                DirRotByTargetPos(
                    ball._transform.position,
                    BASE_LERP);
                SetAnimNo(ChrAnimNo.GkIdle);
                break;
            case 1:
                {
                    mTimer1 -= TimeManager.I.DeltaTime3D;
                    // The angry animation starts after a 0.1 s delay. The keeper keeps
                    // turning toward the ball meanwhile. mPhase1 is advanced when the animation
                    // starts.
                    if (mTimer1 < 0)
                    {
                        switch (gkAngerKind)
                        {
                            case 0:
                                an = ChrAnimNo.Gka0600;
                                break;
                            case 1:
                                an = ChrAnimNo.Gka0602;
                                break;
                            case 2:
                                an = ChrAnimNo.Gka0604;
                                break;
                        }
                        ++mPhase1;
                        SetAnimNo(an);
                    }

                    DirRotByTargetPos(
                        ball._transform.position,
                        BASE_LERP);

                }
                break;
            case 2:
                {
                    if (IsMotionEnd())
                    {
                        ++mPhase1;

                        // When the first anger animation ends, its follow-up plays for 2 s and
                        // then the keeper returns to PLM_WAIT, whether or not that animation has
                        // finished.
                        mTimer1 = 2.0f;

                        switch (gkAngerKind)
                        {
                            case 0:
                                an = ChrAnimNo.Gka0601;
                                break;
                            case 1:
                                an = ChrAnimNo.Gka0603;
                                break;
                            case 2:
                                an = ChrAnimNo.Gka0605;
                                break;
                        }
                        SetAnimNo(an);
                    }
                }
                break;
            case 3:
                {
                    mTimer1 -= TimeManager.I.DeltaTime3D;
                    if (mTimer1 < 0)
                    {
                        PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                    }
                }
                break;
        }
    }

    #endregion

    #region キーパー当たり判定

    /// <summary>
    /// Enlarges the ball-hit box and the body box for a jump, with height and depth doubled after a
    /// won dog fight. For example, GetgkColliderSize 0.5 with a win gives SubBallHit0Size (3.5,6,4)
    /// and body (1.2,5,1.4); without the win they are (3.5,3,2) and (1.2,2.5,0.7).
    /// </summary>
    private void GKCollSet()
    {
        float goalsizeRate = 1.0f;
        if (this.PlDogFightSts == PL_DOGFIGHT_STS.WIN)
        {//メダル勝利時当たり位置UP
            goalsizeRate = 2.0f;
        }

        SubBallHit0Size.x = 3.0f + this.GetgkColliderSize();
        SubBallHit0Size.y = goalsizeRate * 3.0f;
        SubBallHit0Size.z = goalsizeRate * 2.0f;

        var SubsBodySize = this.mBodyCollSize;
        //体当たり
        SubsBodySize.x = 0.7f + this.GetgkColliderSize();
        SubsBodySize.y = goalsizeRate * 2.5f;    // 体当たりの高さも変化させる
        SubsBodySize.z = goalsizeRate * 0.7f;

        mBodyColl.size = SubsBodySize;
        GKCollChangeFlag = false;
    }

    /// <summary>
    /// Restores the body box to mBodyCollSize and sets the ball-hit box x to bodyRange times
    /// GetgkColliderSize, with a fixed height and depth.
    /// </summary>
    private void GKCollReset()
    {
        this.mBodyColl.size = this.mBodyCollSize;
        SubBallHit0Size = new Vector3(1.0f * Param.bodyRange * this.GetgkColliderSize(), 1.8972f, 0.7f);
        GKCollChangeFlag = false;
    }

    #endregion
}
