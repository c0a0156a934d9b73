/*
 * Tests that drive the account login and the team's deck, formation, equip and training flows
 * through the game's own dialogs, after booting the program against a game server started once per
 * class. Each test gets a new instance, so the constructor boots afresh with a new persistent data
 * folder, and Dispose clears the server's reply rewrite and the caches and resets the engine loop.
 * Tests rewrite server replies through OverrideJson, then pump frames with RunUntil until a
 * condition holds. The helpers build the child objects a dialog looks up by path and fill private
 * fields by reflection before its Awake runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading;
using Soccer.Common;
using Soccer.UI.Dialog;
using Soccer.UIScene;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Soccer.Tests
{
	/// <summary>
	/// The account login (a transfer to this device) and the team's formation edit, through the game's own dialogs
	/// on the scene Common that the player builds; the dialogs' prefabs are editor assets, so the test builds the
	/// objects a dialog finds in its prefab.
	/// </summary>
	[Collection("EngineLoop")]
	public class AccountTeamTests : IDisposable
	{
		/// <summary>
		/// Static, so every test of the class shares this one server; its OverrideJson is shared
		/// state too, which is why Dispose clears it.
		/// </summary>
		private static readonly GameServer.Instance s_Server = GameServer.Server.Start(0);

		public AccountTeamTests()
		{
			// Both variables are set before Program.Boot; the data folder gets a new Guid each
			// time, so no saved account carries over and the login test can expect an empty
			// UserHash.
			Environment.SetEnvironmentVariable("SOCCER_SERVER", s_Server.Url);
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "soccer-account-tests-" + Guid.NewGuid().ToString("N")));
			ModelCache.ClearAll();
			Program.Boot();
			// the start settles in the title (its placeholder), the boot's top/top answered
			RunUntil(() => false, 120);
		}

		public void Dispose()
		{
			// Without this, a reply rewrite set by one test would still answer the next test's
			// requests.
			s_Server.OverrideJson = null;
			ModelCache.ClearAll();
			EngineLoop.Reset();
		}

		/// <summary>
		/// Checks done before each frame and stops at whichever comes first, done or maxFrames; it
		/// never fails on its own, so the asserts after it catch a timeout. The 1 ms sleep gives
		/// the server's replies time to arrive between frames.
		/// </summary>
		private static void RunUntil(Func<bool> done, int maxFrames = 2000)
		{
			for (int i = 0; i < maxFrames && !done(); i++)
			{
				EngineLoop.Frame();
				Thread.Sleep(1);
			}
		}

		/// <summary>
		/// Walks the path one name at a time, reusing a child of that name or creating it, so paths
		/// with a shared prefix share parents: "Contents/DeckSelectMenu/ButtonBack" and
		/// "Contents/DeckSelectMenu/Swipe" end under the same DeckSelectMenu.
		/// </summary>
		private static GameObject Obj(GameObject parent, string path)
		{
			Transform t = parent.transform;
			foreach (string name in path.Split('/'))
			{
				Transform c = t.FindChild(name);
				if (c == null)
				{
					c = new GameObject(name).transform;
					c.SetParent(t, false);
				}
				t = c;
			}
			return t.gameObject;
		}

		/// <summary>
		/// Calling this twice on one path adds a second component to the same object, as
		/// mDeckUpValue gets a RectTransform and then a Text.
		/// </summary>
		private static T Add<T>(GameObject parent, string path) where T : Component
		{
			return Obj(parent, path).AddComponent<T>();
		}

		private static string DialogMessage()
		{
			// Reads the private Message Text of the shared UI_Dialog by reflection, since the test
			// has no other way to see what the dialog says.
			return ((Text)typeof(UI_Dialog).GetField("Message", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(UIManager.I.UIDialog)).text;
		}

		private static UI_LoginAccountDialog LoginWith(string mail, string password)
		{
			// Fills the form and submits as the player would; the dialog is returned so a test can
			// check its request lock or whether it was destroyed.
			var dialog = new GameObject("UI_LoginAccountDialog").AddComponent<UI_LoginAccountDialog>();
			dialog.OnEnterMailAddress(mail);
			dialog.OnEnterPassword(password);
			dialog.OnSubmitButton();
			return dialog;
		}

		[Fact]
		public void Login_GameAccount_KeepsTheServersUserHashAndGoesToTheQuest()
		{
			Assert.Equal(string.Empty, DataManager.I.Account.UserHash);

			UI_LoginAccountDialog dialog = LoginWith("player@example.com", "secret123");
			var seen = new List<SceneManager.Scene>();
			// Both NextScene and CurrentScene are recorded each frame, because the move to Quest
			// can be seen while pending or after it lands.
			RunUntil(() =>
			{
				seen.Add(Singleton<SceneManager>.I.NextScene);
				seen.Add(Singleton<SceneManager>.I.CurrentScene);
				return seen.Contains(SceneManager.Scene.Quest);
			});

			Assert.Contains(SceneManager.Scene.Quest, seen);
			Assert.True(DataManager.I.Account.IsRegistered());
			Assert.NotEqual(Cipher.DEFAULT_NETWORKHASH, DataManager.I.Account.UserHash);
			Assert.Contains(NetworkManager.TOKEN_KEY + "=", DataManager.I.Account.Token);
			Assert.False(dialog.HttpRequestLock);
		}

		[Fact]
		public void Login_RefusedByTheServer_ShowsWhyKeepsTheAccountAndClosesOnlyTheLoginDialog()
		{
			// Every request gets this error reply while the override stands.
			s_Server.OverrideJson = json => "{\"error\": {\"code\": 101, \"message\": \"wrong password\"}}";
			SceneManager.Scene before = Singleton<SceneManager>.I.CurrentScene;

			UI_LoginAccountDialog dialog = LoginWith("player@example.com", "wrong123");
			RunUntil(() => DialogMessage().Contains("wrong password"));

			Assert.Contains("wrong password", DialogMessage());
			Assert.Equal(string.Empty, DataManager.I.Account.UserHash);
			// Unity's == treats a destroyed object as null, so this is true while the login dialog
			// lives and false after the close and two frames.
			Assert.True(dialog != null);
			UIManager.I.UIDialog.OnCloseButton();
			EngineLoop.Run(2);
			Assert.True(dialog == null);
			Assert.Equal(before, Singleton<SceneManager>.I.CurrentScene);
			Assert.NotEqual(SceneManager.Scene.Quest, Singleton<SceneManager>.I.NextScene);
		}

		[Theory]
		[InlineData("", "secret123", "メールアドレスを入力してください")]
		[InlineData("player.example.com", "secret123", "そのメールアドレスは\n使用できません")]
		[InlineData("player@example.com", "", "パスワードを入力してください")]
		public void Login_AnIncompleteFormIsRefusedWithItsMessageAndSendsNothing(string mail, string password, string expected)
		{
			int requests = 0;
			// Counts each request that reaches the server and passes the reply through unchanged;
			// Interlocked keeps the count right if the handler runs on another thread.
			s_Server.OverrideJson = json => { Interlocked.Increment(ref requests); return json; };

			UI_LoginAccountDialog dialog = LoginWith(mail, password);
			// Thirty frames leave time for any request to be sent; none should be.
			EngineLoop.Run(30);

			Assert.Equal(expected, DialogMessage());
			Assert.Equal(0, requests);
			Assert.False(dialog.HttpRequestLock);
		}

		// The deck dialog's prefab: the objects its Awake finds, its status panel and its organize menu with one label a formation.
		private static UI_DeckStatusDialog CreateDeckStatusDialog(AjaxDeckController.Deck.Model.Param model)
		{
			GameObject root = new GameObject("UI_DeckStatusDialog");
			// Inactive while being built, so the components added here wait to run their Awake
			// until 231, when every child and private field is in place.
			root.SetActive(false);
			Obj(root, "Contents/DeckSelectMenu/ButtonBack");
			Add<UI_SwipeController>(root, "Contents/DeckSelectMenu/Swipe");
			GameObject panel = Obj(root, "Contents/DeckStatusPanel");
			panel.AddComponent<RectTransform>();
			UI_DeckStatusPanelController panelCtrl = panel.AddComponent<UI_DeckStatusPanelController>();
			var param = new List<Text>();
			for (int i = 0; i < 6; i++)
			{
				param.Add(Add<Text>(panel, "Param" + i));
			}
			TestSupport.SetField(panelCtrl, "mDeckParam", param);
			foreach (string name in new[] { "mDeckName", "mDeckMainSub", "mDeckTotal", "mDeckMainSubName" })
			{
				TestSupport.SetField(panelCtrl, name, Add<Text>(panel, name));
			}
			Obj(panel, "mDeckUpValue").AddComponent<RectTransform>();
			TestSupport.SetField(panelCtrl, "mDeckUpValue", Add<Text>(panel, "mDeckUpValue"));
			TestSupport.SetField(panelCtrl, "mDeckMainSubButton", Add<Button>(panel, "mDeckMainSubButton"));
			foreach (string name in new[] { "mDeckMainSubImage", "mDeckBGSlim", "mDeckBGNormal" })
			{
				TestSupport.SetField(panelCtrl, name, Add<Image>(panel, name));
			}
			// The selector's template stays inactive, like a prefab that is only cloned.
			GameObject selectorPrefab = new GameObject("Selector");
			selectorPrefab.SetActive(false);
			Add<Toggle>(selectorPrefab, "Selector_0");
			Add<UI_SelectorController>(root, "Contents/DeckSelector").prefab = selectorPrefab;
			foreach (string icon in new[] { "CaptainIcon", "HelperIcon" })
			{
				Obj(root, "Contents/IconRoot/" + icon).AddComponent<RectTransform>();
				Add<Image>(root, "Contents/IconRoot/" + icon);
			}
			GameObject organize = Obj(root, "Contents/OrganizeMenu");
			Add<UI_SwipeController>(organize, "Swipe");
			// One label for each formation 1 to 4; the formation test later checks that only the
			// kept one is active.
			for (int id = 1; id <= 4; id++)
			{
				Obj(organize, "ButtonFormation/LabelRoot/Formation_" + id);
			}
			UI_DeckStatusDialog dialog = root.AddComponent<UI_DeckStatusDialog>();
			TestSupport.SetField(dialog, "mOrganizeMenu", organize);
			TestSupport.SetField(dialog, "mMaterialKira", new Material((Shader)null));
			dialog.gachaConfig = ScriptableObject.CreateInstance<GachaConfig>();
			TestSupport.SetField(dialog, "model", model);
			// the players' rarity marks were made on the first show
			TestSupport.SetField(dialog, "mUpHeadInfos", new List<UI_StamenRarityInfo>());
			root.SetActive(true);
			return dialog;
		}

		// The formation select dialog's prefab: its window's contents with one node a formation.
		private static UI_FormationSelectDialog CreateFormationSelectDialog()
		{
			GameObject root = new GameObject("UI_FormationSelectDialog");
			// The holder is also inactive, so the window template under it stays inactive.
			root.SetActive(false);
			GameObject holder = new GameObject("Assets");
			holder.SetActive(false);
			UI_DialogWindowController window = root.AddComponent<UI_DialogWindowController>();
			window.DialogWindowPrefab = Add<UI_DialogWindow>(holder, "Window");
			window.Contents = Obj(root, "Contents");
			window.enabled = false;
			// Each node gets its frame and label children before UI_FormationNode is added.
			for (int id = 1; id <= 4; id++)
			{
				GameObject node = Obj(root, "Contents/FormationList/Formation" + id);
				Obj(node, "ImageSelectFrame");
				Obj(node, "ImageSelectLabel");
				node.AddComponent<UI_FormationNode>();
			}
			UI_FormationSelectDialog dialog = root.AddComponent<UI_FormationSelectDialog>();
			root.SetActive(true);
			return dialog;
		}

		// A deck of 15 of the user's cards (ids 1..15) in the given formation.
		private static UserDeckModel.Param Deck(int formationId, int defenseLine)
		{
			var deck = new UserDeckModel.Param { Id = 70, UserId = 1, DeckNo = 1, FormationId = formationId, DefenseLine = defenseLine, LeaderUserCardId = 1 };
			for (int n = 1; n <= 15; n++)
			{
				// Sets UserCardId1 to UserCardId15 by name, slot n holding card n, the same
				// numbering the server's reply in the formation test uses.
				typeof(UserDeckModel.Param).GetProperty("UserCardId" + n).SetValue(deck, (long)n);
			}
			return deck;
		}

		[Fact]
		public void Team_AChosenFormationGoesToTheServer_AndTheDeckTakesTheServersAnswer()
		{
			UserModelCache.I.Set(new UserModel.Param { TeamId = 1, DeckNo = 1, tutorial = new UserTutorialModel.Param() });
			// Fifteen user cards, all of card 9, whose person 5 belongs to team 1, the user's
			// team.
			var model = new AjaxDeckController.Deck.Model.Param
			{
				userDecks = new List<UserDeckModel.Param> { Deck(1, 2) },
				userCards = new Dictionary<long, UserCardModel.Param>(),
				userCardStatusesTotal = new Dictionary<long, UserCardStatusModel.Param>(),
				cards = new Dictionary<int, CardModel.Param> { { 9, new CardModel.Param { Id = 9, PersonId = 5 } } },
				persons = new Dictionary<int, PersonCustomModel.Param> { { 5, new PersonCustomModel.Param { TeamId = 1 } } },
			};
			for (long n = 1; n <= 15; n++)
			{
				model.userCards[n] = new UserCardModel.Param { Id = n, UserId = 1, CardId = 9 };
				model.userCardStatusesTotal[n] = new UserCardStatusModel.Param();
			}
			UI_DeckStatusDialog deckDialog = CreateDeckStatusDialog(model);
			// the Unity stand-in can't clone a Material, so the last step of its Awake (the card shine) throws: that is cleared, the shine is not checked here
			EngineLoop.LastException = null;
			deckDialog.playerListDataList = new List<PlayerListData>();
			// the formations of the server's deck reply, as InitRequest keeps them; formation 3 puts slot 2 at (40, 25)
			s_Server.OverrideJson = json =>
			{
				JsonNode reply = JsonNode.Parse(json);
				reply["result"]["formations"] = JsonNode.Parse("[{\"i\": 1}, {\"i\": 3, \"p1\": 40, \"p2\": 25}]");
				return reply.ToJsonString();
			};
			AjaxDeckController.Deck.Model.Param deckReply = null;
			AjaxDeckController.Deck.Action(-1, r => deckReply = r);
			RunUntil(() => deckReply != null);
			// The dialog takes the formations from the reply, with formation 3's place for slot 2.
			deckDialog.formations = deckReply.formations;
			deckDialog.SetDeckDataList(1, 0, new List<DeckData> { new DeckData(model.userDecks[0], model.userCards, model.cards, model.persons, model.userCardStatusesTotal, null, false) });
			// the organize mode's copy of each deck, each with its changed mark (what OnOrganizeButton makes)
			var temp = new List<DeckData> { new DeckData(deckDialog.deckDataList[0]) };
			var changed = new List<bool> { false };
			TestSupport.SetField(deckDialog, "mCMTempDecks", temp);
			TestSupport.SetField(deckDialog, "mIsChangedDeck", changed);
			// the organize mode's field icon of slot 2 (its prefab's parts)
			new GameObject("UI_Camera").AddComponent<Camera>();
			GameObject iconGo = new GameObject("Icon");
			iconGo.SetActive(false);
			iconGo.AddComponent<RectTransform>();
			foreach (string part in new[] { "Forcused", "Selected", "LabelChanged", "BlankCard", "PlayerBodyImage", "PlayerFaceImage", "PlayerPositionImage", "PlayerFrameImage" })
			{
				Add<Image>(iconGo, part);
			}
			UI_PlayerController icon = iconGo.AddComponent<UI_PlayerController>();
			iconGo.SetActive(true);
			icon.InitData(2, 1, new DeckPlayerData { userCardId = -2 });
			TestSupport.SetField(deckDialog, "mCMIconField", new List<UI_PlayerController> { icon });
			// the server keeps the formation and answers the deck as it stores it
			Dictionary<string, string> columns = new UserDeckModel().GetColumnNameConverterDictionary();
			s_Server.OverrideJson = json =>
			{
				JsonNode reply = JsonNode.Parse(json);
				reply["result"]["userDecks"] = JsonNode.Parse("[{\"i\": 70, \"ui\": 1, \"dn\": 1, \"fi\": 3, \"dl\": 4, \"luci\": 1}]");
				for (int n = 1; n <= 15; n++)
				{
					reply["result"]["userDecks"][0][columns["userCardId" + n]] = n;
				}
				return reply.ToJsonString();
			};

			// as OnChangeFormation opens the formation select dialog
			UI_FormationSelectDialog select = CreateFormationSelectDialog();
			// The select dialog opens on the current formation 1 and reports the choice to the
			// deck dialog's callback.
			select.Init(1);
			select.SetCallBack(deckDialog.OnFormationChangeCallBack);
			select.OnSelectFormation(3);
			EngineLoop.Run(2);

			// After choosing 3, the select dialog has closed itself, only the organize copy takes
			// formation 3 and is marked changed, and the saved deck stays at 1 until submitted;
			// slot 2's place (40, 25) is scaled to (0.4, 0.25).
			Assert.True(select == null);
			Assert.Equal(3, temp[0].formationId);
			Assert.True(changed[0]);
			Assert.Equal(1, deckDialog.deckDataList[0].formationId);
			// the icon went to the formation's place for its slot
			Assert.Equal(new Vector2(0.4f, 0.25f), icon.playerData.position);

			bool sent = false;
			// Calls the private submit with a success action that sets sent and an empty second
			// action.
			typeof(UI_DeckStatusDialog).GetMethod("OnSubmitDialogAllDeck", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(deckDialog, new object[] { (System.Action)(() => sent = true), () => { } });
			RunUntil(() => sent);

			Assert.Null(EngineLoop.LastException);
			Assert.True(sent);
			Assert.Equal(3, deckDialog.deckDataList[0].formationId);
			Assert.Equal(4, deckDialog.deckDataList[0].defenseLine);
			Assert.Equal(15, deckDialog.deckDataList[0].playerDataList.Count);
			// the formation button shows the formation kept
			Assert.True(Obj(deckDialog.gameObject, "Contents/OrganizeMenu/ButtonFormation/LabelRoot/Formation_3").activeSelf);
			Assert.False(Obj(deckDialog.gameObject, "Contents/OrganizeMenu/ButtonFormation/LabelRoot/Formation_1").activeSelf);
		}

		[Fact]
		public void Team_ACardTakenOffByAnEquipChangeIsNoLongerEquipped()
		{
			UserModelCache.I.Set(new UserModel.Param { TeamId = 1, DeckNo = 1, tutorial = new UserTutorialModel.Param() });
			// The equip data starts with card 1's slot 1 holding card 2.
			var model = new AjaxDeckController.Deck.Model.Param
			{
				userCards = new Dictionary<long, UserCardModel.Param>(),
				userCardEquips = new List<UserCardEquipmentModelAbstract.Param> { new UserCardEquipmentModelAbstract.Param { UserCardId = 1, SlotNum = 1, EquipCard1 = 2 } },
			};
			UI_DeckStatusDialog deckDialog = CreateDeckStatusDialog(model);
			EngineLoop.LastException = null;
			// deckDataList is set through reflection, an empty list.
			typeof(UI_DeckStatusDialog).GetProperty("deckDataList").SetValue(deckDialog, new List<DeckData>());
			var third = new PlayerListData { userCardId = 3 };
			deckDialog.playerListDataList = new List<PlayerListData> { third };

			// card 1 takes card 3, then card 4, as the equip replies give them
			deckDialog.UpdateEquipData(new UserCardEquipmentModelAbstract.Param { UserCardId = 1, SlotNum = 1, EquipCard1 = 3 });
			deckDialog.UpdateEquipData(new UserCardEquipmentModelAbstract.Param { UserCardId = 1, SlotNum = 1, EquipCard1 = 4 });

			Assert.False(third.isEquipped);
		}

		[Fact]
		public void Team_ACardFliesOutAndInAgainEachTime()
		{
			TeamChrCard card = new GameObject("Card").AddComponent<TeamChrCard>();
			Transform tf = card.transform;

			// Thirty frames let the fly-in tween finish at scale (1, 1.5, 1.5).
			card.Disp();
			EngineLoop.Run(30);
			Assert.Equal(new Vector3(1f, 1.5f, 1.5f), tf.localScale);
			// a second fly-out and fly-in play their tweens too
			card.Hide();
			EngineLoop.Run(30);
			Assert.Equal(Vector3.zero, tf.localScale);
			card.Disp();
			EngineLoop.Run(30);
			Assert.Equal(new Vector3(1f, 1.5f, 1.5f), tf.localScale);
		}

		[Fact]
		public void Team_TheTrainingDialogGetsTheItemsEachStepNeeds()
		{
			// the server's skill tree of the card (tree 4, offense up to step 2): step 1 needs 3 of item 101 and 1 of item 102
			s_Server.OverrideJson = json =>
			{
				JsonNode reply = JsonNode.Parse(json);
				// The card points at tree 4, which the reply defines with an offense maximum of 2.
				reply["result"]["card"]["sti"] = 4;
				reply["result"]["card"]["ci"] = "0,0";
				reply["result"]["teams"] = JsonNode.Parse("{\"0\": {}}");
				reply["result"]["skillTrees"] = JsonNode.Parse("{\"4\": {\"i\": 4, \"om\": 2}}");
				reply["result"]["skillTreeDetails"] = JsonNode.Parse("[{\"pt\": 1, \"n0\": 1, \"ni\": \"101:3,102:1\"}]");
				return reply.ToJsonString();
			};
			UI_Team team = new GameObject("UI_Team").AddComponent<UI_Team>();
			PlayerTrainingData training = null;

			// what the status dialog's training button asks the team scene for before it opens the training dialog
			typeof(UI_Team).GetMethod("OnGetPlayerTrainingData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(team, new object[] { 5L, (Action<PlayerTrainingData>)(d => training = d) });
			RunUntil(() => training != null);

			// "101:3,102:1" is split into ids [101, 102] and counts [3, 1] for step 1.
			Assert.Equal(new List<int> { 101, 102 }, training.offenseTrainingCostList[0].crystalIdList);
			Assert.Equal(new List<int> { 3, 1 }, training.offenseTrainingCostList[0].crystalNumList);

			// a step learnt (deck/skillUp) with 260 spirits and 3 crystals cached: the training window, given the caches as its
			// Init's Notify(false) gives them, then holds the reply's spirits and the crystals that item/get reads anew
			UserModelCache.I.Set(new UserModel.Param { s = 260, ext = new UserExtModel.Param() });
			UserItemModelCache.I.Set(new AjaxItemController.Get.Model.Param { items = new List<ItemModel.Param> { new ItemModel.Param { i = 101 } }, userItems = new List<UserItemModel.Param> { new UserItemModel.Param { ii = 101, a = 3 } } });
			s_Server.OverrideJson = json =>
			{
				JsonNode reply = JsonNode.Parse(json);
				// The reply lowers spirits to 110 and item 101 to 1.
				reply["result"]["user"]["s"] = 110;
				reply["result"]["userItems"] = JsonNode.Parse("[{\"ii\": 101, \"a\": 1}]");
				reply["result"]["items"] = JsonNode.Parse("[{\"i\": 101}]");
				return reply.ToJsonString();
			};
			bool learnt = false;
			AjaxDeckController.SkillUp.Action(5L, 0, 1, false, m => learnt = true);
			RunUntil(() => learnt);
			GameObject go = new GameObject("UI_TrainingWindow");
			// Inactive, so the window gets the two caches only through the notifications fed by
			// hand below.
			go.SetActive(false);
			UI_TrainingWindow window = go.AddComponent<UI_TrainingWindow>();
			UserModelCache.I.Get(window.OnModelCacheNotify);
			UserItemModelCache.I.Get(window.OnModelCacheNotify);
			FieldInfo crystals = typeof(UI_TrainingWindow).GetField("mUserCrystalList", BindingFlags.Instance | BindingFlags.NonPublic);
			// Waits until the crystal list has been read.
			RunUntil(() => crystals.GetValue(window) != null);

			// 110 rather than 260 shows the window holds the reply's spirits; 1 rather than 3
			// shows it holds the crystals read anew.
			Assert.Equal(110, typeof(UI_TrainingWindow).GetField("mHaveSpirits", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window));
			Assert.Equal(1, ((List<UserCrystalData>)crystals.GetValue(window))[0].haveNum);
		}
	}
}
