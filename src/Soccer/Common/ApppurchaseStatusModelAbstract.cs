/*
 * Holds one record of purchase status columns in a serializable Param. The columns are ids,
 * receipt text, order and transaction ids, amounts, date strings and a deposit value, each a
 * short-named public field wrapped by a long-named property. The model keeps one Param in result
 * and overrides GetColumnNameConverterDictionary to map each camelCase column name to the field
 * that stores it. Values pass through unchanged, and nothing here parses the receipt or date
 * strings or checks the amounts.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class ApppurchaseStatusModelAbstract : BaseModel
    {
        [Serializable]
        public class Param : BaseParam
        {
            public int i; // Id, 
            public int ui; // UserId, 
            public string oi; // OrderId, 
            public string r; // Receipt, 
            public string rd; // ReceiptData, 
            /// <summary>
            /// g and y are plain ints with no range check, so a negative amount is stored exactly
            /// as given.
            /// </summary>
            public int g; // Gold, 
            public int y; // Yen, 
            public string s; // State, 
            public string mt; // MainToken, 
            /// <summary>
            /// pd and opd keep their dates as strings, while da further down is a long. This class
            /// never converts one form into the other.
            /// </summary>
            public string pd; // PurchaseDate, 
            public string opd; // OriginalPurchaseDate, 
            public string b; // Bvrs, 
            public string ii; // ItemId, 
            public string pi; // ProductId, 
            public string ti; // TransactionId, 
            public string oti; // OriginalTransactionId, 
            /// <summary>
            /// sc keeps the status code as a string, so "0" and "00" stay two different values
            /// here.
            /// </summary>
            public string sc; // StatusCode, 
            public string ct; // CarrierType, 
            public string ua; // UserAgent, 
            public long da; // DepositedAt, 

            public int Id { get { return i; } set { i = value; } }
            public int UserId { get { return ui; } set { ui = value; } }
            public string OrderId { get { return oi; } set { oi = value; } }
            public string Receipt { get { return r; } set { r = value; } }
            public string ReceiptData { get { return rd; } set { rd = value; } }
            public int Gold { get { return g; } set { g = value; } }
            public int Yen { get { return y; } set { y = value; } }
            public string State { get { return s; } set { s = value; } }
            public string MainToken { get { return mt; } set { mt = value; } }
            public string PurchaseDate { get { return pd; } set { pd = value; } }
            public string OriginalPurchaseDate { get { return opd; } set { opd = value; } }
            public string Bvrs { get { return b; } set { b = value; } }
            public string ItemId { get { return ii; } set { ii = value; } }
            public string ProductId { get { return pi; } set { pi = value; } }
            public string TransactionId { get { return ti; } set { ti = value; } }
            public string OriginalTransactionId { get { return oti; } set { oti = value; } }
            public string StatusCode { get { return sc; } set { sc = value; } }
            public string CarrierType { get { return ct; } set { ct = value; } }
            public string UserAgent { get { return ua; } set { ua = value; } }
            public long DepositedAt { get { return da; } set { da = value; } }

        }

        /// <summary>
        /// This field is null until other code assigns it, because the constructor leaves it unset.
        /// </summary>
        public Param result;

        protected ApppurchaseStatusModelAbstract():base()
        {
        }

        /// <summary>
        /// A new 20-entry table is returned on each call, with one key for each Param field. Adding
        /// any key twice would make Add throw ArgumentException.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("id", "i");
            dictionary.Add("userId", "ui");
            dictionary.Add("orderId", "oi");
            dictionary.Add("receipt", "r");
            dictionary.Add("receiptData", "rd");
            dictionary.Add("gold", "g");
            dictionary.Add("yen", "y");
            dictionary.Add("state", "s");
            dictionary.Add("mainToken", "mt");
            dictionary.Add("purchaseDate", "pd");
            dictionary.Add("originalPurchaseDate", "opd");
            dictionary.Add("bvrs", "b");
            dictionary.Add("itemId", "ii");
            dictionary.Add("productId", "pi");
            dictionary.Add("transactionId", "ti");
            dictionary.Add("originalTransactionId", "oti");
            dictionary.Add("statusCode", "sc");
            dictionary.Add("carrierType", "ct");
            dictionary.Add("userAgent", "ua");
            dictionary.Add("depositedAt", "da");
            return dictionary;
        }
    }
}
