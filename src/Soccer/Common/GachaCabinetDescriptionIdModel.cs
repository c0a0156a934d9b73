/*
 * Abstract base for records pairing an id with a text id, stored in the short fields i and ti and
 * exposed through Id and textId. The converter map links the id and textId column names to those
 * short fields.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class GachaCabinetDescriptionIdModel : BaseModel
	{
		public GachaCabinetDescriptionIdModel.Param result;

		protected GachaCabinetDescriptionIdModel()
		{
		}

		/// <summary>
		/// A fresh map is built on each call with only these two entries; base entries are not
		/// merged in.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("textId", "ti");
			return dictionary;
		}

		[Serializable]
		public class Param : BaseParam
		{
			public int i;

			public int ti;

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

			public int textId
			{
				get
				{
					return this.ti;
				}
				set
				{
					this.ti = value;
				}
			}
		}
	}
}
