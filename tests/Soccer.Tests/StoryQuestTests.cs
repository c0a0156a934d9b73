using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading;
using Soccer.Common;
using Soccer.UI.Dialog;
using Soccer.UI.Tutorial;
using Soccer.UIScene;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Soccer.Tests
{
	/// <summary>
	/// The tutorial, the story (adv), the quest's stage select and the login bonus, each through the game's own
	/// classes on the scene Common that the player builds; the screens' prefabs are editor assets, so the test
	/// builds the objects a class finds in its prefab.
	/// </summary>
	[Collection("EngineLoop")]
	public class StoryQuestTests : IDisposable
	{
		private static readonly GameServer.Instance s_Server = GameServer.Server.Start(0);

		public StoryQuestTests()
		{
			Environment.SetEnvironmentVariable("SOCCER_SERVER", s_Server.Url);
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "soccer-story-tests-" + Guid.NewGuid().ToString("N")));
			ModelCache.ClearAll();
			Program.Boot();
			// the start settles in the title (its placeholder), the boot's top/top answered
			RunUntilSettled();
		}

		public void Dispose()
		{
			s_Server.OverrideJson = null;
			ModelCache.ClearAll();
			EngineLoop.Reset();
		}

		static SceneManager Scenes { get { return Singleton<SceneManager>.I; } }

		// Runs frames (waiting for the server's replies) until no scene change has happened or been pending for 60 frames.
		static List<SceneManager.Scene> RunUntilSettled(int maxFrames = 2000)
		{
			var seen = new List<SceneManager.Scene>();
			for (int i = 0, quiet = 0; i < maxFrames && quiet < 60; i++)
			{
				EngineLoop.Frame();
				Thread.Sleep(1);
				bool changed = seen.Count == 0 || seen[seen.Count - 1] != Scenes.CurrentScene;
				if (changed) seen.Add(Scenes.CurrentScene);
				quiet = changed || Scenes.NextScene != SceneManager.Scene.None ? 0 : quiet + 1;
			}
			return seen;
		}

		static void RunUntil(Func<bool> done, int maxFrames = 2000)
		{
			for (int i = 0; i < maxFrames && !done(); i++)
			{
				EngineLoop.Frame();
				Thread.Sleep(1);
			}
		}


		// The object at a path such as "a/b/c" under parent, made where missing.
		static GameObject Obj(GameObject parent, string path)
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

		static T Add<T>(GameObject parent, string path) where T : Component
		{
			return Obj(parent, path).AddComponent<T>();
		}

		static string DialogMessage()
		{
			return ((Text)typeof(UI_Dialog).GetField("Message", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(UIManager.I.UIDialog)).text;
		}

		[Fact]
		public void Tutorial_QuestStep_TakesThePortalTheServerGivesToTheQuest()
		{
			// a registered account whose stored step is Quest (its hash is the request key: the server stand-in knows only the default one)
			Singleton<DataManager>.I.Account.UserHash = Cipher.DEFAULT_NETWORKHASH;
			UserModelCache.I.Set(new UserModel.Param { tutorial = new UserTutorialModel.Param { btn = (int)Progress.Quest } });
			s_Server.OverrideJson = json => json.Replace("\"portalId\":0", "\"portalId\":2");
			DataManager.I.SceneData.SelectQuestWorldId = 7;

			GameObject go = new GameObject("UI_OutGameTutorial");
			go.SetActive(false);
			UI_OutGameTutorial tutorial = go.AddComponent<UI_OutGameTutorial>();
			TestSupport.SetField(tutorial, "mBg", go.AddComponent<Image>());
			go.SetActive(true);
			bool opened = false;
			// as SceneManager opens a scene it has instantiated
			tutorial.Init();
			tutorial.Open(ok =>
			{
				opened = ok;
				tutorial.OnPreFadeIn(() => UIManager.I.UIFade.In(tutorial.OnAfterFadeIn));
			});

			List<SceneManager.Scene> seen = RunUntilSettled();

			Assert.True(opened);
			Assert.Contains(SceneManager.Scene.Quest, seen);
			// portal 2 selects team 36 on world 0, on the world map
			Assert.Equal(2, TutorialProgress.GetPortal());
			Assert.Equal(2, DataManager.I.SceneData.SelectQuestPortal);
			Assert.Equal(36, DataManager.I.SceneData.SelectQuestTeamId);
			Assert.Equal(0, DataManager.I.SceneData.SelectQuestWorldId);
			Assert.True(DataManager.I.SceneData.QuestTopWorldMap);
		}

		[Fact]
		public void Tutorial_OpeningRegistersTheTypedName_AndGoesOnToTheNextStep()
		{
			Singleton<DataManager>.I.Account.UserHash = Cipher.DEFAULT_NETWORKHASH;
			UserModelCache.I.Set(new UserModel.Param { tutorial = new UserTutorialModel.Param { btn = 1 } });
			// the registration dialog's prefab (its name field takes 8 characters), asleep under an inactive holder
			GameObject holder = new GameObject("Assets");
			holder.SetActive(false);
			GameObject prefab = Obj(holder, "UI_RegisterDialogInTutorial");
			UI_RegisterDialog template = prefab.AddComponent<UI_RegisterDialog>();
			InputField field = Add<InputField>(prefab, "InputField");
			field.characterLimit = 8;
			TestSupport.SetField(template, "mInputField", field);
			TestSupport.SetField(template, "mCheckBox", Add<Toggle>(prefab, "CheckBox"));
			TestSupport.SetField(template, "mBoxBackgroundRT", Add<RectTransform>(prefab, "Box"));
			TestSupport.SetField(template, "mBoxBackgroundImg", Add<Image>(prefab, "Box"));
			TestSupport.SetField(template, "mInputBackgroundImg", Add<Image>(prefab, "InputBg"));
			string path = ResourceInfo.UI.Dialog.CreateRegisterDialogInTutorial().path;
			Resources.Assets[path] = prefab;
			try
			{
				new GameObject("UI_OpeningInTutorial").AddComponent<UI_OpeningInTutorial>().Open(ok => { });
				var dialog = (UI_RegisterDialog)UIManager.I.GetCurrentDialog();

				// the user types a name, ticks the terms and presses OK
				dialog.OnEndInput("Hiro");
				dialog.OnChangeToggle(true);
				dialog.OnButtonOK();
				RunUntil(() => TutorialProgress.GetProgress() == 2);

				// the name is saved and the tutorial moves on a step
				Assert.Equal("Hiro", s_Server.Forms["user/updateUserName"]["inputText"]);
				Assert.Equal(2, TutorialProgress.GetProgress());
			}
			finally
			{
				Resources.Assets.Remove(path);
			}
		}

		static ScenarioDataModelAbstract.Param Line(string name, string message)
		{
			return new ScenarioDataModelAbstract.Param
			{
				n = name, m = message, tc = "a",
				ap = "c", bp = "not", cp = "not", dp = "not", ep = "not", fp = "not",
				aa = "c", ba = "c", ca = "c", da = "c", ea = "c", fa = "c",
			};
		}

		// The adv dialog's prefab: the character model with its six cameras and images, and the message window.
		static UI_AdvDialog CreateAdvDialog()
		{
			GameObject root = new GameObject("UI_AdvDialog");
			root.SetActive(false);
			UI_AdvDialog dialog = root.AddComponent<UI_AdvDialog>();
			UI_AdvModel model = Add<UI_AdvModel>(root, "ChrModel");
			var cameras = new GameObject[6];
			var images = new RawImage[6];
			for (int i = 0; i < 6; i++)
			{
				cameras[i] = Obj(root, "ChrModel/Camera" + i);
				images[i] = Add<RawImage>(root, "ChrImages/Chr" + i);
			}
			TestSupport.SetField(model, "ChrCamera", cameras);
			TestSupport.SetField(model, "ChrModelRoot", Obj(root, "ChrModel/Root"));
			UI_AdvMessageWindow window = Add<UI_AdvMessageWindow>(root, "MessageWindow");
			Text name = Add<Text>(root, "MessageWindow/Name");
			Text text = Add<Text>(root, "MessageWindow/Text");
			TestSupport.SetField(window, "m_NameText", name);
			TestSupport.SetField(window, "m_Text", text);
			TestSupport.SetField(window, "m_BG", Add<Image>(root, "MessageWindow/BG"));
			TestSupport.SetField(dialog, "mChrModelGo", model.gameObject);
			TestSupport.SetField(dialog, "mMessageWindow", window);
			TestSupport.SetField(dialog, "mChrRawImages", images);
			root.SetActive(true);
			return dialog;
		}

		[Fact]
		public void Story_ShowsOneLineATap_AndFinishesOnceAfterTheLast()
		{
			UserModelCache.I.Set(new UserModel.Param { ti = 1, un = "Hiro", tutorial = new UserTutorialModel.Param() });
			UI_AdvDialog dialog = CreateAdvDialog();
			UI_AdvMessageWindow window = dialog.GetComponentInChildren<UI_AdvMessageWindow>();
			Text name = Obj(dialog.gameObject, "MessageWindow/Name").GetComponent<Text>();
			Text text = Obj(dialog.gameObject, "MessageWindow/Text").GetComponent<Text>();
			int finished = 0;
			dialog.OnFinish = () => finished++;
			var setting = new ScenarioSettingModel.Param { ca = -1, cb = -1, cc = -1, cd = -1, ce = -1, cf = -1 };

			dialog.Open();
			dialog.Setup(1, setting, new List<ScenarioDataModelAbstract.Param> { Line("Coach", "Welcome to the club"), Line("Keeper", "One...<stop> two...<stop> three!"), Line("Captain", "Let us train<stop><br>with <pname>") }, true, UI_AdvDialog.CallFrom.QuestStory);
			EngineLoop.Run(3);

			Assert.Equal("Coach", name.text);
			Assert.DoesNotContain("Welcome to the club", text.text);
			// a tap while the line types shows it whole; the next tap goes on
			dialog.OnTouchAreaClicked();
			EngineLoop.Run(2);
			Assert.Contains("Welcome to the club", text.text);
			Assert.Equal("Coach", name.text);
			dialog.OnTouchAreaClicked();
			EngineLoop.Run(2);
			Assert.Equal("Keeper", name.text);

			// a tap at a <stop> types on to the next one; after the last, the next tap goes on
			EngineLoop.Run(60);
			Assert.EndsWith("<color=#00000000> two... three!</color>", text.text);
			foreach (string shown in new[] { "<color=#00000000> three!</color>", "One... two... three!" })
			{
				dialog.OnTouchAreaClicked();
				EngineLoop.Run(60);
				Assert.EndsWith(shown, text.text);
			}
			Assert.Equal("Keeper", name.text);
			dialog.OnTouchAreaClicked();
			EngineLoop.Run(2);
			Assert.Equal("Captain", name.text);

			EngineLoop.Run(60);
			// the line waits at its <stop> for a tap, then types the rest, with the user's name
			Assert.True(window.GetIsTalking());
			Assert.DoesNotContain("train\r\nwith Hiro", text.text);
			dialog.OnTouchAreaClicked();
			EngineLoop.Run(30);
			Assert.False(window.GetIsTalking());
			Assert.Contains("Let us train\r\nwith Hiro", text.text);
			Assert.Equal(0, finished);
			dialog.OnTouchAreaClicked();
			EngineLoop.Run(2);
			dialog.OnTouchAreaClicked();
			EngineLoop.Run(2);
			Assert.Equal(1, finished);
		}

		[Fact]
		public void Story_TheSceneIsReadyAtOnce_AndPlaysTheStagesStory()
		{
			UserModelCache.I.Set(new UserModel.Param { ti = 1, un = "Hiro", tutorial = new UserTutorialModel.Param() });
			// the dialog's prefab, and the stage's story as the server sends it
			GameObject prefab = CreateAdvDialog().gameObject;
			prefab.SetActive(false);
			string path = ResourceInfo.UI.AdvDialog.CreateAdvDialog().path;
			Resources.Assets[path] = prefab;
			s_Server.OverrideJson = json =>
			{
				JsonNode reply = JsonNode.Parse(json);
				reply["result"]["scenarioSetting"] = JsonNode.Parse("{\"ca\": -1, \"cb\": -1, \"cc\": -1, \"cd\": -1, \"ce\": -1, \"cf\": -1}");
				reply["result"]["scenarioDataAll"] = JsonNode.Parse("[{\"n\": \"Coach\", \"m\": \"Welcome\", \"tc\": \"a\", \"ap\": \"c\", \"bp\": \"not\", \"cp\": \"not\", \"dp\": \"not\", \"ep\": \"not\", \"fp\": \"not\", \"aa\": \"c\", \"ba\": \"c\", \"ca\": \"c\", \"da\": \"c\", \"ea\": \"c\", \"fa\": \"c\"}]");
				return reply.ToJsonString();
			};
			DataManager.I.SceneData.SelectQuestStageId = 12;
			try
			{
				UI_Story story = new GameObject("UI_Story").AddComponent<UI_Story>();
				bool? ready = null;

				// as SceneManager opens the scene: it hides the loading display and fades in only once Open reports ready
				story.Open(ok => ready = ok);
				var dialog = (UI_AdvDialog)typeof(UI_Story).GetField("mAdvDialog", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(story);
				Text name = Obj(dialog.gameObject, "MessageWindow/Name").GetComponent<Text>();
				RunUntil(() => name.text == "Coach");
				// the error reports that the character model's Update sends until the story arrives are answered too
				RunUntilSettled();

				Assert.True(ready);
				Assert.Equal("Coach", name.text);
			}
			finally
			{
				Resources.Assets.Remove(path);
			}
		}

		// The stage select dialog's prefab: the area name, and the list root holding one template node of each kind.
		static UI_StageSelectDialog CreateStageSelectDialog()
		{
			GameObject root = new GameObject("UI_StageSelectDialog");
			root.SetActive(false);
			UI_StageSelectDialog dialog = root.AddComponent<UI_StageSelectDialog>();
			Add<Text>(root, "Contents/AreaNamePlate/TextAreaName");
			foreach (string kind in new[] { "UI_StageBattleNode", "UI_StageSubBattleNode", "UI_StageAutoBattleNode", "UI_StageAutoSubBattleNode", "UI_StageTrainingNode", "UI_StageBaseballNode" })
			{
				GameObject node = Obj(root, "Contents/ScrollView/Content/" + kind);
				node.SetActive(false);
				TestSupport.SetField(node.AddComponent<UI_StageBattleNode>(), "m_StageNo", Add<Text>(node, "StageNo"));
				Add<Text>(node, "CanvasGroup/QuestView/TextQuestTitle");
				Add<Text>(node, "CanvasGroup/QuestView/ClearConditionsPlate/TextClearConditions");
				for (int i = 0; i < 3; i++)
				{
					Add<Toggle>(node, "CanvasGroup/QuestView/ToggleSubQuestClear_" + i);
					Add<Toggle>(node, "CanvasGroup/SubQuestView/ToggleSubQuestClear_" + i);
					Add<Text>(node, "CanvasGroup/SubQuestView/TextSubQuestTitle_" + i);
				}
				foreach (string status in new[] { "None", "New", "Cleared", "Completed" })
				{
					Obj(node, "CanvasGroup/QuestStatus/" + status);
				}
				node.SetActive(true);
			}
			GameObject story = Obj(root, "Contents/ScrollView/Content/UI_StoryNode");
			UI_StoryNode storyNode = story.AddComponent<UI_StoryNode>();
			TestSupport.SetField(storyNode, "m_StageNo", Add<Text>(story, "StageNo"));
			TestSupport.SetField(storyNode, "mTextStoryTitle", Add<Text>(story, "Title"));
			TestSupport.SetField(storyNode, "mNewStatus", Add<Image>(story, "New"));
			TestSupport.SetField(storyNode, "mCompleteStatus", Add<Image>(story, "Complete"));
			GameObject effect = Obj(root, "EffectText");
			effect.AddComponent<Text>();
			UI_SwitchTextAnim effectText = effect.AddComponent<UI_SwitchTextAnim>();
			TestSupport.SetField(dialog, "m_EffectText", effectText);
			GameObject clubRoom = new GameObject("ClubRoom");
			clubRoom.AddComponent<ClubRoom>();
			TestSupport.SetField(dialog, "ClubRoom_prefab", new Prefab { gameObject = clubRoom });
			root.SetActive(true);
			return dialog;
		}

		[Fact]
		public void Quest_StageSelectListsTheAreasOpenStages_AndAStoryStageOpensTheStory()
		{
			var area = new AjaxQuestController.Area.Model.Param
			{
				questAreas = new List<QuestAreaModel.Param> { new QuestAreaModel.Param { i = 5, n = "First Area" } },
				questStages = new List<QuestStageModel.Param>
				{
					new QuestStageModel.Param { i = 11, qai = 5, t = 1, n = "Match", npn = "1-1" },
					new QuestStageModel.Param { i = 12, qai = 5, t = 3, n = "Story", npn = "1-2", ssi = 900 },
					new QuestStageModel.Param { i = 13, qai = 5, t = 1, n = "Not yet open", npn = "1-3" },
					new QuestStageModel.Param { i = 21, qai = 6, t = 1, n = "Other area", npn = "2-1" },
				},
				userQuestStages = new List<UserQuestStageModel.Param>
				{
					new UserQuestStageModel.Param { qsi = 11, cc = 1 },
					new UserQuestStageModel.Param { qsi = 12 },
					new UserQuestStageModel.Param { qsi = 21 },
				},
				questMatches = new List<QuestMatchModel.Param> { new QuestMatchModel.Param { qsi = 11, ldt = 2 } },
				questEnemyDecks = new List<QuestEnemyDeckModel.Param>(),
				submissions = new Dictionary<int, SubMissionModel.Param>(),
			};
			GameObject go = new GameObject("UI_Quest");
			go.SetActive(false);
			UI_Quest quest = go.AddComponent<UI_Quest>();
			TestSupport.SetField(quest, "mStadiumBg", go.AddComponent<Image>());
			TestSupport.SetField(quest, "requestAreaModel", area);
			go.SetActive(true);
			// what UI_Quest's CreateStageSelectDialog does with the dialog's prefab
			UI_StageSelectDialog dialog = CreateStageSelectDialog();
			dialog.OnSubmit = quest.OnStageSelectSubmit;
			TestSupport.SetField(quest, "mStageSelectDialog", dialog);

			typeof(UI_Quest).GetMethod("SetQuestStageSelectData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(quest, new object[] { 5 });
			EngineLoop.Run(2);

			var shown = new List<string>();
			foreach (Transform node in Obj(dialog.gameObject, "Contents/ScrollView/Content").transform)
			{
				if (node.gameObject.activeSelf) shown.Add(node.FindChild("StageNo").GetComponent<Text>().text);
			}
			// the area's stages that the user has, the last one on top (the list is filled from its end)
			Assert.Equal(new List<string> { "1-2", "1-1" }, shown);
			Assert.Equal("First Area", Obj(dialog.gameObject, "Contents/AreaNamePlate/TextAreaName").GetComponent<Text>().text);

			UI_StoryNode story = null;
			foreach (UI_StoryNode n in dialog.GetComponentsInChildren<UI_StoryNode>())
			{
				if (n.gameObject.activeSelf) story = n;
			}
			story.OnClickItem();
			List<SceneManager.Scene> seen = RunUntilSettled();

			Assert.Equal(12, DataManager.I.SceneData.SelectQuestStageId);
			Assert.Equal(900, DataManager.I.SceneData.ScenarioSettingId);
			Assert.Contains(SceneManager.Scene.Story, seen);

			// the training deck's start with no message from the server: quest/startTraining's shooting drill (type 2) opens its scene
			GameObject deck = new GameObject("UI_TrainingDeckDialog");
			deck.SetActive(false);
			TestSupport.SetField(quest, "mTrainingDeckDialog", deck.AddComponent<UI_TrainingDeckDialog>());
			TestSupport.SetField(quest, "mTrainingDeckData", new List<DeckData> { new DeckData { playerDataList = new List<DeckPlayerData>() } });
			s_Server.OverrideJson = json =>
			{
				JsonNode reply = JsonNode.Parse(json);
				reply["result"]["training"]["questTrainingSet"]["tt"] = 2;
				return reply.ToJsonString();
			};
			typeof(UI_Quest).GetMethod("OnTrainingDeckGameStart", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(quest, new object[] { new List<long>() });
			RunUntil(() => Scenes.NextScene == SceneManager.Scene.InGameTrnShootA);
			Assert.Equal(SceneManager.Scene.InGameTrnShootA, Scenes.NextScene);
			RunUntilSettled();

			// the match stage's quick match: the user's first deck (its 15 slots hold card 0, the leader is card 7 of user 3), then quest/start
			DataManager.I.SceneData.SelectQuestStageId = 11;
			UserModelCache.I.Set(new UserModel.Param { DeckNo = 1 });
			s_Server.OverrideJson = json =>
			{
				JsonNode reply = JsonNode.Parse(json);
				if (reply["result"]["userDecks"] != null)
				{
					reply["result"]["userDecks"] = JsonNode.Parse("[{\"i\": 70, \"ui\": 3, \"dn\": 1, \"luci\": 7, \"pkuci\": 8}]");
					reply["result"]["userCards"] = JsonNode.Parse("{\"0\": {\"i\": 0, \"ui\": 3, \"ci\": 9}}");
					reply["result"]["cards"] = JsonNode.Parse("{\"9\": {\"i\": 9, \"pi\": 5}}");
					reply["result"]["persons"] = JsonNode.Parse("{\"5\": {\"i\": 5}}");
					reply["result"]["userCardStatusesTotal"] = JsonNode.Parse("{\"0\": {}}");
				}
				return reply.ToJsonString();
			};
			GameObject enemy = new GameObject("UI_EnemyFormation");
			enemy.SetActive(false);
			TestSupport.SetField(quest, "mEnemyFormationDialog", enemy.AddComponent<UI_EnemyFormation>());

			typeof(UI_Quest).GetMethod("OnEnemyFormationQuickMatch", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(quest, null);
			RunUntil(() => Scenes.NextScene == SceneManager.Scene.InGame);

			// the start callback read the server's match (kept for the match scene) and went to it
			Assert.Equal(SceneManager.Scene.InGame, Scenes.NextScene);
			Assert.Equal(2, DataManager.I.SceneData.GameMatchModel.match.OpeningDemo);
			Assert.Equal("7:3", s_Server.Forms["quest/start"]["leaderUserCardId"]);
			Assert.Equal("8:3", s_Server.Forms["quest/start"]["penaltyKickUserCardId"]);
		}

		[Fact]
		public void Quest_WorldMapMenuCentresAndPicksTheTeamsItLists()
		{
			// the world map dialog's prefab: the place panel, the buttons and the team menu, whose first entry is the template
			GameObject root = new GameObject("UI_WorldMapDialog");
			root.SetActive(false);
			root.AddComponent<RectTransform>();
			root.AddComponent<Canvas>();
			UI_WorldMapDialog map = root.AddComponent<UI_WorldMapDialog>();
			Add<RectTransform>(root, "Contents/ListMenu");
			foreach (string path in new[] { "ButtonChangeYear", "ListMenu/ButtonOpen", "ListMenu/ButtonClose", "ButtonEventQuest" })
			{
				Obj(root, "Contents/" + path);
			}
			Add<CanvasGroup>(root, "Contents/PlacePanel");
			Text place = Add<Text>(root, "Contents/PlacePanel/TextPlace");
			UI_SpriteNum rate = Add<UI_SpriteNum>(root, "Contents/PlacePanel/NormalPanel/Rate");
			TestSupport.SetField(rate, "SpriteRoot", rate.gameObject);
			ScrollRect scroll = Add<ScrollRect>(root, "Contents/ListMenu/ScrollView");
			scroll.content = Add<RectTransform>(root, "Contents/ListMenu/ScrollView/Content");
			UI_FixedScrollViewController scrollCtrl = scroll.gameObject.AddComponent<UI_FixedScrollViewController>();
			GameObject entry = Obj(root, "Contents/ListMenu/ScrollView/Content/Team");
			entry.AddComponent<CanvasGroup>();
			UI_WorldListMenuNode node = entry.AddComponent<UI_WorldListMenuNode>();
			TestSupport.SetField(node, "mImage", Add<Image>(entry, "Banner"));
			TestSupport.SetField(node, "m_CompRate", Add<Text>(entry, "Rate"));
			TestSupport.SetField(node, "m_CompImage", Add<Image>(entry, "Complete"));
			TestSupport.SetField(node, "mScrollViewCtrl", scrollCtrl);
			TestSupport.SetField(map, "m_WorldMapHeader", Add<Image>(root, "Contents/Header"));
			TestSupport.SetField(map, "mListMenuRoot", scroll.content.gameObject);
			TestSupport.SetField(map, "mListMenuNodeBase", entry);
			TestSupport.SetField(map, "mListMenuScrollCtrl", scrollCtrl);
			TestSupport.SetField(map, "mEventNew", Obj(root, "Contents/IsNew"));
			root.SetActive(true);
			// the teams in the map's order: the second is not challenged yet, so the menu lists the other three
			var teams = new List<QuestWorldNodeData>
			{
				new QuestWorldNodeData { teamId = 31, name = "First", progress = QuestWorldNodeData.Progress.Clear },
				new QuestWorldNodeData { teamId = 32, name = "Second", progress = QuestWorldNodeData.Progress.Close },
				new QuestWorldNodeData { teamId = 33, name = "Third", progress = QuestWorldNodeData.Progress.New },
				new QuestWorldNodeData { teamId = 34, name = "Fourth", progress = QuestWorldNodeData.Progress.Clear },
			};
			int preSelected = 0;
			map.onPreSelect = (team, move) => preSelected = team;

			map.Open();
			map.Init(33, false, 1, teams, 0);
			EngineLoop.Run(2);

			// the current team's entry is the menu's second
			Assert.Equal("Third", place.text);
			Assert.Equal(1, scrollCtrl.Idx);
			// the map's character stands, and the user taps the menu's last entry
			GameObject player = new GameObject("QuestMapChr");
			player.AddComponent<Animator>();
			player.AddComponent<QuestMapChr>();
			scroll.content.GetComponentsInChildren<UI_WorldListMenuNode>()[2].OnSelect();
			Assert.Equal(34, preSelected);
			Assert.Equal("Fourth", place.text);
		}

		[Fact]
		public void QuestResult_TheExperienceCountUpRaisesEveryLevelTheLastStepPasses()
		{
			// the result's experience plate
			GameObject go = new GameObject("PlateExp");
			go.SetActive(false);
			UI_ResultExp plate = go.AddComponent<UI_ResultExp>();
			Text level = Add<Text>(go, "Level");
			TestSupport.SetField(plate, "GetExp", Add<Text>(go, "GetExp"));
			TestSupport.SetField(plate, "Level", level);
			TestSupport.SetField(plate, "RemainExp", Add<Text>(go, "RemainExp"));
			TestSupport.SetField(plate, "ExpGauge", Add<Slider>(go, "ExpGauge"));
			go.SetActive(true);
			EngineLoop.Run(1);
			// level 1 gains 1100 in ten steps of 110: the last one, to 1100, passes both 1050 and 1090
			var result = new QuestResultData { level = 1, exp = 0, addExp = 1100, expList = new List<int> { 0, 1050, 1090, 5000 } };

			plate.StartCoroutine(plate.StartExpAdd(result));
			EngineLoop.Run(15);

			Assert.Equal("3", level.text);
		}

		[Fact]
		public void QuestResult_RetryOfAPassTouchTrainingGoesToThePassSceneThatRunsIt()
		{
			// the result dialog of a training played with chosen cards and no deck
			GameObject go = new GameObject("QuestResult");
			go.SetActive(false);
			foreach (string path in new[] { "PlateArea/TextAreaName", "PlateArea/TextQuestName" })
			{
				Add<Text>(go, "Contents/" + path);
			}
			foreach (string path in new[] { "BelowButtons/OKButton", "BelowButtons/RetryButton", "RewardList", "TechnicalWindow/Window", "PlateSupervisiorScroll", "PlateSupervisiorScalable", "PlateTownReleaseScroll", "PlateTownReleaseScalable" })
			{
				Obj(go, "Contents/" + path);
			}
			UI_QuestNewResultDialog dialog = go.AddComponent<UI_QuestNewResultDialog>();
			go.SetActive(true);
			TestSupport.SetField(dialog, "mQuestResultData", new QuestResultData());
			DataManager.I.SceneData.BattleTrainingSelectPlayerIdList = new long[] { 1L };
			DataManager.I.SceneData.SelectedDeck = null;
			// the retried stage is a pass touch training (type 20), which the pass scene's pattern C runs
			s_Server.OverrideJson = json =>
			{
				JsonNode reply = JsonNode.Parse(json);
				reply["result"]["message"] = "";
				reply["result"]["training"]["questTrainingSet"]["tt"] = 20;
				return reply.ToJsonString();
			};

			dialog.OnClickRetry();
			RunUntil(() => Scenes.NextScene != SceneManager.Scene.None);

			Assert.Equal(SceneManager.Scene.InGameTrnPassC, Scenes.NextScene);
		}

		[Fact]
		public void LoginBonus_MarksTodayOnTheWeek_ThenShowsEachMessageAndFinishesOnce()
		{
			AjaxQuestController.Area.Model.Param data = UI_Logbo.CreateTestLoginBonusData();
			data.loginBonusDailyParam.DayIndex = 3;
			GameObject logboGo = new GameObject("Logbo");
			logboGo.SetActive(false);
			Logbo logbo = logboGo.AddComponent<Logbo>();
			TestSupport.SetField(logbo, "mLoginBonusData", data);
			logboGo.SetActive(true);
			GameObject weekGo = new GameObject("Weeks");
			weekGo.SetActive(false);
			for (int i = 0; i < 7; i++)
			{
				Obj(weekGo, "icon_" + i + "/o").SetActive(false);
				Obj(weekGo, "icon_" + i + "/o2").SetActive(false);
				Add<Image>(weekGo, "icon_" + i + "/icon");
			}
			LogboWeeks weeks = weekGo.AddComponent<LogboWeeks>();
			weekGo.SetActive(true);
			Func<int, string, bool> active = (day, mark) => Obj(weekGo, "icon_" + day + "/" + mark).activeSelf;

			weeks.Init(logbo);
			EngineLoop.Run(30);

			// day 3 is slot 2: the days before it are claimed, today gets its mark, the days after wait
			Assert.True(active(0, "o2") && active(1, "o2") && !active(2, "o2") && !active(3, "o2"));
			Assert.True(active(2, "o") && !active(1, "o") && !active(3, "o"));
			Assert.Equal(Color.gray, Obj(weekGo, "icon_1/icon").GetComponent<Image>().color);
			Assert.Equal(Color.white, Obj(weekGo, "icon_4/icon").GetComponent<Image>().color);

			int finished = 0;
			TestSupport.SetField(logbo, "onFinish", (System.Action)(() => finished++));
			logbo.SetStep(Logbo.Step.RESULT);
			var messages = new List<string>();
			for (int i = 0; i < 3; i++)
			{
				EngineLoop.Run(15);
				messages.Add(DialogMessage());
				UIManager.I.UIDialog.OnCloseButton();
			}
			EngineLoop.Run(15);

			Assert.Equal(new List<string> { data.loginBonusTotalMessage + "\n", data.loginBonusEventMessages[0], data.loginBonusEventMessages[1] }, messages);
			Assert.Equal(1, finished);
		}
	}
}
