/*
 * List of JTeam rows loaded from json/jteam_data and read by zero-based index through JTeamData.
 * Each JTeam holds names, four mark strings, model ids and a five-entry chrMdlId array.
 */
using System;
using System.Collections.Generic;
using Soccer.Common;
using UnityEngine;

namespace Soccer.Common
{
	[Serializable]
	public class JTeamDataClass : BaseModel
	{
		public List<JTeam> jteam_data;
		public override string GetResourcePath(int id = 0)
		{
			return "json/jteam_data";
		}

		/// <summary>
		/// ＪＴｅａｍデータの取得
		/// </summary>
		/// <returns>The JTeam data.</returns>
		public JTeam JTeamData(int no)
		{
			// Indexes the list directly, with no lookup by jteam_id; an out-of-range no throws.
			return this.jteam_data[no];
		}
	}

	[Serializable]
	public class JTeam : BaseModel
	{
		public int jteam_id;
		public string name;
		public string omi_name;
		public string mark1;
		public string mark2;
		public string mark3;
		public string mark4;
		public int uniform;
		public int spvMdlId;
		public int mscMdlId;
		public int mcsType;
		public int[] chrMdlId = new int[5];
	}
}
