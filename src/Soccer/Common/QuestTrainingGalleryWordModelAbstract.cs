/*
 * Holds one training gallery drop record. It stores a player action time range, the start time and
 * interval of ball pops, and ten gallery IDs: one normal ID and one skill ID for each of the ranks
 * C, B, A, S and SS. Each value sits in a short-named public field behind a pass-through property,
 * and GetColumnNameConverterDictionary pairs the long column keys with those field names.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	/// <summary>
	/// 練習ギャラリードロップ率(007_トレーニング:QuestTrainingGalleryWord)
	/// </summary>
	public abstract class QuestTrainingGalleryWordModelAbstract : BaseModel
	{

		/// <summary>
		/// 検出されたレコード
		/// </summary>
		public Param result;

		[Serializable]
		public class Param : BaseParam
		{

			/// <summary>
			/// ギャラリードロップID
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
			/// 選手のアクション時間最小値
			/// </summary>
			public float rtm;
			/// <summary>
			/// RandomTimeMin and RandomTimeMax are stored separately. Nothing here checks that the
			/// minimum is not above the maximum, so a swapped pair is kept as given.
			/// </summary>
			public float RandomTimeMin
			{
				get
				{
					return rtm;
				}
				set
				{
					rtm = value;
				}
			}

			/// <summary>
			/// 選手のアクション時間最大値
			/// </summary>
			public float rtm0;
			public float RandomTimeMax
			{
				get
				{
					return rtm0;
				}
				set
				{
					rtm0 = value;
				}
			}

			/// <summary>
			/// 練習開始.******************秒
			/// </summary>
			public float pst;
			public float PopStartTime
			{
				get
				{
					return pst;
				}
				set
				{
					pst = value;
				}
			}

			/// <summary>
			/// ボールの出る時間間隔*******秒
			/// </summary>
			public float pt;
			public float PopTime
			{
				get
				{
					return pt;
				}
				set
				{
					pt = value;
				}
			}

			/// <summary>
			/// ランクCのギャラリーID
			/// </summary>
			public int rci;
			/// <summary>
			/// Normal gallery IDs use the letters of their rank plus i: rci, rbi, rai, rsi and
			/// rssi. The skill gallery IDs below reuse the same letters with a digit from 1 to 5
			/// appended in declaration order, so RankCbId is rci1 and RankSSbId is rssi5.
			/// </summary>
			public int RankCnId
			{
				get
				{
					return rci;
				}
				set
				{
					rci = value;
				}
			}

			/// <summary>
			/// ランクBのギャラリーID
			/// </summary>
			public int rbi;
			public int RankBnId
			{
				get
				{
					return rbi;
				}
				set
				{
					rbi = value;
				}
			}

			/// <summary>
			/// ランクAのギャラリーID
			/// </summary>
			public int rai;
			public int RankAnId
			{
				get
				{
					return rai;
				}
				set
				{
					rai = value;
				}
			}

			/// <summary>
			/// ランクSのギャラリーID
			/// </summary>
			public int rsi;
			public int RankSnId
			{
				get
				{
					return rsi;
				}
				set
				{
					rsi = value;
				}
			}

			/// <summary>
			/// ランクSSのギャラリーID
			/// </summary>
			public int rssi;
			public int RankSSnId
			{
				get
				{
					return rssi;
				}
				set
				{
					rssi = value;
				}
			}

			/// <summary>
			/// ランクCのスキルギャラリーID
			/// </summary>
			public int rci1;
			public int RankCbId
			{
				get
				{
					return rci1;
				}
				set
				{
					rci1 = value;
				}
			}

			/// <summary>
			/// ランクBのスキルギャラリーID
			/// </summary>
			public int rbi2;
			public int RankBbId
			{
				get
				{
					return rbi2;
				}
				set
				{
					rbi2 = value;
				}
			}

			/// <summary>
			/// ランクAのスキルギャラリーID
			/// </summary>
			public int rai3;
			public int RankAbId
			{
				get
				{
					return rai3;
				}
				set
				{
					rai3 = value;
				}
			}

			/// <summary>
			/// ランクSのスキルギャラリーID
			/// </summary>
			public int rsi4;
			public int RankSbId
			{
				get
				{
					return rsi4;
				}
				set
				{
					rsi4 = value;
				}
			}

			/// <summary>
			/// ランクSSのスキルギャラリーID
			/// </summary>
			public int rssi5;
			public int RankSSbId
			{
				get
				{
					return rssi5;
				}
				set
				{
					rssi5 = value;
				}
			}

		}

		/// <summary>
		/// Builds a new 15-entry dictionary on each call, mapping each column key to a field name.
		/// The string values must match the Param fields exactly, because the compiler does not
		/// catch a renamed field.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> keyvalue = new Dictionary<string, string>();
			keyvalue.Add("id", "i");
			// randomTimeMax maps to rtm0 because both time bounds share the letters rtm, and the
			// digit only tells the two apart.
			keyvalue.Add("randomTimeMin", "rtm");
			keyvalue.Add("randomTimeMax", "rtm0");
			keyvalue.Add("popStartTime", "pst");
			keyvalue.Add("popTime", "pt");
			keyvalue.Add("rankCnId", "rci");
			keyvalue.Add("rankBnId", "rbi");
			keyvalue.Add("rankAnId", "rai");
			keyvalue.Add("rankSnId", "rsi");
			keyvalue.Add("rankSSnId", "rssi");
			keyvalue.Add("rankCbId", "rci1");
			keyvalue.Add("rankBbId", "rbi2");
			keyvalue.Add("rankAbId", "rai3");
			keyvalue.Add("rankSbId", "rsi4");
			keyvalue.Add("rankSSbId", "rssi5");
			return keyvalue;
		}
	}
}
