using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading;
using Soccer.Common;
using Soccer.UIScene;
using UnityEngine;
using Xunit;

namespace Soccer.Tests
{
	/// <summary>
	/// Town, gacha, league, roulette and menu: for each, the rule it rests on, from the server stand-in's reply
	/// through the game's own classes.
	/// </summary>
	[Collection("EngineLoop")]
	public class TownGachaLeagueTests : IDisposable
	{
		private static readonly GameServer.Instance s_Server = GameServer.Server.Start(0);

		public TownGachaLeagueTests()
		{
			Environment.SetEnvironmentVariable("SOCCER_SERVER", s_Server.Url);
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "soccer-town-tests-" + Guid.NewGuid().ToString("N")));
			// the scene Common with its managers, as the player builds it
			Program.Boot();
		}

		public void Dispose()
		{
			s_Server.OverrideJson = null;
			UserModelCache.I.Clear();
			UserItemModelCache.I.Clear();
			EngineLoop.Reset();
		}

		// Runs frames until the condition holds (or 10 s).
		private static void RunUntil(Func<bool> done)
		{
			for (int i = 0; i < 2000 && !done(); i++)
			{
				EngineLoop.Frame();
				Thread.Sleep(5);
			}
			Assert.True(done());
		}

		// The server's reply with the action's result edited.
		private static void Reply(Action<JsonObject> edit)
		{
			s_Server.OverrideJson = json =>
			{
				JsonObject root = JsonNode.Parse(json).AsObject();
				edit(root["result"].AsObject());
				return root.ToJsonString();
			};
		}

		// Serialized fields are set in the editor; here the test sets them.
		private static FieldInfo Field(object target, string name)
		{
			FieldInfo f = null;
			for (Type t = target.GetType(); f == null && t != null; t = t.BaseType)
			{
				f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			return f;
		}

		private static void SetField(object target, string name, object value)
		{
			Field(target, name).SetValue(target, value);
		}

		// A prefab of the editor: a template that stays asleep under an inactive holder until it is instantiated.
		private static GameObject Prefab(string name)
		{
			GameObject holder = new GameObject("Assets");
			holder.SetActive(false);
			GameObject go = new GameObject(name);
			go.transform.SetParent(holder.transform, false);
			return go;
		}

		private static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		private static T Named<T>(string name) where T : Component
		{
			return new GameObject(name).AddComponent<T>();
		}

		// The objects of the town prefab that Town and TownObj find by name when they wake.
		private static Town CreateTown()
		{
			// the camera (its TownCamera reads the town's editor settings, not here; the build does not reach it)
			new GameObject("TownCamera");
			Named<TownController>("Controller");
			Named<MovCursor>("MovCursor");
			new GameObject("SpUI");
			new GameObject("Others");
			return Named<Town>("TownBase");
		}

		[Fact]
		public void TownBuildPlacesTheServersBuildingAndTakesACarpenter()
		{
			Town town = CreateTown();
			town.mUser = new UserModel.Param { CarpenterNum = 2 };
			town.mUserItems = new List<UserItemModelAbstract.Param>();
			town.mBuildingParam = new List<TownBuildingModelAbstract.Param> { new TownBuildingModelAbstract.Param { Id = 5, GridX = 2, GridZ = 2, Category = 1 } };
			town.mBuildingLevelParam = new List<TownBuildingLevelModel.Param> { new TownBuildingLevelModel.Param { BuildingId = 5, Level = 1 } };
			town.mListUserBuildParam = new List<UserTownBuildingModel.Param> { new UserTownBuildingModel.Param { Id = 1, BuildingId = 9, Level = 2, Status = (int)UserTownBuildingModel.BuildingStatus.Complete } };
			TownObj building = new GameObject("NewBuilding").AddComponent<TownObj>();
			building.Init(new UserTownBuildingModel.Param { BuildingId = 5, Level = 1 }, new GameObject("Model"));
			// a new building being placed (its per-frame steps load the town's art, which is not here)
			building.enabled = false;
			building.IsNewItem = true;
			building.Pos = new Grid { x = 3, z = 4 };
			long end = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3600;
			Reply(r =>
			{
				r["userTownBuilding"] = new JsonObject { ["i"] = 77, ["bi"] = 5, ["l"] = 1, ["s"] = 0, ["px"] = 3, ["pz"] = 4, ["bea"] = end };
				r["user"]["cn"] = 2;
			});

			bool built = false;
			town.SendRequestBuild(building, () => built = true, () => { });
			RunUntil(() => built);

			// the server's building joins the town once, under construction, and keeps a carpenter
			Assert.Equal(new long[] { 1, 77 }, town.mListUserBuildParam.ConvertAll(p => p.Id));
			Assert.Equal(77, building.UserTownBuilding.Id);
			Assert.Equal(5, building.TownBuilding.Id);
			Assert.Equal(3, building.UserTownBuilding.PosX);
			Assert.False(building.IsNewItem);
			Assert.Equal("CONSTRUCT", Field(building, "mPhase0").GetValue(building).ToString());
			Assert.Equal(1, town.GetFreeCarpenterNum());
			Assert.Null(EngineLoop.LastException);
		}

		[Fact]
		public void TownMissionRightArrowOnAnEmptyListStaysOnTheFirstPage()
		{
			GameObject go = new GameObject("TownMission");
			go.SetActive(false);
			var dialog = go.AddComponent<Soccer.UI.Dialog.UI_TownMissionDialog>();
			foreach (string name in new[] { "mCharangeNode", "mFinishNode", "mCharangeNodeEvent", "mFinishNodeEvent", "mCompleteNode", "mCompleteNodeEvent",
				"mWindowCharange", "mWindowComplete", "mCaptionCharange", "mCaptionComplete", "mCharangeButtonActive", "mCompleteButtonActive",
				"mCharangeListEntry", "mCompleteListEntry", "mCautionWindow" })
			{
				SetField(dialog, name, Child(go, name));
			}
			var pageNow = Child(go, "PageNow").AddComponent<UnityEngine.UI.Text>();
			var pageMax = Child(go, "PageMax").AddComponent<UnityEngine.UI.Text>();
			SetField(dialog, "mTextDescription", Child(go, "Description").AddComponent<UnityEngine.UI.Text>());
			SetField(dialog, "pageNowNum", pageNow);
			SetField(dialog, "pageMaxNum", pageMax);
			SetField(dialog, "mPager", Child(go, "Pager").AddComponent<RectTransform>());
			SetField(dialog, "btnRight", Child(go, "Right").AddComponent<Soccer.UI.Dialog.UI_ButtonController>());
			SetField(dialog, "btnLeft", Child(go, "Left").AddComponent<Soccer.UI.Dialog.UI_ButtonController>());
			SetField(dialog, "m_ChallengeScroll", Child(go, "ChallengeScroll").AddComponent<UnityEngine.UI.ScrollRect>());
			SetField(dialog, "m_CompleteScroll", Child(go, "CompleteScroll").AddComponent<UnityEngine.UI.ScrollRect>());
			// no mission yet: no page
			Reply(r =>
			{
				r["maxPage"] = 0;
				r["num"] = 0;
				r["townMissions"] = new JsonArray();
				r["userTownMissions"] = new JsonArray();
			});
			go.SetActive(true);
			RunUntil(() => pageMax.text == "0");

			dialog.OnClickButton(new GameObject("Btn_Page_Right"));

			Assert.Equal("1", pageNow.text);
		}

		[Fact]
		public void TownCoinPickupAfterARefusedBatchIsStillSent()
		{
			Town town = CreateTown();
			// each frame runs only the coin batching (the town's own Update needs its art, not here)
			town.enabled = false;
			// the town is up and open to touch
			town.Set3dNoTouch(false, 0f, true);
			town.mListUserBuildParam = new List<UserTownBuildingModel.Param>();
			var pickups = (List<long>)Field(town, "mCoinReqUids").GetValue(town);
			MethodInfo coinReqCheck = typeof(Town).GetMethod("CoinReqCheck", BindingFlags.Instance | BindingFlags.NonPublic);
			// once the boot's start data is in, the server refuses each batch (a custom error)
			RunUntil(() => DataManager.I.IsExistsStartData);
			s_Server.OverrideJson = json =>
			{
				JsonObject root = JsonNode.Parse(json).AsObject();
				root["error"]["code"] = 5;
				return root.ToJsonString();
			};

			foreach (long building in new long[] { 1, 2 })
			{
				s_Server.Forms.TryRemove("town/bulkMoney", out _);
				// a coin picked up from the building
				pickups.Add(building);
				SetField(town, "mCoinReqSendTimer", 0.01f);
				RunUntil(() =>
				{
					coinReqCheck.Invoke(town, null);
					return UIManager.I.UIDialog.gameObject.activeSelf;
				});
				Assert.Contains(building.ToString(), s_Server.Forms["town/bulkMoney"]["coinReqSendUids"]);
				// the user closes the error message
				UIManager.I.UIDialog.OnCloseButton();
			}
		}

		[Fact]
		public void GachaShowsTheRequestedCabinetAndDropsTheEmptyOnes()
		{
			GameObject main = Prefab("GachaMain_prefab");
			Child(main, "Camera").AddComponent<GachaCamera>();
			Child(main, "ChrBkEffCam");
			Child(main, "Chr3dCam");
			GameObject tap = Child(Child(main, "Tap"), "Arrow");
			tap.AddComponent<UnityEngine.UI.Image>();
			Gacha gacha = Child(main, "Gacha").AddComponent<Gacha>();
			SetField(gacha, "tapToNextScr", tap.AddComponent<GachaTapNext>());
			UI_Gacha scene = new GameObject("UI_Gacha").AddComponent<UI_Gacha>();
			SetField(scene, "GachaMain_prefab", new Prefab { gameObject = main });
			Reply(r => r["gachaCabinets"] = JsonNode.Parse("[{\"i\": 1, \"cards\": []}, {\"i\": 2, \"cards\": [{}]}, {\"i\": 3, \"cards\": [{}]}]"));
			// the cabinet that a link (scene:Gacha:3) asked for
			Singleton<DataManager>.I.SceneData.SelectGachaCabinetId = 3;

			scene.Open(ok => { });
			Gacha shown = GameObject.Find("GachaMain_prefab(Clone)").GetComponentInChildren<Gacha>();
			RunUntil(() => shown.mListSortedGachaCabinets != null);

			Assert.Equal(new[] { 2, 3 }, shown.mListSortedGachaCabinets.ConvertAll(c => c.Id));
			Assert.Equal(3, shown.mCurrCabinetId);
			// asked once: the next visit starts from the first cabinet
			Assert.Equal(0, Singleton<DataManager>.I.SceneData.SelectGachaCabinetId);
		}

		[Fact]
		public void LeagueShowsTheServersRankPointsAndRecord()
		{
			var record = new GameObject("Record").AddComponent<Soccer.UI.Dialog.LeagueRecordControllerNew>();
			var texts = new Dictionary<string, UnityEngine.UI.Text>();
			foreach (string name in new[] { "m_LeagueRank", "m_LeaguePoint", "m_HiLeagueRank", "m_HiLeaguePoint", "m_WeeklyRecord" })
			{
				texts[name] = Child(record.gameObject, name).AddComponent<UnityEngine.UI.Text>();
				SetField(record, name, texts[name]);
			}
			Reply(r => r["userLeague"] = JsonNode.Parse("{\"lr\": 3, \"p\": 12345, \"ms\": 20000, \"pc\": 6, \"wc\": 3, \"lc\": 1, \"_ranking\": 42, \"_maxScoreRanking\": 7}"));
			AjaxLeagueController.Top.Model.Param top = null;

			AjaxLeagueController.Top.Action(m => top = m);
			RunUntil(() => top != null);
			record.SetData(UI_League.LEAGUE_STATE.ENTRIED, top.userLeague, top.leagueRankCondition);

			Assert.Equal("42<size=26>位</size>", texts["m_LeagueRank"].text);
			Assert.Equal("12,345<size=18>pt</size>", texts["m_LeaguePoint"].text);
			Assert.Equal("7<size=26>位</size>", texts["m_HiLeagueRank"].text);
			Assert.Equal("20,000<size=18>pt</size>", texts["m_HiLeaguePoint"].text);
			// draws are the games neither won nor lost
			Assert.Equal("3<size=18>勝</size>1<size=18>敗</size>2<size=18>引分</size>", texts["m_WeeklyRecord"].text);
		}

		[Fact]
		public void LeagueInfoWithoutALeagueSaysNoneIsHeld()
		{
			// a result screen's info, which shows its league even after it closed (its prefab has no logo)
			var info = new GameObject("Info").AddComponent<Soccer.UI.Dialog.LeagueInfoController>();
			var title = Child(info.gameObject, "m_Title").AddComponent<UnityEngine.UI.Text>();
			SetField(info, "m_Title", title);
			foreach (string name in new[] { "m_StartDate", "m_EndDate", "m_Timelimt" })
			{
				SetField(info, name, Child(info.gameObject, name).AddComponent<UnityEngine.UI.Text>());
			}

			info.SetData(null, () => { }, true);

			Assert.Equal("開催しておりません", title.text);
		}

		[Fact]
		public void MatchStatsShowASecondHalfAddedTimeGoalInTheSecondHalfsAddedMinutes()
		{
			// the match: 2 added minutes in the first half, 6 in the second, played as 60 s after the half's 100 s
			GameManagerScript game = new GameObject("GameMain").AddComponent<GameManagerScript>();
			game.enabled = false;
			game.MtcRound1HalfSec = 100;
			game.MtcRound1AddiSec = 60;
			SetField(game, "_gameMatchModel", new GameMatchModel.Param { match = new GameMatchInfoModel.Param { Minute = 45, AdditionalMinuteFirst = 2, AdditionalMinuteSecond = 6 } });
			GameObject go = new GameObject("GameStats");
			var dialog = go.AddComponent<Soccer.UI.Dialog.UI_GameStatsDialog>();
			GameObject row = Child(go, "Score");
			var node = row.AddComponent<UI_StatsScoreNode>();
			foreach (string name in new[] { "m_OwnPlayer", "m_EnemyPlayer", "m_Time" })
			{
				SetField(node, name, Child(row, name).AddComponent<UnityEngine.UI.Text>());
			}
			GameObject scores = Child(go, "Scores");
			SetField(dialog, "m_ScorePrefab", row);
			SetField(dialog, "m_ScoreParent", scores);
			SetField(dialog, "m_StatsPrefab", Child(go, "Stats"));
			SetField(dialog, "m_StatsParent", Child(go, "StatsList"));
			SetField(dialog, "m_ContinueBtn", Child(go, "Continue"));

			// a goal half-way through the second half's added time
			dialog.SetData(1, "Own", 2, "Enemy", new List<Soccer.UI.Dialog.UI_GameStatsDialog.ScoreData> { new Soccer.UI.Dialog.UI_GameStatsDialog.ScoreData(false, true, 130, true, "Striker") },
				new List<Soccer.UI.Dialog.UI_GameStatsDialog.StatsData>(), 0);

			var shown = scores.transform.GetChild(0).GetComponent<UI_StatsScoreNode>();
			Assert.Equal("後半 45分+3分", ((UnityEngine.UI.Text)Field(shown, "m_Time").GetValue(shown)).text);
		}

		[Fact]
		public void RouletteStopsOnTheServersSlotAndKeepsTheTicketsLeft()
		{
			UI_Roulette scene = new GameObject("UI_Roulette").AddComponent<UI_Roulette>();
			// what the prize list (roulette/getList) left: the panel and the tickets held
			var info = new Rou.RouletteInfo
			{
				rouItemParam = new RouletteItemModel.Param { Id = 4, No = 2 },
				userItemParam = new UserItemModel.Param { Amount = 5 },
			};
			SetField(scene, "mRouletteInfo", info);
			// the server's slots count from 1
			Reply(r =>
			{
				r["result"] = 3;
				r["userItem"]["a"] = 4;
			});
			int slot = -1, left = -1;

			scene.OnRouletteStartCallback((s, n) => { slot = s; left = n; }, () => { });
			RunUntil(() => slot >= 0);

			Assert.Equal(2, slot);
			Assert.Equal(4, left);
			Assert.Equal(4, info.userItemParam.Amount);
		}

		[Fact]
		public void RoulettePrizePanelBouncesAndSettles()
		{
			new GameObject("RouCamera").AddComponent<Camera>();
			GameObject panel = Child(new GameObject("Slot"), "ItemPanel");
			Child(panel, "Image");
			RouItemPanel pop = panel.AddComponent<RouItemPanel>();

			pop.SetStep(RouItemPanel.Step.POP);
			EngineLoop.Run(60);

			Assert.Equal(RouItemPanel.Step.NORMAL, Field(pop, "mStep0").GetValue(pop));
		}

		// A badge of the menu, with its number.
		private static UI_BadgeController Badge(GameObject menu, string name)
		{
			GameObject go = Child(menu, name);
			go.AddComponent<RectTransform>();
			GameObject count = Child(go, "UI_Num_Count");
			SetField(count.AddComponent<Soccer.UI.Dialog.UI_SpriteNum>(), "SpriteRoot", count);
			return go.AddComponent<UI_BadgeController>();
		}

		[Fact]
		public void MenuBadgesShowTheUsersWaitingPresentsAndMail()
		{
			GameObject go = new GameObject("Menu");
			go.SetActive(false);
			var menu = go.AddComponent<Soccer.UI.Dialog.UI_MenuDialog>();
			UI_BadgeController presents = Badge(go, "Present"), mail = Badge(go, "Mail"), battles = Badge(go, "FriendBattle");
			SetField(menu, "presetBadge", presents);
			SetField(menu, "mailboxBadge", mail);
			SetField(menu, "friendBattleBadge", battles);
			SetField(menu, "androidArchive", Child(go, "Android").AddComponent<UnityEngine.UI.Image>());
			SetField(menu, "iOSArchive", Child(go, "iOS").AddComponent<UnityEngine.UI.Image>());
			go.SetActive(true);
			UserModelCache.I.Clear();
			Reply(r =>
			{
				r["user"]["ext"]["pn"] = 5;
				r["user"]["ext"]["dm"] = 0;
				r["user"]["fmachedNum"] = 1200;
			});

			menu.Open();
			RunUntil(() => UserModelCache.I.GetFromLocal() != null);

			Assert.True(presents.gameObject.activeSelf);
			Assert.Equal(5, presents.GetComponentInChildren<Soccer.UI.Dialog.UI_SpriteNum>().Value);
			Assert.False(mail.gameObject.activeSelf);
			// more than the badge holds: 999 and its sign
			var battleNum = battles.GetComponentInChildren<Soccer.UI.Dialog.UI_SpriteNum>();
			Assert.Equal(999, battleNum.Value);
			Assert.True(battleNum.showSign);
		}

		[Fact]
		public void FriendSearchThatFindsNobodyShowsTheEmptyList()
		{
			GameObject go = new GameObject("FriendList");
			go.SetActive(false);
			var dialog = go.AddComponent<Soccer.UI.Dialog.UI_FriendListDialog>();
			GameObject footer = Child(go, "SearchFooter");
			var right = Child(footer, "Right").AddComponent<UnityEngine.UI.Button>();
			GameObject noList = Child(go, "NoList");
			SetField(dialog, "mTextNoList", Child(noList, "Text").AddComponent<UnityEngine.UI.Text>());
			SetField(dialog, "mTextCaption", Child(go, "Caption").AddComponent<UnityEngine.UI.Text>());
			SetField(dialog, "mFriendListParent", Child(go, "List").transform);
			SetField(dialog, "mFriendNodeBase", Child(go, "Node"));
			SetField(dialog, "mScrollRect", Child(go, "Scroll").AddComponent<UnityEngine.UI.ScrollRect>());
			SetField(dialog, "mSearchButtons", Child(go, "SearchButtons"));
			SetField(dialog, "mSeachFooter", footer);
			SetField(dialog, "mLeftSearchBtn", Child(footer, "Left").AddComponent<UnityEngine.UI.Button>());
			SetField(dialog, "mRightSearchBtn", right);
			go.SetActive(true);
			// the menu hands on the server's list, which is absent when nobody has that name
			dialog.onUserNameSearch = (name, page, done) => done(null);

			dialog.UpdateSeachList(Soccer.UI.Dialog.UI_FriendListDialog.SEARCH_TYPE.USERNAME, 0);

			Assert.True(noList.activeSelf);
			Assert.True(footer.activeSelf);
			Assert.False(right.interactable);
		}

		[Fact]
		public void LeftAlignedNumberShowsZeroAfterANumber()
		{
			GameObject go = new GameObject("UI_Num");
			var num = go.AddComponent<Soccer.UI.Dialog.UI_SpriteNum>();
			SetField(num, "SpriteRoot", go);
			var images = new[] { Child(go, "0").AddComponent<UnityEngine.UI.Image>(), Child(go, "1").AddComponent<UnityEngine.UI.Image>() };
			for (int i = 0; i < 10; i++)
			{
				num.SourceImages[i] = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
			}
			num.Digit = 2;
			num.Align = Soccer.UI.Dialog.UI_SpriteNum.Alignment.LEFT;

			num.Value = 25;
			num.Value = 0;

			Assert.True(images[0].enabled);
			Assert.Same(num.SourceImages[0], images[0].sprite);
			Assert.False(images[1].enabled);
		}

		[Fact]
		public void SoundSettingIsHeardAtOnce()
		{
			// SoundUtil has started with the saved setting
			EngineLoop.Run(2);
			var dialog = Named<Soccer.UI.Dialog.UI_SoundSettingDialog>("SoundSetting");
			UnityEngine.Audio.AudioMixer mixer = indigo.SoundManager.SoundManager.I.Mixer;
			float db;

			dialog.OnChangeMainVolume(1);
			dialog.OnBgmToggleChange(true);

			Assert.True(mixer.GetFloat("MASTER_VOLUME", out db));
			Assert.Equal(-8f, db);
			Assert.True(mixer.GetFloat("BGM_VOLUME", out db));
			Assert.Equal(-80f, db);
		}

		[Fact]
		public void TicketDialogCancelDoesNotThrow()
		{
			var dialog = Named<Soccer.UI.Dialog.UI_TicketUseDialog>("TicketUse");

			// no confirm dialog is open: cancel only closes one if there is
			Assert.Null(Record.Exception(dialog.OnCancelUseItemButton));
		}

		[Fact]
		public void ItemUseLeavesTheServersCountForTheItemDialog()
		{
			// the items the item dialog was opened with: one of item 7; the server uses it up
			UserItemModelCache.I.Set(new AjaxItemController.Get.Model.Param { userItems = new List<UserItemModelAbstract.Param> { new UserItemModel.Param { ItemId = 7, Amount = 1 } } });
			Reply(r =>
			{
				r["userItem"]["ii"] = 7;
				r["userItem"]["a"] = 0;
			});
			AjaxItemController.UseConsumeItem.Model.Param used = null;

			// the item dialog's use, as the header hands it on
			typeof(UI_Header).GetMethod("OnSubmitItemUseConsumeItem", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(UIManager.I.UIHeader, new object[] { 7, (Action<AjaxItemController.UseConsumeItem.Model.Param>)(r => used = r) });
			RunUntil(() => used != null);

			// what the dialog reads again to show the counts
			Assert.Equal(0, UserItemModelCache.I.GetFromLocal().userItems.Find(x => x.ItemId == 7).Amount);
		}
	}
}
