/*
 * Holds one action-skill row as an id plus two parallel slots, 0 and 1. Each slot carries four int
 * values in short fields such as n0 and ct0, and the model maps the column names onto those
 * fields.
 */
namespace Soccer.Common
{
    using System.Collections.Generic;
    using System;




    public abstract class ActionSkillDataModelAbstract : BaseModel
    {
        [Serializable]
        public class Param : BaseParam
        {
            public int i;
            public int n0;
            public int ct0;
            public int v0;
            public int t0;
            public int n1;
            public int ct1;
            public int v1;
            public int t1;

            /// <summary>
            /// Every property reads and writes its short field directly, so setting Name0 changes
            /// n0, which is what gets serialized.
            /// </summary>
            public int Id { get { return i; } set { i = value; } }
            public int Name0 { get { return n0; } set { n0 = value; } }
            public int CalkType0 { get { return ct0; } set { ct0 = value; } }
            public int Val0 { get { return v0; } set { v0 = value; } }
            public int Time0 { get { return t0; } set { t0 = value; } }
            public int Name1 { get { return n1; } set { n1 = value; } }
            public int CalkType1 { get { return ct1; } set { ct1 = value; } }
            public int Val1 { get { return v1; } set { v1 = value; } }
            public int Time1 { get { return t1; } set { t1 = value; } }
        }

        public Param result;

        protected ActionSkillDataModelAbstract()
        {
        }

        /// <summary>
        /// The column suffix _0 or _1 picks the slot; for example, "val_1" maps to v1, which the
        /// Val1 property exposes. A column missing from this table has no entry here.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var listTable = new Dictionary<string, string>();

            listTable.Add("id", "i");
            listTable.Add("name_0", "n0");
            listTable.Add("calk_type_0", "ct0");
            listTable.Add("val_0", "v0");
            listTable.Add("time_0", "t0");
            listTable.Add("name_1", "n1");
            listTable.Add("calk_type_1", "ct1");
            listTable.Add("val_1", "v1");
            listTable.Add("time_1", "t1");

            return listTable;
        }
    }
}
