using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Soccer.Common;
using UnityEngine;
using Xunit;

namespace Soccer.Tests
{
	/// <summary>
	/// The start and the scene changes the jobs rest on, through the player's own set-up of the scene Common.
	/// </summary>
	[Collection("EngineLoop")]
	public class CoreTests : IDisposable
	{
		private static readonly GameServer.Instance s_Server = GameServer.Server.Start(0);

		public CoreTests()
		{
			Environment.SetEnvironmentVariable("SOCCER_SERVER", s_Server.Url);
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "soccer-core-tests-" + Guid.NewGuid().ToString("N")));
			Program.Boot();
		}

		public void Dispose()
		{
			EngineLoop.Reset();
		}

		static SceneManager Scenes { get { return Singleton<SceneManager>.I; } }

		// Runs frames (waiting for the server's replies) until no scene change has happened or been pending for 60 frames, recording every scene it passes.
		static List<SceneManager.Scene> RunUntilSettled(int maxFrames = 300)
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

		[Fact]
		public void Boot_OpensTheTitle_AndAMissingScenePrefabEndsInFatal()
		{
			Assert.Empty(Program.Missing);
			Assert.Equal(SceneManager.Scene.None, Scenes.CurrentScene);

			List<SceneManager.Scene> seen = RunUntilSettled();
			Assert.Equal(new[] { SceneManager.Scene.None, SceneManager.Scene.Title }, seen);

			// the title's start-up stores the server's top/top reply, shows the title, then takes the start tap
			bool tapped = false;
			for (int i = 0; i < 2000 && !tapped; i++)
			{
				EngineLoop.Frame();
				Thread.Sleep(1);
				tapped = Program.Tap("StartButton");
			}
			Assert.True(tapped);
			Assert.Equal(1, Singleton<DataManager>.I.VersionId);

			// a new user goes to the tutorial, whose scene prefab is not here
			seen = RunUntilSettled();
			Assert.Equal(new[] { SceneManager.Scene.Title, SceneManager.Scene.OutGameTuto, SceneManager.Scene.Fatal }, seen);
		}

		[Fact]
		public void BackScene_ReturnsToTheStackedScene_AndQuitsWhenTheStackIsEmpty()
		{
			RunUntilSettled();
			// Town is stacked when the change to Fatal (its missing prefab) leaves it.
			Scenes.ChangeScene(SceneManager.Scene.Town);
			Assert.Contains(SceneManager.Scene.Town, RunUntilSettled());

			Scenes.BackScene();
			Assert.Contains(SceneManager.Scene.Town, RunUntilSettled());
			Assert.False(EngineLoop.QuitRequested);

			// Title clears the stack: back then quits the application.
			Scenes.ChangeScene(SceneManager.Scene.Title);
			RunUntilSettled();
			Scenes.BackScene();
			Assert.True(EngineLoop.QuitRequested);
		}

		[Fact]
		public void ChangeScene_IsIgnoredWhileAnotherChangeIsPending()
		{
			RunUntilSettled();
			Scenes.ChangeScene(SceneManager.Scene.Team);
			Scenes.ChangeScene(SceneManager.Scene.Gacha);

			Assert.Equal(SceneManager.Scene.Team, Scenes.NextScene);
			List<SceneManager.Scene> seen = RunUntilSettled();
			Assert.Contains(SceneManager.Scene.Team, seen);
			Assert.DoesNotContain(SceneManager.Scene.Gacha, seen);
		}

		[Fact]
		public void OnUrlHandling_ChangesSceneOnlyForAKnownSceneUrl()
		{
			RunUntilSettled();
			ApplicationManager app = Singleton<ApplicationManager>.I;

			app.OnUrlHandling("scene:Nowhere");
			app.OnUrlHandling("Quest");
			Assert.Equal(SceneManager.Scene.None, Scenes.NextScene);

			app.OnUrlHandling("scene:Gacha:12");
			Assert.Equal(SceneManager.Scene.Gacha, Scenes.NextScene);
			Assert.Equal(12, Singleton<DataManager>.I.SceneData.SelectGachaCabinetId);
		}

		[Fact]
		public void SaveData_SurvivesARestart()
		{
			RunUntilSettled();
			Singleton<DataManager>.I.SetAccountToken("token", "user-hash");
			Singleton<DataManager>.I.SaveClearedTutorialId(3);

			Program.Boot();
			DataManager data = Singleton<DataManager>.I;
			Assert.True(data.LoadSaveData());
			Assert.True(data.Account.IsRegistered());
			Assert.Equal("user-hash", data.Account.UserHash);
			Assert.True(data.IsSavedTutorialId(3));
			Assert.False(data.IsSavedTutorialId(4));
		}
	}
}
