/*
 * Describes one purchasable gold item by product id, gold amount, price and message, plus an
 * optional caption whose head and body are exposed through read-only properties.
 */
using UnityEngine;

namespace Soccer.Common
{
    /// <summary>
    /// 金ゲットアイテムデータ
    /// </summary>
    public class GoldItemModel : BaseModel
    {
        [System.Serializable]
        public class Param : BaseParam
        {
            public int id;
            public string productId;
            public int goldCount;
            public int price;
            public string message;
            public bool isc;
            public string chd;
            public string cbd;

            /// <summary>
            /// These are read-only views over isc, chd and cbd, while the raw fields stay public
            /// for deserialization.
            /// </summary>
            public bool IsShowCaption { get { return isc; } }
            public string CaptionHead { get { return chd; } }
            public string CaptionBody { get { return cbd; } }
            public string Message { get { return message; } }
        }

        public Param result;
    }
}
