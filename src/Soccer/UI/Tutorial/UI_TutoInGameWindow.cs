/*
 * Drives a singleton in-match tutorial dialog that shows chained guide messages, captions, cursors
 * and a skip strip. Static entry points forward to private instance methods on `I`, the instance
 * set in `Awake`. `OpenWindow` tweens the window open, and `OpenMessage` then shows
 * `mMessageSet[mNowId]`. `Tap` or the per-message timer in `Update` follows `next_id` until it
 * reaches -1, and `CloseWindow` then reports `mStartId`. The last entry of `mMessageSet` is a
 * scratch slot that the free-text and option setters rewrite. `mStatus` keeps these steps in order
 * across the tweens.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Soccer.Common;
using Soccer.UI.Dialog;

namespace Soccer.UI.Tutorial
{
	using Common = Soccer.Common;
	/// <summary>
	/// Each `SetMessageStopped`/`GameStart`/`CamTutorial` helper picks a start id, installs a
	/// per-message callback and an end-of-chain callback, then opens the window; later calls
	/// replace earlier callbacks, since each slot holds one delegate.
	/// </summary>
	public class UI_TutoInGameWindow : UI_DialogAbstract
	{
		/// <summary>
		/// Lifecycle is Wait → Open (scale-in tween running) → Disp (message shown, timer and taps
		/// active) → Close (scale-out tween running) → Wait.
		/// </summary>
		public enum WindowStatus
		{
			/// <summary>
			/// Idle and hidden; a new message reopens the window from here.
			/// </summary>
			Wait,
			/// <summary>
			/// Set by `OpenWindow` while the window scales in; `OpenMessage` runs from the tween's
			/// completion.
			/// </summary>
			Open,
			/// <summary>
			/// Set by `OpenMessage`; only in this state does `Update` count `mTimer` and
			/// auto-advance.
			/// </summary>
			Disp,
			/// <summary>
			/// Set by `CloseWindow` until its scale-out tween completes and returns the status to
			/// Wait.
			/// </summary>
			Close,
		}

		/// <summary>
		/// Current window; `Awake` overwrites it after closing any previous one, and `Destroy`
		/// clears it, so every static call is a no-op while it is null.
		/// </summary>
		static private UI_TutoInGameWindow I = null;

		/// <summary>
		/// Anchored position used for messages whose `is_upwindow` is set; other messages sit at
		/// the shared down position raised by 40.
		/// </summary>
		public static readonly Vector2 cWindowUpPosition = new Vector2(0f, 390f);

		private GameObject mWindow = null;
		[SerializeField] private UnityEngine.UI.RawImage mPuniconImage = null;
		[SerializeField] private UnityEngine.UI.Image mFlickImage = null;
		[SerializeField] private RectTransform mFlickImageRectTransform = null;
		[SerializeField] private UI_OnAndOffController cont = null;
		[SerializeField] private UI_OnAndOffController mCursorController = null;
		[SerializeField] private UnityEngine.UI.Button mSkipButton = null;
		[SerializeField] private UI_AlphaFlashController mTapeTop = null;
		[SerializeField] private UI_AlphaFlashController mTapeBottom = null;
		[SerializeField] private UI_AlphaFlashController mTextTop = null;
		[SerializeField] private UI_AlphaFlashController mTextBottom = null;
		[SerializeField] private GameObject mTutoNowDisp = null;
		[SerializeField] private GameObject mTapReceiver = null;
		[SerializeField] private GameObject mCaption = null;
		[SerializeField] private UnityEngine.UI.Text mCaptionText = null;
		[SerializeField] private RectTransform mFingerRT = null;

		private UI_AdvMessageWindow mMsgSys = null;
		protected GameObject mNaviModel = null;
		protected Common.UIManager.LOAD2DBUSTUPCHR mNaviCharType = Common.UIManager.LOAD2DBUSTUPCHR.REPORTER;
		protected UnityEngine.UI.RawImage mNaviRawImage = null;
		protected Animator mNaviAnim = null;
		protected int mNaviShowType;
		protected bool mIsLoadNaviChr = false;
		public Action<int> mEndListCallback = null;
		public Action<int> mEndMessageCallback = null;
		public Action mEndMessageCallbackStatic = null;
		/// <summary>
		/// Indexed by message id; `next_id` chains entries and -1 ends a chain, so ids must stay
		/// equal to list positions.
		/// </summary>
		public List<TutoInGameMessage> mMessageSet;
		/// <summary>
		/// First id of the running chain, handed to `mEndListCallback` when the window closes.
		/// </summary>
		private int mStartId;
		/// <summary>
		/// Id of the message on screen, or -1 when nothing is queued; `OpenMessage` closes the
		/// window for -1 or any id past the list.
		/// </summary>
		private int mNowId;
		/// <summary>
		/// Seconds the current message has been displayed; reset by `OpenMessage` and compared with
		/// its `waittime`.
		/// </summary>
		private float mTimer;
		private GameObject mExplain = null;
		private Action mSkipTutorialAction;

		public WindowStatus mStatus;
		/// <summary>
		/// Elapsed time for the camera demo; `StartCamTutorial` resets it before each run.
		/// </summary>
		private float mCamTutoTimer;

		/// <summary>
		/// `is_movie` false destroys the logo image at once, so the later logo calls must check for
		/// null or be skipped in that mode.
		/// </summary>
		public static void MakeInGameTutorialWindow(bool is_movie=false)
		{
			ResourceInfo prefab = ResourceInfo.UI.TutorialDialog.CreateTutorialInGameWindow();
			UI_TutoInGameWindow win = UIManager.I.CreateDialog<UI_TutoInGameWindow>(prefab, true);

			if (!is_movie)
			{
				// The image is reached through `I`, which `Awake` assigns, not through the
				// returned `win`.
				GameObject.Destroy(I.mPuniconImage.gameObject);
				I.mPuniconImage = null;
			}

			win.Open();
		}

		//外部に公開している処理はStatic経由で呼ばれる Instanceはローカル処理
		public static void SetMessage(int message_id)
		{
			if (I != null)
			{
				I.SetMessageLocal(message_id);
			}
		}

		public static void SetCaption(string message)
		{
			if (I != null)
			{
				I.SetCaptionLocal(message);
				I.StartCaptionLocal();
			}
		}

		public static void EndCaption()
		{
			if (I != null)
			{
				I.EndCaptionLocal();
			}
		}

		public static void EndCaptionDirect()
		{
			if (I != null)
			{
				I.EndCaptionDirectLocal();
			}
		}

		public static void SetCaptionHigh()
		{
			if (I != null)
			{
				I.SetCaptionHighLocal();
			}
		}

		public static void SetCaptionNormal()
		{
			if (I != null)
			{
				I.SetCaptionNormalLocal();
			}
		}

		public static void SetMessageStringEternal(string message,bool is_upwindow=false)
		{
			if (I != null)
			{
				// Hiding the next-message cursor matches this mode, where the text stays until
				// replaced or force-closed.
				I.mCursorController.mIsEnable = false;

				// A -1 wait disables the timer and `is_tap` false disables taps, so the message
				// never advances by itself.
				I.SetOptTimeLocal(-1f);
				I.SetOptIsTapLocal(false);

				I.SetMessageStringLocal(message, is_upwindow);
			}
		}

		public static void SetMessageString(string message, bool is_upwindow = false)
		{
			if (I != null)
			{
				// A 1 second wait on the scratch slot, whose `next_id` is -1, shows the text
				// briefly and then closes the window.
				I.SetOptTimeLocal(1f);

				I.SetMessageStringLocal(message, is_upwindow);
			}
		}

		public static void SetOptTime(float time)
		{
			if (I != null)
			{
				I.SetOptTimeLocal(time);
			}
		}

		public static void SetOptIsTap(bool is_tap)
		{
			if (I != null)
			{
				I.mCursorController.mIsEnable = true;
				I.SetOptIsTapLocal(is_tap);
			}
		}
		public static void SetOptIsTapDelay(bool is_tap,float timer)
		{
			if (I != null)
			{
				I.mCursorController.mIsEnable = true;
				I.SetOptIsTapDelayLocal(is_tap, timer);
			}
		}

		/// <summary>
		/// The callback fires only for the next message end; `CallEndMessageStatic` passes the
		/// field by reference to `CallOnce`, which lets the helper consume it.
		/// </summary>
		public static void SetEndMessageCallbackOnce(Action callback)
		{
			if (I != null)
			{
				I.mEndMessageCallbackStatic = callback;
				I.SetEndMessageCallbackLocal(I.CallEndMessageStatic);
			}
		}

		public static void ForceClose()
		{
			if (I != null)
			{
				I.ForceCloseLocal();
			}
		}

		public static void SetEndWindowCallback(Action<int> callback)
		{
			if (I != null)
			{
				I.SetEndWindowCallbackLocal(callback);
			}
		}

		public static void SetEndMessageCallback(Action<int> callback)
		{
			if (I != null)
			{
				I.SetEndMessageCallbackLocal(callback);
			}
		}

		public static void DispPuniconLogo()
		{
			if (I != null)
			{
				I.mPuniconImage.enabled = true;
				// Alpha starts at 0 and tweens to opaque white over 0.2 s, giving a fade-in.
				I.mPuniconImage.color = new Color(1f, 1f, 1f, 0f);
				I.mPuniconImage.DOColor(Color.white, 0.2f);
			}
		}

		public static void HidePuniconLogo()
		{
			if (I != null)
			{
				if (I.mPuniconImage != null)
				{
					// After the fade-out the whole object is destroyed; the logo cannot be shown
					// again without a new window.
					I.mPuniconImage.DOColor(new Color(1f, 1f, 1f, 0f), 0.2f).OnComplete(() =>
					{
						I.mPuniconImage.enabled = false;
						GameObject.Destroy(I.mPuniconImage.gameObject);
					});
				}
			}
		}

		public static void SetFinger()
		{
			if (I != null)
			{
				I.SetFingerLocal();
			}
		}

		public static void HideFinger()
		{
			if (I != null)
			{
				I.HideFingerLocal();
			}
		}

		public static void DispFlickCursor()
		{
			if (I != null)
			{
				I.mFlickImage.enabled = true;
				// Y scale starts at 0 so the cursor unrolls vertically to full size in 0.25 s;
				// `HideFlickCursor` runs the reverse and disables the image at the end.
				I.mFlickImageRectTransform.localScale = new Vector3(1f,0f,1f);
				I.mFlickImageRectTransform.DOScale(Vector3.one, 0.25f);
			}
		}

		public static void HideFlickCursor()
		{
			if (I != null)
			{
				I.mFlickImageRectTransform.DOScale(new Vector3(1f, 0f, 1f),0.25f).OnComplete(() =>
				{
					I.mFlickImage.enabled = false;
				});
			}
		}

		public static void AppearDesc()
		{
			if (I != null)
			{
				I.mTutoNowDisp.SetActive(true);

				// Each tape strip starts 120 units past its resting spot (y ±121) and slides to ±1
				// in 0.5 s while fading in over 0.25 s.
				I.mTapeTop.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 121f);
				I.mTapeTop.gameObject.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0f, 1f), 0.5f);

				I.mTapeBottom.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -121f);
				I.mTapeBottom.gameObject.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, -1f), 0.5f);


				I.mTapeBottom.SetIn(0.25f, () =>
				{
				});

				I.mTapeTop.SetIn(0.25f, () =>
				{
				});

				// The skip button is made clickable before it slides from y 40 down to -20 into
				// view.
				I.mSkipButton.interactable = true;
				//渡されたスキップのパネルを表示する
				I.mSkipButton.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-80f, 40f);
				I.mSkipButton.gameObject.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-80, -20f), 0.5f);
			}
		}

		public static void HideDesc()
		{
			if (I != null)
			{
				I.mTutoNowDisp.SetActive(false);

				// Reverse of `AppearDesc`: strips slide back out to ±121 and fade out, and the
				// skip button is disabled before it slides up out of view.
				I.mTapeTop.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 1f);
				I.mTapeTop.gameObject.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0f, 121f), 0.5f);

				I.mTapeBottom.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -1f);
				I.mTapeBottom.gameObject.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, -121f), 0.5f);

				I.mTapeBottom.SetOut(0.25f);
				I.mTapeTop.SetOut(0.25f);

				I.mSkipButton.interactable = false;
				I.mSkipButton.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-80f, -20f);
				I.mSkipButton.gameObject.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-80, 40f), 0.5f);
			}


		}

		public static void Destroy()
		{
			if (I != null)
			{
				// `Close` releases the navi model first, so `OnDestroy` then finds `mNaviModel`
				// null and does not release it twice.
				I.Close();
				GameObject.Destroy(I.gameObject);
				I = null;
			}
		}

		//2ポーズの間に呼ぶ処理
		public static void SetMessageStopped1(Action end_callback)
		{
			if (I == null)
			{
				MakeInGameTutorialWindow();
			}

			// Chain 0 → 1 → 2 → end; the start id must be set before `OpenWindow` reads `mNowId`
			// for window placement.
			I.mStartId = 0;
			I.mNowId = 0;
			I.cont.mIsEnable = true;

			// The game is paused again after each message ends, so play stays frozen until the
			// end-of-chain callback unpauses it.
			SetEndMessageCallback((messageId) =>
			{
				GameManagerScript.I.SetTutoPause(true);
			});

			SetEndWindowCallback((startId) =>
			{
				I.cont.mIsEnable = false;
				Common.Util.Action.Call(end_callback);
				GameManagerScript.I.SetTutoPause(false);
				GameManagerScript.I.MtcTutoMsgEnd();
			});

			I.OpenWindow();
		}

		//2ポーズ目のポーズ解除前に呼び出す処理
		public static void SetMessageStopped2(Action end_callback)
		{
			if (I == null)
			{
				MakeInGameTutorialWindow();
			}

			// Same pause pattern as `SetMessageStopped1`, but on the chain 3 → 4 → end.
			I.mStartId = 3;
			I.mNowId = 3;
			I.cont.mIsEnable = true;

			SetEndMessageCallback((messageId) =>
			{
				GameManagerScript.I.SetTutoPause(true);
			});

			SetEndWindowCallback((startId) =>
			{
				I.cont.mIsEnable = false;
				Common.Util.Action.Call(end_callback);
				GameManagerScript.I.SetTutoPause(false);
				GameManagerScript.I.MtcTutoMsgEnd();
			});

			I.OpenWindow();
		}

		//カメラチュートリアル案内
		public static void SetMessageCamTutorial(Action end_callback)
		{
			if (I == null)
			{
				MakeInGameTutorialWindow();
			}

			// Message 8 has a 5 s wait and no tap, so it advances on its own as the camera demo
			// ends, and message 9 then waits for a tap.
			I.mStartId = 8;
			I.mNowId = 8;

			SetEndMessageCallback((messageId) =>
			{
				GameManagerScript.I.SetTutoPause(true);
			});

			SetEndWindowCallback((startId) =>
			{
				I.cont.mIsEnable = false;
				Common.Util.Action.Call(end_callback);
				GameManagerScript.I.SetTutoPause(false);
				GameManagerScript.I.MtcTutoMsgEnd();
			});

			// The demo coroutine starts before the window opens; `cont` is not enabled here,
			// unlike in the other chains.
			I.StartCamTutorial();

			I.OpenWindow();

			// The cursor stays hidden during the timed message; `ExecCamTutorial` turns it back on
			// when the demo ends.
			I.mCursorController.mIsEnable = false;
		}

		public static void SetSkipAction(Action action)
		{
			I.mSkipTutorialAction = action;
		}

		public void SkipTutorial()
		{
			// `CallOnce` receives the field by reference, so repeated skip calls do not run the
			// action again.
			Common.Util.Action.CallOnce(ref mSkipTutorialAction);
		}

		public void StartCamTutorial()
		{
			mCamTutoTimer = 0;

			StartCoroutine(ExecCamTutorial());
		}

		/// <summary>
		/// Timeline by `mCamTutoTimer` seconds: idle until 2, arrow over the zoom-out button,
		/// zoom-out pressed twice (at 2.15 and 2.5), arrow reset at 3, arrow over zoom-in at 4,
		/// zoom-in pressed twice (at 4.15 and 4.5), and cleanup at 5.
		/// </summary>
		private IEnumerator ExecCamTutorial()
		{
			RectTransform mArrow = gameObject.transform.FindChild("Content/Anchor/Arrow").gameObject.GetComponent<RectTransform>();
			UnityEngine.UI.Image mArrowImage = mArrow.gameObject.GetComponent<UnityEngine.UI.Image>();
			RectTransform mCamZoomIn = GameObject.Find("GameMain_prefab(Clone)/GameUI_prefab/BtnPinchNear").GetComponent<RectTransform>();
			RectTransform mCamZoomOut = GameObject.Find("GameMain_prefab(Clone)/GameUI_prefab/BtnPinchFar").GetComponent<RectTransform>();

			// One-shot flags: each timeline band spans several frames, and the flags make its
			// action run only on the first frame inside the band.
			bool is_animstart = false;
			bool is_camstart = false;
			bool is_camsecond = false;

			while (true)
			{
				if (mCamTutoTimer < 2f)
				{
					//2秒待ってから矢印出す
				}
				//フリック矢印：引く←
				else if (mCamTutoTimer < 2.15f)
				{
					if (!is_animstart)
					{
						mArrowImage.enabled = true;
						mArrow.DOKill();
						mArrow.anchorMax = mCamZoomOut.anchorMax;
						mArrow.anchorMin = mCamZoomOut.anchorMin;
						// The arrow copies the button's anchors and sits 42 right and 72 up; for a
						// button at (100, 50) it starts at (142, 122) and bobs to (142, 92) every
						// 0.5 s, looping.
						mArrow.anchoredPosition = new Vector2(mCamZoomOut.anchoredPosition.x + 42, mCamZoomOut.anchoredPosition.y + 42 + 30);

						mArrow.DOAnchorPos(new Vector2(mArrow.anchoredPosition.x, mArrow.anchoredPosition.y - 30f), 0.5f).SetLoops(-1);
						is_animstart = true;
						is_camstart = false;
						is_camsecond = false;
					}
				}
				//カメラ：引く
				else if (mCamTutoTimer < 2.5f)
				{
					if (!is_camstart)
					{
						Singleton<GameUIScript>.I.OnBtnPinchFar();
						is_camstart = true;
					}
				}
				//カメラ：引く
				else if (mCamTutoTimer < 3f)
				{
					if (!is_camsecond)
					{
						Singleton<GameUIScript>.I.OnBtnPinchFar();
						is_camsecond = true;
					}
				}

				//データ初期化
				else if (mCamTutoTimer < 4f)
				{
					// Clearing the flags here lets the zoom-in half of the timeline reuse them.
					is_animstart = false;
					is_camstart = false;
					is_camsecond = false;

					mArrowImage.enabled = false;
				}

				//フリック矢印：寄る→
				else if (mCamTutoTimer < 4.15f)
				{
					if (!is_animstart)
					{
						mArrowImage.enabled = true;
						mArrow.DOKill();
						mArrow.anchorMax = mCamZoomIn.anchorMax;
						mArrow.anchorMin = mCamZoomIn.anchorMin;
						mArrow.anchoredPosition = new Vector2(mCamZoomIn.anchoredPosition.x + 42, mCamZoomIn.anchoredPosition.y + 42 + 30);

						mArrow.DOAnchorPos(new Vector2(mArrow.anchoredPosition.x, mArrow.anchoredPosition.y - 30f), 0.5f).SetLoops(-1);
						is_animstart = true;
					}
				}
				//カメラ：寄る
				else if (mCamTutoTimer < 4.5f)
				{
					if (!is_camstart)
					{
						Singleton<GameUIScript>.I.OnBtnPinchNear();
						is_camstart = true;
					}
				}
				//カメラ：寄る
				else if (mCamTutoTimer < 5f)
				{
					if (!is_camsecond)
					{
						Singleton<GameUIScript>.I.OnBtnPinchNear();
						is_camsecond = true;
					}
				}
				else
				{
					mArrowImage.enabled = false;
					mArrow.DOKill();

					I.mCursorController.mIsEnable = true;

					break;
				}
				// The timer grows by `fixedDeltaTime` per rendered frame, so the bands run on that
				// step size, not on wall-clock time.
				mCamTutoTimer += Time.fixedDeltaTime;

				yield return null;
			}
		}


		public static void SetMessageGameStart()
		{
			if (I == null)
			{
				MakeInGameTutorialWindow();
			}

			// Chain 5 → 7 → end; entry 6 is not reached from 5. Closing reports the kickoff as
			// ready, and this chain installs no pause.
			I.mStartId = 5;
			I.mNowId = 5;
			I.cont.mIsEnable = true;

			SetEndMessageCallback((messageId) =>
			{
			});

			SetEndWindowCallback((startId) =>
			{
				I.cont.mIsEnable = false;

				GameManagerScript.I.MtcSetKickoffTutoOk();
			});

			I.OpenWindow();
		}


		protected override void Awake()
		{
			base.Awake();

			// Only one window lives at a time; the old one's `Close` releases its navi model, and
			// it then loses the static slot.
			if (I != null)
			{
				I.Close();
			}
			I = this;

			mWindow = gameObject.transform.FindChild ("Content/Window").gameObject;
			mMsgSys = mWindow.GetComponent<UI_AdvMessageWindow> ();
			mCursorController = gameObject.transform.FindChild("Content/Window/NextMessage").gameObject.GetComponent<UI_OnAndOffController>();

			mNaviRawImage = gameObject.transform.FindChild ("Content/Window/RenderTexture").GetComponent<UnityEngine.UI.RawImage> ();
			mNaviModel = new GameObject ();
			mNaviModel.name = "TutoInGameNaviChar";

			// The navi character is moved to (-500, -500, 500) once setup calls back, and its
			// camera stays off until `OpenWindow` enables it.
			UI_TutorialOverlapDescription.SetupDefaultRenderNaviChar(mNaviModel, mNaviRawImage, -1, () =>
			{
				mNaviModel.transform.position = new Vector3(-500, -500, 500);
			});
			if (mNaviModel.GetComponentInChildren<Camera>() != null)
			{
				mNaviModel.GetComponentInChildren<Camera>().enabled = false;
			}

			//ポーズボタン、TutoUIの優先度を表示テロップより前にする
			GameObject pause_btn = GameObject.Find("/GameTuto_prefab(Clone)/TutoUI_prefab/BtnPause");
			if (pause_btn != null)
			{
				// Existing listeners are replaced so the in-game pause button opens the tutorial
				// pause flow.
				pause_btn.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
				pause_btn.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
				{
					GameManagerScript.I.TutoPauseBtn();
					TutoPause();
				});
			}

			GameObject tuto_ui = GameObject.Find("/GameTuto_prefab(Clone)/TutoUI_prefab");
			if(tuto_ui != null)
			{
				// The tutorial UI canvas is put one sorting order above this dialog, so its pause
				// button draws over the telop.
				tuto_ui.GetComponent<Canvas>().sortingOrder = this.gameObject.GetComponent<Canvas>().sortingOrder + 1;
			}

			mWindow.SetActive(false);
			mFingerRT.gameObject.SetActive(false);
			// Start closed and scaled down, so the first `OpenWindow` always plays the scale-in
			// from the shared closed scale.
			mWindow.GetComponent<RectTransform>().localScale = UI_TutorialOverlapDescription.cWindowCloseScale;
			mTimer = 0f;
			mStartId = -1;
			mNowId = -1;

			mStatus = WindowStatus.Wait;

			mMessageSet = new List<TutoInGameMessage>()
			{
				new TutoInGameMessage() //messageset 0
				{
					message = "選手がシュートエリアに\n入りましたね！",
					waittime = -1f,
					next_id = 1,
					is_tap = true,
					is_upwindow = false
				},
				new TutoInGameMessage() //messageset 1
				{
					message = "<col #ff0000ff>シュート<colend>が表示されている時に\n<col #ff0000ff>フリック操作でシュート<colend>が\n可能です！",
					waittime = -1f,
					next_id = 2,
					is_tap = true,
					is_upwindow = false
				},
				new TutoInGameMessage() //messageset 2
				{
					message = "シュートエリアの範囲は\n選手の能力で変化します！",
					waittime = -1f,
					next_id = -1,
					is_tap = true,
					is_upwindow = false
				},
				new TutoInGameMessage() //messageset 3
				{
					message = "相手選手がボールを所持すると\n味方の選手は<col #ff0000ff>自動で\nディフェンス<colend>しますよ！",
					waittime = -1f,
					next_id = 4,
					is_tap = true,
					is_upwindow = false
				},
				new TutoInGameMessage() //messageset 4
				{
					message = "自分で<col #ff0000ff>選手の操作<colend>も可能で\n操作したい選手をタップすると\n<col #ff0000ff>操作が切り替わり<colend>ます！",
					waittime = -1f,
					next_id = -1,
					is_tap = true,
					is_upwindow = false
				},
				new TutoInGameMessage() //messageset 5
				{
					message = "さあ、練習試合をしますよ！\n試合では相手チームのゴールが\n<col #ff0000ff>常に画面の奥側<colend>です！",
					waittime = -1f,
					next_id = 7,
					is_tap = true,
					is_upwindow = false
				},
				new TutoInGameMessage() //messageset 6
				{
					message = "チュートリアル後は<col #ff0000ff>交代<colend>や\n<col #ff0000ff>監督指示<colend>も行えますよ。",
					waittime = -1f,
					next_id = 7,
					is_tap = true,
					is_upwindow = false
				},
				new TutoInGameMessage() //messageset 7
				{
					message = "それでは、味方に<col #ff0000ff>フリック<colend>して\nボールを渡し、試合を\n開始しましょう！",
					waittime = -1f,
					next_id = -1,
					is_tap = true,
					is_upwindow = false
				},
				new TutoInGameMessage() //messageset 8
				{
					message = "試合中のカメラは\n左下の<col #ff0000ff>ボタン<colend>を<col #ff0000ff>タップ<colend>して\n操作することが出来ます。",
					waittime = 5f,
					next_id = 9,
					is_tap = false,
					is_upwindow = true
				},
				new TutoInGameMessage() //messageset 9
				{
					message = "戦況や好みに合わせて\n調整してくださいね。",
					waittime = -1f,
					next_id = -1,
					is_tap = true,
					is_upwindow = true
				},
			};

			// Scratch entry at index `Count - 1`; `SetMessageString*`, `SetOptTime` and
			// `SetOptIsTap` all write to it, so no entry may be added after it.
			mMessageSet.Add(new TutoInGameMessage()
			{
				message = "input message",
				waittime = 1f,
				next_id = -1,
				is_tap = false,
				is_upwindow = false
			});
		}

		public static void TutoPause()
		{
			// Looked up before the dialog opens so both dialog callbacks can re-show or act on the
			// same button.
			GameObject btn_obj = GameObject.Find("/GameTuto_prefab(Clone)/TutoUI_prefab/BtnPause");

			UI_TutorialTrainingPauseDialog.CreateTutorialTrainingPauseDialog(() =>
			{
				//元ボタンを操作できるようにする
				GameManagerScript.I.MtcPauseBtn();

				//ポーズ解除時フリック感度設定を適用し直す
				GameManagerScript.I.PuniFlickSensi(DataManager.I.Config.FlickSensitive);

				btn_obj.SetActive(true);
			}, () =>
			{
				// Retiring runs the game-side retire and then tears down this window through
				// `Destroy`.
				GameManagerScript.I.TutoPauseToRetire();

				Destroy();
			});

			// Hidden while the pause dialog is open; only the resume callback shows it again.
			btn_obj.SetActive(false);
		}

		private void SetEndWindowCallbackLocal(Action<int> callback)
		{
			mEndListCallback = callback;
		}

		private void SetEndMessageCallbackLocal(Action<int> callback)
		{
			mEndMessageCallback = callback;
		}

		private void SetMessageLocal(int message_id)
		{
			mStartId = message_id;
			mNowId = message_id;

			// In Open the ids change only, and the pending scale-in completion shows the new id.
			// In Disp the current text is replaced at once, without firing the end-message
			// callback.
			switch (mStatus)
			{
				case WindowStatus.Wait:
				case WindowStatus.Close:
					{
						OpenWindow();
					}
					break;
				case WindowStatus.Open:
					{
					}
					break;
				case WindowStatus.Disp:
					{
						OpenMessage();
					}
					break;
			}
		}

		private void SetCaptionLocal(string text)
		{
			mCaptionText.text = text;
		}

		private void StartCaptionLocal()
		{
			mCaption.SetActive(true);

			// Killing the tween first drops a running `EndCaptionLocal` shrink, whose `OnComplete`
			// would otherwise deactivate the caption just shown.
			mCaption.GetComponent<RectTransform>().DOKill();
			mCaption.GetComponent<RectTransform>().localScale = new Vector3 (1, 0, 1);
			mCaption.GetComponent<RectTransform> ().DOScale (Vector3.one, 0.2f);
		}

		private void EndCaptionLocal()
		{
			mCaption.GetComponent<RectTransform> ().DOKill ();
			mCaption.GetComponent<RectTransform>().localScale = Vector3.one;
			// The scale resets to full before shrinking, so the 0.2 s close always starts from the
			// same size.
			mCaption.GetComponent<RectTransform> ().DOScale (new Vector3(1,0,1), 0.2f).OnComplete(()=>
				{
					mCaption.SetActive(false);
				});
		}

		private void EndCaptionDirectLocal()
		{
			if(mCaption.activeSelf)
			{
				mCaption.SetActive(false);
			}			
		}

		private void SetCaptionHighLocal()
		{
			mCaption.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 420, 0);
		}

		private void SetCaptionNormalLocal()
		{
			mCaption.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 380, 0);
		}

		private void SetOptIsTapLocal(bool is_tap)
		{
			// Changes the scratch slot and the tap receiver at once, so a scratch message already
			// on screen follows the new setting.
			mMessageSet [mMessageSet.Count - 1].is_tap = is_tap;	
			if(is_tap)
			{
				mTapReceiver.SetActive (true);
			}
			else
			{
				mTapReceiver.SetActive (false);
			}
		}

		private void SetOptIsTapDelayLocal(bool is_tap ,float timer)
		{
			StartCoroutine(SetOptIsTapCoroutine(is_tap, timer));
		}
		private IEnumerator SetOptIsTapCoroutine(bool is_tap, float timer)
		{
			// `WaitForSeconds` uses scaled time, so pausing through `timeScale` would also delay
			// the switch.
			yield return new WaitForSeconds(timer);
			if (I != null)
			{
				I.SetOptIsTapLocal(is_tap);
			}
		}
		private void SetFingerLocal()
		{
			mFingerRT.DOKill();
			mFingerRT.gameObject.SetActive(true);
			mFingerRT.anchoredPosition = new Vector2(200f, -215f);
			// The finger slides from y -215 up to 0 over 1 s and jumps back to the start on each
			// loop.
			mFingerRT.DOAnchorPos(new Vector2(200f, 0f), 1.0f).SetLoops(-1);
		}

		private void HideFingerLocal()
		{
			mFingerRT.DOKill();
			mFingerRT.gameObject.SetActive(false);
		}

		private void SetOptTimeLocal( float timer )
		{
			mMessageSet [mMessageSet.Count - 1].waittime = timer;
		}

		private void SetMessageStringLocal(string message, bool is_upwindow = false )
		{
			// Free-text messages always use the scratch slot, which becomes both the start and the
			// current id of a one-message chain.
			mStartId = mMessageSet.Count - 1;
			mNowId = mMessageSet.Count - 1;
			mMessageSet[mNowId].is_upwindow = is_upwindow;
			mMessageSet[mNowId].message = message;

			switch (mStatus)
			{
				case WindowStatus.Wait:
				case WindowStatus.Close:
					{
						OpenWindow();
					}
					break;
				case WindowStatus.Open:
					{
					}
					break;
				case WindowStatus.Disp:
					{
						OpenMessage();
					}
					break;
			}
		}
		/// <summary>
		/// Left empty so the dialog does not open by itself; the window appears only when a message
		/// is set.
		/// </summary>
		public override void Open()
		{

		}

		/// <summary>
		/// Only the navi model is released here; the window object stays alive and the static slot
		/// is unchanged.
		/// </summary>
		public override void Close()
		{
			if (mNaviModel != null)
			{
				UI_TutorialOverlapDescription.DestroyRenderNaviChar(mNaviModel);
			}
			mNaviModel = null;
		}

		public void OnDestroy()
		{
			if (mNaviModel != null)
			{
				UI_TutorialOverlapDescription.DestroyRenderNaviChar(mNaviModel);
			}
			mNaviModel = null;
		}

		//static経由だとOnceデリゲート、selfからだとfuncのコール
		private void CallEndMessageStatic(int messageId)
		{
			Common.Util.Action.CallOnce(ref mEndMessageCallbackStatic);
		}

		private void ForceCloseLocal()
		{
			// The current message's end callback fires before the id is cleared, and the window
			// closes at once, whatever the message's wait or tap settings.
			Common.Util.Action.Call(mEndMessageCallback, mNowId);
			mNowId = -1;
			CloseWindow();
		}

		private void OpenWindow()
		{
			mStatus = WindowStatus.Open;

			mWindow.SetActive(true);
			if (mNaviModel != null)
			{
				if (mNaviModel.GetComponentInChildren<Camera>() != null)
				{
					mNaviModel.GetComponentInChildren<Camera>().enabled = true;
				}
				mNaviRawImage.enabled = true;
			}

			// -1 is checked before indexing because `ForceCloseLocal` can leave `mNowId` at -1.
			if (mNowId != -1 && mMessageSet[mNowId].is_upwindow)
			{
				mWindow.GetComponent<RectTransform>().anchoredPosition = cWindowUpPosition;
			}
			else
			{
				mWindow.GetComponent<RectTransform>().anchoredPosition = new Vector2(UI_TutorialOverlapDescription.cWindowDownPosition.x, UI_TutorialOverlapDescription.cWindowDownPosition.y + 40);
			}

			RectTransform rt = mWindow.GetComponent<RectTransform>();
			rt.DOKill();
			// Messages start only after the scale-in completes, so calls made during Open just
			// update the ids.
			rt.DOScale(Vector3.one, 0.2f).OnComplete(() =>
			{
				OpenMessage();
			});
		}

		private void CloseWindow()
		{
			// Taps are blocked first, so a tap during the scale-out tween cannot advance a closed
			// chain.
			mTapReceiver.SetActive(false);

			// Leaving Disp at once stops `Update` from auto-advancing while the window shrinks.
			mStatus = WindowStatus.Close;

			mMsgSys.Setup(null, null, string.Empty, null, null);

			RectTransform rt = mWindow.GetComponent<RectTransform>();
			rt.DOKill();
			rt.DOScale(UI_TutorialOverlapDescription.cWindowCloseScale, 0.2f).OnComplete(() =>
			{
				if (mNaviModel != null && mNaviModel.GetComponentInChildren<Camera>() != null)
				{
					mNaviModel.GetComponentInChildren<Camera>().enabled = false;
				}

				// The end-of-chain callback runs before the status returns to Wait, so a new
				// message started from it cannot be reset to Wait by this completion.
				Common.Util.Action.Call(mEndListCallback, mStartId);
				mWindow.SetActive(false);
				mStatus = WindowStatus.Wait;
			});
		}

		private void NextMessageSet()
		{
			// The callback receives the id that is ending, before `mNowId` moves to its `next_id`.
			Common.Util.Action.Call(mEndMessageCallback, mNowId);
			mNowId = mMessageSet[mNowId].next_id;
		}

		private void OpenMessage()
		{
			// An end-of-chain id closes the window instead of indexing past the list.
			if (mNowId == -1 || mNowId >= mMessageSet.Count)
			{
				CloseWindow();
			}
			else
			{
				if (mNowId != -1 && mMessageSet[mNowId].is_upwindow)
				{
					mWindow.GetComponent<RectTransform>().anchoredPosition = cWindowUpPosition;
				}
				else
				{
					mWindow.GetComponent<RectTransform>().anchoredPosition = new Vector2(UI_TutorialOverlapDescription.cWindowDownPosition.x, UI_TutorialOverlapDescription.cWindowDownPosition.y + 40);
				}

				mStatus = WindowStatus.Disp;
				// The message system restarts the text for the new entry, and `mTimer` is reset
				// below so its `waittime` counts from here.
				mMsgSys.Setup(null, null, mMessageSet[mNowId].message, null, null);
				mMsgSys.StartMove();

				if (mMessageSet[mNowId].is_tap)
				{
					mTapReceiver.SetActive(true);
				}
				else
				{
					mTapReceiver.SetActive(false);
				}

				mTimer = 0f;
			}
		}

		private void Update()
		{
			switch (mStatus)
			{
				case WindowStatus.Open:
					{
					}
					break;
				case WindowStatus.Disp:
					{
						mTimer += Time.fixedDeltaTime;

						// A negative `waittime` means the message waits for taps only. With 5 s,
						// as in message 8, the chain advances on the first frame after `mTimer`
						// passes 5.
						if (mMessageSet[mNowId].waittime >= 0 && mTimer > mMessageSet[mNowId].waittime)
						{
							NextMessageSet();
							OpenMessage();
						}

						// The Animator is looked up lazily, because the navi model may finish
						// loading after the window opens.
						if (mNaviAnim == null)
						{
							mNaviAnim = mNaviModel.GetComponentInChildren<Animator>();
						}
						if (mNaviAnim != null)
						{
							// The mouth animation follows the text reveal, and it stops once the
							// message is fully shown.
							if (mMsgSys.GetIsTalking())
							{
								mNaviAnim.SetBool("IsMouthAnim", true);
							}
							else
							{
								mNaviAnim.SetBool("IsMouthAnim", false);
							}
						}
					}
					break;
				case WindowStatus.Close:
					{
					}
					break;
				case WindowStatus.Wait:
					{
					}
					break;
			}
		}

		//全画面がタップした時に使われるメソッド
		public void Tap()
		{
			// Bounds and `is_tap` are checked first, so taps during close or on timed messages are
			// ignored.
			if (mNowId >= 0 && mNowId < mMessageSet.Count && mMessageSet[mNowId].is_tap)
			{
				// The first tap completes the text reveal, and a later tap moves to the next
				// message.
				if (mMsgSys.GetIsTalking())
				{
					mMsgSys.SetMessageSkipDirect();
				}
				else
				{
					NextMessageSet();
					OpenMessage();
				}
			}
		}
	}
}
