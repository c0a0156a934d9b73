/*
 * Grid of child images where each slot gets a sprite from a sprite table, fading in or out with a
 * 0.1 second DOTween colour tween. Awake collects the child Images if no list is assigned and
 * hides them all. SetStrongPoint sets the flag and assigns sprites, while AllOff fades everything
 * out and clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// ポジションに応じたグリッド用図形
/// 別のポジションへ移動する際にフラッシュさせる
/// </summary>
public class UI_PositionGridController : MonoBehaviour {

	[SerializeField] List<Image> m_image = null;	// 各画像
	[SerializeField] List<Sprite> m_sprite = null;	// 各画像
	
	bool		mIsSet = false;						// セットされているかどうか

	readonly Color ALPHA_OFF = new Color(255, 255, 255, 0);
	readonly Color ALPHA_ON = new Color(255, 255, 255, 255);
	
	public bool IsSet() { return mIsSet; }
	
	void Awake() {
		if(m_image == null) {
			Image[] image = GetComponentsInChildren<Image>();
			m_image = new List<Image>();
		
			// セット
			foreach(Image ii in image) m_image.Add(ii);
		}
		
		for(int i=0,max=m_image.Count; i<max; i++) m_image[i].color = ALPHA_OFF;
		mIsSet = false;
	}
	
	/// <summary>
	/// 戦術位置セット
	/// </summary>
	/// <param name="strong_point_list"></param>
	public void SetStrongPoint(List<int> strong_point_list) {
		
		mIsSet = true;
		
		// リストと比較してNULLの場合は透明化
		for(int i=0;i<m_image.Count;i++) {
			// Each entry is an index into m_sprite, and the list needs at least m_image.Count
			// entries. For example, strong_point_list[2] = 1 gives slot 2 the sprite m_sprite[1].
			Sprite sprite = m_sprite[strong_point_list[i]];			
			
			if(null != sprite) {
				m_image[i].DOColor(ALPHA_ON, 0.1f);
				m_image[i].sprite = sprite;
			}
			else {
				// A null sprite entry hides the slot and leaves its previous sprite assigned.
				m_image[i].DOColor(ALPHA_OFF, 0.1f);
			}
		}
	}
	
	/// <summary>
	/// 全部消して終了
	/// </summary>
	public void AllOff() {
		
		// Only the flag changes and the fade runs; sprites stay assigned.
		mIsSet = false;
		
		for(int i=0;i<m_image.Count;i++) {
			m_image[i].DOColor(ALPHA_OFF, 0.1f);
		}
		
	}
	
}
