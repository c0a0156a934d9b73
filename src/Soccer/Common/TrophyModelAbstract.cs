/*
 * Describes a trophy row as an id, a name, a description and an image id. They are held in short
 * fields with readable properties. A table pairs the four readable column names with those fields.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class TrophyModelAbstract : BaseModel
    {
        #region constructor


        protected TrophyModelAbstract ()
        {}
        #endregion


        #region property


        /// <summary>
        /// Nothing in this class assigns the record, so it is null until set elsewhere.
        /// </summary>
        public Param result;

        [Serializable]
        public class Param : BaseParam
        {

            public int i;
            /// <summary>
            /// id
            /// </summary>
            public int Id { get {
                    return i;
          }set{i = value;}}
            public string n;
            /// <summary>
            /// name
            /// </summary>
            public string Name { get {
                    return n;
          }set{n = value;}}
            public string d;
            /// <summary>
            /// description
            /// </summary>
            public string Description { get {
                    return d;
          }set{d = value;}}
            /// <summary>
            /// ImageId is stored as ii; this model keeps only the id, not an image path.
            /// </summary>
            public int ii;
            /// <summary>
            /// imageId
            /// </summary>
            public int ImageId { get {
                    return ii;
          }set{ii = value;}}

        }
        #endregion

        /// <summary>
        /// Returns a fresh four-entry dictionary, for example mapping "imageId" to "ii".
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var returnDictionary = new Dictionary<string, string>();
returnDictionary.Add("id", "i");
returnDictionary.Add("name", "n");
returnDictionary.Add("description", "d");
returnDictionary.Add("imageId", "ii");
        
            return returnDictionary;
        }
    }
}
