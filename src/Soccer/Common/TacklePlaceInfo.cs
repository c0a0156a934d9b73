/*
 * Reads a fixed sequence of twenty-six comma values: point count, start and end tempo, move type,
 * start and end lines (x/z plus width each), player x/z, three enemy start pairs, three enemy end
 * pairs, and the enemy wait x/z. All positions have Y = 0.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// タックル・ディフェンスの場所情報
	/// </summary>
	public class TacklePlaceInfo
	{
		/// <summary>
		/// Sets the size of both enemy arrays and the number of pairs read for each array.
		/// </summary>
		public const int ENEMY_NUM = 3;

		// 使用するポイントの数
		public int usePointNum;

		// テンポ
		public float tempoStart;
		public float tempoEnd;

		// 動作タイプ
		public int moveType;

		// 開始ライン
		public Vector3 startLinePos;
		public float startLineWidth;
		
		// 終了ライン
		public Vector3 endLinePos;
		public float endLineWidth;

		// プレイヤーの初期位置
		public Vector3 playerPos;

		// 敵の初期位置
		public Vector3[] enemyStartPos;

		// 敵の終了位置
		public Vector3[] enemyEndPos;

		// 敵の待機位置
		public Vector3 enemyWaitPos;

		/// <summary>
		/// The order is fixed, so inserting a field shifts every later value. Extra trailing values
		/// are ignored, and missing ones throw.
		/// </summary>
		public TacklePlaceInfo(string placeInfo)
		{
			string[] value = placeInfo.Split(new char[]{','});

			int cnt = 0;

			// 使用するポイントの数
			usePointNum = int.Parse(value[cnt++]);

			// テンポ
			tempoStart = float.Parse(value[cnt++], CultureInfo.InvariantCulture);
			tempoEnd = float.Parse(value[cnt++], CultureInfo.InvariantCulture);

			// 動作タイプ
			moveType = int.Parse(value[cnt++]);

			// 開始ライン
			startLinePos = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));
			// The width directly follows its line's x/z pair, giving three values per line.
			startLineWidth = float.Parse(value[cnt++], CultureInfo.InvariantCulture);
			
			// 終了ライン
			endLinePos = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));
			endLineWidth = float.Parse(value[cnt++], CultureInfo.InvariantCulture);

			// プレイヤーの初期位置
			playerPos = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));
			
			// 敵の初期位置
			enemyStartPos = new Vector3[ENEMY_NUM];
			for(int i = 0; i < enemyStartPos.Length; i++)
			{
				enemyStartPos[i] = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));
			}
			
			// 敵の終了位置
			enemyEndPos = new Vector3[ENEMY_NUM];
			for(int i = 0; i < enemyEndPos.Length; i++)
			{
				// End positions start at index 18, right after the three start pairs.
				enemyEndPos[i] = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));
			}
			
			// 敵の待機位置
			enemyWaitPos = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));
		}
	}
}
