/*
 * Describes a group of limited-time items by an id, a group name and the list of LimitItemModel
 * params it contains, each with read-write wrappers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
    /// <summary>
    /// 期間限定カードのグループ アイテムモデル
    /// </summary>
    public class LimitItemGroupModel : BaseModel
    {
        /// <summary>
        /// Declared new, so it hides any Param inherited from BaseModel, and code that names
        /// BaseModel.Param gets the other type.
        /// </summary>
        [System.Serializable]
        public new class Param : BaseParam
        {
            /// <summary> id </summary>
            public int i;
            /// <summary> 大会名 </summary>
            public string gn;
            /// <summary> 期間限定カードItem </summary>
            public List<LimitItemModel.Param> il;

            public int Id { get { return this.i; } set { this.i = value; } }
            public string GroupName { get { return this.gn; } set { this.gn = value; } }
            public List<LimitItemModel.Param> LimitItems { get { return this.il; } set { this.il = value; } }
        }
    }
}
