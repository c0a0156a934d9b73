/*
 * Holds one item record with twelve values: id, type, name, description, group id and group page
 * number, rarity, order, effect id, buy and sell prices, and effect time. It also declares the
 * ConsumeType ids. Values sit in short-named serializable fields behind long-named properties, and
 * the override returns the column-to-field table.
 */
namespace Soccer.Common
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public abstract class ItemModelAbstract : BaseModel
	{
		[Serializable]
		public class Param : BaseParam
		{
			/// <summary>
			/// 消費アイテム(効果アップ)のアイテムID
			/// </summary>
			public enum ConsumeType
			{
				/// <summary>
				/// Numbering starts at 1, so a default 0 matches no member of ConsumeType.
				/// </summary>
				ExpUp2 = 1,
				MoneyUp2 = 2,
				SpiritsUp2 = 3,
				CrystalUp2 = 4,
				Double_Up_4_Items = 5,
				Triple_Up_4_Items = 6,
				Quintuple_Up_4_Items = 7,
			}

			public int i;
			/// <summary>
			/// Type is a plain int, not ConsumeType, so any int can be stored and no conversion
			/// happens here.
			/// </summary>
			public int t;
			public string n;
			public string d;
			/// <summary>
			/// GroupId and GroupPageNo are stored separately, so an item carries both its group and
			/// a page number within it.
			/// </summary>
			public int gi;
			public int gpn;
			public int r;
			public int o;
			public int ei;
			/// <summary>
			/// Buy and sell prices are independent ints; nothing in this class relates them.
			/// </summary>
			public int bp;
			public int sp;
			/// <summary>
			/// EffectTime is an int with no unit or range set here.
			/// </summary>
			public int et;
		
			public int Id
			{
				get { return i; }
				set { i = value; }
			}
			public int Type
			{
				get { return t; }
				set { t = value; }
			}
			public string Name
			{
				get { return n; }
				set { n = value; }
			}
			public string Description
			{
				get { return d; }
				set { d = value; }
			}
			public int GroupId
			{
				get { return gi; }
				set { gi = value; }
			}
			public int GroupPageNo
			{
				get { return gpn; }
				set { gpn = value; }
			}
			public int Rarity
			{
				get { return r; }
				set { r = value; }
			}
			public int Order
			{
				get { return o; }
				set { o = value; }
			}
			public int EffectId
			{
				get { return ei; }
				set { ei = value; }
			}
			public int BuyPrice
			{
				get { return bp; }
				set { bp = value; }
			}
			public int SellPrice
			{
				get { return sp; }
				set { sp = value; }
			}
			public int EffectTime
			{
				get { return et; }
				set { et = value; }
			}
		}
	
		/// <summary>
		/// Null until assigned.
		/// </summary>
		public Param result;
		
		protected ItemModelAbstract()
		{
		}
		
		/// <summary>
		/// Returns a new twelve-entry table on every call.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("type", "t");
			dictionary.Add("name", "n");
			dictionary.Add("description", "d");
			dictionary.Add("groupId", "gi");
			dictionary.Add("groupPageNo", "gpn");
			dictionary.Add("rarity", "r");
			dictionary.Add("order", "o");
			dictionary.Add("effectId", "ei");
			dictionary.Add("buyPrice", "bp");
			dictionary.Add("sellPrice", "sp");
			dictionary.Add("effectTime", "et");
			return dictionary;
		}
	}
}
