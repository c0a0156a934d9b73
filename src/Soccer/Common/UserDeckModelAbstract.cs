/*
 * Base model for one of a user's saved team decks. Param holds the deck number, formation and
 * tactic settings, three supervision orders, a leader card id and three set-piece card ids,
 * fifteen user card id slots, and x and z positions for slots two through eleven.
 * GetColumnNameConverterDictionary maps all fifty-one column names to the Param fields that store
 * them. The short names pair an abbreviation with a running counter, so a field's digit does not
 * match its slot number, and anyone adding or moving a column has to check the map and the field
 * list side by side.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class UserDeckModelAbstract : BaseModel
    {
        /// <summary>
        /// Null until assigned from outside; this abstract class only declares it.
        /// </summary>
        public UserDeckModelAbstract.Param result;
        
        /// <summary>
        /// The constructor is protected and the class is abstract, so only a subclass can create a
        /// deck model.
        /// </summary>
        protected UserDeckModelAbstract() { }

        /// <summary>
        /// Builds a new dictionary with fifty-one entries on each call. The insertion order follows
        /// the Param field order, and the keys must be distinct because Dictionary.Add throws
        /// ArgumentException on a repeated key.
        /// </summary>
        override public Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var c = new Dictionary<string, string>();
            c.Add("id", "i");
            c.Add("userId", "ui");
            // deckNo is stored apart from the row id i; Param puts no range on it.
            c.Add("deckNo", "dn");
            c.Add("formationId", "fi");
            // offenseDefense, offenseLR and the style and line settings are plain ints; their
            // allowed values are not set here.
            c.Add("offenseDefense", "od");
            c.Add("offenseLR", "olr");
            c.Add("offenseStyle", "os");
            c.Add("defenseStyle", "ds");
            c.Add("defenseLine", "dl");
            // The three supervision orders share the prefix so, so they become so, so0 and so1,
            // one behind the column number: supervisionOrder3 lives in so1.
            c.Add("supervisionOrder1", "so");
            c.Add("supervisionOrder2", "so0");
            c.Add("supervisionOrder3", "so1");
            // These four card id columns are longs like the slot fields userCardId1 to
            // userCardId15; nothing here checks that they name a card held in one of the slots.
            c.Add("leaderUserCardId", "luci");
            c.Add("cornerKickUserCardId", "ckuci");
            c.Add("freeKickUserCardId", "fkuci");
            c.Add("penaltyKickUserCardId", "pkuci");
            // Slot 1 has an id but no position columns, unlike slots 2 to 11.
            c.Add("userCardId1", "uci");
            c.Add("userCardId2", "uci2");
            // From here on the short names share one counter across uci and p: position2x is p,
            // position2z is p3 and userCardId3 is uci4. The counter reaches p30 at position11z,
            // and userCardId12 then takes uci31.
            c.Add("position2x", "p");
            c.Add("position2z", "p3");
            // Worked example: the values for slot 5 are found under userCardId5, position5x and
            // position5z, which map to uci10, p11 and p12.
            c.Add("userCardId3", "uci4");
            c.Add("position3x", "p5");
            c.Add("position3z", "p6");
            c.Add("userCardId4", "uci7");
            c.Add("position4x", "p8");
            c.Add("position4z", "p9");
            c.Add("userCardId5", "uci10");
            c.Add("position5x", "p11");
            c.Add("position5z", "p12");
            c.Add("userCardId6", "uci13");
            c.Add("position6x", "p14");
            c.Add("position6z", "p15");
            c.Add("userCardId7", "uci16");
            c.Add("position7x", "p17");
            c.Add("position7z", "p18");
            c.Add("userCardId8", "uci19");
            c.Add("position8x", "p20");
            c.Add("position8z", "p21");
            c.Add("userCardId9", "uci22");
            c.Add("position9x", "p23");
            c.Add("position9z", "p24");
            c.Add("userCardId10", "uci25");
            c.Add("position10x", "p26");
            c.Add("position10z", "p27");
            c.Add("userCardId11", "uci28");
            c.Add("position11x", "p29");
            c.Add("position11z", "p30");
            // Slots 12 to 15 carry only ids, with no positions, and take uci31 through uci34.
            c.Add("userCardId12", "uci31");
            c.Add("userCardId13", "uci32");
            c.Add("userCardId14", "uci33");
            c.Add("userCardId15", "uci34");
            return c;
        }

		/// <summary>
		/// Param is the serializable row: each public short field holds the value, and the matching
		/// full-name property reads and writes it directly, so both names always see the same
		/// value.
		/// </summary>
		[Serializable]
        public class Param : BaseParam
        {
            public Param() { }
            
	        public long i; 
            public long Id
            {
                get { return this.i; }
                set { this.i = value; }
            }

	        public int ui; 
            public int UserId
            {
                get { return this.ui; }
                set { this.ui = value; }
            }

	        public int dn; 
            public int DeckNo
            {
                get { return this.dn; }
                set { this.dn = value; }
            }

	        public int fi; 
            public int FormationId
            {
                get { return this.fi; }
                set { this.fi = value; }
            }

	        public int od; 
            public int OffenseDefense
            {
                get { return this.od; }
                set { this.od = value; }
            }

	        /// <summary>
	        /// OffenseLR becomes olr: o for offense, then lr from LR.
	        /// </summary>
	        public int olr; 
            public int OffenseLR
            {
                get { return this.olr; }
                set { this.olr = value; }
            }

	        public int os; 
            public int OffenseStyle
            {
                get { return this.os; }
                set { this.os = value; }
            }

	        public int ds; 
            public int DefenseStyle
            {
                get { return this.ds; }
                set { this.ds = value; }
            }

	        /// <summary>
	        /// DefenseLine's short name dl differs from defenseStyle's ds, so neither needs a
	        /// counter suffix.
	        /// </summary>
	        public int dl; 
            public int DefenseLine
            {
                get { return this.dl; }
                set { this.dl = value; }
            }

	        public int so; 
            public int SupervisionOrder1
            {
                get { return this.so; }
                set { this.so = value; }
            }

	        public int so0; 
            public int SupervisionOrder2
            {
                get { return this.so0; }
                set { this.so0 = value; }
            }

	        public int so1; 
            public int SupervisionOrder3
            {
                get { return this.so1; }
                set { this.so1 = value; }
            }

	        public long luci; 
            public long LeaderUserCardId
            {
                get { return this.luci; }
                set { this.luci = value; }
            }

	        /// <summary>
	        /// The set-piece kickers follow the same pattern as the leader: ckuci, fkuci and pkuci,
	        /// each a long like the slot ids.
	        /// </summary>
	        public long ckuci; 
            public long CornerKickUserCardId
            {
                get { return this.ckuci; }
                set { this.ckuci = value; }
            }

	        public long fkuci; 
            public long FreeKickUserCardId
            {
                get { return this.fkuci; }
                set { this.fkuci = value; }
            }

	        public long pkuci; 
            public long PenaltyKickUserCardId
            {
                get { return this.pkuci; }
                set { this.pkuci = value; }
            }

	        /// <summary>
	        /// UserCardId1 is stored in uci with no digit, while UserCardId2 is uci2; from
	        /// UserCardId3 onward the digit runs ahead of the slot number.
	        /// </summary>
	        public long uci; 
            public long UserCardId1
            {
                get { return this.uci; }
                set { this.uci = value; }
            }

	        public long uci2; 
            public long UserCardId2
            {
                get { return this.uci2; }
                set { this.uci2 = value; }
            }

	        /// <summary>
	        /// Position2x and Position2z are the first position pair; they are ints, unlike the
	        /// long card ids.
	        /// </summary>
	        public int p; 
            public int Position2x
            {
                get { return this.p; }
                set { this.p = value; }
            }

	        public int p3; 
            public int Position2z
            {
                get { return this.p3; }
                set { this.p3 = value; }
            }

	        /// <summary>
	        /// UserCardId3 lives in uci4, not uci3, because the digit 3 already went to p3
	        /// (Position2z).
	        /// </summary>
	        public long uci4; 
            public long UserCardId3
            {
                get { return this.uci4; }
                set { this.uci4 = value; }
            }

	        public int p5; 
            public int Position3x
            {
                get { return this.p5; }
                set { this.p5 = value; }
            }

	        public int p6; 
            public int Position3z
            {
                get { return this.p6; }
                set { this.p6 = value; }
            }

	        public long uci7; 
            public long UserCardId4
            {
                get { return this.uci7; }
                set { this.uci7 = value; }
            }

	        public int p8; 
            public int Position4x
            {
                get { return this.p8; }
                set { this.p8 = value; }
            }

	        public int p9; 
            public int Position4z
            {
                get { return this.p9; }
                set { this.p9 = value; }
            }

	        public long uci10; 
            public long UserCardId5
            {
                get { return this.uci10; }
                set { this.uci10 = value; }
            }

	        public int p11; 
            public int Position5x
            {
                get { return this.p11; }
                set { this.p11 = value; }
            }

	        public int p12; 
            public int Position5z
            {
                get { return this.p12; }
                set { this.p12 = value; }
            }

	        public long uci13; 
            public long UserCardId6
            {
                get { return this.uci13; }
                set { this.uci13 = value; }
            }

	        public int p14; 
            public int Position6x
            {
                get { return this.p14; }
                set { this.p14 = value; }
            }

	        public int p15; 
            public int Position6z
            {
                get { return this.p15; }
                set { this.p15 = value; }
            }

	        public long uci16; 
            public long UserCardId7
            {
                get { return this.uci16; }
                set { this.uci16 = value; }
            }

	        public int p17; 
            public int Position7x
            {
                get { return this.p17; }
                set { this.p17 = value; }
            }

	        public int p18; 
            public int Position7z
            {
                get { return this.p18; }
                set { this.p18 = value; }
            }

	        public long uci19; 
            public long UserCardId8
            {
                get { return this.uci19; }
                set { this.uci19 = value; }
            }

	        public int p20; 
            public int Position8x
            {
                get { return this.p20; }
                set { this.p20 = value; }
            }

	        public int p21; 
            public int Position8z
            {
                get { return this.p21; }
                set { this.p21 = value; }
            }

	        public long uci22; 
            public long UserCardId9
            {
                get { return this.uci22; }
                set { this.uci22 = value; }
            }

	        public int p23; 
            public int Position9x
            {
                get { return this.p23; }
                set { this.p23 = value; }
            }

	        public int p24; 
            public int Position9z
            {
                get { return this.p24; }
                set { this.p24 = value; }
            }

	        public long uci25; 
            public long UserCardId10
            {
                get { return this.uci25; }
                set { this.uci25 = value; }
            }

	        public int p26; 
            public int Position10x
            {
                get { return this.p26; }
                set { this.p26 = value; }
            }

	        public int p27; 
            public int Position10z
            {
                get { return this.p27; }
                set { this.p27 = value; }
            }

	        /// <summary>
	        /// UserCardId11 is uci28, and its positions p29 and p30 are the last position fields.
	        /// </summary>
	        public long uci28; 
            public long UserCardId11
            {
                get { return this.uci28; }
                set { this.uci28 = value; }
            }

	        public int p29; 
            public int Position11x
            {
                get { return this.p29; }
                set { this.p29 = value; }
            }

	        public int p30; 
            public int Position11z
            {
                get { return this.p30; }
                set { this.p30 = value; }
            }

	        /// <summary>
	        /// The last four slot ids follow without positions, so their digits rise by one each,
	        /// from uci31 to uci34.
	        /// </summary>
	        public long uci31; 
            public long UserCardId12
            {
                get { return this.uci31; }
                set { this.uci31 = value; }
            }

	        public long uci32; 
            public long UserCardId13
            {
                get { return this.uci32; }
                set { this.uci32 = value; }
            }

	        public long uci33; 
            public long UserCardId14
            {
                get { return this.uci33; }
                set { this.uci33 = value; }
            }

	        /// <summary>
	        /// UserCardId15 is the last field; adding a slot means a new field here and a new entry
	        /// at the end of the map.
	        /// </summary>
	        public long uci34; 
            public long UserCardId15
            {
                get { return this.uci34; }
                set { this.uci34 = value; }
            }
        }
    }
}
