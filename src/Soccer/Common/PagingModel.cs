/*
 * Holds paging state for a list response, namely the current page, maximum page and count, each
 * with a read-write property over its short field.
 */
using UnityEngine;

namespace Soccer.Common
{
    public class PagingModel : BaseModel
    {
        [System.Serializable]
        public class Param : BaseParam
        {
            public int p;
            public int mp;
            public int c;

            public int Page { get { return this.p; } set { this.p = value; } }
            public int MaxPage { get { return this.mp; } set { this.mp = value; } }
            public int Count { get { return this.c; } set { this.c = value; } }
        }

        public Param result;
    }
}
