/*
 * Holds one maintenance row per OS type, with a flag and display text; the dictionary maps just
 * three columns, because this Param has no id field.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Soccer.Common
{
	/// <summary>
	/// メンテナンス
	/// </summary>
	public abstract class MaintenanceModelAbstract : BaseModel
	{
		public Param result;

		protected MaintenanceModelAbstract ()
		{
		}

		public override Dictionary<String,String> GetColumnNameConverterDictionary ()
		{
			var dict = new Dictionary<String,String> ();
			dict.Add ("osType", "ot");
			dict.Add ("flag", "f");
			dict.Add ("text", "t");
			return dict;
		}

		[Serializable]
public class Param : BaseParam
{
	// OSタイプ 0:iphone,1:ipad,11:Android
	public int ot;
	// メンテナンスフラグ 0:フラグ無し 1:フラグ立て手動 2:メンテナンス中(バリデート=>メンテナンス) 3:通常状態(バリデート=>通常)
	public int f;
	// 表示テキスト
	public string t;
	public int OsType {
		set { this.ot = value; }
		get { return this.ot; }
	}
	/// <summary>
	/// Flag is a plain int, so the setter accepts values outside the codes listed on the field,
	/// such as 4, without complaint.
	/// </summary>
	public int Flag {
		set { this.f = value; }
		get { return this.f; }
	}
	public string Text {
		set { this.t = value; }
		get { return this.t; }
	}
}
	}
}
