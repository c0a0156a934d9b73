/*
 * Drives the in-match HUD: score digits, the match clock, supervision order banners, the technical
 * point counter with its effects, and the pause, substitution, auto and camera zoom buttons. Start
 * looks up the UI objects by name, caches them and hides most of them; Update then polls the
 * GameManagerScript singleton each frame and shows, hides, tints or re-sprites elements from its
 * state. Technical point changes either play at once or go into a 32-slot ring queue that Update
 * drains one entry at a time, with effect callbacks advancing the read index and starting the
 * count animation that TotalTechPointUpdate steps. Start must run before Update or any public
 * method here, because it assigns GameMgrScr and the cached Image and Text references they use.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using Soccer.Common;

public class GameUIScript : Singleton<GameUIScript>
{
	/// <summary>
	/// Seconds a supervision banner stays fully shown (phase 2 of SPVOrderEMSub) before it starts
	/// shrinking.
	/// </summary>
	private const float SPVO_ERASE_TIME = 0.5f;
	/// <summary>
	/// Seconds per minute, used to split the scaled clock time into minutes and remaining seconds.
	/// </summary>
	private const float MIN_SCE = 60.0f;
	/// <summary>
	/// 2700 s is 45 minutes; DispTime maps mtcCfgGameMinSec real seconds of play onto this span.
	/// </summary>
	private const float REAL_HALF_TIME_SEC = 2700.0f;
	/// <summary>
	/// The clock shows seconds in steps of 12, so the seconds digits only read 00, 12, 24, 36 or
	/// 48.
	/// </summary>
	private const int TIME_STEP_SEC = 12;

	[SerializeField]
	private Sprite[] ScSprNum;
	[SerializeField]
	private Sprite[] TmSprNum;
	[SerializeField]
	private Sprite[] HfSprNum;
	[SerializeField]
	private Sprite[] SPVOSprNum;
	[SerializeField]
	private Sprite[] ChgBtn;
	[SerializeField]
	private Sprite[] AutoBtn;

	[SerializeField]
	private GameObject PassivePrefab;

	private GameManagerScript GameMgrScr;

	// Time Image
	private GameObject Tim0Go = null;
	private GameObject Tim1Go = null;
	private GameObject Tim2Go = null;
	private GameObject Tim3Go = null;
	private GameObject CrnGo = null;
	private GameObject HalfGo = null;
	/// <summary>
	/// Additional-time label, blinked on and off by DispTime while mtcIsAddTime holds.
	/// </summary>
	private GameObject AddiGo = null;
	/// <summary>
	/// Same object as the one whose Image is ImgPlayerChangeButton; Update toggles it on its own.
	/// </summary>
	private GameObject MChgGo = null;
	private GameObject TechPtsGo = null;
	private GameObject PauseGo = null;
	private GameObject ReplayGo = null;
	private GameObject ImgCamGo = null;
	private GameObject CamFarGo = null;
	private GameObject CamNearGo = null;
	private GameObject AutoGo = null;
	private GameObject AutoTxtGo = null;

	//技術点プレイヤー名ゲームオブジェクト
	private GameObject TechPlayerNameGo = null;
	private TechPtsNameScript TechPtsNameScr = null;

	private Image ImgScoreT0_0;
	private Image ImgScoreT0_1;
	private Image ImgScoreT1_0;
	private Image ImgScoreT1_1;
	private Image ImgTim0;
	private Image ImgTim1;
	private Image ImgTim2;
	private Image ImgTim3;
	private Image ImgHalf;
	private Image ImgPlayerChangeButton;
	private Image ImgPauseBtn;
	private Image ImgReplay;
	private Image ImgAutoBtn;
	private Image ImgAutoTxt;
	private Text  TextTechPts;
	private TechnicalPointText TechPtsPlus;
	private TechnicalPointText TechPtsMinus;
	/// <summary>
	/// Three anchor positions for the technical point counter; Update copies the one chosen by
	/// GetMtcTechPointPosIndex. An entry stays null when its object is absent, and then the counter
	/// keeps its position.
	/// </summary>
	private RectTransform[] TechPtsPosRect = new RectTransform[3];
	private supervisionScript SPVOScr;
	/// <summary>
	/// Per supervision slot 0-2: the banner image, its state in SPVOrderEMSub (0 to 4) and the
	/// countdown for the current state.
	/// </summary>
	private Image[]    ImgSPVOrderEM = new Image[3];
	private int[]      SPVOPhase     = new int[3];
	private float[]    SPVOTimer     = new float[3];

	private RectTransform TechPtsRect;
	
	/// <summary>
	/// AddiTimer counts down the current blink half; AddiFlag is the label's visible state;
	/// AddiPhase records whether additional time was already seen, so entering it restarts the
	/// blink.
	/// </summary>
	private float AddiTimer;
	private bool  AddiFlag;
	/// <summary>
	/// Mirrors mtcTimeDisp so the clock objects are only toggled when that flag changes.
	/// </summary>
	private bool  IsTimeDisp;
	private bool  AddiPhase;

	private GameObject     TapNext;
	private Image          TapNextImg;

	//拡大縮小ボタン
	Button mPinchFar;
	Button mPinchNear;
	/// <summary>
	/// Last zoom rate seen, so button interactability is only rewritten when the rate changes.
	/// </summary>
	float mPinchValue;

	//設定技術ポイントキュー
	private readonly int TECH_POINT_QUEUE_INDEX_MAX = 32;
	private GameUIScript.SetTechPointParams[] SetTechPointQueue;
	private int SetTechPointQueueIndex;
	private int PlayTechPointQueueIndex;
	public bool FoulTechIconMinusEventCoroutineStopFlag;

	//トータル技術ポイント
	private readonly int TOTAL_TECH_POINT_ADD_TIME = 20;
	/// <summary>
	/// TotalTechAddPoint is the per-frame rate; the counter text walks from TotalTechPointCur
	/// toward TotalTechPointEnd, and TotalTechPointTimer accumulates time between steps.
	/// </summary>
	private float TotalTechAddPoint;
	private int   TotalTechPointCur;
	private int   TotalTechPointEnd;
	private float TotalTechPointTimer;

	//キューの技術ポイント一時保存用
	private int techPointTmp;
	private int addPointTmp;
	/// <summary>
	/// True while the counter is shown; queued entries are only dequeued in that state.
	/// </summary>
	private bool TechPhase;

	// Score Anmation Sequence
	DG.Tweening.Sequence mScoreSequence;

	protected override void Init()
	{
		Canvas canvas = GetComponent<Canvas>();
		// Switches the canvas to camera render mode; Start repeats the same call.
		if (canvas != null)
		{
			Soccer.UI.Common.UI_CameraManager.I.ChangeRenderModeCamera(GetComponent<Canvas>(), false);
		}
	}

	void Start()
	{
		Canvas canvas = GetComponent<Canvas>();
		if (canvas != null)
		{
			Soccer.UI.Common.UI_CameraManager.I.ChangeRenderModeCamera(GetComponent<Canvas>(), false);
		}

		// DOTween setup: recycling off, safe mode on, only errors logged.
		DG.Tweening.DOTween.Init(false, true, DG.Tweening.LogBehaviour.ErrorsOnly);
		GameMgrScr = GameManagerScript.I;
		
		GameObject obj;
		// GameObject.Find only returns active objects, so these lookups need the score images
		// present and active when Start runs.
		obj = GameObject.Find ("ImgScoreT0_0");
		ImgScoreT0_0 = obj.GetComponent<Image> ();
		obj = GameObject.Find ("ImgScoreT0_1");
		ImgScoreT0_1 = obj.GetComponent<Image> ();
		obj = GameObject.Find ("ImgScoreT1_0");
		ImgScoreT1_0 = obj.GetComponent<Image> ();
		obj = GameObject.Find ("ImgScoreT1_1");
		ImgScoreT1_1 = obj.GetComponent<Image> ();

		Tim0Go = GameObject.Find("PlayTimer/Time/TimeM0");
		ImgTim0   = Tim0Go.GetComponent<Image>();
		Tim1Go = GameObject.Find("PlayTimer/Time/TimeM1");
		ImgTim1   = Tim1Go.GetComponent<Image>();
		CrnGo = GameObject.Find("PlayTimer/Time/Coron");
		Tim2Go = GameObject.Find("PlayTimer/Time/TimeS0");
		ImgTim2   = Tim2Go.GetComponent<Image>();
		Tim3Go = GameObject.Find("PlayTimer/Time/TimeS1");
		ImgTim3   = Tim3Go.GetComponent<Image>();
		HalfGo = GameObject.Find("PlayTimer/LblHalf");
		ImgHalf   = HalfGo.GetComponent<Image>();

		obj = GameObject.Find("BtnPlayerChange");
		ImgPlayerChangeButton = obj.GetComponent<Image>();

		PauseGo = GameObject.Find("BtnPause");
		ImgPauseBtn = PauseGo.GetComponent<Image>();
		ReplayGo = GameObject.Find("Replay");
		ImgReplay = ReplayGo.GetComponent<Image>();
		// Fades the replay label to 10% alpha over 0.7 s and back forever; the tween is set up
		// before the object is hidden so it runs whenever it is shown.
		ImgReplay.DOFade(0.1f, 0.7f).SetLoops(-1, LoopType.Yoyo);
		ReplayGo.SetActive(false);
		
		ImgCamGo = GameObject.Find("ImgCamera");
		CamFarGo = GameObject.Find("BtnPinchFar");
		CamNearGo = GameObject.Find("BtnPinchNear");
		AutoGo = GameObject.Find("BtnAuto");
		ImgAutoBtn = AutoGo.GetComponent<Image>();
		AutoTxtGo = GameObject.Find("AutoTxt");
		ImgAutoTxt = AutoTxtGo.GetComponent<Image>();
		ImgAutoTxt.DOFade(0.1f, 0.7f).SetLoops(-1, LoopType.Yoyo);
		AutoGo.SetActive (false);
		AutoTxtGo.SetActive(false);

		// Supervision banners are optional: without SupervisionEnemy0 all three slots stay null
		// and SPVOrderEMSub returns at once for each.
		obj = GameObject.Find("SupervisionEnemy0");
		if (obj != null)
		{
			ImgSPVOrderEM[0] = obj.GetComponent<Image>();
			obj = GameObject.Find("SupervisionPrefab");
			SPVOScr = obj.GetComponent<supervisionScript>();

			obj = GameObject.Find("SupervisionEnemy1");
			ImgSPVOrderEM[1] = obj.GetComponent<Image>();
			obj = GameObject.Find("SupervisionEnemy2");
			ImgSPVOrderEM[2] = obj.GetComponent<Image>();

			SPVOPhase[0] = 0;
			SPVOPhase[1] = 0;
			SPVOPhase[2] = 0;
			SPVOTimer[0] = 0.0f;
			SPVOTimer[1] = 0.0f;
			SPVOTimer[2] = 0.0f;
			
			ImgSPVOrderEM[0].enabled = false;
			ImgSPVOrderEM[1].enabled = false;
			ImgSPVOrderEM[2].enabled = false;

			// Zero scale lets SPVOrderEMSub pop the banner in with DOScale to 1.
			ImgSPVOrderEM[0].transform.localScale = new Vector3(0, 0, 0);
			ImgSPVOrderEM[1].transform.localScale = new Vector3(0, 0, 0);
			ImgSPVOrderEM[2].transform.localScale = new Vector3(0, 0, 0);

			var txt = ImgSPVOrderEM[0].GetComponentInChildren<Text>();
			txt.enabled = false;

			txt = ImgSPVOrderEM[1].GetComponentInChildren<Text>();
			txt.enabled = false;

			txt = ImgSPVOrderEM[2].GetComponentInChildren<Text>();
			txt.enabled = false;
		}
		else
		{
			ImgSPVOrderEM[0] = null;
			ImgSPVOrderEM[1] = null;
			ImgSPVOrderEM[2] = null;
		}

		AddiGo = GameObject.Find("PlayTimer/LblAddTime");
		AddiGo.SetActive (false);
		AddiPhase = false;

		MChgGo = GameObject.Find("BtnPlayerChange");
		MChgGo.SetActive (false);

		TechPlayerNameGo = GameObject.Find("UI_TechPlayerName");
		TechPlayerNameGo.SetActive(false);

		// The effect texts are found and configured before being deactivated, since Find could not
		// reach them afterwards.
		obj = GameObject.Find("TechPts/ScoreTxt");
		TextTechPts = obj.GetComponent<Text> ();
		TextTechPts.text = "0";

		obj = GameObject.Find("TechPts/TechPtsEff/ScorePlus");
		TechPtsPlus = obj.GetComponent<TechnicalPointText>();
		TechPtsPlus.SetPoint(0, string.Empty);
		obj.SetActive(false);

		obj = GameObject.Find("TechPts/TechPtsEff/ScoreMinus");
		TechPtsMinus = obj.GetComponent<TechnicalPointText>();
		TechPtsMinus.SetPoint(0, string.Empty);
		obj.SetActive(false);

		TechPhase = false;

		obj = GameObject.Find ("TechPts");
		TechPtsGo = obj;
		if (obj != null)
		{
			TechPtsRect  = GameObject.Find ("TechPts").GetComponent<RectTransform> ();
		}

		// Each anchor is only cached when its object exists; Update checks for null before using
		// one.
		obj = GameObject.Find("TechPtsPos1");
		if (obj != null)
		{
			TechPtsPosRect[0] = GameObject.Find("TechPtsPos1").GetComponent<RectTransform>();
		}
		obj = GameObject.Find("TechPtsPos2");
		if (obj != null)
		{
			TechPtsPosRect[1] = GameObject.Find("TechPtsPos2").GetComponent<RectTransform>();
		}
		obj = GameObject.Find("TechPtsPos3");
		if (obj != null)
		{
			TechPtsPosRect[2] = GameObject.Find("TechPtsPos3").GetComponent<RectTransform>();
		}
		// Counter stays hidden until IsMtcTechPointDisp turns true in Update.
		TechPtsGo.SetActive(false);

		SetOwnTeamNameAndEmblem();
		SetEnemyTeamNameAndEmblem();
		// Loads both team flags from the asset bundle paths for the match's team ids.
		SetOwnTeamEmblem(GameMgrScr.GameMatchModel.matchInfo.playerTeamInfo.teamId);
		SetEnemyTeamEmblem(GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.teamId);
		
		TapNext = transform.FindChild("TapNext").gameObject;
		TapNextImg = transform.FindChild("TapNext/Img_TapToNext").GetComponent<Image>();
		Color col = TapNextImg.color;
		col.a = 1.0f;
		// Same yoyo fade as the replay label, from full alpha to 10% over 1 s.
		TapNextImg.DOFade(0.1f, 1.0f).SetLoops(-1, LoopType.Yoyo); // 100% → 10% ×1 秒 (LoopType.Yoyo)
		TapNext.SetActive(false);

		mPinchFar = transform.FindChild("BtnPinchFar").GetComponent<Button>();
		mPinchNear = transform.FindChild("BtnPinchNear").GetComponent<Button>();

		// Starting as shown means the first ready Update hides the clock if mtcTimeDisp is false.
		IsTimeDisp  = true;
		// Draws 0-0: team 0's tens image is hidden and its units show 0; team 1's units image is
		// hidden and ImgScoreT1_0 shows 0.
		SetScore(0, 0);
		Reset();
	}
	
	public void Reset()
	{
		// Sets the flag, shows the technical point icon through the manager, then discards any
		// queued effects.
		FoulTechIconMinusEventCoroutineStopFlag = true;
		GameMgrScr.MtcSetDispTechIcon(true, 0);
		TechPointInit();
	}

	public void TechPointInit()
	{
		// Allocates a fresh queue, so any waiting entries are dropped and both indices restart at
		// 0.
		SetTechPointQueue = new GameUIScript.SetTechPointParams[TECH_POINT_QUEUE_INDEX_MAX];
		for (int ii = 0 ; ii < TECH_POINT_QUEUE_INDEX_MAX ; ii++)
		{
			SetTechPointQueue[ii] = new GameUIScript.SetTechPointParams();
		}
		SetTechPointQueueIndex  = 0;
		PlayTechPointQueueIndex = 0;
	}

	public void EntityPointSync()
	{
		// Resynchronises the counter with the manager's current value: clears the queue, stops
		// both effects and sets current and end equal so TotalTechPointUpdate stays idle.
		TechPointInit();
		TechPtsPlus.EffectKill();
		TechPtsMinus.EffectKill();

		int entTp = GameMgrScr.MtcTechPoint;
		TotalTechPointCur = entTp;
		TotalTechPointEnd = TotalTechPointCur;
		techPointTmp = TotalTechPointEnd;
		TextTechPts.text = techPointTmp.ToString() + " pt";
	}

	void Update()
	{
		// Zoom buttons are refreshed even before the game manager is ready.
		UpdatePinchUI();

		if (!GameMgrScr.IsGameMgrReady()) {
			return;
		}

		//前半後半
		ImgHalf.sprite = (GameMgrScr.mtcRound == 0) ? HfSprNum[0] : HfSprNum[1];

		//時間表示
		if (!IsTimeDisp) {
			// Clock objects are toggled only on a change of mtcTimeDisp; while shown, the digits
			// are redrawn every frame.
			if (GameMgrScr.mtcTimeDisp) {
				IsTimeDisp = true;
				Tim0Go.SetActive(true);
				Tim1Go.SetActive(true);
				CrnGo.SetActive(true);
				Tim2Go.SetActive(true);
				Tim3Go.SetActive(true);
				HalfGo.SetActive(true);

				DispTime();
			}
		} else {
			if (!GameMgrScr.mtcTimeDisp) {
				IsTimeDisp = false;
				Tim0Go.SetActive(false);
				Tim1Go.SetActive(false);
				CrnGo.SetActive(false);
				Tim2Go.SetActive(false);
				Tim3Go.SetActive(false);
				HalfGo.SetActive(false);
				// Hiding the clock also hides the additional-time label; its blink state is left
				// as is.
				AddiGo.SetActive(false);
			} else {
				DispTime();
			}
		}

		// Steps the banner state machine for each of the three supervision slots.
		for(int ii = 0; ii < 3; ii++)
		{
			SPVOrderEMSub(ii);
		}

		//技術点
		if (!TechPhase)
		{
			if (GameMgrScr.IsMtcTechPointDisp())
			{
				TechPhase = true;
				TechPtsGo.SetActive(true);

				// On the frame the counter becomes visible it is moved to the chosen anchor and
				// coloured red or white once; the colour is not rechecked while it stays shown.
				if (TechPtsPosRect[GameMgrScr.GetMtcTechPointPosIndex()] != null)
				{
					TechPtsRect.anchoredPosition = TechPtsPosRect[GameMgrScr.GetMtcTechPointPosIndex()].anchoredPosition;
				}

				if (GameMgrScr.IsMtcTechPointRed())
				{
					TextTechPts.color = Color.red;
				}
				else
				{
					TextTechPts.color = Color.white;
				}
			}
		}
		else
		{
			// While visible, at most one queued effect is started per frame.
			TechPointDequeue();

			if (!GameMgrScr.IsMtcTechPointDisp())
			{
				TechPtsGo.SetActive(false);
				TechPhase = false;
			}
		}

		// The count-up runs whether or not the counter is shown.
		TotalTechPointUpdate();

		//PauseBtn
		Color col = Color.white;
		bool pau_dis = true;
		// NO_DISP hides the pause button, NO_MOVE keeps it visible at 30% alpha, any other status
		// shows it fully opaque.
		if (GameMgrScr.MtcGetPauseBtnSts() == GameManagerScript.MTC_BTN_STS.NO_DISP) {
			pau_dis = false;
		} else if (GameMgrScr.MtcGetPauseBtnSts() == GameManagerScript.MTC_BTN_STS.NO_MOVE) {
			col.a = 0.3f;
		}
		ImgPauseBtn.color = col;

		if (!pau_dis) {
			if (PauseGo.activeSelf) PauseGo.SetActive (false);
		} else {
			if (!PauseGo.activeSelf) PauseGo.SetActive (true);
		}

		//Member Change Button
		col = Color.white;
		bool mch_dis = true;
		if (GameMgrScr.MtcGetChgBtnSts() == GameManagerScript.MTC_BTN_STS.NO_DISP) {
			mch_dis = false;
		} else if (GameMgrScr.MtcGetChgBtnSts() == GameManagerScript.MTC_BTN_STS.NO_MOVE) {
			col.a = 0.3f;
		}
		//交代済みの場合は交代申請ボタンを非表示
		if (!GameMgrScr.mtcSetPlayChgEnable && GameMgrScr.MtcChgPlNumRemain == 0){
			mch_dis = false;
		}

		//Member Change Button
		if (mch_dis) {
			if (!MChgGo.activeSelf) MChgGo.SetActive (true);

			if(!GameMgrScr.mtcSetPlayChgEnable){
				ImgPlayerChangeButton.sprite = (GameMgrScr.MtcChgReq & 1) == 1 ? ChgBtn [1] : ChgBtn [0];
			} else {
				ImgPlayerChangeButton.sprite = ChgBtn [2];
			}
			ImgPlayerChangeButton.color = col;
		} else {
			if (MChgGo.activeSelf) MChgGo.SetActive (false);
		}
		
		//CameraUpDown
		switch(GameMgrScr.MtcGetCamBtnSts())
		{
		   case GameManagerScript.MTC_BTN_STS.NO_DISP:
			  if (CamFarGo.activeSelf) {
				  ImgCamGo  .SetActive(false);
				  CamFarGo  .SetActive(false);
				  CamNearGo .SetActive(false);
			  }
			  break;
		   case GameManagerScript.MTC_BTN_STS.NO_MOVE:
		   case GameManagerScript.MTC_BTN_STS.ENABLE:
			  if (!CamFarGo.activeSelf) {
				  ImgCamGo  .SetActive(true);
				  CamFarGo  .SetActive(true);
				  CamNearGo .SetActive(true);
			  }
			  break;
		}

		//Auto Button
		if (!GameMgrScr.mtcCfgAutoEnable)
		{
			if (AutoGo.activeSelf) AutoGo.SetActive (false);
			if (AutoTxtGo.activeSelf) AutoTxtGo.SetActive (false);
		}
		else
		{
			switch (GameMgrScr.MtcGetAutoBtnSts ()) {
			case GameManagerScript.MTC_BTN_STS.NO_DISP:
				if (AutoGo.activeSelf) AutoGo.SetActive (false);
				if (AutoTxtGo.activeSelf) AutoTxtGo.SetActive (false);
				break;
			case GameManagerScript.MTC_BTN_STS.NO_MOVE:
				if (!AutoGo.activeSelf) AutoGo.SetActive (true);
				col.a = 0.3f;
				// Not auto gives sprite 0, auto without speed-up 1, auto with speed-up 2. In
				// NO_MOVE the button is drawn at 30% alpha, and the blinking label shows only
				// while auto is on.
				ImgAutoBtn.sprite = !GameMgrScr.mtcIsAuto ? AutoBtn [0] : (GameMgrScr.mtcIsAuto && !GameMgrScr.mtcCfgAutoSpeedEnable) ? AutoBtn [1] : (GameMgrScr.mtcIsAuto && GameMgrScr.mtcCfgAutoSpeedEnable) ? AutoBtn [2] : AutoBtn [0];
				bool autotxt = GameMgrScr.mtcIsAuto ? true : false;
				if (AutoTxtGo.activeSelf != autotxt) AutoTxtGo.SetActive (autotxt);
				ImgAutoBtn.color = col;
				break;
			case GameManagerScript.MTC_BTN_STS.ENABLE:
				if (!AutoGo.activeSelf) AutoGo.SetActive (true);
				col = Color.white;
				ImgAutoBtn.sprite = !GameMgrScr.mtcIsAuto ? AutoBtn [0] : (GameMgrScr.mtcIsAuto && !GameMgrScr.mtcCfgAutoSpeedEnable) ? AutoBtn [1] : (GameMgrScr.mtcIsAuto && GameMgrScr.mtcCfgAutoSpeedEnable) ? AutoBtn [2] : AutoBtn [0];
				autotxt = GameMgrScr.mtcIsAuto ? true : false;
				if (AutoTxtGo.activeSelf != autotxt) AutoTxtGo.SetActive (autotxt);
				ImgAutoBtn.color = col;
				break;
			}
		}

		//Replay
		if (GameMgrScr.IsMtcInReplay()) {
			if (!ReplayGo.activeSelf) ReplayGo.SetActive(true);
		} else {
			if (ReplayGo.activeSelf) ReplayGo.SetActive(false);
		}
	}

	private void DispTime()
	{
		// Worked example: mtSec 300, rtSec 150 gives 1350 s; with hlTim 45 the cap is 2700, so
		// minutes 22, rest 30, 30/60*5 = 2.5 truncates to 2, times 12 gives 24, shown as 22:24.
		float hlTim = GameMgrScr.mtcCfgHalfMin;
		float mtSec = GameMgrScr.mtcCfgGameMinSec;
		float rtSec = GameMgrScr.mtcPlayRealSec;
		float realTim = rtSec * REAL_HALF_TIME_SEC / mtSec;
		// Caps the clock at hlTim minutes, so it stops at the half's length instead of running on
		// in additional time.
		realTim = Mathf.Min(realTim, MIN_SCE * hlTim);
		int minutes = (int)(realTim / MIN_SCE);
		float restSec = realTim - minutes * MIN_SCE;
		int shownSec = (int)(restSec / MIN_SCE * 5.0f) * TIME_STEP_SEC;

		// Digit lookups need minutes below 100; shownSec is at most 48.
		ImgTim0.sprite = TmSprNum[minutes/10];
		ImgTim1.sprite = TmSprNum[minutes%10];
		ImgTim2.sprite = TmSprNum[shownSec/10];
		ImgTim3.sprite = TmSprNum[shownSec%10];

		//AddTime
		if (!AddiPhase) {
			if (GameMgrScr.mtcIsAddTime) {
				AddiPhase = true;
				AddiTimer = 0.9f;
				AddiFlag  = true;
				AddiGo.SetActive (AddiFlag);
			}
		} else {
			if (!GameMgrScr.mtcIsAddTime) {
				AddiPhase = false;
				AddiGo.SetActive (false);
			} else {
				AddiTimer -= Singleton<TimeManager>.I.DeltaTime3D;
				if (AddiTimer < 0.0f) {
					AddiFlag = AddiFlag ? false : true;
					AddiTimer = AddiFlag ? 0.9f : 0.4f;
					AddiGo.SetActive (AddiFlag);
				}
			}
		}
	}

	public void SetTechPoint(int techPoint, bool effectEnable = false, int addPoint = 0, string name = "", TechnicalPointText.EffectPlayType effPlayType = TechnicalPointText.EffectPlayType.TP_ET, bool nonQueueFlag = true)
	{
		// Plays immediately when nonQueueFlag is true or when there is no effect; only effect
		// entries with nonQueueFlag false go into the ring queue and wait for TechPointDequeue.
		// Immediate plays reach TechPointPlay with its default nonQueueFlag of true.
		if (nonQueueFlag)
		{
			TechPointPlay(techPoint, effectEnable, addPoint, name, effPlayType);
		}
		else
		{
			if (!effectEnable)
			{
				TechPointPlay(techPoint, effectEnable, addPoint, name, effPlayType);
			}
			else
			{
				SetTechPointQueue[SetTechPointQueueIndex].Set(techPoint, effectEnable, addPoint, name, effPlayType);
				// The write index wraps at 32 without checking the read index, so a slot still
				// waiting is overwritten by a newer entry.
				SetTechPointQueueIndex++;
				if (SetTechPointQueueIndex >= TECH_POINT_QUEUE_INDEX_MAX)
				{
					SetTechPointQueueIndex = 0;
				}
			}
		}
	}

	public void SetTotalTechPointReset()
	{
		// Stops the count-up by snapping the current value to the end; the text is left for the
		// caller to set.
		TotalTechPointCur = TotalTechPointEnd;
		TotalTechPointTimer = 0.0f;
	}

	public void SetTotalTechPoint(int totalPoint, int addPoint)
	{
		TotalTechPointEnd = totalPoint;
		// Example: totalPoint 250, addPoint 100 gives a start of 150, a rate of 5 per frame, and
		// the text shows "150 pt" until TotalTechPointUpdate counts up.
		TotalTechPointCur = TotalTechPointEnd - addPoint;
		TotalTechAddPoint = (float)addPoint / TOTAL_TECH_POINT_ADD_TIME;
		TotalTechPointTimer = 0.0f;
		TextTechPts.text = TotalTechPointCur.ToString() + " pt";
	}

	public void TotalTechPointUpdate()
	{
		// Idle when there is nothing left to count.
		if (TotalTechPointCur == TotalTechPointEnd)
		{
			return;
		}

		// Steps only after 0.05 s have built up, using Unity's Time.deltaTime rather than
		// TimeManager.
		TotalTechPointTimer += Time.deltaTime;
		if (TotalTechPointTimer >= 0.05f)
		{
			bool fgUp = true;
			if (TotalTechPointCur > TotalTechPointEnd)
			{
				fgUp = false;
			}

			// Step is the rate times elapsed frames at 60 per second, rounded up: rate 5 over 0.05
			// s gives ceil(15) = 15, so 150 reaches 250 after seven steps, the last clamped. A
			// rounded step of 0 becomes 1 or -1 in the direction of the end, so the count always
			// moves.
			int point = Mathf.CeilToInt(TotalTechAddPoint * (TotalTechPointTimer * 60.0f));
			if (point == 0)
			{
				point = fgUp ? 1 : -1;
			}

			TotalTechPointTimer = 0.0f;
			TotalTechPointCur += point;

			// Clamping in the direction of travel keeps the count from overshooting the end value.
			if (fgUp)
			{
				if (TotalTechPointCur > TotalTechPointEnd)
				{
					TotalTechPointCur = TotalTechPointEnd;
				}
			}
			else
			{
				if (TotalTechPointCur < TotalTechPointEnd)
				{
					TotalTechPointCur = TotalTechPointEnd;
				}
			}
			TextTechPts.text = TotalTechPointCur.ToString() + " pt";
		}
	}
	
	public void TechPointPlay(int techPoint, bool effectEnable = false, int addPoint = 0, string name = "", TechnicalPointText.EffectPlayType effPlayType = TechnicalPointText.EffectPlayType.TP_ET, bool nonQueueFlag = true)
	{
		// With an effect, the totals are stashed and the text is updated later by
		// PointEffectStartCallback; without one, any count-up is stopped and the final value is
		// written at once.
		if (effectEnable)
		{
			//総合技術ポイント仕様一時保存
			techPointTmp = techPoint;
			addPointTmp = addPoint;
		}
		else
		{
			SetTotalTechPointReset();
			TextTechPts.text = techPoint.ToString() + " pt";
		}

		if (effectEnable)
		{
			// Zero or positive amounts use the plus text, negative amounts the minus text.
			if(addPoint >= 0)
			{
				TechPtsPlus.gameObject.SetActive(true);
				TechPtsPlus.SetPoint(addPoint, name);
				// Non-queue plays get no end callback and an interruption callback that only
				// writes the final value. Queued plays get callbacks that advance the queue's read
				// index when the effect ends or is interrupted.
				if (nonQueueFlag)
				{
					TechPtsPlus.SetPointEffectInterruptionCallback(PointEffectInterruptionNonQueueCallback);
					TechPtsPlus.PointUpEffect(effPlayType, PointEffectStartCallback, null);
				}
				else
				{
					TechPtsPlus.SetPointEffectInterruptionCallback(PointEffectInterruptionCallback);
					TechPtsPlus.PointUpEffect(effPlayType, PointEffectStartCallback, PointEffectEndCallback);
				}
			}
			else
			{
				TechPtsMinus.gameObject.SetActive(true);
				TechPtsMinus.SetPoint(addPoint, name);
				if (nonQueueFlag)
				{
					TechPtsMinus.SetPointEffectInterruptionCallback(PointEffectInterruptionNonQueueCallback);
					TechPtsMinus.PointUpEffect(effPlayType, PointEffectStartCallback, null);
				}
				else
				{
					TechPtsMinus.SetPointEffectInterruptionCallback(PointEffectInterruptionCallback);
					TechPtsMinus.PointUpEffect(effPlayType, PointEffectStartCallback, PointEffectEndCallback);
				}
			}
		}
	}

	private void TechPointDequeue()
	{
		// Only a waiting slot is played; its flag is cleared so it is not started again on the
		// next frame.
		if (!SetTechPointQueue[PlayTechPointQueueIndex].IsWait()) {
			return;
		}

		TechPointPlay
		(
			SetTechPointQueue[PlayTechPointQueueIndex].techPoint,
			SetTechPointQueue[PlayTechPointQueueIndex].effectEnable,
			SetTechPointQueue[PlayTechPointQueueIndex].addPoint,
			SetTechPointQueue[PlayTechPointQueueIndex].name,
			SetTechPointQueue[PlayTechPointQueueIndex].effPlayType,
			false
		);
		// The read index is not advanced here; PointEffectEndCallback or
		// PointEffectInterruptionCallback does that, so the next entry waits until the current
		// effect finishes.
		SetTechPointQueue[PlayTechPointQueueIndex].OffWait();
	}
	
	public void PointEffectStartCallback()
	{
		// Starts the count-up from techPointTmp minus addPointTmp to techPointTmp, using the
		// values stashed by TechPointPlay.
		SetTotalTechPoint(techPointTmp, addPointTmp);
	}
	
	public void PointEffectEndCallback()
	{
		// Moves the queue's read index to the next slot, wrapping at 32.
		PlayTechPointQueueIndex++;
		if (PlayTechPointQueueIndex >= TECH_POINT_QUEUE_INDEX_MAX)
		{
			PlayTechPointQueueIndex = 0;
		}
	}

	public void PointEffectInterruptionCallback()
	{
		// Writes the final total at once and still advances the queue, so an interrupted effect
		// does not hold up later entries.
		TextTechPts.text = techPointTmp.ToString() + " pt";
		PointEffectEndCallback();
	}

	public void PointEffectInterruptionNonQueueCallback()
	{
		// Writes the final total at once; no queue index is touched for non-queue plays.
		TextTechPts.text = techPointTmp.ToString() + " pt";
	}

	public void SPVOrderEMSub(int no)
	{
		// Each slot runs its own state machine: 0 waits for its order to be USE during play, 1
		// waits 0.2 s for the pop-in, 2 holds for SPVO_ERASE_TIME or until play stops, 3 shrinks
		// over 0.5 s then hides, 4 waits for the order to be FREE before rearming.
		if (ImgSPVOrderEM[no] == null) return;

		switch (SPVOPhase[no])
		{
			case 0:
			{
				if (SPVOScr.orderStatus[no] == supervisionScript.ORDER_STATUS.USE && GameMgrScr.MtcIsInPlay()) {
					SPVOPhase[no]++;
					Text txt = ImgSPVOrderEM[no].GetComponentInChildren<Text>();
					ImgSPVOrderEM[no].enabled = true;
					txt.enabled = true;

					// The order's name and type come from the manager's supervision order table,
					// keyed by the order type stored for this slot.
					Soccer.Common.SupervisionOrderModel.Param param = GameMgrScr.SupervisionOrders[SPVOScr.orderType[no]];
					txt.text = param.Name;
					ImgSPVOrderEM[no].sprite = SPVOSprNum[param.Type - 1];

					RectTransform rt = ImgSPVOrderEM[no].GetComponent<RectTransform>();
					rt.DOScale(1.0f, 0.2f).SetEase(Ease.OutBack);
					SPVOTimer[no] = 0.2f;
				}
				break;
			}
			case 1:
			{
				SPVOTimer[no] -= Singleton<TimeManager>.I.DeltaTime3D;
				if (SPVOTimer[no] < 0.0f)
				{
					SPVOPhase[no]++;
					SPVOTimer[no] = SPVO_ERASE_TIME;
				}
				break;
			}
			case 2:
			{
				SPVOTimer[no] -= Singleton<TimeManager>.I.DeltaTime3D;
				// Leaving play cuts the hold short so the banner shrinks straight away.
				if ((SPVOTimer[no] < 0.0f) || (!GameMgrScr.MtcIsInPlay())) {
					SPVOPhase[no]++;
					RectTransform rt = ImgSPVOrderEM[no].GetComponent<RectTransform>();
					rt.DOScale(0.0f, 0.5f).SetEase(Ease.InOutCubic);
					SPVOTimer[no] = 0.5f;
				}
				break;
			}
			case 3:
			{
				SPVOTimer[no] -= Singleton<TimeManager>.I.DeltaTime3D;
				if (SPVOTimer[no] < 0.0f)
				{
					SPVOPhase[no]++;
					ImgSPVOrderEM[no].enabled = false;
					Text txt = ImgSPVOrderEM[no].GetComponentInChildren<Text>();
					txt.enabled = false;
				}
				break;
			}
			case 4:
			{
				if (SPVOScr.orderStatus[no] == supervisionScript.ORDER_STATUS.FREE) {
					SPVOPhase[no] = 0;
				}
				break;
			}
			default:
				break;
		}
	}

    //========================================================================//
    // スコア数値をゲーム内に反映
    //========================================================================//
    public void SetScore(int t0score, int t1score, bool t0_anim = false, bool t1_anim = false) {
        //========== TeamA ==========
        if (t0score < 10) {
            // Team 0 draws right-aligned: under 10 only the units image shows. A shake completes
            // the shared previous sequence first, so earlier shakes end at their final position.
            ImgScoreT0_0.enabled = false;
            ImgScoreT0_1.enabled = true;
            ImgScoreT0_1.sprite = ScSprNum[t0score];
            if (t0_anim) {
                if (mScoreSequence != null) {
                    mScoreSequence.Complete(false);
                }

                mScoreSequence = DOTween.Sequence();
                mScoreSequence.Append(ImgScoreT0_1.rectTransform
                        .DOShakePosition(0.5f, 10f, 10));
                mScoreSequence.Play();
            }
        } else {
            if (t0_anim) {
                if (mScoreSequence != null) {
                    mScoreSequence.Complete(false);
                }

                ImgScoreT0_0.enabled = true;
                ImgScoreT0_1.enabled = true;

                int Num = t0score / 10;
                ImgScoreT0_0.sprite = ScSprNum[Num];
                Num = t0score % 10;
                ImgScoreT0_1.sprite = ScSprNum[Num];

                mScoreSequence = DOTween.Sequence();
                mScoreSequence.Append(ImgScoreT0_0.rectTransform
                        .DOShakePosition(0.5f, 10f, 10));
                mScoreSequence.Join(ImgScoreT0_1.rectTransform
                        .DOShakePosition(0.5f, 10f, 10));
                mScoreSequence.Play();
            } else {
                int sc0Num = t0score % 10;
                ImgScoreT0_1.enabled = true;
                ImgScoreT0_1.sprite = ScSprNum[sc0Num];
                sc0Num = t0score / 10;
                ImgScoreT0_0.enabled = true;
                ImgScoreT0_0.sprite = ScSprNum[sc0Num];
            }
        }
        //========== TeamB ==========
        if (t1score < 10) {
            // Team 1 is mirrored: under 10, ImgScoreT1_0 holds the single digit. From 10 up it
            // holds the tens and ImgScoreT1_1 the units, so 12 shows 1 then 2.
            ImgScoreT1_1.enabled = false;
            ImgScoreT1_0.enabled = true;
            ImgScoreT1_0.sprite = ScSprNum[t1score];

            if (t1_anim) {
                if (mScoreSequence != null) {
                    mScoreSequence.Complete(false);
                }

                mScoreSequence = DOTween.Sequence();
                mScoreSequence.Append(ImgScoreT1_0.rectTransform
                        .DOShakePosition(0.5f, 10f, 10));
                mScoreSequence.Play();
            }
        } else {
            if (t1_anim) {
                if (mScoreSequence != null) {
                    mScoreSequence.Complete(false);
                }

                ImgScoreT1_0.enabled = true;
                ImgScoreT1_1.enabled = true;

                int Num = t1score / 10;
                ImgScoreT1_0.sprite = ScSprNum[Num];
                Num = t1score % 10;
                ImgScoreT1_1.sprite = ScSprNum[Num];

                mScoreSequence = DOTween.Sequence();
                mScoreSequence.Append(ImgScoreT1_0.rectTransform
                        .DOShakePosition(0.5f, 10f, 10));
                mScoreSequence.Join(ImgScoreT1_1.rectTransform
                        .DOShakePosition(0.5f, 10f, 10));
                mScoreSequence.Play();
            } else {
                int sc1Num = t1score % 10;
                ImgScoreT1_1.enabled = true;
                ImgScoreT1_1.sprite = ScSprNum[sc1Num];
                sc1Num = t1score / 10;
                ImgScoreT1_0.enabled = true;
                ImgScoreT1_0.sprite = ScSprNum[sc1Num];
            }
        }

    }

    public void OnMemberChangeButton ()
	{
		// Taps are ignored unless the button status is ENABLE. With a change pending the request
		// is set after sound 108; otherwise, if substitutions remain, sound 104 or 108 plays by
		// the request bit before MtcChgReqSet(false).
		if ( GameMgrScr.MtcGetChgBtnSts() == GameManagerScript.MTC_BTN_STS.ENABLE )
		{
			//交代申請中
			if(GameMgrScr.mtcSetPlayChgEnable)
			{
				Singleton<SoundUtil>.I.CallSE (108);
				GameMgrScr.MtcSetPlayChangeReqSet ();
			}
			//交代不可能でない場合
			else if(GameMgrScr.MtcChgPlNumRemain != 0)
			{
				//交代要請中
				if((GameMgrScr.MtcChgReq & 1) == 1)
				{
					Singleton<SoundUtil>.I.CallSE (104);
				}
				else
				{
					Singleton<SoundUtil>.I.CallSE (108);
				}
			
				// 要請中 true:ポップアップダイアログ出ているため送信しない　false:引数で渡された値で送る
				GameMgrScr.MtcChgReqSet (false);
			}
			
		}
	}

	public int GetStepSec()
	{
		// Exposes the 12-second display step to other code.
		return TIME_STEP_SEC;
	}

	public void OnPauseButton ()
	{
		if ( GameMgrScr.MtcGetPauseBtnSts() != GameManagerScript.MTC_BTN_STS.ENABLE )
		{
			return;
		}

		// Tutorial matches use a shorter dialog: the resume action reapplies the configured flick
		// sensitivity and calls MtcPauseBtn again, and the other action retires.
		if (Soccer.UI.Tutorial.TutorialProgress.IsTutorialVSMatch())
		{
			GameMgrScr.MtcPauseBtn ();
			Soccer.UI.Dialog.UI_TutorialMatchPauseDialog.CreateTutorialMatchPauseDialog(
				() =>
				{
					Singleton<GameManagerScript>.I.PuniFlickSensi(Singleton<DataManager>.I.Config.FlickSensitive); 
					GameMgrScr.MtcPauseBtn ();
				},
			    () => GameMgrScr.MtcPauseToRetire());
			return;
		}

		var model = GameMgrScr.GameMatchModel;

		// The three submission texts and their clear flags are passed in matching order to the
		// dialog.
		List<string> texts = new List<string>()
		{
			model.match.SubmissionText1,
			model.match.SubmissionText2,
			model.match.SubmissionText3,
		};

		List<bool> clears = new List<bool>()
		{
			model.match.IsClearSubMission1,
			model.match.IsClearSubMission2,
			model.match.IsClearSubMission3,
		};
        // MtcPauseBtn is called on opening and again by each way back to play: back, and both
        // callbacks of the formation change dialog.
        GameMgrScr.MtcPauseBtn ();
		var dialog = UIManager.I.CreateDialog<Soccer.UI.Dialog.UI_PauseDialog>(ResourceInfo.UI.InGameDialog.CreatePauseDialog(), true);

		dialog.onBack = () =>
		{
			dialog.Close(false);
			GameMgrScr.MtcPauseBtn ();
		};
        
		//勝負をあきらめる
		dialog.onRetire = () =>
		{
			GameMgrScr.MtcPauseToRetire();
			dialog.Close(false);
		};
		
		//リトライ
		dialog.onRetry = () =>
		{
			GameMgrScr.MtcPauseToRetry();
			dialog.Close(false);
		};

		dialog.onFormation = () =>
		{
			dialog.Close(false);
            GameMgrScr.MakeChangeDialog(true,
            () =>
            {
                GameMgrScr.MtcPauseBtn();
            },
            () =>
            {
                GameMgrScr.MtcPauseBtn();
            });
		};
		
		dialog.InitForGame(
		    model.match.AreaName,
		    model.match.Name,
		    model.match.ClearCondition,
			texts,
			clears,
			GameManagerScript.I.GameMatchModel.isLeague
		);
        dialog.Open();
    }
    
    public void OnAutoButton ()
	{
		if ( GameMgrScr.MtcGetAutoBtnSts() == GameManagerScript.MTC_BTN_STS.ENABLE )
		{
			GameMgrScr.MtcAutoBtn();
		}
	}

    private void SetOwnTeamNameAndEmblem()
    {
        // Sets the player team's name text only when that child exists.
        Transform trans = transform.Find("TeamNamePlayer/Text");
        if(trans != null)
        {
            trans.GetComponent<Text>().text = GameMgrScr.GameMatchModel.matchInfo.playerTeamInfo.teamName;
        }
    }
	
    private void SetEnemyTeamNameAndEmblem()
    {
        Transform trans = transform.Find("TeamNameEnemy/Text");
        if(trans != null)
        {
            trans.GetComponent<Text>().text = GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.teamName;
        }
    }

    public void SetOwnTeamEmblem(int teamId)
    {
        // Loads the flag sprite from the asset bundle path built from the team id.
        Image emblemImg = transform.Find("TeamNamePlayer/Flag").GetComponent<Image>();
        if(emblemImg != null)
        {
			emblemImg.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamFlagPath(teamId));
        }
    }

    public void SetEnemyTeamEmblem(int teamId)
    {
        Image emblemImg = transform.Find("TeamNameEnemy/Flag").GetComponent<Image>();
        if(emblemImg != null)
        {
			emblemImg.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamFlagPath(teamId));
        }
    }

	public void TapToNextEnable (bool enable)
	{
		TapNext.SetActive (enable);
	}

	private void UpdatePinchUI()
	{
		// Far is disabled at a rate of -1 and Near at 1; any other rate enables both.
		if (PuniconScript.IsValid()) {
			float value = PuniconScript.I.GetTpPncRate ();
			if (value != mPinchValue) {
				mPinchValue = value;
				mPinchFar.interactable = mPinchValue != -1f ? true : false;
				mPinchNear.interactable = mPinchValue !=  1f ? true : false;
			}
		}
	}

	public void OnBtnPinchFar()
	{
		if (GameMgrScr.MtcGetCamBtnSts() == GameManagerScript.MTC_BTN_STS.ENABLE) {
			if (PuniconScript.IsValid()) {
				// Each press moves the zoom rate by 0.5, so from 0 two presses reach -1, which
				// disables this button.
				float pinchNum = -0.5f;
				float rate = PuniconScript.I.GetTpPncRate () + pinchNum;
				PuniconScript.I.SetTpPncRate (rate);
			}
		}
	}

	public void OnBtnPinchNear()
	{
		if (GameMgrScr.MtcGetCamBtnSts() == GameManagerScript.MTC_BTN_STS.ENABLE) {
			if (PuniconScript.IsValid()) {
                float pinchNum = 0.5f;
				float rate = PuniconScript.I.GetTpPncRate () + pinchNum;
				PuniconScript.I.SetTpPncRate (rate);
			}
		}
	}

	public void TechNameOn()
	{
		if (!TechPlayerNameGo.activeSelf) TechPlayerNameGo.SetActive(true);
	}

	public void TechNameOff()
	{
		if (TechPlayerNameGo.activeSelf) TechPlayerNameGo.SetActive(false);
	}
	
	/// <summary>
	/// One queue slot; Set fills it and marks it waiting, and TechPointDequeue clears the mark when
	/// it starts the effect.
	/// </summary>
	private class SetTechPointParams
	{
		public int techPoint;
		public bool effectEnable;
		public int addPoint;
		public string name;
		public TechnicalPointText.EffectPlayType effPlayType;
		private bool waitFlag;
		
		public SetTechPointParams()
		{
		}

		public void Set(int _techPoint, bool _effectEnable, int _addPoint, string _name, TechnicalPointText.EffectPlayType _effPlayType)
		{
			techPoint = _techPoint;
			effectEnable = _effectEnable;
			addPoint = _addPoint;
			name = _name;
			effPlayType = _effPlayType;

			OnWait();
		}
		
		public void OnWait (){
			waitFlag = true;
		}
		
		public void OffWait (){
			waitFlag = false;
		}
		
		public bool IsWait(){
			return waitFlag;
		}
	}
}
