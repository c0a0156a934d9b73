/*
 * Standalone serializable reward record with no base class: the lowercase public fields carry the
 * serialized data and the properties expose them read-only.
 */
using System;
using UnityEngine;

namespace Soccer.Common
{
    public class QuestRewardInfoModel
    {
        [Serializable]
        public class Param
        {
            public int type;
            public int valueId;
            public int num;
            public string name;
            public string text;

            /// <summary>
            /// The properties have no setters, so values change only by writing the fields
            /// directly.
            /// </summary>
            public int Type { get { return type; } }
            public int ValueId { get { return valueId; } }
            public string Name { get { return name; } }
            public int Num { get { return num; } }
            public string Text { get { return text; } }
        }

        public Param result;
    }
}
