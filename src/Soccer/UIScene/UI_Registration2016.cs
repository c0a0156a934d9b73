/*
 * Runs new-user registration as a chain of dialogs that share this controller's fields. Open
 * requests the register-top master data, and SetData turns it into club and home lists. Open then
 * loads the tutorial asset and shows the greeting dialog. The name dialog, club select, players
 * and club detail dialogs then hand over to each other through callbacks. Each step stores its
 * choice in a field (user name, club id, player id). The detail dialog's submit sends all of them
 * in one create-user request, then records tutorial progress and moves to the game tutorial scene.
 * SetData and the asset load must finish before any Create method or SetMessage runs, because
 * those read the lists, masterModels and mTutoAllRes.
 */
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Soccer.UI.Dialog;
using DG.Tweening;
using Soccer.UI.Tutorial;
using Soccer.Common;
using UnityEngine.Events;



namespace Soccer.UIScene
{
	public class UI_Registration2016:UIController, UI_RegistrationInterface
	{
		[SerializeField]
		private UI_RegistrationHeader
			mRegistrationHeader;
		
		[SerializeField]
		private Image
			mBg2D;
		
		private UI_InputGMNameDialog
			mInputGMNameDialog;
		
		private UI_RegistGreetingDialog
			mGreetingDialog;
		
		private UI_ClubSelectR2016Dialog
			mClubSelectDialog;
		
		private UI_ClubPlayersR2016Dialog
			mClubPlayersDialog;
		
		private UI_ClubDetailR2016Dialog
			mClubDetailDialog;
		
		private Action
			mNextMethod = null;
		
		//J1のクラブしか入っていない
		private List<ClubData>
			mJ1ClubDataList;
		//J2のクラブしか入っていない
		private List<ClubData>
			mJ2ClubDataList;
		
		/// <summary>
		/// Holds both type 1 and type 2 clubs from a single pass over the teams, so its order
		/// follows the master team list rather than grouping by type.
		/// </summary>
		private List<ClubData>
			mAllClubDataList;
		
		//クラブ選択で選んだクラブの情報
		private ClubData mSelectedClubData;
		
		/// <summary>
		/// Holds one entry per home in the register-top response and is passed whole to the club
		/// detail dialog.
		/// </summary>
		private List<HomeData>
			mHomeDatas;
		
		/// <summary>
		/// Set by the club select callback. Read to find the club's data and sent in the
		/// create-user request.
		/// </summary>
		private int
			mSelectedClubId;
		private int
			mSelectedPlayersId;
		/// <summary>
		/// Set the first time the players dialog finishes starting up, so its tutorial message is
		/// not shown again after going back and returning.
		/// </summary>
		private bool
			mIsShowClubPlayersNavi;
		/// <summary>
		/// Plays the same role for the club detail dialog's message.
		/// </summary>
		private bool
			mIsShowClubDetailNavi;
		/// <summary>
		/// Once true, later club select dialogs are built without the first-type-2 callback.
		/// </summary>
		private bool
			mIsShowFirstJ2;
		/// <summary>
		/// Holds the name returned by the server's validation, not the raw input. It replaces
		/// &lt;pname&gt; in tutorial messages and is sent on create.
		/// </summary>
		private string
			mUserName;
		
		private string
			mSelectedPlayersClubName;
		
		private Vector2
			mNaviPosition;
		
		/// <summary>
		/// Holds the register-top response, which is the source of teams, homes, default decks,
		/// cards and persons for every later lookup.
		/// </summary>
		private AjaxTutorialController.RegisterTop.Model.Param
			masterModels;
		
		/// <summary>
		/// Instantiated once in Awake; Close destroys the instance held in m_BgModelGo.
		/// </summary>
		[SerializeField]
		GameObject BgModel_prefab;
		//プレイヤーモデルスイッチ用
		GameObject m_BgModelGo = null;
		
		/// <summary>
		/// Destroyed in Close and after a successful registration. Before the second case, the
		/// temporary render texture of its camera is released.
		/// </summary>
		private GameObject
			mNaviObjBuf;
		
		/// <summary>
		/// Filled only after the asset load in Open, so SetMessage and SetMessageBackable cannot be
		/// used before that.
		/// </summary>
		private TutorialSO
			mTutoAllRes;
		
		protected override void Awake ()
		{
			base.Awake ();
			mIsShowClubPlayersNavi = false;
			mIsShowClubDetailNavi = false;
			mIsShowFirstJ2 = false;
			// Places the position 200 units below the top of the canvas reference height. For
			// example, a height of 1136 gives y = -936.
			mNaviPosition = new Vector2 (0, -(GetComponent<CanvasScaler> ().referenceResolution.y - 200));
			m_BgModelGo = GameObject.Instantiate(BgModel_prefab);
		}
		
		
		/// <summary>
		/// Hides the footer and header, then requests the year 2016 register-top data. SetData runs
		/// on the response, then the tutorial asset loads, then the greeting dialog opens.
		/// onComplete is called only inside the asset callback, so the scene reports ready only
		/// after both async steps succeed.
		/// </summary>
		public override void Open(Action<bool>
		                         onComplete)
		{
			
			
			
			Singleton<UIManager>.I.SetDisplayFooter (false);
			Singleton<UIManager>.I.SetDisplayHeader (false);
			Singleton<UIManager>.I.SetDisplayScreenTap (true);
			
			
			mRegistrationHeader.SetShow (false);
			
			AjaxTutorialController.RegisterTop.Action (2016, model => {
				SetData (model);
				Singleton<AssetBundleManager>.I.LoadAsset (AssetBundleManager.Tutorial.Tuto.Registration2016 (), Path.GetFileName (AssetBundleManager.Tutorial.Tuto.Registration2016 ()), asset => {
					
					
					
					
					mTutoAllRes = (TutorialSO)asset;
					
					mGreetingDialog = Singleton<UIManager>.I.CreateDialog<UI_RegistGreetingDialog> (ResourceInfo.UI.RegistrationDialog.CreateRegistGreetingDialog (), true);
					// The greeting dialog gets this controller as its parent, and the name
					// dialog's success path later calls ReOpen on this same instance.
					mGreetingDialog.SetCallCharacter (mTutoAllRes.naviChrId);
					mGreetingDialog.SetParent (this);
					mGreetingDialog.Open ();
					
					onComplete (true);
				}, "asset");
			}, null,null);
		}
		
		/// <summary>
		/// Builds a non-backable overlay from the messages in the range start_id up to but not
		/// including end_id. For example, (4, 7) uses entries 4, 5 and 6. Each entry has &lt;br&gt;
		/// turned into a CRLF line break and &lt;pname&gt; replaced by mUserName. The dialog is
		/// returned unopened, so the caller decides when to call Open.
		/// </summary>
		public UI_TutorialOverlapDescription SetMessage(int
		                                                start_id,
		                                                int
		                                                end_id,
		                                                int
		                                                navi_id = 4,
		                                                UnityAction
		                                                callback = null)
		{
			var desc = Singleton<UIManager>.I.CreateDialog<UI_TutorialOverlapDescription> (ResourceInfo.UI.TutorialDialog.CreateTutorialOverlapDescriptionNoBackable (), true);
			List<TutorialMessage>message_list = new List<TutorialMessage> ();
			for (
				int i = start_id; i < end_id; i++) {
				var m = new TutorialMessage (mTutoAllRes.messageList [i]);
				m.message = m.message.Replace("<br>","\r\n").Replace("<pname>",mUserName);
				message_list.Add (m);
			}
			
			desc.SetNaviChar (navi_id);
			desc.SetData (message_list,
			              mTutoAllRes.fadeColor,
			              callback);
			return desc;
		}
		/// <summary>
		/// Same as SetMessage, but built from the backable overlay prefab.
		/// </summary>
		public UI_TutorialOverlapDescription SetMessageBackable(int
		                                                        start_id,
		                                                        int
		                                                        end_id,
		                                                        int
		                                                        navi_id = 4,
		                                                        UnityAction
		                                                        callback = null)
		{
			var desc = Singleton<UIManager>.I.CreateDialog<UI_TutorialOverlapDescription> (ResourceInfo.UI.TutorialDialog.CreateTutorialOverlapDescription (), true);
			List<TutorialMessage>message_list = new List<TutorialMessage> ();
			for (
				int i = start_id; i < end_id; i++) {
				var m = new TutorialMessage (mTutoAllRes.messageList [i]);
				m.message = m.message.Replace("<br>","\r\n").Replace("<pname>",mUserName);
				message_list.Add (m);
			}
			
			desc.SetNaviChar (navi_id);
			desc.SetData (message_list,
			              mTutoAllRes.fadeColor,
			              callback);
			return desc;
		}
		
		public override void Close()
		{
			
			// Both fields are cleared after Destroy so that a second Close skips them.
			if (m_BgModelGo != null) {
				Destroy (m_BgModelGo);
			}
			m_BgModelGo = null;
			if (mNaviObjBuf != null) {
				Destroy(mNaviObjBuf);
			}
			mNaviObjBuf = null;
			base.Close ();
		}
		
		
		private void ShowSingleButtonDialog(string
		                                    message)
		{
			Singleton<UIManager>.I.UIDialog.Show(
				message);
		}
		
		
		/// <summary>
		/// masterModels must be assigned first, because CreateClubDataList and
		/// CreateClubDataListAll read it.
		/// </summary>
		private void SetData(AjaxTutorialController.RegisterTop.Model.Param
		                     model)
		{
			
			masterModels = model;
			
			mJ1ClubDataList = CreateClubDataList (1);
			mJ2ClubDataList = CreateClubDataList (2);
			mAllClubDataList = CreateClubDataListAll ();
			
			mHomeDatas = new List<HomeData> ();
			
			foreach (var townHome in model.homes) {
				mHomeDatas.Add (new HomeData (townHome));
			}
			
		}
		
		/// <summary>
		/// Keeps the teams whose Type equals teamType and builds a ClubData only for those with an
		/// entry in teamDefaultDecks; other teams are left out. If the deck's IsCardSetting is 1,
		/// the player list holds its three pickup cards; otherwise the list is empty. For example,
		/// type 1 teams 3 and 5 with a deck only for 3 give a one-club list.
		/// </summary>
		private List<ClubData> CreateClubDataList(int
		                                          teamType)
		{
			var clubDataList = new List<ClubData> ();
			
			List<TeamModel.Param>teams = masterModels.teams;
			
			List<TeamModel.Param>teamsByTeamType = teams.FindAll (m => m.Type == teamType);
			
			foreach (var team in teamsByTeamType) {
				// Takes the first home whose TeamId matches this team.
				var targetHome = masterModels.homes.Find(m => m.TeamId == team.Id);
				
				
				
				if (masterModels.teamDefaultDecks.ContainsKey (team.Id)) {
					var deckRecord = masterModels.teamDefaultDecks [team.Id];
					var listItems = new List<PlayerListData>();
					
					
					if (deckRecord.IsCardSetting == 1) {
						listItems.Add (CreatePlayerListData (deckRecord.PickupCardId1));
						listItems.Add (CreatePlayerListData (deckRecord.PickupCardId2));
						listItems.Add (CreatePlayerListData (deckRecord.PickupCardId3));
					}
					
					
					clubDataList.Add (new ClubData () {
						clubId = team.Id,
						clubName = team.Name,
						homeId = targetHome.Id,
						homeName = targetHome.Name,
						type = team.Type,
						playerList = listItems,
						description = deckRecord.Description
					});
				}
			}
			
			return clubDataList;
		}
		
		/// <summary>
		/// Same construction as CreateClubDataList, but accepts type 1 and type 2 teams together in
		/// one pass.
		/// </summary>
		private List<ClubData>CreateClubDataListAll()
		{
			var clubDataList = new List<ClubData> ();
			
			List<TeamModel.Param>teams = masterModels.teams;
			
			List<TeamModel.Param> teamsByTeamType = teams.FindAll (m => m.Type == 1 || m.Type == 2);
			
			foreach (var team in teamsByTeamType) {
				var targetHome = masterModels.homes.Find(m => m.TeamId == team.Id);
				
				
				if (masterModels.teamDefaultDecks.ContainsKey (team.Id)) {
					var deckRecord = masterModels.teamDefaultDecks [team.Id];
					var listItems = new List<PlayerListData>();
					
					
					if (deckRecord.IsCardSetting == 1) {
						listItems.Add (CreatePlayerListData (deckRecord.PickupCardId1));
						listItems.Add (CreatePlayerListData (deckRecord.PickupCardId2));
						listItems.Add (CreatePlayerListData (deckRecord.PickupCardId3));
					}
					
					
					clubDataList.Add (new ClubData () {
						clubId = team.Id,
						clubName = team.Name,
						homeId = targetHome.Id,
						homeName = targetHome.Name,
						type = team.Type,
						playerList = listItems,
						description = deckRecord.Description
					});
				}
			}
			
			
			
			return clubDataList;
		}
		
		/// <summary>
		/// Resolves the card by id, then the person by the card's PersonId, and wraps both in a
		/// PlayerListData.
		/// </summary>
		private PlayerListData CreatePlayerListData(int
		                                            cardId)
		{
			var card = masterModels.cards.GetValueOrNull (cardId);
			
			var person = masterModels.persons.GetValueOrNull (card.PersonId);
			
			return new PlayerListData(card, person);
		}
		
		/// <summary>
		/// Shows the header with the user-name label, then opens the name dialog with
		/// OnInputGMNameDialogOKCallback as its OK handler.
		/// </summary>
		public void CreateInputGMNameDialog()
		{
			mRegistrationHeader.SetLabel(
				Singleton<TextManager>.I.Translate(
					Soccer.Common.Lang.REGIST_TITLELABEL_REGISTUSERNAME));
			mRegistrationHeader.SetShow (true);
			
			mInputGMNameDialog = Singleton<UIManager>.I.CreateDialog<UI_InputGMNameDialog> (ResourceInfo.UI.RegistrationDialog.CreateInputGMNameDialog (), true);
			mInputGMNameDialog.okCallback = OnInputGMNameDialogOKCallback;
			mInputGMNameDialog.Open ();
		}
		private void OnInputGMNameDialogOKCallback(string
		                                           input_name,bool
		                                            is_check)
		{
			// The checks run in order: empty, shorter than 2, longer than 8, and terms box
			// unchecked. Only names of 2 to 8 characters with the box checked reach the server.
			// For example, "A" gets the too-short message. Each failure leaves the dialog open.
			if (input_name.Length <= 0) {
				//入力なし
				Singleton<UIManager> .I.UIDialog.Show (
					Singleton<TextManager>.I.Translate(
						Soccer.Common.Lang.REGIST_NAME_LENGTH_ZERO));
				
				
				return;
				
			}
			
			
			if (input_name.Length < 2) {//２文字より小さかったら
				//有り得ないケースだが、一隙漏れの為
				Singleton<UIManager> .I.UIDialog.Show (
					Singleton<TextManager>.I.Translate(
						Soccer.Common.Lang.REGIST_NAME_LENGTH_LOW));
				
				return;
			}
			if (input_name.Length > 8) {//８文字より大きかったら
				Singleton<UIManager> .I.UIDialog.Show (
					Singleton<TextManager>.I.Translate(
						Soccer.Common.Lang.REGIST_NAME_LENGTH_OVER));
				
				return;
			}
			
			if (!is_check) {
				Singleton<UIManager> .I.UIDialog.Show (
					Singleton<TextManager>.I.Translate(
						Soccer.Common.Lang.REGIST_NAME_NEED_CHECK_KIYAKU));
				
				return;
			}
			
			
			// On success, stores the server's version of the name, closes the name dialog and
			// reopens the greeting dialog. The error and model callbacks do nothing here.
			AjaxUserController.UsernameValidate.Action(input_name, ret => {
				mUserName = ret.userName;
				mInputGMNameDialog.Close ();
				mRegistrationHeader.SetShow (false);
				mGreetingDialog.ReOpen ();
			}, err => { }, model => { });
			
		}
		
		/// <summary>
		/// The is_first flag controls only the tutorial messages 4 to 6. The back handlers of the
		/// players and detail dialogs pass false so those messages are not shown again.
		/// </summary>
		public void CreateClubSelectDialog(bool
		                                   is_first)
		{
				
			mRegistrationHeader.SetLabel(
				Singleton<TextManager>.I.Translate(
					Soccer.Common.Lang.REGIST_TITLELABEL_SELECTCLUBTYPE));
			mRegistrationHeader.SetShow (true);
			
			
			mClubSelectDialog = Singleton<UIManager>.I.CreateDialog<UI_ClubSelectR2016Dialog> (ResourceInfo.UI.RegistrationDialog.CreateClubSelectR2016Dialog (), true);
			//クラブが選ばれたらコールバック
			mClubSelectDialog.onSelectClub = OnClubSelectCallback;
			if (!mIsShowFirstJ2) {
				mClubSelectDialog.onFirstSelectJ2 = OnClubSelectFirstSelectJ2Callback;
			}
			
			if (is_first) {
				//チュートリアルメッセージ表示
				var desc = SetMessageBackable (4, 7);
				desc.Open ();
			}
			
			
			// The select dialog receives the type 1 and type 2 lists separately.
			mClubSelectDialog.Init(mJ1ClubDataList, mJ2ClubDataList);
			mClubSelectDialog.Open ();
			
		}
		/// <summary>
		/// The 2D background is turned off while the players dialog is open. The players dialog's
		/// submit and back handlers turn it on again.
		/// </summary>
		private void OnClubSelectCallback(int
		                                  club_id)
		{
			mSelectedClubId = club_id;
			mClubSelectDialog.Close ();
			CreateClubPlayersDialog ();
			mBg2D.enabled = false;
		}
		/// <summary>
		/// Reads the dialog's persons and cards before closing it, then passes them on to the
		/// detail dialog.
		/// </summary>
		private void OnClubPlayersCallback(int players_id,string players_clubname)
		{
			mSelectedPlayersId = players_id;
			mSelectedPlayersClubName = players_clubname;
			
			var persons = mClubPlayersDialog.mPersonsForTeam;
			var cards = mClubPlayersDialog.mCardsForTeam;
			mClubPlayersDialog.Close ();
			mBg2D.enabled = true;
			CreateClubDetailDialog (persons, cards);
		}
		private void OnClubSelectFirstSelectJ2Callback()
		{
			mIsShowFirstJ2 = true;
		}
		private void CreateClubPlayersDialog()
		{
			
			mRegistrationHeader.SetLabel(
				Singleton<TextManager>.I.Translate(
					Soccer.Common.Lang.REGIST_TITLELABEL_SELECTPLAYERS));
			mRegistrationHeader.SetShow (true);
			
			// Searches the type 1 list first, then the type 2 list. The result stays null if the
			// id is in neither.
			mSelectedClubData = mJ1ClubDataList.Find(x => x.clubId == mSelectedClubId);
			if (mSelectedClubData == null) {
				mSelectedClubData = mJ2ClubDataList.Find(x => x.clubId == mSelectedClubId);
			}
			
			mClubPlayersDialog = Singleton<UIManager>.I.CreateDialog<UI_ClubPlayersR2016Dialog> (ResourceInfo.UI.RegistrationDialog.CreateClubPlayersR2016Dialog (), true);
			mClubPlayersDialog.mPersons = masterModels.persons;
			mClubPlayersDialog.Init(mSelectedClubData,mAllClubDataList);
			// Going back rebuilds the club select dialog without its first-time messages and turns
			// the background on again.
			mClubPlayersDialog.onBack = () => {
				mClubPlayersDialog.Close ();
				CreateClubSelectDialog (false);
				mBg2D.enabled = true;
			};
			mClubPlayersDialog.onSubmit = OnClubPlayersCallback;
			mClubPlayersDialog.onFinishStartUp = () => {
				if (!mIsShowClubPlayersNavi) {
					mIsShowClubPlayersNavi = true;
					// Shows message 7 only on the first start-up of a players dialog.
					var desc = SetMessageBackable (7, 8);
					desc.Open ();
				}
			};
			mClubPlayersDialog.Open ();
			
		}
		
		private void CreateClubDetailDialog(Dictionary<int,PersonCustomModel.Param>persons,List<CardModel.Param>cards)
		{
			
			mRegistrationHeader.SetLabel(
				Singleton<TextManager>.I.Translate(
					Soccer.Common.Lang.REGIST_TITLELABEL_REGISTCLUB));
			mRegistrationHeader.SetShow (true);
			
			mSelectedClubData = mJ1ClubDataList.Find(x => x.clubId == mSelectedClubId);
			if (mSelectedClubData == null) {
				mSelectedClubData = mJ2ClubDataList.Find(x => x.clubId == mSelectedClubId);
			}
			
			mClubDetailDialog = Singleton<UIManager>.I.CreateDialog<UI_ClubDetailR2016Dialog> (ResourceInfo.UI.RegistrationDialog.CreateClubDetailR2016Dialog (), true);
			// Passes every choice made so far, plus the home list and master data, into the detail
			// dialog.
			mClubDetailDialog.Init (mSelectedClubData, mSelectedPlayersClubName, mHomeDatas, mSelectedPlayersId,persons,cards,masterModels);
			// Going back from the detail dialog returns straight to club select, not to the
			// players dialog.
			mClubDetailDialog.onBack = () => {
				mClubDetailDialog.Close ();
				
				
				CreateClubSelectDialog (false);
				
			};
			mClubDetailDialog.onSubmit = OnClubDetailSubmitCallback;
			mClubDetailDialog.onFinishStartUp = () => {
				if (!mIsShowClubDetailNavi) {
					mIsShowClubDetailNavi = true;
					// Shows messages 8 to 10 only on the first start-up of a detail dialog.
					var desc = SetMessageBackable(8,11);
					desc.Open ();
				}
			};
			
			
			mClubDetailDialog.Open ();
		}
		
		/// <summary>
		/// HttpRequestLock blocks repeated submits while a create request is in flight. Only the
		/// error path clears it. On success it stays set until the dialog closes.
		/// </summary>
		private void OnClubDetailSubmitCallback(int
		                                        home_id,string clubname)
		{
			if (mClubDetailDialog.HttpRequestLock) {
				return;
			}
			mClubDetailDialog.HttpRequestLock = true;
			
			// Sends year 2016 with the club name, validated user name, chosen club, chosen player
			// and chosen home.
			AjaxUserController.Create.Action(2016,clubname, mUserName, 
				mSelectedClubId, mSelectedPlayersId, home_id, result =>
			                                 {
				NetworkNative.CreateRegistrationId();
				
				
				// Forwards the new user id only when it is positive.
				if( result.user.Id > 0 ) {
					Native.SendIdfaOrAdidWithUid( result.user.Id.ToString(), false );
				}
				
				
				// After the registration progress is recorded, a completion dialog is shown. Its
				// close callback tears down the navi object, closes the detail dialog, and fades
				// out into the game tutorial scene.
				TutorialProgress.SetProgress(TutorialProgress.Event.CHECK_REGIST_SUCCESS, res => {
					
					Native.PublishInstallToFacebook();
					
					Singleton<UIManager>.I.UIDialog.Show("登録が完了しました！", () => {
						if(mNaviObjBuf != null) {
							var cameraRef = mNaviObjBuf.GetComponentInChildren<Camera>();
							if(cameraRef != null) {
								// Clears the camera's target texture and releases it as a
								// temporary render texture before the object is destroyed.
								var renderTexture = cameraRef.targetTexture;
								if(renderTexture != null) {
									RenderTexture.ReleaseTemporary(renderTexture);
								}
								cameraRef.targetTexture = null;
							}
							Destroy(mNaviObjBuf);
						}
						mClubDetailDialog.Close ();
						Singleton<UIManager>.I.UIFade.Out (()=>{
																//ゲームチュートリアルへ
																						Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.OutGameTuto, false,false);
																						}, 0.12f, 0);
						
						
					});
					
					
				});
				
				
			},error => {
				Singleton<UIManager>.I.UIDialog.Show(error.message, () => {});
				// Clears the lock after showing the error, so the user can submit again.
				mClubDetailDialog.HttpRequestLock = false;
				
			},model => { });
			return;
			
		}
		
		/// <summary>
		/// Sends back presses to the detail dialog if one has been created, otherwise to the
		/// players dialog. Returns false when neither has been created.
		/// </summary>
		public override bool
		OnBackButton()
		{
			//backボタンをoverride
			
			
			if (mClubDetailDialog != null) {
				mClubDetailDialog.OnButtonBack ();
				return true;
			} else if (mClubPlayersDialog != null) {
				mClubPlayersDialog.OnButtonBack ();
				return true;
			}
			
			return false;
		}
	}
}
