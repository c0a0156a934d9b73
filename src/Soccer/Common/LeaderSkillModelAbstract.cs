/*
 * Holds one leader skill record: an id, a name, a description, an on-rate, and a set of condition
 * and target values. These cover teams, score difference, time, set play, scene, supervision
 * orders, ball state, position, stamina, tension, grid areas, playing time and target type,
 * friendliness, distance, action and grid area. The condition values are mostly ints, and the
 * rate, distances, stamina and tension are floats. Each value sits in a short-named field behind a
 * long-named property, and the override returns the table that maps all 34 column names to those
 * fields.
 */
namespace Soccer.Common
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public abstract class LeaderSkillModelAbstract : BaseModel
	{
		[Serializable]
		public class Param : BaseParam
		{
			public int i;
			public string n;
			public string d;
			/// <summary>
			/// A float stored under the short name or; the property OnRate exposes it.
			/// </summary>
			public float or;
			/// <summary>
			/// The player and enemy team ids are separate ints, so a condition can name either
			/// side.
			/// </summary>
			public int pti;
			public int eti;
			/// <summary>
			/// Exposed as PlAffiliation, with the name as written.
			/// </summary>
			public int pa;
			public int pd;
			public int tz;
			public int fc;
			public int sp;
			public int gs;
			public int psoi;
			public int esoi;
			/// <summary>
			/// In this class bp is BallPossession and sp is SetPlay. In other models the same short
			/// names mean other columns, such as prices.
			/// </summary>
			public int bp;
			public int bh;
			/// <summary>
			/// Ball distance is held as a lower bound ("OrMore") and an upper bound ("LessThan"),
			/// both floats. The two are stored as given, and nothing here relates one to the other.
			/// </summary>
			public float bdom;
			public float bdlt;
			public int bga;
			/// <summary>
			/// Here ps is PositionSetting, not a purchase value.
			/// </summary>
			public int ps;
			/// <summary>
			/// Stamina has two float bound pairs: percent bounds (spom, splt) and absolute bounds
			/// (som, slt).
			/// </summary>
			public float spom;
			public float splt;
			public float som;
			public float slt;
			/// <summary>
			/// The tension bounds follow the same "OrMore"/"LessThan" pairing as the ball distance
			/// and stamina bounds.
			/// </summary>
			public float tom;
			public float tlt;
			/// <summary>
			/// There are three separate grid-area ints, for the ball, the player and the target.
			/// </summary>
			public int pga;
			public int pt;
			public int tt;
			/// <summary>
			/// Exposed as TargetFrendly and mapped from "targetFrendly"; the key must match that
			/// exact spelling.
			/// </summary>
			public int tf;
			/// <summary>
			/// The target distance bounds are a float pair, held in the same way as the ball
			/// distance.
			/// </summary>
			public float tdom;
			public float tdlt;
			public int ta;
			public int tga;
		
			public int Id
			{
				get { return i; }
				set { i = value; }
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
			public float OnRate
			{
				get { return or; }
				set { or = value; }
			}
			public int PlayerTeamId
			{
				get { return pti; }
				set { pti = value; }
			}
			public int EnemyTeamId
			{
				get { return eti; }
				set { eti = value; }
			}
			public int PlAffiliation
			{
				get { return pa; }
				set { pa = value; }
			}
			public int PointDifference
			{
				get { return pd; }
				set { pd = value; }
			}
			public int TimeZone
			{
				get { return tz; }
				set { tz = value; }
			}
			public int FormCenter
			{
				get { return fc; }
				set { fc = value; }
			}
			public int SetPlay
			{
				get { return sp; }
				set { sp = value; }
			}
			public int GameScene
			{
				get { return gs; }
				set { gs = value; }
			}
			public int PlayerSupervisionOrderId
			{
				get { return psoi; }
				set { psoi = value; }
			}
			public int EnemySupervisionOrderId
			{
				get { return esoi; }
				set { esoi = value; }
			}
			public int BallPossession
			{
				get { return bp; }
				set { bp = value; }
			}
			public int BallHigh
			{
				get { return bh; }
				set { bh = value; }
			}
			public float BallDistOrMore
			{
				get { return bdom; }
				set { bdom = value; }
			}
			public float BallDistLessThan
			{
				get { return bdlt; }
				set { bdlt = value; }
			}
			public int BallGridArea
			{
				get { return bga; }
				set { bga = value; }
			}
			public int PositionSetting
			{
				get { return ps; }
				set { ps = value; }
			}
			public float StaminaPercentOrMore
			{
				get { return spom; }
				set { spom = value; }
			}
			public float StaminaPercentLessThan
			{
				get { return splt; }
				set { splt = value; }
			}
			public float StaminaOrMore
			{
				get { return som; }
				set { som = value; }
			}
			public float StaminaLessThan
			{
				get { return slt; }
				set { slt = value; }
			}
			public float TensionOrMore
			{
				get { return tom; }
				set { tom = value; }
			}
			public float TensionLessThan
			{
				get { return tlt; }
				set { tlt = value; }
			}
			public int PlayerGridArea
			{
				get { return pga; }
				set { pga = value; }
			}
			public int PlayingTime
			{
				get { return pt; }
				set { pt = value; }
			}
			public int TargetType
			{
				get { return tt; }
				set { tt = value; }
			}
			public int TargetFrendly
			{
				get { return tf; }
				set { tf = value; }
			}
			public float TargetDistOrMore
			{
				get { return tdom; }
				set { tdom = value; }
			}
			public float TargetDistLessThan
			{
				get { return tdlt; }
				set { tdlt = value; }
			}
			public int TargetAction
			{
				get { return ta; }
				set { ta = value; }
			}
			public int TargetGridArea
			{
				get { return tga; }
				set { tga = value; }
			}
		}
	
		/// <summary>
		/// Null until assigned.
		/// </summary>
		public Param result;
		
		protected LeaderSkillModelAbstract()
		{
		}
		
		/// <summary>
		/// Builds a new 34-entry table on every call, one entry for each Param field, in
		/// declaration order.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("name", "n");
			dictionary.Add("description", "d");
			dictionary.Add("onRate", "or");
			dictionary.Add("playerTeamId", "pti");
			dictionary.Add("enemyTeamId", "eti");
			dictionary.Add("plAffiliation", "pa");
			dictionary.Add("pointDifference", "pd");
			dictionary.Add("timeZone", "tz");
			dictionary.Add("formCenter", "fc");
			dictionary.Add("setPlay", "sp");
			dictionary.Add("gameScene", "gs");
			dictionary.Add("playerSupervisionOrderId", "psoi");
			dictionary.Add("enemySupervisionOrderId", "esoi");
			dictionary.Add("ballPossession", "bp");
			dictionary.Add("ballHigh", "bh");
			dictionary.Add("ballDistOrMore", "bdom");
			dictionary.Add("ballDistLessThan", "bdlt");
			dictionary.Add("ballGridArea", "bga");
			dictionary.Add("positionSetting", "ps");
			dictionary.Add("staminaPercentOrMore", "spom");
			dictionary.Add("staminaPercentLessThan", "splt");
			dictionary.Add("staminaOrMore", "som");
			dictionary.Add("staminaLessThan", "slt");
			dictionary.Add("tensionOrMore", "tom");
			dictionary.Add("tensionLessThan", "tlt");
			dictionary.Add("playerGridArea", "pga");
			dictionary.Add("playingTime", "pt");
			dictionary.Add("targetType", "tt");
			dictionary.Add("targetFrendly", "tf");
			dictionary.Add("targetDistOrMore", "tdom");
			dictionary.Add("targetDistLessThan", "tdlt");
			dictionary.Add("targetAction", "ta");
			dictionary.Add("targetGridArea", "tga");
			return dictionary;
		}
	}
}
