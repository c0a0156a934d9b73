/*
 * Client wrappers for the town endpoints. Each nested Action packs its arguments into a form,
 * posts the named action with LoadingType.All, and passes the decoded result to success through
 * AjaxForm.Call. Several actions reuse another class's Model: Carpenter and GetTapItemObject use
 * BulkMoney.Model, Move and StadiumName use Cancel.Model, and PickUp uses Keep.Model, so editing
 * one of those Param classes changes what all of their callers receive. Build, Complete, Info,
 * InfoFriendTown, Keep and LevelUp each return townParams together with maxCardNum, maxFollowNum
 * and maxTownMoney.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// ajax/town のAPI
	/// </summary>
	public class AjaxTownController : AjaxController<AjaxTownController>
	{
		/// <summary>
		/// Supplies "town" to the AjaxController base, matching the ajax/town name in the class
		/// summary.
		/// </summary>
		protected override string GetControllerName()
		{
			return "town";
		}

		public class Balloon
		{
			/// <summary>
			/// isGender is sent as an int while isLeagueRankUp is a bool, together with teamId and
			/// id; the reply holds one townBalloon.
			/// </summary>
			public static void Action(int teamId, int id, int isGender, bool isLeagueRankUp, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("balloon", AjaxForm.Create("teamId", teamId, "id", id, "isGender", isGender, "isLeagueRankUp", isLeagueRankUp), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public TownBalloonModel.Param townBalloon;
				}
			}
		}

		public class Build
		{
			/// <summary>
			/// Sends the long building id with its x and z position as floats, plus useGold and a
			/// gold amount. Complete and LevelUp send the same useGold and gold pair.
			/// </summary>
			public static void Action(long buildingId, float x, float z, bool useGold, int gold, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("build", AjaxForm.Create("buildingId", buildingId, "x", x, "z", z, "useGold", useGold, "gold", gold), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public int maxCardNum;
					public int maxFollowNum;
					public int maxTownMoney;
					/// <summary>
					/// A list of float lists. The same shape comes back from Combination, Complete,
					/// Info, InfoFriendTown, Keep and LevelUp.
					/// </summary>
					public List<List<float>> townParams;
					public List<UserItemModel.Param> updatedUserItems;
					public UserModel.Param user;
					public UserTownBuildingModel.Param userTownBuilding;
				}
			}
		}

		public class BulkMoney
		{
			/// <summary>
			/// Sends a list of long user ids as coinReqSendUids. Its reply holds only the updated
			/// user and is also the reply type of Carpenter and GetTapItemObject.
			/// </summary>
			public static void Action(List<long> coinReqSendUids, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("bulkMoney", AjaxForm.Create("coinReqSendUids", coinReqSendUids), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public UserModel.Param user;
				}
			}
		}

		public class Cancel
		{
			/// <summary>
			/// Sends an int id, whereas Move and StadiumName, which decode into this same Model,
			/// send a long id.
			/// </summary>
			public static void Action(int id, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("cancel", AjaxForm.Create("id", id), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					/// <summary>
					/// The single updated building that Cancel, Move and StadiumName all return.
					/// </summary>
					public UserTownBuildingModel.Param userTownBuilding;
				}
			}
		}

		public class Carpenter
		{
			/// <summary>
			/// Declares no Model: decodes into BulkMoney.Model, so success gets a Param holding
			/// only user.
			/// </summary>
			public static void Action(int gold, int carpenterNum, Action<BulkMoney.Model.Param> success = null, Action<Error> error = null, Action<BulkMoney.Model> complete = null)
			{
				I.Post<BulkMoney.Model>("carpenter", AjaxForm.Create("gold", gold, "carpenterNum", carpenterNum), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}

		public class ChangeHome
		{
			/// <summary>
			/// Sends an int id; the reply is the selected home.
			/// </summary>
			public static void Action(int id, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("changeHome", AjaxForm.Create("id", id), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public HomeModel.Param home;
				}
			}
		}

		public class Combination
		{
			/// <summary>
			/// Sends the combination id and a list of long building ids. The reply returns the
			/// combined building, the combination list, townParams and a userTownBuildings list,
			/// but no card, follow or money caps.
			/// </summary>
			public static void Action(int combinationId, List<long> userTownBuildingIds, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("combination", AjaxForm.Create("combinationId", combinationId, "userTownBuildingIds", userTownBuildingIds), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public UserTownBuildingModel.Param combinationUserTownBuilding;
					public List<TownBuildingCombinationModel.Param> townBuildingCombinations;
					public List<List<float>> townParams;
					public List<UserTownBuildingModel.Param> userTownBuildings;
				}
			}
		}

		public class Complete
		{
			/// <summary>
			/// Takes a long userTownBuildingId with useGold and gold. The reply adds townVacants,
			/// which LevelUp does not return.
			/// </summary>
			public static void Action(long userTownBuildingId, bool useGold, int gold, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("complete", AjaxForm.Create("userTownBuildingId", userTownBuildingId, "useGold", useGold, "gold", gold), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public int maxCardNum;
					public int maxFollowNum;
					public int maxTownMoney;
					public List<TownBuildingCombinationModel.Param> townBuildingCombinations;
					public List<List<float>> townParams;
					public List<TownVacantModel.Param> townVacants;
					public UserModel.Param user;
					public UserTownBuildingModel.Param userTownBuilding;
				}
			}
		}

		public class GetTapItemObject
		{
			/// <summary>
			/// Posts the same action name as the quest controller's GetTapItemObject, but under
			/// this controller and decoded into BulkMoney.Model, so success sees a user rather than
			/// an empty Param.
			/// </summary>
			public static void Action(long id, Action<BulkMoney.Model.Param> success = null, Action<Error> error = null, Action<BulkMoney.Model> complete = null)
			{
				I.Post<BulkMoney.Model>("getTapItemObject", AjaxForm.Create("id", id), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}

		public class Info
		{
			/// <summary>
			/// Posts an empty form and gets the broadest reply in this class: homes, items,
			/// persons, tap items, team, navigations, vacants, buildings, banners and league news
			/// in one call.
			/// </summary>
			public static void Action(Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("info", AjaxForm.Create(), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public List<BannerModel.Param> banners;
					public List<HomeModel.Param> homes;
					public List<ItemModel.Param> items;
					public int leaderPersonId;
					public int maxCardNum;
					public int maxFollowNum;
					public int maxTownMoney;
					public List<PersonCustomModel.Param> persons;
					public List<TapItemObjectModel.Param> tapItemObjects;
					public TeamModel.Param team;
					public List<TownBuildingCombinationModel.Param> townBuildingCombinations;
					public List<string> townEmotionLeagueNews;
					public int townEmotionLeagueRank;
					public List<TownNavigationModel.Param> townNavigations;
					public List<List<float>> townParams;
					public List<TownVacantModel.Param> townVacants;
					public UserModel.Param user;
					public List<UserItemModel.Param> userItems;
					public List<UserTapItemObjectModel.Param> userTapItemObjects;
					public List<UserTownBuildingModel.Param> userTownBuildings;
				}
			}
		}

		public class InfoFriendTown
		{
			/// <summary>
			/// Sends friendTownUserId. The reply carries both targetUser and user, plus an isMutual
			/// flag and statusTotalValue.
			/// </summary>
			public static void Action(long friendTownUserId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("infoFriendTown", AjaxForm.Create("friendTownUserId", friendTownUserId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public List<HomeModel.Param> homes;
					public bool isMutual;
					public int maxCardNum;
					public int maxFollowNum;
					public int maxTownMoney;
					public List<PersonCustomModel.Param> persons;
					public int statusTotalValue;
					public UserModel.Param targetUser;
					public TeamModel.Param team;
					public List<TownNavigationModel.Param> townNavigations;
					public List<List<float>> townParams;
					public List<TownVacantModel.Param> townVacants;
					public UserModel.Param user;
					public List<UserTownBuildingModel.Param> userTownBuildings;
				}
			}
		}

		public class Keep
		{
			/// <summary>
			/// Sends a long id. Keep.Model is also PickUp's reply, so both return the caps,
			/// townParams and one userTownBuilding.
			/// </summary>
			public static void Action(long id, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("keep", AjaxForm.Create("id", id), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public int maxCardNum;
					public int maxFollowNum;
					public int maxTownMoney;
					public List<List<float>> townParams;
					public UserTownBuildingModel.Param userTownBuilding;
				}
			}
		}

		public class LevelUp
		{
			/// <summary>
			/// Same arguments as Complete. The reply adds updatedUserItems and drops townVacants.
			/// </summary>
			public static void Action(long userTownBuildingId, bool useGold, int gold, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("levelUp", AjaxForm.Create("userTownBuildingId", userTownBuildingId, "useGold", useGold, "gold", gold), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public int maxCardNum;
					public int maxFollowNum;
					public int maxTownMoney;
					public List<TownBuildingCombinationModel.Param> townBuildingCombinations;
					public List<List<float>> townParams;
					public List<UserItemModel.Param> updatedUserItems;
					public UserModel.Param user;
					public UserTownBuildingModel.Param userTownBuilding;
				}
			}
		}

		/// <summary>
		/// Declares only a response type and no Action. Its Param carries the town master lists
		/// (buildables, categories, building levels, buildings, town levels and model loads) with a
		/// few int limits.
		/// </summary>
		public class Master
		{

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public int cap3;
					public int cap4;
					public int cap5;
					public int carpenterNumMax;
					public int completeCrystalPerSecond;
					public List<TownBuildableModel.Param> townBuildables;
					public List<TownBuildingCategoryModel.Param> townBuildingCategories;
					public List<TownBuildingLevelModel.Param> townBuildingLevels;
					public List<TownBuildingModel.Param> townBuildings;
					public List<TownLevelModel.Param> townLevels;
					public List<TownModelLoadModel.Param> townModelLoads;
				}
			}
		}

		public class Move
		{
			/// <summary>
			/// Sends the id with new x and z floats and decodes into Cancel.Model, so the reply is
			/// the one moved building.
			/// </summary>
			public static void Action(long id, float x, float z, Action<Cancel.Model.Param> success = null, Action<Error> error = null, Action<Cancel.Model> complete = null)
			{
				I.Post<Cancel.Model>("move", AjaxForm.Create("id", id, "x", x, "z", z), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}

		public class PickUp
		{
			/// <summary>
			/// Same arguments as Move, but decodes into Keep.Model, so the reply also carries the
			/// caps and townParams.
			/// </summary>
			public static void Action(long id, float x, float z, Action<Keep.Model.Param> success = null, Action<Error> error = null, Action<Keep.Model> complete = null)
			{
				I.Post<Keep.Model>("pickUp", AjaxForm.Create("id", id, "x", x, "z", z), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}

		public class RemoveNewMark
		{
			/// <summary>
			/// Sends a list of long ids as newResetIdList; the Param declares no fields of its own.
			/// </summary>
			public static void Action(List<long> newResetIdList, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("removeNewMark", AjaxForm.Create("newResetIdList", newResetIdList), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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

		public class StadiumName
		{
			/// <summary>
			/// Sends the id and a name string and decodes into Cancel.Model, returning the renamed
			/// building.
			/// </summary>
			public static void Action(long id, string name, Action<Cancel.Model.Param> success = null, Action<Error> error = null, Action<Cancel.Model> complete = null)
			{
				I.Post<Cancel.Model>("stadiumName", AjaxForm.Create("id", id, "name", name), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}
	}
}
