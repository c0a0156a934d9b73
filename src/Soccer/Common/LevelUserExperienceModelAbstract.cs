/*
 * Holds one user level row, linking a level number to the experience it needs, with three long
 * column names mapped to the short fields of the Param held in result.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Soccer.Common
{
	/// <summary>
	/// ユーザ経験値
	/// </summary>
	public abstract class LevelUserExperienceModelAbstract : BaseModel
	{
		public Param result;

		protected LevelUserExperienceModelAbstract ()
		{
		}

		public override Dictionary<String,String> GetColumnNameConverterDictionary ()
		{
			var dict = new Dictionary<String,String> ();
			dict.Add ("id", "i");
			dict.Add ("level", "l");
			dict.Add ("exp", "e");
			return dict;
		}

		[Serializable]
public class Param : BaseParam
{
	// ユーザレベルID
	public int i;
	// ユーザレベル
	public int l;
	// 必要経験値
	public int e;
	public int Id {
		set { this.i = value; }
		get { return this.i; }
	}
	public int Level {
		set { this.l = value; }
		get { return this.l; }
	}
	/// <summary>
	/// Exp is an int, so a required amount above int.MaxValue cannot be stored.
	/// </summary>
	public int Exp {
		set { this.e = value; }
		get { return this.e; }
	}
}
	}
}
