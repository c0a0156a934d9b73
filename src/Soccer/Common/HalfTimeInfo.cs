/*
 * Holds the half-time show setup: a team, six cheerleader model and shape ids, a direct value and
 * two mascot ids. The constructor fills defaults, and SetInfo overwrites them from a
 * HalfTimeModelAbstract.Param.
 */
using UnityEngine;

namespace Soccer.Common
{
	[System.Serializable]
	public class HalfTimeInfo 
	{
		private static readonly int CheerNum = 6;//チアガール数
		public int teamId;
		public int[] cheerModelId;
		public int[] cheerShapeId;
		public int halfTimeDirect;
		public int[] mascotId;
		private static readonly int MascotNum = 2;//マスコット数
		
		public HalfTimeInfo()
		{
			// The defaults are model ids 1 to 6, shape id 1 for every cheerleader, team 1, direct
			// 4 and mascots 1 and 2.
			cheerModelId = new int[HalfTimeInfo.CheerNum];
			cheerShapeId = new int[HalfTimeInfo.CheerNum];
			for(int i = 0; i < HalfTimeInfo.CheerNum; i++){
				cheerModelId[i] = i + 1;
				cheerShapeId[i] = 1;
			}
			teamId = 1;
			halfTimeDirect = 4;
			mascotId = new int[HalfTimeInfo.MascotNum];
			for(int j = 0; j < HalfTimeInfo.MascotNum; j++){
				mascotId[j] = j + 1;
			}

		}

		/// <summary>
		/// ハーフタイムセクションセット
		/// </summary>
		/// <param name="halfTime">Half time.</param>
		public void SetInfo(HalfTimeModelAbstract.Param halfTime)
		{
			// A null param leaves the current values untouched, whether they are the defaults or
			// earlier ones.
			if(halfTime == null) return;
			teamId = halfTime.TeamId;
			// The fixed indices 0 to 5 and 0 to 1 rely on CheerNum being 6 and MascotNum 2, so
			// changing those counts needs matching changes here.
			cheerModelId[0] = halfTime.CheerGirlModelId1;
			cheerModelId[1] = halfTime.CheerGirlModelId2;
			cheerModelId[2] = halfTime.CheerGirlModelId3;
			cheerModelId[3] = halfTime.CheerGirlModelId4;
			cheerModelId[4] = halfTime.CheerGirlModelId5;
			cheerModelId[5] = halfTime.CheerGirlModelId6;
			cheerShapeId[0] = halfTime.CheerGirlShapeId1;
			cheerShapeId[1] = halfTime.CheerGirlShapeId2;
			cheerShapeId[2] = halfTime.CheerGirlShapeId3;
			cheerShapeId[3] = halfTime.CheerGirlShapeId4;
			cheerShapeId[4] = halfTime.CheerGirlShapeId5;
			cheerShapeId[5] = halfTime.CheerGirlShapeId6;
			halfTimeDirect = halfTime.HalfTimeDirect;
			mascotId[0] = halfTime.MascotModelId1;
			mascotId[1] = halfTime.MascotModelId2;
		}
	}
}
