/*
 * Lights up cells of an image grid to mark favoured field areas. Awake gathers the Images under
 * Grid and hides them with zero alpha, SetStrongPoint shows each cell whose list value is
 * positive, and SetStrongPointBit unpacks a bit mask into such a list.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// 得意フィールドを管理するスクリプト.
	/// </summary>
	public class UI_StrongPointController : MonoBehaviour
	{
		/// <summary>
		/// 得意フィールドを判別する為のイメージ.
		/// </summary>
		private Image[] mStrongPointList;
		/// <summary>
		/// アルファ無効.
		/// </summary>
		private readonly Color ALPHA_OFF = new Color(25.0f / 255.0f, 138.0f / 255.0f, 254.0f / 255.0f, 0);
		/// <summary>
		/// アルファ有効.
		/// </summary>
		private readonly Color ALPHA_ON = new Color(25.0f / 255.0f, 138.0f / 255.0f, 254.0f / 255.0f, 255.0f / 255.0f);

		private void Awake()
		{
			var grid = this.transform.FindChild("Grid");
			this.mStrongPointList = grid.GetComponentsInChildren<Image>();
			for (int i = 0, n = this.mStrongPointList.Length; i < n; ++i)
			{
				this.mStrongPointList[i].color = this.ALPHA_OFF;
			}
		}

		/// <summary>
		/// 得意なフィールドを設定.
		/// </summary>
		/// <param name="strong_point_list"></param>
		public void SetStrongPoint(List<int> strong_point_list)
		{
			for (int i = 0, n = this.mStrongPointList.Length; i < n; ++i)
			{
				// strong_point_list needs at least as many entries as there are images, or
				// indexing throws.
				if (strong_point_list[i] > 0)
				{
					// Cells with a sprite are shown white so the sprite keeps its own colours;
					// plain cells use the opaque blue.
					if (mStrongPointList[i].sprite != null)
					{
						this.mStrongPointList[i].color = Color.white;
					}
					else
					{
						this.mStrongPointList[i].color = ALPHA_ON;
					}
				}
				else
				{
					this.mStrongPointList[i].color = ALPHA_OFF;
				}
			}
		}

		/// <summary>
		/// 得意エリアをビット列から設定します.
		/// </summary>
		/// <param name="bit"></param>
		public void SetStrongPointBit(int bit)
		{
			List<int> bitToIndexList = new List<int>();
			// Bit i maps to cell i across 25 cells; a mask of 5 (binary 101) turns on cells 0 and
			// 2, and a grid with more than 25 images would index past this list.
			for (int i = 0; i < 25; ++i)
			{
				if ((bit & (1 << i)) != 0)
				{
					bitToIndexList.Add(1);
				}
				else
				{
					bitToIndexList.Add(0);
				}
			}
			this.SetStrongPoint(bitToIndexList);
		}
	}
}
