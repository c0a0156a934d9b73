/*
 * Runs the coach-instruction panel during a match. On the first Update it links three order items
 * to the team's order IDs, and after that a per-frame state machine over mStatus and mPhase moves
 * the panel. None slides the base away and ends in Out. A press in Out starts In, which slides the
 * base to x 0 and opens the order list (Open) with a looping icon pulse and a five-second
 * auto-close. Picking an order (click, or drag then release) goes through CloseOrderUI, which
 * plays a speech-bubble animation, uses the order and returns to None; any other close plays a
 * sound and returns to None. While orders are unavailable, InitStateUI kills all tweens, restores
 * default transforms and hides the base.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System;
using System.Collections.Generic;

using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

using Soccer.Common;

namespace Soccer.InGame
{
	public class SupervisionUIScript : MonoBehaviour
	{
		// 自動的に閉じる時間（秒）
		private static readonly float		UI_CLOSE_TIME		  		= 5;
		private static readonly Vector3		VECTOR3_ZERO				= new Vector3 ( 0 , 0 , 0 );
		private static readonly Vector3		VECTOR3_ONE					= new Vector3 ( 1 , 1 , 1 );
		// 監督指示ボタンを押した時のスケール1
		private static readonly Vector3		CLOSE_BUTTON_SCALE1			= new Vector3 ( 1.4f , 1.4f , 1.4f );
		// 監督指示ボタンを押した時のスケール2
		private static readonly Vector3		CLOSE_BUTTON_SCALE2			= new Vector3 ( 1.1f , 1.1f , 1.1f );

		/// <summary>
		/// Starting scale of the speech bubble; CloseOrderUI shrinks it from 2 to 1 over 0.2 s.
		/// </summary>
		private static readonly Vector3		SPEACH_SCALE			  	= new Vector3 ( 2.0f , 2.0f , 2.0f );

		/// <summary>
		/// Anchored position the base is restored to; its x of 200 matches the end point of the
		/// slide-out in PhaseNone.
		/// </summary>
		private static readonly Vector2		BASE_DEFAULT_POS		  	= new Vector3 ( 200 , 0 );
		/// <summary>
		/// White with alpha 0, so the bubble can fade in to alpha 1 while it scales down.
		/// </summary>
		private static readonly Color		DEFAULT_SPEACH_IMAGE_COLOR  	= new Color ( 1 , 1 , 1 , 0 );

		/// <summary>
		/// Status
		/// </summary>
		private enum Status
		{
			/// <summary>
			/// None slides the base out, Out waits hidden for a press, In slides it in, Open shows
			/// the order list, and Play runs the bubble animation after an order is chosen.
			/// </summary>
			None = 0 ,
			Open ,
			Play ,

			In ,
			Out ,

			Num
		}

		/// <summary>
		/// False until the first Update has filled mOrderIndex and mOrderItem and run UIInit.
		/// </summary>
		private bool						mInitPhase;
		private Status						mStatus;
		/// <summary>
		/// Sub-step inside the current status; SetStatus resets it to 0, so each phase method
		/// starts again at step 0.
		/// </summary>
		private int							mPhase;
		/// <summary>
		/// Set to 2 whenever InitStateUI sees the base active. This makes the full reset run once
		/// per visible period and then return early while the base stays hidden.
		/// </summary>
		private int							mInitCtr;

		private List<SupervisionOrderModel.Param>	mOrderInfo					= null;

		/// <summary>
		/// Order IDs, looked up through GetOrder; entry i belongs to mOrderItem[i].
		/// </summary>
		private List<int>					mOrderIndex		  					= new List<int> ();
		private List<SupervisionOrderUIScript>	mOrderItem		  			= new List<SupervisionOrderUIScript> ();

		/// <summary>
		/// Highlighted or clicked item. -1, or any value outside 0..2, means none, and CloseOrderUI
		/// then takes the cancel path.
		/// </summary>
		private int							currentOrderIdx;
		private float						mUiCloseTimer;

		/// <summary>
		/// Holds the icon pulse, then the close effect and speech-bubble sequences; PhaseNone waits
		/// for it to stop playing.
		/// </summary>
		private Sequence					mButtonIconSeq 						= null;
		private Sequence					mButtonInstructionSeq				= null;
		private Sequence					mButtonOutSeq 						= null;

		private RectTransform				mBase								= null;
		private RectTransform				mButtonIcon							= null;
		private RectTransform				mButtonIconEff						= null;
		private RectTransform				mSpeach								= null;

		private Text						mSpeachText							= null;
		private Image						mSpeachImage						= null;

		private GameObject					mSupervisionInstruction				= null;

		void Start ()
		{
			// Coach icon ID, used below for both sprite loads.
			int imageId = Singleton <GameManagerScript>.I.GameMatchModel.matchInfo.playerTeamInfo.SupervisionIconId;

			mInitPhase = false;
			SetStatus ( Status.None );

			// If there is no "Base" child, the object's own RectTransform is moved instead.
			Transform trans = transform.FindChild ("Base");
			if (trans != null)
				mBase = trans.GetComponent<RectTransform> ();
			else
				mBase = transform.GetComponent<RectTransform> ();

			trans = mBase.transform.FindChild ("ButtonSupervision/Icon");
			if (trans != null)
				mButtonIcon = trans.GetComponent<RectTransform> ();

			trans = mBase.transform.FindChild ("ButtonSupervision/IconEffect");
			if (trans != null)
				mButtonIconEff = trans.GetComponent<RectTransform> ();

			trans = mBase.transform.FindChild ("ButtonSupervision/Speach");
			if (trans != null)
			{
				mSpeach = trans.GetComponent<RectTransform> ();
				mSpeachText = mSpeach.GetComponentInChildren<Text> ();
				mSpeachImage = mSpeach.GetComponent<Image> ();
			}

			GameObject go = GameObject.Find ("SupervisionInstruction");
			if (go != null)
				mSupervisionInstruction = go;

			// Each image stays disabled until its sprite arrives in the load callback; the two
			// loads differ only in their second argument.
			mButtonIcon.GetComponent<Image>().enabled = false;
			AssetBundleManager.ClubBustup.LoadCoachTexture( imageId, 1, delegate(UnityEngine.Sprite sp) {
				mButtonIcon.GetComponent<Image> ().enabled = true;
				mButtonIcon.GetComponent<Image> ().sprite = sp;
			});

			mButtonIconEff.GetComponent<Image> ().enabled = false;
			AssetBundleManager.ClubBustup.LoadCoachTexture( imageId, 2,  delegate(UnityEngine.Sprite sp){
				mButtonIconEff.GetComponent<Image> ().enabled = true;
				mButtonIconEff.GetComponent<Image> ().sprite = sp;
			});
		}

		private void Update()
		{
			if (mInitPhase == false)
			{
				mInitPhase = true;

				// Reads entries 0 to 2, so supervisionOrderIds needs at least three IDs.
				mOrderIndex.Add ( Singleton <GameManagerScript>.I.GameMatchModel.matchInfo.playerTeamInfo.supervisionOrderIds [ 0 ] );
				mOrderIndex.Add ( Singleton <GameManagerScript>.I.GameMatchModel.matchInfo.playerTeamInfo.supervisionOrderIds [ 1 ] );
				mOrderIndex.Add ( Singleton <GameManagerScript>.I.GameMatchModel.matchInfo.playerTeamInfo.supervisionOrderIds [ 2 ] );

				mOrderItem.Add ( mBase.transform.FindChild ("SupervisionOrderInfo_00").GetComponent<SupervisionOrderUIScript>() );
				mOrderItem.Add ( mBase.transform.FindChild ("SupervisionOrderInfo_01").GetComponent<SupervisionOrderUIScript>() );
				mOrderItem.Add ( mBase.transform.FindChild ("SupervisionOrderInfo_02").GetComponent<SupervisionOrderUIScript>() );

				mOrderItem [ 0 ].GetComponent<Button> ().onClick.AddListener (OnClickOrder0);
				mOrderItem [ 1 ].GetComponent<Button> ().onClick.AddListener (OnClickOrder1);
				mOrderItem [ 2 ].GetComponent<Button> ().onClick.AddListener (OnClickOrder2);

				if ( mOrderIndex.Count > mOrderItem.Count )
				{
					Destroy ( gameObject );
					return;
				}

				UIInit ();
			}
			else
			{
				// Runs every frame after setup, before the status is handled.
				UpdateDoTweenTimeScale ();

				// 試合の状態による状態遷移
				if (IsGameMatchEnable ())
				{
					// Play has no case here, so the panel stays put until a tween callback or
					// CloseOrderUI changes the status.
					switch ( mStatus )
					{
					case Status.None:
						PhaseNone ();
						break;
					case Status.Open:
						PhaseOpen ();
						break;
					case Status.In:
						PhaseIn ();
						break;
					case Status.Out:
						PhaseOut ();
						break;
					}
				}
				// 状態をアウト状態に再設定
				else
				{
					// Runs every frame while orders are unavailable; mInitCtr keeps the full reset
					// from repeating.
					InitStateUI ();
				}
			}
		}

		/// <summary>
		/// Passes each item its order data, or null for items beyond the available IDs, then stops
		/// the three sequences.
		/// </summary>
		public void UIInit ()
		{
			for ( int i = 0 ; i < mOrderItem.Count ; i++ )
			{
				SupervisionOrderUIScript item = mOrderItem [ i ];
				if ( i < mOrderIndex.Count )
				{
					item.Init ( GetOrder(mOrderIndex[i]) );
				}
				else
				{
					item.Init ( null );
				}
			}

			// 初期状態.
			mButtonOutSeq.Kill (false);
			mButtonInstructionSeq.Kill ( false );
			mButtonIconSeq.Kill ( false );
		}

		private void UpdateDoTweenTimeScale ()
		{
			// Copies the global time scale onto each live sequence, so they slow down or freeze
			// along with the game.
			float	delta	= Time.timeScale;

			if ( mButtonIconSeq != null )			mButtonIconSeq.timeScale			= delta;
			if ( mButtonInstructionSeq != null )	mButtonInstructionSeq.timeScale 	= delta;
			if ( mButtonOutSeq != null )			mButtonOutSeq.timeScale				= delta;
		}

		// 上からOut出来る状態
		private void PhaseOut ()
		{
			// Update only calls this while orders are enabled, so it turns the instruction object
			// and the base back on after InitStateUI hid them.
			if ( mSupervisionInstruction != null )
			{
				bool				isMatchEnable	= IsGameMatchEnable ();
				if ( isMatchEnable != mSupervisionInstruction.activeInHierarchy )
				{
					mSupervisionInstruction.SetActive ( isMatchEnable );
				}
				if ( isMatchEnable != mBase.gameObject.activeInHierarchy )
				{
					mBase.gameObject.SetActive ( isMatchEnable );
				}
			}
		}

		// 条件に応じて位置を調整する
		private void PhaseNone ()
		{
			// Iconが実行中なら更新しない.
			if ( mButtonIconSeq != null && mButtonIconSeq.IsPlaying () ) return;

			// Step 0 builds the slide-out: 0.08 s to x -20, then 0.3 s to x 200. Step 1 waits for
			// it to finish and then switches to Out.
			switch (mPhase)
			{
			case 0:
				if (mButtonOutSeq != null)
					mButtonOutSeq.Kill( false );
				mButtonOutSeq = DOTween.Sequence();
				mButtonOutSeq.Append ( mBase.DOLocalMoveX ( -20 ,0.08f ).SetEase( Ease.InOutCubic ) );
				mButtonOutSeq.Append ( mBase.DOLocalMoveX ( 200, 0.3f ).SetEase( Ease.InOutCubic ) );
				mButtonOutSeq.SetLoops ( 0 );
				mPhase ++;
				break;

			case 1:
				if (mButtonOutSeq.IsPlaying () == false)
				{
					SetStatus (Status.Out);
				}
				break;
			}
		}

		private void PhaseOpen ()
		{
			// ボタンが出現を開始したら一定時間経過で自動的に終了する.
			mUiCloseTimer -= Singleton <TimeManager>.I.DeltaTime3D;

			// The timer starts at UI_CLOSE_TIME in OpenOrderUI. Setting the index to -1 makes
			// CloseOrderUI cancel instead of using an order.
			if (mUiCloseTimer <= 0)
			{
				currentOrderIdx = -1;
				CloseOrderUI ();
			}
		}

		private void PhaseIn ()
		{
			// Step 0 slides the base to x 0 in 0.2 s. Step 1 waits for that, then opens the list;
			// OpenOrderUI's SetStatus sets mPhase back to 0 under Open.
			switch (mPhase)
			{
			case 0:
				if (mButtonInstructionSeq != null)
					mButtonInstructionSeq.Kill( false );

				mButtonIcon.GetComponent<Image> ().enabled = true;

				mButtonInstructionSeq = DOTween.Sequence();
				mButtonInstructionSeq.Append ( mBase.DOLocalMoveX ( 0,0.2f ).SetEase( Ease.InOutCubic ) );
				mButtonInstructionSeq.SetLoops ( 0 );
				mPhase ++;
				break;

			case 1:
				if (mButtonInstructionSeq.IsPlaying () == false)
				{
					mPhase++;
					OpenOrderUI(null);
				}
				break;
			}
		}

		private void SetStatus ( Status status )
		{
			mStatus = status;
			mPhase = 0;
		}

		private SupervisionOrderModel.Param GetOrder ( int index )
		{
			// The argument is an order ID from mOrderIndex, used as a position in
			// GameManagerScript's order list, not an item slot.
			return Singleton <GameManagerScript>.I.SupervisionOrders [ index ];
		}

		/// <summary>
		/// Press the instruction.
		/// </summary>
		public void OnPressInstruction ()
		{
			// Presses are ignored while the game is paused. In Open this cancels, in Out it starts
			// the slide-in, and other statuses do nothing.
			if (IsGameMatchStop ()) return;

			switch (mStatus)
			{
			case Status.Open:
				currentOrderIdx = -1;
				CloseOrderUI ();
				break;

			case Status.Out:
				Singleton <SoundUtil>.I.CallSysSE_Tap ();
				SetStatus ( Status.In );
				break;
			}
		}

		public void OnPressSupervision(BaseEventData eventData)
		{
			if (IsGameMatchStop ()) return;

			switch (mStatus)
			{
			// Closes with whatever currentOrderIdx holds, so an order highlighted by
			// OnSelectSupervision is used.
			case Status.Open:
				CloseOrderUI();
				break;
			}
		}

		/// <summary>
		/// Opens the order UI.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		private void OpenOrderUI ( BaseEventData eventData )
		{
			SetStatus (Status.Open);
			currentOrderIdx = -1;

			mUiCloseTimer = UI_CLOSE_TIME;

			mButtonIcon.transform.localScale = Vector3.one;
			mButtonIcon.GetComponent<Image> ().enabled = true;

			if ( mButtonIcon != null )
			{
				mButtonIconSeq = DOTween.Sequence ();
				// Pulse: 1.1 over 0.2 s, then 1.05 over 0.4 s; SetLoops(-1) repeats it until it is
				// killed.
				mButtonIconSeq.Append ( mButtonIcon.DOScale ( Vector3.one * 1.1f , 0.2f ).SetEase ( Ease.OutCubic) );
				mButtonIconSeq.Append ( mButtonIcon.DOScale ( Vector3.one * 1.05f , 0.4f ).SetEase (Ease.InCubic));
				mButtonIconSeq.SetLoops ( -1 );
			}

			foreach ( SupervisionOrderUIScript uiScript in mOrderItem)
			{
				uiScript.Open ();
			}
		}

		public void CloseOrderUI ()
		{
			// Only an item in range whose status is None is applied. Clicking an item in Use
			// status sets the index but still lands in the cancel branch.
			if (
				0 <= currentOrderIdx && currentOrderIdx <= 2 &&
				mOrderItem[currentOrderIdx].GetOrderStatus() == SupervisionOrderUIScript.OrderStatus.None)
			{
				SetStatus (Status.Play);

				if ( mButtonIconSeq != null )
				{
					mButtonIconSeq.Kill (false);

					if ( mButtonIcon != null )
					{
						mButtonIcon.transform.localScale = VECTOR3_ZERO;
						mButtonIcon.GetComponent<Image> ().enabled = false;
					}

					if ( mButtonIconEff != null )
					{
						mButtonIconSeq = DOTween.Sequence ();

						mButtonIconSeq.Append ( mButtonIconEff.DOScale ( CLOSE_BUTTON_SCALE1 , 0.2f ).SetEase ( Ease.OutCubic) );
						mButtonIconSeq.Append ( mButtonIconEff.DOScale ( CLOSE_BUTTON_SCALE2 , 0.1f ).SetEase (Ease.InCubic) );
					}

					if ( mSpeach != null )
					{
						Singleton <SoundUtil>.I.CallSysSE_TapCoach ();

						mSpeachText.text = mOrderItem[currentOrderIdx].Order.Name;
						mSpeachImage.color = DEFAULT_SPEACH_IMAGE_COLOR;
						mSpeach.transform.localScale = SPEACH_SCALE;

						// Bubble sequence: scale from 2 to 1 and fade in together over 0.2 s,
						// shake for 0.5 s, then hold for 1 s.
						mButtonIconSeq = DOTween.Sequence ();

						mButtonIconSeq.Append ( mSpeach.DOScale ( VECTOR3_ONE , 0.2f ).SetEase ( Ease.InCubic) );
						mButtonIconSeq.Join ( mSpeachImage.DOFade ( 1.0f , 0.2f ).SetEase ( Ease.InCubic ) );
						mButtonIconSeq.Append ( mSpeach.DOShakePosition ( 0.5f , 50f , 60 , 90 , false ) );
						mButtonIconSeq.AppendInterval ( 1.0f );
						mButtonIconSeq.OnComplete (
							delegate ()
							{
								// Hide sequence: the bubble shrinks and fades while the effect
								// shrinks. The icon scale and base position come back when the
								// bubble shrink ends.
								mButtonIconSeq = DOTween.Sequence ();

								mButtonIconSeq.Append ( mSpeach.DOScale ( VECTOR3_ZERO , 0.2f ).SetEase ( Ease.InCubic).OnComplete
									(
										delegate ()
										{
											mButtonIcon.localScale = VECTOR3_ONE;
											mBase.anchoredPosition = BASE_DEFAULT_POS;
										}
									)
								);

								mButtonIconSeq.Join ( mSpeachImage.DOFade ( 0.0f , 0.2f ).SetEase ( Ease.InCubic ) );

								if ( mButtonIconEff != null )
									mButtonIconSeq.Join ( mButtonIconEff.DOScale ( VECTOR3_ZERO , 0.2f ).SetEase ( Ease.InCubic) );

								// Set as the hide starts; PhaseNone then waits for this sequence
								// to finish before it slides out.
								SetStatus ( Status.None );
							}
						);
					}
				}
				else
				{
					SetStatus ( Status.None );
				}

				// Runs after the animation is set up, while currentOrderIdx still points at the
				// chosen item.
				mOrderItem[currentOrderIdx].UseOrder ();
			}
			else
			{
				// Cancel path: close sound, stop the pulse, and ease the icon back to scale 1 over
				// 0.1 s.
				Singleton <SoundUtil>.I.CallSysSE_Close ();

				if ( mButtonIconSeq != null )
				{
					mButtonIconSeq.Kill (false);
					mButtonIconSeq = null;
				}
				if ( mButtonIcon != null )
					mButtonIcon.DOScale (VECTOR3_ONE , 0.1f ).SetEase ( Ease.InCubic );

				SetStatus (Status.None);
			}

			// Every item is closed in both branches.
			for ( int i = 0 , I = mOrderItem.Count ; i < I ; i ++ )
			{
				mOrderItem [ i ].Close ();
			}
		}

		// 状態のUI反映
		public void InitStateUI ()
		{
			// If the instruction object is still visible, it is hidden first and the rest waits
			// for a later call.
			if (mSupervisionInstruction != null && mSupervisionInstruction.activeInHierarchy)
			{
				mSupervisionInstruction.SetActive ( false );
				return;
			}

			if ( mBase.gameObject.activeSelf ) mInitCtr = 2;

			if ( mInitCtr != 0 )
			{
				if ( !mBase.gameObject.activeSelf ) return;
				mInitCtr--;
			}

			if ( mButtonIconSeq != null )
			{
				// These restore callbacks run when the sequence is killed just below. Clearing the
				// field stops this class from reusing it.
				mButtonIconSeq.OnKill ( delegate () {
					mButtonIcon.DOKill ();
					mButtonIcon.localScale = VECTOR3_ONE;
					mButtonIcon.GetComponent<Image> ().enabled = true;
					mButtonIconEff.DOKill ();
					mButtonIconEff.localScale = VECTOR3_ZERO;
					mSpeach.DOKill ();
					mSpeach.localScale = VECTOR3_ZERO;
				});
				mButtonIconSeq.Kill ( false );
				mButtonIconSeq = null;
			}

			if ( mButtonInstructionSeq != null )
			{
				mButtonInstructionSeq.OnKill ( delegate () {
					mBase.DOKill ();
					mBase.anchoredPosition = BASE_DEFAULT_POS;
				});
				mButtonInstructionSeq.Kill ( false );
				mButtonInstructionSeq = null;
			}

			if ( mButtonOutSeq != null )
			{
				mButtonOutSeq.OnKill ( delegate () {
					mBase.DOKill ();
					mBase.anchoredPosition = BASE_DEFAULT_POS;
				} );
				mButtonOutSeq.Kill ( false );
				mButtonOutSeq = null;
			}

			// Sets the same defaults as the OnKill callbacks again, so they also apply when no
			// sequence existed.
			SetStatus ( Status.Out );
			mBase.DOKill ();
			mBase.anchoredPosition = BASE_DEFAULT_POS;

			// 初期状態.
			mButtonIcon.DOKill ();
			mButtonIcon.localScale = VECTOR3_ONE;
			mButtonIcon.GetComponent<Image> ().enabled = true;
			mButtonIconEff.DOKill ();
			mButtonIconEff.localScale = VECTOR3_ZERO;
			mSpeach.DOKill ();
			mSpeach.localScale = VECTOR3_ZERO;
			for ( int i = 0 , I = mOrderItem.Count ; i < I ; i ++ )
			{
				mOrderItem [ i ].ForceClose ();
			}
			// The base stays hidden until PhaseOut turns it on again once orders are enabled.
			mBase.gameObject.SetActive ( false );
		}

		public void OnReleaseSupervision ()
		{
			// Unlike the press handlers, release has no pause check.
			switch (mStatus)
			{
			case Status.Open:
				CloseOrderUI();
				break;
			}
		}

		public void OnSelectSupervision ( BaseEventData eventData )
		{
			if (mStatus != Status.Open) return;
			PointerEventData data = eventData as PointerEventData;

			// Maps pointer y to 30-pixel bands above y 30, top band first. Example: y 45 gives
			// 15/30 = 0, so idx 2; y 100 gives 70/30 = 2, so idx 0; y 130 gives 3, so idx -1
			// (none).
			int idx = ((int)data.position.y - 30) / 30;

			idx = 2 - idx;

			// The highlight changes only when the band changes; an out-of-range index clears it
			// without selecting anything.
			if (currentOrderIdx != idx)
			{
				if (0 <= currentOrderIdx && currentOrderIdx <= 2)
				{
					mOrderItem [ currentOrderIdx ] . SelectOrder ( false );
				}

				currentOrderIdx = idx;

				if (0 <= currentOrderIdx && currentOrderIdx <= 2)
				{
					mOrderItem [ currentOrderIdx ] . SelectOrder ( true );
				}
			}
		}

		private void OnClickOrder(int index)
		{
			if (IsGameMatchStop ()) return;

			// Both None and Use close through CloseOrderUI, but only None takes its apply branch.
			// Other statuses ignore the click.
			switch ( mOrderItem[index].GetOrderStatus() )
			{
			case SupervisionOrderUIScript.OrderStatus.None:
				currentOrderIdx = index;
				CloseOrderUI ();
				break;

			case SupervisionOrderUIScript.OrderStatus.Use:
				currentOrderIdx = index;
				CloseOrderUI ();
				break;
			}
		}

		public void OnClickOrder0 ()
		{
			OnClickOrder (0);
		}

		public void OnClickOrder1 ()
		{
			OnClickOrder (1);
		}

		public void OnClickOrder2 ()
		{
			OnClickOrder (2);
		}

		public bool IsGameMatchStop()
		{
			// True only when GameManagerScript reports the game as paused.
			bool isStop = false;

			if ( Singleton<GameManagerScript>.I.IsGamePause () ) isStop = true;

			return isStop;
		}

		public bool IsGameMatchEnable ()
		{
			return Singleton <GameManagerScript>.I.IsMtcSvOrderEnable ();
		}
	}
}
