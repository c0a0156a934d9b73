/*
 * Turns screen touches, or a scripted demo table, into per-frame input for a virtual stick, tap
 * and fast-release detection, and a two-finger distance value, and publishes the results through
 * one PuniStatusData object. Update does nothing until PuniPowScr reports ready. It then runs
 * CheckTouchPanel, CheckTpCmd, CheckPuniOpe and PuniParamSet in that order: the first reduces the
 * touches to one tracked finger with a TP_PHASE and a world and screen position, and the later
 * steps read those fields. CheckPuniOpe keeps a base point where the touch began and a handle held
 * within OpeLimPow of it, and after release it slides the handle back and fades it; visual updates
 * go to PuniPowScr. Disabling resets the touch, command and stick state, and the first frame after
 * enabling reports no tap or Flk result.
 */
using UnityEngine;
using DG;
using DG.Tweening;
using System;

///<summary>
///UI̐ꍇ̊Ǘ
///</summary>
public class PuniconScript : Singleton<PuniconScript> {

	/// <summary>
	/// Converts screen points at depth 1 to world points, both for touch positions and for the edge
	/// rectangle computed in Start.
	/// </summary>
	[SerializeField]	UnityEngine.Camera CameraScr	    =null;		//J
	/// <summary>
	/// Receives the stick, mark, colour and finger-icon calls; Update skips all input handling
	/// until its isReady is true.
	/// </summary>
	[SerializeField]	PuniPowScript    PuniPowScr		=null;		//JCRg[

	/// <summary>
	/// Latches true on the first frame PuniPowScr is ready and never goes back; until then
	/// GetPuniStatus returns null.
	/// </summary>
	bool IsReady;
	PuniStatusData PuniStatus;
	/// <summary>
	/// When false, CheckTouchPanel and CheckPuniOpe return right after clearing their per-frame
	/// flags.
	/// </summary>
	bool PuniEnable;
	/// <summary>
	/// Set true by PuniconEnable and in Start. CheckTpCmd reports nothing while it is set, and
	/// Update clears it at the end of the first enabled frame, so a release on that frame never
	/// counts as a tap.
	/// </summary>
	bool PuniDisableAfter;
	/// <summary>
	/// Also turns off the re-touch fan check in the BACK phase, so every new touch during the
	/// return starts a fresh base.
	/// </summary>
	bool PuniBackOff;													//stick returns without slowing down
	/// <summary>
	/// When true, DispPuniOpeMove skips EdgePuniMove, so the base never drifts.
	/// </summary>
	bool EdgePuniOff;													//no base movement at the screen edge

	/// <summary>
	/// World corners of an inner rectangle at 8% and 92% of the screen size. They decide when the
	/// finger counts as being at the edge, and they clamp the drifting base and the Flk mark
	/// position.
	/// </summary>
	Vector2 EdgePosLD;													//
	Vector2 EdgePosRU;

	/// <summary>
	/// Seconds the finger has spent outside the inner rectangle; it is reset when a touch starts,
	/// when it is released, and whenever the finger comes back inside.
	/// </summary>
	float EdgeTimer;

	/// <summary>
	/// Used to map demo x coordinates to pixels and to scale the Flk speed threshold by direction.
	/// </summary>
	float ScrAspect;													//screen width / height

	//--------------------------

	static readonly int CMD_FLK_CK_FL_BUFF_NUM = 8;						//UIR
	/// <summary>
	/// Movement history with index 0 newest. Each MOVED or ENDED frame shifts every entry up one
	/// and drops index 7. A time of -1 marks a slot not yet filled since the touch began and stops
	/// the summing loop in CkTpCmd_Flk.
	/// </summary>
	float[] CmdCkFlkTimBuff = new float[CMD_FLK_CK_FL_BUFF_NUM];		//̋
	float[] CmdCkFlkDstBuff = new float[CMD_FLK_CK_FL_BUFF_NUM];		//̋o
	/// <summary>
	/// World-space movement vector of each frame.
	/// </summary>
	Vector2[] CmdCkFlkVecBuff = new Vector2[CMD_FLK_CK_FL_BUFF_NUM];	//Jɂ΂
	/// <summary>
	/// Screen (raw) position of each frame; at touch start every slot is seeded with the start
	/// position.
	/// </summary>
	Vector2[] CmdCkFlkPosBuff = new Vector2[CMD_FLK_CK_FL_BUFF_NUM];	//tɂ΂
	/// <summary>
	/// Distance over time for each frame, or 0 when the frame time is under 0.001, which keeps the
	/// division finite.
	/// </summary>
	float[] CmdCkFlkSpdBuff = new float[CMD_FLK_CK_FL_BUFF_NUM];		//̖x
	/// <summary>
	/// Whether more than one touch was present on that frame.
	/// </summary>
	bool[] CmdCkFlkMltBuff = new bool[CMD_FLK_CK_FL_BUFF_NUM];

	/// <summary>
	/// Stick centre in world space; it moves only on a new touch or through the edge drift.
	/// </summary>
	public Vector2 opeBasePos {
		get { return OpeBasePos;}
	}

	/// <summary>
	/// The finger's world position from the last stick update, not held within OpeLimPow; the held
	/// handle position stays in OpeDispPos.
	/// </summary>
	public Vector2 opeMovePos {
		get { return OpeMovePos;}
	}

	/// <summary>
	/// InitPuniOpe calls PuniPowScr.SetLimPow, so PuniPowScr must be assigned before Start runs.
	/// The edge rectangle is computed only once here from the current screen size.
	/// </summary>
	void Start() {

		PuniEnable = true;
		PuniDisableAfter = true;
		PuniBackOff = false;
		EdgePuniOff = false;
		DemoMode = false;
		InitDemoPuni();

		//^b`pl֘A

		InitTouchPanel();

		// InitTouchPanel does not touch TpPncRate, so the value set here and later changes survive
		// disabling and re-enabling.
		TpPncRate = 0.0f;

		//^b`pnRg[
		InitTpCmd();

		//JݑRg[
		InitPuniOpe();

		// status
		PuniStatus = new PuniStatusData();

		//
		EdgePosLD = CameraScr.ScreenToWorldPoint( new Vector3( Screen.width*0.08f, Screen.height*0.08f, 1.0f));
		// Depth 1 matches touchPointToWorldPoint, so edge checks compare positions on the same
		// plane.
		EdgePosRU = CameraScr.ScreenToWorldPoint( new Vector3( Screen.width*0.92f, Screen.height*0.92f, 1.0f));

		EdgeTimer = 0.0f;

		//
		ScrAspect = Screen.width / (float)Screen.height;

		//------
		CmdCkFlkTh = CMD_FLK_CK_SPD_MIN;
		// False means CkTpCmd_Flk uses CmdCkFlkTh, which starts at CMD_FLK_CK_SPD_MIN and can be
		// changed through SetFlkTh.
		CmdKlkThDefault = false;
		// Only positive values scale the Flk x direction, so -1 leaves it unchanged.
		FlkXAdj = -1f;

		// False means a detected Flk result draws its mark through PuniPowScr.DispFlkMark.
		FlkMarkOff = false;
	}

	/// <summary>
	/// The order below matters: CheckTouchPanel fills TpPhase, TpWldPos and TpRawPos, which
	/// CheckTpCmd and CheckPuniOpe read in the same frame, and PuniParamSet copies their results
	/// last.
	/// </summary>
	void Update() {

		// Once IsReady is set, this check no longer polls PuniPowScr.
		if(!IsReady) {
			if(PuniPowScr.isReady) {
				IsReady = true;
			}
			else {
				return;
			}
		}

		//
		CheckTouchPanel();
		//^b`pl̑l̃`FbN
		CheckTpCmd();
		//----------
		//JݑRg[
		CheckPuniOpe();

		//----------
		//JpqӒlXV
		PuniParamSet();

		//-------
		//J񂪏ꂽԂ̎ꍇɂ̏I

		if(PuniEnable && PuniDisableAfter) {
			// Clearing this at the end of the frame lets CheckTpCmd start working on the next
			// frame after an enable.
			PuniDisableAfter = false;
		}
	}

	//----------------------------------------
	///<summary>
	///JpqӒlXV
	///</summary>

	void PuniParamSet() {

		// Copies this frame's results into the shared status object that GetPuniStatus hands out.
		PuniStatus.IsActive		= OpeIsActive;
		PuniStatus.IsDeform		= OpeIsDeform;

		PuniStatus.TPIsOn		= TpIsOn;
		PuniStatus.TPIsNow		= TpIsNow;
		PuniStatus.TPIsOff		= TpIsOff;
		PuniStatus.TPTchPos		= TpWldPos;
		PuniStatus.TPTchRawPos	= TpRawPos;
		PuniStatus.TPPncRate	= TpPncRate;

		PuniStatus.IsTchOn		= OpeIsTchOn;
		PuniStatus.IsTapOn		= CmdIsTapOn;
		PuniStatus.IsFlkOn		= CmdIsFlkOn;

		// The stick fields are refreshed only while the stick is active; otherwise they keep the
		// values from the last active frame.
		if(PuniStatus.IsActive) {
			PuniStatus.TchNmlVec		= OpeTchNmlVec;
			PuniStatus.TchPow			= OpeTchPow;
			// This uses the raw distance rather than the held one, so it can exceed 1: a distance
			// of 0.9 with OpeLimPow 0.45 gives 2.
			PuniStatus.TchNmlPow		= OpeTchPow / OpeLimPow;
			PuniStatus.TchLimPow		= OpeTchLimPow;
		}
		// The tap fields are written only on the frame a tap is detected, so readers must check
		// IsTapOn first.
		if(PuniStatus.IsTapOn) {
			PuniStatus.TapPos			= CmdTapOnPos;
			PuniStatus.TapRawPos		= CmdTapOnRawPos;
			PuniStatus.TapIsMulti		= CmdTapOnIsMlt;
		}
		// Like the tap fields, these keep the last result until the next detected release.
		if(PuniStatus.IsFlkOn) {
			PuniStatus.FlkIsLongTm		= CmdFlkOnIsLongTm;
			PuniStatus.FlkNmlVec		= CmdFlkOnNmlVec;
			PuniStatus.FlkLstNmlVec		= CmdFlkOnLstNmlVec;
			PuniStatus.FlkOldNmlVec		= CmdFlkOnOldNmlVec;
			PuniStatus.FlkDstLv			= CmdFlkOnDstLv;
			PuniStatus.FlkIsMulti		= CmdFlkOnIsMlt;
			PuniStatus.FlkIsOne			= CmdFlkOnIsOne;
			PuniStatus.FlkTchPos		= CmdFlkOnTchPos;
			PuniStatus.FlkLstPos		= CmdFlkOnLstPos;
		}
	}

	//--------------------------------------------
	///<summary>
	///ԃZbg
	///</summary>
	public void PuniColorSet(Color reqCol, float dur = 0.5f) {
		// Passes straight through to PuniPowScr with a default fade of 0.5.
		PuniPowScr.PuniconColSet(reqCol, dur);
	}

	//--------------------------------------------
	///<summary>
	///XێԔ̎擾
	///</summary>
	public PuniStatusData GetPuniStatus() {
		// Returns the same instance every frame, updated in place, so a caller holding it sees
		// later frames' values.
		if(IsReady) {
			return PuniStatus;
		}
		return null;
	}

	//--------------------------------------------
	///<summary>
	///̗Jݗʂς̕ύX
	///</summary>
	///<param name="lim_pow">Jݗʂp̗</param>
	public void SetLimPow(float lim_pow) {

		// The new radius holds until the next disable, because PuniconDiable goes through
		// InitPuniOpe, which restores OPE_DEFAULT_LIM_POW.
		OpeLimPow = lim_pow;
        PuniPowScr.SetLimPow(lim_pow);
	}

	//--------------------------------------------
	///<summary>
	///𗧂c
	///</summary>
	private bool ForcePuniBackEnd() {

		// Ends a return animation at once. In NONE or MOVE it changes nothing and returns false.
		bool ret = false;

		if(OpeCkPhase == OPE_CK_PHASE.BACK) {
			ret = true;
			OpeCkPhase = OPE_CK_PHASE.NONE;
			OpeIsTchOn = false;
			OpeIsActive = false;

			PuniPowScr.EndController();
		}
		return ret;
	}

	//--------------------------------------------
	///<summary>
	///JݕsɂB݂̏Ԃ͓ۑ
	///</summary>
	public void PuniconDiable() {
		// Clearing both flags here means PuniconEnable must set PuniDisableAfter again to suppress
		// taps on its first frame. TpPncRate and the demo state are not reset.
		PuniEnable = false;
		PuniDisableAfter = false;
		InitTouchPanel();
		InitTpCmd();
		InitPuniOpe();

		PuniPowScr.EndController();
	}

	//--------------------------------------------
	///<summary>
	///JL
	///</summary>
	public void PuniconEnable() {
		// Only flags change here, because PuniconDiable already reset the touch, command and stick
		// state.
		PuniEnable = true;
		PuniDisableAfter = true;
	}

	//--------------------------------------------
	///<summary>
	///߂p
	///</summary>
	public void SetBackPuniOff(bool flag) {
		PuniBackOff = flag;
	}

	//--------------------------------------------
	///<summary>
	///p
	///</summary>
	public void SetEdgePuniOff(bool flag) {
		EdgePuniOff = flag;
	}

	//--------------------------------------------
	///<summary>
	///Jɏow̃}[N`悵Ȃ悤
	///</summary>
	public void SetFlkMarkOff(bool flag) {
		FlkMarkOff = flag;
	}

	//--------------------------------------------
	///<summary>
	///f[JݓԂ̐؊ւ
	///</summary>
	public void SetDemoMode(bool flag) {
		// Switching off cuts a running return animation and removes the finger icon; in either
		// direction any running demo table stops and the demo touch is released.
		DemoMode = flag;
		if(!flag) {
			ForcePuniBackEnd();
			DemoFingerFlag = false;
			PuniPowScr.EraseFingerIcon();
		}
		DemoTchOn = false;
		DemoTchPos = Vector2.zero;
		DemoDataMoving = false;
		DemoDataMvPhase = 0;
		DemoDataPtr = null;
		DemoDataCtr = 0;
		DemoDataTchOn = false;
		DemoDataTchPos = Vector2.zero;
	}

	//--------------------------------------------
	///<summary>
	///]UItf&Juϓw
	///</summary>
	///<param name="flag">true = \ / false = \</param>
	public void SetDemoFinger(bool flag) {

		// Outside demo mode the request is ignored and DemoFingerFlag keeps its value.
		if(DemoMode) {
			DemoFingerFlag = flag;
			if(!flag) PuniPowScr.EraseFingerIcon();
		}
	}

	//--------------------------------------------
	///<summary>
	///f[J[h̓csڍּ
	///</summary>
	///<param name="demoPuniDataTbl">f[Jԍ</param>
	public void DemoDataStart(float[] demoPuniDataTbl) {

		// The table is stored by reference and read as triples from entry 0 by DemoPuniDataMove;
		// outside demo mode the call is ignored.
		if(DemoMode) {
			DemoDataMoving = true;
			DemoDataMvPhase = 0;
			DemoDataPtr = demoPuniDataTbl;
			DemoDataCtr = 0;

			DemoDataTchOn = false;
			DemoDataTchPos = Vector2.zero;
		}
	}

	//--------------------------------------------
	///<summary>
	///f[J[h̓csڍ̔ꍇtO 
	///</summary>
	///<return>true = ڍs / false = </return>
	public bool IsDemoDataMove() {
		// Becomes false when DemoPuniDataMove reads an end entry.
		return DemoDataMoving;
	}

	//------------------------------------------
	///
	/// JݑRg[ 
	///
	//------------------------------------------

	enum OPE_CK_PHASE {
		/// <summary>
		/// NONE: no stick shown; MOVE: finger held and handle following it; BACK: finger lifted and
		/// handle sliding back while the erase timer runs.
		/// </summary>
		NONE,
		MOVE,
		BACK,
	}

	/// <summary>
	/// Default handle radius in world units; SetLimPow overrides it until the next disable.
	/// </summary>
	private static readonly float OPE_DEFAULT_LIM_POW = 0.45f;		//f̋Jݗ
	/// <summary>
	/// Negative so that multiplying by OpeTchNmlVec moves the handle toward the base during BACK.
	/// </summary>
	private static readonly float OPE_BACK_SPEED = -0.7f;			//𑬓x
	private static readonly float OPE_BACK_OFF_SPEED = -3.2f;		//ؑ؂߉
	/// <summary>
	/// Subtracted once per frame, not per second, so the return speeds up with frame count: -0.7
	/// becomes -0.78, -0.86 and so on.
	/// </summary>
	private static readonly float OPE_BACK_SPD_A = 0.08f;			//߉̉
	/// <summary>
	/// Seconds after release before the stick ends, unless a new touch comes first.
	/// </summary>
	private static readonly float OPE_ERASE_TIME = 0.4f;			//𓧖ߎŊ

	/// <summary>
	/// Full angle of the re-touch fan, so a touch is accepted within 12.5 degrees on either side of
	/// the last stick direction.
	/// </summary>
	private static readonly float OPE_RETCH_ANGLE = 25f;			//ғĂ߂pxx
	/// <summary>
	/// Both re-touch radii scale with OpeLimPow: at 0.45 the ring runs from 0.27 to 0.675 world
	/// units from the base.
	/// </summary>
	private static readonly float OPE_RETCH_P_DIST_MAX = 1.5f;		//ғĂ߂pԃ͈́iՂ𒆐S
	private static readonly float OPE_RETCH_P_DIST_MIN = 0.6f;		//ғĂ߂pԃ͈́i
	/// <summary>
	/// World units per second that the base drifts during edge handling.
	/// </summary>
	private static readonly float OPE_EDGE_MV_SPEED = 1.25f;		//[ɂ鉺

	private OPE_CK_PHASE OpeCkPhase;		//Jԕʂ̔pӒl

	private bool OpeIsTchOn;				//^b`TOn
	private bool OpeIsActive;				//を
	private bool OpeIsDeform;				//Љ̊ONҔ

	/// <summary>
	/// Stick centre in world space, set where a touch begins.
	/// </summary>
	private Vector2 OpeBasePos;				//Jۖݗʈʒ
	private Vector2 OpeMovePos;				//JۃJ[\͈̕
	/// <summary>
	/// Handle position sent to PuniPowScr; during MOVE it lies within OpeLimPow of the base.
	/// </summary>
	private Vector2 OpeDispPos;				//JۃJ[\ʒu
	private Vector2 OpeTchNmlVec;			//JۃJ[𓮂xN
	private float   OpeTchPow;				//JۃJ[𓮂
	private float   OpeTchLimPow;			//JۃJ[𓮂͈͂ɐ
	private float   OpeLimPow;				//Jۃ[h
	private float   OpeBackSpeed;			//߉

	/// <summary>
	/// Distance to the base after the previous return step; it starts at 100 so the first step
	/// always counts as getting closer.
	/// </summary>
	private float   OpeOldDist;				//O̎_ԋ

	/// <summary>
	/// True while the handle is still sliding back; once false, the handle stays still until the
	/// erase time runs out.
	/// </summary>
	private bool	OpeIsBack;				//߉ɗ͂~܂

	private float	OpeEraseTimer;			//

	/// <summary>
	/// Positions are left as they were; each phase change that needs them sets them again.
	/// </summary>
	private void InitPuniOpe() {
		//Jݏ̏
		OpeCkPhase = OPE_CK_PHASE.NONE;
		OpeIsTchOn = false;
		OpeIsActive = false;
		OpeIsDeform = false;

		OpeLimPow = OPE_DEFAULT_LIM_POW;
		PuniPowScr.SetLimPow(OpeLimPow);
	}

	/// <summary>
	/// The flags are cleared every frame, so they are true only on frames when a phase below sets
	/// them again.
	/// </summary>
	private void CheckPuniOpe() {
		//_
		OpeIsTchOn = false;
		OpeIsActive = false;

		//------------------------
		if(!PuniEnable) return;

		// Read from PuniPowScr each enabled frame and published as IsDeform.
		OpeIsDeform = PuniPowScr.isSlmDeform;

		//
		switch(OpeCkPhase) {
		case OPE_CK_PHASE.NONE:

			//ڐG܂

			if(TpPhase == TP_PHASE.BEGAN) {

				OpeCkPhase = OPE_CK_PHASE.MOVE;
				OpeIsTchOn = true;
				OpeIsActive = true;

				OpeBasePos = TpWldPos;
				OpeMovePos = OpeBasePos;
				OpeDispPos = OpeBasePos;
				OpeTchNmlVec = Vector2.zero;
				OpeTchPow = 0.0f;

				EdgeTimer = 0.0f;

				// The controller appears at the base, and DispPuniOpeMove moves it from the next
				// frame on.
				PuniPowScr.StartController(new Vector3(OpeBasePos.x, OpeBasePos.y, 0.0f));
			}
			break;

		case OPE_CK_PHASE.MOVE:
			OpeIsActive = true;

			//
			if(TpPhase == TP_PHASE.MOVED) {

				OpeIsTchOn = true;
				DispPuniOpeMove();
			}
			else {
				//Ò
				OpeCkPhase = OPE_CK_PHASE.BACK;
				EdgeTimer = 0.0f;

				// PuniBackOff picks the faster return, -3.2 instead of -0.7.
				OpeBackSpeed = (PuniBackOff) ? OPE_BACK_OFF_SPEED : OPE_BACK_SPEED;
				OpeOldDist = 100.0f;

				OpeEraseTimer = 0.0f;
				OpeIsBack = true;

				//߉Jݒ̃Rg[[ݒ
				PuniPowScr.InitBackController(new Vector3(OpeDispPos.x, OpeDispPos.y, 0.0f));
			}
			break;

		case OPE_CK_PHASE.BACK:

			OpeIsActive = true;

			//
			if(TpPhase == TP_PHASE.BEGAN) {

				OpeIsTchOn = true;

				OpeCkPhase = OPE_CK_PHASE.MOVE;

				// A touch inside the fan behind the handle keeps the old base and continues the
				// stick. Example: base (0,0), direction (1,0), OpeLimPow 0.45, touch at
				// (0.5,0.05): distance about 0.50 and angle about 5.7 degrees, so it counts as a
				// re-touch.
				bool reTouchFlag = false;
				if(!PuniBackOff) {

					float base_dist_max = OPE_RETCH_P_DIST_MAX * OpeLimPow;
					float base_dist_min = OPE_RETCH_P_DIST_MIN * OpeLimPow;

					// Ĕ͒mf߂[h
					if(CheckFan( OpeBasePos, OpeTchNmlVec,
									OPE_RETCH_ANGLE,
									base_dist_max,
									base_dist_min,
									TpWldPos)) {


						//ғĂ߂[hɏ]

						PuniPowScr.RetouchController();
						DispPuniOpeMove();

						reTouchFlag = true;
					}
				}

				// Outside the fan, or with PuniBackOff set, the stick restarts centred on the new
				// touch.
				if(!reTouchFlag) {

					//Jݒ̏

					OpeBasePos = TpWldPos;
					OpeMovePos = OpeBasePos;
					OpeDispPos = OpeBasePos;
					OpeTchNmlVec = Vector2.zero;
					OpeTchPow = 0.0f;

					//Jݒ̃Rg[[ݒ

					PuniPowScr.StartControllerInBack(new Vector3(OpeBasePos.x, OpeBasePos.y, 0.0f));
				}

			}
			//
			else {

				// The erase timer runs in the same time base as the stick and command timers.
				OpeEraseTimer += TimeManager.I.RealTimeSpan;
				float erase_time = OPE_ERASE_TIME;

				//üԂ𒴂
				if(OpeEraseTimer > erase_time) {

					// Once the erase time has passed, the stick ends without another touch.
					OpeCkPhase = OPE_CK_PHASE.NONE;
					OpeIsActive = false;
					PuniPowScr.EndController();
				}
				//Jݒ
				else {

					// Each step moves the handle along OpeTchNmlVec by speed times frame time;
					// speed is negative, so the handle approaches the base. Example: speed -0.7,
					// frame 0.016, direction (1,0) gives a step of -0.0112 in x.
					if(OpeIsBack) {

						//Jݒ

						Vector2 dist = OpeTchNmlVec * OpeBackSpeed * TimeManager.I.RealTimeSpan;

						OpeBackSpeed -= OPE_BACK_SPD_A;

						OpeDispPos += dist;

						//΂a߉Ȍz
						float chk = Vector2.Distance(OpeBasePos, OpeDispPos);

						// Within 0.01 of the base, the handle counts as home and stops moving.
						if(chk < 0.01f) {
							OpeIsBack = false;
						}

						else if(OpeOldDist < chk) {
							OpeIsBack = false;
							OpeDispPos -= dist;
						}
						else {
							OpeOldDist = chk;
						}
					}

					//pKv

					OpeTchPow = (OpeDispPos - OpeBasePos).magnitude;
					OpeTchLimPow = OpeTchPow;


					//ݑJxN𔻒

					if(OpeTchPow > OpeLimPow) {
						OpeTchLimPow = OpeLimPow;
					}

					PuniPowScr.MoveController(new Vector3(OpeDispPos.x, OpeDispPos.y, 0.0f));
				}
			}
			break;
		}
	}

	//----------------------------------
	//Jqʕ\

	private void DispPuniOpeMove() {

		// Sets the handle from the finger: the direction and raw distance come from base to
		// finger, and the handle position is held to OpeLimPow. A finger exactly on the base gives
		// a zero direction, since Unity normalizes near-zero vectors to zero.
		OpeIsTchOn = true;
		OpeIsActive = true;

		OpeMovePos = TpWldPos;

		//pKvŽO

		Vector2 tmpVec = OpeMovePos - OpeBasePos;

		OpeTchNmlVec = tmpVec.normalized;
		OpeTchPow = tmpVec.magnitude;

		//ݑJxN𔻒
		OpeTchLimPow = OpeTchPow;

		//\X͉䗦̊Jʒu
		OpeDispPos = TpWldPos;

		// Example: base (0,0), finger (0.9,0), OpeLimPow 0.45 gives OpeTchPow 0.9, OpeTchLimPow
		// 0.45 and a handle at (0.45,0).
		if(OpeTchPow > OpeLimPow) {
			OpeTchLimPow = OpeLimPow;

			//\X͉䗦 JxN ~ X + 
			OpeDispPos = new Vector2((OpeTchNmlVec.x*OpeLimPow)+OpeBasePos.x, (OpeTchNmlVec.y*OpeLimPow)+OpeBasePos.y);
		}

		//[Ɍꍇ

		if(!EdgePuniOff) EdgePuniMove();

		//

		PuniPowScr.MoveController(new Vector3(OpeDispPos.x, OpeDispPos.y, 0.0f));
	}

	///<summary>
	///[Ɍꍇ̓ړ
	///</summary>
	private void EdgePuniMove() {

		//[Ɍꍇ
		if( TpWldPos.x < EdgePosLD.x ||
			TpWldPos.x > EdgePosRU.x ||
			TpWldPos.y < EdgePosLD.y ||
			TpWldPos.y > EdgePosRU.y ) {

			// Drift starts only after 0.32 seconds outside the inner rectangle.
			EdgeTimer += TimeManager.I.RealTimeSpan;

			//莞Ԍ
			if(EdgeTimer >= 0.32f) {

				// Drift runs only while the finger is within OpeLimPow of the base and not on it,
				// which keeps the normalized direction defined.
				float chk = Vector3.Distance(OpeBasePos, OpeMovePos);

				if(chk != 0.0f && chk < OpeLimPow) {

					//ۖݗʈʒׂ֐[Ɍ{ړ

					Vector2 dist = (OpeMovePos-OpeBasePos).normalized;
					// Subtracting the base-to-finger direction moves the base away from the finger
					// until the finger reaches OpeLimPow. Example: distance 0.2, OpeLimPow 0.45,
					// frame 0.016 gives 0.02 per frame, so about 13 frames.
					OpeBasePos -= (dist * OPE_EDGE_MV_SPEED * TimeManager.I.RealTimeSpan);	//OPE_EDGE_MV_SPEED:ړ
					// The base is clamped to the inner rectangle so it cannot follow the finger
					// off screen.
					OpeBasePos = AdjustEdgePos(OpeBasePos);		//qʒu[ɂޏ

					//JRg[[Xev

					PuniPowScr.MoveBaseController(OpeBasePos);
				}
			}
		}
		else {
			EdgeTimer = 0.0f;
		}
	}
	///<summary>
	///[uX[vEʒužʒ̒
	///</summary>
	private Vector2 AdjustEdgePos(Vector2 srcPos)
	{
		// Each axis is clamped on its own, so a point past a corner lands on that corner.
		Vector2 retPos = srcPos;

		if(srcPos.x < EdgePosLD.x) retPos.x = EdgePosLD.x;
		if(srcPos.x > EdgePosRU.x) retPos.x = EdgePosRU.x;
		if(srcPos.y < EdgePosLD.y) retPos.y = EdgePosLD.y;
		if(srcPos.y > EdgePosRU.y) retPos.y = EdgePosRU.y;

		return retPos;
	}


	//------------------------------------------
	//
	// ULH / VtgXC vpR}h
	//
	//------------------------------------------
	private static readonly float CMD_TAP_CK_ON_WAIT = 0.167f;		//UL̗̗L
	/// <summary>
	/// The finger may never get farther than 0.089 world units from the start point during a tap.
	/// </summary>
	private static readonly float CMD_TAP_CK_RANGE = 0.089f;		//Aʂ̎UL͈

	/// <summary>
	/// Default speed a release must reach, in world units per second, for CmdFlkOnDstLv to be 1.
	/// </summary>
	private static readonly float CMD_FLK_CK_SPD_MIN = 5f;			//VtgXC͈̍ہAꍇ
	/// <summary>
	/// Releases whose average speed over the newest entries is below this produce no Flk result.
	/// </summary>
	private static readonly float CMD_FLK_CK_SPD_LIM = 1.0f;		//VtgXC͈̍ہA𒴂鏰Ȃ

	/// <summary>
	/// Only the three newest history entries feed the speed, direction and position results.
	/// </summary>
	private static readonly int CMD_FLK_CK_CK_BUFF_NUM = 3;		//Y̒

	/// <summary>
	/// A release after six or more filled history entries is reported as CmdFlkOnIsLongTm.
	/// </summary>
	private static readonly int CMD_FLK_CK_LONG_CTR = 6;		//m͈͂

	private float   CmdCkTchTim;			//touch time
	private float   CmdCkFarDst;			//farthest distance from the touch start
	private Vector2 CmdCkBasePos;			//touch start position
	private Vector2 CmdCkNewMvPos;			//latest position
	private Vector2 CmdCkNewRawPos;			//latest screen position
	private Vector2 CmdCkNewMvVec;			//latest move vector
	private float   CmdCkNewMvDst;			//latest move distance
	private Vector2 CmdCkOldMvPos;			//previous position
	private Vector2 CmdCkOldMvVec;			//previous move vector

	private bool    CmdIsTapOn;				//tap detected
	private Vector2 CmdTapOnPos;
	private Vector2 CmdTapOnRawPos;
	private bool    CmdTapOnIsMlt;

	private bool    CmdIsFlkOn;				//flick detected
	private bool    CmdFlkOnIsLongTm;
	private Vector2 CmdFlkOnNmlVec;
	private Vector2 CmdFlkOnLstNmlVec;
	private Vector2 CmdFlkOnOldNmlVec;
	private int     CmdFlkOnDstLv;
	private bool    CmdFlkOnIsMlt;
	private bool    CmdFlkOnIsOne;
	private Vector2 CmdFlkOnTchPos;
	private Vector2 CmdFlkOnLstPos;

	private bool    CmdCkTapMlt;			//multi touch during a tap
	private bool    CmdCkTapMv;

	private float   CmdCkFlkTh;				//flick speed threshold
	private bool    CmdKlkThDefault;		//use the default flick threshold
	private float   FlkXAdj;				//flick x direction adjustment
	private bool    FlkMarkOff;				//no flick mark

	private float   CmdCkFlkSpd;
	private float   CmdCkFlkTim;
	private float   CmdCkFlkDst;
	private int     CmdCkFlkCtr;

	/// <summary>
	/// The history buffers are not cleared here; CkTpCmd_Flk refills them on the next BEGAN frame.
	/// </summary>
	private void InitTpCmd() {

		CmdCkTchTim = 0.0f;
		CmdCkFarDst = 0.0f;

		CmdCkBasePos = Vector2.zero;
		CmdCkNewMvPos = Vector2.zero;
		CmdCkNewMvVec = Vector2.zero;
		CmdCkNewMvDst = 0.0f;
		CmdCkOldMvPos = Vector2.zero;
		CmdCkOldMvVec = Vector2.zero;

		CmdIsTapOn = false;
		CmdIsFlkOn = false;
	}

	///<summary>
	///^b`pl̑l߂邩`FbN
	///</summary>
	private void CheckTpCmd() {

		//_--------
		CmdIsTapOn = false;
		CmdIsFlkOn = false;

		//----------------------------
		if(!PuniEnable || PuniDisableAfter) {
			CmdIsTapOn = false;
			CmdIsFlkOn = false;
			return;
		}

		//ڐG܂
		if(TpPhase == TP_PHASE.BEGAN) {

			// A new touch resets the timer and the farthest distance and sets every position to
			// the touch point, so the first move vector is measured from the start.
			CmdCkTchTim = 0.0f;
			CmdCkFarDst = 0.0f;

			CmdCkBasePos = TpWldPos;
			CmdCkNewMvPos = TpWldPos;
			CmdCkNewRawPos = TpRawPos;
			CmdCkNewMvVec = Vector2.zero;
			CmdCkNewMvDst = 0.0f;
			CmdCkOldMvPos = TpWldPos;
			CmdCkOldMvVec = Vector2.zero;
		}
		//,Iꍇ

		else if(TpPhase == TP_PHASE.MOVED || TpPhase == TP_PHASE.ENDED) {

			// MOVED and ENDED frames both add time and a movement step. When the tracked finger
			// vanishes without an Ended phase, TpWldPos keeps its last value, so that frame's step
			// is zero.
			CmdCkTchTim		+= TimeManager.I.RealTimeSpan;
			CmdCkOldMvPos	= CmdCkNewMvPos;
			CmdCkOldMvVec	= CmdCkNewMvVec;
			CmdCkNewMvPos	= TpWldPos;
			CmdCkNewRawPos	= TpRawPos;
			CmdCkNewMvVec	= CmdCkNewMvPos - CmdCkOldMvPos;	//ŏIxNʂvZ
			CmdCkNewMvDst	= CmdCkNewMvVec.magnitude;
			
			// Only the largest distance from the start point is kept, so a finger that returns to
			// its start still fails the tap range.
			float chkFarDst	= (CmdCkBasePos - CmdCkNewMvPos).magnitude;

			//ւ̍ň苗
			if(CmdCkFarDst < chkFarDst) {
				CmdCkFarDst = chkFarDst;
			}
		}

		//ݐڐGʂ̑lŔƔ肷
		CkTpCmd_Flk();
		//вڐGʂ̑lŔƔ肷
		CkTpCmd_Tap();
	}

	///<summary>
	///uVtg
	///</summary>
	private void CkTpCmd_Tap() {

		// The tap decision uses the totals from CheckTpCmd, which were already updated for this
		// frame.
		CmdIsTapOn = false;

		//ڐG
		if(TpPhase == TP_PHASE.BEGAN) {

			// Reset at touch start and overwritten on each MOVED frame, so a tap is multi only if
			// more than one touch was present on its last MOVED frame.
			CmdCkTapMlt = false;		//̒ڐGL
		}

		//,Iꍇ

		else if(TpPhase == TP_PHASE.MOVED) {
			//2Ԗڈȍ

			CmdCkTapMlt = TpIs2Tc;		//̒ڐGL
		}
		else if(TpPhase == TP_PHASE.ENDED) {

			//с
			if(CmdCkTchTim < CMD_TAP_CK_ON_WAIT && CmdCkFarDst < CMD_TAP_CK_RANGE) {

				// Example: 0.1 seconds and a farthest distance of 0.05 make a tap; 0.2 seconds, or
				// a slide out to 0.1, does not.
				CmdIsTapOn = true;
				CmdTapOnPos = CmdCkNewMvPos;								//ʒu
				CmdTapOnRawPos = CmdCkNewRawPos;							//̉ʒu
				CmdTapOnIsMlt = CmdCkTapMlt;								//wڐG
			}
		}
	}


	///<summary>
	///VtgX
	///</summary>
	private void CkTpCmd_Flk() {

		//_-------
		CmdIsFlkOn = false;

		//ڐG
		if(TpPhase == TP_PHASE.BEGAN) {

			//obt@ES

			for(int i=0; i<CMD_FLK_CK_FL_BUFF_NUM; ++i) {
				// Time -1 marks every slot as empty, so after a release the summing loop reads
				// only the frames of this touch.
				CmdCkFlkTimBuff[i] = -1.0f;
				CmdCkFlkDstBuff[i] = -1.0f;
				CmdCkFlkSpdBuff[i] = -1.0f;
				CmdCkFlkVecBuff[i].x = 0.0f;
				CmdCkFlkVecBuff[i].y = 0.0f;
				CmdCkFlkPosBuff[i].x = CmdCkNewRawPos.x;
				CmdCkFlkPosBuff[i].y = CmdCkNewRawPos.y;
				CmdCkFlkMltBuff[i] = false;
			}
		}

		//,Iꍇ

		else if(TpPhase == TP_PHASE.MOVED) {

			//obt@ɔf

			for(int i=CMD_FLK_CK_FL_BUFF_NUM-1; 0<=i; --i) {

				//ȍĀ1OɈړ

				if(i != 0) {
					// Iterating from the top down lets each slot copy its lower neighbour before
					// that neighbour is overwritten.
					CmdCkFlkTimBuff[i] = CmdCkFlkTimBuff[i-1];
					CmdCkFlkDstBuff[i] = CmdCkFlkDstBuff[i-1];
					CmdCkFlkSpdBuff[i] = CmdCkFlkSpdBuff[i-1];
					CmdCkFlkVecBuff[i].x = CmdCkFlkVecBuff[i-1].x;
					CmdCkFlkVecBuff[i].y = CmdCkFlkVecBuff[i-1].y;
					CmdCkFlkPosBuff[i].x = CmdCkFlkPosBuff[i-1].x;
					CmdCkFlkPosBuff[i].y = CmdCkFlkPosBuff[i-1].y;
					CmdCkFlkMltBuff[i] = CmdCkFlkMltBuff[i-1];
				}

				//ŐVNvfЂƂɂ܂

				else {
					// Example speed: a step of 0.2 in 0.016 seconds stores 12.5.
					CmdCkFlkTimBuff[0] = TimeManager.I.RealTimeSpan;
					CmdCkFlkDstBuff[0] = CmdCkNewMvDst;
					CmdCkFlkVecBuff[0].x = CmdCkNewMvVec.x;
					CmdCkFlkVecBuff[0].y = CmdCkNewMvVec.y;
					CmdCkFlkPosBuff[0].x = CmdCkNewRawPos.x;
					CmdCkFlkPosBuff[0].y = CmdCkNewRawPos.y;

					CmdCkFlkSpdBuff[0] = (CmdCkFlkTimBuff[0] < 0.001f) ? 0.0f : CmdCkFlkDstBuff[0] / CmdCkFlkTimBuff[0];
					CmdCkFlkMltBuff[0] = TpIs2Tc;		//̒ڐGL
				}
			}
		}

		//,Iꍇ

		else if(TpPhase == TP_PHASE.ENDED) {

			// The release frame is pushed as well, so its own movement counts as the newest entry.
			for(int i = CMD_FLK_CK_FL_BUFF_NUM - 1; 0 <= i; --i) {

				//ȍĀ1OɈړ

				if(i != 0) {
					CmdCkFlkTimBuff[i] = CmdCkFlkTimBuff[i-1];
					CmdCkFlkDstBuff[i] = CmdCkFlkDstBuff[i-1];
					CmdCkFlkSpdBuff[i] = CmdCkFlkSpdBuff[i-1];
					CmdCkFlkVecBuff[i].x = CmdCkFlkVecBuff[i-1].x;
					CmdCkFlkVecBuff[i].y = CmdCkFlkVecBuff[i-1].y;
					CmdCkFlkPosBuff[i].x = CmdCkFlkPosBuff[i-1].x;
					CmdCkFlkPosBuff[i].y = CmdCkFlkPosBuff[i-1].y;
					CmdCkFlkMltBuff[i] = CmdCkFlkMltBuff[i-1];
				}

				//ŐVNvfЂƂɂ܂
				else {
					CmdCkFlkTimBuff[0] = TimeManager.I.RealTimeSpan;
					CmdCkFlkDstBuff[0] = CmdCkNewMvDst;
					CmdCkFlkVecBuff[0].x = CmdCkNewMvVec.x;
					CmdCkFlkVecBuff[0].y = CmdCkNewMvVec.y;
					CmdCkFlkPosBuff[0].x = CmdCkNewRawPos.x;
					CmdCkFlkPosBuff[0].y = CmdCkNewRawPos.y;

					CmdCkFlkSpdBuff[0] = (CmdCkFlkTimBuff[0] < 0.001f) ? 0.0f : CmdCkFlkDstBuff[0] / CmdCkFlkTimBuff[0];
					CmdCkFlkMltBuff[0] = TpIs2Tc;		//̒ڐGL
				}
			}

			//Jn_̓oR
			int ctrCk = 0;			//ďڕϒl
			int ctrGn = 0;			//Jvf̕ϒl
			float maxSpd = -1.0f;	//enCxl
			bool myFlkIsMulti = false;
			float sumDst = 0.0f;
			float sumTim = 0.0f;
			int mxDstNum = 0;
			float tchPosX = 0.0f;	//touch position x of the last checked entry
			float tchPosY = 0.0f;	//touch position y of the last checked entry
			
			for(int i = 0; i < CMD_FLK_CK_FL_BUFF_NUM; ++i) {

				//Zɗpf[^

				if(CmdCkFlkTimBuff[i] < 0) break;

				//l

				if(ctrCk < CMD_FLK_CK_CK_BUFF_NUM) {

					// Tracks the fastest of the three newest entries; its index supplies the
					// direction below.
					if(maxSpd < CmdCkFlkSpdBuff[i]) {
						maxSpd = CmdCkFlkSpdBuff[i];
						mxDstNum = i;
					}
					if(CmdCkFlkMltBuff[0] == true) {
						myFlkIsMulti = true;
					}
					sumDst += CmdCkFlkDstBuff[i];
					sumTim += CmdCkFlkTimBuff[i];
					// After the loop these hold the screen position of the oldest entry used.
					tchPosX = CmdCkFlkPosBuff[i].x;
					tchPosY = CmdCkFlkPosBuff[i].y;
					ctrGn = ctrGn + 1;
				}
				ctrCk = ctrCk + 1;
			}

			// With no filled entry there is nothing to measure, so no result is produced.
			if(ctrGn == 0) return;


			//\ދʌvZ

			float flkSpd = 0.0f;

			// Average speed over the entries used. Example: distances 0.1, 0.2 and 0.3, each over
			// 0.016 seconds, give 0.6/0.048 = 12.5.
			if (sumTim > 0.0f){
				flkSpd = sumDst / sumTim;
			}

			//xs

			if(flkSpd < CMD_FLK_CK_SPD_LIM) return;


			// The direction comes from the fastest recent entry rather than from the final frame.
			Vector2 lstNmlVec = new Vector2(CmdCkFlkVecBuff[mxDstNum].x, CmdCkFlkVecBuff[mxDstNum].y);
			lstNmlVec.Normalize();
			// A zero-length fastest step has no direction, so no result is reported.
			if(CmdCkFlkDstBuff[mxDstNum] == 0) return;

			CmdIsFlkOn = true;

			if(ctrGn == 1) {
				// With one filled entry, slot 1 still holds the touch-start screen position that
				// was seeded at BEGAN.
				CmdFlkOnTchPos.x = CmdCkFlkPosBuff[1].x;
				CmdFlkOnTchPos.y = CmdCkFlkPosBuff[1].y;
			}
			else {
				CmdFlkOnTchPos.x = tchPosX;
				CmdFlkOnTchPos.y = tchPosY;
			}

			//obt@0ڂtOݒ
			CmdFlkOnLstPos.x = CmdCkFlkPosBuff[0].x;
			CmdFlkOnLstPos.y = CmdCkFlkPosBuff[0].y;

			//t֌vZϐ͍ăRs[
			CmdFlkOnNmlVec = lstNmlVec;
			//ŏIptOiîKv
			CmdFlkOnLstNmlVec = CmdCkNewMvVec.normalized;

			if(ctrGn <= 1) {
				CmdFlkOnIsOne = true;
				// With one entry there is no earlier step, so the old direction copies the main
				// one.
				CmdFlkOnOldNmlVec = CmdFlkOnNmlVec;
			}
			else {
				CmdFlkOnIsOne = false;
				CmdFlkOnOldNmlVec = CmdCkOldMvVec.normalized;
			}
			CmdFlkOnIsMlt = myFlkIsMulti;

			// Example: a touch that ran four MOVED frames and one ENDED frame fills five entries
			// and is not long; six or more are.
			if(ctrCk < CMD_FLK_CK_LONG_CTR) {
				CmdFlkOnIsLongTm = false;
			}
			else {
				CmdFlkOnIsLongTm = true;
			}

			float yAdj = 1.0f;
			float yDot = Mathf.Abs(Vector2.Dot(Vector2.up, CmdFlkOnNmlVec));
			// Scales the threshold by direction: yDot is 1 for vertical movement and 0 for
			// horizontal. Example: aspect 0.5625 gives horizontal yAdj (1+0.5625)/2 = 0.78, so a
			// threshold of 5 becomes about 3.9; vertical stays 5.
			yAdj = 1f - (1f - ScrAspect)/2f * (1f - yDot);

			// CmdKlkThDefault overrides any value set through SetFlkTh without discarding it.
			float flkTh = CmdCkFlkTh;
			if(CmdKlkThDefault) {
				flkTh = CMD_FLK_CK_SPD_MIN;
			}

			// The level depends on peak speed, while detection itself depends on average speed, so
			// a slow average with one fast step still gives level 1.
			if(maxSpd < flkTh * yAdj) {
				CmdFlkOnDstLv = 0;
			}
			else {
				CmdFlkOnDstLv = 1;
			}

			//

			if(!FlkMarkOff) {

				//̈x[Ŋۂ߂
				float nmlTchPosX = CmdCkNewMvPos.x;
				float nmlTchPosY = CmdCkNewMvPos.y;
				if(nmlTchPosX < EdgePosLD.x) nmlTchPosX = EdgePosLD.x;
				if(nmlTchPosX > EdgePosRU.x) nmlTchPosX = EdgePosRU.x;
				if(nmlTchPosY < EdgePosLD.y) nmlTchPosY = EdgePosLD.y;
				if(nmlTchPosY > EdgePosRU.y) nmlTchPosY = EdgePosRU.y;
				Vector2 nmlTchPos = new Vector2(nmlTchPosX, nmlTchPosY);

				PuniPowScr.DispFlkMark(CmdFlkOnDstLv, nmlTchPos, CmdFlkOnNmlVec);
			}
			// Applied after the mark is drawn, so only the reported direction is scaled. Example:
			// (0.6,0.8) with 0.5 becomes (0.3,0.8), normalized to about (0.35,0.94).
			if(FlkXAdj > 0f) {
				CmdFlkOnNmlVec.x *= FlkXAdj;
				CmdFlkOnNmlVec.Normalize();
			}
		}
	}
	///<summary>
	///m
	///</summary>
	///<param name="th">臒lx</param>
	public void SetFlkTh(float th) {
		// Takes effect on the next release unless ForceDefaultFlkThOn is active.
		CmdCkFlkTh = th;
	}

	///<summary>
	///m
	///</summary>
	///<return>臒lx</return>
	public float GetFlkTh() {
		return CmdCkFlkTh;
	}

	///<summary>
	///pk
	///</summary>
	public void ForceDefaultFlkThOn() {
		// While set, CMD_FLK_CK_SPD_MIN is used instead of CmdCkFlkTh.
		CmdKlkThDefault = true;
	}

	///<summary>
	///\ƃumf߂k
	///</summary>
	public void ForceDefaultFlkThOff() {
		CmdKlkThDefault = false;
	}


	//==============================================

	public void SetFlkXAdj(float adj) {
		// Values of 0 or below turn the x scaling off.
		FlkXAdj = adj;
	}

	//------------------------------------------
	//
	// demo input
	//
	//------------------------------------------

	bool    DemoMode;				//demo mode on
	bool    DemoTchOn;				//demo touch on
	Vector2 DemoTchPos;				//demo touch position
	bool    DemoFingerFlag;			//show the finger icon
	bool    DemoDataMoving;			//demo data running
	/// <summary>
	/// Phase 0 reads entries, phase 1 moves toward a target, phase 2 waits for a countdown.
	/// </summary>
	int     DemoDataMvPhase;		//0 = read / 1 = move / 2 = wait
	float   DemoDataMvTimer;
	bool    DemoDataTchOn;
	Vector2 DemoDataTchPos;
	/// <summary>
	/// Read in triples: value, x, y. Coordinates span -1 to 1 on y, and on x they scale with the
	/// aspect ratio as mapped in CheckTouchPanel.
	/// </summary>
	float[] DemoDataPtr;			//demo data table (3 values per entry)
	int     DemoDataCtr;			//current entry
	Vector2 DemoDataMvTmpPosS;		//move start
	Vector2 DemoDataMvTmpPosT;		//move target
	float   DemoDataMvTmpTime;		//move time

	private void InitDemoPuni() {
		DemoTchOn = false;
		DemoFingerFlag = false;
		DemoTchPos = Vector2.zero;
		DemoDataMoving = false;
		DemoDataMvPhase = 0;
		DemoDataPtr = null;
		DemoDataCtr = 0;
		DemoDataTchOn = false;
		DemoDataTchPos = Vector2.zero;
	}

	///<summary>
	///runs the demo data table
	///entry: value, x, y
	///value &lt; 0 : wait, 0 - 99 : move time, 100 : touch on, 200 : touch off,
	///201 : touch off keeping the finger icon, 202 : erase the finger icon, else : end
	///</summary>
	private void DemoPuniDataMove() {

		// The entry index times 3 gives the first value of its triple. Timing here uses
		// Time.deltaTime, unlike the stick and command timers.
		int dataIdx = DemoDataCtr * 3;
		float dataVal = DemoDataPtr[dataIdx];
		int dataCmd = (int)dataVal;

		switch(DemoDataMvPhase) {
		case 0:
			if(dataVal < 0f) {
				//wait
				DemoDataMvPhase = 2;
				// Example: -0.5 waits 0.5 seconds; the entry's x and y are not read.
				DemoDataMvTimer = dataVal * -1f;
				DemoDataCtr++;
			}
			else if(dataVal < 100f) {
				//move
				DemoDataMvPhase = 1;
				DemoDataMvTimer = 0f;
				// A value from 0 up to 100 is the move time in seconds; the move starts from the
				// current demo position. Example: 0.5 toward (0.2,-0.3) reaches the midpoint after
				// 0.25 seconds.
				DemoDataMvTmpTime = DemoDataPtr[dataIdx];
				DemoDataMvTmpPosS.x = DemoDataTchPos.x;
				DemoDataMvTmpPosS.y = DemoDataTchPos.y;
				DemoDataMvTmpPosT.x = DemoDataPtr[dataIdx + 1];
				DemoDataMvTmpPosT.y = DemoDataPtr[dataIdx + 2];
				DemoDataCtr++;
			}
			else if(dataCmd == 100) {
				//touch on
				DemoDataTchOn = true;
				DemoDataTchPos.x = DemoDataPtr[dataIdx + 1];
				DemoDataTchPos.y = DemoDataPtr[dataIdx + 2];
				DemoDataCtr++;
				if(DemoFingerFlag) PuniPowScr.DispFingerIcon(DemoDataTchPos);
				// Instant entries go straight on to the next entry in the same frame, so a
				// touch-on and the following move start together.
				DemoPuniDataMove();
			}
			else if(dataCmd == 200) {
				//touch off
				DemoDataTchOn = false;
				DemoDataTchPos.x = DemoDataPtr[dataIdx + 1];
				DemoDataTchPos.y = DemoDataPtr[dataIdx + 2];
				DemoDataCtr++;
				if(DemoFingerFlag) PuniPowScr.EraseFingerIcon();
				DemoPuniDataMove();
			}
			else if(dataCmd == 201) {
				//touch off, finger icon stays
				DemoDataTchOn = false;
				DemoDataTchPos.x = DemoDataPtr[dataIdx + 1];
				DemoDataTchPos.y = DemoDataPtr[dataIdx + 2];
				DemoDataCtr++;
				DemoPuniDataMove();
			}
			else if(dataCmd == 202) {
				//erase the finger icon
				DemoDataCtr++;
				if(DemoFingerFlag) PuniPowScr.EraseFingerIcon();
				DemoPuniDataMove();
			}
			else {
				//end
				DemoDataMoving = false;
			}
			break;

		case 1:
			DemoDataMvTimer += Time.deltaTime;
			// Reaching the time snaps to the target and reads the next entry in the same frame.
			if(DemoDataMvTimer >= DemoDataMvTmpTime) {
				DemoDataMvPhase = 0;
				DemoDataTchPos.x = DemoDataMvTmpPosT.x;
				DemoDataTchPos.y = DemoDataMvTmpPosT.y;
				DemoPuniDataMove();
			}
			else {
				DemoDataTchPos = Vector2.Lerp(DemoDataMvTmpPosS, DemoDataMvTmpPosT, DemoDataMvTimer / DemoDataMvTmpTime);
				// The finger icon follows the stick handle position, not the demo position itself.
				if(DemoFingerFlag) PuniPowScr.DispFingerIcon(OpeDispPos);
			}
			break;

		case 2:
			DemoDataMvTimer -= Time.deltaTime;
			// When the countdown ends, the next entry is read in the same frame.
			if(DemoDataMvTimer <= 0f) {
				DemoDataMvPhase = 0;
				DemoPuniDataMove();
			}
			break;
		}
	}

	//------------------------------------------
	//
	// ^b`pl
	//
	//------------------------------------------

	enum TP_PHASE {
		NONE,

		BEGAN,
		MOVED,
		ENDED,
	}


	/// <summary>
	/// Only the first four reported touches are read.
	/// </summary>
	private static readonly int TOUCH_MAX = 4;			//


	/// <summary>
	/// The arrays are parallel: index i describes the same touch in all three.
	/// </summary>
	int[]			tchFid = new int[TOUCH_MAX] ;				//^b`plFujFhID
	TouchPhase[]	tchPhase = new TouchPhase[TOUCH_MAX];		//^b`pl
	Vector2[]		rawPos = new Vector2[TOUCH_MAX]	;			//^b`ʒu

	/// <summary>
	/// Touch phase of the single tracked finger, derived once per frame from the raw touches or the
	/// demo table.
	/// </summary>
	TP_PHASE TpPhase;
	Vector2 TpWldPos;		//J[ḧʒu

	Vector2 TpRawPos;		//̉ʒu

	bool  TpIsOn;			//^b`
	bool  TpIsNow;			//^b`脎
	bool  TpIsOff;			//^b`
	bool  TpIs2Tc;			//2^b`
	float TpPncRate;		//sVJݗʐȒ̐Rg[[
	/// <summary>
	/// fingerId of the touch being tracked, so a touch keeps being followed when other fingers come
	/// and go.
	/// </summary>
	int   TpCurFId;			//fID(^b`ID)

	enum TP_PNC_PHS {			//
		NONE,
		MOVE,
	}
	/// <summary>
	/// Stays NONE until a second finger appears; it then records that finger and follows its
	/// distance to the tracked touch.
	/// </summary>
	TP_PNC_PHS TpPncPhase;	//s`FbNp̑
	int   TpPncCurFId;		//sp̎̑ID
	float TpPncBaseDst;		//sɗpåʐڐG̋
	/// <summary>
	/// Last change ratio added to TpPncRate, kept so an unchanged ratio is not added again.
	/// </summary>
	float TpPncKeepRt;		//ŏIoزoߔp֏KvɉZf[^

	/// <summary>
	/// Scales the change in finger distance down to a tenth before it becomes a ratio.
	/// </summary>
	static readonly float TP_PNC_DST_RATE = 0.1f;		//s̕ὡ萔2ʂωɎg

	/// <summary>
	/// TpPncRate and the second-finger tracking keep their state across this reset.
	/// </summary>
	private void InitTouchPanel() {

		//^b`p
		TpPhase = TP_PHASE.NONE;
		TpWldPos = Vector2.zero;

		TpCurFId = 0;
	}

	private void CheckTouchPanel() {

		//_
		TpIsOn = false;
		TpIsNow = false;
		TpIsOff = false;
		TpIs2Tc = false;

		//
		if(!PuniEnable) {
			return;
		}

		//f[j
		if(DemoMode) {

			// Comparing the previous demo touch state with the new one turns on/off edges into
			// BEGAN and ENDED frames.
			bool chkDemoOn = DemoTchOn;
			if(DemoDataMoving) {
				DemoPuniDataMove();
				DemoTchOn = DemoDataTchOn;

				DemoTchPos.x = DemoDataTchPos.x;
				DemoTchPos.y = DemoDataTchPos.y;
			}

			bool chkDnwIn = false;		//f[^ڐgn蔻
			bool chkDnwOut = false;		//f[^ڐg蔻

			if(DemoTchOn) {
				chkDnwIn = (chkDemoOn == false) ? true : false;
			}
			else {
				chkDnwOut = (chkDemoOn == true) ? true : false;
			}

			if(chkDnwIn) {
				TpPhase = TP_PHASE.BEGAN;
				// Maps demo coordinates to pixels. Example: aspect 0.5625 on a 1080 by 1920 screen
				// maps demo (0.28125,0.5) to pixel (810,1440).
				TpRawPos.x = (DemoTchPos.x / ScrAspect + 1f) / 2f * Screen.width;
				TpRawPos.y = (DemoTchPos.y + 1f) / 2f * Screen.height;

				TpWldPos = (Vector2)touchPointToWorldPoint(TpRawPos);
				TpIsOn = true;
				TpIsNow = true;
			}
			else if(DemoTchOn) {
				TpPhase = TP_PHASE.MOVED;
				TpRawPos.x = (DemoTchPos.x / ScrAspect + 1f) / 2f * Screen.width;
				TpRawPos.y = (DemoTchPos.y + 1f) / 2f * Screen.height;

				TpWldPos = (Vector2)touchPointToWorldPoint(TpRawPos);
				TpIsNow = true;
			}
			else if(chkDnwOut) {
				TpPhase = TP_PHASE.ENDED;
				TpRawPos.x = (DemoTchPos.x / ScrAspect + 1f) / 2f * Screen.width;
				TpRawPos.y = (DemoTchPos.y + 1f) / 2f * Screen.height;

				TpWldPos = (Vector2)touchPointToWorldPoint(TpRawPos);
				TpIsOff = true;
			}
			else {
				TpPhase = TP_PHASE.NONE;
				TpRawPos = Vector2.zero;
				TpWldPos = Vector2.zero;
			}
		}

		else {

			int tchCnt = Input.touchCount;
			// Extra touches beyond TOUCH_MAX are ignored.
			if(TOUCH_MAX < tchCnt) tchCnt = TOUCH_MAX;

			//^b`Ănm
			if(tchCnt > 0) {

				//^b`

				for(int i=0; i<tchCnt; ++i) {
					// These are copied so the arrays can be searched by fingerId below.
					Touch tchDat = Input.touches[i];
					tchPhase[i]	= tchDat.phase;
					rawPos[i]	= tchDat.position;
					tchFid[i]	= tchDat.fingerId;
				}

				if(tchCnt > 1) TpIs2Tc = true;

				//ԂɃXݒ

				switch(TpPhase) {

				//

				case TP_PHASE.NONE:
				case TP_PHASE.ENDED:
					for(int i=0; i<tchCnt; ++i) {

						// A touch that is already held or moving can start tracking too, so a
						// finger left down from earlier still starts the stick.
						if(tchPhase[i] == TouchPhase.Began		||
							tchPhase[i] == TouchPhase.Stationary||
							tchPhase[i] == TouchPhase.Moved) {

							TpPhase = TP_PHASE.BEGAN;
							TpCurFId = tchFid[i];
							TpRawPos = rawPos[i];
							TpWldPos = (Vector2)touchPointToWorldPoint(TpRawPos);
							TpIsOn = true;
							TpIsNow = true;
							break;
						}
					}

					// No usable touch this frame leaves the phase NONE with zeroed positions.
					if(TpPhase != TP_PHASE.BEGAN) {
						TpPhase = TP_PHASE.NONE;
						TpRawPos = Vector2.zero;
						TpWldPos = Vector2.zero;
					}
					break;

				//^b`

				case TP_PHASE.BEGAN:
				case TP_PHASE.MOVED:

					//fID݂B

					int curFidIdx = -1;
					for(int i=0; i<tchCnt; ++i) {
						if(TpCurFId == tchFid[i]) {
							curFidIdx = i;
							break;
						}
					}

					//ؒfꍇ͂ꂼȂɕvȂ

					if(curFidIdx < 0) {
						TpPhase = TP_PHASE.ENDED;
						TpIsOff = true;
					}
					else {

						//^b`

						if(tchPhase[curFidIdx] == TouchPhase.Began		||
							tchPhase[curFidIdx] == TouchPhase.Stationary||
							tchPhase[curFidIdx] == TouchPhase.Moved	) {

							TpPhase = TP_PHASE.MOVED;
							TpIsNow = true;
						}

						//^b`

						else if(tchPhase[curFidIdx] == TouchPhase.Ended) {

							TpPhase = TP_PHASE.ENDED;
							TpIsOff = true;
						}

						TpRawPos = rawPos[curFidIdx];
						TpWldPos = (Vector2)touchPointToWorldPoint(rawPos[curFidIdx]);
					}
					break;
				}


				// Runs only for real touches; demo input never changes TpPncRate.
				switch(TpPncPhase) {

				case TP_PNC_PHS.NONE:

					//ڐG,Iꍇ

					if(TpPhase == TP_PHASE.BEGAN || TpPhase == TP_PHASE.MOVED) {

						//{ڐGꍇ̂ݏ

						if(tchCnt > 1) {

							for(int i=0; i<tchCnt; ++i) {

								// The first touch that is not the tracked one becomes the second
								// finger, and its current world distance becomes the base
								// distance.
								if(TpCurFId != tchFid[i]) {

									TpPncCurFId = tchFid[i];
									TpPncPhase = TP_PNC_PHS.MOVE;

									//ړʒu

									Vector2 refWld = (Vector2)touchPointToWorldPoint(rawPos[i]);
									TpPncBaseDst = (refWld - TpWldPos).magnitude;

									TpPncKeepRt = 0;
									break;
								}
							}
						}
					}
					break;

				case TP_PNC_PHS.MOVE:

					TpPncPhase = TP_PNC_PHS.NONE;

					// The phase returns to NONE unless the same second finger is still present
					// while the tracked touch is active.
					if(TpPhase == TP_PHASE.BEGAN || TpPhase == TP_PHASE.MOVED) {

						//{ڐGꍇ̂ݏ

						if(tchCnt > 1) {

							for(int i=0; i<tchCnt; ++i) {

								if(TpPncCurFId == tchFid[i]) {

									TpPncPhase = TP_PNC_PHS.MOVE;

									Vector2 refWld = (Vector2)touchPointToWorldPoint(rawPos[i]);
									float refDst = (refWld - TpWldPos).magnitude - TpPncBaseDst;

									refDst *= TP_PNC_DST_RATE;

									refDst += TpPncBaseDst;

									// This ratio is measured against the fixed base distance.
									// Example: base 2, current 3 gives 2 + 0.1 = 2.1 and a ratio
									// of 0.05; staying at 3 adds nothing more, and moving to 3.2
									// adds 0.06.
									float chgRt = refDst / TpPncBaseDst - 1.0f;
									if(TpPncKeepRt != chgRt) {
										TpPncKeepRt = chgRt;
										TpPncRate += chgRt;			//ŏIo

										// The running value is held between -1 and 1.
										if(TpPncRate < -1.0f)		{ TpPncRate = -1.0f; }		//RpNg
										else if(TpPncRate > 1.0f)	{ TpPncRate = 1.0f; }		//
									}
									break;
								}
							}
						}
					}
					break;
				}
			}

			//^b`Ȃꍇ́ANEASg[Juvf֐ڂ

			else {
				// When the touch count drops straight to zero, the phase goes to NONE without an
				// ENDED frame, so no tap or Flk result is checked on that frame.
				TpPhase = TP_PHASE.NONE;
				TpRawPos = Vector2.zero;
				TpWldPos = Vector2.zero;
			}
		}
	}

	Vector3 touchPointToWorldPoint(Vector2 touchPoint)
	{
		if(CameraScr != null)
		{
			// Depth 1 places touches on the same plane as the edge rectangle.
			return CameraScr.ScreenToWorldPoint(new Vector3(touchPoint.x,touchPoint.y, 1));
		}
		return Vector3.zero;
	}

	//----------------------------------
	private static readonly float PI = 0.017453292f;	//PI / 180

	///<summary>
	///checks whether a position lies inside a fan-shaped area
	///</summary>
	///<param name="centerPos">ג2Dʒu</param>
	///<param name="centerVec">ׂ2DxN</param>
	///<param name="angle">p</param>
	///<param name="radius_max">͔͈͋</param>
	///<param name="radius_min">͔͈͋</param>
	///<param name="checkPos">肷3DʒuAWCʒu</param>
	///<return>ʂɶ݃tO</return>
	public static bool CheckFan(
						Vector2 centerPos, Vector2 centerVec,
						float angle,
						float radius_max, float radius_min,
						Vector3 checkPos)
	{
		// Works in the XZ plane: the offset is rotated by minus the fan's heading so the fan's
		// centre line lies on +Z, and the remaining angle and length are then tested. A zero
		// centerVec gives a heading of 0, so the fan points along +y. Only the x and y of checkPos
		// are read.
		bool retsult = false;

		Vector3 tmpCkVec = new Vector3(checkPos.x - centerPos.x,
										0.0f,
										checkPos.y - centerPos.y);

		float tmpAngle = Mathf.Atan2(centerVec.x, centerVec.y) / PI;

		tmpCkVec = new Quaternion(){eulerAngles = new Vector3(0.0f,-tmpAngle,0.0f)} * tmpCkVec;
		float tmpDegY = Mathf.Atan2(tmpCkVec.x, tmpCkVec.z) / PI;

		//p

		if(Mathf.Abs(tmpDegY) < angle*0.5f) {

			// Both bounds are strict, so points exactly on either radius are outside.
			if(tmpCkVec.magnitude < radius_max && tmpCkVec.magnitude > radius_min) {
				retsult = true;
			}
		}
		return retsult;
	}

	//----------------------------------
	///<summary>
	///sʂ̎擾
	///</summary>
	///<return>s臒l</return>
	public float GetTpPncRate() {
		// Running value in the range -1 to 1, changed by two-finger distance changes and by the
		// setters below.
		return TpPncRate;
	}
	//----------------------------------
	///<summary>
	///sʂ̐ݒ
	///</summary>
	///<param name="rate">s臒l</param>
	public void SetTpPncRate(float rate) {
		// Values outside -1 to 1 are clamped, matching the range kept during touch handling.
		TpPncRate = rate;
		if(TpPncRate > 1.0f) {
			TpPncRate = 1.0f;			//オvC
		}
		if(TpPncRate < -1.0f) {
			TpPncRate = -1.0f;			//
		}
	}
	//----------------------------------
	///<summary>
	///sets the pinch rate from the option camera distance
	///</summary>
	///<param name="optionCameraDistance">GJԋ</param>
	public void SetOptionDistance(float optionCameraDistance) {
		// Maps a distance of 0 to 1, 0.5 to 0 and 1 to -1; values outside 0 to 1 are clamped by
		// SetTpPncRate.
		float rate = (optionCameraDistance*2f - 1f) * -1f;
		SetTpPncRate(rate);
	}
}
