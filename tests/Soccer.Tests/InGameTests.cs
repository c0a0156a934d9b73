using System;
using System.Reflection;
using Soccer.Common;
using UnityEngine;
using Xunit;

namespace Soccer.Tests
{
	/// <summary>
	/// The rules the match and the training mini games rest on: the ball's flight, the pitch and goal checks that judge a
	/// kick, the dribble course, the formation master data and the result data sent after a match.
	/// </summary>
	[Collection("EngineLoop")]
	public class InGameTests : IDisposable
	{
		public InGameTests()
		{
			EngineLoop.Reset();
		}

		public void Dispose()
		{
			EngineLoop.Reset();
		}

		private static BallScript CreateBall(Vector3 pos)
		{
			GameObject go = new GameObject("Ball");
			go.transform.position = pos;
			BallScript ball = go.AddComponent<BallScript>();
			ball.Init();
			return ball;
		}

		// Runs frames until the ball first touches the ground after the kick; returns where.
		private static Vector3 RunToFirstBound(BallScript ball, int maxFrames = 300)
		{
			for (int i = 0; i < maxFrames && !ball.isBound; i++)
			{
				EngineLoop.Frame();
			}
			Assert.True(ball.isBound, "the ball never came down");
			return ball.transform.position;
		}

		[Fact]
		public void KickToLandPositionComesDownOnTheTarget()
		{
			BallScript ball = CreateBall(new Vector3(0f, 0.2f, 0f));
			Vector3 target = new Vector3(6f, 0f, 18f);

			ball.ShotByLandPos(target, 30f, true, true, false, 0f, 0f, 0f, 0f, 0f, 0f);

			Assert.Equal(target, ball.GetTracePos());
			Assert.True(ball.IsBallShot());
			Vector3 landed = RunToFirstBound(ball);
			Assert.InRange(new Vector2(landed.x - target.x, landed.z - target.z).magnitude, 0f, 1.0f);
		}

		[Fact]
		public void CurvedKickBendsInFlightAndStillLandsOnTheTarget()
		{
			BallScript ball = CreateBall(new Vector3(0f, 0.2f, 0f));
			Vector3 target = new Vector3(0f, 0f, 25f);

			// a 30 degree curve that starts 15 degrees off the line, with a drive over the second half of the flight
			ball.ShotByLandPos(target, 20f, true, true, false, 0f, 30f, -15f, 0.5f, 0.5f, 0f);

			float widest = 0f;
			for (int i = 0; i < 300 && !ball.isBound; i++)
			{
				EngineLoop.Frame();
				widest = Mathf.Max(widest, Mathf.Abs(ball.transform.position.x));
			}
			Assert.True(ball.isBound, "the ball never came down");
			Assert.InRange(widest, 1f, 3f);
			Vector3 landed = ball.transform.position;
			Assert.InRange(new Vector2(landed.x - target.x, landed.z - target.z).magnitude, 0f, 1.0f);
		}

		[Fact]
		public void KickPowerAndDirectionSetTheLaunchVelocity()
		{
			BallScript ball = CreateBall(new Vector3(0f, 0.2f, 0f));

			// Force is divided by the ball's mass; the angle lifts the XZ direction.
			ball.ShotByDirParams(new Vector3(1f, 0f, 0f), 45f, 9f, false);

			Vector3 v = ball.GetBallVelocity();
			float speed = 9f / ball.ballMass;
			Assert.Equal(speed, v.magnitude, 3);
			Assert.Equal(v.x, v.y, 3);
			Assert.Equal(0f, v.z, 3);

			// A grounder rolls out and stops where it was aimed.
			BallScript roller = CreateBall(new Vector3(0f, 0.2f, 0f));
			roller.ShotByLandPos(new Vector3(0f, 0f, 10f), 0f, false, false, true, 0f, 0f, 0f, 0f, 0f, 0f);
			for (int i = 0; i < 300 && !roller.IsBallStop(); i++)
			{
				EngineLoop.Frame();
			}
			Assert.True(roller.IsBallStop());
			Assert.InRange(roller.transform.position.z, 9.5f, 10.5f);
		}

		[Fact]
		public void BallThatLeavesTheLineIsJudgedOnThePitch()
		{
			GameObject fieldGo = new GameObject("Field");
			FieldScript field = fieldGo.AddComponent<FieldScript>();

			Vector3 inside = new Vector3(10f, 0f, 20f);
			Vector3 overTouchLine = new Vector3(FieldScript.PTC_WIDTH_H + 0.5f, 0f, 20f);
			Vector3 overGoalLine = new Vector3(10f, 0f, -FieldScript.PTC_HEIGHT_H - 0.5f);
			int side;
			Assert.True(field.checkLine(inside));
			Assert.False(field.checkLine(overTouchLine));
			Assert.False(field.CheckPitchLine(overTouchLine, out side));
			Assert.Equal(0, side);
			Assert.False(field.CheckPitchLine(overGoalLine, out side));
			Assert.Equal(1, side);
			Assert.True(field.checkLineSimple(overTouchLine, 1f));

			// Team 0 defends -z: the penalty area there is its own, and a shot at +z aims at the goal it attacks.
			Assert.True(field.IsPenaltyArea(0, new Vector3(0f, 0f, -40f)));
			Assert.False(field.IsPenaltyArea(1, new Vector3(0f, 0f, -40f)));
			Assert.True(field.IsShootReady(0, new Vector3(0f, 0f, 30f), Vector3.forward, 30f));
			Assert.False(field.IsShootReady(0, new Vector3(0f, 0f, 30f), Vector3.back, 30f));
			Assert.False(field.IsShootReady(0, new Vector3(0f, 0f, -30f), Vector3.forward, 30f));

			// The grid is seen from the attacking side: row 0 and the middle column in front of the attacked goal.
			GridPoint g0 = field.GetGridPoint(0, new Vector3(0f, 0f, 45f));
			GridPoint g1 = field.GetGridPoint(1, new Vector3(0f, 0f, -45f));
			Assert.Equal(0, g0.z);
			Assert.Equal(2, g0.x);
			Assert.Equal(g0.z, g1.z);
			Assert.Equal(4, field.GetGridPoint(0, new Vector3(0f, 0f, -45f)).z);
		}

		private const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		private static void SetField(object target, Type type, string name, object value)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, ANY);
				if (f != null)
				{
					f.SetValue(target, value);
					return;
				}
			}
			throw new MissingFieldException(type.Name, name);
		}

		private static object Call(object target, Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, ANY, null, Type.EmptyTypes, null);
				if (m != null)
				{
					return m.Invoke(target, null);
				}
			}
			throw new MissingMethodException(type.Name, name);
		}

		[Fact]
		public void VolleyKickTargetJudgesABallThatLeavesTheLineOrComesBack()
		{
			// The pitch, the player manager, the ball and the shooter the volley drill judges with.
			GameObject root = new GameObject("GameMain");
			FieldScript field = root.AddComponent<FieldScript>();
			PlayerManagerScript plMgr = root.AddComponent<PlayerManagerScript>();
			GameManagerScript gameMgr = root.AddComponent<GameManagerScript>();
			BallScript ball = CreateBall(new Vector3(0f, 0.2f, 30f));
			PlayerScript shooter = new GameObject("Shooter").AddComponent<PlayerScript>();
			KickTargetPanels panels = new GameObject("Panels").AddComponent<KickTargetPanels>();
			SetField(gameMgr, typeof(GameManagerScript), "FieldScr", field);
			SetField(gameMgr, typeof(GameManagerScript), "PlMgrScr", plMgr);
			SetField(gameMgr, typeof(GameManagerScript), "BallGo", ball.gameObject);
			SetField(gameMgr, typeof(GameManagerScript), "BallScr", ball);

			Type drillType = typeof(GameManagerScript).GetNestedType("GameMgrTrnVolleyKickTarget", ANY);
			int judgeResult = (int)Enum.Parse(drillType.GetNestedType("IN_GAME_PHASE", ANY), "JUDGE_RESULT");
			Func<object> newDrill = () =>
			{
				object drill = Activator.CreateInstance(drillType, true);
				SetField(drill, drillType, "gameMgr", gameMgr);
				SetField(drill, drillType, "mKickTargetPanels", panels);
				SetField(drill, drillType, "mControlPlayer", shooter);
				return drill;
			};

			// Still flying toward the panels inside the pitch: nothing is judged yet.
			object flying = newDrill();
			ball.transform.position = new Vector3(0f, 1.5f, 30f);
			ball.ballRigidbody.velocity = new Vector3(0f, 2f, 10f);
			Call(flying, drillType, "GamePlayJudge");
			Assert.NotEqual(judgeResult, (int)Call(flying, drillType, "get_Phase1"));

			// Over the goal line: a miss, and the ball is stopped where it left.
			object overLine = newDrill();
			ball.transform.position = new Vector3(0f, 1f, FieldScript.PTC_HEIGHT_H + 1f);
			Call(overLine, drillType, "GamePlayJudge");
			Assert.Equal(judgeResult, (int)Call(overLine, drillType, "get_Phase1"));
			Assert.Equal(2, (int)Call(overLine, drillType, "GetRequestAdvice"));
			Assert.Equal(Vector3.zero, ball.GetBallVelocity());

			// Coming back toward the kicker: also a miss.
			object back = newDrill();
			ball.transform.position = new Vector3(0f, 1f, 40f);
			ball.ballRigidbody.velocity = new Vector3(0f, 0f, -3f);
			Call(back, drillType, "GamePlayJudge");
			Assert.Equal(judgeResult, (int)Call(back, drillType, "get_Phase1"));
			Assert.Equal(Vector3.zero, ball.GetBallVelocity());
		}

		[Fact]
		public void VolleyPlaceInfoReadsDotDecimalsOnADeviceWithCommaDecimals()
		{
			// Player x, z; 3 steps; 3 panel counts; per machine x, z, angle and 3 sets of power, blur, angle, blur.
			string row = "1.5,30.5,0,3,6,2,3,4,"
				+ "-8.5,40,12.5,14.5,0.5,30,2.5,15,0.5,30,2.5,16,0.5,30,2.5,"
				+ "8.5,40,-12.5,14.5,0.5,30,2.5,15,0.5,30,2.5,16,0.5,30,2.5";
			System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				var place = new VolleyKickTargetPlaceInfo(row);
				Assert.Equal(new Vector3(1.5f, 0f, 30.5f), place.playerPos);
				Assert.Equal(new Vector3(-8.5f, 0f, 40f), place.machinePlaceInfo[0].pos);
				Assert.Equal(12.5f, place.machinePlaceInfo[0].angle);
				Assert.Equal(0.5f, place.machinePlaceInfo[1].machineParam[2].powerBlur);
			}
			finally
			{
				System.Globalization.CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void MovingPanelsSwapAgainAfterATurnWithOnePanelLeft()
		{
			MovingKickTargetPanels panels = new GameObject("Panels").AddComponent<MovingKickTargetPanels>();
			Transform left = new GameObject("PanelL").transform;
			Transform right = new GameObject("PanelR").transform;
			left.position = new Vector3(-2f, 1f, 40f);
			right.position = new Vector3(2f, 1f, 40f);
			Transform[,] pool = new Transform[6, 12];
			pool[(int)KickTargetPanels.PanelType.Num2, 0] = left;
			pool[(int)KickTargetPanels.PanelType.Num2, 1] = right;
			SetField(panels, typeof(KickTargetPanels), "mPanels", pool);

			// One panel was hit and is hidden: nothing to swap this turn.
			right.gameObject.SetActive(false);
			panels.MovePanels(2);
			EngineLoop.Frame();
			Assert.Equal(new Vector3(-2f, 1f, 40f), left.position);

			// Both shown again: the next turn swaps them.
			right.gameObject.SetActive(true);
			panels.MovePanels(2);
			for (int i = 0; i < 60; i++)
			{
				EngineLoop.Frame();
			}
			Assert.Equal(new Vector3(2f, 1f, 40f), left.position);
			Assert.Equal(new Vector3(-2f, 1f, 40f), right.position);
		}

		[Fact]
		public void GoalCountsOnlyABallUnderTheBarBetweenThePosts()
		{
			GameObject root = new GameObject("GameMain");
			root.AddComponent<FieldScript>();
			GameManagerScript gameMgr = root.AddComponent<GameManagerScript>();
			BallScript ball = CreateBall(new Vector3(0f, 0.2f, 0f));
			SetField(gameMgr, typeof(GameManagerScript), "BallScr", ball);
			GameObject goalGo = new GameObject("Goal0");
			goalGo.transform.position = new Vector3(0f, 0f, -FieldScript.PTC_HEIGHT_H);
			GoalScript goal = GoalScript.AddScript(goalGo);

			ball.SetNoFitBallPos(new Vector3(1f, 4f, -FieldScript.PTC_HEIGHT_H - 0.5f));	// over the bar
			EngineLoop.Frame();
			Assert.False(goal.IsGoalInBall());

			ball.SetNoFitBallPos(new Vector3(5f, 0.5f, -FieldScript.PTC_HEIGHT_H - 0.5f));	// wide of the post
			EngineLoop.Frame();
			Assert.False(goal.IsGoalInBall());

			ball.SetNoFitBallPos(new Vector3(1f, 0.5f, -FieldScript.PTC_HEIGHT_H - 0.5f));
			EngineLoop.Frame();
			Assert.True(goal.IsGoalInBall());
			goal.Reset();
			Assert.False(goal.IsGoalInBall());
		}

		[Fact]
		public void GoalNetSphereIsOnOnlyWhileTheBallIsAtTheGoalMouth()
		{
			GameObject root = new GameObject("GameMain");
			root.AddComponent<FieldScript>();
			GameManagerScript gameMgr = root.AddComponent<GameManagerScript>();
			BallScript ball = CreateBall(new Vector3(0f, 0.2f, 0f));
			SetField(gameMgr, typeof(GameManagerScript), "BallScr", ball);
			GameObject goalGo = new GameObject("Goal0");
			goalGo.transform.position = new Vector3(0f, 0f, -FieldScript.PTC_HEIGHT_H);
			GameObject netGo = new GameObject("NetHitObj");
			SphereCollider sphere = netGo.AddComponent<SphereCollider>();
			NetHitObjScript net = netGo.AddComponent<NetHitObjScript>();
			net.GoalScrs = new[] { GoalScript.AddScript(goalGo) };

			EngineLoop.Frame();	// in play on the centre spot
			Assert.False(sphere.enabled);

			ball.SetNoFitBallPos(new Vector3(1f, 0.5f, -FieldScript.PTC_HEIGHT_H + 0.5f));	// in front of the goal line
			EngineLoop.Frame();
			Assert.True(sphere.enabled);

			ball.SetNoFitBallPos(new Vector3(10f, 0.5f, -FieldScript.PTC_HEIGHT_H + 0.5f));	// wide of the post
			EngineLoop.Frame();
			Assert.False(sphere.enabled);
		}

		[Fact]
		public void DribbleCourseCountsConesItemsAndCheckpoints()
		{
			// Cones (cb), a drink (re), a blue orb (ob), a line checkpoint (l) and one area (p); table coordinates
			// are moved by x-32 and z mirrored from 47.
			var place = new SpeedDribblePlaceInfo("st,32,47,cb,32,40,re,36,40,ob,28,40,l,32,30,p,22,47,42,27");
			GameObject trackGo = new GameObject("Track");
			DribbleTrack track = trackGo.AddComponent<DribbleTrack>();
			track.SetPlaceInfo(place);
			GameObject playerGo = new GameObject("Player");
			PlayerScript player = playerGo.AddComponent<PlayerScript>();
			track.Init(player);

			playerGo.transform.position = new Vector3(0f, 0f, 7f);
			track.UpdateTrack();
			Assert.True(track.isHitBlock);
			track.UpdateTrack();
			Assert.False(track.isHitBlock);	// still touching the same cone: counted once

			playerGo.transform.position = new Vector3(4f, 0f, 7f);
			track.UpdateTrack();
			Assert.True(track.isHitHealingItem);
			track.UpdateTrack();
			Assert.False(track.isHitHealingItem);	// taken

			playerGo.transform.position = new Vector3(-4f, 0f, 7f);
			track.UpdateTrack();
			Assert.True(track.isHitOrbItem);

			playerGo.transform.position = new Vector3(0f, 0f, 17f);
			track.UpdateTrack();
			Assert.Equal(1, track.passCheckPointCount);

			track.Reset(true, true);
			playerGo.transform.position = new Vector3(4f, 0f, 7f);
			track.UpdateTrack();
			Assert.True(track.isHitHealingItem);

			// Leaving the area puts the position back on its edge.
			int area;
			Vector3 clamped = track.CheckAeraPosition(new Vector3(30f, 0f, 0f), 0, out area);
			Assert.Equal(0, area);
			Assert.Equal(10f, clamped.x);
		}

		[Fact]
		public void FormationRunCommandsEndWithFullTeamsOnThePitch()
		{
			// Two full teams (a keeper and ten outfield players each) and the ball; one player of team 1 in the
			// formation attack and defence commands, each at the point where its time is up.
			GameObject root = new GameObject("GameMain");
			PlayerManagerScript plMgr = root.AddComponent<PlayerManagerScript>();
			plMgr.enabled = false;
			GameManagerScript gameMgr = root.AddComponent<GameManagerScript>();
			new GameObject("TimeManager").AddComponent<TimeManager>();
			SetField(gameMgr, typeof(GameManagerScript), "BallScr", CreateBall(new Vector3(0f, 0.2f, 0f)));
			SetField(plMgr, typeof(PlayerManagerScript), "GameMgrScr", gameMgr);
			PlayerScript[,] players = (PlayerScript[,])typeof(PlayerManagerScript).GetField("PlayerScrs", ANY).GetValue(plMgr);
			for (int tm = 0; tm < 2; tm++)
			{
				for (int no = 0; no < 11; no++)
				{
					players[tm, no] = new GameObject("Player" + tm + "_" + no).AddComponent<PlayerScript>();
					SetField(players[tm, no], typeof(PlayerScript), "PlayerTm", tm);
					SetField(players[tm, no], typeof(PlayerScript), "PlayerNo", no);
				}
			}
			PlayerScript player = players[1, 5];
			SetField(player, typeof(PlayerScript), "PlMgrScr", plMgr);
			SetField(player, typeof(PlayerScript), "TargetTm", 0);
			SetField(player, typeof(PlayerScript), "AiCmdPhase", 1);

			SetField(player, typeof(PlayerScript), "AiCmdTimer", -1f);
			Assert.True((bool)typeof(PlayerScript).GetMethod("AIFormRunOff", ANY).Invoke(player, null));
			SetField(player, typeof(PlayerScript), "AiCmdTimer", 10f);
			Assert.True((bool)typeof(PlayerScript).GetMethod("AIFormRunDef", ANY).Invoke(player, null));
		}

		[Fact]
		public void FormationPositionsComeFromTheMasterData()
		{
			FormationsModel model = BaseModel.Load<FormationsModel>();
			Assert.NotNull(model);
			FormationModel.Param f = model.formations[0];
			Assert.Equal(16, f.positions.Count);
			Assert.Equal(Vector2.zero, f.positions[0]);
			Assert.Equal(new Vector2(0.15f, 0.22f), f.positions[1]);
			Assert.Equal(new Vector2(0.15f, 0.78f), f.enemyPositions[1]);
		}

		[Fact]
		public void KickOffKeepsTheOpponentsDeckFormation()
		{
			// Both teams' deck formations and the templates, the pitch, the ball and the player manager the
			// formation manager places the teams with.
			GameObject root = new GameObject("GameMain");
			FieldScript field = root.AddComponent<FieldScript>();
			PlayerManagerScript plMgr = root.AddComponent<PlayerManagerScript>();
			plMgr.enabled = false;
			GameManagerScript gameMgr = root.AddComponent<GameManagerScript>();
			FormManager formMgr = root.AddComponent<FormManager>();
			SetField(gameMgr, typeof(GameManagerScript), "BallScr", CreateBall(new Vector3(0f, 0.2f, 0f)));
			SetField(plMgr, typeof(PlayerManagerScript), "GameMgrScr", gameMgr);
			SetField(formMgr, typeof(FormManager), "FieldScr", field);
			SetField(formMgr, typeof(FormManager), "PlMgrScr", plMgr);
			SetField(formMgr, typeof(FormManager), "mFormPoss", new Vector3[][] { new Vector3[10], new Vector3[10] });
			Func<float, FormData> form = z =>
			{
				FormData f = new FormData();
				for (int i = 0; i < 10; i++)
				{
					f.form_pos.Add(new FormPos(FormPos.TYPE_MF, new Vector3(i - 4.5f, 0f, z)));
				}
				return f;
			};
			FormData[] decks = { form(-10f), form(10f) };
			FormData opponentsDeck = decks[1];
			SetField(formMgr, typeof(FormManager), "mFormInFiled", new FormData[] { form(-5f), form(5f) });
			SetField(formMgr, typeof(FormManager), "mFormInFiledUserDeck", decks);

			// in play, the kick-off (team 1 lines up in its template), then in play again
			formMgr.SetFmMode_inGame();
			formMgr.SetFmMode_KickOff();
			formMgr.SetFmMode_inGame();

			// team 1's deck is still its own, not the template it lined up in
			Assert.Same(opponentsDeck, decks[1]);
		}

		[Fact]
		public void MatchResultDataCarriesSidesLinesAndFouls()
		{
			GameResultData data = new GameResultData();
			data.Init(GameResultData.GameType.Match, true);
			data.AddMember(GameSide.Own, PlayerIndexNo.IndexNo1, true, 1001, 5);
			data.AddEventLineOut(ResultInGameEvent.Period.FirstHalf, 300, GameSide.Away, FieldLine.GoalLine);
			data.AddEventFoul(ResultInGameEvent.Period.SecondHalf, 120, GameSide.Own, PlayerIndexNo.IndexNo1, ResultInGameEvent.FoulType.Yellow);

			string[] parts = data.GetSendString().Split('|');
			string[] events = parts[4].Split(',');
			Assert.Equal(2, events.Length);
			string[] lineOut = events[0].Split(':');
			Assert.Equal(((int)ResultInGameEvent.EventType.LineOut).ToString(), lineOut[0]);
			Assert.Equal("300", lineOut[2]);
			Assert.Equal("1", lineOut[3]);	// away
			Assert.Equal("1", lineOut[4]);	// goal line
			string[] foul = events[1].Split(':');
			Assert.Equal("0", foul[3]);	// own side
		}
	}
}
