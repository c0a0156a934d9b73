/*
 * Checks the rules the out-game screens apply on the client by building each dialog's components
 * by hand and calling their handlers directly. Sorting and filtering go through
 * UI_PlayerListDialog.SortPlayer on lists made by Card. Form checks go through CreateManagers,
 * which adds the managers and a UI_Dialog wired by reflection, so a refused input can be read back
 * from the dialog's Message text. A GameServer started once for the class counts requests through
 * OverrideJson, which lets the registration tests show that a refused name sends nothing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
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
	/// The rules the out-game screens rest on: the player list's filters and sort, the filter list dialog, and the
	/// checks a form makes before it goes to the server (the registration's name, the password change).
	/// </summary>
	[Collection("EngineLoop")]
	public class OutGameTests : IDisposable
	{
		/// <summary>
		/// Shared by every test of the class; only CreateRegistration points SOCCER_SERVER at it.
		/// </summary>
		private static readonly GameServer.Instance s_Server = GameServer.Server.Start(0);

		public OutGameTests()
		{
			EngineLoop.Reset();
		}

		public void Dispose()
		{
			s_Server.OverrideJson = null;
			EngineLoop.Reset();
		}


		/// <summary>
		/// Adds a named child under parent, keeping its local transform, and returns the new
		/// component; callers use it to fill fields a prefab would hold.
		/// </summary>
		private static T Child<T>(GameObject parent, string name) where T : Component
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go.AddComponent<T>();
		}

		// stamina is the last of the six parameters (offense, defense, technique, speed, power, stamina)
		private static PlayerListData Card(int id, int teamId, int position, int rarity, int stamina, params int[] skillCategories)
		{
			// Only stamina varies between cards, since the other five parameters are fixed at 50
			// to 90, so a STAMINA sort orders cards by the value passed in.
			return new PlayerListData
			{
				userCardId = id,
				teamId = teamId,
				positionType = position,
				rarity = rarity,
				version = 2016,
				player_parameter_list = new List<int> { 50, 60, 70, 80, 90, stamina },
				action_skill_categories = new List<int>(skillCategories),
			};
		}

		private static List<long> Ids(List<PlayerListData> list)
		{
			// Projecting to userCardId lets one list compare both the order and the membership of
			// cards.
			return list.ConvertAll(x => x.userCardId);
		}

		[Fact]
		public void PlayerListSortsByTheChosenParameterInTheChosenDirection()
		{
			var list = new List<PlayerListData> { Card(1, 1, 1, 3, 40), Card(2, 1, 2, 3, 90), Card(3, 1, 3, 3, 65) };
			// Descending by stamina, the values 40, 90 and 65 for ids 1, 2 and 3 give the order 2,
			// 3, 1; ascending gives 1, 3, 2.
			var sort = new SortData { sort_type = (int)UI_PlayerSortDialog.SORT_TYPE.STAMINA, is_ascending = false };

			Assert.Equal(new List<long> { 2, 3, 1 }, Ids(UI_PlayerListDialog.SortPlayer(list, sort)));
			sort.is_ascending = true;
			Assert.Equal(new List<long> { 1, 3, 2 }, Ids(UI_PlayerListDialog.SortPlayer(list, sort)));
			// the input list is left as it was
			Assert.Equal(new List<long> { 1, 2, 3 }, Ids(list));
		}

		[Fact]
		public void PlayerListFiltersDropEveryHiddenCard()
		{
			var list = new List<PlayerListData>
			{
				Card(1, 1, 4, 3, 50, 1),	// GK
				Card(2, 1, 4, 4, 50, 2),	// GK
				Card(3, 2, 1, 3, 50, 1),	// club 2
				Card(4, 1, 1, 5, 50, 3),	// rarity 5
				Card(5, 1, 2, 3, 50),		// no action skill
				Card(6, 1, 3, 3, 50, 2),
			};
			var sort = new SortData { sort_type = (int)UI_PlayerSortDialog.SORT_TYPE.GET };
			sort.is_show_list_pos[3] = false;		// GK
			sort.is_show_list[2] = false;			// club 2
			sort.is_show_list_rarity[4] = false;	// rarity 5
			sort.is_show_list_skill[(int)SortData.Skill.NONE] = false;

			List<PlayerListData> shown = UI_PlayerListDialog.SortPlayer(list, sort);

			// Only card 6 passes every filter: cards 1 and 2 are GK, 3 is club 2, 4 is rarity 5,
			// and 5 has no action skill.
			Assert.Equal(new List<long> { 6 }, Ids(shown));
		}

		private static UI_SelectFilterListDialog CreateFilterDialog()
		{
			GameObject root = new GameObject("FilterDialog");
			// The root stays inactive until its fields are filled; Unity does not run Awake on an
			// inactive object, so the dialog first sees its references at SetActive(true).
			root.SetActive(false);
			var dialog = root.AddComponent<UI_SelectFilterListRarityDialog>();
			GameObject content = new GameObject("Content");
			content.transform.SetParent(root.transform, false);
			GameObject nodeGo = new GameObject("Node");
			nodeGo.transform.SetParent(content.transform, false);
			nodeGo.SetActive(false);
			var node = nodeGo.AddComponent<UI_FilterNode>();
			TestSupport.SetField(node, "mClubIcon", Child<Image>(nodeGo, "Icon"));
			TestSupport.SetField(node, "mFilterName", Child<Text>(nodeGo, "Name"));
			TestSupport.SetField(node, "mDeSelectMask", Child<Image>(nodeGo, "Mask"));
			TestSupport.SetField(node, "mSelectedText", Child<Text>(nodeGo, "Selected"));
			TestSupport.SetField(dialog, "mFilterNodeBase", nodeGo.transform);
			root.SetActive(true);
			return dialog;
		}

		[Fact]
		public void FilterListHandsBackTheEditedFlagsOnlyOnOK()
		{
			var dialog = CreateFilterDialog();
			var selected = new List<bool> { true, false, true };
			List<bool> result = null;
			// result stays null until the dialog hands back its flags through onOK.
			dialog.onOK = flags => result = flags;
			dialog.Init(new List<string> { "★1", "★2", "★3" }, selected);
			// Five frames cover the three nodes, which are created one per frame.
			EngineLoop.Run(5);	// one node a frame

			// OnAllOff must not write through to the caller's list: selected still reads true,
			// false, true.
			dialog.OnAllOff();
			Assert.Equal(new List<bool> { true, false, true }, selected);
			dialog.OnAllOn();
			dialog.OnSelectFilter(2, false);
			dialog.OnOK();

			// After all on and entry 2 turned off, OK hands back true, true, false while selected
			// is unchanged, so the dialog edits its own copy.
			Assert.Equal(new List<bool> { true, true, false }, result);
			Assert.Equal(new List<bool> { true, false, true }, selected);
		}

		/// <summary>
		/// Pairs the dialog with the count of requests the server answered; the count is raised
		/// from the server's callback through Interlocked.
		/// </summary>
		private sealed class Registration
		{
			public UI_RegisterDialog Dialog;
			public int Requests;
		}

		// The managers of the Common scene that a dialog's check reaches, with the common message dialog
		// (without it a request shows no loading screen, whose prefab is not here).
		private static void CreateManagers(bool withUI = true)
		{
			GameObject managers = new GameObject("Managers");
			// Because the components are added while the object is inactive, all of the managers
			// wake together when it is activated.
			managers.SetActive(false);
			managers.AddComponent<DataManager>();
			managers.AddComponent<NetworkManager>();
			managers.AddComponent<ApplicationManager>();
			managers.AddComponent<ResourceManager>();
			managers.AddComponent<TextManager>();
			// With withUI false, UIManager and the common dialog are skipped; the good-name
			// registration test takes this path.
			if (!withUI)
			{
				managers.SetActive(true);
				return;
			}
			UIManager ui = managers.AddComponent<UIManager>();
			GameObject dialogGo = new GameObject("Dialog");
			dialogGo.SetActive(false);
			UI_Dialog common = dialogGo.AddComponent<UI_Dialog>();
			TestSupport.SetField(common, "Message", Child<Text>(dialogGo, "Message"));
			TestSupport.SetField(common, "YesButton", Child<Button>(dialogGo, "Yes"));
			TestSupport.SetField(common, "NoButton", Child<Button>(dialogGo, "No"));
			TestSupport.SetField(common, "CloseButton", Child<Button>(dialogGo, "Close"));
			// m_UIDialog is set by reflection so that UIManager.I.UIDialog returns this dialog,
			// which DialogMessage reads.
			TestSupport.SetField(ui, "m_UIDialog", common);
			dialogGo.SetActive(true);
			managers.SetActive(true);
		}

		private static Registration CreateRegistration(bool withUI = true)
		{
			Environment.SetEnvironmentVariable("SOCCER_SERVER", s_Server.Url);
			var reg = new Registration();
			// Each reply is returned unchanged and only counted, so Requests equals the number of
			// requests the server answered.
			s_Server.OverrideJson = json => { Interlocked.Increment(ref reg.Requests); return json; };
			CreateManagers(withUI);
			reg.Dialog = new GameObject("Register").AddComponent<UI_RegisterDialog>();
			return reg;
		}

		private static string DialogMessage()
		{
			// Message is a non-public field of UI_Dialog, read by reflection to get the text the
			// last check put up.
			Text message = (Text)typeof(UI_Dialog).GetField("Message", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(UIManager.I.UIDialog);
			return message.text;
		}

		[Theory]
		[InlineData("", true, Lang.REGIST_NAME_LENGTH_ZERO)]
		[InlineData("a", true, Lang.REGIST_NAME_LENGTH_LOW)]
		[InlineData("abcdefghi", true, Lang.REGIST_NAME_LENGTH_OVER)]
		[InlineData("abcd", false, Lang.REGIST_NAME_NEED_CHECK_KIYAKU)]
		public void RegistrationRefusesABadNameWithItsMessageAndSendsNothing(string name, bool termsChecked, Lang expected)
		{
			Registration reg = CreateRegistration();

			// okCallback takes the name and the terms box state; the cases are empty, one
			// character, nine characters, and a four-character name with the terms unticked.
			reg.Dialog.okCallback(name, termsChecked);
			EngineLoop.Run(30);

			Assert.Equal(TextManager.I.Translate(expected), DialogMessage());
			Assert.Equal(0, reg.Requests);
			// Unity's overloaded != makes a destroyed dialog compare equal to null, so this checks
			// that the dialog was not closed.
			Assert.True(reg.Dialog != null);
		}

		[Fact]
		public void RegistrationSendsAGoodNameAndGoesOn()
		{
			Registration reg = CreateRegistration(false);
			bool success = false;
			reg.Dialog.SuccessCallback = () => success = true;

			// Eight characters is the longest name the cases above allow, and with the terms
			// ticked it passes every check.
			reg.Dialog.okCallback("abcdefgh", true);
			// Up to 2000 frames with 5 ms sleeps bound the wait near 10 s if success never
			// arrives.
			for (int i = 0; i < 2000 && !success; i++)
			{
				EngineLoop.Frame();
				Thread.Sleep(5);
			}

			Assert.True(success);
			// validated, then saved
			Assert.Equal(2, reg.Requests);
		}

		// The club step of the registration and of the club change: its submit is what sends the club to the server.
		private static UI_ClubDetailDialog CreateClubDetail(string clubName, Action<int, string> onSubmit)
		{
			// Built with the UI, since both a refused club name and the confirm prompt appear in
			// the common dialog.
			CreateManagers();
			GameObject go = new GameObject("ClubDetail");
			go.SetActive(false);
			var dialog = go.AddComponent<UI_ClubDetailDialog>();
			TestSupport.SetField(dialog, "mInputClubName", Child<InputField>(go, "Input"));
			go.SetActive(true);
			var homes = new List<HomeData> { new HomeData { homeId = 7, homeName = "Home", clubId = 1 } };
			// homeId 7 is both the club's home and the only listed home, and it is the first
			// argument onSubmit receives in the confirm test.
			dialog.Init(new ClubData { clubId = 1, clubName = clubName, homeId = 7 }, "Players", homes, null, null, null);
			dialog.onSubmit = onSubmit;
			return dialog;
		}

		[Theory]
		[InlineData("", Lang.REGIST_CLUBNAME_LENGTH_ZERO)]
		[InlineData("F", Lang.REGIST_CLUBNAME_LENGTH_LOW)]
		[InlineData("ABCDEFGHIJKLM", Lang.REGIST_CLUBNAME_LENGTH_OVER)]
		public void ClubDetailRefusesABadClubNameWithItsMessageAndSendsNothing(string clubName, Lang expected)
		{
			bool submitted = false;
			var dialog = CreateClubDetail(clubName, (home, name) => submitted = true);

			// An empty, one-character or thirteen-character club name each gets its own message
			// and no submit.
			dialog.OnButtonSubmit();

			Assert.Equal(TextManager.I.Translate(expected), DialogMessage());
			// Closing the message runs no submit either, so submitted stays false.
			UIManager.I.UIDialog.OnCloseButton();
			Assert.False(submitted);
		}

		[Fact]
		public void ClubDetailAsksToConfirmAGoodClubNameBeforeSendingIt()
		{
			string submitted = null;
			// Twelve characters passes, which is the longest of these names to do so.
			var dialog = CreateClubDetail("ABCDEFGHIJKL", (home, name) => submitted = home + ":" + name);

			dialog.OnButtonSubmit();
			Assert.Equal(TextManager.I.Translate(Lang.REGIST_REGISTCLUB_CONFIRM), DialogMessage());
			// No closes the prompt without submitting; a second submit followed by Yes calls
			// onSubmit with home 7 and the name, giving "7:ABCDEFGHIJKL".
			UIManager.I.UIDialog.OnNoButton();
			Assert.Null(submitted);

			dialog.OnButtonSubmit();
			UIManager.I.UIDialog.OnYesButton();
			Assert.Equal("7:ABCDEFGHIJKL", submitted);
		}

		[Theory]
		[InlineData("", "abcdefgh", "abcdefgh", "現在のパスワードを入力してください")]
		[InlineData("old", "abcdefg", "abcdefg", "8文字以上12文字以下の\nパスワードを入力してください")]
		[InlineData("old", "abcdefgh", "abcdefgX", "新しいパスワードが一致しません\n再度入力してください")]
		[InlineData("old", "abcdefgh", "abcdefgh", null)]
		public void PasswordChangeSubmitsOnlyACompleteMatchingForm(string now, string next, string again, string expected)
		{
			CreateManagers();
			var dialog = new GameObject("Password").AddComponent<UI_ChangePasswordDialog>();
			string[] submitted = null;
			// onSubmit copies its three arguments so the test can compare them with what was
			// typed.
			dialog.onSubmit = (a, b, c) => submitted = new[] { a, b, c };

			dialog.OnEnterNowPassword(now);
			dialog.OnEnterNewPassword(next);
			dialog.OnEnterReEnterPassword(again);
			dialog.OnSubmitButton();

			// A null expected means every check passes and the three strings are submitted as
			// typed. Otherwise nothing is submitted and the dialog shows the expected text for an
			// empty current password, a seven-character new password, or a mismatched re-entry.
			if (expected == null)
			{
				Assert.Equal(new[] { now, next, again }, submitted);
			}
			else
			{
				Assert.Null(submitted);
				Assert.Equal(expected, DialogMessage());
			}
		}
	}
}
