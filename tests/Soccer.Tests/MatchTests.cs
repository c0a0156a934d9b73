using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading;
using Soccer.Common;
using UnityEngine;
using Xunit;

namespace Soccer.Tests
{
	/// <summary>
	/// The match and a training mini game, each from the step of GameManagerScript's own flow that the
	/// GameMain prefab's parts reach without the editor. UI_InGame.Open -> GameManagerScript.Open gets through
	/// LoadData and the bundle load with the server's match data, but GAME_INIT then needs the prefab's
	/// Punicon (PuniPow), PlIcon_prefab/ImgCanvas, GameUI_prefab and the server's form tables; so each test
	/// builds the parts the step reads and enters the flow where the prefab would have brought it.
	/// </summary>
	[Collection("EngineLoop")]
	public class MatchTests : IDisposable
	{
		private const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private static readonly GameServer.Instance s_Server = GameServer.Server.Start(0);

		public MatchTests()
		{
			Environment.SetEnvironmentVariable("SOCCER_SERVER", s_Server.Url);
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "soccer-match-tests-" + Guid.NewGuid().ToString("N")));
			// the scene Common with its managers (sound, scenes, network), as the player builds it
			Program.Boot();
		}

		public void Dispose()
		{
			s_Server.OverrideJson = null;
			EngineLoop.Reset();
		}

		private static object Get(object target, string name)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, ANY);
				if (f != null)
				{
					return f.GetValue(target);
				}
			}
			throw new MissingFieldException(target.GetType().Name, name);
		}

		[Fact]
		public void MatchGoalInPlayScoresAndTheConcedingTeamKicksOff()
		{
			// What MatchResourceInit and GameMatchInit leave: the pitch, the ball, the two goals, the score board.
			GameObject root = new GameObject("GameMain");
			FieldScript field = root.AddComponent<FieldScript>();
			PlayerManagerScript plMgr = root.AddComponent<PlayerManagerScript>();
			plMgr.enabled = false;
			GameManagerScript gameMgr = root.AddComponent<GameManagerScript>();
			GameObject ballGo = new GameObject("Ball");
			BallScript ball = ballGo.AddComponent<BallScript>();
			ball.Init();
			GoalScript[] goals = new GoalScript[2];
			for (int i = 0; i < 2; i++)
			{
				GameObject goalGo = new GameObject("GoalTeam" + i);
				goalGo.transform.position = new Vector3(0f, 0f, i == 0 ? -FieldScript.PTC_HEIGHT_H : FieldScript.PTC_HEIGHT_H);
				goals[i] = GoalScript.AddScript(goalGo);
			}
			GameUIScript ui = new GameObject("GameUI").AddComponent<GameUIScript>();
			ui.enabled = false;
			foreach (string img in new[] { "ImgScoreT0_0", "ImgScoreT0_1", "ImgScoreT1_0", "ImgScoreT1_1" })
			{
				TestSupport.SetField(ui, img, new GameObject(img).AddComponent<UnityEngine.UI.Image>());
			}
			TestSupport.SetField(ui, "ScSprNum", new Sprite[10]);
			TestSupport.SetField(gameMgr, "FieldScr", field);
			TestSupport.SetField(gameMgr, "PlMgrScr", plMgr);
			TestSupport.SetField(gameMgr, "BallGo", ballGo);
			TestSupport.SetField(gameMgr, "BallScr", ball);
			TestSupport.SetField(gameMgr, "GoalScr", goals);
			TestSupport.SetField(gameMgr, "MtcGameUIScr", ui);
			TestSupport.SetField(gameMgr, "StadiumScr", new GameObject("Stadium").AddComponent<StadiumScript>());
			TestSupport.SetField(gameMgr, "MtcPhase0", Enum.Parse(typeof(GameManagerScript).GetNestedType("MATCH_PHASE", ANY), "MTC_IN_GAME"));
			MethodInfo move = typeof(GameManagerScript).GetMethod("GameMatchMove", ANY);

			// in play, team 0 puts the ball under the bar of the goal team 1 defends (+z)
			ball.SetNoFitBallPos(new Vector3(1f, 0.5f, FieldScript.PTC_HEIGHT_H + 0.5f));
			EngineLoop.Frame();
			move.Invoke(gameMgr, null);

			Assert.Equal("MTC_GOAL", Get(gameMgr, "MtcPhase0").ToString());
			Assert.Equal(1, gameMgr.startBallTeam);
			Assert.Equal(0, gameMgr.MtcGetScore(0));

			// the goal demo counts it once
			move.Invoke(gameMgr, null);
			move.Invoke(gameMgr, null);
			Assert.Equal(1, gameMgr.MtcGetScore(0));
			Assert.Equal(0, gameMgr.MtcGetScore(1));

			// What the half-time and final demos read: the fade prefab, the player icons, the touch state, the
			// score board's technical point texts (no effect played yet), the match data's play points.
			GameObject fade = new GameObject("FadeFilter");
			fade.SetActive(false);
			GameObject panel = new GameObject("Panel");
			panel.transform.SetParent(fade.transform);
			panel.AddComponent<UnityEngine.UI.Image>();
			TestSupport.SetField(fade.AddComponent<FadeFilterScript>(), "PanelGo", panel);
			fade.SetActive(true);
			TestSupport.SetField(gameMgr, "FadeFilterPrefab", fade);
			TestSupport.SetField(gameMgr, "GameMainParent", root);
			TestSupport.SetField(gameMgr, "PlIconGo", new GameObject("PlIcon_prefab"));
			TestSupport.SetField(gameMgr, "PuniSts", new PuniStatusData());
			TestSupport.SetField(plMgr, "FieldScr", field);
			gameMgr.GameMatchModel.playPoints = new System.Collections.Generic.Dictionary<int, PlayPointModel.Param>();
			GameObject tech = new GameObject("TechPts");
			tech.SetActive(false);
			TestSupport.SetField(ui, "GameMgrScr", gameMgr);
			TestSupport.SetField(ui, "TechPtsPlus", tech.AddComponent<TechnicalPointText>());
			TestSupport.SetField(ui, "TechPtsMinus", tech.AddComponent<TechnicalPointText>());
			UnityEngine.UI.Text techText = new GameObject("TextTechPts").AddComponent<UnityEngine.UI.Text>();
			TestSupport.SetField(ui, "TextTechPts", techText);
			Action<Func<bool>> playWhile = cond =>
			{
				for (int i = 0; i < 300 && cond(); i++)
				{
					EngineLoop.Frame();
					move.Invoke(gameMgr, null);
				}
			};
			Func<string> phase = () => Get(gameMgr, "MtcPhase0").ToString();

			// play on (the restart as the prefab's players would make it) with the half's clock out (no time is
			// set): the ball over the touch line ends the first half; half time syncs the points and reaches the
			// second half's restart
			object inGame = Get(gameMgr, "MtcPhase0").GetType().GetField("MTC_IN_GAME").GetValue(null);
			TestSupport.SetField(gameMgr, "MtcPhase0", inGame);
			goals[0].Reset();
			goals[1].Reset();
			ball.SetNoFitBallPos(new Vector3(FieldScript.PTC_WIDTH_H + 1f, 0.2f, 0f));
			move.Invoke(gameMgr, null);
			Assert.Equal("MTC_HALF_END_DEMO", phase());
			playWhile(() => phase() == "MTC_HALF_END_DEMO");
			Assert.Equal("MTC_GAME_REINIT", phase());
			Assert.Equal("0 pt", techText.text);
			Assert.Equal(1, Get(gameMgr, "MtcRound"));

			// the second half runs out the same way: the final whistle, then the result with the win banner
			TestSupport.SetField(gameMgr, "MtcPhase0", inGame);
			move.Invoke(gameMgr, null);
			Assert.Equal("MTC_GAME_END_DEMO", phase());
			playWhile(() => phase() == "MTC_GAME_END_DEMO");
			Assert.Equal("MTC_GAME_RESULT", phase());
			bool[] banners = (bool[])Get(gameMgr, "MtcMuiFlags");
			bool[] effects = (bool[])Get(gameMgr, "MtcMefFlags");
			int win = (int)Enum.Parse(typeof(GameManagerScript).GetNestedType("MTC_MUI", ANY), "MTCmui_Win");
			playWhile(() => !banners[win] && (int)Get(gameMgr, "MtcPhase1") < 3);
			Assert.True(banners[win]);
			Assert.True(effects[0]);	// MTCmef_Win
			// the demo waits, then hides them before the result is sent
			playWhile(() => (int)Get(gameMgr, "MtcPhase1") < 3);
			Assert.False(banners[win] || effects[0]);
		}

		[Fact]
		public void CrowdChantEndsAndCommentaryFinishesWithSeveralVoices()
		{
			// The home crowd as SoundUtil sets it up; the chant sounds are bundles that are not here.
			var chants = new Dictionary<int, SoundChantModel.Param>();
			chants[(int)AudienceControlScript.CHANTTRGEVENT.KICKOFF] = new SoundChantModel.Param { ctn = "chant", tsb = 0.5f };
			AudienceControlScript crowd = new GameObject("AudienceControl_Home").AddComponent<AudienceControlScript>();
			crowd.Setup(true, "AUDIENCE_A", new[] { "chant", "cheer", "overcome", "pileup", "chance" }, new List<SoundAudienceTriggerModel.Param>(), chants);
			// the normal chant is playing and the kick-off asks for it again: it runs its time, then quiet follows
			TestSupport.SetField(crowd, "PlayingChant", AudienceControlScript.CHANTTYPE.CHANT);
			TestSupport.SetField(crowd, "RsvChant", AudienceControlScript.CHANTTYPE.NONE);
			crowd.SetChantChangeTrgEvent(AudienceControlScript.CHANTTRGEVENT.KICKOFF);
			for (int i = 0; i < 30; i++)
			{
				EngineLoop.Frame();
			}
			Assert.Equal(1, Get(crowd, "EnvPlayPhase"));
			// the quiet ends: the chant starts again though its sound is missing
			TestSupport.SetField(crowd, "ChantPlayTimer", 0f);
			EngineLoop.Frame();
			Assert.Equal(0, Get(crowd, "EnvPlayPhase"));

			// The commentary with two calls going when the match ends: it stops them all, so the next match calls anew.
			var triggers = new List<SoundPlaybyplayTriggerModel.Param>();
			foreach (string trigger in new[] { "GOAL", "SHOOT" })
			{
				triggers.Add(new SoundPlaybyplayTriggerModel.Param { tn = trigger, sn = "voice_" + trigger, pp = 100f, sis = 5f });
			}
			PlayByPlayVoiceControlScript voice = new GameObject("PlayByPlayVoiceControl").AddComponent<PlayByPlayVoiceControlScript>();
			voice.Setup("PLAYBYPLAY_VOICE", new List<SoundPlaybyplayNameModel.Param>(), triggers);
			Assert.Equal(PlayByPlayVoiceControlScript.TrgEventRes.OK, voice.RequestTrgEvent("GOAL", "", "", null));
			Assert.Equal(PlayByPlayVoiceControlScript.TrgEventRes.OK, voice.RequestTrgEvent("SHOOT", "", "", null));
			voice.Finish();
			Assert.Equal(PlayByPlayVoiceControlScript.TrgEventRes.OK, voice.RequestTrgEvent("GOAL", "", "", null));
		}

		[Fact]
		public void KeepersSaveOfAShotIsCalledForTheKeepersTeam()
		{
			GameObject root = new GameObject("GameMain");
			PlayerManagerScript plMgr = root.AddComponent<PlayerManagerScript>();
			plMgr.enabled = false;
			GameManagerScript gameMgr = root.AddComponent<GameManagerScript>();
			TestSupport.SetField(gameMgr, "PlMgrScr", plMgr);
			TestSupport.SetField(gameMgr, "MtcInPlayFlag", true);
			// a plain shot, no skill, no set play, on target
			BallKickInfoData shot = plMgr.GetBallKickInfo();
			shot.actSklNo = -1;
			shot.atrbShoot = true;
			shot.isShStsActive = true;

			string[] lines = new string[2];
			for (int tm = 0; tm < 2; tm++)
			{
				PlayerScript keeper = new GameObject("Keeper" + tm).AddComponent<PlayerScript>();
				TestSupport.SetField(keeper, "PlayerTm", tm);
				shot.teamNo = 1 - tm;
				gameMgr.SetRealCondition_Keeper(keeper, true);
				lines[tm] = (string)Get(gameMgr, "MtcRC_DelayCode");
			}
			Assert.Equal("DEFENSE0008", lines[0]);
			Assert.Equal("DEFENSE0013", lines[1]);
		}

		[Fact]
		public void BaseballPointDialogPopsIn()
		{
			// The baseball game's point dialog as its prefab holds it: the window, the two row prefabs, the list.
			GameObject root = new GameObject("UI_BaseballPointDialog");
			root.SetActive(false);
			Soccer.UI.Dialog.UI_BaseballPointDialog dialog = root.AddComponent<Soccer.UI.Dialog.UI_BaseballPointDialog>();
			GameObject window = new GameObject("Window");
			window.transform.SetParent(root.transform, false);
			TestSupport.SetField(dialog, "m_Window", window);
			TestSupport.SetField(dialog, "nodePreafabOdd", new GameObject("NodeOdd"));
			TestSupport.SetField(dialog, "nodePreafabEven", new GameObject("NodeEven"));
			TestSupport.SetField(dialog, "nodeParent", new GameObject("Nodes"));
			root.SetActive(true);

			dialog.Open();
			for (int i = 0; i < 15; i++)
			{
				EngineLoop.Frame();
			}
			Assert.Equal(Vector3.one, root.transform.localScale);
			Assert.Equal(Vector3.one, window.transform.localScale);
		}

		[Fact]
		public void OffsideLinesOfAMatchWithoutARefereeHaveNoMargin()
		{
			// A match whose data names no referee, the ball in team 0's half, no defenders placed yet.
			GameObject root = new GameObject("GameMain");
			PlayerManagerScript plMgr = root.AddComponent<PlayerManagerScript>();
			plMgr.enabled = false;
			GameManagerScript gameMgr = root.AddComponent<GameManagerScript>();
			BallScript ball = new GameObject("Ball").AddComponent<BallScript>();
			ball.Init();
			ball.transform.position = new Vector3(0f, 0.2f, -10f);
			TestSupport.SetField(gameMgr, "BallScr", ball);
			TestSupport.SetField(gameMgr, "_gameMatchModel", new GameMatchModel.Param { match = new GameMatchInfoModel.Param() });
			TestSupport.SetField(plMgr, "GameMgrScr", gameMgr);

			// each line is held at the ball or the halfway line, with no referee's allowance
			Assert.Equal(-10f, plMgr.CalcOffsideLineTeam0().z, 3);
			Assert.Equal(0f, plMgr.CalcOffsideLineTeam1().z, 3);
		}

		[Fact]
		public void SupervisorOrdersOfAPairGiveTheirBonusInEitherOrder()
		{
			// the coach's orders during a match, as SupervisionOrderUIScript applies them for team 0
			GameObject root = new GameObject("GameMain");
			PlayerManagerScript plMgr = root.AddComponent<PlayerManagerScript>();
			plMgr.enabled = false;
			supervisionScript spv = root.AddComponent<supervisionScript>();
			spv.enabled = false;
			TestSupport.SetField(spv, "GameMgrScr", root.AddComponent<GameManagerScript>());
			TestSupport.SetField(spv, "PlMgrScr", plMgr);
			TestSupport.SetField(spv, "FormMgrScr", root.AddComponent<FormManager>());

			// orders 2 and 3 are a pair: the second of them applied adds 0.1 to the attack, and its clear takes it back
			spv.SupervisionOrder(2, true, 0);
			spv.SupervisionOrder(3, true, 0);
			Assert.Equal(0.1f, plMgr.teamOfenseRate[0], 3);
			spv.SupervisionOrder(3, false, 0);
			Assert.Equal(0f, plMgr.teamOfenseRate[0], 3);
		}

		[Fact]
		public void TrainingSendsItsResultAndMovesToTheResult()
		{
			// What GameTrnInit leaves, and the training UI's point counter.
			GameObject root = new GameObject("GameMain");
			PlayerManagerScript plMgr = root.AddComponent<PlayerManagerScript>();
			plMgr.enabled = false;
			GameManagerScript gameMgr = root.AddComponent<GameManagerScript>();
			TestSupport.SetField(gameMgr, "PlMgrScr", plMgr);
			GameObject uiGo = new GameObject("TrainingUI");
			uiGo.SetActive(false);
			Training.UI.TrainingUI trainingUI = uiGo.AddComponent<Training.UI.TrainingUI>();
			Training.UI.ImageNum pointNum = new GameObject("Point").AddComponent<Training.UI.ImageNum>();
			TestSupport.SetField(pointNum, "mValue", 1234);
			Training.UI.CountUpImageNum point = pointNum.gameObject.AddComponent<Training.UI.CountUpImageNum>();
			TestSupport.SetField(point, "mImageNum", pointNum);
			TestSupport.SetField(trainingUI, "mPoint", point);
			TestSupport.SetField(gameMgr, "trainingUI", trainingUI);
			gameMgr.gameResultData.Init(GameResultData.GameType.Training, true);
			var output = new Training.OutputParam();
			output.successCount = 3;
			output.failureCount = 2;
			TestSupport.SetField(gameMgr, "mTrainingOutputParam", output);

			// the volley drill after its time-up (ReqResult): it asks for the result
			Type drillType = typeof(GameManagerScript).GetNestedType("GameMgrTrnVolleyKickTarget", ANY);
			Type phaseType = typeof(GameManagerScript).GetNestedType("TrainingModule", ANY).GetNestedType("PHASE", ANY);
			object drill = Activator.CreateInstance(drillType, true);
			TestSupport.SetField(drill, "gameMgr", gameMgr);
			TestSupport.SetField(drill, "mPhase0", Enum.Parse(phaseType, "REQ_RESULT"));
			MethodInfo update = drillType.GetMethod("Update", ANY, null, Type.EmptyTypes, null);
			// the server's clear: the stage (a training) with its three sub missions, the user's levels
			s_Server.OverrideJson = json =>
			{
				JsonNode reply = JsonNode.Parse(json);
				reply["result"]["questStage"] = JsonNode.Parse("{\"n\": \"Volley\", \"t\": 2, \"smi\": 1, \"smi1\": 2, \"smi2\": 3}");
				reply["result"]["submissions"] = JsonNode.Parse("{\"1\": {\"_text\": \"a\"}, \"2\": {\"_text\": \"b\"}, \"3\": {\"_text\": \"c\"}}");
				reply["result"]["preSubMissionStates"] = JsonNode.Parse("[true, false, false]");
				reply["result"]["nowSubMissionStates"] = JsonNode.Parse("[true, true, false]");
				reply["result"]["expLevels"] = JsonNode.Parse("[{\"l\": 1, \"e\": 0}, {\"l\": 2, \"e\": 100}]");
				reply["result"]["totalPlayPoint"] = 1234;
				return reply.ToJsonString();
			};

			for (int i = 0; i < 2000 && Get(drill, "mPhase0").ToString() == "REQ_RESULT"; i++)
			{
				update.Invoke(drill, null);
				EngineLoop.Frame();
				Thread.Sleep(1);
			}

			// the server took quest/clear: on to the result, with the UI's points and the drill's counts sent
			Assert.Equal("RESULT", Get(drill, "mPhase0").ToString());
			string[] sent = gameMgr.gameResultData.GetSendString().Split('|');
			Assert.Equal(((int)GameResultData.GameType.Training).ToString(), sent[0]);
			Assert.StartsWith("1234,3,2,", sent[1]);
			// and the result screen has the clear's result
			Soccer.UIScene.QuestResultData shown = Singleton<DataManager>.I.SceneData.QuestResultData;
			Assert.Equal(Soccer.UIScene.QuestResultData.QuestType.TRAINING, shown.questType);
			Assert.Equal("Volley", shown.questName);
			Assert.Equal(1234, shown.techPoint);
		}
	}
}
