/*
 * Places each team's ten outfield players on the pitch every frame from the ball position, the
 * team's formation and its tactic settings. Update turns the ball, or a goalkeeper's catch, into a
 * trace point. UpdateFormCenter maps that point into each team's allowed area to get a centre in
 * mBasePos. UpdateKeepPos then scales and rotates the formation offsets, squeezes any that would
 * leave the field, writes mFormPoss, and pulls the defending line back. The SetFmMode_* methods
 * reset the centre and formation source for set pieces and rebuild the positions at once.
 * InitPrefab must run first, because every other path reads the manager references it stores.
 */
using Soccer;
using Soccer.Common;
using System.Collections.Generic;
using UnityEngine;

public partial class FormManager : Singleton<FormManager>
{

	/// <summary>フォーメーション動作状態</summary>
	private enum FM_MODE
	{
		/// <summary>なし</summary>
		NONE,
		/// <summary>インゲーム</summary>
		IN_GAME,
		/// <summary>スローイン</summary>
		THROW_IN,
		/// <summary>ゴールキック</summary>
		GOAL_KICK,
		/// <summary>コーナーキック</summary>
		CORNER_KICK,
		/// <summary>キックオフ</summary>
		KICKOFF_KICK,
		/// <summary>フリーキック</summary>
		FREE_KICK,
	}

	/// <summary>チーム0</summary>
	private const int TEAM0             = 0;
	/// <summary>チーム1</summary>
	private const int TEAM1             = 1;
	/// <summary>チーム数</summary>
	private const int TEAM_NUM          = 2;
	/// <summary>フォーメーション係数最小値</summary>
	private const int MIN_TC_DATA       = 0;
	/// <summary>フォーメーション係数最大値</summary>
	private const int MAX_TC_DATA       = 4;
	/// <summary>ゴールキーパーがフォーメーション中心地点から動く量</summary>
	private const float GK_CATCHED_FORM_MOVE_RATE = 0.35f; // ゴールキーパーキャッチ時にフォーメーションを動かす割合
	/// <summary>守備オフセット</summary>
	private const float DEF_OFFSET = 20f;
	/// <summary>中心座標の戻り遅延</summary>
	private const float BASE_POS_RETURN_DELAY = 2f;
	/// <summary>防御チームの中心座標の戻り遅延</summary>
	private const float DEF_TEAM_RETURN_DELAY = 1.7f;
	/// <summary>フォーメーション配置座標補正値のベース</summary>
	private const float OFE_BASE_POS_X_SCALE_BASE = 0.6f;

	/// <summary>
	/// Starting value of the per-team squeeze scale in UpdateKeepPos; only its x and z are read, so
	/// x and z of 1 mean no squeeze unless an overflow branch changes them.
	/// </summary>
	private static readonly Vector3 DEFAULT_SCALE = new Vector3(1, 0, 1);
	private static readonly Vector3 VECTOR3_ZERO = Vector3.zero;

	private GameManagerScript   GameMgrScr;
	private PlayerManagerScript PlMgrScr;
	private FieldScript FieldScr;

	/// <summary>
	/// Live outfield positions in field coordinates, indexed [team][slot] with 2 x 10 entries;
	/// UpdateKeepPos writes them, UpdateDefenseLineBack shifts the defenders' z, and GetPos reads
	/// slot plNo - 1.
	/// </summary>
	private Vector3[][] mFormPoss;  // フォーメーション割り当て座標

	/// <summary>
	/// Formation centre per team, set by the mode setters and moved by UpdateFormCenter;
	/// GetFormCenter returns it unchanged.
	/// </summary>
	private Vector3[] mBasePos = new Vector3[TEAM_NUM];
	/// <summary>
	/// Centre after subtracting the squeeze shift from UpdateKeepPos; UpdateDefenseLineBack
	/// measures its pull-back from this z.
	/// </summary>
	private Vector3[] mBasePosReduce = new Vector3[TEAM_NUM];

	/// <summary>
	/// debugInfoOn gates OnDrawGizmos; debugDefLineBackOff, when true, makes UpdateKeepPos skip
	/// UpdateDefenseLineBack.
	/// </summary>
	[SerializeField]
	public bool debugInfoOn = false;
	[SerializeField]
	public bool debugDefLineBackOff = false;

	//-------------------------------------------------------------
	//
	// フォーメーションテーブルから読み込んだ補正データ

	public int[] OffDefBalance = new int[TEAM_NUM]; // 攻撃守備のバランス
	/// <summary>
	/// With OffDefBalance above, these five per-team values come from the match tactics arrays in
	/// FormInitSub; UpdateTactics clamps all but DefStyle to 0..4 and uses them as row indices into
	/// the parameter table.
	/// </summary>
	public int[] OffBalance    = new int[TEAM_NUM]; // 攻撃左右のバランス
	public int[] OffStyle      = new int[TEAM_NUM]; // 攻撃スタイル
	public int[] DefStyle      = new int[TEAM_NUM]; // 守備スタイル
	public int[] DefLine       = new int[TEAM_NUM]; // 守備ライン

	/// <summary>
	/// Largest yaw in degrees for the defending team, scaled by the trace point's x relative to
	/// half the field width.
	/// </summary>
	private float[] mFormRotateMaxAngle = new float[TEAM_NUM] { 10.0f, 10.0f };  // 攻撃時の回転量
	private float[] mFormAtkStyleScale = new float[TEAM_NUM] { 1.0f, 1.0f };  // 攻撃スタイル

	/// <summary>
	/// The *BaseScale values stretch each offset's z before extents are measured; the plain Scale
	/// values shrink the z margin of the keep area, both blended in by how far the ball is from the
	/// halfway line.
	/// </summary>
	private float[] mFormAtkDefAtkScale = new float[TEAM_NUM] { 0.75f, 0.75f };  // 攻撃守備攻撃スケール
	private float[] mFormAtkDefAtkBaseScale = new float[TEAM_NUM] { 1.0f, 1.0f };  // 攻撃守備攻撃ベーススケール
	private float[] mFormAtkDefDefScale = new float[TEAM_NUM] { 0.75f, 0.75f };  // 攻撃守備守備スケール
	private float[] mFormAtkDefDefBaseScale = new float[TEAM_NUM] { 1.0f, 1.0f };  // 攻撃守備守備ベーススケール

	/// <summary>
	/// The L and R scales shrink the lateral keep-area margin; LRBase multiplies every offset's x.
	/// </summary>
	private float[] mFormAtkBalLScale = new float[TEAM_NUM] { 0.75f, 0.75f };  // 攻撃左右バランス(左)スケール
	private float[] mFormAtkBalLRBaseScale = new float[TEAM_NUM] { 1.0f, 1.0f };  // 攻撃左右バランス(ベース)
	private float[] mFormAtkBalRScale = new float[TEAM_NUM] { 0.75f, 0.75f };  // 攻撃左右バランス(右)スケール

	/// <summary>
	/// x widening for the attacking and the defending team; the InCK value replaces both while
	/// mCkModeFlag is set.
	/// </summary>
	private float[] mFormAtkWideScale = new float[TEAM_NUM] { 1.1f, 1.1f };  // スタイルワイドスケール
	private float[] mFormDefWideScale = new float[TEAM_NUM] { 0.7f, 0.7f };  // スタイルゾーンスケール
	private float[] mFormWideScaleInCK = new float[TEAM_NUM] { 1.0f, 1.0f };  // セットプレイ中のワイドラインスケール

	/// <summary>
	/// Fraction of the gap between the attacker's front and the defender's deepest player by which
	/// the defending line is pushed back.
	/// </summary>
	private float[] mFormDefLineBackRate = new float[TEAM_NUM] { 0.35f, 0.35f };  // 守備ライン下がり度

	//-------------------------------------------------------------
	//
	// 座標決定に必要な情報

	private Bounds[] mFormKeepAreaNrm = new Bounds[TEAM_NUM]; // フォーメーション大枠の領域(ステータス調整なし)

	/// <summary>
	/// Point in field coordinates that drives the centre; its x also sets the defending team's
	/// rotation in UpdateKeepPos.
	/// </summary>
	private Vector3 mFormTracePos = Vector3.zero; // 中心座標を決める際に参照する位置

	/// <summary>
	/// OffFieldSqueeze sets every element of both arrays to 1.
	/// </summary>
	[SerializeField]
	public float[] debugFieldSqueezeStartPercentZ = new float[] { 0.5f, 0.5f };
	[SerializeField]
	public float[] debugFieldSqueezeMinimumPercentX = new float[] { 0.6f, 0.6f };

	/// <summary>
	/// Multiplier applied to the trace point at the end of UpdateFormTracePos; FormInitSub resets
	/// it to 1, which leaves the point unchanged.
	/// </summary>
	private float mTraceRate = 1.0f; // 中心座標とフォーメーション位置の比率


	//-------------------------------------------------------------
	//
	// フォーメーションテーブルから読みだしたデータ

	private FormData[] mFormCurrent     = new FormData[TEAM_NUM]; // 現在設定しているフォーメーション
	/// <summary>
	/// mFormInFiled holds template formations from SetForm, and mFormInFiledUserDeck holds deck
	/// formations. Outside match games FormInitSub makes the deck array the same array object as
	/// mFormInFiled. mFormCurrent is whichever one the active mode uses, often by sharing the array
	/// itself.
	/// </summary>
	private FormData[] mFormInFiled     = new FormData[TEAM_NUM]; // フィールドにあるフォーメーション(ユーザーデッキではない)
	private FormData[] mFormInFiledUserDeck = new FormData[TEAM_NUM]; // フィールドにあるフォーメーション(ユーザーデッキそのもの)


	//-------------------------------------------------------------
	//
	// フォーメーションテーブルから読みだしたデータ

    private FormData[] mFormInFUserDeckBk = new FormData[TEAM_NUM]; // バックアップ用



	//-------------------------------------------------------------
	//
	// フォーメーションテーブルから読みだしたデータ

    public int[] OffDefBalanceBk = new int[TEAM_NUM]; // 攻撃守備のバランス
    /// <summary>
    /// Snapshot of the tactics taken by BackUpUserDeck and written back into the match tactics
    /// arrays by RestoreUserDeck.
    /// </summary>
    public int[] OffBalanceBk    = new int[TEAM_NUM]; // 攻撃左右のバランス
    public int[] OffStyleBk      = new int[TEAM_NUM]; // 攻撃スタイル
    public int[] DefStyleBk      = new int[TEAM_NUM]; // 守備スタイル
    public int[] DefLineBk       = new int[TEAM_NUM]; // 守備ライン

	//-------------------------------------------------------------
	//
	// システムが縛ったそれぞれのコートの既定の大きさ

	private Vector3 mMapSize   = Vector3.zero; // マップの大きさ
	/// <summary>
	/// Set by SetMapPos; GetMapPos maps field coordinates into this rectangle and GetPitchPos maps
	/// back.
	/// </summary>
	private Vector3 mMapCenter = Vector3.zero; // マップの中心座標

	//-------------------------------------------------------------
	//
	// 一時変数

	private Vector3[] mReqPos = new Vector3[TEAM_NUM];
	/// <summary>
	/// Scratch space for one team's adjusted offsets between the two loops of UpdateKeepPos; it has
	/// 10 slots, so a formation must not have more than 10 entries.
	/// </summary>
	private Vector3[] mPlOffsets = new Vector3[10];
	private Quaternion QUATERNION_IDENTITY = Quaternion.identity;
	/// <summary>
	/// Reused corners of the keep area, converted to normalized coordinates in place before the
	/// Bounds is set.
	/// </summary>
	private Vector3 mLowVec = VECTOR3_ZERO, mHighVec = VECTOR3_ZERO;

	//-------------------------------------------------------------
	//
	// フォーメーション状態

	private FM_MODE mFormMode;

	/// <summary>
	/// mCkModeFlag is set by SetFmMode_CornerKick and cleared by SetFmMode_CKModeOff, by the other
	/// set-piece setters and by FormInitSub, but not by SetFmMode_inGame. It selects the
	/// corner-kick width and zeroes the trace x. mKickOffModeFlag makes UpdateKeepPos keep team 0
	/// at z &lt;= 0.
	/// </summary>
	private bool mCkModeFlag;
	private bool mKickOffModeFlag;


	/// <summary>
	/// Stores the three singletons before FormInitSub, which already reads FieldScr and GameMgrScr.
	/// </summary>
	public void InitPrefab()
	{
		GameMgrScr = Singleton<GameManagerScript>.I;
		PlMgrScr   = Singleton<PlayerManagerScript>.I;
		FieldScr   = Singleton<FieldScript>.I;
		
		FormInitSub();
	}

	/// <summary>
	/// フォーメーションマネージャを初期化/インゲーム開始時のフォーメーションを作る
	/// </summary>
	public void FormInitSub()
	{
		// Each Vector2 converts implicitly to a Vector3 with z 0, so all 20 slots start at the
		// origin.
		mFormPoss = new Vector3[][]
		{
			new Vector3[10]{ new Vector2(), new Vector2(), new Vector2(), new Vector2(), new Vector2(), new Vector2(), new Vector2(), new Vector2(), new Vector2(), new Vector2() },
			new Vector3[10]{ new Vector2(), new Vector2(), new Vector2(), new Vector2(), new Vector2(), new Vector2(), new Vector2(), new Vector2(), new Vector2(), new Vector2() },
		};

		//-------------------------------------------------------------
		//
		// フォーメーションテーブルから読みだした補正値を初期化

		mFormRotateMaxAngle[0] = 10.0f;
		// Resets these scales to the same values as their field initializers; UpdateTactics
		// overwrites them on the next Update.
		mFormRotateMaxAngle[1] = 10.0f;
		mFormAtkStyleScale[0] = 1.0f;
		mFormAtkStyleScale[1] = 1.0f;

		mFormAtkDefAtkScale[0] = 0.75f;
		mFormAtkDefAtkScale[1] = 0.75f;
		mFormAtkDefAtkBaseScale[0] = 1.0f;
		mFormAtkDefAtkBaseScale[1] = 1.0f;
		mFormAtkDefDefScale[0] = 0.75f;
		mFormAtkDefDefScale[1] = 0.75f;
		mFormAtkDefDefBaseScale[0] = 1.0f;
		mFormAtkDefDefBaseScale[1] = 1.0f;

		mFormAtkBalLScale[0] = 0.75f;
		mFormAtkBalLScale[1] = 0.75f;
		mFormAtkBalLRBaseScale[0] = 1.0f;
		mFormAtkBalLRBaseScale[1] = 1.0f;
		mFormAtkBalRScale[0] = 0.75f;
		mFormAtkBalRScale[1] = 0.75f;

		mFormAtkWideScale[0] = 1.1f;
		mFormAtkWideScale[1] = 1.1f;
		mFormDefWideScale[0] = 0.7f;
		mFormDefWideScale[1] = 0.7f;

		mFormWideScaleInCK[0] = 1.0f;
		mFormWideScaleInCK[1] = 1.0f;

		//-------------------------------------------------------------
		//
		// 座標決定に必要な情報を初期化

		mFormKeepAreaNrm = new Bounds[TEAM_NUM];

		// A zero trace point gives the defending team no rotation until Update computes a real
		// one.
		mFormTracePos = Vector3.zero;

		mTraceRate = 1.0f;

		//-------------------------------------------------------------
		//
		// ゲームコート上の座標を決めるためのシステム上の
		// デフォルトの座標を登録する

		// スクリーン回りの設定
		SetMapPos
		(
			(FieldScr.ptcWIDTH_H - 2) * -1, FieldScr.ptcWIDTH_H - 2,
			(FieldScr.ptcHEIGHT_H - 2) * -1, FieldScr.ptcHEIGHT_H - 2
		);


		// Loads template formations for both teams and converts them to field coordinates; this
		// also points mFormCurrent at them.
		SetForm(0, (FormTemplate.Type)GameMgrScr.GameMatchModel.matchInfo.playerTeamInfo.formationId);
		SetForm(1, (FormTemplate.Type)GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.formationId);

		// Because the assignment shares the array itself, later writes through either name reach
		// both.
		if ( GameMgrScr.IsMatchGame() == false ) // マッチゲーム以外はデフォルトフォーメーションを使用
		{
			mFormInFiledUserDeck = mFormInFiled;
		} 
		else 
		{
			// Deck data replaces each team's entry; team 1's layout is mirrored in
			// SetFormByDeckData.
			SetFormByDeckData(0);
			SetFormByDeckData(1);
		}

		// This first UpdateKeepPos runs before the tactics arrays below are copied, so it uses the
		// default scales set above.
		SetFmMode_inGame();

		int[] tcParam;
		// Each tactics array must hold at least five values, read in order as balance, left/right
		// balance, attack style, defence style and defence line.
		tcParam = GameMgrScr.GameMatchModel.matchInfo.playerTeamInfo.tactics;
		OffDefBalance[0] = tcParam[0];
		OffBalance[0]    = tcParam[1];
		OffStyle[0]      = tcParam[2];
		DefStyle[0]      = tcParam[3];
		DefLine[0]       = tcParam[4];

		tcParam = GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.tactics;
		OffDefBalance[1] = tcParam[0];
		OffBalance[1]    = tcParam[1];
		OffStyle[1]      = tcParam[2];
		DefStyle[1]      = tcParam[3];
		DefLine[1]       = tcParam[4];

		// SetFmMode_inGame clears only the kick-off flag, so the corner-kick flag is reset here as
		// well.
		mCkModeFlag = false;
		mKickOffModeFlag = false;
	}

	/// <summary>
	/// デバッグ用にフィールドの影響を取り除く
	/// </summary>
	public void OffFieldSqueeze()
	{
		// Setting both debug arrays to 1 for every team.
		for(var i = 0; i < debugFieldSqueezeStartPercentZ.Length; i++)
		{
			debugFieldSqueezeStartPercentZ[i] = 1f;
		}

		for(var i = 0; i < debugFieldSqueezeMinimumPercentX.Length; i++)
		{
			debugFieldSqueezeMinimumPercentX[i] = 1f;
		}
	}

	/// <summary>
	/// Runs each frame. Tactics are recomputed in every mode, but positions are only recomputed
	/// during IN_GAME; set-piece positions stay as their setter left them.
	/// </summary>
	void Update()
	{
		// -1 means use each team's own values; this also overwrites the index-2 values that the
		// throw-in and corner-kick setters apply.
		UpdateTactics( -1 );

		if ( mFormMode == FM_MODE.IN_GAME ) 
		{
			// The order matters: the trace point feeds the centre, and the centre feeds the
			// positions. Passing true makes the centre jump straight to the requested point each
			// frame instead of taking the timed branch.
			UpdateFormTracePos();

			// スクリーン上でフォーメーションを描写する際に座標を補正する二重配列
			UpdateFormCenter(true);

			//スクリーン上でフォーメーションを描写する際に必要なためのステータスの情報共を利用したパラメータ調整
			UpdateKeepPos();
		}
	}

	/// <summary>
	/// Makes a deep copy of each team's deck formation, using new FormPos objects so later edits to
	/// the deck do not reach the backup, and copies both teams' match tactics.
	/// </summary>
	public void BackUpUserDeck()
	{
		for ( int i = 0; i < TEAM_NUM; i++ )
		{
			mFormInFUserDeckBk[i] = new FormData();
			mFormInFUserDeckBk[i].id   = mFormInFiledUserDeck[i].id;
			mFormInFUserDeckBk[i].name = mFormInFiledUserDeck[i].name;
			
			mFormInFUserDeckBk[i].form_pos.Clear();
			for ( int j = 0; j < mFormInFiledUserDeck[i].form_pos.Count; j++ )
			{
				FormPos data = mFormInFiledUserDeck[i].form_pos[j];
				
				FormPos fp = new FormPos();
				fp.type   = data.type;
				// The copy keeps x and z only; y is stored as 0.
				fp.offset = new Vector3( data.offset.x, 0.0f, data.offset.z );
				
				mFormInFUserDeckBk[i].form_pos.Add( fp );
			}
		}

		
		int[] tcParam;
		tcParam = GameMgrScr.GameMatchModel.matchInfo.playerTeamInfo.tactics;
		OffDefBalanceBk[0] = tcParam[0];
		OffBalanceBk[0]    = tcParam[1];
		OffStyleBk[0]      = tcParam[2];
		DefStyleBk[0]      = tcParam[3];
		DefLineBk[0]       = tcParam[4];
		
		tcParam = GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.tactics;
		OffDefBalanceBk[1] = tcParam[0];
		OffBalanceBk[1]    = tcParam[1];
		OffStyleBk[1]      = tcParam[2];
		DefStyleBk[1]      = tcParam[3];
		DefLineBk[1]       = tcParam[4];
	}

	/// <summary>
	/// Copies the backup into the existing deck FormData objects, so any mFormCurrent entry sharing
	/// them sees the change. Tactics are written into the match tactics arrays, not into
	/// OffDefBalance and the others, so the live values change only when something reloads them, as
	/// FormInitSub does.
	/// </summary>
	public void RestoreUserDeck()
	{
		for ( int i = 0; i < TEAM_NUM; i++ )
		{
			mFormInFiledUserDeck[i].id   = mFormInFUserDeckBk[i].id;
			mFormInFiledUserDeck[i].name = mFormInFUserDeckBk[i].name;
			
			mFormInFiledUserDeck[i].form_pos.Clear();
			for ( int j = 0; j < mFormInFUserDeckBk[i].form_pos.Count; j++ )
			{
				FormPos data = mFormInFUserDeckBk[i].form_pos[j];
				
				FormPos fp = new FormPos();
				fp.type   = data.type;
				fp.offset = new Vector3( data.offset.x, 0.0f, data.offset.z );
				
				mFormInFiledUserDeck[i].form_pos.Add( fp );
			}
		}

		
		int[] tcParam;
		tcParam = GameMgrScr.GameMatchModel.matchInfo.playerTeamInfo.tactics;
		tcParam[0] = OffDefBalanceBk[0];
		tcParam[1] = OffBalanceBk[0];
		tcParam[2] = OffStyleBk[0];
		tcParam[3] = DefStyleBk[0];
		tcParam[4] = DefLineBk[0];
		
		tcParam = GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.tactics;
		tcParam[0] = OffDefBalanceBk[1];
		tcParam[1] = OffBalanceBk[1];
		tcParam[2] = OffStyleBk[1];
		tcParam[3] = DefStyleBk[1];
		tcParam[4] = DefLineBk[1];
	}

	/// <summary>
	/// フォーメーションマネージャをインゲーム用の座標に設定
	/// </summary>
	public void SetFmMode_inGame()
	{
		// フィールド上のフォーメーション座標用パラメータを初期化
		mFormMode       = FM_MODE.IN_GAME;
		// mCkModeFlag is left as it was, so a corner-kick width stays in effect until
		// SetFmMode_CKModeOff.
		mKickOffModeFlag = false;

		// フォーメーションが集まる座標を初期化
		mBasePos[0] = new Vector3( 0, 0, ( -FieldScr.ptcHEIGHT / 3 ) );
		// Centres start a third of the full field height from the middle, team 0 on the negative
		// side; with a height of 90 they are at z -30 and 30.
		mBasePos[1] = new Vector3( 0, 0, (  FieldScr.ptcHEIGHT / 3 ) );

		// Shares the deck array itself rather than copying it.
		mFormCurrent = mFormInFiledUserDeck;

		UpdateKeepPos();
	}

	/// <summary>
	/// フォーメーションマネージャをキックオフ用の座標に設定
	/// </summary>
	public void SetFmMode_KickOff()
	{
		// Kick-off uses team 0's deck formation but team 1's template formation, through a fresh
		// array so neither source array is written.
		mFormMode       = FM_MODE.KICKOFF_KICK;
		mCkModeFlag      = false;
		mKickOffModeFlag = true;

		mBasePos[0] = new Vector3( 0, 0, -FieldScr.ptcHEIGHT_H * 0.25f );
		mBasePos[1] = new Vector3( 0, 0, FieldScr.ptcHEIGHT_H/2 );

		mFormCurrent = new FormData[TEAM_NUM];
		mFormCurrent[0] = mFormInFiledUserDeck[0];
		mFormCurrent[1] = mFormInFiled[1];

		// A zero trace point means no rotation for the defending team in this layout.
		mFormTracePos =	VECTOR3_ZERO;

		// Positions are built around the centres above: team 0 at a quarter and team 1 at half of
		// the half-height.
		UpdateKeepPos();

		// These new centres do not move the positions already in mFormPoss; only GetFormCenter and
		// later centre updates see them.
		mBasePos[0] = new Vector3( 0, 0, ( -FieldScr.ptcHEIGHT_H / 3 ) - 2 );
		mBasePos[1] = new Vector3( 0, 0, (  FieldScr.ptcHEIGHT_H / 3 ) + 2 );
	}

	/// <summary>
	/// フォーメーションマネージャをゴールキック用の座標に設定
	/// </summary>
	public void SetFmMode_GoalKick()
	{
		mFormMode           = FM_MODE.GOAL_KICK;
		mCkModeFlag          = false;
		mKickOffModeFlag     = false;

		// Both branches put both centres at the origin, since ptcHEIGHT_H * 0 is zero.
		if ( PlMgrScr.GetOffenceTeamNo() == TEAM0 ) // ゴールキックは押し込まれてる方から行う
		{
			mBasePos[0] = new Vector3( 0, 0, -FieldScr.ptcHEIGHT_H * 0 );
			mBasePos[1] = new Vector3( 0, 0, 0 );
		} 
		else 
		{
			mBasePos[0] = new Vector3( 0, 0, 0 );
			mBasePos[1] = new Vector3( 0, 0, FieldScr.ptcHEIGHT_H * 0 );
		}

		mFormCurrent = mFormInFiledUserDeck;

		UpdateKeepPos();
	}

	/// <summary>
	/// フォーメーションマネージャをスローイン用の座標に設定
	/// </summary>
	/// <param name="pos">座標</param>
	public void SetFmMode_ThrowIn( Vector3 pos )
	{
		// The centre first sits on the throw-in point. The trace uses the ball's transform
		// position directly, without the GetPitchPos conversion used in UpdateFormTracePos.
		mFormMode        = FM_MODE.THROW_IN;
		mCkModeFlag      = false;
		mKickOffModeFlag = false;

		// スクリーン上でフォーメーションが集まるポジションを、スローインの座標にする
		mBasePos[0] = pos;
		mBasePos[1] = pos;

		// ボール位置に合わせてフォーメーションの座標を設定
		BallScript trBall = PlMgrScr.GetPlBallScr();
		mFormTracePos = trBall._transform.position;

		// Forces every tactic index to 2 for this layout.
		UpdateTactics( 2 );
		mFormCurrent = mFormInFiledUserDeck;

		// The first pass fills mFormKeepAreaNrm, which UpdateFormCenter needs. The centre then
		// snaps from the trace, and the second pass rebuilds positions around the new centre, so
		// the throw-in point only affects the first pass.
		UpdateKeepPos();

		UpdateFormCenter(true);
		UpdateKeepPos();
	}

	/// <summary>
	/// フォーメーションマネージャをコーナーキック用の座標に設定
	/// </summary>
	public void SetFmMode_CornerKick()
	{
		// Both centres go to the attacking team's end line: +ptcHEIGHT_H when team 0 attacks,
		// otherwise -ptcHEIGHT_H.
		mFormMode        = FM_MODE.CORNER_KICK;
		mCkModeFlag      = true;
		mKickOffModeFlag = false;

		if ( PlMgrScr.GetOffenceTeamNo() == TEAM0 ) 
		{
			mBasePos[0] = new Vector3( 0, 0, FieldScr.ptcHEIGHT_H ); 
			mBasePos[1] = new Vector3( 0, 0, FieldScr.ptcHEIGHT_H ); 
		} 
		else 
		{
			mBasePos[0] = new Vector3( 0, 0, -FieldScr.ptcHEIGHT_H ); 
			mBasePos[1] = new Vector3( 0, 0, -FieldScr.ptcHEIGHT_H ); 
		}

		// ボール位置に合わせてフォーメーションの座標を設定
		BallScript trBall = PlMgrScr.GetPlBallScr();
		mFormTracePos = trBall._transform.position;
		// The trace x is zeroed so the defending team is not rotated and the centre stays
		// laterally central.
		mFormTracePos.x = 0;

		UpdateTactics( 2 );
		mFormCurrent = mFormInFiledUserDeck;
		// Same two-pass order as the throw-in: keep area, then centre, then final positions.
		UpdateKeepPos();

		UpdateFormCenter(true);
		UpdateKeepPos();
	}

	/// <summary>
	/// フォーメーションマネージャを通常使用時の座標に設定
	/// </summary>
	public void SetFmMode_CKModeOff()
	{
		// Only the flag is cleared; the mode stays CORNER_KICK, so Update keeps skipping position
		// tracking until another setter runs.
		mCkModeFlag = false;
	}

	/// <summary>
	/// フォーメーションマネージャをフリーキック用の座標に設定
	/// </summary>
	/// <param name="pos">座標</param>
	public void SetFmMode_FreeKick( Vector3 pos )
	{
		// mKickOffModeFlag is not touched here.
		mFormMode   = FM_MODE.FREE_KICK;
		mCkModeFlag = false;

		// Centres go halfway to the ball in x. In z they sit at the ball if it is in the fouled
		// team's attacking half, otherwise on the halfway line. With team 0 attacking, pos (10, 0,
		// -20) gives (5, 0, 0), and pos (10, 0, 25) gives (5, 0, 25).
		if ( PlMgrScr.GetOffenceTeamNo() == TEAM0 ) // ファウルを受けた方目線で
		{
			if ( pos.z < 0 ) 
			{
				mBasePos[0] = new Vector3( pos.x / 2, 0, 0 ); 
				mBasePos[1] = new Vector3( pos.x / 2, 0, 0 ); 
			} 
			else 
			{
				mBasePos[0] = new Vector3( pos.x / 2, 0, pos.z );
				mBasePos[1] = new Vector3( pos.x / 2, 0, pos.z ); 
			}
		} 
		else 
		{
			if ( pos.z > 0 ) 
			{
				mBasePos[0] = new Vector3( pos.x / 2, 0, 0 ); 
				mBasePos[1] = new Vector3( pos.x / 2, 0, 0 ); 
			} 
			else 
			{
				mBasePos[0] = new Vector3( pos.x / 2, 0, pos.z ); 
				mBasePos[1] = new Vector3( pos.x / 2, 0, pos.z ); 
			}
		}

		mFormCurrent = mFormInFiledUserDeck;

		UpdateKeepPos();
	}

	/// <summary>
	/// フォーメ－ション補正値を計算
	/// </summary>
	private void UpdateTactics( int defVal )
	{
		// Table rows are taken by fixed index. Note that the defensive base scale is row 3 and the
		// defensive scale is row 2. Every row is indexed by a value from 0 to 4, so each row needs
		// at least five entries.
		List<FormParam> formParamList = GameMgrScr.FormParamTbl.GetFormParamTbl();

		List<float> tcAtkDefAtkBaseR  = formParamList[0].formParam;
		List<float> tcAtkDefAtkR      = formParamList[1].formParam;
		List<float> tcAtkDefDefBaseR  = formParamList[3].formParam;
		List<float> tcAtkDefDefR      = formParamList[2].formParam;
		List<float> tcDefLineR        = formParamList[4].formParam;
		List<float> tcAtkStyleR       = formParamList[5].formParam;
		List<float> tcAtkBalLRR       = formParamList[6].formParam;
		List<float> tcAtkBalLR        = formParamList[7].formParam;
		List<float> tcAtkBalRR        = formParamList[8].formParam;
		List<float> tcAtkWideR        = formParamList[9].formParam;
		List<float> tcDefWideR        = formParamList[10].formParam;
		List<float> tcWideInCkModeR   = formParamList[11].formParam;
		List<float> tcDefLineBackRate = formParamList[12].formParam;

		for ( int teamNo = TEAM0; teamNo < TEAM_NUM; teamNo++ ) 
		{
			// パラメータにセットするための値を計算
			int wrTcAtkDefBalanceNo = FixTcNum( OffDefBalance[teamNo] );
			int wrTcAtkBalNo        = FixTcNum( OffBalance[teamNo] );
			int wrTcDefLineNo       = FixTcNum( DefLine[teamNo] );
			int wrTcAtkStyleNo      = FixTcNum( OffStyle[teamNo] );

			// A non-negative defVal overrides all four indices for both teams; DefStyle is not
			// read in this method.
			if ( defVal >= 0 ) // 数値設定された場合は値を補正
			{
				wrTcAtkDefBalanceNo = FixTcNum( defVal );
				wrTcAtkBalNo        = FixTcNum( defVal );
				wrTcDefLineNo       = FixTcNum( defVal );
				wrTcAtkStyleNo      = FixTcNum( defVal );
			}

			// ステータスの値で読み直した座標から、フォーメーション補正値を乗算していく形式
			mFormAtkDefAtkBaseScale[teamNo]   = tcAtkDefAtkBaseR[wrTcAtkDefBalanceNo];
			mFormAtkDefAtkScale[teamNo]       = tcAtkDefAtkR[wrTcAtkDefBalanceNo];
			mFormAtkDefDefScale[teamNo]       = tcAtkDefDefR[wrTcAtkDefBalanceNo];
			mFormAtkDefDefBaseScale[teamNo]   = tcAtkDefDefBaseR[wrTcAtkDefBalanceNo];
			mFormRotateMaxAngle[teamNo]       = tcDefLineR[wrTcDefLineNo];
			mFormAtkStyleScale[teamNo]        = tcAtkStyleR[wrTcAtkStyleNo];
			mFormAtkBalLRBaseScale[teamNo]    = tcAtkBalLRR[wrTcAtkBalNo];
			mFormAtkBalLScale[teamNo]         = tcAtkBalLR[wrTcAtkBalNo];
			mFormAtkBalRScale[teamNo]         = tcAtkBalRR[wrTcAtkBalNo];
			mFormAtkWideScale[teamNo]         = tcAtkWideR[wrTcAtkBalNo];
			mFormDefWideScale[teamNo]         = tcDefWideR[wrTcAtkDefBalanceNo];
			// The corner-kick width always uses column 2, whatever the tactics.
			mFormWideScaleInCK[teamNo]        = tcWideInCkModeR[2];
			mFormDefLineBackRate[teamNo]      = tcDefLineBackRate[wrTcDefLineNo];
		}
	}

	/// <summary>
	/// パラメータ内容の値検査
	/// </summary>
	/// <param name="val">値</param>
	/// <returns>調整後数値</returns>
	private int FixTcNum( int val )
	{
		// Clamps to 0..4; for example -3 gives 0, 7 gives 4 and 2 stays 2.
		if ( val < MIN_TC_DATA ) 
		{
			val = MIN_TC_DATA; 
		} 
		else if ( val > MAX_TC_DATA ) 
		{
			val = MAX_TC_DATA; 
		}

		return val;
	}

	/// <summary>
	/// スクリーン上でフォーメーションを描写する際に座標を補正する二重配列。主に中心座標を更新する
	/// </summary>
	/// <param name="noWait">待機をするか(即時更新)</param>
	private void UpdateFormCenter( bool noWait = false )
	{
		// ボールの3D実数を画面の-1.0 ～ 1.0に規格化して収める
		Vector3 trackPos = mFormTracePos;
		// The trace is normalized so the field spans -1 to 1 on each axis.
		Vector3 trackPosNrm = FieldScr.GetPtcNormPos( trackPos );

		// ボールの位置を最大領域に取って中心座標を決める
		Bounds b = mFormKeepAreaNrm[TEAM0];
		Vector3 bcenter = b.center;
		Vector3 bsize   = b.size;

		// For team 0, lzr maps normalized z to 0..1, and the centre moves from the bottom to the
		// top of the keep area. With nz 0 it sits mid-box. When team 1 attacks, the 0.25 shift
		// gives lzr 0.375 at nz 0, lowering the centre by an eighth of the box.
		float lzr = (trackPosNrm.z + 1) * 0.5f;
		if ( PlMgrScr.GetOffenceTeamNo() == TEAM1 ) 
		{
			lzr = (trackPosNrm.z - 0.25f + 1) * 0.5f;
		}
		
		if ( lzr < 0 ) 
		{ 
			lzr = 0; 
		} 
		else if ( lzr > 1.0f ) 
		{ 
			lzr = 1.0f; 
		}

		mReqPos[0].z = bcenter.z + ( lzr - 0.5f ) * bsize.z;


		// Lateral placement uses the same 0..1 fraction for both teams, each within its own keep
		// area.
		float lr = (trackPosNrm.x + 1) * 0.5f;
		mReqPos[0].x = bcenter.x + ( lr - 0.5f ) * bsize.x;


		// ロー・ハイでチームトップの座標を
		b = mFormKeepAreaNrm[TEAM1];
		bcenter = b.center;
		bsize   = b.size;

		// Mirrored for team 1: lzr = (1 - nz) / 2 and z = centre + (0.5 - lzr) * size. It follows
		// the ball in the same direction. When team 0 attacks, the 0.75 term raises the centre by
		// an eighth of the box, toward team 1's keeper side.
		lzr = (1 - trackPosNrm.z) * 0.5f;
		if ( PlMgrScr.GetOffenceTeamNo() == TEAM0 ) 
		{
			lzr = (0.75f - trackPosNrm.z) * 0.5f;
		}
		
		if ( lzr < 0 ) 
		{ 
			lzr = 0; 
		} 
		else if ( lzr > 1.0f ) 
		{ 
			lzr = 1.0f; 
		}

		mReqPos[1].z = bcenter.z + ( 0.5f - lzr ) * bsize.z;


		mReqPos[1].x = bcenter.x + ( lr - 0.5f ) * bsize.x; // 横のスケーリングは↑を使います。


		// 実座標
		FieldScr.ChangePtcPos( ref mReqPos[0] );
		// Both requests are converted back from normalized to field coordinates before use.
		FieldScr.ChangePtcPos( ref mReqPos[1] );

		if ( noWait ) 
		{
			// 即時座標更新の場合は指定された座標に即送りする
			for ( int i = 0; i < TEAM_NUM; i++ ) 
			{
				mBasePos[i] = mReqPos[i];
			}
		} 
		else 
		{
			// 時間経過で値を変動させて座標を更新する
			float wrKeepTm; 
			// The centre closes a fraction (3.5 - wrKeepTm) * dt of the remaining gap each frame.
			// An attacker moving back toward its own end uses 1.5 per second, other attacking
			// moves use 3.5, and the defending team uses 1.8. At dt 0.02, an attacker advancing
			// covers 7% of the gap per frame.
			float dt = Time.deltaTime;
			int atkTeamNo = PlMgrScr.GetOffenceTeamNo();

			for ( int teamNo = TEAM0; teamNo < TEAM_NUM; teamNo++ ) 
			{
				mReqPos[teamNo].x -= mBasePos[teamNo].x;
				mReqPos[teamNo].y -= mBasePos[teamNo].y;
				mReqPos[teamNo].z -= mBasePos[teamNo].z;

				wrKeepTm = 0;

				if ( atkTeamNo == teamNo ) 
				{
					if ( atkTeamNo == TEAM0 ) 
					{
						if ( mReqPos[teamNo].z < 0 ) 
						{
							wrKeepTm = 2.0f;
						}
					} 
					else 
					{
						if ( mReqPos[teamNo].z > 0 ) 
						{
							wrKeepTm = 2.0f;
						}
					}
				} 
				else 
				{
					// The literals 2.0 and 1.7 equal BASE_POS_RETURN_DELAY and
					// DEF_TEAM_RETURN_DELAY.
					wrKeepTm = 1.7f; // 防御チームの座標は戻りを気持ち速めに
				}

				wrKeepTm = (3.5f - wrKeepTm) * dt;

				mBasePos[teamNo].x += mReqPos[teamNo].x * wrKeepTm;
				mBasePos[teamNo].y += mReqPos[teamNo].y * wrKeepTm;
				mBasePos[teamNo].z += mReqPos[teamNo].z * wrKeepTm;
			}
		}
	}

	/// <summary>
	/// フォーメーションを描写する際に必要なためのステータスの情報共を利用したパラメータ調整
	/// </summary>
	private void UpdateKeepPos()
	{
		float plSizeNrmW = FieldScr.ptcWIDTH_H;
		float plSizeNrmH = FieldScr.ptcHEIGHT_H;

		BallScript trBall = PlMgrScr.GetPlBallScr();
		// The rate is |ball z| divided by half the height, and 1 when the ball is outside the
		// field. A ball at z -15 with half-height 45 gives 0.333; a base scale of 1.2 then gives a
		// z_scale of 1.067.
		float plSizeRateZ = trBall._transform.position.z / plSizeNrmH;
		if ( plSizeRateZ < -1 || 1 < plSizeRateZ ) 
		{
			plSizeRateZ = 1;
		} 
		else if ( plSizeRateZ < 0 ) 
		{
			plSizeRateZ = -plSizeRateZ;
		}

		// フォーメーションセットごとの調整内容を初期化
		// 攻撃・守備の配置座標とフィールド内での実際の配置座標に変更
		float xMin = 0f, xMax = 0f, zMax = 0, zMin = 0;
		int atkTeamNo = PlMgrScr.GetOffenceTeamNo();

		// 調整後(見栄えする位置に直したデータ)を条件付きで補正
		// チームIDの低いチームから順にパラメータを調整していく
		for ( int i = 0; i < TEAM_NUM; i++ ) 
		{
			xMin = 10000;
			xMax = -10000;
			zMax = -10000;
			zMin = 10000;

			Vector3 offset = VECTOR3_ZERO;
			float x_scale = 1;
			Quaternion qx;
			float z_scale;

			if ( i == atkTeamNo ) // 攻撃陣系の補正
			{
				qx = QUATERNION_IDENTITY;
				x_scale = mCkModeFlag ? mFormWideScaleInCK[i] : mFormAtkWideScale[i];
				z_scale = 1.0f + (mFormAtkDefAtkBaseScale[i] - 1.0f) * plSizeRateZ;
			} 
			else // 守備陣形の補正
			{
				// The defending team yaws by the maximum angle times the trace x over the half
				// width. A trace at the touchline gives the full angle, and one at the centre
				// gives none.
				qx = Quaternion.Euler( 0, mFormRotateMaxAngle[i] * ( mFormTracePos.x / plSizeNrmW ), 0 );
				x_scale = mCkModeFlag ? mFormWideScaleInCK[i] : mFormDefWideScale[i];
				z_scale = 1.0f + (mFormAtkDefDefBaseScale[i] - 1.0f) * plSizeRateZ;
			}

			// チームごとに配置座標を取得
			List<FormPos> data = mFormCurrent[i].form_pos;
			// Each offset is rotated, then scaled in z and x; the attacker's style scale is added
			// only in IN_GAME or corner-kick play. The loop also tracks the x and z extents for
			// the keep area and squeeze.
			for ( int j = 0, max = data.Count; j < max; j++ ) 
			{
				// 配置された座標に配置パラメータを2Dで参照して反映
				offset = qx * data[j].offset; // 回転量を反映
				offset.z *= z_scale; // フォーメーションの前後調整反映
				offset.x *= mFormAtkBalLRBaseScale[i]; // 横幅のベーススケール
				offset.x *= x_scale; // 近い値を採用して余分に参照しないように反映

				// 相手チームが攻撃時はスタイルに合わせて前後での疎密度を調整
				if ( i == atkTeamNo && ( mFormMode == FM_MODE.IN_GAME || mCkModeFlag ) ) 
				{
					offset.z *= mFormAtkStyleScale[i]; // 縦幅の反映
				}

				if ( xMin > offset.x ) { xMin = offset.x; } 
				if ( xMax < offset.x ) { xMax = offset.x; }

				if ( zMin > offset.z ) { zMin = offset.z; }
				if ( zMax < offset.z ) { zMax = offset.z; }

				// フォーメーション座標として扱う配置情報を取得
				mPlOffsets[j] = offset;
			}

			// This second z_scale shrinks the keep-area margin. Offsets spanning -20..20 with a
			// scale of 0.75 give a margin (lzr) of 15.
			z_scale = ( i == atkTeamNo ? 
				1.0f - ( 1.0f - mFormAtkDefAtkScale[i] ) * plSizeRateZ : // 攻撃サイズ
				1.0f - ( 1.0f - mFormAtkDefDefScale[i] ) * plSizeRateZ );    // 守備サイズ

			// フォーメーションの縦幅調整値を計算
			float lxl = 0, lxr = 0, lzr = ( zMax - zMin ) * 0.5f * z_scale;

			// The left and right factors swap between teams because team 1's offsets are mirrored.
			if ( i == TEAM0 ) 
			{
				lxl = xMax * mFormAtkBalRScale[i];
				lxr = xMin * mFormAtkBalLScale[i];
			} 
			else 
			{
				lxl = xMax * mFormAtkBalLScale[i];
				lxr = xMin * mFormAtkBalRScale[i];
			}

			// The keep area is the field minus the formation's extents, so a centre inside it
			// keeps the formation on the field. With W 30 and xMin -20 at a scale of 1, the low x
			// is -10.
			mLowVec.x = -plSizeNrmW - lxr;
			mLowVec.z = -plSizeNrmH + lzr;
			mHighVec.x = plSizeNrmW - lxl;
			mHighVec.z = plSizeNrmH - lzr;

			FieldScr.ChangePtcNormPos( ref mLowVec );
			FieldScr.ChangePtcNormPos( ref mHighVec );

			// フィールドサイズでのフォーメーションの配置領域情報を取得
			mFormKeepAreaNrm[i].SetMinMax( mLowVec, mHighVec );

			Vector3 scale_r = DEFAULT_SCALE; // フォーメーションのスクリーンに合わせた横幅のスケーリング

			float dist = 0;
			Vector3 mSkrOffset = VECTOR3_ZERO;
			Vector3 pos = mBasePos[i];
			bool acrossXL = false;

			// 横幅がスクリーンはみ出る量を杜底・画面ギリギリまで使えるように配置しなおす
			if (pos.x + xMin < -plSizeNrmW) // 左が、フィールド幅の左端をはみ出した時
			{
				acrossXL = true;
				mSkrOffset.x = (pos.x + xMin + plSizeNrmW) * 0.5f;

				// 物理的にはみ出た横幅の量取る
				dist = plSizeNrmW + pos.x;
				scale_r.x = dist / (dist - mSkrOffset.x);
			}

			if (pos.x + xMax > plSizeNrmW) // 右が、フィールド幅の右端をはみ出した時
			{
				// When both sides overflow, the right-hand shift is added to the left one and the
				// two scales multiply.
				if (acrossXL == true) // 左がはみ出ていた時
				{
					// 圧縮値を左の圧縮値に足して右の物理的圧縮領域として独立させる
					float revSqueezeX = ((pos.x + xMax - plSizeNrmW) * 0.5f);
					mSkrOffset.x += revSqueezeX;

					//圧縮領域の大きさから圧縮率と存在領域を考える
					dist = plSizeNrmW - pos.x;
					scale_r.x *= dist / (dist + revSqueezeX);
				}
				else
				{
					// 物理的にはみ出た横幅の量を取る
					mSkrOffset.x = (pos.x + xMax - plSizeNrmW) * 0.5f;

					// 物理的にはみ出た横幅の量を取る
					dist = plSizeNrmW - pos.x;
					scale_r.x = dist / (dist + mSkrOffset.x);
				}
			}

			// Only one z side is corrected (else if), with a quarter of the overflow instead of
			// half.
			if (pos.z + zMax > plSizeNrmH) // 縦が、フィールド幅の右端をハミ出した時
			{
				// 物理的にはみ出た横幅の量を取る paramType[0]固定
				mSkrOffset.z = (pos.z + zMax - plSizeNrmH) * 0.25f;

				// 物理的にはみ出た横幅の量取る
				dist = plSizeNrmH - pos.z;
				scale_r.z = dist / (dist + mSkrOffset.z);
			} 
			else if (pos.z + zMin < -plSizeNrmH) // 縦が、フィールド幅の左端をはみ出した時
			{
				// 物理的にはみ出た横幅の量を取る paramType[0]固定
				mSkrOffset.z = (pos.z + zMin + plSizeNrmH) * 0.25f;

				// 物理的にはみ出た横幅の量取る
				dist = plSizeNrmH + pos.z;
				scale_r.z = dist / (dist - mSkrOffset.z);
			}

			// スクリーンに合わせて横幅のスケーリング調整
			for (int j = 0, max = data.Count; j < max; j++) 
			{
				// 更新されたデータから調整後補正値を取得
				offset = mPlOffsets[j];

				// 横幅用スケーリングの反映
				offset.x *= scale_r.x;
				offset.z *= scale_r.z;

				// 調整後の補正値を反映した座標が調整後のフォーメーションの座標
				mBasePosReduce[i].x = pos.x - mSkrOffset.x;
				mBasePosReduce[i].y = pos.y - mSkrOffset.y;
				mBasePosReduce[i].z = pos.z - mSkrOffset.z;

				mFormPoss[i][j].x = mBasePosReduce[i].x + offset.x;
				mFormPoss[i][j].y = mBasePosReduce[i].y + offset.y;
				mFormPoss[i][j].z = mBasePosReduce[i].z + offset.z;

				// At kick-off team 0 is kept at z <= 0. Otherwise team 0 is capped at +H and team
				// 1 at -H; the opposite direction is not clamped here.
				if ( mKickOffModeFlag ) 
				{
					if (i == TEAM0) // 先頭が表示を監視しスクリーン外に行かないようにする
					{
						float litePos = mFormPoss[i][j].z;
						if (litePos > 0) 
						{
							mFormPoss[i][j].z = 0f;
						}
					}
				} 
				else 
				{
					float litePos = mFormPoss[i][j].z;
					// 先頭が表示を監視しスクリーン外に行かないようにする
					if (i == TEAM0) 
					{
						if (litePos > plSizeNrmH) 
						{
							mFormPoss[i][j].z = plSizeNrmH;
						}
					} 
					else 
					{
						if (litePos < -plSizeNrmH) 
						{
							mFormPoss[i][j].z = -plSizeNrmH;
						}
					}
				}
			}
		}

		// The pull-back needs the final mFormPoss and mBasePosReduce, so it runs last.
		if ( debugDefLineBackOff == false ) 
		{
			UpdateDefenseLineBack();
		}
	}

	/// <summary>
	/// 守備ラインの下げ幅を決めてフォーメーションの座標を下げる
	/// </summary>
	private void UpdateDefenseLineBack()
	{
		// -1 for the attacking team means nobody has possession, and nothing moves. xDir is +1
		// when team 0 attacks toward +z.
		int atkTeamNo = PlMgrScr.GetOffenceTeamNo();
		int defTeamNo = 1 - atkTeamNo;

		if ( atkTeamNo == -1 ) 
		{
			return;
		}

		float xDir = ( atkTeamNo == TEAM0 ? 1.0f : -1.0f ); // 攻撃方向が-1.0だと突き抜けに向かっているラインを探す

		// 縦軸の頂点系
		float[] maxZ = new float[TEAM_NUM];

		// ↑の先頭同士で値を決める下げ配置の開始位置を決める
		for ( int i = 0; i < maxZ.Length; i++ ) 
		{
			// Each team's extreme z in the attack direction: the maximum when xDir is +1, the
			// minimum when it is -1. For the defending team this is its deepest player.
			maxZ[i] = xDir * -1000.0f; 
		}

		// 姿勢軸ごとの妥当性を求めに行く
		for ( int teamNo = TEAM0; teamNo < TEAM_NUM; teamNo++ ) 
		{
			List<FormPos> data = mFormCurrent[teamNo].form_pos;
			for ( int i = 0, max = data.Count; i < max; i++ ) 
			{
				float tmpl = mFormPoss[teamNo][i].z;
				if ( xDir > 0 ) 
				{
					if ( maxZ[teamNo] < tmpl ) 
					{
						maxZ[teamNo] = tmpl;
					}
				} 
				else 
				{
					if ( maxZ[teamNo] > tmpl ) 
					{
						maxZ[teamNo] = tmpl;
					}
				}
			}
		}

		// 攻撃側の座標が押し上がっていなかったら守備チームは下げをしない
		if ( 0 < xDir ) 
		{
			// The defending line drops only when the attacker's front player is beyond the
			// defender's deepest one.
			if ( maxZ[atkTeamNo] <= maxZ[defTeamNo] ) 
			{
				return;
			}
		} 
		else 
		{
			if ( maxZ[atkTeamNo] >= maxZ[defTeamNo] ) 
			{
				return;
			}
		}

		// 座標を下げる幅決め
		float baseZ = mBasePosReduce[defTeamNo].z;
		float goalDistAtk = 1f;
		float goalDistDef = 1f;
		if ( xDir > 0 ) 
		{
			goalDistAtk = maxZ[atkTeamNo] - baseZ;
			goalDistDef = maxZ[defTeamNo] - baseZ;
		} 
		else 
		{
			goalDistAtk = baseZ - maxZ[atkTeamNo];
			goalDistDef = baseZ - maxZ[defTeamNo];
		}

		// Prevents division by zero when the deepest defender sits exactly on the reduced centre.
		if ( goalDistDef == 0 ) 
		{
			return;
		}

		// どれだけ座標を下げるか、ゴールから遠い方から出来る限り下げる
		float wrDfLb = xDir > 0 ? goalDistAtk - goalDistDef : goalDistDef - goalDistAtk;
		// With xDir +1, baseZ 10, defender max 30, attacker max 40 and rate 0.35, the push is 3.5.
		// A defender at 30 gets the full 3.5, one at 20 gets 1.75, and one at 10 or below stays
		// put. With xDir -1 the push is negative and moves players toward -z.
		wrDfLb *= mFormDefLineBackRate[defTeamNo];

		List<FormPos> dataList = mFormCurrent[defTeamNo].form_pos;

		for ( int i = 0, max = dataList.Count; i < max; i++ ) 
		{
			// 下げる前の座標
			float tmpZPos = mFormPoss[defTeamNo][i].z;
			if ( xDir > 0 ) 
			{
				// 防衛ラインの座標がベースの座標より下がっているものに関してだけ、遠い方から下げる
				if ( tmpZPos > baseZ ) 
				{
					float fDfLb = (tmpZPos - baseZ) / goalDistDef;
					mFormPoss[defTeamNo][i].z += wrDfLb * fDfLb;
				}
			} 
			else 
			{
				// 防衛ラインの座標がベースの座標より下がっているものに関してだけ、遠い方から下げる
				if ( tmpZPos < baseZ ) 
				{
					float fDfLb = (baseZ - tmpZPos) / goalDistDef;
					mFormPoss[defTeamNo][i].z += wrDfLb * fDfLb;
				}
			}
		}
	}

	/// <summary>
	/// フォーメーションの中心地の評価を決める座標を割り出す
	/// </summary>
	private void UpdateFormTracePos()
	{
		// When a keeper holds the ball inside its own penalty area, the trace moves to 35% of the
		// half-height on that keeper's side, keeping the ball's x.
		BallScript trBall = PlMgrScr.GetPlBallScr();

		// ゴールキーパーキャッチ時の特殊処理
		// ゴールキーパーがキャッチしたら陣地の奥にずらす
		if( PlMgrScr.IsKeeperKeepBall( TEAM0 ) && FieldScr.IsPenaltyArea( TEAM0, trBall.GetTracePos() ) ){
		// ゴールキーパーがキャッチなら
			//キャッチした時にトレース地点をゴールキーパー側に偏らせる
			mFormTracePos.Set( trBall.transform.position.x, 0, (-FieldScr.ptcHEIGHT_H * GK_CATCHED_FORM_MOVE_RATE));

		}else if( PlMgrScr.IsKeeperKeepBall( TEAM1 ) && FieldScr.IsPenaltyArea( TEAM1, trBall.GetTracePos() ) ){ 
			mFormTracePos.Set( trBall.transform.position.x, 0, (FieldScr.ptcHEIGHT_H * GK_CATCHED_FORM_MOVE_RATE));
		}else{
			mFormTracePos = trBall.GetTracePos();
		}
		

		// During a corner kick the trace x is zeroed, as in SetFmMode_CornerKick.
		if ( mCkModeFlag ) 
		{
			mFormTracePos.x = 0;
		}

		// The point is treated as map coordinates and converted to field coordinates, then scaled.
		mFormTracePos = GetPitchPos( ref mFormTracePos ) * mTraceRate;
	}

	/// <summary>
	/// フューチャーセットを使ってフォーメーションマネージャにフォーメーション情報を設定する
	/// </summary>
	/// <param name="teamNo">チームコード</param>
	/// <param name="type">取り出すフォーメーションの種類</param>
	public void SetForm( int teamNo, FormTemplate.Type type )
	{
		// The template data is converted to field coordinates in place; team 1 is not mirrored on
		// this path, unlike the deck paths.
		FormData formData = FormTemplate.GetForm( type, teamNo );
		FormNormalToFieldPos( formData, teamNo );

		mFormInFiled[teamNo] = formData;
		mFormCurrent[teamNo] = mFormInFiled[teamNo];
	}

	/// <summary>
	/// デッキデータからフォーメーションの場所を取得してフォーメーションマネージャに設定する
	/// </summary>
	/// <param name="teamNo">チームコード</param>
	private void SetFormByDeckData( int teamNo )
	{
		// Team 1's deck layout is mirrored in x and z before conversion.
		FormData formData = null;

		GameMatchModel.Param gameMatchModel = GameMgrScr.GameMatchModel;
		if ( teamNo == 0 ) 
		{
			formData = new FormData( gameMatchModel.myTeam.userDeck );
		} 
		else 
		{
			formData = new FormData( gameMatchModel.enemyTeam.userDeck );
		}

		FormNormalToFieldPos( formData, teamNo, teamNo == 1 );

		mFormInFiledUserDeck[teamNo] = formData;
		mFormCurrent[teamNo] = mFormInFiledUserDeck[teamNo];
	}

	/// <summary>
	/// Builds a formation from edited normalized points and replaces the deck entry. If
	/// mFormCurrent shares the deck array, the change applies at the next UpdateKeepPos.
	/// </summary>
	public void SetFormByChangedDeckData( int teamNo, List<Vector2> change_list )
	{
		FormData formData = null;

		formData = new FormData( change_list );

		FormNormalToFieldPos( formData, teamNo, teamNo == 1 );
		
		mFormInFiledUserDeck[teamNo] = formData;
		mFormCurrent[teamNo] = mFormInFiledUserDeck[teamNo];
	}

	public List<Vector2> GetFormFromChangedDeckData( int teamNo )
	{
		// Reads exactly 10 entries and converts each from field to normalized coordinates. Team
		// 1's mirroring is undone, then x is halved and z negated. For team 0, a normalized (0.4,
		// 0, -0.6) yields (0.2, 0.6).
		List<Vector2> change_list = new List<Vector2>( 10 );
		for ( int i = 0; i < 10; i++ )
		{
			Vector3 tempvec = new Vector3( mFormInFiledUserDeck[teamNo].form_pos[i].offset.x, mFormInFiledUserDeck[teamNo].form_pos[i].offset.y, mFormInFiledUserDeck[teamNo].form_pos[i].offset.z );
			FieldScr.ChangePtcNormPos( ref tempvec );
			if ( teamNo == 1 )
			{
				tempvec.x = tempvec.x * -1.0f;
				tempvec.z = tempvec.z * -1.0f;
			}
			change_list.Add( new Vector2( tempvec.x /2.0f, (-1.0f) * tempvec.z ) );
		}

		return change_list;
	}

	/// <summary>
	/// フォーメーションの配置座標をフィールドのサイズ上の実座標に直す
	/// </summary>
	/// <param name="formData">フォーメーションデータ</param>
	/// <param name="teamId">チームコード</param>
	/// <param name="reverse">反転するか</param>
	private void FormNormalToFieldPos( FormData formData, int teamId, bool reverse = false )
	{
		// Mutates the passed data in place, so each FormData must pass through this once; a second
		// call would convert it again.
		FormPos formPos = null;
		for ( int i = 0, max = formData.form_pos.Count; i < max; i++ ) 
		{
			if ( reverse ) 
			{
				formData.form_pos[i].offset.x = formData.form_pos[i].offset.x * -1.0f;
				formData.form_pos[i].offset.z = formData.form_pos[i].offset.z * -1.0f;
			}
			
			formPos = formData.form_pos[i];
			formData.form_pos[i].offset = FieldScr.GetPtcPos( formPos.offset );
		}
	}

	/// <summary>
	/// マップからプレイヤーが参照していい座標を取得し、ボールかプレイヤーかで格納する座標の配列を変更する
	/// </summary>
	/// <param name="teamNo">チームコード</param>
	/// <param name="plNo">プレイヤーコード</param>
	/// <returns>座標</returns>
	public Vector3 GetPos( int teamNo, int plNo )
	{
		// Slot 0 is the keeper, fixed at ptcKEEPER_Z on the team's own side (negative z for team
		// 0). Slots 1 to 10 read mFormPoss[plNo - 1]; larger numbers fall outside the array. The
		// result is in map coordinates.
		Vector3 wkPos = Vector3.zero;
		if ( plNo == 0 ) // へんなデータだったら
		{
			if ( teamNo == TEAM0 ) 
			{
				wkPos.Set( 0, 0, -FieldScr.ptcKEEPER_Z );
			} 
			else 
			{
				wkPos.Set( 0, 0, FieldScr.ptcKEEPER_Z );
			}
		} 
		else 
		{
			GetMapPos( ref mFormPoss[teamNo][plNo - 1], ref wkPos );
		}

		return wkPos;
	}

	/// <summary>
	/// Same as GetPos, but it reads the deck's stored offsets rather than the live adjusted
	/// positions.
	/// </summary>
	public Vector3 GetFormSetteingPos( int teamNo, int plNo )
	{
		Vector3 wkPos = Vector3.zero;
		if ( plNo == 0 ) // へんなデータだったら
		{
			if ( teamNo == TEAM0 ) 
			{
				wkPos.Set( 0, 0, -FieldScr.ptcKEEPER_Z );
			} 
			else 
			{
				wkPos.Set( 0, 0, FieldScr.ptcKEEPER_Z );
			}
		} 
		else 
		{
			GetMapPos( ref mFormInFiledUserDeck[teamNo].form_pos[plNo - 1].offset, ref wkPos );
		}

		return wkPos;
	}

	/// <summary>
	/// マップ座標のリセットをする
	/// </summary>
	public void SetMapPos( float minX, float maxX, float minZ, float maxZ )
	{
		// FormInitSub passes plus or minus (half-size - 2). With a half-width of 30 that gives a
		// map width of 56 centred on 0.
		mMapSize  .Set( ( maxX - minX ), 0.0f, ( maxZ - minZ ) );
		mMapCenter.Set( minX + ( mMapSize.x / 2 ), 0.0f, minZ + ( mMapSize.z / 2 ) );
	}

	/// <summary>
	/// マップからプレイヤーが参照していい座標を取得
	/// </summary>
	/// <param name="pos">取得するときに参照する位置</param>
	/// <returns>マップ上の座標</returns>
	public Vector3 GetMapPos( Vector3 pos )
	{
		// Field coordinates are divided by the half sizes and scaled by half the map size. With
		// map width 56 and half-width 30, x 30 maps to 28.
		Vector3 refPos = new Vector3( pos.x / FieldScr.ptcWIDTH_H, 0, pos.z / FieldScr.ptcHEIGHT_H );
		refPos.x = refPos.x * ( mMapSize.x / 2 );
		refPos.z = refPos.z * ( mMapSize.z / 2 );

		return refPos + mMapCenter;
	}

	public void GetMapPos( ref Vector3 pos, ref Vector3 mapPos )
	{
		mapPos = GetMapPos( pos );
	}

	/// <summary>
	/// PC上の座標を参照して実データ座標(フィールドサイズ)の座標を取得
	/// </summary>
	/// <param name="pos">参照する座標</param>
	/// <returns>実データ上の座標</returns>
	private Vector3 GetPitchPos( ref Vector3 pos )
	{
		// Reverses GetMapPos in x and z: with the same numbers, 28 gives 28 / 56 * 60 = 30. y is
		// only offset and doubled.
		Vector3 refPos = pos;
		refPos.x = ( ( refPos.x - mMapCenter.x ) / ( mMapSize.x ) ) * FieldScr.ptcWIDTH_H * 2;
		refPos.y = ( ( refPos.y - mMapCenter.y ) ) * 2;
		refPos.z = ( ( refPos.z - mMapCenter.z ) / ( mMapSize.z ) ) * FieldScr.ptcHEIGHT_H * 2;
		
		return refPos;
	}

	/// <summary>
	/// フォーメーションのプレイヤーが集める中心地を取得
	/// </summary>
	/// <param name="teamNo">チームコード</param>
	/// <returns>フォーメーシオンの集中する座標</returns>
	public Vector3 GetFormCenter( int teamNo )
	{
		// Returns the centre before the squeeze shift.
		return mBasePos[teamNo];
	}

	/// <summary>
	/// プレイヤー位置把握システム用ポジションID配列を計算
	/// </summary>
	/// <param name="teamId">チームID</param>
	/// <returns>状態IDの配列</returns>
	public int[] CalcPositionIds( int teamId )
	{
		// Slot 0 is the keeper. Then, cnt times, the unused entry with the smallest z is chosen
		// (team 1 mirrored); on equal z the larger x wins, and a later entry wins an exact tie.
		// For example, offsets (-5, -20), (5, -20) and (0, 10) give [0, 2, 1, 3].
		int cnt = mFormCurrent[teamId].form_pos.Count;
		List<int> orderList = new List<int>();
		orderList.Add( 0 ); // 0番は必ずゴールキーパー

		for ( int i = 0; i < cnt; i++ ) 
		{
			float tmpZ = 1000.0f;
			float tmpX = -1000.0f;
			int setIdx = 0;
			for ( int k = 0; k < cnt; k++ ) 
			{
				int setNo = k + 1;

				if ( orderList.IndexOf( setNo ) != -1 ) 
				{
					continue;
				}

//				キーパー以外のポジションから、ゴール前からよった距離をプレイヤーIDの近い順から求める
				float checkX = mFormCurrent[teamId].form_pos[k].offset.x;
				float checkZ = mFormCurrent[teamId].form_pos[k].offset.z;
				checkX = ( teamId == TEAM0 ? checkX : checkX * -1.0f ); // 片方のチームはx座標反転
				checkZ = ( teamId == TEAM0 ? checkZ : checkZ * -1.0f ); // 片方のチームはz座標反転

				if ( tmpZ > checkZ ) 
				{
					tmpZ = checkZ;
					tmpX = checkX;
					setIdx = setNo;
				} 
				else if ( tmpZ == checkZ ) 
				{
					// 最前列ならxが大きいほうへ
					if ( tmpX <= checkX ) 
					{
						tmpZ = checkZ;
						tmpX = checkX;
						setIdx = setNo;
					}
				}
			}

			orderList.Add( setIdx );
		}

		return orderList.ToArray();
	}

	private void OnDrawGizmos()
	{
		// Blue is team 0, red is team 1 and white is the map. For each team it draws the centre,
		// the reduced centre, each position with its bounding rectangle, spokes from the reduced
		// centre, and the keep area.
		if ( debugInfoOn == false ) 
		{
			return;
		}

		// Gizmos描写色
		Color[] gsc = {
		new Color( 0.0f, 0.0f, 1.0f, 0.7f ),
		new Color( 1.0f, 0.0f, 0.0f, 0.7f ),
		new Color( 1.0f, 1.0f, 1.0f, 0.7f ),
		};

		for ( int i = 0; i < TEAM_NUM; i++ ) 
		{
			Gizmos.color = gsc[i];
			Gizmos.DrawWireCube( GetMapPos( mBasePos[i] ), new Vector3( 0.3f, 0.3f, 0.3f ) );

			// 引き算座標
			Vector3 base_pos_r = GetMapPos( mBasePosReduce[i] );
			Gizmos.DrawWireSphere( base_pos_r, 1.0f );
			float maxX = -1000, minX = 1000;
			float maxZ = -1000, minZ = 1000;

			List<FormPos> data = mFormCurrent[i].form_pos;
			for ( int j = 0, max = data.Count; j < max; j++ ) 
			{
				Vector3 tmpPos = GetMapPos( mFormPoss[i][j] );

				if ( minX > tmpPos.x ) { minX = tmpPos.x; }
				if ( maxX < tmpPos.x ) { maxX = tmpPos.x; }

				if ( maxZ < tmpPos.z ) { maxZ = tmpPos.z; }
				if ( minZ > tmpPos.z ) { minZ = tmpPos.z; }

				Gizmos.DrawSphere( tmpPos, 0.5f );
			}

			Gizmos.DrawLine( new Vector3( minX, 1, maxZ ), new Vector3( maxX, 1, maxZ ) );
			Gizmos.DrawLine( new Vector3( maxX, 1, maxZ ), new Vector3( maxX, 1, minZ ) );
			Gizmos.DrawLine( new Vector3( maxX, 1, minZ ), new Vector3( minX, 1, minZ ) );
			Gizmos.DrawLine( new Vector3( minX, 1, minZ ), new Vector3( minX, 1, maxZ ) );
		}

		Vector3 base_pos = Vector3.zero;
		base_pos.y = 1.0f;
		for ( int i = 0; i < TEAM_NUM; i++ ) 
		{
			Gizmos.color = gsc[i];
			base_pos = GetMapPos( mBasePosReduce[i] );
			for ( int j = 0; j < 10; j++ ) 
			{
				base_pos.y = 0.3f;

				Vector3 tmpPos = GetMapPos( mFormPoss[i][j] );
				tmpPos.y = 0.1f;

				Gizmos.DrawLine( base_pos, tmpPos );
			}
		}


		Bounds keepArea;
		Vector3 vFrom = Vector3.zero;
		Vector3 vTo = Vector3.zero;
		vFrom.y = 0.3f;
		vTo.y = 0.3f;
		for ( int i = 0; i < TEAM_NUM; i++ ) 
		{
			Gizmos.color = gsc[i];
			keepArea = mFormKeepAreaNrm[i];
			// The keep area is normalized, so its corners are scaled by the half sizes before
			// being mapped.
			vFrom.x = (keepArea.center.x - keepArea.size.x / 2) * FieldScr.ptcWIDTH_H;
			vFrom.z = (keepArea.center.z - keepArea.size.z / 2) * FieldScr.ptcHEIGHT_H;
			vTo.x = (keepArea.center.x - keepArea.size.x / 2) * FieldScr.ptcWIDTH_H;
			vTo.z = (keepArea.center.z + keepArea.size.z / 2) * FieldScr.ptcHEIGHT_H;
			Gizmos.DrawLine( GetMapPos( vFrom ), GetMapPos( vTo) );

			vFrom.x = (keepArea.center.x - keepArea.size.x / 2) * FieldScr.ptcWIDTH_H;
			vFrom.z = (keepArea.center.z + keepArea.size.z / 2) * FieldScr.ptcHEIGHT_H;
			vTo.x = (keepArea.center.x + keepArea.size.x / 2) * FieldScr.ptcWIDTH_H;
			vTo.z = (keepArea.center.z + keepArea.size.z / 2) * FieldScr.ptcHEIGHT_H;
			Gizmos.DrawLine( GetMapPos( vFrom ), GetMapPos( vTo) );

			vFrom.x = (keepArea.center.x + keepArea.size.x / 2) * FieldScr.ptcWIDTH_H;
			vFrom.z = (keepArea.center.z + keepArea.size.z / 2) * FieldScr.ptcHEIGHT_H;
			vTo.x = (keepArea.center.x + keepArea.size.x / 2) * FieldScr.ptcWIDTH_H;
			vTo.z = (keepArea.center.z - keepArea.size.z / 2) * FieldScr.ptcHEIGHT_H;
			Gizmos.DrawLine( GetMapPos( vFrom ), GetMapPos( vTo) );

			vFrom.x = (keepArea.center.x + keepArea.size.x / 2) * FieldScr.ptcWIDTH_H;
			vFrom.z = (keepArea.center.z - keepArea.size.z / 2) * FieldScr.ptcHEIGHT_H;
			vTo.x = (keepArea.center.x - keepArea.size.x / 2) * FieldScr.ptcWIDTH_H;
			vTo.z = (keepArea.center.z - keepArea.size.z / 2) * FieldScr.ptcHEIGHT_H;
			Gizmos.DrawLine( GetMapPos( vFrom ), GetMapPos( vTo) );
		}

		Gizmos.color = gsc[2];
		// The map rectangle is drawn directly, since mMapCenter and mMapSize are already in map
		// coordinates.
		vFrom.x = mMapCenter.x - mMapSize.x / 2;
		vFrom.z = mMapCenter.z - mMapSize.z / 2;
		vTo.x = mMapCenter.x - mMapSize.x / 2;
		vTo.z = mMapCenter.z + mMapSize.z / 2;
		Gizmos.DrawLine( vFrom, vTo );

		vFrom.x = mMapCenter.x - mMapSize.x / 2;
		vFrom.z = mMapCenter.z + mMapSize.z / 2;
		vTo.x = mMapCenter.x + mMapSize.x / 2;
		vTo.z = mMapCenter.z + mMapSize.z / 2;
		Gizmos.DrawLine( vFrom, vTo );

		vFrom.x = mMapCenter.x + mMapSize.x / 2;
		vFrom.z = mMapCenter.z + mMapSize.z / 2;
		vTo.x = mMapCenter.x + mMapSize.x / 2;
		vTo.z = mMapCenter.z - mMapSize.z / 2;
		Gizmos.DrawLine( vFrom, vTo );

		vFrom.x = mMapCenter.x + mMapSize.x / 2;
		vFrom.z = mMapCenter.z - mMapSize.z / 2;
		vTo.x = mMapCenter.x - mMapSize.x / 2;
		vTo.z = mMapCenter.z - mMapSize.z / 2;
		Gizmos.DrawLine( vFrom, vTo );
	}
}
