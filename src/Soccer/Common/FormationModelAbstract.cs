/*
 * Holds one formation as a name plus x and z coordinates for positions 2 through 11. These are
 * stored as 20 int fields, named p and p0 to p18, behind readable Position properties. The 22
 * camelCase column names are mapped to those fields. The class is abstract with a protected
 * constructor, and its result field holds one Param that starts null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Soccer.Common;

namespace Soccer.Common
{
	/// <summary>
	/// フォーメーションのパラメータ群
    /// </summary>
    public abstract class FormationModelAbstract :BaseModel
    {
        /// <summary>
        /// Serializable, with public fields that Unity's serializer stores. The Position properties
        /// only wrap those fields.
        /// </summary>
        [Serializable]
        public new class Param : BaseParam
        {
            public int i;
            public int Id { set { i = value; } get { return i; } }
            /// <summary>
            /// Name is null until assigned, and every coordinate starts at 0.
            /// </summary>
            public string n;
            public string Name { set { n = value; } get { return n; } }
            /// <summary>
            /// Field names run in one sequence across positions. Position2x uses p and Position2z
            /// uses p0. From position 3 on, position n puts x in p(2n-5) and z in p(2n-4); for
            /// position 5 that gives p5 and p6.
            /// </summary>
            public int p;
            /// <summary>
            /// Each coordinate is an int, and only x and z are kept. There is no y field and no
            /// position 1 field in this class.
            /// </summary>
            public int Position2x { set { p = value; } get { return p; } }
            public int p0;
            public int Position2z { set { p0 = value; } get { return p0; } }
            public int p1;
            public int Position3x { set { p1 = value; } get { return p1; } }
            public int p2;
            public int Position3z { set { p2 = value; } get { return p2; } }
            public int p3;
            public int Position4x { set { p3 = value; } get { return p3; } }
            public int p4;
            public int Position4z { set { p4 = value; } get { return p4; } }
            public int p5;
            public int Position5x { set { p5 = value; } get { return p5; } }
            public int p6;
            public int Position5z { set { p6 = value; } get { return p6; } }
            public int p7;
            public int Position6x { set { p7 = value; } get { return p7; } }
            public int p8;
            public int Position6z { set { p8 = value; } get { return p8; } }
            public int p9;
            public int Position7x { set { p9 = value; } get { return p9; } }
            public int p10;
            public int Position7z { set { p10 = value; } get { return p10; } }
            public int p11;
            public int Position8x { set { p11 = value; } get { return p11; } }
            public int p12;
            public int Position8z { set { p12 = value; } get { return p12; } }
            public int p13;
            public int Position9x { set { p13 = value; } get { return p13; } }
            public int p14;
            public int Position9z { set { p14 = value; } get { return p14; } }
            public int p15;
            public int Position10x { set { p15 = value; } get { return p15; } }
            public int p16;
            public int Position10z { set { p16 = value; } get { return p16; } }
            public int p17;
            /// <summary>
            /// Position11x and Position11z use p17 and p18, the last two fields, matching 2n-5 and
            /// 2n-4 with n equal to 11.
            /// </summary>
            public int Position11x { set { p17 = value; } get { return p17; } }
            public int p18;
            public int Position11z { set { p18 = value; } get { return p18; } }
        };
        public Param result;

        protected FormationModelAbstract()
            : base()
        {
        }

		/// <summary>
		/// Returns a new dictionary on each call. Add throws ArgumentException if a key repeats, so
		/// a new position needs a new unique key and a field name not yet used.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
            result.Add("id",         "i");
            result.Add("name",       "n");
            // position2x and position2z map to p and p0. They are the only coordinates outside the
            // 2n-5 and 2n-4 numbering.
            result.Add("position2x", "p");
            result.Add("position2z", "p0");
            result.Add("position3x", "p1");
            result.Add("position3z", "p2");
            result.Add("position4x", "p3");
            result.Add("position4z", "p4");
            result.Add("position5x", "p5");
            result.Add("position5z", "p6");
            result.Add("position6x", "p7");
            result.Add("position6z", "p8");
            result.Add("position7x", "p9");
            result.Add("position7z", "p10");
            result.Add("position8x", "p11");
            result.Add("position8z", "p12");
            result.Add("position9x", "p13");
            result.Add("position9z", "p14");
            // From position 10 on, the field numbers reach two digits: position10x is p15 and
            // position11z is p18.
            result.Add("position10x", "p15");
            result.Add("position10z", "p16");
            result.Add("position11x", "p17");
            result.Add("position11z", "p18");
			return result;
		}
	}
}
