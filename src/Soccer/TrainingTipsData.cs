using System.Collections.Generic;

namespace Soccer {
	namespace UIScene {
		/// <summary>
		/// Tips shown for a training stage. The sub-quest lists line up with each other by index.
		/// </summary>
		public class TrainingTipsData {
			//サブタイトルＩＤ
			public int			id;
			//タイトル
			public string		title;
			//カテゴリー詳細
			public string		description;
			//設定時間
			public int			timeLimit;
			//設定回数
			public int			playNum;
			//クリア方法
			public string		clearHint;
			//サブクエストのタイトルリスト
			public List<string>	subQuestTitleList;
			//サブクエスト達成フラグリスト
			public List<bool>	subQuestClearFlagList;
			//トレーニング背景タイプ
			public int			trainingBgType;
			//トレーニングタイプ
			public int			trainingType;
		}
	} // end namespace
} // end namespace
