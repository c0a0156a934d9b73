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
	/// The start and the scene changes that the game rests on, through the player's own set-up of the scene Common.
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

			// the title's start-up stores the server's top/top reply and shows the title, whose BGM prefab comes from Resources
			var sound = Singleton<indigo.SoundManager.SoundManager>.I;
			for (int i = 0; i < 2000 && !sound.CheckSoundSourceManaged("snd_bgm_001_02_prefab"); i++)
			{
				EngineLoop.Frame();
				Thread.Sleep(1);
			}
			Assert.True(sound.CheckSoundSourceManaged("snd_bgm_001_02_prefab"));
			// the title's clear cache, DataManager.ClearCache as its Yes calls it (the OK dialog after it is an editor asset),
			// resets the table versions and drops the sound prefabs
			DataManager data = Singleton<DataManager>.I;
			Assert.Equal(new[] { 1, 1, 1 }, new[] { data.LoadSoundSourceSettingVersion(), data.LoadTownMasterVersion(), data.LoadUniformVersion() });
			DataManager.ClearCache();
			Assert.Equal(new[] { 0, 0, 0 }, new[] { data.LoadSoundSourceSettingVersion(), data.LoadTownMasterVersion(), data.LoadUniformVersion() });
			Assert.Empty(sound.SoundPrefabsDic);

			// then it takes the start tap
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

			// a player in uniform 1 loads past its uniform, read from the table that top/top stored
			bool loaded = false;
			Singleton<ChrModelManager>.I.LoadCollectAppend(new List<CharaLoadData> { new CharaLoadDataPlayer(CharaLoadDataPlayer.ModelType.Short, 1, 1, "glove", "spike", 10, 0) }, () => loaded = true);
			RunUntilSettled();
			Assert.True(loaded);
			// a coach whose models are not here fails its group's load instead of throwing
			bool? coachLoaded = null;
			Singleton<ChrModelManager>.I.LoadModels(success => coachLoaded = success, new GameObject("Field"), new List<CharaLoadData> { new CharaLoadDataCoach(CharaLoadDataCoach.BodyType.Shirt, 1) }, 2);
			Assert.False(coachLoaded);
		}

		[Fact]
		public void CallBgm_AfterABgmThatIsNotDownloaded_ChangesWithoutWaiting()
		{
			RunUntilSettled();
			SoundUtil.I.CallBgm("bgm_999");
			SoundUtil.I.CallBgm("bgm_104");
			for (int i = 0; i < 3; i++)
			{
				EngineLoop.Frame();
			}
			Assert.Equal("snd_bgm_104_prefab", SoundUtil.I.BgmSoundSource.GetCalledName());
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

		[Fact]
		public void SaveData_OfOneServerEnvironmentIsDeletedWhileAnothersStays()
		{
			RunUntilSettled();
			DataManager data = Singleton<DataManager>.I;
			NetworkManager network = Singleton<NetworkManager>.I;
			network.SetEnvironment(NetworkManager.Environment.Stg2);
			data.SetAccountToken("token", "stg2-hash");
			network.SetEnvironment(NetworkManager.Environment.StandAlone);
			data.SetAccountToken("token", "standalone-hash");

			// the server select screen: its prefab's button template, cloned for each environment
			GameObject go = new GameObject("UI_SelectServer");
			go.SetActive(false);
			GameObject template = new GameObject("ButtonEnvTemplate");
			template.transform.SetParent(new GameObject("PanelSelectServer").transform, false);
			template.transform.parent.SetParent(go.transform, false);
			template.AddComponent<UnityEngine.UI.Image>();
			template.AddComponent<UnityEngine.UI.Button>();
			new GameObject("Text").AddComponent<UnityEngine.UI.Text>().transform.SetParent(template.transform, false);
			new GameObject("DeleteSave").AddComponent<UnityEngine.UI.Button>().transform.SetParent(template.transform, false);
			template.transform.FindChild("DeleteSave").gameObject.SetActive(false);
			var select = go.AddComponent<Soccer.UIScene.UI_SelectServer>();
			go.SetActive(true);
			// the environments with data show their delete button
			Transform panel = go.transform.FindChild("PanelSelectServer");
			Assert.True(panel.FindChild("Stg2/DeleteSave").gameObject.activeSelf);
			Assert.True(panel.FindChild("StandAlone/DeleteSave").gameObject.activeSelf);
			Assert.False(panel.FindChild("Stg3/DeleteSave").gameObject.activeSelf);

			select.ClearSpecificSaveData("Stg2");
			UIManager.I.UIDialog.OnYesButton();

			Assert.False(data.LoadSaveData());
			network.SetEnvironment(NetworkManager.Environment.StandAlone);
			Assert.True(data.LoadSaveData());
			Assert.Equal("standalone-hash", data.Account.UserHash);
		}
	}
}
