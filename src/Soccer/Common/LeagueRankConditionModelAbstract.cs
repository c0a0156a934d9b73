/*
 * Holds one league rank condition row: point value, three sub mission ids, match slot counts,
 * period timing, presentation flags, and mission effect ratios with their texts.
 * GetColumnNameConverterDictionary maps each of the 29 long column names to a short Param field,
 * and result holds one Param. The three sub mission ids share a stem, so the dictionary separates
 * them by suffix as smi, smi0 and smi1.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Soccer.Common
{
	/// <summary>
	/// リーグランク条件
	/// </summary>
	public abstract class LeagueRankConditionModelAbstract : BaseModel
	{
		/// <summary>
		/// Null until assigned, as the constructor does nothing.
		/// </summary>
		public Param result;

		protected LeagueRankConditionModelAbstract ()
		{
		}

		/// <summary>
		/// Returns a new dictionary per call; Add throws on a repeated key, so all 29 keys must
		/// stay distinct.
		/// </summary>
		public override Dictionary<String,String> GetColumnNameConverterDictionary ()
		{
			var dict = new Dictionary<String,String> ();
			dict.Add ("id", "i");
			dict.Add ("groupId", "gi");
			dict.Add ("leagueRank", "lr");
			// pointValue maps to pv, the one float field in Param, so a fractional value such as
			// 1.5 is kept rather than cut to 1.
			dict.Add ("pointValue", "pv");
			// The numbering is offset: subMissionId1 goes to smi, subMissionId2 to smi0 and
			// subMissionId3 to smi1, so the digit in a field name is not the sub mission number.
			dict.Add ("subMissionId1", "smi");
			dict.Add ("subMissionId2", "smi0");
			dict.Add ("subMissionId3", "smi1");
			dict.Add ("matchNormalNum", "mnn");
			dict.Add ("matchGkNum", "mgn");
			dict.Add ("matchStatusTotalGk", "mstg");
			dict.Add ("matchStatusTotalTop", "mstt");
			dict.Add ("matchStatusTotalBottom", "mstb");
			dict.Add ("periodType", "pt");
			// realPlaySecond and minute are separate ints; nothing here derives one from the
			// other.
			dict.Add ("realPlaySecond", "rps");
			dict.Add ("minute", "m");
			dict.Add ("additionalMinuteFirst", "amf");
			dict.Add ("additionalMinuteSecond", "ams");
			dict.Add ("gameExplain", "ge");
			dict.Add ("refereeId", "ri");
			dict.Add ("openingDemo", "od");
			dict.Add ("halfTimeDemo", "htd");
			dict.Add ("onReplayFlag", "orf");
			dict.Add ("autoPlayFlag", "apf");
			dict.Add ("listDisplayType", "ldt");
			// The three effect ratios map to ere, erh and era, and the two texts to eth and eta;
			// only home and away have a text column.
			dict.Add ("effectRatioEnemy", "ere");
			dict.Add ("effectRatioHome", "erh");
			dict.Add ("effectRatioAway", "era");
			dict.Add ("effectTextHome", "eth");
			dict.Add ("effectTextAway", "eta");
			return dict;
		}

		[Serializable]
public class Param : BaseParam
{
	// リーグランク条件ID
	public int i;
	// リーグランク条件グループID
	public int gi;
	// リーグランク
	public int lr;
	// ポイント価値（試合回数分加算）
	public float pv;
	// サブミッション1ID
	public int smi;
	// サブミッション2ID
	public int smi0;
	// サブミッション3ID
	public int smi1;
	// 試合数通常枠
	public int mnn;
	// 試合数GK枠
	public int mgn;
	// ステータス合計ボーナスGK枠
	public int mstg;
	// ステータス合計ボーナス上枠
	public int mstt;
	// ステータス合計ボーナス下枠
	public int mstb;
	// 前後半分割タイプ
	public int pt;
	// 実際の経過秒数
	public int rps;
	// ロスタイムを除く経過分数
	public int m;
	// 前半アディショナルタイム分数
	public int amf;
	// 後半アディショナルタイム分数
	public int ams;
	// 試合ルール説明
	public string ge;
	// 主審指定
	public int ri;
	// 開始時デモ演出
	public int od;
	// ハーフタイム演出
	public int htd;
	// リプレイ演出
	public int orf;
	// オートプレー演出
	public int apf;
	// リスト演出
	public int ldt;
	// 相手ミッション達成補正
	public int ere;
	// 自チームミッション達成補正
	public int erh;
	// 相手チームミッション達成補正
	public int era;
	// 自チームミッション達成補正テキスト
	public string eth;
	// 相手ミッション達成補正テキスト
	public string eta;
	public int Id {
		set { this.i = value; }
		get { return this.i; }
	}
	public int GroupId {
		set { this.gi = value; }
		get { return this.gi; }
	}
	public int LeagueRank {
		set { this.lr = value; }
		get { return this.lr; }
	}
	/// <summary>
	/// PointValue is the only float property here; the others are all int or string.
	/// </summary>
	public float PointValue {
		set { this.pv = value; }
		get { return this.pv; }
	}
	public int SubMissionId1 {
		set { this.smi = value; }
		get { return this.smi; }
	}
	public int SubMissionId2 {
		set { this.smi0 = value; }
		get { return this.smi0; }
	}
	public int SubMissionId3 {
		set { this.smi1 = value; }
		get { return this.smi1; }
	}
	public int MatchNormalNum {
		set { this.mnn = value; }
		get { return this.mnn; }
	}
	public int MatchGkNum {
		set { this.mgn = value; }
		get { return this.mgn; }
	}
	public int MatchStatusTotalGk {
		set { this.mstg = value; }
		get { return this.mstg; }
	}
	public int MatchStatusTotalTop {
		set { this.mstt = value; }
		get { return this.mstt; }
	}
	public int MatchStatusTotalBottom {
		set { this.mstb = value; }
		get { return this.mstb; }
	}
	public int PeriodType {
		set { this.pt = value; }
		get { return this.pt; }
	}
	public int RealPlaySecond {
		set { this.rps = value; }
		get { return this.rps; }
	}
	/// <summary>
	/// Minute and the two additional minute values are stored apart, and nothing in this class adds
	/// them together.
	/// </summary>
	public int Minute {
		set { this.m = value; }
		get { return this.m; }
	}
	public int AdditionalMinuteFirst {
		set { this.amf = value; }
		get { return this.amf; }
	}
	public int AdditionalMinuteSecond {
		set { this.ams = value; }
		get { return this.ams; }
	}
	public string GameExplain {
		set { this.ge = value; }
		get { return this.ge; }
	}
	public int RefereeId {
		set { this.ri = value; }
		get { return this.ri; }
	}
	public int OpeningDemo {
		set { this.od = value; }
		get { return this.od; }
	}
	public int HalfTimeDemo {
		set { this.htd = value; }
		get { return this.htd; }
	}
	public int OnReplayFlag {
		set { this.orf = value; }
		get { return this.orf; }
	}
	public int AutoPlayFlag {
		set { this.apf = value; }
		get { return this.apf; }
	}
	public int ListDisplayType {
		set { this.ldt = value; }
		get { return this.ldt; }
	}
	public int EffectRatioEnemy {
		set { this.ere = value; }
		get { return this.ere; }
	}
	public int EffectRatioHome {
		set { this.erh = value; }
		get { return this.erh; }
	}
	public int EffectRatioAway {
		set { this.era = value; }
		get { return this.era; }
	}
	public string EffectTextHome {
		set { this.eth = value; }
		get { return this.eth; }
	}
	public string EffectTextAway {
		set { this.eta = value; }
		get { return this.eta; }
	}
}
	}
}
