/*
 * Reads five x/z pairs (ten comma values) into enemyPos, with Y = 0. Any extra values are ignored.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// PK戦の数値情報
	/// </summary>
	public class PkPlaceInfo
	{
		public const int ENEMY_NUM = 5;

		// 防衛オーラの平面位置
		public Vector3[] enemyPos;

		public PkPlaceInfo(string placeInfo)
		{
			string[] value = placeInfo.Split(new char[]{','});
			
			int cnt = 0;

			// 防衛オーラの平面位置
			enemyPos = new Vector3[ENEMY_NUM];
			for(int i = 0; i < enemyPos.Length; i++)
			{
				enemyPos[i] = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));
			}
		}
	}
}
