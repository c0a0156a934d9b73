/*
 * Runs an in-scene tutorial overlay made of a message window, a full-screen background, a pointing
 * arrow, a tapping finger, a focus image and a rendered navigator character. Awake caches these
 * children under Content, hides them, starts the finger animation and turns off the footer
 * toggles. Open then builds the navigator render object that SetMessage needs. Each step calls
 * SetMessage with an index into mMessage, and Tap either finishes the message that is still typing
 * or runs mTapExecution. Subclasses disable buttons and add masks, and keep the returned indices
 * as handles to restore or hide them later.
 */
using UnityEngine;
using Soccer;
using Soccer.UI.Dialog;
using Soccer.Common;
using System.Collections.Generic;
using DG.Tweening;
using System;
using System.Linq;
using UnityEngine.UI;

namespace Soccer.UI.Tutorial
{
	public class UI_TutorialProgressInSceneBase : UI_DialogAbstract
	{
		protected int mNaviMdlId = 4;
		protected GameObject mWindow = null;
		protected GameObject mBg = null;
		protected GameObject mArrow = null;
		protected GameObject mTapFinger = null;
		protected GameObject mFocusItem = null;
		protected Image mFocusItemImage = null;
		protected GameObject mAnchor = null;
		/// <summary>
		/// Entries passed to AddOffButtonList. The position where an entry was added is the handle
		/// taken by ButtonOn, ButtonOnImage and ButtonOffImage. That handle stays valid until
		/// DeleteButtonList clears the list.
		/// </summary>
		protected List<GameObject> mMaskedButton;
		/// <summary>
		/// Masks made by MakeMask, addressed by the index it returns. Close clears the list and
		/// sets it to null, so the mask methods only work between Awake and Close.
		/// </summary>
		protected List<GameObject> mMaskRect;
		protected UI_AdvMessageWindow mMsgSys = null;

		protected int mNaviMdlAnimId = 0;
		protected GameObject	mNaviModel			= null;
		protected Animator		mNaviAnim			= null;
		protected RawImage		mNaviRawImage		= null;

		[SerializeField]
		protected List<TutorialMessage> mMessage = null;
		[SerializeField]
		protected GameObject mMaskPrefab = null;

		/// <summary>
		/// The action for the current step, run by Tap once the message has finished typing. Awake
		/// resets it to null, and subclasses assign it.
		/// </summary>
		protected Action mTapExecution;

	
		public override void Open()
		{
			// A leftover object with the same name is destroyed first, so only one navigator model
			// remains. Destroy takes effect at the end of the frame.
			GameObject naviModel = GameObject.Find( "Tutorial_BaseNaviModel" );
			if ( naviModel != null ) {
				GameObject.Destroy( naviModel );
			}

			// The navigator is built at most once per Open/Close cycle. SetMessage looks up its
			// Animator, so Open must come before the first SetMessage.
			if ( mNaviModel == null ) {
				mNaviModel			= new GameObject();
				mNaviModel.name		= "Tutorial_BaseNaviModel"; 
				UI_TutorialOverlapDescription.SetupRenderNaviChar( mNaviModel, mNaviRawImage, mNaviMdlId, mNaviMdlAnimId );
			}
			return;
		}
		public override void Close()
		{
			// OnDestroy also calls Close, so Close can run twice. The null checks make the second
			// call only reassign nulls.
			if( mMaskRect != null ) 
			{
				mMaskRect.Clear();
			}
			mMaskRect = null;

			if ( mNaviModel != null ) {
				UI_TutorialOverlapDescription.DestroyRenderNaviChar( mNaviModel ); 
			}
			mNaviModel = null;

			return;
		}
		public void OnDestroy()
		{
			Close();
		}

		public void Update()
		{
			// mNaviAnim stays null until SetMessage finds it, so the mouth flag starts following
			// the window's talking state only from the first message.
			if ( mNaviAnim != null ) {
				if ( mMsgSys.GetIsTalking() ) {
					mNaviAnim.SetBool( "IsMouthAnim", true );
				} else {
					mNaviAnim.SetBool( "IsMouthAnim", false );
				}
			}
		}

		protected override void Awake()
		{
			base.Awake();
			// These child paths under Content are fixed. A renamed child makes FindChild return
			// null and stops Awake.
			mWindow = gameObject.transform.FindChild("Content/Window").gameObject;
			mMsgSys = mWindow.GetComponent<UI_AdvMessageWindow>();

			mBg = gameObject.transform.FindChild("Content/Bg").gameObject;
			mArrow = gameObject.transform.FindChild("Content/Anchor/Arrow").gameObject;
			mTapFinger = gameObject.transform.FindChild("Content/Anchor/Tap").gameObject;
			mFocusItem = gameObject.transform.FindChild("Content/Anchor/Target").gameObject;
			mFocusItemImage = mFocusItem.GetComponent<Image>();
			mAnchor = gameObject.transform.FindChild("Content/Anchor").gameObject;
			mNaviRawImage = gameObject.transform.FindChild("Content/Window/RenderTexture").GetComponent<RawImage>();

			// Runs before the finger is hidden, so its looping tweens are already running whenever
			// a step activates it.
			SetTapFingerAnimNormal ();

			mWindow.SetActive(false);
			mBg.SetActive(false);
			mArrow.SetActive(false);
			mTapFinger.SetActive(false);
			mFocusItem.SetActive(false);
			mNaviRawImage.gameObject.SetActive(false);

			mMaskRect = new List<GameObject>();
			mMaskedButton = new List<GameObject>();

			mTapExecution = null;
			// The footer toggles are disabled as soon as the overlay wakes. Nothing in this class
			// turns them back on.
			MakeFooterMask();
		}


		protected int AddOffButtonList( GameObject parent ) 
		{
			// Only the first Button found under the parent is disabled. The parent is stored even
			// when it has no Button, so handles follow the call order: the third call returns 2.
			Button button = parent.GetComponentInChildren<Button>();
			if ( button != null ) {
				button.interactable = false;
			}

			mMaskedButton.Add( parent );
			return mMaskedButton.Count - 1;
		}

		protected void SetTapFingerAnimNormal()
		{
			// The wave grows from 0 to double size while fading to transparent, restarting every
			// second. The finger bobs between (50,-50) and (70,-70) every half second. Each tween
			// is killed first so repeated calls do not stack tweens.
			RectTransform rect = mTapFinger.transform.FindChild("Wave").gameObject.GetComponent<RectTransform>();
			rect.DOKill();
			rect.localScale = Vector3.zero;
			rect.DOScale( Vector3.one * 2.0f, 1.0f ).SetLoops( -1 );
			Image image = mTapFinger.transform.FindChild("Wave").gameObject.GetComponent<Image>();
			image.DOKill();
			image.DOColor( new Color( 1,1,1,0 ), 1.0f ).SetLoops( -1 );

			rect = mTapFinger.transform.FindChild("Finger").gameObject.GetComponent<RectTransform>();
			rect.DOKill();
			rect.anchoredPosition = new Vector2(50, -50);
			rect.DOAnchorPos( new Vector2(70,-70) , 0.5f ).SetLoops( -1, LoopType.Yoyo ).SetEase( Ease.OutCubic );
		}

		protected void SetTapFingerAnimReverse()
		{
			RectTransform rect = mTapFinger.transform.FindChild("Wave").gameObject.GetComponent<RectTransform>();
			rect.DOKill();
			rect.localScale = Vector3.zero;
			rect.DOScale( Vector3.one * 2.0f, 1.0f ).SetLoops( -1 );
			Image image = mTapFinger.transform.FindChild("Wave").gameObject.GetComponent<Image>();
			image.DOKill();
			image.DOColor( new Color( 1,1,1,0 ), 1.0f ).SetLoops( -1 );

			rect = mTapFinger.transform.FindChild("Finger").gameObject.GetComponent<RectTransform>();
			// Turns the finger a quarter turn about Z and moves it along the mirrored diagonal,
			// from (50,50) to (70,70).
			rect.localRotation = Quaternion.AngleAxis( 90.0f, Vector3.forward );
			rect.DOKill();
			rect.anchoredPosition = new Vector2(50, 50);
			rect.DOAnchorPos( new Vector2(70,70) , 0.5f ).SetLoops( -1, LoopType.Yoyo ).SetEase( Ease.OutCubic );
		}

		protected int AddOffButtonListImage( GameObject parent ) 
		{
			// Greys every Graphic under the parent, text included, and then disables its button as
			// AddOffButtonList does.
			Graphic[] images = parent.GetComponentsInChildren<Graphic>();
			foreach( Graphic image in images ) {
				image.color = (Color.gray);
			}

			return AddOffButtonList(parent);
		}

		protected GameObject ButtonOn( int index )
		{
			// An index outside the list, including one kept from before DeleteButtonList, returns
			// null instead of throwing.
			if( index < 0 || mMaskedButton.Count <= index ) 
			{
				return ( null );
			}

			GameObject targetButton = mMaskedButton[index];

			Button button = targetButton.GetComponentInChildren<Button>();
			if ( button != null ) {
				button.interactable = true;
			}

			// Also enables the button's tween controller when one exists.
			UI_ButtonTweenController buttonController = targetButton.GetComponentInChildren<UI_ButtonTweenController>();
			if( buttonController != null ) 
			{
				buttonController.enabled = true;
			}

			return (targetButton);
		}

		protected GameObject ButtonOnImage( int index )
		{
			if( index < 0 || mMaskedButton.Count <= index ) 
			{
				return ( null );
			}

			GameObject targetButton = mMaskedButton[index];

			Button button = targetButton.GetComponentInChildren<Button>();
			if ( button != null ) {
				button.interactable = true;
			}

			UI_ButtonTweenController buttonController = targetButton.GetComponentInChildren<UI_ButtonTweenController>();
			if( buttonController != null ) 
			{
				buttonController.enabled = true;
			}

			// Sets every Image under the entry to white.
			Image[] images = targetButton.GetComponentsInChildren<Image>();
			foreach( Image image in images ) {
				image.color = (Color.white);
			}

			return (targetButton);
		}

		protected GameObject ButtonOffImage( int index )
		{
			if( index < 0 || mMaskedButton.Count <= index ) 
			{
				return ( null );
			}

			GameObject targetButton = mMaskedButton[index];

			Button button = targetButton.GetComponentInChildren<Button>();
			if ( button != null ) {
				button.interactable = false;
			}

			Image[] images = targetButton.GetComponentsInChildren<Image>();
			foreach( Image image in images ) {
				image.color = (Color.gray);
			}

			return (targetButton);
		}

		protected int MakeMask( Rect rect ) 
		{
			// The mask is parented to this overlay and moved to the first sibling slot, so it
			// draws behind the other children. Its scale is reset because SetParent keeps the
			// world transform. For example, Rect(0,-200,640,100) gives anchoredPosition (0,-200)
			// and size 640x100.
			GameObject mask = GameObject.Instantiate( mMaskPrefab );
			mask.transform.SetParent( this.gameObject.transform );
			RectTransform mask_rect = mask.GetComponent<RectTransform>(); 
			mask_rect.anchoredPosition = new Vector2( rect.x, rect.y );
			mask_rect.sizeDelta = new Vector2( rect.width, rect.height );
			mMaskRect.Add( mask );

			mask.transform.SetSiblingIndex(0);
			mask.transform.localScale = Vector3.one;

			return ( mMaskRect.Count - 1);
		}

		protected void MakeFooterMask()
		{
			Singleton<UIManager>.I.UIFooter.SetToggleInteractive( false,false,false,false,false );
		}

		protected void OffMaskSingle( int index )
		{
			// Nothing checks the range here, so the index must be one returned by MakeMask.
			mMaskRect[index].SetActive( false );
		}

		public void Tap()
		{
			// A tap while text is still appearing shows the whole message. Only a later tap
			// advances the step.
			if ( mMsgSys.GetIsTalking() ) {
				mMsgSys.SetMessageSkipDirect();
			} else {
				Soccer.Common.Util.Action.Call( mTapExecution );
			}
		}

		public void SetAnimation( int index ) 
		{
			TutorialMessage msg = mMessage[index];
				// anim_id -1 leaves the navigator's animation unchanged. Every other call adds
				// another TutoAnimCanceler component to the Animator's object.
				if ( msg.anim_id != -1 && mNaviAnim != null )
				{
					mNaviAnim.SetInteger("AnimNo", msg.anim_id );

					TutoAnimCanceler cancel = mNaviAnim.gameObject.AddComponent<TutoAnimCanceler>();
					cancel.InitInteger (mNaviAnim, 5, -1);
				}
		}


		public void SetMessage( int index )
		{
			// The index must lie within mMessage, because nothing checks the range.
			TutorialMessage msg = mMessage[index];

			mWindow.SetActive(true);

			if ( msg.is_upwindow )
			{
				// is_upwindow picks one of two fixed window positions shared with
				// UI_TutorialOverlapDescription.
				mWindow.GetComponent<RectTransform>().anchoredPosition = UI_TutorialOverlapDescription.cWindowUpPosition;
			}
			else 
			{
				mWindow.GetComponent<RectTransform>().anchoredPosition = UI_TutorialOverlapDescription.cWindowDownPosition;
			}

			// mNaviModel must already exist from Open. The Animator is cached after the first
			// lookup.
			if ( mNaviAnim == null ) {
				mNaviAnim = mNaviModel.GetComponentInChildren<Animator>();
			}

			// This is half of 1136 scaled by the screen's width-to-height ratio. For example, a
			// 1920x1080 screen gives 1136*1.778/2 ≈ 1009.8, so a side anchor sits at x = ±1009.8.
			float halfWidth = (1136 * Screen.width / (float)Screen.height) / 2f;

			// Left wins when both flags are set. When neither flag is set, the anchor stays
			// centred.
			if ( msg.is_anchor_left ) {  
				mAnchor.GetComponent<RectTransform>().anchoredPosition = new Vector2( -halfWidth, 0 );
			}
			else if ( msg.is_anchor_right ) {  
				mAnchor.GetComponent<RectTransform>().anchoredPosition = new Vector2( halfWidth, 0 );
			}
			else {
				mAnchor.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
			}


			if ( msg.anim_id != -1 && mNaviAnim != null )
			{
				mNaviAnim.SetInteger("AnimNo", msg.anim_id );

				TutoAnimCanceler cancel = mNaviAnim.gameObject.AddComponent<TutoAnimCanceler>();
				cancel.InitInteger (mNaviAnim, 5, -1);
			}

			if ( msg.is_arrow ) {  
				mArrow.SetActive( true );

				// An upward arrow is flipped and slides from 80 below the target to 48 below it,
				// restarting every second. For example, arrow_pos (0,100) runs from y 20 to 52. A
				// downward arrow runs from y 180 to 148.
				if( msg.is_arrowup ) 
				{
					mArrow.transform.localScale = new Vector3( 1f, -1.0f, 1 );
					mArrow.GetComponent<RectTransform>().DOKill();

					mArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2( msg.arrow_pos.x, msg.arrow_pos.y - 48 - 32 );
					mArrow.GetComponent<RectTransform>().DOAnchorPos( new Vector2( msg.arrow_pos.x, msg.arrow_pos.y - 48 ), 1.0f ).SetLoops( -1 );
				}
				else 
				{
					mArrow.transform.localScale = new Vector3( 1f, 1.0f, 1 );
					mArrow.GetComponent<RectTransform>().DOKill();

					mArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2( msg.arrow_pos.x, msg.arrow_pos.y + 48 + 32 );
					mArrow.GetComponent<RectTransform>().DOAnchorPos( new Vector2( msg.arrow_pos.x, msg.arrow_pos.y + 48 ), 1.0f ).SetLoops( -1 );
				}

				// Only moves the finger to the arrow target. Whether the finger is visible is left
				// unchanged.
				mTapFinger.GetComponent<RectTransform>().anchoredPosition = msg.arrow_pos;
			}
			else 
			{
				mArrow.SetActive( false );
			}

			// A null sprite hides the focus image for this step.
			if ( msg.image != null ) {  
				mFocusItem.SetActive( true );
				mFocusItemImage.sprite = msg.image;
				mFocusItem.GetComponent<RectTransform>().anchoredPosition = msg.image_pos;
			}
			else 
			{
				mFocusItem.SetActive( false );
			}

			// mBg is shown again on every message, even if ClearInputMask hid it during the
			// previous step.
			EnableInputMask();

			// Loads the text and starts it typing. Tap and Update read the window's talking state
			// from here on.
			mMsgSys.Setup( null, null, msg.message,   null);
			mMsgSys.StartMove();
		}

		public void ClearTapFinger()
		{
			mTapFinger.SetActive( false );
		}
		public void ClearArrow()
		{
			mArrow.SetActive( false );
		}
		public void ClearImage()
		{
			mFocusItem.SetActive( false );
		}
		public void ClearWindow()
		{
			mWindow.SetActive( false );
		}
		public void ClearInputMask()
		{
			mBg.SetActive(false);
		}
		public void EnableInputMask()
		{
			mBg.SetActive(true);
		}
		/// <summary>
		/// Hides every mask but keeps it in the list, so the indices from MakeMask stay valid for
		/// OnMask and OffMaskSingle.
		/// </summary>
		public void OffMask() 
		{
			foreach( GameObject mask in mMaskRect ) 
			{
				mask.SetActive( false );
			}
		}
		public void OnMask() 
		{
			foreach( GameObject mask in mMaskRect ) 
			{
				mask.SetActive( true );
			}
		}
		/// <summary>
		/// Discards the handles but leaves each button in the state it was last set to.
		/// </summary>
		public void DeleteButtonList() 
		{
			mMaskedButton.Clear();
		}
		public void SetInputMaskColor( Color col )
		{
			mBg.GetComponent<Image>().color = col;
		}
	}
}//Soccer
