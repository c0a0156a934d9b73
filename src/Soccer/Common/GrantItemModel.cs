/*
 * Represents a granted item whose type arrives as a string label and is mapped to ItemType through
 * the LabeledEnum attributes. Comp orders a pair of Params first by enum value and then, for Money
 * and Gold, by amount, so it fits the Comparison shape that List.Sort accepts.
 */
using UnityEngine;

namespace Soccer.Common
{
    /// <summary>
    ///付与アイテムモデル
    /// </summary>
    public class GrantItemModel :BaseModel
    {

        [System.Serializable]
        public class Param : BaseParam
        {
            //付与タイプ(BaseParamの付与タイプ)
            public string t;
            //数
            public int a;
            //新規かどうか
            public bool iN;
            //獲得済かどうか
            public bool iA;
            //テキスト
            public string txt;
   
            /// <summary>
            /// Converts t on every read through LabeledEnumAttribute.ToEnum, matching the labels
            /// declared on ItemType such as "money" and "gold".
            /// </summary>
            public ItemType Type { get { return LabeledEnumAttribute.ToEnum<ItemType>(t); } }

            public int Amount { get { return a; } }

            public bool IsNew { get { return iN; } }

            public bool IsAcquired { get { return iA; } } 

            public string Text { get { return txt; } }

            public int GetId()
            {
                switch (this.Type)
                {
                    default:
                        return 0;
                }
            }

            public void LoadIcon(System.Action<Texture2D> callback)
            {
                switch (this.Type)
                {
                    case ItemType.Money:
                        break;
                    case ItemType.Gold:
                        break;
                }
            }
        }
        public Param result;

        /// <summary>
        /// item の比較処理．
        /// </summary>
        /// <param name="item1">比較する item</param>
        /// <param name="item2">比較する item</param>
        /// <returns>比較した値</returns>
        public static int Comp(Param item1, Param item2)
        {
            // Different types sort by declaration order: Money is 0 and Gold is 1, so Money
            // against Gold gives -1 and Money comes first.
            if (item1.Type != item2.Type)
            {
                return (int)item1.Type - (int)item2.Type;
            }

            var compResult = 0;
            switch (item1.Type)
            {
                case ItemType.Money:
                case ItemType.Gold:
                    // For the same type the larger amount sorts later: amounts 5 and 3 give 2,
                    // which places the second item first.
                    compResult = item1.Amount - item2.Amount;
                    break;
            }

            if (compResult != 0)
            {
                return compResult;
            }
            return compResult;
        }

        /// <summary>
        /// アイテムタイプ
        /// </summary>
        public enum ItemType
        {
            ///<summary> 通貨 </summary>
            [LabeledEnum("money")]
            Money,

            ///<summary> 金 </summary>
            [LabeledEnum("gold")]
            Gold,
        }
    }
}
