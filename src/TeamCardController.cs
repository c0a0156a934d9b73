/*
 * Puts a card image on this object's SpriteRenderer, either loaded from an asset bundle by card id
 * or built from a supplied texture.
 */
using UnityEngine;
using Soccer.Common;

public class TeamCardController : MonoBehaviour {
	
	SpriteRenderer mCardSprite;

	/// <summary>
	/// Finds the SpriteRenderer on first use and adds one if none exists.
	/// </summary>
	SpriteRenderer CardSprite{
		get {
			if(mCardSprite == null){
				mCardSprite = GetComponent<SpriteRenderer>();
				if(mCardSprite == null){
					mCardSprite = gameObject.AddComponent<SpriteRenderer>();
				}
			}
			return mCardSprite;
		}
	}

	public void SetData(int card_id){
		if(CardSprite != null){
			CardSprite.SetAssetBundleSprite(AssetBundleManager.PlayerSprite.CardSmall(card_id));
		}
	}
	
	public void SetData(Texture2D tex){
		// Reads the cached field, so this does nothing unless CardSprite was used earlier. The
		// sprite covers the whole texture, with its pivot at the bottom-left.
		if(mCardSprite != null){
			Sprite sprite = Sprite.Create(tex, new Rect (0f,0f,tex.width,tex.height),new Vector2(0,0));
			mCardSprite.sprite = sprite;
		}
	}
}
