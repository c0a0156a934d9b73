/*
 * Drives one player icon in an in-game player change dialog. Init stores the card data, sets the
 * stamina gauge and helper mark, and starts three asset loads. The body and face images stay
 * hidden until both the body and face sprites have arrived; whichever load finishes last shows
 * them. Swap and Set exchange or copy the shown player between icons, while the bench index moves
 * only through SwapBenchIndex. Pointer down passes a scaled press position to the parent dialog,
 * and click or long press invoke callbacks unless the icon is disabled, the gesture flag is off,
 * or mIsMoved is true.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using Soccer.UI.Dialog;
using UnityEngine.UI;
using UnityEngine.Serialization;
using Soccer.Common;
using Soccer.Common.Util;
using UnityEngine.EventSystems;

namespace Soccer.UI.Dialog
{
	public class UI_PlayerChangeInGameIcon : MonoBehaviour, IPointerDownHandler, IPointerClickHandler
	{
		#region ---定数

		#endregion ---定数

		#region ---フィールド

		#region マイフィールド

		[SerializeField] private RectTransform mMyTransform;

		[SerializeField] private Text mPlayerName;

		[SerializeField] private Image mPlayerBodyImage;

		[SerializeField] private Image mPlayerFaceImage;

		[SerializeField] private Image mPlayerPositionImage;

		[SerializeField] private Image mPlayerFrameImage;

		[SerializeField] private Image mHelperImage;

		/// <summary>
		/// Kept apart from the Image components so each load callback can check whether the other
		/// sprite has already arrived.
		/// </summary>
		protected Sprite mFaceSprite;
		protected Sprite mBodySprite;

		[SerializeField] private UI_PlayerChangeInGameIconInterface mParentDialog;

		[SerializeField] private bool isPick;  //! タップ操作を有効にするかどうか

		[SerializeField] private bool isClick;  //! クリック操作を有効にするかどうか

		[SerializeField] private bool isLongPress;  //! 長押し操作を有効にするかどうか

		[SerializeField] private Slider mStaminaGauge;

		/// <summary>
		/// Invoked through Action.Call with this icon as the argument.
		/// </summary>
		public Action<UI_PlayerChangeInGameIcon> onClickCallBack;
		public Action<UI_PlayerChangeInGameIcon> onLongClickCallBack;
		#endregion マイフィールド

		//メンバー
		int mLevel;
		int mTotal;
		string mName;
		int mModelId;
		long mUserCardId;
		int mTeamId;
		int mRarity;
		int mPositionType;
		int mIndex;
		int mBenchIndex;
		/// <summary>
		/// 25 flags built by SetStrongPoint; null until that method is called.
		/// </summary>
		List<int> mStrongPointList = null;
		/// <summary>
		/// Name variants for SetDisp. Entry 0 is the player name and later entries come from
		/// AddIconNameDisp; the list is null until Init.
		/// </summary>
		List<string> mIconNameDisp = null;

		/// <summary>
		/// Gates all three pointer handlers. Init sets it true and SetDisableMask(true) clears it.
		/// </summary>
		protected bool mIsEnable = false;
		public bool mIsReceived;

		private Vector2 mPickedPosition;	//! 押された時の座標

		/// <summary>
		/// Cleared on each pointer down. While true, click and long press are ignored.
		/// </summary>
		public bool mIsMoved;

		public bool mIsHelper = false;
		#endregion ---フィールド
		#region ---セッタ・ゲッタ

		public int GetIndex() { return mIndex; }
		public int GetBenchIndex() { return mBenchIndex; }
		public Vector2 GetPickedPosition() { return mPickedPosition; }

		#endregion --- セッタ・ゲッタ
		#region ---メソッド

		private void Awake()
		{
			// Needs a UI_ButtonLongPressHandler on the same GameObject, because long presses
			// arrive through it rather than through the event system interfaces.
			gameObject.GetComponent<UI_ButtonLongPressHandler>().onLongClick =  OnPointerLongPress;
		}

		public void Init(long usercard_id,int model_id, int team_id, int position_type, int rarity, int cardType, string name, int stamina_now, int stamina_max, int index, bool isHelper, UI_PlayerChangeInGameIconInterface dlg_if, string uniformPath = null)
		{
			
			// Null and empty both become string.Empty before the path builders see them.
			if(string.IsNullOrEmpty(uniformPath)){
				uniformPath = string.Empty;
			}
			
			//! ダイアログの格納
			mParentDialog = dlg_if;

			//! データの保存
			mName = name;
			mUserCardId = usercard_id;
			mModelId = model_id;
			mTeamId = team_id;
			mRarity = rarity;
			mPositionType = position_type;
			mIndex = index;
			// The bench index starts equal to the index. Swap exchanges mIndex but not
			// mBenchIndex.
			mBenchIndex = index;
			mIsHelper = isHelper;
			if(isHelper)
			{
				mHelperImage.enabled = true;
			}
			else
			{
				mHelperImage.enabled = false;
			}
			//! ゲージのセット
			if(mStaminaGauge != null)
			{
				mStaminaGauge.maxValue = stamina_max;
				mStaminaGauge.value = stamina_now;
			}

			// Images are hidden and the sprite fields cleared, so the images reappear only after
			// both sprites from this call's loads are set.
			mPlayerBodyImage.enabled = false;
			mPlayerFaceImage.enabled = false;

			mBodySprite = null;
			mFaceSprite = null;

			var assetUrl = "";
			// Goalkeepers use a goalkeeper body asset and every other position uses the field
			// player body; both depend on team, rarity, card type and uniform path.
			if(position_type == (int)PersonPosition.GK) {
				assetUrl = Soccer.Common.AssetBundleManager.PlayerSprite.BodyGk(team_id, rarity, cardType, uniformPath);
				Singleton<Soccer.Common.AssetBundleManager>.I.LoadAsset(assetUrl, Path.GetFileName(assetUrl), (asset) =>
				{
					// Unity's overloaded equality makes a destroyed component compare equal to
					// null, so a load that finishes after the icon is gone does nothing.
					if (this == null || gameObject == null) return;
					mBodySprite = asset.CreateSpriteFromTexture2d();
					if (mFaceSprite != null)
					{
						mPlayerFaceImage.sprite = mFaceSprite;
						mPlayerFaceImage.enabled = true;
						mPlayerBodyImage.sprite = mBodySprite;
						mPlayerBodyImage.enabled = true;
					}
				}, "prefab");
			} else {
				assetUrl = Soccer.Common.AssetBundleManager.PlayerSprite.BodyPl(team_id, rarity, cardType, uniformPath);
				Singleton<Soccer.Common.AssetBundleManager>.I.LoadAsset(assetUrl, Path.GetFileName(assetUrl), (asset) =>
				{
					if (this == null || gameObject == null) return;
					mBodySprite = asset.CreateSpriteFromTexture2d();
					if (mFaceSprite != null)
					{
						mPlayerFaceImage.sprite = mFaceSprite;
						mPlayerFaceImage.enabled = true;
						mPlayerBodyImage.sprite = mBodySprite;
						mPlayerBodyImage.enabled = true;
					}
				}, "prefab");
			}
			
			// The face depends only on the model id, not on team or rarity.
			assetUrl = Soccer.Common.AssetBundleManager.PlayerSprite.Face(model_id);
			Singleton<Soccer.Common.AssetBundleManager>.I.LoadAsset(assetUrl, Path.GetFileName(assetUrl), (asset) =>
			{
				if (this == null || gameObject == null) return;
				mFaceSprite = asset.CreateSpriteFromTexture2d();
				if (mBodySprite != null)
				{
					mPlayerFaceImage.sprite = mFaceSprite;
					mPlayerFaceImage.enabled = true;
					mPlayerBodyImage.sprite = mBodySprite;
					mPlayerBodyImage.enabled = true;
				}
			}, "prefab");

			mPlayerPositionImage.SetAssetBundleSprite(Soccer.Common.AssetBundleManager.PlayerSprite.Position(position_type));
			mPlayerFrameImage.SetAssetBundleSprite(Soccer.Common.AssetBundleManager.PlayerSprite.Frame(rarity));

			//! 名前プレートを有効にする
			mPlayerName.gameObject.SetActive(true);
			
			mIsEnable = true;
			
			//! 名前セット
			SetName();
			
			// Entry 0 is the player name. AddIconNameDisp works only after Init, since the list is
			// created here.
			mIconNameDisp = new List<string>(8);
			mIconNameDisp.Add(mName);
			
		}

		public void AddIconNameDisp(string disp)
		{
			mIconNameDisp.Add(disp);
		}

		/// <summary>
		/// Bits 0..12 of area become entries 0..12 as 1 or 0, and entries 13..24 are always 0,
		/// giving 25 entries. For area 5 (binary 101) the list starts 1,0,1, followed by twenty-two
		/// zeros.
		/// </summary>
		public void SetStrongPoint(int area)
		{
			mStrongPointList = new List<int>(25);
			
			for(int i = 0; i < 13; i++) {
				
				if((area & (1 << i)) != 0) {
					mStrongPointList.Add(1);
				}
				else {
					mStrongPointList.Add(0);
				}
			}

			for(int i = 13; i < 25; i++) {
				mStrongPointList.Add(0);
			}
		}
		
		public List<int> GetStrongPointList()
		{
			return mStrongPointList;
		}
		
		/// <summary>
		/// Exchanges the shown player with another icon using temporaries. The name-variant and
		/// strong point lists are swapped by reference, not copied. mTeamId, mBenchIndex and the
		/// mBodySprite/mFaceSprite fields stay with each icon.
		/// </summary>
		public void Swap(UI_PlayerChangeInGameIcon icon)
		{
			string nameWk = mName;
			long userCardIdWk = mUserCardId;
			int modelIdWk = mModelId;
			int rarityWk = mRarity;
			int positionTypeWk = mPositionType;
			int indexWk = mIndex;
			bool isHelperWk = mIsHelper;
			
			float staminaMaxWk = 0;
			float staminaValueWk = 0;
			
			// The gauge values are read only when this icon has a gauge; otherwise they stay 0.
			if(mStaminaGauge != null)
			{
				staminaMaxWk = mStaminaGauge.maxValue;
				staminaValueWk = mStaminaGauge.value;
			}

			Sprite bodySpriteWk = mPlayerBodyImage.sprite;
			Sprite faceSpriteWk = mPlayerFaceImage.sprite;
			Sprite frameSpriteWk = mPlayerFrameImage.sprite;
			Sprite positionSpriteWk = mPlayerPositionImage.sprite;
			
			List<string> iconNameDispWk = mIconNameDisp;
			List<int> strongPointListWk = mStrongPointList;
			
			mName = icon.mName;
			mUserCardId = icon.mUserCardId;
			mModelId = icon.mModelId;
			mRarity = icon.mRarity;
			mPositionType = icon.mPositionType;
			mIndex = icon.mIndex;
			mIsHelper = icon.mIsHelper;
			
			if(mStaminaGauge != null)
			{
				mStaminaGauge.maxValue = icon.mStaminaGauge.maxValue;
				mStaminaGauge.value = icon.mStaminaGauge.value;
			}

			mPlayerBodyImage.sprite = icon.mPlayerBodyImage.sprite;
			mPlayerFaceImage.sprite = icon.mPlayerFaceImage.sprite;
			mPlayerFrameImage.sprite = icon.mPlayerFrameImage.sprite;
			mPlayerPositionImage.sprite = icon.mPlayerPositionImage.sprite;

			mIconNameDisp = icon.mIconNameDisp;
			mStrongPointList = icon.mStrongPointList;
			
			icon.mName = nameWk;
			icon.mUserCardId = userCardIdWk;
			icon.mModelId = modelIdWk;
			icon.mRarity = rarityWk;
			icon.mPositionType = positionTypeWk;
			icon.mIndex = indexWk;
			icon.mIsHelper = isHelperWk;
			
			if(mStaminaGauge != null)
			{
				icon.mStaminaGauge.maxValue = staminaMaxWk;
				icon.mStaminaGauge.value = staminaValueWk;
			}

			icon.mPlayerBodyImage.sprite = bodySpriteWk;
			icon.mPlayerFaceImage.sprite = faceSpriteWk;
			icon.mPlayerFrameImage.sprite = frameSpriteWk;
			icon.mPlayerPositionImage.sprite = positionSpriteWk;
			icon.mIconNameDisp = iconNameDispWk;
			icon.mStrongPointList = strongPointListWk;
			
			// The helper mark is refreshed on both icons to match their swapped helper flag.
			if(mIsHelper)
			{
				mHelperImage.enabled = true;
			}
			else
			{
				mHelperImage.enabled = false;
			}
			
			if(icon.mIsHelper)
			{
				icon.mHelperImage.enabled = true;
			}
			else
			{
				icon.mHelperImage.enabled = false;
			}

			//! 名前セット
			SetName();
			icon.SetName();
		}
		
		/// <summary>
		/// Exchanges only the bench index, so a bench position can be moved separately from the
		/// player data.
		/// </summary>
		public void SwapBenchIndex(UI_PlayerChangeInGameIcon icon)
		{
			int benchIndexWk = mBenchIndex;
			
			mBenchIndex = icon.mBenchIndex;
			icon.mBenchIndex = benchIndexWk;
		}
				
		/// <summary>
		/// A one-way copy of the same fields that Swap exchanges, sharing the other icon's lists.
		/// The name label is left as it was; SetName or SetDisp shows the copied name.
		/// </summary>
		public void Set(UI_PlayerChangeInGameIcon icon)
		{
			mName = icon.mName;
			mUserCardId = icon.mUserCardId;
			mModelId = icon.mModelId;
			mRarity = icon.mRarity;
			mPositionType = icon.mPositionType;
			mIndex = icon.mIndex;
			mIsHelper = icon.mIsHelper;
			
			if(mIsHelper)
			{
				mHelperImage.enabled = true;
			}
			else
			{
				mHelperImage.enabled = false;
			}
			
			if(mStaminaGauge != null)
			{
				mStaminaGauge.maxValue = icon.mStaminaGauge.maxValue;
				mStaminaGauge.value = icon.mStaminaGauge.value;
			}

			mPlayerBodyImage.sprite = icon.mPlayerBodyImage.sprite;
			mPlayerFaceImage.sprite = icon.mPlayerFaceImage.sprite;
			mPlayerFrameImage.sprite = icon.mPlayerFrameImage.sprite;
			mPlayerPositionImage.sprite = icon.mPlayerPositionImage.sprite;
			
			mIconNameDisp = icon.mIconNameDisp;
			mStrongPointList = icon.mStrongPointList;
		}
		
		/// <summary>
		/// Copies this icon's four current sprites onto the given images.
		/// </summary>
		public void SetIconSprite(Image face, Image body, Image frame, Image position)
		{
			face.sprite = mPlayerFaceImage.sprite;
			body.sprite = mPlayerBodyImage.sprite;
			frame.sprite = mPlayerFrameImage.sprite;
			position.sprite = mPlayerPositionImage.sprite;
		}
		
		//名前セット
		public void SetName()
		{
			mPlayerName.text = mName;
		}
		
		/// <summary>
		/// Does nothing before Init. An id past the last entry falls back to the plain name: with
		/// the list [name, "A"], id 1 shows "A" and id 2 shows the name.
		/// </summary>
		public void SetDisp(int id) {
			if(mIconNameDisp == null) return;
			if(mIconNameDisp.Count <= id)
			{
				SetName();
			}
			else
			{
				mPlayerName.text = mIconNameDisp[id];
			}
		}
		
		//選手タイプ取得
		public int GetPositionType() { return mPositionType; }

		//! カードIDの取得
		public long GetUserCardId()
		{
			return mUserCardId;
		}

		/// <summary>
		/// Turns on pick, click and long press together.
		/// </summary>
		public void SetAllOperation()
		{
			isPick = true;
			isClick = true;
			isLongPress = true;
		}
		
		/// <summary>
		/// True grays out the four images and blocks input; false restores white and re-enables
		/// input.
		/// </summary>
		public void SetDisableMask(bool is_on)
		{
			mIsEnable = !is_on;

			var color = is_on ? Color.gray : Color.white;
			mPlayerBodyImage.color = color;
			mPlayerFaceImage.color = color;
			mPlayerPositionImage.color = color;
			mPlayerFrameImage.color = color;
		}
		
		public bool IsEnabled()
		{
			return mIsEnable;
		}
		
		#region --- IPointer

		//! ドラッグ開始
		public void OnPointerDown(PointerEventData eventData)
		{
			if (this == null || gameObject == null) return;
			if (!isPick) return;  //! 押せない設定になっている場合
			if (!mIsEnable) return;
			
			// Scaled by the dialog's CalcRate before being stored, so GetPickedPosition returns
			// the scaled value.
			mPickedPosition = eventData.position;
			UI_PlayerChangeInGameDialog.CalcRate(ref mPickedPosition);
			
			// Each new press starts unmoved, so a drag from an earlier press cannot suppress this
			// press's click.
			mIsMoved = false;
			mParentDialog.PickIcon(this);

			Singleton<SoundUtil>.I.CallSE(105);
		}

		//! クリック時
		public void OnPointerClick(PointerEventData eventData)
		{
			if (this == null || gameObject == null) return;
			if (!isClick) return;  //! クリックできない設定になっている場合
			if (!mIsEnable) return;
			
			
			// A press that turned into a move is not treated as a click.
			if(mIsMoved) return;
			
			Singleton<SoundUtil>.I.CallSysSE_Tap();
			Soccer.Common.Util.Action.Call(onClickCallBack, this);
		}

		/// <summary>
		/// Registered in Awake as the long press handler's callback, with the same guards as a
		/// click.
		/// </summary>
		public void OnPointerLongPress(GameObject gobj)
		{
			if (this == null || gameObject == null) return;
			if (!isLongPress) return;  //! 長押しできない設定になっている場合
			if (!mIsEnable) return;

			if (mIsMoved) return;

			Singleton<SoundUtil>.I.CallSysSE_Tap();
			Soccer.Common.Util.Action.Call(onLongClickCallBack, this);
		}

		#endregion --- IPointer

        #endregion ---メソッド
    }
}
