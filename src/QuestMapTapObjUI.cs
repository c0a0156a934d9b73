/*
 * Shows a popup icon and count for one reward item, starting hidden at zero scale; Move then
 * raises it, scales it in, and scales it out before destroying it.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer;
using Soccer.Common;
using DG.Tweening;

public class QuestMapTapObjUI : MonoBehaviour {
	[SerializeField]
	private Image m_ItemImage;
	[SerializeField]
	private Text m_ItemNum;

	public const string FORMAT_NUM = "×{0}";

	public void SetItem(int item_type,int item_id,int num){
		LoadIcon(item_type,item_id);
		// For example, a num of 5 shows "×5".
		m_ItemNum.text = string.Format(FORMAT_NUM,num);
		this.transform.localScale = Vector3.zero;
	}

	public void Move(){
		// The first step moves to world Y 3 over 1 second while scaling to 1 in 0.3 seconds; the
		// shrink then starts after a further 0.5 seconds, ending at about 1.8 seconds.
		var seq = DOTween.Sequence();
		seq.Append(this.transform.DOMoveY(3.0f,1.0f))
		.Join(this.transform.DOScale(1,0.3f))
		.Append(this.transform.DOScale(0,0.3f).SetDelay(0.5f))
		.OnComplete(()=>{
			GameObject.Destroy(this.gameObject);
		});
	}

	/// <summary>
	/// itemtypeに合ったアイコンにする
	/// </summary>
	/// <param name="itemType">Item type.</param>
	private void LoadIcon(int itemType = 0,int itemId = 1){
		// Only types 1 to 6 set a sprite; any other value leaves the image unchanged, and itemId
		// is used only by types 4, 5 and 6.
		switch(itemType){
		case 1:
			m_ItemImage.SetAssetBundleSprite(AssetBundleManager.Icon.Gold (true));
			break;
		case 2:
			m_ItemImage.SetAssetBundleSprite(AssetBundleManager.Icon.Diamond(1, true));
			break;
		case 3:
			m_ItemImage.SetAssetBundleSprite(AssetBundleManager.Icon.Spirit(true));
			break;
		case 4:
			m_ItemImage.SetAssetBundleSprite(AssetBundleManager.Icon.Item(itemId, true));
			break;
		case 5:
			m_ItemImage.SetAssetBundleSprite(AssetBundleManager.PlayerCard.CardPath(itemId, true));
			break;
		case 6:
			m_ItemImage.SetAssetBundleSprite(AssetBundleManager.Icon.Town.BuildingIcon(itemId, true));
			break;
		}
	}
}
