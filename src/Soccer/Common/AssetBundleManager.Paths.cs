/*
 * Maps asset names and ids to bundle paths, grouped by feature in nested static classes. It offers
 * three kinds of helper. Some only format a path string, some pass a path to Info and return its
 * BundleInfoModel.Param, and some start a load through Load or LoadSprite and hand the asset to a
 * callback. Most paths are built with string.Format and zero-padded ids. Town, Quest and the
 * Player, Coach, Referee, Mascot and Cheer groups take their paths from ResourceInfo or
 * AssetBundleInfo instead. Jingle and BGM helpers return one-element string arrays, and none of
 * these helpers keeps state between calls.
 */
using System;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// アセットバンドルのパス。ResourceInfo / AssetBundleInfo にパスがあるものはそれを使う。
	/// パス(string)を返すもの、版情報(BundleInfoModel.Param)を返すもの、読み込んで返すものがある。
	/// </summary>
	public partial class AssetBundleManager
	{
		static BundleInfoModel.Param Info(string path)
		{
			// Both Info overloads end in GetBundleInfo on I; the ResourceInfo form just passes its
			// path.
			return I.GetBundleInfo(path);
		}

		static BundleInfoModel.Param Info(ResourceInfo resourceInfo)
		{
			return I.GetBundleInfo(resourceInfo.path);
		}

		// バンドルの中の同名のアセットを読み込む（無ければnull）
		static void Load<T>(string path, Action<T> onLoaded) where T : UnityEngine.Object
		{
			// The asset name is the last path segment, e.g. 'Roulette/title/roulette_title_003'
			// loads the asset 'roulette_title_003' from the bundle that path describes.
			I.LoadAsset<T>(Info(path), System.IO.Path.GetFileName(path), onLoaded);
		}

		static void LoadSprite(string path, Action<Sprite> onLoaded)
		{
			// Unlike Load, this passes the path string itself to LoadAsset and converts the loaded
			// asset with CreateSpriteFromTexture2d before calling onLoaded.
			I.LoadAsset(path, System.IO.Path.GetFileName(path), asset => Util.Action.Call(onLoaded, asset.CreateSpriteFromTexture2d()));
		}

		static string JinglePath(string name)
		{
			// e.g. JinglePath("jingle_result") gives 'Sound/Jingle/jingle_result'; every jingle
			// helper below goes through this prefix.
			return "Sound/Jingle/" + name;
		}

		public static string[] ResultDialogJingles() { return new[] { JinglePath("jingle_result") }; }
		/// <summary>
		/// The BGM path is written out in full and does not use JinglePath.
		/// </summary>
		public static string[] TeamBGM() { return new[] { "Sound_Bgm/bgm_team" }; }
		public static string[] PlayerTrainingJingles() { return new[] { JinglePath("jingle_training") }; }
		public static string[] LeagueJingles() { return new[] { JinglePath("jingle_league") }; }

		public static class ADV
		{
			/// <summary>
			/// {0:000} pads to three digits, so Bg(7) gives 'ADV/bg/adv_bg_007', and values of 1000
			/// or more keep all their digits.
			/// </summary>
			public static string Bg(int no) { return string.Format("ADV/bg/adv_bg_{0:000}", no); }
			public static string BgEffect(int no) { return string.Format("ADV/bgeffect/adv_bgeffect_{0:000}", no); }
			/// <summary>
			/// Character paths pad to two digits instead, e.g. Trainer(3) gives
			/// 'ADV/chr/trainer_03'.
			/// </summary>
			public static string Reporter(int no) { return string.Format("ADV/chr/reporter_{0:00}", no); }
			public static string Trainer(int no) { return string.Format("ADV/chr/trainer_{0:00}", no); }
		}

		public static class Player
		{
			/// <summary>
			/// Each getter hands a ResourceInfo path to Info, so these return bundle info rather
			/// than a loaded asset.
			/// </summary>
			public static BundleInfoModel.Param GetHeadModel(int headId) { return Info(ResourceInfo.Chara.Head(headId)); }
			public static BundleInfoModel.Param GetBodyModel(CharaLoadDataPlayer data, string rootFolder) { return Info(ResourceInfo.Chara.Body(data, rootFolder)); }
			public static BundleInfoModel.Param GetHeTex(int headId) { return Info(ResourceInfo.Chara.TexHead(headId)); }
			public static BundleInfoModel.Param GetSkTex(int modelId) { return Info(ResourceInfo.Chara.TexSkin(modelId)); }
			public static BundleInfoModel.Param GetNaTex(int modelId) { return Info(ResourceInfo.Chara.TexName(modelId)); }
			public static BundleInfoModel.Param GetUniTex(string uniformName, string rootFolder) { return Info(ResourceInfo.Chara.TexUniform(uniformName, rootFolder)); }
			public static BundleInfoModel.Param GetGloveTex(string gloveName) { return Info(ResourceInfo.Chara.TexGlove(gloveName)); }
			public static BundleInfoModel.Param GetSpikeTex(string spikeName) { return Info(ResourceInfo.Chara.TexSpike(spikeName)); }
			public static BundleInfoModel.Param GetNumTex(int numNo) { return Info(ResourceInfo.Chara.TexNum(numNo)); }
			public static BundleInfoModel.Param GetMaTex(int markNo) { return Info(ResourceInfo.Chara.TexMark(markNo)); }
			/// <summary>
			/// Animation overrides take the animation controller type and a name instead of a
			/// numeric id.
			/// </summary>
			public static BundleInfoModel.Param GetOverrideAnim(CharaLoadData.CharaAnimType animCtrlType, string animationName) { return Info(ResourceInfo.Chara.OverrideAnim(animCtrlType, animationName)); }
			public static BundleInfoModel.Param GetOverrideGoalCamera(string animationName) { return Info(ResourceInfo.Chara.OverrideGoalCamera(animationName)); }
		}

		public static class Coach
		{
			/// <summary>
			/// Coach getters read ids from the load-data object: head, face and skin use headNo,
			/// while the uniform combines bodyType and bodyTexId.
			/// </summary>
			public static BundleInfoModel.Param GetBodyModel(CharaLoadDataCoach data) { return Info(ResourceInfo.Chara.CoachBody(data.bodyType)); }
			public static BundleInfoModel.Param GetHeadModel(CharaLoadDataCoach data) { return Info(ResourceInfo.Chara.CoachHead(data.headNo)); }
			public static BundleInfoModel.Param GetHeTex(CharaLoadDataCoach data) { return Info(ResourceInfo.Chara.TexCoachFace(data.headNo)); }
			public static BundleInfoModel.Param GetSkTex(CharaLoadDataCoach data) { return Info(ResourceInfo.Chara.TexCoachSkin(data.headNo)); }
			public static BundleInfoModel.Param GetUniTex(CharaLoadDataCoach data) { return Info(ResourceInfo.Chara.TexCoachUniform(data.bodyType, data.bodyTexId)); }
		}

		public static class Referee
		{
			public static BundleInfoModel.Param GetBodyModel(CharaLoadDataReferee data) { return Info(ResourceInfo.Chara.RefereeBody(data.bodyType)); }
			public static BundleInfoModel.Param GetHeadModel(CharaLoadDataReferee data) { return Info(ResourceInfo.Chara.RefereeHead(data.headNo)); }
			public static BundleInfoModel.Param GetHeTex(CharaLoadDataReferee data) { return Info(ResourceInfo.Chara.TexRefereeFace(data.headNo)); }
			public static BundleInfoModel.Param GetSkTex(CharaLoadDataReferee data) { return Info(ResourceInfo.Chara.TexRefereeSkin(data.headNo)); }
			/// <summary>
			/// The referee uniform combines colorType and bodyType, in that order.
			/// </summary>
			public static BundleInfoModel.Param GetUniTex(CharaLoadDataReferee data) { return Info(ResourceInfo.Chara.TexRefereeUniform(data.colorType, data.bodyType)); }
			public static BundleInfoModel.Param GetCafTex(CharaLoadDataReferee data) { return Info(ResourceInfo.Chara.TexRefereeCaf()); }
			public static BundleInfoModel.Param GetWhiTex(CharaLoadDataReferee data) { return Info(ResourceInfo.Chara.TexRefereeWhi()); }
		}

		public static class Mascot
		{
			/// <summary>
			/// Model and texture both key on bodyNo.
			/// </summary>
			public static BundleInfoModel.Param GetBodyModel(ChrLdDataMas data) { return Info(ResourceInfo.Chara.Mascot(data.bodyNo)); }
			public static BundleInfoModel.Param GetBodyTex(ChrLdDataMas data) { return Info(ResourceInfo.Chara.TexMascot(data.bodyNo)); }
		}

		public static class Cheer
		{
			public static BundleInfoModel.Param GetBodyModel(CharaLoadDataCheerLeader data) { return Info(ResourceInfo.Chara.CheerLeader(data.cheerNo, data.unifomShapeNo)); }
			/// <summary>
			/// The texture path adds teamNo to the cheerNo and unifomShapeNo used for the model.
			/// </summary>
			public static BundleInfoModel.Param GetBodyTex(CharaLoadDataCheerLeader data) { return Info(ResourceInfo.Chara.TexCheerLeader(data.teamNo, data.cheerNo, data.unifomShapeNo)); }
		}

		public static class ClubBustup
		{
			public static void LoadCoachTexture(int imageId, int typeNo, Action<Sprite> onLoaded)
			{
				// e.g. imageId 12 and typeNo 3 give 'ClubBustup/coach_012_03', which LoadSprite
				// loads as a Sprite.
				LoadSprite(string.Format("ClubBustup/coach_{0:000}_{1:00}", imageId, typeNo), onLoaded);
			}
		}

		public static class EffectUI
		{
			public static BundleInfoModel.Param GetBundleInfoModel(int type)
			{
				// Both EffectUI helpers build the same 'EffectUI/' plus GetBundleName(type) path,
				// so the info returned here describes the bundle that LoadEffectUI loads.
				return Info("EffectUI/" + EffectUIManager.GetBundleName(type));
			}

			public static void LoadEffectUI(int type, Action<GameObject> onLoaded)
			{
				Load("EffectUI/" + EffectUIManager.GetBundleName(type), onLoaded);
			}
		}

		public static class Footer
		{
			/// <summary>
			/// e.g. Badge(9) gives 'Footer/badge_009'.
			/// </summary>
			public static string Badge(int id) { return string.Format("Footer/badge_{0:000}", id); }
		}

		public static class Gacha
		{
			public static string Badge(int id) { return string.Format("Gacha/badge/gacha_badge_{0:000}", id); }
			public static string Bg(int id) { return string.Format("Gacha/bg/gacha_bg_{0:000}", id); }
			/// <summary>
			/// ButtonSprite(12, 2, true) gives 'Gacha/button/gacha_btn_012_2_retry'; type is not
			/// padded, and false appends nothing.
			/// </summary>
			public static string ButtonSprite(int buttonId, int type, bool isRetry) { return string.Format("Gacha/button/gacha_btn_{0:000}_{1}{2}", buttonId, type, isRetry ? "_retry" : ""); }
			public static string[] Jingle() { return new[] { JinglePath("jingle_gacha") }; }
			public static string[] LegendJingle() { return new[] { JinglePath("jingle_gacha_legend") }; }
		}

		public static class Grandprix
		{
			public static string CaptionImage(int id) { return string.Format("Grandprix/caption_{0:000}", id); }
			public static string PresentPlayerBanner() { return "Grandprix/present_player_banner"; }
		}

		public static class Icon
		{
			/// <summary>
			/// Size inserts a large or small folder, e.g. Item(5, true) gives
			/// 'Icon/item/large/item_005' and Item(5) gives 'Icon/item/small/item_005'.
			/// </summary>
			public static string Item(int itemId, bool isLarge = false) { return string.Format("Icon/item/{0}/item_{1:000}", Size(isLarge), itemId); }
			public static string Diamond(int no = 1, bool isLarge = false) { return string.Format("Icon/item/{0}/diamond_{1:00}", Size(isLarge), no); }
			public static string Gold(bool isLarge = false) { return string.Format("Icon/item/{0}/gold", Size(isLarge)); }
			public static string Spirit(bool isLarge = false) { return string.Format("Icon/item/{0}/spirit", Size(isLarge)); }
			/// <summary>
			/// Ticket and Other icons have no size folder; the defaults give
			/// 'Icon/item/ticket/gacha_ticket_1_000'.
			/// </summary>
			public static string GachaTicket(int type = 1, int no = 0) { return string.Format("Icon/item/ticket/gacha_ticket_{0}_{1:000}", type, no); }
			public static string Medal(int no, bool isLarge = false) { return string.Format("Icon/item/{0}/medal_{1:000}", Size(isLarge), no); }
			public static string Other(int no) { return string.Format("Icon/item/other_{0:00}", no); }

			static string Size(bool isLarge) { return isLarge ? "large" : "small"; }

			public static class Card
			{
				public static string CardPath(int rarity, bool isLarge = false) { return string.Format("Icon/card/{0}/card_{1:00}", Size(isLarge), rarity); }
				/// <summary>
				/// This overload names the file by the lowercased enum member name instead of a
				/// padded rarity number.
				/// </summary>
				public static string CardPath(SelectableCardType type, bool isLarge = false) { return string.Format("Icon/card/{0}/card_{1}", Size(isLarge), type.ToString().ToLower()); }
			}

			public static class Town
			{
				/// <summary>
				/// Builds the name, e.g. buildingId 7 with isLarge true gives 'tobjicon_007_l',
				/// then takes the path from AssetBundleInfo.Town.BuildingIcon.
				/// </summary>
				public static string BuildingIcon(int buildingId, bool isLarge = false) { return AssetBundleInfo.Town.BuildingIcon(string.Format("tobjicon_{0:000}_{1}", buildingId, isLarge ? "l" : "s")).path; }
			}
		}

		public static class Images
		{
			public static class VSGameView
			{
				public static class Stadium
				{
					public static void LoadStadiumSprite(int stadiumId, int level, Action<Sprite> onLoaded)
					{
						// e.g. stadiumId 4 and level 2 load the sprite at
						// 'Images/VSGameView/stadium_004_02'.
						LoadSprite(string.Format("Images/VSGameView/stadium_{0:000}_{1:00}", stadiumId, level), onLoaded);
					}
				}
			}
		}

		public static class InGame
		{
			/// <summary>
			/// Returns a folder path ending in a slash rather than a single asset.
			/// </summary>
			public static string ActionSkillOmenEffectPath() { return "InGame/ActionSkillOmenEffect/"; }
			public static string EffBallLostPath() { return "InGame/Effect/eff_balllost"; }
			/// <summary>
			/// Appends the lowercased game-kind enum name to 'jingle_training_' under the jingle
			/// folder.
			/// </summary>
			public static string[] Training(GameManagerScript.GAME_KIND gameKind) { return new[] { JinglePath("jingle_training_" + gameKind.ToString().ToLower()) }; }

			public static class Jingle
			{
				public static string[] StandardMatch() { return new[] { AssetBundleManager.JinglePath("jingle_match") }; }
				public static string[] Tutorial() { return new[] { AssetBundleManager.JinglePath("jingle_tutorial") }; }
			}
		}

		public static class LoginBonus
		{
			/// <summary>
			/// Returns bundle info, not a path, for 'LoginBonus/panel_' followed by a two-digit
			/// type.
			/// </summary>
			public static BundleInfoModel.Param PanelTex(int type) { return Info(string.Format("LoginBonus/panel_{0:00}", type)); }
			public static string[] LoginJingle() { return new[] { JinglePath("jingle_loginbonus") }; }
		}

		public static class PlayerCard
		{
			/// <summary>
			/// Card ids pad to six digits: CardPath(123) gives 'PlayerCard/small/card_000123', and
			/// isLarge true switches to the large folder.
			/// </summary>
			public static string CardPath(int cardId, bool isLarge = false) { return string.Format("PlayerCard/{0}/card_{1:000000}", isLarge ? "large" : "small", cardId); }
		}

		public static class PlayerSprite
		{
			public static string Card(int cardId) { return string.Format("PlayerSprite/card/card_{0:000000}", cardId); }
			public static string CardSmall(int cardId) { return string.Format("PlayerSprite/card_small/card_{0:000000}", cardId); }
			public static string Face(int cardId) { return string.Format("PlayerSprite/face/face_{0:000000}", cardId); }
			public static string Frame(int rarity) { return string.Format("PlayerSprite/frame/frame_{0:00}", rarity); }
			public static string Position(int position) { return string.Format("PlayerSprite/position/position_{0:00}", position); }
			/// <summary>
			/// folderPath is inserted unchanged after 'PlayerSprite/', then team, rarity and card
			/// type follow as 3, 2 and 2 digits, e.g. 3, 5 and 1 give body_pl_003_05_01; BodyGk
			/// differs only in its body_gk prefix.
			/// </summary>
			public static string BodyPl(int teamId, int rarity, int cardType, string folderPath) { return string.Format("PlayerSprite/{0}/body_pl_{1:000}_{2:00}_{3:00}", folderPath, teamId, rarity, cardType); }
			public static string BodyGk(int teamId, int rarity, int cardType, string folderPath) { return string.Format("PlayerSprite/{0}/body_gk_{1:000}_{2:00}_{3:00}", folderPath, teamId, rarity, cardType); }
		}

		public static class Quest
		{
			/// <summary>
			/// Portal-based quest assets pad to two digits, e.g. WorldMap(1) gives
			/// 'Quest/worldmap/worldmap_01'.
			/// </summary>
			public static string AreaMapNameBack(int portalId) { return string.Format("Quest/areaname/areaname_back_{0:00}", portalId); }
			/// <summary>
			/// The int overload takes its path from ResourceInfo.QuestMap, while the string
			/// overload appends the given directory under 'Quest/map/'.
			/// </summary>
			public static string QuestMap(int id) { return ResourceInfo.QuestMap.CreateQuestMap(id).path; }
			public static string QuestMap(string dirPath) { return "Quest/map/" + dirPath; }
			public static string TapObj(int modelId) { return string.Format("Quest/tapobj/tapobj_{0:000}", modelId); }
			public static string ToWorldMapBtn(int portalId) { return string.Format("Quest/worldmap/btn_worldmap_{0:00}", portalId); }
			/// <summary>
			/// e.g. VS_BG(4, 1) gives 'Quest/vs/vs_bg_004_01'.
			/// </summary>
			public static string VS_BG(int stadiumId, int stadiumModelId) { return string.Format("Quest/vs/vs_bg_{0:000}_{1:00}", stadiumId, stadiumModelId); }
			public static string WorldCloud(int portalId) { return string.Format("Quest/worldmap/cloud_{0:00}", portalId); }
			public static string WorldMap(int portalId) { return string.Format("Quest/worldmap/worldmap_{0:00}", portalId); }
			public static string WorldMapHeader(int portalId) { return string.Format("Quest/worldmap/header_{0:00}", portalId); }
			public static string[] BGM() { return new[] { "Sound_Bgm/bgm_quest" }; }
		}

		public static class Roulette
		{
			public static string ButtonSprite(int buttonId, int type) { return string.Format("Roulette/button/roulette_btn_{0:000}_{1}", buttonId, type); }
			/// <summary>
			/// Loads the prefab named after the last path segment, e.g. 'roulette_title_003' for
			/// titleId 3.
			/// </summary>
			public static void LoadTitlePrefab(int titleId, Action<GameObject> onLoaded) { Load(string.Format("Roulette/title/roulette_title_{0:000}", titleId), onLoaded); }
		}

		public static class Stadium
		{
			/// <summary>
			/// Model(3, 2) returns info for 'Stadium/model/stadium_003_02'; the other stadium
			/// helpers pad to two digits or use fixed names.
			/// </summary>
			public static BundleInfoModel.Param Model(int id, int modelId) { return Info(string.Format("Stadium/model/stadium_{0:000}_{1:00}", id, modelId)); }
			public static BundleInfoModel.Param Goal(int goalId) { return Info(string.Format("Stadium/goal/goal_{0:00}", goalId)); }
			public static BundleInfoModel.Param Animation(string name) { return Info("Stadium/animation/" + name); }
			public static BundleInfoModel.Param BGLong(int no) { return Info(string.Format("Stadium/bglong/bglong_{0:00}", no)); }
			public static BundleInfoModel.Param SuppoterSet(int textureId) { return Info(string.Format("Stadium/supporter/supporterset_{0:00}", textureId)); }
			public static BundleInfoModel.Param SuppoterSetBase() { return Info("Stadium/supporter/supporterset_base"); }

			public static class Ad
			{
				public static BundleInfoModel.Param AdSet() { return Info("Stadium/ad/adset"); }
			}

			public static class BGMiddle
			{
				public static BundleInfoModel.Param Model() { return Info("Stadium/bgmiddle/bgmiddle"); }
				/// <summary>
				/// Small00 and Large00 differ only in the file prefix; both pad no to two digits.
				/// </summary>
				public static BundleInfoModel.Param Small00(int no) { return Info(string.Format("Stadium/bgmiddle/bgmiddle_small_{0:00}", no)); }
				public static BundleInfoModel.Param Large00(int no) { return Info(string.Format("Stadium/bgmiddle/bgmiddle_large_{0:00}", no)); }
			}

			public static class Board
			{
				public static BundleInfoModel.Param Model(int no) { return Info(string.Format("Stadium/board/board_{0:00}", no)); }
			}
		}

		public static class TeamIcon
		{
			/// <summary>
			/// Each team icon kind pads the team id to three digits in its own folder, and
			/// TeamNewGamePath defaults to the large folder.
			/// </summary>
			public static string TeamEmblemPath(int teamId) { return string.Format("TeamIcon/emblem/emblem_{0:000}", teamId); }
			public static string TeamEmblemPathSecret() { return "TeamIcon/emblem/emblem_secret"; }
			public static string TeamFlagPath(int teamId) { return string.Format("TeamIcon/flag/flag_{0:000}", teamId); }
			public static string TeamNewGamePath(int teamId, bool isLarge = true) { return string.Format("TeamIcon/newgame/{0}/newgame_{1:000}", isLarge ? "large" : "small", teamId); }
			public static string TeamSelectPlayerPath(int teamId) { return string.Format("TeamIcon/selectplayer/selectplayer_{0:000}", teamId); }
			public static string TeamMapIconPath(int teamId) { return string.Format("TeamIcon/mapicon/mapicon_{0:000}", teamId); }
			public static string TeamHeaderPath(int teamId) { return string.Format("TeamIcon/header/header_{0:000}", teamId); }
			public static string TeamAreaBannerPath(int teamId) { return string.Format("TeamIcon/areabanner/areabanner_{0:000}", teamId); }
		}

		public static class Title
		{
			public static class Title3DUI
			{
				public static string Title_Path() { return "Title/title3dui"; }
			}
		}

		public static class Town
		{
			/// <summary>
			/// Construction, Complete and Flag return the path of an AssetBundleInfo.Town entry
			/// instead of formatting one here.
			/// </summary>
			public static string Construction(int w, int h) { return AssetBundleInfo.Town.Construction(w, h).path; }
			public static string Complete(int w, int h) { return AssetBundleInfo.Town.Complete(w, h).path; }
			public static string Flag(int teamNo, int level) { return AssetBundleInfo.Town.ClubHouseFlag(teamNo, level).path; }
			public static string AirShip(int no) { return string.Format("Town/airship/airship_{0:00}", no); }
			public static string Balloon(int no) { return string.Format("Town/balloon/balloon_{0:00}", no); }
			/// <summary>
			/// Appends an underscore and the three-digit team id to the given object path, e.g.
			/// teamId 7 adds '_007'; GetClubHouseIcon looks up info for this same string.
			/// </summary>
			public static string ClubHouseIconPath(string townObjPath, int teamId) { return string.Format("{0}_{1:000}", townObjPath, teamId); }
			public static BundleInfoModel.Param GetClubHouseIcon(string townObjPath, int teamId) { return Info(ClubHouseIconPath(townObjPath, teamId)); }
			public static string[] Jingles() { return new[] { JinglePath("jingle_town") }; }
			/// <summary>
			/// Loads the treasure prefab named after the last segment, e.g. 'treasure_02' for id 2.
			/// </summary>
			public static void LoadTreasurePrefab(int id, Action<GameObject> onLoaded) { Load(string.Format("Town/treasure/treasure_{0:00}", id), onLoaded); }
		}

		public static class Trophy
		{
			public static string Icon(int imageId) { return string.Format("Trophy/icon/trophy_{0:000}", imageId); }
			/// <summary>
			/// Icon and model share the 'trophy_' plus three-digit file name and differ only in
			/// folder.
			/// </summary>
			public static string Modle(int imageId) { return string.Format("Trophy/model/trophy_{0:000}", imageId); }
		}

		public static class Tutorial
		{
			public static class FirstNavi
			{
				/// <summary>
				/// The name is appended as given, with no padding.
				/// </summary>
				public static string FirstNaviName(string name) { return "Tutorial/FirstNavi/" + name; }
			}

			public static class Tuto
			{
				public static string CheckReporter() { return "Tutorial/Tuto/check_reporter"; }
				public static string Registration() { return "Tutorial/Tuto/registration"; }
				public static string Registration2016() { return "Tutorial/Tuto/registration2016"; }
				public static string ClubChange2016() { return "Tutorial/Tuto/clubchange2016"; }
				public static string TutoProgGacha() { return "Tutorial/Tuto/tutoprog_gacha"; }
				public static string TutoProgStamen() { return "Tutorial/Tuto/tutoprog_stamen"; }
				public static string TutoProgQuest() { return "Tutorial/Tuto/tutoprog_quest"; }
				public static string TutoProgQuest2016() { return "Tutorial/Tuto/tutoprog_quest2016"; }
			}
		}

		// カードの画像のバンドル
		public BundleInfoModel.Param GetBundleInfoModel_CardSmall(int cardId) { return GetBundleInfo(PlayerCard.CardPath(cardId, false)); }
		/// <summary>
		/// Goes through PlayerCard.CardPath with isLarge true, e.g. card 123 gives
		/// 'PlayerCard/large/card_000123', and calls GetBundleInfo directly rather than the static
		/// Info.
		/// </summary>
		public BundleInfoModel.Param GetBundleInfoModel_CardLarge(int cardId) { return GetBundleInfo(PlayerCard.CardPath(cardId, true)); }
		/// <summary>
		/// The legend path is formatted here under 'PlayerCard/legend/' with no size folder, padded
		/// to six digits like the other card paths.
		/// </summary>
		public BundleInfoModel.Param GetBundleInfoModel_CardLegend(int cardId) { return GetBundleInfo(string.Format("PlayerCard/legend/card_{0:000000}", cardId)); }
	}
}
