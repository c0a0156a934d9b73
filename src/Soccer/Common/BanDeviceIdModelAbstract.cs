/*
 * Holds a single device id string in a serializable Param, keeps one such Param in result, and
 * maps the "deviceId" column to the di field.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class BanDeviceIdModelAbstract : BaseModel
    {
        [Serializable]
        public class Param : BaseParam
        {
            public string di; // DeviceId, 

            public string DeviceId { get { return di; } set { di = value; } }

        }

        public Param result;

        protected BanDeviceIdModelAbstract():base()
        {
        }

        /// <summary>
        /// The table has only one entry, so no other column name finds a field here.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("deviceId", "di");
            return dictionary;
        }
    }
}
