/*
 * Holds one omen effect record: a category, a card rarity and three pairs of effect name and
 * script attach id. They sit in a serializable Param with short-named fields behind long-named
 * properties. The model keeps one Param in result and returns a table that maps each camelCase
 * column name to its short field.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class ActionSkillOmenEffectModelAbstract : BaseModel
    {
        [Serializable]
        public class Param : BaseParam
        {
            public int i; // Id, 
            public int oeci; // OmenEffectCategoryId, 
            public int cr; // CardRarity, 
            /// <summary>
            /// The digit in a field name does not match the index in its property. EffectName0 is
            /// en, EffectName1 is en0 and ScriptAttachId2 is sai3, so check the property before
            /// editing a field.
            /// </summary>
            public string en; // EffectName0, 
            public int sai; // ScriptAttachId0, 
            public string en0; // EffectName1, 
            public int sai1; // ScriptAttachId1, 
            public string en2; // EffectName2, 
            public int sai3; // ScriptAttachId2, 

            public int Id { get { return i; } set { i = value; } }
            public int OmenEffectCategoryId { get { return oeci; } set { oeci = value; } }
            public int CardRarity { get { return cr; } set { cr = value; } }
            public string EffectName0 { get { return en; } set { en = value; } }
            public int ScriptAttachId0 { get { return sai; } set { sai = value; } }
            public string EffectName1 { get { return en0; } set { en0 = value; } }
            public int ScriptAttachId1 { get { return sai1; } set { sai1 = value; } }
            public string EffectName2 { get { return en2; } set { en2 = value; } }
            public int ScriptAttachId2 { get { return sai3; } set { sai3 = value; } }

        }

        /// <summary>
        /// The empty constructor does not set this field, so it is null until other code assigns
        /// it.
        /// </summary>
        public Param result;

        protected ActionSkillOmenEffectModelAbstract():base()
        {
        }

        /// <summary>
        /// A new nine-entry table is returned on each call. "effectName1" maps to en0 and
        /// "scriptAttachId2" maps to sai3, matching the properties, so changing only one side would
        /// send a column to a different field.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("id", "i");
            dictionary.Add("omenEffectCategoryId", "oeci");
            dictionary.Add("cardRarity", "cr");
            dictionary.Add("effectName0", "en");
            dictionary.Add("scriptAttachId0", "sai");
            dictionary.Add("effectName1", "en0");
            dictionary.Add("scriptAttachId1", "sai1");
            dictionary.Add("effectName2", "en2");
            dictionary.Add("scriptAttachId2", "sai3");
            return dictionary;
        }
    }
}
