/*
 * Draws a floating name tag above one player and keeps it placed on screen. Setup supplies the
 * player, team, camera, rarity and category, and must run before Start, which reads them to pick
 * colours, sprites and which widgets the team shows. Each frame, Update projects the player
 * through the icon camera into viewport space. It hides everything when the player is behind the
 * camera or off the top or bottom. On the left or right edge, home icons are clamped with an arrow
 * and away icons are hidden. Update then sets shared state (IsHasBall, IconInScreen, AlphaLv,
 * timers), which the marker helpers and IconDrawOn read. The ball bounce, skill pulse, advantage
 * grow and attack burst markers each run a small phase machine, and NameDrawAllOff resets them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class PlNameIconScript : MonoBehaviour
{
	[SerializeField]
	private GameObject NameMasterGo;
	[SerializeField]
	private GameObject HasBallGo;
	[SerializeField]
	private GameObject SkillGo;
	[SerializeField]
	private GameObject MissKickGo;
	[SerializeField]
	private GameObject NameGo;
	[SerializeField]
	private GameObject StarGo;
	[SerializeField]
	private GameObject StBaseGo;
	[SerializeField]
	private GameObject StMaxGo;
	[SerializeField]
	private GameObject StNowGo;
	[SerializeField]
	private GameObject NOutCurGo;
	[SerializeField]
	private GameObject AdvMasterGo;
	[SerializeField]
	private GameObject AdvGo;
	[SerializeField]
	private GameObject AtckDmgGo;
	[SerializeField]
	private PlOffsideIconScript OffsideScr;

	[SerializeField]
	private Sprite[] HasBallSpr;
	[SerializeField]
	private Sprite[] Tm0StarSpr;
	[SerializeField]
	private Sprite[] Tm1StarSpr;
	[SerializeField]
	private Sprite[] BarSpr;
	[SerializeField]
	private Sprite[] NOutCurSpr;
	[SerializeField]
	private Sprite[] SkillMarkSpr;

	[Space(10)]
	[SerializeField]
	private RectTransform passiveSkillTrans;
	[SerializeField]
	private CanvasGroup passiveSkillCanvasGroup;
	[SerializeField]
	private Text passiveSkillStr;

	[SerializeField]
	private Ease easeType;



	/// <summary>
	/// World-space height added above the player before projection; the tutorial path uses the
	/// lower TUTO value.
	/// </summary>
	private static readonly float ICON_POS_Y			= 2.4f;			// スクリーン位置アイコン表示用高さ
	private static readonly float TUTO_ICON_POS_Y		= 1.8f;			// スクリーン位置アイコン表示用高さ
	/// <summary>
	/// Viewport limits: a y outside -0.05..1.05 hides the icon, and an x outside 0.05..0.95 either
	/// clamps it to the edge (home) or hides it (away).
	/// </summary>
	private static readonly float SCRN_OUTRANGE_D		= -0.05f;		// スクリーン外判定位置
	private static readonly float SCRN_OUTRANGE_U		=  1.05f;		// スクリーン外判定位置
	private static readonly float SCRN_OUTRANGE_L		=  0.05f;		// スクリーン外判定位置
	private static readonly float SCRN_OUTRANGE_R		=  0.95f;		// スクリーン外判定位置
	/// <summary>
	/// Distance along z only, between ball and player, beyond which the icon is hidden once
	/// TimeEraseTimer has gone negative; both teams use 30.
	/// </summary>
	private static readonly float TM0_BALL_DIST_ERASE	= 30f;		// ボールとの水平距離が遠いキャラの非表示距離
	private static readonly float TM1_BALL_DIST_ERASE	= 30f;		// ボールとの水平距離が遠いキャラの非表示距離
	private static readonly Color TM0_NAME_COL			= new Color(1.0f, 1.0f, 1.0f, 1.0f);
	private static readonly Color TM1_NAME_COL			= new Color(0f, 0.8f, 1f, 1.0f);

	/// <summary>
	/// Evaluated once when the class is initialised, so it keeps the screen shape of that moment.
	/// It maps viewport x 0..1 to -aspect..aspect: at 16:9, x = 0.75 gives 0.25 × 3.56 ≈ 0.89.
	/// </summary>
	private static readonly float SCREEN_ASPECT_RATIO_MUL2 = (Screen.width / (float)Screen.height) * 2.0f;	// キャンバスのアスペクト比の補正値の二倍
	/// <summary>
	/// Reference point and direction passed with the arrow vector to MathTool.Get2DirAngle2 to get
	/// the off-screen arrow's rotation in radians.
	/// </summary>
	private static readonly Vector2 ARROW_CENTER = new Vector2(0.0f, 0.0f);
	private static readonly Vector2 AROOW_DIR = new Vector2(-1.0f, 0.0f);
	/// <summary>
	/// Grace period set on every enable; it only counts down while a match is in play.
	/// </summary>
	private static readonly float TIME_ERASE_TIME		= 1.5f;

	/// <summary>
	/// Attack burst sizes: start 0.7, dip to 0.525, swell to 1.092, settle at 1.05, over 0.1 +
	/// 0.183 + 0.283 = 0.566 s.
	/// </summary>
	private static readonly Vector3 ATCK_START_SIZE		= new Vector3(0.7f, 0.7f, 1f);
	private static readonly Vector3 ATCK_ZOOM1_SIZE		= new Vector3(0.75f * 0.7f, 0.75f * 0.7f, 1f);
	private static readonly float ATCK_ZOOM1_TIME		= 0.1f;
	private static readonly Vector3 ATCK_ZOOM2_SIZE		= new Vector3(1.56f * 0.7f, 1.56f * 0.7f, 1f);
	private static readonly float ATCK_ZOOM2_TIME		= 0.183f;
	private static readonly Vector3 ATCK_ZOOM3_SIZE		= new Vector3(1.5f * 0.7f, 1.5f * 0.7f, 1f);
	private static readonly float ATCK_ZOOM3_TIME		= 0.283f;
	private Vector3 AdvScale = new Vector3(1f, 1f, 1f);
	/// <summary>
	/// Starts at -1 so the first mark number read always counts as a change and resets the pulse.
	/// </summary>
	private int SklIconNo = -1;
	/// <summary>
	/// Scratch vector reused for the per-frame scale calculations in Update.
	/// </summary>
	private Vector3 TmpScale = new Vector3(1f, 1f, 1f);
	/// <summary>
	/// Tweens of the passive-skill banner, kept so a new banner can kill the running ones.
	/// </summary>
	private readonly List<Tweener> tweens = new List<Tweener>();

	private GameManagerScript	GameMgrScr;
	private CameraScript		CameraScr;
	private Transform NameTrans, HasBallTrans, AdvTrans;

	/// <summary>
	/// Set from outside; Update consumes them once in CheckAtckDmg and clears them.
	/// </summary>
	public bool DamageFlag, AttackFlag;


	private Text TextName;
	private Transform NOutCurRectTrans, AtckDmgRectTrans;
	private Image StBaseImg, StNowImg, StMaxImg, StarImg, SkillImg, NOutCurImg;

	private Camera IconCameraScr;
	private GameObject PlayerGo;
	private PlayerScript PlayerScr;
	private int PlTeam;
	private int Rarity;
	private int Category;
	private string PlayerName;
	private Vector3 BaseScale, NameScale;
	private float Aspect;
	/// <summary>
	/// Ball marker bounce phase: 0 idle, 1 moving down, 2 moving up.
	/// </summary>
	private int HasBallPhase0;
	private float HasBallOrgY;
	private float HasBallSpd;
	/// <summary>
	/// AlphaLv is 0 for opaque and 1 for dimmed. AlphaLvOld remembers the last applied level, so
	/// colours are rewritten only when the level changes.
	/// </summary>
	private int AlphaLv, AlphaLvOld;
	private float MissTimer;
	private float PassiveTimer;
	/// <summary>
	/// Negative means the grace period is over; zero or more keeps away names visible and
	/// suppresses ball-distance hiding.
	/// </summary>
	private float 	TimeEraseTimer;
	private int 	SklIconPhase;
	private float	SklIconScale, SklIconTimer;
	private int 	AdvIconPhase;
	private float	AdvIconScale;
	private bool IsHasBall;
	private bool IsHasBallOrCtrl;
	private Vector3 PlPos;
	private bool IsDispScrnArrow;
	private int IconInScreen;
	/// <summary>
	/// True while the passive banner is up; IconDrawOn then hides the stamina base.
	/// </summary>
	private bool	GageDisable;
	private Transform NameMasterTrans;
	private Transform _transform;
	private Transform HipTrans;
	private Tween AtckDmgTween;

	/* ***************************************************************
	 * プロパティ関係
	 * ***************************************************************/
	public bool damageFlag { 
		get { return DamageFlag; }
		set { DamageFlag = value; }
	}
	public bool attackFlag { 
		get { return AttackFlag; }
		set { AttackFlag = value; }
	}
	/* ***************************************************************
	 * メソッド定義部
	 * ***************************************************************/
	// Awake is called when the script instance is being loaded.
	private void Awake()
	{
		// Negative until OnEnable sets the grace period, which Unity runs after Awake when the
		// component is enabled.
		TimeEraseTimer = -1f;

		_transform		= transform;
		NameMasterTrans	= NameMasterGo.transform;
		NameTrans		= NameGo.transform;
		HasBallTrans	= HasBallGo.transform;
		AdvTrans		= AdvGo.transform;
	}
	
	// Use this for initialization
	private void Start()
	{
		// PlTeam, PlayerScr, Category and Rarity must already be filled in by Setup here, because
		// the rest of Start indexes sprites and reads stamina through them.
		GameMgrScr = Singleton<GameManagerScript>.I;
		CameraScr = GameMgrScr.GetCameraScr();
		TextName = NameGo.GetComponent<Text>();
		NOutCurRectTrans = NOutCurGo.GetComponent<RectTransform>().transform;
		StBaseImg = StBaseGo.GetComponent<Image>();
		StNowImg = StNowGo.GetComponent<Image>();
		StMaxImg = StMaxGo.GetComponent<Image>();
		StarImg = StarGo.GetComponent<Image>();
		AtckDmgRectTrans = AtckDmgGo.GetComponent<RectTransform>().transform;
		SkillImg = SkillGo.GetComponent<Image>();
		NOutCurImg = NOutCurGo.GetComponent<Image>();
		DamageFlag = false;
		AttackFlag = false;
		IsDispScrnArrow = false;
		IconInScreen = (int)ICONVIEW_FLAG.IN;
		GageDisable = false;


		Image hbImg = HasBallGo.GetComponent<Image>();
		// Indexed by team number, so HasBallSpr needs an entry for each team value.
		hbImg.sprite = HasBallSpr[PlTeam];
		// The home team shows stamina bars, each scaled on x by its rate. The away team moves the
		// bar base up 10 units, pins the name at y 4, and hides the bars, skill mark and arrow.
		if (PlTeam == (int)TEAM_TYPE.HOME)
		{
			TextName.color = TM0_NAME_COL;
			float lmtBarRate = 	PlayerScr.GetStamina().GetMaxLmtRate();				
			StBaseGo.transform.localScale = new Vector3(lmtBarRate, 1f, 1f);
			float nowBarRate = PlayerScr.GetStamina().GetRemain();	
			StNowGo.transform.localScale = new Vector3(nowBarRate, 1f, 1f);
			StNowGo.SetActive(true);
			StMaxGo.SetActive(true);
		}
		else
		{
			TextName.color = TM1_NAME_COL;

			Vector3 pos;
			pos = StBaseGo.transform.localPosition;
			pos.y += 10f;
			StBaseGo.transform.localPosition = pos;
			pos = NameTrans.localPosition;
			pos.y = 4f;
			NameTrans.localPosition = pos;

			StBaseGo.SetActive(false);
			StNowGo.SetActive(false);
			StMaxGo.SetActive(false);
			SkillGo.SetActive(false);
			NOutCurGo.SetActive(false);
		}
		// InitHasBall must come before ResetHasBall, since the reset moves the marker back to the
		// y that InitHasBall records.
		InitNameText(Category);
		InitStarImage(Rarity);
		InitPassive ();
		InitHasBall();
		ResetHasBall();
		ResetSklIcon();
		MissKickOff();
		ResetAdvIcon();
		// Reference scales taken after setup; Update derives each frame's scale from them.
		BaseScale = _transform.localScale;
		NameScale = NameTrans.localScale;
		Aspect = Screen.width / (float)Screen.height;
		AlphaLv = AlphaLvOld = 0;
	}
	private void OnEnable()
	{
		// Each re-enable restarts the 1.5 s grace period.
		TimeEraseTimer = TIME_ERASE_TIME;
	}
	/// <summary>
	/// Drops pending attack and damage requests and kills the burst tween without completing it, so
	/// its OnComplete (which hides AtckDmgGo) does not run. It then runs one frame of Update at
	/// once.
	/// </summary>
	public void ForceUpdate()
	{
		DamageFlag = false;
		AttackFlag = false;
		AtckDmgTween.Kill(false);
		Update();
	}

	// Update is called once per frame
	private void Update()
	{
		// The offside icon is updated before the player check, so it keeps updating even while the
		// name is hidden.
		if(OffsideScr != null) { OffsideScr.UpdateOffside(); }
		if (PlayerGo == null || !PlayerGo.activeSelf)
		{
			NameDrawAllOff();
			return;
		}

		// With a hip bone, x and z follow the animated hip while y stays from PlXZPos.
		PlPos = PlayerScr.PlXZPos;
		if (HipTrans != null)
		{
			float h = PlPos.y;				// カメラでチカチカしないため
			PlPos = HipTrans.position;
			PlPos.y = h;
		}

		// Recomputed every frame: holding covers normal and free-kick or penalty possession, and
		// "or control" adds the user-controlled player.
		IsHasBall = false;
		IsHasBallOrCtrl = false;
		if (PlayerScr.IsBallKeep() || PlayerScr.IsBallKeepFkPk())
		{
			IsHasBall = true;
		}
		if (IsHasBall || PlayerScr.IsControlPlayer())
		{
			IsHasBallOrCtrl = true;
		}

		Vector3 vPos;
		Vector3 vPos0;
		float dt = Time.deltaTime;

		// Tutorial frames skip the passive banner, timers, ball-distance hiding, edge clamping and
		// camera-based scaling.
		if (GameMgrScr.IsTutorial())
		{
			TutoNameIcon();
			return;
		}

		UpdatePassive (dt);

		// Counts down and stops once negative; -1 is the "off" value used elsewhere.
		if (MissTimer >= 0f)
		{
			MissTimer -= dt;
		}

		// Outside a match the timer is pinned at 0. It never goes negative, so distance hiding
		// never applies and away names stay shown.
		if (GameMgrScr.IsMatchGame())
		{
			if (GameMgrScr.MtcIsInPlay() && TimeEraseTimer >= 0f)
			{
				TimeEraseTimer -= dt;
			}
		}
		else
		{
			TimeEraseTimer = 0f;
		}



		vPos = PlPos;
		vPos.y += ICON_POS_Y;				// 頭より少し上でスクリーン位置調整
		// Viewport x and y run 0..1 across the view; a negative z means the point is behind the
		// camera.
		vPos = IconCameraScr.WorldToViewportPoint(vPos);
		if (vPos.z < 0f
			 || vPos.y < SCRN_OUTRANGE_D || vPos.y > SCRN_OUTRANGE_U
			)			// 表示画面の外なら非表示
		{
			NameDrawAllOff();
			return;
		}
		// For example, x = -0.2 marks L: a home icon is pinned at x 0.05 and gets an arrow, while
		// an away icon is hidden.
		if (vPos.x < SCRN_OUTRANGE_L)
		{
			IconInScreen = (int)ICONVIEW_FLAG.L;
			if (PlTeam == (int)TEAM_TYPE.HOME)
			{
				vPos.x = SCRN_OUTRANGE_L;
			}
			else
			{
				NameDrawAllOff();
				return;
			}
		}
		else if (vPos.x > SCRN_OUTRANGE_R)
		{
			IconInScreen = (int)ICONVIEW_FLAG.R;
			if (PlTeam == (int)TEAM_TYPE.HOME)
			{
				vPos.x = SCRN_OUTRANGE_R;
			}
			else
			{
				NameDrawAllOff();
				return;
			}
		}
		else
		{
			IconInScreen = (int)ICONVIEW_FLAG.IN;
		}

		// Skill marks are evaluated only for on-screen home icons; off-screen, SkillGo is hidden
		// further down.
		if (IconInScreen == (int)ICONVIEW_FLAG.IN && PlTeam == (int)TEAM_TYPE.HOME)
		{
			CheckSklIcon();
		}

		AlphaLv = (IsHasBallOrCtrl == true) ? 0 : 1;
		// Example: ball z 40, player z 5 gives 35 ≥ 30, so the icon is hidden unless a skill mark
		// is mid-animation (SklIconPhase not 0).
		if (TimeEraseTimer < 0f)
		{
			vPos0 = GameMgrScr.GetBallScr()._transform.position;
			float bdist = vPos0.z - PlPos.z;
			if (bdist < 0f) bdist *= (-1f);
			float bdLmt = (PlTeam == (int)TEAM_TYPE.HOME) ? TM0_BALL_DIST_ERASE : TM1_BALL_DIST_ERASE;
			if ((bdist >= bdLmt) && SklIconPhase == 0)		// 伸びがボールより遠ければ非表示
			{
				NameDrawAllOff();
				return;
			}
		}

		if (IconInScreen == (int)ICONVIEW_FLAG.IN)
		{
			CheckHasBall();
		}
		if ((PlTeam == (int)TEAM_TYPE.HOME))
		{
			UpdateGage();
		}

		float enlarge = 1.0f;									//　[外した（シュートから変更）]アイコン拡大率
		IsDispScrnArrow = false;
		// Off-screen branch: the ball and skill markers are hidden and the miss mark cleared. The
		// arrow sprite depends on isMarked0, and the arrow is rotated toward the player and placed
		// 30 units to the side it points.
		if (IconInScreen != (int)ICONVIEW_FLAG.IN)
		{
			HasBallGo.SetActive(false);
			SkillGo.SetActive(false);
			MissTimer = -1;
			IsDispScrnArrow = true;

			if (PlayerScr.isMarked0 == false)
			{
				NOutCurImg.sprite = NOutCurSpr[0];
			}
			else
			{
				NOutCurImg.sprite = NOutCurSpr[1];
			}
			// Offset from screen centre, with x stretched by the aspect so the angle matches the
			// screen's real proportions.
			Vector2 scrnVec = new Vector2((vPos.x - 0.5f) * Aspect, vPos.y - 0.5f) ;
			float ang = MathTool.Get2DirAngle2(ARROW_CENTER, AROOW_DIR, scrnVec);
			NOutCurRectTrans.localRotation = Quaternion.Euler(0.0f, 0.0f, ang * Mathf.Rad2Deg);
			Vector3 pos;
			pos = NOutCurRectTrans.localPosition;
			pos.x = (vPos.x < 0.5f) ? -30f : 30f;
			NOutCurRectTrans.localPosition = pos;


			// Example: a ball distance of 25 gives bdist 10 and enlarge 0.8. Distances of 15 or
			// less give 1.0, and 35 or more give 0.6.
			float bdist = PlayerScr.toTBallDistXZ - 15.0f;
			if (bdist > 20f)
			{
				enlarge = 0.6f;
			}
			else if (bdist < 0f)
			{
				enlarge = 1.0f;
			}
			else
			{
				enlarge = 1.0f - bdist * 0.02f;
			}
		}
		else
		{
			CheckAdvIcon();
		}
		CheckAtckDmg();


		TmpScale.x = BaseScale.x * enlarge;
		TmpScale.y = BaseScale.y * enlarge;
		_transform.localScale = TmpScale;
		TmpScale.x = NameScale.x;
		TmpScale.y = NameScale.y;
		NameTrans.localScale = TmpScale;


		// Camera-distance factor with a floor of 0.00126, reached when the length is below about
		// 0.38. For example, a length of 100 gives 0.33 applied to NameScale.
		float lensca = CameraScr.GetLookAtCameraLenPlIcon();
		lensca *= 0.0033f;
		if (lensca < 0.00126f)
		{
			lensca = 0.00126f;
		}

		TmpScale.x *= lensca;
		TmpScale.y *= lensca;
		TmpScale.z *= lensca;
		_transform.localScale = TmpScale;


		// Converts viewport to the overlay's coordinates: x spans -aspect..aspect, y spans -1..1
		// and z is 0. For example, (0.95, 0.5) becomes (0.45 × SCREEN_ASPECT_RATIO_MUL2, 0).
		vPos.x = (vPos.x - 0.5f) * SCREEN_ASPECT_RATIO_MUL2;
		vPos.y = (vPos.y - 0.5f) * 2f;
		vPos.z = 0f;
		NameMasterTrans.position = vPos;

		// Runs last, once every flag it reads has been set for this frame.
		IconDrawOn();

	}


	/// <summary>
	/// Linear blend: a rate of 0 gives minSize and 1 gives maxSize; for example, (2, 1, 0.5) gives
	/// 1.5.
	/// </summary>
	private float IconZoomRate(float maxSize, float minSize, float zoomRate)
	{
		return (maxSize - minSize) * zoomRate + minSize;
	}

	private void InitPassive()
	{
		PassiveTimer = 0f;
	}



	/// <summary>
	/// PassiveTimer counts down. Once it is negative, the player is asked for a passive name every
	/// frame, and a non-empty name shows the banner and blocks the next query for 3 s.
	/// </summary>
	private void UpdatePassive (float deltaTime)
	{
		if (PassiveTimer >= 0f) {
			PassiveTimer -= deltaTime;
		}

		if (PassiveTimer < 0f) {
			string name = PlayerScr.passiveNameReadSet ();
			if (name != string.Empty) {
				PassiveTimer = 3f;
				ShowPassiveSkill (name, 1f);
			}
		}
	}



	/// <summary>
	/// Shows the miss mark for 1.5 s; IconDrawOn shows it while MissTimer is above 0.
	/// </summary>
	public void MissKickTimeSet()
	{
		MissTimer = 1.5f;
	}
	public void MissKickOff()
	{
		MissTimer = -1;
	}

	/// <summary>
	/// AttackFlag is one-shot and is cleared even when the game kind skips the burst. The old tween
	/// is killed so a repeat restarts from the start size. The three DOScale stages use
	/// SetUpdate(true), so they run regardless of time scale. Each stage replaces AtckDmgTween, so
	/// a later Kill stops whichever stage is live, and the last stage hides the object.
	/// </summary>
	private void CheckAtckDmg()
	{
		if(AttackFlag == true)
		{
			AttackFlag = false;

			if (GameMgrScr.GetGameKind () != GameManagerScript.GAME_KIND.GAME_TRN_04) {
				if (AtckDmgGo.activeSelf == false) {
					AtckDmgGo.SetActive (true);
				}

				AtckDmgTween.Kill (false);
				AtckDmgRectTrans.localScale = ATCK_START_SIZE;
				AtckDmgTween = AtckDmgRectTrans
					.DOScale (ATCK_ZOOM1_SIZE, ATCK_ZOOM1_TIME)
					.SetEase (Ease.OutCubic)
					.SetUpdate (true)
					.OnComplete (() => {
					AtckDmgTween = AtckDmgRectTrans
						.DOScale (ATCK_ZOOM2_SIZE, ATCK_ZOOM2_TIME)
						.SetEase (Ease.OutCubic)
						.SetUpdate (true)
						.OnComplete (() => {
						AtckDmgTween = AtckDmgRectTrans
							.DOScale (ATCK_ZOOM3_SIZE, ATCK_ZOOM3_TIME)
							.SetEase (Ease.OutCubic)
							.SetUpdate (true)
							.OnComplete (() => {
							AtckDmgGo.SetActive (false);
						});
					});
				});
			}
		}
		// DamageFlag is only consumed here; no visual is tied to it.
		if(DamageFlag == true)
		{
			DamageFlag = false;
		}
	}

	private void InitHasBall()
	{
		HasBallOrgY = HasBallTrans.localPosition.y;
	}
	/// <summary>
	/// The bounce starts only from phase 0, so holding the ball across frames continues the current
	/// bounce. Losing the ball snaps the marker back to its original height.
	/// </summary>
	private void CheckHasBall()
	{
		if(IsHasBall == true)
		{
			OnHasBall();
			HasBallGo.SetActive(true);
			UpdateHasBall();
		}
		else
		{
			ResetHasBall();
			HasBallGo.SetActive(false);
		}
	}
	private void ResetHasBall()
	{
		HasBallPhase0 = 0;
		HasBallSpd = 24f;
		Vector3 pos = HasBallTrans.localPosition;
		pos.y = HasBallOrgY;
		HasBallTrans.localPosition = pos;
	}
	private void OnHasBall()
	{
		if(HasBallPhase0 == 0)
		{
			HasBallPhase0 = 1;
		}
	}
	/// <summary>
	/// Uses TimeManager's real time span and freezes during pause. Phase 1 falls from speed 24,
	/// gaining 6 per second, and is clamped 8 below the origin after roughly a third of a second.
	/// It then rises from 30, and on passing the origin falls again from 27.
	/// </summary>
	private void UpdateHasBall()
	{
		if(GameMgrScr.IsGamePause())
		{
			return;
		}

		switch(HasBallPhase0)
		{
		case 0:
			break;
		case 1:
		{
				float deltaTime = Singleton<TimeManager>.I.RealTimeSpan;
				Vector3 pos = HasBallTrans.localPosition;
				pos.y -= HasBallSpd * deltaTime;

				HasBallSpd += 6f * deltaTime;
				float dist = HasBallOrgY - pos.y;
				if (dist > 8f)
				{
					HasBallPhase0++;
					HasBallSpd = 30f;
					pos.y = HasBallOrgY - 8;
				}
				HasBallTrans.localPosition = pos;
				break;
			}
		case 2:
			{
				float deltaTime = Singleton<TimeManager>.I.RealTimeSpan;
				Vector3 pos = HasBallTrans.localPosition;
				pos.y += HasBallSpd * deltaTime;

				HasBallSpd += 6f * deltaTime;
				if (pos.y > HasBallOrgY)
				{
					HasBallPhase0 = 1;
					HasBallSpd = 27f;
					pos.y = HasBallOrgY;
				}
				HasBallTrans.localPosition = pos;
				break;
			}
		}
	}

	/// <summary>
	/// Shown only in a match for an on-screen holder whose advantage timer is 0 or more. It is
	/// placed at the player's feet (PlPos without the head offset) using the same
	/// viewport-to-overlay mapping. If the feet project outside the vertical limits or behind the
	/// camera, it falls through to reset and hide.
	/// </summary>
	private void CheckAdvIcon()
	{
		if (GameMgrScr.IsMatchGame() == true && IsHasBall == true && PlayerScr.plAdvantageTimer >= 0f && IconInScreen == (int)ICONVIEW_FLAG.IN)
		{
			if (AdvIconPhase == 0)
			{
				OnAdvIcon();
			}
			UpdateAdvIcon();
			Vector3 pos = PlPos;
			pos 	= IconCameraScr.WorldToViewportPoint(pos);

			if(pos.z > 0f && pos.y >= SCRN_OUTRANGE_D && pos.y <= SCRN_OUTRANGE_U)
			{
				if (AdvGo.activeSelf == false)
				{
					AdvGo.SetActive(true);
				}

				pos.x = (pos.x - 0.5f) * SCREEN_ASPECT_RATIO_MUL2;
				pos.y = (pos.y - 0.5f) * 2f;
				pos.z = 0f;
				AdvMasterGo.transform.position = pos;
				return;
			}
		}
		ResetAdvIcon();
		if (AdvGo.activeSelf == true)
		{
			AdvGo.SetActive(false);
		}

	}
	private void ResetAdvIcon()
	{
		AdvIconPhase = 0;
		AdvIconScale = 0.2f;
	}

	private void OnAdvIcon()
	{
		if (AdvIconPhase == 0)
		{
			AdvIconPhase = 1;
		}
	}

	/// <summary>
	/// Grows from 0.2 at 3.2 per second and reaches full size after 0.25 s. The applied scale is
	/// the value before each step, until the final snap to 1.
	/// </summary>
	private void UpdateAdvIcon()
	{
		switch (AdvIconPhase)
		{
		case 0:
			break;
		case 1:
			{
				AdvScale.x = AdvIconScale;
				AdvScale.y = AdvIconScale;
				AdvIconScale += 3.2f * Time.deltaTime;
				if (AdvIconScale >= 1.0f)
				{
					AdvScale.x = 1.0f;
					AdvScale.y = 1.0f;
					AdvIconPhase = 2;
				}
				AdvTrans.localScale = AdvScale;
				break;
			}
		case 2:
			break;
		}
	}


	/// <summary>
	/// A new mark number restarts the pulse from its small size.
	/// </summary>
	private void CheckSklIconNo(int no)
	{
		if (SklIconNo != no)
		{
			SklIconNo = no;
			ResetSklIcon();
		}
	}

	/// <summary>
	/// Holding the ball in the shoot area with isShootMark set shows the empty mark, except during
	/// a penalty or corner kick. Otherwise the player's action-skill mark type decides. The
	/// mark-number check runs only on that second path.
	/// </summary>
	private void CheckSklIcon()
	{
		bool showIcon = false;
		bool rslt;

		if (IsHasBall == true)
		{
			showIcon = true;
			if (PlayerScr.PlIsShootArea() == false)
			{
				showIcon = false;
			}
			if (PlayerScr.IsPenaltyKick() == true)
			{
				showIcon = false;
			}
			if (PlayerScr.IsCornerKick() == true)
			{
				showIcon = false;
			}
			if (PlayerScr.isShootMark == false)
			{
				showIcon = false;
			}
		}

		if (showIcon == true)
		{
			SkillImg.sprite = SkillMarkSpr[(int)ACTSKILL_MARK.EMPTY_MARK];
		}
		else
		{
			int icType = PlayerScr.ActionSkillMarkCheck;
			CheckSklIconNo(icType);

			// EMPTY_MARK and unknown types always show. SHOOT shows only without the ball.
			// PASSBALL and SHOOTCHANCE_RESULT show with the ball during live match play or in the
			// tutorial. SELECT marks show for the controlled player without the ball. SkillMarkSpr
			// is indexed by the type, so it must cover every value used.
			if (PlayerScr.actionSkillInvocation && icType != -1)
			{
				switch (icType)
				{
				case (int)ACTSKILL_MARK.EMPTY_MARK:
				default:
					showIcon = true;
					SkillImg.sprite = SkillMarkSpr[icType];
					break;

				case (int)ACTSKILL_MARK.SHOOT:
					if (IsHasBall == false)
					{
						showIcon = true;
						SkillImg.sprite = SkillMarkSpr[icType];
					}
					break;
				case (int)ACTSKILL_MARK.PASSBALL:
				case (int)ACTSKILL_MARK.SHOOTCHANCE_RESULT:
					if (IsHasBall == true)
					{
						rslt = false;
						if (GameMgrScr.IsMatchGame() && GameMgrScr.MtcIsInPlay())
						{
							rslt = true;
						}
						if (rslt == true || GameMgrScr.IsTutorial())
						{
							showIcon = true;
							SkillImg.sprite = SkillMarkSpr[icType];
						}
					}
					break;
				case (int)ACTSKILL_MARK.SELECT_1:
				case (int)ACTSKILL_MARK.SELECT_2:
					if (PlayerScr.IsControlPlayer() == true && IsHasBall == false)
					{
						showIcon = true;
						SkillImg.sprite = SkillMarkSpr[icType];
					}

					break;
				}
			}
		}

		if (showIcon == true)
		{
			OnSklIcon();
			UpdateSklIcon();
			if (SkillGo.activeSelf == false)
			{
				SkillGo.SetActive(true);
			}
		}
		else
		{
			ResetSklIcon();
			if (SkillGo.activeSelf == true)
			{
				SkillGo.SetActive(false);
			}
		}
	}
	private void ResetSklIcon()
	{
		SklIconPhase = 0;
		SklIconScale = 0.4f;
	}
	private void OnSklIcon()
	{
		if (SklIconPhase == 0)
		{
			SklIconPhase = 1;
		}
	}
	/// <summary>
	/// The pulse grows from 0.4 at 6.3 per second to 1.4 in about 0.16 s, holds for 0.8 s, then
	/// restarts at 0.4. Scale is written before each step and not during the hold, so the shown
	/// size stays at the last written value.
	/// </summary>
	private void UpdateSklIcon()
	{
		switch (SklIconPhase)
		{
		case 0:
			break;
		case 1:
			{
				SkillGo.transform.localScale = new Vector3(SklIconScale, SklIconScale, 1f);
				SklIconScale += 6.3f * Time.deltaTime;
				if (SklIconScale >= 1.4f)
				{
					SklIconPhase = 2;
					SklIconTimer = 0.8f;
					SklIconScale = 1.4f;
				}
				break;
			}
		case 2:
			{
				SklIconTimer -= Time.deltaTime;
				if (SklIconTimer < 0f)
				{
					SklIconScale = 0.4f;
					SklIconPhase = 1;
				}
				break;
			}
		}
	}


	/// <summary>
	/// Read every frame for home players, so the bars follow stamina changes live.
	/// </summary>
	private void UpdateGage()
	{
		PlayerStamina pls = PlayerScr.GetStamina();
		float lmtBarRate = 	pls.GetMaxLmtRate();				
		Vector3 sca = new Vector3(lmtBarRate, 1f, 1f);
		StMaxGo.transform.localScale = sca;

		float nowBarRate = pls.GetRemain();				
		sca.x = nowBarRate;
		StNowGo.transform.localScale = sca;
	}



	/// <summary>
	/// Resets the ball, skill and miss states so they restart from the beginning when shown again,
	/// then hides the name, bars base, stars and arrow. AdvGo and AtckDmgGo are left as they are.
	/// </summary>
	private void NameDrawAllOff()
	{
		ResetHasBall();
		ResetSklIcon();
		MissKickOff();

		if(HasBallGo != null && HasBallGo.activeSelf == true)
		{
			HasBallGo.SetActive(false);
		}
		if(SkillGo != null && SkillGo.activeSelf == true)
		{
			SkillGo.SetActive(false);
		}
		if(MissKickGo != null && MissKickGo.activeSelf == true)
		{
			MissKickGo.SetActive(false);
		}
		NameDrawOff();
	}
	private void NameDrawOff()
	{
		if(NameGo.activeSelf == true)
		{
			NameGo.SetActive(false);
		}
		if(StBaseGo.activeSelf == true)
		{
			StBaseGo.SetActive(false);
		}
		if(StarGo.activeSelf == true)
		{
			StarGo.SetActive(false);
		}
		if(NOutCurGo.activeSelf == true)
		{
			NOutCurGo.SetActive(false);
		}
	}

	/// <summary>
	/// Home: name, stars and the off-screen arrow follow the frame's flags, and the stamina base
	/// yields to GageDisable. A changed alpha level sets the name, bars and star to 1.0 or 0.6
	/// alpha. Away: the name shows only while the grace timer is 0 or more, and the stars always
	/// show.
	/// </summary>
	private void IconDrawOn()
	{
		Color col;
		if(PlTeam == (int)TEAM_TYPE.HOME)
		{
			NameGo.SetActive(true);
			if(GageDisable == true)
			{
				if(StBaseGo.activeSelf == true)
				{
					StBaseGo.SetActive(false);
				}
			}
			else
			{
				if(StBaseGo.activeSelf == false)
				{
					StBaseGo.SetActive(true);
				}
			}
			if(StarGo.activeSelf == false)
			{
				StarGo.SetActive(true);
			}
			if (IsDispScrnArrow == true)
			{
				if (NOutCurGo.activeSelf == false)
				{
					NOutCurGo.SetActive(true);
				}
			}
			else
			{
				if (NOutCurGo.activeSelf == true)
				{
					NOutCurGo.SetActive(false);
				}
			}

			if (AlphaLv != AlphaLvOld)
			{
				AlphaLvOld = AlphaLv;
				float alpRate = (AlphaLv == 0) ? 1.0f : 0.6f;
				col = TextName.color;
				col.a = alpRate;
				TextName.color = col;

				col = StBaseImg.color;
				col.a = alpRate;
				StBaseImg.color = col;

				col = StNowImg.color;
				col.a = alpRate;
				StNowImg.color = col;

				col = StMaxImg.color;
				col.a = alpRate;
				StMaxImg.color = col;
				
				col = StarImg.color;
				col.a = alpRate;
				StarImg.color = col;
			}
			if(MissTimer > 0f)
			{
				if(MissKickGo.activeSelf == false)
				{
					MissKickGo.SetActive(true);
				}
			}
			else
			{
				if(MissKickGo.activeSelf == true)
				{
					MissKickGo.SetActive(false);
				}
			}

		}
		else
		{
			if (TimeEraseTimer < 0f)
			{
				if (StarGo.activeSelf == false)
				{
					StarGo.SetActive(true);
				}

				if (NameGo.activeSelf == true)
				{
					NameGo.SetActive(false);
				}
			}
			else
			{
				if (NameGo.activeSelf == false)
				{
					NameGo.SetActive(true);
				}
				if (StarGo.activeSelf == false)
				{
					StarGo.SetActive(true);
				}
			}

			MissKickGo.SetActive((MissTimer > 0f) ? true : false);

			if (AlphaLv != AlphaLvOld)
			{
				AlphaLvOld = AlphaLv;
				float alpRate = (AlphaLv == 0) ? 1.0f : 0.6f;
				col = TextName.color;
				col.a = alpRate;
				TextName.color = col;
				
				col = StarImg.color;
				col.a = alpRate;
				StarImg.color = col;
			}
		}
	}
	/* ***************************************************************
	 * Setup
	 * [引数] *		NA
	 * [戻値] *		なし
	 * [説明] *		プレイヤー出現時
	 * ***************************************************************/
	public void Setup(string name, int reri, int cate, Camera iconCam, int tmNo, GameObject plGo, PlayerScript plScr)
	{
		PlayerName = name;
		IconCameraScr = iconCam;
		PlTeam = tmNo;
		PlayerGo = plGo;
		HipTrans = TransformTool.GetTargetTransformEquals(PlayerGo.transform, "hip", false, false);
		PlayerScr = plScr;
		Rarity = reri;
		Category = cate;
		if(OffsideScr != null)
		{
			OffsideScr.Setup(iconCam, plGo, plScr);
		}
	}
	/// <summary>
	/// Takes category before rarity, the reverse of Setup's order. The name and star are refreshed
	/// here because Start does not run again, while team and camera are kept.
	/// </summary>
	public void ReSetup(string name, int cate, int reri, GameObject plGo, PlayerScript plScr)
	{
		PlayerName = name;
		Rarity = reri;
		PlayerGo = plGo;
		HipTrans = TransformTool.GetTargetTransformEquals(PlayerGo.transform, "hip", false, false);
		PlayerScr = plScr;

		Category = cate;
		InitNameText(cate);
		InitStarImage(reri);
		if(OffsideScr != null)
		{
			OffsideScr.ReSetup(plGo, plScr);
		}
	}

		
	/* ***************************************************************
	 * InitNameText
	 * [引数] *		NA
	 * [戻値] *		なし
	 * [説明] *		プレイヤー出現時のポジションに関する初期化
	 * ***************************************************************/
	private void InitNameText(int cate)
	{
		// Prefixes a position code to the name; an unknown category shows the bare name.
		switch(cate)
		{
		case (int)POSITION_CATEGORY.GOAL_KEEPER:		TextName.text = "GK " + PlayerName;	break;
		case (int)POSITION_CATEGORY.DIFFENDER:			TextName.text = "DF " + PlayerName;	break;
		case (int)POSITION_CATEGORY.MIDDLE_FEELDER:		TextName.text = "MF " + PlayerName;	break;
		case (int)POSITION_CATEGORY.ATTACK_FEELDER:		TextName.text = "FW " + PlayerName;	break;
		default:							TextName.text = PlayerName;			break;
		}

	}

	/* ***************************************************************
	 * InitStarImage
	 * [引数] *		NA
	 * [戻値] *		なし
	 * [説明] *		プレイヤーのスターに関する初期化
	 * ***************************************************************/
	private void InitStarImage(int reri)
	{
		// Rarity 1 to 5 maps to sprite index 0 to 4, and 6 or any other value uses index 5, so
		// both star arrays need six entries. For example, rarity 0 shows the index-5 star.
		switch(reri)
		{
		case 1:
			if(PlTeam == (int)TEAM_TYPE.HOME) StarImg.sprite = Tm0StarSpr[0];
			else StarImg.sprite = Tm1StarSpr[0];
			break;
		case 2:
			if(PlTeam == (int)TEAM_TYPE.HOME) StarImg.sprite = Tm0StarSpr[1];
			else StarImg.sprite = Tm1StarSpr[1];
			break;
		case 3:
			if(PlTeam == (int)TEAM_TYPE.HOME) StarImg.sprite = Tm0StarSpr[2];
			else StarImg.sprite = Tm1StarSpr[2];
			break;
		case 4:
			if(PlTeam == (int)TEAM_TYPE.HOME) StarImg.sprite = Tm0StarSpr[3];
			else StarImg.sprite = Tm1StarSpr[3];
			break;
		case 5:
			if(PlTeam == (int)TEAM_TYPE.HOME) StarImg.sprite = Tm0StarSpr[4];
			else StarImg.sprite = Tm1StarSpr[4];
			break;
		case 6:
		default:
			if(PlTeam == (int)TEAM_TYPE.HOME) StarImg.sprite = Tm0StarSpr[5];
			else StarImg.sprite = Tm1StarSpr[5];
			break;
		}

	}

	/// <summary>
	/// Killing the old tweens skips their OnComplete, but GageDisable is set again right after. All
	/// delays count from this call: fade in over 0.1 s after 0.2 s, slide up from y -150 to 10 over
	/// 0.28 s, fade out over 0.1 s after 1.5 s, which then hides the banner and restores the gauge.
	/// </summary>
	public void ShowPassiveSkill (string str, float second)
	{
		for (int i = 0, max = tweens.Count; i < max; ++i) tweens [i].Kill (false);
		tweens.Clear ();

		passiveSkillStr.text = str;
		passiveSkillTrans.localPosition = Vector3.up * -150f;
		GageDisable = true;
		passiveSkillTrans.gameObject.SetActive (true);

		tweens.Add(passiveSkillCanvasGroup
			.DOFade (1f, 0.1f)
			.SetDelay (0.2f)
		);

		tweens.Add(passiveSkillCanvasGroup
			.DOFade (0f, 0.1f)
			.SetDelay (1.5f)
			.OnComplete (() => {
				GageDisable = false;
				passiveSkillTrans.gameObject.SetActive (false);
			})
		);

		tweens.Add(passiveSkillTrans
			.DOLocalMoveY (10f, 0.28f)
			.SetDelay(0.2f)
			.SetEase (easeType)
		);
	}

	/// <summary>
	/// Adds a "Test" entry to the component's context menu in the Unity editor.
	/// </summary>
	[ContextMenu ("Test")]
	public void ShowTest()
	{
		ShowPassiveSkill ("あいうえおかきくけこさしすせ", 2.0f);
	}


	/// <summary>
	/// Uses the player object's own position at the lower tutorial height, and hides the icon on
	/// any edge without clamping. It applies BaseScale unchanged and converts to overlay
	/// coordinates with the current screen aspect. IconDrawOn is not called, so the visibility of
	/// the name, stars and gauge stays as last set.
	/// </summary>
	private void TutoNameIcon()
	{
		MissTimer = -1;
		Vector3 vPos0;
		Vector3 vPos;
		vPos0 = PlayerGo.transform.position;
		vPos = vPos0;
		vPos.y += TUTO_ICON_POS_Y;				// 頭より少し上でスクリーン位置調整
		vPos = IconCameraScr.WorldToViewportPoint(vPos);
		if (vPos.z < 0f
			|| vPos.y < SCRN_OUTRANGE_D || vPos.y > SCRN_OUTRANGE_U
			|| vPos.x < SCRN_OUTRANGE_L || vPos.x > SCRN_OUTRANGE_R
			)			// 表示画面の外なら非表示
		{
			NameDrawAllOff();
			return;
		}

		if (PlTeam == (int)TEAM_TYPE.HOME)
		{
			CheckSklIcon();
		}

		CheckHasBall();
		Vector3 vec = new Vector3(BaseScale.x, BaseScale.y, 1.0f);
		transform.localScale = vec;

		vPos.x -= 0.5f;
		vPos.y -= 0.5f;
		vPos.x *= 2.0f;
		vPos.y *= 2.0f;
		vPos.z  = 0.0f;
		vPos.x *= Screen.width / (float)Screen.height;
		NameMasterTrans.position = vPos;

	}
}
