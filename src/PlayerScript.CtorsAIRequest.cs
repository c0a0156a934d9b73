/*
 * Sets the per-player defaults and shared tuning tables, then turns a scored list of candidate
 * actions into the player's current AI command. AIRequest clears the reused actPts scores and
 * picks one of three paths: direct control (PLCMD), AI off (NONE), or scoring by the keeper or
 * field-player routine followed by createAICommandDelegate. CreateAICommand reads the best action
 * from those scores and writes AiCmdKind, resets AiCmdPhase and AiCmdTimer, and for some actions
 * fills AiCmdDirXZNml, AiCmdKickCmdFlag or AiCmdTargetPos. For target positions it calls
 * AIDribbleRunPosSet or AIDefenceRunPosSet, which read the ToOPlDistXZ and ToOPlDirXZNml tables,
 * and then clamps the target's x. Scoring has to finish before the command is built, because
 * CreateAICommand only reads what scoring left in actPts.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class PlayerScript : MonoBehaviour
{
    /// <summary>
    /// Sets instance field defaults when Unity creates the component. The timers, grid indices and
    /// MostNear fields start at -1 rather than 0, so any check against them must allow for a
    /// negative starting value.
    /// </summary>
    public PlayerScript()
    {
        // actionSkillInvocationList, actionInvocationTimer and ActionSkillInvocationCheckedList
        // are all created with five slots, so an index valid in one is valid in the others.
        actionSkillInvocationList = new int[5];
        actionSkillChargePower = 1.0f;
        actionSkillTacklePower = 1.0f;
        actionSkillNoCheckTimeDict = new Dictionary<int, float>();
        actionDEFDogFightPower = 1.0f;
        actionDEFSpeedMax = 1.0f;
        actionDEFChargePower = 1.0f;
        actionDefeStmTiemr = -1.0f;
        actionDogFightPower = 1.0f;
        actionArrowDispTime = -1.0f;
        actionInvocationTimer = new float[5];
        actionEfect0Gos = new List<GameObject>();
        actionEfect1Gos = new List<GameObject>();
        actionEfect2Gos = new List<GameObject>();
        afInvocationIndex = -1;
        actSkill168ToDirXZNml = Vector3.zero;
        ActionSkillInvocationCheckedList = new int[5];
        // The 5x5 size matches the five rows of five entries in AreaPassTable, AreaShootTable and
        // AreaDribbleTable.
        grid = new int[5, 5];
        // The slots are one per team member and start null, because AIPassTargetClass is a class
        // and no element is created here.
        AIPassTargets = new AIPassTargetClass[PlayerManagerScript.TEAM_PLAYER_NUM];
        AIPassKick = new AIPassKickInfo();
        mBaseBallKickS = KICKID.K_SHOOT_GRN;
        mBaseBallKickL = KICKID.K_SHOOT_FLY;
        mHomebasePosition = Vector3.zero;
        stepInShootDirXZNml = VECTOR3_FORWARD;
        // Three passive-status kinds in a fixed order; their position in this array is their
        // index.
        PassiveStatusMap = new PASSIVE_STATUS[] { PASSIVE_STATUS.INVOCATION, PASSIVE_STATUS.SPECIAL, PASSIVE_STATUS.ALWAYS };
        overLapWaitTimer = -1.0f;
        passiveJpDriCount = -1;
        passiveAfterChangeFlg = true;
        // passiveRelease through passiveName are parallel arrays of six slots each; a passive slot
        // index must stay below 6 in all of them.
        passiveRelease = new bool[6];
        passiveStatus = new PASSIVE_STATUS[6];
        passiveInterval = new float[6];
        passivePhase = new int[6];
        passiveTimer = new float[6];
        passiveMaxTimer = new float[6];
        passiveNowTimer = new float[6];
        passiveName = new string[6];
        ONETWO_PASS_ANG = 55.0f;
        ONETWO_PASS_DIST = 5.5f;
        ONETWO_DRIBBLE_DIST = 7.0f;
        ONETWO_RCV_RUN_DIST = 3.0f;
        ONETWO_SEARCH_MIN_DIST = 3.0f;
        ONETWO_SEARCH_MAX_DIST = 10.0f;
        mOldBallPos = new Vector3(0f, 0f, 0f);
        mGkKeepPos = Vector3.zero;
        parablicRate1 = new Vector3(0f, 0f, 0f);
        parablicRate2 = new Vector3(0f, 0f, 0f);
        SetPosRate = 0.6f;
        KickParamSt = new KickParamData();
        KickParamMv = new KickParamData();
        feintDamageKindRate = 0.5f;
        PURESSUER_TRAP_RATE = 0.003f;
        ROT_RATE = 25.0f;
        Param = new Soccer.Common.PlStatus();
        PlAiRobSldDivTime = -1.0f;
        mGridPos = default(GridPoint);
        mOwnTmBallGrid = default(GridPoint);
        mOppTmBallGrid = default(GridPoint);
        // Indexed [team, player], with two team rows. AIDribbleRunPosSet and AIDefenceRunPosSet
        // read row TargetTm, and another player's table is read with row PlayerTm.
        ToOPlDirXZNml = new Vector3[2, PlayerManagerScript.TEAM_PLAYER_NUM];
        ToOPlDistXZ = new float[2, PlayerManagerScript.TEAM_PLAYER_NUM];
        runUpRate = 1.0f;
        dogFightPowerUpRate = 1.0f;
        trnRunUpRate = 1.0f;
        foulPointUpTimer = -1.0f;
        foulPointUpActTimer = -1.0f;
        gkFlyOutCheckTimer = -1.0f;
        PlPkPsvSklTimer = -1.0f;
        PlOneTwoPassDisTimer = -1.0f;
        AIPassCkedGridX = -1;
        AIPassCkedGridZ = -1;
        // Eight pass-direction scores and sixteen shot-direction block flags, sized to those
        // counts.
        AIPassDirPointAr = new float[8];
        AIShotDir16BlkAr = new bool[16];
        RunInertiaPow = -1.0f;
        RunInertiaVec = Vector3.zero;
        RunTargetPos = Vector3.zero;
        MostNearDist = -1.0f;
        MostNearTmNo = -1;
        MostNearPlNo = -1;
        NO_HIT_ANGLE = 70.0f;
        AiBasePos = Vector3.zero;
        actPts = new AIActPointClass();
        SKILL_PASS_DIR = 80.0f;
    }

    /// <summary>
    /// Static tuning values.
    /// </summary>
    static PlayerScript()
    {
        // Shared read-only values, set once before any instance is built.
        VECTOR3_ZERO = Vector3.zero;

        // Gkガード一定ライン専用移動量
        GKGUARD_JUMP_DIST_X_LOW = 1.5f;
        GKGUARD_JUMP_DIST_X_HIGH = 7.0f;
        GKGUARD_JUMP_DIST_Z = 14.0f;
        GKGUARD_JUMP_DIST_Y = 2.0f;

        GKGUARD_SIDE_STEP_X = 2.0f;

        GK_SIDE_STEP_TIME = 0.3f;

        DRIBBLE_RECHECK_TIME = 0.6f;
        DEFRUN_RECHECK_TIME = 1.2f;
        OFFRUN_RECHECK_TIME = 1.2f;
        TARGET_REMOVE_DIST = 4.0f;
        KEEPFORM_RECHECK_TIME = 1.2f;
        KEEPFORM_REMOVE_DIST = 4.0f;
        // Stored as a squared distance (4 * 4 = 16) so it can be compared with squared magnitudes
        // without a square root.
        KEEPFORM_REMOVE_DIST_POW2 = KEEPFORM_REMOVE_DIST * KEEPFORM_REMOVE_DIST;
        CMDTRBALL_TRACE_TIME = 8.0f;
        CMDROBBALL_TRACE_TIME = 3.0f;
        CENTERING_JP_DIST = 5.5f;
        TRN_DEFRUN_TIME = 6.0f;
        ROB_SLDDIV_TIME = 0.08f;
        // Each rate table has four entries and each foul point table also has four, so one index
        // can be used across a matching pair.
        frontRateTbl = new float[] { 0.02f, 0.04f, 0.96f, 0.98f };
        lrRateTbl = new float[] { 0.02f, 0.04f, 0.96f, 0.98f };
        backRateTbl = new float[] { 0.02f, 0.04f, 0.96f, 0.98f };
        frontFoulPointTbl = new int[] { 8, 1, 0, 0 };
        lrFoulPointTbl = new int[] { 9, 2, 2, 1 };
        backFoulPointTbl = new int[] { 10, 3, 3, 2 };
        BASE_LERP = 0.25f;
        PASSCUT_SPEED = 20f;
        PASSCUT_SPEED_D = 0.85f;
        CURSOR_NO_CHECK_TIME = 2.0f;
        KICK_CANCEL_TIMER = 0.06f;
        ROB_CANCEL_TIME = 0.1f;
        ROB_OFFSET1 = 5.5f;
        ROB_OFFSET2 = 5.0f;
        ROB_OFFSET3 = 4.5f;
        ROB_OFFSET4 = 4.0f;
        ROB_OFFSET5 = 4.0f;
        ROB_OFFSET6 = 4.0f;
        TACKLE_TIME = 0.1f;
        TACKLE_WAIT_TIME = 0.5f;
        TACKLE_SPEED = 20f;
        TACKLE_SPEED_D = 0.85f;
        TACKLE_RANGE = 1.5f;
        SLIDING_MIN_DIST = 0.25f;
        SLIDING_MAX_DIST = 9.0f;
        SLIDING_MIN_ANG = 89.0f;
        PL_BALL_COLL_ON_DIST = 5.0f;
        KP_BALL_COLL_ON_DIST = 9.0f;
        HIT_BY_RANGE = 0.3f;
        VECTOR3_FORWARD = Vector3.forward;
        VECTOR3_BACK = Vector3.back;
        SLIDING_ATCK_TIME = 0.792f;
        SLIDING_ATCK_TIME2 = 0.858f;
        SLDACTSKL_ATCK_TIME = 1.04f;
        PL_BODY_COLL_CENTER = new Vector3(0f, 0.94f, 0f);
        PL_BODY_COLL_SIZE = new Vector3(0.7f, 1.8972f, 0.7f);

        RANDOM_TIME0 = 0.8f;
        RANDOM_TIME1 = 1.0f;
        RANDOM_TIME2 = 1.2f;
        RANDOM_TIME3 = 1.5f;
        RANDOM_TIME4 = 1.7f;
        // Thresholds are cumulative: 5, 5+15=20, 20+78=98, 98+1=99. Five RANDOM_TIME values sit
        // alongside four thresholds. Changing one step shifts every threshold after it.
        RANDAM_RATE0 = 5.0f;
        RANDAM_RATE1 = 15.0f + RANDAM_RATE0;
        RANDAM_RATE2 = 78.0f + RANDAM_RATE1;
        RANDAM_RATE3 = 1.0f + RANDAM_RATE2;

        RANDOM_TIME10 = 0.4f;
        RANDOM_TIME11 = 0.5f;
        RANDOM_TIME12 = 0.6f;
        RANDOM_TIME13 = 0.75f;
        RANDOM_TIME14 = 0.85f;
        RANDAM_RATE10 = 5.0f;
        RANDAM_RATE11 = 15.0f + RANDAM_RATE10;
        RANDAM_RATE12 = 78.0f + RANDAM_RATE11;
        RANDAM_RATE13 = 1.0f + RANDAM_RATE12;

        RANDOM_TIME20 = 0.35f;
        RANDOM_TIME21 = 0.45f;
        RANDOM_TIME22 = 0.55f;
        RANDOM_TIME23 = 0.7f;
        RANDOM_TIME24 = 0.8f;
        RANDAM_RATE20 = 5.0f;
        RANDAM_RATE21 = 15.0f + RANDAM_RATE20;
        RANDAM_RATE22 = 78.0f + RANDAM_RATE21;
        RANDAM_RATE23 = 1.0f + RANDAM_RATE22;

        RANDOM_TIME30 = 0.25f;
        RANDOM_TIME31 = 0.35f;
        RANDOM_TIME32 = 0.45f;
        RANDOM_TIME33 = 0.6f;
        RANDOM_TIME34 = 0.7f;
        RANDAM_RATE30 = 5.0f;
        RANDAM_RATE31 = 15.0f + RANDAM_RATE30;
        RANDAM_RATE32 = 78.0f + RANDAM_RATE31;
        RANDAM_RATE33 = 1.0f + RANDAM_RATE32;

        RANDOM_TIME40 = 0.0f;
        RANDOM_TIME41 = 0.1f;
        RANDOM_TIME42 = 0.2f;
        RANDOM_TIME43 = 0.3f;
        RANDOM_TIME44 = 0.4f;
        RANDAM_RATE40 = 5.0f;
        RANDAM_RATE41 = 15.0f + RANDAM_RATE40;
        RANDAM_RATE42 = 78.0f + RANDAM_RATE41;
        RANDAM_RATE43 = 1.0f + RANDAM_RATE42;

        RANDOM_TIME50 = 0.0f;
        RANDOM_TIME51 = 0.1f;
        RANDOM_TIME52 = 0.2f;
        RANDOM_TIME53 = 0.3f;
        RANDOM_TIME54 = 0.4f;
        // This group adds its steps in a different order, 15, 78, 5, 1, giving thresholds 15, 93,
        // 98, 99, so the widest step comes second.
        RANDAM_RATE50 = 15.0f;
        RANDAM_RATE51 = 78.0f + RANDAM_RATE50;
        RANDAM_RATE52 = 5.0f + RANDAM_RATE51;
        RANDAM_RATE53 = 1.0f + RANDAM_RATE52;

        RANDOM_TIME60 = 0.0f;
        RANDOM_TIME61 = 0.1f;
        RANDOM_TIME62 = 0.2f;
        RANDOM_TIME63 = 0.3f;
        RANDOM_TIME64 = 0.4f;
        // Here the 78 step comes first, giving thresholds 78, 93, 98, 99.
        RANDAM_RATE60 = 78.0f;
        RANDAM_RATE61 = 15.0f + RANDAM_RATE60;
        RANDAM_RATE62 = 5.0f + RANDAM_RATE61;
        RANDAM_RATE63 = 1.0f + RANDAM_RATE62;

        RANDOM_PTIME0 = 0.0f;
        RANDOM_PTIME1 = 0.1f;
        RANDOM_PTIME2 = 0.3f;
        RANDOM_PTIME3 = 0.5f;
        RANDOM_PTIME4 = 0.7f;
        // The P groups use the same 5/15/78/1 pattern. Thresholds are 5, 20, 98, 99, except groups
        // 50 and 60, which reorder the steps as above.
        RANDAM_PRATE0 = 5.0f;
        RANDAM_PRATE1 = 15.0f + RANDAM_PRATE0;
        RANDAM_PRATE2 = 78.0f + RANDAM_PRATE1;
        RANDAM_PRATE3 = 1.0f + RANDAM_PRATE2;

        RANDOM_PTIME10 = 0.0f;
        RANDOM_PTIME11 = 0.2f;
        RANDOM_PTIME12 = 0.4f;
        RANDOM_PTIME13 = 0.5f;
        RANDOM_PTIME14 = 0.7f;
        RANDAM_PRATE10 = 5.0f;
        RANDAM_PRATE11 = 15.0f + RANDAM_PRATE10;
        RANDAM_PRATE12 = 78.0f + RANDAM_PRATE11;
        RANDAM_PRATE13 = 1.0f + RANDAM_PRATE12;

        RANDOM_PTIME20 = 0.0f;
        RANDOM_PTIME21 = 0.1f;
        RANDOM_PTIME22 = 0.3f;
        RANDOM_PTIME23 = 0.4f;
        RANDOM_PTIME24 = 0.6f;
        RANDAM_PRATE20 = 5.0f;
        RANDAM_PRATE21 = 15.0f + RANDAM_PRATE20;
        RANDAM_PRATE22 = 78.0f + RANDAM_PRATE21;
        RANDAM_PRATE23 = 1.0f + RANDAM_PRATE22;

        RANDOM_PTIME30 = 0.0f;
        RANDOM_PTIME31 = 0.1f;
        RANDOM_PTIME32 = 0.2f;
        RANDOM_PTIME33 = 0.3f;
        RANDOM_PTIME34 = 0.5f;
        RANDAM_PRATE30 = 5.0f;
        RANDAM_PRATE31 = 15.0f + RANDAM_PRATE30;
        RANDAM_PRATE32 = 78.0f + RANDAM_PRATE31;
        RANDAM_PRATE33 = 1.0f + RANDAM_PRATE32;

        RANDOM_PTIME40 = 0.0f;
        RANDOM_PTIME41 = 0.1f;
        RANDOM_PTIME42 = 0.2f;
        RANDOM_PTIME43 = 0.3f;
        RANDOM_PTIME44 = 0.4f;
        RANDAM_PRATE40 = 5.0f;
        RANDAM_PRATE41 = 15.0f + RANDAM_PRATE40;
        RANDAM_PRATE42 = 78.0f + RANDAM_PRATE41;
        RANDAM_PRATE43 = 1.0f + RANDAM_PRATE42;

        RANDOM_PTIME50 = 0.0f;
        RANDOM_PTIME51 = 0.1f;
        RANDOM_PTIME52 = 0.2f;
        RANDOM_PTIME53 = 0.3f;
        RANDOM_PTIME54 = 0.4f;
        RANDAM_PRATE50 = 15.0f;
        RANDAM_PRATE51 = 78.0f + RANDAM_PRATE50;
        RANDAM_PRATE52 = 5.0f + RANDAM_PRATE51;
        RANDAM_PRATE53 = 1.0f + RANDAM_PRATE52;

        RANDOM_PTIME60 = 0.0f;
        RANDOM_PTIME61 = 0.1f;
        RANDOM_PTIME62 = 0.2f;
        RANDOM_PTIME63 = 0.3f;
        RANDOM_PTIME64 = 0.4f;
        RANDAM_PRATE60 = 78.0f;
        RANDAM_PRATE61 = 15.0f + RANDAM_PRATE60;
        RANDAM_PRATE62 = 5.0f + RANDAM_PRATE61;
        RANDAM_PRATE63 = 1.0f + RANDAM_PRATE62;

        // Five rows of five entries, the same shape as the 5x5 grid. Indexing past row or column 4
        // throws.
        AreaPassTable = new int[][]
        {
            new int[] { 5, 1, 1, 1, 5 },
            new int[] { 3, 1, 1, 1, 3 },
            new int[] { 2, 1, 1, 1, 2 },
            new int[] { 1, 3, 3, 3, 1 },
            new int[] { 3, 3, 3, 3, 3 },
        };
        // The last three rows are new int[5], so every entry in them is 0.
        AreaShootTable = new int[][]
        {
            new int[] { 1, 5, 5, 5, 1 },
            new int[] { 1, 3, 3, 3, 1 },
            new int[5],
            new int[5],
            new int[5],
        };
        AreaDribbleTable = new int[][]
        {
            new int[] { 1, 1, 1, 1, 1 },
            new int[] { 3, 2, 2, 2, 3 },
            new int[] { 3, 1, 1, 1, 3 },
            new int[] { 3, 1, 1, 1, 3 },
            new int[] { 1, 1, 1, 1, 1 },
        };
    }

    /// <summary>
    /// Read-only views of the current command state, which AIRequest and CreateAICommand write.
    /// </summary>
    public AI_CMD aiCmdKind
    {
        get { return AiCmdKind; }
    }

    public int aiCmdPhase
    {
        get { return AiCmdPhase; }
    }

    public float aiCmdTimer
    {
        get { return AiCmdTimer; }
    }

    public AIActPointClass ActPts
    {
        get { return actPts; }
    }

    /// <summary>
    /// Chooses this frame's command source. If the player is under control, it forces PLCMD with
    /// PLM_CONTROL. If AI is switched off, it clears the command. Otherwise it scores the actions
    /// and builds a command from the scores.
    /// </summary>
    public void AIRequest()
    {
        // actPts is reused on every call, so it is initialised before any scoring writes into it.
        actPts.Init();

        bool allowAI = false;

        PuniStatusData pnsd = PlMgrScr.GetPuniStatus();
        bool isEab = false;
        // Touch input counts only when the touch is on and its normalised power is above
        // RUN_POW_MIN. A touch at exactly RUN_POW_MIN does not count.
        if (pnsd.IsTchOn &&
            pnsd.TchNmlPow > RUN_POW_MIN)
        {
            isEab = true;
        }

        // allowAI becomes true if any one of these holds: this is not player number 0, touch input
        // is active, or this player keeps the ball. So player 0 without the ball and without touch
        // input keeps allowAI false.
        if ((PlayerNo != 0) ||
            (isEab == true) ||
            (IsBallKeep() == true))
        {
            allowAI = true;
        }

        // Control mode needs all three conditions. This branch leaves AiCmdPhase and AiCmdTimer as
        // they were.
        if (IsControlPlayer() &&
            (this.PlEnemyFlag == true) &&
            (allowAI == true))
        {
            AiCmdKind = AI_CMD.PLCMD;
            AiCmdPlPhase = PlMovePhase.PLM_CONTROL;
        }
        else if (PlAiOff == true)
        {
            // With AI off, no scoring happens and the phase resets, but AiCmdTimer is left
            // unchanged.
            AiCmdKind = AI_CMD.NONE;
            AiCmdPhase = 0;
        }
        else
        {
            // The keeper and field players fill the same actPts through different scoring
            // routines.
            if (GetIsKeeper() == true)
            {
                CulcAIActPointGk(actPts);
            }
            else
            {
                CulcAIActPointPl(actPts);
            }

            // The scores are handed on through a delegate field rather than a direct call.
            // CreateAICommand has the matching signature.
            this.createAICommandDelegate(actPts);
        }
    }

    /// <summary>
    /// Builds the command from the highest-scoring action. Every case finishes by zeroing the phase
    /// and timer and then clamping the target x.
    /// </summary>
    private void CreateAICommand(AIActPointClass actPts)
    {
        // While aiPtsActRepeatFlag is set, the previous plAiPtsAct is kept for this one call and
        // the new scores are ignored. The flag is then cleared, so the next call uses the scores
        // again.
        if (aiPtsActRepeatFlag == false)
        {
            plAiPtsAct = actPts.GetBestAction();
        }
        else
        {
            aiPtsActRepeatFlag = false;
        }

        switch(plAiPtsAct)
        {
        // Any PtsAct value without its own case falls through to NONE.
        default:
        case AIActPointClass.PtsAct.NONE:
            AiCmdKind = AI_CMD.NONE;
            break;

        case AIActPointClass.PtsAct.SHOOT:
            {
                AiCmdKind = AI_CMD.SHOOT;

                float dif;
                // AiCmdKickCmdFlag is read here before it is set to true below, so its value from
                // the previous command decides both the kick that GetCurrentKick reports and the
                // fallback kick. When no current kick is found, the fallback is the special ground
                // shot if the flag was set and the normal ground shot if it was not. The
                // fallback's data comes from GetRequiredKickData instead of from the
                // skill-specific data.
                if(GetCurrentKick(out tKickId, AiCmdKickCmdFlag) == false)
                {
                    tKickId = AiCmdKickCmdFlag ? KICKID.K_SP_SHOOT_GRN : KICKID.K_SHOOT_GRN;
                    // shootXSet turns the kick data into the x coordinate to aim at on the goal
                    // line.
                    dif = shootXSet(GetRequiredKickData((int)tKickId));
                }
                else
                {
                    dif = shootXSet(GetKickData((int)tKickId, Param.actionSkill));
                }

                // Team 0 aims at the +ptcHEIGHT_H end and team 1 at -ptcHEIGHT_H. The vector runs
                // from this player's position to the point (dif, 0, ±ptcHEIGHT_H).
                if(PlayerTm == 0)
                {
                    AiCmdDirXZNml = new Vector3(dif, 0, FieldScr.ptcHEIGHT_H) - this._transform.position;
                }
                else
                {
                    AiCmdDirXZNml = new Vector3(dif, 0, -FieldScr.ptcHEIGHT_H) - this._transform.position;
                }

                AiCmdDirXZNml = AiCmdDirXZNml.normalized;

                // Set true for every shot and cleared only by the random roll below.
                AiCmdKickCmdFlag = true;

                // シュートを撃つときの空ぶりせずに必殺を使う率
                float rate = 0;
                // Rarity values 1 to 6 map to increasing rates. Any other value leaves the rate at
                // 0, so the roll below can never clear the flag.
                switch (Param.rarity)
                {
                    // N
                    case 1:
                        rate = 0.1f;
                        break;
                    // R
                    case 2:
                        rate = 0.2f;
                        break;
                    // S
                    case 3:
                        rate = 0.3f;
                        break;
                    // L
                    case 4:
                        rate = 0.7f;
                        break;
                    // LM
                    case 5:
                        rate = 0.8f;
                        break;
                    // LMR
                    case 6:
                        rate = 0.9f;
                        break;
                }

                // 空ぶりを試みる
                if (rate > UnityEngine.Random.Range(0f, 1f))
                {
                    AiCmdKickCmdFlag = false;
                }
            }
            break;

        case AIActPointClass.PtsAct.PASS:
            // Both branches give a zero direction and set the kick flag. Only the command kind
            // depends on whether this is the keeper.
            if (GetIsKeeper() == true)
            {
                AiCmdKind = AI_CMD.GK_KICK;
                AiCmdDirXZNml = VECTOR3_ZERO;
                AiCmdKickCmdFlag = true;
            }
            else
            {
                AiCmdKind = AI_CMD.PASS;
                AiCmdDirXZNml = VECTOR3_ZERO;
                AiCmdKickCmdFlag = true;
            }
            break;

        case AIActPointClass.PtsAct.KEEP_FORM:
            AiCmdKind = AI_CMD.KEEP_FORM;
            break;

        case AIActPointClass.PtsAct.ROB_BALL:
            AiCmdKind = AI_CMD.ROB_BALL;
            break;

        case AIActPointClass.PtsAct.DRIBBLE:
            AiCmdKind = AI_CMD.DRRIBLE;
            // Only the dribble, defence run and offence run cases compute a new AiCmdTargetPos.
            // All other cases keep whatever target was set before.
            AiCmdTargetPos = AIDribbleRunPosSet();
            break;

        case AIActPointClass.PtsAct.GK_GUARD:
            AiCmdKind = AI_CMD.GK_GUARD;
            break;

        case AIActPointClass.PtsAct.GK_JUMP:
            // The keeper jumps go through the player-command path with a specific move phase
            // instead of their own AI_CMD kinds.
            AiCmdKind = AI_CMD.PLCMD;
            AiCmdPlPhase = PlMovePhase.PLM_GK_JUMP;
            break;

        case AIActPointClass.PtsAct.GK_JUMP_R:
            AiCmdKind = AI_CMD.PLCMD;
            AiCmdPlPhase = PlMovePhase.PLM_GK_JUMP_R;
            break;

        case AIActPointClass.PtsAct.GK_JUMP_L:
            AiCmdKind = AI_CMD.PLCMD;
            AiCmdPlPhase = PlMovePhase.PLM_GK_JUMP_L;
            break;
            
        case AIActPointClass.PtsAct.GK_ROB:
            AiCmdKind = AI_CMD.GK_ROB_BALL;
            break;

        case AIActPointClass.PtsAct.GK_CATCH:
            AiCmdKind = AI_CMD.GK_CATCH;
            break;

        case AIActPointClass.PtsAct.DEFENCE_RUN:
            AiCmdKind = AI_CMD.DEFENCE_RUN;
            AiCmdTargetPos = AIDefenceRunPosSet();
            break;

        case AIActPointClass.PtsAct.OFFENCE_RUN:
            AiCmdKind = AI_CMD.OFFENCE_RUN;
            AiCmdTargetPos = AIOffenceRunPosSet();
            break;
            
        case AIActPointClass.PtsAct.TIME_WAIT:
            AiCmdKind = AI_CMD.TIME_WAIT;
            break;

        case AIActPointClass.PtsAct.GK_PK_JUMP:
            AiCmdKind = AI_CMD.GK_PK_JUMP;
            break;
            
        case AIActPointClass.PtsAct.FORM_RUN_OFF:
            AiCmdKind = AI_CMD.FORM_RUN_OFF;
            break;
            
        case AIActPointClass.PtsAct.FORM_RUN_DEF:
            AiCmdKind = AI_CMD.FORM_RUN_DEF;
            break;
            
        case AIActPointClass.PtsAct.FORM_GK:
            AiCmdKind = AI_CMD.FORM_GK;
            break;

        case AIActPointClass.PtsAct.TRN_ROB_BALL:
            AiCmdKind = AI_CMD.TRN_ROB_BALL;
            break;

        case AIActPointClass.PtsAct.TRN_DEFRUN:
            AiCmdKind = AI_CMD.TRN_DEFRUN;
            break;


        case AIActPointClass.PtsAct.GRD_CROSS:
            AiCmdKind = AI_CMD.GRD_CROSS;
            break;
        }

        // Resetting here means every newly chosen command starts at phase 0 with a zeroed timer.
        AiCmdPhase = 0;
        AiCmdTimer = 0.0f;

        // The clamp applies to any stored target, including one left from an earlier command.
        // Values past ±29 snap to ±28, while values between 28 and 29 are left as they are. For
        // example, 29.5 becomes 28 and 28.5 stays 28.5.
        if (AiCmdTargetPos.x > 29.0f)
        {
            AiCmdTargetPos.x = 28.0f;
        }

        if (AiCmdTargetPos.x < -29.0f)
        {
            AiCmdTargetPos.x = -28.0f;
        }
    }

    // ドリブル時の惑星型ラン移動座標決定
    private Vector3 AIDribbleRunPosSet()
    {
        // Picks a point 10 units from the player. Its heading depends on the grid cell and team,
        // then gets random jitter, then is turned away from any opponent close ahead.
        Vector3 selfPos = this._transform.position;
        GridPoint tGridPart = gridPos;

        bool jitterFlag = true;
        // The z offset here is overwritten at the end. Only pos.y, the player's own height,
        // survives from this line.
        Vector3 pos = selfPos + new Vector3(0.0f, 0.0f, PlayerTm == 0 ? 10.0f : -10.0f);
        // Headings are in degrees from +z toward +x, because x uses Sin and z uses Cos. So 0 means
        // +z, 90 means +x and 180 means -z.
        float runDir = PlayerTm == 0 ? 0 : 180;

        // In grid row 0 the heading is fixed with no jitter. Columns 0-1 head toward +x (90, or 45
        // when iz is not 0), column 2 heads straight ahead, and columns 3-4 head toward -x (270 or
        // 315). For team 1 each heading is turned by 180.
        if (tGridPart.z == 0)
        {
            jitterFlag = false;
            switch (tGridPart.x)
            {
                case 0:
                case 1:
                    if (tGridPart.iz == 0)
                    {
                        runDir = PlayerTm == 0 ? 90 : 270;
                    }
                    else
                    {
                        runDir = PlayerTm == 0 ? 45 : 225;
                    }
                    break;

                case 2:
                    runDir = PlayerTm == 0 ? 0 : 180;
                    break;

                case 3:
                case 4:
                    if (tGridPart.iz == 0)
                    {
                        runDir = PlayerTm == 0 ? 270 : 90;
                    }

                    else
                    {
                        runDir = PlayerTm == 0 ? 315 : 135;
                    }
                    break;
            }
        }
        else if (tGridPart.z == 1)
        {
            // In row 1 every column runs straight toward the opponent's end.
            runDir = PlayerTm == 0 ? 0 : 180;
        }
        else
        {
            // In later rows the edge columns run straight. Inner columns angle 30 degrees toward
            // -x when the player is at x < 0 and toward +x otherwise. For example, 330 gives an
            // offset of about (-5, +8.66).
            if (tGridPart.x == 0 || tGridPart.x == 4)
            {
                runDir = PlayerTm == 0 ? 0 : 180;
            }
            else if (selfPos.x < 0)
            {
                runDir = PlayerTm == 0 ? 330 : 210;
            }
            else
            {
                runDir = PlayerTm == 0 ? 30 : 150;
            }
        }

        if (jitterFlag)
        {
            // Adds up to ±15 degrees, so two calls in the same state usually return different
            // points.
            runDir += Random.Range(-15.0f, 15.0f);
        }


        // For example, runDir 45 from (0, 0, 0) gives about (7.07, 0, 7.07).
        pos.x = Mathf.Sin(runDir * Mathf.Deg2Rad) * 10 + selfPos.x;
        pos.z = Mathf.Cos(runDir *Mathf.Deg2Rad) * 10 + selfPos.z;

        // 走る方向に敵がいたら避ける方向を決める
        for(int i=1; i<PlayerManagerScript.TEAM_PLAYER_NUM; i++)
        {
            // Starts at index 1, so index 0 of the opponent team is never checked. Only opponents
            // closer than 5 units are considered.
            if (ToOPlDistXZ[TargetTm, i] < 5)
            {
                Vector3 vec = ToOPlDirXZNml[TargetTm, i];
                // Atan2(x, z) gives the opponent's bearing in the same convention as runDir.
                // Negative results are moved into 0-360.
                float ang = Mathf.Atan2(vec.x, vec.z) * Mathf.Rad2Deg;
                if (ang < 0.0f)
                {
                    ang += 360.0f;
                }
                ang %= 360;
                ang -= runDir;
                // An opponent within 45 degrees of the heading turns it 45 degrees away from that
                // side, plus jitter. For example, runDir 0 and a bearing of 20 give runDir -45 + 0
                // = -25 before jitter. Each avoidance changes runDir, so later opponents are
                // tested against the new heading.
                if (ang > -45 && ang < 45)
                {
                    if (ang < 0)
                    {
                        runDir += 45;
                    }
                    else
                    {
                        runDir -= 45;
                    }
                    runDir += UnityEngine.Random.Range(-15.0f, 15.0f);
                    if (runDir > 360)
                    {
                        runDir -= 360;
                    }
                    // C# % keeps the sign, so a negative runDir stays negative. Sin and Cos give
                    // the same result as for the matching positive angle.
                    runDir %= 360;
                    pos.x = Mathf.Sin(runDir * Mathf.Deg2Rad) * 10 + selfPos.x;
                    pos.z = Mathf.Cos(runDir * Mathf.Deg2Rad) * 10 + selfPos.z;
                }
            }
        }

        return pos;
    }

    // ディフェンシブラン　移動先座標決定のルーチン
    private Vector3 AIDefenceRunPosSet()
    {
        // Returns a target for a defensive run. Supervisor orders are checked first. If none
        // applies, the routine handles the case where the ball is on this team's own side and the
        // player is behind it. Otherwise it may use the opponent nearest to this player among
        // those facing the ball, or it returns the base position.
        Vector3 selfPos = this._transform.position;
        PlayerScript targetScr = PlMgrScr.GetBallKeepPlayerScr();
        int targetNo = PlMgrScr.GetBallKeepPlayer();
        BallScript tBlScr = PlMgrScr.GetPlBallScr();
        Vector3 blPos = tBlScr._transform.position;
        GridPoint tGridPart = gridPos;


        PlayerScript plScr;

        // Every path starts from mBasePostion, so any coordinate a branch doesn't set stays at the
        // base value.
        Vector3 pos = this.mBasePostion;

        // Each order returns straight away only when its conditions hold. OVERLAP for players
        // other than LB/RB, and DF_LINE orders with |z| at or below DF_LINE_RANGE, fall through to
        // the checks below.
        if(supervisionScr != null)
        {
            if(supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.FORMATION_FRONT)
            {
                // FRONT and BACK put z at ±35 with up to ±3 of noise. The sign is flipped for team
                // 1.
                float z = (PlayerTm == 0 ? 35 : -35) + Random.Range(-3.0f, 3.0f);
                pos.z = z;
                return pos;
            }
            else if (supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.FORMATION_BACK)
            {
                float z = (PlayerTm == 0 ? -35 : 35) + Random.Range(-3.0f, 3.0f);
                pos.z = z;
                return pos;
            }
            else if (supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.FORMATION_WIDE)
            {
                // Spreads the base x by 1.6 and keeps it within the pitch half-width. For example,
                // x = 10 becomes 16, and x = -30 becomes -48, which is then limited to
                // -ptcWIDTH_H.
                float x = pos.x * 1.6f;
                if(x < -FieldScr.ptcWIDTH_H)
                {
                    x = -FieldScr.ptcWIDTH_H;
                }
                if(x > FieldScr.ptcWIDTH_H)
                {
                    x = FieldScr.ptcWIDTH_H;
                }
                pos.x = x;
                return pos;
            }
            else if (supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.OVERLAP)
            {
                if(PlayerCt == CATEGORY.LB ||
                    PlayerCt == CATEGORY.RB)
                {
                    float z = (PlayerTm == 0 ? 35 : -35) + Random.Range(-3.0f, 3.0f);
                    pos.z = z;
                    return pos;
                }
            }

            else if (supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.DF_LINE_FRONT)
            {
                float z = Mathf.Abs(pos.z);
                if (z > DF_LINE_RANGE)
                {
                    // Moves the base z 10 units toward the opponent end for FRONT, or toward the
                    // team's own end for BACK.
                    z = pos.z + (PlayerTm == 0 ? 10 : -10);
                    pos.z = z;
                    return pos;
                }
            }
            else if (supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.DF_LINE_BACK)
            {
                float z = Mathf.Abs(pos.z);
                if (z > DF_LINE_RANGE)
                {
                    z = pos.z + (PlayerTm == 0 ? -10 : 10);
                    pos.z = z;
                    return pos;
                }
            }

        }

        // ゴールラインを割ってるときの処理(ディフェンシブ専用)
        // 自分が味方ゴールラインを割っていてかつ、ボールがゴールラインを割っていない
        if (PlayerTm == 0 && selfPos.z < blPos.z && blPos.z < 0f)
        {
            // This branch applies to team 0 when the player is at a lower z than the ball and the
            // ball is at z < 0. The target is 10 units from the ball toward a point at z = -47.25
            // whose x varies within ±3.
            Vector3 blsp = new Vector3(Random.Range(-3.0f, 3.0f), 0.0f, -47.25f);
            blsp = (blsp - blPos).normalized;

            pos.x = blsp.x * 10 + blPos.x;
            pos.z = blsp.z * 10 + blPos.z;

            return pos;
        }
        // 自分が味方ゴールラインを割っていてかつ、ボールがゴールラインを割ってない
        else if (PlayerTm == 1 && selfPos.z > blPos.z && blPos.z > 0f)
        {
            // The mirrored case for team 1 aims toward GOAL_LINE instead of a fixed z.
            Vector3 blsp = new Vector3(Random.Range(-3.0f, 3.0f), 0.0f, GOAL_LINE);
            blsp = (blsp - blPos).normalized;

            pos.x = blsp.x * 10 + blPos.x;
            pos.z = blsp.z * 10 + blPos.z;

            return pos;
        }

        // 基本座標にボールに一番近い敵と自分の間にいてチャージしそうだったら避ける
        if (targetScr != null && tGridPart.z > 1)
        {
            float ad = 9999;
            int index = 0;

            //　相手チームのプレイヤーをチェック
            for (int i = 1; i < 10; i++)
            {
                //　ボール保持者はすべてAIなのでとばす
                if (targetNo == i)
                {
                    continue;
                }

                //　ボール保持者以外
                plScr = PlMgrScr.GetPlayerScr(TargetTm, i);
                if (plScr == null) continue;


                Vector3 vec = (blPos - plScr._transform.position).normalized;

                float dif = Mathf.Atan2(vec.x, vec.z) * Mathf.Rad2Deg;  // 視線方向
                if (dif < 0)
                {
                    dif += 360;
                }

                // DeltaAngle gives the signed shortest difference in the range -180 to 180, so the
                // ±60 test works across the 0/360 seam.
                dif = Mathf.DeltaAngle(targetScr.plChrDirAngYD, dif);

                if (dif > -60f && dif < 60)
                {
                    if (ad > ToOPlDistXZ[TargetTm, i])
                    {
                        index = i;
                        ad = ToOPlDistXZ[TargetTm, i];
                    }
                }
            }


            // ターゲットがいなかった場合はディフェンス専用の座標取得方法
            if (index == 0)
            {
                // The fallback target is 10 units from the ball toward this team's own end: -z for
                // team 0 and +z for team 1.
                float runDir = PlayerTm == 0 ? 180 : 0;

                pos.x = Mathf.Sin(runDir * Mathf.Deg2Rad) * 10 + blPos.x;
                pos.z = Mathf.Cos(runDir * Mathf.Deg2Rad) * 10 + blPos.z;
                return pos;
            }

            plScr = PlMgrScr.GetPlayerScr(TargetTm, index);

            bool jurgeFlag = false;

            // 距離判定
            for (int i = 1; i < 10; i++)
            {
                if (ad > plScr.ToOPlDistXZ[PlayerTm, i])
                {
                    jurgeFlag = true;
                    break;
                }
            }


            if (jurgeFlag == false)
            {
                // Otherwise the target is 10 units from the ball in the direction of that
                // opponent.
                Vector3 dir = (plScr._transform.position - blPos).normalized;

                pos.x = dir.x * 10 + blPos.x;
                pos.z = dir.z * 10 + blPos.z;
            }
        }

        return pos;
    }
}
