/*
 * Exercises the game's request path end to end against a GameServer started once for the class and
 * shared by every test. The constructor points SOCCER_SERVER at that server and the persistent
 * data path at a fresh temp folder. It also resets EngineLoop and builds the DataManager,
 * NetworkManager and ApplicationManager components that the calls reach through Singleton. Replies
 * arrive only as frames run, so Wait and Call pump EngineLoop.Frame until a callback has fired.
 * Tests that break replies set the server's Override properties, and Dispose clears them so later
 * tests get unaltered replies.
 */
using System;
using System.IO;
using System.Threading;
using Soccer.Common;
using UnityEngine;
using Xunit;

namespace Soccer.Tests
{
	/// <summary>
	/// The game's requests (AjaxController -> NetworkManager -> BestHTTP stand-in) against the server stand-in.
	/// </summary>
	[Collection("EngineLoop")]
	public class NetworkTests : IDisposable
	{
		/// <summary>
		/// Static, so a single server answers every test of the class, and each constructor reads
		/// its Url.
		/// </summary>
		private static readonly GameServer.Instance s_Server = GameServer.Server.Start(0);

		public NetworkTests()
		{
			Environment.SetEnvironmentVariable("SOCCER_SERVER", s_Server.Url);
			// A new GUID-named folder per test keeps files written under the persistent data path
			// from carrying over between tests.
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "soccer-net-tests-" + Guid.NewGuid().ToString("N")));
			EngineLoop.Reset();
			GameObject managers = new GameObject("Managers");
			managers.AddComponent<DataManager>();
			managers.AddComponent<NetworkManager>();
			managers.AddComponent<ApplicationManager>();
		}

		public void Dispose()
		{
			// The server is static and shared, so an override left set here would alter the
			// replies seen by the next test of the class.
			s_Server.OverrideJson = null;
			s_Server.OverrideBody = null;
			s_Server.OverrideSignature = null;
			EngineLoop.Reset();
		}

		/// <summary>
		/// Runs frames until the reply has come (or 10 s).
		/// </summary>
		private static T Wait<T>(Func<T> result) where T : class
		{
			// 2000 rounds of one frame plus a 5 ms sleep bound the wait near 10 s. The loop ends
			// as soon as result is non-null, and the last call still returns null if no reply
			// came.
			for (int i = 0; i < 2000 && result() == null; i++)
			{
				EngineLoop.Frame();
				Thread.Sleep(5);
			}
			return result();
		}

		private static K Call<K>(Action<Action<K>, Action<Error>> send) where K : class
		{
			K reply = null;
			Error error = null;
			// Success and failure each store into their own local, and Wait stops on whichever
			// arrives first.
			send(r => reply = r, e => error = e);
			// The cast to object lets ?? join two unrelated class types into the single value Wait
			// checks.
			Wait(() => (object)reply ?? error);
			// Asserting on error first makes a failed request report its Error rather than surface
			// later as a bare null reply.
			Assert.Null(error);
			return reply;
		}

		[Fact]
		public void BootReachesInitialDataFromServer()
		{
			AjaxTopController.Top.Model.Param top = null;
			// InitApp's callback fills top, and Wait pumps frames until it has done so.
			Singleton<ApplicationManager>.I.InitApp(result => top = result);

			Assert.NotNull(Wait(() => top));
			Assert.True(Singleton<DataManager>.I.IsExistsStartData);
			Assert.Equal(1, Singleton<DataManager>.I.VersionId);
			// the cookie of the reply is kept as the account token
			Assert.Contains(NetworkManager.TOKEN_KEY + "=", Singleton<DataManager>.I.Account.Token);
		}

		[Fact]
		public void EachJobsActionIsAnsweredAndParsed()
		{
			// Call has already asserted that no Error arrived, so each NotNull also shows that the
			// reply came back as its Param type.
			Assert.NotNull(Call<AjaxUserController.My.Model.Param>((ok, ng) => AjaxUserController.My.Action(ok, ng)));
			Assert.NotNull(Call<AjaxQuestController.Area.Model.Param>((ok, ng) => AjaxQuestController.Area.Action(1, 0L, ok, ng)));
			Assert.NotNull(Call<AjaxDeckController.Deck.Model.Param>((ok, ng) => AjaxDeckController.Deck.Action(-1, ok, ng)));
			Assert.NotNull(Call<AjaxTownController.Info.Model.Param>((ok, ng) => AjaxTownController.Info.Action(ok, ng)));
			Assert.NotNull(Call<AjaxGachaController.CardGachaCabinetList.Model.Param>((ok, ng) => AjaxGachaController.CardGachaCabinetList.Action(ok, ng)));
			Assert.NotNull(Call<AjaxLeagueController.Top.Model.Param>((ok, ng) => AjaxLeagueController.Top.Action(ok, ng)));
			Assert.NotNull(Call<AjaxRouletteController.GetList.Model.Param>((ok, ng) => AjaxRouletteController.GetList.Action(1, ok, ng)));
			Assert.NotNull(Call<AjaxTutorialController.RegisterTop.Model.Param>((ok, ng) => AjaxTutorialController.RegisterTop.Action(2016, ok, ng)));
			Assert.NotNull(Call<AjaxFriendController.Info.Model.Param>((ok, ng) => AjaxFriendController.Info.Action(ok, ng)));
			// a clear's reply gives the result screen its result
			Assert.NotNull(Call<AjaxQuestController.Clear.Model.Param>((ok, ng) => AjaxQuestController.Clear.Action("{}", 0L, ok, ng)));
			Assert.NotNull(Singleton<DataManager>.I.SceneData.QuestResultData);
			// a match start carries the teams that the match reads
			GameMatchModel.Param match = Call<GameMatchModel.Param>((ok, ng) => AjaxTutorialController.PuniconMatch.Action(1, ok, ng));
			Assert.NotNull(match.matchInfo.playerTeamInfo);
			Assert.NotNull(match.matchInfo.enemyTeamInfo);
		}

		[Fact]
		public void RegisteredAccountIsAnsweredUnderItsOwnKey()
		{
			// the registration's own flow: user/create, then its first tutorial step saved (as TutorialProgress.SetProgress sends it)
			Call<AjaxUserController.My.Model.Param>((ok, ng) => AjaxUserController.Create.Action(2016, "Club", "Player", 1, 1, 1, ok, ng));
			Assert.True(Singleton<DataManager>.I.Account.IsRegistered());
			// After Create the account's hash differs from Cipher.DEFAULT_NETWORKHASH, so the
			// tutorial save below goes out under the account's own key.
			Assert.NotEqual(Cipher.DEFAULT_NETWORKHASH, Singleton<DataManager>.I.Account.UserHash);

			int step = Soccer.UI.Tutorial.TutorialProgress.Event.CHECK_REGIST_SUCCESS;
			AjaxTutorialController.Clear.Model.Param saved = Call<AjaxTutorialController.Clear.Model.Param>((ok, ng) => AjaxTutorialController.Clear.Action(step, ok, ng));

			// The step returned in the saved user must equal the one sent.
			Assert.Equal(step, saved.user.tutorial.BaseTutorialNumber);
		}

		[Theory]
		[InlineData("signature", Soccer.Network.Error.InvalidSignature)]
		[InlineData("body", Soccer.Network.Error.DecryptFailedByDefaultKey)]
		[InlineData("empty", Soccer.Network.Error.EmptyRecord)]
		public void BrokenRepliesReachTheCallerWithTheirCode(string broken, Soccer.Network.Error code)
		{
			// Each case breaks one layer of the reply: a signature made over a different message,
			// a five-byte Base64 body, or JSON whose result is an empty array.
			switch (broken)
			{
			case "signature":
				s_Server.OverrideSignature = GameServer.Server.Sign("another message");
				break;
			case "body":
				s_Server.OverrideBody = Convert.ToBase64String(new byte[5]);
				break;
			case "empty":
				s_Server.OverrideJson = json => "{\"error\": {\"code\": 0, \"message\": \"\"},\"result\":[]}";
				break;
			}
			Error error = null;
			bool succeeded = false;
			// SimplePost calls the "top" action with an empty form, so only the overridden reply
			// decides the outcome.
			AjaxTopController.I.SimplePost<AjaxTopController.Top.Model>("top", new WWWForm(), m => succeeded = true, e => error = e);

			Assert.NotNull(Wait(() => error));
			Assert.False(succeeded);
			// The Error must carry the code for the broken layer, and the success callback must
			// not have run.
			Assert.Equal(code, error.Code);
		}

		[Fact]
		public void ColumnNamesBecomeTheParamsShortNames()
		{
			// The dictionary key "3" becomes the int key 3 of model.teams.
			TeamsModel model = JSONSerializer.Deserialize<TeamsModel>("{\"teams\": {\"3\": {\"id\": 3, \"name\": \"Club\", \"mark2\": \"m\", \"cheerGirlModelId2\": 7, \"omitName\": null}}}");

			TeamModel.Param team = model.teams[3];
			Assert.Equal(3, team.Id);
			// Each JSON column lands on its Param member: name on n, mark2 on Mark2,
			// cheerGirlModelId2 on cgmi3, and omitName on on, which stays null.
			Assert.Equal("Club", team.n);
			Assert.Equal("m", team.Mark2);
			Assert.Equal(7, team.cgmi3);
			Assert.Null(team.on);
		}
	}
}
