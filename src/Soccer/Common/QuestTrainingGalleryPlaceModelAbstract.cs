/*
 * Holds one training gallery placement record: seven integer counts and fifty float coordinates.
 * Each value is kept in a public field with a short name and exposed through a property that only
 * reads or writes that field. GetColumnNameConverterDictionary pairs each long camelCase column
 * key with the short field name that stores it, so the field names and the string values in that
 * table must change together. The single record of the abstract BaseModel subclass sits in result,
 * which stays null until a Param is assigned.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	/// <summary>
	/// 練習ギャラリー位置(007_トレーニング:QuestTrainingGalleryPlace)
	/// </summary>
	public abstract class QuestTrainingGalleryPlaceModelAbstract : BaseModel
	{

		/// <summary>
		/// 検出されたレコード
		/// </summary>
		public Param result;

		/// <summary>
		/// Marked Serializable so the record's public short-named fields can be serialized. Every
		/// property here is a plain pass-through with no validation, so any int or float, including
		/// a negative value or NaN, is stored exactly as given.
		/// </summary>
		[Serializable]
		public class Param : BaseParam
		{

			/// <summary>
			/// ギャラリー位置情報ID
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
			/// 利用するギャラリーの数
			/// </summary>
			public int ugn;
			/// <summary>
			/// UseGalleryNum and the five per-rank counts below are independent ints. Nothing here
			/// checks that the rank counts add up to UseGalleryNum or stay within the ten gallery
			/// slots.
			/// </summary>
			public int UseGalleryNum
			{
				get
				{
					return ugn;
				}
				set
				{
					ugn = value;
				}
			}

			/// <summary>
			/// ランクCの人気ギャラリー数
			/// </summary>
			public int rcgn;
			public int RankCGallayNum
			{
				get
				{
					return rcgn;
				}
				set
				{
					rcgn = value;
				}
			}

			/// <summary>
			/// ランクBの人気ギャラリー数
			/// </summary>
			public int rbgn;
			public int RankBGallayNum
			{
				get
				{
					return rbgn;
				}
				set
				{
					rbgn = value;
				}
			}

			/// <summary>
			/// ランクAの人気ギャラリー数
			/// </summary>
			public int ragn;
			public int RankAGallayNum
			{
				get
				{
					return ragn;
				}
				set
				{
					ragn = value;
				}
			}

			/// <summary>
			/// ランクSの人気ギャラリー数
			/// </summary>
			public int rsgn;
			public int RankSGallayNum
			{
				get
				{
					return rsgn;
				}
				set
				{
					rsgn = value;
				}
			}

			/// <summary>
			/// ランクSSの人気ギャラリー数
			/// </summary>
			public int rssgn;
			public int RankSSGallayNum
			{
				get
				{
					return rssgn;
				}
				set
				{
					rssgn = value;
				}
			}

			/// <summary>
			/// 通常ギャラリー1X位置
			/// </summary>
			public float g;
			/// <summary>
			/// Gallery slots 1 and 2 are the normal galleries, and each slot keeps an X position, a
			/// Z position and a Y angle in three consecutive fields. The field suffixes run in
			/// declaration order rather than by slot, so Gallery1 uses g, g0 and g1, and Gallery2
			/// uses g2, g3 and g4.
			/// </summary>
			public float Gallery1posx
			{
				get
				{
					return g;
				}
				set
				{
					g = value;
				}
			}

			/// <summary>
			/// 通常ギャラリー1Z位置
			/// </summary>
			public float g0;
			public float Gallery1posz
			{
				get
				{
					return g0;
				}
				set
				{
					g0 = value;
				}
			}

			/// <summary>
			/// 通常ギャラリー1角度Y
			/// </summary>
			public float g1;
			/// <summary>
			/// The Y angle is stored as given; nothing here fixes its unit or wraps values outside
			/// one turn.
			/// </summary>
			public float Gallery1angley
			{
				get
				{
					return g1;
				}
				set
				{
					g1 = value;
				}
			}

			/// <summary>
			/// 通常ギャラリー2X位置
			/// </summary>
			public float g2;
			public float Gallery2posx
			{
				get
				{
					return g2;
				}
				set
				{
					g2 = value;
				}
			}

			/// <summary>
			/// 通常ギャラリー2Z位置
			/// </summary>
			public float g3;
			public float Gallery2posz
			{
				get
				{
					return g3;
				}
				set
				{
					g3 = value;
				}
			}

			/// <summary>
			/// 通常ギャラリー2角度Y
			/// </summary>
			public float g4;
			public float Gallery2angley
			{
				get
				{
					return g4;
				}
				set
				{
					g4 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー1X位置
			/// </summary>
			public float g5;
			/// <summary>
			/// Gallery3 through Gallery10 are popular galleries 1 through 8, so the slot number is
			/// the popular index plus two. For example, popular gallery 1 is Gallery3, backed by
			/// g5, g6 and g7, and popular gallery 8 is Gallery10, backed by g26, g27 and g28.
			/// </summary>
			public float Gallery3posx
			{
				get
				{
					return g5;
				}
				set
				{
					g5 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー1Z位置
			/// </summary>
			public float g6;
			public float Gallery3posz
			{
				get
				{
					return g6;
				}
				set
				{
					g6 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー1角度Y
			/// </summary>
			public float g7;
			public float Gallery3angley
			{
				get
				{
					return g7;
				}
				set
				{
					g7 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー2X位置
			/// </summary>
			public float g8;
			public float Gallery4posx
			{
				get
				{
					return g8;
				}
				set
				{
					g8 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー2Z位置
			/// </summary>
			public float g9;
			public float Gallery4posz
			{
				get
				{
					return g9;
				}
				set
				{
					g9 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー2角度Y
			/// </summary>
			public float g10;
			public float Gallery4angley
			{
				get
				{
					return g10;
				}
				set
				{
					g10 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー3X位置
			/// </summary>
			public float g11;
			public float Gallery5posx
			{
				get
				{
					return g11;
				}
				set
				{
					g11 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー3Z位置
			/// </summary>
			public float g12;
			public float Gallery5posz
			{
				get
				{
					return g12;
				}
				set
				{
					g12 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー3角度Y
			/// </summary>
			public float g13;
			public float Gallery5angley
			{
				get
				{
					return g13;
				}
				set
				{
					g13 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー4X位置
			/// </summary>
			public float g14;
			public float Gallery6posx
			{
				get
				{
					return g14;
				}
				set
				{
					g14 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー4Z位置
			/// </summary>
			public float g15;
			public float Gallery6posz
			{
				get
				{
					return g15;
				}
				set
				{
					g15 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー4角度Y
			/// </summary>
			public float g16;
			public float Gallery6angley
			{
				get
				{
					return g16;
				}
				set
				{
					g16 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー5X位置
			/// </summary>
			public float g17;
			public float Gallery7posx
			{
				get
				{
					return g17;
				}
				set
				{
					g17 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー5Z位置
			/// </summary>
			public float g18;
			public float Gallery7posz
			{
				get
				{
					return g18;
				}
				set
				{
					g18 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー5角度Y
			/// </summary>
			public float g19;
			public float Gallery7angley
			{
				get
				{
					return g19;
				}
				set
				{
					g19 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー6X位置
			/// </summary>
			public float g20;
			public float Gallery8posx
			{
				get
				{
					return g20;
				}
				set
				{
					g20 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー6Z位置
			/// </summary>
			public float g21;
			public float Gallery8posz
			{
				get
				{
					return g21;
				}
				set
				{
					g21 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー6角度Y
			/// </summary>
			public float g22;
			public float Gallery8angley
			{
				get
				{
					return g22;
				}
				set
				{
					g22 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー7X位置
			/// </summary>
			public float g23;
			public float Gallery9posx
			{
				get
				{
					return g23;
				}
				set
				{
					g23 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー7Z位置
			/// </summary>
			public float g24;
			public float Gallery9posz
			{
				get
				{
					return g24;
				}
				set
				{
					g24 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー7角度Y
			/// </summary>
			public float g25;
			public float Gallery9angley
			{
				get
				{
					return g25;
				}
				set
				{
					g25 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー8X位置
			/// </summary>
			public float g26;
			public float Gallery10posx
			{
				get
				{
					return g26;
				}
				set
				{
					g26 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー8Z位置
			/// </summary>
			public float g27;
			public float Gallery10posz
			{
				get
				{
					return g27;
				}
				set
				{
					g27 = value;
				}
			}

			/// <summary>
			/// 人気ギャラリー8角度Y
			/// </summary>
			public float g28;
			public float Gallery10angley
			{
				get
				{
					return g28;
				}
				set
				{
					g28 = value;
				}
			}

			/// <summary>
			/// 通常スキルギャラリー1X位置
			/// </summary>
			public float g29;
			/// <summary>
			/// The _s slots are skill galleries and carry only X and Z with no angle, so their
			/// fields step by two. Slot k's X field is g(27 + 2k) and its Z field follows it: slot
			/// 1 gives g29 and g30, and slot 10 gives g47 and g48.
			/// </summary>
			public float Gallery1posx_s
			{
				get
				{
					return g29;
				}
				set
				{
					g29 = value;
				}
			}

			/// <summary>
			/// 通常スキルギャラリー1Z位置
			/// </summary>
			public float g30;
			public float Gallery1posz_s
			{
				get
				{
					return g30;
				}
				set
				{
					g30 = value;
				}
			}

			/// <summary>
			/// 通常スキルギャラリー2X位置
			/// </summary>
			public float g31;
			public float Gallery2posx_s
			{
				get
				{
					return g31;
				}
				set
				{
					g31 = value;
				}
			}

			/// <summary>
			/// 通常スキルギャラリー2Z位置
			/// </summary>
			public float g32;
			public float Gallery2posz_s
			{
				get
				{
					return g32;
				}
				set
				{
					g32 = value;
				}
			}

			/// <summary>
			/// 通常スキルギャラリー3X位置
			/// </summary>
			public float g33;
			/// <summary>
			/// Slots 1 to 4 with the _s suffix are normal skill galleries 1 to 4, so for these
			/// slots the slot number and the gallery number are the same.
			/// </summary>
			public float Gallery3posx_s
			{
				get
				{
					return g33;
				}
				set
				{
					g33 = value;
				}
			}

			/// <summary>
			/// 通常スキルギャラリー3Z位置
			/// </summary>
			public float g34;
			public float Gallery3posz_s
			{
				get
				{
					return g34;
				}
				set
				{
					g34 = value;
				}
			}

			/// <summary>
			/// 通常スキルギャラリー4X位置
			/// </summary>
			public float g35;
			public float Gallery4posx_s
			{
				get
				{
					return g35;
				}
				set
				{
					g35 = value;
				}
			}

			/// <summary>
			/// 通常スキルギャラリー4Z位置
			/// </summary>
			public float g36;
			public float Gallery4posz_s
			{
				get
				{
					return g36;
				}
				set
				{
					g36 = value;
				}
			}

			/// <summary>
			/// 人気スキルギャラリー1X位置
			/// </summary>
			public float g37;
			/// <summary>
			/// Slots 5 to 10 with the _s suffix are popular skill galleries 1 to 6, so popular
			/// skill gallery n lives in slot n + 4. For example, popular skill gallery 6 is
			/// Gallery10posx_s and Gallery10posz_s, backed by fields g47 and g48.
			/// </summary>
			public float Gallery5posx_s
			{
				get
				{
					return g37;
				}
				set
				{
					g37 = value;
				}
			}

			/// <summary>
			/// 人気スキルギャラリー1Z位置
			/// </summary>
			public float g38;
			public float Gallery5posz_s
			{
				get
				{
					return g38;
				}
				set
				{
					g38 = value;
				}
			}

			/// <summary>
			/// 人気スキルギャラリー2X位置
			/// </summary>
			public float g39;
			public float Gallery6posx_s
			{
				get
				{
					return g39;
				}
				set
				{
					g39 = value;
				}
			}

			/// <summary>
			/// 人気スキルギャラリー2Z位置
			/// </summary>
			public float g40;
			public float Gallery6posz_s
			{
				get
				{
					return g40;
				}
				set
				{
					g40 = value;
				}
			}

			/// <summary>
			/// 人気スキルギャラリー3X位置
			/// </summary>
			public float g41;
			public float Gallery7posx_s
			{
				get
				{
					return g41;
				}
				set
				{
					g41 = value;
				}
			}

			/// <summary>
			/// 人気スキルギャラリー3Z位置
			/// </summary>
			public float g42;
			public float Gallery7posz_s
			{
				get
				{
					return g42;
				}
				set
				{
					g42 = value;
				}
			}

			/// <summary>
			/// 人気スキルギャラリー4X位置
			/// </summary>
			public float g43;
			public float Gallery8posx_s
			{
				get
				{
					return g43;
				}
				set
				{
					g43 = value;
				}
			}

			/// <summary>
			/// 人気スキルギャラリー4Z位置
			/// </summary>
			public float g44;
			public float Gallery8posz_s
			{
				get
				{
					return g44;
				}
				set
				{
					g44 = value;
				}
			}

			/// <summary>
			/// 人気スキルギャラリー5X位置
			/// </summary>
			public float g45;
			public float Gallery9posx_s
			{
				get
				{
					return g45;
				}
				set
				{
					g45 = value;
				}
			}

			/// <summary>
			/// 人気スキルギャラリー5Z位置
			/// </summary>
			public float g46;
			public float Gallery9posz_s
			{
				get
				{
					return g46;
				}
				set
				{
					g46 = value;
				}
			}

			/// <summary>
			/// 人気スキルギャラリー6X位置
			/// </summary>
			public float g47;
			public float Gallery10posx_s
			{
				get
				{
					return g47;
				}
				set
				{
					g47 = value;
				}
			}

			/// <summary>
			/// 人気スキルギャラリー6Z位置
			/// </summary>
			public float g48;
			public float Gallery10posz_s
			{
				get
				{
					return g48;
				}
				set
				{
					g48 = value;
				}
			}

		}

		/// <summary>
		/// Builds a new dictionary on each call, keyed by the long column name, with the short
		/// Param field name as the value. Because the table is rebuilt every time, a caller can
		/// modify the returned dictionary without affecting later calls. Dictionary.Add throws
		/// ArgumentException on a repeated key, so an entry whose key already exists would make
		/// every call fail.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> keyvalue = new Dictionary<string, string>();
			// Each value must match a Param field name exactly, including case. The compiler does
			// not check these strings, so renaming a field without updating its entry here
			// silently leaves the two out of step.
			keyvalue.Add("id", "i");
			keyvalue.Add("useGalleryNum", "ugn");
			keyvalue.Add("rankCGallayNum", "rcgn");
			keyvalue.Add("rankBGallayNum", "rbgn");
			keyvalue.Add("rankAGallayNum", "ragn");
			keyvalue.Add("rankSGallayNum", "rsgn");
			keyvalue.Add("rankSSGallayNum", "rssgn");
			// The first float field is plain g, so gallery1posx maps to g and the numbered
			// suffixes begin at g0 with gallery1posz.
			keyvalue.Add("gallery1posx", "g");
			keyvalue.Add("gallery1posz", "g0");
			keyvalue.Add("gallery1angley", "g1");
			keyvalue.Add("gallery2posx", "g2");
			keyvalue.Add("gallery2posz", "g3");
			keyvalue.Add("gallery2angley", "g4");
			keyvalue.Add("gallery3posx", "g5");
			keyvalue.Add("gallery3posz", "g6");
			keyvalue.Add("gallery3angley", "g7");
			keyvalue.Add("gallery4posx", "g8");
			keyvalue.Add("gallery4posz", "g9");
			keyvalue.Add("gallery4angley", "g10");
			keyvalue.Add("gallery5posx", "g11");
			keyvalue.Add("gallery5posz", "g12");
			keyvalue.Add("gallery5angley", "g13");
			keyvalue.Add("gallery6posx", "g14");
			keyvalue.Add("gallery6posz", "g15");
			keyvalue.Add("gallery6angley", "g16");
			keyvalue.Add("gallery7posx", "g17");
			keyvalue.Add("gallery7posz", "g18");
			keyvalue.Add("gallery7angley", "g19");
			keyvalue.Add("gallery8posx", "g20");
			keyvalue.Add("gallery8posz", "g21");
			keyvalue.Add("gallery8angley", "g22");
			keyvalue.Add("gallery9posx", "g23");
			keyvalue.Add("gallery9posz", "g24");
			keyvalue.Add("gallery9angley", "g25");
			keyvalue.Add("gallery10posx", "g26");
			keyvalue.Add("gallery10posz", "g27");
			keyvalue.Add("gallery10angley", "g28");
			// Skill gallery entries have no angle column, so from here on the field suffix rises
			// by two for each slot.
			keyvalue.Add("gallery1posx_s", "g29");
			keyvalue.Add("gallery1posz_s", "g30");
			keyvalue.Add("gallery2posx_s", "g31");
			keyvalue.Add("gallery2posz_s", "g32");
			keyvalue.Add("gallery3posx_s", "g33");
			keyvalue.Add("gallery3posz_s", "g34");
			keyvalue.Add("gallery4posx_s", "g35");
			keyvalue.Add("gallery4posz_s", "g36");
			keyvalue.Add("gallery5posx_s", "g37");
			keyvalue.Add("gallery5posz_s", "g38");
			keyvalue.Add("gallery6posx_s", "g39");
			keyvalue.Add("gallery6posz_s", "g40");
			keyvalue.Add("gallery7posx_s", "g41");
			keyvalue.Add("gallery7posz_s", "g42");
			keyvalue.Add("gallery8posx_s", "g43");
			keyvalue.Add("gallery8posz_s", "g44");
			keyvalue.Add("gallery9posx_s", "g45");
			keyvalue.Add("gallery9posz_s", "g46");
			keyvalue.Add("gallery10posx_s", "g47");
			// The table ends with 57 entries, one for each of the seven int fields and fifty float
			// fields of Param. A field added to Param without a matching entry here has no column
			// key.
			keyvalue.Add("gallery10posz_s", "g48");
			return keyvalue;
		}
	}
}
