/*
 * LevelMax adds the six stat maximums and then 1, so a tree with each maximum at 5 has a LevelMax
 * of 31.
 */
using System;

namespace Soccer.Common
{
    public class SkillTreeModel : SkillTreeModelAbstract
    {
		public Param result;

		[Serializable]
		public new class Param : SkillTreeModelAbstract.Param
        {
			/// <summary>
			/// レベル最大値
			/// </summary>
			public int LevelMax{ get{ return this.OffenseMax + this.DefenseMax + this.TechniqueMax + this.PowerMax + this.SpeedMax + this.StaminaMax + 1; } }
        }
    }
}
