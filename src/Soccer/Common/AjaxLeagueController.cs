/*
 * Wraps the league controller: entry and comments, match lists, match start and clear, retry and
 * retire, rankings, rewards and selectable cards. Each nested Action builds an AjaxForm from
 * alternating names and values and posts it under an endpoint name through I.Post with
 * LoadingType.All. It forwards only m.result to success, and error and complete pass through
 * unchanged. Some calls share response types: RankingMaxScore reuses Ranking.Model and
 * UpdateComment reuses Entry.Model. Start reads a GameMatchModel and forwards through
 * AjaxForm.CallMatch instead of AjaxForm.Call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// ajax/league のAPI
	/// </summary>
	public class AjaxLeagueController : AjaxController<AjaxLeagueController>
	{
		protected override string GetControllerName()
		{
			return "league";
		}

		/// <summary>
		/// これ以上のユーザーIDはNPC
		/// </summary>
		public const int NPC_USER_ID_FROM = 900000000;
		/// <summary>
		/// readonly fixes only the reference: the list starts empty here, and any code can still
		/// add to it or clear it. Being static, one list is shared across the whole program.
		/// </summary>
		public static readonly List<int> SPECIAL_NPC_IDS = new List<int>();

		/// <summary>
		/// No explicit values are given, so All is 0, FW 1, MF 2, DF 3 and GK 4; reordering the
		/// members changes those numbers.
		/// </summary>
		public enum CardRankingType
		{
			All,
			FW,
			MF,
			DF,
			GK,
		}

		/// <summary>
		/// The values start at 1, so default(RankingRewardType), which is 0, matches no named
		/// member.
		/// </summary>
		public enum RankingRewardType
		{
			Point = 1,
			HighScore = 2,
		}

		public class AcceptSelectableCard
		{
			public static void Action(int id, int cardId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// id and cardId go out as two form values; the empty Param leaves success with
				// nothing to read.
				I.Post<Model>("acceptSelectableCard", AjaxForm.Create("id", id, "cardId", cardId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
				}
			}
		}

		public class Boost
		{
			public static void Action(int boostNeedGold, int gold, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// Both boostNeedGold and gold are sent as given, and the Action compares nothing
				// itself; user and userLeague come back in the result.
				I.Post<Model>("boost", AjaxForm.Create("boostNeedGold", boostNeedGold, "gold", gold), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public UserModel.Param user;
					public UserLeagueModel.Param userLeague;
				}
			}
		}

		public class CardRankingAll
		{
			public static void Action(int count, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// count is the only input. The response splits talent cards into five lists, one
				// for all positions and one each for FW, MF, DF and GK, with cards and skills
				// beside them in int-keyed maps.
				I.Post<Model>("cardRankingAll", AjaxForm.Create("count", count), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public Dictionary<int, ActionSkillDangleModel.Param> actionSkillDangles;
					public Dictionary<int, CardModel.Param> cards;
					public LeagueModel.Param league;
					public List<PersonModel.Param> persons;
					public Dictionary<int, ActionSkillModel.Param> talentActionSkills;
					public List<UserLeagueTalentCardModel.Param> userLeagueTalentCardsAll;
					public List<UserLeagueTalentCardModel.Param> userLeagueTalentCardsDf;
					public List<UserLeagueTalentCardModel.Param> userLeagueTalentCardsFw;
					public List<UserLeagueTalentCardModel.Param> userLeagueTalentCardsGk;
					public List<UserLeagueTalentCardModel.Param> userLeagueTalentCardsMf;
				}
			}
		}

		public class CheckRetry
		{
			public static void Action(Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// The form is empty; canRetry and message come back in the result, and this Action
				// reads neither.
				I.Post<Model>("checkRetry", AjaxForm.Create(), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public bool canRetry;
					public string message;
				}
			}
		}

		public class Clear
		{
			public static void Action(string result, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// The parameter result is the value sent under "result". The m.result inside the
				// lambda is the response Model's field, so the two share a name but not a value.
				I.Post<Model>("clear", AjaxForm.Create("result", result), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					/// <summary>
					/// Most scores and bonuses arrive as plain ints, several in pairs such as
					/// boostBonus with boostBonusPt and classBonus with classBonusPt. Nothing in
					/// this class adds them up, so any sum is left to whoever reads the Param.
					/// </summary>
					public int basePlayScore;
					public int beforeMaxScore;
					public int bonusPlayPoint;
					public int bonusRatio;
					public int boostBonus;
					public int boostBonusPt;
					public int classBonus;
					public int classBonusPt;
					public List<LevelUserExperienceModelAbstract.Param> expLevels;
					public int getAddExp;
					public int getExp;
					public LeagueModel.Param league;
					public SubMissionModel.Param leagueDailyMission;
					public int leagueDailyMissionExpiredAt;
					public PresentDetailModel.Param leagueDailyMissionReward;
					public List<UserPresentModel.Param> leagueDailyMissionUserPresents;
					public List<UserPresentModel.Param> leagueNpcRewardsUserPresents;
					public int leaguePoint;
					public List<LeaguePointRewardModel.Param> leaguePointRewards;
					public List<UserPresentModel.Param> leaguePointRewardsUserPresents;
					public LeagueRankConditionModel.Param leagueRankCondition;
					public string loseAdviceMessage;
					public int loseAdviceToScene;
					public int multiExp;
					public LeaguePointRewardModel.Param nextLeaguePointReward;
					public LeagueRankConditionModel.Param nextLeagueRankCondition;
					public int npcPoint;
					public List<SupervisionOrderModel.Param> obtainSupervisionOrders;
					/// <summary>
					/// This list is typed with the UI scene's FacilityOpenData rather than a model
					/// Param, so changing that UI type changes what this result can hold.
					/// </summary>
					public List<Soccer.UIScene.FacilityOpenData> obtainTownBuildables;
					public int opponentScore;
					public int opponentStatusBonus;
					public int opponentStatusBonusPt;
					public int opponentTeamId;
					public int ownScore;
					public int ownStatusBonus;
					public int ownStatusBonusPt;
					public List<PlayMemberBonusModel.Param> playMemberBonuses;
					public List<PlayPointModel.Param> playPoints;
					public int playScore;
					public int playerBonus;
					public int playerBonusPt;
					public List<bool> preSubMissionStates;
					public int regulationCorrection;
					public bool riseLeagueRank;
					public Dictionary<int, SubMissionModel.Param> submissions;
					public int totalPlayPoint;
					public UserLeagueModel.Param userLeague;
					public int userLevel;
				}
			}
		}

		public class CommentValidate
		{
			public static void Action(string inputText, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// inputText is sent as is; the response carries its own comment string, kept
				// separate from the input.
				I.Post<Model>("commentValidate", AjaxForm.Create("inputText", inputText), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public string comment;
				}
			}
		}

		public class Entry
		{
			public static void Action(string comment, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// The comment is sent under the key "comment", while UpdateComment sends its text
				// under "inputText".
				I.Post<Model>("entry", AjaxForm.Create("comment", comment), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			/// <summary>
			/// UpdateComment also reads its response into this Model, so a field added to this
			/// Param shows up in both results.
			/// </summary>
			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public UserLeagueModel.Param userLeague;
				}
			}
		}

		public class GetLastReward
		{
			public static void Action(Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// The form is empty. The response carries both the ranking reward and the
				// max-score ranking reward, each with its own presents, trophy and caption, plus
				// the last league's talent cards split by position.
				I.Post<Model>("getLastReward", AjaxForm.Create(), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public List<UserPresentModel.Param> acquiredMaxScoreRankingPresents;
					public TrophyModel.Param acquiredMaxScoreRankingTrophy;
					public List<UserPresentModel.Param> acquiredPresents;
					public TrophyModel.Param acquiredTrophy;
					public Dictionary<int, ActionSkillDangleModel.Param> actionSkillDangles;
					public LeagueModel.Param lastLeague;
					public LeagueRankingRewardModel.Param leagueHighScoreRankingReward;
					public string leagueMaxScoreRankingRewardCaption;
					public LeagueRankingRewardModel.Param leagueRankingReward;
					public string leagueRankingRewardCaption;
					public Dictionary<int, ActionSkillModel.Param> talentActionSkills;
					public Dictionary<int, CardModel.Param> talentCards;
					public List<PersonModel.Param> talentPersons;
					public UserModel.Param user;
					public UserLeagueLogModel.Param userLeagueLog;
					public List<UserLeagueTalentCardModel.Param> userLeagueTalentCardsDf;
					public List<UserLeagueTalentCardModel.Param> userLeagueTalentCardsFw;
					public List<UserLeagueTalentCardModel.Param> userLeagueTalentCardsGk;
					public List<UserLeagueTalentCardModel.Param> userLeagueTalentCardsMf;
				}
			}
		}

		public class GetSelectableCardList
		{
			public static void Action(Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// No input is sent. Cards, persons, teams and skills come as int-keyed maps, while
				// userLeagueSelectableCards comes as a plain list.
				I.Post<Model>("getSelectableCardList", AjaxForm.Create(), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public Dictionary<int, ActionSkillModel.Param> actionSkills;
					public Dictionary<int, CardModel.Param> cards;
					public Dictionary<int, LeaderSkillModel.Param> leaderSkills;
					public List<LeaguePointRewardModel.Param> leaguePointRewards;
					public List<LeagueRankingRewardModel.Param> leagueRankingRewards;
					public List<LeagueModel.Param> leagues;
					public Dictionary<int, PersonCustomModel.Param> persons;
					public Dictionary<int, TeamModel.Param> teams;
					public List<UserLeagueSelectableCardModel.Param> userLeagueSelectableCards;
				}
			}
		}

		public class MatchInfo
		{
			public static void Action(int userId, bool isRetry, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// userId and isRetry are the only inputs. The enemy's deck info, team, equipment
				// and user come back together with the stadium fields.
				I.Post<Model>("matchInfo", AjaxForm.Create("userId", userId, "isRetry", isRetry), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public List<UserCardEquipmentModelAbstract.Param> enemyCardEquips;
					public UserDeckInfoModel.Param enemyDeckInfo;
					public TeamModel.Param enemyTeam;
					public string enemyUniformIconPath;
					public UserModel.Param enemyUser;
					public int stadiumId;
					public int stadiumModelId;
					public string stadiumName;
					public string stadiumNameEnemy;
					public UserModel.Param user;
				}
			}
		}

		public class MatchList
		{
			public static void Action(Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// The form is empty; opponents arrive in two separate lists, enemyUsers and
				// leagueNpcs.
				I.Post<Model>("matchList", AjaxForm.Create(), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public List<FriendModel.Param> enemyUsers;
					public LeagueModel.Param league;
					public List<LeagueNpcModel.Param> leagueNpcs;
					public int playMemberTotalBonus;
					public List<PlayPointModel.Param> playPoints;
					public UserLeagueModel.Param userLeague;
					public List<UserLeagueModel.Param> userLeagues;
				}
			}
		}

		public class PointRewardList
		{
			public static void Action(Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// No input is sent; the result holds only the leaguePointRewards list.
				I.Post<Model>("pointRewardList", AjaxForm.Create(), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public List<LeaguePointRewardModel.Param> leaguePointRewards;
				}
			}
		}

		public class Ranking
		{
			public static void Action(Soccer.UIScene.UI_League.RANKING_TYPE type, int offset, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// type is the UI scene's UI_League.RANKING_TYPE, so this request depends on that
				// UI enum; offset goes out beside it unchanged.
				I.Post<Model>("ranking", AjaxForm.Create("type", type, "offset", offset), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			/// <summary>
			/// RankingMaxScore also reads its response into this Model, so changing Param here
			/// changes both results.
			/// </summary>
			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public LeagueModel.Param league;
					public List<UserLeagueModel.Param> rankingFriendLeagues;
					public List<UserLeagueModel.Param> rankingTopLeagues;
					public List<UserLeagueModel.Param> rankingUserLeagues;
					public List<FriendModel.Param> userCommons;
				}
			}
		}

		public class RankingMaxScore
		{
			public static void Action(Soccer.UIScene.UI_League.RANKING_TYPE type, int offset, Action<Ranking.Model.Param> success = null, Action<Error> error = null, Action<Ranking.Model> complete = null)
			{
				// Only the endpoint name differs from Ranking.Action; the form keys, callbacks and
				// response type are the same.
				I.Post<Ranking.Model>("rankingMaxScore", AjaxForm.Create("type", type, "offset", offset), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}

		public class RankingRewardList
		{
			public static void Action(RankingRewardType type, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// Of the named values, type is 1 for Point and 2 for HighScore.
				I.Post<Model>("rankingRewardList", AjaxForm.Create("type", type), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public List<LeagueRankingRewardModel.Param> leagueRankingRewards;
					public List<TrophyModel.Param> trophies;
				}
			}
		}

		public class Retire
		{
			public static void Action(string result, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// As in Clear, result here is the outgoing form value and is unrelated to
				// m.result; the empty Param gives success nothing to read.
				I.Post<Model>("retire", AjaxForm.Create("result", result), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
				}
			}
		}

		public class Retry
		{
			public static void Action(string result, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// This has the same shape as Retire, with only the endpoint name changed.
				I.Post<Model>("retry", AjaxForm.Create("result", result), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
				}
			}
		}

		public class Start
		{
			public static void Action(int userId, bool giantkillingFlag, bool isAway, long userDeckId, int formationId, List<AjaxDeckController.PlayerPosition> playerPositionList, Soccer.UIScene.ExtUserCardId leaderUserCardId, Soccer.UIScene.ExtUserCardId cornerKickUserCardId, Soccer.UIScene.ExtUserCardId freeKickUserCardId, Soccer.UIScene.ExtUserCardId penaltyKickUserCardId, Action<GameMatchModel.Param> success = null, Action<Error> error = null, Action<GameMatchModel> complete = null)
			{
				// Ten name and value pairs go to AjaxForm.Create, so adding or removing an
				// argument means adding or removing its name string next to it. The response is
				// GameMatchModel, a type outside this class, and success goes through
				// AjaxForm.CallMatch rather than AjaxForm.Call.
				I.Post<GameMatchModel>("start", AjaxForm.Create("userId", userId, "giantkillingFlag", giantkillingFlag, "isAway", isAway, "userDeckId", userDeckId, "formationId", formationId, "playerPositionList", playerPositionList, "leaderUserCardId", leaderUserCardId, "cornerKickUserCardId", cornerKickUserCardId, "freeKickUserCardId", freeKickUserCardId, "penaltyKickUserCardId", penaltyKickUserCardId), LoadingType.All, m => AjaxForm.CallMatch(success, m.result), error, complete);
			}
		}

		public class Top
		{
			public static void Action(Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// The form is empty. The st-prefixed booleans come back side by side, and this
				// Action reads none of them, so choosing among them is left to success.
				I.Post<Model>("top", AjaxForm.Create(), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public bool cardPresentFlg;
					public LeagueModel.Param league;
					public LeagueBalloonModel.Param leagueBalloonFirst;
					public List<LeagueBalloonModel.Param> leagueBalloonLoops;
					public SubMissionModel.Param leagueDailyMission;
					public int leagueDailyMissionExpiredAt;
					public PresentDetailModel.Param leagueDailyMissionReward;
					public List<LeagueNpcModel.Param> leagueNpcs;
					public LeagueRankConditionModel.Param leagueRankCondition;
					public PersonCustomModel.Param person;
					public List<PlayMemberBonusModel.Param> playMemberBonuses;
					public bool stAfterEntry;
					public bool stAggregating;
					public bool stFirstTime;
					public bool stHasCards;
					public bool stNoLeague;
					public bool stNotEntry;
					public bool stResult;
					public Dictionary<int, SubMissionModel.Param> submissions;
					public UserModel.Param user;
					public UserLeagueModel.Param userLeague;
					public UserLeagueSummaryModel.Param userLeagueSummary;
				}
			}
		}

		public class UpdateComment
		{
			public static void Action(string inputText, Action<Entry.Model.Param> success = null, Action<Error> error = null, Action<Entry.Model> complete = null)
			{
				// The text goes under "inputText", the same key CommentValidate uses. Entry.Model
				// is the response type, so success gets the userLeague that Entry also returns.
				I.Post<Entry.Model>("updateComment", AjaxForm.Create("inputText", inputText), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}
	}
}
