/*
 * Decides which of a player's equipped action skills may fire and hands the chosen one to the
 * auto-invocation and effect code of the PlayerScript partial class. ActionSkillCheck walks
 * Param.actionSkillList alongside actionSkillLvList. It filters each skill by countdown timers,
 * stamina, set-piece checks and skillOnCheck, and records passing skills in
 * actionSkillInvocationList. Param.actionSkill and Param.actionSkillLevel are a shared working
 * slot: the loop and the helpers overwrite them per skill, and at the end the check sets them to
 * the first skill fired, or 0. autoInvocationCheck then goes through actionSkillInvocationList via
 * ActionSkillInvocationCheck, using ActionSkillInvocationCheckedList so each slot is offered once
 * until that list is cleared; field-geometry tests on the ball's trace point, shot x-aim selection
 * and setters that switch the AI command state sit alongside.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Soccer.Common;
using UnityEngine.Assertions;
using System.Linq;

//選手スクリプト
public partial class PlayerScript : MonoBehaviour
{

    /// <summary>
    /// Returns true when the ball's trace point lies in the goal mouth: x strictly between -8 and
    /// 8, and z between -54 and -47.25 for team 0, or between GOAL_LINE and 54 for team 1. A trace
    /// point of (3, 0, -50) counts for team 0, while (9, 0, -50) does not.
    /// </summary>
    bool goalPosCheck()
    {
        bool ret = false;
        BallScript bscr = PlMgrScr.GetPlBallScr();
        Vector3 tPos = bscr.GetTracePos();

        //x軸方向はゴールの範囲に入ったらOK
        if (tPos.x > -8.0f && tPos.x < 8.0f)
        {
            if (PlayerTm == 0)
            {
                if (tPos.z < -47.25f && tPos.z > -54.0f)
                {//z軸方向は2)と同じ範囲内でOK
                    ret = true;
                }
            }
            else
            {
                if (tPos.z > GOAL_LINE && tPos.z < 54.0f)
                {//z軸方向は2)と同じ範囲内でOK
                    ret = true;
                }
            }
        }
        return (ret);
    }
	
	/// <summary>
	/// Reports whether a cross is worth chasing. The ball's trace point must be in the goal box or
	/// the penalty area and within the 37.5 z band at that end, and the player's run must take
	/// between 1.2 and 1.5 s longer than the ball's flight.
	/// </summary>
	bool centeringDistCheck()
	{
		bool ret = false;
		BallScript bscr = PlMgrScr.GetPlBallScr();
		Vector3 tPos = bscr.GetTracePos();
        
        // Both tests must fail to bail out, so a point in either the goal box (InGoalBallCheck) or
        // the penalty area (IsPenaltyArea for PlayerTm) passes.
        if(!InGoalBallCheck(tPos) && !FieldScr.IsPenaltyArea(PlayerTm, tPos))
        {
            return false;   // ゴールエリア近辺ではないので false
        }
		
        if(PlayerTm == 0 && tPos.z > -37.5f)
        {
            return false;   //　自チームは敵ゴールラインから十分遠い場合 false
        }

        if(PlayerTm == 1 && tPos.z < 37.5f)
        {
            return false;   //　敵チームは敵ゴールラインから十分遠い場合 false
        }
        
		Vector3 pPos = _transform.position;
        pPos.y = 0.0f;

        // The y component is zeroed so bSpeed below is the ball's horizontal speed only.
        Vector3 bVec = bscr.ballRigidbody.velocity;
        bVec.y = 0.0f;
        
		float bSpeed = bVec.magnitude;
		// Flight time is the distance from player to trace point divided by horizontal ball speed.
		// A motionless ball gives an infinite or NaN time, and neither lands in the 1.2 to 1.5 s
		// window.
		float ballFlyTime = (tPos - pPos).magnitude / bSpeed;//ボールの飛行時間

        //選手の移動時間を考慮する
        float playerMoveTime = ToTBallDistXZ / GetMaxSpeed();

        //差分が時間以上であればOk
        float deltaTime = playerMoveTime - ballFlyTime;
        // The player must need more than 1.2 s beyond the ball's flight time, but less than
        // 1.5 s, for a cross to be worth handling here.
        if(deltaTime > 1.2f && deltaTime < 1.5f)
        {
            // Worked example: a run of 20 units at max speed 8 takes 2.5 s and a ball 13 units
            // away at speed 10 takes 1.3 s, so deltaTime is 1.2, which is not above 1.2, and the
            // result stays false. A 1.25 s flight gives 1.25 and true.
            ret = true;
        }
        return (ret);
	}

    /// <summary>
    /// Narrower box than goalPosCheck: x within ±6 inclusive, and z between -50 and -47.25 for team
    /// 0, or between GOAL_LINE and 50 for team 1, with exclusive z bounds.
    /// </summary>
    bool InGoalBallCheck(Vector3 ballTPos)
    { 
        bool ret = false;

        if(ballTPos.x >= -6.0f && ballTPos.x <= 6.0f)
        {
            if(PlayerTm == 0)
            {
                if(ballTPos.z < -47.25f && ballTPos.z > -50.0f)
                {
                    ret = true;
                }
            }
            else
            {
                if(ballTPos.z > GOAL_LINE && ballTPos.z < 50.0f)
                {
                    ret = true;
                }
            }
        }

        return (ret);
    }

    /// <summary>
    /// Tests the strip in front of the goal line: x within ±10 inclusive, and z between -47.25 and
    /// -42 for team 0, or between 42 and GOAL_LINE for team 1. For team 0 this band does not
    /// overlap InGoalBallCheck's band.
    /// </summary>
    bool InGoalAreaBallCheck(Vector3 ballTPos)
    {
        bool ret = false;

        if(ballTPos.x >= -10.0f && ballTPos.x <= 10.0f)
        {
            if(PlayerTm == 0)
            {
                if(ballTPos.z > -47.25f && ballTPos.z < -42.0f)
                {
                    ret = true;
                }
            }
            else
            {
                if(ballTPos.z < GOAL_LINE && ballTPos.z > 42.0f)
                {
                    ret = true;
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Returns true only when someone holds the ball, that holder is on TargetTm, and the cached XZ
    /// distance ToOPlDistXZ[team, number] to the holder is below 3 units. With no holder it returns
    /// false.
    /// </summary>
    bool emDribbleGoalCheck()
    {
		bool isKeeperNear = false;
        
        PlayerScript player = PlMgrScr.GetBallKeepPlayerScr();
        if (player != null && TargetTm == player.PlayerTm && ToOPlDistXZ[TargetTm, player.PlayerNo] < 3.0f)
        {
			isKeeperNear = true;
        }
  
		return (isKeeperNear);
    }

    // シューズの角度選択処理
    float shootXSet()
    {
        // The default aim is a uniform x between -6 and 6.
        float targetPX = UnityEngine.Random.Range(-6.0f, 6.0f);

        // Half the time a rarity 1 player takes a wider aim on the side of the pitch it stands on:
        // negative x picks between -11 and -7, otherwise between 7 and 11.
        if (Param.rarity == 1 && UnityEngine.Random.Range(0.0f, 1.0f) < 0.5f)
        {
            if(_transform.position.x < 0.0f)
            {
                targetPX = UnityEngine.Random.Range(-7.0f, -11.0f);
            }
            else
            {
                targetPX = UnityEngine.Random.Range(7.0f, 11.0f);
            }
        }

        return targetPX;
    }

    // シューズの角度選択処理
    float shootXSet(GameKickDataModelAbstract.Param kData)
    {
        // Chooses the target x from the XAim_corners bit flags. Bit 1 sets the flag named left,
        // bit 2 the one named right, bit 4 enables a dominant-foot flip, and bit 8 enables the
        // penalty-area rule, which counts only while isOppPnArea is true.
        float targetPX = 0.0f;
        int dir = 0;

        // レア度に応じて角度が変化
        if (Param.rarity == 1 && UnityEngine.Random.Range(0.0f, 1.0f) < 0.5f)
        {
            // This is the same rarity 1 shortcut as the parameterless overload, and it returns
            // before any kick data is read.
            if (_transform.position.x < 0.0f)
            {
                return UnityEngine.Random.Range(-7.0f, -11.0f);
            }
            else
            {
                return UnityEngine.Random.Range(7.0f, 11.0f);
            }
        }

        bool isDirLeft = (kData.XAim_corners & 1) == 1;
        bool isDirRight = (kData.XAim_corners & 2) == 2;
        bool isDirRandom = (kData.XAim_corners & 4) == 4;
        bool isPntArea = (isOppPnArea) && (kData.XAim_corners & 8) == 8;

        // With neither side bit set, the kick data is ignored and the plain ±6 range is used.
        if(!isDirLeft && !isDirRight)
        {
            return UnityEngine.Random.Range(-6.0f, 6.0f);
        }
        
        // dir is 1 when only bit 2 is set and 0 when only bit 1 is set. With both bits set, the
        // penalty rule picks by the player's x sign; otherwise Random.Range(0, 2) picks 0 or 1,
        // because the int upper bound is exclusive.
        if (!isDirLeft) dir = 1;
        else if(!isDirRight) dir = 0;
        // ペナルティエリア関係アイコンは優先的に相手ペナルティエリアへ向くように調整
        else if(isPntArea) dir = (_transform.position.x < 0.0f) ? 0 : 1;
        else dir = UnityEngine.Random.Range(0, 2);

        // Bit 4 without the penalty rule flips dir for a dominantFoot of 2: Abs(0 - 1) is 1 and
        // Abs(1 - 1) is 0.
        if ((!isPntArea) && isDirRandom)
        {
            if (Param.dominantFoot == 2) dir = Mathf.Abs(dir - 1);
        }

        // The cases fall through with goto, so a rarity adds its own width and every width above
        // it. Rarity 1 adds XAim_w_1 to XAim_w_5, rarity 4 adds XAim_w_4 and XAim_w_5, and any
        // other rarity adds nothing.
        switch (Param.rarity)
        {
            case 1: targetPX += kData.XAim_w_1; goto case 2;
            case 2: targetPX += kData.XAim_w_2; goto case 3;
            case 3: targetPX += kData.XAim_w_3; goto case 4;
            case 4: targetPX += kData.XAim_w_4; goto case 5;
            case 5: targetPX += kData.XAim_w_5; break;
        }
        
        // The base offset is the goal half width scaled by XAim_pos, minus the goal midpoint x.
        // For example, a half width of 4, XAim_pos 0.5 and midpoint x 0 give 2; dir 1 turns that
        // into -2, and a spread of 1 times a random factor of 0.5 moves it to -1.5.
        float halfWidth = Singleton<FieldScript>.I.ptcGOAL_HALF_WIDTH * kData.XAim_pos - Singleton<FieldScript>.I.ptcGOAL_MIDP.x;
        if (dir == 1) halfWidth = -halfWidth;

        halfWidth += targetPX * UnityEngine.Random.Range(-1.0f, 1.0f);

        // Team 1's result is mirrored, except under the penalty rule, where dir was already taken
        // from the player's own x.
        if (!isPntArea && PlayerTm == 1) halfWidth *= -1.0f;

        return halfWidth;
    }

    //自分フォーム      
    void calcAIKind01GK(AIActPointClass actPts)
    {
        actPts.pts_formGK++;
    }

    //** AI用
    /** 試合中の待機処理コマンド命令 */
    public void SetAICmd_WaitInGame()
    {
        //** AI用のコマンドに変更
        AiCmdKind = AI_CMD.WAIT_IN_GAME;
        AiCmdPlPhase = PlMovePhase.PLM_WAIT_IN_GAME;
        // Every command setter resets AiCmdPhase and AiCmdTimer to zero after choosing the kind,
        // so the phase counter and timer of the new command start from zero.
        AiCmdPhase = 0;
        AiCmdTimer = 0.0f;
    }

    /** スローイン時の処理コマンド命令 */
    public void SetAICmd_ThrowIn()
    {
        //** AI用のコマンドに変更
        AiCmdKind = AI_CMD.PLCMD;
        AiCmdPlPhase = PlMovePhase.PLM_THROWIN;
        AiCmdPhase = 0;
        AiCmdTimer = 0.0f;
    }

    /** ペナルティキック時の処理コマンド命令 */
    public void SetAICmd_PenaltyKick()
    {
        //** AI用のコマンドに変更
        AiCmdKind = AI_CMD.PLCMD;
        AiCmdPlPhase = PlMovePhase.PLM_PENALTY_KICK;
        AiCmdPhase = 0;
        AiCmdTimer = 0.0f;
    }

    /** 直接フリーキック時の処理コマンド命令 */
    public void SetAICmd_FreeKick()
    {
        //** AI用のコマンドに変更
        AiCmdKind = AI_CMD.PLCMD;
        AiCmdPlPhase = PlMovePhase.PLM_FREE_KICK;
        AiCmdPhase = 0;
        AiCmdTimer = 0.0f;
    }

    /** ゴールキック */
    public void SetAICmd_GoalKick()
    {
        AiCmdKind = AI_CMD.PLCMD;
        AiCmdPlPhase = PlMovePhase.PLM_GOAL_KICK;
        AiCmdPhase = 0;
        AiCmdTimer = 0.0f;
    }

    /** モーションデモ */
    public void SetAICmd_MotionDemo(float rotY = 0.0f)
    {
        AiCmdKind = AI_CMD.PLCMD;
        AiCmdPlPhase = PlMovePhase.PLM_MOTION_DEMO;
        AiCmdPhase = 0;
        AiCmdTimer = 0.0f;
        // The demo rotation is stored alongside the command; rotY defaults to 0.
        demoRotY = rotY;
    }

    /** コーナーキック時の処理コマンド命令 */
    public void SetAICmd_CornerKick()
    {
        //** AI用のコマンドに変更
        AiCmdKind = AI_CMD.PLCMD;
        AiCmdPlPhase = PlMovePhase.PLM_CORNER_KICK;
        AiCmdPhase = 0;
        AiCmdTimer = 0.0f;
    }

    /** キックオフ時に蹴るかどうかの処理 */
    public void SetAICmd_KickOff()
    {
        AiCmdKind = AI_CMD.PLCMD;
        AiCmdPlPhase = PlMovePhase.PLM_KICK_OFF_KICK;
        AiCmdPhase = 0;
        AiCmdTimer = 0.0f;
    }

    /// <summary>
    /// Unlike the other setters, this one leaves AiCmdPlPhase as it was and only switches the kind
    /// to TR_BALL.
    /// </summary>
    public void SetAICmd_TrBall()
    {
        AiCmdKind = AI_CMD.TR_BALL;
        AiCmdPhase = 0;
        AiCmdTimer = 0.0f;
    }

    public void SetAIKind(int kind)
    {
        PlAIKind = kind;
    }

    public void SetAIType(int type)
    {
        PlAIType = type;
    }

    //再生画面でのシュート
    public void SetAICmd_ReplayShootKick()
    {
        //** AI用のコマンドに変更
        AiCmdKind = AI_CMD.PLCMD;
        AiCmdPlPhase = PlMovePhase.PLM_REP_SHOOT_KICK;
        AiCmdPhase = 0;
        AiCmdTimer = 0.0f;
    }

    //** AI用関数
    public void SetTrnBasePosSet(Vector3 basePos)
    {
        // Sets the flag together with the position; nothing here clears it.
        AiBasePosFlag = true;
        AiBasePos = basePos;
    }

    //** AI用のコマンドに変更
    public void SetAICmd_OneTwoPassRcv()
    {
        AiCmdKind = AI_CMD.PLCMD;
        // The one-two pass receive reuses the PLM_EXTRA_SKILL phase.
        AiCmdPlPhase = PlMovePhase.PLM_EXTRA_SKILL;
        AiCmdPhase = 0;
        AiCmdTimer = 0.0f;
    }

    /// <summary>
    /// アクションスキルシュートエリア判定
    /// </summary>
    /// <returns></returns>
    public bool IsActionSkillShootArea()
    {
        if (!IsBallKeep()) return false;    // ボールキープしていない場合は、falseを返す

        // Scans equipped skills in list order and returns true at the first that qualifies. Ids
        // missing from ActionSkills are skipped, and only skill 191 or omen categories 1 and 9
        // count; skill 191 also needs PlIsShootArea. A non-zero PlayerGridArea must pass the grid
        // check, and stamina must cover the cost at that skill's level.
        for (int i = 0, iEnd = Param.actionSkillList.Count; i < iEnd; ++i)
        {
            if (!GameMgrScr.ActionSkills.ContainsKey(Param.actionSkillList[i])) continue;
            var skill = GameMgrScr.ActionSkills[Param.actionSkillList[i]];
            if (skill.Id != 191 && skill.OmenEffectCategoryId != 1 && skill.OmenEffectCategoryId != 9) continue;
            if (skill.Id == 191 && !PlIsShootArea()) continue;  // ナブナブブリッツはシュートエリア内のみ発動する
            int invocationTm = 0;
            int invocationNo = 0;
            if (skill.PlayerGridArea == 0 || !skillOnCheck_playerGridArea(skill.PlayerGridArea, 0, ref invocationTm, ref invocationNo)) continue;    // グリッドエリア条件
            // actionSkillLvList is indexed in step with actionSkillList, so it must hold at least
            // as many entries.
            if (mStamina.CurrStamina < skill.SubStaminaByLevel[Param.actionSkillLvList[i]]) continue;
            return true;
        }
        return false;
    }

    /// <summary>
    /// アクションスキルパスエリア判定
    /// </summary>
    /// <returns></returns>
    public bool IsActionSkillPassArea()
    {
        // Same filter as IsActionSkillShootArea but for omen category 3, and without the ball-keep
        // requirement.
        for (int i = 0, iEnd = Param.actionSkillList.Count; i < iEnd; ++i)
        {
            if (!GameMgrScr.ActionSkills.ContainsKey(Param.actionSkillList[i])) continue;
            var skill = GameMgrScr.ActionSkills[Param.actionSkillList[i]];
            if (skill.OmenEffectCategoryId != 3) continue;
            int invocationTm = 0;
            int invocationNo = 0;
            if (skill.PlayerGridArea == 0 || !skillOnCheck_playerGridArea(skill.PlayerGridArea, 0, ref invocationTm, ref invocationNo)) continue;    // グリッドエリア条件
            if (mStamina.CurrStamina < skill.SubStaminaByLevel[Param.actionSkillLvList[i]]) continue;
            // ロングパスアイコンの場合は、方向を確認する
            // アイコンから取得パスアロー情報情報を元に判定
            var param = GetPassArrowParam(Param.actionSkillList[i]);
            // A skill with pass-arrow data needs a teammate roughly along the arrow. A skill
            // without it qualifies only while actPts.pts_pass is non-zero.
            if (param != null)
            {
                bool hasDir = IsActionSkillPassDir(param.arrowAngle);
                if (!hasDir) continue;
            }
            // 自動パスリターンは確率が無いのでそのまま
            else if (actPts.pts_pass == 0.0f) continue;
            return true;
        }
        return false;
    }

    /// <summary>
    /// アクションスキルパスの方向判定 
    /// </summary>
    /// <param name="angle">アローの向き</param>
    /// <returns></returns>
    public bool IsActionSkillPassDir(float angle)
    {
        // ロングパスに表示する矢印の向きから、ベクトルを算出する
        float cv = angle * Mathf.Deg2Rad;
        // The angle is in degrees, measured from +z toward +x: 0 gives (0,0,1), 90 gives (1,0,0)
        // and 180 gives (0,0,-1).
        Vector3 arrowDir = new Vector3(Mathf.Sin(cv), 0, Mathf.Cos(cv)).normalized;
        return IsActionSkillPassDir(arrowDir);
    }

    /// <summary>
    /// アクションスキルパスの方向判定 
    /// </summary>
    /// <param name="dir"></param>
    /// <returns></returns>
    public bool IsActionSkillPassDir(Vector3 dir)
    {
        // Compares dir with the cached XZ direction to each of the team's 11 slots, skipping self
        // and empty slots. It returns true for the first within SKILL_PASS_DIR degrees; for
        // example, a dot product of 0.9 is about 25.8 degrees.
        for (int i = 0; i < 11; ++i)
        {
            if (i == PlayerNo) continue;
            var pl = PlMgrScr.GetPlayerScr(PlayerTm, i);

            if (pl == null) continue;

            float dirDot = Vector3.Dot(dir, toOPlDirXZNml[PlayerTm, i]);
            float resultAngle = Mathf.Acos(dirDot) * Mathf.Rad2Deg;

            if (resultAngle < SKILL_PASS_DIR) return true;
        }
        return false;
    }

    /// <summary>
    /// アクションスキルが対象操作かどうかの判定
    /// </summary>
    /// <returns></returns>
    public bool IsActionSkillCornerKick()
    {
        // Returns true if any equipped skill found in ActionSkills has one of the six listed ids;
        // list order does not matter.
        for (int i = 0, iEnd = Param.actionSkillList.Count; i < iEnd; ++i)
        {
            if (!GameMgrScr.ActionSkills.ContainsKey(Param.actionSkillList[i])) continue;
            var skill = GameMgrScr.ActionSkills[Param.actionSkillList[i]];
            switch( skill.Id )
            { 
            case 121: case 122: case 123:    // 左回転、右回転、不規則変化
            case 314: case 315: case 316:    // 右キック、左キック、両眼時
                return true;
            default:
                break;
            }
        }
        return false;
    }

    /**
     * アクションスキルのパッシブスキルのバッファデータをセットする
     * @param   actionIndex アクションスキルデータ名配列の添え字
     * @param   dataIndex   バッファデータの添え字
     */
    public void SetActionParamBufData(int actionIndex, int dataIndex)
    {
        // Copies buff entry 0 or 1 of passiveSkillDataList[actionIndex] into
        // actionParamBufData[actionIndex][dataIndex]. Any other dataIndex returns without writing.
        PARAM_BUF_NO name = PARAM_BUF_NO.NON;
        PASSIVE_CALK_TYPE calkType = PASSIVE_CALK_TYPE.ADD;
        float val = 0.0f;
        float sec = 0.0f;
        switch (dataIndex)
        {
            case 0:
                name = (PARAM_BUF_NO)passiveSkillDataList[actionIndex].Name0;
                calkType = (PASSIVE_CALK_TYPE)passiveSkillDataList[actionIndex].CalkType0;
                val = passiveSkillDataList[actionIndex].Val0;
                sec = passiveSkillDataList[actionIndex].Time0;
                break;

            case 1:
                name = (PARAM_BUF_NO)passiveSkillDataList[actionIndex].Name1;
                calkType = (PASSIVE_CALK_TYPE)passiveSkillDataList[actionIndex].CalkType1;
                val = passiveSkillDataList[actionIndex].Val1;
                sec = passiveSkillDataList[actionIndex].Time1;
                break;

            default:
                return;
        }

        actionParamBufData[actionIndex][dataIndex].name = name;               // パラメータ名
        actionParamBufData[actionIndex][dataIndex].type = calkType;           // 加算減算
        // The table value is divided by 100, so 15 is stored as 0.15.
        actionParamBufData[actionIndex][dataIndex].val = val / 100.0f;        // 補正値
        // テーブルの時間に設定, 時間値が0以下の場合は永久とする
        if (sec <= 0.0f)
        {
            // 永続
            actionParamBufData[actionIndex][dataIndex].time = PARAM_BUF_TIME_INFINITY;
        }
        else
        {
            actionParamBufData[actionIndex][dataIndex].time = sec;
        }
    }

    /**
     * アクションスキルパッシブスキルのバッファデータを更新
     * バッファを適応させたい時はtrueにする。
     */
    public void InitActionParam()
    {
        // ロード後の処理を行う
        InitPassiveParamFlag = true;

        // パッシブスキルデータリストを作る
        actionSkillDataList = new ActionSkillDataModel.Param[5];
        // actionSkillDataList has five slots indexed like actionSkillList, so the list must hold
        // at most five entries. Slots for ids of 0 or below, or for ids missing from
        // ActionSkillsData, are not filled from the table.
        for (int i = Param.actionSkillList.Count, ix = 0; ix < i; ix++)
        {
            // スキル未設定の場合は次へ
            if (Param.actionSkillList[ix] <= 0)
            {
                continue;
            }

            // 値の存在チェック。TryGetValueは値をstoreに放り込む
            if (!Singleton<GameManagerScript>.I.ActionSkillsData.TryGetValue(Param.actionSkillList[ix], out this.actionSkillDataList[ix]))
            {
                // 存在しない場合は次へ
                continue;
            }
        }

        // Each of the five skill slots gets five fresh ParamBufData entries; SetActionParamBufData
        // writes indices 0 and 1 of these.
        actionParamBufData = new ParamBufData[5][];
        for (int j = 0 ; j < 5 ; j++)
        {
            // actionParamBufData に5つ分の ParamBufData を持たせる
            actionParamBufData[j] = new ParamBufData[5];
            for (int k = 0; k < 5; k++)
            {
                actionParamBufData[j][k] = new ParamBufData();
            }
        }
    }

    /** パッシブスキルのバッファの時間を0にする */
    public void EndActionParamBufData(int actionIndex, int dataIndex)
    {
        // 時間を0にするだけ
        actionParamBufData[actionIndex][dataIndex].time = 0;
    }

    /** 各アクションスキルの発動ボイスの再生を行う */
    private void skillVoiceSet(SKILL_VOICE voiceNo, bool noCkInPlay=false , float delayTime = 0.0f)
    {
       // Only four voice ids do anything here, and each forwards this player to a GameMgrScr
       // condition setter. noCkInPlay and delayTime reach only the skill-name case, and other ids
       // do nothing.
       switch (voiceNo)
        {
            case SKILL_VOICE.vic_dribble0000:
                GameMgrScr.SetRealCondition_SklDribble(this);    // 他選手降格判定のドリブルリアクション条件
                break;

            case SKILL_VOICE.vic_defense0000:
                GameMgrScr.SetRealCondition_TklChg(this);    // 他選手降格判定のタックル条件
                break;

            case SKILL_VOICE.vic_defense0001:
                GameMgrScr.SetRealCondition_PassCut(this);    // 他選手降格判定のパスカット条件
                break;

            case SKILL_VOICE.vic_name0000:
                GameMgrScr.SetRealCondition_PlSklName(this, noCkInPlay, delayTime);  // 他選手降格判定のスキル発動条件
                break;
           
            default:
                break;
        }
        return;
    }

    /** アクションスキルの発動条件のチェック処理 */
    public void ActionSkillCheck()
    {
		// Tracks whether any skill fired in this pass. At the end it decides between clearing the
		// herald state and running autoInvocationCheck.
		bool isAnyInvoked = false;
		
        // The checked list is reset first, so autoInvocationCheck later offers every invoked slot
        // again.
        ClearActionSkillInvocationCheckedList();
        
        // Missing lists are replaced by empty ones so the Count reads below never see null.
        if (Param.actionSkillList == null) Param.actionSkillList = new List<int>();
        if (Param.actionSkillLvList == null) Param.actionSkillLvList = new List<int>();
        int skillCount = Param.actionSkillList.Count;
        actionArrowRoutine();   // 攻撃方向が設定されているスキルの攻撃方向選択処理

        // ゲーム中に設定スキルが存在しないなら発動抑止
        if (skillCount == 0 || !actionSkillDisable)
        {
            // Nothing is checked unless the player has skills and actionSkillDisable is true;
            // actionArrowRoutine above runs in either case.
            return;
        }

        int typeOut = 0;    // 攻撃側スキルの種類判定用
        int levelOut = 0;   // 攻撃側スキルのレベル
        // Param.actionSkill and Param.actionSkillLevel are overwritten per skill because the
        // checks called in the loop read them. After the loop they are set to the first skill
        // fired.
        for (int i = 0; i < skillCount; i++)
        {
            // The herald timer counts down by the 3D delta time; skillHeraldEffectON sets it to
            // 3.5 s and the Off call sets it to -1. While it is 0 or more, the stamina gate below
            // is bypassed.
            actionInvocationTimer[i] -= Singleton<TimeManager>.I.DeltaTime3D;
            this.actionSkillInvocationList[i] = 0;
            Param.actionSkill = Param.actionSkillList[i];
            Param.actionSkillLevel = Param.actionSkillLvList[i];

            // Per-skill-id suppression timer: it is created at 0 on first sight and counted down
            // each pass, and the skill is skipped while it stays positive. Once it runs out, it is
            // set back to 0 so it does not keep falling below zero.
            if (!actionSkillNoCheckTimeDict.ContainsKey(Param.actionSkill))
            {
                actionSkillNoCheckTimeDict[Param.actionSkill] = 0;
            }
            actionSkillNoCheckTimeDict[Param.actionSkill] -= Singleton<TimeManager>.I.DeltaTime3D;
            if (actionSkillNoCheckTimeDict[Param.actionSkill] > 0.0f) 
            {
                // 経過時間による発動条件判定抑止
                actionSkillInvocationList[i] = 0;
				
				continue;
            }

            actionSkillNoCheckTimeDict[Param.actionSkill] = 0.0f;
			
            if (!PlMgrScr.IsActSklEnable())
            {
                continue;
            }
            Soccer.Common.ActionSkillModel.Param skill
                = GameMgrScr.ActionSkills.GetValueOrNull(Param.actionSkill);
            if (skill == null)
            {
                continue;
            }

            // スタミナが0の場合はアクションスキルを発動不可にする
            float subStaminaByLevel = skill.SubStaminaByLevel[Param.actionSkillLvList[i]];
            // スキル発動インターバル中は発動不可, スタミナがゼロの場合は発動不可
            if (actionInvocationTimer[i] < 0.0f && mStamina.CurrStamina < subStaminaByLevel)
            {
                // Only the first stamina block reports MtcAddEventActSklStm; IsActSklTmBlk then
                // stays true, and nothing here resets it.
                if (!IsActSklTmBlk)
                {
                    // 敵チームがスタミナ0でスキル発動の制限に引っかかった場合、登録する
                    GameMgrScr.MtcAddEventActSklStm(this.PlayerTm, this.PlayerNo);
                    IsActSklTmBlk = true;
                }
                // スタミナがゼロの場合
                continue;
            }

			// The keeper throw, penalty kick, corner, goal kick and free kick checks run in that
			// order, and any one returning false skips the skill.
			if(GetIsKeeper () == true) {
				if (!keeperActionSkillThrowCheck()) {
					continue;
				}
			}
			
			if (actionPKCheck() == false) {
				continue;
			}
			
			if (actionCornerCheck() == false) {
				continue;		
			}
			
			if (actionGoalKickCheck() == false) {
				continue;		
			}

            if (actionFreeKickCheck() == false)
            {
                continue;
            }

			// Skills with OnRate 0 skip this block, so their actionSkillInvocationList entry stays
			// 0 and they are never recorded as invoked.
			if (skill.OnRate != 0) {
				if (actionSkillInvocation == false) {
					if (skillOnCheck (skill)) {
						// Only the first skill to pass in this pass starts the auto-invocation
						// state, herald effect and herald parameters, and becomes typeOut; later
						// passing skills are only recorded in the list. If skills A and B both
						// pass, A drives the effects and Param.actionSkill ends as A.
						if (isAnyInvoked == false) {
							isAnyInvoked = true;
							actionSkillCtlAutoInvocationInit ();
							actionSkillInvocation = true;

							skillHeraldEffectON (i);

							actionheraldParamOn ();

                            typeOut = Param.actionSkill;
                            levelOut = Param.actionSkillLvList[i];
						}

						actionSkillInvocationList [i] = Param.actionSkill;
					} else {
						continue;
					}
				} else {
					// When a skill is already invoking, the same steps run, except that the herald
					// effect is restarted only if IsSkillEffect reports no active effect for the
					// current skill.
					if (skillOnCheck (skill)) {
						if (isAnyInvoked == false) {
							isAnyInvoked = true;
							actionSkillCtlAutoInvocationInit ();
							actionSkillInvocation = true;
							actionheraldParamOn ();
							
							if(IsSkillEffect() == false) {
								skillHeraldEffectON (i);
							}
                            typeOut = Param.actionSkill;
                            levelOut = Param.actionSkillLvList[i];
						}

						actionSkillInvocationList [i] = Param.actionSkill;
					} else {
						continue;
					}
				}
			}
			
			// For a recorded skill, while the player is in control, running, or in phase 0, the
			// feint checks run. The pass-cut check is evaluated only when the first check returns
			// false.
			if (actionSkillInvocationList[i] != 0) {
				if(actionSkillInvocation == true) {
					if(mPhase0 == PlMovePhase.PLM_CONTROL || mPhase0 == PlMovePhase.PLM_RUN || mPhase0 == 0) {
						isAnyInvoked = true;
						
						FeintSkillModelAbstract.Param feintSkill = Singleton<GameManagerScript>.I.ActionSkills[Param.actionSkill].feintSkill;
				
						if (feintSkill != null)
						{
							if (PerformFeintActionSkillCheck(feintSkill) || PerformFeintActionPassCutCheck(feintSkill)) 
							{
								continue;
							}
						}
					}
				}
			}

		}

        // Sets the shared slot to the first fired skill and its level, or to 0 and 0 when none
        // fired.
        Param.actionSkill = typeOut;
        Param.actionSkillLevel = levelOut;
		
		// With nothing fired, every herald timer goes to -1 and the herald parameters and pass
		// arrow are switched off; otherwise auto invocation is attempted.
		if (isAnyInvoked == false) {
			actionSkillInvocation = false;
			
			for (int i = 0; i < skillCount; i++) {
				skillHeraldEffectOff (i);
			}
			actionheraldParamOff ();
			passArrowOff();
        } else {
           if(actionSkillInvocation == true) {
                autoInvocationCheck();
            }
        }
    }

	/** アクションスキルの追加の発動条件のチェック処理 */
	public bool ActionSkillExCheck(int skillId){
		// Only skill 244 has an extra condition; every other id passes.
		bool isMet = true;
		
		switch(skillId){
			case 244:
				isMet = ActionSkillExCheck_244();
				break;
			default:
				break;
		}
	
		return(isMet);
	}
	
	public bool ActionSkillExCheck_244(){
		// Looks for an onside teammate near one of two probe points, each placed dist ahead of the
		// player at ±ONETWO_PASS_ANG from the direction toward the opponent's goal.
		float dist = ONETWO_PASS_DIST;
		
		Vector3 left = VECTOR3_FORWARD;
		Vector3 right = VECTOR3_FORWARD;
		
		float rate = 0.0f;
		
		float offsideLineZ = PlMgrScr.GetOffsideLineZ(TargetTm);	// オフサイドラインの計算を行う

		// オフサイドポジションチェック
		if (PlayerTm == 0) {
			// The player must stand more than 1 unit short of the offside line: team 0 needs z
			// below line - 1, and team 1 needs z above line + 1.
			if (_transform.position.z >= (offsideLineZ - 1.0f)) {
				return false;
			}
		}
		else {
			if (_transform.position.z <= (offsideLineZ + 1.0f)) {
				return false;
			}
		}

		// Team 1 mirrors the angle about 180 degrees. rate stays 0, so the negative fix and the
		// modulo only bring the angle into 0 to 360; for instance, -30 becomes 330.
		float angle =  (PlayerTm == 0)? ONETWO_PASS_ANG	: 180.0f - ONETWO_PASS_ANG;		// 相手ゴール方向に対して斜めに処理を行う
		angle += rate;
		if( angle < 0.0f ){ angle += 360.0f; }
		angle = angle % 360.0f;
        // Euler(0, angle, 0) turns VECTOR3_FORWARD about the y axis; the result is scaled to dist
        // and moved to the player's position.
        left = Quaternion.Euler(0, angle, 0) * left;        
		left = left * dist;
        left += _transform.position;

		angle =  (PlayerTm == 0)? 360.0f - ONETWO_PASS_ANG	: 180.0f + ONETWO_PASS_ANG;		// 相手ゴール方向に対して斜めに処理を行う
		angle += rate;
		if( angle < 0.0f ){ angle += 360.0f; }
		angle = angle % 360.0f;
		right = Quaternion.Euler(0, angle, 0) * right;
		right = right * dist;
        right += _transform.position;

		// Slot 0 of the team is not searched, and each other teammate must be onside relative to
		// offsideLineZ.
		for(int toNo = 1 ; toNo < 11 ; toNo++){
			PlayerScript toScr = PlMgrScr.GetPlayerScr(PlayerTm, toNo);
			
			if(toScr != null && toNo != PlayerNo){
				if(PlayerTm == 0 && toScr._transform.position.z >= offsideLineZ)
                    continue;
				if(PlayerTm == 1 && toScr._transform.position.z <= offsideLineZ)
                    continue;

				// A teammate more than ONETWO_SEARCH_MIN_DIST toward +x is measured against the
				// first probe point, and one toward -x against the second. The first within
				// ONETWO_SEARCH_MAX_DIST ends the search with true.
				if(toScr._transform.position.x > _transform.position.x + ONETWO_SEARCH_MIN_DIST){
					float lDist = (left - toScr._transform.position).magnitude;
					if(lDist < ONETWO_SEARCH_MAX_DIST){
						return(true);
					}
				}
				if(toScr._transform.position.x < _transform.position.x - ONETWO_SEARCH_MIN_DIST){
					float rDist = (right - toScr._transform.position).magnitude;
					if(rDist < ONETWO_SEARCH_MAX_DIST){
						return(true);
					}
				}
			}
		}

		return(false);
	}

    /**
     * スキルIDからスキルタイプを取得
     */ 
    public int GetActionSkillType(int skillId)
    {
        // Ids of 0 or below and unknown ids map to type 0, which shares no bit with any mask.
        if (skillId > 0 && GameMgrScr.ActionSkills.ContainsKey(skillId))
        {
            return (GameMgrScr.ActionSkills[skillId].SkillType);
        }
        return (0);
    }

    /** 未使用アクションスキルの判定を行う 
          * @params invocationType 使用するアクションスキルのタイプ
          * @params duplicateCheck チェック済みのスキルをもう一度行うかどうか
          */
    public bool ActionSkillInvocationCheck(ACT_SKILL_TYPE orgInvType, bool duplicateCheck = false)
    {
        // Offers the first slot of actionSkillInvocationList whose skill type shares a bit with
        // the requested type, and writes that slot's id and level into Param. It requires an
        // active invocation.
        int invocationType = (int)orgInvType;

        // 別軸アクションスキル発動中は、発動しない
        if (!this.actionSkillInvocation)
        {
            return false;
        }

        int skillCount = this.actionSkillInvocationList.Length;
        for (int i = 0; i < skillCount; i++)
        {
            int skillId = actionSkillInvocationList[i];
            int skillType = this.GetActionSkillType(skillId);
            // With duplicateCheck, a slot is skipped if it holds the same id as last recorded.
            // Otherwise it is recorded before the type test, so repeated calls move on to later
            // slots until the checked list is cleared.
            if (duplicateCheck)
            {
                // 前回チェックしていた場合は、チェック対象外にする
                if (skillId == this.ActionSkillInvocationCheckedList[i])
                {
                    continue;
                }
                // 次回判定ができるように保存する
                ActionSkillInvocationCheckedList[i] = skillId;
            }
            // Empty slots hold 0 and get type 0, so they never match. For example, type 6 matches
            // a requested type of 2, because 6 & 2 is 2.
            if ((skillType & invocationType) != 0)
            {
                Param.actionSkill = skillId;
                Param.actionSkillLevel = Param.actionSkillLvList[i];

                return true;
            }
        }

        return false;
    }

    /** スキルが存在するかを判定する 
     * @params inputType 入力側のスキルタイプ
     * @params checkType チェック側のスキルタイプ
     */
    public bool ActionSkillTypeCheck(int inputType, ACT_SKILL_TYPE checkType)
    {
        return this.ActionSkillTypeCheck(inputType, (int)checkType);
    }

    /** スキルが存在するかを判定する 
     * @params inputType 入力側のスキルタイプ
     * @params checkType チェック側のスキルタイプ
     */
    public bool ActionSkillTypeCheck(int inputType, int checkType)
    {
        // True when the two masks share at least one bit: 5 and 4 match, while 5 and 2 do not.
        if ((inputType & checkType) != 0)
        {
            return true;
        }
        return false;
    }

    /** 自動発動チェック済アクションスキルリストを初期化する */
    public void ClearActionSkillInvocationCheckedList()
    {  
        // Five slots are filled with -1, which differs from 0 and from positive ids, so every slot
        // counts as unchecked.
        int len = 5;
        this.ActionSkillInvocationCheckedList = new int[len];
        for (int i = 0; i<len;i++)
        {
            this.ActionSkillInvocationCheckedList[i] = -1;
        }
    }

	/** 自動発動アクションスキルの発動処理 */
	private void autoInvocationCheck() {
        // Runs only while in game and not while Act170Active. Each pass of the loop takes the next
        // unchecked EX_AUTO slot, so the loop ends when the slots run out or when one skill is
        // handled.
        if (!PlInGame) return;

		if (Act170Active == true) {
			return;
		}
		
        while (true) {
            if (!ActionSkillInvocationCheck(ACT_SKILL_TYPE.EX_AUTO, true)) {
            
                // 発動アクションスキルがなくなったらチェック済リストを初期化する
                this.ClearActionSkillInvocationCheckedList();
                return;
            }

            actionSkillCtlAutoInvocationInit();
            // If actionSkillCtlAutoInvocation is false after init, the next slot is tried.
            if (!actionSkillCtlAutoInvocation) continue;

            switch (Param.actionSkill)
            {
                case 170: // スライディング攻撃力アップ
                    // 自チームの場合は、スライディング実装不可のため、発動しない
                    if (PlEnemyFlag && !IsControlPlayer()) continue;

                    // For skill 170, a PlEnemyFlag player that is not the controlled one is
                    // skipped, and a controlled one runs the sliding check at once. Any other
                    // player runs it only within half of BallDistLessThan of the ball; a
                    // BallDistLessThan of 6 means within 3 units.
                    if (PlEnemyFlag)
                    {
                        // 敵の場合は、常に発動チェックして、
                        PlSlidinCheck_ActCtlAutoInvocationCk();
                    }
                    else
                    {
                        // ボールとの距離の条件
                        var skillData = GameMgrScr.ActionSkills.GetValueOrNull(Param.actionSkill);
                        BallScript bsc = PlMgrScr.GetPlBallScr();
                        float iDist = (bsc._transform.position - _transform.position).magnitude;
                        if (iDist <= skillData.BallDistLessThan * 0.5f)
                        {
                            // 距離の条件を満たしていた時はスライディングチェック
                            PlSlidinCheck_ActCtlAutoInvocationCk();
                        }
                        else
                        {
                            // 処理を無視してもう一度ループ
                            continue;
                        }
                    }
                    break;
                // Other skills need auto skills enabled for the team and for the player, and this
                // player must be the team's PlAutoActionSkillInvEnableNo. A negative index from
                // actionSkillExCheck moves on to the next slot.
                default:
                    // チーム全体には無い場合のみ
                    if (PlMgrScr.allAutoActionSKillDisable) continue;

                    // 非アシスト状態 かつ 自分がアシスト状態の対象者のみ
                    if (!IsAutoActionSKillDisable() && PlMgrScr.PlAutoActionSkillInvEnableNo[PlayerTm] == PlayerNo)
                    {
                        bool ctlAutoInvocation;
                        int iNo = actionSkillExCheck(Param.actionSkill, out ctlAutoInvocation);
                        if (iNo < 0) continue;
                        actionSkillExOn(iNo, ctlAutoInvocation);  // アクションスキル発動
                    }
                    break;
            }
            // After one skill is handled, the checked list is cleared, so at most one auto skill
            // is started per call.
            this.ClearActionSkillInvocationCheckedList();
            return;
        }
	}
	
	//** AI用  フリーキック、自動アクションスキル発動判定処理
	public bool actionSkillFreeKickSet () {
		// Returns true at the first free-kick skill with enough stamina, a non-zero OnRate and a
		// passing skillOnCheck, leaving it in Param.actionSkill; Param.actionSkillLevel is not
		// updated.
		int skillCount = Param.actionSkillList.Count;
		bool result = false;
        skipSkillOnCheckSetPlayFlag = SKIP_SKILL_ON_CHECK_TYPE.FK;   // 条件確認スキップ設定, FKはスタミナの状態を見るため

		for (int i = 0; i < skillCount; i++) 
		{
			Param.actionSkill = Param.actionSkillList[i];
			
			if (!IsFreeKickSkill()) {
				continue;	// フリーキックスキルにしか入らないよ。
			}

			// スタミナが0の場合はアクションスキルを発動不可にする
            var skill = GameMgrScr.ActionSkills.GetValueOrNull(Param.actionSkill);
            if(skill == null)
            {
                continue;
            }
            float subStaminaByLevel = skill.SubStaminaByLevel[Param.actionSkillLvList[i]];
            if (mStamina.CurrStamina < subStaminaByLevel)
            {
				continue;
			}
			
			if (skill.OnRate != 0) {
				if (skillOnCheck(skill)) {
					// The skip flag is reset to NONE on both exits, so the FK setting does not
					// outlive this call.
					skipSkillOnCheckSetPlayFlag = SKIP_SKILL_ON_CHECK_TYPE.NONE;
					return true;
				}
			}
		}

        skipSkillOnCheckSetPlayFlag = SKIP_SKILL_ON_CHECK_TYPE.NONE;
        return (result);
	}

	//* AI用 PKキック、自動アクションスキル発動判定処理
	public bool actionSkillPenaltyKickSet () {
		// Follows the same flow as actionSkillFreeKickSet for penalty-kick skills, including the
		// FK skip setting.
		int skillCount = Param.actionSkillList.Count;
		bool result = false;
        skipSkillOnCheckSetPlayFlag = SKIP_SKILL_ON_CHECK_TYPE.FK;   // 条件確認スキップ設定, FKはスタミナの状態を見るため)

		for (int i = 0; i < skillCount; i++) {
			Param.actionSkill = Param.actionSkillList[i];
			
			if (!IsPenaltyKickSkill()) {
				continue;	// ペナルティキックスキルにしか入らないよ。
			}

			// スタミナが0の場合はアクションスキルを発動不可にする
            var skill = GameMgrScr.ActionSkills.GetValueOrNull(Param.actionSkill);
            if (skill == null)
            {
                continue;
            }
            if (mStamina.CurrStamina < skill.SubStaminaByLevel[Param.actionSkillLvList[i]])
            {
                continue;
            }
			
			if (skill.OnRate != 0) {
				if (skillOnCheck(skill)) {
					skipSkillOnCheckSetPlayFlag = SKIP_SKILL_ON_CHECK_TYPE.NONE;
					return true;
				}
			}
		}

        skipSkillOnCheckSetPlayFlag = SKIP_SKILL_ON_CHECK_TYPE.NONE;
        return (result);
    }

    public void actionEffectReset(int team, int no, int actionskillNo)
    {
        // Puts actionskillNo into the given player's first skill slot, adding a slot if the list
        // is empty, then rebuilds effects through actionEffectsSet.
        PlayerScript player = PlMgrScr.GetPlayerScr(team, no);

        if (player.Param.actionSkillList.Count == 0)
        {
            player.Param.actionSkillList.Add(actionskillNo);
        }
        else
        {
            player.Param.actionSkillList[0] = actionskillNo;
        }

        player.Param.actionSkill = actionskillNo;

        // Children of this object's transform, not the target player's, are destroyed when their
        // names contain any of the three effect names. Unity defers Destroy until after the
        // current update, so indexing by childCount stays valid during the loop.
        for (int i = 0; i < _transform.childCount; i++)
        {
            Transform childTransform = _transform.GetChild(i);

            if ( childTransform.name.IndexOf(ACTION_EFFECT0_NAME) != -1)
            {
                if (childTransform != null)
                {
                    Destroy(childTransform.gameObject);
                }
            }
            if (childTransform.name.IndexOf(ACTION_EFFECT1_NAME) != -1)
            {
                if (childTransform != null)
                {
                    Destroy(childTransform.gameObject);
                }
            }
            if (childTransform.name.IndexOf(ACTION_EFFECT2_NAME) != -1)
            {
                if (childTransform != null)
                {
                    Destroy(childTransform.gameObject);
                }
            }
        }
        actionEffectsSet(player);  // エフェクトのセット
    }

    /// <summary>
    /// 使用するスキルのIDからアクション順番取得
    /// </summary>
    /// <returns></returns>
    private int GetActionSkillListId(int actionSkillId, int errId=-1)
    {
        // Returns the first list index holding the id, or errId (default -1) when the id is 0, the
        // list is null, or there is no match.
        if (actionSkillId != 0 && Param.actionSkillList != null)
        {
            for (int i = 0; i < Param.actionSkillList.Count; ++i)
            {
                if (Param.actionSkillList[i] == actionSkillId)
                {
                    return i;
                }
            }
        }
        return errId;
    }

    /// <summary>
    /// 使用するスキルのIDからアクション順番エフェクト1のみON
    /// </summary>
    private void actionEffectON()
    {
        // Every effect1 and effect2 object is turned off, and only the one at the current skill's
        // list index is turned back on; if the skill is not in the list, all stay off.
        var actionId = GetActionSkillListId(Param.actionSkill);
        for (int i = 0; i < actionEfect1Gos.Count; ++i)
        {
            if (actionEfect1Gos[i] != null)
            {
                actionEfect1Gos[i].SetActive(false);

                if (actionId == i)
                {
                    actionEfect1Gos[i].SetActive(true);
                }
            }
        }

        for (int i = 0; i < actionEfect2Gos.Count; ++i)
        {
            if (actionEfect2Gos[i] != null)
            {
                actionEfect2Gos[i].SetActive(false);

                if (actionId == i)
                {
                    actionEfect2Gos[i].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// 使用するスキルのIDからアクション順番エフェクト1のみOFF
    /// </summary>
    private void actionEffectOFF()
    {
        for (int i = 0; i < actionEfect1Gos.Count; ++i)
        {
            if (actionEfect1Gos[i] != null)
            {
                actionEfect1Gos[i].SetActive(false);
            }
        }
        for (int i = 0; i < actionEfect2Gos.Count; ++i)
        {
            if (actionEfect2Gos[i] != null)
            {
                actionEfect2Gos[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// ヘラルド表示のエフェクトONと予知ラインの表示
    /// </summary>
    /// <param name="id">エフェクト配列に追加されている順番</param>
    private void skillHeraldEffectON(int id)
    {
        // 3.5 s is the herald window during which ActionSkillCheck skips the stamina gate for this
        // slot, counting down by DeltaTime3D.
        actionInvocationTimer[id] = 3.5f;
        afEnable = true;
    }

    /// <summary>
    /// ヘラルド表示のエフェクトOFF
    /// </summary>
    /// <param name="id">エフェクト配列に追加されている順番</param>
    private void skillHeraldEffectOff(int id)
    {
        // -1 marks the slot as outside the herald window; afEnable is cleared for the whole
        // player, whichever slot is passed.
        actionInvocationTimer[id] = -1f;

        afEnable = false;
    }


    public void skillEfectOff(int id)
    {
        skillHeraldEffectOff(id);
    }




    public bool IsSkillEffect()
    {
        // Reports whether the effect0 object at the current skill's list index is active. A skill
        // not in the list, an index past actionEfect0Gos, or a null entry gives false.
        var actionId = GetActionSkillListId(Param.actionSkill);
        if (actionId != -1 && actionId < actionEfect0Gos.Count)
        {
            if (actionEfect0Gos[actionId] != null)
            {
                return actionEfect0Gos[actionId].activeSelf;
            }
        }
        return false;
    }
}
