using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.IO;
using Soccer.Common;
using Soccer.UI.Dialog;

namespace Soccer.UI.Tutorial
{
	public class UI_TutoProgGacha: UI_TutorialProgressInSceneBase
	{
		/// <summary>
		/// Set by Build; Next does nothing while it is false, even if an instance exists.
		/// </summary>
		private static bool is_exec_tutorial;
		/// <summary>
		/// Starts at -1 and waits there until both the asset load and the fade-in have finished;
		/// SetNext6 and SetNext9 move it from 6 to 7 and from 9 to 10.
		/// </summary>
		private int mProgressCount;
		private int mGachaButtonIndex;
		private GameObject mGachaButton;
		private int mBackButtonIndex;
		private GameObject mBackButton;
		/// <summary>
		/// Holds the dialog that was current when this object woke; Close shuts it instead of this
		/// tutorial when the counter is 5.
		/// </summary>
		private UI_DialogAbstract mGachaDialog;
		private TutorialSO mSO;
		/// <summary>
		/// Whichever of the asset callback (mIsLoadingEnd) and Next at step -1 (mIsFadeInEnd) runs
		/// second moves the counter to 1 and shows message 1.
		/// </summary>
		private bool mIsFadeInEnd;
		private bool mIsLoadingEnd;

		private static UI_TutoProgGacha I = null;

		public static void Build()
		{
			if(TutorialProgress.IsTutorialGacha())
			{
				is_exec_tutorial = true;
				UI_TutoProgGacha parent = UIManager.I.CreateDialog<UI_TutoProgGacha>(ResourceInfo.UI.TutorialDialog.CreateTutoProgGacha(), true);
			}
			else
			{
				is_exec_tutorial = false;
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

		void Update()
		{
			base.Update();

			// Leaving the gacha scene destroys the tutorial object, so it never outlives the
			// screen it points at.
			if(SceneManager.I.CurrentScene != SceneManager.Scene.Gacha)
			{
				Destroy(this.gameObject);
			}

			//魔法石無いとき、プレイヤボタン押せるようにする
			UserModelCache.I.Get((UserModel.Param model) =>
			{
				// Before step 5, a user with Gold below 25 gets the team footer button re-enabled;
				// this check runs on every frame.
				if(mProgressCount < 5 &&
				   model.ext.Gold < 25)
				{
					UIManager.I.UIFooter.OnTeamButton(true);
				}
			});
		}

		//============================================================================================================//
		//* init *//

		protected override void Awake()
		{
			I = this;
			base.Awake();
			mGachaDialog = UIManager.I.GetCurrentDialog();
			mProgressCount = -1;
			mIsFadeInEnd = false;
			mIsLoadingEnd = false;

			// Loads the tutorial asset asynchronously; the callback makes every message that has
			// an end callback advance through TapNext, then opens the window, which shows message
			// 0.
			AssetBundleManager.I.LoadAsset(AssetBundleManager.Tutorial.Tuto.TutoProgGacha(), Path.GetFileName(AssetBundleManager.Tutorial.Tuto.TutoProgGacha()), (UnityEngine.Object asset) =>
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
				mIsLoadingEnd = true;
				// Example: if Next already saw step -1, the counter jumps straight from -1 to 1
				// here; otherwise Next does this when it arrives.
				if(mIsFadeInEnd)
				{
					I.mProgressCount = 1;
					I.SetMessage(1);
				}

			}, "asset");

			UIManager.I.UIHeader.OffButton();

			// Taps on the window go to TapNext, and the input mask keeps taps off the scene until
			// a step clears it.
			mTapExecution = TapNext;
			EnableInputMask();

		}

		private void OffTopButtons()
		{
			mGachaButton = GameObject.Find("/UIView/UI_GachaSelectDialog(Clone)/Scroll View/Viewport/Content/GachaList/GachaBox/Btn_Gacha1");
			mGachaButtonIndex = AddOffButtonList(mGachaButton);
			AddOffButtonList(GameObject.Find("/UIView/UI_GachaSelectDialog(Clone)/Scroll View/Viewport/Content/GachaList/GachaBox/Btn_Gacha11"));
			GameObject go = GameObject.Find("/UIView/UI_GachaSelectDialog(Clone)/TopButton/Btn_BuyDia");
			AddOffButtonListImage(go);
			Image[] images = go.GetComponentsInChildren<Image>(true);
			foreach(Image image in images)
			{
				image.color = Color.gray;
			}
		}

		/// <summary>
		/// Adds the first child of each BannerList child to the off-button list, skipping children
		/// named Caption and children that have none.
		/// </summary>
		public void OffBannerButtons()
		{
			//バナー
			GameObject bannerList = GameObject.Find("/UIView/UI_GachaSelectDialog(Clone)/Scroll View/Viewport/Content/BannerList");
			int count = bannerList.transform.childCount;
			for(int i = 0; i < count; i++)
			{
				Transform mask = bannerList.transform.GetChild(i);
				if(mask != null && mask.name != "Caption" && mask.childCount > 0)
				{
					AddOffButtonList(mask.GetChild(0).gameObject);
				}
			}
		}

		public override void Open()
		{
			base.Open();
			SetMessage(0);
		}
		public override void Close()
		{
			// At step 5 the user is doing the first pull, so Close shuts the captured dialog and
			// leaves this object in place; any other step restores the header buttons and destroys
			// this object.
			if(mProgressCount == 5)
			{
				mGachaDialog.Close();
			}
			else
			{
				if(mTapFinger != null)
				{
					mTapFinger.transform.SetParent(mAnchor.transform, false);
				}
				UIManager.I.UIHeader.OnButton();
				base.Close();
				Destroy(this.gameObject);
			}
		}
		//============================================================================================================//
		//* callback *//

		public void TapNext()
		{
			// Steps that only break are advanced by Next, so taps at those steps do nothing.
			switch(mProgressCount)
			{
			case -1:
			case 0:
				break;
			case 1:
				mProgressCount++;
				SetMessage(2);
				break;

			case 2:
				mProgressCount++;
				SetMessage(3);
				break;

			case 3:

				mProgressCount++;
				SetMessage(4);

				// The button is found under GachaBtnPrefab(Clone), and both arrow and finger are
				// reparented onto it so they move with it.
				mGachaButton = GameObject.Find("/UIView/UI_GachaSelectDialog(Clone)/Scroll View/Viewport/Content/GachaList/GachaBox/GachaBtnPrefab(Clone)/Btn_Gacha1");
				mArrow.transform.SetParent(mGachaButton.transform, false);
				// DOKill stops the previous bob tween before a new one starts: the arrow goes from
				// 96 to 64 above the anchor over 1 s and restarts forever.
				mArrow.GetComponent<RectTransform>().DOKill();
				mArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 96f);
				mArrow.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0f, 64f), 1f).SetLoops(-1, LoopType.Restart);
				SetTapFingerAnimReverse();
				mTapFinger.transform.SetParent(mGachaButton.transform, false);
				mTapFinger.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

				break;

			// The next press goes to the real gacha button: the window, image and mask are
			// cleared, leaving the counter at 5 for Next.
			case 4:
				mArrow.transform.SetParent(mAnchor.transform, false);
				ClearArrow();
				mTapFinger.SetActive(true);
				ClearWindow();
				ClearImage();
				ClearInputMask();
				mProgressCount++;
				break;

			case 5:

				break;

			case 6:

				break;

			case 7:

				mProgressCount++;

				SetMessage(6);
				// Only the back button registered by SetNext6 is re-enabled, and the arrow and
				// finger move onto it.
				ButtonOn(mBackButtonIndex);
				mArrow.GetComponent<RectTransform>().SetParent(mBackButton.transform);
				mArrow.GetComponent<RectTransform>().DOKill();
				mArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 96f);
				mArrow.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0f, 64f), 1f).SetLoops(-1, LoopType.Restart);
				mTapFinger.GetComponent<RectTransform>().SetParent(mBackButton.transform);
				mTapFinger.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
				break;

			// Clears the window and mask so the back press reaches the dialog; the counter then
			// waits at 9 for Next.
			case 8:
				//一連の流れのため
				ClearWindow();
				ClearImage();
				ClearInputMask();
				mArrow.GetComponent<RectTransform>().SetParent(mAnchor.transform);
				ClearArrow();
				mTapFinger.SetActive(true);
				mProgressCount++;
				break;

			case 9:

				break;

			// Takes down the club-button hint set by SetNext9 and ends at 11, where neither
			// TapNext nor Next acts.
			case 10:

				mProgressCount++;
				mTapFinger.SetActive(true);
				mArrow.GetComponent<RectTransform>().SetParent(mAnchor.transform);
				ClearArrow();

				ClearWindow();
				ClearImage();
				ClearInputMask();

				break;

			case 11:
			case 12:
				break;
			}
		}

		/// <summary>
		/// Runs at step 6: shows message 5, moves to 7, rebuilds the off-button list with the
		/// result dialog's buttons and keeps the back button's index for TapNext step 7.
		/// </summary>
		public void SetNext6()
		{
			I.SetMessage(5);
			I.mProgressCount++;
			DeleteButtonList();
			//回すのみ
			mBackButton = GameObject.Find("/UIView/UI_GachaResultDialog(Clone)/Contents/ButtonBack");
			mBackButtonIndex = AddOffButtonList(mBackButton);
			//単発
			GameObject go = GameObject.Find("/UIView/UI_GachaResultDialog(Clone)/Contents/ReplaySingle/ButtonGacha");
			AddOffButtonList(go);
			//引き直す
			go = GameObject.Find("/UIView/UI_GachaResultDialog(Clone)/Contents/ButtonChangePlayers");
			AddOffButtonList(go);
		}

		/// <summary>
		/// Runs at step 9: shows message 7, moves to 10, locks the gacha button, leaves only the
		/// first footer toggle interactive and points the arrow at the club button.
		/// </summary>
		public void SetNext9()
		{
			mArrow.transform.SetParent(mAnchor.transform, false);
			SetMessage(7);
			mProgressCount++;

			OnMask();
			GameObject.Find("/UIView/UI_GachaSelectDialog(Clone)/Scroll View/Viewport/Content/GachaList/GachaBox/GachaBtnPrefab(Clone)/Btn_Gacha1").GetComponent<Button>().interactable = false;
			UIManager.I.UIFooter.SetToggleInteractive(true, false, false, false, false);

			GameObject footer = GameObject.Find("/UIView/UI_Footer(Clone)/ClubButton");

			mArrow.transform.SetParent(footer.transform, false);
			mArrow.GetComponent<RectTransform>().DOKill();
			mArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 126f);
			mArrow.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0f, 94f), 1f).SetLoops(-1, LoopType.Restart);

			mTapFinger.GetComponent<RectTransform>().SetParent(footer.transform);
			mTapFinger.GetComponent<RectTransform>().localScale = Vector3.one;
			mTapFinger.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 30f);
			// Without the worldPositionStays argument the finger keeps its world position, so it
			// stays 30 above the club button under the anchor, hidden until TapNext step 10.
			mTapFinger.GetComponent<RectTransform>().SetParent(mAnchor.transform);
			mTapFinger.SetActive(false);
		}

		public static void Next()
		{
			if(is_exec_tutorial && I != null)
				switch(I.mProgressCount)
				{
				case -1:

					I.mIsFadeInEnd = true;
					if(I.mIsLoadingEnd)
					{
						I.mProgressCount = 1;
						I.SetMessage(1);
					}
					break;

				case 0:
					I.mProgressCount++;
					I.SetMessage(1);
					break;

				case 1:
				case 2:
				case 3:
				case 4:
					break;

				// The first pull has begun, so the finger and mask are removed and the counter
				// moves to 6 for SetNext6.
				case 5:
					I.mTapFinger.transform.SetParent(I.mAnchor.transform, false);
					I.ClearTapFinger();
					I.OffMask();
					I.mProgressCount++;
					break;

				case 6:
					I.SetNext6();
					break;

				case 7:
					break;

				case 8:
					break;
				
				case 9:
					I.SetNext9();
					break;

				case 10:
					break;
				}
		}
	}
}
