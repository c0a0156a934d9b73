/*
 * Holds one news entry: a title, a body, platform flags, a permalink, a delete flag with its time,
 * and a publish time. result holds one Param, and the dictionary maps the nine long column names
 * onto its short fields.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Soccer.Common
{
	/// <summary>
	/// お知らせ
	/// </summary>
	public abstract class NewsModelAbstract : BaseModel
	{
		public Param result;

		protected NewsModelAbstract ()
		{
		}

		public override Dictionary<String,String> GetColumnNameConverterDictionary ()
		{
			var dict = new Dictionary<String,String> ();
			dict.Add ("id", "i");
			dict.Add ("title", "t");
			// title already took "t", so text maps to "t0" and the body lives in t0.
			dict.Add ("text", "t0");
			dict.Add ("androidFlag", "af");
			// iosFlag maps to "if1"; a field named if would clash with the C# keyword.
			dict.Add ("iosFlag", "if1");
			dict.Add ("permalink", "p");
			dict.Add ("deleted", "d");
			dict.Add ("deletedAt", "da");
			dict.Add ("validatedAt", "va");
			return dict;
		}

		[Serializable]
public class Param : BaseParam
{
	// ID
	public int i;
	// タイトル
	public string t;
	// 本文
	public string t0;
	// ANDROIDフラグ
	public int af;
	// IOSフラグ
	public int if1;
	// Permalink
	public string p;
	// 削除フラグ
	public int d;
	// 削除日時
	public long da;
	// 公開日時
	public long va;
	public int Id {
		set { this.i = value; }
		get { return this.i; }
	}
	public string Title {
		set { this.t = value; }
		get { return this.t; }
	}
	public string Text {
		set { this.t0 = value; }
		get { return this.t0; }
	}
	public int AndroidFlag {
		set { this.af = value; }
		get { return this.af; }
	}
	public int IosFlag {
		set { this.if1 = value; }
		get { return this.if1; }
	}
	public string Permalink {
		set { this.p = value; }
		get { return this.p; }
	}
	/// <summary>
	/// Deleted and DeletedAt are separate fields, so nothing here keeps the flag and its time
	/// consistent.
	/// </summary>
	public int Deleted {
		set { this.d = value; }
		get { return this.d; }
	}
	public long DeletedAt {
		set { this.da = value; }
		get { return this.da; }
	}
	public long ValidatedAt {
		set { this.va = value; }
		get { return this.va; }
	}
}
	}
}
