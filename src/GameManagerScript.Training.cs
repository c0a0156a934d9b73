/*
 * Runs two goal-target training drills as phase machines: each frame the manager calls a
 * dispatcher that reads Phase1 and runs one step, and steps move on with SetPhase1, often from
 * telop or fade callbacks. In the shooting drill the player's movement and the kick-info id decide
 * between an out and a shot, the ball's flight is then judged against the target panels, and the
 * result step scores, records and restarts. The volley drill builds its machines, panels and goal
 * target, parks the ball, has a machine throw it and accepts only a direct kick. The shooting
 * drill's point tables are built by InitPanelPointTable and shuffled per attempt by ChangePanel.
 */
using UnityEngine;
using Soccer.Common;

public partial class GameManagerScript : Singleton<GameManagerScript> {
  #region TRAINING_SHOOT_KICK_TARGET
  private partial class GameMgrTrnShootKickTarget : TrainingModule {
    //ゲーム終了
    private enum GAME_RESULT_PHASE : int {
      /// <summary>
      /// Result flow: INIT shows the score and parks in WAIT; the score callback moves to FINISH,
      /// which parks in WAIT again before calling FinishGame, so neither step repeats.
      /// </summary>
      INIT = 0, //INIT
      FINISH, //FINISH
      WAIT, //WAIT
    }

    private enum OPENING_PHASE : int {
      INIT = 0, //INIT
      PLAY, //PLAY
      FINISH, //FINISH
    }

    //プレイ中
    protected enum IN_GAME_PHASE : int {
      /// <summary>
      /// A shooting attempt runs KICK until a shot or an out, JUDGE while the ball flies,
      /// JUDGE_RESULT once, WAIT during telops, then RESTART or TIMEUP.
      /// </summary>
      INIT = 0, //基本初期化
      KICK_INI, //キック初期化
      KICK, //キック待ち
      JUDGE, //判定
      JUDGE_RESULT, //判定結果
      RESTART, //再開待ち
      WAIT, //演出
      TIMEUP, //強制時間切れ
    }

    //============================================================
    #region メインループ
    //プレイ中
    protected virtual void GamePlayKick() {
      // A kick-info id that differs from the snapshot in mKickInfoId means a kick happened since
      // the last check; it is the only shot signal used here.
      int tmpKickInfoId = gameMgr.PlMgrScr.BkInfo_GetBKInfoId();
      // dir is this frame's displacement from mOldPlayerPos and moveLen its squared length, used
      // only to skip the line test when the player has not moved; standing still gives 0.
      Vector3 dir = mControlPlayer.transform.localPosition - mOldPlayerPos;
      float moveLen = (mOldPlayerPos - mControlPlayer.transform.localPosition).sqrMagnitude;
      bool isShoot = false;
      bool isOut = false;
      bool isInnerLine = false;
      // The first check line that accepts the step from the old position along dir marks the
      // player as out.
      for (int i = 0; i < mCheckLines.Length; i++) {
        if (moveLen > 0.0f && mCheckLines[i].Check(mOldPlayerPos, dir)) {
          isInnerLine = true;
          break;
        }
      }
      // Branch order matters: a line crossing or leaving the field is judged before a kick, so a
      // kick on the same frame as an out is ignored and mKickInfoId keeps its old value.
      if (isInnerLine) {
        SetRequestAdvice((int)HintInfo.Advice.SHOOT_OUTLINE);
        isOut = true;
      }
      else if (!gameMgr.FieldScr.checkLine(mControlPlayer.transform.position)) {
        SetRequestAdvice((int)HintInfo.Advice.SHOOT_OUTLINE);
        isOut = true;
      }
      else if (tmpKickInfoId != mKickInfoId) {
        // On a shot the goal-target panel is enabled, the new id stored, the kicking position kept
        // for the panel judgement, and the player taken out of play with InGameOff.
        mGoalTarget.ActivePanel();
        mKickInfoId = tmpKickInfoId;
        mShootPos = mControlPlayer.transform.position;
        mControlPlayer.InGameOff();
        isShoot = true;
      }
      // An out skips JUDGE and goes straight to JUDGE_RESULT with the outline advice already set;
      // a shot goes to JUDGE to follow the ball.
      if (isShoot || isOut) {
        if (isOut) {
          SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
        }
        else {
          SetPhase1((int)IN_GAME_PHASE.JUDGE);
        }
      }

      // 移動量を更新
      mOldPlayerPos = mControlPlayer.transform.localPosition;
    }

    //判定
    protected virtual void GamePlayJudge() {
      // Called every frame in JUDGE; the first branch that fires decides the result, and if none
      // fires the phase stays and the ball is checked again next frame.
      int element;
      //パネルを抜いた！
      if (mKickTargetPanels.lastHitPanelIdx != -1) {
        // A panel was hit: the segment from the ball's position back toward mShootPos is tested
        // against the check lines, and the hit counts as success only if some line accepts it;
        // otherwise the panels are rolled back and the outline advice is set.
        Vector3 pos = gameMgr.BallGo.transform.position;
        Singleton<SoundUtil>.I.CallSysSE_PanelBreak();
        bool isInner = false;
        for (element = 0; element < mCheckLines.Length; element++) {
          if (mCheckLines[element].Check(pos, (mShootPos - pos))) {
            isInner = true;
            break;
          }
        }
        if (isInner) {
          mIsSuccess = true;
        }
        else {
          SetRequestAdvice((int)HintInfo.Advice.SHOOT_OUTLINE);
          mKickTargetPanels.Rollback();
        }
        SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
      }
      //地面でキックのみOK
      else if (gameMgr.PlMgrScr.GetBallKeepTeam() == 1) {
        SetRequestAdvice((int)HintInfo.Advice.SHOOT_PANEL);
        SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
      }
      else if (!gameMgr.FieldScr.checkLine(gameMgr.BallGo.transform.position)) {
        gameMgr.GetBallScr().ballRigidbody.velocity = Vector3.zero;
        gameMgr.GetBallScr().ballRigidbody.angularVelocity = Vector3.zero;
        SetRequestAdvice((int)HintInfo.Advice.SHOOT_PANEL);
        SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
      }
      else if (Vector3.Dot(Vector3.forward, gameMgr.GetBallScr().ballRigidbody.velocity) < 0.0f) {
        gameMgr.GetBallScr().ballRigidbody.velocity = Vector3.zero;
        gameMgr.GetBallScr().ballRigidbody.angularVelocity = Vector3.zero;
        SetRequestAdvice((int)HintInfo.Advice.SHOOT_PANEL);
        SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
      }
      //地面でドリブル出来たら
      else if (gameMgr.GetBallScr().IsBallGrnFloat() == true &&
               gameMgr.GetBallScr().moveVec.magnitude < 0.05f) {
        // A ball for which IsBallGrnFloat holds and whose moveVec is shorter than 0.05 has come to
        // rest without a hit, so the attempt is a miss.
        SetRequestAdvice((int)HintInfo.Advice.SHOOT_PANEL);
        SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
      }
    }

    //判定結果
    protected virtual void GamePlayJudgeResult() {
      // The pending advice is read before it is cleared, so the failure branch can still show it
      // while no stale advice carries into the next attempt.
      int advice = GetRequestAdvice();
      SetRequestAdvice((int)HintInfo.Advice.NONE); // メッセージを消す
      // Timer, panels and goal target are frozen first so nothing changes while the telop plays.
      PauseTimer();
      mKickTargetPanels.Freeze();
      mGoalTarget.FreezePanel();
      // isNext tells the telops whether another attempt follows; it is false once the finish
      // condition holds.
      bool isNext = true;
      if (isFinishCondition) {
        isNext = false;
      }

      // AddContinueSuccessCount runs before CalcTechnicalPoint, so the combo bonus there already
      // counts this success; the record entry takes the panel count and the elapsed training time.
      if (mIsSuccess) {
        gameMgr.trainingOutputParam.successCount++;
        AddContinueSuccessCount();
        gameMgr.gameResultData.AddTrnCountList(ResultTrnCount.Type.Panel, mKickTargetPanels.hitPanelCount, gameMgr.trainingOutputParam.GetTime());
        CalcTechnicalPoint();
        SetPhase1((int)IN_GAME_PHASE.WAIT);

        // More than one panel through shows the multi-panel telop with the count, a single panel
        // the plain success telop; both end in RestartGame, which picks TIMEUP if time ran out
        // meanwhile.
        if (mKickTargetPanels.hitPanelCount > 1) {
          PlayTelopNuki(mKickTargetPanels.hitPanelCount, () => RestartGame(), isNext);
        }
        else {
          PlayTelopSuccess(() => RestartGame(), isNext);
        }
      }
      else if (isFinishCondition) {
        SetPhase1((int)IN_GAME_PHASE.TIMEUP);
      }
      else {
        // The failure counters and result record move on and the success streak is reset, so the
        // next success's combo starts over.
        gameMgr.trainingOutputParam.failureCount++;
        gameMgr.gameResultData.NextTrnCount(ResultTrnCount.Type.Panel);
        ResetContinueSuccessCount();
        // The advice text is shown only when CheckAdviceMessage allows it; only the two shooting
        // advice codes have a message here, and any other code shows nothing.
        if (CheckAdviceMessage(advice)) {
          switch (advice) {
            case (int)HintInfo.Advice.SHOOT_PANEL:
              gameMgr.trainingUI.SetAdviceMessage(GetHintInfo().AdviceShootPanel(), 0.0f, -320.0f);
              break;
            case (int)HintInfo.Advice.SHOOT_OUTLINE:
              gameMgr.trainingUI.SetAdviceMessage(GetHintInfo().AdviceShootOutLine(), 0.0f, -320.0f);
              break;
          }
        }
        Singleton<SoundUtil>.I.CallSysSE_TouchLine();
        Singleton<SoundUtil>.I.CallSysSE_TrainingMiss();
        // WAIT keeps the dispatcher idle while the miss telop and fade run; the fade callback
        // restarts only if the module is still in play and time has not run out.
        SetPhase1((int)IN_GAME_PHASE.WAIT);
        //失敗テロップ
        PlayTelopMiss(() => {
          PlayFadeOut(() => {
            if (IsPhasePlay() == true) {
              gameMgr.trainingUI.MessageHideNow();
              if (!isFinishCondition) {
                RestartGame();
              }
            }
          }, 0.5f, 0.5f);
        });
      }
    }
    //再スタート
    private void GamePlayRestart() {
      StartGame();
    }

    #endregion

    //============================================================
    #region 初期化
    //リザルト初期化
    private void GameResultInit() {
      // WAIT is set before the score plays so later frames do not re-enter this step.
      SetPhase1((int)GAME_RESULT_PHASE.WAIT);
      gameMgr.FadeStepFadeIn();
      PlayScore(GetTotalTechnicalPoint(), () => {
        //得点表示終了
        HideTelopResultRank();
        SetPhase1((int)GAME_RESULT_PHASE.FINISH);
      });
    }
    // リザルト終了
    private void GameResultFinish() {
      // Setting WAIT first means FinishGame runs once even though the dispatcher keeps calling.
      SetPhase1((int)GAME_RESULT_PHASE.WAIT);
      FinishGame();
    }
    private void RestartGame() {
      // Ignored unless the module is still in play, so a late telop callback does not change the
      // phase; otherwise TIMEUP wins over RESTART when time is up.
      if (IsPhasePlay() == true) {
        if (isFinishCondition) {
          SetPhase1((int)IN_GAME_PHASE.TIMEUP);
        }
        else {
          SetPhase1((int)IN_GAME_PHASE.RESTART);
        }
      }
    }
    //シュートターゲットパネルを変える
    protected virtual void ChangePanel(bool next) {
      // mKickCount advances only when next is true; the volley start passes the last attempt's
      // success, so only successes raise the panel count there.
      if (next) { mKickCount++; } //キック数計算
      int panelNum = 0; //パネルの表示する数のインデックス
      int panelStep1 = mKickTargetPlaceInfo.panelStep[1]; //何回目以降に2つの合計数にする？
      int panelStep2 = mKickTargetPlaceInfo.panelStep[2]; //何回目以降に3つの合計数にする？
      // The larger threshold is tested first and 0 disables a step. Example: panelStep[1] = 3,
      // panelStep[2] = 6 and mKickCount = 4 give panelNum[1]; 6 or more gives panelNum[2]; below 3
      // gives panelNum[0].
      if ((panelStep2 != 0) && (panelStep2 <= mKickCount)) {
        panelNum = mKickTargetPlaceInfo.panelNum[2];
      }
      else if ((panelStep1 != 0) && (panelStep1 <= mKickCount)) {
        panelNum = mKickTargetPlaceInfo.panelNum[1];
      }
      else {
        panelNum = mKickTargetPlaceInfo.panelNum[0];
      }
      // panelNum must be 2, 3, 4, 6, 9 or 12, as the lookups return null for any other count. They
      // return the table rows themselves, so the shuffle below reorders mPointTable and
      // mPlptsTable in place and the next call starts from that order.
      mPoints = GetPanelPoint(panelNum);
      mPlptss = GetPlptsPoint(panelNum);
      //パネルのポイントをシャッフルする
      for (int i = 0; i < 50; i++) {
        int no1 = Random.Range(0, panelNum);
        int no2 = Random.Range(0, panelNum);
        int tmp = mPoints[no1]; mPoints[no1] = mPoints[no2]; mPoints[no2] = tmp;
        PLPTS tmp2 = mPlptss[no1]; mPlptss[no1] = mPlptss[no2]; mPlptss[no2] = tmp2;
      }
      //テーブルを元にパネルの点数を表示/非表示
      mKickTargetPanels.SetPanels(panelNum, mPoints);
      mKickTargetPanels.Clear();
    }
    //パネルの数からポイントを取得
    public virtual int[] GetPanelPoint(int panelCount) {
      // Panel counts 2, 3, 4, 6, 9 and 12 map to rows 0 to 5, the order InitPanelPointTable fills;
      // 6 panels returns row 3.
      int[] point = null;
      switch (panelCount) {
        case 2: point = mPointTable[0]; break;
        case 3: point = mPointTable[1]; break;
        case 4: point = mPointTable[2]; break;
        case 6: point = mPointTable[3]; break;
        case 9: point = mPointTable[4]; break;
        case 12: point = mPointTable[5]; break;
      }
      return point;
    }
    //パネルの数から得点評価点テーブルを取得
    public virtual PLPTS[] GetPlptsPoint(int panelCount) {
      // Same mapping as GetPanelPoint, so the two returned arrays line up entry for entry.
      PLPTS[] point = null;
      switch (panelCount) {
        case 2: point = mPlptsTable[0]; break;
        case 3: point = mPlptsTable[1]; break;
        case 4: point = mPlptsTable[2]; break;
        case 6: point = mPlptsTable[3]; break;
        case 9: point = mPlptsTable[4]; break;
        case 12: point = mPlptsTable[5]; break;
      }
      return point;
    }
    //各パネル数ごとに配置する得点の基礎テーブルを作成
    public virtual void InitPanelPointTable() {
      // Six rows, one per supported panel count, each 12 long; the row for n panels fills only its
      // first n entries, the rest stay 0 and default(PLPTS).
      mPointTable = new int[6][];
      mPlptsTable = new PLPTS[6][];
      for (int panel = 0; panel < mPointTable.GetLength(0); panel++) {
        mPointTable[panel] = new int[12];
        mPlptsTable[panel] = new PLPTS[12];
      }
      //2個
      mPointTable[0][0] = GetTechnicalPoint(PLPTS.PTS_1_OUTOF_TWO);
      mPointTable[0][1] = GetTechnicalPoint(PLPTS.PTS_2_OUTOF_TWO);
      //3個
      mPointTable[1][0] = GetTechnicalPoint(PLPTS.PTS_1_OUTOF_THREE);
      mPointTable[1][1] = GetTechnicalPoint(PLPTS.PTS_2_OUTOF_THREE);
      mPointTable[1][2] = GetTechnicalPoint(PLPTS.PTS_3_OUTOF_THREE);
      //4個
      mPointTable[2][0] = GetTechnicalPoint(PLPTS.PTS_1_OUTOF_FOUR);
      mPointTable[2][1] = GetTechnicalPoint(PLPTS.PTS_2_OUTOF_FOUR);
      mPointTable[2][2] = GetTechnicalPoint(PLPTS.PTS_3_OUTOF_FOUR);
      mPointTable[2][3] = GetTechnicalPoint(PLPTS.PTS_4_OUTOF_FOUR);
      //6個
      mPointTable[3][0] = GetTechnicalPoint(PLPTS.PTS_1_OUTOF_SIX);
      mPointTable[3][1] = GetTechnicalPoint(PLPTS.PTS_2_OUTOF_SIX);
      mPointTable[3][2] = GetTechnicalPoint(PLPTS.PTS_3_OUTOF_SIX);
      mPointTable[3][3] = GetTechnicalPoint(PLPTS.PTS_4_OUTOF_SIX);
      mPointTable[3][4] = GetTechnicalPoint(PLPTS.PTS_5_OUTOF_SIX);
      mPointTable[3][5] = GetTechnicalPoint(PLPTS.PTS_6_OUTOF_SIX);
      //9個
      mPointTable[4][0] = GetTechnicalPoint(PLPTS.PTS_1_OUTOF_NINE);
      mPointTable[4][1] = GetTechnicalPoint(PLPTS.PTS_2_OUTOF_NINE);
      mPointTable[4][2] = GetTechnicalPoint(PLPTS.PTS_3_OUTOF_NINE);
      mPointTable[4][3] = GetTechnicalPoint(PLPTS.PTS_4_OUTOF_NINE);
      mPointTable[4][4] = GetTechnicalPoint(PLPTS.PTS_5_OUTOF_NINE);
      mPointTable[4][5] = GetTechnicalPoint(PLPTS.PTS_6_OUTOF_NINE);
      mPointTable[4][6] = GetTechnicalPoint(PLPTS.PTS_7_OUTOF_NINE);
      mPointTable[4][7] = GetTechnicalPoint(PLPTS.PTS_8_OUTOF_NINE);
      mPointTable[4][8] = GetTechnicalPoint(PLPTS.PTS_9_OUTOF_NINE);
      //12個
      mPointTable[5][0] = GetTechnicalPoint(PLPTS.PTS_1_OUTOF_TWELVE);
      mPointTable[5][1] = GetTechnicalPoint(PLPTS.PTS_2_OUTOF_TWELVE);
      mPointTable[5][2] = GetTechnicalPoint(PLPTS.PTS_3_OUTOF_TWELVE);
      mPointTable[5][3] = GetTechnicalPoint(PLPTS.PTS_4_OUTOF_TWELVE);
      mPointTable[5][4] = GetTechnicalPoint(PLPTS.PTS_5_OUTOF_TWELVE);
      mPointTable[5][5] = GetTechnicalPoint(PLPTS.PTS_6_OUTOF_TWELVE);
      mPointTable[5][6] = GetTechnicalPoint(PLPTS.PTS_7_OUTOF_TWELVE);
      mPointTable[5][7] = GetTechnicalPoint(PLPTS.PTS_8_OUTOF_TWELVE);
      mPointTable[5][8] = GetTechnicalPoint(PLPTS.PTS_9_OUTOF_TWELVE);
      mPointTable[5][9] = GetTechnicalPoint(PLPTS.PTS_10_OUTOF_TWELVE);
      mPointTable[5][10] = GetTechnicalPoint(PLPTS.PTS_11_OUTOF_TWELVE);
      mPointTable[5][11] = GetTechnicalPoint(PLPTS.PTS_12_OUTOF_TWELVE);

      //得点評価点テーブル
      //2個
      mPlptsTable[0][0] = PLPTS.PTS_1_OUTOF_TWO;
      mPlptsTable[0][1] = PLPTS.PTS_2_OUTOF_TWO;
      //3個
      mPlptsTable[1][0] = PLPTS.PTS_1_OUTOF_THREE;
      mPlptsTable[1][1] = PLPTS.PTS_2_OUTOF_THREE;
      mPlptsTable[1][2] = PLPTS.PTS_3_OUTOF_THREE;
      //4個
      mPlptsTable[2][0] = PLPTS.PTS_1_OUTOF_FOUR;
      mPlptsTable[2][1] = PLPTS.PTS_2_OUTOF_FOUR;
      mPlptsTable[2][2] = PLPTS.PTS_3_OUTOF_FOUR;
      mPlptsTable[2][3] = PLPTS.PTS_4_OUTOF_FOUR;
      //6個
      mPlptsTable[3][0] = PLPTS.PTS_1_OUTOF_SIX;
      mPlptsTable[3][1] = PLPTS.PTS_2_OUTOF_SIX;
      mPlptsTable[3][2] = PLPTS.PTS_3_OUTOF_SIX;
      mPlptsTable[3][3] = PLPTS.PTS_4_OUTOF_SIX;
      mPlptsTable[3][4] = PLPTS.PTS_5_OUTOF_SIX;
      mPlptsTable[3][5] = PLPTS.PTS_6_OUTOF_SIX;
      //9個
      mPlptsTable[4][0] = PLPTS.PTS_1_OUTOF_NINE;
      mPlptsTable[4][1] = PLPTS.PTS_2_OUTOF_NINE;
      mPlptsTable[4][2] = PLPTS.PTS_3_OUTOF_NINE;
      mPlptsTable[4][3] = PLPTS.PTS_4_OUTOF_NINE;
      mPlptsTable[4][4] = PLPTS.PTS_5_OUTOF_NINE;
      mPlptsTable[4][5] = PLPTS.PTS_6_OUTOF_NINE;
      mPlptsTable[4][6] = PLPTS.PTS_7_OUTOF_NINE;
      mPlptsTable[4][7] = PLPTS.PTS_8_OUTOF_NINE;
      mPlptsTable[4][8] = PLPTS.PTS_9_OUTOF_NINE;
      //12個
      mPlptsTable[5][0] = PLPTS.PTS_1_OUTOF_TWELVE;
      mPlptsTable[5][1] = PLPTS.PTS_2_OUTOF_TWELVE;
      mPlptsTable[5][2] = PLPTS.PTS_3_OUTOF_TWELVE;
      mPlptsTable[5][3] = PLPTS.PTS_4_OUTOF_TWELVE;
      mPlptsTable[5][4] = PLPTS.PTS_5_OUTOF_TWELVE;
      mPlptsTable[5][5] = PLPTS.PTS_6_OUTOF_TWELVE;
      mPlptsTable[5][6] = PLPTS.PTS_7_OUTOF_TWELVE;
      mPlptsTable[5][7] = PLPTS.PTS_8_OUTOF_TWELVE;
      mPlptsTable[5][8] = PLPTS.PTS_9_OUTOF_TWELVE;
      mPlptsTable[5][9] = PLPTS.PTS_10_OUTOF_TWELVE;
      mPlptsTable[5][10] = PLPTS.PTS_11_OUTOF_TWELVE;
      mPlptsTable[5][11] = PLPTS.PTS_12_OUTOF_TWELVE;
    }

    //パネル数に対応したパネルのポイントを参照して最終的な得点を計算する
    protected virtual void CalcTechnicalPoint() {
      // resultPoint sums everything awarded, while mainPoint is reused for each effect in turn:
      // panel sum, then count bonus, then combo bonus.
      int resultPoint = 0;
      int mainPoint = 0;
      int hitNum = mKickTargetPanels.hitPanelCount;
      bool isBestShoot = false;
      // Each hit panel adds the points of its evaluation entry, and landing on the panel
      // GetMaxPointIndex returns marks the shot as best for the effect; hits worth 30 and 50 give
      // 80 for the base effect.
      for (int i = 0; i < hitNum; i++) {
        int hitIndex = mKickTargetPanels.GetLastHitPanelIdxs(i);
        if (hitIndex == mKickTargetPanels.GetMaxPointIndex()) {
          isBestShoot = true;
        }
        int point = AddTechnicalPoint(mPlptss[hitIndex]);
        mainPoint += point;
        resultPoint += point;
      }
      CreateMainPointEffect(gameMgr.BallGo.transform.position, mainPoint, 0, Training.PointEffectManager.PointType.Base, 0.5f, isBestShoot);
      //合計個数によるボーナス処理
      bool isPunch = false;
      // Two, three or four panels through add the matching punch bonus and count under keys 2 to
      // 4; any other count, including one, counts under key 1 with no bonus.
      switch (mKickTargetPanels.hitPanelCount) {
        case 2:
          mainPoint = AddTechnicalPoint(PLPTS.PTS_2_PUNCH);
          comboUI.GetValue(2).AddValue(1);
          isPunch = true;
          break;
        case 3:
          mainPoint = AddTechnicalPoint(PLPTS.PTS_3_PUNCH);
          comboUI.GetValue(3).AddValue(1);
          isPunch = true;
          break;
        case 4:
          mainPoint = AddTechnicalPoint(PLPTS.PTS_4_PUNCH);
          comboUI.GetValue(4).AddValue(1);
          isPunch = true;
          break;
        default:
          //1抜きも記録ビューに載せる
          comboUI.GetValue(1).AddValue(1);
          break;
      }
      //合計個数ボーナス演出
      if (isPunch) {
        resultPoint += mainPoint;
        CreateMainPointEffect(gameMgr.BallGo.transform.position, mainPoint, 0, Training.PointEffectManager.PointType.Bonus, 0.5f);
        gameMgr.trainingGallery.RequestBonusWord();
      }
      //連続成功回数を計算
      int comboCount = GetContinueSuccessCount() - 1;
      //連続成功ボーナス演出
      if (comboCount > 0) {
        // The streak counter already includes this success, so one is subtracted: the first
        // success gives 0 and no bonus, the third in a row gives 2 and adds PTS_KTARGET_COMB_N
        // with 2.
        mainPoint = addPlayPts(PLPTS.PTS_KTARGET_COMB_N, comboCount);
        resultPoint += mainPoint;
        CreateMainPointEffect(gameMgr.BallGo.transform.position, mainPoint, comboCount, Training.PointEffectManager.PointType.Combo, 0.5f);
      }

      // Base, punch and combo points go into the total in one call.
      AddTotalTechnicalPoint(resultPoint);
    }

    /// <summary>
    /// 選手の走れる範囲を設定する
    /// </summary>
    protected void SetRunEnableRange() {
      // Does nothing until the controlled player has been assigned.
      if (mControlPlayer != null) {
        // 選手のボール保持位置からのオフセットを指定 => { 左からの位置, ハーフラインからターゲットまでの距離 }
        Vector2 offset = new Vector2(12.0f, Singleton<FieldScript>.I.ptcHEIGHT_H - PlayerAreaBottom);
        // 選手の走れる範囲を作る => { 中央からのオフセット }
        Vector2 pos = new Vector2(0.0f, PlayerAreaBottom + offset.y / 2.0f);
        // The rect is 12 wide, as tall as the distance from PlayerAreaBottom to ptcHEIGHT_H, with
        // y at the bottom plus half that height; with ptcHEIGHT_H at 50 and a bottom of 27, for
        // example, the size is (12, 23) and y is 38.5.
        Rect area = new Rect(pos, offset);
        mControlPlayer.SetRunEnableRange(area);
      }
    }
    #endregion
  }
  #endregion

  #region TRAINING_VOLLEY_KICK_TARGET
  private partial class GameMgrTrnVolleyKickTarget : TrainingModule {

    private const float PUNI_RATE = 0.7f; //プニコンのフリックX補正率
    private const float PlayerAreaWidth = 18.0f; //選手の走れる範囲の幅
    private const float PlayerAreaBottom = 27.0f; //選手の走れる範囲の始点
    private const float JUDGE_AREA_OUT_Z = 20.0f;
    private const int PANEL_IDX_MISS = -1; //ターゲットパネルを外したときのパネルのインデックス

    //得点と評価点の表
    private int[][] mPointTable; // { {2個の得点}, {3個の得点}, {4個の得点}, {6個の得点}, {9個の得点}, {12個の得点} }
    private PLPTS[][] mPlptsTable; // { {2個の評価点}, {3個の評価点}, {4個の評価点}, {6個の評価点}, {9個の評価点}, {12個の評価点} }

    //抜き枚数の表示項目
    private const int KEY_NUKI1 = 1;
    /// <summary>
    /// Keys 1 to 4 are registered in GameInit with these labels and a zero count.
    /// </summary>
    private const string FORMAT_NUKI1 = "1枚抜き";

    private const int KEY_NUKI2 = 2;
    private const string FORMAT_NUKI2 = "2枚抜き";

    private const int KEY_NUKI3 = 3;
    private const string FORMAT_NUKI3 = "3枚抜き";

    private const int KEY_NUKI4 = 4;
    private const string FORMAT_NUKI4 = "4枚抜き";


    private Training.GoalTargetMark mGoalTargetMarker;
    private Training.GoalTarget mGoalTarget;
    private PlayerScript mControlPlayer;
    private ThrowingMachineSet mThrowingMachineSet;
    private KickTargetPanels mKickTargetPanels;

    private int[] mPoints; //得点 
    private PLPTS[] mPlptss; //評価点 
    private int mKickCount; //キックした回数
    private int mShootCount;
    private bool mIsSuccess; //成功したかどうか
    /// <summary>
    /// Seconds the player has held the ball without a break during KICK; reset whenever possession
    /// is lost.
    /// </summary>
    private float mBallKeepTime;
    /// <summary>
    /// When true, the next GamePlayInit shows the next-challenge telop before the throw starts,
    /// then clears the flag.
    /// </summary>
    private bool mIsNextChallenge;
    /// <summary>
    /// Kick-info id seen at the last check, snapshotted in GameStart; a different current id means
    /// a new kick.
    /// </summary>
    private int mKickInfoId = 0;
    /// <summary>
    /// Read on the frame a kick is detected; its directFlag decides between JUDGE and a miss.
    /// </summary>
    private BallKickInfoData mKickInfo;
    private Soccer.Common.VolleyKickTargetPlaceInfo mVolleyKickTargetPlaceInfo;

    public GameMgrTrnVolleyKickTarget() { }

    protected override void GameLoad() {
    }
    //クエストのポップアップが出るときに表示するテロップを任意で差し込む場所
    protected override void CreateFukidashi(HintControl hintControl) {
      // Uses the first two machine entries, so the place info must hold at least two; each hint
      // anchor sits 2 units above its machine.
      Vector3 pos1 = mVolleyKickTargetPlaceInfo.machinePlaceInfo[0].pos;
      pos1 = new Vector3(pos1.x, pos1.y + 2.0f, pos1.z);
      Vector3 pos2 = mVolleyKickTargetPlaceInfo.machinePlaceInfo[1].pos;
      pos2 = new Vector3(pos2.x, pos2.y + 2.0f, pos2.z);
      hintControl.SetHintVolley(GetHintInfo(), pos1, pos2);
    }
    protected override void GameInit() {
      // Place info is built first because the machines, ball and hint anchors read it; the player
      // is picked before SetRunEnableRange, which does nothing without one; StartGame runs last,
      // once every object it touches exists.
      base.GameInit();
      //コンボ:本
      comboUI.ShowDummy(false);
      //トレーニング場所初期化
      mVolleyKickTargetPlaceInfo = new Soccer.Common.VolleyKickTargetPlaceInfo(gameMgr.GameMatchModel.training.questTrainingSet.PlaceInfo);
      InitPanelPointTable();
      //抜き枚数の表示項目
      comboUI.AddValue(KEY_NUKI1, FORMAT_NUKI1, 0);
      comboUI.AddValue(KEY_NUKI2, FORMAT_NUKI2, 0);
      comboUI.AddValue(KEY_NUKI3, FORMAT_NUKI3, 0);
      comboUI.AddValue(KEY_NUKI4, FORMAT_NUKI4, 0);
      gameMgr.trainingUI.ChangeMode(Training.UI.TrainingUI.MODE.COMMON);
      //ボレーマシンを読み込み、配置、初期化
      UnityEngine.Object prefab = Singleton<Soccer.Common.ResourceManager>.I.Load<UnityEngine.Object>(Soccer.Common.ResourceInfo.Training.Volley.VolleyObject());
      mThrowingMachineSet = ((GameObject)Instantiate(prefab)).GetComponent<ThrowingMachineSet>();
      mThrowingMachineSet.transform.SetParent(gameMgr.transform);
      mThrowingMachineSet.Init(mVolleyKickTargetPlaceInfo.machinePlaceInfo);
      //シュートキックターゲットトレーニングを読み込み、配置、初期化
      prefab = Singleton<Soccer.Common.ResourceManager>.I.Load<UnityEngine.Object>(Soccer.Common.ResourceInfo.Training.Shoot.KickTargetObject());
      Transform kickTargetObject = ((GameObject)Instantiate(prefab)).transform;
      Soccer.Common.TrainingObjectSetup.Setup(kickTargetObject.gameObject);
      kickTargetObject.SetParent(gameMgr.transform);
      mKickTargetPanels = kickTargetObject.GetComponent<KickTargetPanels>();
      mKickTargetPanels.Init();
      //ゴールターゲットを読み込み、配置、初期化
      prefab = Singleton<Soccer.Common.ResourceManager>.I.Load<UnityEngine.Object>(Soccer.Common.ResourceInfo.Training.Common.GoalObject());
      GameObject goalTargetObject = ((GameObject)Instantiate(prefab));
      goalTargetObject.transform.SetParent(gameMgr.transform);
      mGoalTarget = goalTargetObject.GetComponent<Training.GoalTarget>();
      mGoalTargetMarker = goalTargetObject.GetComponent<Training.GoalTargetMark>();
      mGoalTarget.InitPanel();
      // The marker is tied to GoalScr[1] and this goal target; GamePlay updates it every frame.
      mGoalTargetMarker.Init(gameMgr.GoalScr[1], mGoalTarget);
      //ボール、カメラ配置
      gameMgr.BallGo.transform.position = mVolleyKickTargetPlaceInfo.playerPos;
      gameMgr.CameraScr.SetTrainingCameraPhase(gameMgr.GameMatchModel.training.questTrainingCameraPlace, true);
      //エフェクトカメラを読み込み、配置、初期化
      prefab = Singleton<Soccer.Common.ResourceManager>.I.Load<UnityEngine.Object>(Soccer.Common.ResourceInfo.InGame.Core.CreateTrainingEffectCamera());
      GameObject effectCameraObject = ((GameObject)Instantiate(prefab));
      Camera effectCamera = effectCameraObject.GetComponent<Camera>();
      // The effect camera copies the main camera's field of view and sits at zero local offset and
      // rotation under it, so both render from the same viewpoint.
      effectCamera.fieldOfView = gameMgr.CameraScr.GetComponent<Camera>().fieldOfView;
      effectCamera.transform.SetParent(gameMgr.CameraScr.transform);
      effectCamera.transform.localPosition = Vector3.zero;
      effectCamera.transform.localRotation = Quaternion.identity;
      //除外対象の選手と、コントロールの設定
      gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
      gameMgr.PlMgrScr.ToAllPl_InGameOff();
      gameMgr.PlMgrScr.CtrlPlChg_SetAutoMode(false);
      mControlPlayer = GetPlayerScr(PlayerManagerScript.TEAM0, 0);
      //ランニングのできる範囲制限
      SetRunEnableRange();
      mIsNextChallenge = false;
      mShootCount = 0;
      Singleton<PuniconScript>.I.SetFlkXAdj(PUNI_RATE);
      gameMgr.trainingUI.SetPoint(0, false);
      StartGame();
    }

    protected override void GameStart() {
      //ゴールパネル入れ替え
      foreach (GoalScript goal in gameMgr.GoalScr) {
        goal.Reset();
      }
      gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
      gameMgr.PlMgrScr.ToAllPl_InGameOff();
      PuniconEnable();
      // ChangePanel reads mIsSuccess before it is reset below, so the panel count advances only
      // after a successful attempt.
      ChangePanel(mIsSuccess);
      mGoalTarget.FreezePanel();
      mGoalTargetMarker.HideTargetMarker();
      //プレイヤーポジション設定
      gameMgr.PlMgrScr.SetBallKeepPlayer(-1, PlayerManagerScript.PL_NONE, 0.5f, false);
      Vector3 originPos = mVolleyKickTargetPlaceInfo.playerPos;
      // The ball is parked on the ground at the player's x and 10000 units along z, out of play
      // until a machine throws it.
      gameMgr.GetBallScr().SetNoFitBallPos(new Vector3(originPos.x, 0.0f, 10000.0f));
      mControlPlayer.transform.localPosition = originPos;
      mControlPlayer.DirRotByNmlVec(Vector3.forward, 1.0f);
      gameMgr.PlMgrScr.SetControlPlayerInit(mControlPlayer.GetPlayerNo());
      mThrowingMachineSet.ReInit();
      // Snapshot so a kick made before this attempt is not taken as new in GamePlayKick.
      mKickInfoId = gameMgr.PlMgrScr.BkInfo_GetBKInfoId();
      mIsSuccess = false;
      mBallKeepTime = 0.0f;
      //タイマーを停止した状態で開始
      PauseTimer();
      gameMgr.CameraScr.SetTrainingCameraPhase(gameMgr.GameMatchModel.training.questTrainingCameraPlace, true);
      gameMgr.FadeStepFadeIn();
      PlayGame();
    }
    protected override void GameOpening() {
      // INIT runs once and parks in PLAY, which does nothing while the start telop plays; the
      // telop callback sets FINISH, whose step calls PlayGame.
      var playPhase = (OPENING_PHASE)Phase1;
      switch (playPhase) {
        case OPENING_PHASE.INIT:
          GameOpeningInit();
          break;
        case OPENING_PHASE.PLAY:
          break;
        case OPENING_PHASE.FINISH:
          PlayGame();
          break;
      }
    }
    protected override void GamePlay() {
      // Phases without a case, such as WAIT during telops, do nothing here, but the marker and
      // point display below still update every frame.
      var playPhase = (IN_GAME_PHASE)Phase1;
      switch (playPhase) {
        case IN_GAME_PHASE.INIT:
          GamePlayInit();
          break;
        case IN_GAME_PHASE.THROW_INI:
          GamePlayThrowIni();
          break;
        case IN_GAME_PHASE.THROW:
          GamePlayThrow();
          break;
        case IN_GAME_PHASE.KICK:
          GamePlayKick();
          break;
        case IN_GAME_PHASE.JUDGE:
          GamePlayJudge();
          break;
        case IN_GAME_PHASE.JUDGE_RESULT:
          GamePlayJudgeResult();
          break;
        case IN_GAME_PHASE.RESTART:
          GamePlayRestart();
          break;
      }
      mGoalTargetMarker.UpdateMarker();
      gameMgr.trainingUI.SetPoint(GetTotalTechnicalPoint(), true);
    }
    protected override void GameResult() {
      // Any phase other than INIT and FINISH does nothing, which keeps WAIT idle.
      var playPhase = (GAME_RESULT_PHASE)Phase1;
      switch (playPhase) {
        case GAME_RESULT_PHASE.INIT:
          GameResultInit();
          break;
        case GAME_RESULT_PHASE.FINISH:
          GameResultFinish();
          break;
      }
    }

    //オープニング初期化
    private void GameOpeningInit() {
      // PLAY is set before the telop starts so this step is not re-entered on later frames.
      SetPhase1((int)OPENING_PHASE.PLAY);
      PlayTelopTrainigStart(() => {
        SetPhase1((int)OPENING_PHASE.FINISH);
      });
    }

    //プレイ中初期化
    private void GamePlayInit() {
      // Waits frame by frame until the fade-in completes; both branches then start the timer, play
      // the sound, put the player in play and go to THROW_INI, the next-challenge branch only
      // after its telop, holding WAIT meanwhile.
      if (gameMgr.IsFadeIn()) {
        if (mIsNextChallenge) {
          mIsNextChallenge = false;
          SetPhase1((int)IN_GAME_PHASE.WAIT);
          PlayTelopNextChallenge(() => {
            StartTimer();
            Singleton<SoundUtil>.I.CallSysSE_TouchLine();
            mControlPlayer.InGameOn();
            SetPhase1((int)IN_GAME_PHASE.THROW_INI);
          });
        }
        else {
          StartTimer();
          Singleton<SoundUtil>.I.CallSysSE_TouchLine();
          mControlPlayer.InGameOn();
          SetPhase1((int)IN_GAME_PHASE.THROW_INI);
        }
      }
    }
    private void GamePlayThrowIni() {
      //最初の射出までランダム
      bool rand = Random.Range(0, 2) == 1;
      mThrowingMachineSet.PlayAnime(rand);
      SetPhase1((int)IN_GAME_PHASE.THROW);
    }
    private void GamePlayThrow() {
      // Waits until the machine's animation has ended, then throws once and moves to KICK.
      if (!mThrowingMachineSet.isPlayAnime) {
        mThrowingMachineSet.Throw(true);
        SetPhase1((int)IN_GAME_PHASE.KICK);
      }
    }
    private void GamePlayKick() {
      //ボールを保持している間は時間を計上する
      if (mControlPlayer.IsBallKeep()) {
        mBallKeepTime += Time.deltaTime;
      }
      else {
        mBallKeepTime = 0.0f;
      }
      //ボールキックしたフレームであるか？
      int tmpKickInfoId = gameMgr.PlMgrScr.BkInfo_GetBKInfoId();
      // A new kick id means the player kicked: only a direct kick goes on to JUDGE, any other kick
      // is a miss with the volley advice.
      if (tmpKickInfoId != mKickInfoId) {
        mGoalTarget.ActivePanel();
        mKickInfoId = tmpKickInfoId;
        mKickInfo = gameMgr.PlMgrScr.GetBallKickInfo();
        if (!mKickInfo.directFlag) {
          //ダイレクトキックじゃなければGameOver
          SetRequestAdvice((int)HintInfo.Advice.VOLLEY_JIMEN);
          SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
        }
        else {
          SetPhase1((int)IN_GAME_PHASE.JUDGE);
        }
      }
      //バウンドしたとき
      else if (gameMgr.GetBallScr().isBound == true) {
        // A bounce before any kick is a miss; possession is set with SetBallKeepPlayer before the
        // result step.
        SetRequestAdvice((int)HintInfo.Advice.VOLLEY_JIMEN);
        gameMgr.PlMgrScr.SetBallKeepPlayer(0, 0, 0.5f, false);
        SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
      }
      //1秒以上ボールを保持し続けたらゲームオーバー
      else if (mBallKeepTime > 1.0f) {
        // Holding the ball over one second without a break and without kicking is a miss; at 60
        // frames per second the 61st frame of a hold reaches about 1.017 s and ends the attempt.
        SetRequestAdvice((int)HintInfo.Advice.VOLLEY_JIMEN);
        SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
      }
    }
  }
  #endregion
}
