/*
 * Shows a rarity sprite chosen from a serialized list and lets a caller place the element.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Soccer;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
	/// <summary>レアリティ増強で出てくるスタメン情報小</summary>
	public class UI_StamenRarityInfo : MonoBehaviour {
	#region Private Field
		[SerializeField]
		private Image mRarity;

		[SerializeField]
		private List<Sprite> mRarityList;

		[SerializeField]
		private RectTransform mRectTrans;
	#endregion
	
	#region ctor
		/// <summary>
		/// Copies only the image and sprite list, not mRectTrans.
		/// </summary>
		public UI_StamenRarityInfo(UI_StamenRarityInfo data)
		{
			mRarity = data.mRarity;
			mRarityList = data.mRarityList;
		}
	#endregion
	
	#region Public Method
		public void SetInfo(int rarity)
		{
			// Rarity is 1-based: rarity 1 uses mRarityList[0], so valid values run 1..Count.
			// SetNativeSize then resizes the image to the sprite.
			mRarity.sprite = mRarityList[rarity-1];

			mRarity.SetNativeSize();
		}

		public void SetPosition(Vector2 pos)
		{
			mRectTrans.anchoredPosition = pos;
		}
	#endregion
	}
}
