using UnityEngine;

// GameManagerScript のゲーム種類などの定義
public partial class GameManagerScript : Singleton<GameManagerScript>
{
	// ゲーム種類（プレハブで GameKind に設定される）
	public enum GAME_KIND
	{
		GAME_MATCH = 0,		// 試合
		GAME_TUTORIAL,		// チュートリアル
		GAME_TRN_00,		// パス
		GAME_TRN_01,		// シュート
		GAME_TRN_02,		// ドリブル
		GAME_TRN_03,		// ボレー
		GAME_TRN_04,		// ディフェンス
		GAME_TRN_05,		// セットプレー
		GAME_TRN_06,		// フォーメーション
		GAME_TRN_07,		// 新シュート
		GAME_TRN_08,
		GAME_TRN_09,		// ムーブシュート
		GAME_TRN_10,		// 野球（ピンボール）
		MISSION,			// ミッション
		GM_MTC = GAME_MATCH,
		GM_MTC_MATCH = GAME_MATCH,
		NORMAL = GAME_MATCH,
	}

	// ゲームモード（GAME_KIND と比べる）
	public static class GAMEMODE
	{
		public const GAME_KIND MISSION = GAME_KIND.MISSION;
	}

	// クリア条件（GameMatchModel.match.ClearConditionId）
	public enum GAME_CLEAR_TYPE
	{
		BALLKICK_AND_GOAL = 1,	// ゴール
		BALLKICK_AND_WIN = 2,	// 勝利
		BALLKICK_AND_DRAW = 3,	// 引き分け以上
	}

	// 前後半の有効モード（GameMatchModel.match.PeriodType）
	public enum HALF_ENBL_MODE
	{
		START_END = 0,	// 前半・後半
		FIRST_ONLY = 1,	// 前半のみ
		SECOND_ONLY = 2,	// 後半のみ
	}

	// ポイント加算のチーム指定（AddEventTechPts の teamNo）
	public enum PLV_TYPE
	{
		ORDER = 0,	// 自チーム
	}
}
