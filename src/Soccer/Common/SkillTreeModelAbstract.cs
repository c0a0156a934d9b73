/*
 * Describes one skill tree row. It holds a name, two group ids and upper limits for seven stats,
 * kept in short serializable fields behind pass-through properties.
 * GetColumnNameConverterDictionary maps each lowercase-initial property name to its field.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class SkillTreeModelAbstract : BaseModel
	{
		[System.Serializable]
		public class Param : BaseParam
		{
			public int i;							// id
			public string n;						// Skill Tree Name
			/// <summary>
			/// lbgi and ebgi are read through LimitBreakGroupId and EquipBreakGroupId and are keyed
			/// limitBreakGroupId and equipBreakGroupId.
			/// </summary>
			public int lbgi;
			public int ebgi;
			/// <summary>
			/// The seven limits are independent ints. Nothing here checks a stat against them.
			/// </summary>
			public int om;							// 攻撃の上限値
			public int dm;							// 守備の上限値
			public int tm;							// テクの上限値
			public int pm;							// パワーの上限値
			/// <summary>
			/// sm holds SpeedMax and sm0 holds StaminaMax, and asm holds ActionSkillMax.
			/// </summary>
			public int sm;							// スピードの上限値
			public int sm0;							// スタミナの上限値
			public int asm;							// 特殊能力の上限値
			

			public int Id
			{
				get { return this.i; }
				set { this.i = value; }
			}
			
			public string Name
			{
				get { return this.n; }
				set { this.n = value; }
			}
			
			public int LimitBreakGroupId
			{
				get { return this.lbgi; }
				set { this.lbgi = value; }
			}
			
			public int EquipBreakGroupId
			{
				get { return this.ebgi; }
				set { this.ebgi = value; }
			}
			
			public int OffenseMax
			{
				get { return this.om; }
				set { this.om = value; }
			}
			
			public int DefenseMax
			{
				get { return this.dm; }
				set { this.dm = value; }
			}
			
			public int TechniqueMax
			{
				get { return this.tm; }
				set { this.tm = value; }
			}
			
			public int PowerMax
			{
				get { return this.pm; }
				set { this.pm = value; }
			}
			
			public int SpeedMax
			{
				get { return this.sm; }
				set { this.sm = value; }
			}
			
			public int StaminaMax
			{
				get { return this.sm0; }
				set { this.sm0 = value; }
			}
			
			public int ActionSkillMax
			{
				get { return this.asm; }
				set { this.asm = value; }
			}
			
		}
		

		//---------< フィールド >---------
		public Param result;
		

		//---------< コンストラクタ >---------
		protected SkillTreeModelAbstract()
		{
		}

		/// <summary>
		/// Eleven keys are added. speedMax and staminaMax map to sm and sm0, so these two must stay
		/// distinct when renaming.
		/// </summary>
		public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			var dictionary = new System.Collections.Generic.Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("name", "n");
			dictionary.Add("limitBreakGroupId", "lbgi");
			dictionary.Add("equipBreakGroupId", "ebgi");
			dictionary.Add("offenseMax", "om");
			dictionary.Add("defenseMax", "dm");
			dictionary.Add("techniqueMax", "tm");
			dictionary.Add("powerMax", "pm");
			dictionary.Add("speedMax", "sm");
			dictionary.Add("staminaMax", "sm0");
			dictionary.Add("actionSkillMax", "asm");
			return dictionary;
		}
	}
}
