/*
 * Holds one row made of an id and a list of skill ids, stored in the short fields i and sil, and
 * maps column names onto those fields.
 */
namespace Soccer.Common
{
    using System.Collections.Generic;
    using System;




    public abstract class ActionSkillDangleModel : BaseModel
    {
        [Serializable]
        public class Param : BaseParam
        {
            public int i;
            public List<int> sil; // Skill Id List

            public int Id { get { return i; } set { i = value; } }
            public List<int> SkillIdList { get { return sil; } set { sil = value; } }
        }

        public Param result;

        protected ActionSkillDangleModel()
        {
        }

        /// <summary>
        /// The key "SkillIdList" must match the column name exactly, because the default dictionary
        /// comparer is case-sensitive.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var listTable = new Dictionary<string, string>();

            listTable.Add("id", "i");
            listTable.Add("SkillIdList", "sil");

            return listTable;
        }
    }
}
