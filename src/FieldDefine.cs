using UnityEngine;


//枠ID
public enum PLPTS{
	/* ------------イベント------------- */
	PTS_GOAL = 1,				//ゴール
	PTS_GOAL_COMB,				//ゴールコンボ
	PTS_GOAL_F05MIN,			//5分以内のゴール
	PTS_GOAL_F10MIN,			//10分以内のゴール
	PTS_GOAL_F20MIN,			//20分以内のゴール
	PTS_GOAL_F30MIN,			//30分以内のゴール
	PTS_GOAL_FROM_PK,			//PKからのゴール
	PTS_GOAL_FROM_FK,			//FKからのゴール
	PTS_GOAL_FROM_CK,			//CKからのゴール
	PTS_GOAL_FROM_KK,
	PTS_GOAL_DIRECT,			//ダイレクトゴール			
	/// <summary>
	/// Set to 13, so 12 has no member; the run above goes from PTS_GOAL (1) to PTS_GOAL_DIRECT
	/// (11). Two members added above would push the second one to 13, the same value as this one.
	/// </summary>
	PTS_HAT_TRICK1 = 13,		//ハットトリック成立
	PTS_HAT_TRICK2,				//ハットトリック成立2
	PTS_ACTSKL_SUCCESS,			//クリティカル
	PTS_GOAL_TO_ACKSKL,			//オフェンススキルゴール
	PTS_WIN_STREAK,				//連勝
	PTS_AWAY_MATCH,				//アウェイマッチ
		
	/// <summary>
	/// 19–30 are unused. This block runs from 31 to PTS_GOAL_CORN_FIRST (38). One more member here
	/// would take 39 and share its value with PTS_SHOOT_DIRECT.
	/// </summary>
	PTS_NO_FOUL = 31,			//ノーファウル
	PTS_WIN,					//勝利
	PTS_DRAW,					//引き分け
	PTS_DIFF_GOAL_N,			//失点以上の得点
	PTS_DIFF_GOAL,				//得失点差
	PTS_SCORELESS,				//無失点
	PTS_GOAL_CORN,				//コーナー右上からのゴール
	PTS_GOAL_CORN_FIRST,		//時間開始30秒以内のコーナーからのゴール

	/* -------------プレイ--------------*/
	PTS_SHOOT_DIRECT = 39,		//ダイレクトシュート
	/// <summary>
	/// From PTS_SHOOT_DIRECT = 39 each member counts up by one, ending at PTS_GET_DRINK = 90. For
	/// example, PTS_1_OUTOF_TWELVE is 73. 91–97 stay unused before the explicit 98.
	/// </summary>
	PTS_PASS_FLK,				//フリックパス					パス回数
	PTS_PASS_TAP,				//タップパス					パス回数
	PTS_PASS_FLK_VOL,			//フリックボレーパス			パス回数
	PTS_PASS_TAP_VOL,			//タップボレーパス				パス回数
	PTS_PASS_DIRECT,			//ダイレクトパス				パス回数
	PTS_TKL_GET,				//タックル成功					
	PTS_TKL_GET_PFCT,			//パーフェクトタックル
	PTS_CHG_GET,				//ドリブル成功
	PTS_CHG_GET_PFCT,			//パーフェクトドリブル
	PTS_1_OUTOF_TWO,			//回数1
	PTS_2_OUTOF_TWO,			//回数2
	PTS_1_OUTOF_THREE,			//回数1
	PTS_2_OUTOF_THREE,			//回数2
	PTS_3_OUTOF_THREE,			//回数3
	PTS_1_OUTOF_FOUR,			//	回数1
	PTS_2_OUTOF_FOUR,			//回数2
	PTS_3_OUTOF_FOUR,			//回数3
	PTS_4_OUTOF_FOUR,			//回数4
	PTS_1_OUTOF_SIX,			//回数1
	PTS_2_OUTOF_SIX,			//回数2
	PTS_3_OUTOF_SIX,			//回数3
	PTS_4_OUTOF_SIX,			//回数4
	PTS_5_OUTOF_SIX,			//回数5
	PTS_6_OUTOF_SIX,			//回数6
	PTS_1_OUTOF_NINE,			//回数1	
	PTS_2_OUTOF_NINE,			//回数2
	PTS_3_OUTOF_NINE,			//回数3
	PTS_4_OUTOF_NINE,			//回数4
	PTS_5_OUTOF_NINE,			//回数5
	PTS_6_OUTOF_NINE,			//回数6
	PTS_7_OUTOF_NINE,			//回数7
	PTS_8_OUTOF_NINE,			//回数8
	PTS_9_OUTOF_NINE,			//回数9
	PTS_1_OUTOF_TWELVE,			//回数1
	PTS_2_OUTOF_TWELVE,			//回数2
	PTS_3_OUTOF_TWELVE,			//回数3
	PTS_4_OUTOF_TWELVE,			//回数4
	PTS_5_OUTOF_TWELVE,			//回数5
	PTS_6_OUTOF_TWELVE,			//回数6
	PTS_7_OUTOF_TWELVE,			//回数7
	PTS_8_OUTOF_TWELVE,			//回数8
	PTS_9_OUTOF_TWELVE,			//回数9
	PTS_10_OUTOF_TWELVE,		//回数10
	PTS_11_OUTOF_TWELVE,		//回数11
	PTS_12_OUTOF_TWELVE,		//回数12	
	PTS_2_PUNCH,				//2連続パンチ	パンチ回数
	PTS_3_PUNCH,				//3連続パンチ	パンチ回数	
	PTS_4_PUNCH,				//4連続パンチ	パンチ回数
	/// <summary>
	/// PTS_GET_S_ORB (88) and PTS_GET_L_ORB (89) are separate members from the numbered
	/// PTS_GET_S_ORB_01–10 (174–183) and PTS_GET_L_ORB_01–10 (184–193).
	/// </summary>
	PTS_GET_S_ORB,				//小オーブ取得
	PTS_GET_L_ORB,				//大オーブ取得	オーブ取得回数
	PTS_GET_DRINK,				//偏りドリンク	


	/* -------------イベント--------------*/
	PTS_CORNER_GOAL = 98,		//コーナーからのゴール
	PTS_GOAL_POST,				//ポストに当たってゴール


	/* ---------------DS-----------------*/
	PTS_1_OUTOF_TWO_DS,		//回数1	ドリフトパス
	/// <summary>
	/// The DS block has no explicit start value. It continues from PTS_GOAL_POST (99), so
	/// PTS_1_OUTOF_TWO_DS is 100 and this member is 101. A member added to the event block above
	/// shifts the whole DS block through PTS_GK_PUNCH (126).
	/// </summary>
	PTS_2_OUTOF_TWO_DS,		//回数2 タップパス
	PTS_1_OUTOF_THREE_DS,	//回数1	ドリームパフォーマンス
	PTS_2_OUTOF_THREE_DS,	//回数2	クラッシャータックル
	PTS_3_OUTOF_THREE_DS,	//回数3	
	PTS_1_OUTOF_FOUR_DS,	//回数1
	PTS_2_OUTOF_FOUR_DS,	//回数2	必殺キック成功
	PTS_3_OUTOF_FOUR_DS,	//回数3
	PTS_4_OUTOF_FOUR_DS,	//回数4
	PTS_2_PUNCH_DS,				//2連続パンチ		パンチ回数
	PTS_3_PUNCH_DS,				//3連続パンチ		パンチ回数	
	PTS_4_PUNCH_DS,				//4連続パンチ		パンチ回数
	PTS_PASS_COMB_N,		//パス成功コンボ数		
	PTS_KTARGET_COMB_N,		//キーパー当てコンボ数
	PTS_DRIBLE_COMB_N,		//ドリブル連続成功数	
	PTS_TKL_COMB_N,			//タックル連続成功数	
	PTS_VOL_COMB_N,			//ボレーシュート
	PTS_PK_COMB_N,			//PKドリームテイカー		
	PTS_3VS3_COMB_N,		//3VS3得点				
	PTS_GOAL_AGAINST,		//失点		
	PTS_OFFSIDE,			//オフサイド　　　　　　
	PTS_FOUL,				//ファウル　　　　　　　
	PTS_FOUL_YEL_N,			//イエローカード受けた回数
	PTS_FOUL_RED_N,			//レッドカード受けた回数
	PTS_FOUL_ADVANTAGE,		//アドバンテージ			※DSではファウルと別に使う
	PTS_GK_CATCH,			//キーパーキャッチ　　　
	PTS_GK_PUNCH,			//キーパーパンチ　　　　
	/// <summary>
	/// 127–130 are unused between PTS_GK_PUNCH (126) and this member.
	/// </summary>
	PTS_LONG_DRIBBLE = 131,	//ロングドリブル

	/// <summary>
	/// This run goes from 135 to PTS_ACTSKL_SUCESS at 166, with no spare number before the explicit
	/// PTS_SHOOT = 167. Any member inserted from here down would make PTS_ACTSKL_SUCESS equal
	/// PTS_SHOOT.
	/// </summary>
	PTS_GOAL_KICK = 135,	//ゴールキック成功数
	PTS_THROWIN,			//スローイン成功数		　
	PTS_CORNER_KICK,		//コーナーキック成功数	　
	PTS_FREE_KICK,			//フリーキック成功数	　
	PTS_PENALTY,			//ペナルティ成功数　　　
	PTS_CENTERING,			//センタリング成功数　　
	PTS_CENT_GOAL,			//センタリングからのゴール数
	PTS_PASS,				//パス成功数			　
	PTS_PASS_DIRECT_M,		//味方からのダイレクトパス
	/// <summary>
	/// The rates map to 144 + (rate − 10) / 5. For example, 50 % is 152 and 95 % is 161.
	/// </summary>
	PTS_OFF_RATE10,			//10%
	PTS_OFF_RATE15,			//15%
	PTS_OFF_RATE20,			//20%
	PTS_OFF_RATE25,			//25%
	PTS_OFF_RATE30,			//30%
	PTS_OFF_RATE35,			//35%
	PTS_OFF_RATE40,			//40%
	PTS_OFF_RATE45,			//45%
	PTS_OFF_RATE50,			//50%
	PTS_OFF_RATE55,			//55%
	PTS_OFF_RATE60,			//60%
	PTS_OFF_RATE65,			//65%
	PTS_OFF_RATE70,			//70%
	PTS_OFF_RATE75,			//75%
	PTS_OFF_RATE80,			//80%
	PTS_OFF_RATE85,			//85%
	PTS_OFF_RATE90,			//90%
	PTS_OFF_RATE95,			//95%
	
	PTS_ACTSKL_ON,			//アクティブスキル発動		
	PTS_GIANT_KILLING_N,	//	１ポイントを00で回収った数	
	PTS_GOAL_PASS,			//ジャスパスをした味方へのパス成功回数

	PTS_ACTSKL_COMB,	//ジャストパスをした味方へのパス成功回数
	/// <summary>
	/// This member (166) differs from PTS_ACTSKL_SUCCESS (15) by one letter in the name and has a
	/// different value.
	/// </summary>
	PTS_ACTSKL_SUCESS,	//クリティカル達成回数
	PTS_SHOOT = 167,	//シュート

	HUNDRED_PANEL  = 168,		//100問中の正解数
	THREE_HUNDRED_PANEL  = 169,
	FIVE_HUNDRED_PANEL  = 170,
	THOUSAND_PANEL = 171,		//1000問中の正解数
	TWO_THOUSAND_PANEL = 172,
	THREE_THOUSAND_PANEL = 173,

	/* ----------パワーオーブ-----------*/
	PTS_GET_S_ORB_01 = 174,
	PTS_GET_S_ORB_02 = 175,
	PTS_GET_S_ORB_03,
	PTS_GET_S_ORB_04,
	PTS_GET_S_ORB_05,
	PTS_GET_S_ORB_06,
	PTS_GET_S_ORB_07,
	PTS_GET_S_ORB_08,
	PTS_GET_S_ORB_09,
	/// <summary>
	/// PTS_GET_S_ORB_10 is 183 and PTS_GET_L_ORB_01 is fixed at 184. An eleventh small orb would
	/// share its value with PTS_GET_L_ORB_01.
	/// </summary>
	PTS_GET_S_ORB_10,

	/* ---------ラッキーオーブ----------*/
	PTS_GET_L_ORB_01= 184,
	PTS_GET_L_ORB_02,
	PTS_GET_L_ORB_03,
	PTS_GET_L_ORB_04,
	PTS_GET_L_ORB_05,
	PTS_GET_L_ORB_06,
	PTS_GET_L_ORB_07,
	PTS_GET_L_ORB_08,
	PTS_GET_L_ORB_09,
	/// <summary>
	/// This member is 193 and PTS_GET_DRINK_01 is fixed at 194, so there is no room for another
	/// entry here.
	/// </summary>
	PTS_GET_L_ORB_10,

	/* ----------偏りドリンク----------*/
	PTS_GET_DRINK_01 = 194,
	PTS_GET_DRINK_02,
	PTS_GET_DRINK_03,
	PTS_GET_DRINK_04,
	PTS_GET_DRINK_05,
	PTS_GET_DRINK_06,
	PTS_GET_DRINK_07,
	PTS_GET_DRINK_08,
	PTS_GET_DRINK_09,
	/// <summary>
	/// This member is 203 and PTS_BB_HIT1 is fixed at 204, so an eleventh drink would share its
	/// value with PTS_BB_HIT1.
	/// </summary>
	PTS_GET_DRINK_10,

	/* -----------超野球ゲーム----------*/
	PTS_BB_HIT1 = 204,	//1塁打
	PTS_BB_HIT2,		//2塁打
	PTS_BB_HIT3,		//3塁打
	PTS_BB_HR1,			//決勝打
	PTS_BB_HR2,			//4番打者のランナーをホームに(ゲッツー打ち
	PTS_BB_HR3,			//3番打者のランナーをホームに(
	PTS_BB_HR4,			//1、2番打者のランナーをホームに
	PTS_BB_CYCLEHIT,	//サイクル安打(0＞単＞二＞３＞本）
	PTS_BB_OUT2,		//2死
	PTS_BB_OUT3,		//3者凡退
	PTS_BB_HIT_2POINT,	//得点圏打(ランナー二塁にいるとき)
	PTS_BB_HIT_3POINT,	//満塁ヒット(ランナー三塁にいるとき)
	PTS_BB_SCORE,		//得点
	PTS_BB_DISTANCE,			//球を打った距離（２１６メートル飛んだ場合（HR)?メガホームランだった

	/// <summary>
	/// The baseball block counts on from PTS_BB_HIT1 = 204. PTS_BB_DISTANCE is 217, this member is
	/// 218 and PTS_BB_HIT1_R5 is 225. Any insertion in the block shifts every later member.
	/// </summary>
	PTS_BB_HIT1_R4,		//4回裏までに1塁打
	PTS_BB_HIT2_R4,
	PTS_BB_HIT3_R4,
	PTS_BB_HR1_R4,			//決勝打
	PTS_BB_HR2_R4,			//4番打者のランナーをホームに
	PTS_BB_HR3_R4,			//3番打者のランナーをホームに
	PTS_BB_HR4_R4,			//1、2番打者のランナーをホームに
	
	PTS_BB_HIT1_R5,		//5回表までに1塁打
	PTS_BB_HIT2_R5,
	PTS_BB_HIT3_R5,
	PTS_BB_HR1_R5,			//決勝打
	PTS_BB_HR2_R5,			//4番打者のランナーをホームに
	PTS_BB_HR3_R5,			//3番打者のランナーをホームに
	PTS_BB_HR4_R5,			//1、2番打者のランナーをホームに

}


/* ----------------------------------------------------
* 
* 	レイヤーナンバー
* 
* ----------------------------------------------------*/
public enum LAYERNO {
	/// <summary>
	/// Position is the value: NO_00 is 0 and NO_31 is 31, which is 32 members covering Unity's
	/// layer range 0–31. Inserting or removing a member moves every later layer index. As a mask
	/// bit, Ball (9) is 1 &lt;&lt; 9 = 512.
	/// </summary>
	NO_00,
	NO_01,
	NO_02,
	NO_03,
	NO_04,
	/// <summary>
	/// 5 is Unity's built-in UI layer index.
	/// </summary>
	UI,		//UIレイヤー
	NO_06,
	NO_07,
	FixMap,	//ホームレイヤー
	Ball,	//ボールレイヤー
	Player0,	//プレイヤーレイヤー
	Player1,	//プレイヤー2レイヤー
	GoalCheckColl,	//ゴールチェスタレイヤー
	TrainingEffect,	//練習場（練習場用）エフェクトレイヤー
	Punicon,	//ぷにコンレイヤー
	TownObj,	//町の空気ブロック
	TownObjFront, //町の前者ブロック
	Any0,		//なんか使われてない
	Any1,		//謎のレイヤー
	QuestMapItem,//クエストのアイテムとかのレイヤー
	ShootCheck0,	//シュートチェック用レイヤー
	ShootCheck1,	//シュートチェック用レイヤー
	NO_22,
	TrainingObj,//練習場用オブジェクトレイヤー
	GoalNetAction, // ボークが入る用レイヤー
	GoalNetCol,//ゴールネットカーテン用レイヤー

	Model_UI,	//3Dモデルを使うUI用	
	FadeFilter,	// フェードパネル用
	PlayerIcon, // プレイヤーのアイコン用(Player0よりもZを濃くしている)
	GoalNet,	//ゴールネットレイヤー
	NO_30,
	NO_31,

	// 街（別名）
	GROUND		= FixMap,	//街の地面
	TOWNOBJ		= TownObj,	//街の建物（タッチ判定）
	TownEffect	= Any1,		//街のエフェクト
}

//6-1-1-1-22	キックID
public enum KICKID{
	K_NONE = 0,						//キックなし
	K_DATA,							//データによるキック
	K_SHOOT_GRN,					//グランダーシュート
	K_SHOOT_FLY,					//フライシュート

	K_TAP_PASS_GRN,					//グランダーパス タップ
	K_PASS_GRN,						//グランダーパス タップ以外
	K_PASS_FLY,						//フライパス

	K_CENTER_GRN,					//グランダーセンタリング
	K_CENTER_FLY,					//フライセンタリング
	V_SLID_SHOOT_GRN,				//スライディングボレーシュート
	V_SLID_SHOOT_FLY,				//スライディングボレーシュート

	V_DVHD_SHOOT_GRN,				//ダイビングヘッドボレーシュート
	V_DVHD_SHOOT_FLY,				//ダイビングヘッドボレーシュート

	V_DVHD_PASS_FLY,				//ダイビングヘッドボレーパス

	V_FOOT_SHOOT_GRN,				//足ボレーシュート
	V_FOOT_SHOOT_FLY,				//足ボレーシュート

	V_BODY_SHOOT_GRN,				//胴ボレーシュート
	V_BODY_SHOOT_FLY,				//胴ボレーシュート

	V_HEAD_SHOOT_GRN,				//頭ボレーシュート
	V_HEAD_SHOOT_FLY,				//頭ボレーシュート
	V_HEAD_SHOOT_PN_FLY,			//頭ボレーシュート（完全ジャンプ)

	V_JHEAD_SHOOT_FLY,				//頭ボレーシュート（ジャンプ)
	V_JHEAD_SHOOT_PN_FLY,			//頭ボレーシュート（ジャンプ(完全ジャンプでない)）

	V_FOOT_PASS_GRN,				//足ボレーパス
	V_FOOT_PASS_FLY,				//足ボレーパス

	V_BODY_PASS_FLY,				//胴ボレーパス

	V_HEAD_PASS_FLY,				//頭ボレーパス
	V_JHEAD_PASS_FLY,				//頭ボレーパス

	V_FOOT_TAP_PASS_FLY,			//足ボレーパス	タップ
	V_BODY_TAP_PASS_FLY,			//胴ボレーパス	タップ
	V_HEAD_TAP_PASS_FLY,			//頭ボレーパス	タップ
	V_JHEAD_TAP_PASS_FLY,			//頭ボレーパス（ジャンプ）	タップ

	KP_TAP_GRN,						//キーパーグランダーキック	タップ
	KP_TAP_FLY,						//キーパーフライキック	タップ
	KP_TAP_THROW_GRN,				//キーパースローキック（こかして転がすやつ）	タップ
	KP_TAP_THROW_FLY,				//キーパースローキック（こかして転がすやつ）	タップ
	KP_SHORT_FLY,					//キーパーフライキック ショート
	KP_LONG_FLY,					//キーパーフライキック ロング

	KP_PTK_SHORT_FLY,				//キーパーペナルティキック
	KP_PTK_LONG_FLY,				//キーパーペナルティキック（大ジャンプ）

	KICKOFF_GRN,					//キックオフキック
	
	THROWIN_TAP_FLY,				//スローイン	タップ
	THROWIN_SHORT_FLY,				//スローイン	ショート
	THROWIN_LONG_FLY,				//スローイン	ロング

	PK_TAP_SHOOT_FLY,				//ペナルティキック	タップシュート
	PK_SHOOT_GRN,					//ペナルティキック	グランダーシュート
	PK_SHOOT_FLY,					//ペナルティキック	フライシュート

	CK_TAP_FLY,						//コーナーキック	タップ
	CK_SHORT_FLY,					//コーナーキック	ショート
	CK_LONG_FLY,					//コーナーキック	ロング

	FK_TAP_GRN,						//フリーキック	タップ
	FK_GRN,							//フリーキック	グランダー
	FK_FRY,							//フリーキック	フライ
	FK_FRY_GridDE,					//フリーキック	フライ	D・Eからのフリーキック
	FK_SHOOT_GRN,					//フリーキック	グランダー	シュートタップ
	FK_SHOOT_FLY,					//フリーキック	フライ	シュートタップ
	GK_TAP_FLY,						//ゴールキック	タップ
	GK_SHORT_FLY,					//ゴールキック	ショート
	/// <summary>
	/// The implicit run ends here: K_NONE is 0 and this member is 58.
	/// </summary>
	GK_LONG_FLY,					//ゴールキック	ロング

	// 試合中のキック（59から）
	SHOOT_KICK,						//シュート
	SHOOT_GRN,						//グランダーシュート
	SHOOT_SLIDING,					//スライディングシュート
	SHOOT_DIVING,					//ダイビングヘッドシュート
	PASS_KICK,						//パス
	CENTERING_KICK,					//センタリング
	FOOT_SHOOT_FLY,					//足ボレーシュート
	BODY_SHOOT_FLY,					//胴ボレーシュート
	HEAD_SHOOT_FLY,					//頭ボレーシュート
	HEAD2_SHOOT_FLY,				//頭ボレーシュート（ゴールエリア内）
	J_HEAD_SOWN_SHOOT_FLY,			//ジャンプヘッド（叩きつけ）シュート
	THROWIN_FLY,					//スローイン
	CK_GRN,							//コーナーキック	グランダー
	CK_FLY,							//コーナーキック	フライ
	FREE_CUR_GRN,					//フリーキック	カーブ	グランダー
	FREE_CUR_FLY,					//フリーキック	カーブ	フライ
	FREE_GRN0,						//フリーキック	グランダー
	FREE_FLY0,						//フリーキック	フライ
	FREE_FLY2,						//フリーキック	フライ（グリッド3・4行）
	GK_GRN,							//ゴールキック	グランダー
	GK_FLY,							//ゴールキック	フライ
	GK_TAP_GRN,						//キーパー	タップキック	グランダー
	GK_THR_LOB,						//キーパー	スロー	ロブ
	GK_THR_FLY,						//キーパー	スロー	フライ
	GK_THR_INN,						//キーパー	スローパス	インサイド
	GK_THR_LOW,						//キーパー	スローパス	ロー
	GK_FLK_GRN,						//キーパー	フリックパス	グランダー
	GK_FLK_FLY,						//キーパー	フリックパス	フライ
	K_SP_SHOOT_GRN,					//特殊グランダーシュート
	// コントラスト（アクション）版
	ACTION_SHOOT_KICK,
	ACTION_SHOOT_SLIDING,
	ACTION_SHOOT_DIVING,
	ACTION_PASS_KICK,
	ACTION_CENTERING_KICK,
	ACTION_FOOT_SHOOT_FLY,
	ACTION_BODY_SHOOT_FLY,
	ACTION_HEAD_SHOOT_FLY,
	ACTION_FOOT_PASS_FLY,
	ACTION_BODY_PASS_FLY,
	ACTION_THROWIN_FLY,
	NULL = -1,						//特殊キックなし
	
//*------------------------------------------------------------------*
//* 6-1-1-4-1	アシストシュートチェック アシストチェックGr最大表示テーブル
//*------------------------------------------------------------------*
	AS_001_SHOOT = 0,
	/// <summary>
	/// From here most members are small explicit indices 0–4, which reuse the values of K_NONE
	/// through K_SHOOT_FLY. An equality test cannot tell them apart. Enum.GetName and ToString may
	/// return either name, and two members with one value cannot both be case labels in the same
	/// switch.
	/// </summary>
	AS_002_SHOOT = 0,
	AS_003_SHOOT = 0,
	AS_004_SHOOT = 0,
	AS_005_SHOOT = 0,
	AS_006_SHOOT = 0,
	AS_007_SHOOT = 0,
	AS_008_SHOOT = 0,
	AS_009_SHOOT = 0,
	AS_010_SHOOT = 0,
	AS_139_SHOOT = 0,
	AS_141_SHOOT = 0,
	AS_142_SHOOT = 0,
	AS_156_SHOOT = 0,
	AS_159_SHOOT = 0,
	AS_160_SHOOT = 0,
	AS_161_SHOOT = 0,
	AS_163_SHOOT = 0,
	AS_011_V_SHOOT = 0,
	AS_012_V_SHOOT = 0,
	AS_013_V_SHOOT = 0,
	AS_014_V_SHOOT = 0,
	AS_015_V_SHOOT = 0,
	AS_016_V_SHOOT = 0,
	AS_017_V_SHOOT = 0,
	AS_018_V_SHOOT = 0,
	AS_019_V_SHOOT = 0,
	AS_020_V_SHOOT = 0,
	AS_021_V_SHOOT = 0,
	AS_022_V_SHOOT = 0,
	AS_023_V_SHOOT = 0,
	AS_024_V_SHOOT = 0,
	AS_025_V_SHOOT = 0,
	AS_026_V_SHOOT = 0,
	AS_027_V_SHOOT = 0,
	AS_028_V_SHOOT = 0,
	AS_029_V_SHOOT = 0,
	AS_143_V_SHOOT = 0,
	AS_154_V_SHOOT = 0,
	AS_158_V_SHOOT = 0,
	AS_162_V_SHOOT = 0,
	AS_164_V_SHOOT = 0,
	AS_168_V_SHOOT = 0,
	AS_169_V_SHOOT = 0,
	AS_030_PASS_GridB = 0,
	AS_030_PASS_GridC = 1,
	AS_030_PASS_GridD = 2,
	AS_031_PASS_GridB = 0,
	AS_031_PASS_GridC = 1,
	AS_031_PASS_GridD = 2,
	AS_166_PASS_GridB = 0,
	AS_166_PASS_GridC = 1,
	AS_166_PASS_GridD = 2,
	AS_032_PASS_GridB = 0,
	AS_032_PASS_GridC = 1,
	AS_032_PASS_GridD = 2,
	AS_033_PASS = 0,
	AS_034_PASS = 0,
	AS_035_PASS = 0,
	AS_036_PASS = 0,
	AS_037_PASS = 0,
	AS_038_PASS = 0,
	AS_039_PASS = 0,
	AS_040_PASS = 0,
	AS_041_PASS = 0,
	AS_042_PASS = 0,
	AS_043_PASS = 0,
	AS_044_PASS = 0,
	AS_045_PASS = 0,
	AS_046_PASS = 0,
	AS_047_PASS = 0,
	AS_048_PASS = 0,
	AS_049_PASS = 0,
	AS_050_PASS = 0,
	AS_051_PASS = 0,

	AS_144_PASS = 0,
	AS_167_V_PASS = 0,

	AS_137_THROWIN = 0,
	AS_138_THROWIN = 0,

	AS_129_PK_XY_TAP = 0,
	AS_130_PK_XY_TAP = 0,
	AS_131_PK_XY_TAP = 0,
	AS_132_PK_SHOOT = 0,
	AS_133_PK_SHOOT = 0,
	AS_134_PK_SHOOT = 0,
	AS_135_PK_SHOOT = 0,
	AS_136_PK_SHOOT = 0,

	AS_121_CK_TAP = 0,
	AS_122_CK_TAP = 0,
	AS_123_CK_TAP = 0,
	AS_124_CK = 0,
	AS_125_CK = 0,
	AS_126_CK = 0,
	AS_127_CK = 0,
	AS_128_CK = 0,

	AS_111_FK_XZ_TAP = 0,
	AS_111_FK_XY_TAP = 1,
	AS_112_FK_XZ_TAP = 0,
	AS_112_FK_XY_TAP = 1,
	AS_113_FK_XZ_TAP = 0,
	AS_113_FK_XY_TAP = 1,
	AS_114_FK_SHOOT = 0,
	AS_115_FK_XZ_TAP = 0,
	AS_115_FK_XY_TAP = 1,
	AS_116_FK_SHOOT = 0,
	AS_117_FK_SHOOT = 0,
	AS_118_FK_SHOOT = 0,
	AS_119_FK_SHOOT = 0,
	AS_120_FK_SHOOT = 0,
	AS_155_FK_XZ_TAP = 0,
	AS_155_FK_XY_TAP = 1,

	AS_095_KP_THROW = 0,
	AS_096_KP_THROW = 0,
	AS_097_KP_THROW = 0,
	AS_098_KP_THROW = 0,
	AS_099_KP_PNT = 0,
	AS_100_KP_PNT = 0,
	AS_101_KP_PNT = 0,
	AS_102_KP_PNT = 0,

	/// <summary>
	/// BB_SHOT00–09 are 178–187, BB_SHOT10–25 are 210–225 and BB_SHOT26–29 are 247–250. Together
	/// with the NON_ members, AS_244_V_PASS_REV* and K_ACTSKL (1000), these are the only values
	/// above 58, and none of them repeat.
	/// </summary>
	BB_SHOT00	= 178,
	BB_SHOT01	= 179,
	BB_SHOT02	= 180,
	BB_SHOT03	= 181,
	BB_SHOT04	= 182,
	BB_SHOT05	= 183,
	BB_SHOT06	= 184,
	BB_SHOT07	= 185,
	BB_SHOT08	= 186,
	BB_SHOT09	= 187,

//------SUTB追加------
	AS_174_PASS_FLICK0	= 0,
	AS_174_PASS_FLICK1	= 1,

	AS_175_FK_XZ_TAP =0,
	AS_175_FK_XY_TAP =1,

	AS_176_SHOOT = 0,
	AS_178_SHOOT = 0,

	AS_179_V_SHOOT = 0,

	AS_180_V_SHOOT = 0,
	AS_181_SHOOT = 0,
	AS_172_SHOOT = 0,

	AS_189_V_PASS = 0,
	AS_189_V_SHOOT =1,

	AS_188_PASS = 0,
	AS_190_PASS = 0,

	AS_183_FK_XZ_TAP = 0,
	AS_183_FK_XY_TAP = 1,

	AS_191_PASS_A = 0,
	AS_191_PASS_B = 1,
	AS_191_PASS_C = 2,
	AS_191_PASS_D = 3,

	AS_191_SHOOT = 4,
	
	AS_193_V_SHOOT = 0,

	/// <summary>
	/// BB_SHOT11–25 follow implicitly from 210, so a member inserted inside this run would shift
	/// them.
	/// </summary>
	BB_SHOT10 = 210,
	BB_SHOT11,
	BB_SHOT12,
	BB_SHOT13,
	BB_SHOT14,
	BB_SHOT15,
	BB_SHOT16,
	BB_SHOT17,
	BB_SHOT18,
	BB_SHOT19,
	BB_SHOT20,
	BB_SHOT21,
	BB_SHOT22,
	BB_SHOT23,
	BB_SHOT24,
	BB_SHOT25,

	AS_192_V_PASS = 0,
	AS_182_V_PASS_0 = 0,
	AS_182_V_PASS_1 = 1,
	AS_182_V_PASS_2 = 2,

	AS_187_FK_SHOOT_FLICK0 = 0,
	AS_187_FK_SHOOT_FLICK1 = 1,

	AS_196_V_SHOOT = 0,

	AS_199_SHOOT = 0,

	AS_203_PASS_A = 0,
	AS_203_PASS_B = 1,
	AS_203_PASS_C = 2,
	AS_203_PASS_D = 3,

	AS_204_SHOOT = 0,
	AS_205_SHOOT = 0,

	AS_206_V_SHOOT = 0,

	AS_207_SHOOT = 0,
	AS_201_V_SHOOT_0 = 0,
	AS_201_V_SHOOT_1 = 1,

	AS_208_V_PASS = 0,
	AS_208_V_SHOOT =1,

	AS_209_KP_PNT = 0,

	BB_SHOT26 = 247,
	BB_SHOT27,
	BB_SHOT28,
	BB_SHOT29,
	/// <summary>
	/// The explicit 0 here stops the implicit count at BB_SHOT29 = 250.
	/// </summary>
	AS_211_V_SHOOT = 0,
	AS_212_KP_THROW = 0,

	AS_215_PASS =0,
	AS_216_V_SHOOT = 0,
	AS_217_SHOOT =0,

	AS_219_PASS = 0,
	AS_220_V_SHOOT_0= 0,
	AS_220_V_SHOOT_1= 1,
	AS_220_V_SHOOT_2 =2,

	AS_222_V_SHOOT = 0,

	NON_261 = 261,
	NON_262 = 262,

	AS_226_V_SHOOT = 0,
	AS_227_PASS = 0,

	AS_228_V_SHOOT = 0,

	AS_229_V_PASS = 0,
	AS_229_V_SHOOT = 1,

	AS_233_PASS = 0,

	AS_234_V_PASS_0 = 0,
	AS_234_V_PASS_1 = 1,
	AS_234_V_PASS_2 = 2,

	AS_236_V_PASS = 0,
	AS_236_V_SHOOT = 1,

	AS_237_FK_SHOOT = 0,

	AS_238_V_SHOOT = 0,

	AS_235_SHOOT = 0,
	AS_235_V_SHOOT = 1,

	AS_225_PASS_FLICK0 = 0,
	AS_225_PASS_FLICK1_GridB = 1,
	AS_225_PASS_FLICK1_GridC = 2,
	AS_225_PASS_FLICK1_GridD = 3,

	NON_239 = 282,

	AS_240_V_SHOOT = 0,

	AS_241_PASS_FLICK0_GridC = 0,
	AS_241_PASS_FLICK0_GridD = 1,
	AS_241_PASS_FLICK1_GridC = 2,
	AS_241_PASS_FLICK1_GridD = 3,

	AS_244_PASS_SND = 0,
	AS_244_V_PASS_REV = 289,
	AS_244_V_PASS_REV_LONG = 290,

	AS_239_SHOOT = 0,
	AS_239_V_SHOOT = 1,

	AS_245_FK_XZ_TAP = 0,
	AS_245_FK_XY_TAP = 1,

	AS_246_SHOOT = 0,

	AS_247_PASS_GridC = 0,
	AS_247_PASS_GridD = 1,

	AS_248_KP_PNT = 0,

	AS_249_SHOOT = 0,

	AS_251_V_SHOOT =0,

	AS_254_V_SHOOT = 0,

	AS_255_V_SHOOT = 0,

	NON_303 = 303,

	AS_257_V_SHOOT = 0,

	AS_258_SHOOT = 0,

	AS_259_V_SHOOT = 0,

	AS_260_SHOOT = 0,

	AS_261_PASS = 0,

	AS_262_V_SHOOT = 0,

	AS_263_KP_PUNCH = 0,

	AS_265_SHOOT = 0,
	AS_266_SHOOT = 0,

	AS_267_PASS = 0,

	AS_268_THROWIN = 0,

	AS_269_CK = 0,

	AS_271_SHOOT_FLICK0 = 0,
	AS_271_SHOOT_FLICK1 = 1,

	AS_256_SHOOT_GridA = 0,
	AS_256_SHOOT_GridB = 1,

	AS_272_SHOOT = 0,

	AS_273_SHOOT = 0,
	AS_274_SHOOT = 0,
	AS_275_SHOOT = 0,
	AS_276_SHOOT = 0,
	AS_277_SHOOT = 0,
	AS_278_SHOOT = 0,
	AS_279_SHOOT = 0,
	AS_280_SHOOT = 0,
	AS_281_SHOOT = 0,

	AS_282_SHOOT_FLICK0 = 0,
	AS_282_SHOOT_FLICK1 = 1,
	AS_283_SHOOT_FLICK0 = 0,
	AS_283_SHOOT_FLICK1 = 1,
	AS_284_SHOOT_FLICK0 = 0,
	AS_284_SHOOT_FLICK1 = 1,
	AS_285_SHOOT_FLICK0 = 0,
	AS_285_SHOOT_FLICK1 = 1,
	AS_286_SHOOT_FLICK0 = 0,
	AS_286_SHOOT_FLICK1 = 1,

	AS_287_V_SHOOT = 0,
	AS_288_V_SHOOT = 0,
	AS_289_V_SHOOT = 0,
	AS_290_V_SHOOT = 0,
	AS_291_V_SHOOT = 0,

	AS_292_PASS = 0,
	AS_293_PASS = 0,
	AS_294_PASS = 0,
	AS_295_PASS = 0,
	AS_296_PASS = 0,
	AS_297_PASS = 0,
	AS_298_PASS = 0,
	AS_299_PASS = 0,
	AS_300_PASS = 0,
	AS_301_PASS = 0,

	AS_302_PASS_FLICK0 = 0,
	AS_302_PASS_FLICK1 = 1,
	AS_303_PASS_FLICK0 = 0,
	AS_303_PASS_FLICK1 = 1,
	AS_304_PASS_FLICK0 = 0,
	AS_304_PASS_FLICK1 = 1,
	AS_305_PASS_FLICK0 = 0,
	AS_305_PASS_FLICK1 = 1,
	AS_306_PASS_FLICK0 = 0,
	AS_306_PASS_FLICK1 = 1,

	AS_307_FK_XZ_TAP = 0,
	AS_307_FK_XY_TAP = 1,
	AS_308_FK_XZ_TAP = 0,
	AS_308_FK_XY_TAP = 1,
	AS_309_FK_XZ_TAP = 0,
	AS_309_FK_XY_TAP = 1,
	AS_310_FK_XZ_TAP = 0,
	AS_310_FK_XY_TAP = 1,
	AS_311_FK_XZ_TAP = 0,
	AS_311_FK_XY_TAP = 1,

	AS_312_CK = 0,
	AS_313_CK = 0,


	AS_314_CK_TAP = 0,
	AS_315_CK_TAP = 0,
	AS_316_CK_TAP = 0,

	AS_317_PK_SHOOT = 0,
	AS_318_PK_SHOOT = 0,
	AS_319_PK_SHOOT = 0,

	AS_320_PK_XY_TAP = 0,
	AS_321_PK_XY_TAP = 0,
	AS_322_PK_XY_TAP = 0,

//------SUTB追加ここまで------

	K_ACTSKL = 1000	//アクティブスキル
}

//パスを受け取った時のコールバック
public enum PASS_RC_ID{
	NONE,						//パス回数
	RIGHT,						//右
	LEFT,						//左
	FRONT,						//前
	GRAND,						//グランダー
	BACK,						//後方
	CENTER,						//センタリング
	LONG,						//ロングパス
	URA,						//裏

	ACTSKL,						//アクティブスキル
	ACTSKL_C,					//スルーパス

};
/// <summary>
/// Rare1–Rare4 have the same numbers as Rarity (1–4), so a numeric cast maps them one to one. All
/// (0) has no Rarity counterpart.
/// </summary>
public enum RarityFilterType {
	All,
	Rare1,
	Rare2,
	Rare3,
	Rare4
};

public enum SortOrderType
{
	Ascending,	// 昇順
	Descending,	// 降順
};

/// <summary>
/// シルエット演出のタイプ
/// </summary>
public enum SilhouetteType
{
	/// <summary>
	/// なし
	/// </summary>
	None,

	/// <summary>
	/// 自軍のみ
	/// </summary>
	Player,

	/// <summary>
	/// 敵軍のみ
	/// </summary>
	Enemy,

	/// <summary>
	/// 自軍と敵軍
	/// </summary>
	Player_And_Enemy,
}
	
public enum SoundEffectType {
	NONE,
	REVERB
};

/// <summary>
/// The value equals the slot number, for example IndexNo7 is 7. IndexNoNone is 0 and IndexNoFriend
/// is 16.
/// </summary>
public enum PlayerIndexNo {
	IndexNoNone,
	IndexNo1,
	IndexNo2,
	IndexNo3,
	IndexNo4,
	IndexNo5,
	IndexNo6,
	IndexNo7,
	IndexNo8,
	IndexNo9,
	IndexNo10,
	IndexNo11,
	IndexNo12,
	IndexNo13,
	IndexNo14,
	IndexNo15,
	IndexNoFriend,
};

public enum QuestType {
	None,
	Story,
	Event,
}
public enum LoadingType {
	None,
	Text,
	Background,
	/// <summary>
	/// All is 3, which equals Text | Background numerically. The type is not [Flags], though, and
	/// counting carries on: Normal is 4 and PvpTips is 5, so PvpTips also equals Text | Normal.
	/// </summary>
	All,
	Normal,
	//4人抗争用
	PvpTips,
	//通常だったらここまで
}
public enum PartnerTypes{
	None			= 0,	// 無し
	DailyLimit		= 1,	// デイリーリミットのパートナー    	
}

/// <summary>
/// プレイヤーの行動フェーズ
/// </summary>
public enum PlMovePhase {

	// データエラー
	PLM_INVALID		= -1,	// 不正なフェイズ

	// 通常・移動系
	PLM_WAIT		= 0,	// 通常/待機
	/// <summary>
	/// Every member carries an explicit value, so moving a member between groups keeps its number.
	/// A new phase needs an unused value, currently above 46, or it becomes an alias. PLM_INVALID
	/// (-1) lies outside the 0–46 range.
	/// </summary>
	PLM_RUN			= 1,	// 通常/移動
	PLM_FEINT		= 2,	// 通常/フェイント

	// シュートフェーズ
	PLM_SHOOT_KICK	= 3,	// シュート/キック
	PLM_SHOOT_VOLLEY = 4,	// シュート/ボレー
	PLM_SHOOT_SLIDING = 5,	// シュート/スライディング
	PLM_SHOOT_DIVING = 6,	// シュート/ダイビング
	
	// パスフェーズ
	PLM_PASS_KICK	= 7,	// パス/キック
	PLM_PASS_VOLLEY = 8,	// パス/ボレー
	PLM_PASS_DIVING = 9,	// パス/ダイビング
	
	// タックルフェーズ
	PLM_TACKLE		= 10,	// タックル

	// ダメージフェーズ
	PLM_DAMAGE		= 11,	// ダメージ

	// コントロールフェーズ
	PLM_CONTROL		= 12,	// トラップ
	PLM_SLIDING		= 13,	// スライディング
	PLM_TRAP		= 14,	// トラップ

	// スペシャルフェイズ
	PLM_KICK_OFF_KICK	= 15,	// キックオフ
	PLM_THROWIN			= 16,	// スローイン
	PLM_PENALTY_KICK	= 17,	// ペナルティキック
	PLM_FREE_KICK		= 18,	// フリーキック
	PLM_CORNER_KICK		= 19,	// コーナーキック
	PLM_GOAL_KICK		= 20,	// ゴールキック

	PLM_WALL_JUMP		= 21,	// ウォールジャンプ

	PLM_PASS_CUT		= 22,	// パスカット
	PLM_JUMP_DRIBBLE	= 23,	// ジャンプドリブル

	// 守備側フェイズ
	PLM_DEFUP			= 24,	// 守備

	PLM_TIME_WAIT		= 25,	// TIMEWAIT（自動プレイ文字表示中待機）

	PLM_WAIT_IN_GAME	= 26,	// 試合終了後。画面切り替えまで、特殊待機
	PLM_GK_GUARD		= 27,	// 守備/GK用待機
	PLM_GK_JUMP			= 28,	// GKの正面ジャンプ
	
	PLM_GK_JUMP_L		= 29,	// GKの左ジャンプ
	PLM_GK_JUMP_R		= 30,	// GKの右ジャンプ
	PLM_GK_JUMPOUT_L	= 31,		// GKの左ジャンプアウト
	PLM_GK_JUMPOUT_R	= 32,		// GKの右ジャンプアウト

	PLM_GK_ROB			= 33,	// GKの右ジャンプアウト
	PLM_GK_SIDE_STEP_HAND	= 34,	// GKボールに飛びついて素手キャッチ
	PLM_GK_SIDE_STEP_FOOT	= 35,	// GKボールに飛びついて足でキャッチ
	PLM_GK_JUMP_VS			= 36,	// GKボールに飛びついて素手キャッチ：プレイヤーVSプレイヤー用
	PLM_GK_MISS_STEP	= 37,		// GKボールを逃しそう！
	PLM_GK_BALL_PUT		= 38,		// GKボールを持ってる時の持ち方
	PLM_GK_ANGER		= 39,		// GK怒る
	
	PLM_GK_ASKL_SAVE		= 40,	// GK アクティブスキル 絶対見せつける時だ
	PLM_GK_ASKL_JUMP_PUNCH	= 41,	// GK アクティブスキル 魂のパンチ

	PLM_PASSIVE_SKILL	= 42,	// パッシブスキル発動

	PLM_MOTION_DEMO		= 43,	// モーションデモ用フェーズ

	// 必殺キック パス
	PLM_REP_SHOOT_KICK	= 44,	// シュート/キック	（必殺パス発動）

	PLM_BB_BATTER		= 45,	// バッター

	PLM_EXTRA_SKILL		= 46,	// 必殺キック

	PLM_INPUT			= 47,	// 入力待ち

	// 別名
	PLM_NONE			= PLM_WAIT,				// 待機
	PLM_IDOL			= PLM_WAIT,				// 待機
	PLM_PASSIVE			= PLM_PASSIVE_SKILL,	// パッシブスキル発動
	TACKLE				= PLM_TACKLE,			// タックル

}

/// <summary>
/// Starts at 1, so default(Rarity), which is 0, is not a named member. An unset field or
/// Enum.IsDefined on 0 shows this.
/// </summary>
public enum Rarity {
	Rare1 = 1,
	Rare2 = 2,
	Rare3 = 3,
	Rare4 = 4,
}



/// <summary>
/// None (0) is also what an unset field holds. The game kinds are 1–5 in listed order.
/// </summary>
public enum PvpGameType{
	None = 0,
	Tamaire,
	DefeatEnemy,
	Domination,
	Maze,
	Mole,
}

/// <summary>
/// 4人抗争ゲーム結果の評価ランク
/// </summary>
public enum PvpResultGrade{
	/// <summary>
	/// S is 0 and each later letter is one more, up to E at 5. A smaller value therefore comes
	/// earlier in this list, and default(PvpResultGrade) is S.
	/// </summary>
	S = 0,
	A,
	B,
	C,
	D,
	E,
	
}

public enum MineType
{
	/// <summary>
	/// Same member name as MineHitEffect.Strawberry but with value 1 instead of 44, so a numeric
	/// cast between the two enums does not keep the name.
	/// </summary>
	Strawberry = 1,
};

public enum MineHitEffect
{
	Strawberry = 44,
};

public enum RangeObjectType
{
	/// <summary>
	/// Starts at 1, so an unset RangeObjectType (0) matches no member.
	/// </summary>
	MagicCircle	= 1,
	Vine		= 2,
	Splash		= 3,
};
