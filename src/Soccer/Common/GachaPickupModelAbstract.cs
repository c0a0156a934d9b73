/*
 * Holds one gacha pickup row in Param: a cabinet, a card, a priority and a pickup start and end.
 * The dictionary maps each column name to its short field. Properties wrap those fields one to
 * one.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class GachaPickupModelAbstract : BaseModel
    {
		[Serializable]
		public class Param : BaseParam
		{
            public int i;
            public int Id{ get{ return i; } set{ i = value; } }
            public int ci;
            public int CabinetId{ get{ return ci; } set{ ci = value; } }
            public int ci0;
            /// <summary>
            /// cabinetId already holds the initials ci, so cardId gets the suffixed field ci0.
            /// Reading ci yields the cabinet, not the card.
            /// </summary>
            public int CardId{ get{ return ci0; } set{ ci0 = value; } }
            public int p;
            public int Priority{ get{ return p; } set{ p = value; } }
            public long pusa;
            public long PickUpStartAt{ get{ return pusa; } set{ pusa = value; } }
            public long puea;
            public long PickUpEndAt{ get{ return puea; } set{ puea = value; } }
        }
		public Param result;       

        protected GachaPickupModelAbstract(){}

		/// <summary>
		/// Builds a fresh six-entry dictionary per call. Keys are column names and values are field
		/// names.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary(){
			var dictionary = new Dictionary<string, string>();
            dictionary.Add("id", "i");
            dictionary.Add("cabinetId", "ci");
            dictionary.Add("cardId", "ci0");
            dictionary.Add("priority", "p");
            dictionary.Add("pickUpStartAt", "pusa");
            dictionary.Add("pickUpEndAt", "puea");
			return dictionary;
		}

	}
}
