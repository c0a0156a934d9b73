/*
 * Runs the per-frame sub-states of several sliding and tackling actions, each as a switch on
 * mPhase1 that begins at phase 0 and moves forward one step at a time. The phases count down
 * mTimer1 with game time (DeltaTime3D), except the action-skill demo phase, which uses
 * RealTimeSpan and stops counting while the game is paused. Every ActSklActON issued here is
 * matched later by ActSklActOFF, and IsActSklDemoOn tracks whether the demo is up. The ball-steal
 * window is opened with BallGetAtckON, closed with BallGetAtckOFF, and timed by mTimer2. The
 * methods share PlSldDirXZNml, PlBGetAtckStartPos and ContactDefenseMotionFlag, and most of them
 * finish by handing the player back to PLM_WAIT.
 */
using Soccer.Common;
using UnityEngine;
using UnityEngine.UI;

public partial class PlayerScript : MonoBehaviour
{
    /// <summary>
    /// Sliding tackle with an action-skill demo. Phase 0 opens a SLIDING steal window and starts
    /// the slide. Phase 1 is a 0.06 s wind-up. Phase 2 holds the demo. Phase 3 closes the window,
    /// either when mTimer2 runs out or when the motion ends, and then returns to wait.
    /// </summary>
    private void Ph0_Sliding_Sub_ActSkl()
    {
        switch (mPhase1)
        {
            case 0:
                mPhase1++;
                // A short wind-up of game time passes before the demo can start.
                this.mTimer1 = 0.06f;
                BallGetAtckON(PL_BGET_ATCK_TYPE.SLIDING);
                // The side follows the run inertia. PlSlidingL is chosen when x>0 and z>0 agree,
                // meaning both are true or both are false; otherwise PlSlidingR is chosen. For
                // example, inertia (0.5, 0, -0.5) gives PlSlidingR.
                if (RunInertiaVec.z > 0f)
                {
                    if (RunInertiaVec.x > 0f)
                    {
                        SetAnimNo(ChrAnimNo.PlSlidingL, 1.2f);
                    }
                    else
                    {
                        SetAnimNo(ChrAnimNo.PlSlidingR, 1.2f);
                    }
                }
                else if (RunInertiaVec.x > 0f)
                {
                    SetAnimNo(ChrAnimNo.PlSlidingR, 1.2f);
                }
                else
                {
                    SetAnimNo(ChrAnimNo.PlSlidingL, 1.2f);
                }
                // The slide's start position is recorded in the same frame the steal window opens.
                this.PlBGetAtckStartPos = this._transform.position;
                break;
            case 1:
                this.mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
                if (this.mTimer1 < 0f)
                {
                    this.mPhase1++;
                    // When skills are disabled, mTimer1 is set to 0 and no demo starts, but phase
                    // 2 still runs ActSklActOFF once before moving on.
                    if (this.PlMgrScr.IsActSklEnable())
                    {
                        // The demo lasts 0.5 s of real time, counted in phase 2.
                        this.mTimer1 = 0.5f;
                        this.GameMgrScr.ActSklActON(invocationActionSkillId, invocationActionSkillLv, this.PlayerTm, this.PlayerNo);
                        IsActSklDemoOn = true;
                    }
                    else
                    {
                        this.mTimer1 = 0f;
                    }
                }
                break;
            case 2:
                // While paused, the countdown stops. It uses RealTimeSpan rather than the
                // DeltaTime3D used in the other phases.
                if (!this.GameMgrScr.IsGamePause())
                {
                    this.mTimer1 -= Singleton<TimeManager>.I.RealTimeSpan;
                    // If skills become disabled during the demo, forcing the timer to -1 ends the
                    // demo on this frame.
                    if (!PlMgrScr.IsActSklEnable())
                    {
                        mTimer1 = -1f;
                    }
                    if (this.mTimer1 < 0f)
                    {
                        this.mPhase1++;
                        // The steal window starts counting only after the demo, so its length is
                        // SLIDING_ATCK_TIME of game time after ActSklActOFF.
                        this.mTimer2 = PlayerScript.SLIDING_ATCK_TIME;
                        this.GameMgrScr.ActSklActOFF(this.PlayerTm);
                        IsActSklDemoOn = false;
                    }
                }
                break;
            case 3:

                // The >= 0 guard makes the timed BallGetAtckOFF fire only on the frame mTimer2
                // first drops below zero. After that mTimer2 stays negative and is no longer
                // decremented.
                if (mTimer2 >= 0f)
                {
                    this.mTimer2 -= Singleton<TimeManager>.I.DeltaTime3D;
                    if (this.mTimer2 < 0f)
                    {
                        BallGetAtckOFF();
                    }
                }
                // Motion end closes the window again, whether or not the timer already did.
                if (IsMotionEnd())
                {
                    BallGetAtckOFF();
                    // After the player returns to wait, the per-skill modifiers are restored:
                    // tackle power goes back to 1, the no-foul flag is cleared, and actionStamina
                    // is zeroed.
                    PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                    actionSkillTacklePower = 1f;
                    actionSkillNoFoul = false;
                    actionStamina = 0f;
                    actionEffectOFF();
                }
                break;
        }
    }

    /// <summary>
    /// Shot-block slide with no skill demo. What happens depends on who holds the ball. With no
    /// holder, the player slides toward the point where the ball meets the goal line, or waits if
    /// it does not. When player 0 of the player's own team holds the ball, the player returns to
    /// wait. When anyone else holds it, the player stands idle through the tackle freeze time.
    /// </summary>
    private void Ph0_Sliding_Sub_ShtBlk()
    {
        switch (mPhase1)
        {
            case 0:
                PlayerScript ballKeepPlayerScr = this.PlMgrScr.GetBallKeepPlayerScr();
                if (ballKeepPlayerScr == null)
                {
                    BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
                    // Team 0 checks the line at -GOAL_LINE; any other team value checks
                    // +GOAL_LINE.
                    float targetLineX = (this.PlayerTm == 0) ? -GOAL_LINE : GOAL_LINE;
                    Vector3 crossPos = Vector3.zero;
                    float crossParam = 0f;
                    float goalX = 0f;
                    bool isBallCrossing = plBallScr.CheckBallGoalLine(out crossPos, out crossParam, targetLineX, false);
                    bool isBallInGoal = this.FieldScr.CheckBallGoal(this.PlayerTm, targetLineX, out goalX);
                    // A slide happens if either the ball's path crosses the line or FieldScr
                    // reports the ball in goal.
                    if (isBallCrossing || isBallInGoal)
                    {
                        // When the ball is in goal, goalX replaces only the x of crossPos.
                        if (isBallInGoal)
                        {
                            crossPos.x = goalX;
                        }
                        mPhase1++;
                        // The player turns along x toward the crossing point. For example, a
                        // player at x=3 with crossPos.x=1 faces (-1,0,0) and plays PlSlidingL.
                        if (_transform.position.x > crossPos.x)
                        {
                            DirRotByNmlVec(new Vector3(-1f, 0f, 0f), 1f);
                            SetAnimNo(ChrAnimNo.PlSlidingL, 1f);
                        }
                        else
                        {
                            DirRotByNmlVec(new Vector3(1f, 0f, 0f), 1f);
                            SetAnimNo(ChrAnimNo.PlSlidingR, 1f);
                        }
                        // PlBGetAtckStartPos is recorded here, but this method never calls
                        // BallGetAtckON.
                        this.PlBGetAtckStartPos = this._transform.position;
                    }
                    else
                    {
                        PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                    }
                }
                else if (ballKeepPlayerScr.PlayerTm == this.PlayerTm && ballKeepPlayerScr.PlayerNo == 0)
                {
                    PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                }
                else
                {
                    // This jumps straight to the freeze phase, skipping phase 1, with an idle
                    // animation and mTimer1 counting up from 0.
                    mPhase1 = 2;
                    mTimer1 = 0f;
                    SetAnimNo(ChrAnimNo.PlIdle, 1f);
                }
                break;
            case 1:
                if (IsMotionEnd())
                {
                    // A player who ended the slide holding the ball leaves at once; otherwise the
                    // freeze phase runs.
                    if (IsBallKeep())
                    {
                        PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                    }
                    else
                    {
                        mPhase1++;
                        mTimer1 = 0f;
                    }
                }
                break;
            case 2:
                // mTimer1 counts up here instead of down, from 0 to Param.tackleFreezeTime.
                mTimer1 += Singleton<TimeManager>.I.DeltaTime3D;
                if (mTimer1 >= Param.tackleFreezeTime)
                {
                    PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                }
                break;
        }
    }

    /// <summary>
    /// Running slide with a skill demo. The player dashes at the ball, holds the demo, and keeps
    /// chasing until within 3.3 of it or until 0.7 s pass. The player then either makes a clearance
    /// slide or, if an opponent holding the ball has isOppPnArea set, calls PlToGKJumpout. Phase 4
    /// ends on motion end or after 1 s; phase 5 is the tackle freeze.
    /// </summary>
    private void Ph0_Sliding_Sub_RunSld()
    {
        float moveDist = 0f;
        Vector3 position;
        // The chase speed is GetMaxSpeed times 1.6. For example, a max speed of 5 at a DeltaTime3D
        // of 0.02 moves the player 5 × 1.6 × 0.02 = 0.16 per frame.
        float speedRate = 1.6f;
        switch (mPhase1)
        {
            case 0:
                mPhase1++;
                this.mTimer1 = 0.06f;
                SetAnimNo(ChrAnimNo.Gke0000, 1f);
                BallScript ballScr = this.PlMgrScr.GetPlBallScr();
                // The direction is normalized in 3D, so a ball above the ground shortens its x and
                // z parts, and only those parts are used for movement.
                this.PlSldDirXZNml = (ballScr._transform.position - this._transform.position).normalized;
                DirRotByNmlVec(this.PlSldDirXZNml, 1f);
                this.Act170Active = true;
                break;
            case 1:
                this.mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
                if (this.mTimer1 < 0f)
                {
                    this.mPhase1++;
                    if (this.PlMgrScr.IsActSklEnable())
                    {
                        // Team 0 gets a 0.5 s demo. Other teams start at 0, so phase 2 ends as
                        // soon as a positive RealTimeSpan is subtracted.
                        if (this.PlayerTm == 0)
                        {
                            this.mTimer1 = 0.5f;
                        }
                        else
                        {
                            this.mTimer1 = 0f;
                        }
                        this.GameMgrScr.ActSklActON(invocationActionSkillId, invocationActionSkillLv, this.PlayerTm, this.PlayerNo);
                        IsActSklDemoOn = true;
                    }
                    else
                    {
                        this.mTimer1 = 0f;
                    }
                }
                else
                {
                    // During the wind-up the player keeps re-aiming at the ball and moving every
                    // frame.
                    BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
                    this.PlSldDirXZNml = (plBallScr._transform.position - this._transform.position).normalized;
                    DirRotByNmlVec(this.PlSldDirXZNml, 1f);
                    float rate = speedRate;
                    float speed = GetMaxSpeed() * rate;
                    moveDist = speed * this.timeManager.DeltaTime3D;
                    position = _transform.position;
                    position.x += PlSldDirXZNml.x * moveDist;
                    position.z += PlSldDirXZNml.z * moveDist;
                    _transform.position = position;
                }
                break;
            case 2:
                if (!this.GameMgrScr.IsGamePause())
                {
                    this.mTimer1 -= Singleton<TimeManager>.I.RealTimeSpan;
                    if (!PlMgrScr.IsActSklEnable())
                    {
                        mTimer1 = -1f;
                    }
                    if (this.mTimer1 < 0f)
                    {
                        this.mPhase1++;
                        // This caps the chase in phase 3 at 0.7 s of game time.
                        this.mTimer1 = 0.7f;
                        this.GameMgrScr.ActSklActOFF(this.PlayerTm);
                        IsActSklDemoOn = false;
                    }
                }
                break;
            case 3:
                this.mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
                float clearDist = 3.3f;
                // The slide starts when the ball is within 3.3 on the XZ plane or when the 0.7 s
                // chase runs out, whichever comes first.
                if (this.ToIBallDistXZ < clearDist || this.mTimer1 < 0f)
                {
                    this.mPhase1++;
                    // This gives phase 4 at most 1 s before it ends regardless of the motion.
                    this.mTimer1 = 1f;
                    bool keeperJumpOut = false;
                    PlayerScript ballKeepPlayerScr = this.PlMgrScr.GetBallKeepPlayerScr();
                    // The jump-out branch is chosen only when the ball is held by a player of
                    // another team whose isOppPnArea is true.
                    if (ballKeepPlayerScr != null && ballKeepPlayerScr.PlayerTm != this.PlayerTm && ballKeepPlayerScr.isOppPnArea)
                    {
                        keeperJumpOut = true;
                    }
                    if (!keeperJumpOut)
                    {
                        BallGetAtckON(PlayerScript.PL_BGET_ATCK_TYPE.CLR_SLD);
                        // Opens a CLR_SLD steal window lasting SLDACTSKL_ATCK_TIME. The animation
                        // is Ple0430 when x>0 and z>0 of the slide direction agree, and Ple0440
                        // otherwise.
                        this.mTimer2 = PlayerScript.SLDACTSKL_ATCK_TIME;
                        if (this.PlSldDirXZNml.z > 0f)
                        {
                            if (this.PlSldDirXZNml.x > 0f)
                            {
                                SetAnimNo(ChrAnimNo.Ple0430, 1f);
                            }
                            else
                            {
                                SetAnimNo(ChrAnimNo.Ple0440, 1f);
                            }
                        }
                        else if (this.PlSldDirXZNml.x > 0f)
                        {
                            SetAnimNo(ChrAnimNo.Ple0440, 1f);
                        }
                        else
                        {
                            SetAnimNo(ChrAnimNo.Ple0430, 1f);
                        }
                    }
                    else
                    {
                        // In this branch no steal window is opened and mTimer2 is not set here.
                        PlToGKJumpout();
                        this.Act170Active = true;
                    }
                }
                else
                {
                    // Otherwise the player chases the ball the same way as in the wind-up.
                    BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
                    this.PlSldDirXZNml = (plBallScr._transform.position - this._transform.position).normalized;
                    DirRotByNmlVec(this.PlSldDirXZNml, 1f);
                    float rate = speedRate;
                    float speed = GetMaxSpeed() * rate;
                    moveDist = speed * this.timeManager.DeltaTime3D;
                    position = _transform.position;
                    position.x += PlSldDirXZNml.x * moveDist;
                    position.z += PlSldDirXZNml.z * moveDist;
                    _transform.position = position;
                }
                break;
            case 4:
                this.mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;

                // As in the other slides, the guard makes the timed close fire only once.
                if (mTimer2 >= 0f)
                {
                    this.mTimer2 -= Singleton<TimeManager>.I.DeltaTime3D;
                    if (this.mTimer2 < 0f)
                    {
                        BallGetAtckOFF();
                    }
                }
                // A player who holds the ball after the slide leaves at once; otherwise the tackle
                // freeze follows.
                if (IsMotionEnd() || this.mTimer1 < 0f)
                {
                    BallGetAtckOFF();
                    if (IsBallKeep())
                    {
                        PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                    }
                    else
                    {
                        this.mPhase1++;
                        this.mTimer1 = 0f;
                    }
                }
                break;
            case 5:
                // mTimer1 was reset to 0 on entry and counts up to the freeze time.
                this.mTimer1 += Singleton<TimeManager>.I.DeltaTime3D;
                if (this.mTimer1 >= Param.tackleFreezeTime)
                {
                    PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                }
                break;
        }
    }

    /// <summary>
    /// Clearance slide with a skill demo. It has the same phase layout as Ph0_Sliding_Sub_ActSkl
    /// but opens a CLR_SLD window. It reads PlSldDirXZNml to pick the animation without setting it,
    /// so that field must already hold the slide direction when phase 0 runs.
    /// </summary>
    private void Ph0_Sliding_Sub_ClrSld()
    {
        switch (mPhase1)
        {
            case 0:
                mPhase1++;
                this.mTimer1 = 0.06f;
                BallGetAtckON(PlayerScript.PL_BGET_ATCK_TYPE.CLR_SLD);
                // Phase 2 sets mTimer2 again before phase 3 starts counting it down, so the window
                // is measured from the end of the demo.
                this.mTimer2 = PlayerScript.SLDACTSKL_ATCK_TIME;
                // Ple0430 is used when x>0 and z>0 of the direction agree, and Ple0440 otherwise.
                // For example, (0.6, 0, 0.8) gives Ple0430.
                if (this.PlSldDirXZNml.z > 0f)
                {
                    if (this.PlSldDirXZNml.x > 0f)
                    {
                        SetAnimNo(ChrAnimNo.Ple0430, 1f);
                    }
                    else
                    {
                        SetAnimNo(ChrAnimNo.Ple0440, 1f);
                    }
                }
                else if (this.PlSldDirXZNml.x > 0f)
                {
                    SetAnimNo(ChrAnimNo.Ple0440, 1f);
                }
                else
                {
                    SetAnimNo(ChrAnimNo.Ple0430, 1f);
                }
                BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
                this.PlBGetAtckStartPos = this._transform.position;
                break;
            case 1:
                this.mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
                if (this.mTimer1 < 0f)
                {
                    this.mPhase1++;
                    if (this.PlMgrScr.IsActSklEnable())
                    {
                        // The demo lasts 0.5 s of real time. This method gives the same length to
                        // every team.
                        this.mTimer1 = 0.5f;
                        this.GameMgrScr.ActSklActON(invocationActionSkillId, invocationActionSkillLv, this.PlayerTm, this.PlayerNo);
                        IsActSklDemoOn = true;
                    }
                    else
                    {
                        this.mTimer1 = 0f;
                    }
                }
                break;
            case 2:
                if (!this.GameMgrScr.IsGamePause())
                {
                    // The countdown stops while paused, and is cut short if skills are disabled
                    // mid-demo.
                    this.mTimer1 -= Singleton<TimeManager>.I.RealTimeSpan;
                    if (!PlMgrScr.IsActSklEnable())
                    {
                        mTimer1 = -1f;
                    }
                    if (this.mTimer1 < 0f)
                    {
                        this.mPhase1++;
                        this.mTimer2 = PlayerScript.SLDACTSKL_ATCK_TIME;
                        this.GameMgrScr.ActSklActOFF(this.PlayerTm);
                        IsActSklDemoOn = false;
                    }
                }
                break;
            case 3:

                // The window closes once when mTimer2 first goes negative, and again at motion
                // end.
                if (mTimer2 >= 0f)
                {
                    this.mTimer2 -= Singleton<TimeManager>.I.DeltaTime3D;
                    if (this.mTimer2 < 0f)
                    {
                        BallGetAtckOFF();
                    }
                }
                if (IsMotionEnd())
                {
                    BallGetAtckOFF();
                    PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                    // The skill modifiers are restored only on this exit path.
                    actionSkillTacklePower = 1f;
                    actionSkillNoFoul = false;
                    actionStamina = 0f;
                    actionEffectOFF();
                }
                break;
        }
    }

    /// <summary>
    /// Accordion trap. The player runs at the ball, holds the skill demo, then chases it for up to
    /// 2.7 s. When close enough, the player snaps onto the ball, takes possession, and staggers
    /// nearby opponents. If anyone holds the ball during the chase, or the chase times out, the
    /// player returns to wait with effects off.
    /// </summary>
    private void Ph0_Sliding_Sub_AccordionTrap()
    {
        float moveDist = 0f;
        Vector3 position;
        float speedRate = 1.6f;
        switch (mPhase1)
        {
            case 0:
                mPhase1++;
                this.mTimer1 = 0.06f;
                // PlRun plays during the approach; the trap animations are set only when the ball
                // is reached.
                SetAnimNo(ChrAnimNo.PlRun, 1f);
                BallScript ballScr = this.PlMgrScr.GetPlBallScr();
                this.PlSldDirXZNml = (ballScr._transform.position - this._transform.position).normalized;
                DirRotByNmlVec(this.PlSldDirXZNml, 1f);
                break;
            case 1:
                this.mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
                if (this.mTimer1 < 0f)
                {
                    this.mPhase1++;
                    if (this.PlMgrScr.IsActSklEnable())
                    {
                        // Team 0 gets a 0.5 s demo. Other teams pass through phase 2 on the first
                        // unpaused frame.
                        if (this.PlayerTm == 0)
                        {
                            this.mTimer1 = 0.5f;
                        }
                        else
                        {
                            this.mTimer1 = 0f;
                        }
                        this.GameMgrScr.ActSklActON(invocationActionSkillId, invocationActionSkillLv, this.PlayerTm, this.PlayerNo);
                        IsActSklDemoOn = true;
                    }
                    else
                    {
                        this.mTimer1 = 0f;
                    }
                }
                else
                {
                    // Until the wind-up ends, the player re-aims at the ball and moves at 1.6 ×
                    // max speed each frame.
                    BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
                    this.PlSldDirXZNml = (plBallScr._transform.position - this._transform.position).normalized;
                    DirRotByNmlVec(this.PlSldDirXZNml, 1f);
                    float rate = speedRate;
                    float speed = GetMaxSpeed() * rate;
                    moveDist = speed * this.timeManager.DeltaTime3D;
                    position = this._transform.position;
                    position.x += this.PlSldDirXZNml.x * moveDist;
                    position.z += this.PlSldDirXZNml.z * moveDist;
                    this._transform.position = position;
                }
                break;
            case 2:
                if (!this.GameMgrScr.IsGamePause())
                {
                    this.mTimer1 -= Singleton<TimeManager>.I.RealTimeSpan;
                    if (!PlMgrScr.IsActSklEnable())
                    {
                        mTimer1 = -1f;
                    }
                    if (this.mTimer1 < 0f)
                    {
                        this.mPhase1++;
                        // This limits the chase in phase 3 to 2.7 s of game time.
                        this.mTimer1 = 2.7f;
                        this.GameMgrScr.ActSklActOFF(this.PlayerTm);
                        IsActSklDemoOn = false;
                    }
                }
                break;
            case 3:
                // The trap is abandoned as soon as PlMgrScr reports a ball keeper.
                if (PlMgrScr.IsBallKeepPlayer())
                {
                    PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                    actionEffectOFF();
                }
                else
                {
                    mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
                    BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
                    float trapDist = 1.3f;
                    // The reach grows with the ball's per-frame XZ speed. For example,
                    // moveXZFrmSpeed 0.2 triggers the trap within 1.3 + 0.2 = 1.5.
                    if (this.ToIBallDistXZ < trapDist + plBallScr.moveXZFrmSpeed)
                    {
                        this.mPhase1++;
                        // The new direction is the ball's own movement vector, and the player is
                        // turned to face against it.
                        this.PlSldDirXZNml = plBallScr.moveXZNmlVec;
                        // The player is placed at the ball's x and z with y forced to 0.
                        this._transform.position = new Vector3(plBallScr._transform.position.x, 0f, plBallScr._transform.position.z);
                        this.PlMgrScr.SetBallKeepPlayer(this.PlayerTm, this.PlayerNo, 1f, true);
                        DirRotByNmlVec(this.PlSldDirXZNml * -1f, 1f);
                        bool footAnimSet = false;
                        // A dominantFoot of 1 forces Ple0580 and 2 forces Ple0570. Any other value
                        // falls through to the direction test below.
                        switch (Param.dominantFoot)
                        {
                            case 1:
                                SetAnimNo(ChrAnimNo.Ple0580, 1f);
                                footAnimSet = true;
                                break;
                            case 2:
                                SetAnimNo(ChrAnimNo.Ple0570, 1f);
                                footAnimSet = true;
                                break;
                        }
                        if (!footAnimSet)
                        {
                            // From the direction, Ple0570 is used when x>0 and z>0 agree, and
                            // Ple0580 otherwise.
                            if (this.PlSldDirXZNml.z > 0f)
                            {
                                if (this.PlSldDirXZNml.x > 0f)
                                {
                                    SetAnimNo(ChrAnimNo.Ple0570, 1f);
                                }
                                else
                                {
                                    SetAnimNo(ChrAnimNo.Ple0580, 1f);
                                }
                            }
                            else if (this.PlSldDirXZNml.x > 0f)
                            {
                                SetAnimNo(ChrAnimNo.Ple0580, 1f);
                            }
                            else
                            {
                                SetAnimNo(ChrAnimNo.Ple0570, 1f);
                            }
                        }
                        // The loop starts at index 1, so player 0 of TargetTm is never checked.
                        // Others within 5 units in 3D distance are put into YOROMEKI damage and
                        // their AI command is ended.
                        for (int i = 1; i < PlayerManagerScript.TEAM_PLAYER_NUM; i++)
                        {
                            PlayerScript plr = PlMgrScr.GetPlayerScr(TargetTm, i);
                            if (plr != null)
                            {
                                float dist = (plr._transform.position - _transform.position).magnitude;
                                if (dist <= 5f)
                                {
                                    plr.PlToDamage(PlayerScript.PL_DMG_TYPE.YOROMEKI);
                                    plr.AICommanderEnd();
                                }
                            }
                        }
                        BallGetAtckOFF();
                    }
                    else if (this.mTimer1 < 0f)
                    {
                        PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                        actionEffectOFF();
                    }
                    else
                    {
                        this.PlSldDirXZNml = (plBallScr._transform.position - this._transform.position).normalized;
                        DirRotByNmlVec(this.PlSldDirXZNml, 1f);
                        float rate = speedRate;
                        float speed = GetMaxSpeed() * rate;
                        moveDist = speed * this.timeManager.DeltaTime3D;
                        position = this._transform.position;
                        position.x += this.PlSldDirXZNml.x * moveDist;
                        position.z += this.PlSldDirXZNml.z * moveDist;
                        this._transform.position = position;
                    }
                    break;
                }
                break;
            case 4:
                // A failed trap at motion end goes to phase 5.
                if (IsMotionEnd())
                {
                    BallGetAtckOFF();
                    if (IsBallKeep())
                    {
                        PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                        // After a successful trap, the run-up is set to 1.6 times for
                        // 0.8 s.
                        runUpTimer = 0.8f;
                        runUpRate = 1.6f;
                        actionEffectOFF();
                    }
                    else
                    {
                        this.mPhase1++;
                        this.mTimer1 = 0f;
                    }
                }
                break;
            // Phase 5 has no freeze timer, unlike the other slides; it returns to wait on its
            // first frame.
            case 5:
                PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                actionEffectOFF();
                break;
        }
    }

    /// <summary>
    /// Contact defense. Each frame the target is the ball holder on TargetTm if that team keeps the
    /// ball and the player exists; otherwise it is the ball. The phases set moveMode: 0 means no
    /// steering, 1 means turn only, and 2 means turn and move at 2 × max speed. The shared block
    /// after the switch acts on moveMode, aiming 1 unit to one side of the target.
    /// </summary>
    private void Ph0_Sliding_Sub_ContactDefense()
    {
        float moveDist = 0f;
        Vector3 position;
        float speedRate = 2f;
        int moveMode = 0;
        Vector3 targetPos = VECTOR3_ZERO;
        int keepPlayerNo = -1;
        bool hasTarget = false;

        // GetBallKeepPlayer is read only after IsKeepBall confirms TargetTm has the ball, and a
        // null player still falls back to the ball.
        if (this.PlMgrScr.IsKeepBall(this.TargetTm))
        {
            keepPlayerNo = this.PlMgrScr.GetBallKeepPlayer();
            PlayerScript playerScr = this.PlMgrScr.GetPlayerScr(this.TargetTm, keepPlayerNo);
            if (playerScr != null)
            {
                targetPos = playerScr._transform.position;
                hasTarget = true;
            }
        }
        if (!hasTarget)
        {
            BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
            targetPos = plBallScr._transform.position;
        }

        switch (mPhase1)
        {
            case 0:
                mPhase1++;
                mTimer1 = 0.06f;
                SetAnimNo(ChrAnimNo.PlRun, 1f);
                this.PlSldDirXZNml = (targetPos - this._transform.position).normalized;

                Vector3 toTarget = targetPos - _transform.position;

                float dirAngle = Mathf.Atan2(PlSldDirXZNml.x, PlSldDirXZNml.z) * Mathf.Rad2Deg;
                float targetAngle = Mathf.Atan2(toTarget.x, toTarget.z) * Mathf.Rad2Deg;

                if (0f < dirAngle - targetAngle)
                {
                    // The flag chosen here sets both the side offset used while approaching and
                    // which tackle animation phase 3 plays.
                    this.ContactDefenseMotionFlag = true;
                }
                else
                {
                    this.ContactDefenseMotionFlag = false;
                }

                // Setting moveMode to 2 makes the player start moving in the same frame the run
                // begins.
                moveMode = 2;
                break;
            case 1:
                mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
                if (mTimer1 < 0f)
                {
                    mPhase1++;
                    if (PlMgrScr.IsActSklEnable())
                    {
                        if (PlayerTm == 0)
                        {
                            this.mTimer1 = 0.5f;
                        }
                        else
                        {
                            this.mTimer1 = 0f;
                        }
                        GameMgrScr.ActSklActON(invocationActionSkillId, invocationActionSkillLv, PlayerTm, PlayerNo);
                        IsActSklDemoOn = true;
                    }
                    else
                    {
                        mTimer1 = 0f;
                    }
                }
                else
                {
                    // Throughout the 0.06 s wind-up the player moves toward the offset target.
                    moveMode = 2;
                }
                break;
            case 2:
                if (!this.GameMgrScr.IsGamePause())
                {
                    this.mTimer1 -= Singleton<TimeManager>.I.RealTimeSpan;
                    if (!PlMgrScr.IsActSklEnable())
                    {
                        mTimer1 = -1f;
                    }
                    if (this.mTimer1 < 0f)
                    {
                        this.mPhase1++;
                        this.GameMgrScr.ActSklActOFF(this.PlayerTm);
                        IsActSklDemoOn = false;
                        // The chase in phase 3 may last 2 s of game time before the tackle is
                        // forced.
                        this.mTimer1 = 2f;
                    }
                    // During the demo the player only turns, and does so only while the game is
                    // not paused.
                    moveMode = 1;
                }
                break;
            case 3:
                float tackleDist = 2f;
                // When PlMgrScr reports no ball keeper, the move ends with stamina zeroed and the
                // window closed.
                if (!this.PlMgrScr.IsBallKeepPlayer())
                {
                    PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                    this.actionStamina = 0f;
                    BallGetAtckOFF();
                }
                else
                {
                    this.mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
                    // The tackle starts within 2 units of 3D distance to the target, or when the 2
                    // s chase ends. Ple0530 is used when the flag is true and Ple0540 when it is
                    // false.
                    if ((targetPos - this._transform.position).magnitude < tackleDist || this.mTimer1 < 0f)
                    {
                        this.mPhase1++;
                        if (ContactDefenseMotionFlag)
                        {
                            SetAnimNo(ChrAnimNo.Ple0530, 1f);
                        }
                        else
                        {
                            SetAnimNo(ChrAnimNo.Ple0540, 1f);
                        }
                        moveMode = 1;
                    }
                    else
                    {
                        moveMode = 2;
                    }
                    break;
                }
                break;
            case 4:
                this.mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
                // BallGetAtckON is called every frame that action 0 of the animation is active.
                // Outside it the player only turns.
                if (this.mAnim.IsActionActive(0))
                {
                    BallGetAtckON(PL_BGET_ATCK_TYPE.CONTACT_TACKLE);
                }
                else
                {
                    moveMode = 1;
                }
                if (IsMotionEnd())
                {
                    // A player holding the ball at motion end returns to wait; otherwise mTimer1
                    // restarts at 0 for the freeze.
                    if (IsBallKeep())
                    {
                        PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                        BallGetAtckOFF();
                        this.actionStamina = 0f;
                    }
                    else
                    {
                        this.mPhase1++;
                        this.mTimer1 = 0f;
                    }
                }
                break;
            case 5:
                // The freeze counts up to Param.tackleFreezeTime, then closes the window.
                this.mTimer1 += Singleton<TimeManager>.I.DeltaTime3D;
                if (this.mTimer1 >= Param.tackleFreezeTime)
                {
                    PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                    this.actionStamina = 0f;
                    BallGetAtckOFF();
                }
                break;
        }
        // Steering is skipped entirely while this player keeps the ball. The offset is along world
        // x: with the target at (10,0,5), a true flag aims at (11,0,5) and a false flag at
        // (9,0,5).
        if (!IsBallKeep())
        {
            float sideOffset = 1f;
            if (moveMode == 1)
            {
                if (ContactDefenseMotionFlag)
                {
                    targetPos += Vector3.right * sideOffset;
                }
                else
                {
                    targetPos += Vector3.left * sideOffset;
                }
                PlSldDirXZNml = (targetPos - _transform.position).normalized;
                DirRotByNmlVec(PlSldDirXZNml, 1f);
            }
            else if (moveMode == 2)
            {
                if (ContactDefenseMotionFlag)
                {
                    targetPos += Vector3.right * sideOffset;
                }
                else
                {
                    targetPos += Vector3.left * sideOffset;
                }
                PlSldDirXZNml = (targetPos - _transform.position).normalized;
                DirRotByNmlVec(PlSldDirXZNml, 1f);

                // The approach speed is 2 × max speed. For example, a max speed of 5 at a
                // DeltaTime3D of 0.02 moves the player 0.2 per frame.
                float speed = GetMaxSpeed() * speedRate;
                moveDist = speed * this.timeManager.DeltaTime3D;
                position = this._transform.position;
                position.x += this.PlSldDirXZNml.x * moveDist;
                position.z += this.PlSldDirXZNml.z * moveDist;
                this._transform.position = position;
            }
        }
    }

    /// <summary>
    /// Dynamo defense. It approaches the target like Ph0_Sliding_Sub_ContactDefense, with the same
    /// side offset and moveMode steering. When close, or after 2 s, it switches to a SLIDING tackle
    /// like Ph0_Sliding_Sub_ActSkl, closes the window by timer or at motion end, and restores the
    /// skill modifiers when it returns to wait.
    /// </summary>
    private void Ph0_Sliding_Sub_DynamoDefense()
    {
        float moveDist = 0f;
        Vector3 position;
        float speedRate = 2f;
        int moveMode = 0;
        Vector3 targetPos = VECTOR3_ZERO;
        int keepPlayerNo = -1;
        bool hasTarget = false;
        // The ball is fetched once per frame; it is the fallback target and the direction of the
        // final slide.
        BallScript ballScr = PlMgrScr.GetPlBallScr();

        if (PlMgrScr.IsKeepBall(TargetTm))
        {
            keepPlayerNo = PlMgrScr.GetBallKeepPlayer();
            PlayerScript playerScr = PlMgrScr.GetPlayerScr(TargetTm, keepPlayerNo);
            if (playerScr != null)
            {
                targetPos = playerScr._transform.position;
                hasTarget = true;
            }
        }
        if (!hasTarget)
        {
            targetPos = ballScr._transform.position;
        }

        switch (mPhase1)
        {
            case 0:
                mPhase1++;
                mTimer1 = 0.06f;
                SetAnimNo(ChrAnimNo.PlRun, 1f);
                PlSldDirXZNml = (targetPos - _transform.position).normalized;

                Vector3 toTarget = targetPos - _transform.position;

                float dirAngle = Mathf.Atan2(PlSldDirXZNml.x, PlSldDirXZNml.z) * Mathf.Rad2Deg;
                float targetAngle = Mathf.Atan2(toTarget.x, toTarget.z) * Mathf.Rad2Deg;

                if (0f < dirAngle - targetAngle)
                {
                    ContactDefenseMotionFlag = true;
                }
                else
                {
                    ContactDefenseMotionFlag = false;
                }

                moveMode = 2;
                break;
            case 1:
                mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
                if (mTimer1 < 0f)
                {
                    mPhase1++;
                    if (PlMgrScr.IsActSklEnable())
                    {
                        if (PlayerTm == 0)
                        {
                            this.mTimer1 = 0.5f;
                        }
                        else
                        {
                            this.mTimer1 = 0f;
                        }
                        GameMgrScr.ActSklActON(invocationActionSkillId, invocationActionSkillLv, PlayerTm, PlayerNo);
                        IsActSklDemoOn = true;
                    }
                    else
                    {
                        mTimer1 = 0f;
                    }
                }
                else
                {
                    moveMode = 2;
                }
                break;
            case 2:
                if (!this.GameMgrScr.IsGamePause())
                {
                    this.mTimer1 -= Singleton<TimeManager>.I.RealTimeSpan;
                    if (!PlMgrScr.IsActSklEnable())
                    {
                        mTimer1 = -1f;
                    }
                    if (this.mTimer1 < 0f)
                    {
                        this.mPhase1++;
                        this.GameMgrScr.ActSklActOFF(this.PlayerTm);
                        IsActSklDemoOn = false;
                        this.mTimer1 = 2f;
                    }
                    moveMode = 1;
                }
                break;
            case 3:
                float tackleDist = 2f;
                // The approach ends when PlMgrScr reports no ball keeper.
                if (!this.PlMgrScr.IsBallKeepPlayer())
                {
                    PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                    this.actionStamina = 0f;
                    BallGetAtckOFF();
                }
                else
                {
                    this.mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
                    // Within 2 units of the target, or once the 2 s chase ends, the slide begins.
                    if ((targetPos - this._transform.position).magnitude < tackleDist || this.mTimer1 < 0f)
                    {
                        this.mPhase1++;
                        // PlSlidingL plays when x>0 and z>0 of the run inertia agree, and
                        // PlSlidingR otherwise, at 1.2 speed.
                        BallGetAtckON(PL_BGET_ATCK_TYPE.SLIDING);
                        if (this.RunInertiaVec.z > 0f)
                        {
                            if (this.RunInertiaVec.x > 0f)
                            {
                                this.SetAnimNo(ChrAnimNo.PlSlidingL, 1.2f);
                            }
                            else
                            {
                                this.SetAnimNo(ChrAnimNo.PlSlidingR, 1.2f);
                            }
                        }
                        else
                        {
                            if (this.RunInertiaVec.x > 0f)
                            {
                                this.SetAnimNo(ChrAnimNo.PlSlidingR, 1.2f);
                            }
                            else
                            {
                                this.SetAnimNo(ChrAnimNo.PlSlidingL, 1.2f);
                            }
                        }
                        this.PlBGetAtckStartPos = this._transform.position;
                        this.mTimer2 = PlayerScript.SLIDING_ATCK_TIME;
                        // The slide aims at the ball rather than the offset target. moveMode stays
                        // 0 in this frame and in phase 4, so the steering block after the switch
                        // never overrides this direction.
                        this.PlSldDirXZNml = (ballScr._transform.position - this._transform.position).normalized;
                        DirRotByNmlVec(this.PlSldDirXZNml, 1f);
                        this.mTimer1 = 0f;
                    }
                    else
                    {
                        moveMode = 2;
                    }
                    break;
                }
                break;
            case 4:
                // The steal window closes once when mTimer2 first goes negative, and again at
                // motion end.
                if (mTimer2 >= 0f)
                {
                    this.mTimer2 -= Singleton<TimeManager>.I.DeltaTime3D;
                    if (this.mTimer2 < 0f)
                    {
                        BallGetAtckOFF();
                    }
                }
                if (IsMotionEnd())
                {
                    BallGetAtckOFF();
                    PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                    this.actionSkillTacklePower = 1f;
                    this.actionSkillNoFoul = false;
                    this.actionStamina = 0f;
                    actionEffectOFF();
                }
                break;
            case 5:
                // The freeze counts mTimer1 up to Param.tackleFreezeTime, then returns to wait
                // with stamina zeroed.
                this.mTimer1 += Singleton<TimeManager>.I.DeltaTime3D;
                if (this.mTimer1 >= Param.tackleFreezeTime)
                {
                    PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                    this.actionStamina = 0f;
                    BallGetAtckOFF();
                }
                break;
        }
        // The steering block runs only when moveMode is 1 or 2 and this player does not keep the
        // ball.
        if (!IsBallKeep())
        {
            float sideOffset = 1f;
            if (moveMode == 1)
            {
                if (ContactDefenseMotionFlag)
                {
                    targetPos += Vector3.right * sideOffset;
                }
                else
                {
                    targetPos += Vector3.left * sideOffset;
                }
                PlSldDirXZNml = (targetPos - _transform.position).normalized;
                DirRotByNmlVec(PlSldDirXZNml, 1f);
            }
            else if (moveMode == 2)
            {
                if (ContactDefenseMotionFlag)
                {
                    targetPos += Vector3.right * sideOffset;
                }
                else
                {
                    targetPos += Vector3.left * sideOffset;
                }
                PlSldDirXZNml = (targetPos - _transform.position).normalized;
                DirRotByNmlVec(PlSldDirXZNml, 1f);

                // As in contact defense, the speed is 2 × max speed scaled by DeltaTime3D, applied
                // along x and z only.
                float speed = GetMaxSpeed() * speedRate;
                moveDist = speed * this.timeManager.DeltaTime3D;
                position = this._transform.position;
                position.x += this.PlSldDirXZNml.x * moveDist;
                position.z += this.PlSldDirXZNml.z * moveDist;
                this._transform.position = position;
            }
        }
    }
}
