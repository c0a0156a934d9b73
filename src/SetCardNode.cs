/*
 * Fills one card entry: the large and small sprites from the paths CardPath gives for the id, plus
 * a label showing the id.
 */
using UnityEngine;
using Soccer.Common;

public class SetCardNode : MonoBehaviour {
	public UnityEngine.UI.Image largeCard;
	public UnityEngine.UI.Image smallCard;
	public UnityEngine.UI.Text cardID;

	public void SetId( int id ){
		largeCard.SetAssetBundleSprite(AssetBundleManager.PlayerCard.CardPath(id ,true));
		smallCard.SetAssetBundleSprite(AssetBundleManager.PlayerCard.CardPath(id ,false));
		cardID.text = "CardID:\n "+id;
	}
}
