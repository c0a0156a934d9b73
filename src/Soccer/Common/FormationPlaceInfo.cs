/*
 * Reads a fixed sequence of seven comma values: area x/z, area size x/z, goal size and keeper x/z.
 * Every plane position gets Y = 0. The goal height does not come from the string.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// キーパー編成の場所情報
	/// </summary>
	public class FormationPlaceInfo
	{
		// ボールの始点エリアの平面位置
		public Vector3 areaPos;

		// ボールの始点エリアのサイズ
		public float areaSizeX;
		public float areaSizeZ;

		// ゴールのサイズ
		public float goalSize;
		/// <summary>
		/// The constructor always sets this to 2 and does not read it from the data.
		/// </summary>
		public float goalHeight;

		// キーパーの平面位置
		public Vector3 keeperPos;

		public FormationPlaceInfo(string placeInfo)
		{
			string[] value = placeInfo.Split(new char[]{','});
			
			int cnt = 0;

			// ボールの始点エリアの平面位置
			areaPos = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));
				
			// ボールの始点エリアのサイズ
			areaSizeX = float.Parse(value[cnt++], CultureInfo.InvariantCulture);
			areaSizeZ = float.Parse(value[cnt++], CultureInfo.InvariantCulture);
			
			// ゴールのサイズ
			goalSize = float.Parse(value[cnt++], CultureInfo.InvariantCulture);

			// キーパーの平面位置
			keeperPos = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));
			
			// ゴールのサイズ
			goalHeight = 2;
		}
	}
}
