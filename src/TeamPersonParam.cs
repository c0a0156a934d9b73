/*
 * Copies each parameter into the sprite-number display at the same index; mNums must have at least
 * as many entries as base_param.
 */
using UnityEngine;
using System.Collections.Generic;

using Soccer.Common;

using Soccer.UI.Dialog;

public class TeamPersonParam : MonoBehaviour {
	
	[SerializeField]
	List<UI_SpriteNum> mNums;
	
	public void SetParameter(List<int> base_param){
		for(int i=0; i<base_param.Count; i++){
			mNums[i].Value = base_param[i];
		}
	}
}
