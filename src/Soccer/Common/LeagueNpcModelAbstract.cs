/*
 * Holds one league NPC row: a serializable Param keeps each column in a short public field, result
 * holds one Param, and GetColumnNameConverterDictionary maps each long column name to its field
 * name. Rewards, point caption and stadium name arrive as plain strings, and this code does not
 * parse them.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Soccer.Common
{
	/// <summary>
	/// リーグNPC
	/// </summary>
	public abstract class LeagueNpcModelAbstract : BaseModel
	{
		/// <summary>
		/// Left null by the empty constructor until a Param is assigned.
		/// </summary>
		public Param result;

		protected LeagueNpcModelAbstract ()
		{
		}

		/// <summary>
		/// Creates a new dictionary on each call; a duplicated key would make Add throw, so keys
		/// must stay unique.
		/// </summary>
		public override Dictionary<String,String> GetColumnNameConverterDictionary ()
		{
			var dict = new Dictionary<String,String> ();
			dict.Add ("id", "i");
			dict.Add ("groupId", "gi");
			// name takes "n" while userName uses "un", so the two strings land in separate fields.
			dict.Add ("name", "n");
			dict.Add ("userName", "un");
			dict.Add ("appealComment", "ac");
			dict.Add ("questEnemyDeckId", "qedi");
			dict.Add ("rewards", "r");
			dict.Add ("pointCaption", "pc");
			dict.Add ("point", "p");
			dict.Add ("needWinning", "nw");
			dict.Add ("effectPercent", "ep");
			dict.Add ("stadiumId", "si");
			dict.Add ("stadiumLevel", "sl");
			dict.Add ("stadiumModelId", "smi");
			dict.Add ("goalType", "gt");
			dict.Add ("bgLong", "bl");
			dict.Add ("stadiumName", "sn");
			dict.Add ("changePlayerId", "cpi");
			return dict;
		}

		/// <summary>
		/// Unity serializes only the public fields here; the properties simply forward to them.
		/// </summary>
		[Serializable]
public class Param : BaseParam
{
	// リーグNPCID
	public int i;
	// リーグNPCグループID
	public int gi;
	// NPC名
	public string n;
	// NPCユーザー名
	public string un;
	// アピールコメント
	public string ac;
	// クエスト敵陣ID
	public int qedi;
	// 報酬
	public string r;
	// ポイント表記
	public string pc;
	// ポイント
	public int p;
	// 基準勝利数
	public int nw;
	// ブースト効果%
	public int ep;
	// スタジアムID
	public int si;
	// スタジアムレベル
	public int sl;
	// スタジアムモデルID
	public int smi;
	// 決着後のゴールタイプ
	public int gt;
	// BG長さ
	public int bl;
	// スタジアム名
	public string sn;
	// 交代選手ID
	public int cpi;
	public int Id {
		set { this.i = value; }
		get { return this.i; }
	}
	public int GroupId {
		set { this.gi = value; }
		get { return this.gi; }
	}
	public string Name {
		set { this.n = value; }
		get { return this.n; }
	}
	public string UserName {
		set { this.un = value; }
		get { return this.un; }
	}
	public string AppealComment {
		set { this.ac = value; }
		get { return this.ac; }
	}
	public int QuestEnemyDeckId {
		set { this.qedi = value; }
		get { return this.qedi; }
	}
	/// <summary>
	/// Rewards is stored as a raw string and returned unchanged; this setter does no parsing or
	/// validation.
	/// </summary>
	public string Rewards {
		set { this.r = value; }
		get { return this.r; }
	}
	public string PointCaption {
		set { this.pc = value; }
		get { return this.pc; }
	}
	public int Point {
		set { this.p = value; }
		get { return this.p; }
	}
	public int NeedWinning {
		set { this.nw = value; }
		get { return this.nw; }
	}
	public int EffectPercent {
		set { this.ep = value; }
		get { return this.ep; }
	}
	public int StadiumId {
		set { this.si = value; }
		get { return this.si; }
	}
	public int StadiumLevel {
		set { this.sl = value; }
		get { return this.sl; }
	}
	public int StadiumModelId {
		set { this.smi = value; }
		get { return this.smi; }
	}
	public int GoalType {
		set { this.gt = value; }
		get { return this.gt; }
	}
	public int BgLong {
		set { this.bl = value; }
		get { return this.bl; }
	}
	public string StadiumName {
		set { this.sn = value; }
		get { return this.sn; }
	}
	public int ChangePlayerId {
		set { this.cpi = value; }
		get { return this.cpi; }
	}
}
	}
}
