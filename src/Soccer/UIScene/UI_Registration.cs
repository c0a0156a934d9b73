/*
 * Runs new-user registration as one screen controller. Opening it fetches registration master data
 * in a single request, turns it into J1, J2 and combined club lists plus home data, loads the
 * tutorial resources and then shows a greeting dialog. The steps run name input, club select, club
 * players and then club detail, and each dialog is opened from the previous dialog's callback or
 * from the public methods. Tutorial narration overlays appear once per screen, guarded by flags,
 * and they pass one navi model between them through mNaviObjBuf. The final submit creates the
 * user, records tutorial progress, releases the navi camera's render texture and changes scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Soccer.Common;
using Soccer.UI.Tutorial;
using Soccer.UI.Dialog;

namespace Soccer.UIScene
{
	public class UI_Registration : UIController, UI_RegistrationInterface
	{
		[SerializeField]
		private UI_RegistrationHeader mRegistrationHeader;
		[SerializeField]
		private Image mBg2D;

		private UI_InputGMNameDialog mInputGMNameDialog;
		private UI_RegistGreetingDialog mGreetingDialog;
		private UI_ClubSelectDialog mClubSelectDialog;
		private UI_ClubPlayersDialog mClubPlayersDialog;
		private UI_ClubDetailDialog mClubDetailDialog;

		private Action mNextMethod;

		/// <summary>
		/// Club lists built once in SetData: teams with Type 1, Type 2, and both types together in
		/// master order; the selection dialogs read them from then on.
		/// </summary>
		private List<ClubData> mJ1ClubDataList;
		private List<ClubData> mJ2ClubDataList;
		private List<ClubData> mAllClubDataList;
		private ClubData mSelectedClubData;
		private List<HomeData> mHomeDatas;
		private int mSelectedClubId;
		private int mSelectedPlayersId;
		private string mSelectedPlayersClubName;
		/// <summary>
		/// Flags that keep each narration overlay (players screen, detail screen, first J2 pick) to
		/// one showing per instance of this screen.
		/// </summary>
		private bool mIsShowClubPlayersNavi;
		private bool mIsShowClubDetailNavi;
		private bool mIsShowFirstJ2;
		private string mUserName;

		private Vector2 mNaviPosition;

		/// <summary>
		/// Master data for the whole flow; the list builders and the players and detail dialogs
		/// read it, so it must be set before any of them run.
		/// </summary>
		private AjaxTutorialController.RegisterTop.Model.Param masterModels;


		[SerializeField]
		private GameObject BgModel_prefab;
		private GameObject m_BgModelGo;

		//naviモデル関連
		private GameObject mNaviObjBuf;
		/// <summary>
		/// Tutorial resources (navi id, message list, fade colour); SetMessage and
		/// SetMessageBackable index into it, so they only work after the asset load in Open.
		/// </summary>
		private TutorialSO mTutoAllRes;



		protected override void Awake()
		{
			base.Awake();

			mIsShowClubPlayersNavi = false;
			mIsShowClubDetailNavi = false;
			mIsShowFirstJ2 = false;

			// Worked example: with a reference resolution height of 1334, the position is (0,
			// -(1334 - 200)) = (0, -1134).
			mNaviPosition = new Vector2(0, -(GetComponent<CanvasScaler>().referenceResolution.y - 200));

			// The background model lives outside this canvas and is destroyed in Close.
			m_BgModelGo = Instantiate(BgModel_prefab);
		}

		/// <summary>
		/// 画面を開く.
		/// </summary>
		/// <param name="onComplete">On complete.</param>
		public override void Open(Action<bool> onComplete)
		{
			UIManager.I.SetDisplayFooter(false);
			UIManager.I.SetDisplayHeader(false);
			UIManager.I.SetDisplayScreenTap(true);



			mRegistrationHeader.SetShow(false);
			// The success callback parses the data and then starts the asset load, so
			// onComplete(true) runs only after both the request and the load have finished.
			AjaxTutorialController.RegisterTop.Action(
				2015,
				(model =>
					{
						SetData(model);

						//チュート専用リソースデータの読み込み
						AssetBundleManager.I.LoadAsset(
							AssetBundleManager.Tutorial.Tuto.Registration(),
							System.IO.Path.GetFileName(AssetBundleManager.Tutorial.Tuto.Registration()),
							asset => {
								mTutoAllRes = (TutorialSO)asset;

								mGreetingDialog = UIManager.I.CreateDialog<UI_RegistGreetingDialog>(
									ResourceInfo.UI.RegistrationDialog.CreateRegistGreetingDialog(),
									true
								);
								// The navi character id comes from the loaded tutorial resource,
								// which is why the greeting dialog is created inside the load
								// callback.
								mGreetingDialog.SetCallCharacter(mTutoAllRes.naviChrId);
								mGreetingDialog.SetParent (this);
								mGreetingDialog.Open();

								onComplete(true);

							},"asset");

					}),
				null,
				null
			);
		}


		//ストーリー
		public UI_TutorialOverlapDescription SetMessage(int start_id, int end_id, int navi_id =4, UnityEngine.Events.UnityAction callback = null)
		{
			// Builds an overlay from messages start_id up to end_id, excluding end_id
			// (SetMessage(4,7) uses 4, 5 and 6). In each message, <br> becomes CRLF and <pname>
			// becomes the validated user name. The caller must call Open.
			UI_TutorialOverlapDescription tutorialmsg = UIManager.I.CreateDialog<UI_TutorialOverlapDescription>(ResourceInfo.UI.TutorialDialog.CreateTutorialOverlapDescriptionNoBackable(), true);

			//ユーザ名セット
			List<TutorialMessage> msg_lists = new List<TutorialMessage>();
			for (int i = start_id; i < end_id; i++) {

				TutorialMessage tm_temp = new TutorialMessage(mTutoAllRes.messageList[i]);
				tm_temp.message = tm_temp.message.Replace("<br>", "\r\n").Replace("<pname>",mUserName);
				msg_lists.Add(tm_temp);

			}
			tutorialmsg.SetNaviChar (navi_id);
			tutorialmsg.SetData (msg_lists, mTutoAllRes.fadeColor,callback);
			return tutorialmsg;

		}

		//バックボタン付きのストーリー
		public UI_TutorialOverlapDescription SetMessageBackable(int start_id, int end_id, int navi_id =4, UnityEngine.Events.UnityAction callback = null)
		{
			// Same as SetMessage except that it uses the overlay resource with a back control; all
			// the narration in this flow uses this variant.
			UI_TutorialOverlapDescription tutorialmsg = UIManager.I.CreateDialog<UI_TutorialOverlapDescription>(ResourceInfo.UI.TutorialDialog.CreateTutorialOverlapDescription(), true);

			//ユーザ名セット
			List<TutorialMessage> msg_lists = new List<TutorialMessage>();
			for (int i = start_id; i < end_id; i++) {
				
				TutorialMessage tm_temp = new TutorialMessage(mTutoAllRes.messageList[i]);
				tm_temp.message = tm_temp.message.Replace("<br>", "\r\n").Replace("<pname>",mUserName);
				msg_lists.Add(tm_temp);
				
			}
			tutorialmsg.SetNaviChar (navi_id);
			tutorialmsg.SetData (msg_lists, mTutoAllRes.fadeColor,callback);
			return tutorialmsg;
			
		}

		/// <summary>
		/// 画面を閉じる
		/// </summary>
		public override void Close() {

			// Both owned objects are destroyed and their fields cleared before the base close, so
			// a second Close does not destroy them again.
			if (m_BgModelGo != null) //背景特殊モデル系
			{
				Destroy(m_BgModelGo);
			}	
			m_BgModelGo = null;
			
			if (mNaviObjBuf != null) //ナビ
			{
				Destroy(mNaviObjBuf);
			}	
			mNaviObjBuf = null;

			base.Close();
		}

		//オーバーレイのダイアログを1つ表示する
		void ShowSingleButtonDialog(string message)
		{
			UIManager.I.UIDialog.Show(message, null,null);
		}


		/// <summary>
		/// 時間なのでまとめてパース
		/// </summary>
		/// <param name="model">Model.</param>
		void SetData(AjaxTutorialController.RegisterTop.Model.Param model) {

			// masterModels is assigned first because the CreateClubDataList methods read it rather
			// than taking the model as an argument.
			masterModels = model;
			mJ1ClubDataList = CreateClubDataList(1);
			mJ2ClubDataList = CreateClubDataList(2);
			mAllClubDataList = CreateClubDataListAll();
			mHomeDatas = new List<HomeData>();
			foreach(var home in model.homes) {
				mHomeDatas.Add(new HomeData(home));
			}
		}

		/// <summary>
		/// For each team of the given type, the home is found by TeamId and the default deck by
		/// team id. Three pickup players are added only when IsCardSetting is 1; otherwise
		/// playerList is empty.
		/// </summary>
		List<ClubData> CreateClubDataList(int teamType) {

			List<ClubData> datas = new List<ClubData>();
			
			var teams = masterModels.teams;
			var revisedTeams = teams.FindAll(m => m.Type == teamType);
			
			foreach (var team in revisedTeams) {
				
				var revisedHome = masterModels.homes.Find(m => m.TeamId == team.Id);
				var teamDefaultDeck = masterModels.teamDefaultDecks[team.Id];

				List<PlayerListData> playerListDatas = new List<PlayerListData>();

				if (teamDefaultDeck.IsCardSetting == 1) {
					playerListDatas.Add(CreatePlayerListData(teamDefaultDeck.PickupCardId1));
					playerListDatas.Add(CreatePlayerListData(teamDefaultDeck.PickupCardId2));
					playerListDatas.Add(CreatePlayerListData(teamDefaultDeck.PickupCardId3));
				}
				
				datas.Add(new ClubData()
				{
					clubId = team.Id,
					clubName = team.Name,
					homeId = revisedHome.Id,
					homeName = revisedHome.Name,
					playerList = playerListDatas,
					description = teamDefaultDeck.Description
				});
			}

			return datas;
		}

		/// <summary>
		/// Does the same work as CreateClubDataList for types 1 and 2 together. Clubs keep the
		/// order of the teams list, so J1 and J2 clubs are not grouped.
		/// </summary>
		List<ClubData> CreateClubDataListAll() {
			
			List<ClubData> datas = new List<ClubData>();
			var teams = masterModels.teams;
			//J1,J2を結合させる
			var revisedTeams = teams.FindAll(m => m.Type == 1 || m.Type == 2);
			
			foreach (var team in revisedTeams) {
				var revisedHome = masterModels.homes.Find(m => m.TeamId == team.Id);
				var teamDefaultDeck = masterModels.teamDefaultDecks[team.Id];
				
				List<PlayerListData> playerListDatas = new List<PlayerListData>();
				if (teamDefaultDeck.IsCardSetting == 1) {
					playerListDatas.Add(CreatePlayerListData(teamDefaultDeck.PickupCardId1));
					playerListDatas.Add(CreatePlayerListData(teamDefaultDeck.PickupCardId2));
					playerListDatas.Add(CreatePlayerListData(teamDefaultDeck.PickupCardId3));
				}

				datas.Add(new ClubData()
				          {
					clubId = team.Id,
					clubName = team.Name,
					homeId = revisedHome.Id,
					homeName = revisedHome.Name,
					playerList = playerListDatas,
					description = teamDefaultDeck.Description
				});
			}
			
			return datas;
		}

		/// <summary>
		/// Two-step lookup: the card by id, then the person by that card's PersonId.
		/// </summary>
		PlayerListData CreatePlayerListData(int cardId) {
			var revisedCardModel = masterModels.cards.GetValueOrNull(cardId);
			var revisedPersonModel = masterModels.persons.GetValueOrNull(revisedCardModel.PersonId);
			
			return new PlayerListData(revisedCardModel, revisedPersonModel);
		}

		public void CreateInputGMNameDialog()
		{
			mRegistrationHeader.SetLabel(TextManager.I.Translate(Lang.REGIST_TITLELABEL_REGISTUSERNAME));
			mRegistrationHeader.SetShow(true);

			mInputGMNameDialog = UIManager.I.CreateDialog<UI_InputGMNameDialog>(
				ResourceInfo.UI.RegistrationDialog.CreateInputGMNameDialog(),
				true
			);
			mInputGMNameDialog.okCallback = OnInputGMNameDialogOKCallback;
			mInputGMNameDialog.Open();
		}

		void OnInputGMNameDialogOKCallback(string input_name, bool is_check)
		{
			// The checks run in order: an empty name, a 1-character name, a name over 8
			// characters, then the unchecked terms box. For example, "ab" passes the length checks
			// and a 9-character name is refused. Only the server check runs after that.
			if (input_name.Length <= 0) {
				UIManager.I.UIDialog.Show(TextManager.I.Translate(Lang.REGIST_NAME_LENGTH_ZERO), null,null);
			}else if (input_name.Length < 2) {
				UIManager.I.UIDialog.Show(TextManager.I.Translate(Lang.REGIST_NAME_LENGTH_LOW), null,null);
			}else if (input_name.Length > 8) {
				UIManager.I.UIDialog.Show(TextManager.I.Translate(Lang.REGIST_NAME_LENGTH_OVER), null,null);
			}else if (!is_check) {
				UIManager.I.UIDialog.Show(TextManager.I.Translate(Lang.REGIST_NAME_NEED_CHECK_KIYAKU), null,null);
			}else{
				AjaxUserController.UsernameValidate.Action(
					input_name,
					ret =>
					{
						// The name stored for later messages and for account creation is the one
						// the server returns, not the raw input. On error nothing runs here, so
						// the name dialog stays open.
						mUserName = ret.userName;

						mInputGMNameDialog.Close();
						mRegistrationHeader.SetShow(false);
						mGreetingDialog.ReOpen();

					},
					err =>
					{
						
					},
					model => { });
			}
		}

		/// <summary>
		/// is_first plays narration messages 4–6; the back paths pass false, so it plays only once.
		/// The J2 hook is attached only until its narration has been shown.
		/// </summary>
		public void CreateClubSelectDialog(bool is_first)
		{
			mRegistrationHeader.SetLabel(TextManager.I.Translate(Lang.REGIST_TITLELABEL_SELECTCLUBTYPE));
			mRegistrationHeader.SetShow(true);

			mClubSelectDialog = UIManager.I.CreateDialog<UI_ClubSelectDialog>(
				ResourceInfo.UI.RegistrationDialog.CreateClubSelectDialog(),
				true
			);
			mClubSelectDialog.onSelectClub = OnClubSelectCallback;
			if (!mIsShowFirstJ2) {
				mClubSelectDialog.onFirstSelectJ2 = OnClubSelectFirstSelectJ2Callback;
			}

			if (is_first) {
				//コメントのみのストーリーを再生
				UI_TutorialOverlapDescription tutorialmsg = SetMessageBackable(4,7);

				tutorialmsg.SetNaviModel(mNaviObjBuf);

				tutorialmsg.Open();

				// The overlay's navi model is read back into mNaviObjBuf so that later overlays
				// reuse it; the other overlay sites only pass the model in.
				mNaviObjBuf = tutorialmsg.GetNaviModel();
				tutorialmsg.NullNaviModel();

			}

			mClubSelectDialog.Init(mJ1ClubDataList, mJ2ClubDataList);
			mClubSelectDialog.Open();
		}

		void OnClubSelectCallback(int club_id)
		{
			// The id is stored before CreateClubPlayersDialog, which looks the club up by
			// mSelectedClubId. The 2D background stays hidden until back or submit turns it on
			// again.
			mSelectedClubId = club_id;
			mClubSelectDialog.Close();
			CreateClubPlayersDialog();
			mBg2D.enabled = false;
		}

		void OnClubPlayersCallback(int players_id, string players_clubname)
		{
			mSelectedPlayersId = players_id;
			mSelectedPlayersClubName = players_clubname;
			// The persons and cards are taken from the players dialog before it is closed and
			// passed on to the detail dialog.
			var persons = mClubPlayersDialog.mPersonsForTeam;
			var cards = mClubPlayersDialog.mCardsForTeam;
			mClubPlayersDialog.Close();
			mBg2D.enabled = true;
			CreateClubDetailDialog(persons, cards);
		}

		void OnClubSelectFirstSelectJ2Callback()
		{
			// The flag is set before the overlay opens, and CreateClubSelectDialog checks it so
			// the J2 narration is not attached again on later visits.
			mIsShowFirstJ2 = true;
			//コメントのみのストーリーを再生
			UI_TutorialOverlapDescription tutorialmsg = SetMessageBackable(13,14);

			tutorialmsg.SetNaviModel(mNaviObjBuf);

			tutorialmsg.Open();

			tutorialmsg.NullNaviModel();
		}

		void CreateClubPlayersDialog()
		{
			mRegistrationHeader.SetLabel(TextManager.I.Translate(Lang.REGIST_TITLELABEL_SELECTPLAYERS));
			mRegistrationHeader.SetShow(true);

			// Searches J1 first and then J2, so a club id found in neither leaves
			// mSelectedClubData null.
			mSelectedClubData = mJ1ClubDataList.Find(x => x.clubId == mSelectedClubId);
			if (mSelectedClubData == null) {
				mSelectedClubData = mJ2ClubDataList.Find(x => x.clubId == mSelectedClubId);
			}

			mClubPlayersDialog = UIManager.I.CreateDialog<UI_ClubPlayersDialog>(
				ResourceInfo.UI.RegistrationDialog.CreateClubPlayersDialog(),
				true
			);
			// mPersons is assigned before Init so that Init can use it.
			mClubPlayersDialog.mPersons = masterModels.persons;
			mClubPlayersDialog.Init(mSelectedClubData, mAllClubDataList);
			mClubPlayersDialog.onBack = () =>
			{
				mClubPlayersDialog.Close();
				CreateClubSelectDialog(false);
				mBg2D.enabled = true;
			};
			mClubPlayersDialog.onSubmit = OnClubPlayersCallback;
			mClubPlayersDialog.onFinishStartUp = () =>
			{
				// Message 7 plays the first time the players dialog finishes starting up.
				if (!mIsShowClubPlayersNavi) {
					mIsShowClubPlayersNavi = true;
					//コメントのみのストーリーを再生
					UI_TutorialOverlapDescription tutorialmsg = SetMessageBackable(7,8);

					tutorialmsg.SetNaviModel(mNaviObjBuf);

					tutorialmsg.Open();

					tutorialmsg.NullNaviModel();
				}
			};
			mClubPlayersDialog.Open();
		}

		void CreateClubDetailDialog(Dictionary<int, PersonCustomModel.Param> persons, List<CardModel.Param> cards)
		{
			mRegistrationHeader.SetLabel(TextManager.I.Translate(Lang.REGIST_TITLELABEL_REGISTCLUB));
			mRegistrationHeader.SetShow(true);
			mSelectedClubData = mJ1ClubDataList.Find(x => x.clubId == mSelectedClubId);
			if (mSelectedClubData == null) {
				mSelectedClubData = mJ2ClubDataList.Find(x => x.clubId == mSelectedClubId);
			}

			mClubDetailDialog = UIManager.I.CreateDialog<UI_ClubDetailDialog>(
				ResourceInfo.UI.RegistrationDialog.CreateClubDetailDialog(),
				true
			);
			// The detail dialog receives the full master model as well as the selected club, the
			// players' club name, the homes, and the persons and cards.
			mClubDetailDialog.Init(mSelectedClubData, mSelectedPlayersClubName, mHomeDatas, persons, cards, masterModels);
			mClubDetailDialog.onBack = () =>
			{
				mClubDetailDialog.Close();
				CreateClubSelectDialog(false);
			};
			mClubDetailDialog.onSubmit = OnClubDetailSubmitCallback;
			mClubDetailDialog.onFinishStartUp = () =>
			{
				if (!mIsShowClubDetailNavi) {
					mIsShowClubDetailNavi = true;
					// Messages 8–11 play the first time the detail dialog starts up.
					UI_TutorialOverlapDescription tutorialmsg = SetMessageBackable(8,12);

					tutorialmsg.SetNaviModel(mNaviObjBuf);

					tutorialmsg.Open();

					tutorialmsg.NullNaviModel();

				}
			};
			mClubDetailDialog.Open();
		}

		void OnClubDetailSubmitCallback(int home_id, string club_name)
		{
			// The lock stops repeated submits from sending more create requests. Only the error
			// path releases it, so after success the dialog stays locked until it closes.
			if (mClubDetailDialog.HttpRequestLock) {
				return;
			}
			mClubDetailDialog.HttpRequestLock = true;

			AjaxUserController.Create.Action(
				2015,
				club_name,
				mUserName,
				mSelectedClubId,
				mSelectedPlayersId,
				home_id,
				(result =>
					{
						NetworkNative.CreateRegistrationId();
						// The id is sent on only when the returned user id is positive.
						if(result.user.Id > 0)
						{
							Native.SendIdfaOrAdidWithUid(result.user.Id.ToString());
						}

					// Tutorial progress is set to 1 before the completion message appears.
					TutorialProgress.SetProgress(1, res =>
						{
							Native.PublishInstallToFacebook();
							UIManager.I.UIDialog.Show("登録が完了しました！", 
							                          (()=>{
									// The navi camera's temporary render texture is released and
									// detached before the navi object is destroyed, so the texture
									// is returned and not left behind with the camera.
									Camera cam = mNaviObjBuf.GetComponentInChildren<Camera>();
									if(cam != null)
									{
										RenderTexture rt = cam.targetTexture;
										if (rt != null){
											RenderTexture.ReleaseTemporary(rt);
										}
										cam.targetTexture = null;
									}
									
									Destroy(mNaviObjBuf);
									mClubDetailDialog.Close();
									// Fades out over 0.12 and then switches to the OutGameTuto
									// scene.
									UIManager.I.UIFade.Out(
										() => {
											SceneManager.I.ChangeScene(SceneManager.Scene.OutGameTuto);
										},
										0.12f
										);
							}), null);
					});
				}),
				(error =>
					{
						// Shows the server message and releases the lock so the user can submit
						// again.
						UIManager.I.UIDialog.Show(error.message,(() => {}),null);
						mClubDetailDialog.HttpRequestLock = false;
					}),
				model => { }
			);
		}

		/// <summary>
		/// The detail dialog takes priority over the players dialog; it returns true when one of
		/// them handles the back press and false when neither has been created.
		/// </summary>
		public override bool OnBackButton()
		{
			if (mClubDetailDialog != null) {
				mClubDetailDialog.OnButtonBack();
				return (true);
			}else if (mClubPlayersDialog != null) {
				mClubPlayersDialog.OnButtonBack();
				return (true);
			} else {
				return (false);
			}
		}
	}

}
