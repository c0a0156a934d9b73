/*
 * Holds one referee record: an ID, a name, foul point and offside rate strings, and model IDs for
 * the main referee and two assistants. The fields have short names behind pass-through properties,
 * and GetColumnNameConverterDictionary maps the seven long column keys to them.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	/// <summary>
	/// 審判マスタ(001_共通:Referee)
	/// </summary>
	public abstract class RefereeModelAbstract : BaseModel
	{

		/// <summary>
		/// 検出されたレコード
		/// </summary>
		public Param result;

		[Serializable]
		public class Param : BaseParam
		{

			/// <summary>
			/// 審判ID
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
			/// 審判名
			/// </summary>
			public string n;
			public string Name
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
			/// ファウルポイント
			/// </summary>
			public string fp;
			/// <summary>
			/// FoulPoint and OffsideRate are strings, not numbers, and they are not parsed here.
			/// </summary>
			public string FoulPoint
			{
				get
				{
					return fp;
				}
				set
				{
					fp = value;
				}
			}

			/// <summary>
			/// オフサイド判定率
			/// </summary>
			public string @or;
			/// <summary>
			/// The @ prefix lets or, a contextual keyword in patterns, be used as the field name.
			/// The @ is not part of the name itself, which is why the dictionary value is "or".
			/// </summary>
			public string OffsideRate
			{
				get
				{
					return @or;
				}
				set
				{
					@or = value;
				}
			}

			/// <summary>
			/// 主審用の3Dモデル
			/// </summary>
			public int mi;
			public int ModelId
			{
				get
				{
					return mi;
				}
				set
				{
					mi = value;
				}
			}

			/// <summary>
			/// 副審（サイド線側）用の3Dモデル
			/// </summary>
			public int smi;
			public int Sub1ModelId
			{
				get
				{
					return smi;
				}
				set
				{
					smi = value;
				}
			}

			/// <summary>
			/// 副審（ゴール線側）用の3Dモデル
			/// </summary>
			public int smi0;
			/// <summary>
			/// Sub1ModelId is smi and Sub2ModelId is smi0, so the digit in a field name does not
			/// match the sub number.
			/// </summary>
			public int Sub2ModelId
			{
				get
				{
					return smi0;
				}
				set
				{
					smi0 = value;
				}
			}

		}

		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> keyvalue = new Dictionary<string, string>();
			keyvalue.Add("id", "i");
			keyvalue.Add("name", "n");
			keyvalue.Add("foulPoint", "fp");
			keyvalue.Add("offsideRate", "or");
			keyvalue.Add("modelId", "mi");
			keyvalue.Add("sub1ModelId", "smi");
			keyvalue.Add("sub2ModelId", "smi0");
			return keyvalue;
		}
	}
}
