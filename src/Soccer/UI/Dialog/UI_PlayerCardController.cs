/*
 * Shows a player card on this object's Image, either from an asset bundle path looked up by card
 * ID or by wrapping a given texture in a new sprite. When destroyed, it destroys the current
 * sprite and clears the sprite and material references.
 */
using UnityEngine;
using UnityEngine.UI;

using Soccer.Common;

namespace Soccer.UI.Dialog
{
	public class UI_PlayerCardController : MonoBehaviour {
		private Image mCardImage;

		// Use this for initialization
		void Awake () {
			mCardImage = GetComponent<Image>();
		}

        void OnDestroy()
        {
            Object.Destroy(mCardImage.sprite);
            mCardImage.sprite = null;
            mCardImage.material.mainTexture = null;
            mCardImage.material = null;
        }

		/// <summary>
		/// カード情報設定
		/// </summary>
		/// <param name="card_id">カードID</param>
		public void SetData(int card_id)
		{
            mCardImage.SetAssetBundleSprite(AssetBundleManager.PlayerSprite.Card(card_id));
        }

        public void SetData(Texture2D tex)
        {
            if (mCardImage != null && tex != null)
            {
                // The sprite covers the whole texture, with its pivot at the bottom-left corner
                // (Vector2.zero).
                Sprite share = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                mCardImage.sprite = share;
            }
        }
	}
}
