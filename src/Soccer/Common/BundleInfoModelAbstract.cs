/*
 * Holds one bundle info record in a serializable Param with short-named fields wrapped by
 * properties. The record has an id, type, OS type, client version, path, version and unload scene.
 * It also returns a table that maps each camelCase column name to its field.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class BundleInfoModelAbstract : BaseModel
    {
        [Serializable]
        public class Param : BaseParam
        {
            public int i; // Id, 
            public int t; // Type, 
            public int ot; // OsType, 
            /// <summary>
            /// cv and v are two separate int versions, and nothing here compares them.
            /// </summary>
            public int cv; // ClientVersion, 
            public string p; // Path, 
            public int v; // Version, 
            public int us; // UnloadScene, 

            public int Id { get { return i; } set { i = value; } }
            public int Type { get { return t; } set { t = value; } }
            public int OsType { get { return ot; } set { ot = value; } }
            public int ClientVersion { get { return cv; } set { cv = value; } }
            public string Path { get { return p; } set { p = value; } }
            public int Version { get { return v; } set { v = value; } }
            public int UnloadScene { get { return us; } set { us = value; } }

        }

        public Param result;

        protected BundleInfoModelAbstract():base()
        {
        }

        /// <summary>
        /// A new seven-entry table is returned per call. "version" maps to v, while "clientVersion"
        /// maps to cv.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("id", "i");
            dictionary.Add("type", "t");
            dictionary.Add("osType", "ot");
            dictionary.Add("clientVersion", "cv");
            dictionary.Add("path", "p");
            dictionary.Add("version", "v");
            dictionary.Add("unloadScene", "us");
            return dictionary;
        }
    }
}
