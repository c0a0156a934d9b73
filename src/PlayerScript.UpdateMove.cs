/*
 * Runs a player's per-frame upkeep, movement, facing and ball contact. Awake caches singletons and
 * the animation component, and Start then resets per-match flags and reads set-piece duties from
 * the match data, so Awake must have run first. Each frame Update_Move draws or clears the kick
 * line, counts down timers, updates stamina, and then calls OnMove, SwitchPlBallCollider and
 * UpdateOmenEffect in that order. Collision callbacks and bodyBallHitCheck claim the ball by
 * setting mIsBallHitCollTrig and ballHitVec. MoveRun moves the player with speed curves and
 * inertia, then hands off to MvRun_AnimeSet and MvRun_DirSet, which turns the player through
 * DirRotByNmlVec.
 */
using Soccer.InGame;
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class PlayerScript : MonoBehaviour
{
    /// <summary>
    /// Uses the ball's trace position only when one exists and lies within 13 units of the ball;
    /// otherwise it falls back to the ball's current position. For example, with the ball at
    /// (0,0,0) and the trace at (0,0,20), the distance is 20, which is over 13, so the ball
    /// position is returned.
    /// </summary>
    protected Vector3 GetAIEnemyBallCheckPos()
    {
        bool hasTrace;
        BallScript plBallScr = PlMgrScr.GetPlBallScr();
        Vector3 checkPos = plBallScr.GetIsTracePos(out hasTrace);
        if (hasTrace)
        {
            if ((double) (plBallScr._transform.position - checkPos).magnitude > 13.0)
                checkPos = plBallScr._transform.position;
        }
        else
            checkPos = plBallScr._transform.position;
        return checkPos;
    }

    /// <summary>
    /// Leaves at most one of the four colliders enabled, by priority: any collision-off flag or
    /// timer, then distance to the ball, then GK save, then GK save box, then wall jump, else body.
    /// The current states are read first, so each collider is written only when its state has to
    /// change.
    /// </summary>
    private void SwitchPlBallCollider()
    {
        bool bodyEnabled = this.mBodyColl.enabled;
        bool wallJmpEnabled = this.mWallJmpColl.enabled;
        bool gkSaveEnabled = this.mGkSaveColl.enabled;
        bool gkSvBoxEnabled = this.mGkSvBoxColl.enabled;
        bool isCollOff = false;
        if (this.ReplayCollOff)
            isCollOff = true;
        if (this.BaseballCollOff)
            isCollOff = true;
        // The three timed flags are countdowns decremented in Update_Move; each counts as active
        // while it is zero or above.
        if (this.CollOffTimeFlag >= 0.0 || this.CollOffPaneTmFlag >= 0.0 || (this.CollOffSpPnTmFlag >= 0.0 || this.CollOffOneTwoFlag) || this.KickCollOffFlag)
            isCollOff = true;
        if (isCollOff)
        {
            if (bodyEnabled)
                this.mBodyColl.enabled = false;
            if (wallJmpEnabled)
                this.mWallJmpColl.enabled = false;
            if (gkSaveEnabled)
                this.mGkSaveColl.enabled = false;
            if (!gkSvBoxEnabled)
                return;
            this.mGkSvBoxColl.enabled = false;
        }
        else
        {
            // Player number 0 is tested against the KP_ distance instead of the PL_ one.
            float collOnDist = PL_BALL_COLL_ON_DIST;
            if (this.PlayerNo == 0)
                collOnDist = KP_BALL_COLL_ON_DIST;
            // At or beyond the threshold horizontal distance from the ball, every collider is
            // switched off.
            if (this.ToIBallDistXZ >= (double) collOnDist)
            {
                if (bodyEnabled)
                    this.mBodyColl.enabled = false;
                if (wallJmpEnabled)
                    this.mWallJmpColl.enabled = false;
                if (gkSaveEnabled)
                    this.mGkSaveColl.enabled = false;
                if (!gkSvBoxEnabled)
                    return;
                this.mGkSvBoxColl.enabled = false;
            }
            else if (this.mIsGkSaveColl)
            {
                if (bodyEnabled)
                    this.mBodyColl.enabled = false;
                if (wallJmpEnabled)
                    this.mWallJmpColl.enabled = false;
                if (!gkSaveEnabled)
                    this.mGkSaveColl.enabled = true;
                if (!gkSvBoxEnabled)
                    return;
                this.mGkSvBoxColl.enabled = false;
            }
            else if (this.mIsGkSvBoxColl)
            {
                if (bodyEnabled)
                    this.mBodyColl.enabled = false;
                if (wallJmpEnabled)
                    this.mWallJmpColl.enabled = false;
                if (gkSaveEnabled)
                    this.mGkSaveColl.enabled = false;
                if (gkSvBoxEnabled)
                    return;
                this.mGkSvBoxColl.enabled = true;
            }
            else if (!this.mIsWallJmpColl)
            {
                if (!bodyEnabled)
                    this.mBodyColl.enabled = true;
                if (wallJmpEnabled)
                    this.mWallJmpColl.enabled = false;
                if (gkSaveEnabled)
                    this.mGkSaveColl.enabled = false;
                if (!gkSvBoxEnabled)
                    return;
                this.mGkSvBoxColl.enabled = false;
            }
            else
            {
                if (bodyEnabled)
                    this.mBodyColl.enabled = false;
                if (!wallJmpEnabled)
                    this.mWallJmpColl.enabled = true;
                if (gkSaveEnabled)
                    this.mGkSaveColl.enabled = false;
                if (!gkSvBoxEnabled)
                    return;
                this.mGkSvBoxColl.enabled = false;
            }
        }
    }

    public PlayerStamina GetStamina() => this.mStamina;

    /// <summary>
    /// For example, a param max speed of 10 with stamina below 10 gives 0.7 × 10 = 7.
    /// </summary>
    public float GetMaxSpeed() => this.GetStaminaFactor() * this.GetParamMaxSpeed();

    public float GetMaxDribbleSpeed() => this.GetStaminaFactor() * this.GetDribbleSpeed();

    /// <summary>
    /// This is a step rather than a curve: the factor is 1 at stamina 10 or above and 0.7 below it.
    /// </summary>
    public float GetStaminaFactor()
    {
        float staminaFactor = 1f;
        if ((double) this.mStamina.CurrStamina < 10.0)
            staminaFactor = 0.7f;
        return staminaFactor;
    }

    /// <summary>
    /// Both team and player number must match the manager's keeper, because player numbers repeat
    /// across the two teams.
    /// </summary>
    public bool IsBallKeep() => this.PlMgrScr.GetBallKeepTeam() == this.PlayerTm && this.PlMgrScr.GetBallKeepPlayer() == this.PlayerNo;

    /// <summary>
    /// True only in the free-kick or penalty-kick phase while KickOutFlag is set.
    /// </summary>
    public bool IsBallKeepFkPk()
    {
        bool ballKeepFkPk = false;
        if ((this.mPhase0 == PlMovePhase.PLM_FREE_KICK || this.mPhase0 == PlMovePhase.PLM_PENALTY_KICK) && this.KickOutFlag)
            ballKeepFkPk = true;
        return ballKeepFkPk;
    }

    public bool IsCornerKick() => this.mPhase0 == PlMovePhase.PLM_CORNER_KICK;

    public bool IsPenaltyKick() => this.mPhase0 == PlMovePhase.PLM_PENALTY_KICK;

    /// <summary>
    /// Only a TEAM0 player can ever be the control player.
    /// </summary>
    public bool IsControlPlayer() => this.PlayerTm == PlayerManagerScript.TEAM0 && this.PlMgrScr.GetControlPlayer() == this.PlayerNo;

    /// <summary>
    /// Team 0's own half is negative z and any other team's is positive z; a player at exactly z =
    /// 0 is in neither.
    /// </summary>
    public bool InMyArea()
    {
        if (this.PlayerTm == 0)
            return this._transform.position.z < 0.0;
        return 0.0 < this._transform.position.z;
    }

    /// <summary>
    /// Runs every frame from Update_Move: player 0 keeps its start position, and the others follow
    /// FormManager's position for their team and number.
    /// </summary>
    private void UpdateBasePosition2() => this.mBasePostion = this.PlayerNo == 0 ? this.startPosition : Singleton<FormManager>.I.GetPos(this.PlayerTm, this.PlayerNo);

    /// <summary>
    /// Awake looks up the scene objects and singletons only when GameMgrScr has not already been
    /// assigned. Every Awake adds a new ChrAnim component, and all the animation wrappers below
    /// depend on it.
    /// </summary>
    private void Awake()
    {
        this._transform = this.transform;
        this.timeManager = Singleton<TimeManager>.I;
        // Converts degrees to radians once, so bodyBallHitCheck can compare a dot product
        // directly; an angle of 60 would give 0.5.
        this.NO_HIT_ANGLE_COS = Mathf.Cos(this.NO_HIT_ANGLE * ((float) Math.PI / 180f));
        this.mAnim = this.gameObject.AddComponent<ChrAnim>();
        if (this.GameMgrScr == null)
        {
            GameObject supervisionGo = GameObject.Find("Supervision");
            if (supervisionGo != null)
                this.mSuperVisionScr = supervisionGo.GetComponent<global::Soccer.InGame.SupervisionUIScript>();
            GameObject supervisionPrefabGo = GameObject.Find("SupervisionPrefab");
            if (supervisionPrefabGo != null)
                this.supervisionScr = supervisionPrefabGo.GetComponent<supervisionScript>();
            else
                this.supervisionScr = null;
            this.FieldScr = Singleton<FieldScript>.I;
            this.PlMgrScr = Singleton<PlayerManagerScript>.I;
            this.GameMgrScr = Singleton<GameManagerScript>.I;
            this.mKubifuriScr = this.gameObject.GetComponent<KubifuriScript>();
        }
        this.dogFightParamCheckDelegate = new PlayerScript.DogFightParamCheck(this.dogFightParamCheck);
    }

    /// <summary>
    /// Depends on GameMgrScr, FieldScr and Param being ready, which Awake's lookups provide when it
    /// ran the scene search.
    /// </summary>
    private void Start()
    {
        this.createAICommandDelegate = new PlayerScript.CreateAICommandDelegate(this.CreateAICommand);
        Transform[] componentsInChildren = this.gameObject.GetComponentsInChildren<Transform>();
        if (componentsInChildren != null)
        {
            // GetComponentsInChildren includes the player's own transform, so the whole hierarchy
            // gets layer 10 for team 0 and 11 for any other team.
            foreach (Transform transform in componentsInChildren)
                transform.gameObject.layer = this.PlayerTm == 0 ? 10 : 11;
        }
        this.captainInCharge = false;
        this.PKInCharge = false;
        this.CKInCharge = false;
        this.FKInCharge = false;
        this.PlInGame = false;
        this.AiCmdKind = PlayerScript.AI_CMD.NONE;
        this.AiCmdPhase = 0;
        this.AiCmdTimer = 0.0f;
        this.PlAIKind = 0;
        this.PlAIType = 0;
        this.GKHandBall = false;
        this.GKCollChangeFlag = false;
        this.GKJumpDir = 0;
        this.GKJumpKind = 0;
        this.GKKickRequest = false;
        // Resets six passive-skill slots, so each passive array must hold at least six entries, or
        // an IndexOutOfRangeException is thrown here.
        for (int index = 0; index < 6; ++index)
        {
            this.passiveRelease[index] = true;
            this.passiveStatus[index] = PlayerScript.PASSIVE_STATUS.WAIT;
            this.passiveInterval[index] = 0.0f;
            this.passivePhase[index] = 0;
            this.passiveName[index] = string.Empty;
        }
        this.InitSkillCommonParam();
        this.passivePressingFlag = 0;
        this.passiveAllRounder = false;
        this.passiveWritePtr = 0;
        this.passiveReadPtr = 0;
        this.actionShootPower = 1f;
        this.actionPassPower = 1f;
        this.actionPassCutPower = 1f;
        this.actionGkCatchPower = 1f;
        this.actionSkillDisable = this.GameMgrScr.IsUseActionSkill(this.Param.actionSkill);
        this.actionEffectsSet(this);
        this.actionSkillCtlAutoInvocationInit();
        this.skipSkillOnCheckSetPlayFlag = PlayerScript.SKIP_SKILL_ON_CHECK_TYPE.NONE;
        // Five action-skill slots are reallocated on every Start, and the loop zeroes them
        // explicitly.
        this.actionSkillInvocationList = new int[5];
        this.actionInvocationTimer = new float[5];
        for (int index = 0; index < 5; ++index)
        {
            this.actionSkillInvocationList[index] = 0;
            this.actionInvocationTimer[index] = 0.0f;
        }
        this.LookDirGo = null;
        this.LookDirFlag = true;
        this.KickDisable = false;
        // The run range starts at (0,0) and measures the pitch width and height plus 3 units each.
        this.SetRunEnableRange(new Rect(0.0f, 0.0f, this.FieldScr.ptcWIDTH + 3f, this.FieldScr.ptcHEIGHT + 3f));
        if (this.PlayerTm == 0)
        {
            // The match data numbers players from 1 while PlayerNo counts from 0, so PlayerNo 4
            // matches a stored 5. The comparison is done as a double.
            if (this.GameMgrScr.GameMatchModel.matchInfo.playerTeamInfo.cornerKickPlayerNo == this.PlayerNo + 1.0)
                this.CKInCharge = true;
            if (this.GameMgrScr.GameMatchModel.matchInfo.playerTeamInfo.penaltyKickPlayerNo == this.PlayerNo + 1.0)
                this.PKInCharge = true;
            if (this.GameMgrScr.GameMatchModel.matchInfo.playerTeamInfo.freeKickPlayerNo == this.PlayerNo + 1.0)
                this.FKInCharge = true;
            if (this.GameMgrScr.GameMatchModel.matchInfo.playerTeamInfo.mCaptainIndex == this.PlayerNo + 1.0)
                this.captainInCharge = true;
            this.PersonTeamId = this.Param.personTeamId;
            // Element 3 of the team's tactics array becomes DefStyle, so that array needs at least
            // four entries.
            this.DefStyle = this.GameMgrScr.GameMatchModel.matchInfo.playerTeamInfo.tactics[3];
        }
        else
        {
            if (this.GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.cornerKickPlayerNo == this.PlayerNo + 1.0)
                this.CKInCharge = true;
            if (this.GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.penaltyKickPlayerNo == this.PlayerNo + 1.0)
                this.PKInCharge = true;
            if (this.GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.freeKickPlayerNo == this.PlayerNo + 1.0)
                this.FKInCharge = true;
            if (this.GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.mCaptainIndex == this.PlayerNo + 1.0)
                this.captainInCharge = true;
            this.PersonTeamId = this.Param.personTeamId;
            this.DefStyle = this.GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.tactics[3];
        }
        // -1 marks the timer as idle, matching the zero-or-above test used for running timers.
        this.mKickCancelTimer = -1f;
        this.GoalAnimation = this.Param.goalAnimation;
        this.EnemyGoalAnimation = this.Param.enemyGoalAnimation;
        this.AddCaptainSkillStamina();
        this.IsKickTarget = false;
        this.GoalCount = 0;
        this.PlBGetAtckStartPos = new Vector3(1000f, 1000f, 1000f);
        this.IsActSklDemoOn = false;
        this.IsActSklTmBlk = false;
    }

    /// <summary>
    /// When an override animation name is set and the number is within 900001 to 900015 inclusive,
    /// the override animation is rebound before ChrAnim gets the request.
    /// </summary>
    public void SetAnimNo(ChrAnimNo animNo, float speed = 1f)
    {
        if (!string.IsNullOrEmpty(this.overrideAnimationName) && 900001 <= (int) animNo && (int) animNo <= 900015)
            Singleton<ChrModelManager>.I.BindOverrideAnimation(this.gameObject, CharaLoadData.CharaAnimType.InGame, this.overrideAnimationName, true);
        this.mAnim.SetAnimNo(animNo, speed);
    }

    /// <summary>
    /// Uses the same override rebinding as SetAnimNo, then forwards to ChrAnim.ForceAnimNo instead.
    /// </summary>
    public void ForceAnimNo(ChrAnimNo animNo, float speed = 1f)
    {
        if (!string.IsNullOrEmpty(this.overrideAnimationName) && 900001 <= (int) animNo && (int) animNo <= 900015)
            Singleton<ChrModelManager>.I.BindOverrideAnimation(this.gameObject, CharaLoadData.CharaAnimType.InGame, this.overrideAnimationName, true);
        this.mAnim.ForceAnimNo(animNo, speed);
    }

    public void SkipAnim(float skipTime) => this.mAnim.SkipAnim(skipTime);

    public bool IsMotionEnd() => this.mAnim.IsMotionEnd();

    /// <summary>
    /// Delegates to ChrAnim.TryUseAction with action number 0.
    /// </summary>
    public bool IsDribbleAction() => this.ReadyAnimationAction(0);

    private bool ReadyAnimationAction(int actionNo) => this.mAnim.TryUseAction(actionNo);

    public void Update_Move()
    {
        float deltaTime = this.timeManager.DeltaTime3D;
        // The kick line works in two stages: the first frame with kickLineOn only arms
        // kickLinePhase, and drawing starts on the next frame. When kickLineOn clears, KickLineOff
        // is called once and the phase resets.
        if (!this.kickLinePhase)
        {
            if (this.kickLineOn)
                this.kickLinePhase = true;
        }
        else if (this.kickLineOn)
            this.GameMgrScr.KickLineOn(this, this.kickLineType, this.kickLineAngY, this.kickLineScaY, this.kickLineScaZ, this.kickLineCurveOff);
        else
        {
            this.kickLinePhase = false;
            this.GameMgrScr.KickLineOff();
        }
        this.AIShotBlkCkFlag = false;
        this.UpdateBasePosition2();
        // A change of offence team starts a delay of speedRunResponse × 90 (0.01 gives 0.9).
        // offenceChangeFlag is true only on the frame the timer drops below zero, because on the
        // next frame the timer is no longer positive and the flag is cleared.
        if (!this.offenceChangeCancelFlag)
        {
            int offenceTeamNo = this.PlMgrScr.GetOffenceTeamNo();
            if (this.oldOffenceTeam != offenceTeamNo)
            {
                this.offenceChangeTimer = this.Param.speedRunResponse * 90f;
                this.oldOffenceTeam = offenceTeamNo;
            }
            if (this.offenceChangeTimer > 0.0)
            {
                this.offenceChangeTimer -= deltaTime;
                this.offenceChangeFlag = this.offenceChangeTimer < 0.0;
            }
            else
                this.offenceChangeFlag = false;
        }
        // A stamina freeze skips both the drain and the update. The all-time-max mode resets
        // stamina on every frame.
        if (!this.PlMgrScr.IsStmFreeze())
        {
            if (this.PlMgrScr.IsStmAllTimeMax())
                this.mStamina.Reset();
            // The drain happens only during unpaused in-play match time. It is scaled by team
            // pressure: a pressure of 50 pays 1 + 50 × 0.01 = 1.5.
            if (!this.GameMgrScr.IsGamePause() && this.GameMgrScr.IsMatchGame() && this.GameMgrScr.MtcIsInPlay())
                this.mStamina.LmtPay((float) (1.0 + (double) this.PlMgrScr.GetTeamPressure(this.PlayerTm) * 0.0099999997764825821));
            float staminaDelta = deltaTime;
            // In no-recover mode the stamina update still runs, but with a zero time step.
            if (this.PlMgrScr.IsStmNoRecover())
                staminaDelta = 0.0f;
            this.mStamina.Update(this, staminaDelta);
        }
        float maxRemain = this.GetStamina().GetMaxRemain();
        // The sweat effect is created on the first frame that max remain drops below 0.25, and
        // after that it is reused by toggling its active state. It is hidden when sweatOutDisable
        // is set.
        if (!this.sweatOutDisable)
        {
            if ((double) maxRemain < 0.25)
            {
                if (this.sweatGo == null)
                    this.sweatGo = this.PlMgrScr.SetPlEffect_TrapMiss(this.gameObject);
                else if (!this.sweatGo.activeSelf)
                    this.sweatGo.SetActive(true);
            }
        }
        else if (this.sweatGo != null)
            this.sweatGo.SetActive(false);
        // Most timers below share one rule: they count down while zero or above and stop on their
        // first negative value, so -1 means idle.
        if (this.cursorNoCheckTime > 0.0)
            this.cursorNoCheckTime -= deltaTime;
        if (this.TklNoCkTimer >= 0.0)
            this.TklNoCkTimer -= deltaTime;
        if (this.backStepTimer >= 0.0)
            this.backStepTimer -= deltaTime;
        if (this.backStepCancelTimer >= 0.0)
            this.backStepCancelTimer -= deltaTime;
        if (this.aiGkNoReactionTImer >= 0.0)
            this.aiGkNoReactionTImer -= deltaTime;
        if (this.aiGkNoReactionTImer2 >= 0.0)
            this.aiGkNoReactionTImer2 -= deltaTime;
        // When the charge wait expires, chargeSetFlag is set unless Param.rarity is 1.
        if (this.chargeWaitTimer >= 0.0)
        {
            this.chargeWaitTimer -= deltaTime;
            if (this.chargeWaitTimer < 0.0 && this.Param.rarity != 1)
                this.chargeSetFlag = true;
        }
        // Counts unbroken possession; any frame without the ball resets it to zero.
        if (this.IsBallKeep())
            this.ballKeepTimer += deltaTime;
        else
            this.ballKeepTimer = 0.0f;
        // After the DEF buff expires, the three multipliers go back to 1 on every frame, while the
        // effect object is destroyed only once because the field is then nulled.
        if (this.actionDEFUpTimer >= 0.0)
            this.actionDEFUpTimer -= deltaTime;
        else
        {
            this.actionDEFDogFightPower = 1f;
            this.actionDEFSpeedMax = 1f;
            this.actionDEFChargePower = 1f;
            if (this.actionDEFUpObj != null)
            {
                UnityEngine.Object.Destroy(this.actionDEFUpObj);
                this.actionDEFUpObj = null;
            }
        }
        if (this.AIShootNoCheckTimer >= 0.0)
            this.AIShootNoCheckTimer -= deltaTime;
        if (this.AIActionSkillWaitTimer >= 0.0)
            this.AIActionSkillWaitTimer -= deltaTime;
        if (this.trapNoMissTimer >= 0.0)
            this.trapNoMissTimer -= deltaTime;
        if (this.gkVsJumpTImer >= 0.0)
            this.gkVsJumpTImer -= deltaTime;
        // Once its timer has expired, runUpRate is forced back to 1 on every frame;
        // dogFightPowerUpRate follows the same pattern below.
        if (this.runUpTimer >= 0.0)
            this.runUpTimer -= deltaTime;
        else
            this.runUpRate = 1f;
        if (this.dogFightPowerUpTimer >= 0.0)
            this.dogFightPowerUpTimer -= deltaTime;
        else
            this.dogFightPowerUpRate = 1f;
        if (this.feintDamageTimer >= 0.0)
            this.feintDamageTimer -= deltaTime;
        if (this.PlAiRobSldDivTime >= 0.0)
            this.PlAiRobSldDivTime -= deltaTime;
        // After 6 seconds of continuous hand ball, holding ends and GKKickRequest is raised; the
        // timer resets on any frame without hand ball.
        if (this.GKHandBall)
        {
            this.gkHandBallTimer += deltaTime;
            if (this.gkHandBallTimer >= 6.0)
            {
                this.GKHandBall = false;
                this.GKKickRequest = true;
            }
        }
        else
            this.gkHandBallTimer = 0.0f;
        // The rob-cancel window closes early, by setting the timer to -1, when the active kick
        // info reports a player hit or when either team keeps the ball.
        if (this.ballRobCancelTimer >= 0.0)
        {
            this.ballRobCancelTimer -= deltaTime;
            BallKickInfoData ballKickInfo = this.PlMgrScr.GetBallKickInfo();
            if (ballKickInfo.isActive && ballKickInfo.isPlHit)
                this.ballRobCancelTimer = -1f;
            if (this.PlMgrScr.IsKeepBall(0) || this.PlMgrScr.IsKeepBall(1))
                this.ballRobCancelTimer = -1f;
        }
        // noMarkFlag is cleared only on the frame the timer crosses below zero.
        if (this.noMarkTimer >= 0.0)
        {
            this.noMarkTimer -= deltaTime;
            if (this.noMarkTimer < 0.0)
                this.noMarkFlag = false;
        }
        if (this.PlOneTwoPassDisTimer >= 0.0)
            this.PlOneTwoPassDisTimer -= deltaTime;
        if (this.plAdvantageTimer >= 0.0)
            this.plAdvantageTimer -= deltaTime;
        if (this.mPlVlyFlagTimer >= 0.0)
            this.mPlVlyFlagTimer -= deltaTime;
        if (this.gkNoReactionTimer >= 0.0)
            this.gkNoReactionTimer -= deltaTime;
        // On expiry both foul-point timers clear their point values, so the points last only as
        // long as their timers.
        if (this.foulPointUpTimer >= 0.0)
        {
            this.foulPointUpTimer -= deltaTime;
            if (this.foulPointUpTimer < 0.0)
                this.foulPointUpPoint = 0;
        }
        if (this.foulPointUpActTimer >= 0.0)
        {
            this.foulPointUpActTimer -= deltaTime;
            if (this.foulPointUpActTimer < 0.0)
                this.foulPointUpActPoint = 0;
        }
        // For player 0, gaining possession starts the keep timer. The timer keeps rising while the
        // manager reports no keeper, and it is cleared only when a different player is reported as
        // the keeper.
        if (this.PlayerNo == 0)
        {
            if (!this.gkBallKeepFlag)
            {
                if (this.IsBallKeep())
                {
                    this.gkBallKeepFlag = true;
                    this.gkBallKeepTimer = 0.0f;
                }
            }
            else
            {
                PlayerScript ballKeepPlayerScr = this.PlMgrScr.GetBallKeepPlayerScr();
                if (ballKeepPlayerScr != null)
                {
                    if (ballKeepPlayerScr.PlayerNo != this.PlayerNo || ballKeepPlayerScr.PlayerTm != this.PlayerTm)
                    {
                        this.gkBallKeepFlag = false;
                        this.gkBallKeepTimer = 0.0f;
                    }
                    else
                        this.gkBallKeepTimer += deltaTime;
                }
                else
                    this.gkBallKeepTimer += deltaTime;
            }
        }
        if (this.gkFlyOutCheckTimer > 0.0)
            this.gkFlyOutCheckTimer -= deltaTime;
        // These collision-off countdowns run before SwitchPlBallCollider is called later in this
        // same frame.
        if (this.CollOffTimeFlag >= 0.0)
            this.CollOffTimeFlag -= deltaTime;
        if (this.CollOffPaneTmFlag >= 0.0)
            this.CollOffPaneTmFlag -= deltaTime;
        if (this.CollOffSpPnTmFlag >= 0.0)
            this.CollOffSpPnTmFlag -= deltaTime;
        if (this.actionDefeStmTiemr >= 0.0)
        {
            this.actionDefeStmTiemr -= deltaTime;
            if (this.actionDefeStmTiemr < 0.0)
                this.actionDefeStm = 0.0f;
        }
        if (this.PlBHitAddTimer >= 0.0)
            this.PlBHitAddTimer -= deltaTime;
        // The passive-buff timer runs only during in-play match time; when it expires, the buff
        // stored at PlPkPsvSklIndex is ended.
        if (this.GameMgrScr.IsMatchGame() && this.GameMgrScr.MtcIsInPlay() && this.PlPkPsvSklTimer >= 0.0)
        {
            this.PlPkPsvSklTimer -= deltaTime;
            if (this.PlPkPsvSklTimer < 0.0)
                this.EndPassiveParamBufData(this.PlPkPsvSklIndex, 0);
        }
        // OnMove runs before the collider switch, so the collider choice reflects this frame's
        // movement, distance and collision-off state.
        this.OnMove();
        this.SwitchPlBallCollider();
        this.UpdateOmenEffect();
    }

    /// <summary>
    /// Claims the ball on a body hit only when every condition holds: the player is in game, no one
    /// keeps the ball, the player is not in DAMAGE, isSubBallHit0 is set, the general value is not
    /// positive, and the ball's velocity dotted with the reversed facing exceeds the cosine. The
    /// velocity is not normalized, so faster balls pass the angle test more easily. For example, a
    /// player facing +z with ball velocity (0,0,-2) gives a dot of 2.
    /// </summary>
    private void bodyBallHitCheck()
    {
        BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
        if (!this.PlInGame || this.PlMgrScr.IsBallKeepPlayer() || this.GetPhase() == PlMovePhase.PLM_DAMAGE || !this.isSubBallHit0 || 0.0 < (double) plBallScr.GetGeneralVal() || (double) Vector3.Dot(plBallScr.ballRigidbody.velocity, this.PlChrDirXZNml * -1f) <= this.NO_HIT_ANGLE_COS)
            return;
        BallKickInfoData ballKickInfo = this.PlMgrScr.GetBallKickInfo();
        PlayerScript playerScr = this.PlMgrScr.GetPlayerScr(ballKickInfo.teamNo, ballKickInfo.masterPlNo);
        // When the kick came from TargetTm, this player's pass-cut power times their stamina rate
        // against the kicker must be strictly greater than the kicker's passBlur times the
        // kicker's stamina rate against this player.
        if (ballKickInfo.teamNo == this.TargetTm && playerScr != null)
        {
            if ((double) this.GetPassCutPower() * (double) this.CalcFightStaminaRate(playerScr, false, false) <= playerScr.Param.passBlur * (double) playerScr.CalcFightStaminaRate(this, false, false))
                return;
            // Claiming writes this player number into the ball's general value and records the
            // ball's direction before the collision, for later use with mIsBallHitCollTrig.
            plBallScr.SetGeneralVal(this.PlayerNo, false);
            this.mIsBallHitCollTrig = true;
            this.ballHitVec = plBallScr.GetBeforeOnCollDirXZNml();
        }
        else
        {
            // Otherwise the claim is a random roll: a pass-cut power of 0.3 succeeds on roughly
            // 30% of checks, and a power of 0 never succeeds.
            if ((double) this.GetPassCutPower() <= (double) UnityEngine.Random.Range(0.0f, 1f))
                return;
            plBallScr.SetGeneralVal(this.PlayerNo, false);
            this.mIsBallHitCollTrig = true;
            this.ballHitVec = plBallScr.GetBeforeOnCollDirXZNml();
        }
    }

    /// <summary>
    /// Handles both collision callbacks: enter passes stayFlag false and stay passes true. Any ball
    /// keeper makes it return before even the stay-timer bookkeeping.
    /// </summary>
    private void HitCheckBall(Collision col, bool stayFlag)
    {
        if (this.PlMgrScr.IsBallKeepPlayer())
            return;
        if (!stayFlag)
            this.BallCollStayTimer = 0.0f;
        else if (col.gameObject.layer == 9)
        {
            BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
            float y = plBallScr.transform.position.y;
            // A ball resting on the player between heights 2.0 and 2.38 for over 0.13 s is moved
            // to height 1.5, so it cannot stay perched there. Any other contact resets the
            // stay timer.
            if ((double) y > 2.0 && (double) y < 2.3799999f)
            {
                this.BallCollStayTimer += this.timeManager.DeltaTime3D;
                if (this.BallCollStayTimer > 0.12999999523162842)
                {
                    Vector3 position = plBallScr.transform.position;
                    position.y = 1.5f;
                    plBallScr.transform.position = position;
                }
            }
            else
                this.BallCollStayTimer = 0.0f;
        }
        else
            this.BallCollStayTimer = 0.0f;
        // Only in-game players register touches or claims.
        if (!this.PlInGame)
            return;
        // A damaged player registers a touch from any collider, but only while the ball is in
        // player-hit mode, and never claims the ball.
        if (this.GetPhase() == PlMovePhase.PLM_DAMAGE)
        {
            BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
            if (!plBallScr.IsBallPlHitMd())
                return;
            this.PlMgrScr.SetBallTchTmPl(this.PlayerTm, this.PlayerNo);
        }
        else
        {
            // Outside DAMAGE, only layer 9 contacts count. The touch is always recorded, but the
            // claim happens only if the general value is not yet positive.
            if (col.gameObject.layer != 9)
                return;
            this.PlMgrScr.SetBallTchTmPl(this.PlayerTm, this.PlayerNo);
            BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
            if ((double) plBallScr.GetGeneralVal() > 0.0)
                return;
            plBallScr.SetGeneralVal(this.PlayerNo, false);
            this.mIsBallHitCollTrig = true;
            this.ballHitVec = plBallScr.GetBeforeOnCollDirXZNml();
        }
    }

    private void OnCollisionEnter(Collision col) => this.HitCheckBall(col, false);

    private void OnCollisionStay(Collision col) => this.HitCheckBall(col, true);

    /// <summary>
    /// Because this Unity callback is defined, root motion is not applied automatically. The
    /// Animator's root position and rotation are copied onto the transform directly whenever an
    /// Animator exists.
    /// </summary>
    private void OnAnimatorMove()
    {
        Animator animator = this.mAnim.GetAnimator();
        if (!(animator != null))
            return;
        this._transform.position = animator.rootPosition;
        this._transform.rotation = animator.rootRotation;
    }

    /// <summary>
    /// The vertical offset is normalized together with x and z, but DirRotByNmlVec uses only the
    /// x/z ratio through Atan2, so height changes nothing. A target at the player's own position
    /// gives a zero vector, and Atan2(0,0) = 0 then faces yaw 0.
    /// </summary>
    public void DirRotByTargetPos(Vector3 targetPos, float lp = 1f)
    {
        if (this.GameMgrScr.IsGamePause())
            return;
        Vector3 position = this._transform.position;
        targetPos.x -= position.x;
        targetPos.y -= position.y;
        targetPos.z -= position.z;
        this.DirRotByNmlVec(targetPos.normalized, lp);
    }

    /// <summary>
    /// Builds a yaw-only rotation. An lp below 1 moves that fraction of the way from the current
    /// rotation, so 0.5 covers half the gap per call and 0 keeps the current rotation; an lp of 1
    /// or more snaps. During a pause nothing changes.
    /// </summary>
    public void DirRotByNmlVec(Vector3 dirXZNml, float lp = 1f)
    {
        if (this.GameMgrScr.IsGamePause())
            return;
        Quaternion quaternion = Quaternion.Euler(0.0f, Mathf.Atan2(dirXZNml.x, dirXZNml.z) * Mathf.Rad2Deg, 0.0f);
        if ((double) lp < 1.0)
            quaternion = Quaternion.Lerp(this._transform.rotation, quaternion, lp);
        this._transform.rotation = quaternion;
        // The cached direction comes from the final quaternion, not from the input, so it also
        // holds partial turns.
        this.PlChrDirXZNml = (quaternion * VECTOR3_FORWARD).normalized;
        this.PlChrDirAngY = Mathf.Atan2(this.PlChrDirXZNml.x, this.PlChrDirXZNml.z);
        this.PlChrDirAngYD = this.PlChrDirAngY * Mathf.Rad2Deg;
        // Wraps degrees into [0, 360): direction (-1,0,0) gives -90 and then 270. A rounding
        // result of exactly 360 becomes 0.
        if (this.PlChrDirAngYD >= 0.0)
            return;
        this.PlChrDirAngYD += 360f;
        if (this.PlChrDirAngYD < 360.0)
            return;
        this.PlChrDirAngYD = 0.0f;
    }

    /// <summary>
    /// A negative runPow (the default) means no input, so the player coasts on the stored inertia.
    /// Each call lowers RunInertiaPow by RunInertiaOffSpd, which itself grows by RUN_INT_OFF_SPD_A
    /// × dt, so the coasting decays faster over time. Once the power goes negative, the run state
    /// and direction are cleared. Coasting sets neither animation nor facing.
    /// </summary>
    private void MoveRun(
        Vector3 dirXZNml,
        float runPow = -1f,
        PlayerScript.MVRUN_ATYPE aType = PlayerScript.MVRUN_ATYPE.NORMAL,
        PlayerScript.MVRUN_DTYPE dType = PlayerScript.MVRUN_DTYPE.NORMAL)
    {
        this.IsMoveRun = true;
        float pow = runPow;
        if ((double) pow < 0.0)
        {
            if (this.RunInertiaPow < 0.0)
            {
                this.RunInertiaOffSpd = RUN_INT_OFF_SPD;
                this.IsMoveRun = false;
                this.PlRunDirXZNml = Vector3.zero;
                this.PlRunDirAngY = 0.0f;
                this.PlRunDirAngYD = 0.0f;
            }
            else
            {
                this.MvRun_MvPos(this.RunInertiaVec, this.RunInertiaPow, true);
                this.RunInertiaPow -= this.RunInertiaOffSpd;
                this.RunInertiaOffSpd += RUN_INT_OFF_SPD_A * this.timeManager.DeltaTime3D;
            }
        }
        else
        {
            // Input above 1 is capped at 1. Input below RUN_POW_MIN cancels inertia and switches
            // to idle without moving.
            if ((double) pow > 1.0)
                pow = 1f;
            else if (pow < RUN_POW_MIN)
            {
                this.RunInertiaPow = -1f;
                this.SetAnimNo(ChrAnimNo.PlIdle);
                return;
            }
            // Restarts the decay speed and stores the direction and power that later no-input
            // calls coast on.
            this.RunInertiaOffSpd = RUN_INT_OFF_SPD;
            this.RunInertiaPow = pow;
            this.RunInertiaVec = dirXZNml;
            float runSprRt = this.MvRun_MvPos(dirXZNml, pow, false);
            // BALL_OFST_POS runs always play the animation at full rate instead of the curve's
            // rate.
            if (this.RunType == PlayerScript.RUN_TYPE.BALL_OFST_POS)
                runSprRt = 1f;
            this.MvRun_AnimeSet(runSprRt, dirXZNml, aType);
            this.MvRun_DirSet(dirXZNml, dType);
        }
    }

    private void MvRun_ForceStop() => this.RunInertiaPow = -1f;

    /// <summary>
    /// Coasting calls skip this remap, so decaying power is evaluated as it is. Otherwise power
    /// below RUN_POW_MIN becomes 0 and power below RUN_POW_LIM_MIN is raised to that floor.
    /// </summary>
    private float MvRun_MvPos(Vector3 dirXZNml, float runPow, bool isInertia)
    {
        if (!isInertia)
        {
            if (runPow < RUN_POW_MIN)
                runPow = 0.0f;
            else if (runPow < RUN_POW_LIM_MIN)
                runPow = RUN_POW_LIM_MIN;
        }
        float spdRate = this.PlMgrScr.GetRunSpdCurve().Evaluate(runPow);
        // Uses dribble speed while keeping the ball; both speeds drop to 70% at low stamina.
        float maxSpeed = !this.IsBallKeep() ? spdRate * this.GetMaxSpeed() : spdRate * this.GetMaxDribbleSpeed();
        // Acceleration follows the time curve over RunTime / RUM_TOP_TIME, capped at 1. For
        // example, a rate of 0.8, max speed 10, a curve value of 0.6 and dt 0.02 move 0.096 units.
        float accelTime = this.RunTime / RUM_TOP_TIME;
        if ((double) accelTime > 1.0)
            accelTime = 1f;
        float moveDist = maxSpeed * this.PlMgrScr.GetRunTimeCurve().Evaluate(accelTime) * this.timeManager.DeltaTime3D;
        Vector3 position = this._transform.position;
        position.x += dirXZNml.x * moveDist;
        position.z += dirXZNml.z * moveDist;
        this._transform.position = position;
        // The run direction is taken from the current facing, not from dirXZNml. MvRun_DirSet
        // turns the player only after this step, so the facing used here has not yet been turned
        // toward this call's direction.
        this.PlRunDirXZNml = (this._transform.rotation * VECTOR3_FORWARD).normalized;
        this.PlRunDirAngY = Mathf.Atan2(this.PlRunDirXZNml.x, this.PlRunDirXZNml.z);
        this.PlRunDirAngYD = this.PlRunDirAngY * Mathf.Rad2Deg;
        if (this.PlRunDirAngYD < 0.0)
        {
            this.PlRunDirAngYD += 360f;
            if (this.PlRunDirAngYD >= 360.0)
                this.PlRunDirAngYD = 0.0f;
        }
        // Returns the speed-curve rate, which MoveRun passes on as the animation speed.
        return spdRate;
    }

    private void MvRun_AnimeSet(
        float animeSpeed,
        Vector3 dirXZNml,
        PlayerScript.MVRUN_ATYPE aType)
    {
        float speed = animeSpeed;
        switch (aType)
        {
            // Only NORMAL caps the animation speed at 1. Player 0 also switches ball rotation on
            // while holding the ball in hand and off otherwise, on every call.
            case PlayerScript.MVRUN_ATYPE.NORMAL:
                if ((double) speed > 1.0)
                    speed = 1f;
                if (this.PlayerNo == 0 && this.GKHandBall)
                {
                    Singleton<GameManagerScript>.I.GetBallScr().SetBallRotation(true);
                    this.SetAnimNo(ChrAnimNo.Gkb0210, speed);
                    break;
                }
                if (this.PlayerNo == 0)
                    Singleton<GameManagerScript>.I.GetBallScr().SetBallRotation(false);
                this.SetAnimNo(ChrAnimNo.PlRun, speed);
                break;
            // The side-walk animation follows the sign of x in the move direction and is mirrored
            // for any team other than 0; x of exactly 0 gives GkWalkL for team 0 and GkWalkR
            // otherwise.
            case PlayerScript.MVRUN_ATYPE.KEEPER:
                if (this.PlayerTm == 0)
                {
                    if (dirXZNml.x > 0.0)
                    {
                        this.SetAnimNo(ChrAnimNo.GkWalkR, speed);
                        break;
                    }
                    this.SetAnimNo(ChrAnimNo.GkWalkL, speed);
                    break;
                }
                if (dirXZNml.x > 0.0)
                {
                    this.SetAnimNo(ChrAnimNo.GkWalkL, speed);
                    break;
                }
                this.SetAnimNo(ChrAnimNo.GkWalkR, speed);
                break;
            // The side-run choice depends on the player's x position on the pitch, not on the move
            // direction, and is mirrored the same way by team.
            case PlayerScript.MVRUN_ATYPE.BACKSTEP:
                if (this.PlayerTm == 0)
                {
                    if (this._transform.position.x < 0.0)
                    {
                        this.SetAnimNo(ChrAnimNo.PlSideRunL, speed);
                        break;
                    }
                    this.SetAnimNo(ChrAnimNo.PlSideRunR, speed);
                    break;
                }
                if (this._transform.position.x > 0.0)
                {
                    this.SetAnimNo(ChrAnimNo.PlSideRunL, speed);
                    break;
                }
                this.SetAnimNo(ChrAnimNo.PlSideRunR, speed);
                break;
        }
    }

    /// <summary>
    /// NORMAL faces the move direction, TRACE_BALL faces the ball's trace position, and INST_BALL
    /// faces the ball's current position; each turns halfway per call with lp 0.5.
    /// </summary>
    private void MvRun_DirSet(Vector3 dirXZNml, PlayerScript.MVRUN_DTYPE dType)
    {
        BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
        Vector3 faceDir = VECTOR3_FORWARD;
        float lp = 0.0f;
        switch (dType)
        {
            case PlayerScript.MVRUN_DTYPE.NORMAL:
                faceDir = dirXZNml;
                lp = 0.5f;
                break;
            case PlayerScript.MVRUN_DTYPE.TRACE_BALL:
                faceDir = (plBallScr.GetTracePos() - this._transform.position).normalized;
                lp = 0.5f;
                break;
            case PlayerScript.MVRUN_DTYPE.INST_BALL:
                faceDir = (plBallScr._transform.position - this._transform.position).normalized;
                lp = 0.5f;
                break;
            case PlayerScript.MVRUN_DTYPE.OPP_GOAL:
                faceDir = this.PlayerTm != 0 ? VECTOR3_BACK : VECTOR3_FORWARD;
                break;
        }
        this.DirRotByNmlVec(faceDir, lp);
    }
}
