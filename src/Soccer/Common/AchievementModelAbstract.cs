/*
 * Describes one achievement row as a serializable Param. Its short public fields carry the data,
 * and its properties give those fields readable names. The model keeps one such row in result and
 * supplies the table that renames long column names to the short fields.
 */
namespace Soccer.Common
{
    using System.Collections.Generic;
    using System;




    public abstract class AchievementModelAbstract : BaseModel
    {
        [Serializable]
        public class Param : BaseParam
        {
            public int i; //ID
            public string n; //名称
            public string d; //説明
            public string k; //キー
            public int p; //条件値
            public string i0; //報酬

            public int Id { get { return i; } set { i = value; } }
            public string Name { get { return n; } set { n = value; } }
            public string Description { get { return d; } set { d = value; } }
            public string Key { get { return k; } set { k = value; } }
            public int Paramater { get { return p; } set { p = value; } }
            public string Items { get { return i0; } set { i0 = value; } }
        }

        public Param result;

        protected AchievementModelAbstract()
        {
        }

        /// <summary>
        /// Builds a new dictionary on each call, keyed by column name, with the matching Param
        /// field name as the value, so "paramater" maps to p. The default comparer matches keys
        /// case-sensitively.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var listTable = new Dictionary<string, string>();

            listTable.Add("id", "i"); //ID
            listTable.Add("name", "n"); //名称
            listTable.Add("description", "d"); //説明
            listTable.Add("key", "k"); //キー
            listTable.Add("paramater", "p"); //条件値
            listTable.Add("items", "i0"); //報酬

            return listTable;
        }

    }

}
