/*
 * Shows a tutorial as a dialog that steps through a list of messages over a dimmed background,
 * with an optional navigator character rendered into a RawImage. A SetupFirstNavi variant creates
 * the dialog, fills it through SetData and calls Open. Open fades the background in, scales the
 * window open and then shows the first message. Each Tap either finishes the message still being
 * typed or calls SetNextMessage, which lays out the arrow, focus image and window for the next
 * entry. After the last entry, SetNextMessage shrinks the window, fires the end-of-list callback
 * and destroys the dialog through Close.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using Soccer.Common;
using Soccer.UI.Dialog;

namespace Soccer.UI.Tutorial
{
	//===========================================================================
	public class UI_TutorialOverlapDescription : UI_DialogAbstract
	{
		protected GameObject mWindow;
		protected UI_AdvMessageWindow mMsgSys;
		protected GameObject mBg;
		protected GameObject mArrow;
		protected GameObject mFocusItem;
		protected Image mFocusItemImage;
		protected GameObject mAnchor;
		protected GameObject mNaviModel;
		protected Animator mNaviAnim;
		protected RawImage mNaviRawImage;
		/// <summary>
		/// Passed as the navigator's initial AnimNo when Open builds the model.
		/// </summary>
		protected int mNaviShowType = 0;
		protected bool mIsDontMoveWindow = false;

		[SerializeField]
		protected Color mFadeColor = new Color(0,0,0,0);
		[SerializeField]
		protected List<TutorialMessage> mMessage = null;
		[SerializeField]
		protected UnityEvent mEndListCallback = null;
		[SerializeField]
		public Action mPreCloseCallback = null;

		/// <summary>
		/// Index of the next message SetNextMessage will show. While a message is on screen, this
		/// is one past it, so mCount-1 names the message whose end callback fires next.
		/// </summary>
		protected int  mCount = 0;
		/// <summary>
		/// Gates Tap. Open sets it, and it is cleared once the last message has been passed, so
		/// taps during the closing animation are ignored.
		/// </summary>
		protected bool mIsLoadEnd = false;

		public static readonly Vector2 cWindowUpPosition = new Vector2(0, 430);
		public static readonly Vector2 cWindowDownPosition = new Vector2(0, -430);
		public static readonly Vector3 cWindowCloseScale = new Vector3(1, 0, 1);
		/// <summary>
		/// When false, Close and OnDestroy leave the navigator model alive. NullNaviModel clears it
		/// when the model is owned elsewhere.
		/// </summary>
		protected bool mIsNaviModelDestroy = true;
		/// <summary>
		/// Character selector handed to SetupRenderNaviChar. A value of -1 makes Open hide the
		/// navigator image.
		/// </summary>
		protected int  mNaviCharType = 4;

		public static UI_TutorialOverlapDescription SetupFirstNavi(string name, UnityAction callback)
		{
			var olmdialog = UIManager.I.CreateDialog<UI_TutorialOverlapDescription>(ResourceInfo.UI.TutorialDialog.CreateTutorialOverlapDescription(), true);
			olmdialog.mBg.SetActive(true);

			var asset_bundle_name = AssetBundleManager.Tutorial.FirstNavi.FirstNaviName(name);
			// Loads asynchronously, so the dialog is returned at once without messages and opens
			// only when the asset arrives. The guard skips the setup if the dialog was destroyed
			// in the meantime.
			AssetBundleManager.I.LoadAsset(asset_bundle_name, Path.GetFileName(asset_bundle_name), (UnityEngine.Object asset) =>
				{
				 	if(olmdialog == null || olmdialog.gameObject == null)
					{
						return;
					}

					TutorialSO so = asset as TutorialSO;
					olmdialog.SetData(TutorialMessage.CopyListFromPortable(so.messageList), so.fadeColor, callback);
					olmdialog.mNaviCharType = so.naviChrId;
					olmdialog.mNaviShowType = so.naviChrAnimId;
					olmdialog.Open();
				}
			, "asset");

			return olmdialog;
		}

		public static UI_TutorialOverlapDescription SetupFirstNavi(TutorialSO so, UnityAction callback)
		{
			var olmdialog = UIManager.I.CreateDialog<UI_TutorialOverlapDescription>(ResourceInfo.UI.TutorialDialog.CreateTutorialOverlapDescription(), true);
			olmdialog.mBg.SetActive(true);

			olmdialog.SetData(TutorialMessage.CopyListFromPortable(so.messageList), so.fadeColor, callback);
			olmdialog.mNaviCharType = so.naviChrId;
			olmdialog.mNaviShowType = so.naviChrAnimId;
			olmdialog.Open();

			return olmdialog;
		}

		public static UI_TutorialOverlapDescription SetupFirstNaviWithoutOpen(string name, UnityAction callback)
		{
			// Shared static flag, reset on every call. It turns true once this load has filled the
			// dialog, so a caller can poll IsLoadTutorial before calling Open itself.
			sIsLoadTutorial = false;
			var olmdialog = UIManager.I.CreateDialog<UI_TutorialOverlapDescription>(ResourceInfo.UI.TutorialDialog.CreateTutorialOverlapDescription(), true);
			olmdialog.mBg.SetActive(true);

			var asset_bundle_name = AssetBundleManager.Tutorial.FirstNavi.FirstNaviName(name);
			AssetBundleManager.I.LoadAsset(asset_bundle_name, Path.GetFileName(asset_bundle_name), (UnityEngine.Object asset) =>
				{
					TutorialSO so = asset as TutorialSO;
					olmdialog.SetData(TutorialMessage.CopyListFromPortable(so.messageList), so.fadeColor, callback);
					olmdialog.mNaviCharType = so.naviChrId;
					olmdialog.mNaviShowType = so.naviChrAnimId;
					sIsLoadTutorial = true;
				}
			, "asset");

			return olmdialog;
		}

		private static bool sIsLoadTutorial = false;
		public static bool IsLoadTutorial()
		{
			return sIsLoadTutorial;
		}

		/// <summary>
		/// Rewrites the messages of the given asset in place, turning each &lt;br&gt; into a
		/// newline.
		/// </summary>
		public static void ReplaceNewline(TutorialSO so)
		{
			for(int i = 0;i < so.messageList.Count;i++)
			{
				so.messageList[i].message = so.messageList[i].message.Replace("<br>","\n");
			}
		}

		//-------------------------------------------------------------------------
		protected override void Awake()
		{
			base.Awake();

			mWindow = gameObject.transform.FindChild("Content/Window").gameObject;
			mMsgSys = mWindow.GetComponent<UI_AdvMessageWindow>();
			mBg = gameObject.transform.FindChild("Content/Bg").gameObject;
			mArrow = gameObject.transform.FindChild("Content/Anchor/Arrow").gameObject;
			mFocusItem = gameObject.transform.FindChild("Content/Anchor/Target").gameObject;
			mFocusItemImage = mFocusItem.GetComponent<Image>();
			mAnchor = gameObject.transform.FindChild("Content/Anchor").gameObject;
			mNaviRawImage = gameObject.transform.FindChild("Content/Window/RenderTexture").GetComponent<RawImage>();

			mWindow.SetActive(false);
			mBg.SetActive(true);
			mArrow.SetActive(false);
			mFocusItem.SetActive(false);
			mNaviRawImage.gameObject.SetActive(false);

			mIsNaviModelDestroy = true;
			// Flattened vertically so that the DOScale in Open grows the window from nothing.
			mWindow.transform.localScale = cWindowCloseScale;
			mNaviCharType = 4;
			mIsDontMoveWindow = false;
			mPreCloseCallback = null;
		}

		public void SetNaviChar(int navi_id)
		{
			mNaviCharType = navi_id;
		}

		public void SetDontMoveWindow()
		{
			mIsDontMoveWindow = true;
		}

		//-------------------------------------------------------------------------
		public override void Open()
		{
			mIsLoadEnd = true;
			mCount = 0;
			if(mMessage != null)
			{
				mWindow.SetActive(true);

				if(mNaviCharType == -1)
				{
					mNaviRawImage.gameObject.SetActive(false);
				}
				else if(mNaviModel == null)
				{
					// Creates a new empty root. SetupRenderNaviChar loads the character and camera
					// under it asynchronously, so mNaviAnim is picked up later in Update or
					// SetNextMessage.
					mNaviModel = new GameObject();
					SetupRenderNaviChar(mNaviModel, mNaviRawImage, mNaviCharType, mNaviShowType);
				}
				else
				{
					// Reuses a model supplied through SetNaviModel, taking its texture and
					// animator instead of building a new one.
					mNaviRawImage.gameObject.SetActive(true);
					mNaviRawImage.texture = GetRenderTexture(mNaviModel);
					mNaviAnim = mNaviModel.GetComponentInChildren<Animator>();
				}

				mBg.SetActive(true);
				mBg.GetComponent<Image>().DOColor(mFadeColor, 0.2f);

				// Positions the window for the first message before it opens. SetNextMessage
				// repeats this for each message.
				var msg = mMessage[mCount];
				if(!mIsDontMoveWindow)
				{
					if( msg.is_upwindow )
					{
						mWindow.GetComponent<RectTransform>().anchoredPosition = cWindowUpPosition;
					}
					else
					{
						mWindow.GetComponent<RectTransform>().anchoredPosition = cWindowDownPosition;
					}
				}

				// The first message appears only after the 0.2 s opening animation completes.
				mWindow.GetComponent<RectTransform>().DOScale(Vector3.one, 0.2f).OnComplete(() =>
					{
						SetNextMessage();
					}
				);

				mArrow.SetActive(false);
			}
			else
			{
				Close();
			}
		}

		//------------------------------------
		public override void Close()
		{
			// Releases the navigator texture and model unless ownership was handed away through
			// NullNaviModel. mNaviModel is then nulled, so the identical cleanup in OnDestroy does
			// nothing after Close.
			if(mNaviRawImage != null)
			{
				mNaviRawImage.texture = null;
			}

			if(mIsNaviModelDestroy && mNaviModel != null)
			{
				DestroyRenderNaviChar(mNaviModel);
			}
			mNaviModel = null;

			UnityEngine.Object.Destroy(gameObject);
		}

		public void OnDestroy()
		{
			if(mNaviRawImage != null)
			{
				mNaviRawImage.texture = null;
			}

			if(mIsNaviModelDestroy && mNaviModel != null)
			{
				DestroyRenderNaviChar(mNaviModel);
			}
			mNaviModel = null;
		}

		//-------------------------------------------------------------------------
		public void SetData(List<TutorialMessage> data, Color fade_color, UnityAction callback)
		{
			// Keeps the list itself, not a copy, and replaces each literal backslash-n pair in its
			// messages with a real newline. The end-of-list event is rebuilt, so listeners from an
			// earlier call are dropped.
			mMessage = data;
			foreach(var cell in data)
			{
				cell.message = cell.message.Replace("\\n", "\n");
			}
			mFadeColor = fade_color;
			mEndListCallback = new UnityEvent();
			if(callback != null)
			{
				mEndListCallback.AddListener(callback);
			}
			mCount = 0;
		}

		//-------------------------------------------------------------------------
		public void Tap()
		{
			if(mIsLoadEnd == false)
			{
				return;
			}

			// The first tap completes a message that is still typing, and a second tap advances to
			// the next message.
			if(mMsgSys.GetIsTalking())
			{
				mMsgSys.SetMessageSkipDirect();
			}
			else
			{
				SetNextMessage();
			}
		}

		public void Update()
		{
			// The model arrives asynchronously, so the animator is looked up every frame until it
			// is found. After that, the mouth animation follows whether text is still being typed.
			if(mNaviAnim == null && mNaviModel != null)
			{
				mNaviAnim = mNaviModel.GetComponentInChildren<Animator>();
			}

			if(mNaviAnim != null)
			{
				if(mMsgSys.GetIsTalking())
				{
					mNaviAnim.SetBool("IsMouthAnim", true);
				}
				else
				{
					mNaviAnim.SetBool("IsMouthAnim", false);
				}
			}
		}

		// 成功したらコールバック
		public static void SetupDefaultRenderNaviChar(GameObject root, RawImage render, int anim_type = -1, Action callback = null)
		{
			// Reads the character and default animation from the tutorial asset, with -1 meaning
			// the asset's own animation. If the asset is not a TutorialSO, nothing is built and
			// callback never runs.
			render.gameObject.SetActive(false);
			
			var asset_bundle_name = AssetBundleManager.Tutorial.Tuto.CheckReporter();
			AssetBundleManager.I.LoadAsset(asset_bundle_name, Path.GetFileName(asset_bundle_name), (UnityEngine.Object asset) =>
				{
					TutorialSO so = asset as TutorialSO;
					if(so == null)
					{
						return;
					}
					if(anim_type == -1)
					{
						anim_type = so.naviChrAnimId;
					}
					SetupRenderNaviChar(root, render, so.naviChrId, anim_type, callback);
				}
			, "prefab");
		}

		// 成功したらコールバック
		public static void SetupRenderNaviChar(GameObject root, RawImage render, int char_type = 4, int anim_type = 0, Action callback = null )
		{
			if(render == null)
			{
				return;
			}
			if(root == null)
			{
				return;
			}
			render.gameObject.SetActive(false);
			// The camera and model are later parented to root, so both render at this fixed world
			// position.
			root.transform.position = new Vector3(500,500,500);
			int teamNo = 1;
			// Only manager characters 0 to 2 depend on the team. The team id falls back to 1 when
			// the user model is missing or its id is below 1.
			if(char_type < 3 && TutorialProgress.IsBeforeRegist() == false)
			{
				UserModelCache.I.Get( (userModel) =>
					{
						if(userModel == null)
						{
							teamNo = 1;
						}
						else
						{
							teamNo = userModel.TeamId;
							if(teamNo < 1)
								teamNo = 1;
						}
					}
				, false);
			}
			string chrResourcePath;
			// Types 0 to 2 pick manager model variants 1 to 3 for the team, 3 is a fixed trainer
			// path and 5 is Reporter(1). Type 4 and any other value fall through to Reporter(2).
			switch(char_type)
			{
				case 0:
					chrResourcePath = UI_AdvModel.GetManagerAssetBundlePath(teamNo, 1, 1);
				break;
				case 1:
					chrResourcePath = UI_AdvModel.GetManagerAssetBundlePath(teamNo, 2, 1);
				break;
				case 2:
					chrResourcePath = UI_AdvModel.GetManagerAssetBundlePath(teamNo, 3, 1);
				break;
				case 3:
					chrResourcePath = "UI/Dialog/Adv/ChrModel/advmodelchr_trainer";
				break;
				default:
				case 4:
					chrResourcePath = AssetBundleManager.ADV.Reporter(2);
				break;
				case 5:
					chrResourcePath = AssetBundleManager.ADV.Reporter(1);
				break;
			}
			var asset_bundle_name = chrResourcePath;
			AssetBundleManager.I.LoadAsset(asset_bundle_name, Path.GetFileName(asset_bundle_name), (UnityEngine.Object asset) =>
				{
					// If anything is destroyed or missing when the load finishes, the method
					// returns silently and the callback is skipped.
					if(!root || root == null)
					{
						return;
					}
					if(!asset || asset == null)
					{
						return;
					}
					if(render == null || render.gameObject == null)
					{
						return;
					}
					GameObject navi_obj = UnityEngine.Object.Instantiate(asset) as GameObject;
					if(navi_obj == null)
					{
						return;
					}
					navi_obj.name = "NaviChrObj";
					UI_AdvModel.ResetAssetBundleChrShader(navi_obj);
					// Layer 30 matches the camera's culling mask below, so this camera sees only
					// the navigator.
					TransformTool.SetLayerNo (navi_obj.transform, 30);
					var navi_anim = navi_obj.GetComponent<Animator>();
					if(navi_anim != null)
					{
						navi_anim.SetInteger("AnimNo", anim_type);
						navi_anim.updateMode = AnimatorUpdateMode.UnscaledTime;
						var anim_pause = navi_anim.gameObject.AddComponent<TutoAnimCanceler>();
						anim_pause.InitInteger(navi_anim, 5, -1);
					}

					GameObject cam_obj = new GameObject();
					if(cam_obj == null)
					{
						return;
					}
					cam_obj.name = "NaviChrCam";
					cam_obj.transform.SetParent(root.transform);
					// Turned 180 degrees around Y and tilted by 5 degrees, the camera at local z
					// 14.3 faces back toward the model at the root's origin.
					cam_obj.transform.rotation = Quaternion.AngleAxis(180,Vector3.up)*Quaternion.AngleAxis(-5,Vector3.right);
					cam_obj.transform.localPosition = new Vector3(0, 0.77f, 14.3f);
					var cam_comp = cam_obj.AddComponent<Camera>();
					if(cam_comp == null)
					{
						return;
					}

					cam_comp.cullingMask = 1 << 30;
					render.gameObject.SetActive(true);
					// A 512x512 temporary texture with a 24-bit depth buffer. The transparent
					// clear colour leaves only the character visible in the RawImage.
					// DestroyRenderNaviChar releases it.
					cam_comp.targetTexture = RenderTexture.GetTemporary(512, 512, 24);
					cam_comp.backgroundColor = new Color(1,1,1,0);
					cam_comp.clearFlags = CameraClearFlags.SolidColor;
					cam_comp.fieldOfView = 12;
					cam_comp.nearClipPlane = 1;
					cam_comp.farClipPlane = 100;
					render.texture = cam_comp.targetTexture;

					navi_obj.transform.SetParent(root.transform);
					navi_obj.transform.localPosition = new Vector3(0,0,0);

					Soccer.Common.Util.Action.Call(callback);
				}
			, "prefab");
		}
		
		public static void DestroyRenderNaviChar(GameObject root)
		{
			if(root == null)
			{
				return;
			}
			// Finds the camera built by SetupRenderNaviChar and returns its temporary texture
			// before destroying the whole hierarchy.
			var cam_comp = root.GetComponentInChildren<Camera>();
			if(cam_comp != null)
			{
				if(cam_comp.targetTexture != null)
				{
					RenderTexture.ReleaseTemporary(cam_comp.targetTexture);
				}
				cam_comp.targetTexture = null;
			}
			UnityEngine.Object.Destroy(root);
		}

		public static Texture GetRenderTexture(GameObject mdl)
		{
			// Returns null while the camera does not exist yet, for example while the character is
			// still loading.
			var cam_comp = mdl.GetComponentInChildren<Camera>();
			if(cam_comp != null)
			{
				return cam_comp.targetTexture;
			}
			else
			{
				return null;
			}
		}

		// --------------------------------------------------------
		public GameObject GetNaviModel()
		{
			return mNaviModel;
		}
		public void SetNaviModel(GameObject navi_obj)
		{
			mNaviModel = navi_obj;
			if(mNaviModel != null)
			{
				mNaviAnim = mNaviModel.GetComponentInChildren<Animator>();
			}
		}
		/// <summary>
		/// Hands ownership of the model to the caller, so afterwards Close and OnDestroy only drop
		/// the reference.
		/// </summary>
		public void NullNaviModel()
		{
			mIsNaviModelDestroy = false;
		}

		// --------------------------------------------------------
		private void SetNextMessage()
		{
			// Shows mMessage[mCount] and advances. The previous message's end callback fires
			// first, so message n's callback runs as message n+1 appears.
			if(mCount < mMessage.Count)
			{
				if(mCount > 0)
				{
					mMessage[mCount-1].end_message_callback.Invoke();
				}

				var msg = mMessage[mCount];
				mCount++;
				if(!mIsDontMoveWindow)
				{
					if( msg.is_upwindow )
					{
						mWindow.GetComponent<RectTransform>().anchoredPosition = cWindowUpPosition;
					}
					else
					{
						mWindow.GetComponent<RectTransform>().anchoredPosition = cWindowDownPosition;
					}
				}

				if(mNaviAnim == null && mNaviModel != null)
				{
					mNaviAnim = mNaviModel.GetComponentInChildren<Animator>();
				}

				// Half the UI width for an 1136-unit-high layout at the current aspect ratio. On
				// 1920x1080, 1136*1920/1080*0.5 ≈ 1009.8, so the left and right anchors sit at x =
				// ±1009.8. Left wins when both flags are set.
				float half_sx = 1136f * Screen.width / Screen.height * 0.5f;
				if( msg.is_anchor_left)
				{
					mAnchor.GetComponent<RectTransform>().anchoredPosition = new Vector2(-half_sx, 0);
				}
				else if( msg.is_anchor_right)
				{
					mAnchor.GetComponent<RectTransform>().anchoredPosition = new Vector2(half_sx, 0);
				}
				else
				{
					mAnchor.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
				}

				if(msg.anim_id != -1 && mNaviAnim != null)
				{
					mNaviAnim.SetInteger("AnimNo", msg.anim_id);
					var anim_pause = mNaviAnim.gameObject.AddComponent<TutoAnimCanceler>();
					anim_pause.InitInteger(mNaviAnim, 5, -1);
				}

				if( msg.is_arrow )
				{
					mArrow.SetActive(true);
					// The arrow bounces: it resets 96 units from arrow_pos and tweens to 64 units
					// away over one second, looping forever. With is_arrowup it is flipped and
					// placed below the point, so arrow_pos (100,200) runs from (100,104) to
					// (100,136). DOKill first stops the previous message's loop.
					if( msg.is_arrowup )
					{
						mArrow.transform.localScale = new Vector3(1,-1,1);
						mArrow.GetComponent<RectTransform>().DOKill();
						mArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(msg.arrow_pos.x, msg.arrow_pos.y-(64+32));
						mArrow.GetComponent<RectTransform>().DOAnchorPos(new Vector2(msg.arrow_pos.x, msg.arrow_pos.y-64), 1f).SetLoops(-1);
					}
					else
					{
						mArrow.transform.localScale = new Vector3(1,1,1);
						mArrow.GetComponent<RectTransform>().DOKill();
						mArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(msg.arrow_pos.x, msg.arrow_pos.y+(64+32));
						mArrow.GetComponent<RectTransform>().DOAnchorPos(new Vector2(msg.arrow_pos.x, msg.arrow_pos.y+64), 1f).SetLoops(-1);
					}
				}
				else
				{
					mArrow.SetActive(false);
				}

				if( msg.image != null )
				{
					mFocusItem.SetActive(true);
					mFocusItemImage.sprite = msg.image;
					mFocusItem.GetComponent<RectTransform>().anchoredPosition = msg.image_pos;
				}
				else
				{
					mFocusItem.SetActive(false);
				}
				// Starts the typing that Tap and Update watch through GetIsTalking.
				mMsgSys.Setup(null, null, msg.message, null , null, false);
				mMsgSys.StartMove();
			}
			else
			{
				// At the end of the list, taps are blocked, the last message's end callback fires,
				// the overlays hide and mPreCloseCallback runs before the 0.2 s shrink.
				// mEndListCallback and Close run only when the shrink completes.
				mIsLoadEnd = false;
				if(mCount > 0)
				{
					mMessage[mCount-1].end_message_callback.Invoke();
				}

				mArrow.SetActive(false);
				mFocusItem.SetActive(false);
				mBg.GetComponent<Image>().DOColor(new Color(0,0,0,0), 0.2f);

				if(mPreCloseCallback != null)
				{
					Soccer.Common.Util.Action.Call(mPreCloseCallback);
				}

				mWindow.GetComponent<RectTransform>().DOScale(cWindowCloseScale, 0.2f).OnComplete(() =>
					{
						mEndListCallback.Invoke();
						Close();
					}
				);
			}
		}

	}
}
