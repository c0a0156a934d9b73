/*
 * Parses a variable-length comma list for the tap-pass mode. It reads area x/z and size x/z, three
 * counts, then several counted sections in turn: rotation x/z pairs, start messages, per-tap
 * messages and end messages. Each count header decides how many following fields belong to its
 * section, so a wrong count misaligns every later field.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// タップパス・対戦モードの場所情報
	/// </summary>
	public class TapPlaceInfo
	{
		public Vector3 areaPos;
		public float areaSizeX;
		public float areaSizeZ;
		public int startTotalCount;
		public int successCount;
		public int totalCount;
		public int rotationPosNum;
		public Vector3[] rotationPos;
		public int startCoachMessageNum;
		/// <summary>
		/// Messages are raw comma fields, so they cannot contain commas.
		/// </summary>
		public string[] startCoachMessage;
		public int successCoachMessageNum;
		public string[] successCoachMessage;
		public int endCoachMessageNum;
		public string[] endCoachMessage;
		public int successCountCoachNum;
		public string soccessCountCoachMessage;

		public TapPlaceInfo(string placeInfo)
		{
			string[] value = placeInfo.Split(new char[]{','});
			
			int cnt = 0;
			
			// エリアの位置
			areaPos = new Vector3(float.Parse(value[cnt++], CultureInfo.InvariantCulture), 0, float.Parse(value[cnt++], CultureInfo.InvariantCulture));
			
			// エリアのサイズ
			areaSizeX = float.Parse(value[cnt++], CultureInfo.InvariantCulture);
			areaSizeZ = float.Parse(value[cnt++], CultureInfo.InvariantCulture);

			// カウント
			startTotalCount = int.Parse(value[cnt++]);
			successCount = int.Parse(value[cnt++]);
			totalCount = int.Parse(value[cnt++]);
			
			// オーブの回転方向
			rotationPosNum = int.Parse(value[cnt++]);
			// A count of 0 gives an empty array, and only the count field is consumed.
			rotationPos = new Vector3[rotationPosNum];
			for(int i = 0; i < rotationPos.Length; i++)
			{
				Vector3 vec = Vector3.zero;
				vec.x = float.Parse(value[cnt++], CultureInfo.InvariantCulture);
				// Y stays at 0 from Vector3.zero.
				vec.z = float.Parse(value[cnt++], CultureInfo.InvariantCulture);
				rotationPos[i] = vec;
			}
			
			// ゲーム開始時の監督メッセージ
			startCoachMessageNum = int.Parse(value[cnt++]);
			startCoachMessage = new string[startCoachMessageNum];
			for(int i = 0; i < startCoachMessage.Length; i++)
			{
				startCoachMessage[i] = value[cnt++];
			}
			
			// タップ毎の監督メッセージ
			successCoachMessageNum = int.Parse(value[cnt++]);
			successCoachMessage = new string[successCoachMessageNum];
			for(int i = 0; i < successCoachMessage.Length; i++)
			{
				successCoachMessage[i] = value[cnt++];
			}
			
			// ゲーム終了時の監督メッセージ
			endCoachMessageNum = int.Parse(value[cnt++]);
			endCoachMessage = new string[endCoachMessageNum];
			for(int i = 0; i < endCoachMessage.Length; i++)
			{
				endCoachMessage[i] = value[cnt++];
			}

			// カウンター毎の監督メッセージ
			successCountCoachNum = int.Parse(value[cnt++]);
			soccessCountCoachMessage = value[cnt++];
		}
	}
}
