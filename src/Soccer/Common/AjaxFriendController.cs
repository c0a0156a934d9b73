/*
 * Wraps the friend actions: following and removing, paged follow, follower and search lists,
 * friend match setup and results, and retry checks. Every Action posts an AjaxForm.Create form
 * through I.Post and hands m.result to success via AjaxForm.Call. The exception is MatchStart,
 * which goes through AjaxForm.CallMatch so the match reply is stored in SceneData before success
 * runs. Several list and history actions share one reply model, so the fields of FollowList.Model
 * and MatchHistory.Model must suit every action that names them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// ajax/friend のAPI
	/// </summary>
	public class AjaxFriendController : AjaxController<AjaxFriendController>
	{
		protected override string GetControllerName()
		{
			return "friend";
		}

		public class CheckRetry
		{
			public static void Action(Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// Takes no arguments. The reply gives canRetry and a message.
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

		public class Follow
		{
			public static void Action(int userId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// Sends only userId. The reply Param is empty, so success only signals completion.
				I.Post<Model>("follow", AjaxForm.Create("userId", userId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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

		public class FollowList
		{
			public static void Action(int page, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// page is sent as given. This Model is also the reply of FollowerList and the
				// three search actions.
				I.Post<Model>("followList", AjaxForm.Create("page", page), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public List<FriendModel.Param> friends;
				}
			}
		}

		public class FollowerList
		{
			public static void Action(int page, Action<FollowList.Model.Param> success = null, Action<Error> error = null, Action<FollowList.Model> complete = null)
			{
				I.Post<FollowList.Model>("followerList", AjaxForm.Create("page", page), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}

		public class Info
		{
			public static void Action(Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// Posts an empty form. The reply gives the follow and follower counts, their
				// maxima and listNumPerPage.
				I.Post<Model>("info", AjaxForm.Create(), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public int followCount;
					public int followMax;
					public int followerCount;
					public int followerMax;
					public int listNumPerPage;
				}
			}
		}

		public class MatchClear
		{
			public static void Action(string result, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// result is a string sent as is. MatchRetire and Retry post the same single field
				// to their own actions.
				I.Post<Model>("matchClear", AjaxForm.Create("result", result), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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

		public class MatchEnableList
		{
			public static void Action(int currentPage, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// Paged by currentPage rather than page. The reply lists friends and matchTotals
				// and adds a paging block.
				I.Post<Model>("matchEnableList", AjaxForm.Create("currentPage", currentPage), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public List<FriendModel.Param> friends;
					public List<UserFriendMatchTotalModelAbstract.Param> matchTotals;
					public PagingModel.Param paging;
				}
			}
		}

		public class MatchHistory
		{
			public static void Action(int currentPage, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// MatchedHistory reuses this Model, so both give friends and histories lists.
				I.Post<Model>("matchHistory", AjaxForm.Create("currentPage", currentPage), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public List<FriendModel.Param> friends;
					public List<UserFriendMatchHistoryModelAbstract.Param> histories;
				}
			}
		}

		public class MatchInfo
		{
			public static void Action(int userId, bool isRetry, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// isRetry is sent as "1" or "0". The reply describes the enemy deck, its
				// equipment, its uniform icon, the enemy user and the stadium.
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
					public string enemyUniformIconPath;
					public UserModel.Param enemyUser;
					public int stadiumId;
					public int stadiumModelId;
					public string stadiumNameEnemy;
				}
			}
		}

		public class MatchRetire
		{
			public static void Action(string result, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("matchRetire", AjaxForm.Create("result", result), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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

		public class MatchStart
		{
			public static void Action(int userId, bool isRetry, bool isBoost, long userDeckId, int formationId, List<AjaxDeckController.PlayerPosition> playerPositionList, Soccer.UIScene.ExtUserCardId leaderUserCardId, Soccer.UIScene.ExtUserCardId cornerKickUserCardId, Soccer.UIScene.ExtUserCardId freeKickUserCardId, Soccer.UIScene.ExtUserCardId penaltyKickUserCardId, Action<GameMatchModel.Param> success = null, Action<Error> error = null, Action<GameMatchModel> complete = null)
			{
				// Sends a deck setup like UpdateFormation but without tactics or orders, with
				// isRetry and isBoost as "1" or "0". The reply is a GameMatchModel, and CallMatch
				// puts m.result into SceneData before calling success, so the stored match is set
				// even when success is null.
				I.Post<GameMatchModel>("matchStart", AjaxForm.Create("userId", userId, "isRetry", isRetry, "isBoost", isBoost, "userDeckId", userDeckId, "formationId", formationId, "playerPositionList", playerPositionList, "leaderUserCardId", leaderUserCardId, "cornerKickUserCardId", cornerKickUserCardId, "freeKickUserCardId", freeKickUserCardId, "penaltyKickUserCardId", penaltyKickUserCardId), LoadingType.All, m => AjaxForm.CallMatch(success, m.result), error, complete);
			}
		}

		public class MatchedHistory
		{
			public static void Action(int currentPage, Action<MatchHistory.Model.Param> success = null, Action<Error> error = null, Action<MatchHistory.Model> complete = null)
			{
				// Posts to matchedHistory with the same currentPage field and reply model as
				// MatchHistory.
				I.Post<MatchHistory.Model>("matchedHistory", AjaxForm.Create("currentPage", currentPage), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}

		public class RemoveFollower
		{
			public static void Action(int userId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// Sends only userId; the reply Param is empty.
				I.Post<Model>("removeFollower", AjaxForm.Create("userId", userId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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
				// Sends a lone result string. The reply is empty, so success only signals
				// completion.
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

		public class SearchByLevel
		{
			public static void Action(int page, Action<FollowList.Model.Param> success = null, Action<Error> error = null, Action<FollowList.Model> complete = null)
			{
				// Sends only page, with no level value. The reply uses FollowList.Model.
				I.Post<FollowList.Model>("searchByLevel", AjaxForm.Create("page", page), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}

		public class SearchByName
		{
			public static void Action(string targetName, int page, Action<FollowList.Model.Param> success = null, Action<Error> error = null, Action<FollowList.Model> complete = null)
			{
				// A null targetName is omitted from the form, leaving only page.
				I.Post<FollowList.Model>("searchByName", AjaxForm.Create("targetName", targetName, "page", page), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}

		public class SearchByUserName
		{
			public static void Action(string targetName, int page, Action<FollowList.Model.Param> success = null, Action<Error> error = null, Action<FollowList.Model> complete = null)
			{
				// Same fields and reply as SearchByName, posted to searchByUserName.
				I.Post<FollowList.Model>("searchByUserName", AjaxForm.Create("targetName", targetName, "page", page), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}

		public class UnFollow
		{
			public static void Action(int userId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// The reply Param is empty, so success only signals completion.
				I.Post<Model>("unFollow", AjaxForm.Create("userId", userId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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
