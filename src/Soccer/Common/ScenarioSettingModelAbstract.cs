/*
 * Describes one scenario setting row. It holds file and data ids, six channel ints, background
 * ints, a BGM string and base background data. A serializable Param keeps them in short fields
 * behind pass-through properties, and the abstract model holds one Param in result.
 * GetColumnNameConverterDictionary maps lowercase-initial property names to fields.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class ScenarioSettingModelAbstract : BaseModel
	{
		[System.Serializable]
		public class Param : BaseParam
		{
			public int i;							// id
			public int fi;							// ファイルid
			public int di;							// データid
			/// <summary>
			/// Here ca is ChrA, an int. In the scenario data table, ca is a string angle.
			/// </summary>
			public int ca;							// チャンネルA
			public int cb;							// チャンネルB
			public int cc;							// チャンネルC
			public int cd;							// チャンネルD
			public int ce;							// チャンネルE
			public int cf;							// チャンネルF
			/// <summary>
			/// The background names are shifted by one: b is Bg0, b0 is Bg1, b1 is Bg2 and b2 is
			/// Bg3. b4 is the separate Bg.
			/// </summary>
			public int b;							// 背景0
			public int b0;							// 背景1
			public int b1;							// 背景2
			public int b2;							// 背景3
			/// <summary>
			/// b3 sits in the same run of names but is a string, read through Bgm and keyed as bgm.
			/// </summary>
			public string b3;						// ＢＧＭ
			public int b4;							// 背景
			public string bbd;						// ベース背景データ
			

			public int Id
			{
				get { return this.i; }
				set { this.i = value; }
			}
			
			public int FileId
			{
				get { return this.fi; }
				set { this.fi = value; }
			}
			
			public int DataId
			{
				get { return this.di; }
				set { this.di = value; }
			}
			
			public int ChrA
			{
				get { return this.ca; }
				set { this.ca = value; }
			}
			
			public int ChrB
			{
				get { return this.cb; }
				set { this.cb = value; }
			}
			
			public int ChrC
			{
				get { return this.cc; }
				set { this.cc = value; }
			}
			
			public int ChrD
			{
				get { return this.cd; }
				set { this.cd = value; }
			}
			
			public int ChrE
			{
				get { return this.ce; }
				set { this.ce = value; }
			}
			
			public int ChrF
			{
				get { return this.cf; }
				set { this.cf = value; }
			}
			
			public int Bg0
			{
				get { return this.b; }
				set { this.b = value; }
			}
			
			public int Bg1
			{
				get { return this.b0; }
				set { this.b0 = value; }
			}
			
			public int Bg2
			{
				get { return this.b1; }
				set { this.b1 = value; }
			}
			
			public int Bg3
			{
				get { return this.b2; }
				set { this.b2 = value; }
			}
			
			public string Bgm
			{
				get { return this.b3; }
				set { this.b3 = value; }
			}
			
			public int Bg
			{
				get { return this.b4; }
				set { this.b4 = value; }
			}
			
			public string BaseBgData
			{
				get { return this.bbd; }
				set { this.bbd = value; }
			}
			
		}
		

		//---------< フィールド >---------
		public Param result;
		

		//---------< コンストラクタ >---------
		protected ScenarioSettingModelAbstract()
		{
		}

		/// <summary>
		/// The background keys show the shift, for example bg0 to b and bg to b4. A new dictionary
		/// is built on each call.
		/// </summary>
		public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			var dictionary = new System.Collections.Generic.Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("fileId", "fi");
			dictionary.Add("dataId", "di");
			dictionary.Add("chrA", "ca");
			dictionary.Add("chrB", "cb");
			dictionary.Add("chrC", "cc");
			dictionary.Add("chrD", "cd");
			dictionary.Add("chrE", "ce");
			dictionary.Add("chrF", "cf");
			dictionary.Add("bg0", "b");
			dictionary.Add("bg1", "b0");
			dictionary.Add("bg2", "b1");
			dictionary.Add("bg3", "b2");
			dictionary.Add("bgm", "b3");
			dictionary.Add("bg", "b4");
			dictionary.Add("baseBgData", "bbd");
			return dictionary;
		}
	}
}
