/*
 * Adds the money added per hour for each room to a town building level record. The value is
 * read-only and comes from the serialized _amih field.
 */
using System;

namespace Soccer.Common
{
	/// <summary>
	/// タウン施設レベルモデル
	/// </summary>
	public class TownBuildingLevelModel : TownBuildingLevelModelAbstract
	{
       [Serializable]
		public new class Param : TownBuildingLevelModelAbstract.Param
		{
			public int _amih;

			/// <summary>
			/// 1時間での加算金額(1室あたり)
			/// </summary>
			public int AddMoneyInHour
			{
				get { return this._amih; }
			}
         }
      }
}
