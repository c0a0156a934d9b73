/*
 * Shows the stadium background, loading the sprite from an asset bundle chosen by a stadium id and
 * a model id, both 1 until set.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;

public class TeamBG : MonoBehaviour {
	
	[SerializeField]
	private Image m_Background;
	public GameObject m_temp_shadow_obj;
	public GameObject m_temp_rare4eff_obj;
	public GameObject m_temp_rare4sel_obj;
	public GameObject m_temp_limbreak_obj;
	public GameObject m_temp_levelmax_obj;
	public GameObject m_temp_rare5eff_obj;
	public GameObject m_temp_rare5sel_obj;
	public GameObject m_temp_limbreak5_obj;
	public GameObject m_temp_levelmax5_obj;
	public GameObject m_temp_legendeff_obj;
	public GameObject m_temp_legendsel_obj;
	public GameObject m_temp_limbreaklegend_obj;
	public GameObject m_temp_levelmaxlegend_obj;
	
	int stadiumId = 1;
	int stadiumModelId = 1;
	
	public void SetBG(){
		m_Background.SetAssetBundleSprite(Soccer.Common.AssetBundleManager.Quest.VS_BG(stadiumId,stadiumModelId));
	}
	/// <summary>
	/// Stores both ids and reloads the background at once, so no separate SetBG call is needed.
	/// </summary>
	public void SetStadiumIdLevel(int stadiumId,int stadiumModelId){
		this.stadiumId = stadiumId;
		this.stadiumModelId = stadiumModelId;
		SetBG();
	}
}
