/*
 * Runs the quest map tutorial, a state machine on mProgressCount that taps (TapNext), Update's
 * timers and the static Next advance. Build creates the instance and hides map dialog buttons
 * through PreOpen, Awake loads the asset asynchronously, and Setup after the fade-in hides map
 * objects; whichever of the load and Setup finishes second shows message 0. Taps step through
 * messages and start a camera move. Update then grows the city, emblem and event icon, drives a
 * bus or plane to mDefaultPos and places the player. After more taps the world input is handed
 * back, and Next at step 10 records progress and closes the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using DG.Tweening;
using Soccer.Common;
using Soccer.Common.Util;


namespace Soccer.UI.Tutorial
{
	[System.Serializable]
	public class TutoInGameMessage
	{
		public string message;		//詳細説明
		public float waittime;		//次のメッセージまで待ち時間
		public int next_id;		//次のメッセージID
		public bool is_tap;		//タップ待機するかフラグ		
		public bool is_upwindow;	//ウィンドウ位置を上にあげるか
	}

	public class UI_TutoProgQuest: UI_TutorialProgressInSceneBase
	{
		private static UI_TutoProgQuest I;
		private int mProgressCount;
		private QuestMapWorld mWorld;
		private QuestMapCamera mCam;
		private QuestMapCarrier mBus;
		private GameObject mPlayer;
		private GameObject mCity;
		private GameObject mEmblem;
		private GameObject mNew;
		private GameObject mTutoReplay;
		private GameObject mYearChange;
		private GameObject mNowPlace;
		private GameObject mButtonShortCut;
		private GameObject mButtonEvent;
		private GameObject mEventNew;
		/// <summary>
		/// Counts down every frame in Update; steps 3 to 5 wait until it reaches 0, so each of
		/// those steps sets it first.
		/// </summary>
		private float mTimer;
		/// <summary>
		/// Map point that the camera, carrier and player all target; SetupInner sets it according
		/// to the portal.
		/// </summary>
		private Vector3 mDefaultPos;
		private TutorialSO mSO;
		private bool mIsFadeInEnd;
		/// <summary>
		/// Whichever of the asset callback (mIsStartupEnd) and SetupInner (mIsFadeInEnd) runs
		/// second sets the counter to 0 and shows message 0.
		/// </summary>
		private bool mIsStartupEnd;
		/// <summary>
		/// Portal 2 selects its own asset, emblem, carrier and landing point; every other value
		/// takes the default branch.
		/// </summary>
		private int mPortalId;
		private float mLoadWaitTime;

		public static void Build()
		{
			if(TutorialProgress.IsTutorialQuest())
			{
				UI_TutoProgQuest parent = UIManager.I.CreateDialog<UI_TutoProgQuest>(ResourceInfo.UI.TutorialDialog.CreateTutoProgQuest(), true);
				// PreOpen runs right after creation, before Setup, so the map dialog's buttons are
				// hidden before any message shows.
				parent.PreOpen();

			}
			else
			{
			}
		}
		public static void Setup()
		{
			if(I != null)
			{
				I.SetupInner();
			}

		}

		public static void Destroy()
		{
			if(I != null)
			{
				I.Close();
				I = null;
			}
		}

		protected override void Awake()
		{
			I = this;
			// Set to 0 before base.Awake runs; the asset callback later replaces it with the
			// asset's value.
			mNaviMdlId = 0;
			base.Awake();
			mProgressCount = -1;
			mIsStartupEnd = false;
			mIsFadeInEnd = false;

			mPortalId = TutorialProgress.GetPortal();

			string str;
			if(mPortalId == 2)
			{
				str = AssetBundleManager.Tutorial.Tuto.TutoProgQuest2016();
			}
			else
			{
				str = AssetBundleManager.Tutorial.Tuto.TutoProgQuest();
			}

			AssetBundleManager.I.LoadAsset(str, Path.GetFileName(str), (UnityEngine.Object asset) =>
			{
				mSO = (TutorialSO)asset;

				UI_TutorialOverlapDescription.ReplaceNewline(mSO);

				mMessage = TutorialMessage.CopyListFromPortable(mSO.messageList);

				foreach(var item in mMessage)
				{
					if(item.end_message_callback != null)item.end_message_callback.AddListener(TapNext);
				}

				mNaviMdlId = mSO.naviChrId;
				mNaviMdlAnimId = mSO.naviChrAnimId;

				Open();
				mIsStartupEnd = true;
				if(mIsFadeInEnd)
				{
					mProgressCount = 0;
					SetMessage(0);
				}
			}, "prefab");
		}

		public void PreOpen()
		{
			mCam = GameObject.Find("/QuestMapWorld_prefab(Clone)/CameraLockAt").GetComponent<QuestMapCamera>();
			mWorld = GameObject.Find("/QuestMapWorld_prefab(Clone)").GetComponent<QuestMapWorld>();

			//ボタン類
			mButtonEvent = GameObject.Find("/UIView/UI_WorldMapDialog(Clone)/Contents/ButtonEventQuest");
			mButtonEvent.SetActive(false);
			mButtonShortCut = GameObject.Find("/UIView/UI_WorldMapDialog(Clone)/Contents/ListMenu");
			mButtonShortCut.SetActive(false);
			mEventNew = GameObject.Find("/UIView/UI_WorldMapDialog(Clone)/Contents/IsNew");
			// The IsNew mark and year-change button are only handled when found; the other lookups
			// expect their objects to exist.
			if(mEventNew != null)
			{
				mEventNew.SetActive(false);
			}

			mTutoReplay = GameObject.Find("/UIView/UI_WorldMapDialog(Clone)/Contents/RetryPuniconTutorial");
			// The replay button is registered as off and hidden; TapNext step 7 shows it again.
			AddOffButtonList(mTutoReplay);
			mTutoReplay.SetActive(false);

			mNowPlace = GameObject.Find("/UIView/UI_WorldMapDialog(Clone)/Contents/PlacePanel");
			mNowPlace.SetActive(false);
			mYearChange = GameObject.Find("/UIView/UI_WorldMapDialog(Clone)/Contents/ButtonChangeYear");
			if(mYearChange != null)
			{
				AddOffButtonList(mYearChange);
				mYearChange.SetActive(false);
			}

			mProgressCount = -1;
			UIManager.I.UIFooter.SetToggleAllOff();

			OffMask();
			mTapExecution = TapNext;
			EnableInputMask();
		}

		public override void Open()
		{
			base.Open();
		}


		public void SetupInner()
		{
			mIsFadeInEnd = true;
			if(mIsStartupEnd)
			{
				mProgressCount = 0;
				SetMessage(0);
			}

			//メッシュとかカメラ
			mPlayer = GameObject.Find("/QuestMapWorld_prefab(Clone)/Map/Player_1_0");
			// Objects are shrunk to zero scale so Update step 3 can grow them back; the city and
			// event icon keep their Animators off until then.
			if(mPlayer != null)mPlayer.transform.localScale = Vector3.zero;

			mCity = GameObject.Find("/QuestMapWorld_prefab(Clone)/Map/grid_world_prefab(Clone)");
			if(mCity != null && mCity.GetComponent<Animator>() != null)
			{
				mCity.transform.localScale = Vector3.zero;
				mCity.GetComponent<Animator>().enabled = false;
			}

			if(mPortalId == 2)
			{
				mEmblem = GameObject.Find("/QuestMapWorld_prefab(Clone)/Map/Emblem_Team_36");
				if(mEmblem != null)mEmblem.transform.localScale = Vector3.zero;
			}
			else
			{
				mEmblem = GameObject.Find("/QuestMapWorld_prefab(Clone)/Map/Emblem_Team_2");
				if(mEmblem != null)mEmblem.transform.localScale = Vector3.zero;
			}

			mNew = GameObject.Find("/QuestMapWorld_prefab(Clone)/Map/icon_new_prefab(Clone)");
			if(mNew != null && mNew.GetComponent<Animator>() != null)
			{
				mNew.GetComponent<Animator>().enabled = false;
				mNew.transform.localScale = Vector3.zero;
			}
			mWorld.SetNodeIndex(0);
			if(mPortalId == 2)
			{
				mDefaultPos = new Vector3(-56.62f, 0.0f, -23.10f);
			}
			else
			{
				mDefaultPos = new Vector3(17.43f, 0.0f, 21.16f);
			}
		}

		public override void Close()
		{
			if(mArrow != null)
			{
				mArrow.transform.SetParent(mAnchor.transform, false);
			}

			UIManager.I.UIHeader.OnButton();
			// Turns footer colour 1 back on; Update turns it off on every frame during step 0.
			UIManager.I.UIFooter.OnAddColor(1);

			base.Close();
			Destroy(this.gameObject);

			//有効化してしまう…
			UIManager.I.UIFooter.SetToggleInteractive(true, true, true, true, true);
		}

		public void Update()
		{
			base.Update();

			mTimer -= Time.deltaTime;

			switch(mProgressCount)
			{
			case 0:
				UIManager.I.UIFooter.OffAddColor(1);
				break;

			case 1:
			case 2:
				break;

			case 3:

				// Example: TapNext step 2 set the timer to 2, so about 2 s later the city, icon
				// and emblem scale up over 0.5 s and the timer is set to 0.5 for step 4.
				if(mTimer <= 0f)
				{
					//地面
					mProgressCount++;
					if(mCity != null)
					{
						mCity.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutQuint).OnComplete(() =>
						   {
							mCity.GetComponent<Animator>().enabled = true;
						}
						   );
					}

					//イベント
					if(mNew != null)
					{
						mNew.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutQuint).OnComplete(() =>
						   {
							mNew.GetComponent<Animator>().enabled = true;
						}
						   );
					}
					if(mEmblem != null)mEmblem.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutQuint);
					mTimer = 0.5f;
				}
				break;

			case 4:

				if(mTimer <= 0f)
				{
					//地面
					if(mCity != null)
					{
						// Animators are enabled here too, so they are on even if a grow tween's
						// completion has not fired yet.
						mCity.GetComponent<Animator>().enabled = true;
					}

					//イベント
					if(mNew != null)
					{
						mNew.GetComponent<Animator>().enabled = true;
					}


					mProgressCount++;
					if(mPortalId == 2)
					{
						mBus = GameObject.Find("/Quest_Plane_Prefab(Clone)").GetComponent<QuestMapCarrier>();
						if(mBus != null)
						{
							// The carrier starts from a fixed point and ends at mDefaultPos; Go's
							// return value becomes the wait for step 5.
							mTimer = mBus.Go(new Vector3(-30.0f, 0.0f, 10.0f), mDefaultPos, () =>
							   {
							}, () =>
							   {
							});
						}
					}
					else
					{
						mBus = GameObject.Find("/Quest_Bus_Prefab(Clone)").GetComponent<QuestMapCarrier>();
						if(mBus != null)
						{
							mTimer = mBus.Go(new Vector3(10.0f, 0.0f, 10.0f), mDefaultPos, () =>
							   {
							}, () =>
							   {
							});
						}
					}


					SetAnimation(3);
				}

				break;

			case 5:
				if(mTimer <= 0f)
				{
					mNowPlace.SetActive(true);
					mProgressCount++;
					// The counter jumps from 5 to 7, skipping 6, where TapNext does nothing; the
					// player appears 0.6 units along x from the landing point, with message 3.
					mProgressCount++;
					if(mPlayer != null)
					{
						mPlayer.transform.position = new Vector3(mDefaultPos.x + 0.6f, mDefaultPos.y, mDefaultPos.z);
						mPlayer.transform.localScale = Vector3.one;
					}
					SetMessage(3);
				}

				break;

			case 11:
			case 12:
				break;

			}
		}

		/// <summary>
		/// Taps only act at steps 0 to 2 and 7 to 9; Update's timers move steps 3 to 5, and Next
		/// handles step 10.
		/// </summary>
		public void TapNext()
		{
			switch(mProgressCount)
			{
			case 0:
				SetMessage(1);
				mProgressCount++;
				break;
			case 1:
				SetMessage(2);
				mProgressCount++;
				break;
			case 2:
				mProgressCount++;
				mTimer = 2f;
				ClearWindow();
				ClearImage();
				// The camera moves from its current position, angled up, to mDefaultPos, angled
				// down; Update step 3 starts on the 2 s timer set above, not on the camera.
				mCam.SetStartAnim(mCam.gameObject.transform.position, QuestMapCamera.AngleType.Up, 200, mDefaultPos, QuestMapCamera.AngleType.Down);
				break;
			case 3:

				break;
			case 4:
				break;
			case 5:
				break;
			case 6:
				break;
			case 7:
				SetMessage(4);
				mTutoReplay.SetActive(true);
				mProgressCount++;
				break;
			case 8:
				SetMessage(5);
				mProgressCount++;
				break;
			case 9:
				// The last tap step removes the window and mask, enables map input and shows the
				// finger 50 below its anchor, leaving step 10 for Next.
				ClearWindow();
				ClearImage();
				mProgressCount++;
				ClearInputMask();
				mWorld.InputEnable();
				if(mTapFinger != null)
				{
					mTapFinger.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -50f);
					mTapFinger.SetActive(true);
				}
				break;

			default:
				break;
			}
		}

		//ダイアログのPreOpenから呼ばれるので内部でnullチェック必要
		public static void Next(System.Action callback)
		{
			// Becomes true only when step 10 is handled, which delays the callback until the
			// progress call returns.
			bool is_second_call = false;

			if(I != null)
				switch(I.mProgressCount)
				{
				case 10:

					if(I != null)
					{
						if(I.mTapFinger != null)
						{
							I.mTapFinger.SetActive(false);
						}
						I.mProgressCount++;
						// The counter moves to 11 and input is masked again, so a repeated call
						// while the request is pending starts no second request.
						I.EnableInputMask();
					}

					//１回目
					is_second_call = true;
					TutorialProgress.NextProgress((result) =>
					{
						Action.Call(callback);
						//ここで有効化しないとメッセージボックス（次のステージへ）ボタンが押せなくなる
						UIManager.I.UIFooter.SetToggleInteractive(true, true, true, true, true);
						//２回目はここで止まる
						I.Close();
						I = null;
					});

					break;
				}

			// Example: at any step but 10, or with no instance, a non-null callback runs at once;
			// at step 10 it runs inside the NextProgress callback, before this object closes.
			if(!is_second_call && callback != null)callback();

		}

	}
}
