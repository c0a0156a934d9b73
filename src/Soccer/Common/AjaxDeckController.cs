/*
 * Wraps the deck actions: fetching a deck, formations and card details, saving formations,
 * equipping, selling and training cards. Each Action builds its form with AjaxForm.Create, posts
 * through I.Post and passes m.result to success. The three training actions EquipBreak, LimitBreak
 * and SkillUp instead route through CallTrained, which updates the user and item caches before
 * success runs. PlayerPosition is the one request-side type, turned into text by its ToString when
 * a list of positions becomes a form field. SkillTreeActionModel and Deck.Model override Apply to
 * derive data from the reply, and the shared empty Model serves UpdateCardCheck.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// ajax/deck のAPI
	/// </summary>
	public class AjaxDeckController : AjaxController<AjaxDeckController>
	{
		protected override string GetControllerName()
		{
			return "deck";
		}

		/// <summary>
		/// 保存用の選手の位置 (idx:userId:cardId:x:y で送る)
		/// </summary>
		public class PlayerPosition
		{
			/// <summary>
			/// The fields are public and mutable. ToString reads them when AjaxForm.Create builds
			/// the form, so the values at that call are what is sent.
			/// </summary>
			public int idx;
			public int userId;
			public long cardId;
			public int x;
			public int y;

			public PlayerPosition(int idx, int userId, long cardId, int x, int y)
			{
				this.idx = idx;
				this.userId = userId;
				this.cardId = cardId;
				this.x = x;
				this.y = y;
			}

			public override string ToString()
			{
				// Joins the five fields with colons in a fixed order; for example idx 0, userId
				// 10, cardId 55, x 3, y 4 gives "0:10:55:3:4". AjaxForm.ToField reaches this
				// through Convert.ToString, and a list of positions becomes these strings joined
				// by commas.
				return string.Join(":", new string[] { idx.ToString(), userId.ToString(), cardId.ToString(), x.ToString(), y.ToString() });
			}
		}

		/// <summary>
		/// Empty reply model, named explicitly by UpdateCardCheck. Inside an action class that
		/// declares its own Model, the bare name Model means that nested one instead.
		/// </summary>
		public class Model : BaseModel
		{
			public Param result;

			[Serializable]
			public class Param : BaseParam
			{
			}
		}

		/// <summary>
		/// 選手育成(スキルツリー, 限界突破...)の結果
		/// </summary>
		public class SkillTreeActionModel : BaseModel
		{
			/// <summary>
			/// Shared by SkillTree, SkillUp, LimitBreak and EquipBreak, so each field here is one
			/// that any of those actions may fill.
			/// </summary>
			public Param result;

			[Serializable]
			public class Param : BaseParam
			{
				public Dictionary<int, ActionSkillDangleModel.Param> actionSkillDangles;
				public Dictionary<int, ActionSkillModel.Param> actionSkills;
				public CardModel.Param card;
				public List<EquipBreakModelAbstract.Param> equipBreaks;
				public Dictionary<int, LeaderSkillModel.Param> leaderSkills;
				public List<LimitBreakModel.Param> limitBreaks;
				public Dictionary<int, PassiveSkillModel.Param> passiveSkills;
				public PersonCustomModel.Param person;
				public List<SkillTreeDetailModel.Param> skillTreeDetails;
				public Dictionary<int, SkillTreeModel.Param> skillTrees;
				public Dictionary<int, TeamModel.Param> teams;
				public UserModel.Param user;
				public UserCardModel.Param userCard;
				public UserCardEquipmentModelAbstract.Param userCardEquip;
				public UserCardStatusModel.Param userCardStatusBase;
				public UserCardStatusModel.Param userCardStatusTotal;
			}

			/// <summary>
			/// 各ステップの必要アイテム(needItemsMap)を作る. エラー応答には result がない
			/// </summary>
			public override void Apply()
			{
				// When result is present, skillTreeDetails is iterated without a null check, so
				// the reply must include it.
				if (result != null)
				{
					foreach (SkillTreeDetailModel.Param detail in result.skillTreeDetails)
					{
						detail.Apply();
					}
				}
			}
		}

		/// <summary>
		/// 育成(skillUp, limitBreak, equipBreak)の応答: ユーザーは応答の user にし, アイテムは応答に個数がないので次の取得でサーバーから読み直す
		/// </summary>
		static void CallTrained(Action<SkillTreeActionModel.Param> success, SkillTreeActionModel m)
		{
			// m.result is dereferenced without a check, and CallTrained is called only from
			// success lambdas. The cache is set before success, so the callback already sees the
			// new user.
			UserModelCache.I.Set(m.result.user);
			UserItemModelCache.I.Clear();
			AjaxForm.Call(success, m.result);
		}

		public class AutoDeck
		{
			/// <summary>
			/// autoType is passed as a plain int. The reply is a full deck: formationId, the
			/// leader, corner-kick, free-kick and penalty-kick ids, plus cards, persons, userCards
			/// and both status maps keyed by long.
			/// </summary>
			public static void Action(int autoType, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("autoDeck", AjaxForm.Create("autoType", autoType), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public Dictionary<int, CardModel.Param> cards;
					public int cornerKickUserCardId;
					public int formationId;
					public int freeKickUserCardId;
					public int leaderUserCardId;
					public int penaltyKickUserCardId;
					public Dictionary<int, PersonCustomModel.Param> persons;
					public Dictionary<long, UserCardStatusModel.Param> userCardStatusesBase;
					public Dictionary<long, UserCardStatusModel.Param> userCardStatusesTotal;
					public Dictionary<long, UserCardModel.Param> userCards;
				}
			}
		}

		public class CardDetail
		{
			/// <summary>
			/// Sends both userId and userCardId. The reply bundles the card with its person, team,
			/// skills, equipment, both status values and userCommon.
			/// </summary>
			public static void Action(int userId, long userCardId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("cardDetail", AjaxForm.Create("userId", userId, "userCardId", userCardId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public ActionSkillModel.Param actionSkill;
					public bool actionSkillDangleFlg;
					public CardModel.Param card;
					public List<ActionSkillModel.Param> dangleActionSkills;
					public LeaderSkillModel.Param leaderSkill;
					public Dictionary<int, PassiveSkillModel.Param> passiveSkills;
					public PersonCustomModel.Param person;
					public TeamModel.Param team;
					public string uniformIconPath;
					public UserCardModel.Param userCard;
					public UserCardEquipmentModel.Param userCardEquip;
					public UserCardStatusModel.Param userCardStatusBase;
					public UserCardStatusModel.Param userCardStatusTotal;
					public UserCommonModel.Param userCommon;
				}
			}
		}

		public class CardEquip
		{
			/// <summary>
			/// Sends equipCardId together with userCardId. SellCard reuses this Model, so both read
			/// updateDeckInfo and the userCardEquips list.
			/// </summary>
			public static void Action(long userCardId, long equipCardId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("cardEquip", AjaxForm.Create("userCardId", userCardId, "equipCardId", equipCardId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public bool updateDeckInfo;
					public List<UserCardEquipmentModelAbstract.Param> userCardEquips;
				}
			}
		}

		public class Deck
		{
			/// <summary>
			/// helperId is sent as given; the reply's friend field is what GetHelperDetailData
			/// reads.
			/// </summary>
			public static void Action(int helperId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("deck", AjaxForm.Create("helperId", helperId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				/// <summary>
				/// 各フォーメーションの位置(positions)を作る. エラー応答には result がない
				/// </summary>
				public override void Apply()
				{
					// When result is present, formations is iterated without a null check, so the
					// reply must include it.
					if (result != null)
					{
						foreach (FormationModel.Param formation in result.formations)
						{
							formation.CreatePositions();
						}
					}
				}

				[Serializable]
				public class Param : BaseParam
				{
					public Dictionary<int, PassiveSkillModel.Param> passiveSkills;
					public Dictionary<int, ActionSkillDangleModel.Param> actionSkillDangles;
					public Dictionary<int, ActionSkillModel.Param> actionSkills;
					public Dictionary<int, CardModel.Param> cards;
					public List<FormationModel.Param> formations;
					public FriendModel.Param friend;
					public Dictionary<int, LeaderSkillModel.Param> leaderSkills;
					public Dictionary<int, PersonCustomModel.Param> persons;
					public Dictionary<int, SkillTreeModel.Param> skillTrees;
					public Dictionary<int, SupervisionOrderModel.Param> supervisionOrders;
					public Dictionary<int, TeamModel.Param> teams;
					public Dictionary<int, TownBuildingModelAbstract.Param> townBuildings;
					public string uniformIconPath;
					public UserModel.Param user;
					public List<UserCardEquipmentModelAbstract.Param> userCardEquips;
					public int userCardMax;
					public Dictionary<long, UserCardStatusModel.Param> userCardStatusesBase;
					public Dictionary<long, UserCardStatusModel.Param> userCardStatusesTotal;
					public Dictionary<long, UserCardModel.Param> userCards;
					public List<UserDeckModel.Param> userDecks;
					public List<UserTownBuildingModel.Param> userTownBuildings;

					/// <summary>
					/// 自分の選手の詳細
					/// </summary>
					public Soccer.UIScene.PlayerDetailData GetPlayerDetailData(long userCardId)
					{
						// userCards and cards use the Dictionary indexer, so both ids must be
						// present or a KeyNotFoundException is thrown. person and statuses go
						// through GetValueOrNull instead.
						UserCardModel.Param userCard = userCards[userCardId];
						CardModel.Param card = cards[userCard.CardId];
						// The card's PersonId selects the person, and userCardId keys both status
						// maps. The team and skill dictionaries are passed whole.
						return new Soccer.UIScene.PlayerDetailData(userCard, card, persons.GetValueOrNull(card.PersonId), userCardStatusesTotal.GetValueOrNull(userCardId), userCardStatusesBase.GetValueOrNull(userCardId), teams, leaderSkills, actionSkills, passiveSkills, skillTrees, actionSkillDangles);
					}

					/// <summary>
					/// 助っ人(フレンドのカード)の詳細
					/// </summary>
					public Soccer.UIScene.PlayerDetailData GetHelperDetailData()
					{
						// Fills only Id, UserId and CardId from friend; other fields keep their
						// defaults. friend must be non-null.
						UserCardModel.Param userCard = new UserCardModel.Param();
						userCard.Id = friend.UserCardId;
						userCard.UserId = friend.UserId;
						userCard.CardId = friend.card.Id;
						// friend.userCardStatusTotal fills both status arguments, which
						// GetPlayerDetailData passes as total and then base.
						return new Soccer.UIScene.PlayerDetailData(userCard, friend.card, friend.person, friend.userCardStatusTotal, friend.userCardStatusTotal, teams, leaderSkills, actionSkills, passiveSkills, skillTrees, actionSkillDangles);
					}
				}
			}
		}

		public class EquipBreak
		{
			public static void Action(long userCardId, int itemId, Action<SkillTreeActionModel.Param> success = null, Action<Error> error = null, Action<SkillTreeActionModel> complete = null)
			{
				// Goes through CallTrained, so a successful call also replaces the cached user and
				// clears the cached items before success.
				I.Post<SkillTreeActionModel>("equipBreak", AjaxForm.Create("userCardId", userCardId, "itemId", itemId), LoadingType.All, m => CallTrained(success, m), error, complete);
			}
		}

		public class FormationInfo
		{
			public static void Action(int id, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// id is sent as given. The reply describes one userDeck with its team, cards,
				// persons, enemyCardEquips and total statuses, but no base statuses.
				I.Post<Model>("formationInfo", AjaxForm.Create("id", id), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public Dictionary<int, CardModel.Param> cards;
					public List<UserCardEquipmentModelAbstract.Param> enemyCardEquips;
					public Dictionary<int, PersonCustomModel.Param> persons;
					public TeamModel.Param team;
					public string uniformIconPath;
					public Dictionary<long, UserCardStatusModel.Param> userCardStatusesTotal;
					public Dictionary<long, UserCardModel.Param> userCards;
					public UserDeckModel.Param userDeck;
				}
			}
		}

		public class LimitBreak
		{
			public static void Action(long userCardId, int itemId, Action<SkillTreeActionModel.Param> success = null, Action<Error> error = null, Action<SkillTreeActionModel> complete = null)
			{
				// Same path as EquipBreak: CallTrained updates the caches before success.
				I.Post<SkillTreeActionModel>("limitBreak", AjaxForm.Create("userCardId", userCardId, "itemId", itemId), LoadingType.All, m => CallTrained(success, m), error, complete);
			}
		}

		public class SellCard
		{
			/// <summary>
			/// Every id in sellTargetList is joined into one comma-separated field; for example,
			/// ids 5 and 8 give "5,8". An empty list sends an empty field, while a null list sends
			/// none. The reply reuses CardEquip.Model.
			/// </summary>
			public static void Action(List<long> sellTargetList, Action<CardEquip.Model.Param> success = null, Action<Error> error = null, Action<CardEquip.Model> complete = null)
			{
				I.Post<CardEquip.Model>("sellCard", AjaxForm.Create("sellTargetList", sellTargetList), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}

		public class SetMainDeck
		{
			public static void Action(long userDeckId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("setMainDeck", AjaxForm.Create("userDeckId", userDeckId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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

		public class SkillTree
		{
			public static void Action(long userCardId, Action<SkillTreeActionModel.Param> success = null, Action<Error> error = null, Action<SkillTreeActionModel> complete = null)
			{
				// Unlike the three training actions, this fetch uses AjaxForm.Call directly, so it
				// leaves the user and item caches untouched.
				I.Post<SkillTreeActionModel>("skillTree", AjaxForm.Create("userCardId", userCardId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}

		public class SkillUp
		{
			public static void Action(long userCardId, int parameterType, int toLevel, bool useDiamond, Action<SkillTreeActionModel.Param> success = null, Action<Error> error = null, Action<SkillTreeActionModel> complete = null)
			{
				// useDiamond is sent as "1" or "0", and toLevel as a plain int. success runs after
				// CallTrained has stored the reply's user.
				I.Post<SkillTreeActionModel>("skillUp", AjaxForm.Create("userCardId", userCardId, "parameterType", parameterType, "toLevel", toLevel, "useDiamond", useDiamond), LoadingType.All, m => CallTrained(success, m), error, complete);
			}
		}

		public class UpdateCardCheck
		{
			public static void Action(long userCardId, Action<AjaxDeckController.Model.Param> success = null, Action<Error> error = null, Action<AjaxDeckController.Model> complete = null)
			{
				// Reads the reply into the empty shared Model, so success gets no data back.
				I.Post<AjaxDeckController.Model>("updateCardCheck", AjaxForm.Create("userCardId", userCardId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}

		public class UpdateCardFavorite
		{
			public static void Action(long userCardId, bool isFavorite, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// isFavorite goes out as "1" or "0".
				I.Post<Model>("updateCardFavorite", AjaxForm.Create("userCardId", userCardId, "isFavorite", isFavorite), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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

		public class UpdateFormation
		{
			public static void Action(long userDeckId, int formationId, List<AjaxDeckController.PlayerPosition> playerPositionList, Soccer.UIScene.ExtUserCardId leaderUserCardId, Soccer.UIScene.ExtUserCardId cornerKickUserCardId, Soccer.UIScene.ExtUserCardId freeKickUserCardId, Soccer.UIScene.ExtUserCardId penaltyKickUserCardId, int offenseDeffense, int offenseLR, int offenseStyle, int defenseStyle, int defenseLine, int supervisionOrder1, int supervisionOrder2, int supervisionOrder3, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// Each ExtUserCardId is sent through its toExtString. playerPositionList becomes
				// one field of colon-joined positions separated by commas, for example
				// "0:10:55:3:4,1:10:56:2:6" for two players. The tactic and order values are plain
				// ints. The string keys, not the parameter names, are what the form carries.
				I.Post<Model>("updateFormation", AjaxForm.Create("userDeckId", userDeckId, "formationId", formationId, "playerPositionList", playerPositionList, "leaderUserCardId", leaderUserCardId, "cornerKickUserCardId", cornerKickUserCardId, "freeKickUserCardId", freeKickUserCardId, "penaltyKickUserCardId", penaltyKickUserCardId, "offenseDeffense", offenseDeffense, "offenseLR", offenseLR, "offenseStyle", offenseStyle, "defenseStyle", defenseStyle, "defenseLine", defenseLine, "supervisionOrder1", supervisionOrder1, "supervisionOrder2", supervisionOrder2, "supervisionOrder3", supervisionOrder3), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public UserDeckModel.Param userDeck;
				}
			}
		}

		public class UpdateFormations
		{
			public static void Action(List<long> userDeckIdList, List<int> formationIdList, List<List<PlayerPosition>> positionsPerPlayerList, List<Soccer.UIScene.ExtUserCardId> leaderUserCardIdList, List<Soccer.UIScene.ExtUserCardId> cornerKickUserCardIdList, List<Soccer.UIScene.ExtUserCardId> freeKickUserCardIdList, List<Soccer.UIScene.ExtUserCardId> penaltyKickUserCardIdList, List<int> tacticsOffenseDeffenseList, List<int> tacticsOffenseLRList, List<int> tacticsOffenseStyleList, List<int> tacticsDefenseStyleList, List<int> tacticsDefenseLineList, List<int> svOrderIdList0, List<int> svOrderIdList1, List<int> svOrderIdList2, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// Each list becomes its own comma-joined field, so entries of different lists
				// relate only by index; keep all lists in the same order and length.
				// positionsPerPlayerList is a list of lists, and ToField joins both the inner and
				// the outer level with the same comma.
				I.Post<Model>("updateFormations", AjaxForm.Create("userDeckIdList", userDeckIdList, "formationIdList", formationIdList, "positionsPerPlayerList", positionsPerPlayerList, "leaderUserCardIdList", leaderUserCardIdList, "cornerKickUserCardIdList", cornerKickUserCardIdList, "freeKickUserCardIdList", freeKickUserCardIdList, "penaltyKickUserCardIdList", penaltyKickUserCardIdList, "tacticsOffenseDeffenseList", tacticsOffenseDeffenseList, "tacticsOffenseLRList", tacticsOffenseLRList, "tacticsOffenseStyleList", tacticsOffenseStyleList, "tacticsDefenseStyleList", tacticsDefenseStyleList, "tacticsDefenseLineList", tacticsDefenseLineList, "svOrderIdList0", svOrderIdList0, "svOrderIdList1", svOrderIdList1, "svOrderIdList2", svOrderIdList2), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public List<UserDeckModel.Param> userDecks;
				}
			}
		}

		public class UpdateStadium
		{
			public static void Action(long userTownBuildingId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// Sends only the building id; the reply Param is empty.
				I.Post<Model>("updateStadium", AjaxForm.Create("userTownBuildingId", userTownBuildingId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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
	}
}
