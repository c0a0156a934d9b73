/*
 * Describes one line of scenario data. Each of six channels, A to F, has a position, an angle and
 * an animation value, and the line also has a window target, a talk channel, a speaker name and
 * the spoken text. A serializable Param stores these in short fields behind pass-through
 * properties, and the abstract model holds one Param in result. GetColumnNameConverterDictionary
 * maps each lowercase-initial property name to its field.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class ScenarioDataModelAbstract : BaseModel
	{
		[System.Serializable]
		public class Param : BaseParam
		{
			public int i;							// id
			/// <summary>
			/// di is a separate column from the row id i and is exposed as DataId.
			/// </summary>
			public int di;							// データid
			/// <summary>
			/// Positions and angles are strings, while the animation values are ints. This class
			/// does not parse the strings.
			/// </summary>
			public string ap;						// チャンネルＡの座標
			public string bp;						// チャンネルＢの座標
			public string cp;						// チャンネルＣの座標
			public string dp;						// チャンネルＤの座標
			public string ep;						// チャンネルＥの座標
			public string fp;						// チャンネルＦの座標
			public string aa;						// チャンネルＡの角度
			public string ba;						// チャンネルＢの角度
			public string ca;						// チャンネルＣの角度
			public string da;						// チャンネルＤの角度
			/// <summary>
			/// In this table ea is channel E's angle (EAng), not an end time.
			/// </summary>
			public string ea;						// チャンネルＥの角度
			public string fa;						// チャンネルＦの角度
			/// <summary>
			/// The animation fields add a running suffix to the angle name, so aa0 belongs to
			/// channel A and fa5 to channel F. Without a suffix, aa is channel A's angle.
			/// </summary>
			public int aa0;							// チャンネルＡのアニメさせる
			public int ba1;							// チャンネルＢのアニメさせる
			public int ca2;							// チャンネルＣのアニメさせる
			public int da3;							// チャンネルＤのアニメさせる
			public int ea4;							// チャンネルＥのアニメさせる
			public int fa5;							// チャンネルＦのアニメさせる
			/// <summary>
			/// wt is an int exposed as WType, and tc is a string exposed as TalkChr.
			/// </summary>
			public int wt;							// 表示ウィンドウ対象
			public string tc;						// 喋り切り取りチャネル
			public string n;						// 名前
			public string m;						// 台詞
			

			public int Id
			{
				get { return this.i; }
				set { this.i = value; }
			}
			
			public int DataId
			{
				get { return this.di; }
				set { this.di = value; }
			}
			
			public string APos
			{
				get { return this.ap; }
				set { this.ap = value; }
			}
			
			public string BPos
			{
				get { return this.bp; }
				set { this.bp = value; }
			}
			
			public string CPos
			{
				get { return this.cp; }
				set { this.cp = value; }
			}
			
			public string DPos
			{
				get { return this.dp; }
				set { this.dp = value; }
			}
			
			public string EPos
			{
				get { return this.ep; }
				set { this.ep = value; }
			}
			
			public string FPos
			{
				get { return this.fp; }
				set { this.fp = value; }
			}
			
			public string AAng
			{
				get { return this.aa; }
				set { this.aa = value; }
			}
			
			public string BAng
			{
				get { return this.ba; }
				set { this.ba = value; }
			}
			
			public string CAng
			{
				get { return this.ca; }
				set { this.ca = value; }
			}
			
			public string DAng
			{
				get { return this.da; }
				set { this.da = value; }
			}
			
			public string EAng
			{
				get { return this.ea; }
				set { this.ea = value; }
			}
			
			public string FAng
			{
				get { return this.fa; }
				set { this.fa = value; }
			}
			
			public int AAnm
			{
				get { return this.aa0; }
				set { this.aa0 = value; }
			}
			
			public int BAnm
			{
				get { return this.ba1; }
				set { this.ba1 = value; }
			}
			
			public int CAnm
			{
				get { return this.ca2; }
				set { this.ca2 = value; }
			}
			
			public int DAnm
			{
				get { return this.da3; }
				set { this.da3 = value; }
			}
			
			public int EAnm
			{
				get { return this.ea4; }
				set { this.ea4 = value; }
			}
			
			public int FAnm
			{
				get { return this.fa5; }
				set { this.fa5 = value; }
			}
			
			public int WType
			{
				get { return this.wt; }
				set { this.wt = value; }
			}
			
			public string TalkChr
			{
				get { return this.tc; }
				set { this.tc = value; }
			}
			
			public string Name
			{
				get { return this.n; }
				set { this.n = value; }
			}
			
			public string Msg
			{
				get { return this.m; }
				set { this.m = value; }
			}
			
		}
		

		//---------< フィールド >---------
		public Param result;
		

		//---------< コンストラクタ >---------
		protected ScenarioDataModelAbstract()
		{
		}

		/// <summary>
		/// Twenty-four keys are added, one per field. For example, eAng maps to ea and eAnm maps to
		/// ea4.
		/// </summary>
		public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			var dictionary = new System.Collections.Generic.Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("dataId", "di");
			dictionary.Add("aPos", "ap");
			dictionary.Add("bPos", "bp");
			dictionary.Add("cPos", "cp");
			dictionary.Add("dPos", "dp");
			dictionary.Add("ePos", "ep");
			dictionary.Add("fPos", "fp");
			dictionary.Add("aAng", "aa");
			dictionary.Add("bAng", "ba");
			dictionary.Add("cAng", "ca");
			dictionary.Add("dAng", "da");
			dictionary.Add("eAng", "ea");
			dictionary.Add("fAng", "fa");
			dictionary.Add("aAnm", "aa0");
			dictionary.Add("bAnm", "ba1");
			dictionary.Add("cAnm", "ca2");
			dictionary.Add("dAnm", "da3");
			dictionary.Add("eAnm", "ea4");
			dictionary.Add("fAnm", "fa5");
			dictionary.Add("wType", "wt");
			dictionary.Add("talkChr", "tc");
			dictionary.Add("name", "n");
			dictionary.Add("msg", "m");
			return dictionary;
		}
	}
}
