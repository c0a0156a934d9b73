/*
 * Shows a loading overlay until app init calls back. OnClickRun loads the typed path through
 * AssetBundleManager, with the file name as asset name, and shows the result at its native size.
 */
using UnityEngine;
using System.IO;
using Soccer.Common;

public class ImageCheckScene : MonoBehaviour {
	public UnityEngine.UI.InputField m_Input;
	public UnityEngine.UI.Image m_Image;
	public GameObject m_Loading;

	void Start(){
		m_Loading.SetActive (true);
		Soccer.Common.ApplicationManager.I.InitApp (LoadComplete);
		m_Image.enabled = false;
	}

	void LoadComplete(Soccer.Common.AjaxTopController.Top.Model.Param param){
		m_Loading.SetActive (false);
		return;
	}

	public void OnClickRun(){
		m_Image.enabled = false;
		// The image stays hidden until the callback sets the sprite and sizes it to the sprite's
		// pixel rect.
		AssetBundleManager.I.LoadAsset (m_Input.text, Path.GetFileName (m_Input.text), (texture) => {
			Sprite sprite = ImageExtensions.CreateSpriteFromTexture2d(texture);
			m_Image.sprite = sprite;
			m_Image.gameObject.GetComponent<RectTransform>().sizeDelta = sprite.rect.size;
			m_Image.enabled = true;
			return;
		},"prefab");
	}
}
