/*
 * Runs a club-change flow that leads to a team-change request. Open fetches registration master
 * data, builds club lists in SetData, loads the tutorial asset and then shows a greeting dialog
 * that gets this controller as its parent. The flow then goes from a yes/no prompt, through club
 * selection, then player selection, then club details, and ends in a ChangeTeam request. Each step
 * closes its dialog and opens the next one. The steps share the selected club id, the selected
 * players id and name, and mIsChangeClub. SetData and the tutorial asset load must finish before
 * any step or SetMessage call runs.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.UI.Dialog;
using Soccer.UI.Tutorial;

namespace Soccer.UIScene
{
	public class UI_ClubChange2016 : UIController
	{

		[SerializeField]
		UI_RegistrationHeader mRegistrationHeader = null;
		[SerializeField]
		Image	mBg2D		= null;

		[SerializeField]
		GameObject BgModel_prefab;

		//クラブネーム
		[SerializeField] GameObject mClubName;
		[SerializeField] Text mClubNameText;

		//クラブ選択プルダウン
		[SerializeField] GameObject mClubType;
		[SerializeField] Image mClubTypeImage;

		/// <summary>
		/// Each step replaces its own reference when the dialog is recreated. OnBackButton checks
		/// the detail dialog first, then the players dialog.
		/// </summary>
		UI_ClubChange2016GreetingDialog mGreetingDialog;
		UI_ClubSelectCC2016Dialog mClubSelectCC2016Dialog;
		UI_ClubPlayersCC2016Dialog mClubPlayersCC2016Dialog;
		UI_ClubDetailCC2016Dialog mClubDetailCC2016Dialog;




		System.Action mNextMethod;

		//クラブデータリスト
		List<ClubData> mJ1ClubDataList;
		/// <summary>
		/// The J1 and J2 lists hold teams of type 1 and type 2, and only these go to the selection
		/// dialog. The all list also holds type 3 and teams that have no default deck, and it is
		/// used for lookups by id.
		/// </summary>
		List<ClubData> mJ2ClubDataList;
		List<ClubData> mAllClubDataList;

		ClubData mSelectedClubData = null;
		List<HomeData> mHomeDatas = null;


		/// <summary>
		/// Set false when the prompt's first callback runs (the user keeps the current team) and
		/// true when the second runs. It decides where the players screen's back button leads and
		/// which club name and home the detail screen starts with.
		/// </summary>
		bool mIsChangeClub;

		// プレイヤー登録情報
		int mSelectedClubId;
		int mSelectedPlayersId;
		string mSelectedPlayersClubName;

		// ナビを一度だけ表示するため.
		bool	mIsShowClubPlayersNavi	= false;
		bool	mIsShowClubDetailNavi	= false;
		
		//メッセージ用ユーザー名.
		string mUserName = null;

		private Vector2 mNaviPosition;

		AjaxTutorialController.RegisterTop.Model.Param masterModels;

		GameObject m_BgModelGo;
		GameObject mNaviObjBuf;
		int mHomeId;
		int mTeamId;
		string mUserClubName;
		/// <summary>
		/// Assigned only when the asset load in Open finishes; SetMessage and SetMessageBackable
		/// read it.
		/// </summary>
		TutorialSO m_TutoAllRes;

		protected override void Awake()
		{
			base.Awake();

			//Init
			mIsShowClubPlayersNavi	= false;
			mIsShowClubDetailNavi	= false;

			mClubType.SetActive(true);
			mClubName.SetActive(true);
			// A TeamId below 1 is clamped to 1, so a user with team 0 gets team 1's icon and
			// mTeamId of 1. The callback also keeps the user's current club name and home for the
			// detail screen.
			ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get((userModel) => {
				int teamId = userModel.TeamId;
				if (teamId < 1)
				{
					teamId = 1;
				}
				mTeamId = teamId;
				mClubTypeImage.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamNewGamePath(teamId));
				mClubNameText.text = userModel.Name;
				mUserName = userModel.UserName;
				mHomeId = userModel.HomeId;
				mUserClubName = userModel.Name;
            });
			mClubType.SetActive(false);
			mClubName.SetActive(false);

			// The y value is the canvas reference height minus 200, negated; for example, a
			// reference height of 1136 gives (0, -936).
			this.mNaviPosition = new Vector2(0, -(this.GetComponent<CanvasScaler>().referenceResolution.y - 200f));

			mSelectedPlayersId = 0;

			// Destroyed in Close, which is why the instance is kept in a field.
			m_BgModelGo = UnityEngine.Object.Instantiate(BgModel_prefab);
		}

		public override void Open(Action<bool> onComplete)
		{
			Singleton<UIManager>.I.SetDisplayFooter(false);
			Singleton<UIManager>.I.SetDisplayHeader(false);
			Singleton<UIManager>.I.SetDisplayScreenTap (true);
			mRegistrationHeader.SetShow(false);
			Singleton<UIManager>.I.ShowDisplayLoading(true);

			// The steps are nested. The data is stored first, then the tutorial asset loads, then
			// the greeting opens, and only after that does onComplete(true) report that opening is
			// done.
			AjaxTutorialController.RegisterTop.Action(2016, model => {

				// データをセットする
				this.SetData(model);

				Singleton<AssetBundleManager>.I.LoadAsset(
                    AssetBundleManager.Tutorial.Tuto.ClubChange2016(),
                    Path.GetFileName(AssetBundleManager.Tutorial.Tuto.ClubChange2016()),
					delegate(UnityEngine.Object asset) {
						m_TutoAllRes = (TutorialSO)asset;

						//ダイアログを出す
						mGreetingDialog = Singleton<UIManager>.I.CreateDialog<UI_ClubChange2016GreetingDialog>(ResourceInfo.UI.RegistrationDialog.CreateClubChange2016GreetingDialog(), true);
						mGreetingDialog.SetCallCharacter (m_TutoAllRes.naviChrId);
						mGreetingDialog.SetParent(this);
						mGreetingDialog.Open();

						onComplete(true);
					}, "asset"
				);

			});
		}


		/// <summary>
		/// A navi_id of -2 means the asset's default navi character is used. The range is
		/// end-exclusive: SetMessage(3, 5) shows entries 3 and 4. In each message, &lt;br&gt;
		/// becomes CRLF and &lt;pname&gt; becomes the user name. This version uses the non-backable
		/// overlay prefab.
		/// </summary>
		public UI_TutorialOverlapDescription SetMessage(int start_id, int end_id, int navi_id = -2, UnityEngine.Events.UnityAction callback = null )
		{
			if( navi_id == -2 )
				navi_id = m_TutoAllRes.naviChrId;

			UI_TutorialOverlapDescription dialog = Singleton<UIManager>.I.CreateDialog<UI_TutorialOverlapDescription>(ResourceInfo.UI.TutorialDialog.CreateTutorialOverlapDescriptionNoBackable(), true);

			List<TutorialMessage> Message = new List<TutorialMessage>();

			for ( int i = start_id ; i < end_id ; i++){
				TutorialMessage data = new TutorialMessage( m_TutoAllRes.messageList[i] );
				data.message = data.message.Replace("<br>", "\r\n").Replace("<pname>", mUserName);
				Message.Add( data );
			}

			dialog.SetNaviChar( navi_id );
			dialog.SetData( Message, m_TutoAllRes.fadeColor, callback );

			return dialog;
		}


		/// <summary>
		/// Same as SetMessage except that it creates the backable overlay prefab.
		/// </summary>
		public UI_TutorialOverlapDescription SetMessageBackable(int start_id, int end_id, int navi_id = -2, UnityEngine.Events.UnityAction callback = null )
		{
			if( navi_id == -2 )
				navi_id = m_TutoAllRes.naviChrId;

			UI_TutorialOverlapDescription dialog = Singleton<UIManager>.I.CreateDialog<UI_TutorialOverlapDescription>(ResourceInfo.UI.TutorialDialog.CreateTutorialOverlapDescription(), true);

			List<TutorialMessage> Message = new List<TutorialMessage>();

			for ( int i = start_id ; i < end_id ; i++){
				TutorialMessage data = new TutorialMessage( m_TutoAllRes.messageList[i] );
				data.message = data.message.Replace("<br>", "\r\n").Replace("<pname>", mUserName);
				Message.Add( data );
			}

			dialog.SetNaviChar( navi_id );
			dialog.SetData( Message, m_TutoAllRes.fadeColor, callback );

			return dialog;
		}


		/// <summary>
		/// Both objects are destroyed and nulled before base.Close, so a second Close call skips
		/// the Destroy calls.
		/// </summary>
		public override void Close ()
		{
			//オブジェクトを破棄
			if( ( m_BgModelGo != null ) )
				UnityEngine.Object.Destroy( m_BgModelGo );

			 m_BgModelGo = null;

			//オブジェクトを破棄
			if( ( mNaviObjBuf != null ) )
				UnityEngine.Object.Destroy( mNaviObjBuf );

			mNaviObjBuf = null;

			base.Close ();
		}


		private void ShowSingleButtonDialog(string message)
		{
			Singleton<UIManager>.I.UIDialog.Show(message);
		}

		/// <summary>
		/// Stores the model first, because createClubDataList, createClubDataListAll and
		/// CreatePlayerListData all read masterModels.
		/// </summary>
		void SetData(AjaxTutorialController.RegisterTop.Model.Param model)
		{
			this.masterModels = model;

			// クラブ選択リストデータ作成J 1
			mJ1ClubDataList = createClubDataList(1);
			// クラブ選択リストデータ作成 J 2
			mJ2ClubDataList = createClubDataList(2);
			// クラブ選択リストデータ作成 J1,J2
			mAllClubDataList = createClubDataListAll();

			mHomeDatas = new List<HomeData>();
			foreach(var h in model.homes) {
				mHomeDatas.Add(new HomeData(h));
			}

		}
		/// <summary>
		/// Unlike createClubDataListAll, this indexes teamDefaultDecks directly, so every team of
		/// the given type needs a deck entry. Three pickup cards are added in order only when
		/// IsCardSetting is 1; otherwise the player list stays empty.
		/// </summary>
		List<ClubData> createClubDataList(int teamType)
		{
			List<ClubData> clubs = new List<ClubData>();
			var teamModelParams = masterModels.teams;

			var filteredTeamParams = teamModelParams.FindAll(m => m.Type == teamType);
			foreach(var team in filteredTeamParams) {
				// Find returns the first home whose TeamId matches the team.
				var homeParam = masterModels.homes.Find(m => m.TeamId == team.Id);
                var teamDefaultDeckParams =  masterModels.teamDefaultDecks[team.Id];
				List<PlayerListData> playerListData = new List<PlayerListData>();
                if (teamDefaultDeckParams.IsCardSetting == 1)
                {
                    playerListData.Add(CreatePlayerListData(teamDefaultDeckParams.PickupCardId1));
                    playerListData.Add(CreatePlayerListData(teamDefaultDeckParams.PickupCardId2));
                    playerListData.Add(CreatePlayerListData(teamDefaultDeckParams.PickupCardId3));
                }

				clubs.Add(new ClubData() {
					clubId = team.Id,
					clubName = team.Name,
					homeId = homeParam.Id,
					homeName = homeParam.Name,
					type = team.Type,
					playerList = playerListData,
					description = teamDefaultDeckParams.Description
				});
			}
			return clubs;
		}
		/// <summary>
		/// Includes types 1, 2 and 3. A team with no default deck entry still gets an entry, but
		/// its playerList and description are null, not empty.
		/// </summary>
		List<ClubData> createClubDataListAll()
		{
			List<ClubData> clubs = new List<ClubData>();
			var teamModelParams = masterModels.teams;

			var filteredTeamParams = teamModelParams.FindAll(m => m.Type == 1 || m.Type == 2 || m.Type == 3);
			foreach(var team in filteredTeamParams) {
				var homeParam = masterModels.homes.Find(m => m.TeamId == team.Id);


				//参加デッキのDescriptionやプレイヤーデータがない場合は初期表示から除外する.
				TeamDefaultDeckModel.Param teamDefaultDeckParams;
				if( masterModels.teamDefaultDecks.ContainsKey( team.Id ) == true )
				{
					teamDefaultDeckParams =  masterModels.teamDefaultDecks[team.Id];
					List<PlayerListData> playerListData = new List<PlayerListData>();
				
	                if (teamDefaultDeckParams.IsCardSetting == 1)
	                {
	                    playerListData.Add(CreatePlayerListData(teamDefaultDeckParams.PickupCardId1));
	                    playerListData.Add(CreatePlayerListData(teamDefaultDeckParams.PickupCardId2));
	                    playerListData.Add(CreatePlayerListData(teamDefaultDeckParams.PickupCardId3));
	                }

					clubs.Add(new ClubData() {
						clubId = team.Id,
						clubName = team.Name,
						homeId = homeParam.Id,
						homeName = homeParam.Name,
						type = team.Type,
						playerList = playerListData,
						description = teamDefaultDeckParams.Description
					});
				}
				else
				{
					clubs.Add(new ClubData() {
						clubId = team.Id,
						clubName = team.Name,
						homeId = homeParam.Id,
						homeName = homeParam.Name,
						type = team.Type,
						playerList = null,
						description = null
					});
				}
			}
			return clubs;
		}

		/// <summary>
		/// Looks up the card, then the person through the card's PersonId.
		/// </summary>
		PlayerListData CreatePlayerListData(int cardId)
		{
			var card = masterModels.cards.GetValueOrNull(cardId);
			var person = masterModels.persons.GetValueOrNull(card.PersonId);
			return new PlayerListData(card, person);
		}
		// クラチェン用
		public void CreateIsChangeClubDialog()
		{
			mRegistrationHeader.SetShow(false);

			// クラブ設定プルダウン表示
			mClubName.SetActive(true);
			mClubType.SetActive(true);

			Singleton<UIManager>.I.UIDialog.ShowBackground (false);

			Singleton<UIManager>.I.UIDialog.ShowYesNo(
				Singleton<TextManager>.I.Translate(Lang.REGIST_2016_CLUBSELECT_WARNING),
				() => {
					// クラブ設定プルダウン非表示
					mClubName.SetActive(false);
					mClubType.SetActive(false);

					mIsChangeClub = false;
                	// Resets the selection to the user's current team, clamped to 1.
                	// CreateClubPlayersDialog reads mSelectedClubId right after Get returns.
                	ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get((userModel) => {
						int teamId = userModel.TeamId;
						if (teamId < 1)
						{
							teamId = 1;
						}
						mSelectedClubId = teamId;
					});
					CreateClubPlayersDialog();
				},
				() => {
					// クラブ設定プルダウン非表示
					mClubName.SetActive(false);
					mClubType.SetActive(false);

					mIsChangeClub = true;
					CreateClubSelectDialog();
				}
			);
		}
		public void CreateClubSelectDialog()
		{
			mRegistrationHeader.SetLabel(Singleton<TextManager>.I.Translate(Lang.REGIST_TITLELABEL_SELECTCLUBTYPE));
			mRegistrationHeader.SetShow(true);

			mClubSelectCC2016Dialog = Singleton<UIManager>.I.CreateDialog<UI_ClubSelectCC2016Dialog>(ResourceInfo.UI.RegistrationDialog.CreateClubSelectCC2016Dialog(), true);
			mClubSelectCC2016Dialog.onSelectClub = OnClubSelectCallback;
			// The selection dialog gets only the J1 and J2 lists, so type 3 teams are not offered
			// here.
			mClubSelectCC2016Dialog.Init(mJ1ClubDataList, mJ2ClubDataList);
			mClubSelectCC2016Dialog.Open();
		}
		/// <summary>
		/// Hides the 2D background while the players screen is shown; the submit or back handler on
		/// that screen turns it on again.
		/// </summary>
		void OnClubSelectCallback(int club_id)
		{
			mSelectedClubId = club_id;

			mClubSelectCC2016Dialog.Close();
			CreateClubPlayersDialog();
			this.mBg2D.enabled = false;
		}

		/// <summary>
		/// Reads the players dialog's persons and cards before closing it and passes them to the
		/// detail screen.
		/// </summary>
		void OnClubPlayersCallback(int players_id, string players_clubname)
		{
			mSelectedPlayersId = players_id;
			mSelectedPlayersClubName = players_clubname;

			Dictionary<int, PersonCustomModel.Param> persons = mClubPlayersCC2016Dialog.mPersonsForTeam;
			List<CardModel.Param> cardsForTeam = mClubPlayersCC2016Dialog.mCardsForTeam;
			mClubPlayersCC2016Dialog.Close();

			this.mBg2D.enabled = true;

			CreateClubDetailDialog(persons, cardsForTeam);
		}

		void CreateClubPlayersDialog()
		{
			mRegistrationHeader.SetLabel(Singleton<TextManager>.I.Translate(Lang.REGIST_TITLELABEL_SELECTPLAYERS));
			mRegistrationHeader.SetShow(true);

			// 選択したクラブの情報を検品
			mSelectedClubData = mAllClubDataList.Find(x => x.clubId == mSelectedClubId);

			mClubPlayersCC2016Dialog = Singleton<UIManager>.I.CreateDialog<UI_ClubPlayersCC2016Dialog>(ResourceInfo.UI.RegistrationDialog.CreateClubPlayersCC2016Dialog(), true);
			mClubPlayersCC2016Dialog.mPersons = this.masterModels.persons;
			mClubPlayersCC2016Dialog.Init(mSelectedClubData, mAllClubDataList);
			// Going back leads to club selection when a new club is being chosen, otherwise back
			// to the yes/no prompt.
			mClubPlayersCC2016Dialog.onBack = () => {

				mClubPlayersCC2016Dialog.Close();
				if (mIsChangeClub)
				{
					CreateClubSelectDialog();
				}
				else {
					CreateIsChangeClubDialog();
				}

				this.mBg2D.enabled = true;
			};
			mClubPlayersCC2016Dialog.onSubmit = OnClubPlayersCallback;
			// Shows tutorial messages 3 and 4 once, the first time this screen finishes starting
			// up.
			mClubPlayersCC2016Dialog.onFinishStartUp = delegate
			{
				if( mIsShowClubPlayersNavi == false )
				{
					mIsShowClubPlayersNavi = true;

					//モーダル表示
					UI_TutorialOverlapDescription dialog = SetMessageBackable( 3, 5 );
					dialog.Open();
				}
			};
			mClubPlayersCC2016Dialog.Open();

		}
		void CreateClubDetailDialog(Dictionary<int, PersonCustomModel.Param> persons, List<CardModel.Param> cards)
		{
			mRegistrationHeader.SetLabel(Singleton<TextManager>.I.Translate(Lang.REGIST_TITLELABEL_REGISTCLUB));
			mRegistrationHeader.SetShow(true);

			// 選択したクラブの情報を検品
			mSelectedClubData = mAllClubDataList.Find(x => x.clubId == mSelectedClubId);

			string clubName;
			int homeId;
			// When changing clubs, the detail screen starts with the new club's default name and
			// home. Otherwise it uses the user's current name and home from Awake.
			if (mIsChangeClub) {
				clubName = mSelectedClubData.clubName;
				homeId = mSelectedClubData.homeId;
			}
			else
			{
				clubName = mUserClubName;
				homeId = mHomeId;
			}

			mClubDetailCC2016Dialog = Singleton<UIManager>.I.CreateDialog<UI_ClubDetailCC2016Dialog>(ResourceInfo.UI.RegistrationDialog.CreateClubDetailCC2016Dialog(), true);
			mClubDetailCC2016Dialog.Init(mSelectedClubData, clubName, homeId, mSelectedPlayersClubName, mHomeDatas, mSelectedPlayersId, persons, cards, this.masterModels);
			// Back here always returns to the yes/no prompt, not to the players screen.
			mClubDetailCC2016Dialog.onBack = () => {
				mClubDetailCC2016Dialog.Close();
				CreateIsChangeClubDialog();
			};
			mClubDetailCC2016Dialog.onSubmit = OnClubDetailSubmitCallback;
			// Shows tutorial messages 5 and 6 once, on the first start-up of this screen.
			mClubDetailCC2016Dialog.onFinishStartUp = delegate
			{
				if( mIsShowClubDetailNavi == false )
				{
					mIsShowClubDetailNavi = true;

					//モーダル表示
					UI_TutorialOverlapDescription dialog = SetMessageBackable( 5, 7 );
					dialog.Open();
				}
			};
			mClubDetailCC2016Dialog.Open();
		}

		void OnClubDetailSubmitCallback(int home_id, string club_name)
		{
			// The lock is set before the request, so a repeated submit is ignored while the
			// request is in flight. Neither result handler clears the lock, because each one ends
			// in a scene change.
			if (mClubDetailCC2016Dialog.HttpRequestLock)
				return;

			mClubDetailCC2016Dialog.HttpRequestLock = true;
			// Sends the selected club and players ids, together with the home and name from the
			// detail screen. Success shows a completion dialog and then moves to the Quest scene;
			// an error shows its message and then returns to Title.
			AjaxUserController.ChangeTeam.Action(mSelectedClubId, mSelectedPlayersId, home_id, club_name, 
			delegate(AjaxUserController.ChangeTeam.Model.Param result) {
				Singleton<UIManager>.I.SetEventEnable(true);
				Singleton<UIManager>.I.UIDialog.Show("登録が完了しました！", delegate() {
					Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.Quest);
                }, null);
            }, 
			delegate(global::Soccer.Common.Error error) {
				//ダメなとき
				Singleton<UIManager>.I.UIDialog.Show(error.message, delegate() {
					Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.Title);
                }, null);
            }, delegate(AjaxUserController.ChangeTeam.Model model) {
			});
		}

		/// <summary>
		/// Sends back to the detail dialog if one was created, otherwise to the players dialog.
		/// Returns true when one of them handled it, and false so the caller can handle it when
		/// neither exists.
		/// </summary>
		public override bool OnBackButton()
		{
			if (mClubDetailCC2016Dialog != null)
			{
				mClubDetailCC2016Dialog.OnButtonBack();
				return true;
			}
			else if (mClubPlayersCC2016Dialog != null)
			{
				mClubPlayersCC2016Dialog.OnButtonBack();
				return true;
			}
			return false;
		}
	}
}
