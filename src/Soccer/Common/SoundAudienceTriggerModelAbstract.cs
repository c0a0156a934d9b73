/*
 * Describes one crowd sound trigger. It holds a source name, a play percent, three intervals, home
 * and away volumes with their mute ratios and added volumes, and a transition time. Short
 * serializable fields sit behind pass-through properties, and GetColumnNameConverterDictionary
 * maps each lowercase-initial property name to its field.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class SoundAudienceTriggerModelAbstract : BaseModel
	{
		[System.Serializable]
		public class Param : BaseParam
		{
			public int i;							// id
			public string ssn;						// サウンドソース管理上の名称
			/// <summary>
			/// pp is an int, and the 0 to 100 range is not enforced here.
			/// </summary>
			public int pp;							// 再生確率 0 to 100
			/// <summary>
			/// The three intervals are independent floats, with no check that any is non-negative.
			/// </summary>
			public float pnis;						// 再生非推奨 インターバル秒数
			public float sis;						// 同一 インターバル秒数
			public float nsis;						// 非同一 インターバル秒数
			public float hv;						// ベース 音量
			public float av;						// アウェイ 音量
			/// <summary>
			/// hmr and hav back HomeMuteRatio and HomeAddVolume, while amr and aav back the Away
			/// pair.
			/// </summary>
			public float hmr;						// 不利 ミュート倍率
			public float hav;						// 不利 加算音量 下がるが0にならない
			public float amr;						// 有利 ミュート倍率
			public float aav;						// 有利 加算音量
			/// <summary>
			/// vcs backs VolumeChangeSecond.
			/// </summary>
			public float vcs;						// トランジション秒数
			

			public int Id
			{
				get { return this.i; }
				set { this.i = value; }
			}
			
			public string SoundSourceName
			{
				get { return this.ssn; }
				set { this.ssn = value; }
			}
			
			public int PlayPercent
			{
				get { return this.pp; }
				set { this.pp = value; }
			}
			
			public float PlayNotIntervalSecond
			{
				get { return this.pnis; }
				set { this.pnis = value; }
			}
			
			public float SameIntervalSecond
			{
				get { return this.sis; }
				set { this.sis = value; }
			}
			
			public float NotSameIntervalSecond
			{
				get { return this.nsis; }
				set { this.nsis = value; }
			}
			
			public float HomeVolume
			{
				get { return this.hv; }
				set { this.hv = value; }
			}
			
			public float AwayVolume
			{
				get { return this.av; }
				set { this.av = value; }
			}
			
			public float HomeMuteRatio
			{
				get { return this.hmr; }
				set { this.hmr = value; }
			}
			
			public float HomeAddVolume
			{
				get { return this.hav; }
				set { this.hav = value; }
			}
			
			public float AwayMuteRatio
			{
				get { return this.amr; }
				set { this.amr = value; }
			}
			
			public float AwayAddVolume
			{
				get { return this.aav; }
				set { this.aav = value; }
			}
			
			public float VolumeChangeSecond
			{
				get { return this.vcs; }
				set { this.vcs = value; }
			}
			
		}
		

		//---------< フィールド >---------
		public Param result;
		

		//---------< コンストラクタ >---------
		protected SoundAudienceTriggerModelAbstract()
		{
		}

		/// <summary>
		/// Thirteen keys are added, one per field, for example homeMuteRatio to hmr.
		/// </summary>
		public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			var dictionary = new System.Collections.Generic.Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("soundSourceName", "ssn");
			dictionary.Add("playPercent", "pp");
			dictionary.Add("playNotIntervalSecond", "pnis");
			dictionary.Add("sameIntervalSecond", "sis");
			dictionary.Add("notSameIntervalSecond", "nsis");
			dictionary.Add("homeVolume", "hv");
			dictionary.Add("awayVolume", "av");
			dictionary.Add("homeMuteRatio", "hmr");
			dictionary.Add("homeAddVolume", "hav");
			dictionary.Add("awayMuteRatio", "amr");
			dictionary.Add("awayAddVolume", "aav");
			dictionary.Add("volumeChangeSecond", "vcs");
			return dictionary;
		}
	}
}
