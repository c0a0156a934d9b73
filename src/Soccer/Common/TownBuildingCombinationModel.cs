/*
 * Adds a list of user town building IDs to a building combination record. The list is read and
 * written through UserTownBuildinIds, which wraps the _uTBIs field.
 */
using System.Collections.Generic;

namespace Soccer.Common
{
    public class TownBuildingCombinationModel : TownBuildingCombinationModelAbstract
    {
        public class Param : TownBuildingCombinationModelAbstract.Param
        {
			public List<int> _uTBIs;

			/// <summary>
			/// 建物ID配列
			/// </summary>
			public List<int> UserTownBuildinIds
			{
				set{ this._uTBIs = value; }
				get{ return this._uTBIs; }
			}
        }
    }
}
