/*
 * Holds one training set record: the name and texts shown for a training, its type, difficulty and
 * time limit, and the sizes of both teams. It also stores placement data, camera and gallery IDs,
 * a chant flag and a BGM name. Each value is a short-named public field with a pass-through
 * property, and GetColumnNameConverterDictionary maps the eighteen long column keys to those
 * fields.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	/// <summary>
	/// トレーニングセットデータ(007_トレーニング:QuestTrainingSet)
	/// </summary>
	public abstract class QuestTrainingSetModelAbstract : BaseModel
	{

		/// <summary>
		/// 検出されたレコード
		/// </summary>
		public Param result;

		[Serializable]
		public class Param : BaseParam
		{

			/// <summary>
			/// トレーニングセットID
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
			/// トレーニングセット名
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
			/// トレーニングの種類
			/// </summary>
			public int tt;
			/// <summary>
			/// Similar words get the same short letters, so digits tell them apart: TrainingType is
			/// tt and TrainingTips is tt1, and Difficulty is d and Description is d0.
			/// </summary>
			public int TrainingType
			{
				get
				{
					return tt;
				}
				set
				{
					tt = value;
				}
			}

			/// <summary>
			/// 難易度
			/// </summary>
			public int d;
			public int Difficulty
			{
				get
				{
					return d;
				}
				set
				{
					d = value;
				}
			}

			/// <summary>
			/// トレーニング概要
			/// </summary>
			public string d0;
			public string Description
			{
				get
				{
					return d0;
				}
				set
				{
					d0 = value;
				}
			}

			/// <summary>
			/// トレーニングのTIPS
			/// </summary>
			public string tt1;
			public string TrainingTips
			{
				get
				{
					return tt1;
				}
				set
				{
					tt1 = value;
				}
			}

			/// <summary>
			/// クリア条件
			/// </summary>
			public string td;
			public string TitleDescription
			{
				get
				{
					return td;
				}
				set
				{
					td = value;
				}
			}

			/// <summary>
			/// 指示文言
			/// </summary>
			public string at;
			public string AdviceTips
			{
				get
				{
					return at;
				}
				set
				{
					at = value;
				}
			}

			/// <summary>
			/// 補足文言
			/// </summary>
			public string hd;
			public string HelpDescription
			{
				get
				{
					return hd;
				}
				set
				{
					hd = value;
				}
			}

			/// <summary>
			/// 制限時間
			/// </summary>
			public int tc;
			/// <summary>
			/// TimeCondition is a plain int, and its unit is not fixed here.
			/// </summary>
			public int TimeCondition
			{
				get
				{
					return tc;
				}
				set
				{
					tc = value;
				}
			}

			/// <summary>
			/// 自チームの人数
			/// </summary>
			public int spn;
			public int SelfPersonNum
			{
				get
				{
					return spn;
				}
				set
				{
					spn = value;
				}
			}

			/// <summary>
			/// 敵チームの人数
			/// </summary>
			public int epn;
			public int EnemyPersonNum
			{
				get
				{
					return epn;
				}
				set
				{
					epn = value;
				}
			}

			/// <summary>
			/// 選手位置情報
			/// </summary>
			public string pi;
			/// <summary>
			/// PlaceInfo is a string whose format is not parsed here. The short name pi belongs
			/// only to this Param and is unrelated to the int pi fields in other models.
			/// </summary>
			public string PlaceInfo
			{
				get
				{
					return pi;
				}
				set
				{
					pi = value;
				}
			}

			/// <summary>
			/// カメラ位置ID
			/// </summary>
			public int cpi;
			public int CameraPlaceId
			{
				get
				{
					return cpi;
				}
				set
				{
					cpi = value;
				}
			}

			/// <summary>
			/// ギャラリー位置ID
			/// </summary>
			public int gpi;
			/// <summary>
			/// GalleryPlaceId and GalleryWordId hold only IDs; nothing here looks them up or checks
			/// that a matching record exists.
			/// </summary>
			public int GalleryPlaceId
			{
				get
				{
					return gpi;
				}
				set
				{
					gpi = value;
				}
			}

			/// <summary>
			/// ドロップ情報パターンID
			/// </summary>
			public int gwi;
			public int GalleryWordId
			{
				get
				{
					return gwi;
				}
				set
				{
					gwi = value;
				}
			}

			/// <summary>
			/// 応援を使うか
			/// </summary>
			public int uc;
			/// <summary>
			/// UseChant is an int, not a bool, so any integer is stored, and the meaning of its
			/// values is not set here.
			/// </summary>
			public int UseChant
			{
				get
				{
					return uc;
				}
				set
				{
					uc = value;
				}
			}

			/// <summary>
			/// BGM名
			/// </summary>
			public string bn;
			public string BgmName
			{
				get
				{
					return bn;
				}
				set
				{
					bn = value;
				}
			}

		}

		/// <summary>
		/// Builds a new dictionary on each call; titleDescription maps to td and helpDescription
		/// maps to hd. Each value must match a field name exactly, because the strings are not
		/// checked by the compiler.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> keyvalue = new Dictionary<string, string>();
			keyvalue.Add("id", "i");
			keyvalue.Add("name", "n");
			keyvalue.Add("trainingType", "tt");
			keyvalue.Add("difficulty", "d");
			keyvalue.Add("description", "d0");
			keyvalue.Add("trainingTips", "tt1");
			keyvalue.Add("titleDescription", "td");
			keyvalue.Add("adviceTips", "at");
			keyvalue.Add("helpDescription", "hd");
			keyvalue.Add("timeCondition", "tc");
			keyvalue.Add("selfPersonNum", "spn");
			keyvalue.Add("enemyPersonNum", "epn");
			keyvalue.Add("placeInfo", "pi");
			keyvalue.Add("cameraPlaceId", "cpi");
			keyvalue.Add("galleryPlaceId", "gpi");
			keyvalue.Add("galleryWordId", "gwi");
			keyvalue.Add("useChant", "uc");
			keyvalue.Add("bgmName", "bn");
			return keyvalue;
		}
	}
}
