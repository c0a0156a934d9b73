/*
 * Holds two small icon helpers. UI_ListNodeController clones its prefab as a sibling of itself and
 * then hides itself. UI_ItemIconController sets an Image sprite from asset bundle paths for
 * trophies, card rarities, present rewards and roulette items. Every SetData variant first
 * restores the RectTransform size captured on first use, so the width shrink applied for cards
 * does not build up when the icon is reused.
 */
using UnityEngine;
using UnityEngine.UI;

using Soccer.Common;
using Soccer.Common.Util;

public class UI_ListNodeController : MonoBehaviour {
	public GameObject prefab;

	public GameObject Create() {
		// The clone is parented to this object's parent rather than to this object, so
		// deactivating this object on the next line leaves the clone in place.
		GameObject node = this.InstantiateChild(prefab, gameObject.transform.parent.gameObject);
		gameObject.SetActive(false);
		return node;
	}
}

namespace Soccer.UI.Dialog
{
	public class UI_ItemIconController : MonoBehaviour {
		private Image mIconImage;
		private RectTransform	mRectTr;
		/// <summary>
		/// Holds the layout size recorded the first time any setter runs. It stays zero until then.
		/// </summary>
		private Vector2			mOldSize	= Vector2.zero;

		// Use this for initialization
		void Awake() {
			mIconImage = GetComponent<Image>();
		}

		/// <summary>
		/// トロフィーデータを登録する
		/// </summary>
		/// <param name="trophy"></param>
		public void SetData(TrophyModelAbstract.Param trophy)
		{
			// A setter can run before Awake, for example while the object is still inactive, so
			// the Image is fetched here if it is still missing.
			if(null == mIconImage)
			{
				mIconImage = GetComponent<Image>();
			}

			// The first call records the original size. Later calls reset to it, so each
			// type-specific width change starts from the original rather than from the previous
			// result.
			if(mRectTr == null)
			{
				mRectTr		= GetComponent<RectTransform>();
				mOldSize	= mRectTr.sizeDelta;
			}

			mRectTr.sizeDelta = mOldSize;

            mIconImage.SetAssetBundleSprite( AssetBundleManager.Trophy.Icon(trophy.ImageId) );
		}

		/// <summary>
		/// カード情報設定
		/// </summary>
		/// <param name="rarity"></param>
		public void SetCardData( int rarity, bool isLarge = false )
		{
			if(null == mIconImage)
			{
				mIconImage = GetComponent<Image>();
			}

			if(mRectTr == null)
			{
				mRectTr		= GetComponent<RectTransform>();
				mOldSize	= mRectTr.sizeDelta;
			}

			mRectTr.sizeDelta = mOldSize;

            mIconImage.SetAssetBundleSprite( AssetBundleManager.Icon.Card.CardPath(rarity, isLarge) );
		}

		/// <summary>
		/// アイテムデータを登録する
		/// </summary>
		/// <param name="item_id"></param>
		public void SetData(int item_id, Soccer.Common.UserPresentModel.PresentType type = Soccer.Common.UserPresentModel.PresentType.Item, bool large = false )
		{
			if(null == mIconImage)
			{
				mIconImage = GetComponent<Image>();
			}

			if(mRectTr == null)
			{
				mRectTr		= GetComponent<RectTransform>();
				mOldSize	= mRectTr.sizeDelta;
			}

			mRectTr.sizeDelta = mOldSize;

			// Types not listed here leave the sprite unchanged, but the size has still been reset
			// above.
			switch(type)
			{

			case Soccer.Common.UserPresentModel.PresentType.Money:
                    // ゴールド表示
                    mIconImage.SetAssetBundleSprite( AssetBundleManager.Icon.Gold(large) );
				break;

			case Soccer.Common.UserPresentModel.PresentType.Gold:
				// ダイヤ表示
                    mIconImage.SetAssetBundleSprite( AssetBundleManager.Icon.Diamond(1,large) );
				break;


			case Soccer.Common.UserPresentModel.PresentType.Spirit:
                    mIconImage.SetAssetBundleSprite( AssetBundleManager.Icon.Spirit(large) );
				break;

			case Soccer.Common.UserPresentModel.PresentType.Item:	// アイテム
                    mIconImage.SetAssetBundleSprite( AssetBundleManager.Icon.Item(item_id,large) );
				break;

			case Soccer.Common.UserPresentModel.PresentType.Card:	// カード
                    mIconImage.SetAssetBundleSprite( AssetBundleManager.PlayerCard.CardPath(item_id, true) );
					// Card art is narrowed to 80% width, so a 100x100 icon becomes 80x100. Because
					// the size was reset first, repeated calls stay at 80 rather than shrinking
					// further.
					mRectTr.sizeDelta = new Vector2(mRectTr.sizeDelta.x * 0.8f, mRectTr.sizeDelta.y);
				break;

			case Soccer.Common.UserPresentModel.PresentType.SelectCard:	// セレクトカード
                    mIconImage.SetAssetBundleSprite( AssetBundleManager.Icon.Card.CardPath(item_id, false) );
				break;

			case Soccer.Common.UserPresentModel.PresentType.TownBuilding:	// 建物
					// 建物
				mIconImage.SetAssetBundleSprite( AssetBundleManager.Icon.Town.BuildingIcon(item_id, false) );
				break;

			case Soccer.Common.UserPresentModel.PresentType.GachaTicket:	// ガチャチケット
					// ガチャチケット
				mIconImage.SetAssetBundleSprite( AssetBundleManager.Icon.GachaTicket(1,item_id) );
				break;

			case Soccer.Common.UserPresentModel.PresentType.Medal:			// メダル
				mIconImage.SetAssetBundleSprite(  AssetBundleManager.Icon.Medal(item_id, false) );
				break;
			}
		}


		/// <summary>
		/// アイテムデータを登録する
		/// </summary>
		/// <param name="item_id"></param>
		public void SetData(int item_id, RouletteItemModel.RouletteItemType type = RouletteItemModel.RouletteItemType.Item, int level = 1)
		{
			if(null == mIconImage)
			{
				mIconImage = GetComponent<Image>();
			}

			if(mRectTr == null)
			{
				mRectTr		= GetComponent<RectTransform>();
				mOldSize	= mRectTr.sizeDelta;
			}

			mRectTr.sizeDelta = mOldSize;

			// アイテムのアイコン読み込み
			Rou.LoadIcon(mIconImage,(int)type,item_id, true);

			// Roulette cards are narrowed to 75% width, so a width of 100 becomes 75. Every other
			// roulette type keeps the restored size.
			if(type == RouletteItemModel.RouletteItemType.Card)
			{
				mRectTr.sizeDelta = new Vector2(mRectTr.sizeDelta.x * 0.75f, mRectTr.sizeDelta.y);
			}
		}

	}
}
