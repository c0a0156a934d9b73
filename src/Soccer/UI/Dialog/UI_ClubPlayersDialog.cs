/*
 * Shows one club at a time from the clubs whose player list has exactly three entries: three 3D
 * characters rendered into textures, three card sprites drawn by an off-screen camera, the club
 * emblem, and each player's name, rarity and position. Init filters the club list and picks the
 * starting index, and SetPlayerInfo refreshes every view for mShowPlayerIdx. Swipes, the arrow
 * buttons and a club selection sub-dialog change that index and call SetPlayerInfo again.
 * Submitting starts a state machine in Update that hides the controls, fades in white, sends a
 * tutorial request, raises onSubmit and fades back out. mPersons must be filled before Init,
 * because SetPlayerInfo reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using Soccer.Common;
using Soccer.UIScene;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// クラブ選手達操作クラス.
	/// </summary>
	public class UI_ClubPlayersDialog : UI_DialogAbstract
	{
		#region Serialize Field.

		[SerializeField]
		private Text mClubName;

		/// <summary>
		/// Receives the render textures of the three RegistDispChr objects created in Init; index i
		/// matches mDispChr[i] and player slot i.
		/// </summary>
		[SerializeField]
		private List<RawImage> mChrImages;

		// スワイプコントローラ.
		[SerializeField]
		private UI_SwipeController mSwipeCtrl;

		/// <summary>
		/// SetPlayerInfo loops over this list's count and indexes mDispChr and playerList with the
		/// same i, so it may hold at most three entries.
		/// </summary>
		[SerializeField]
		private List<UI_RegistPlayerInfo> mPlayerInfoList;

		/// <summary>
		/// Button Left Rect Transform
		/// </summary>
		[SerializeField]
		private RectTransform mButtonLeft;

		/// <summary>
		/// Button Right Rect Transform
		/// </summary>
		[SerializeField]
		private RectTransform mButtonRight;

		[SerializeField]
		private Text mSubmitText;

		/// <summary>
		/// All three images show one shared emblem sprite for the shown club and stay hidden until
		/// that emblem has loaded.
		/// </summary>
		[SerializeField]
		private List<Image>	mPlayersClubIcons;

		[SerializeField]
		private RectTransform mButtonPlayersRT;
		#endregion


		#region Private Member.

		/// <summary>
		/// Open disables this, but StartCoroutine runs OpeningEffect up to its first yield at once,
		/// so input is re-enabled within the same call.
		/// </summary>
		private EventSystem mEventSystem;
		//チームキャラクター
		private GameObject mLoadChr = null;
		/// <summary>
		/// Three holders for the display characters, placed at x = 100, 0 and -100 for i = 0, 1, 2
		/// by -100 * (i - 1).
		/// </summary>
		private List<GameObject> mDispChr;
		private List<GameObject> mCards;


		/// <summary>
		/// The club passed to Init; its clubId chooses the starting index and is the first club id
		/// sent with the tutorial request.
		/// </summary>
		private Soccer.UIScene.ClubData mClubData;
		/// <summary>
		/// Holds only clubs with exactly three players, so playerList[0..2] can be indexed without
		/// checks.
		/// </summary>
		private List<Soccer.UIScene.ClubData> mPlayersList ;
		#endregion

		#region Public Event.

		public Action onBack; 		// 戻るボタン時発行イベント.
		/// <summary>
		/// Invoked directly from Update state 5 with the shown club's id and name, so it must be
		/// assigned before submit is pressed.
		/// </summary>
		public Action<int, string> onSubmit; 		// 提出ボタン時発行イベント.
		/// <summary>
		/// 起動時完了時コールバック.
		/// </summary>
		public Action onFinishStartUp;

		#endregion
		/// <summary>
		/// Looked up by each shown player's personId in SetPlayerInfo, so it must contain every
		/// such id.
		/// </summary>
		public Dictionary<int, PersonCustomModel.Param> mPersons;
		/// <summary>
		/// This field and mCardsForTeam are filled from the tutorial response in Update state 2.
		/// </summary>
		public Dictionary<int, PersonCustomModel.Param> mPersonsForTeam;
		public List<CardModel.Param> mCardsForTeam;

		/// <summary>
		/// Index into mPlayersList; it wraps around in OnChangePlayer.
		/// </summary>
		private int mShowPlayerIdx;

		/// <summary>
		/// stateの2フレーム進行を防ぐ.
		/// </summary>
		private int stateChangeUniform;

		/// <summary>
		/// Counts up to 1 as the fade-in alpha, then counts down as the submit delay and the
		/// fade-out time.
		/// </summary>
		private float stateTimer;

		UnityEngine.UI.Image fadeImg;

		#region Unity Event.

		[SerializeField]
		private UnityEngine.Sprite mBgDummy;

		/// <summary>
		/// Camera at y = 1000 that clears depth only, so the card sprites near y = 1000 draw over
		/// what other cameras have already rendered.
		/// </summary>
		GameObject mCardCam;
		GameObject mBgObj3D;
		private List<SpriteRenderer> mCardObjs;


		/// <summary>
		/// Submit sequence driven by stateChangeUniform, which advances at most one step per frame
		/// here; the response callbacks also advance it.
		/// </summary>
		void Update()
		{
			switch(stateChangeUniform)
			{
			case 0:
				// no op
				break;

			case 1:
			{
				// These absolute paths only resolve while the dialog is instantiated under /UIView
				// with its default clone name.
				var tmp = GameObject.Find("/UIView/UI_ClubPlayersDialog(Clone)/Contents/ButtonBack");
				tmp.SetActive(false);
				tmp = GameObject.Find("/UIView/UI_ClubPlayersDialog(Clone)/Contents/ButtonSubmit");
				tmp.SetActive(false);
				tmp = GameObject.Find("/UIView/UI_ClubPlayersDialog(Clone)/Contents/ButtonLeft");
				tmp.SetActive(false);
				tmp = GameObject.Find("/UIView/UI_ClubPlayersDialog(Clone)/Contents/ButtonRight");
				tmp.SetActive(false);
				tmp = GameObject.Find("/UIView/UI_ClubPlayersDialog(Clone)/Contents/ButtonLeftField");
				tmp.SetActive(false);
				tmp = GameObject.Find("/UIView/UI_ClubPlayersDialog(Clone)/Contents/ButtonRightField");
				tmp.SetActive(false);

				tmp = GameObject.Find("/UIView/UI_ClubPlayersDialog(Clone)/Contents/ClubNamePlate");
				tmp.SetActive(false);

				var image = GameObject.Find("/UIView/UI_ClubPlayersDialog(Clone)/");
				// Full-screen overlay, 1136 by 1136, parented to the dialog root, centred and
				// fully transparent white.
				var go = new GameObject();
				fadeImg = go.AddComponent<Image>();
				go.transform.SetParent(image.transform);
				go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
				go.GetComponent<RectTransform>().sizeDelta = new Vector2(1136f, 1136f);
				fadeImg.color = new Color(1f, 1f, 1f, 0f);
				stateTimer = 0f;
				stateChangeUniform++;
			}
			break;

			case 2:
			{
				stateTimer += Time.deltaTime;
				// Alpha equals the seconds elapsed, so the overlay is opaque after one second.
				fadeImg.color = new Color(1f, 1f, 1f, stateTimer);
				if(stateTimer >= 1.0f)
				{
					// Moving to 3 before the request means success (+1) reaches 4, while failure
					// (+2) reaches 5 directly and skips the 0.3 s setup, so it waits out the at
					// least 1.0 left in stateTimer instead.
					stateChangeUniform++;
					// AjaxTutorial.
					Soccer.Common.AjaxTutorialController.RegisterCardConfirm.Action(2015,// レジスト確認ページ
					                           mClubData.clubId,
					                           mPlayersList[mShowPlayerIdx].clubId,
					                           (Soccer.Common.AjaxTutorialController.RegisterCardConfirm.Model.Param param)=>
					                           {
						mPersonsForTeam = param.persons;
						mCardsForTeam = param.cards;

						stateChangeUniform++;

					},(model)=>
					                             {
						stateChangeUniform += 2;
					},null);
				}
				break;
			}

			case 3:
				// no op
				break;

			case 4:
			{
				// Short pause before onSubmit on the success path.
				stateTimer = 0.3f;
				stateChangeUniform++;
			}
			break;

			case 5:
			{
				stateTimer -= Time.deltaTime;

				if(stateTimer<=0f)
				{
					stateTimer = 0.5f;
					stateChangeUniform++;
					// The timer is reset to 0.5 first, so state 6 fades the overlay out over half
					// a second.
					onSubmit(mPlayersList[mShowPlayerIdx].clubId, mPlayersList[mShowPlayerIdx].clubName);
				}
				break;
			}

			case 6:
			{
				stateTimer -= Time.deltaTime;
				// alpha = stateTimer * 2; for example 0.5 gives 1 and 0.25 gives 0.5, reaching 0
				// when the timer runs out.
				fadeImg.color = new Color(1f, 1f, 1f, stateTimer * 2f);
				if(stateTimer<=0f)
				{
					// State 7 is terminal, so OnButtonSubmit, which only acts in state 0, cannot
					// start the sequence again.
					Destroy(fadeImg.gameObject);
					fadeImg = null;
					stateChangeUniform++;
				}
				break;
			}
			case 7:
				break;
			}
		}

		/// <summary>
		/// Awake this instance.
		/// </summary>
		protected override void Awake() {
			base.Awake();
			mShowPlayerIdx = 0;
			stateChangeUniform = 0;
			{
				// Each arrow is shifted 20 units toward the centre and tweens back to its placed x
				// over one second, restarting forever; the target is computed after the shift, so
				// it equals the original x.
				var rect = mButtonLeft;
				rect.anchoredPosition = new Vector2(rect.anchoredPosition.x + 20f, rect.anchoredPosition.y);
				rect.DOAnchorPos(new Vector3(rect.anchoredPosition.x - 20f, rect.anchoredPosition.y), 1f).SetLoops(-1);
			}
			{
				var rect = mButtonRight;
				rect.anchoredPosition = new Vector2(rect.anchoredPosition.x - 20f, rect.anchoredPosition.y);
				rect.DOAnchorPos(new Vector3(rect.anchoredPosition.x + 20f, rect.anchoredPosition.y), 1f).SetLoops(-1);
			}
			{
				// Placed at y = 1000 and z = -5 so it sees only the cards and the backdrop built
				// below, away from the rest of the scene.
				mCardCam = new GameObject();
				var camera = mCardCam.AddComponent<Camera>();
				mCardCam.transform.position = new Vector3(0f, 1000f, -5f);
				camera.clearFlags = CameraClearFlags.Depth;

				// Cardオブジェクト
				mCardObjs = new List<SpriteRenderer>();
				// Slot 1 sits left (x = -1.6), slot 0 centre (-0.5) and slot 2 right (0.6); the
				// scale 0.2 by 0.2667 gives a 3:4 card shape.
				for(int i=0;i<3;i++)
				{
					var card = new GameObject();
					if(i==0)
					{
						card.transform.position = new Vector3(-0.5f, 1000.44f, 0f);
					}
					else if(i==1)
					{
						card.transform.position = new Vector3(-1.6f, 1000.44f, 0f);
					}
					else if(i==2)
					{
						card.transform.position = new Vector3(0.6f, 1000.44f, 0f);
					}
					card.transform.localScale = new Vector3(0.2f, 0.26666668f, 1f);

					var spRender = card.AddComponent<SpriteRenderer>();
					mCardObjs.Add(spRender);
				}

				// Half-transparent black backdrop at z = 1, behind the cards at z = 0 and scaled
				// 1000 times, that dims everything seen through the card camera.
				mBgObj3D = new GameObject();
				var bg_sprenderer = mBgObj3D.AddComponent<SpriteRenderer>();
				bg_sprenderer.sprite = mBgDummy;
				bg_sprenderer.color = new Color(0f, 0f, 0f, 0.5f);
				mBgObj3D.transform.position = new Vector3(0f, 1000f, 1f);
				mBgObj3D.transform.localScale = new Vector3(1000f, 1000f, 1f);
			}
		}

		/// <summary>
		/// Open this instance.
		/// </summary>
		public override void Open() {
			// The flag is inverted, so a left swipe advances to the next club and a right swipe
			// goes back.
			mSwipeCtrl.onSwipe = (is_left) =>
			{
				OnChangePlayer(!is_left);
			};

			mEventSystem = EventSystem.current;
			mEventSystem.enabled = false;
			StartCoroutine(this.OpeningEffect());

			// The players button pulses between scale 1.1 and 1.3 with a bouncing ease for as long
			// as the dialog lives.
			mButtonPlayersRT.localScale = Vector3.one * 1.1f;
			mButtonPlayersRT.DOScale(1.3f, 1f).SetEase(Ease.OutBounce).SetLoops(-1, LoopType.Yoyo);

		}

		/// <summary>
		/// Opening the effect.
		/// </summary>
		/// <returns>The efect.</returns>
		IEnumerator OpeningEffect()
		{
			mEventSystem.enabled = true;
			Soccer.Common.Util.Action.Call(onFinishStartUp);
			yield break;
		}

		/// <summary>
		/// Close this instance.
		/// </summary>
		public override void Close() {

			for(int i = 0; i < 3; i++) {
				mChrImages[i].texture = null;
			}
			if(this.mLoadChr != null) {

				// RegistLoadChr owns the display characters added in Init, so closing it releases
				// them.
				RegistLoadChr loadChr = this.mLoadChr.GetComponent<RegistLoadChr>();
				if(loadChr != null) {
					loadChr.Close();
				}

			}
			mLoadChr = null;

			if(mCardCam != null) GameObject.Destroy(mCardCam);
			mCardCam = null;

			if(mBgObj3D != null) GameObject.Destroy(mBgObj3D);
			mBgObj3D = null;

			// Destroys the card sprites' GameObjects as well as their renderers; mCardObjs is
			// nulled afterwards, which the pending load callbacks check for.
			for(int i=0;i<mCardObjs.Count;i++)
			{
				if(mCardObjs[i] !=null) GameObject.Destroy(mCardObjs[i].gameObject);
				mCardObjs[i] = null;
			}

			mCardObjs.Clear();

			mCardObjs = null;

			// The dialog destroys its own GameObject after releasing the off-screen objects.
			UnityEngine.Object.Destroy(this.gameObject);
		}
		#endregion

		#region Public Method.
		/// <summary>
		/// Init the specified data.
		/// </summary>
		/// <param name="data">Data.</param>
		public void Init(Soccer.UIScene.ClubData data, List<Soccer.UIScene.ClubData> players_list) {
			// One loader drives all three display characters; SetPlayerInfo later fetches it with
			// GetComponent.
			mLoadChr = new GameObject();

			var loadChr = mLoadChr.AddComponent<RegistLoadChr>();
			mClubName.text = data.clubName;


			mDispChr = new List<GameObject>(3);

			for(int i = 0; i < 3; i++) {

				mDispChr.Add(new GameObject());
				mDispChr[i].transform.position = new Vector3((-100) * (i - 1), 0, 0);

				var dispChr = mDispChr[i].AddComponent<RegistDispChr>();
				// Each character's camera is moved to z = -3 before its render texture is handed
				// to the UI image.
				dispChr.ChangeCamZ(-3f);
				loadChr.AddDispChr(dispChr);

				mChrImages[i].texture = dispChr.GetRenderTexture();
			}

			mClubData = data;

			mPlayersList = new List<ClubData>();
			for(int i=0;i<players_list.Count;i++)
			{
				// Clubs without exactly three players are dropped and cannot be shown or
				// submitted.
				if(players_list[i].playerList != null && players_list[i].playerList.Count == 3 )
				{
					mPlayersList.Add(players_list[i]);
				}
			}

			// If the given club is not in the filtered list, the index keeps its Awake value of 0.
			for(int i=0;i<mPlayersList.Count;i++)
			{
				if(mPlayersList[i].clubId == mClubData.clubId)
				{
					mShowPlayerIdx = i;
					break;
				}
			}

			SetPlayerInfo();

		}

		public void SetPlayerInfo()
		{
			// Each load callback compares this captured index with the current one and drops its
			// result if the user has switched clubs meanwhile.
			var calledPlayerIdx = mShowPlayerIdx;

			// The card stays hidden until its sprite arrives; the callback also returns early if
			// the dialog or renderer has been destroyed.
			mCardObjs[0].enabled = false;
			var	card_path = AssetBundleManager.PlayerSprite.Card(mPlayersList[mShowPlayerIdx].playerList[0].cardId);
			Singleton<AssetBundleManager>.I.LoadAsset(card_path, Path.GetFileName(card_path), (asset) =>
			{
				// if deleted, no op.
				if (this == null || this.gameObject == null)
				{
					return;
				}
				if (calledPlayerIdx != mShowPlayerIdx)
				{
					return;
				}
				if(mCardObjs == null)
				{
					return;
				}
				if(mCardObjs[0] == null)
				{
					return;
				}
				mCardObjs[0].sprite = null;
				mCardObjs[0].sprite = asset.CreateSpriteFromTexture2d();
				mCardObjs[0].enabled = true;
			}, "prefab");

			mCardObjs[1].enabled = false;
			card_path = AssetBundleManager.PlayerSprite.Card(mPlayersList[mShowPlayerIdx].playerList[1].cardId);
			Singleton<AssetBundleManager>.I.LoadAsset(card_path, Path.GetFileName(card_path), (asset) =>
			{
				// if deleted, no op.
				if (this == null || this.gameObject == null)
				{
					return;
				}
				if (calledPlayerIdx != mShowPlayerIdx)
				{
					return;
				}
				if(mCardObjs == null)
				{
					return;
				}
				if(mCardObjs[1] == null)
				{
					return;
				}
				mCardObjs[1].sprite = null;
				mCardObjs[1].sprite = asset.CreateSpriteFromTexture2d();
				mCardObjs[1].enabled = true;

			}, "prefab");

			mCardObjs[2].enabled = false;
			card_path = AssetBundleManager.PlayerSprite.Card(mPlayersList[mShowPlayerIdx].playerList[2].cardId);
			Singleton<AssetBundleManager>.I.LoadAsset(card_path, Path.GetFileName(card_path), (asset) =>
			{
				// if deleted, no op.
				if (this == null || this.gameObject == null)
				{
					return;
				}
				if (calledPlayerIdx != mShowPlayerIdx)
				{
					return;
				}
				if(mCardObjs == null)
				{
					return;
				}
				if(mCardObjs[2] == null)
				{
					return;
				}
				mCardObjs[2].sprite = null;
				mCardObjs[2].sprite = asset.CreateSpriteFromTexture2d();
				mCardObjs[2].enabled = true;

			}, "prefab");

			////////////////////////////////////////////////////////
			// Club Icon Load.
			////////////////////////////////////////////////////////
			mPlayersClubIcons[0].enabled = false;
			mPlayersClubIcons[1].enabled = false;
			mPlayersClubIcons[2].enabled = false;

			// クラブエンブレムロード.
			var emblem_path = AssetBundleManager.TeamIcon.TeamEmblemPath(mPlayersList[mShowPlayerIdx].clubId);
			// Only one sprite is created and shared by all three icons; they are enabled only
			// after the null and stale-index checks pass.
			Singleton<AssetBundleManager>.I.LoadAsset(emblem_path, Path.GetFileName(emblem_path), (asset) =>
				{
					// if deleted, no op.
					if (this == null || this.gameObject == null)
					{
						return;
					}
					if(mPlayersClubIcons	== null)	return;
					if(mPlayersClubIcons[0] == null)	return;
					if(mPlayersClubIcons[1] == null)	return;
					if(mPlayersClubIcons[2] == null)	return;
					if (calledPlayerIdx != mShowPlayerIdx)
					{
						return;
					}

					mPlayersClubIcons[0].enabled = true;
					mPlayersClubIcons[1].enabled = true;
					mPlayersClubIcons[2].enabled = true;

					mPlayersClubIcons[0].sprite = null;
					mPlayersClubIcons[1].sprite = null;
					mPlayersClubIcons[2].sprite = null;
					mPlayersClubIcons[0].sprite = asset.CreateSpriteFromTexture2d();
					mPlayersClubIcons[1].sprite = mPlayersClubIcons[0].sprite;
					mPlayersClubIcons[2].sprite = mPlayersClubIcons[0].sprite;

				},
				"prefab");


			mClubName.text = mPlayersList[mShowPlayerIdx].clubName;

			// For each slot the character is cleared first, then the info panel and the loader are
			// set from the shown club's player i.
			for(int i=0;i<mPlayerInfoList.Count;i++)
			{
				mDispChr[i].GetComponent<RegistDispChr>().OffCharacter();

				mPlayerInfoList[i].SetInfo(mPlayersList[mShowPlayerIdx].playerList[i].fullName, mPlayersList[mShowPlayerIdx].playerList[i].rarity, mPlayersList[mShowPlayerIdx].playerList[i].positionType);
				RegistLoadChr loadChr = this.mLoadChr.GetComponent<RegistLoadChr>();
				loadChr.SetInfo(i, mPersons[mPlayersList[mShowPlayerIdx].playerList[i].personId]);
			}

			// Runs on every club change so that sprites and textures from the previous club that
			// are no longer referenced can be released.
			GC.Collect();
			Resources.UnloadUnusedAssets();
		}


		#endregion
		#region UI Event Handle.

		public void OnButtonBack()
		{
			Soccer.Common.Util.Action.Call(onBack);
		}

		public void OnButtonSubmit() {
			// Only idle state 0 starts the sequence; presses while it runs or after it ends are
			// ignored.
			if(stateChangeUniform == 0)
			{
				stateChangeUniform = 1;
			}
		}

		/// <summary>
		/// Wraps in both directions: with 4 clubs, index 0 moving left becomes 3, and index 3
		/// moving right becomes 0.
		/// </summary>
		public void OnChangePlayer(bool is_left)
		{
			if(is_left)
			{
				mShowPlayerIdx--;
				if(mShowPlayerIdx<0)
				{
					mShowPlayerIdx = mPlayersList.Count - 1;
				}
			}
			else
			{
				mShowPlayerIdx++;
				if(mShowPlayerIdx>mPlayersList.Count-1)
				{
					mShowPlayerIdx = 0;
				}
			}
			Singleton<SoundUtil>.I.CallSysSE_ChangeDeck();
			SetPlayerInfo();
		}

		/// <summary>
		/// 他のチームの選手を選ぶ時のコール用
		/// </summary>
		public void OnButtonChangeClubPlayers()
		{
			Singleton<SoundUtil>.I.CallSysSE_Tap();

			// The sub-dialog receives the current club id and the filtered list, so only clubs
			// with three players are offered.
			var dialog = Singleton<UIManager>.I.CreateDialog<UI_SelectPlayersListDialog>(ResourceInfo.UI.RegistrationDialog.CreateSelectPlayersListDialog(), true);

			// 閉じる時のコールバック登録.
			dialog.onClose = () =>
			{
				if(dialog != null) {
					dialog.Close();
				}
			};

			dialog.onSelectClubPlayers = (int selected_club_id) =>
			{
				Singleton<SoundUtil>.I.CallSysSE_Tap();

				// If the chosen id is not found, the index is unchanged and the current club is
				// simply redrawn.
				for(int i=0;i<mPlayersList.Count;i++)
				{
					if(mPlayersList[i].clubId == selected_club_id)
					{
						mShowPlayerIdx = i;
						break;
					}
				}
				this.SetPlayerInfo();

				if(dialog != null) {
					dialog.Close();
				}
			};

			dialog.Init(mPlayersList[mShowPlayerIdx].clubId, mPlayersList);

			dialog.Open();
		}

		#endregion
	}
}
