/*
 * Abstract base for id-and-text records whose fields use the short names i and t, exposed through
 * the Id and text properties. The converter map links the long column names to those short fields.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class DescriptionTextModel : BaseModel
	{
		public DescriptionTextModel.Param result;

		protected DescriptionTextModel()
		{
		}

		/// <summary>
		/// Builds a new map on each call with just these two entries; no base entries are merged
		/// in.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("text", "t");
			return dictionary;
		}

		[Serializable]
		public class Param : BaseParam
		{
			public int i;

			public string t;

			public int Id
			{
				get
				{
					return this.i;
				}
				set
				{
					this.i = value;
				}
			}

			public string text
			{
				get
				{
					return this.t;
				}
				set
				{
					this.t = value;
				}
			}
		}
	}
}
