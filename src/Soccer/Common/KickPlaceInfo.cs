/*
 * Reads a fixed sequence of twelve comma values: two areas, each given as x/z position and x/z
 * size, then two player x/z positions. Every position gets Y = 0. Extra values are ignored, and
 * too few values throw.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// シューティング（タッチ）の場所情報
	/// </summary>
	public class KickPlaceInfo
	{
		public Vector3 areaPos0;
		public float areaSizeX0;
		public float areaSizeZ0;

		/// <summary>
		/// The second area uses the same four-value layout as the first and follows it directly in
		/// the string.
		/// </summary>
		public Vector3 areaPos1;
		public float areaSizeX1;
		public float areaSizeZ1;

		public Vector3 playerPos0;
		public Vector3 playerPos1;

		public KickPlaceInfo(string placeInfo)
		{
			string[] value = placeInfo.Split(new char[]{','});
			
			int cnt = 0;
			
			// エリアの位置
			areaPos0 = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));
			
			// エリアのサイズ
			areaSizeX0 = float.Parse(value[cnt++], CultureInfo.InvariantCulture);
			areaSizeZ0 = float.Parse(value[cnt++], CultureInfo.InvariantCulture);

			areaPos1 = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));
			
			// エリアのサイズ
			areaSizeX1 = float.Parse(value[cnt++], CultureInfo.InvariantCulture);
			areaSizeZ1 = float.Parse(value[cnt++], CultureInfo.InvariantCulture);

			// プレイヤーの位置
			playerPos0 = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));
			playerPos1 = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));
		}
	}
}
