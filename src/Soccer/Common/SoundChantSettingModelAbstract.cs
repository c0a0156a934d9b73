/*
 * Describes one chant setting. It holds five home and five away chant strings, one for each
 * situation, kept in short serializable fields behind pass-through properties.
 * GetColumnNameConverterDictionary maps each lowercase-initial property name to its field.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class SoundChantSettingModelAbstract : BaseModel
	{
		[System.Serializable]
		public class Param : BaseParam
		{
			public int i;							// id
			/// <summary>
			/// The suffixes do not mark the side or the situation. On the home side hc is
			/// HomeChant, hc0 is HomeCheer and hc1 is HomeChance. On the away side ac is AwayChant,
			/// ac2 is AwayCheer and ac3 is AwayChance.
			/// </summary>
			public string hc;						// ホーム通常
			public string hc0;						// ホーム応援
			public string ho;						// ホーム決めた
			public string hp;						// ホーム怒涛攻撃
			public string hc1;						// ホームチャンス
			public string ac;						// アウェイ通常
			public string ac2;						// アウェイ応援
			public string ao;						// アウェイ決めた
			/// <summary>
			/// Here ap is AwayPileup, not a position as in the scenario data table.
			/// </summary>
			public string ap;						// アウェイ怒涛攻撃
			public string ac3;						// アウェイチャンス
			

			public int Id
			{
				get { return this.i; }
				set { this.i = value; }
			}
			
			public string HomeChant
			{
				get { return this.hc; }
				set { this.hc = value; }
			}
			
			public string HomeCheer
			{
				get { return this.hc0; }
				set { this.hc0 = value; }
			}
			
			public string HomeOvercome
			{
				get { return this.ho; }
				set { this.ho = value; }
			}
			
			public string HomePileup
			{
				get { return this.hp; }
				set { this.hp = value; }
			}
			
			public string HomeChance
			{
				get { return this.hc1; }
				set { this.hc1 = value; }
			}
			
			public string AwayChant
			{
				get { return this.ac; }
				set { this.ac = value; }
			}
			
			public string AwayCheer
			{
				get { return this.ac2; }
				set { this.ac2 = value; }
			}
			
			public string AwayOvercome
			{
				get { return this.ao; }
				set { this.ao = value; }
			}
			
			public string AwayPileup
			{
				get { return this.ap; }
				set { this.ap = value; }
			}
			
			public string AwayChance
			{
				get { return this.ac3; }
				set { this.ac3 = value; }
			}
			
		}
		

		//---------< フィールド >---------
		public Param result;
		

		//---------< コンストラクタ >---------
		protected SoundChantSettingModelAbstract()
		{
		}

		/// <summary>
		/// Eleven keys are added. homeChance maps to hc1 and awayChance to ac3, so each suffix must
		/// match its property.
		/// </summary>
		public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			var dictionary = new System.Collections.Generic.Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("homeChant", "hc");
			dictionary.Add("homeCheer", "hc0");
			dictionary.Add("homeOvercome", "ho");
			dictionary.Add("homePileup", "hp");
			dictionary.Add("homeChance", "hc1");
			dictionary.Add("awayChant", "ac");
			dictionary.Add("awayCheer", "ac2");
			dictionary.Add("awayOvercome", "ao");
			dictionary.Add("awayPileup", "ap");
			dictionary.Add("awayChance", "ac3");
			return dictionary;
		}
	}
}
