/*
 * Turns the controlling player's touch input into kicks: shots, passes, sliding and diving kicks,
 * volleys, kick-offs and throw-ins, plus the kick-data helpers that give blur and power. The Pl*
 * methods read flick and tap state from the manager (PuniStatusData, or the buffered
 * AheadInpInfoData for volleys). The Em* methods take a direction from the caller and a toOnFlag,
 * so a kick can be tested without being started. The *ON methods choose a KICKID into tKickId, set
 * the replay number and pass a move phase to KickParamSet. Check methods leave tVolleyIsCancel and
 * tKickCkIsActSkl for the volley ON methods, which copy them into their *Mv fields, so a check
 * must run before its ON call. KickParamPowerGet also sets actionShootPower and actionPassPower as
 * a side effect, and the power getters multiply those rates in.
 */
using UnityEngine;
using System;
using Soccer.Common;
using DG.Tweening;

/**
 * 選手制御スクリプト
 */
public partial class PlayerScript : MonoBehaviour
{
    /// <summary>
    /// Runs at most once per GKCollChangeFlag, after the ball-hit trigger fires. It sets
    /// SubBallHit0Size, then rolls whether to widen this keeper's body collider. The roll compares
    /// GK catch power against the kicker's ability, and that ability depends on the kicker's phase:
    /// free kick, penalty kick, or plain shooting.
    /// </summary>
    void GKCollChangeCheck()
    {
        // The flag is set before any other work, so later frames return here and the chance is
        // never rolled twice.
        if (GKCollChangeFlag || !mIsBallHitCollTrig)
        {
            return;
        }
        GKCollChangeFlag = true;
        SubBallHit0Size = new Vector3(Param.bodyRange, 1.8972f, 0.7f);

        // The kicker is found through the manager's last-kick record (team and master player
        // number), not through whoever holds the ball now.
        BallKickInfoData kickInfo = PlMgrScr.GetBallKickInfo();
        int kickPlNo = kickInfo.masterPlNo;
        int kickTeam = kickInfo.teamNo;

        PlayerScript kickPl = PlMgrScr.GetPlayerScr(kickTeam, kickPlNo);

        float kickTotalDiff = 0f;
        switch (kickPl.mPhase0)
        {
            case PlMovePhase.PLM_FREE_KICK:
                kickTotalDiff = kickPl.GetfreeKickAbility();
                break;
            case PlMovePhase.PLM_PENALTY_KICK:
                kickTotalDiff = kickPl.GetpenaltyKickAbility();
                break;
            default:
                kickTotalDiff = kickPl.GetshootAbility();
                break;
        }
        // A positive gk means the keeper out-rates the kicker; a negative one means the kicker is
        // stronger.
        float gk = GetGkCatchPower() - kickTotalDiff;

        // Random.Range(0f, 1f) covers both ends. Example: catch 0.3 and ability 0.5 give gk -0.2,
        // so the widening happens only when the roll is above 0.2. When gk is above 0 it always
        // happens, and when gk is -1 or lower it never does.
        if (UnityEngine.Random.Range(0f, 1f) + gk > 0f)
        {
            // The collider size is copied into a local Vector3 and written back through
            // mBodyColl.size. Only x grows, by GetgkColliderSize over a 0.7 base, while y and z
            // are set to 2.5 and 0.7.
            Vector3 colSize = mBodyCollSize;
            colSize.x = 0.7f + GetgkColliderSize();
            colSize.y = 2.5f;
            colSize.z = 0.7f;
            mBodyColl.size = colSize;
        }

    }

    /// <summary>
    /// Maps Blur_type 0 to 6 onto the matching blur getter. Any other value goes to
    /// GetDirectValueBlur, so kick data can hold a direct blur as a negative number.
    /// </summary>
    private float KickParamBulrGet(GameKickDataModelAbstract.Param kData)
    {
        float blur = 0f;
        switch (kData.Blur_type)
        {
            case 0:
                blur = GetZeroBlur();
                break;
            case 1:
                blur = GetPassBlur();
                break;
            case 2:
                blur = GetPassVolleyBlur();
                break;
            case 3:
                blur = GetPassHeadBlur();
                break;
            case 4:
                blur = GetShootBlur();
                break;
            case 5:
                blur = GetShootVolleyBlur();
                break;
            case 6:
                blur = GetShootHeadBlur();
                break;
            default:
                blur = GetDirectValueBlur(kData.Blur_type);
                break;
        }
        return blur;
    }

    /**
     * 直値ブレ取得
     * @return	float	ブレ
     */
    public float GetDirectValueBlur(int blur)
    {
        //0より大きいの場合はパラメータ化
        if (blur >= 0)
        {
            // Zero and positive values, including types 7 and above that reach here through the
            // default branch, give no blur.
            return 0f;
        }
        else
        {
            // A negative value is read as a percentage and its sign is flipped. Example: -25 gives
            // 0.25.
            return blur / 100f * -1f;
        }

    }

    /**
     * ゼロブレ取得
     * @return	float	ブレ
     */
    public float GetZeroBlur()
    {
        return 0f;
    }

    /**
     * パスブレ取得
     * @return	float	ブレ
     */
    public float GetPassBlur()
    {
        // Unless the near-enemy blur check is set, pass blur is zero, and this is tested before
        // the parameter switch.
        if (!isNearEmBlurCk)
        {
            return 0f;
        }
        // With parameters disabled, the raw table blur is returned and no team or passive rates
        // are applied.
        if (!PlMgrScr.IsParamEnable())
        {
            // パラメータ無効
            return Param.passBlur;
        }

        // Blur is (base minus passive add) times (2 minus tech rate × pass rate × passive mul ×
        // tension). Example: base 1, add 0.2, rates and mul 1, tension 1.2 gives 0.8 × 0.8 = 0.64.
        // Higher team rates shrink the blur.
        if (!passiveAllRounder)
        {
            return (Param.passBlur - passivePassBlurAdd) * (2f - PlMgrScr.teamTechRate[PlayerTm] * PlMgrScr.teamPassRate[PlayerTm] * passivePassBlurMul * totalTension());
        }
        else
        {
            // The all-rounder passive drops the tension term, so the blur does not change with
            // tension.
            return (Param.passBlur - passivePassBlurAdd) * (2f - PlMgrScr.teamTechRate[PlayerTm] * PlMgrScr.teamPassRate[PlayerTm] * passivePassBlurMul);
        }
    }

    /**
     * パスブレ（ボレー）取得
     * @return	float	ブレ
     */
    public float GetPassVolleyBlur()
    {
        if (!isNearEmBlurCk)
        {
            return 0f;
        }
        if (!PlMgrScr.IsParamEnable())
        {
            // パラメータ無効
            return Param.passVolleyBlur;
        }
        if (!passiveAllRounder)
        {
            // Volley pass blur uses the same team-rate scaling as a ground pass, but with no
            // passive add or multiplier.
            return Param.passVolleyBlur * (2f - PlMgrScr.teamTechRate[PlayerTm] * PlMgrScr.teamPassRate[PlayerTm] * totalTension());
        }
        else
        {
            return Param.passVolleyBlur * (2f - PlMgrScr.teamTechRate[PlayerTm] * PlMgrScr.teamPassRate[PlayerTm]);
        }
    }

    /**
     * パスブレ（ヘッド）取得
     * @return	float	ブレ
     */
    public float GetPassHeadBlur()
    {
        if (!isNearEmBlurCk)
        {
            return 0f;
        }
        if (!PlMgrScr.IsParamEnable())
        {
            // パラメータ無効
            return Param.passHeadBlur;
        }
        if (!passiveAllRounder)
        {
            // Header pass blur follows the volley formula with the header base value.
            return Param.passHeadBlur * (2f - PlMgrScr.teamTechRate[PlayerTm] * PlMgrScr.teamPassRate[PlayerTm] * totalTension());
        }
        else
        {
            return Param.passHeadBlur * (2f - PlMgrScr.teamTechRate[PlayerTm] * PlMgrScr.teamPassRate[PlayerTm]);
        }
    }

    /**
     * シュートブレ取得
     * @return	float	ブレ
     */
    public float GetShootBlur()
    {
        // Shot blur is zero unless the near-enemy check is set.
        if (!isNearEmBlurCk)
        {
            return 0f;
        }
        if (!PlMgrScr.IsParamEnable())
        {
            // パラメータ無効
            return Param.shootBlur;
        }
        // With parameters enabled, the raw table value is still returned: team rates don't change
        // shot blur.
        return Param.shootBlur;
    }

    /**
     * シュートブレ（ボレー）取得
     * @return	float	ブレ
     */
    public float GetShootVolleyBlur()
    {
        if (!isNearEmBlurCk)
        {
            return 0f;
        }
        if (!PlMgrScr.IsParamEnable())
        {
            // パラメータ無効
            return Param.shootVolleyBlur;
        }
        // The volley shot blur is the table value on both parameter paths.
        return Param.shootVolleyBlur;
    }

    /**
     * シュートブレ（ヘッド）取得
     * @return	float	ブレ
     */
    public float GetShootHeadBlur()
    {
        if (!isNearEmBlurCk)
        {
            return 0f;
        }
        if (!PlMgrScr.IsParamEnable())
        {
            // パラメータ無効
            return Param.shootHeadBlur;
        }
        // The header shot blur is the table value on both parameter paths.
        return Param.shootHeadBlur;
    }

    /**
     * キックパワー取得
     * @param	int		キック強度ファクタ(0：なし、1：シュート、2：ヘッド、3：スルーパス、4：スローイン、5：GKスロー、6：パススロー）
     * @return	float	パワー
     */
    private float KickParamPowerGet(GameKickDataModelAbstract.Param kData)
    {
        // Pow_type values of 10000 or more pack two numbers. The digits above 10000 give the power
        // factor, and the lower four digits give a percent rate for actionPowerUpdate. Example:
        // 30085 gives factor 3 and actionPassPower 0.85. Smaller values reset both action rates to
        // 1.
        float power = 1f;
        int powfactor = kData.Pow_type;
        const int punctuationFront = 10000; // 上位5,6桁
        if (powfactor >= punctuationFront)
        {
            int dataType = powfactor;
            // Integer division already truncates, so FloorToInt gets a whole number.
            powfactor = Mathf.FloorToInt(powfactor / punctuationFront);
            actionPowerUpdate(powfactor, dataType, punctuationFront);
        }
        else
        {
            actionShootPower = 1;
            actionPassPower = 1;
        }
        // Factors 0 to 6 choose a getter. Any other factor leaves the power at 1.
        switch (powfactor)
        {
            case 0:
                power = GetNormalPower();
                break;
            case 1:
                power = GetShootPower();
                break;
            case 2:
                power = GetShootHeadPower();
                break;
            case 3:
                power = GetPassPower();
                break;
            case 4:
                power = GetThrowInPower();
                break;
            case 5:
                power = GetGkThrowPower();
                break;
            case 6:
                power = GetPassThrowInPower();
                break;
            default:
                break;
        }
        return power;
    }


    /// <summary>
    /// Stores the low part of the packed Pow_type as a rate. Example: 30085 % 10000 = 85, which
    /// becomes 0.85. Factors 0–2 write actionShootPower and factors 3, 5 and 6 write
    /// actionPassPower. Factor 4, and any unlisted factor, writes neither, so both rates keep their
    /// earlier values.
    /// </summary>
    private void actionPowerUpdate(int type, int dataType, int punctuation)
    {
        float punctuationCk = dataType % (float)punctuation;
        punctuationCk = (float)punctuationCk / 100f;
        switch (type)
        {
            case 0: // ノーマル
            case 1: // シュート
            case 2:　// ヘッド
                actionShootPower = punctuationCk;
                break;
            case 3: // パス
            case 5: // GK
            case 6: // パススロー
                actionPassPower = punctuationCk;
                break;
            default:
                break;
        }
    }

    /**
     * ノーマルパワー取得
     * @return	float	パワー
     */
    public float GetNormalPower()
    {
        return 1f;
    }

    /**
     * ゴール強さ取得
     * @return	float	強さ
     */
    public float GetShootPower()
    {
        // With parameters disabled, the table value is returned, so actionShootPower has no
        // effect.
        if (!PlMgrScr.IsParamEnable())
        {
            // パラメータ無効の場合
            return Param.shootPower;
        }
        if (!passiveAllRounder)
        {
            // Shot power is (base + passive add) × offense rate × shoot rate × passive mul ×
            // tension × actionShootPower. Example: base 10, add 2, rates 1, tension 1.1, action
            // rate 0.85 gives 12 × 0.935 = 11.22.
            return (Param.shootPower + passiveShootPowerAdd) * (PlMgrScr.teamOfenseRate[PlayerTm] * PlMgrScr.teamShootRate[PlayerTm] * passiveShootPowerMul * totalTension() * actionShootPower);
        }
        else
        {
            // The all-rounder path leaves out both tension and actionShootPower, so a packed
            // Pow_type rate does not scale this shot.
            return (Param.shootPower + passiveShootPowerAdd) * (PlMgrScr.teamOfenseRate[PlayerTm] * PlMgrScr.teamShootRate[PlayerTm] * passiveShootPowerMul);
        }
    }

    /**
     * ゴール強さ（ヘッド）取得
     * @return	float	強さ
     */
    public float GetShootHeadPower()
    {
        if (!PlMgrScr.IsParamEnable())
        {
            // パラメータ無効の場合
            return Param.shootHeadPower;
        }
        if (!passiveAllRounder)
        {
            // Header shot power uses the same formula as a foot shot, with the header base value.
            return (Param.shootHeadPower + passiveShootPowerAdd) * (PlMgrScr.teamOfenseRate[PlayerTm] * PlMgrScr.teamShootRate[PlayerTm] * passiveShootPowerMul * totalTension() * actionShootPower);
        }
        else
        {
            return (Param.shootHeadPower + passiveShootPowerAdd) * (PlMgrScr.teamOfenseRate[PlayerTm] * PlMgrScr.teamShootRate[PlayerTm] * passiveShootPowerMul);
        }
    }

    /**
     * パスの強さ取得
     * @return	float	強さ
     */
    public float GetPassPower()
    {
        if (!PlMgrScr.IsParamEnable())
        {
            // パラメータ無効の場合
            return Param.passPower;
        }
        // Pass power uses no team rates: it is (base + passive add) × actionPassPower × passive
        // mul.
        return (Param.passPower + passivePassPowerAdd) * (actionPassPower * passivePassPowerMul);
    }

    /**
     * スローインの強さ取得
     * @return	float	強さ
     */
    public float GetThrowInPower()
    {
        // Plain throw-in power is not scaled by actionPassPower, while GK throws and pass
        // throw-ins below are.
        return Param.powerThrowIn;
    }

    /**
     * GKスローの強さ取得
     * @return	float	強さ
     */
    public float GetGkThrowPower()
    {
        return Param.gkPowerThrow * actionPassPower;
    }

    /**
     * スローでのパスの強さ取得
     * @return	float	強さ
     */
    public float GetPassThrowInPower()
    {
        return Param.powerThrowIn * actionPassPower;
    }

    /**
     *	キック（シュート）チェック
     *	@param	なし
     *	@return	シュートキック実行中フラグ
     */
    bool PlShootKickCheck()
    {
        // Reads only flicks. The flick's 2D normal maps x to x and y to z on the ground plane, and
        // a nonzero flick distance level marks the kick as contrast.
        bool act = false;

        PuniStatusData puni = PlMgrScr.GetPuniStatus();
        if (!PlMgrScr.IsFlkKickDisable() && puni.IsFlkOn)
        {
            Vector3 vec = new Vector3(puni.FlkNmlVec.x, 0f, puni.FlkNmlVec.y);
            bool contrast = (puni.FlkDstLv == 0) ? false : true;
            bool ready = false;

            // フリックスキル発動判定
            if (ActSklShootKickCheck(vec, contrast))
            {
                ready = true;
            }
            else
            {
                // 直接キック判定
                Vector3 ballPos = PlMgrScr.GetPlBallGo().transform.position;
                ready = FieldScr.IsShootReady(PlayerTm, ballPos, vec, GetShootRange());
            }
            if (ready)
            {
                bool shootFlag = true;
                //シュートベクトルチェック
                if (IsKickTarget)
                {
                    //寄せパス時のった角度になっていないか計算
                    shootFlag = LimDirXzNmlCheck(Vector3.forward, -85, 85, vec);
                }

                if (shootFlag)
                {
                    act = ShootKickON(vec, contrast);
                }
            }
        }

        return act;
    }

    /**
     * シュートキック（シュート）チェック
     * @param	Vector3	キック方向ベクトル（XZ平面、正規化）
     * @return	bool	入力成功フラグ
     */
    private bool EmShootKickCheck(Vector3 dirXZNml, bool contrast, bool toOnFlag)
    {
        // With toOnFlag false, this reports only whether the field allows a shot in this direction
        // from the ball's position.
        GameObject bgo = PlMgrScr.GetPlBallGo();
        bool ready = FieldScr.IsShootReady(PlayerTm, bgo.transform.position, dirXZNml, GetShootRange());
        if (ready)
        {
            if (toOnFlag)
            {
                ready = ShootKickON(dirXZNml, contrast);
            }
        }
        return ready;
    }

    /**
     * シュートキック開始
     * @param	Vector3	キック方向ベクトル（XZ平面、正規化）
     * @return	bool	入力成功フラグ
     */
    private bool ShootKickON(Vector3 dirXZNml, bool contrast0)
    {
        // Shots record replay number 0. The pass, diving, kick-off and throw-in starters use -1,
        // volleys use 1 and sliding uses 2.
        SetShootReplayNo(0);
        // During a replay with a recorded action skill, the skill kick is replayed at once, with
        // no shot checks and no new kick ID.
        if (GameMgrScr.IsMtcInReplay() && KickParamSt.actSklNo >= 0)
        {
            ActSkillShootKickOn(KICKID.K_NONE, Vector3.zero, -1, -1, 0);
            actionSkillEffectSet();
            return true;
        }

        // フック打ち分けの前にアクションスキルチェック
        if (!actionSkillShootSet(dirXZNml, contrast0))
        {
            // This runs only when actionSkillShootSet took no skill. Contrast picks the action
            // variant of the shoot kick ID.
            tKickId = (contrast0 == true) ? KICKID.ACTION_SHOOT_KICK : KICKID.SHOOT_KICK;
            KickParamSet(dirXZNml, -1, contrast0, false, false, true, PlMovePhase.PLM_SHOOT_KICK, true);
        }
        // Returns true on every path, so callers treat reaching here as a started kick.
        return true;

    }


    /**
     *	キック（パス）チェック
     *	@param	なし
     *	@return	パスキック実行中フラグ
     */
    bool PlPassKickCheck()
    {
        // A flick is tried first. A tap is checked only if the flick started nothing.
        bool act = false;

        PuniStatusData puni = PlMgrScr.GetPuniStatus();
        if (!PlMgrScr.IsFlkKickDisable() && puni.IsFlkOn)
        {
            Vector3 vec = new Vector3(puni.FlkNmlVec.x, 0f, puni.FlkNmlVec.y);

            bool passFlag = true;
            //パスベクトルチェック
            if (IsKickTarget)
            {
                //寄せパス時のった角度になっていないか計算
                passFlag = LimDirXzNmlCheck(Vector3.forward, -85, 85, vec);
            }
            if (passFlag)
            {
                SetShootReplayNo(-1);
                bool contrast = (puni.FlkDstLv == 0) ? false : true;

                // When an action skill claims the pass, PassKickON gets actSklFlag true and
                // contrast false. That skips the kick ID and KickParamSet but still counts the
                // pass.
                act = actionSkillPassCheck(contrast);
                if (!act)
                {
                    act = PassKickON(vec, contrast, false, false);
                }
                else
                {
                    act = PassKickON(vec, false, false, true);
                }
            }
        }
        if (!act && !PlMgrScr.IsTapKickDisable() && puni.IsTapOn)
        {
            float dst = 0f;
            Vector3 vec = Vector3.zero;

            if (GetTapDirXZNmlDst(puni.TapRawPos, out vec, out dst))
            {
                bool passFlag = true;
                //パスベクトルチェック
                if (IsKickTarget)
                {
                    //短いタップの場合
                    if (dst < 3)
                    {
                        passFlag = false;
                    }
                    else
                    {
                        //寄せパス時のった角度になっていないか計算
                        passFlag = LimDirXzNmlCheck(Vector3.forward, -85, 85, vec);
                    }
                }
                if (passFlag)
                {
                    act = PassKickON(vec, false, true, false);
                }
            }
        }

        return act;
    }

    /**
     * パスキック（パス）チェック
     * @param	bool	タップ指定
     * @param	Vector3	キック方向ベクトル（XZ平面、正規化）
     * @return	bool	入力成功フラグ
     */
    private bool EmPassKickCheck(bool tapFlag, Vector3 dirXZNml, bool contrast0, bool toOnFlag)
    {
        // With toOnFlag false, this returns true unless it is a tap while tap kicks are disabled.
        bool ok = true;
        //タップパスが無効の場合パスしない
        if (PlMgrScr.IsTapKickDisable() && tapFlag)
        {
            return false;
        }

        if (toOnFlag)
        {
            ok = PassKickON(dirXZNml, contrast0, tapFlag, false);
        }

        return ok;
    }

    /**
     * パスキック開始
     * @param	Vector3	キック方向ベクトル（XZ平面、正規化）
     * @return	bool	入力成功フラグ
     */
    public bool PassKickON(Vector3 dirXZNml, bool contrast0, bool tapFlag = false, bool actSklFlag = false)
    {
        // The tap, centering and contrast choices pick tKickId only when no action skill has
        // already set up the kick.
        SetShootReplayNo(-1);
        if (!actSklFlag)
        {
            //KickKindに割り込むだけの移動割り込み判定
            if (tapFlag)
            {
                tKickId = KICKID.K_TAP_PASS_GRN;
            }
            else if (FieldScr.IsCentering(PlayerTm, transform.position, dirXZNml))
            {
                tKickId = (contrast0 == true) ? KICKID.ACTION_CENTERING_KICK : KICKID.CENTERING_KICK;
            }
            else
            {
                tKickId = (contrast0 == true) ? KICKID.ACTION_PASS_KICK : KICKID.PASS_KICK;
            }
            KickParamSet(dirXZNml, -1, contrast0, tapFlag, false, true, PlMovePhase.PLM_PASS_KICK, true);
        }
        // In match games the team's pass count goes up even when an action skill set up the kick.
        if (GameMgrScr.IsMatchGame())
        {
            GameMgrScr.MtcStatsPass[PlayerTm]++;
        }

        return true;
    }

    /**
     *	キック（シュート・スライディング、ダイビング）チェック
     *	@param	なし
     *	@return	シュートキック実行中フラグ
     */
    bool PlShootSldDivCheck()
    {
        // Flick only. The ball must be between foot and overhead height: foot height leads to a
        // sliding shot, anything higher to a diving shot.
        bool act = false;

        PuniStatusData puni = PlMgrScr.GetPuniStatus();
        if (!PlMgrScr.IsFlkKickDisable() && puni.IsFlkOn)
        {
            BallScript bscr = PlMgrScr.GetPlBallScr();
            if (bscr.IsBallHgt_Foot_to_OvHead())
            {
                Vector3 vec = new Vector3(puni.FlkNmlVec.x, 0f, puni.FlkNmlVec.y);
                bool contrast = (puni.FlkDstLv == 0) ? false : true;

                if (bscr.IsBallHgt_Foot())
                {
                    if (SldDivCheckSub(vec, true, false))
                    {
                        act = ShootSldON(vec, contrast);
                    }
                }
                else
                {
                    //* ダイビング
                    if (SldDivCheckSub(vec, true, true))
                    {
                        act = ShootDivON(vec, contrast);
                    }
                }
            }
        }

        return act;
    }

    /**
     * シュートキック（スライディング、ダイビング）チェック
     * @param	Vector3	キック方向ベクトル（XZ平面、正規化）
     * @param	bool	実行フラグ
     * @return	bool	入力成功フラグ
     */
    private bool EmShootSldDivCheck(Vector3 dirXZNml, bool contrast0, bool toOnFlag)
    {
        // The result of the ON call is ignored here. The return value reflects only
        // SldDivCheckSub.
        bool act = false;
        BallScript bscr = PlMgrScr.GetPlBallScr();
        if (bscr.IsBallHgt_Foot_to_OvHead())
        {
            if (bscr.IsBallHgt_Foot())
            {
                act = SldDivCheckSub(dirXZNml, true, false);
                if (act && toOnFlag)
                {
                    ShootSldON(dirXZNml, contrast0);
                }
            }
            else
            {
                //* ダイビング
                act = SldDivCheckSub(dirXZNml, true, true);
                if (act && toOnFlag)
                {
                    ShootDivON(dirXZNml, contrast0);
                }
            }
        }
        return act;
    }

    /**
     * シュートキック開始（スライディング）
     * @param	Vector3	キック方向ベクトル（XZ平面、正規化）
     * @return	bool	入力成功フラグ
     */
    private bool ShootSldON(Vector3 dirXZNml, bool contrast0)
    {
        SetShootReplayNo(2);
        tKickId = (contrast0 == true) ? KICKID.ACTION_SHOOT_SLIDING : KICKID.SHOOT_SLIDING;
        // Sliding and diving pass false for KickParamSet's sixth and last flags, where ground
        // shots and passes pass true.
        KickParamSet(dirXZNml, -1, contrast0, false, false, false, PlMovePhase.PLM_SHOOT_SLIDING, false);
        //ダイビングしないように抑止 ボレー＆スライディングのダイレクトキックと、パス＆スライディング他の掛け合わせ
        mPlVlyFlagTimer = 1.2f;

        return true;
    }

    /**
     * シュートキック開始（ダイビング）
     * @param	Vector3	キック方向ベクトル（XZ平面、正規化）
     * @return	bool	入力成功フラグ
     */
    private bool ShootDivON(Vector3 dirXZNml, bool contrast0)
    {
        // The diving shot sets the same 1.2 second volley timer as sliding, but before
        // KickParamSet rather than after it.
        SetShootReplayNo(-1);
        tKickId = (contrast0 == true) ? KICKID.ACTION_SHOOT_DIVING : KICKID.SHOOT_DIVING;
        mPlVlyFlagTimer = 1.2f;
        KickParamSet(dirXZNml, -1, contrast0, false, false, false, PlMovePhase.PLM_SHOOT_DIVING, false);
        return true;
    }

    /**
     *	キック（パス・ダイビング）チェック
     *	@param	なし
     *	@return	シュートキック実行中フラグ
     */
    bool PlKickSldDivCheck()
    {
        // Pass diving is flick only and needs the ball from breast to overhead height.
        // SldDivCheckSub is called with false, where the shot checks pass true.
        bool act = false;

        PuniStatusData puni = PlMgrScr.GetPuniStatus();
        if (!PlMgrScr.IsFlkKickDisable() && puni.IsFlkOn)
        {
            BallScript bscr = PlMgrScr.GetPlBallScr();
            if (bscr.IsBallHgt_Brest_to_OVHead())
            {
                Vector3 vec = new Vector3(puni.FlkNmlVec.x, 0f, puni.FlkNmlVec.y);

                //ダイビング
                if (SldDivCheckSub(vec, false, true))
                {
                    act = PassDivON(vec);
                }
            }
        }

        return act;
    }

    /**
     * パスキック（ダイビング）チェック
     * @param	Vector3	キック方向ベクトル（XZ平面、正規化）
     * @param	bool	実行フラグ
     * @return	bool	入力成功フラグ
     */
    private bool EmKickSldDivCheck(Vector3 dirXZNml, bool toOnFlag)
    {
        bool act = false;
        BallScript bscr = PlMgrScr.GetPlBallScr();
        if (bscr.IsBallHgt_Brest_to_OVHead())
        {
            //ダイビング
            act = SldDivCheckSub(dirXZNml, false, true);
            if (act && toOnFlag)
            {
                act = PassDivON(dirXZNml);
            }
        }
        return act;
    }


    /**
     * パスキック開始（ダイビング）
     * @param	Vector3	キック方向ベクトル（XZ平面、正規化）
     * @return	bool	入力成功フラグ
     */
    private bool PassDivON(Vector3 dirXZNml)
    {
        // Starts the diving header pass. ballBound is true when the ball is not currently bound,
        // and KickParamSet receives it, as in the volley starters.
        SetShootReplayNo(-1);
        tKickId = KICKID.V_DVHD_PASS_FLY;
        mPlVlyFlagTimer = 1.2f;
        bool ballBound = false;
        BallScript bscr = PlMgrScr.GetPlBallScr();
        if (!bscr.isBound)
        {
            ballBound = true;
        }
        KickParamSet(dirXZNml, -1, false, false, ballBound, false, PlMovePhase.PLM_PASS_DIVING, false);
        if (GameMgrScr.IsMatchGame())
        {
            // The diving pass counts toward the team's match pass stats, like other passes.
            GameMgrScr.MtcStatsPass[PlayerTm]++;
        }

        return true;
    }

    /**
     *	キック（シュート・ボレー）チェック
     *	@param	ボレーキャンセル
     *	@return	シュートキック実行中フラグ
     */
    bool PlShootVolleyCheck(bool isCancel)
    {
        // Uses the buffered ahead input: only a flick that began within the last 1–3 frames counts
        // as a volley shot.
        bool act = false;

        AheadInpInfoData inp = PlMgrScr.GetAheadInpInfo();
        if (VolleyBallHighCheckSub(true))
        {
            if (!PlMgrScr.IsFlkKickDisable() && inp.flkOnFrame > 0 && inp.flkOnFrame < 4)
            {
                bool contrast = (inp.flkDstLv == 0) ? false : true;
                act = ShootVolleyCheck(inp.flkDirXZNml, contrast, isCancel, true);
            }
        }

        return act;
    }

    /**
     * シュートキック（シュート・ボレー）チェック
     * @param	Vector3	キック方向ベクトル（XZ平面、正規化）
     * @param	bool	ボレーキャンセル
     * @return	bool	入力成功フラグ
     */
    private bool EmShootVolleyCheck(Vector3 dirXZNml, bool contrast, bool toOnFlag)
    {
        bool act = false;
        if (VolleyBallHighCheckSub(true))
        {
            act = ShootVolleyCheck(dirXZNml, contrast, false, toOnFlag);
        }
        return act;
    }

    /**
     * シュートキックチェック
     * @param	Vector3	キック方向ベクトル（XZ平面、正規化）
     * @param	bool	オプション：ブレ抑制	シュート成功爽快阻害フック用
     * @param	bool	ボレーキャンセル
     * @param	bool	シュート実行可能か確認フラグ
     * @return	bool	入力成功フラグ
     */
    bool ShootVolleyCheck(Vector3 dirXZNml, bool contrast, bool isCancel, bool toOnFlag)
    {
        // Sets tVolleyIsCancel and tKickCkIsActSkl for ShootVolleyON to read, so the ON call must
        // follow a successful check.
        bool act = false;
        bool actSkl = ShootVolleyActSklCheck(dirXZNml, isCancel);
        float KickDir = 0;
        if (actSkl)
        {
            // For an action-skill volley, the skill's animation name is stored, and its kick data
            // is looked up by the current tKickId.
            overrideAnimationName = Singleton<GameManagerScript>.I.ActionSkills[Param.actionSkill].AnimationAssetName;
            GameKickDataModelAbstract.Param kData = GetKickData((int)tKickId, Param.actionSkill);
            if (kData.Vol_adj_dist > 0)
            {
                // Vol_adj_dist is a percentage given to VolleyCheckSub as its third argument.
                // Example: 150 becomes 1.5. Zero or less leaves it at 0.
                KickDir = (float)kData.Vol_adj_dist / 100;
            }
        }
        if (VolleyCheckSub(isCancel, false, KickDir))
        {
            if (actSkl)
            {
                tVolleyIsCancel = isCancel;
                tKickCkIsActSkl = true;
                act = true;
                if (toOnFlag)
                {
                    act = ShootVolleyON(dirXZNml, contrast);
                }
            }
            else
            {
                tKickCkIsActSkl = false;

                // A plain volley also needs VolleyShootIsReady for the direction and
                // VolComeBetweenCheckSub. An action-skill volley skips both.
                if (VolleyShootIsReady(dirXZNml) && VolComeBetweenCheckSub(isCancel))
                {
                    tVolleyIsCancel = isCancel;
                    //受け
                    act = true;
                    if (toOnFlag)
                    {
                        act =ShootVolleyON(dirXZNml, contrast);
                    }
                }
            }
        }

        return act;
    }

    /**
     * シュートキックONフック（ボレー）
     * @param	Vector3	キック方向ベクトル（XZ平面、正規化）
     * @return	bool	入力成功フラグ
     */
    public bool ShootVolleyON(Vector3 dirXZNml, bool contrast0)
    {
        // Volleys record replay number 1.
        SetShootReplayNo(1);
        bool ballBound = false;
        // The cancel flag is copied into tVolleyIsCancelMv here, so a later check can overwrite
        // tVolleyIsCancel without changing this kick.
        tVolleyIsCancelMv = tVolleyIsCancel;
        BallScript bscr = PlMgrScr.GetPlBallScr();
        // Without cancel, the ball is handed to this player and its trail hidden at once. Bound
        // status comes from isBound.
        if (!tVolleyIsCancelMv)
        {
            if (!bscr.isBound)
            {
                ballBound = true;
            }
            PlMgrScr.SetBallKeepPlayer(PlayerTm, PlayerNo, 1f, false);
            bscr.SetTrailDisp(false, 0.5f, 0.5f, 0.5f, 0.5f);
        }
        else
        {
            // With cancel, bound status comes from isBoundBeforeFit, and the ball is handed over
            // only during a replay.
            if (!bscr.isBoundBeforeFit)
            {
                ballBound = true;
            }
            if (GameMgrScr.IsMtcInReplay())
            {
                PlMgrScr.SetBallKeepPlayer(PlayerTm, PlayerNo, 1f, true);
                bscr.SetTrailDisp(false, 0.5f, 0.5f, 0.5f, 0.5f);
            }
        }
        tKickCkIsActSklMv = tKickCkIsActSkl;
        if (tKickCkIsActSkl)
        {
            ShootVolleyActSklON(dirXZNml, ballBound);
        }
        else
        {
            //足元の高さ
            if (bscr.IsBallHgt_Foot())
            {
                tKickId = (contrast0 == true) ? KICKID.ACTION_FOOT_SHOOT_FLY : KICKID.FOOT_SHOOT_FLY;
            }
            else if (bscr.IsBallHgt_Brest())
            {
                tKickId = (contrast0 == true) ? KICKID.ACTION_BODY_SHOOT_FLY : KICKID.BODY_SHOOT_FLY;
            }
            else if (bscr.IsBallHgt_Head())
            {
                // A head-height ball gets a header shot only inside the opponent's penalty area;
                // elsewhere it becomes a body shot.
                if (IsOppPnArea)
                {
                    if (FieldScr.IsGoalAreaL(TargetTm, transform.position))
                    {
                        // In the goal area, contrast is ignored: 40% of headers get
                        // HEAD2_SHOOT_FLY and the rest the action header.
                        tKickId = (UnityEngine.Random.Range(0f, 1f) < 0.4f) ? KICKID.HEAD2_SHOOT_FLY : KICKID.ACTION_HEAD_SHOOT_FLY;
                    }
                    else
                    {
                        tKickId = (contrast0 == true) ? KICKID.ACTION_HEAD_SHOOT_FLY : KICKID.HEAD_SHOOT_FLY;
                    }
                }
                else
                {
                    tKickId = (contrast0 == true) ? KICKID.ACTION_BODY_SHOOT_FLY : KICKID.BODY_SHOOT_FLY;
                }
            }
            //そのまま
            else
            {
                // A ball above head height always gives a jumping header. In the goal area, 40% of
                // these use the J_HEAD_SOWN variant.
                if (FieldScr.IsGoalAreaL(TargetTm, transform.position))
                {
                    tKickId = (UnityEngine.Random.Range(0f, 1f) < 0.4f) ? KICKID.J_HEAD_SOWN_SHOOT_FLY : KICKID.V_JHEAD_SHOOT_FLY;
                }
                else
                {
                    tKickId = KICKID.V_JHEAD_SHOOT_FLY;
                }
            }
            KickParamSet(dirXZNml, -1, contrast0, false, ballBound, false, PlMovePhase.PLM_SHOOT_KICK, true);
        }
        mPlVlyFlagTimer = 1.2f;
        return true;

    }

    /**
     *	キック（ボレー・パス）チェック
     *	@param	ボレーキャンセル
     *	@return	パスキック実行中フラグ
     */
    bool PlKickVolleyCheck(bool isCancel)
    {
        // Tries a buffered flick volley first, then a buffered tap within 1–3 frames.
        bool act = false;

        AheadInpInfoData inp = PlMgrScr.GetAheadInpInfo();
        if (VolleyBallHighCheckSub(false))
        {
            //フリック判定
            if (!PlMgrScr.IsFlkKickDisable() && inp.flkOnFrame > 0 && inp.flkOnFrame < 4)
            {
                bool contrast = (inp.flkDstLv == 0) ? false : true;
                act = KickVolleyFlkCheck(inp.flkDirXZNml, contrast, false, true);
            }

            if (!act)
            {
                // The tap path never uses an action skill, so the flag is cleared before it.
                tKickCkIsActSkl = false;
                if (!PlMgrScr.IsTapKickDisable() && inp.tapOnFrame > 0 && inp.tapOnFrame < 4)
                {
                    if (VolleyCheckSub(isCancel, true, 0f) && VolComeBetweenCheckSub(isCancel))
                    {
                        // The tap direction runs on the ground plane from the player to the tapped
                        // point, and its length before normalizing becomes flagDst.
                        Vector3 holaPos = new Vector3(transform.position.x, 0f, transform.position.z);
                        Vector3 vec = inp.tapOnHitPos - holaPos;
                        float dst = vec.magnitude;
                        vec.Normalize();

                        if (VolleyPassGkCheckSub(vec))
                        {
                            tVolleyIsCancel = isCancel;
                            act = KickVolleyON(vec, false, true, dst, false, false);
                        }
                    }
                }
            }
        }

        return act;
    }

    /**
     * キック（ボレー・パス）チェック（疑似版）
     * @return	bool	入力成功フラグ
     */
    private bool EmKickVolleyCkFst()
    {
        // Only checks that a non-cancel volley pass is possible and clears tVolleyIsCancel, ready
        // for EmKickVolleyCkScnd to start the kick.
        bool act = false;
        if (VolleyBallHighCheckSub(false) && VolleyCheckSub(false, false, 0f) && VolComeBetweenCheckSub(false))
        {
            act = true;
            tVolleyIsCancel = false;
        }

        return act;
    }

    /**
     * キック（ボレー・パス）チェック（疑似版）
     * @param	bool	タップ指定
     * @param	Vector3	キック方向ベクトル（XZ平面、正規化）
     * @param	bool	オプション：ブレ抑制	シュート成功爽快阻害フック用
     * @return	bool	入力成功フラグ
     */
    private bool EmKickVolleyCkScnd(bool tapFlag, Vector3 dirXZNml, bool contrast, bool toOnFlag)
    {
        // Starts a kick only when toOnFlag is true; otherwise it returns false.
        bool act = false;
        if (!tapFlag)
        {
            //GK判定
            if (VolleyPassGkCheckSub(dirXZNml) && toOnFlag)
            {
                // A flick-style pass may use an action skill, and the result is stored for
                // KickVolleyON to read.
                tKickCkIsActSkl = KickVolleyActSklCheck(false);
                act = KickVolleyON(dirXZNml, contrast, false, -1, false, false);
            }
        }
        else
        {
            if (!PlMgrScr.IsTapKickDisable())
            {
                //XZ平面のベクトルに直す とる距離　正規化してベクトル調整
                dirXZNml.y = 0f;
                Vector3 holaPos = new Vector3(transform.position.x, 0f, transform.position.z);
                dirXZNml -= holaPos;
                float dst = dirXZNml.magnitude;
                dirXZNml.Normalize();

                //GK判定
                if (VolleyPassGkCheckSub(dirXZNml) && toOnFlag)
                {
                    tKickCkIsActSkl = false;
                    act = KickVolleyON(dirXZNml, contrast, true, dst, false, false);
                }
            }
        }
        return act;
    }


    /**
     * （ボレー・パス）チェック onefour用
     * @param	Vector3	キック方向ベクトル（XZ平面、正規化）
     * @return	bool	入力成功フラグ
     */
    private bool OneTwoTwoVolleyCheckON(Vector3 dirXZNml)
    {
        // The argument is a target position, not a direction. Distance and direction are taken on
        // the ground plane from the player.
        bool ok = false;
        if (VolleyBallHighCheckSub(false) && VolleyCheckSub(false, true, 0f))
        {
            dirXZNml.y = 0f;
            Vector3 holaPos = new Vector3(transform.position.x, 0f, transform.position.z);
            float dst = (dirXZNml - holaPos).magnitude;
            dirXZNml = (dirXZNml - holaPos).normalized;
            tVolleyIsCancel = false;
            tKickCkIsActSkl = false;
            bool longFlag = false;
            // A target 18 or more units away chooses the long return-pass ID. flagDst is still
            // passed as -1.
            if (dst >= 18)
            {
                longFlag = true;
            }
            ok = KickVolleyON(dirXZNml, false, true, -1, true, longFlag);
        }
        return ok;
    }

    /// <summary>
    /// Reports true when the ball's x is more than 6.5 units past this player toward the target's
    /// side along x. Example: target to the right, ball 7 units ahead gives true.
    /// </summary>
    private bool OneTwoTwoCheckMiss(Vector3 targetPos, Vector3 startPos)
    {
        bool act = false;
        BallScript bs = PlMgrScr.GetPlBallScr();
        float mathPos = 0;
        mathPos = bs.transform.position.x - _transform.position.x;
        if (targetPos.x > startPos.x)
        {
            if (mathPos > 6.5f)
            {
                act = true;
            }
        }
        else
        {
            mathPos = bs.transform.position.x - _transform.position.x;
            if (mathPos < -6.5f)
            {
                act = true;
            }
        }
        return act;

    }

    /// <summary>
    /// Reports true when the ball has passed the target by more than 2 units on x or z, in the
    /// direction of targetVec on that axis. Example: targetVec.x &gt; 0, target x 10, ball x 12.5
    /// gives true.
    /// </summary>
    private bool OneTwoTwoCheckMiss2(Vector3 targetVec, Vector3 targetPos)
    {
        bool act = false;
        BallScript bs = PlMgrScr.GetPlBallScr();
        if (targetVec.x > 0)
        {
            if (targetPos.x + 2 < bs._transform.position.x)
            {
                act = true;
            }
        }
        else
        {
            if (targetPos.x - 2 > bs._transform.position.x)
            {
                act = true;
            }
        }

        if (targetVec.z > 0)
        {
            if (targetPos.z + 2 < bs._transform.position.z)
            {
                act = true;
            }
        }
        else
        {
            if (targetPos.z - 2 > bs._transform.position.z)
            {
                act = true;
            }
        }

        return act;
    }

    /**
     * キックボレー（パスフリック用チェック）
     * @param	Vector3	キック方向ベクトル（XZ平面、正規化）
     * @param	bool	ボレーキャンセル
     * @param	bool	シュート実行可能か確認フラグ
     * @return	bool	入力成功フラグ
     */
    bool KickVolleyFlkCheck(Vector3 dirXZNml, bool contrast,bool isCancel, bool toOnFlag)
    {
        // The action-skill check runs before the volley checks, and its result picks the
        // tKickCkIsActSkl value set later.
        bool act = false;
        bool actSkl = KickVolleyActSklCheck(isCancel);

        //ボレー受付けチェック
        if (VolleyCheckSub(isCancel, false, 0f) && VolComeBetweenCheckSub(isCancel))
        {
            //アクションスキル受付けなし、押し合いorタブボタン時は入力時点でベクトルを作っているのでアクションスキル補正を入れない
            if (actSkl && !PlEnemyFlag)
            {
                // A skill volley from a player without PlEnemyFlag uses the skill's stored
                // direction instead of the input.
                dirXZNml = tKickDirXZNml;
            }
            //GK判定
            if (VolleyPassGkCheckSub(dirXZNml))
            {
                // Both branches set the same fields and start the same kick; they differ only in
                // the value of tKickCkIsActSkl.
                if (actSkl)
                {
                    tVolleyIsCancel = isCancel;
                    tKickCkIsActSkl = true;
                    act = true;
                    if (toOnFlag)
                    {
                        act = KickVolleyON(dirXZNml, contrast, false, -1, false, false);
                    }
                }
                else
                {
                    tVolleyIsCancel = isCancel;
                    tKickCkIsActSkl = false;
                    act = true;
                    if (toOnFlag)
                    {
                        act = KickVolleyON(dirXZNml, contrast, false, -1, false, false);
                    }
                }
            }
        }

        return act;
    }

    /**
     * キックボレー開始
     * @param	Vector3	キック方向ベクトル（XZ平面、正規化）
     * @param	bool	オプション：ブレ抑制	シュート成功爽快阻害フック用
     * @param	bool	ルート解析用 dstに（タップパス時の実タッチからの距離）距離が引数で渡せないのでここで
     * @return	bool	入力成功フラグ
     */
    bool KickVolleyON(Vector3 dirXZNml, bool contrast, bool tapFlag, float flagDst, bool forceOneTwo = false,bool longFlag = false)
    {
        // Sets up the ball and the copied cancel and skill flags the same way as ShootVolleyON.
        SetShootReplayNo(-1);
        bool ballBound = false;
        tVolleyIsCancelMv = tVolleyIsCancel;
        BallScript bscr = PlMgrScr.GetPlBallScr();
        if (!tVolleyIsCancelMv)
        {
            if (!bscr.isBound)
            {
                ballBound = true;
            }
            PlMgrScr.SetBallKeepPlayer(PlayerTm, PlayerNo, 1f, false);
            bscr.SetTrailDisp(false, 0.5f, 0.5f, 0.5f, 0.5f);
        }
        else
        {
            if (!bscr.isBoundBeforeFit)
            {
                ballBound = true;
            }
            if (GameMgrScr.IsMtcInReplay())
            {
                PlMgrScr.SetBallKeepPlayer(PlayerTm, PlayerNo, 1f, true);
                bscr.SetTrailDisp(false, 0.5f, 0.5f, 0.5f, 0.5f);
            }
        }

        tKickCkIsActSklMv = tKickCkIsActSkl;

        //アクションスキル一時変数退避
        if (tKickCkIsActSkl)
        {
            //ボレー速度のレート調整
            KickVolleyActSklON(dirXZNml, ballBound);
        }
        else
        {

            // Tap passes choose a tap ID by ball height and ignore contrast.
            if (tapFlag)
            {
                //足元の高さ
                if (bscr.IsBallHgt_Foot())
                {
                    tKickId = KICKID.V_FOOT_TAP_PASS_FLY;
                }
                else if (bscr.IsBallHgt_Brest())
                {
                    tKickId = KICKID.V_BODY_TAP_PASS_FLY;
                }
                else if (bscr.IsBallHgt_Head())
                {
                    tKickId = KICKID.V_HEAD_TAP_PASS_FLY;
                }
                //そのまま
                else
                {
                    tKickId = KICKID.V_JHEAD_TAP_PASS_FLY;
                }
            }
            else
            {
                //足元の高さ
                if (bscr.IsBallHgt_Foot())
                {
                    tKickId = (contrast == true) ? KICKID.ACTION_FOOT_PASS_FLY : KICKID.V_FOOT_PASS_FLY;
                }
                else if (bscr.IsBallHgt_Brest())
                {
                    tKickId = (contrast == true) ? KICKID.ACTION_BODY_PASS_FLY : KICKID.V_FOOT_PASS_FLY;
                }
                else if (bscr.IsBallHgt_Head())
                {
                    tKickId = KICKID.V_HEAD_PASS_FLY;
                }
                //そのまま
                else
                {
                    tKickId = KICKID.V_JHEAD_PASS_FLY;
                }
            }
            // The one-two return pass replaces the height-based ID, and ForceClrKick is then not
            // applied.
            if (forceOneTwo)
            {
                if (!longFlag)
                {
                    tKickId = KICKID.AS_244_V_PASS_REV;
                }
                else
                {
                    tKickId = KICKID.AS_244_V_PASS_REV_LONG;
                }
            }
            else if (ForceClrKick)
            {
                // A forced clearance sets contrast, drops the tap distance and uses the foot
                // volley pass ID at any ball height.
                contrast = true;
                flagDst = -1f;
                tKickId = KICKID.V_FOOT_PASS_FLY;
            }

            //押し出しに耐えるフラグをつける
            KickParamSet(dirXZNml, flagDst, contrast, tapFlag, ballBound, false, PlMovePhase.PLM_PASS_KICK, true);
            // Only non-skill volley passes are counted here. An action-skill volley pass adds
            // nothing to the pass stats in this method.
            if (GameMgrScr.IsMatchGame())
            {
                GameMgrScr.MtcStatsPass[PlayerTm]++;
            }
        }
        mPlVlyFlagTimer = 1.2f;
        return true;
    }

    /**
     *	キック（キックオフ）チェック
     *	@param	なし
     *	@return	キック（キックオフ）実行中フラグ
     */
    bool PlKickOffKickCheck()
    {
        bool act = false;

        PuniStatusData puni = PlMgrScr.GetPuniStatus();

        //フリック起動部分がUIか判定
        bool isFlkOnUi = false;
        // A tap that CheckUIRaycast reports as hitting UI blocks the kick-off for this check, even
        // if a flick is also on.
        if (puni.IsTapOn)
        {
            if (PlMgrScr.CheckUIRaycast(puni.TapRawPos, 1))
            {
                isFlkOnUi = true;
            }
        }
        if (!isFlkOnUi)
        {
            bool inpOn = false;
            // With tap kicks enabled, either a tap or a flick starts the kick-off, and the
            // flick-disable setting is not checked. With tap kicks disabled, only a flick counts,
            // and only while flicks are enabled.
            if (!PlMgrScr.IsTapKickDisable())
            {
                if (puni.IsTapOn || puni.IsFlkOn)
                {
                    inpOn = true;
                }
            }
            else
            {
                if (!PlMgrScr.IsFlkKickDisable() && puni.IsFlkOn)
                {
                    inpOn = true;
                }
            }
            if (inpOn)
            {
                act = KickOffKickON();
            }
        }

        return act;
    }

    /**
     * キック（キックオフ）開始
     * @return	bool	入力成功フラグ
     */
    bool KickOffKickON()
    {
        SetShootReplayNo(-1);
        tKickId = KICKID.KICKOFF_GRN;
        // The kick-off direction ignores the input: it always points from the player to the
        // kick-off receiver's position.
        Vector3 vec = (PlMgrScr.GetKickOffRecipPos() - transform.position).normalized;
        KickParamSet(vec, -1, false, false, false, true, PlMovePhase.PLM_INVALID, true);
        // Offside checking is cleared after KickParamSet, so false is the last value written to it
        // here. SetPayKickON follows.
        KickParamSt.offsideCkFlag = false;
        GameMgrScr.SetPayKickON();

        return true;
    }




    // スローイン:操作判定
    private bool PlThrowInCheck()
    {
        // A flick is tried first. A tap is used only if it passes CheckThrowInDirXZNml, and it
        // carries the tap distance.
        bool act = false;

        PuniStatusData puni = PlMgrScr.GetPuniStatus();
        if (!PlMgrScr.IsFlkKickDisable() && puni.IsFlkOn)
        {
            Vector3 vec = new Vector3(puni.FlkNmlVec.x, 0f, puni.FlkNmlVec.y);
            bool contrast = (puni.FlkDstLv == 0) ? false : true;
            act = ThrowInON(vec, contrast, false, -1);
        }
        if (!act && !PlMgrScr.IsTapKickDisable() && puni.IsTapOn)
        {
            Vector3 vec = Vector3.zero;
            float dst = 0f;
            if (GetTapDirXZNmlDst(puni.TapRawPos, out vec, out dst))
            {
                // スローインコースチェック
                if (CheckThrowInDirXZNml(vec))
                {
                    act = ThrowInON(vec, false, true, dst);
                }
            }
        }

        return act;
    }


    /*
     *　スローイン始動(操作フック)
     * @param	Vector3	オプション：キック方向正規化ベクトル
     * @param	bool	ブレ抑制	シュート成功爽快阻害フック用
     * @param	bool	ルート解析用 dstに（タップパス時の実タッチからの距離）距離が引数で渡せないのでここで
     * @return	なし
     */
    private bool ThrowInON(Vector3 dirXZNml, bool contrast0, bool tapFlag, float flagDst)
    {
        SetShootReplayNo(-1);
        // The direction is limited before any kick ID is chosen, so the action-skill check also
        // sees the limited direction.
        dirXZNml = LimitThrowInDirXZNml(dirXZNml);
        bool act = false; // return用
        if (tapFlag)
        {
            tKickId = KICKID.THROWIN_TAP_FLY;
        }
        else if (actionSkillThrowCheck(dirXZNml, flagDst))
        {
            act = true;
        }
        else
        {
            tKickId = (contrast0 == true) ? KICKID.ACTION_THROWIN_FLY : KICKID.THROWIN_FLY;
        }

        if (!act)
        {
            DirRotByNmlVec(dirXZNml, 0.7f);

            //押し出しにはえるフラグ
            KickParamSet(dirXZNml, flagDst, contrast0, tapFlag, false, true, PlMovePhase.PLM_INVALID, true);
        }
        // On every path offside checking is cleared and SetPayKickON is called, and the method
        // always returns true.
        KickParamSt.offsideCkFlag = false;
        GameMgrScr.SetPayKickON();

        return true;
    }

}
