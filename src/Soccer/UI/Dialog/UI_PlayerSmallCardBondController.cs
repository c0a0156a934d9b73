/*
 * Extends the small card controller with a second, bond card image. Both card setters first try a
 * sprite cached in ResourceManager. Otherwise they load the small card texture from an asset
 * bundle, hide the image until the load finishes, then show the new sprite and cache it. The last
 * requested ID is kept so that a finished load for an older request is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

using System.IO;

using Soccer.Common;
using Soccer.Common.Util;

namespace Soccer.UI.Dialog
{
	public class UI_PlayerSmallCardBondController : UI_PlayerSmallCardController {

		private int					mSetCardId;
		/// <summary>
		/// The most recently requested bond card ID. The load callback compares against it to drop
		/// stale results.
		/// </summary>
		private int					mSetBondCardId;

		[SerializeField] Image		mBondCardImage;
		[SerializeField] Image		mBondCardBase;

		[SerializeField] private Sprite		mEmptyImage			= null;

		public override void SetCardImage( int card_id )
		{
			// スプライト
			Sprite sprite = ResourceManager.I.GetCardSprite (card_id, false);
			if (sprite != null) {
				mCardImage.sprite = sprite;
				mCardImage.enabled = true;
				mSetCardId = card_id;
			} else {
				mSetCardId = card_id;

				// アセットバンドル
				string		path = AssetBundleManager.PlayerSprite.CardSmall(card_id);
				mCardImage.enabled = false;	// スプライトを変えたときエフェクトが変になるため

				AssetBundleManager.I.LoadAsset(path, Path.GetFileName(path), (asset)=>{
					// Drops the result if this component has been destroyed (Unity's null
					// comparison) or if a different card ID has been requested since.
					if(this != null && mSetCardId == card_id) {
						Sprite setsprite = asset.CreateSpriteFromTexture2d();
						mCardImage.sprite = setsprite;
						mCardImage.enabled = true;
					
						ResourceManager.I.StoreCardSprite (mSetCardId, setsprite, false);
					}
				}, "prefab");

			}
		}

		// カードを非表示
		public void OffBondCard()
		{
			// Hides both the bond image and its base. SetBondCardImage turns both back on.
			mBondCardImage.enabled	= false;
			mBondCardBase.enabled	= false;
		}

        /// <summary>
        /// カードを設定
        /// </summary>
        /// <param name="card_id"></param>
        public void SetBondCardImage( int card_id )
		{

			// 絆ボーナス星ベースを表示
			mBondCardBase.enabled		= true;
			mBondCardImage.enabled		= true;
			mSetBondCardId				= card_id;

            // 絆ボーナスの星が0の場合は非表示にしてリターンする
            if (card_id <= 0)
            {
                // An ID of zero or less leaves only the base visible. mSetBondCardId has already
                // been updated, so any pending load for an earlier ID is dropped.
                mBondCardImage.enabled = false;
                return;
            }

            // スプライト
			Sprite sprite = ResourceManager.I.GetCardSprite (card_id, false);
			if (sprite != null) {
				// On a cache hit the image stays enabled, as set above.
				mBondCardImage.sprite = sprite;
			} else {
				mSetBondCardId = card_id;

				// アセットバンドル
                string path = AssetBundleManager.PlayerSprite.CardSmall(card_id);
                mBondCardImage.enabled = false;


                AssetBundleManager.I.LoadAsset(path, Path.GetFileName(path), (asset) => {
					if(this != null && mSetBondCardId == card_id) {
						Sprite setspric = asset.CreateSpriteFromTexture2d();
						mBondCardImage.sprite = setspric;
						mBondCardImage.enabled = true;
					
						ResourceManager.I.StoreCardSprite (mSetBondCardId, setspric, false);
					}
				}, "prefab");
			}

		}

        void Update()
        {

        }
    }

}
