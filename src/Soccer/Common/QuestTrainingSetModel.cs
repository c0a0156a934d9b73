
namespace Soccer.Common
{
	public class QuestTrainingSetModel : QuestTrainingSetModelAbstract
	{
		/*
		 * 状態定数
		 */
		//!! この定数を変えたらマスタデータも変える!! //
		public enum TrainingType{
			PassTwoPerson 					= 1		// 2人パス
			, ShootKickTarget 				= 2		// シューティング枠あて
			, SpeedDribble 					= 3		// スピードドリブル
			, PKChallenge 					= 6		// PKチャレンジ
			, Formation3 					= 7		// 編隊割り3
			, PassFourVsOne 				= 8		// 4Vs1
			, VolleyKickTarget 				= 18	// ボレー枠当て
			, DefenseTackle 				= 19	// ディフェンス・タックル
			, PassTap 						= 20	// パス・タッチ
			, RelayDribble					= 30	// リレードリブル
			, RelayAreaDribble				= 31	// エリアリレードリブル
			, MovingKickTarget				= 40	// 移動枠当て
			, NewKickTarget					= 50	// 新枠当て
			, BaseballPinball				= 60	// ピンボール
			, FirstMatch					= 100	// 初回の勝負（チュートリアル）
		}
	}
}
