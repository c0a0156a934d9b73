/*
 * Holds one gallery drop pattern row: an ID, an ordinal Num and ten string slots, P1 to P10, whose
 * text format is not read here. The fields have short names behind pass-through properties, and
 * GetColumnNameConverterDictionary maps each long column key to its field.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	/// <summary>
	/// 練習ギャラリードロップ率パターン(007_トレーニング:QuestTrainingGalleryWordPattern)
	/// </summary>
	public abstract class QuestTrainingGalleryWordPatternModelAbstract : BaseModel
	{

		/// <summary>
		/// 検出されたレコード
		/// </summary>
		public Param result;

		[Serializable]
		public class Param : BaseParam
		{

			/// <summary>
			/// ギャラリードロップパターンID
			/// </summary>
			public int i;
			public int Id
			{
				get
				{
					return i;
				}
				set
				{
					i = value;
				}
			}

			/// <summary>
			/// 番目
			/// </summary>
			public int n;
			/// <summary>
			/// Num is an int ordinal; nothing here ties it to Id or keeps it unique.
			/// </summary>
			public int Num
			{
				get
				{
					return n;
				}
				set
				{
					n = value;
				}
			}

			/// <summary>
			/// 1スキルボール
			/// </summary>
			public string p;
			/// <summary>
			/// Property numbers and field suffixes are offset: P1 is p, P2 is p0, and from P2 on Pn
			/// is backed by p(n-2). This means field p1 backs P3, not P1, and P10 reads p8.
			/// </summary>
			public string P1
			{
				get
				{
					return p;
				}
				set
				{
					p = value;
				}
			}

			/// <summary>
			/// 2スキルボール
			/// </summary>
			public string p0;
			public string P2
			{
				get
				{
					return p0;
				}
				set
				{
					p0 = value;
				}
			}

			/// <summary>
			/// 3スキルボール
			/// </summary>
			public string p1;
			public string P3
			{
				get
				{
					return p1;
				}
				set
				{
					p1 = value;
				}
			}

			/// <summary>
			/// 4スキルボール
			/// </summary>
			public string p2;
			public string P4
			{
				get
				{
					return p2;
				}
				set
				{
					p2 = value;
				}
			}

			/// <summary>
			/// 5スキルボール
			/// </summary>
			public string p3;
			public string P5
			{
				get
				{
					return p3;
				}
				set
				{
					p3 = value;
				}
			}

			/// <summary>
			/// 6スキルボール
			/// </summary>
			public string p4;
			public string P6
			{
				get
				{
					return p4;
				}
				set
				{
					p4 = value;
				}
			}

			/// <summary>
			/// 7スキルボール
			/// </summary>
			public string p5;
			public string P7
			{
				get
				{
					return p5;
				}
				set
				{
					p5 = value;
				}
			}

			/// <summary>
			/// 8スキルボール
			/// </summary>
			public string p6;
			public string P8
			{
				get
				{
					return p6;
				}
				set
				{
					p6 = value;
				}
			}

			/// <summary>
			/// 9スキルボール
			/// </summary>
			public string p7;
			public string P9
			{
				get
				{
					return p7;
				}
				set
				{
					p7 = value;
				}
			}

			/// <summary>
			/// 10スキルボール
			/// </summary>
			public string p8;
			public string P10
			{
				get
				{
					return p8;
				}
				set
				{
					p8 = value;
				}
			}

		}

		/// <summary>
		/// Builds a new 12-entry dictionary on each call. The key "p1" maps to field "p" and the
		/// key "p3" maps to field "p1", so the same text names different things on each side of the
		/// table.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> keyvalue = new Dictionary<string, string>();
			keyvalue.Add("id", "i");
			keyvalue.Add("num", "n");
			keyvalue.Add("p1", "p");
			keyvalue.Add("p2", "p0");
			keyvalue.Add("p3", "p1");
			keyvalue.Add("p4", "p2");
			keyvalue.Add("p5", "p3");
			keyvalue.Add("p6", "p4");
			keyvalue.Add("p7", "p5");
			keyvalue.Add("p8", "p6");
			keyvalue.Add("p9", "p7");
			keyvalue.Add("p10", "p8");
			return keyvalue;
		}
	}
}
