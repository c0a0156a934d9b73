/*
 * Holds team records keyed by integer and returns json/teams as its resource path for any id. Its
 * Apply only runs the base Apply.
 */
using System.Collections.Generic;

namespace Soccer.Common
{
	/// <summary>
	/// チーム設定マスターモデル
	/// </summary>
	public class TeamsModel : TeamModelAbstract
	{
		public new Dictionary<int, TeamModel.Param> teams;

        public override string GetResourcePath(int id = 0)
        {
            return "json/teams";
        }

        public override void Apply()
        {
            base.Apply();
        }
    }
}
