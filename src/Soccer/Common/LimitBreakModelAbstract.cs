/*
 * Holds one limit break step: within a group, a numbered row lists stat increases and the needed
 * items as a string. result holds one Param, and GetColumnNameConverterDictionary maps the
 * thirteen long column names onto its short fields.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Soccer.Common
{
	/// <summary>
	/// 限界突破
	/// </summary>
	public abstract class LimitBreakModelAbstract : BaseModel
	{
		public Param result;

		protected LimitBreakModelAbstract ()
		{
		}

		public override Dictionary<String,String> GetColumnNameConverterDictionary ()
		{
			var dict = new Dictionary<String,String> ();
			dict.Add ("id", "i");
			dict.Add ("groupId", "gi");
			dict.Add ("no", "n");
			// The suffixes do not follow the stat numbers: Offense2 is uvo0, Defense2 is uvd1,
			// Technique2 is uvt2, and Stamina is uvs3 to stay apart from Speed's uvs, so each pair
			// must be read from this table rather than inferred.
			dict.Add ("upValueOffense1", "uvo");
			dict.Add ("upValueOffense2", "uvo0");
			dict.Add ("upValueDefense1", "uvd");
			dict.Add ("upValueDefense2", "uvd1");
			dict.Add ("upValueTechnique1", "uvt");
			dict.Add ("upValueTechnique2", "uvt2");
			dict.Add ("upValuePower", "uvp");
			dict.Add ("upValueSpeed", "uvs");
			dict.Add ("upValueStamina", "uvs3");
			// needItems maps to the string field ni, so the item list is kept as one unparsed
			// string.
			dict.Add ("needItems", "ni");
			return dict;
		}

		[Serializable]
public class Param : BaseParam
{
	// 限界突破ID
	public int i;
	// 限界突破グループ
	public int gi;
	// 番号
	public int n;
	// 攻撃力上昇1
	public int uvo;
	// 攻撃力上昇2
	public int uvo0;
	// 防御力上昇1
	public int uvd;
	// 防御力上昇2
	public int uvd1;
	// テクニック上昇1
	public int uvt;
	// テクニック上昇2
	public int uvt2;
	// 決定力上昇
	public int uvp;
	// スピード上昇
	public int uvs;
	// スタミナ上昇
	public int uvs3;
	// 必要アイテム
	public string ni;
	public int Id {
		set { this.i = value; }
		get { return this.i; }
	}
	public int GroupId {
		set { this.gi = value; }
		get { return this.gi; }
	}
	public int No {
		set { this.n = value; }
		get { return this.n; }
	}
	public int UpValueOffense1 {
		set { this.uvo = value; }
		get { return this.uvo; }
	}
	public int UpValueOffense2 {
		set { this.uvo0 = value; }
		get { return this.uvo0; }
	}
	public int UpValueDefense1 {
		set { this.uvd = value; }
		get { return this.uvd; }
	}
	public int UpValueDefense2 {
		set { this.uvd1 = value; }
		get { return this.uvd1; }
	}
	public int UpValueTechnique1 {
		set { this.uvt = value; }
		get { return this.uvt; }
	}
	public int UpValueTechnique2 {
		set { this.uvt2 = value; }
		get { return this.uvt2; }
	}
	public int UpValuePower {
		set { this.uvp = value; }
		get { return this.uvp; }
	}
	public int UpValueSpeed {
		set { this.uvs = value; }
		get { return this.uvs; }
	}
	/// <summary>
	/// Stamina wraps uvs3, not uvs, which belongs to UpValueSpeed.
	/// </summary>
	public int UpValueStamina {
		set { this.uvs3 = value; }
		get { return this.uvs3; }
	}
	public string NeedItems {
		set { this.ni = value; }
		get { return this.ni; }
	}
}
	}
}
