/*
 * Turns requests for named assets into path strings, each wrapped in a small ResourceInfo object
 * whose ToString gives the path back. Nested static classes group the paths by area: UI screens
 * and dialogs, in-game core objects, training props, ModelUI and EffectUI effects, quest maps,
 * character models and textures, town and roulette. Each factory method returns a new ResourceInfo
 * on every call. Most methods return a fixed literal. The rest build the path from their arguments
 * with concatenation, string.Format padding or, in Chara, one shared StringBuilder that every
 * builder method clears before it appends. Nothing here loads or checks an asset, so a mistyped
 * path still compiles and is returned normally.
 */
using System.Text;
using UnityEngine;

namespace Soccer
{
    namespace Common
    {
        /// <summary>
        /// Wraps one path string. Equals and GetHashCode are not overridden, so two ResourceInfo
        /// objects holding the same path are different dictionary keys and compare unequal with ==.
        /// To test equality by path, compare path or ToString() instead.
        /// </summary>
        public class ResourceInfo
        {
            /// <summary>
            /// Public and writable, so any holder can change it after construction. Nothing here
            /// validates it, so null, an empty string or a path with no matching asset are all kept
            /// as given.
            /// </summary>
            public string path; // Resources配下のパス

            /// <summary>
            /// Stores p exactly as passed: no trimming, no extension added and no null check. Each
            /// factory below therefore fixes the exact string on its own.
            /// </summary>
            public ResourceInfo(string p)
            {
                path = p;
            }

            /// <summary>
            /// Returns the stored path unchanged, so a ResourceInfo used in string.Format,
            /// interpolation or + concatenation prints as its path. If path is null, this returns
            /// null rather than an empty string.
            /// </summary>
            public override string ToString()
            {
                return path;
            }

            //=========================================================================================
            // UI
            //=========================================================================================
            public static class UI
            {
                //=========================================================================================
                // カード
                //=========================================================================================
                public static class Card
                {
                    /// <summary>
                    /// Card entries are fixed prefab paths under UI/Card. The file name does not
                    /// follow the method name by rule: Create gives "UI/Card/Card", CreateIcon
                    /// gives "UI/Card/CardIcon" and CreateLive2D gives "UI/Card/Live2DView". Check
                    /// the literal before renaming an asset.
                    /// </summary>
                    public static ResourceInfo Create()
                    {
                        return new ResourceInfo("UI/Card/Card");
                    }

                    public static ResourceInfo Create3D()
                    {
                        return new ResourceInfo("UI/Card/Card3D");
                    }

                    public static ResourceInfo CreateIcon()
                    {
                        return new ResourceInfo("UI/Card/CardIcon");
                    }

                    /// <summary>
                    /// The three small-card paths share the SmallCard stem and differ only in the
                    /// suffix: none here, HQ in CreateSmallCardHQ and Bond in CreateSmallCardBond.
                    /// Each suffix is a separate file, and no method takes the variant as a
                    /// parameter.
                    /// </summary>
                    public static ResourceInfo CreateSmallCard()
                    {
                        return new ResourceInfo("UI/Card/SmallCard");
                    }

                    public static ResourceInfo CreateSmallCardHQ()
                    {
                        return new ResourceInfo("UI/Card/SmallCardHQ");
                    }

                    public static ResourceInfo CreateSmallCardBond()
                    {
                        return new ResourceInfo("UI/Card/SmallCardBond");
                    }

                    public static ResourceInfo CreateRarityIcon()
                    {
                        return new ResourceInfo("UI/Card/RarityIcon");
                    }

                    public static ResourceInfo CreateLive2D()
                    {
                        return new ResourceInfo("UI/Card/Live2DView");
                    }

                    /// <summary>
                    /// The file is CardIconParameter, the CardIcon stem plus a Parameter suffix,
                    /// not IconParameter as the method name suggests.
                    /// </summary>
                    public static ResourceInfo CreateIconParameter()
                    {
                        return new ResourceInfo("UI/Card/CardIconParameter");
                    }
                }

                //=========================================================================================
                // 共通
                //=========================================================================================
                public static class Common
                {
                    /// <summary>
                    /// Inside ResourceInfo.UI, an unqualified Common binds to this nested class
                    /// before the enclosing namespace Soccer.Common. Code here must write the
                    /// namespace out in full to reach its members. Every path in this group sits in
                    /// UI/Common and carries a UI_ prefix on the file name.
                    /// </summary>
                    public static ResourceInfo CreateHeader()
                    {
                        return new ResourceInfo("UI/Common/UI_Header");
                    }

                    public static ResourceInfo CreateFooter()
                    {
                        return new ResourceInfo("UI/Common/UI_Footer");
                    }

                    /// <summary>
                    /// Mini, plain and Large confirm dialogs are three separate prefabs, as are the
                    /// single-button and sell variants further down. None of these methods takes a
                    /// size or kind argument, so the caller chooses the variant by choosing the
                    /// method.
                    /// </summary>
                    public static ResourceInfo CreateConfirmMiniDialog()
                    {
                        return new ResourceInfo("UI/Common/UI_ConfirmMiniDialog");
                    }

                    public static ResourceInfo CreateConfirmDialog()
                    {
                        return new ResourceInfo("UI/Common/UI_ConfirmDialog");
                    }

                    public static ResourceInfo CreateConfirmLargeDialog()
                    {
                        return new ResourceInfo("UI/Common/UI_ConfirmLargeDialog");
                    }

                    public static ResourceInfo CreateSingleButtonConfirmDialog()
                    {
                        return new ResourceInfo("UI/Common/UI_SingleButtonConfirmDialog");
                    }

                    public static ResourceInfo CreateInputDialog()
                    {
                        return new ResourceInfo("UI/Common/UI_InputDialog");
                    }

                    /// <summary>
                    /// The large input dialog is its own prefab, UI_LargeInputDialog, beside
                    /// UI_InputDialog. The two are not one prefab at two sizes.
                    /// </summary>
                    public static ResourceInfo CreateLargeInputDialog()
                    {
                        return new ResourceInfo("UI/Common/UI_LargeInputDialog");
                    }

                    public static ResourceInfo CreateBgLoading()
                    {
                        return new ResourceInfo("UI/Common/UI_BgLoading");
                    }

                    public static ResourceInfo CreateFade()
                    {
                        return new ResourceInfo("UI/Common/UI_Fade");
                    }

                    public static ResourceInfo CreateScreenTap()
                    {
                        return new ResourceInfo("UI/Common/UI_ScreenTap");
                    }

                    public static ResourceInfo CreateSelectStadiumDialog()
                    {
                        return new ResourceInfo("UI/Common/UI_SelectStadiumDialog");
                    }

                    public static ResourceInfo CreateOpenFacilityDialog()
                    {
                        return new ResourceInfo("UI/Common/UI_OpenFacilityDialog");
                    }

                    public static ResourceInfo CreateOpenSVODialog()
                    {
                        return new ResourceInfo("UI/Common/UI_OpenSVODialog");
                    }

                    public static ResourceInfo CreateNavigation()
                    {
                        return new ResourceInfo("UI/Common/UI_Navigation");
                    }

                    /// <summary>
                    /// The file carries a _1 suffix, UI_Loading_1, that the method name does not
                    /// show. CreateBgLoading above is a different prefab, UI_BgLoading.
                    /// </summary>
                    public static ResourceInfo CreateLoading()
                    {
                        return new ResourceInfo("UI/Common/UI_Loading_1");
                    }

                    public static ResourceInfo CreateTips()
                    {
                        return new ResourceInfo("UI/Common/UI_Tips");
                    }

                    public static ResourceInfo CreatePointArrowDialog()
                    {
                        return new ResourceInfo("UI/Common/UI_PointArrowDialog");
                    }

                    /// <summary>
                    /// UI_SellConfirmDialog sits in UI/Common, while the Dialog group's
                    /// CreateCrystalSellDialog loads from UI/Dialog. The two sell prefabs live in
                    /// different folders.
                    /// </summary>
                    public static ResourceInfo CreateSellConfirmDialog()
                    {
                        return new ResourceInfo("UI/Common/UI_SellConfirmDialog");
                    }
                }

                //=========================================================================================
                // ダイアログ共通
                //=========================================================================================
                public static class Dialog
                {
                    /// <summary>
                    /// This UI.Dialog group builds names as UI/Dialog/UI_&lt;name&gt;. The sibling
                    /// ResourceInfo.Dialog class further down reads from the same UI/Dialog folder
                    /// but without the UI_ prefix. Inside ResourceInfo.UI an unqualified Dialog
                    /// binds to this class; elsewhere in ResourceInfo it binds to the other one.
                    /// </summary>
                    public static ResourceInfo CreateDialog()
                    {
                        return new ResourceInfo("UI/Dialog/UI_Dialog");
                    }

                    /// <summary>
                    /// Loads UI/Dialog/UI_MenuDialog, a single file in the Dialog folder. It is
                    /// unrelated by path to the UI.MenuDialog class, whose files sit one level
                    /// deeper in UI/Dialog/Menu.
                    /// </summary>
                    public static ResourceInfo CreateMenuDialog()
                    {
                        return new ResourceInfo("UI/Dialog/UI_MenuDialog");
                    }

                    public static ResourceInfo CreateItemDialog()
                    {
                        return new ResourceInfo("UI/Dialog/UI_ItemDialog");
                    }

                    public static ResourceInfo CreateItemUseDialog()
                    {
                        return new ResourceInfo("UI/Dialog/UI_ItemUseDialog");
                    }

                    public static ResourceInfo CreateTicketUseDialog()
                    {
                        return new ResourceInfo("UI/Dialog/UI_TicketUseDialog");
                    }

                    public static ResourceInfo CreateMedalUseDialog()
                    {
                        return new ResourceInfo("UI/Dialog/UI_MedalUseDialog");
                    }

                    public static ResourceInfo CreateItemUseAndConsumeDialog()
                    {
                        return new ResourceInfo("UI/Dialog/UI_ItemUseAndConsumeDialog");
                    }

                    public static ResourceInfo CreateConfirmDiaItemDialog()
                    {
                        return new ResourceInfo("UI/Dialog/UI_ConfirmDiaItemDialog");
                    }

                    /// <summary>
                    /// CreateConfirmDiaContinueDialog and CreateConfirmDiaContinue2Dialog load two
                    /// distinct prefabs whose file names differ only by the 2.
                    /// </summary>
                    public static ResourceInfo CreateConfirmDiaContinueDialog()
                    {
                        return new ResourceInfo("UI/Dialog/UI_ConfirmDiaContinueDialog");
                    }

                    public static ResourceInfo CreateConfirmDiaContinue2Dialog()
                    {
                        return new ResourceInfo("UI/Dialog/UI_ConfirmDiaContinue2Dialog");
                    }

                    public static ResourceInfo CreateConfirmDiaBoostDialog()
                    {
                        return new ResourceInfo("UI/Dialog/UI_ConfirmDiaBoostDialog");
                    }

                    public static ResourceInfo CreateCrystalSellDialog()
                    {
                        return new ResourceInfo("UI/Dialog/UI_CrystalSellDialog");
                    }

                    public static ResourceInfo CreateTosDialog()
                    {
                        return new ResourceInfo("UI/Dialog/UI_TosDialog");
                    }

                    public static ResourceInfo CreateRegisterDialog()
                    {
                        return new ResourceInfo("UI/Dialog/UI_RegisterDialog");
                    }

                    /// <summary>
                    /// Unlike the rest of this class, the path goes one level deeper into
                    /// UI/Dialog/Tutorial, the folder the TutorialDialog group uses. The method
                    /// itself stays here next to CreateRegisterDialog, which loads
                    /// UI_RegisterDialog from UI/Dialog.
                    /// </summary>
                    public static ResourceInfo CreateRegisterDialogInTutorial()
                    {
                        return new ResourceInfo("UI/Dialog/Tutorial/UI_RegisterDialogInTutorial");
                    }

                    /// <summary>
                    /// The plain, notice and close web view dialogs are three separate prefabs in
                    /// UI/Dialog. Choosing one means calling the matching method, since none takes
                    /// a mode.
                    /// </summary>
                    public static ResourceInfo CreateWebViewDialog()
                    {
                        return new ResourceInfo("UI/Dialog/UI_WebViewDialog");
                    }

                    public static ResourceInfo CreateNoticeWebViewDialog()
                    {
                        return new ResourceInfo("UI/Dialog/UI_NoticeWebViewDialog");
                    }

                    public static ResourceInfo CreateCloseWebViewDialog()
                    {
                        return new ResourceInfo("UI/Dialog/UI_CloseWebViewDialog");
                    }

                    public static ResourceInfo CreateAccountDialog()
                    {
                        return new ResourceInfo("UI/Dialog/UI_AccountDialog");
                    }

                    /// <summary>
                    /// UI_LoginDialog sits directly in UI/Dialog. The login dialogs in TitleDialog
                    /// below live in the Title subfolder and are different files.
                    /// </summary>
                    public static ResourceInfo CreateLoginDialog()
                    {
                        return new ResourceInfo("UI/Dialog/UI_LoginDialog");
                    }

                    /// <summary>
                    /// UI_OpinionDialog in UI/Dialog. ResourceInfo.Dialog.Opinion loads a second
                    /// file in the same folder, OpinionDialog without the prefix, and
                    /// UI.MenuDialog.CreateOpinionBoxDialog a third one in the Menu folder.
                    /// </summary>
                    public static ResourceInfo CreateOpinionDialog()
                    {
                        return new ResourceInfo("UI/Dialog/UI_OpinionDialog");
                    }

                    public static ResourceInfo CreateInputBirthDialog()
                    {
                        return new ResourceInfo("UI/Dialog/UI_InputBirthDialog");
                    }

                    /// <summary>
                    /// The file is UI_GoldPasswordConfirmDialog, with a Gold the method name lacks.
                    /// Search for the literal, not the method name, when locating the asset. The
                    /// Menu group's Gold password on and off dialogs use the same wording.
                    /// </summary>
                    public static ResourceInfo CreatePasswordConfirmDialog()
                    {
                        return new ResourceInfo("UI/Dialog/UI_GoldPasswordConfirmDialog");
                    }
                }

                //=========================================================================================
                // タイトルダイアログ
                //=========================================================================================
                public static class TitleDialog
                {
                    /// <summary>
                    /// TitleDialog paths sit in the Title subfolder of UI/Dialog and keep the UI_
                    /// prefix. Most groups below follow the same
                    /// UI/Dialog/&lt;Area&gt;/UI_&lt;Name&gt; pattern with their own subfolder; the
                    /// exceptions are noted at their methods.
                    /// </summary>
                    public static ResourceInfo CreateOtherLoginDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Title/UI_OtherLoginDialog");
                    }

                    public static ResourceInfo CreateLoginAccountDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Title/UI_LoginAccountDialog");
                    }

                    public static ResourceInfo CreateLoginGoogleAccountDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Title/UI_LoginGoogleAccountDialog");
                    }

                    public static ResourceInfo CreateContactMeDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Title/UI_ContactMeDialog");
                    }
                }

                //=========================================================================================
                // クエストダイアログ
                //=========================================================================================
                public static class QuestDialog
                {
                    /// <summary>
                    /// Quest dialogs all load from UI/Dialog/Quest. The world, base and event map
                    /// dialogs are three separate prefabs, not one map prefab with modes.
                    /// </summary>
                    public static ResourceInfo CreateWorldMapDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Quest/UI_WorldMapDialog");
                    }

                    public static ResourceInfo CreateBaseMapDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Quest/UI_BaseMapDialog");
                    }

                    public static ResourceInfo CreateEventMapDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Quest/UI_EventMapDialog");
                    }

                    public static ResourceInfo CreateEventQuestDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Quest/UI_EventQuestDialog");
                    }

                    public static ResourceInfo CreateStageSelectDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Quest/UI_StageSelectDialog");
                    }

                    public static ResourceInfo CreateStoryDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Quest/UI_StoryDialog");
                    }

                    public static ResourceInfo CreateStageReadyDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Quest/UI_StageReadyDialog");
                    }

                    /// <summary>
                    /// This training tips dialog is a quest dialog under UI/Dialog/Quest. It is
                    /// separate from the training dialogs that ResourceInfo.Training.UI builds
                    /// under Training/UI/Dialog.
                    /// </summary>
                    public static ResourceInfo CreateTrainingTipsDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Quest/UI_TrainingTipsDialog");
                    }

                    /// <summary>
                    /// The method name says Dialog twice, but the file is UI_VSDialog.
                    /// </summary>
                    public static ResourceInfo CreateVSDialogDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Quest/UI_VSDialog");
                    }

                    /// <summary>
                    /// The file is UI_EnemyFormation, with no Dialog suffix.
                    /// LeagueDialog.CreateLeagueMatchEnemyFormation follows the same pattern with
                    /// UI_LeagueEnemyFormation.
                    /// </summary>
                    public static ResourceInfo CreateEnemyFormationDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Quest/UI_EnemyFormation");
                    }

                    public static ResourceInfo CreateTrainingDeckDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Quest/UI_TrainingDeckDialog");
                    }

                    public static ResourceInfo CreateQuotaDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Quest/UI_QuotaDialog");
                    }

                    public static ResourceInfo CreatePresentQuestSelectDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Quest/UI_PresentQuestSelectDialog");
                    }

                    /// <summary>
                    /// Loads UI_SelectPlayersListForPQDialog from the Quest folder.
                    /// RegistrationDialog.CreateSelectPlayersListDialog loads a different file,
                    /// UI_SelectPlayersListDialog, from the Registration folder.
                    /// </summary>
                    public static ResourceInfo CreateSelectPlayersListForPQDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Quest/UI_SelectPlayersListForPQDialog");
                    }
                }

                //=========================================================================================
                // クエストリザルトダイアログ
                //=========================================================================================
                public static class QuestResultDialog
                {
                    /// <summary>
                    /// Quest results have three prefabs in UI/Dialog/QuestResult: the plain result,
                    /// the New result and the story result. The caller picks one by method.
                    /// </summary>
                    public static ResourceInfo CreateQuestResultDialog()
                    {
                        return new ResourceInfo("UI/Dialog/QuestResult/UI_QuestResultDialog");
                    }

                    /// <summary>
                    /// UI_QuestNewResultDialog is a separate file from UI_QuestResultDialog. Unlike
                    /// the League methods, no argument switches between them.
                    /// </summary>
                    public static ResourceInfo CreateQuestNewResultDialog()
                    {
                        return new ResourceInfo("UI/Dialog/QuestResult/UI_QuestNewResultDialog");
                    }

                    public static ResourceInfo CreateQuestStoryResultDialog()
                    {
                        return new ResourceInfo("UI/Dialog/QuestResult/UI_QuestStoryResultDialog");
                    }
                }

                //=========================================================================================
                // ヘルパーダイアログ
                //=========================================================================================
                public static class HelperDialog
                {
                    public static ResourceInfo CreateHelperSelectDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Helper/UI_HelperSelectDialog");
                    }
                }

                //=========================================================================================
                // リーグダイアログ
                //=========================================================================================
                public static class LeagueDialog
                {
                    /// <summary>
                    /// yearType chooses between two prefabs. 0, which is also the default when the
                    /// argument is omitted, gives UI_LeagueTopDialog; every other value, negatives
                    /// included, gives the ...New variant. For example, yearType 2 gives
                    /// "UI/Dialog/League/UI_LeagueTopDialogNew".
                    /// </summary>
                    public static ResourceInfo CreateLeagueTopDialog(int yearType = 0)
                    {
                        // The test is equality with zero, not a range, so 1 and -1 both select the
                        // New file.
                        if (yearType == 0)
                        {
                            return new ResourceInfo("UI/Dialog/League/UI_LeagueTopDialog");
                        }
                        return new ResourceInfo("UI/Dialog/League/UI_LeagueTopDialogNew");
                    }

                    /// <summary>
                    /// Same two-way choice as CreateLeagueTopDialog, keyed on yeartype: 0 or
                    /// omitted gives UI_LeagueMatchListDialog, and any non-zero value gives
                    /// UI_LeagueMatchListDialogNew. The three year-aware methods test their
                    /// arguments independently, so passing different values to them mixes old and
                    /// New prefabs.
                    /// </summary>
                    public static ResourceInfo CreateLeagueMatchListDialog(int yeartype = 0)
                    {
                        if (yeartype == 0)
                        {
                            return new ResourceInfo("UI/Dialog/League/UI_LeagueMatchListDialog");
                        }
                        return new ResourceInfo("UI/Dialog/League/UI_LeagueMatchListDialogNew");
                    }

                    /// <summary>
                    /// Zero or omitted yeartype gives
                    /// "UI/Dialog/League/UI_LeagueMatchResultDialog"; any other value gives the
                    /// ...New file in the same folder.
                    /// </summary>
                    public static ResourceInfo CreateLeagueMatchResultDialog(int yeartype = 0)
                    {
                        if (yeartype == 0)
                        {
                            return new ResourceInfo("UI/Dialog/League/UI_LeagueMatchResultDialog");
                        }
                        return new ResourceInfo("UI/Dialog/League/UI_LeagueMatchResultDialogNew");
                    }

                    /// <summary>
                    /// This method and the other League methods below take no year argument. They
                    /// return one fixed prefab whatever value the year-aware methods above were
                    /// given.
                    /// </summary>
                    public static ResourceInfo CreateLeagueResultDialog()
                    {
                        return new ResourceInfo("UI/Dialog/League/UI_LeagueResultDialog");
                    }

                    public static ResourceInfo CreateLeagueFriendDetailDialog()
                    {
                        return new ResourceInfo("UI/Dialog/League/UI_LeagueFriendDetailDialog");
                    }

                    public static ResourceInfo CreateLeagueFormationDialog()
                    {
                        return new ResourceInfo("UI/Dialog/League/UI_LeagueFormationDialog");
                    }

                    public static ResourceInfo CreateLeagueMatchEnemyFormation()
                    {
                        return new ResourceInfo("UI/Dialog/League/UI_LeagueEnemyFormation");
                    }

                    public static ResourceInfo CreateLeaguePresentSelectDialog()
                    {
                        return new ResourceInfo("UI/Dialog/League/UI_LeaguePresentSelectDialog");
                    }

                    /// <summary>
                    /// The league roulette dialog lives in UI/Dialog/League. It is unrelated to
                    /// UI.Roulette, which loads UI/Dialog/Roulette/UI_RouletteItemDialog.
                    /// </summary>
                    public static ResourceInfo CreateLeagueRouletteDialog()
                    {
                        return new ResourceInfo("UI/Dialog/League/UI_LeagueRouletteDialog");
                    }
                }

                //=========================================================================================
                // 登録ダイアログ
                //=========================================================================================
                public static class RegistrationDialog
                {
                    /// <summary>
                    /// Registration paths sit in UI/Dialog/Registration. Several entries come in
                    /// parallel sets told apart only by a tag in the file name: the plain
                    /// ClubSelect, ClubPlayers and ClubDetail trio, a CC2016 trio and an R2016
                    /// trio. Each is a separate prefab.
                    /// </summary>
                    public static ResourceInfo CreateRegistGreetingDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Registration/UI_RegistGreetingDialog");
                    }

                    public static ResourceInfo CreateInputGMNameDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Registration/UI_InputGMNameDialog");
                    }

                    public static ResourceInfo CreateInputClubNameDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Registration/UI_InputClubNameDialog");
                    }

                    public static ResourceInfo CreateClubSelectDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Registration/UI_ClubSelectDialog");
                    }

                    public static ResourceInfo CreateClubPlayersDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Registration/UI_ClubPlayersDialog");
                    }

                    public static ResourceInfo CreateClubDetailDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Registration/UI_ClubDetailDialog");
                    }

                    public static ResourceInfo CreateSelectHomeListDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Registration/UI_SelectHomeListDialog");
                    }

                    public static ResourceInfo CreateSelectPlayersListDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Registration/UI_SelectPlayersListDialog");
                    }

                    public static ResourceInfo CreateDestributionPlayerListDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Registration/UI_DestributionPlayerListDialog");
                    }

                    public static ResourceInfo CreateConfirmRegistrationDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Registration/UI_ConfirmRegistrationDialog");
                    }

                    /// <summary>
                    /// A registration-specific navigation prefab, separate from
                    /// UI.Common.CreateNavigation, which loads UI/Common/UI_Navigation.
                    /// </summary>
                    public static ResourceInfo CreateRegistrationNavigation()
                    {
                        return new ResourceInfo("UI/Dialog/Registration/UI_RegistrationNavigation");
                    }

                    /// <summary>
                    /// UI_ClubChange2016GreetingDialog is its own greeting prefab, apart from
                    /// UI_RegistGreetingDialog at the top of this group.
                    /// </summary>
                    public static ResourceInfo CreateClubChange2016GreetingDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Registration/UI_ClubChange2016GreetingDialog");
                    }

                    public static ResourceInfo CreateClubSelectCC2016Dialog()
                    {
                        return new ResourceInfo("UI/Dialog/Registration/UI_ClubSelectCC2016Dialog");
                    }

                    public static ResourceInfo CreateClubPlayersCC2016Dialog()
                    {
                        return new ResourceInfo("UI/Dialog/Registration/UI_ClubPlayersCC2016Dialog");
                    }

                    public static ResourceInfo CreateClubDetailCC2016Dialog()
                    {
                        return new ResourceInfo("UI/Dialog/Registration/UI_ClubDetailCC2016Dialog");
                    }

                    /// <summary>
                    /// Loads UI_SelectPlayersListJ1J2Dialog, a separate prefab from
                    /// CreateSelectPlayersListDialog in the same folder.
                    /// </summary>
                    public static ResourceInfo CreateSelectPlayersListJ1J2Dialog()
                    {
                        return new ResourceInfo("UI/Dialog/Registration/UI_SelectPlayersListJ1J2Dialog");
                    }

                    public static ResourceInfo CreateClubSelectR2016Dialog()
                    {
                        return new ResourceInfo("UI/Dialog/Registration/UI_ClubSelectR2016Dialog");
                    }

                    public static ResourceInfo CreateClubPlayersR2016Dialog()
                    {
                        return new ResourceInfo("UI/Dialog/Registration/UI_ClubPlayersR2016Dialog");
                    }

                    public static ResourceInfo CreateClubDetailR2016Dialog()
                    {
                        return new ResourceInfo("UI/Dialog/Registration/UI_ClubDetailR2016Dialog");
                    }
                }

                //=========================================================================================
                // ガチャダイアログ
                //=========================================================================================
                public static class GachaDialog
                {
                    public static ResourceInfo CreateGachaSelectDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Gacha/UI_GachaSelectDialog");
                    }

                    public static ResourceInfo CreateGachaResultDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Gacha/UI_GachaResultDialog");
                    }

                    /// <summary>
                    /// This ConfirmDia dialog lives in the Gacha subfolder. The other ConfirmDia
                    /// dialogs, in the Dialog group, load from UI/Dialog directly.
                    /// </summary>
                    public static ResourceInfo CreateConfirmDiaGachaDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Gacha/UI_ConfirmDiaGachaDialog");
                    }
                }

                //=========================================================================================
                // ADVダイアログ
                //=========================================================================================
                public static class AdvDialog
                {
                    public static ResourceInfo CreateAdvDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Adv/UI_AdvDialog");
                    }
                }

                //=========================================================================================
                // ログインボーナスダイアログ
                //=========================================================================================
                public static class LoginBonusDialog
                {
                    public static ResourceInfo CreateLoginBonusDialog()
                    {
                        return new ResourceInfo("UI/Dialog/LoginBonus/UI_LoginBonusDialog");
                    }

                    /// <summary>
                    /// The file is UI_LogboResultDialog, a shorter stem than the
                    /// UI_LoginBonusDialog beside it. Both sit in the LoginBonus folder.
                    /// </summary>
                    public static ResourceInfo CreateLogboResultDialog()
                    {
                        return new ResourceInfo("UI/Dialog/LoginBonus/UI_LogboResultDialog");
                    }
                }
                //=========================================================================================
                // メニューダイアログ
                //=========================================================================================
                public static class MenuDialog
                {
                    /// <summary>
                    /// This UI.MenuDialog group reads from UI/Dialog/Menu with UI_-prefixed names.
                    /// ResourceInfo.MenuDialog further down reads from UI/MenuDialog without the
                    /// prefix. Both have an option entry and a present list entry, and they are
                    /// different files.
                    /// </summary>
                    public static ResourceInfo CreateUserStatusDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_UserStatusDialog");
                    }

                    public static ResourceInfo CreateFriendMenuDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_FriendMenuDialog");
                    }

                    public static ResourceInfo CreateFriendListDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_FriendListDialog");
                    }

                    public static ResourceInfo CreateFriendBattleListDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_FriendBattleListDialog");
                    }

                    public static ResourceInfo CreateFollowSettingDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_FollowSettingDialog");
                    }

                    public static ResourceInfo CreateTrophyDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_TrophyDialog");
                    }

                    public static ResourceInfo CreateFriendTrophyDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_FriendTrophyDialog");
                    }

                    public static ResourceInfo CreateTrophyDetailDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_TrophyDetailDialog");
                    }

                    /// <summary>
                    /// UI/Dialog/Menu/UI_OptionDialog. InGameDialog.CreateOptionDialog has the same
                    /// method name but loads UI_InGameOptionDialog from the InGame folder.
                    /// </summary>
                    public static ResourceInfo CreateOptionDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_OptionDialog");
                    }

                    /// <summary>
                    /// UI_PresentListDialog in the Menu subfolder.
                    /// ResourceInfo.MenuDialog.PresentList points at
                    /// UI/MenuDialog/PresentListDialog, a different path.
                    /// </summary>
                    public static ResourceInfo CreatePresentListDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_PresentListDialog");
                    }

                    public static ResourceInfo CreateSoundSettingDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_SoundSettingDialog");
                    }

                    public static ResourceInfo CreateFlickSettingDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_FlickSettingDialog");
                    }

                    public static ResourceInfo CreateCameraSettingDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_CameraSettingDialog");
                    }

                    public static ResourceInfo CreateNotificationSettingDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_NotificationSettingDialog");
                    }

                    public static ResourceInfo CreateChangeSecretQuestionDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_ChangeSecretQuestionDialog");
                    }

                    public static ResourceInfo CreateChangePasswordDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_ChangePasswordDialog");
                    }

                    public static ResourceInfo CreateRegistAccountDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_RegistAccountDialog");
                    }

                    public static ResourceInfo CreateInputNewAccountDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_InputNewAccountDialog");
                    }

                    public static ResourceInfo CreateInputNewGoogleAccountDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_InputNewGoogleAccountDialog");
                    }

                    public static ResourceInfo CreateRegistedAccountDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_RegistedAccountDialog");
                    }

                    public static ResourceInfo CreateAchievementDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_AchievementDialog");
                    }

                    public static ResourceInfo CreateOpinionBoxDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_OpinionBoxDialog");
                    }

                    /// <summary>
                    /// On and off are two prefabs, UI_GoldPasswordOnDialog and
                    /// UI_GoldPasswordOffDialog. No state argument switches between them.
                    /// </summary>
                    public static ResourceInfo CreateGoldPasswordOnDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_GoldPasswordOnDialog");
                    }

                    public static ResourceInfo CreateGoldPasswordOffDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_GoldPasswordOffDialog");
                    }

                    /// <summary>
                    /// UI_InputAgeDialog in the Menu folder is separate from
                    /// Dialog.CreateInputBirthDialog, which loads UI_InputBirthDialog from
                    /// UI/Dialog.
                    /// </summary>
                    public static ResourceInfo CreateInputAgeDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_InputAgeDialog");
                    }

                    /// <summary>
                    /// The mailbox, mail list and mail item dialogs are three files side by side in
                    /// UI/Dialog/Menu.
                    /// </summary>
                    public static ResourceInfo CreateMailboxDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_MailboxDialog");
                    }

                    public static ResourceInfo CreateMailListDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_MailListDialog");
                    }
                    public static ResourceInfo CreateMailItemDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Menu/UI_MailItemDialog");
                    }
                }

                //=========================================================================================
                // ショップダイアログ
                //=========================================================================================
                public static class ShopDialog
                {
                    public static ResourceInfo CreateShopItemDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Shop/UI_ShopItemDialog");
                    }

                    public static ResourceInfo CreateShopDiamondDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Shop/UI_ShopDiamondDialog");
                    }
                }

                //=========================================================================================
                // デッキ/オーダーステータスダイアログ
                //=========================================================================================
                public static class DeckStatusDialog
                {
                    /// <summary>
                    /// Despite the class name, every path here is in UI/Dialog/Deck, including the
                    /// sort, filter, copy, auto-organize and skill check dialogs.
                    /// </summary>
                    public static ResourceInfo CreateDeckStatusDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Deck/UI_DeckStatusDialog");
                    }

                    public static ResourceInfo CreateSVOrderDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Deck/UI_SVOrderDialog");
                    }

                    public static ResourceInfo CreateSVOrderListDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Deck/UI_SVOrderListDialog");
                    }

                    public static ResourceInfo CreateTacticsSettingDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Deck/UI_TacticsSettingDialog");
                    }

                    public static ResourceInfo CreateFormationSelectDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Deck/UI_FormationSelectDialog");
                    }

                    public static ResourceInfo CreatePlayerListDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Deck/UI_PlayerListDialog");
                    }

                    public static ResourceInfo CreateChangePlayerListDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Deck/UI_ChangePlayerListDialog");
                    }

                    /// <summary>
                    /// Goes one folder deeper, into Deck/Component. The file UI_ChangePlayerNode
                    /// has no Dialog suffix, although the method name has one.
                    /// </summary>
                    public static ResourceInfo CreateChangePlayerNodeDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Deck/Component/UI_ChangePlayerNode");
                    }

                    public static ResourceInfo CreatePlayerBondDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Deck/UI_PlayerBondDialog");
                    }

                    public static ResourceInfo CreatePlayerStatusDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Deck/UI_PlayerStatusDialog");
                    }

                    public static ResourceInfo CreatePlayerSortDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Deck/UI_PlayerSortDialog");
                    }

                    /// <summary>
                    /// The filter dialogs are one general list plus Rarity, Position, Year and
                    /// Skill variants, each its own prefab. None takes a parameter, so a new filter
                    /// kind needs both a new method and a new asset.
                    /// </summary>
                    public static ResourceInfo CreateSelectFilterListDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Deck/UI_SelectFilterListDialog");
                    }

                    public static ResourceInfo CreateSelectFilterListRarityDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Deck/UI_SelectFilterListRarityDialog");
                    }

                    public static ResourceInfo CreateSelectFilterListPositionDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Deck/UI_SelectFilterListPositionDialog");
                    }

                    public static ResourceInfo CreateSelectFilterListYearDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Deck/UI_SelectFilterListYearDialog");
                    }

                    public static ResourceInfo CreateSelectFilterListSkillDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Deck/UI_SelectFilterListSkillDialog");
                    }

                    public static ResourceInfo CreateCopyDeckDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Deck/UI_CopyDeckDialog");
                    }

                    public static ResourceInfo CreateAutoOrganizeDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Deck/UI_AutoOrganizeDialog");
                    }

                    public static ResourceInfo CreateCheckSkillDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Deck/UI_CheckSkillDialog");
                    }
                }

                //=========================================================================================
                // チーム管理ダイアログ
                //=========================================================================================
                public static class TeamDialog
                {
                    public static ResourceInfo CreateTeamDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Team/UI_TeamDialog");
                    }

                    public static ResourceInfo CreateTacticsMenuDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Team/UI_TacticsMenuDialog");
                    }

                    public static ResourceInfo CreatePlayerTrainingDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Team/UI_PlayerTrainingDialog");
                    }
                }

                //=========================================================================================
                // ゲーム中ダイアログ
                //=========================================================================================
                public static class InGameDialog
                {
                    /// <summary>
                    /// UI_PlayerChangeDialog and UI_PlayerChangeInGameDialog are two different
                    /// files in the InGame folder. Check which one a caller needs before swapping
                    /// them.
                    /// </summary>
                    public static ResourceInfo CreatePlayerChangeDialog()
                    {
                        return new ResourceInfo("UI/Dialog/InGame/UI_PlayerChangeDialog");
                    }

                    public static ResourceInfo CreatePlayerChangeInGameDialog()
                    {
                        return new ResourceInfo("UI/Dialog/InGame/UI_PlayerChangeInGameDialog");
                    }

                    public static ResourceInfo CreateChangeSetplayDialog()
                    {
                        return new ResourceInfo("UI/Dialog/InGame/UI_ChangeSetplayDialog");
                    }

                    public static ResourceInfo CreatePauseDialog()
                    {
                        return new ResourceInfo("UI/Dialog/InGame/UI_PauseDialog");
                    }

                    /// <summary>
                    /// Loads UI_InGameOptionDialog, the in-game file, even though the method shares
                    /// its name with MenuDialog.CreateOptionDialog.
                    /// </summary>
                    public static ResourceInfo CreateOptionDialog()
                    {
                        return new ResourceInfo("UI/Dialog/InGame/UI_InGameOptionDialog");
                    }
                }

                //=========================================================================================
                // タウンダイアログ
                //=========================================================================================
                public static class TownDialog
                {
                    /// <summary>
                    /// Town dialogs load from UI/Dialog/Town. Most file names start with UI_Town;
                    /// CreateCupListDialog is the exception.
                    /// </summary>
                    public static ResourceInfo CreateTownBuildLastCheckDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Town/UI_TownBuildLastCheckDialog");
                    }

                    public static ResourceInfo CreateTownBuildMenuDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Town/UI_TownBuildMenuDialog");
                    }

                    public static ResourceInfo CreateTownBuildSelectDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Town/UI_TownBuildSelectDialog");
                    }

                    public static ResourceInfo CreateTownBuildNowDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Town/UI_TownBuildNowDialog");
                    }

                    public static ResourceInfo CreateTownMenuDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Town/UI_TownMenuDialog");
                    }

                    public static ResourceInfo CreateTownEventBannerDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Town/UI_TownEventBannerDialog");
                    }

                    public static ResourceInfo CreateTownInfoDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Town/UI_TownInfoDialog");
                    }

                    public static ResourceInfo CreateTownBonusInfoDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Town/UI_TownBonusInfoDialog");
                    }

                    public static ResourceInfo CreateTownMoveDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Town/UI_TownMoveDialog");
                    }

                    public static ResourceInfo CreateTownObjInfoDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Town/UI_TownObjInfoDialog");
                    }

                    public static ResourceInfo CreateTownSelectedDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Town/UI_TownSelectedDialog");
                    }

                    public static ResourceInfo CreateTownMessageDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Town/UI_TownMessageDialog");
                    }

                    public static ResourceInfo CreateTownAddMrBuildDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Town/UI_TownAddMrBuildDialog");
                    }

                    public static ResourceInfo CreateTownBalloonDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Town/UI_TownBalloonDialog");
                    }

                    public static ResourceInfo CreateTownMissionDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Town/UI_TownMissionDialog");
                    }

                    public static ResourceInfo CreateTownClubSelectDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Town/UI_TownClubSelectDialog");
                    }

                    public static ResourceInfo CreateTownFriendListDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Town/UI_TownFriendListDialog");
                    }

                    public static ResourceInfo CreateTownVisibleSettingDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Town/UI_TownVisibleSettingDialog");
                    }

                    public static ResourceInfo CreateTownChangeStadiumNameDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Town/UI_TownChangeStadiumNameDialog");
                    }

                    /// <summary>
                    /// The file is UI_CupListDialog, with no Town in its name, although it sits in
                    /// the Town folder.
                    /// </summary>
                    public static ResourceInfo CreateCupListDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Town/UI_CupListDialog");
                    }

                    public static ResourceInfo CreateTownCombinationResultDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Town/UI_TownCombinationResultDialog");
                    }
                }

                //=========================================================================================
                // ルーレットダイアログ
                //=========================================================================================
                public static class Roulette
                {
                    /// <summary>
                    /// UI.Roulette holds this dialog prefab from UI/Dialog/Roulette.
                    /// ResourceInfo.Roulette at the end of the class is a different class and
                    /// returns a camera path from the roulette/ root.
                    /// </summary>
                    public static ResourceInfo CreateRouletteItemDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Roulette/UI_RouletteItemDialog");
                    }
                }

                //=========================================================================================
                // チュートリアルダイアログ
                //=========================================================================================
                public static class TutorialDialog
                {
                    /// <summary>
                    /// DummyTutorial has no UI_ prefix, unlike every other file this group loads
                    /// from UI/Dialog/Tutorial.
                    /// </summary>
                    public static ResourceInfo CreateDummyTutorialDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Tutorial/DummyTutorial");
                    }

                    public static ResourceInfo CreateTutorialOverlapDescription()
                    {
                        return new ResourceInfo("UI/Dialog/Tutorial/UI_TutorialOverlapDescription");
                    }

                    /// <summary>
                    /// The NoBackable variant is a separate prefab from
                    /// UI_TutorialOverlapDescription above, not a flag on it.
                    /// </summary>
                    public static ResourceInfo CreateTutorialOverlapDescriptionNoBackable()
                    {
                        return new ResourceInfo("UI/Dialog/Tutorial/UI_TutorialOverlapDescriptionNoBackable");
                    }

                    /// <summary>
                    /// The file name shortens Tutorial to Tuto: UI_TutoInGameWindow, not
                    /// UI_TutorialInGameWindow.
                    /// </summary>
                    public static ResourceInfo CreateTutorialInGameWindow()
                    {
                        return new ResourceInfo("UI/Dialog/Tutorial/UI_TutoInGameWindow");
                    }

                    /// <summary>
                    /// The three TutoProg files share the UI_TutoProg prefix and differ only in the
                    /// suffix: Gacha, Stamen or Quest.
                    /// </summary>
                    public static ResourceInfo CreateTutoProgGacha()
                    {
                        return new ResourceInfo("UI/Dialog/Tutorial/UI_TutoProgGacha");
                    }

                    public static ResourceInfo CreateTutoProgStamen()
                    {
                        return new ResourceInfo("UI/Dialog/Tutorial/UI_TutoProgStamen");
                    }

                    public static ResourceInfo CreateTutoProgQuest()
                    {
                        return new ResourceInfo("UI/Dialog/Tutorial/UI_TutoProgQuest");
                    }

                    /// <summary>
                    /// The pause dialog files spell Tutorial in full, for example
                    /// UI_TutorialMatchPauseDialog, while the method names use Tuto. For the
                    /// training entry the file is UI_TutorialTrainingPauseDialog, so search by the
                    /// literal rather than the method name.
                    /// </summary>
                    public static ResourceInfo CreateTutoMatchPauseDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Tutorial/UI_TutorialMatchPauseDialog");
                    }

                    public static ResourceInfo CreateTutoTraingingPauseDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Tutorial/UI_TutorialTrainingPauseDialog");
                    }

                    public static ResourceInfo CreateTutoTapPassPauseDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Tutorial/UI_TutorialTapPassPauseDialog");
                    }
                    
                    public static ResourceInfo CreateTapPassDetailDialog()
                    {
                        return new ResourceInfo("UI/Dialog/Tutorial/UI_TapPassDetailDialog");
                    }
                }

                //=========================================================================================
                // シーン
                //=========================================================================================
                public static class Scene
                {
                    /// <summary>
                    /// Builds the path by plain concatenation, "UI/Scene/UI_" + sceneName, so
                    /// sceneName "Title" gives "UI/Scene/UI_Title". The name is inserted unchanged,
                    /// with no trimming or case change. A null sceneName concatenates as empty,
                    /// giving "UI/Scene/UI_", and nothing rejects it.
                    /// </summary>
                    public static ResourceInfo Create(string sceneName)
                    {
                        return new ResourceInfo("UI/Scene/UI_" + sceneName);
                    }
                }
            }

            //=========================================================================================
            // ダイアログ
            //=========================================================================================
            public static class Dialog
            {
                /// <summary>
                /// This ResourceInfo.Dialog group also reads from UI/Dialog, but without the UI_
                /// prefix, and its method names drop Create. Reward gives "UI/Dialog/RewardDialog",
                /// a different file from anything in UI.Dialog.
                /// </summary>
                public static ResourceInfo Reward()
                {
                    return new ResourceInfo("UI/Dialog/RewardDialog");
                }

                public static ResourceInfo CardDetail()
                {
                    return new ResourceInfo("UI/Dialog/CardDetailDialog");
                }

                public static ResourceInfo Correlation()
                {
                    return new ResourceInfo("UI/Dialog/CorrelationDialog");
                }

                public static ResourceInfo DramaticNews()
                {
                    return new ResourceInfo("UI/Dialog/DramaticNewsDialog");
                }

                /// <summary>
                /// Gives UI/Dialog/OpinionDialog, while UI.Dialog.CreateOpinionDialog gives
                /// UI/Dialog/UI_OpinionDialog. Both sit in the same folder under different names.
                /// </summary>
                public static ResourceInfo Opinion()
                {
                    return new ResourceInfo("UI/Dialog/OpinionDialog");
                }
            }

            //=========================================================================================
            // メニューダイアログ
            //=========================================================================================
            public static class MenuDialog
            {
                /// <summary>
                /// Paths here sit in UI/MenuDialog, not UI/Dialog/Menu, and have no UI_ prefix.
                /// Option gives "UI/MenuDialog/OptionDialog".
                /// </summary>
                public static ResourceInfo Option()
                {
                    return new ResourceInfo("UI/MenuDialog/OptionDialog");
                }

                public static ResourceInfo PresentList()
                {
                    return new ResourceInfo("UI/MenuDialog/PresentListDialog");
                }

                /// <summary>
                /// Returns the same path as PresentList, so the two methods are interchangeable as
                /// far as the path goes and both load the one PresentListDialog file.
                /// </summary>
                public static ResourceInfo PresentMaterialList()
                {
                    return new ResourceInfo("UI/MenuDialog/PresentListDialog");
                }
                public static ResourceInfo ExchangeCostume()
                {
                    return new ResourceInfo("UI/MenuDialog/ExchangeCostumeDialog");
                }

                public static ResourceInfo UseExpItem()
                {
                    return new ResourceInfo("UI/MenuDialog/UseExpItemDialog");
                }

                public static ResourceInfo SerialCampaign()
                {
                    return new ResourceInfo("UI/MenuDialog/SerialCampaignDialog");
                }

                public static ResourceInfo Status()
                {
                    return new ResourceInfo("UI/MenuDialog/StatusDialog");
                }

                public static ResourceInfo ConsumerItemList()
                {
                    return new ResourceInfo("UI/MenuDialog/ConsumerItemListDialog");
                }
            }

            //=========================================================================================
            // インゲーム用
            //=========================================================================================
            public static class InGame
            {
                public static class Core
                {
                    //! ボール
                    public static ResourceInfo CreateBall()
                    {
                        // Core paths sit directly under InGame/. Their endings vary (Ball_Prefab,
                        // Punicon_prefab, or plain Camera and PlayerManager), so copy a literal
                        // rather than retype it by pattern.
                        return new ResourceInfo("InGame/Ball_Prefab");
                    }

                    //! カメラ
                    public static ResourceInfo CreateCamera()
                    {
                        return new ResourceInfo("InGame/Camera");
                    }

                    //! トレーニング演出用カメラ
                    public static ResourceInfo CreateTrainingEffectCamera()
                    {
                        // TrainingEffectCamera is its own prefab beside InGame/Camera. Asking for
                        // one never yields the other.
                        return new ResourceInfo("InGame/TrainingEffectCamera");
                    }

                    //! 選手管理
                    public static ResourceInfo CreatePlayerManager()
                    {
                        return new ResourceInfo("InGame/PlayerManager");
                    }

                    //! ぷにコン
                    public static ResourceInfo CreatePunicon()
                    {
                        return new ResourceInfo("InGame/Punicon_prefab");
                    }

                    //! フィールド
                    public static ResourceInfo CreateField()
                    {
                        return new ResourceInfo("InGame/Field_prefab");
                    }

                    //! TapPassパスマーカー
                    public static ResourceInfo CreatePassMarker()
                    {
                        return new ResourceInfo("InGame/PassMarker_prefab");
                    }

                    //! TapPass選手カーソル
                    public static ResourceInfo CreatePlayerCursor()
                    {
                        // PassMarker and PlayerCursor are two separate InGame prefabs with the
                        // same _prefab ending.
                        return new ResourceInfo("InGame/PlayerCursor_prefab");
                    }

                    //! ボール描画
                    public static ResourceInfo CreateBallRenderer(int no)
                    {
                        // no is formatted with {0} and no padding, so 3 gives "Ball/ball3" and 12
                        // gives "Ball/ball12". A negative number keeps its minus sign, giving
                        // "Ball/ball-1". The path starts at Ball/, outside the InGame folder the
                        // other Core entries use.
                        return new ResourceInfo(string.Format("Ball/ball{0}", no));
                    }

                    //! ActionSkill溜めエフェクト
                    public static ResourceInfo CreateActionSkillOmenEffect(string name)
                    {
                        // name is appended after the Effects/ActionSkillOmen/ prefix, and the
                        // joined string is passed to string.Format as the format itself, with no
                        // arguments. For example, "omen01" gives "Effects/ActionSkillOmen/omen01".
                        return new ResourceInfo(string.Format("Effects/ActionSkillOmen/" + name));
                    }
                }
            }

            //=========================================================================================
            // TRAINING用
            //=========================================================================================
            public static class Training
            {
                /// <summary>
                /// Practice paths come from two roots. The kick-target frame, panels, scores, cone
                /// and guide line load from PracticeObject/, and the three effects at the end load
                /// from Effects/Training/.
                /// </summary>
                public static class Practice
                {
                    public static ResourceInfo KicktargetFrame()
                    {
                        return new ResourceInfo("PracticeObject/kicktarget/kicktarget_frame");
                    }

                    public static ResourceInfo KicktargetPanelNormal(int panelNo)
                    {
                        // The suffix "_1" selects the normal panel and "_2" the high panel. For
                        // example, panelNo 3 gives "panel_3_1".
                        return new ResourceInfo("PracticeObject/kicktarget/panel_" + panelNo + "_1");
                    }

                    /// <summary>
                    /// Mirrors KicktargetPanelNormal with the _2 suffix. panelNo is concatenated
                    /// without padding, so 12 gives "PracticeObject/kicktarget/panel_12_2".
                    /// </summary>
                    public static ResourceInfo KicktargetPanelHigh(int panelNo)
                    {
                        return new ResourceInfo("PracticeObject/kicktarget/panel_" + panelNo + "_2");
                    }

                    /// <summary>
                    /// score is appended as its decimal text with no padding: 100 gives
                    /// "PracticeObject/kicktarget/score_100" and 5 gives "score_5". No range check
                    /// is made, so any int yields a path.
                    /// </summary>
                    public static ResourceInfo KicktargetScore(int score)
                    {
                        return new ResourceInfo("PracticeObject/kicktarget/score_" + score);
                    }

                    public static ResourceInfo ObjectCone()
                    {
                        // The cone's folder and file share the name PracticeObject_02, so the path
                        // repeats it.
                        return new ResourceInfo("PracticeObject/PracticeObject_02/PracticeObject_02");
                    }

                    public static ResourceInfo ObjectLine()
                    {
                        return new ResourceInfo("PracticeObject/PracticeGuide/line");
                    }

                    //! 本気リセット成功（吹き上げ）
                    public static ResourceInfo EffHoIn()
                    {
                        return new ResourceInfo("Effects/Training/eff_hoin");
                    }

                    //! 本気リセット成功（壱）
                    public static ResourceInfo EffHashiraRed()
                    {
                        return new ResourceInfo("Effects/Training/eff_hashira_red");
                    }

                    //! 的当て・ライジングシュート
                    public static ResourceInfo EffTrainingItem02()
                    {
                        return new ResourceInfo("Effects/Training/eff_trainingitem02");
                    }

                }

                /// <summary>
                /// SetPlay, Defense, Dribble, Pass, Tap, Shoot, Volley, Common, UI and Formation
                /// each map to the folder of the same name under Training/.
                /// </summary>
                public static class SetPlay
                {
                    public static ResourceInfo PKChallengePosition()
                    {
                        return new ResourceInfo("Training/SetPlay/PKChallengePosition");
                    }
                }

                public static class Defense
                {
                    public static ResourceInfo TackleDiffSettings()
                    {
                        return new ResourceInfo("Training/Defense/TackleDiffSettings");
                    }
                }

                public static class Dribble
                {
                    public static ResourceInfo SpeedDribbleObject()
                    {
                        return new ResourceInfo("Training/Dribble/SpeedDribbleObject");
                    }
                }

                public static class Pass
                {
                    public static ResourceInfo Trn00Object()
                    {
                        return new ResourceInfo("Training/Pass/Trn00Object");
                    }

                    public static ResourceInfo PassFourVsOneObject()
                    {
                        return new ResourceInfo("Training/Pass/PassFourVsOneObject");
                    }
                }

                public static class Tap
                {
                    public static ResourceInfo TrnObject()
                    {
                        return new ResourceInfo("Training/Tap/TrnObject");
                    }
                }

                public static class Shoot
                {
                    /// <summary>
                    /// Shoot has three target object prefabs (plain, New and Moving) plus separate
                    /// param and panel assets in the same Training/Shoot folder.
                    /// </summary>
                    public static ResourceInfo KickTargetObject()
                    {
                        return new ResourceInfo("Training/Shoot/KickTargetObject");
                    }

                    public static ResourceInfo NewKickTargetObject()
                    {
                        return new ResourceInfo("Training/Shoot/NewKickTargetObject");
                    }

                    public static ResourceInfo MovingKickTargetObject()
                    {
                        return new ResourceInfo("Training/Shoot/MovingKickTargetObject");
                    }

                    public static ResourceInfo KickTargetParam()
                    {
                        return new ResourceInfo("Training/Shoot/KickTargetParam");
                    }

                    public static ResourceInfo KickTargetPanel()
                    {
                        return new ResourceInfo("Training/Shoot/KickTargetPanel");
                    }
                }

                public static class Volley
                {
                    public static ResourceInfo VolleyObject()
                    {
                        return new ResourceInfo("Training/Volley/VolleyObject");
                    }
                }

                /// <summary>
                /// Training.Common is a second nested class named Common in ResourceInfo. Inside
                /// Training, an unqualified Common binds here, not to UI.Common or to the
                /// Soccer.Common namespace.
                /// </summary>
                public static class Common
                {
                    public static ResourceInfo GoalObject()
                    {
                        // GoalObject sits one level deeper, in Training/Common/Object, unlike
                        // GalleryWord beside it in Training/Common.
                        return new ResourceInfo("Training/Common/Object/GoalObject");
                    }

                    public static ResourceInfo GalleryWord()
                    {
                        return new ResourceInfo("Training/Common/GalleryWord");
                    }
                }

                /// <summary>
                /// Training.UI shares its name with ResourceInfo.UI. Inside Training an unqualified
                /// UI refers to this class, so reaching the top-level UI group from here needs
                /// ResourceInfo.UI.
                /// </summary>
                public static class UI
                {
                    public static ResourceInfo TrainingResultScore()
                    {
                        // The result, hint and check-field dialogs live in Training/UI/Dialog.
                        // TrainingUI and TrainingDebugUI live one level up in Training/UI.
                        return new ResourceInfo("Training/UI/Dialog/TrainingResultScore");
                    }
                    
                    public static ResourceInfo TrainingResultBg()
                    {
                        return new ResourceInfo("Training/UI/Dialog/TrainingResultBg");
                    }
                    
                    public static ResourceInfo TrainingHintDialog()
                    {
                        return new ResourceInfo("Training/UI/Dialog/TrainingHintDialog");
                    }
                    
                    public static ResourceInfo TrainingCheckFieldDialog()
                    {
                        return new ResourceInfo("Training/UI/Dialog/TrainingCheckFieldDialog");
                    }
                     
                    public static ResourceInfo TrainingUI()
                    {
                        return new ResourceInfo("Training/UI/TrainingUI");
                    }

                    public static ResourceInfo TrainingDebugUI()
                    {
                        return new ResourceInfo("Training/UI/TrainingDebugUI");
                    }
                    
                    public static ResourceInfo GetPointEffect()
                    {
                        // GetPointEffect uses a third subfolder, Training/UI/Common, apart from
                        // the dialog prefabs and the top-level UI prefabs.
                        return new ResourceInfo("Training/UI/Common/GetPointEffect");
                    }
                }

                public static class Formation
                {
                    public static ResourceInfo FormationObject()
                    {
                        return new ResourceInfo("Training/Formation/FormationObject");
                    }
                }
            }

            //! モデルUI
            public static class ModelUI
            {
                //! ボールロスト
                public static ResourceInfo CreateBallLost()
                {
                    // Every ModelUI entry reads from the ModelUI/ folder with a modelui_ prefix.
                    // Most end in _prefab, but the baseball score, best eleven, secret area and
                    // 2015 tour entries do not, so the suffix cannot be added by rule.
                    return new ResourceInfo("ModelUI/modelui_balllost_prefab");
                }

                //! コーナーキック
                public static ResourceInfo CreateCornerKick()
                {
                    return new ResourceInfo("ModelUI/modelui_cornerkick_prefab");
                }

                //! 引き分け
                public static ResourceInfo CreateDraw()
                {
                    return new ResourceInfo("ModelUI/modelui_draw_prefab");
                }

                //! フリーキック
                public static ResourceInfo CreateFreeKick()
                {
                    return new ResourceInfo("ModelUI/modelui_freekick_prefab");
                }

                //! ゴール
                public static ResourceInfo CreateGoal()
                {
                    return new ResourceInfo("ModelUI/modelui_goal_prefab");
                }

                //! ゴール（小）
                public static ResourceInfo CreateGoalMini()
                {
                    return new ResourceInfo("ModelUI/modelui_goalmini_prefab");
                }

                //! ゴールキック
                public static ResourceInfo CreateGoalKick()
                {
                    return new ResourceInfo("ModelUI/modelui_goalkick_prefab");
                }

                //! 前半終了
                public static ResourceInfo CreateHalfend1()
                {
                    // The two half-end files differ only in the digit after halfend_: 1 here, 2 in
                    // CreateHalfend2.
                    return new ResourceInfo("ModelUI/modelui_halfend_1_prefab");
                }

                //! 後半終了
                public static ResourceInfo CreateHalfend2()
                {
                    return new ResourceInfo("ModelUI/modelui_halfend_2_prefab");
                }

                //! キックオフ
                public static ResourceInfo CreateKickOff()
                {
                    return new ResourceInfo("ModelUI/modelui_kickoff_prefab");
                }

                //! キックオフ・前半
                public static ResourceInfo CreateKickOff1st()
                {
                    // The kickoff files are three separate prefabs: plain kickoff, kickoff1st and
                    // kickoff2nd. A caller picks the half by method.
                    return new ResourceInfo("ModelUI/modelui_kickoff1st_prefab");
                }

                //! キックオフ・後半
                public static ResourceInfo CreateKickOff2nd()
                {
                    return new ResourceInfo("ModelUI/modelui_kickoff2nd_prefab");
                }

                //! 試合敗北
                public static ResourceInfo CreateLose()
                {
                    return new ResourceInfo("ModelUI/modelui_lose_prefab");
                }

                //! パッシブスキル
                public static ResourceInfo CreatePassiveSkill()
                {
                    return new ResourceInfo("ModelUI/modelui_passiveskill_prefab");
                }

                //! ペナルティキック
                public static ResourceInfo CreatePenaltyKick()
                {
                    return new ResourceInfo("ModelUI/modelui_penaltykick_prefab");
                }

                //! スキル
                public static ResourceInfo CreateSkill()
                {
                    return new ResourceInfo("ModelUI/modelui_skill_prefab");
                }

                //! スローイン
                public static ResourceInfo CreateThrowIn()
                {
                    return new ResourceInfo("ModelUI/modelui_throwin_prefab");
                }

                //! 試合勝利
                public static ResourceInfo CreateWin()
                {
                    return new ResourceInfo("ModelUI/modelui_win_prefab");
                }

                //! スコアゲット・1
                public static ResourceInfo CreateScoreGet1()
                {
                    // The five score-get entries differ only in the digit before _prefab. None
                    // takes the number as a parameter, so a caller with a count from 1 to 5 must
                    // map it to one of these methods itself.
                    return new ResourceInfo("ModelUI/modelui_scoreget1_prefab");
                }

                //! スコアゲット・2
                public static ResourceInfo CreateScoreGet2()
                {
                    return new ResourceInfo("ModelUI/modelui_scoreget2_prefab");
                }

                //! スコアゲット・3
                public static ResourceInfo CreateScoreGet3()
                {
                    return new ResourceInfo("ModelUI/modelui_scoreget3_prefab");
                }

                //! スコアゲット・4
                public static ResourceInfo CreateScoreGet4()
                {
                    return new ResourceInfo("ModelUI/modelui_scoreget4_prefab");
                }

                //! スコアゲット・5
                public static ResourceInfo CreateScoreGet5()
                {
                    return new ResourceInfo("ModelUI/modelui_scoreget5_prefab");
                }

                //! 2（抜く）
                public static ResourceInfo CreateNuki2()
                {
                    // The digit leads the file name (modelui_2nuki_prefab), whereas the method
                    // name puts it last (CreateNuki2). The entries cover 2, 3 and 4.
                    return new ResourceInfo("ModelUI/modelui_2nuki_prefab");
                }

                //! 3（抜く）
                public static ResourceInfo CreateNuki3()
                {
                    return new ResourceInfo("ModelUI/modelui_3nuki_prefab");
                }

                //! 4（抜く）
                public static ResourceInfo CreateNuki4()
                {
                    return new ResourceInfo("ModelUI/modelui_4nuki_prefab");
                }

                //! クリア
                public static ResourceInfo CreateClear()
                {
                    return new ResourceInfo("ModelUI/modelui_clear_prefab");
                }

                //! コンプリート
                public static ResourceInfo CreateComplete()
                {
                    return new ResourceInfo("ModelUI/modelui_complete_prefab");
                }

                //! 残念
                public static ResourceInfo CreateMiss()
                {
                    return new ResourceInfo("ModelUI/modelui_miss_prefab");
                }

                //! New
                public static ResourceInfo CreateNew()
                {
                    return new ResourceInfo("ModelUI/modelui_new_prefab");
                }

                //! 残り0秒
                public static ResourceInfo CreateNokori0s()
                {
                    // The countdown entries cover 0 through 10 seconds plus 30 seconds; there is
                    // no entry for 11 to 29. A caller choosing by remaining time has to map the
                    // number to one of these methods.
                    return new ResourceInfo("ModelUI/modelui_nokori0s_prefab");
                }

                //! 残り1秒
                public static ResourceInfo CreateNokori1s()
                {
                    return new ResourceInfo("ModelUI/modelui_nokori1s_prefab");
                }

                //! 残り2秒
                public static ResourceInfo CreateNokori2s()
                {
                    return new ResourceInfo("ModelUI/modelui_nokori2s_prefab");
                }

                //! 残り3秒
                public static ResourceInfo CreateNokori3s()
                {
                    return new ResourceInfo("ModelUI/modelui_nokori3s_prefab");
                }

                //! 残り4秒
                public static ResourceInfo CreateNokori4s()
                {
                    return new ResourceInfo("ModelUI/modelui_nokori4s_prefab");
                }

                //! 残り5秒
                public static ResourceInfo CreateNokori5s()
                {
                    return new ResourceInfo("ModelUI/modelui_nokori5s_prefab");
                }

                //! 残り6秒
                public static ResourceInfo CreateNokori6s()
                {
                    return new ResourceInfo("ModelUI/modelui_nokori6s_prefab");
                }

                //! 残り7秒
                public static ResourceInfo CreateNokori7s()
                {
                    return new ResourceInfo("ModelUI/modelui_nokori7s_prefab");
                }

                //! 残り8秒
                public static ResourceInfo CreateNokori8s()
                {
                    return new ResourceInfo("ModelUI/modelui_nokori8s_prefab");
                }

                //! 残り9秒
                public static ResourceInfo CreateNokori9s()
                {
                    return new ResourceInfo("ModelUI/modelui_nokori9s_prefab");
                }

                //! 残り10秒
                public static ResourceInfo CreateNokori10s()
                {
                    return new ResourceInfo("ModelUI/modelui_nokori10s_prefab");
                }

                //! 残り30秒
                public static ResourceInfo CreateNokori30s()
                {
                    return new ResourceInfo("ModelUI/modelui_nokori30s_prefab");
                }

                //! クリア（練習試合）
                public static ResourceInfo CreateTrainingComp()
                {
                    return new ResourceInfo("ModelUI/modelui_trainingcomp_prefab");
                }

                //! 残念（練習試合）
                public static ResourceInfo CreateTrainingMiss()
                {
                    return new ResourceInfo("ModelUI/modelui_trainingmiss_prefab");
                }

                //! スタート（練習試合）
                public static ResourceInfo CreateTrainingStart()
                {
                    // The file is modelui_trainingstart2_prefab, with a 2 that the method name
                    // does not carry.
                    return new ResourceInfo("ModelUI/modelui_trainingstart2_prefab");
                }

                //! アイテム発動
                public static ResourceInfo CreateItemEffect()
                {
                    return new ResourceInfo("ModelUI/modelui_itemeffect_prefab");
                }

                //! ファウル
                public static ResourceInfo CreateFoul()
                {
                    return new ResourceInfo("ModelUI/modelui_foul_prefab");
                }

                //! 選手交代
                public static ResourceInfo CreateMemberChange()
                {
                    return new ResourceInfo("ModelUI/modelui_memberchange_prefab");
                }

                //! オフサイド
                public static ResourceInfo CreateOffside()
                {
                    return new ResourceInfo("ModelUI/modelui_offside_prefab");
                }

                //! レベルアップ
                public static ResourceInfo CreateLevelUp()
                {
                    // The file is modelui_levelup1_prefab, with a 1 that the method name does not
                    // carry. EffectUI's CreateLevelUpF and CreateLevelUpB use the same levelup1
                    // stem.
                    return new ResourceInfo("ModelUI/modelui_levelup1_prefab");
                }

                //! 達成ボーナス
                public static ResourceInfo CreateClearBonus()
                {
                    return new ResourceInfo("ModelUI/modelui_clearbonus_prefab");
                }

                //! 警告
                public static ResourceInfo CreateYellowCard()
                {
                    return new ResourceInfo("ModelUI/modelui_yellowcard_prefab");
                }

                //! 退場
                public static ResourceInfo CreateRedCard()
                {
                    return new ResourceInfo("ModelUI/modelui_redcard_prefab");
                }

                //! スキル「レベル」最大
                public static ResourceInfo CreateSbLevelMax()
                {
                    return new ResourceInfo("ModelUI/modelui_sblevelmax_prefab");
                }

                //! スキル「レベル」アップ
                public static ResourceInfo CreateSbLevelUp()
                {
                    return new ResourceInfo("ModelUI/modelui_sblevelup_prefab");
                }

                //! スキル「スキル」取得
                public static ResourceInfo CreateSbSkillGet()
                {
                    return new ResourceInfo("ModelUI/modelui_sbskillget_prefab");
                }

                //! スキル「スキル」スキルアップ
                public static ResourceInfo CreateSbSkillUp()
                {
                    return new ResourceInfo("ModelUI/modelui_sbskillup_prefab");
                }

                //! 対戦表示
                public static ResourceInfo CreateVersus()
                {
                    return new ResourceInfo("ModelUI/modelui_vs_prefab");
                }

                //! タウン施設完成
                public static ResourceInfo CreateTownComplete()
                {
                    return new ResourceInfo("ModelUI/modelui_towncomp_prefab");
                }

                //! タウンレベルアップ
                public static ResourceInfo CreateTownLevelup()
                {
                    return new ResourceInfo("ModelUI/modelui_townlvup_prefab");
                }

                //! アウト
                public static ResourceInfo CreateOut()
                {
                    return new ResourceInfo("ModelUI/modelui_out_prefab");
                }

                //! ゲット！
                public static ResourceInfo CreateGet()
                {
                    return new ResourceInfo("ModelUI/modelui_get_prefab");
                }

                //! ランクダウン
                public static ResourceInfo CreateRankDown()
                {
                    return new ResourceInfo("ModelUI/modelui_rankdown_prefab");
                }

                //! ランクアップ
                public static ResourceInfo CreateRankUp()
                {
                    return new ResourceInfo("ModelUI/modelui_rankup_prefab");
                }

                //! おめでとう
                public static ResourceInfo CreateCongratulations()
                {
                    return new ResourceInfo("ModelUI/modelui_cong_prefab");
                }

                //! エクストラ01（サビ）
                public static ResourceInfo CreateExt01()
                {
                    return new ResourceInfo("ModelUI/modelui_ext01_prefab");
                }

                //! ゴー
                public static ResourceInfo CreateGo()
                {
                    return new ResourceInfo("ModelUI/modelui_go_prefab");
                }

                //! 虹（レア5）
                public static ResourceInfo CreateNiji()
                {
                    // The file is modelui_niji1_prefab, with a 1 after niji. The high and star
                    // variants below use nijihigh and nijistair.
                    return new ResourceInfo("ModelUI/modelui_niji1_prefab");
                }

                //! 虹…クリスタレア決定シーン1
                public static ResourceInfo CreateNijiHigh()
                {
                    return new ResourceInfo("ModelUI/modelui_nijihigh_prefab");
                }

                //! 虹…スターレア決定シーン2
                public static ResourceInfo CreateNijiStar()
                {
                    // The method says Star, but the file is modelui_nijistair_prefab; the EffectUI
                    // counterparts likewise use nijikstair.
                    return new ResourceInfo("ModelUI/modelui_nijistair_prefab");
                }

                //! レア2
                public static ResourceInfo CreateRare2()
                {
                    return new ResourceInfo("ModelUI/modelui_rare2_prefab");
                }

                //! レア3
                public static ResourceInfo CreateRare3()
                {
                    return new ResourceInfo("ModelUI/modelui_rare3_prefab");
                }

                //! レア4
                public static ResourceInfo CreateRare4()
                {
                    return new ResourceInfo("ModelUI/modelui_rare4_prefab");
                }

                //! 成功
                public static ResourceInfo CreateSuccess()
                {
                    return new ResourceInfo("ModelUI/modelui_success_prefab");
                }

                //! キメロ
                public static ResourceInfo CreateShootKimero()
                {
                    return new ResourceInfo("ModelUI/modelui_kimero_prefab");
                }

                //! UI発生源_赤
                public static ResourceInfo CreateUiRed()
                {
                    return new ResourceInfo("ModelUI/modelui_ui_red_prefab");
                }

                //! UI発生源_青
                public static ResourceInfo CreateUiBlue()
                {
                    // ModelUI has both red and blue entries. EffectUI only has the red one,
                    // effectui_ui_red_prefab.
                    return new ResourceInfo("ModelUI/modelui_ui_blue_prefab");
                }

                //! もう一度（失敗時に）
                public static ResourceInfo CreateTryAgain()
                {
                    return new ResourceInfo("ModelUI/modelui_tryagain_prefab");
                }

                //! クエスト発生
                public static ResourceInfo CreateNextChallenge()
                {
                    return new ResourceInfo("ModelUI/modelui_nextchallenge_prefab");
                }

                //! ログインボーナス
                public static ResourceInfo CreateLoginBonus()
                {
                    return new ResourceInfo("ModelUI/modelui_loginbonus_prefab");
                }

                //! 限界突破成功文言
                public static ResourceInfo CreateGenkaiF()
                {
                    // Shares its name with EffectUI.CreateGenkaiF. This one loads
                    // modelui_genkai_prefab, with no f in the file name, while the EffectUI one
                    // loads effectui_genkaif_prefab.
                    return new ResourceInfo("ModelUI/modelui_genkai_prefab");
                }

                //! リザルト：ランク演出 SS
                public static ResourceInfo CreateResultRankSS()
                {
                    // The result rank files follow modelui_rank<letters>_prefab in lower case: SS
                    // gives rankss, A gives ranka and N gives rankn. NewRecord uses
                    // modelui_newrecord_prefab without the rank stem.
                    return new ResourceInfo("ModelUI/modelui_rankss_prefab");
                }

                //! リザルト：ランク演出 S
                public static ResourceInfo CreateResultRankS()
                {
                    return new ResourceInfo("ModelUI/modelui_ranks_prefab");
                }

                //! リザルト：ランク演出 A
                public static ResourceInfo CreateResultRankA()
                {
                    return new ResourceInfo("ModelUI/modelui_ranka_prefab");
                }

                //! リザルト：ランク演出 B
                public static ResourceInfo CreateResultRankB()
                {
                    return new ResourceInfo("ModelUI/modelui_rankb_prefab");
                }

                //! リザルト：ランク演出 C
                public static ResourceInfo CreateResultRankC()
                {
                    return new ResourceInfo("ModelUI/modelui_rankc_prefab");
                }

                //! リザルト：ランク演出 N
                public static ResourceInfo CreateResultRankN()
                {
                    return new ResourceInfo("ModelUI/modelui_rankn_prefab");
                }

                //! リザルト：ランク演出 NewRecord
                public static ResourceInfo CreateResultNewRecord()
                {
                    return new ResourceInfo("ModelUI/modelui_newrecord_prefab");
                }

                //! 友好ポイントがたまってアイテム受け取り可能になったとき
                public static ResourceInfo CreateFriendship()
                {
                    return new ResourceInfo("ModelUI/modelui_friendship_prefab");
                }

                //! リザルト：ランク演出 残留
                public static ResourceInfo CreateLeagueStay()
                {
                    return new ResourceInfo("ModelUI/modelui_leaguestay_prefab");
                }

                //! リザルト：ランク演出 降格
                public static ResourceInfo CreateLeagueDown()
                {
                    return new ResourceInfo("ModelUI/modelui_leaguedown_prefab");
                }

                //! リザルト：ランク演出 昇格
                public static ResourceInfo CreateLeagueUp()
                {
                    return new ResourceInfo("ModelUI/modelui_leagueup_prefab");
                }

                //! リザルト：ランク演出 D
                public static ResourceInfo CreateLeagueD()
                {
                    // Loads modelui_league_d_prefab, with an underscore before the d that
                    // leaguestay, leaguedown and leagueup do not have.
                    return new ResourceInfo("ModelUI/modelui_league_d_prefab");
                }

                //! リザルト：ランク演出 獲得
                public static ResourceInfo CreateLeagueGet()
                {
                    return new ResourceInfo("ModelUI/modelui_leagueget_prefab");
                }

                //! グランプリ演出：光版
                public static ResourceInfo CreateLensFlares()
                {
                    return new ResourceInfo("ModelUI/modelui_lensflares_prefab");
                }

                //! グランプリ演出：光版・小サイズ
                public static ResourceInfo CreateLensFlaresSmall()
                {
                    // The small lens-flare file adds _small before _prefab. It is a separate
                    // asset, not the full-size one scaled.
                    return new ResourceInfo("ModelUI/modelui_lensflares_small_prefab");
                }

                //! グランプリ演出
                public static ResourceInfo CreateOpenGrandprix()
                {
                    return new ResourceInfo("ModelUI/modelui_opengrandprix_prefab");
                }

                //! タウンオープン演出
                public static ResourceInfo CreateOpenTown()
                {
                    return new ResourceInfo("ModelUI/modelui_opentown_prefab");
                }

                //! タップパスオープン演出
                public static ResourceInfo CreateOpenTapPass()
                {
                    return new ResourceInfo("ModelUI/modelui_opentappass_prefab");
                }

                //! 獲得演出（トロフィー
                public static ResourceInfo CreateGetTrophy()
                {
                    // The get_ family shares the modelui_get_<kind>_prefab pattern. CreateGet
                    // above loads modelui_get_prefab, a separate file with no kind part.
                    return new ResourceInfo("ModelUI/modelui_get_trophy_prefab");
                }

                //! 獲得演出（カード
                public static ResourceInfo CreateGetCard()
                {
                    return new ResourceInfo("ModelUI/modelui_get_card_prefab");
                }

                //! 獲得演出（プレミアム
                public static ResourceInfo CreateGetDiamond()
                {
                    return new ResourceInfo("ModelUI/modelui_get_diamond_prefab");
                }

                //! 獲得演出（Gold
                public static ResourceInfo CreateGetGold()
                {
                    return new ResourceInfo("ModelUI/modelui_get_gold_prefab");
                }

                //! 獲得演出（アイテム
                public static ResourceInfo CreateGetItem()
                {
                    return new ResourceInfo("ModelUI/modelui_get_item_prefab");
                }

                //! 獲得演出（SP
                public static ResourceInfo CreateGetSpirits()
                {
                    return new ResourceInfo("ModelUI/modelui_get_spirits_prefab");
                }

                //! 獲得演出（チケット
                public static ResourceInfo CreateGetTicket()
                {
                    return new ResourceInfo("ModelUI/modelui_get_ticket_prefab");
                }

                //! 獲得演出（タウンマネー
                public static ResourceInfo CreateGetTown()
                {
                    return new ResourceInfo("ModelUI/modelui_get_town_prefab");
                }

                //! グランプリ演出（ランク演出、ランクA、
                public static ResourceInfo CreateLeagueRankA()
                {
                    // The class-rank files run from a to h, plus outline, as
                    // modelui_gpclass_<letter>_prefab. There is one method per letter and no
                    // parameterised form.
                    return new ResourceInfo("ModelUI/modelui_gpclass_a_prefab");
                }

                //! グランプリ演出（ランク演出、ランクB、
                public static ResourceInfo CreateLeagueRankB()
                {
                    return new ResourceInfo("ModelUI/modelui_gpclass_b_prefab");
                }

                //! グランプリ演出（ランク演出、ランクC、
                public static ResourceInfo CreateLeagueRankC()
                {
                    return new ResourceInfo("ModelUI/modelui_gpclass_c_prefab");
                }

                //! グランプリ演出（ランク演出、ランクD、
                public static ResourceInfo CreateLeagueRankD()
                {
                    return new ResourceInfo("ModelUI/modelui_gpclass_d_prefab");
                }

                //! グランプリ演出（ランク演出、ランクE、
                public static ResourceInfo CreateLeagueRankE()
                {
                    return new ResourceInfo("ModelUI/modelui_gpclass_e_prefab");
                }

                //! グランプリ演出（ランク演出、ランクF、
                public static ResourceInfo CreateLeagueRankF()
                {
                    return new ResourceInfo("ModelUI/modelui_gpclass_f_prefab");
                }

                //! グランプリ演出（ランク演出、ランクG、
                public static ResourceInfo CreateLeagueRankG()
                {
                    return new ResourceInfo("ModelUI/modelui_gpclass_g_prefab");
                }

                //! グランプリ演出（ランク演出、ランクH、
                public static ResourceInfo CreateLeagueRankH()
                {
                    return new ResourceInfo("ModelUI/modelui_gpclass_h_prefab");
                }

                //! グランプリ演出（ランク演出、ランクアウトライン、
                public static ResourceInfo CreateLeagueRankOutline()
                {
                    return new ResourceInfo("ModelUI/modelui_gpclass_outline_prefab");
                }

                //! グランプリ演出（リザルト演出）残りクリア回数
                public static ResourceInfo CreateLeagueResultClearDaily()
                {
                    // The literal is modelui_gpresult_cleared_dairy_prefab. Search for that text,
                    // not for Daily, when locating the asset.
                    return new ResourceInfo("ModelUI/modelui_gpresult_cleared_dairy_prefab");
                }

                //! グランプリ演出（リザルト演出）ランクアップ
                public static ResourceInfo CreateLeagueResultClearClassUp()
                {
                    return new ResourceInfo("ModelUI/modelui_gpresult_cleared_classup_prefab");
                }

                //! グランプリ演出（リザルト演出）ポイント差
                public static ResourceInfo CreateLeagueResultClearPoint()
                {
                    return new ResourceInfo("ModelUI/modelui_gpresult_cleared_point_prefab");
                }

                //! グランプリ演出（リザルト演出）光
                public static ResourceInfo CreateLeagueResultClassUpLight()
                {
                    return new ResourceInfo("ModelUI/modelui_gpclassup_light_prefab");
                }

                //! グランプリ演出（リザルト演出）「ランクアップ！」
                public static ResourceInfo CreateLeagueResultClassUpTxt()
                {
                    return new ResourceInfo("ModelUI/modelui_gpclassup_txt.prefab");
                }

                //! グランプリ演出（リザルト演出）ランクA
                public static ResourceInfo CreateLeagueResultClassUpToA()
                {
                    // The class-up letters run from a to g as modelui_classup_<letter>_prefab. The
                    // gpclass family above also has an h.
                    return new ResourceInfo("ModelUI/modelui_classup_a_prefab");
                }

                //! グランプリ演出（リザルト演出）ランクB
                public static ResourceInfo CreateLeagueResultClassUpToB()
                {
                    return new ResourceInfo("ModelUI/modelui_classup_b_prefab");
                }

                //! グランプリ演出（リザルト演出）ランクC
                public static ResourceInfo CreateLeagueResultClassUpToC()
                {
                    return new ResourceInfo("ModelUI/modelui_classup_c_prefab");
                }

                //! グランプリ演出（リザルト演出）ランクD
                public static ResourceInfo CreateLeagueResultClassUpToD()
                {
                    return new ResourceInfo("ModelUI/modelui_classup_d_prefab");
                }

                //! グランプリ演出（リザルト演出）ランクE
                public static ResourceInfo CreateLeagueResultClassUpToE()
                {
                    return new ResourceInfo("ModelUI/modelui_classup_e_prefab");
                }

                //! グランプリ演出（リザルト演出）ランクF
                public static ResourceInfo CreateLeagueResultClassUpToF()
                {
                    return new ResourceInfo("ModelUI/modelui_classup_f_prefab");
                }

                //! グランプリ演出（リザルト演出）ランクG
                public static ResourceInfo CreateLeagueResultClassUpToG()
                {
                    return new ResourceInfo("ModelUI/modelui_classup_g_prefab");
                }

                //! グランプリ演出（リザルト演出）幕
                public static ResourceInfo CreateResultCartain()
                {
                    return new ResourceInfo("ModelUI/modelui_gp_announcement_curtain_prefab");
                }

                //! グランプリ演出（リザルト演出）「アナウンス」
                public static ResourceInfo CreateResultTxt()
                {
                    return new ResourceInfo("ModelUI/modelui_gp_announcement_txt_prefab");
                }

                //! グランプリ演出（リザルト演出）VS
                public static ResourceInfo CreateLeagueMatchVS()
                {
                    return new ResourceInfo("ModelUI/modelui_gp_vs_prefab");
                }

                //! グランプリ演出（リーグオープン）
                public static ResourceInfo CreateLeagueOpen()
                {
                    return new ResourceInfo("ModelUI/modelui_leagueopen_prefab");
                }

                //! 2016年スタート演出
                public static ResourceInfo CreateStart2016()
                {
                    return new ResourceInfo("ModelUI/modelui_start2016_prefab");
                }

                //! ブースト文字
                public static ResourceInfo CreateLeagueResultBoost()
                {
                    return new ResourceInfo("ModelUI/modelui_boostfont_prefab");
                }

                //! 虹（クリスタレア）05
                public static ResourceInfo CreateNijicrys05()
                {
                    // The nijicrys05 file sits outside the niji1, nijihigh and nijistair run above
                    // and has its own method.
                    return new ResourceInfo("ModelUI/modelui_nijicrys05_prefab");
                }


                //! レア5
                public static ResourceInfo CreateRare5()
                {
                    // Rare5 completes the Rare2 to Rare4 entries above with modelui_rare5_prefab.
                    return new ResourceInfo("ModelUI/modelui_rare5_prefab");
                }

                //! 2015年ツアーオープン
                public static ResourceInfo CreateOpenTour2015()
                {
                    // This file has no _prefab suffix: the path ends at modelui_2015tour_open.
                    return new ResourceInfo("ModelUI/modelui_2015tour_open");
                }

                //! ゲームセット
                public static ResourceInfo CreateBaseballGameSet()
                {
                    return new ResourceInfo("ModelUI/modelui_baseball_gameset_prefab");
                }

                //! プレイボール
                public static ResourceInfo CreateBaseballPlayball()
                {
                    return new ResourceInfo("ModelUI/modelui_baseball_playball_prefab");
                }

                //! ヒット
                public static ResourceInfo CreateBaseballHit1()
                {
                    // Baseball entries use modelui_baseball_<event>_prefab. The Hit and Out
                    // methods are numbered, but the files use words: Hit1 loads hit, Hit2 twobase,
                    // Hit3 threebase, Out1 out, Out2 doubleplay and Out3 tripleplay.
                    return new ResourceInfo("ModelUI/modelui_baseball_hit_prefab");
                }

                //! ツーベース
                public static ResourceInfo CreateBaseballHit2()
                {
                    return new ResourceInfo("ModelUI/modelui_baseball_twobase_prefab");
                }

                //! スリーベース
                public static ResourceInfo CreateBaseballHit3()
                {
                    return new ResourceInfo("ModelUI/modelui_baseball_threebase_prefab");
                }

                //! ホームラン
                public static ResourceInfo CreateBaseballHr1()
                {
                    // The home-run files extend one stem: Hr1 loads homerun, Hr2 homerun_2run, Hr3
                    // homerun_3run and Hr4 homerun_grandslam.
                    return new ResourceInfo("ModelUI/modelui_baseball_homerun_prefab");
                }

                //! ホームラン 2点
                public static ResourceInfo CreateBaseballHr2()
                {
                    return new ResourceInfo("ModelUI/modelui_baseball_homerun_2run_prefab");
                }

                //! ホームラン 3点
                public static ResourceInfo CreateBaseballHr3()
                {
                    return new ResourceInfo("ModelUI/modelui_baseball_homerun_3run_prefab");
                }

                //! ホームラン グランドスラム
                public static ResourceInfo CreateBaseballHr4()
                {
                    return new ResourceInfo("ModelUI/modelui_baseball_homerun_grandslam_prefab");
                }

                //! アウト
                public static ResourceInfo CreateBaseballOut1()
                {
                    return new ResourceInfo("ModelUI/modelui_baseball_out_prefab");
                }

                //! ツーアウト
                public static ResourceInfo CreateBaseballOut2()
                {
                    return new ResourceInfo("ModelUI/modelui_baseball_doubleplay_prefab");
                }

                //! スリーアウト
                public static ResourceInfo CreateBaseballOut3()
                {
                    return new ResourceInfo("ModelUI/modelui_baseball_tripleplay_prefab");
                }


                //! スコアー　０－１
                public static ResourceInfo CreateBaseballScore01()
                {
                    // Each score file names a pair of consecutive numbers, from 0_1 through 8_9,
                    // with no _prefab suffix. The method name drops the underscore, so
                    // CreateBaseballScore45 loads modelui_baseball_score_4_5.
                    return new ResourceInfo("ModelUI/modelui_baseball_score_0_1");
                }


                //! スコアー　１－２
                public static ResourceInfo CreateBaseballScore12()
                {
                    return new ResourceInfo("ModelUI/modelui_baseball_score_1_2");
                }


                //! スコアー　２－３
                public static ResourceInfo CreateBaseballScore23()
                {
                    return new ResourceInfo("ModelUI/modelui_baseball_score_2_3");
                }


                //! スコアー　３－４
                public static ResourceInfo CreateBaseballScore34()
                {
                    return new ResourceInfo("ModelUI/modelui_baseball_score_3_4");
                }


                //! スコアー　４－５
                public static ResourceInfo CreateBaseballScore45()
                {
                    return new ResourceInfo("ModelUI/modelui_baseball_score_4_5");
                }


                //! スコアー　５－６
                public static ResourceInfo CreateBaseballScore56()
                {
                    return new ResourceInfo("ModelUI/modelui_baseball_score_5_6");
                }


                //! スコアー　６－７
                public static ResourceInfo CreateBaseballScore67()
                {
                    return new ResourceInfo("ModelUI/modelui_baseball_score_6_7");
                }


                //! スコアー　７－８
                public static ResourceInfo CreateBaseballScore78()
                {
                    return new ResourceInfo("ModelUI/modelui_baseball_score_7_8");
                }


                //! スコアー　８－９
                public static ResourceInfo CreateBaseballScore89()
                {
                    return new ResourceInfo("ModelUI/modelui_baseball_score_8_9");
                }


                //! スコアー　フラッシュ
                public static ResourceInfo CreateBaseballScoreFlash()
                {
                    // The flash file shares the score stem and, like the numbered scores, has no
                    // _prefab suffix.
                    return new ResourceInfo("ModelUI/modelui_baseball_score_flash");
                }


                //! ベストイレブン獲得演出
                public static ResourceInfo CreateBestelevenCardget()
                {
                    // CreateBestelevenCardget, CreateBestelevenDialog and CreateBestelevenResult
                    // all return this same literal, so all three uses get one asset. Changing the
                    // literal in only one method would split them.
                    return new ResourceInfo("ModelUI/modelui_best_eleven_cardget_hanabi");
                }


                //! ベストイレブン獲得演出 ダイアログ表示用
                public static ResourceInfo CreateBestelevenDialog()
                {
                    return new ResourceInfo("ModelUI/modelui_best_eleven_cardget_hanabi");
                }

                //! ベストイレブン獲得演出 リザルト用
                public static ResourceInfo CreateBestelevenResult()
                {
                    return new ResourceInfo("ModelUI/modelui_best_eleven_cardget_hanabi");
                }


                //! シークレットエリア解放演出
                public static ResourceInfo CreateOpenSecretArea()
                {
                    // The open and key variants are two files: modelui_secretarea_open and
                    // modelui_secretarea_open_key. Neither has a _prefab suffix.
                    return new ResourceInfo("ModelUI/modelui_secretarea_open");
                }


                //! シークレットエリア解放演出（キー使用）
                public static ResourceInfo CreateOpenSecretAreaKey()
                {
                    return new ResourceInfo("ModelUI/modelui_secretarea_open_key");
                }

                //! 覚醒演出
                public static ResourceInfo CreateSkillKakusei()
                {
                    return new ResourceInfo("ModelUI/modelui_kakusei_prefab");
                }
            }

            //! 演出UI
            public static class EffectUI
            {
                //! アイテム発動
                public static ResourceInfo CreateItemEffectF()
                {
                    // EffectUI entries read from EffectUI/ with an effectui_ prefix. Most come in
                    // pairs whose file names differ only in an f or b before _prefab, and the
                    // method names end in F or B to match.
                    return new ResourceInfo("EffectUI/effectui_itemeffectf_prefab");
                }

                //! アイテム発動
                public static ResourceInfo CreateItemEffectB()
                {
                    return new ResourceInfo("EffectUI/effectui_itemeffectb_prefab");
                }

                //! レベルアップ
                public static ResourceInfo CreateLevelUpF()
                {
                    return new ResourceInfo("EffectUI/effectui_levelup1f_prefab");
                }

                //! レベルアップ
                public static ResourceInfo CreateLevelUpB()
                {
                    return new ResourceInfo("EffectUI/effectui_levelup1b_prefab");
                }

                //! 達成ボーナス
                public static ResourceInfo CreateClearBonus()
                {
                    return new ResourceInfo("EffectUI/effectui_clearbonus_prefab");
                }

                //! スキル「レベル」
                public static ResourceInfo CreateSbLevelF()
                {
                    return new ResourceInfo("EffectUI/effectui_sblevelf_prefab");
                }

                //! スキル「レベル」
                public static ResourceInfo CreateSbLevelB()
                {
                    return new ResourceInfo("EffectUI/effectui_sblevelb_prefab");
                }

                //! スキル「スキル」
                public static ResourceInfo CreateSbSkill()
                {
                    // Only a b file exists for this one: the method has no F or B suffix but loads
                    // effectui_sbskillb_prefab.
                    return new ResourceInfo("EffectUI/effectui_sbskillb_prefab");
                }

                //! ゴール
                public static ResourceInfo CreateGoalF()
                {
                    return new ResourceInfo("EffectUI/effectui_goalf_prefab");
                }

                //! ゴール
                public static ResourceInfo CreateGoalB()
                {
                    return new ResourceInfo("EffectUI/effectui_goalb_prefab");
                }

                //! 試合勝利
                public static ResourceInfo CreateWin()
                {
                    // Loads effectui_win_prefab, a third file beside the winf and winb pair of
                    // CreateWinF and CreateWinB.
                    return new ResourceInfo("EffectUI/effectui_win_prefab");
                }

                //! 試合勝利
                public static ResourceInfo CreateWinF()
                {
                    return new ResourceInfo("EffectUI/effectui_winf_prefab");
                }

                //! 試合勝利
                public static ResourceInfo CreateWinB()
                {
                    return new ResourceInfo("EffectUI/effectui_winb_prefab");
                }

                //! ランクアップ
                public static ResourceInfo CreateRunkUp()
                {
                    // The method name reads RunkUp, but the file is effectui_rankup_prefab.
                    return new ResourceInfo("EffectUI/effectui_rankup_prefab");
                }

                //! タウンレベルアップ
                public static ResourceInfo CreateTownLevelUp()
                {
                    // Only the f file exists here: effectui_townlvupf_prefab.
                    return new ResourceInfo("EffectUI/effectui_townlvupf_prefab");
                }

                //! 対戦表示
                public static ResourceInfo CreateVsF()
                {
                    return new ResourceInfo("EffectUI/effectui_vsf_prefab");
                }

                //! 対戦表示
                public static ResourceInfo CreateVsB()
                {
                    return new ResourceInfo("EffectUI/effectui_vsb_prefab");
                }

                //! おめでとう
                public static ResourceInfo CreateCongratulationsF()
                {
                    return new ResourceInfo("EffectUI/effectui_congf_prefab");
                }

                //! おめでとう
                public static ResourceInfo CreateCongratulationsB()
                {
                    return new ResourceInfo("EffectUI/effectui_congb_prefab");
                }

                //! エクストラ01（サビ）
                public static ResourceInfo CreateExt01F1()
                {
                    return new ResourceInfo("EffectUI/effectui_ext01f1_prefab");
                }

                //! エクストラ01（サビ）
                public static ResourceInfo CreateExt01F2()
                {
                    return new ResourceInfo("EffectUI/effectui_ext01f2_prefab");
                }

                //! 虹（レア5）
                public static ResourceInfo CreateNijiF()
                {
                    // The rainbow files insert a k after niji: CreateNijiF loads
                    // effectui_nijik1f_prefab, CreateNijiHighF loads nijikhighf and
                    // CreateNijiStarF loads nijikstairf.
                    return new ResourceInfo("EffectUI/effectui_nijik1f_prefab");
                }

                //! 虹（レア5）
                public static ResourceInfo CreateNijiB()
                {
                    return new ResourceInfo("EffectUI/effectui_nijik1b_prefab");
                }

                //! 虹（クリスタレア）
                public static ResourceInfo CreateNijiHighF()
                {
                    return new ResourceInfo("EffectUI/effectui_nijikhighf_prefab");
                }

                //! 虹（クリスタレア）
                public static ResourceInfo CreateNijiHighB()
                {
                    return new ResourceInfo("EffectUI/effectui_nijikhighb_prefab");
                }

                //! 虹（スターレア）
                public static ResourceInfo CreateNijiStarF()
                {
                    return new ResourceInfo("EffectUI/effectui_nijikstairf_prefab");
                }

                //! 虹（スターレア）
                public static ResourceInfo CreateNijiStarB()
                {
                    return new ResourceInfo("EffectUI/effectui_nijikstairb_prefab");
                }

                //! レア2
                public static ResourceInfo CreateRare2F()
                {
                    return new ResourceInfo("EffectUI/effectui_rare2f_prefab");
                }

                //! レア2
                public static ResourceInfo CreateRare2B()
                {
                    return new ResourceInfo("EffectUI/effectui_rare2b_prefab");
                }

                //! レア3
                public static ResourceInfo CreateRare3F()
                {
                    return new ResourceInfo("EffectUI/effectui_rare3f_prefab");
                }

                //! レア3
                public static ResourceInfo CreateRare3B()
                {
                    return new ResourceInfo("EffectUI/effectui_rare3b_prefab");
                }

                //! レア4
                public static ResourceInfo CreateRare4F()
                {
                    return new ResourceInfo("EffectUI/effectui_rare4f_prefab");
                }

                //! レア4
                public static ResourceInfo CreateRare4B()
                {
                    return new ResourceInfo("EffectUI/effectui_rare4b_prefab");
                }

                //! 成功
                public static ResourceInfo CreateSuccessF()
                {
                    return new ResourceInfo("EffectUI/effectui_successf_prefab");
                }

                //! 成功
                public static ResourceInfo CreateSuccessB()
                {
                    return new ResourceInfo("EffectUI/effectui_successb_prefab");
                }

                //! キメロ
                public static ResourceInfo CreateShootKimeroF()
                {
                    return new ResourceInfo("EffectUI/effectui_kimerof_prefab");
                }

                //! キメロ
                public static ResourceInfo CreateShootKimeroB()
                {
                    return new ResourceInfo("EffectUI/effectui_kimerob_prefab");
                }

                //! アクティブスキル発動 背面
                public static ResourceInfo CreateSkillB()
                {
                    // The active and passive skill entries each have only a b file:
                    // effectui_askillb_prefab here and effectui_pskillb_prefab in CreatePSkillB.
                    return new ResourceInfo("EffectUI/effectui_askillb_prefab");
                }

                //! パッシブスキル発動 背面
                public static ResourceInfo CreatePSkillB()
                {
                    return new ResourceInfo("EffectUI/effectui_pskillb_prefab");
                }

                //! トレーニング完了
                public static ResourceInfo CreateTrainingCompleteF()
                {
                    return new ResourceInfo("EffectUI/effectui_trainingcompf_prefab");
                }

                //! トレーニング完了
                public static ResourceInfo CreateTrainingCompleteB()
                {
                    return new ResourceInfo("EffectUI/effectui_trainingcompb_prefab");
                }

                //! UI発生源_赤
                public static ResourceInfo CreateUiRed()
                {
                    return new ResourceInfo("EffectUI/effectui_ui_red_prefab");
                }

                //! ガチャ1回
                public static ResourceInfo CreateGac1F()
                {
                    // The draw-count files come as gac1 f/b and gac2 f/b; the third count has only
                    // a b file, effectui_gac3b_prefab.
                    return new ResourceInfo("EffectUI/effectui_gac1f_prefab");
                }

                //! ガチャ1回
                public static ResourceInfo CreateGac1B()
                {
                    return new ResourceInfo("EffectUI/effectui_gac1b_prefab");
                }

                //! ガチャ2回
                public static ResourceInfo CreateGac2F()
                {
                    return new ResourceInfo("EffectUI/effectui_gac2f_prefab");
                }

                //! ガチャ2回
                public static ResourceInfo CreateGac2B()
                {
                    return new ResourceInfo("EffectUI/effectui_gac2b_prefab");
                }

                //! ガチャ3回
                public static ResourceInfo CreateGac3B()
                {
                    return new ResourceInfo("EffectUI/effectui_gac3b_prefab");
                }

                //! エフェクトピース　選択肢ボタンエフェクトA
                public static ResourceInfo CreateSelectAF()
                {
                    // The select effects A to E each have only an f file, named
                    // effectui_select<letter>f_prefab.
                    return new ResourceInfo("EffectUI/effectui_selectaf_prefab");
                }

                //! エフェクトピース　選択肢ボタンエフェクトB
                public static ResourceInfo CreateSelectBF()
                {
                    return new ResourceInfo("EffectUI/effectui_selectbf_prefab");
                }

                //! エフェクトピース　選択肢ボタンエフェクトC
                public static ResourceInfo CreateSelectCF()
                {
                    return new ResourceInfo("EffectUI/effectui_selectcf_prefab");
                }

                //! エフェクトピース　選択肢ボタンエフェクトD
                public static ResourceInfo CreateSelectDF()
                {
                    return new ResourceInfo("EffectUI/effectui_selectdf_prefab");
                }

                //! エフェクトピース　選択肢ボタンエフェクトE
                public static ResourceInfo CreateSelectEF()
                {
                    return new ResourceInfo("EffectUI/effectui_selectef_prefab");
                }

                //! 限界突破成功演出 前面
                public static ResourceInfo CreateGenkaiF()
                {
                    return new ResourceInfo("EffectUI/effectui_genkaif_prefab");
                }

                //! 友好演出 前面
                public static ResourceInfo CreateFriendshipF()
                {
                    return new ResourceInfo("EffectUI/effectui_friendshipf_prefab");
                }

                //! グランプリ演出 昇格　前面
                public static ResourceInfo CreateLeagueUpF()
                {
                    return new ResourceInfo("EffectUI/effectui_leagueupf_prefab");
                }

                //! グランプリ演出 降格　前面
                public static ResourceInfo CreateLeagueDF()
                {
                    // The league D files put an underscore before d (league_df, league_db), unlike
                    // the leagueupf and leaguegetf entries around them.
                    return new ResourceInfo("EffectUI/effectui_league_df_prefab");
                }

                //! グランプリ演出 降格　背面
                public static ResourceInfo CreateLeagueDB()
                {
                    return new ResourceInfo("EffectUI/effectui_league_db_prefab");
                }

                //! グランプリ演出 獲得　前面
                public static ResourceInfo CreateLeagueGetF()
                {
                    return new ResourceInfo("EffectUI/effectui_leaguegetf_prefab");
                }

                //! スキルアップ演出
                public static ResourceInfo CreateSkillup()
                {
                    return new ResourceInfo("EffectUI/effectui_skillup_prefab");
                }

                //! スキルリリース演出
                public static ResourceInfo CreateSkillRelease()
                {
                    // CreateSkillRelease and the four boost-button entries below end without
                    // _prefab: effectui_skill_release, effectui_boostbutton_all and so on.
                    return new ResourceInfo("EffectUI/effectui_skill_release");
                }

                //! ブーストボタン　獲得時演出　前面
                public static ResourceInfo CreateGrandprixBoostAllF()
                {
                    // The boost button has an all pair and a loop pair. The back-layer files add
                    // _back instead of a b letter: effectui_boostbutton_all_back and
                    // effectui_boostbutton_loop_back.
                    return new ResourceInfo("EffectUI/effectui_boostbutton_all");
                }
                //! ブーストボタン　獲得時演出　背面
                public static ResourceInfo CreateGrandprixBoostAllB()
                {
                    return new ResourceInfo("EffectUI/effectui_boostbutton_all_back");
                }
                //! ブーストボタン　ループ演出
                public static ResourceInfo CreateGrandprixBoostLoopF()
                {
                    return new ResourceInfo("EffectUI/effectui_boostbutton_loop");
                }
                //! ブーストボタン　ループ演出　背面
                public static ResourceInfo CreateGrandprixBoostLoopB()
                {
                    return new ResourceInfo("EffectUI/effectui_boostbutton_loop_back");
                }

                //! 虹（クリスタレア）05 背景
                public static ResourceInfo CreateNijiCrys05b()
                {
                    // These four methods end in a lower-case b or f (CreateNijiCrys05b,
                    // CreateRare5f), unlike the F and B endings earlier in the class.
                    return new ResourceInfo("EffectUI/effectui_nijicrys05b_prefab");
                }

                //! 虹（クリスタレア）05 前面
                public static ResourceInfo CreateNijiCrys05f()
                {
                    return new ResourceInfo("EffectUI/effectui_nijicrys05f_prefab");
                }
                //! レア5 背景
                public static ResourceInfo CreateRare5b()
                {
                    return new ResourceInfo("EffectUI/effectui_rare5b_prefab");
                }

                //! レア5 前面
                public static ResourceInfo CreateRare5f()
                {
                    return new ResourceInfo("EffectUI/effectui_rare5f_prefab");
                }

                // ガチャ5連エフェクト
                public static ResourceInfo CreateGac5Ren1f()
                {
                    // The five-draw files put 5ren after the f or b: CreateGac5Ren1f loads
                    // effectui_gac1f5ren_prefab and CreateGac5Ren1b loads
                    // effectui_gac1b5ren_prefab.
                    return new ResourceInfo("EffectUI/effectui_gac1f5ren_prefab");
                }

                public static ResourceInfo CreateGac5Ren1b()
                {
                    return new ResourceInfo("EffectUI/effectui_gac1b5ren_prefab");
                }
            }


            //! マップ関連
            public static class QuestMap
            {
                //! マップ生成
                public static ResourceInfo CreateQuestMap(int id)
                {
                    // id fills both the folder and the file name through the same {0:D2} item,
                    // which pads to at least two digits. id 3 gives
                    // "questmap/questmap_03/questmap_03", 12 gives questmap_12/questmap_12, 123
                    // keeps all three digits, and -3 gives questmap_-03.
                    return new ResourceInfo(string.Format("questmap/questmap_{0:D2}/questmap_{0:D2}", id));
                }

                //グリグリ生成
                public static ResourceInfo CreateGridClose(int portalID)
                {
                    // Portal 1 uses the questmap/ layout, with a folder per grid kind. Every other
                    // portalID, zero and negatives included, goes to Quest/Portals/Portal_<id>/
                    // with the id unpadded, so 2 gives "Quest/Portals/Portal_2/grid_close_prefab".
                    if (portalID == 1)
                    {
                        return new ResourceInfo("questmap/grid_close/grid_close_prefab");
                    }
                    else
                    {
                        return new ResourceInfo(string.Format("Quest/Portals/Portal_{0}/grid_close_prefab", portalID));
                    }
                }

                /// <summary>
                /// Same split as CreateGridClose: portal 1 gives
                /// "questmap/grid_normal/grid_normal_prefab" and portal 5 gives
                /// "Quest/Portals/Portal_5/grid_normal_prefab".
                /// </summary>
                public static ResourceInfo CreateGridNormal(int portalID)
                {
                    if (portalID == 1)
                    {
                        return new ResourceInfo("questmap/grid_normal/grid_normal_prefab");
                    }
                    else
                    {
                        return new ResourceInfo(string.Format("Quest/Portals/Portal_{0}/grid_normal_prefab", portalID));
                    }
                }

                /// <summary>
                /// There is no portal-1 branch here. Every portalID, 1 included, maps to
                /// Quest/Portals/Portal_&lt;id&gt;/grid_secretclose_prefab, so portal 1 reads this
                /// asset from Quest/Portals/Portal_1 rather than from questmap/.
                /// </summary>
                public static ResourceInfo CreateGridSecretClose(int portalID)
                {
                    return new ResourceInfo(string.Format("Quest/Portals/Portal_{0}/grid_secretclose_prefab", portalID));
                }

                /// <summary>
                /// Also unbranched. The file is grid_secret_prefab, not grid_secretopen, while the
                /// road counterpart CreateRoadSecret uses road_secretopen_prefab.
                /// </summary>
                public static ResourceInfo CreateGridSecretOpen(int portalID)
                {
                    return new ResourceInfo(string.Format("Quest/Portals/Portal_{0}/grid_secret_prefab", portalID));
                }

                /// <summary>
                /// Same portal split: portal 1 gives "questmap/grid_boss/grid_boss_prefab" and
                /// portal 3 gives "Quest/Portals/Portal_3/grid_boss_prefab".
                /// </summary>
                public static ResourceInfo CreateGridBoss(int portalID)
                {
                    if (portalID == 1)
                    {
                        return new ResourceInfo("questmap/grid_boss/grid_boss_prefab");
                    }
                    else
                    {
                        return new ResourceInfo(string.Format("Quest/Portals/Portal_{0}/grid_boss_prefab", portalID));
                    }
                }

                /// <summary>
                /// The world UI items take no portal argument, so every portal gets the same
                /// questmap/UI/QuestMapBaseUIItemNormal and ...Boss prefabs.
                /// </summary>
                public static ResourceInfo CreateWorldUINormal()
                {
                    return new ResourceInfo("questmap/UI/QuestMapBaseUIItemNormal");
                }

                public static ResourceInfo CreateWorldUIBoss()
                {
                    return new ResourceInfo("questmap/UI/QuestMapBaseUIItemBoss");
                }

                /// <summary>
                /// Same portal split: portal 1 reads questmap/grid_world/grid_world_prefab, and
                /// every other id reads Quest/Portals/Portal_&lt;id&gt;/grid_world_prefab.
                /// </summary>
                public static ResourceInfo CreateGridWorld(int portalID)
                {
                    if (portalID == 1)
                    {
                        return new ResourceInfo("questmap/grid_world/grid_world_prefab");
                    }
                    else
                    {
                        return new ResourceInfo(string.Format("Quest/Portals/Portal_{0}/grid_world_prefab", portalID));
                    }
                }

                //道路生成

                public static ResourceInfo CreateRoadClose(int portalID)
                {
                    // Roads follow the grid split: portal 1 gives
                    // "questmap/road_close/road_close_prefab" and portal 4 gives
                    // "Quest/Portals/Portal_4/road_close_prefab".
                    if (portalID == 1)
                    {
                        return new ResourceInfo("questmap/road_close/road_close_prefab");
                    }
                    else
                    {
                        return new ResourceInfo(string.Format("Quest/Portals/Portal_{0}/road_close_prefab", portalID));
                    }
                }

                public static ResourceInfo CreateRoadOpen(int portalID)
                {
                    if (portalID == 1)
                    {
                        return new ResourceInfo("questmap/road_open/road_open_prefab");
                    }
                    else
                    {
                        return new ResourceInfo(string.Format("Quest/Portals/Portal_{0}/road_open_prefab", portalID));
                    }
                }

                /// <summary>
                /// Unbranched like the secret grids: every portalID, 1 included, reads
                /// Quest/Portals/Portal_&lt;id&gt;/road_secretopen_prefab.
                /// </summary>
                public static ResourceInfo CreateRoadSecret(int portalID)
                {
                    return new ResourceInfo(string.Format("Quest/Portals/Portal_{0}/road_secretopen_prefab", portalID));
                }


                // アイコン生成

                public static ResourceInfo CreateIconNew()
                {
                    // The new, cleared and complete icons are fixed paths in questmap/icon and do
                    // not vary by portal.
                    return new ResourceInfo("questmap/icon/icon_new_prefab");
                }

                public static ResourceInfo CreateIconCleared()
                {
                    return new ResourceInfo("questmap/icon/icon_cleared_prefab");
                }

                public static ResourceInfo CreateIconComplete()
                {
                    return new ResourceInfo("questmap/icon/icon_complete_prefab");
                }

                //! エンブレム情報
                public static ResourceInfo CreateEmblem(int id)
                {
                    // id pads to two digits in both places: 7 gives
                    // "questmap/emblem_07/emblem_07_prefab" and 15 gives
                    // "questmap/emblem_15/emblem_15_prefab".
                    return new ResourceInfo(string.Format("questmap/emblem_{0:D2}/emblem_{0:D2}_prefab", id));
                }

                ///////////////////////////////////////////////////////////////////////////////


                //グリグリ生成
                public static ResourceInfo CreateGridClose(string dirPath)
                {
                    // These string overloads share names with the int overloads above, and C#
                    // picks by argument type, so CreateGridClose(2) and CreateGridClose("2") build
                    // different paths. dirPath goes straight after Quest/ and the _prefab suffix
                    // is dropped: "Portals/Portal_2" gives "Quest/Portals/Portal_2/grid_close".
                    return new ResourceInfo(string.Format("Quest/{0}/grid_close", dirPath));
                }

                /// <summary>
                /// A null dirPath is formatted as an empty string, giving "Quest//grid_normal".
                /// Nothing in these overloads rejects it.
                /// </summary>
                public static ResourceInfo CreateGridNormal(string dirPath)
                {
                    return new ResourceInfo(string.Format("Quest/{0}/grid_normal", dirPath));
                }

                public static ResourceInfo CreateGridSecretClose(string dirPath)
                {
                    return new ResourceInfo(string.Format("Quest/{0}/grid_secretclose", dirPath));
                }

                public static ResourceInfo CreateGridSecretOpen(string dirPath)
                {
                    // As in the int overload, the open secret grid is named grid_secret, while the
                    // open secret road below is road_secretopen.
                    return new ResourceInfo(string.Format("Quest/{0}/grid_secret", dirPath));
                }

                public static ResourceInfo CreateGridBoss(string dirPath)
                {
                    return new ResourceInfo(string.Format("Quest/{0}/grid_boss", dirPath));
                }

                //道路生成
                public static ResourceInfo CreateRoadClose(string dirPath)
                {
                    return new ResourceInfo(string.Format("Quest/{0}/road_close", dirPath));
                }

                public static ResourceInfo CreateRoadOpen(string dirPath)
                {
                    return new ResourceInfo(string.Format("Quest/{0}/road_open", dirPath));
                }

                public static ResourceInfo CreateRoadSecret(string dirPath)
                {
                    // The file names these overloads build are the int forms without _prefab:
                    // road_secretopen here, road_secretopen_prefab there.
                    return new ResourceInfo(string.Format("Quest/{0}/road_secretopen", dirPath));
                }
            }

            //! 選手キャラクター
            public static class Chara
            {
                //! キャラクターモデル用定数
                private const string PLAYER_MDL_BASE_PATH = "Player/model/";                    //!< キャラクターパス
                /// <summary>
                /// Body joins these pieces after a caller-chosen root folder. Head uses
                /// PLAYER_MDL_BASE_PATH, which already reads Player/model/, so with the default
                /// root both models land in the same folder.
                /// </summary>
                private const string PLAYER_MDL_BASE_MODEL = "model/";                          //!< ベースモデル
                /// <summary>
                /// Head appends this and then the model id padded to four digits.
                /// </summary>
                private const string PLAYER_MDL_BASE_HEAD = "head_";                            //!< 顔
                /// <summary>
                /// Appended after the sbody/ or body/ folder, so every body file name starts with
                /// body.
                /// </summary>
                private const string PLAYER_MDL_BASE_BODY = "body";                             //!< 身体
                /// <summary>
                /// Added for chrType Player. The GK case uses the _gk constant below instead.
                /// </summary>
                private const string PLAYER_MDL_BASE_BODY_PL = "_pl";                           //!< フィールドプレイヤー
                /// <summary>
                /// Added for chrType GK in place of _pl.
                /// </summary>
                private const string PLAYER_MDL_BASE_BODY_GK = "_gk";                           //!< ゴールキーパー
                /// <summary>
                /// Appended last, and only when markNo is non-zero, in both the Player and GK
                /// cases.
                /// </summary>
                private const string PLAYER_MDL_BASE_BODY_MARK = "_ma";                         //!< 腕章
                //! 体タイプ
                private static readonly string[] PLAYER_MDL_BASE_BODY_TYPE = { "", "_inner", "_short", "_long", "_medium" };
                //! 体
                private static readonly string[] PLAYER_MDL_BODY_NAME = { "sbody/", "body/" };

                //! コーチ用定数
                private const string COACH_MDL_BASE_PATH = "Coach/model/";                      //!< コーチパス
                private const string COACH_MDL_BASE_HEAD = "head_coa_";                         //!< 顔
                private const string COACH_MDL_BASE_BODY = "body_coa_";                         //!< 身体
                /// <summary>
                /// The numeric value of CharaLoadDataCoach.BodyType indexes this array in CoachBody
                /// and TexCoachUniform, so value 2 gives "suit". Index 0 is empty, leaving the name
                /// ending at body_coa_ or giving uni_coa__ in the texture. Values outside 0 to 4
                /// throw IndexOutOfRangeException.
                /// </summary>
                private static readonly string[] COACH_BODY_BASE_LIST = { "", "shirt", "suit", "tie", "jersey" };
                //! 審判用定数
                private const string REFEREE_MDL_BASE_PATH = "Referee/model/";                  //!< 審判パス
                private const string REFEREE_MDL_BASE_HEAD = "head_ref_";                       //!< 顔
                private const string REFEREE_MDL_BASE_BODY = "body_ref_";                       //!< 身体
                /// <summary>
                /// The numeric value of CharaLoadDataReferee.BodyType indexes this in RefereeBody
                /// and TexRefereeUniform: 1 gives "short", 2 gives "long", 0 gives nothing, and any
                /// other value throws.
                /// </summary>
                private static readonly string[] REFEREE_BODY_TYPE_LIST = { "", "short", "long" };
                //! マスコット用定数 
                private const string MASCOT_MDL_BASE_PATH = "Mascot/model/";                    //!< マスコットパス
                /// <summary>
                /// Mascot and TexMascot both use a three-digit body number after their prefixes, so
                /// one bodyNo gives all_mas_005 and tex_mas_005.
                /// </summary>
                private const string MASCOT_MDL_BASE_BODY = "all_mas_";                         //!< 身体
                //! チアリーダー用定数
                private const string CHEERLEADER_MDL_BASE_PATH = "Cheer/model/";                //!< チアリーダーのパス
                /// <summary>
                /// CheerLeader appends a three-digit cheer number and a two-digit uniform shape
                /// number after this.
                /// </summary>
                private const string CHEERLEADER_MDL_BASE_BODY = "all_che_";                    //!< 身体

                //! アニメーションコントローラ用定数
                private const string ANIM_CTRL_BASE_DIR = "Player/motion/";                     //!< アニメーションコントローラのパス
                //! アニメーションコントローラファイル名配列
                private static readonly string[] ANIM_CTRL_TBL = 
                        { 
                            ("playeranimingamectrl_v2"),
                            ("townchranimctrl"), 
                            ("cheeranimctrl"), 
                            ("coachanimctrl"), 
                            ("refereeanimctrl"),
                            ("mascotanimctrl"),
                            ("playeranimopeningctrl"),
                            ("playeranimresultctrl"),
                            ("cheeranimhalftimectrl"),
                            ("leagueplayeranimctrl"),
                            ("storychranimctrl"),
                            ("gachatopanimctrl")
                        };

                //! テクスチャ用定数
                private const string PLAYER_TEX_BASE_HEAD = "he_";                              //!< 顔
                /// <summary>
                /// TexSkin appends a four-digit id to this, the same padding TexHead uses for he_.
                /// </summary>
                private const string PLAYER_TEX_BASE_SKIN = "sk_";                              //!< スキン
                /// <summary>
                /// TexName appends a four-digit id to this.
                /// </summary>
                private const string PLAYER_TEX_BASE_NAME = "na_";                              //!< ネーム
                /// <summary>
                /// Used by TexNum after an extra num/ folder, so number textures are the only
                /// player textures not directly in Player/texture/.
                /// </summary>
                private const string PLAYER_TEX_BASE_NUM = "num_";                              //!< 背番号
                /// <summary>
                /// The fixed 001_ is part of the prefix. TexMark only adds a two-digit number after
                /// it.
                /// </summary>
                private const string PLAYER_TEX_BASE_MARK = "ma_001_";                          //!< マーク

                //! プレイヤーテクスチャパス
                private const string PLAYER_TEX_PATH = "Player/texture/";                       //!< プレイヤーテクスチャパス

                //! テクスチャ用定数
                private const string PLAYER_TEX_BASE_TEX = "texture/";                          //!< テクスチャ名基本部

                //! オーバーライドアニメーション用定数
                private const string PLAYER_ANIM_PATH = "Player/motion/override/";              //!< オーバーライドアニメーションパス
                /// <summary>
                /// Added as a subfolder only when OverrideAnim gets the InGame type. Other types
                /// read from the override folder directly.
                /// </summary>
                private const string PLAYER_ANIM_INGAME_PATH = "ingame/";                       //!< 試合中アニメーションフォルダ
                /// <summary>
                /// Every override and goal-camera file name starts with this. OverrideGoalCamera
                /// puts its own camera_ part after it.
                /// </summary>
                private const string PLAYER_ANIM_BASE = "player_motion_override_";              //!< オーバーライドアニメーションベース名
                /// <summary>
                /// Added after the base name only for InGame, so an in-game file reads
                /// player_motion_override_ingame_&lt;name&gt;.
                /// </summary>
                private const string PLAYER_ANIM_BASE_INGAME = "ingame_";                       //!< 試合中アニメーションベース名

                //! ゴールカメラアニメーション用定数
                private const string PLAYER_ANIM_GOAL_CAMERA_PATH = "camera/";                  //!< ゴールカメラアニメーションパス
                /// <summary>
                /// OverrideGoalCamera appends this after the shared base name, giving
                /// player_motion_override_camera_&lt;name&gt;.
                /// </summary>
                private const string PLAYER_ANIM_CAMERA_BASE = "camera_";                       //!< モーションベース名

                //! コーチキャラクターテクスチャ用定数
                private const string COACH_TEX_PATH = "Coach/texture/";                         //!< テクスチャパス
                private const string COACH_TEX_BASE_HEAD = "he_coa_";                           //!< 顔
                private const string COACH_TEX_BASE_SKIN = "sk_coa_";                           //!< スキン
                /// <summary>
                /// TexCoachUniform appends the body type word, a three-digit kind and an optional
                /// three-digit id to this.
                /// </summary>
                private const string COACH_TEX_BASE_UNI = "uni_coa_";

                //! 審判キャラクターテクスチャ用定数
                private const string REFEREE_TEX_PATH = "Referee/texture/";                     //!< テクスチャパス
                private const string REFEREE_TEX_BASE_HEAD = "he_ref_";                         //!< 顔
                private const string REFEREE_TEX_BASE_SKIN = "sk_ref_";                         //!< スキン
                /// <summary>
                /// TexRefereeUniform appends a color word or a two-digit number to this, then an
                /// underscore and a body type word.
                /// </summary>
                private const string REFEREE_TEX_BASE_UNI = "uni_ref_";                         //!< ユニフォーム
                /// <summary>
                /// TexRefereeCaf appends a three-digit kind to this; the default kind 1 gives
                /// caf_001.
                /// </summary>
                private const string REFEREE_TEX_BASE_CAF = "caf_";                             //!< カフ
                /// <summary>
                /// TexRefereeWhi appends a three-digit kind to this; the default kind 1 gives
                /// whi_001.
                /// </summary>
                private const string REFEREE_TEX_BASE_WHI = "whi_";                             //!< ホイッスル
                //! ユニフォーム色タイプ
                private static readonly string[] REFEREE_UNI_COLOR_LIST = { "", "green", "yellow", "red", "navy" };

                //! マスコットのテクスチャ用定数
                private const string MASCOT_TEX_PATH = "Mascot/texture/";                       //!< テクスチャパス
                /// <summary>
                /// TexMascot appends a three-digit body number to this.
                /// </summary>
                private const string MASCOT_TEX_BASE_BODY = "tex_mas_";                         //!< 身体

                //! チアリーダーキャラクターテクスチャ用定数
                private const string CHEERLEADER_TEX_PATH = "Cheer/texture/";                   //!< テクスチャパス
                /// <summary>
                /// TexCheerLeader appends cheer, uniform shape and team numbers to this, in that
                /// order.
                /// </summary>
                private const string CHEERLEADER_TEX_BASE_BODY = "tex_che_";                    //!< 身体


                //! 文字列生成バッファ
                private static System.Text.StringBuilder strBuilder = new System.Text.StringBuilder(64);

                //! 背番号プレハブ
                public static ResourceInfo PlayerNumber()
                {
                    // Unlike the rest of Chara, this path is a fixed literal in the Material
                    // folder and does not touch the shared StringBuilder.
                    return new ResourceInfo("Material/PlayerNumber");
                }
                
                //! 顔モデル
                public static ResourceInfo Head(int modelId)
                {
                    // Every builder method in Chara clears the one static StringBuilder first,
                    // because the buffer still holds the previous call's text. ToString at the end
                    // produces a new string, so clearing the buffer on the next call leaves a
                    // ResourceInfo already returned unchanged.
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(PLAYER_MDL_BASE_PATH);                // キャラクターパスを入れる
                    strBuilder.Append(PLAYER_MDL_BASE_HEAD);                // 顔パスを入れる
                    // {0:0000} pads to at least four digits and never truncates: modelId 12 gives
                    // "Player/model/head_0012", 12345 gives head_12345, and -5 gives head_-0005.
                    strBuilder.AppendFormat("{0:0000}", modelId);           // 顔IDを4桁入れる

                    return new ResourceInfo(strBuilder.ToString());
                }

                //! 体モデル
                public static ResourceInfo Body(CharaLoadDataPlayer data, string rootFolder)
                {
                    // A null or empty rootFolder falls back to "Player". Any other value is used
                    // as given and should not end in a slash, because one is appended next:
                    // "Player/" would give "Player//model/".
                    if (rootFolder == null || rootFolder.Length == 0)
                    {
                        rootFolder = "Player";
                    }
                    strBuilder.Length = 0;                                          // 初期化

                    strBuilder.Append(rootFolder);                                  // ベースパスを入れる
                    strBuilder.Append("/");                                 // スラッシュを入れる
                    strBuilder.Append(PLAYER_MDL_BASE_MODEL);                       // ベースモデルを入れる
                    // hqModel picks the folder: true selects body/ (PLAYER_MDL_BODY_NAME[1]) and
                    // false selects sbody/ (index 0).
                    if (data.hqModel)
                    {
                        strBuilder.Append(PLAYER_MDL_BODY_NAME[1]);
                    }
                    else
                    {
                        strBuilder.Append(PLAYER_MDL_BODY_NAME[0]);
                    }
                    strBuilder.Append(PLAYER_MDL_BASE_BODY);                        // 体パスを入れる

                    // Only Player and GK add a suffix. Any other chrType skips both cases, so the
                    // path stops at .../body with no _pl or _gk part.
                    switch (data.chrType)
                    {
                        case CharaLoadData.CharaType.Player:
                            {
                                // In the Player case, tmpData is the same reference as data, with
                                // no cast.
                                CharaLoadDataPlayer tmpData = data;
                                strBuilder.Append(PLAYER_MDL_BASE_BODY_PL);         // 体パスを入れる
                                // modelType picks from PLAYER_MDL_BASE_BODY_TYPE by its numeric
                                // value: 0 adds nothing, 1 adds _inner, 2 _short, 3 _long and 4
                                // _medium. Any other value throws IndexOutOfRangeException.
                                strBuilder.Append(PLAYER_MDL_BASE_BODY_TYPE[(int)tmpData.modelType]);// 体パスを入れる

                                // 腕章情報があったら腕章モデルを入れる
                                if (tmpData.markNo != 0)
                                {
                                    strBuilder.Append(PLAYER_MDL_BASE_BODY_MARK);   // 腕章モデルパスを入れる
                                }
                                break;
                            }
                        case CharaLoadData.CharaType.GK:
                            {
                                // data is converted with as, so here it must be a CharaLoadDataGK
                                // object. If the conversion yields null, reading modelType on the
                                // next lines throws NullReferenceException.
                                CharaLoadDataGK tmpData = (data as CharaLoadDataGK);
                                strBuilder.Append(PLAYER_MDL_BASE_BODY_GK);         // 体パスを入れる
                                // Same body-type table as the Player case, placed after _gk:
                                // modelType 3 gives body_gk_long.
                                strBuilder.Append(PLAYER_MDL_BASE_BODY_TYPE[(int)tmpData.modelType]);// 体パスを入れる

                                // 腕章情報があったら腕章モデルを入れる
                                if (tmpData.markNo != 0)
                                {
                                    strBuilder.Append(PLAYER_MDL_BASE_BODY_MARK);   // 腕章モデルパスを入れる
                                }
                                break;
                            }
                    }

                    // Worked example: rootFolder null, hqModel false, chrType Player, modelType 2
                    // and markNo 3 give "Player/model/sbody/body_pl_short_ma". The same data with
                    // hqModel true and markNo 0 gives "Player/model/body/body_pl_short".
                    return new ResourceInfo(strBuilder.ToString());
                }

                //! コーチ顔モデル
                public static ResourceInfo CoachHead(int headNo)
                {
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(COACH_MDL_BASE_PATH);                 // コーチパスを入れる
                    strBuilder.Append(COACH_MDL_BASE_HEAD);                 // 顔パスを入れる
                    // Pads to three digits, one fewer than player heads: headNo 7 gives
                    // "Coach/model/head_coa_007".
                    strBuilder.AppendFormat("{0:000}", headNo);             // 顔IDを3桁入れる

                    return new ResourceInfo(strBuilder.ToString());
                }

                //! コーチ体モデル
                public static ResourceInfo CoachBody(CharaLoadDataCoach.BodyType bodyType)
                {
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(COACH_MDL_BASE_PATH);                 // コーチパスを入れる
                    strBuilder.Append(COACH_MDL_BASE_BODY);                 // 体パスを入れる
                    // The body type's numeric value indexes COACH_BODY_BASE_LIST. Value 2 gives
                    // "Coach/model/body_coa_suit", and value 0 gives "Coach/model/body_coa_" with
                    // nothing after the underscore.
                    strBuilder.Append(COACH_BODY_BASE_LIST[(int)bodyType]);

                    return new ResourceInfo(strBuilder.ToString());
                }

                //! 審判顔モデル
                public static ResourceInfo RefereeHead(int headNo)
                {
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(REFEREE_MDL_BASE_PATH);               // 審判パスを入れる
                    strBuilder.Append(REFEREE_MDL_BASE_HEAD);               // 顔パスを入れる
                    // headNo 7 gives "Referee/model/head_ref_007". As for coaches, the padding is
                    // three digits.
                    strBuilder.AppendFormat("{0:000}", headNo);             // 顔IDを3桁入れる

                    return new ResourceInfo(strBuilder.ToString());
                }

                //! 審判体モデル
                public static ResourceInfo RefereeBody(CharaLoadDataReferee.BodyType bodyType)
                {
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(REFEREE_MDL_BASE_PATH);               // 審判パスを入れる
                    strBuilder.Append(REFEREE_MDL_BASE_BODY);               // 体パスを入れる
                    // Value 1 gives "Referee/model/body_ref_short", 2 gives body_ref_long, 0
                    // leaves body_ref_, and other values throw.
                    strBuilder.Append(REFEREE_BODY_TYPE_LIST[(int)bodyType]);

                    return new ResourceInfo(strBuilder.ToString());
                }

                //! マスコットモデル
                public static ResourceInfo Mascot(int bodyNo)
                {
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(MASCOT_MDL_BASE_PATH);                // マスコットパスを入れる
                    strBuilder.Append(MASCOT_MDL_BASE_BODY);                // 体パスを入れる
                    // bodyNo 5 gives "Mascot/model/all_mas_005". No body type or team part is
                    // added.
                    strBuilder.AppendFormat("{0:000}", bodyNo);             // 体を3桁入れる

                    return new ResourceInfo(strBuilder.ToString());
                }

                //! チアリーダーモデル
                public static ResourceInfo CheerLeader(int cheerNo, int uniformShapeNo)
                {
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(CHEERLEADER_MDL_BASE_PATH);           // チアリーダーパスを入れる
                    strBuilder.Append(CHEERLEADER_MDL_BASE_BODY);           // 体パスを入れる
                    // cheerNo takes three digits and uniformShapeNo two, joined by an underscore:
                    // 2 and 1 give "Cheer/model/all_che_002_01".
                    strBuilder.AppendFormat("{0:000}_{1:00}", cheerNo, uniformShapeNo);

                    return new ResourceInfo(strBuilder.ToString());
                }

                //! アニメーションコントローラーモデル
                public static ResourceInfo AnimCtrl(CharaLoadData.CharaAnimType animCtrlNo)
                {
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(ANIM_CTRL_BASE_DIR);                  // アニメーションコントローラのパスを入れる
                    // The anim type's numeric value indexes ANIM_CTRL_TBL, which has twelve names,
                    // so values 0 to 11 are valid and anything else throws. Value 0 gives
                    // "Player/motion/playeranimingamectrl_v2". Reordering either the table or
                    // CharaAnimType changes which controller each type gets.
                    strBuilder.Append(ANIM_CTRL_TBL[(int)animCtrlNo]);

                    return new ResourceInfo(strBuilder.ToString());
                }

                //! 顔テクスチャ
                public static ResourceInfo TexHead(int modelId)
                {
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(PLAYER_TEX_PATH);                     // テクスチャパスを入れる
                    strBuilder.Append(PLAYER_TEX_BASE_HEAD);                // 顔パスを入れる
                    // modelId 12 gives "Player/texture/he_0012". Head pads the same way, so
                    // passing one id to Head and TexHead yields matching 0012 suffixes.
                    strBuilder.AppendFormat("{0:0000}", modelId);           // 顔IDを4桁入れる

                    return new ResourceInfo(strBuilder.ToString());
                }

                //! スキンテクスチャ
                public static ResourceInfo TexSkin(int modelId)
                {
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(PLAYER_TEX_PATH);                     // テクスチャパスを入れる
                    strBuilder.Append(PLAYER_TEX_BASE_SKIN);                // スキンパスを入れる
                    // modelId 12 gives "Player/texture/sk_0012".
                    strBuilder.AppendFormat("{0:0000}", modelId);           // IDを4桁入れる

                    return new ResourceInfo(strBuilder.ToString());
                }

                //! ネームテクスチャ
                public static ResourceInfo TexName(int modelId)
                {
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(PLAYER_TEX_PATH);                     // テクスチャパスを入れる
                    strBuilder.Append(PLAYER_TEX_BASE_NAME);                // ネームパスを入れる
                    // modelId 12 gives "Player/texture/na_0012".
                    strBuilder.AppendFormat("{0:0000}", modelId);           // IDを4桁入れる

                    return new ResourceInfo(strBuilder.ToString());
                }

                //! ユニフォームテクスチャ
                public static ResourceInfo TexUniform(string uniformName, string rootFolder)
                {
                    // Same fallback as Body: null or empty means "Player". With the default root
                    // the prefix equals PLAYER_TEX_PATH, "Player/texture/"; rootFolder "Home"
                    // gives "Home/texture/".
                    if (rootFolder == null || rootFolder.Length == 0)
                    {
                        rootFolder = "Player";
                    }
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(rootFolder);                          // ベースパスを入れる
                    strBuilder.Append("/");                                 // スラッシュを入れる
                    strBuilder.Append(PLAYER_TEX_BASE_TEX);                 // テクスチャ基本文字列を入れる

                    // uniformName is appended whole, so it must already be the full file name. A
                    // null name appends nothing and leaves the path ending at texture/.
                    strBuilder.Append(uniformName);                         // ユニフォーム名を入れる

                    return new ResourceInfo(strBuilder.ToString());
                }

                //! グローブテクスチャ
                public static ResourceInfo TexGlove(string gloveName)
                {
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(PLAYER_TEX_PATH);                     // テクスチャパスを入れる
                    // gloveName is the whole file name after Player/texture/, with no prefix or
                    // padding added; TexSpike works the same way. Unlike TexUniform, the root
                    // folder is fixed.
                    strBuilder.Append(gloveName);

                    return new ResourceInfo(strBuilder.ToString());
                }

                //! スパイクテクスチャ
                public static ResourceInfo TexSpike(string spikeName)
                {
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(PLAYER_TEX_PATH);                     // テクスチャパスを入れる
                    strBuilder.Append(spikeName);

                    return new ResourceInfo(strBuilder.ToString());
                }

                //! 背番号テクスチャ
                public static ResourceInfo TexNum(int numNo)
                {
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(PLAYER_TEX_PATH);                     // テクスチャパスを入れる
                    // Numbers get their own num/ subfolder, and numNo is padded to two digits: 7
                    // gives "Player/texture/num/num_07", 10 gives num_10, and 123 keeps all three
                    // digits.
                    strBuilder.Append("num/");
                    strBuilder.Append(PLAYER_TEX_BASE_NUM);                 // 背番号パスを入れる
                    strBuilder.AppendFormat("{0:00}", numNo);

                    return new ResourceInfo(strBuilder.ToString());
                }

                //! マークテクスチャ
                public static ResourceInfo TexMark(int markNo)
                {
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(PLAYER_TEX_PATH);                     // テクスチャパスを入れる
                    strBuilder.Append(PLAYER_TEX_BASE_MARK);                // マークパスを入れる
                    // markNo 5 gives "Player/texture/ma_001_05". The 001 comes from the prefix and
                    // does not change with markNo.
                    strBuilder.AppendFormat("{0:00}", markNo);

                    return new ResourceInfo(strBuilder.ToString());
                }

                //! オーバーライドアニメーション
                public static ResourceInfo OverrideAnim(CharaLoadData.CharaAnimType animCtrlType, string animationName)
                {
                    strBuilder.Length = 0;                                  // 初期化
                    // The in-game type changes two places: a folder after override/ and a tag
                    // after the base name. The same test therefore runs in two switches to keep
                    // the append order. InGame with "run" gives
                    // "Player/motion/override/ingame/player_motion_override_ingame_run"; any other
                    // type gives "Player/motion/override/player_motion_override_run".
                    strBuilder.Append(PLAYER_ANIM_PATH);                    // コントローラパスを入れる

                    // モーションデータフォルダを入れる
                    switch (animCtrlType)
                    {
                        case CharaLoadData.CharaAnimType.InGame:
                            // 試合中
                            strBuilder.Append(PLAYER_ANIM_INGAME_PATH);
                            break;
                        default:
                            // それ以外
                            break;
                    }

                    strBuilder.Append(PLAYER_ANIM_BASE);                    // ベース名を入れる

                    switch (animCtrlType)
                    {
                        case CharaLoadData.CharaAnimType.InGame:
                            // 試合中
                            strBuilder.Append(PLAYER_ANIM_BASE_INGAME);
                            break;
                        default:
                            // それ以外
                            break;
                    }

                    strBuilder.Append(animationName);                       // アニメーション名を入れる

                    return new ResourceInfo(strBuilder.ToString());
                }

                //! ゴールカメラアニメーション
                public static ResourceInfo OverrideGoalCamera(string animationName)
                {
                    // Shares the override folder and base name with OverrideAnim but inserts
                    // camera/ and camera_: "goal01" gives
                    // "Player/motion/override/camera/player_motion_override_camera_goal01". No
                    // anim type is involved.
                    strBuilder.Length = 0;                                    // 初期化

                    strBuilder.Append(PLAYER_ANIM_PATH);                   // オーバーライド格納フォルダパスを入れる
                    strBuilder.Append(PLAYER_ANIM_GOAL_CAMERA_PATH);       // カメラフォルダパスを入れる
                    strBuilder.Append(PLAYER_ANIM_BASE);                   // PlayerのBase名
                    strBuilder.Append(PLAYER_ANIM_CAMERA_BASE);            // カメラ用のBase名
                    strBuilder.Append(animationName);                      // アニメーションデータのモーション名
                    return new ResourceInfo(strBuilder.ToString());
                }

                //! コーチ顔テクスチャ
                public static ResourceInfo TexCoachFace(int headNo)
                {
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(COACH_TEX_PATH);                      // テクスチャパスを入れる
                    strBuilder.Append(COACH_TEX_BASE_HEAD);                 // 顔パスを入れる
                    // headNo 7 gives "Coach/texture/he_coa_007", matching CoachHead's head_coa_007
                    // numbering.
                    strBuilder.AppendFormat("{0:000}", headNo);             // 顔IDを3桁入れる

                    return new ResourceInfo(strBuilder.ToString());
                }
                //! コーチスキンテクスチャ
                public static ResourceInfo TexCoachSkin(int headNo)
                {
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(COACH_TEX_PATH);                      // テクスチャパスを入れる
                    strBuilder.Append(COACH_TEX_BASE_SKIN);                 // スキンパスを入れる
                    // The skin texture is keyed by headNo, the same number as the face, so headNo
                    // 7 gives sk_coa_007 next to he_coa_007.
                    strBuilder.AppendFormat("{0:000}", headNo);             // 顔IDを3桁入れる

                    return new ResourceInfo(strBuilder.ToString());
                }

                //! コーチユニフォームテクスチャ
                public static ResourceInfo TexCoachUniform(
                        CharaLoadDataCoach.BodyType bodyType, 
                        int kind = 1, 
                        int bodyTexId = 0
                )
                {
                    strBuilder.Length = 0;                                  // 初期化

                    // The path is uni_coa_, then the body type word, an underscore and kind in
                    // three digits, then an underscore and bodyTexId in three digits only when
                    // bodyTexId is above zero. Body type 1 with defaults gives
                    // "Coach/texture/uni_coa_shirt_001", and bodyTexId 2 makes it
                    // uni_coa_shirt_001_002.
                    strBuilder.Append(COACH_TEX_PATH);                      // テクスチャパスを入れる
                    strBuilder.Append(COACH_TEX_BASE_UNI);                  // ユニフォームパスを入れる
                    strBuilder.Append(COACH_BODY_BASE_LIST[(int)bodyType]);
                    strBuilder.Append("_");
                    strBuilder.AppendFormat("{0:000}", kind);
                    // The default of zero, and any negative value, leaves the last suffix off.
                    if (0 < bodyTexId)
                    {
                        strBuilder.Append("_");
                        strBuilder.AppendFormat("{0:000}", bodyTexId);
                    }

                    return new ResourceInfo(strBuilder.ToString());
                }


                //! 審判顔テクスチャ
                public static ResourceInfo TexRefereeFace(int headNo)
                {
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(REFEREE_TEX_PATH);                    // テクスチャパスを入れる
                    strBuilder.Append(REFEREE_TEX_BASE_HEAD);               // 顔パスを入れる
                    // headNo 7 gives "Referee/texture/he_ref_007".
                    strBuilder.AppendFormat("{0:000}", headNo);             // 顔IDを3桁入れる

                    return new ResourceInfo(strBuilder.ToString());
                }

                //! 審判スキンテクスチャ
                public static ResourceInfo TexRefereeSkin(int headNo)
                {
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(REFEREE_TEX_PATH);                    // テクスチャパスを入れる
                    strBuilder.Append(REFEREE_TEX_BASE_SKIN);               // スキンパスを入れる
                    // Keyed by headNo like the face: headNo 7 gives "Referee/texture/sk_ref_007".
                    strBuilder.AppendFormat("{0:000}", headNo);             // 顔IDを3桁入れる

                    return new ResourceInfo(strBuilder.ToString());
                }

                //! 審判ユニフォームテクスチャ
                public static ResourceInfo TexRefereeUniform(int colorType, CharaLoadDataReferee.BodyType bodyType)
                {
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(REFEREE_TEX_PATH);                    // テクスチャパスを入れる
                    strBuilder.Append(REFEREE_TEX_BASE_UNI);                // ユニフォームパスを入れる
                    // A colorType below 10 picks a word from REFEREE_UNI_COLOR_LIST, which has
                    // entries only for 0 to 4; index 0 adds an empty word. Values of 10 and up are
                    // written as numbers. For example, 2 gives "yellow" and 15 gives "15".
                    if (colorType < 10)
                    {
                        strBuilder.Append(REFEREE_UNI_COLOR_LIST[colorType]);
                    }
                    else
                    {
                        strBuilder.Append(colorType.ToString("D2"));
                    }
                    strBuilder.Append("_");
                    // Worked examples: colorType 3 with body type 2 gives
                    // "Referee/texture/uni_ref_red_long"; colorType 12 with body type 1 gives
                    // "Referee/texture/uni_ref_12_short".
                    strBuilder.Append(REFEREE_BODY_TYPE_LIST[(int)bodyType]);

                    return new ResourceInfo(strBuilder.ToString());
                }

                //! 審判カフテクスチャ
                public static ResourceInfo TexRefereeCaf(int kind = 1)
                {
                    strBuilder.Length = 0;                                  // 初期化
                    strBuilder.Append(REFEREE_TEX_PATH);                    // テクスチャパスを入れる
                    strBuilder.Append(REFEREE_TEX_BASE_CAF);
                    // kind defaults to 1 and pads to three digits: "Referee/texture/caf_001"; kind
                    // 12 gives caf_012.
                    strBuilder.AppendFormat("{0:000}", kind);

                    return new ResourceInfo(strBuilder.ToString());
                }

                //! 審判ホイッスルテクスチャ
                public static ResourceInfo TexRefereeWhi(int kind = 1)
                {
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(REFEREE_TEX_PATH);                    // テクスチャパスを入れる
                    strBuilder.Append(REFEREE_TEX_BASE_WHI);
                    // Same pattern as TexRefereeCaf: the default gives "Referee/texture/whi_001".
                    strBuilder.AppendFormat("{0:000}", kind);

                    return new ResourceInfo(strBuilder.ToString());
                }


                //! マスコット身体テクスチャ
                public static ResourceInfo TexMascot(int bodyNo)
                {
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(MASCOT_TEX_PATH);                     // テクスチャパスを入れる
                    strBuilder.Append(MASCOT_TEX_BASE_BODY);                // 体パスを入れる
                    // bodyNo 5 gives "Mascot/texture/tex_mas_005", the same number the Mascot
                    // model path uses.
                    strBuilder.AppendFormat("{0:000}", bodyNo);             // 体を3桁入れる

                    return new ResourceInfo(strBuilder.ToString());
                }

                //! チアリーダーテクスチャ
                public static ResourceInfo TexCheerLeader(int teamNo, int cheerNo, int uniformShapeNo)
                {
                    strBuilder.Length = 0;                                  // 初期化

                    strBuilder.Append(CHEERLEADER_TEX_PATH);                // テクスチャパスを入れる
                    strBuilder.Append(CHEERLEADER_TEX_BASE_BODY);           // 体パスを入れる
                    // The name takes the arguments in a different order from the parameter list:
                    // cheerNo, then uniformShapeNo, then teamNo. teamNo 4, cheerNo 2 and
                    // uniformShapeNo 1 give "Cheer/texture/tex_che_002_01_004", whose first parts
                    // match CheerLeader's all_che_002_01.
                    strBuilder.AppendFormat("{0:000}_{1:00}_{2:000}", cheerNo, uniformShapeNo, teamNo);

                    return new ResourceInfo(strBuilder.ToString());
                }
            }

            //! タウン
            public static class Town
            {
                public static ResourceInfo Construction(int w, int h)
                {
                    // w and h are joined into text such as "2x3" before formatting, and a string
                    // argument ignores the {0:0} format. So 2 and 3 give
                    // "Town/town/construction/construction_2x3/construction_2x3"; no padding is
                    // added, and 10 by 4 gives construction_10x4.
                    return new ResourceInfo(string.Format("Town/town/construction/construction_{0:0}/construction_{0:0}", (w + "x" + h)));
                }

                public static ResourceInfo Complete(int w, int h)
                {
                    // The same size text as Construction, placed after complete_00_: 2 by 3 gives
                    // "Town/town/construction/complete_00_2x3/complete_00_2x3".
                    return new ResourceInfo(string.Format("Town/town/construction/complete_00_{0:0}/complete_00_{0:0}", (w + "x" + h)));
                }

                public static ResourceInfo TownLand(int level)
                {
                    // level pads to two digits in both the folder and the file: 5 gives
                    // "Town/tlnd/land_05/land_05".
                    return new ResourceInfo(string.Format("Town/tlnd/land_{0:00}/land_{0:00}", level));
                }

                public static ResourceInfo BgLong(int no0, int no1)
                {
                    // Both numbers pad to two digits and there is no repeated folder: 1 and 2 give
                    // "Town/tbglong/tbglong_01_02".
                    return new ResourceInfo(string.Format("Town/tbglong/tbglong_{0:00}_{1:00}", no0, no1));
                }

                public static ResourceInfo ClubHouseTexLarge(int typeNo, int teamNo, int kind)
                {
                    // typeNo names only the folder, and teamNo and kind name the file, each padded
                    // to two digits: 1, 12 and 3 give
                    // "Town/town/clubhouse_tex/tklarge_01/tklarge_12_03".
                    return new ResourceInfo(string.Format("Town/town/clubhouse_tex/tklarge_{0:00}/tklarge_{1:00}_{2:00}", typeNo, teamNo, kind));
                }

                public static ResourceInfo ClubHouseTexSmall(int typeNo, int teamNo, int kind)
                {
                    // Same layout as ClubHouseTexLarge with tksmall: 1, 12 and 3 give
                    // "Town/town/clubhouse_tex/tksmall_01/tksmall_12_03".
                    return new ResourceInfo(string.Format("Town/town/clubhouse_tex/tksmall_{0:00}/tksmall_{1:00}_{2:00}", typeNo, teamNo, kind));
                }

                public static ResourceInfo ClubHouseFlag(int teamNo, int level)
                {
                    // teamNo 12 and level 2 give "Town/town/clubhouse_tex/tflag/tflag_12_02", all
                    // in one tflag folder.
                    return new ResourceInfo(string.Format("Town/town/clubhouse_tex/tflag/tflag_{0:00}_{1:00}", teamNo, level));
                }


                public static ResourceInfo BuildingIcon(string buidingName)
                {
                    // The icon name is used as given directly under Town/tobjicon/, with no folder
                    // of its own, unlike Building.
                    return new ResourceInfo("Town/tobjicon/"+buidingName);
                }
                public static ResourceInfo Building(string modelName)
                {
                    // modelName names both the folder and the file: "house" gives
                    // "Town/tobj/house/house". A null modelName concatenates as empty and gives
                    // "Town/tobj//".
                    return new ResourceInfo("Town/tobj/"+modelName+"/"+modelName);
                }
            }

            //! ルーレット
            public static class Roulette
            {
                public static ResourceInfo Camera()
                {
                    // Lower-case roulette/ root, separate from the UI/Dialog/Roulette folder that
                    // UI.Roulette uses.
                    return new ResourceInfo("roulette/camera");
                }
            }

        }
    }
}
