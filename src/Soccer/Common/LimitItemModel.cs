/*
 * Describes one limited-time item by id, name, description, end time and count, with read-write
 * properties over the short serialized fields.
 */
using System;
using UnityEngine;

namespace Soccer.Common
{
    /// <summary>
    /// 期間限定カードItem
    /// </summary>
    public class LimitItemModel : BaseModel
    {
        [System.Serializable]
        public new class Param : BaseParam
        {
            /// <summary>id</summary>
            public int i;
            /// <summary>名前</summary>
            public string n;
            /// <summary>説明</summary>
            public string d;
            /// <summary>終了時間</summary>
            public long lt;
            /// <summary> 個数 </summary>
            public int a;

            public int Id { get { return this.i; } set { this.i = value; } }
            public string Name { get { return this.n; } set { this.n = value; } }
            public string Description { get { return this.d; } set { this.d = value; } }
            /// <summary>
            /// Stored and returned as the raw long with no time conversion in the property, so
            /// callers must know its unit.
            /// </summary>
            public long LimitTime { get { return this.lt; } set { this.lt = value; } }

            public int Amount { get { return this.a; } set { this.a = value; } }
        }
    }
}
