/*
 * Describes one chant type: a sound name string plus a base interval and an added interval as
 * floats. Pass-through properties wrap the short fields, and the column table maps
 * lowercase-initial property names to them.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class SoundChantModelAbstract : BaseModel
	{
		[System.Serializable]
		public class Param : BaseParam
		{
			public int i;							// id
			public string ctn;						// 同時鳴らすSE Assets.Sounds[] の名称
			/// <summary>
			/// tsb and tsar are stored separately, and combining them into one interval is left to
			/// the caller.
			/// </summary>
			public float tsb;						// コール間隔（秒数 Base)
			public float tsar;						// コール間隔（秒数 AddRandom）そのまま加算する秒数
			

			public int Id
			{
				get { return this.i; }
				set { this.i = value; }
			}
			
			public string ChantTypeName
			{
				get { return this.ctn; }
				set { this.ctn = value; }
			}
			
			public float TimeSecoundBase
			{
				get { return this.tsb; }
				set { this.tsb = value; }
			}
			
			public float TimeSecondAddRandom
			{
				get { return this.tsar; }
				set { this.tsar = value; }
			}
			
		}
		

		//---------< フィールド >---------
		public Param result;
		

		//---------< コンストラクタ >---------
		protected SoundChantModelAbstract()
		{
		}

		public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			var dictionary = new System.Collections.Generic.Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("chantTypeName", "ctn");
			// The key keeps the property's exact spelling, TimeSecoundBase with its first letter
			// lowered. Renaming one without the other breaks that pairing.
			dictionary.Add("timeSecoundBase", "tsb");
			dictionary.Add("timeSecondAddRandom", "tsar");
			return dictionary;
		}
	}
}
