/*
 * Response to starting a match: result groups the match settings, both teams, league or training
 * data and the master tables the match uses, and the nested League and MatchInfo classes hold
 * league progress and both sides' team info.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	/// <summary>
	/// 試合開始(クエスト・リーグ・フレンド・チュートリアル・トレーニング)の応答: 試合情報と試合で使うマスター
	/// </summary>
	public class GameMatchModel : BaseModel
	{
		[Serializable]
		public class Param : BaseParam
		{
			public GameMatchInfoModel.Param match;
			public MatchInfo matchInfo;
			public GameTrainingInfoModel.Param training;
			public GameMatchTeamModel.Param myTeam;
			public GameMatchTeamModel.Param enemyTeam;
			public League league;
			public bool isLeague;
			public bool isTutorial;
			public bool isUniformName;
			public bool isUniformNumber;
			/// <summary>
			/// Defaults to empty so that a missing value reads as "" rather than null.
			/// </summary>
			public string message = string.Empty;
			public string gkChangeMessage = string.Empty;
			public int continueOwn;
			public int continueOpp;
			/// <summary>
			/// Most tables are keyed by int master id; omen effects are keyed by string and quest
			/// player status values by long.
			/// </summary>
			public Dictionary<int, PlayPointModel.Param> playPoints;
			public Dictionary<int, ActionSkillModel.Param> actionSkills;
			public Dictionary<int, ActionSkillDataModel.Param> actionSkillsData;
			public Dictionary<int, PassiveSkillModel.Param> passiveSkills;
			public Dictionary<int, PassiveSkillDataModel.Param> passiveSkillsData;
			public Dictionary<int, LeaderSkillModel.Param> leaderSkills;
			public Dictionary<int, SupervisionOrderModel.Param> supervisionOrders;
			public Dictionary<string, ActionSkillOmenEffectModel.Param> actionSkillOmenEffects;
			public Dictionary<long, QuestPlayerStatusValueModel.Param> questPlayerStatusValues;
			public List<UserBaseballStatusInfoModel.Param> userBaseballStatusInfoList;
			public Dictionary<int, GameKickDataModel.Param> gameKickDatas;
			public Dictionary<int, GameKickDataModel.Param> requiredGameKickDatas;
			public GameFFormDataClass gameFFormDatas;
			public PitchGridTblClass pitchGridTbl;
			public FormParamTblClass formParamTbl;
			public List<SoundAudienceTriggerModel.Param> soundAudienceTriggers;
			public Dictionary<int, SoundChantModel.Param> soundChants;
			public Dictionary<int, SoundChantSettingModel.Param> soundChantSettings;
			public List<SoundPlaybyplayNameModel.Param> soundPlaybyplayNames;
			public List<SoundPlaybyplayTriggerModel.Param> soundPlaybyplayTriggers;
		}

		/// <summary>
		/// リーグ戦の連勝数とジャイアントキリングのプレイポイント
		/// </summary>
		[Serializable]
		public class League
		{
			public int winningCount;
			public int gkPlayPointId;
		}

		/// <summary>
		/// 対戦の両チームと会場
		/// </summary>
		[Serializable]
		public class MatchInfo
		{
			/// <summary>
			/// These two fields are selected by GetTeamInfo.
			/// </summary>
			public GameMatchTeamInfo playerTeamInfo;
			public GameMatchTeamInfo enemyTeamInfo;
			public StadiumModel.Param stadium;
			public StadiumTypeModel.Param stadiumType;
			public HalfTimeInfo halfTimeInfo;
			public List<RefereeCharaModel.Param> refereeCharas;

			/// <summary>
			/// 0: 自チーム, それ以外: 相手チーム
			/// </summary>
			public GameMatchTeamInfo GetTeamInfo(int teamNo)
			{
				// Any teamNo other than 0, such as 1, 2 or -1, returns the enemy team.
				return teamNo == 0 ? playerTeamInfo : enemyTeamInfo;
			}
		}

		public Param result;
	}
}
