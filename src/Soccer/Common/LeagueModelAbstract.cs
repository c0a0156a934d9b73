/*
 * Holds one league record: the nested serializable Param keeps each column in a short public
 * field, and a long-named property sits over each field. The abstract model keeps one Param in
 * result. GetColumnNameConverterDictionary overrides the BaseModel member and pairs every long
 * column name with the short Param field that stores it. The pairs and the Param fields are kept
 * in step by hand, since nothing here checks one against the other.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Soccer.Common
{
	/// <summary>
	/// League
	/// </summary>
	public abstract class LeagueModelAbstract : BaseModel
	{
		/// <summary>
		/// Holds the one league row; it stays null until assigned, because the empty constructor
		/// sets nothing.
		/// </summary>
		public Param result;

		protected LeagueModelAbstract ()
		{
		}

		/// <summary>
		/// Builds a fresh dictionary on every call, so a caller may change the returned copy
		/// without affecting later calls; Add throws ArgumentException on a repeated key, so every
		/// key must stay unique.
		/// </summary>
		public override Dictionary<String,String> GetColumnNameConverterDictionary ()
		{
			var dict = new Dictionary<String,String> ();
			dict.Add ("id", "i");
			dict.Add ("number", "n");
			// Short names clash here: number already took "n", so name maps to "n0" and the league
			// name lives in n0.
			dict.Add ("name", "n0");
			dict.Add ("description", "d");
			dict.Add ("captionImageId", "cii");
			dict.Add ("leagueRankConditionGroupId", "lrcgi");
			dict.Add ("leagueDailyMissionGroupId", "ldmgi");
			dict.Add ("leaguePointRewardGroupId", "lprgi");
			dict.Add ("leagueRankingRewardGroupId", "lrrgi");
			dict.Add ("leagueHighScoreRankingRewardGroupId", "lhsrrgi");
			dict.Add ("leagueNpcGroupId", "lngi");
			dict.Add ("leagueOwnStatusBonusGroupId", "losbgi");
			// The opponent bonus group gets "losbgi1" because the own-team group already uses
			// "losbgi"; swapping the two values would cross own and opponent bonuses.
			dict.Add ("leagueOpponentStatusBonusGroupId", "losbgi1");
			dict.Add ("leagueExpGroupId", "legi");
			dict.Add ("boostNeedGold", "bng");
			dict.Add ("boostEffectSecond", "bes");
			dict.Add ("boostBonusPercent", "bbp");
			// The five time columns from here on map to long fields in Param, not int.
			dict.Add ("openAt", "oa");
			dict.Add ("closeAt", "ca");
			dict.Add ("beAggregatedAt", "baa");
			dict.Add ("startAggregatedAt", "saa");
			dict.Add ("endAggregatedAt", "eaa");
			dict.Add ("leagueAppVersion", "lav");
			dict.Add ("isActive", "ia");
			return dict;
		}

		/// <summary>
		/// Under Unity's serializer only the public fields of this [Serializable] class are stored;
		/// the properties below hold no data of their own.
		/// </summary>
		[Serializable]
public class Param : BaseParam
{
	// リーグID
	public int i;
	// リーグ順序
	public int n;
	// リーグ名
	public string n0;
	// リーグ説明文
	public string d;
	// キャプション画像ID
	public int cii;
	// リーグランク条件グループID
	public int lrcgi;
	// リーグデイリーミッショングループID
	public int ldmgi;
	// リーグポイント報酬グループID
	public int lprgi;
	// リーグランキング報酬グループID
	public int lrrgi;
	// リーグハイスコアランキング報酬グループID
	public int lhsrrgi;
	// リーグNPCグループID
	public int lngi;
	// リーグ自チームステータスボーナスグループID
	public int losbgi;
	// リーグ相手チームステータスボーナスグループID
	public int losbgi1;
	// リーグ獲得経験値グループID
	public int legi;
	// リーグブーストに必要なゴールド
	public int bng;
	// リーグブースト効果時間
	public int bes;
	// リーグブースト効果%
	public int bbp;
	// リーグ開放日時
	public long oa;
	// リーグ終了(締め切り)日時
	public long ca;
	// リーグ集計対象日時
	public long baa;
	// リーグ集計開始日時
	public long saa;
	// リーグ集計終了日時
	public long eaa;
	// 対応APPバージョン
	public int lav;
	// リーグ状態
	public int ia;
	/// <summary>
	/// Each property reads and writes its field directly with no range or null check, so a value
	/// set here is exactly what the field then holds.
	/// </summary>
	public int Id {
		set { this.i = value; }
		get { return this.i; }
	}
	public int Number {
		set { this.n = value; }
		get { return this.n; }
	}
	public string Name {
		set { this.n0 = value; }
		get { return this.n0; }
	}
	public string Description {
		set { this.d = value; }
		get { return this.d; }
	}
	public int CaptionImageId {
		set { this.cii = value; }
		get { return this.cii; }
	}
	public int LeagueRankConditionGroupId {
		set { this.lrcgi = value; }
		get { return this.lrcgi; }
	}
	public int LeagueDailyMissionGroupId {
		set { this.ldmgi = value; }
		get { return this.ldmgi; }
	}
	public int LeaguePointRewardGroupId {
		set { this.lprgi = value; }
		get { return this.lprgi; }
	}
	public int LeagueRankingRewardGroupId {
		set { this.lrrgi = value; }
		get { return this.lrrgi; }
	}
	public int LeagueHighScoreRankingRewardGroupId {
		set { this.lhsrrgi = value; }
		get { return this.lhsrrgi; }
	}
	public int LeagueNpcGroupId {
		set { this.lngi = value; }
		get { return this.lngi; }
	}
	public int LeagueOwnStatusBonusGroupId {
		set { this.losbgi = value; }
		get { return this.losbgi; }
	}
	public int LeagueOpponentStatusBonusGroupId {
		set { this.losbgi1 = value; }
		get { return this.losbgi1; }
	}
	public int LeagueExpGroupId {
		set { this.legi = value; }
		get { return this.legi; }
	}
	public int BoostNeedGold {
		set { this.bng = value; }
		get { return this.bng; }
	}
	public int BoostEffectSecond {
		set { this.bes = value; }
		get { return this.bes; }
	}
	public int BoostBonusPercent {
		set { this.bbp = value; }
		get { return this.bbp; }
	}
	/// <summary>
	/// OpenAt and the other time properties are long, so values beyond int range fit; the unit is
	/// not fixed by this code.
	/// </summary>
	public long OpenAt {
		set { this.oa = value; }
		get { return this.oa; }
	}
	public long CloseAt {
		set { this.ca = value; }
		get { return this.ca; }
	}
	public long BeAggregatedAt {
		set { this.baa = value; }
		get { return this.baa; }
	}
	public long StartAggregatedAt {
		set { this.saa = value; }
		get { return this.saa; }
	}
	public long EndAggregatedAt {
		set { this.eaa = value; }
		get { return this.eaa; }
	}
	public int LeagueAppVersion {
		set { this.lav = value; }
		get { return this.lav; }
	}
	public int IsActive {
		set { this.ia = value; }
		get { return this.ia; }
	}
}
	}
}
