/*
 * Drives one helper card slot, which shows either the small card sprite for a card id and the
 * player's short name, or a "NoImage" child in place of both. Player data is kept as a new
 * DeckPlayerData built from the caller's. The name label is looked up by child name on every call.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Soccer.UIScene;
using Soccer.Common;


namespace Soccer
{
namespace UI
{
namespace Dialog
{
	public class UI_HelperCardController : MonoBehaviour {
		public Image m_image;

		public UIScene.DeckPlayerData playerData { get; private set; }

		public void SetNoHelper() {
			// player
			GameObject obj = this.gameObject;
			Image image = this.gameObject.GetComponent<Image>();
			image.enabled = false;
			// The label is found by child name. If "PlayerIconName" is renamed or missing,
			// FindChild returns null and reading .gameObject throws.
			GameObject c_obj = this.transform.FindChild("PlayerIconName").gameObject;
			c_obj.SetActive(false);

			obj = this.transform.FindChild("NoImage").gameObject;
			obj.SetActive( true );
		}

		public void InitData(UIScene.DeckPlayerData pdata) {
			this.playerData = new DeckPlayerData(pdata);
		}

		public void UpdateData(UIScene.DeckPlayerData pdata) {
			this.playerData = new DeckPlayerData(pdata);
		}

		public void EnableName() {
			GameObject name_obj = this.transform.FindChild("PlayerIconName").gameObject;
			Text name_text = name_obj.GetComponent<Text>();
			name_text.gameObject.SetActive(true);

			if (playerData != null) {
				name_text.text = playerData.shortName;
			}
		}

	    public void UpdateName() {
			GameObject name_obj = this.transform.FindChild("PlayerIconName").gameObject;
			Text name_text = name_obj.GetComponent<Text>();
			// Only a label that is already visible gets refreshed; EnableName is what turns it on
			// and fills it the first time.
			if (name_text.gameObject.activeSelf) {
				name_text.text = playerData.shortName;
			}
	    }

		void Awake() {
			// Replaces any Image set in the inspector with the Image on this same object, which is
			// the one SetData puts the card sprite on.
			m_image = this.GetComponent<Image>();
		}

		public void SetData( int card_id ) {
			m_image.SetAssetBundleSprite( AssetBundleManager.PlayerSprite.CardSmall(card_id) );
		}
	}
}
}
}
