/*
 * Holds both clubs' ids and names, the enemy player list, stadium data, a home stadium flag and
 * the quest stage for one match; it has no logic.
 */
using System.Collections.Generic;

namespace Soccer {
	namespace UIScene {
		public class QuestVSViewData {
			//自分のスタジアム保持ならtrue
			public bool						isHomeStadium;
			public int						stadiumId;
			public int						clubId;
			public string					clubName;
			public int						enemyClubId;
			public string					enemyClubName;
			public List<DeckPlayerData>		enemyPlayerList;
			public StadiumData				userStadiumData;
			public Common.QuestStageModel.Param		questStage;
		}
	} // end namespace
} // end namespace
