/*
 * Array of PitchGrid entries, each holding float lists for the x and z axes, loaded from
 * json/pitch_grid_table. GetPitchGridTbl returns the array itself, not a copy.
 */
using System;
using Soccer.Common;
using UnityEngine;

namespace Soccer.Common
{
	[Serializable]
	public class PitchGridTblClass : BaseModel
	{
		public PitchGrid[] pitch_grid_table;
		public override string GetResourcePath(int id = 0)
		{
			return "json/pitch_grid_table";
		}

		public override void Apply()
		{
			base.Apply();
		}

		/// <summary>
		/// ピッチでのグリット区分情報の取得
		/// </summary>
		/// <returns>The pitch grid tbl.</returns>
		public PitchGrid[] GetPitchGridTbl()
		{
			return this.pitch_grid_table;
		}
	}
}
