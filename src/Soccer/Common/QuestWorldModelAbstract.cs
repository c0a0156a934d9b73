/*
 * Holds one quest world record. It stores names for the world and its area view, the portal,
 * season, difficulty, section number and team IDs, and an area-screen X and Z position. It also
 * stores clear and complete rewards, a trophy ID, asset bundle directory and BGM names, a ball ID,
 * a status, and start and end values. Each is a short-named public field behind a pass-through
 * property, and GetColumnNameConverterDictionary maps the nineteen long column keys to those
 * names.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	/// <summary>
	/// クエストワールドのマスタ(005_ワールド:QuestWorld)
	/// </summary>
	public abstract class QuestWorldModelAbstract : BaseModel
	{

		/// <summary>
		/// 検出されたレコード
		/// </summary>
		public Param result;

		[Serializable]
		public class Param : BaseParam
		{

			/// <summary>
			/// クエストワールドID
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
			/// クエストワールド名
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
			/// エリア画面での表示名
			/// </summary>
			public string niav;
			public string NameInAreaView
			{
				get
				{
					return niav;
				}
				set
				{
					niav = value;
				}
			}

			/// <summary>
			/// ポータルID
			/// </summary>
			public int pi;
			public int PortalId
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
			/// 季節
			/// </summary>
			public int yt;
			public int YearType
			{
				get
				{
					return yt;
				}
				set
				{
					yt = value;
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
			/// 区間番号
			/// </summary>
			public int n0;
			/// <summary>
			/// Number uses n0 because n is already taken by Name; the digit only separates the two
			/// short names.
			/// </summary>
			public int Number
			{
				get
				{
					return n0;
				}
				set
				{
					n0 = value;
				}
			}

			/// <summary>
			/// ドリームチームID
			/// </summary>
			public int ti;
			/// <summary>
			/// TeamId is ti and TrophyId is ti2; the digit separates them, in the same way as
			/// ClearReward cr and CompleteReward cr1.
			/// </summary>
			public int TeamId
			{
				get
				{
					return ti;
				}
				set
				{
					ti = value;
				}
			}

			/// <summary>
			/// エリア画面でのX座標
			/// </summary>
			public float px;
			public float PositionX
			{
				get
				{
					return px;
				}
				set
				{
					px = value;
				}
			}

			/// <summary>
			/// エリア画面でのZ座標
			/// </summary>
			public float pz;
			public float PositionZ
			{
				get
				{
					return pz;
				}
				set
				{
					pz = value;
				}
			}

			/// <summary>
			/// クリア報酬
			/// </summary>
			public string cr;
			/// <summary>
			/// Both rewards are raw strings, and their format is not parsed in this class.
			/// </summary>
			public string ClearReward
			{
				get
				{
					return cr;
				}
				set
				{
					cr = value;
				}
			}

			/// <summary>
			/// コンプリート報酬
			/// </summary>
			public string cr1;
			public string CompleteReward
			{
				get
				{
					return cr1;
				}
				set
				{
					cr1 = value;
				}
			}

			/// <summary>
			/// 勝利時にエリアに付与されるトロフィーID
			/// </summary>
			public int ti2;
			public int TrophyId
			{
				get
				{
					return ti2;
				}
				set
				{
					ti2 = value;
				}
			}

			/// <summary>
			/// アセットバンドルディレクトリ名
			/// </summary>
			public string abdn;
			public string AssetBundleDirectoryName
			{
				get
				{
					return abdn;
				}
				set
				{
					abdn = value;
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

			/// <summary>
			/// ボールID
			/// </summary>
			public int bi;
			public int BallId
			{
				get
				{
					return bi;
				}
				set
				{
					bi = value;
				}
			}

			/// <summary>
			/// ステータス
			/// </summary>
			public int s;
			/// <summary>
			/// Status is a plain int, and no named values are given for it in this class.
			/// </summary>
			public int Status
			{
				get
				{
					return s;
				}
				set
				{
					s = value;
				}
			}

			/// <summary>
			/// 稼働開始日時
			/// </summary>
			public long sa;
			/// <summary>
			/// StartAt and EndAt are long values whose unit and epoch are not fixed here. Nothing
			/// checks that StartAt is not after EndAt.
			/// </summary>
			public long StartAt
			{
				get
				{
					return sa;
				}
				set
				{
					sa = value;
				}
			}

			/// <summary>
			/// 稼働終了日時
			/// </summary>
			public long ea;
			public long EndAt
			{
				get
				{
					return ea;
				}
				set
				{
					ea = value;
				}
			}

		}

		/// <summary>
		/// Builds a new dictionary on each call. Dictionary.Add throws ArgumentException if the
		/// same key is added twice, so each column key may appear only once.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> keyvalue = new Dictionary<string, string>();
			keyvalue.Add("id", "i");
			keyvalue.Add("name", "n");
			keyvalue.Add("nameInAreaView", "niav");
			keyvalue.Add("portalId", "pi");
			keyvalue.Add("yearType", "yt");
			keyvalue.Add("difficulty", "d");
			// number maps to n0, not to n, which belongs to name.
			keyvalue.Add("number", "n0");
			keyvalue.Add("teamId", "ti");
			keyvalue.Add("positionX", "px");
			keyvalue.Add("positionZ", "pz");
			keyvalue.Add("clearReward", "cr");
			keyvalue.Add("completeReward", "cr1");
			keyvalue.Add("trophyId", "ti2");
			keyvalue.Add("assetBundleDirectoryName", "abdn");
			keyvalue.Add("bgmName", "bn");
			keyvalue.Add("ballId", "bi");
			keyvalue.Add("status", "s");
			keyvalue.Add("startAt", "sa");
			keyvalue.Add("endAt", "ea");
			return keyvalue;
		}
	}
}
