/*
 * Reads eighteen comma values in order: area x/z, area size x/z, four player x/z pairs and three
 * enemy x/z pairs. Every position has Y = 0, and the constants fix how many pairs are consumed.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// 4対1（パス）の場所情報
	/// </summary>
	public class PassFourPlaceInfo
	{
		/// <summary>
		/// Changing either count changes how many values the constructor consumes. The data must
		/// change with it.
		/// </summary>
		public const int PLAYER_NUM = 4;
		public const int ENEMY_NUM = 3;

		// エリアの位置
		public Vector3 areaPos;

		// エリアのサイズ
		public float areaSizeX;
		public float areaSizeZ;

		// プレイヤーの位置
		public Vector3[] playerPos;

		// 敵の位置
		public Vector3[] enemyPos;

		/// <summary>
		/// Player pairs start at index 4 and enemy pairs at index 12.
		/// </summary>
		public PassFourPlaceInfo(string placeInfo)
		{
			string[] value = placeInfo.Split(new char[]{','});

			int cnt = 0;

			// エリアの位置
			areaPos = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));
			
			// エリアのサイズ
			areaSizeX = float.Parse(value[cnt++], CultureInfo.InvariantCulture);
			areaSizeZ = float.Parse(value[cnt++], CultureInfo.InvariantCulture);

			// プレイヤーの位置
			playerPos = new Vector3[PLAYER_NUM];
			for(int i = 0; i < playerPos.Length; i++)
			{
				playerPos[i] = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));
			}

			// 敵の位置
			enemyPos = new Vector3[ENEMY_NUM];
			for(int i = 0; i < enemyPos.Length; i++)
			{
				enemyPos[i] = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));
			}
		}
	}
}
