/*
 * Fills or blanks a panel showing a character's rarity stars, position icon, name, level,
 * parameter values and their total.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Soccer.UI;
using Soccer.UI.Dialog;

public class TeamFocusPanel : MonoBehaviour {
	
	[SerializeField]
	List<Image> m_stars;
	
	[SerializeField]
	Image m_position;

	[SerializeField]
	List<Sprite> m_pos_sprite;
	
	[SerializeField]
	Text m_name;
	
	[SerializeField]
	Text m_level;
	
	[SerializeField]
	List<Text> m_params;
	
	[SerializeField]
	Text m_total;
	
	/// <summary>
	/// 能力値をセットする.
	/// </summary>
	/// <param name="p">リスト.</param>
	public void SetParameter(List<int> p,int rarity,int position,string name,int level){
		
		// The first rarity stars are shown and the rest hidden; rarity 3 lights stars 0 to 2.
		for(int i=0; i<m_stars.Count; i++){
			if(i<rarity){
				m_stars[i].enabled = true;
			}
			else{
				m_stars[i].enabled = false;
			}
		}
		m_position.enabled = true;
		// position is 1-based: 1 selects the first sprite.
		m_position.sprite = m_pos_sprite[position-1];
		m_name.text = name;
		m_level.text = "Lv."+Mathf.Clamp(level,1,100);
		
		int total = 0;
		
		// Each shown value is clamped to 0..999, but the total sums the raw values before its own
		// 0..9999 clamp. For 1200 and 50 the panel shows 999, 50 and 1250. p needs at least as
		// many entries as m_params.
		for(int i=0; i<m_params.Count; i++){
			m_params[i].text = Mathf.Clamp(p[i],0,999).ToString();
			total+=p[i];
		}
		
		m_total.text = Mathf.Clamp(total,0,9999).ToString();
	}
	
	public void ClearParameter(){
		foreach(Image im in m_stars){
			im.enabled = false;
		}
		m_position.enabled = false;
		m_name.text = string.Empty;
		m_level.text = string.Empty;
		foreach(Text t in m_params){
			t.text = string.Empty;
		}
		m_total.text = string.Empty;
	}
}
