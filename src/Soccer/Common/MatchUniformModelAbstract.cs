/*
 * Holds one match uniform setting: a home club and an away club, each with a uniform version and
 * shirt numbers for field players and goalkeeper, plus a referee color type. result holds one
 * Param, and the dictionary maps the ten long column names onto its short fields.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Soccer.Common
{
	/// <summary>
	/// マッチユニフォーム設定
	/// </summary>
	public abstract class MatchUniformModelAbstract : BaseModel
	{
		public Param result;

		protected MatchUniformModelAbstract ()
		{
		}

		public override Dictionary<String,String> GetColumnNameConverterDictionary ()
		{
			var dict = new Dictionary<String,String> ();
			dict.Add ("id", "i");
			dict.Add ("homeTeamId", "hti");
			dict.Add ("homeVersionId", "hvi");
			dict.Add ("awayTeamId", "ati");
			dict.Add ("awayVersionId", "avi");
			// Field-player and goalkeeper numbers get separate columns per side, so four numbers
			// are stored in all: hunfp, hungk, aunfp and aungk.
			dict.Add ("homeUniformNoFP", "hunfp");
			dict.Add ("homeUniformNoGK", "hungk");
			dict.Add ("awayUniformNoFP", "aunfp");
			dict.Add ("awayUniformNoGK", "aungk");
			dict.Add ("refereeColorType", "rct");
			return dict;
		}

		[Serializable]
public class Param : BaseParam
{
	// ユニフォームID
	public int i;
	// 対象クラブ1（ホーム）
	public int hti;
	// 対象ユニフォームバージョン（ホーム）
	public int hvi;
	// 対象クラブ2（アウェイ）
	public int ati;
	// 対象ユニフォームバージョン（アウェイ）
	public int avi;
	// フィールドプレイヤー背番号（ホーム）
	public int hunfp;
	// GK背番号（ホーム）
	public int hungk;
	// フィールドプレイヤー背番号（アウェイ）
	public int aunfp;
	// GK背番号（アウェイ）
	public int aungk;
	// 審判カラー
	public int rct;
	public int Id {
		set { this.i = value; }
		get { return this.i; }
	}
	/// <summary>
	/// Home and away values sit in parallel fields; nothing here stops the same club id from being
	/// set on both sides.
	/// </summary>
	public int HomeTeamId {
		set { this.hti = value; }
		get { return this.hti; }
	}
	public int HomeVersionId {
		set { this.hvi = value; }
		get { return this.hvi; }
	}
	public int AwayTeamId {
		set { this.ati = value; }
		get { return this.ati; }
	}
	public int AwayVersionId {
		set { this.avi = value; }
		get { return this.avi; }
	}
	public int HomeUniformNoFP {
		set { this.hunfp = value; }
		get { return this.hunfp; }
	}
	public int HomeUniformNoGK {
		set { this.hungk = value; }
		get { return this.hungk; }
	}
	public int AwayUniformNoFP {
		set { this.aunfp = value; }
		get { return this.aunfp; }
	}
	public int AwayUniformNoGK {
		set { this.aungk = value; }
		get { return this.aungk; }
	}
	/// <summary>
	/// RefereeColorType is an int code, and which colors it stands for is not defined in this code.
	/// </summary>
	public int RefereeColorType {
		set { this.rct = value; }
		get { return this.rct; }
	}
}
	}
}
