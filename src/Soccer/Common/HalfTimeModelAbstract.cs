/*
 * Holds one half-time record for a team: six numbered cheer girl model ids, six numbered cheer
 * girl shape ids, a half-time value and two mascot model ids. Every value is an int in a
 * short-named serializable field with a long-named property over it. The override returns the
 * table that maps each column name to its short field.
 */
namespace Soccer.Common
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public abstract class HalfTimeModelAbstract : BaseModel
	{
		[Serializable]
		public class Param : BaseParam
		{
			/// <summary>
			/// This is the only key in this class that starts with a capital letter ("TeamId"). The
			/// default comparer is case-sensitive, so a lookup must use exactly that spelling.
			/// </summary>
			public int ti;
			/// <summary>
			/// The six cheer girl slots are separate fields rather than an array, so each slot has
			/// its own field, property and dictionary entry. A seventh slot would need all three.
			/// </summary>
			public int c1;
			public int c2;
			public int c3;
			public int c4;
			public int c5;
			public int c6;
			/// <summary>
			/// The shape ids cs1 to cs6 use the same 1 to 6 numbering as c1 to c6.
			/// </summary>
			public int cs1;
			public int cs2;
			public int cs3;
			public int cs4;
			public int cs5;
			public int cs6;
			/// <summary>
			/// Stored as a plain int. Nothing in this class limits its range.
			/// </summary>
			public int h;
			/// <summary>
			/// There are two mascot slots, each a separate field, like the cheer girl slots.
			/// </summary>
			public int m1;
			public int m2;
		
			public int TeamId
			{
				get { return ti; }
				set { ti = value; }
			}
			public int CheerGirlModelId1
			{
				get { return c1; }
				set { c1 = value; }
			}
			public int CheerGirlModelId2
			{
				get { return c2; }
				set { c2 = value; }
			}
			public int CheerGirlModelId3
			{
				get { return c3; }
				set { c3 = value; }
			}
			public int CheerGirlModelId4
			{
				get { return c4; }
				set { c4 = value; }
			}
			public int CheerGirlModelId5
			{
				get { return c5; }
				set { c5 = value; }
			}
			public int CheerGirlModelId6
			{
				get { return c6; }
				set { c6 = value; }
			}
			public int CheerGirlShapeId1
			{
				get { return cs1; }
				set { cs1 = value; }
			}
			public int CheerGirlShapeId2
			{
				get { return cs2; }
				set { cs2 = value; }
			}
			public int CheerGirlShapeId3
			{
				get { return cs3; }
				set { cs3 = value; }
			}
			public int CheerGirlShapeId4
			{
				get { return cs4; }
				set { cs4 = value; }
			}
			public int CheerGirlShapeId5
			{
				get { return cs5; }
				set { cs5 = value; }
			}
			public int CheerGirlShapeId6
			{
				get { return cs6; }
				set { cs6 = value; }
			}
			public int HalfTimeDirect
			{
				get { return h; }
				set { h = value; }
			}
			public int MascotModelId1
			{
				get { return m1; }
				set { m1 = value; }
			}
			public int MascotModelId2
			{
				get { return m2; }
				set { m2 = value; }
			}
		}
	
		/// <summary>
		/// Null until assigned, since Param is a class.
		/// </summary>
		public Param result;
		
		protected HalfTimeModelAbstract()
		{
		}
		
		/// <summary>
		/// Builds a new 16-entry table on each call, with one entry for each field of Param. A
		/// field added to Param without a matching entry here gets no column name.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("TeamId", "ti");
			dictionary.Add("cheerGirlModelId1", "c1");
			dictionary.Add("cheerGirlModelId2", "c2");
			dictionary.Add("cheerGirlModelId3", "c3");
			dictionary.Add("cheerGirlModelId4", "c4");
			dictionary.Add("cheerGirlModelId5", "c5");
			dictionary.Add("cheerGirlModelId6", "c6");
			dictionary.Add("cheerGirlShapeId1", "cs1");
			dictionary.Add("cheerGirlShapeId2", "cs2");
			dictionary.Add("cheerGirlShapeId3", "cs3");
			dictionary.Add("cheerGirlShapeId4", "cs4");
			dictionary.Add("cheerGirlShapeId5", "cs5");
			dictionary.Add("cheerGirlShapeId6", "cs6");
			dictionary.Add("halfTimeDirect", "h");
			dictionary.Add("mascotModelId1", "m1");
			dictionary.Add("mascotModelId2", "m2");
			return dictionary;
		}
	}
}
