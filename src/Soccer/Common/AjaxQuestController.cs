/*
 * Client wrappers for the quest endpoints. Each nested class stands for one action, and its static
 * Action method does three things: it packs the arguments into a form with AjaxForm.Create, passes
 * the action name, form and LoadingType.All to I.Post, and hands the result field of the decoded
 * Model to the caller's success callback through AjaxForm.Call. Error and complete callbacks pass
 * straight through untouched. Start and StartTraining decode into the shared GameMatchModel and
 * use AjaxForm.CallMatch instead. The only shared state these wrappers write is the
 * QuestResultData that the continueId overload of Clear stores in the DataManager scene data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// ajax/quest のAPI
	/// </summary>
	public class AjaxQuestController : AjaxController<AjaxQuestController>
	{
		/// <summary>
		/// Supplies "quest" to the AjaxController base, the same name the class summary gives as
		/// ajax/quest; every action string in this class is passed to Post from this controller.
		/// </summary>
		protected override string GetControllerName()
		{
			return "quest";
		}

		/// <summary>
		/// Only None (0) is declared; World.Action sends the chosen value as its portalId form
		/// field.
		/// </summary>
		public enum PortalId
		{
			None = 0,
		}

		public class Area
		{
			/// <summary>
			/// Sends worldId and missionId under form keys of the same names. The arguments to
			/// AjaxForm.Create alternate key then value, so a new field must be added as a name
			/// followed by its value, or every later pair shifts by one.
			/// </summary>
			public static void Action(int worldId, long missionId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("area", AjaxForm.Create("worldId", worldId, "missionId", missionId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			/// <summary>
			/// Decoded response. Its result field is the Param that success receives, while
			/// complete gets this whole Model, so a caller needing more than the payload uses
			/// complete.
			/// </summary>
			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public List<BannerModel.Param> banners;
					/// <summary>
					/// Boost data arrives as two long times and four float multipliers, one each
					/// for crystal, exp, money and spirit; Clear.Param repeats the same four
					/// floats.
					/// </summary>
					public long boostBeginTime;
					public float boostMultiCrystalPer;
					public float boostMultiExpPer;
					public float boostMultiMoneyPer;
					public float boostMultiSpiritPer;
					public long boostStopTime;
					public int clearedArea;
					public int clearedWorld;
					public int compArea;
					public int compWorld;
					public List<QuestEventModel.Param> eventGroups;
					/// <summary>
					/// An int, unlike the bool isUnconfirmedNews below it.
					/// </summary>
					public int hasAnotherPortalNew;
					public bool isUnconfirmedNews;
					public int loginBonusBearModelId;
					public string loginBonusDailyMessage;
					public LoginBonusDailyModel.Param loginBonusDailyParam;
					public List<LoginBonusDailyModel.Param> loginBonusDailyWeekParams;
					public List<string> loginBonusEventMessages;
					public string loginBonusTotalMessage;
					/// <summary>
					/// loginBonusUpdate stands beside one flag each for daily, event and total,
					/// matching the daily, event and total message fields above.
					/// </summary>
					public bool loginBonusUpdate;
					public bool loginBonusUpdateDaily;
					public bool loginBonusUpdateEvent;
					public bool loginBonusUpdateTotal;
					public int newEventCount;
					public int openNewArea;
					public int openNewSecretAreaId;
					public PersonCustomModel.Param person;
					public List<QuestAreaModel.Param> questAreas;
					public List<QuestEnemyDeckModel.Param> questEnemyDecks;
					public List<QuestMatchModel.Param> questMatches;
					public List<QuestPortalModelAbstract.Param> questPortals;
					public List<QuestStageModel.Param> questStages;
					public QuestWorldModel.Param questWorld;
					/// <summary>
					/// Keyed by int, the same dictionary type Clear.Param returns, so both replies
					/// can be read the same way.
					/// </summary>
					public Dictionary<int, SubMissionModel.Param> submissions;
					public List<TapItemObjectModel.Param> tapItemObjects;
					public int tapPassPlayQuestStageId;
					public int tapPassStoryQuestStageId;
					public int tapPassStoryScenarioSettingId;
					public List<UserQuestEventModel.Param> userQuestEvents;
					public UserQuestStageStatusModelAbstract.Param userQuestStageStatus;
					public List<UserQuestStageModel.Param> userQuestStages;
					public List<UserTapItemObjectModel.Param> userTapItemObjects;
					public int worldEventType;
				}
			}
		}

		public class CheckRetry
		{
			/// <summary>
			/// Posts checkRetry with an empty form; the reply carries only canRetry and a message
			/// string.
			/// </summary>
			public static void Action(Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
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
			/// <summary>
			/// Only NORMAL (0) is declared; it is the value the questType overload of Clear sends.
			/// </summary>
			public enum QUEST_TYPE
			{
				NORMAL = 0,
			}

			/// <summary>
			/// Plain clear: sends the result string with a questType. Unlike the continueId
			/// overload, it writes nothing to the DataManager scene data, so success receives only
			/// the Param.
			/// </summary>
			public static void Action(string result, QUEST_TYPE questType, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("clear", AjaxForm.Create("result", result, "questType", questType), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			/// <summary>
			/// Clear after a continue: same clear action, but sends continueId in place of
			/// questType, and on success also builds a QuestResultData from the reply.
			/// </summary>
			public static void Action(string result, long continueId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("clear", AjaxForm.Create("result", result, "continueId", continueId), LoadingType.All, m =>
				{
					// 結果画面が読む (試合もトレーニングも)
					Singleton<DataManager>.I.SceneData.QuestResultData = new Soccer.UIScene.QuestResultData(m.result);
					AjaxForm.Call(success, m.result);
				}, error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public float boostMultiCrystalPer;
					public float boostMultiExpPer;
					public float boostMultiMoneyPer;
					public float boostMultiSpiritPer;
					public string clearTitle;
					public List<LevelUserExperienceModelAbstract.Param> expLevels;
					public int getAddExp;
					public int getExp;
					/// <summary>
					/// Uses the UI scene's ResultItemData type directly rather than a model Param,
					/// unlike the other lists here.
					/// </summary>
					public List<Soccer.UIScene.ResultItemData> getItemList;
					public int getMoney;
					public int getSpirit;
					public int grade;
					public UserModel.Param helpUser;
					public bool isLastStageNumber;
					public bool isOpenFirstTimeTapPass;
					public bool isOpenLeagueByLevelUp;
					public bool isOpenTownByLevelUp;
					public bool isShow2015Tour;
					public bool isStageClear;
					public string loseAdviceMessage;
					public int loseAdviceToScene;
					/// <summary>
					/// Int multi values for the same four resources sit beside the float boost
					/// percentages at the top of this Param.
					/// </summary>
					public int multiCrystal;
					public int multiExp;
					public int multiMoney;
					public int multiSpirit;
					public List<bool> nowSubMissionStates;
					public List<SupervisionOrderModel.Param> obtainSupervisionOrders;
					public List<TownBuildableLevelUpModel.Param> obtainTownBuildables;
					public int opponentScore;
					public int opponentTeamId;
					public int ownScore;
					public List<PlayPointModel.Param> playPoints;
					public List<bool> preSubMissionStates;
					public List<UserPresentModel.Param> questRewardInfo;
					public QuestStageModel.Param questStage;
					public TrophyModel.Param rewardTrophy;
					public Dictionary<int, SubMissionModel.Param> submissions;
					public int tapPassNextStage;
					public int totalPlayPoint;
					public UserModel.Param userEventPresent;
					public int userLevel;
				}
			}
		}

		public class ContinueMatch
		{
			/// <summary>
			/// Sends continueDia and gold with the continueId and the result string. The same
			/// continueId is what the second Clear overload takes afterwards.
			/// </summary>
			public static void Action(int continueDia, int gold, long continueId, string result, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("continueMatch", AjaxForm.Create("continueDia", continueDia, "gold", gold, "continueId", continueId, "result", result), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					/// <summary>
					/// Two ints, opp and own, returned alongside the updated continue record.
					/// </summary>
					public int opp;
					public int own;
					public UserQuestContinueModel.Param userQuestContinue;
				}
			}
		}

		public class EventNewsCheck
		{
			/// <summary>
			/// Sends one eventId; the reply holds a single newsFlg bool.
			/// </summary>
			public static void Action(int eventId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("eventNewsCheck", AjaxForm.Create("eventId", eventId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public bool newsFlg;
				}
			}
		}

		public class GetTapItemObject
		{
			/// <summary>
			/// Its Param declares no fields of its own, so success carries only what BaseParam
			/// holds. The town controller posts the same action name and decodes the user instead.
			/// </summary>
			public static void Action(long id, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("getTapItemObject", AjaxForm.Create("id", id), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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

		public class PhaseInfo
		{
			/// <summary>
			/// Sends its key as selectedQuestStageId, while ShowStoryEnd spells its key
			/// selectQuestStageId, so the two forms are not interchangeable.
			/// </summary>
			public static void Action(int selectedQuestStageId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("phaseInfo", AjaxForm.Create("selectedQuestStageId", selectedQuestStageId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public List<UserCardStatusModel.Param> enemyCardStatuses;
					public List<CardModel.Param> enemyCards;
					public FormationModel.Param enemyFormation;
					public List<PersonModel.Param> enemyPersons;
					public TeamModel.Param enemyTeam;
					public string enemyUniformIconPath;
					public QuestEventModel.Param eventGroup;
					/// <summary>
					/// The event present skills, persons and teams come as int-keyed dictionaries,
					/// while the event presents and cards come as lists.
					/// </summary>
					public Dictionary<int, ActionSkillModel.Param> eventPresentActionSkills;
					public List<CardModel.Param> eventPresentCards;
					public Dictionary<int, LeaderSkillModel.Param> eventPresentLeaderSkills;
					public Dictionary<int, PersonCustomModel.Param> eventPresentPersons;
					public Dictionary<int, TeamModel.Param> eventPresentTeams;
					public List<EventPresentModel.Param> eventPresents;
					public List<FriendModel.Param> friends;
					public QuestEnemyDeckModel.Param questEnemyDeck;
					public QuestMatchModel.Param questMatch;
					public QuestStageModel.Param questStage;
					public List<QuestStageCautionModel.Param> questStageCautions;
					public QuestTrainingSetModel.Param questTrainingSet;
					public TownBuildingModel.Param townBuildingStadium;
					public string uniformIconPath;
					public UserModel.Param user;
					public List<UserBaseballMemberModel.Param> userBaseballMembers;
					public UserBaseballPlayerModel.Param userBaseballPlayer;
					public UserTownBuildingModel.Param userTownBuildingStadium;
				}
			}
		}

		public class Retire
		{
			/// <summary>
			/// Sends only the result string; the Param is empty, as it is for Retry.
			/// </summary>
			public static void Action(string result, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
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
			/// <summary>
			/// Same form shape as Retire, a single result string, and also an empty Param.
			/// </summary>
			public static void Action(string result, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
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

		public class ShowStoryEnd
		{
			/// <summary>
			/// Form key is selectQuestStageId, without the "ed" that PhaseInfo and ShowStoryStart
			/// use.
			/// </summary>
			public static void Action(int selectQuestStageId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("showStoryEnd", AjaxForm.Create("selectQuestStageId", selectQuestStageId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public int areaCleared;
					public bool isLastStageNumber;
					public bool isOpenFirstTimeTapPass;
					public bool isOpenLeagueByLevelUp;
					public bool isOpenTownByLevelUp;
					public bool isShow2015Tour;
					/// <summary>
					/// Shares the name obtainTownBuildables with Clear.Param, but here the type is
					/// FacilityOpenData rather than TownBuildableLevelUpModel.Param.
					/// </summary>
					public List<Soccer.UIScene.FacilityOpenData> obtainTownBuildables;
					public QuestAreaModel.Param questArea;
					public QuestEventModel.Param questEvent;
					public List<UserPresentModel.Param> questRewardInfo;
					public QuestStageModel.Param questStage;
					public TrophyModel.Param rewardTrophy;
				}
			}
		}

		public class ShowStoryStart
		{
			/// <summary>
			/// Sends selectedQuestStageId; the reply is the full scenario data list plus its
			/// setting.
			/// </summary>
			public static void Action(int selectedQuestStageId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("showStoryStart", AjaxForm.Create("selectedQuestStageId", selectedQuestStageId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public List<ScenarioDataModelAbstract.Param> scenarioDataAll;
					public ScenarioSettingModel.Param scenarioSetting;
				}
			}
		}

		public class Start
		{
			/// <summary>
			/// Has no Model of its own: decodes into GameMatchModel and forwards its result through
			/// AjaxForm.CallMatch rather than Call. The form carries the stage and event present
			/// ids, the deck, the formation, the position list, four ExtUserCardId values (leader,
			/// corner kick, free kick and penalty kick), and the isRetry and isBoost flags.
			/// </summary>
			public static void Action(int selectQuestStageId, int selectEventPresentId, long userDeckId, int formationId, List<AjaxDeckController.PlayerPosition> playerPositionList, Soccer.UIScene.ExtUserCardId leaderUserCardId, Soccer.UIScene.ExtUserCardId cornerKickUserCardId, Soccer.UIScene.ExtUserCardId freeKickUserCardId, Soccer.UIScene.ExtUserCardId penaltyKickUserCardId, bool isRetry, bool isBoost, Action<GameMatchModel.Param> success = null, Action<Error> error = null, Action<GameMatchModel> complete = null)
			{
				I.Post<GameMatchModel>("start", AjaxForm.Create("selectQuestStageId", selectQuestStageId, "selectEventPresentId", selectEventPresentId, "userDeckId", userDeckId, "formationId", formationId, "playerPositionList", playerPositionList, "leaderUserCardId", leaderUserCardId, "cornerKickUserCardId", cornerKickUserCardId, "freeKickUserCardId", freeKickUserCardId, "penaltyKickUserCardId", penaltyKickUserCardId, "isRetry", isRetry, "isBoost", isBoost), LoadingType.All, m => AjaxForm.CallMatch(success, m.result), error, complete);
			}
		}

		public class StartTraining
		{
			/// <summary>
			/// Overload that sends a bare userCardIdList instead of a deck and formation; both
			/// overloads post the same startTraining action.
			/// </summary>
			public static void Action(int selectQuestStageId, int selectEventPresentId, List<long> userCardIdList, bool isTraining, bool isBoost, Action<GameMatchModel.Param> success = null, Action<Error> error = null, Action<GameMatchModel> complete = null)
			{
				I.Post<GameMatchModel>("startTraining", AjaxForm.Create("selectQuestStageId", selectQuestStageId, "selectEventPresentId", selectEventPresentId, "userCardIdList", userCardIdList, "isTraining", isTraining, "isBoost", isBoost), LoadingType.All, m => AjaxForm.CallMatch(success, m.result), error, complete);
			}

			/// <summary>
			/// Overload that sends userDeckId, formationId and trainingPlayerPositionList. The list
			/// key differs from Start's playerPositionList.
			/// </summary>
			public static void Action(int selectQuestStageId, int selectEventPresentId, long userDeckId, int formationId, List<AjaxDeckController.PlayerPosition> trainingPlayerPositionList, bool isTraining, bool isBoost, Action<GameMatchModel.Param> success = null, Action<Error> error = null, Action<GameMatchModel> complete = null)
			{
				I.Post<GameMatchModel>("startTraining", AjaxForm.Create("selectQuestStageId", selectQuestStageId, "selectEventPresentId", selectEventPresentId, "userDeckId", userDeckId, "formationId", formationId, "trainingPlayerPositionList", trainingPlayerPositionList, "isTraining", isTraining, "isBoost", isBoost), LoadingType.All, m => AjaxForm.CallMatch(success, m.result), error, complete);
			}
		}

		public class World
		{
			/// <summary>
			/// Sends portalId; the reply returns currentQuestPortal and openNewWorld as ints along
			/// with the portal, world and user world lists.
			/// </summary>
			public static void Action(PortalId portalId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("world", AjaxForm.Create("portalId", portalId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public int currentQuestPortal;
					public int openNewWorld;
					public PersonCustomModel.Param person;
					public List<QuestPortalModelAbstract.Param> questPortals;
					public List<QuestWorldModel.Param> questWorlds;
					public List<UserQuestWorldModel.Param> userQuestWorlds;
				}
			}
		}
	}
}
