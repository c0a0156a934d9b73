/*
 * Describes one skill tree detail row. It holds the tree it belongs to, the parameter type and
 * position, up to two raise values, a passive skill to unlock and its costs. A serializable Param
 * keeps these in short fields behind pass-through properties, and GetColumnNameConverterDictionary
 * maps each lowercase-initial property name to its field.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class SkillTreeDetailModelAbstract : BaseModel
	{
		[System.Serializable]
		public class Param : BaseParam
		{
			public int i;							// id
			/// <summary>
			/// n holds Name, while n0 below holds No. Their keys are name and no.
			/// </summary>
			public string n;						// Skill Tree Name
			public int sti;							// スキルツリーid
			public int pt;							// パラメターの種類
			public int n0;							// Pickポジションにの配列位置(0が攻撃,20がテク)
			/// <summary>
			/// UpValue1 and UpValue2 read uv and uv1 as plain ints, with no link to ParameterType
			/// enforced here.
			/// </summary>
			public int uv;							// 上げる値その１ 例:攻撃なら27
			public int uv1;							// 上げる値その２　（なければ０）
			public int opsn;						// 解放するパッシブスキルNO
			/// <summary>
			/// NeedItems returns the raw string. This class does not split it, so any parsing falls
			/// to the caller.
			/// </summary>
			public string ni;						// 必要アイテム群(カンマで区切る:空ならなし)
			/// <summary>
			/// ns and ng are read through NeedSpirit and NeedGold, with no range checks.
			/// </summary>
			public int ns;							// 必要エスプリ
			public int ng;							// 必要GP
			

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
			
			public int SkillTreeId
			{
				get { return this.sti; }
				set { this.sti = value; }
			}
			
			public int ParameterType
			{
				get { return this.pt; }
				set { this.pt = value; }
			}
			
			public int No
			{
				get { return this.n0; }
				set { this.n0 = value; }
			}
			
			public int UpValue1
			{
				get { return this.uv; }
				set { this.uv = value; }
			}
			
			public int UpValue2
			{
				get { return this.uv1; }
				set { this.uv1 = value; }
			}
			
			public int OpenPassiveSkillNo
			{
				get { return this.opsn; }
				set { this.opsn = value; }
			}
			
			public string NeedItems
			{
				get { return this.ni; }
				set { this.ni = value; }
			}
			
			public int NeedSpirit
			{
				get { return this.ns; }
				set { this.ns = value; }
			}
			
			public int NeedGold
			{
				get { return this.ng; }
				set { this.ng = value; }
			}
			
		}
		

		//---------< フィールド >---------
		public Param result;
		

		//---------< コンストラクタ >---------
		protected SkillTreeDetailModelAbstract()
		{
		}

		/// <summary>
		/// Keys match the properties, so upValue2 maps to uv1 and openPassiveSkillNo to opsn.
		/// </summary>
		public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			var dictionary = new System.Collections.Generic.Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("name", "n");
			dictionary.Add("skillTreeId", "sti");
			dictionary.Add("parameterType", "pt");
			dictionary.Add("no", "n0");
			dictionary.Add("upValue1", "uv");
			dictionary.Add("upValue2", "uv1");
			dictionary.Add("openPassiveSkillNo", "opsn");
			dictionary.Add("needItems", "ni");
			dictionary.Add("needSpirit", "ns");
			dictionary.Add("needGold", "ng");
			return dictionary;
		}
	}
}
