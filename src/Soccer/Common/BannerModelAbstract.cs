/*
 * Holds one banner record in a serializable Param of short-named fields behind long-named
 * properties. The record has a priority, status, location, two platform flags, type, link, show
 * time, image path and start and end values. The model keeps one Param in result and returns a
 * table that maps each camelCase column name to its field.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class BannerModelAbstract : BaseModel
    {
        [Serializable]
        public class Param : BaseParam
        {
            public int i; // Id, 
            /// <summary>
            /// p is the only unsigned field, so it cannot hold a negative priority.
            /// </summary>
            public uint p; // Priority, 
            public int s; // Status, 
            public int l; // Location, 
            public int af; // AndroidFlag, 
            /// <summary>
            /// "if" is a C# keyword and cannot be used as a field name, so IphoneFlag is stored in
            /// if0.
            /// </summary>
            public int if0; // IphoneFlag, 
            public int t; // Type, 
            /// <summary>
            /// l already stores Location, so Link is kept in l1, and the table maps "link" to l1,
            /// not l.
            /// </summary>
            public string l1; // Link, 
            public int st; // ShowTime, 
            public string ip; // ImagePath, 
            /// <summary>
            /// sa and ea are independent longs. This class never compares them or checks them
            /// against the current time.
            /// </summary>
            public long sa; // StartAt, 
            public long ea; // EndAt, 

            public int Id { get { return i; } set { i = value; } }
            public uint Priority { get { return p; } set { p = value; } }
            public int Status { get { return s; } set { s = value; } }
            public int Location { get { return l; } set { l = value; } }
            public int AndroidFlag { get { return af; } set { af = value; } }
            public int IphoneFlag { get { return if0; } set { if0 = value; } }
            public int Type { get { return t; } set { t = value; } }
            public string Link { get { return l1; } set { l1 = value; } }
            public int ShowTime { get { return st; } set { st = value; } }
            public string ImagePath { get { return ip; } set { ip = value; } }
            public long StartAt { get { return sa; } set { sa = value; } }
            public long EndAt { get { return ea; } set { ea = value; } }

        }

        public Param result;

        protected BannerModelAbstract():base()
        {
        }

        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("id", "i");
            dictionary.Add("priority", "p");
            dictionary.Add("status", "s");
            dictionary.Add("location", "l");
            dictionary.Add("androidFlag", "af");
            // The key stays "iphoneFlag" even though the field is if0, because the column name
            // follows the property, not the field.
            dictionary.Add("iphoneFlag", "if0");
            dictionary.Add("type", "t");
            dictionary.Add("link", "l1");
            dictionary.Add("showTime", "st");
            dictionary.Add("imagePath", "ip");
            dictionary.Add("startAt", "sa");
            dictionary.Add("endAt", "ea");
            return dictionary;
        }
    }
}
