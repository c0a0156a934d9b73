using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class GameKickDataModelAbstract : BaseModel
    {
		[Serializable]
		public class Param : BaseParam
		{
            /// <summary>
            /// Each short key is the lowercase initials of the column's camel-case words, and
            /// underscores do not split words. So isRequiredForBaseBall gives irfbb, and atrb_shoot
            /// gives just a.
            /// </summary>
            public int i;
            public int Id{ get{ return i; } set{ i = value; } }
            public string n;
            public string Name{ get{ return n; } set{ n = value; } }
            /// <summary>
            /// IsRequired and IsRequiredForBaseBall are declared int, not bool, so code reading
            /// them compares numbers.
            /// </summary>
            public int ir;
            public int IsRequired{ get{ return ir; } set{ ir = value; } }
            public int irfbb;
            public int IsRequiredForBaseBall{ get{ return irfbb; } set{ irfbb = value; } }
            public int a;
            public int Atrb_shoot{ get{ return a; } set{ a = value; } }
            /// <summary>
            /// When a column's initials repeat an earlier key, it gets a suffix from one counter
            /// that runs through the whole class. atrb_grn gets a0 and atrb_cent gets a1, and the
            /// counter reaches 72 by the last field. The digits therefore follow position, not
            /// meaning.
            /// </summary>
            public int a0;
            public int Atrb_grn{ get{ return a0; } set{ a0 = value; } }
            public int g;
            public int Grn_cur_dist{ get{ return g; } set{ g = value; } }
            public int a1;
            public int Atrb_cent{ get{ return a1; } set{ a1 = value; } }
            public int a2;
            public int Atrb_setplay{ get{ return a2; } set{ a2 = value; } }
            public int a3;
            public int Atrb_ai_sp{ get{ return a3; } set{ a3 = value; } }
            public int x;
            public int Xy_tap{ get{ return x; } set{ x = value; } }
            /// <summary>
            /// no_goal takes n4, not n0, because a0 through a3 had already moved the counter to 4.
            /// Plain n belongs to name.
            /// </summary>
            public int n4;
            public int No_goal{ get{ return n4; } set{ n4 = value; } }
            public int a5;
            public int Atrb_volley{ get{ return a5; } set{ a5 = value; } }
            public int a6;
            public int Atrb_tap_dist{ get{ return a6; } set{ a6 = value; } }
            public int a7;
            public int Atrb_t_cent{ get{ return a7; } set{ a7 = value; } }
            public int n8;
            public int No_cur_time{ get{ return n8; } set{ n8 = value; } }
            /// <summary>
            /// kick_ph_type keeps plain k, because no earlier column starts with k. leg_type
            /// likewise keeps plain l further down.
            /// </summary>
            public int k;
            public int Kick_ph_type{ get{ return k; } set{ k = value; } }
            /// <summary>
            /// atrb_ntrm collides with a from atrb_shoot, so it takes the counter's current value
            /// and becomes a9.
            /// </summary>
            public int a9;
            public int Atrb_ntrm{ get{ return a9; } set{ a9 = value; } }
            public int v;
            public int Vol_time{ get{ return v; } set{ v = value; } }
            public int s;
            public int Shstop{ get{ return s; } set{ s = value; } }
            /// <summary>
            /// gk_poor collides with g from grn_cur_dist. It and the six gk_nr columns after it
            /// take g10 through g16 in order.
            /// </summary>
            public int g10;
            public int Gk_poor{ get{ return g10; } set{ g10 = value; } }
            public int g11;
            public int Gk_nr_flag{ get{ return g11; } set{ g11 = value; } }
            public int g12;
            public int Gk_nr_time{ get{ return g12; } set{ g12 = value; } }
            public int g13;
            public int Gk_nr_dper{ get{ return g13; } set{ g13 = value; } }
            public int g14;
            public int Gk_nr_mr{ get{ return g14; } set{ g14 = value; } }
            public int g15;
            public int Gk_nr_tr{ get{ return g15; } set{ g15 = value; } }
            public int g16;
            public int Gk_nr_per{ get{ return g16; } set{ g16 = value; } }
            public int n17;
            public int Nbch_time{ get{ return n17; } set{ n17 = value; } }
            public int n18;
            public int Nbch_mr{ get{ return n18; } set{ n18 = value; } }
            public int n19;
            public int Nbch_per{ get{ return n19; } set{ n19 = value; } }
            /// <summary>
            /// tr_got_flag keeps plain t, because no earlier column here starts with t. Its three
            /// siblings then take t20 through t22.
            /// </summary>
            public int t;
            public int Tr_got_flag{ get{ return t; } set{ t = value; } }
            public int t20;
            public int Tr_got_mr{ get{ return t20; } set{ t20 = value; } }
            public int t21;
            public int Tr_got_tr{ get{ return t21; } set{ t21 = value; } }
            public int t22;
            public int Tr_got_per{ get{ return t22; } set{ t22 = value; } }
            public int l;
            public int Leg_type{ get{ return l; } set{ l = value; } }
            public int m;
            public int Mot_l{ get{ return m; } set{ m = value; } }
            public int m23;
            public int Mot_r{ get{ return m23; } set{ m23 = value; } }
            public int m24;
            public int Mot_s2_l{ get{ return m24; } set{ m24 = value; } }
            public int m25;
            public int Mot_s2_r{ get{ return m25; } set{ m25 = value; } }
            public int b;
            public int Blur_type{ get{ return b; } set{ b = value; } }
            public int p;
            public int Pow_type{ get{ return p; } set{ p = value; } }
            /// <summary>
            /// shoot_adj meets s from shstop and becomes s26. vol_adj_dist later meets v from
            /// vol_time and becomes v30.
            /// </summary>
            public int s26;
            public int Shoot_adj{ get{ return s26; } set{ s26 = value; } }
            public int p27;
            public int Pass_adj{ get{ return p27; } set{ p27 = value; } }
            public int p28;
            public int Pass_dir_ck{ get{ return p28; } set{ p28 = value; } }
            public int p29;
            public int Pass_cpu_dir{ get{ return p29; } set{ p29 = value; } }
            public int v30;
            public int Vol_adj_dist{ get{ return v30; } set{ v30 = value; } }
            /// <summary>
            /// fkpk_run_rate is the first f column and keeps plain f. force and its two bounds
            /// later take f34 through f36.
            /// </summary>
            public int f;
            public int Fkpk_run_rate{ get{ return f; } set{ f = value; } }
            public int p31;
            public int Pene_dist{ get{ return p31; } set{ p31 = value; } }
            public int p32;
            public int Pene_ang{ get{ return p32; } set{ p32 = value; } }
            public int p33;
            public int Pene_time{ get{ return p33; } set{ p33 = value; } }
            public int f34;
            public int Force{ get{ return f34; } set{ f34 = value; } }
            public int f35;
            public int Force_amin{ get{ return f35; } set{ f35 = value; } }
            public int f36;
            public int Force_amax{ get{ return f36; } set{ f36 = value; } }
            public int l37;
            public int Land_gr_mode{ get{ return l37; } set{ l37 = value; } }
            public int l38;
            public int Land_gr0{ get{ return l38; } set{ l38 = value; } }
            public int l39;
            public int Land_gr1{ get{ return l39; } set{ l39 = value; } }
            public int l40;
            public int Land_gr_rnd{ get{ return l40; } set{ l40 = value; } }
            /// <summary>
            /// max_y_pos becomes m41 because mot_l already holds m.
            /// </summary>
            public int m41;
            public int Max_y_pos{ get{ return m41; } set{ m41 = value; } }
            /// <summary>
            /// Ang_x and its amin and amax bounds are three separate ints, and nothing in this
            /// class relates them. The same holds for Force with Force_amin and Force_amax.
            /// </summary>
            public int a42;
            public int Ang_x{ get{ return a42; } set{ a42 = value; } }
            public int a43;
            public int Ang_x_amin{ get{ return a43; } set{ a43 = value; } }
            public int a44;
            public int Ang_x_amax{ get{ return a44; } set{ a44 = value; } }
            public int c;
            public int Cv_ang{ get{ return c; } set{ c = value; } }
            public int c45;
            public int Cv_st_ang{ get{ return c45; } set{ c45 = value; } }
            public int c46;
            public int Cv_foot{ get{ return c46; } set{ c46 = value; } }
            public int c47;
            public int Cv_side{ get{ return c47; } set{ c47 = value; } }
            public int c48;
            public int Cv_bulr_type{ get{ return c48; } set{ c48 = value; } }
            /// <summary>
            /// drive_per keeps plain d. drive_pow then takes d49, back_pow b50 (b is blur_type's),
            /// fk_wall_jmp f51 and after_flz a52.
            /// </summary>
            public int d;
            public int Drive_per{ get{ return d; } set{ d = value; } }
            public int d49;
            public int Drive_pow{ get{ return d49; } set{ d49 = value; } }
            public int b50;
            public int Back_pow{ get{ return b50; } set{ b50 = value; } }
            public int f51;
            public int Fk_wall_jmp{ get{ return f51; } set{ f51 = value; } }
            public int a52;
            public int After_flz{ get{ return a52; } set{ a52 = value; } }
            /// <summary>
            /// The eight Eff fields run e, then e53 through e59. sound_rc through sound then take
            /// s60 through s64, and mark takes m65.
            /// </summary>
            public int e;
            public int Eff_1{ get{ return e; } set{ e = value; } }
            public int e53;
            public int Eff_2{ get{ return e53; } set{ e53 = value; } }
            public int e54;
            public int Eff_3{ get{ return e54; } set{ e54 = value; } }
            public int e55;
            public int Eff_4{ get{ return e55; } set{ e55 = value; } }
            public int e56;
            public int Eff_5{ get{ return e56; } set{ e56 = value; } }
            public int e57;
            public int Eff_6{ get{ return e57; } set{ e57 = value; } }
            public int e58;
            public int Eff_7{ get{ return e58; } set{ e58 = value; } }
            public int e59;
            public int Eff_8{ get{ return e59; } set{ e59 = value; } }
            public int s60;
            public int Sound_rc{ get{ return s60; } set{ s60 = value; } }
            public int s61;
            public int Sd_rc_wait{ get{ return s61; } set{ s61 = value; } }
            public int s62;
            public int Sd_rc_inplay{ get{ return s62; } set{ s62 = value; } }
            public int s63;
            public int Sd_rc_direct{ get{ return s63; } set{ s63 = value; } }
            public int s64;
            public int Sound{ get{ return s64; } set{ s64 = value; } }
            public int m65;
            public int Mark{ get{ return m65; } set{ m65 = value; } }
            /// <summary>
            /// Ex_params and Name are the only strings in this record. Ex_params is held in e66
            /// because eff_1 already holds e.
            /// </summary>
            public string e66;
            public string Ex_params{ get{ return e66; } set{ e66 = value; } }
            /// <summary>
            /// xAim_pos splits into x and Aim_pos, giving xa. That key is new even though xy_tap
            /// holds x, and the five weights and XAim_corners then take xa67 through xa72.
            /// </summary>
            public float xa;
            public float XAim_pos{ get{ return xa; } set{ xa = value; } }
            public float xa67;
            public float XAim_w_1{ get{ return xa67; } set{ xa67 = value; } }
            public float xa68;
            public float XAim_w_2{ get{ return xa68; } set{ xa68 = value; } }
            public float xa69;
            public float XAim_w_3{ get{ return xa69; } set{ xa69 = value; } }
            public float xa70;
            public float XAim_w_4{ get{ return xa70; } set{ xa70 = value; } }
            public float xa71;
            public float XAim_w_5{ get{ return xa71; } set{ xa71 = value; } }
            /// <summary>
            /// XAim_pos and the five XAim_w fields are the only floats. XAim_corners shares their
            /// prefix but is an int.
            /// </summary>
            public int xa72;
            public int XAim_corners{ get{ return xa72; } set{ xa72 = value; } }
        }
		/// <summary>
		/// Starts null, because neither the field nor the constructor assigns it.
		/// </summary>
		public Param result;       

        /// <summary>
        /// Being protected, the constructor lets only derived classes create instances, and it sets
        /// nothing.
        /// </summary>
        protected GameKickDataModelAbstract(){}

		/// <summary>
		/// Returns a new dictionary of 93 entries on every call, so callers may change their copy
		/// freely. Keys are column names and values are short Param field names.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary(){
			// The dictionary uses the default string comparer, which is case-sensitive, so a
			// column sent as Cv_ang would not match the key cv_ang.
			var dictionary = new Dictionary<string, string>();
            // Dictionary.Add throws ArgumentException on a repeated key, so a column listed twice
            // fails on the first call instead of overwriting. Values are not checked, so two
            // columns pointing at one field would pass unnoticed.
            dictionary.Add("id", "i");
            dictionary.Add("name", "n");
            dictionary.Add("isRequired", "ir");
            dictionary.Add("isRequiredForBaseBall", "irfbb");
            dictionary.Add("atrb_shoot", "a");
            dictionary.Add("atrb_grn", "a0");
            dictionary.Add("grn_cur_dist", "g");
            dictionary.Add("atrb_cent", "a1");
            dictionary.Add("atrb_setplay", "a2");
            dictionary.Add("atrb_ai_sp", "a3");
            dictionary.Add("xy_tap", "x");
            dictionary.Add("no_goal", "n4");
            dictionary.Add("atrb_volley", "a5");
            dictionary.Add("atrb_tap_dist", "a6");
            dictionary.Add("atrb_t_cent", "a7");
            dictionary.Add("no_cur_time", "n8");
            dictionary.Add("kick_ph_type", "k");
            dictionary.Add("atrb_ntrm", "a9");
            dictionary.Add("vol_time", "v");
            dictionary.Add("shstop", "s");
            dictionary.Add("gk_poor", "g10");
            dictionary.Add("gk_nr_flag", "g11");
            dictionary.Add("gk_nr_time", "g12");
            dictionary.Add("gk_nr_dper", "g13");
            dictionary.Add("gk_nr_mr", "g14");
            dictionary.Add("gk_nr_tr", "g15");
            dictionary.Add("gk_nr_per", "g16");
            dictionary.Add("nbch_time", "n17");
            dictionary.Add("nbch_mr", "n18");
            dictionary.Add("nbch_per", "n19");
            dictionary.Add("tr_got_flag", "t");
            dictionary.Add("tr_got_mr", "t20");
            dictionary.Add("tr_got_tr", "t21");
            dictionary.Add("tr_got_per", "t22");
            dictionary.Add("leg_type", "l");
            dictionary.Add("mot_l", "m");
            dictionary.Add("mot_r", "m23");
            dictionary.Add("mot_s2_l", "m24");
            dictionary.Add("mot_s2_r", "m25");
            dictionary.Add("blur_type", "b");
            dictionary.Add("pow_type", "p");
            dictionary.Add("shoot_adj", "s26");
            dictionary.Add("pass_adj", "p27");
            dictionary.Add("pass_dir_ck", "p28");
            dictionary.Add("pass_cpu_dir", "p29");
            dictionary.Add("vol_adj_dist", "v30");
            dictionary.Add("fkpk_run_rate", "f");
            dictionary.Add("pene_dist", "p31");
            dictionary.Add("pene_ang", "p32");
            dictionary.Add("pene_time", "p33");
            dictionary.Add("force", "f34");
            dictionary.Add("force_amin", "f35");
            dictionary.Add("force_amax", "f36");
            dictionary.Add("land_gr_mode", "l37");
            dictionary.Add("land_gr0", "l38");
            dictionary.Add("land_gr1", "l39");
            dictionary.Add("land_gr_rnd", "l40");
            dictionary.Add("max_y_pos", "m41");
            dictionary.Add("ang_x", "a42");
            dictionary.Add("ang_x_amin", "a43");
            dictionary.Add("ang_x_amax", "a44");
            dictionary.Add("cv_ang", "c");
            dictionary.Add("cv_st_ang", "c45");
            dictionary.Add("cv_foot", "c46");
            dictionary.Add("cv_side", "c47");
            dictionary.Add("cv_bulr_type", "c48");
            dictionary.Add("drive_per", "d");
            dictionary.Add("drive_pow", "d49");
            dictionary.Add("back_pow", "b50");
            dictionary.Add("fk_wall_jmp", "f51");
            dictionary.Add("after_flz", "a52");
            dictionary.Add("eff_1", "e");
            dictionary.Add("eff_2", "e53");
            dictionary.Add("eff_3", "e54");
            dictionary.Add("eff_4", "e55");
            dictionary.Add("eff_5", "e56");
            dictionary.Add("eff_6", "e57");
            dictionary.Add("eff_7", "e58");
            dictionary.Add("eff_8", "e59");
            dictionary.Add("sound_rc", "s60");
            dictionary.Add("sd_rc_wait", "s61");
            dictionary.Add("sd_rc_inplay", "s62");
            dictionary.Add("sd_rc_direct", "s63");
            dictionary.Add("sound", "s64");
            dictionary.Add("mark", "m65");
            dictionary.Add("ex_params", "e66");
            dictionary.Add("xAim_pos", "xa");
            dictionary.Add("xAim_w_1", "xa67");
            dictionary.Add("xAim_w_2", "xa68");
            dictionary.Add("xAim_w_3", "xa69");
            dictionary.Add("xAim_w_4", "xa70");
            dictionary.Add("xAim_w_5", "xa71");
            // The entries follow the field order in Param, but key lookups do not depend on that
            // order.
            dictionary.Add("xAim_corners", "xa72");
			return dictionary;
		}

	}
}
