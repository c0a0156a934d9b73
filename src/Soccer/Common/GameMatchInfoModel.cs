/*
 * Match settings: Param extends the quest match parameters with short-named fields, each paired
 * one to one with a readable property, and result holds the data.
 */
using System;

namespace Soccer.Common
{
	/// <summary>
	/// 試合の設定(クエストの試合に, 勝利条件・評価・サブミッション・審判を加えたもの)
	/// </summary>
	public class GameMatchInfoModel : BaseModel
	{
		[Serializable]
		public new class Param : QuestMatchModelAbstract.Param
		{
			/// <summary>
			/// Serialization works on these short field names; the properties only read and write
			/// them.
			/// </summary>
			public int ap;
			public bool tp;
			public bool ia;
			public int cci;
			public string cc;
			public string an;
			public int ms;
			public RefereeModel.Param referee;
			public StadiumModel.Param stadium;
			/// <summary>
			/// Per the properties, gss to gc are counts per grade from SS to C, and sgss to sgc are
			/// the scores per grade.
			/// </summary>
			public int gss, gs, ga, gb, gc;
			public int sgss, sgs, sga, sgb, sgc;
			/// <summary>
			/// Sub-mission clear flags, paired by number with the texts st1 to st3.
			/// </summary>
			public bool icsm1, icsm2, icsm3;
			public string st1, st2, st3;

			public int AutoPlay { get { return ap; } set { ap = value; } }
			public bool TapPass { get { return tp; } set { tp = value; } }
			public bool IsAway { get { return ia; } set { ia = value; } }
			public int ClearConditionId { get { return cci; } set { cci = value; } }
			public string ClearCondition { get { return cc; } set { cc = value; } }
			public string AreaName { get { return an; } set { an = value; } }
			public int MaxScore { get { return ms; } set { ms = value; } }
			public int GradeSSCount { get { return gss; } set { gss = value; } }
			public int GradeSCount { get { return gs; } set { gs = value; } }
			public int GradeACount { get { return ga; } set { ga = value; } }
			public int GradeBCount { get { return gb; } set { gb = value; } }
			public int GradeCCount { get { return gc; } set { gc = value; } }
			public int ScoreGradeSS { get { return sgss; } set { sgss = value; } }
			public int ScoreGradeS { get { return sgs; } set { sgs = value; } }
			public int ScoreGradeA { get { return sga; } set { sga = value; } }
			public int ScoreGradeB { get { return sgb; } set { sgb = value; } }
			public int ScoreGradeC { get { return sgc; } set { sgc = value; } }
			public bool IsClearSubMission1 { get { return icsm1; } set { icsm1 = value; } }
			public bool IsClearSubMission2 { get { return icsm2; } set { icsm2 = value; } }
			public bool IsClearSubMission3 { get { return icsm3; } set { icsm3 = value; } }
			public string SubmissionText1 { get { return st1; } set { st1 = value; } }
			public string SubmissionText2 { get { return st2; } set { st2 = value; } }
			public string SubmissionText3 { get { return st3; } set { st3 = value; } }
		}

		/// <summary>
		/// The parsed settings; null when the data had none.
		/// </summary>
		public Param result;
	}
}
