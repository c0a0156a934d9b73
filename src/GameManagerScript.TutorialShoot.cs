/*
 * Runs the tutorial's ball-control practice and its two-part shooting practice as step machines,
 * and also holds small data classes for player changes and for sorting players by stamina. Each
 * step method reads its step counters (TutoPhase1, TutoPhase2, TutoPhase3), runs one case per call
 * and moves the counter forward once a condition holds. Their timers add Time.deltaTime, so they
 * expect to be called once per frame. Dialog end callbacks set TutoDlgCbFlag, and later steps wait
 * on that flag, on TutoModelUIBusy and on fade completion. TutoPhase_Shoot runs the shooting
 * explanation and then the shooting practice, and after that moves the tutorial to TUTO_ACTSKL.
 */
using System;
using UnityEngine;
using Soccer.Common;
using Soccer.UI.Tutorial;

public partial class GameManagerScript : Singleton<GameManagerScript>
{
    /// <summary>
    /// Snapshot of one player change for a team: the outgoing player's slot and in-team index, the
    /// incoming player's in-team index, the team name, and each player's name and category. The
    /// static helpers filter a list of these by team.
    /// </summary>
    public class MtcChgDataClass
    {
        public int chgPlayerNo;
        public int chgOldPlInTmNo;
        public int chgNewPlInTmNo;
        public int chgTeamNo;
        public string chgTeamName;
        public string chgOldPlName;
        public string chgNewPlName;
        public int chgOldPlCategory;
        public int chgNewPlCategory;

        /// <summary>
        /// oldPlNo is a player-script slot, which is turned into an in-team index. newPlInTmNo is
        /// already an in-team index. Team 0 reads the player team's name and info; any other teamNo
        /// reads the enemy side. Both in-team indices must be valid for that team's players array,
        /// or the lookups throw.
        /// </summary>
        public MtcChgDataClass(int teamNo, int oldPlNo, int newPlInTmNo)
        {
            this.chgPlayerNo = oldPlNo;
            this.chgOldPlInTmNo = Singleton<PlayerManagerScript>.I.GetPlayerScr(teamNo, oldPlNo).GetPlInTmNo();
            this.chgNewPlInTmNo = newPlInTmNo;
            this.chgTeamNo = teamNo;
            this.chgTeamName = (teamNo == 0 ? Singleton<GameManagerScript>.I.mtcTeamName0 : Singleton<GameManagerScript>.I.mtcTeamName1);
            GameMatchTeamInfo gameMatchTeamInfo = (teamNo == 0) ? Singleton<GameManagerScript>.I.GameMatchModel.matchInfo.playerTeamInfo : Singleton<GameManagerScript>.I.GameMatchModel.matchInfo.enemyTeamInfo;
            this.chgOldPlName = gameMatchTeamInfo.players[this.chgOldPlInTmNo].name;
            this.chgNewPlName = gameMatchTeamInfo.players[this.chgNewPlInTmNo].name;
            this.chgOldPlCategory = gameMatchTeamInfo.players[this.chgOldPlInTmNo].category;
            this.chgNewPlCategory = gameMatchTeamInfo.players[this.chgNewPlInTmNo].category;
        }

        /// <summary>
        /// Sets one bit per team that has at least one entry. For example, entries for teams 0 and
        /// 1 give 1 | 2 = 3, and an empty list gives 0. The &amp; 31 keeps the shift count within
        /// an int's 32 bits.
        /// </summary>
        public static int GetTeamBitmap(System.Collections.Generic.List<MtcChgDataClass> datas)
        {
            int bitmap = 0;
            foreach (MtcChgDataClass chgData in datas)
            {
                bitmap |= 1 << (chgData.chgTeamNo & 31);
            }
            return bitmap;
        }

        /// <summary>
        /// Returns the name stored on the first entry for teamNo. If no entry matches, it returns
        /// an empty string.
        /// </summary>
        public static string GetTeamName(System.Collections.Generic.List<MtcChgDataClass> datas, int teamNo)
        {
            foreach (MtcChgDataClass chgData in datas)
            {
                if (chgData.chgTeamNo == teamNo)
                {
                    return chgData.chgTeamName;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Collects the outgoing names (isOld true) or the incoming names for teamNo, in list
        /// order. If no entry matches, the array is empty.
        /// </summary>
        public static string[] GetTeamPlayerNames(System.Collections.Generic.List<MtcChgDataClass> datas, int teamNo, bool isOld)
        {
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
            foreach (MtcChgDataClass chgData in datas)
            {
                if (chgData.chgTeamNo == teamNo)
                {
                    names.Add(isOld ? chgData.chgOldPlName : chgData.chgNewPlName);
                }
            }
            return names.ToArray();
        }

        /// <summary>
        /// Same filtering as GetTeamPlayerNames, but for the category values.
        /// </summary>
        public static int[] GetTeamPlayerCategories(System.Collections.Generic.List<MtcChgDataClass> datas, int teamNo, bool isOld)
        {
            System.Collections.Generic.List<int> categories = new System.Collections.Generic.List<int>();
            foreach (MtcChgDataClass chgData in datas)
            {
                if (chgData.chgTeamNo == teamNo)
                {
                    categories.Add(isOld ? chgData.chgOldPlCategory : chgData.chgNewPlCategory);
                }
            }
            return categories.ToArray();
        }
    }

    /// <summary>
    /// Per-player record used when picking players to change for the CPU side; the records are
    /// ordered with SortFunc.
    /// </summary>
    private class MtcChgCPUDataClass
    {
        public int plCategory;
        public int plTeamIndex;
        public int plScrIndex;
        public float plStamina;
        public int[] plPassiveSkillIds;

        /// <summary>
        /// Orders by plStamina, lowest first; equal stamina gives 0. Used as a Comparison, this
        /// sorts records from lowest to highest stamina.
        /// </summary>
        public static int SortFunc(MtcChgCPUDataClass a, MtcChgCPUDataClass b)
        {
            if (a.plStamina == b.plStamina)
            {
                return 0;
            }
            if (a.plStamina < b.plStamina)
            {
                return -1;
            }
            return 1;
        }
    }

    private abstract partial class TrainingBase
    {
        protected GameManagerScript.TrainingBase mTraining;
        protected GameManagerScript gameMgr;

        /// <summary>
        /// Subclasses start up here and report through onComplete with a bool result.
        /// </summary>
        protected abstract void OnInit(Action<bool> onComplete);
    }

    /// <summary>
    /// Ball-control practice for team 0 player 1. Steps 0 to 6 are: place the ball at the centre
    /// and the player on the near side, show the intro with a start model and jingle, wait for the
    /// dialog, release control, wait until the player holds the ball, praise, then fade out. It
    /// returns true only on the call where the fade-out finishes, after TutoPhase2 is back at 0 and
    /// every restriction is lifted.
    /// </summary>
    private bool TutoPhase_PuniOpe()
    {
        bool isDone = false;
        PlayerScript playerScr = this.PlMgrScr.GetPlayerScr(0, 1);
        switch (this.TutoPhase2)
        {
            case 0:
                this.TutoPhase2++;
                this.TutoPlayerPosOut();
                this.TutoPlayerOtherInit();
                // Multiplying by -0f still yields 0, so the ball starts at the field centre.
                this.BallScr.SetNoFitBallPos(new UnityEngine.Vector3(this.FieldScr.ptcWIDTH_H * -0f, 0f, this.FieldScr.ptcHEIGHT_H * -0f));
                // This z of -0.35 of the half height is below the clamp at the end of the method,
                // so the same call moves it to -0.3. For example, with ptcHEIGHT_H 50, z starts at
                // -17.5 and becomes -15.
                playerScr.transform.position = new UnityEngine.Vector3(0f, 0f, this.FieldScr.ptcHEIGHT_H * -0.35f);
                this.PlMgrScr.ToPl_SetCtrlTrDisable(0, 1, true);
                this.PlMgrScr.ToPl_SetKickDisable(0, 1, true);
                this.PlMgrScr.ToPl_SetInGameFlag(0, 1, false);
                // Keeps stamina at maximum for the whole practice; step 6 turns this off.
                this.PlMgrScr.SetStmAllTimeMax(true);
                this.PuniconScr.SetFlkMarkOff(true);
                this.CameraScr.SetCameraTutoPuni(true);
                break;
            case 1:
                this.TutoPhase2++;
                UI_TutoInGameWindow.SetMessageStringEternal("<col #ff0000ff>ぷにコン<colend>で選手を操り、ボールを\n取りに行ってみてください。", false);
                base.StartCoroutine(this.DialogTimeDelay(2f, delegate
                {
                    this.TutoSetModelUI(2.1f, ModelUIManager.ModelType.TrainingStart);
                    Singleton<SoundUtil>.I.CallJingle("jingle_012", null);
                }));
                // Sets a 2.3 s window timing, just after the 2 s delayed start model and jingle.
                UI_TutoInGameWindow.SetOptTime(2.3f);
                // The flag is cleared before the callback is registered, so step 2 waits for this
                // dialog and not a leftover one.
                this.TutoDlgCbFlag = false;
                UI_TutoInGameWindow.SetEndMessageCallbackOnce(delegate
                {
                    this.TutoDlgCbFlag = true;
                });
                this.FadeStepFadeIn();
                break;
            case 2:
                if (this.TutoDlgCbFlag)
                {
                    this.TutoPhase2++;
                    this.TutoGeneralFlag0 = false;
                    UI_TutoInGameWindow.ForceClose();
                }
                break;
            case 3:
                // Control is handed over only after the start model has finished, so the player
                // cannot move while it is on screen.
                if (!this.TutoModelUIBusy)
                {
                    this.TutoPhase2++;
                    Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.TrainingStart, 0);
                    Singleton<SoundUtil>.I.CallSound("se_sys_010");
                    this.PlMgrScr.ToPl_SetInGameFlag(0, 1, true);
                    UI_TutoInGameWindow.SetCaption(Singleton<TextManager>.I.Translate(Lang.INGAMETUTORIAL_TUTO_CAPTION_MOVE, new object[0]));
                    this.TutoPhase3 = 0;
                    // Starting at 3.8 against the 4 s threshold in the hint loop, the first hint
                    // appears about 0.2 s after control is given.
                    this.TutoTimer2 = 3.8f;
                }
                break;
            case 4:
                if (playerScr.IsBallKeep())
                {
                    this.TutoPhase2++;
                    this.TutoSetDelaySd(0f, "se_adc_207");
                    UI_TutoInGameWindow.HideFinger();
                    UI_TutoInGameWindow.EndCaption();
                    UI_TutoInGameWindow.SetMessageStringEternal("はい！　ボールが取れましたね！\nいい感じですよ！", false);
                    UI_TutoInGameWindow.SetOptIsTapDelay(true, 1f);
                    this.TutoDlgCbFlag = false;
                    UI_TutoInGameWindow.SetEndMessageCallbackOnce(delegate
                    {
                        this.TutoDlgCbFlag = true;
                    });
                    this.TutoSetModelUI(2.1f, ModelUIManager.ModelType.Success);
                }
                else
                {
                    // Hint cycle while the ball isn't held. Sub-step 0 counts up to 4 s and
                    // records in TutoGeneralFlag0 whether the control pad was ever active, which
                    // picks which hint to show. Sub-step 1 shows the finger for 2.8 s, then
                    // resets.
                    switch (this.TutoPhase3)
                    {
                        case 0:
                            // Once set, the flag stays true until sub-step 1 clears it, so
                            // touching the pad at any time during the wait chooses the second
                            // message.
                            if (this.PuniSts.IsActive)
                            {
                                this.TutoGeneralFlag0 = true;
                            }
                            this.TutoTimer2 += UnityEngine.Time.deltaTime;
                            if (this.TutoTimer2 >= 4f)
                            {
                                this.TutoPhase3++;
                                this.TutoTimer2 = 2.8f;
                                UI_TutoInGameWindow.SetFinger();
                                if (!this.TutoGeneralFlag0)
                                {
                                    base.StartCoroutine(this.DialogTimeDelay(0.5f, delegate
                                    {
                                        UI_TutoInGameWindow.SetMessageStringEternal("画面を<col #ff0000ff>タッチしてスライド<colend>すると\n選手が移動しますよ！", false);
                                    }));
                                }
                                else
                                {
                                    UI_TutoInGameWindow.SetMessageStringEternal("ボールにぶつかる感じで！\n頑張って！", false);
                                }
                            }
                            break;
                        case 1:
                            this.TutoTimer2 -= UnityEngine.Time.deltaTime;
                            if (this.TutoTimer2 <= 0f)
                            {
                                UI_TutoInGameWindow.HideFinger();
                                UI_TutoInGameWindow.ForceClose();
                                this.TutoPhase3 = 0;
                                // Resetting to 0 rather than 3.8 means each later hint waits the
                                // full 4 s.
                                this.TutoTimer2 = 0f;
                                this.TutoGeneralFlag0 = false;
                            }
                            break;
                    }
                }
                break;
            case 5:
                // Waits for both the praise dialog and the Success model before fading out.
                if (this.TutoDlgCbFlag && !this.TutoModelUIBusy)
                {
                    this.TutoPhase2++;
                    UI_TutoInGameWindow.ForceClose();
                    UI_TutoInGameWindow.HideFinger();
                    this.FadeStepSet(1f, 0.5f, 0.5f, UnityEngine.Color.black);
                }
                break;
            case 6:
                if (this.FadeStepIsOutFix())
                {
                    isDone = true;
                    this.TutoPhase2 = 0;
                    this.PuniconScr.SetFlkMarkOff(false);
                    this.PlMgrScr.SetStmAllTimeMax(false);
                    this.PlMgrScr.ToPl_SetInGameFlag(0, 1, false);
                    this.PlMgrScr.ToPl_SetKickDisable(0, 1, false);
                    this.PlMgrScr.ToPl_SetCtrlTrDisable(0, 1, false);
                }
                break;
        }
        // Runs every call, whatever the step. It keeps the player inside z from -0.3 to 0.13 and x
        // from -0.35 to 0.35 of the field half sizes. For example, with ptcWIDTH_H 30, x is held
        // between -10.5 and 10.5.
        UnityEngine.Vector3 position = playerScr.transform.position;
        if (position.z > this.FieldScr.ptcHEIGHT_H * 0.13f)
        {
            position.z = this.FieldScr.ptcHEIGHT_H * 0.13f;
        }
        else if (position.z < this.FieldScr.ptcHEIGHT_H * -0.3f)
        {
            position.z = this.FieldScr.ptcHEIGHT_H * -0.3f;
        }
        if (position.x > this.FieldScr.ptcWIDTH_H * 0.35f)
        {
            position.x = this.FieldScr.ptcWIDTH_H * 0.35f;
        }
        else if (position.x < this.FieldScr.ptcWIDTH_H * -0.35f)
        {
            position.x = this.FieldScr.ptcWIDTH_H * -0.35f;
        }
        playerScr.transform.position = position;
        return isDone;
    }

    /// <summary>
    /// The explanation runs first; TutoPhase_ShootExp advances TutoPhase1 itself in its last step.
    /// When the shooting practice returns true, the tutorial moves to the action-skill phase and
    /// the window closes.
    /// </summary>
    private void TutoPhase_Shoot()
    {
        switch (this.TutoPhase1)
        {
            case 0:
                if (this.TutoPhase_ShootExp())
                {
                    this.TutoPhase1++;
                }
                break;
            case 1:
                if (this.TutoPhase_ShootOpe())
                {
                    this.SetTutoPhase(GameManagerScript.TUTO_PHASE.TUTO_ACTSKL);
                    UI_TutoInGameWindow.ForceClose();
                }
                break;
        }
    }

    /// <summary>
    /// Demo part of the shooting lesson. The control pad plays recorded input (ShootDemoTbl_Run0,
    /// then Run1) while the player dribbles toward the goal with the keeper placed on the goal
    /// line. The method finishes by moving TutoPhase1 forward directly, so its returned value stays
    /// false.
    /// </summary>
    private bool TutoPhase_ShootExp()
    {
        bool isDone = false;
        PlayerScript playerScr = this.PlMgrScr.GetPlayerScr(0, 1);
        UnityEngine.GameObject keeperGo = this.PlMgrScr.GetPlayerGo(1, 0);
        PlayerScript keeperScr = this.PlMgrScr.GetPlayerScr(1, 0);
        switch (this.TutoPhase2)
        {
            case 0:
                AjaxTopController.Dummy.Action(null, null, null);
                this.TutoPhase2++;
                this.TutoPlayerPosOut();
                this.TutoPlayerOtherInit();
                UI_TutoInGameWindow.AppearDesc();
                UI_TutoInGameWindow.SetMessageStringEternal("さて、次はいよいよ\nシュートの練習です！", false);
                // Skipping jumps straight to the fade step and sets TutoDlgCbFlag as if the dialog
                // had ended. TutoPhase_ShootOpe step 2 later relies on this flag still being true.
                UI_TutoInGameWindow.SetSkipAction(delegate
                {
                    this.TutoPhase2 = 3;
                    this.TutoDlgCbFlag = true;
                });
                playerScr.transform.position = new UnityEngine.Vector3(0f, 0f, this.FieldScr.ptcHEIGHT_H * 0.35f);
                keeperGo.SetActive(true);
                keeperScr.transform.position = new UnityEngine.Vector3(0f, 0f, this.FieldScr.ptcHEIGHT_H * 0.9999f);
                this.PlMgrScr.ToPl_SetCtrlTrDisable(0, 1, true);
                this.PlMgrScr.ToPl_SetKickDisable(0, 1, true);
                this.PlMgrScr.ToPl_SetInGameFlag(0, 1, true);
                this.PlMgrScr.SetStmAllTimeMax(true);
                // Pass and volley kick are blocked and shoot is allowed, so a flick during the
                // lesson can only shoot.
                this.PlMgrScr.ToPl_SetPassDisable(0, 1, true);
                this.PlMgrScr.ToPl_SetShootDisable(0, 1, false);
                this.PlMgrScr.ToPl_SetVKickDisable(0, 1, true);
                this.TutoPhase_ShootOpe_BallSet();
                // Puts the ball at the player's feet so the demo starts already dribbling.
                this.PlMgrScr.SetBallKeepPlayer(0, 1, 1f, false);
                this.PlIconGo.SetActive(true);
                // The facing is set both by direction and by an explicit zero rotation, so the
                // player looks straight up-field at the goal.
                playerScr.DirRotByNmlVec(UnityEngine.Vector3.forward, 1f);
                playerScr.transform.rotation = UnityEngine.Quaternion.Euler(0f, 0f, 0f);
                this.CameraScr.SetCameraTutoPuni(true);
                this.PuniconScr.SetDemoMode(true);
                this.PuniconScr.SetDemoFinger(true);
                this.PausePuniOkFlag = true;
                this.TutoGameUIScr.SetExplan(true);
                this.FadeStepFadeIn();
                break;
            case 1:
                this.TutoPhase2++;
                this.PuniconScr.DemoDataStart(GameManagerScript.ShootDemoTbl_Run0);
                break;
            case 2:
                // The second demo table starts only once the player reaches the shooting area. The
                // z there is kept in TutoPtcAreaBackPos, and step 4 moves it forward by 6.
                if (playerScr.PlIsShootArea())
                {
                    this.TutoPhase2++;
                    this.PuniconScr.DemoDataStart(GameManagerScript.ShootDemoTbl_Run1);
                    this.TutoPtcAreaBackPos = playerScr.transform.position.z;
                    UI_TutoInGameWindow.SetMessage(0);
                    UI_TutoInGameWindow.SetOptIsTapDelay(true, 1f);
                    this.TutoDlgCbFlag = false;
                    // This callback removes itself on its first call, so only the first window end
                    // sets the flag.
                    UI_TutoInGameWindow.SetEndWindowCallback(delegate(int messageId)
                    {
                        this.TutoDlgCbFlag = true;
                        UI_TutoInGameWindow.SetEndWindowCallback(null);
                    });
                }
                break;
            case 3:
                if (this.TutoDlgCbFlag)
                {
                    this.TutoPhase2++;
                    this.FadeStepSet(1f, 0.3f, 0.3f, UnityEngine.Color.black);
                    UI_TutoInGameWindow.ForceClose();
                    UI_TutoInGameWindow.HideDesc();
                }
                break;
            case 4:
                // Only after the screen is fully dark are the demo and pause permission turned
                // off, so the switch to live play is never seen.
                if (this.FadeStepIsOutFix())
                {
                    this.TutoPhase1++;
                    this.TutoPhase2 = 0;
                    this.TutoPtcAreaBackPos += 6f;
                    this.PlMgrScr.ToPl_SetInGameFlag(0, 1, false);
                    this.PausePuniOkFlag = false;
                    this.PuniconScr.SetDemoMode(false);
                }
                break;
        }
        return isDone;
    }

    /// <summary>
    /// Live shooting practice. After setup and the start model, step 5 loops until
    /// TutoShoot_EndFlag is set. Inside it, TutoPhase3 0 and 1 give hints, 100 to 104 handle one
    /// kick from the shot through its dialog to a new ball. Step 7 returns true after the fade-out
    /// and lifts the restrictions.
    /// </summary>
    private bool TutoPhase_ShootOpe()
    {
        bool isDone = false;
        PlayerScript playerScr = this.PlMgrScr.GetPlayerScr(0, 1);
        UnityEngine.GameObject keeperGo = this.PlMgrScr.GetPlayerGo(1, 0);
        PlayerScript keeperScr = this.PlMgrScr.GetPlayerScr(1, 0);
        switch (this.TutoPhase2)
        {
            case 0:
                this.TutoPhase2++;
                this.TutoPlayerPosOut();
                this.TutoPlayerOtherInit();
                // This z is replaced on the same call by the fixed 0.7 line at the end of the
                // method.
                playerScr.transform.position = new UnityEngine.Vector3(0f, 0f, this.FieldScr.ptcHEIGHT_H * 0.98f);
                keeperGo.SetActive(true);
                keeperScr.transform.position = new UnityEngine.Vector3(0f, 0f, this.FieldScr.ptcHEIGHT_H * 0.9999f);
                this.PlMgrScr.ToPl_SetCtrlTrDisable(0, 1, true);
                this.PlMgrScr.ToPl_SetKickDisable(0, 1, true);
                this.PlMgrScr.ToPl_SetInGameFlag(0, 1, false);
                this.PlMgrScr.SetStmAllTimeMax(true);
                this.PlMgrScr.ToPl_SetPassDisable(0, 1, true);
                this.PlMgrScr.ToPl_SetShootDisable(0, 1, false);
                this.PlMgrScr.ToPl_SetVKickDisable(0, 1, true);
                // Stores the current kick id so that TutoPhase_ShootOpe_ShootCk only reacts to
                // kicks made after this point.
                this.TutoKickInfoId = this.PlMgrScr.BkInfo_GetBKInfoId();
                this.TutoKickWkCtr = 0;
                this.TutoKickSkCtr = 0;
                // The ball counter starts at 0, so the first ball goes to the left spot and then
                // alternates.
                this.TutoBallCtr = 0;
                // First wait before the auto-run hint. After the hint has been shown once, it
                // grows to 6 s.
                this.TutoShoot_NtTime = 2.5f;
                this.TutoPhase_ShootOpe_BallSet();
                this.PlMgrScr.SetBallKeepPlayer(0, 1, 1f, false);
                playerScr.DirRotByNmlVec(UnityEngine.Vector3.forward, 1f);
                playerScr.transform.rotation = UnityEngine.Quaternion.Euler(0f, 0f, 0f);
                this.TutoShoot_EndFlag = false;
                break;
            case 1:
                this.TutoPhase2++;
                this.PlIconGo.SetActive(true);
                this.FadeStepFadeIn();
                break;
            case 2:
                // Relies on TutoDlgCbFlag still being true from the end of the explanation,
                // because step 0 does not clear it.
                if (this.TutoDlgCbFlag)
                {
                    this.TutoPhase2++;
                    this.TutoDlgCbFlag = false;
                    // The delayed callback sets this flag after 2 s, so step 4 cannot hide the
                    // start model before it has been shown.
                    this.ShootCoroutineFlag = false;
                    UI_TutoInGameWindow.SetMessageStringEternal("それでは、\nゴールに向かって<col #ff0000ff>フリック<colend>して\nシュートしてみましょう！", false);
                    UI_TutoInGameWindow.SetOptTime(2.5f);
                    base.StartCoroutine(this.DialogTimeDelay(2f, delegate
                    {
                        this.TutoSetModelUI(2.1f, ModelUIManager.ModelType.TrainingStart);
                        Singleton<SoundUtil>.I.CallJingle("jingle_012", null);
                        this.ShootCoroutineFlag = true;
                    }));
                    UI_TutoInGameWindow.SetEndMessageCallbackOnce(delegate
                    {
                        this.TutoDlgCbFlag = true;
                    });
                }
                break;
            case 3:
                if (this.TutoDlgCbFlag)
                {
                    this.TutoPhase2++;
                }
                break;
            case 4:
                if (!this.TutoModelUIBusy && this.ShootCoroutineFlag)
                {
                    this.TutoPhase2++;
                    Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.TrainingStart, 0);
                    this.TutoPhase3 = 0;
                    // Together with TutoRunFlag true, 4.5 against the 5 s threshold shows the
                    // flick hint about 0.5 s after start if the player already holds the ball.
                    this.TutoRunTimer = 4.5f;
                    this.TutoRunFlag = true;
                    // A negative value keeps the ball-removal countdown after the switch idle
                    // until a shot result arms it.
                    this.TutoShoot_BallErTimer = -1f;
                    this.GoalScr[0].Reset();
                    this.GoalScr[1].Reset();
                    UI_TutoInGameWindow.ForceClose();
                    Singleton<SoundUtil>.I.CallSound("se_sys_010");
                    this.PlMgrScr.ToPl_SetCtrlTrDisable(0, 1, false);
                    this.PlMgrScr.ToPl_SetKickDisable(0, 1, false);
                    this.PlMgrScr.ToPl_SetInGameFlag(0, 1, true);
                    UI_TutoInGameWindow.SetCaptionHigh();
                    UI_TutoInGameWindow.SetCaption(Singleton<TextManager>.I.Translate(Lang.INGAMETUTORIAL_TUTO_CAPTION_SHOOT, new object[0]));
                }
                break;
            case 5:
                switch (this.TutoPhase3)
                {
                    case 0:
                        // A detected kick jumps to 100. Otherwise TutoRunFlag tracks whether the
                        // player holds the ball, and TutoRunTimer measures how long that has
                        // lasted. 5 s with the ball gives the flick hint. TutoShoot_NtTime without
                        // the ball gives the hint that players without the ball run to it on their
                        // own.
                        if (this.TutoPhase_ShootOpe_ShootCk())
                        {
                            this.TutoPhase3 = 100;
                            this.TutoShoot_Timer = 0f;
                        }
                        else
                        {
                            if (!this.TutoRunFlag)
                            {
                                if (playerScr.IsBallKeep())
                                {
                                    this.TutoRunFlag = true;
                                    this.TutoRunTimer = 0f;
                                }
                                else
                                {
                                    this.TutoRunTimer += UnityEngine.Time.deltaTime;
                                    if (this.TutoRunTimer >= this.TutoShoot_NtTime)
                                    {
                                        this.TutoPhase3++;
                                        // Only the first auto-run hint uses the short 2.5 s wait;
                                        // every later one waits 6 s.
                                        if (this.TutoShoot_NtTime < 5f)
                                        {
                                            this.TutoShoot_NtTime = 6f;
                                        }
                                        this.TutoTimer2 = 3f;
                                        UI_TutoInGameWindow.SetMessageStringEternal("ボールを持っていない選手は、\n画面をさわらなければ<col #ff0000ff>自動で<colend>\nボールに向かって走ります。", false);
                                    }
                                }
                            }
                            else if (!playerScr.IsBallKeep())
                            {
                                this.TutoRunFlag = false;
                                this.TutoRunTimer = 0f;
                            }
                            else
                            {
                                this.TutoRunTimer += UnityEngine.Time.deltaTime;
                                if (this.TutoRunTimer >= 5f)
                                {
                                    this.TutoPhase3++;
                                    this.TutoTimer2 = 3f;
                                    UI_TutoInGameWindow.SetMessageStringEternal("ゴールに向かって\n<col #ff0000ff>フリック<colend>してみましょう！\nシュートーッ！！", false);
                                }
                            }
                        }
                        break;
                    case 1:
                        if (this.TutoPhase_ShootOpe_ShootCk())
                        {
                            this.TutoPhase3 = 100;
                            this.TutoShoot_Timer = 0f;
                        }
                        else
                        {
                            // Each hint stays for 3 s, then the watch restarts with the timers
                            // cleared.
                            this.TutoTimer2 -= UnityEngine.Time.deltaTime;
                            if (this.TutoTimer2 <= 0f)
                            {
                                this.TutoPhase3 = 0;
                                this.TutoRunTimer = 0f;
                                this.TutoRunFlag = false;
                                UI_TutoInGameWindow.ForceClose();
                            }
                        }
                        break;
                    case 100:
                        // Gives a 0.3 s pause after the kick before the response message appears.
                        // When TutoTmpMsg is null, nothing is shown and step 101 follows anyway.
                        this.TutoShoot_Timer += UnityEngine.Time.deltaTime;
                        if (this.TutoShoot_Timer > 0.3f)
                        {
                            this.TutoPhase3++;
                            if (this.TutoTmpMsg != null)
                            {
                                UI_TutoInGameWindow.SetMessageStringEternal(this.TutoTmpMsg, false);
                                UI_TutoInGameWindow.SetOptIsTapDelay(true, 1f);
                                this.TutoDlgCbFlag = false;
                                UI_TutoInGameWindow.SetEndMessageCallbackOnce(delegate
                                {
                                    this.TutoDlgCbFlag = true;
                                });
                            }
                        }
                        break;
                    case 101:
                        // TutoShoot_Timer is not reset when 101 starts, so the 2.6 s limit counts
                        // from the kick, about 2.3 s after this check begins.
                        this.TutoShoot_Timer += UnityEngine.Time.deltaTime;
                        if (this.TutoCheckInGoal())
                        {
                            this.TutoPhase3++;
                            this.TutoSetModelUI(2.5f, ModelUIManager.ModelType.Goal);
                            // Each outcome (goal, ball out of the field, or timeout) arms a 0.3 s
                            // countdown. When it runs out, the ball is removed with an effect.
                            this.TutoShoot_BallErTimer = 0.3f;
                            Singleton<SoundUtil>.I.CallSound("se_adc_207");
                        }
                        else if (!this.FieldScr.checkLine(this.BallGo.transform.position))
                        {
                            this.TutoPhase3++;
                            this.TutoShoot_BallErTimer = 0.3f;
                            Singleton<SoundUtil>.I.CallSound("se_adc_208");
                        }
                        else if (this.TutoShoot_Timer >= 2.6f)
                        {
                            this.TutoPhase3++;
                            this.TutoShoot_BallErTimer = 0.3f;
                        }
                        break;
                    case 102:
                        // With the end flag set, this leaves the loop for step 6, which waits for
                        // the closing dialog. Without a message, the second increment skips the
                        // dialog wait at 103 and goes straight to 104.
                        if (this.TutoShoot_EndFlag)
                        {
                            this.TutoPhase2++;
                            this.TutoPhase3 = 0;
                        }
                        else
                        {
                            this.TutoPhase3++;
                            if (this.TutoTmpMsg == null)
                            {
                                this.TutoPhase3++;
                            }
                        }
                        break;
                    case 103:
                        if (this.TutoDlgCbFlag)
                        {
                            UI_TutoInGameWindow.ForceClose();
                            this.TutoPhase3++;
                        }
                        break;
                    case 104:
                        // Waits until the ball-removal countdown below has run out, then restores
                        // control and places the next ball on the opposite spot.
                        if (this.TutoShoot_BallErTimer < 0f)
                        {
                            this.TutoPhase3 = 0;
                            this.TutoRunTimer = 0f;
                            this.TutoRunFlag = false;
                            this.GoalScr[0].Reset();
                            this.GoalScr[1].Reset();
                            this.PlMgrScr.ToPl_SetCtrlTrDisable(0, 1, false);
                            this.PlMgrScr.ToPl_SetInGameFlag(0, 1, true);
                            this.TutoPhase_ShootOpe_BallSet();
                        }
                        break;
                }
                // Runs after each TutoPhase3 case while armed. It counts down from 0.3, and on the
                // frame it drops below 0 it leaves the lost-ball effect for 1 s, hides the ball
                // and clears its shot flag.
                if (this.TutoShoot_BallErTimer >= 0f)
                {
                    this.TutoShoot_BallErTimer -= UnityEngine.Time.deltaTime;
                    if (this.TutoShoot_BallErTimer < 0f)
                    {
                        UnityEngine.GameObject lostEffect = this.InstantiateObject(AssetBundleManager.InGame.EffBallLostPath());
                        lostEffect.transform.position = this.BallScr.transform.position;
                        UnityEngine.Object.Destroy(lostEffect, 1f);
                        this.BallGo.SetActive(false);
                        this.BallScr.shotFlag = false;
                    }
                }
                break;
            case 6:
                // Waits for the closing dialog and the Goal model, if one is playing, before the
                // fade-out.
                if (this.TutoDlgCbFlag && !this.TutoModelUIBusy)
                {
                    this.TutoPhase2++;
                    this.FadeStepSet(1f, 0.3f, 0.3f, UnityEngine.Color.black);
                    UI_TutoInGameWindow.ForceClose();
                }
                break;
            case 7:
                if (this.FadeStepIsOutFix())
                {
                    isDone = true;
                    this.TutoPhase2 = 0;
                    this.PlIconGo.SetActive(false);
                    this.PlMgrScr.ToPl_SetVKickDisable(0, 1, false);
                    this.PlMgrScr.ToPl_SetPassDisable(0, 1, false);
                    this.PlMgrScr.ToPl_SetShootDisable(0, 1, false);
                    this.PlMgrScr.SetStmAllTimeMax(false);
                    this.PlMgrScr.ToPl_SetInGameFlag(0, 1, false);
                    this.PlMgrScr.ToPl_SetKickDisable(0, 1, false);
                    this.PlMgrScr.ToPl_SetCtrlTrDisable(0, 1, false);
                }
                break;
        }
        // Locks the player to the z line at 0.7 of the half height and keeps x within ±0.35 of the
        // half width. The player can only slide sideways.
        UnityEngine.Vector3 position = playerScr.transform.position;
        position.z = this.FieldScr.ptcHEIGHT_H * 0.7f;
        if (position.x > this.FieldScr.ptcWIDTH_H * 0.35f)
        {
            position.x = this.FieldScr.ptcWIDTH_H * 0.35f;
        }
        else if (position.x < this.FieldScr.ptcWIDTH_H * -0.35f)
        {
            position.x = this.FieldScr.ptcWIDTH_H * -0.35f;
        }
        playerScr.transform.position = position;
        return isDone;
    }

    /// <summary>
    /// A new kick shows up as a change in the kick id from BkInfo_GetBKInfoId. Each change counts
    /// once: it builds the reply, which also counts the kick, and freezes the player's control.
    /// From the fourth kick, whatever their kinds, the reply becomes the closing message and
    /// TutoShoot_EndFlag is set.
    /// </summary>
    private bool TutoPhase_ShootOpe_ShootCk()
    {
        bool result = false;
        int kickInfoId = this.PlMgrScr.BkInfo_GetBKInfoId();
        if (kickInfoId != this.TutoKickInfoId)
        {
            this.TutoKickInfoId = kickInfoId;
            this.TutoTmpMsg = this.TutoPhase_ShootOpe_KickMsg();
            // The counters are counted by TutoPhase_ShootOpe_KickMsg just above, so this sum
            // already includes the current kick. For example, weak, strong, weak, weak gives 3 + 1
            // = 4 on the fourth kick.
            if (this.TutoKickSkCtr + this.TutoKickWkCtr >= 4)
            {
                UI_TutoInGameWindow.EndCaption();
                this.TutoTmpMsg = "はい！　シュートの練習、\nいい感じでしたね！\n最後の練習に進みますよ。";
                this.TutoShoot_EndFlag = true;
            }
            this.TutoShoot_Timer = 0f;
            this.PlMgrScr.ToPl_SetInGameFlag(0, 1, false);
            this.PlMgrScr.ToPl_SetCtrlTrDisable(0, 1, true);
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Places the ball on the 0.7 line at -0.14 or +0.14 of the half width, chosen by TutoBallCtr,
    /// then flips the counter. The spots alternate left, right, left.
    /// </summary>
    private void TutoPhase_ShootOpe_BallSet()
    {
        switch (this.TutoBallCtr)
        {
            case 0:
                this.BallScr.SetNoFitBallPos(new UnityEngine.Vector3(this.FieldScr.ptcWIDTH_H * -0.14f, 0f, this.FieldScr.ptcHEIGHT_H * 0.7f));
                break;
            case 1:
                this.BallScr.SetNoFitBallPos(new UnityEngine.Vector3(this.FieldScr.ptcWIDTH_H * 0.14f, 0f, this.FieldScr.ptcHEIGHT_H * 0.7f));
                break;
        }
        this.BallGo.SetActive(true);
        // 1 - x swaps 0 and 1, so the counter only ever holds those two values.
        this.TutoBallCtr = 1 - this.TutoBallCtr;
    }

    /// <summary>
    /// Picks the reply to a kick from its kind and from how many kicks of each kind came before. A
    /// kick with contrastFlag false counts in TutoKickWkCtr, one with it set counts in
    /// TutoKickSkCtr. A null result means no dialog is shown for that kick.
    /// </summary>
    private string TutoPhase_ShootOpe_KickMsg()
    {
        string result = null;
        BallKickInfoData ballKickInfo = this.PlMgrScr.GetBallKickInfo();
        int kickKind = 0;
        if (!ballKickInfo.contrastFlag)
        {
            kickKind = 0;
        }
        else
        {
            kickKind = 1;
        }
        switch (kickKind)
        {
            case 0:
                // The reply depends on how many kicks of the other kind came first. With none: the
                // first kick of this kind asks for the other kind, and the second shows the
                // sensitivity message unless TutoOptAdvFlag is set. With one or two of the other
                // kind, only the first kick of this kind gets praise. With three or more, there is
                // no reply.
                switch (this.TutoKickSkCtr)
                {
                    case 0:
                        if (this.TutoKickWkCtr == 0)
                        {
                            result = "<col #0066ccff>弱フリック<colend>のシュート\nですね！　次は、<col #cc6600ff>強フリック<colend>で\nシュートしてみてください。";
                        }
                        else if (this.TutoKickWkCtr == 1)
                        {
                            if (!this.TutoOptAdvFlag)
                            {
                                result = "思うように<col #ff0000ff>フリック<colend>できないなら\n<col #ff0000ff>『ポーズ』<colend>ボタンのオプションで\n<col #ff0000ff>フリック感度<colend>を変更しましょう。";
                            }
                            else
                            {
                                result = "いいシュートですね！\n<col #cc6600ff>強フリック<colend>で\nシュートしてみてください。";
                            }
                        }
                        break;
                    case 1:
                    case 2:
                        if (this.TutoKickWkCtr == 0)
                        {
                            result = "いいシュートですね！\nもう少しシュートの練習を\nしましょうか！";
                        }
                        break;
                }
                // The count goes up after the reply is chosen, so the cases above use the count
                // before this kick. A third non-contrast kick with no contrast kicks finds
                // TutoKickWkCtr 2 and gets no reply.
                this.TutoKickWkCtr++;
                break;
            case 1:
                // Mirror of the branch above with the two counters swapped. For example, a first
                // contrast kick after one non-contrast kick finds TutoKickWkCtr 1 and gets the
                // praise message.
                switch (this.TutoKickWkCtr)
                {
                    case 0:
                        if (this.TutoKickSkCtr == 0)
                        {
                            result = "<col #cc6600ff>強フリック<colend>のシュートですね！\n次は<col #0066ccff>弱フリック<colend>の\nシュートに挑戦してみましょう！";
                        }
                        else if (this.TutoKickSkCtr == 1)
                        {
                            if (!this.TutoOptAdvFlag)
                            {
                                result = "思うように<col #ff0000ff>フリック<colend>できないなら\n<col #ff0000ff>『ポーズ』<colend>ボタンのオプションで\n<col #ff0000ff>フリック感度<colend>を変更しましょう。";
                            }
                            else
                            {
                                result = "いいシュートですね！\n<col #0066ccff>弱フリック<colend>の\nシュートに挑戦してみましょう！";
                            }
                        }
                        break;
                    case 1:
                    case 2:
                        if (this.TutoKickSkCtr == 0)
                        {
                            result = "いいシュートですね！\nもう少しシュートの練習を\nしましょうか！";
                        }
                        break;
                }
                this.TutoKickSkCtr++;
                break;
        }
        return result;
    }
}
