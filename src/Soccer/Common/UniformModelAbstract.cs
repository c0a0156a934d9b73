/*
 * Describes one uniform row. It holds the team and version it belongs to, a position type, a
 * number and shape, and a directory and texture name. It also describes four places where text is
 * drawn: the name, the back number, the chest number and the leg number. Each place has a start U,
 * start V, end U and end V as floats, an int reverse flag and a color string. As in the other
 * models, values live in short public fields behind readable properties.
 * GetColumnNameConverterDictionary lists all 33 readable column names against those fields.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class UniformModelAbstract : BaseModel
    {
        #region constructor


        protected UniformModelAbstract ()
        {}
        #endregion


        #region property


        /// <summary>
        /// The record for this model; null until something outside this class assigns it.
        /// </summary>
        public Param result;

        /// <summary>
        /// The fields come in groups of six per text place, in this order: four UV floats, a
        /// reverse int and a color string. For the back number, for example, these are nbsu, nbsv,
        /// nbeu, nbev, nr0 and nbc.
        /// </summary>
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
            public int ti;
            /// <summary>
            /// teamId
            /// </summary>
            public int TeamId { get {
                    return ti;
          }set{ti = value;}}
            public int vi;
            /// <summary>
            /// versionId
            /// </summary>
            public int VersionId { get {
                    return vi;
          }set{vi = value;}}
            public int pt;
            /// <summary>
            /// positionType
            /// </summary>
            public int PositionType { get {
                    return pt;
          }set{pt = value;}}
            /// <summary>
            /// No is stored in n; the name fields that follow all begin with "n" as well but have
            /// longer names.
            /// </summary>
            public int n;
            /// <summary>
            /// no
            /// </summary>
            public int No { get {
                    return n;
          }set{n = value;}}
            public int s;
            /// <summary>
            /// shape
            /// </summary>
            public int Shape { get {
                    return s;
          }set{s = value;}}
            /// <summary>
            /// DirectoryName and TextureName are plain strings; nothing here joins them into a path
            /// or checks them.
            /// </summary>
            public string dn;
            /// <summary>
            /// directoryName
            /// </summary>
            public string DirectoryName { get {
                    return dn;
          }set{dn = value;}}
            public string tn;
            /// <summary>
            /// textureName
            /// </summary>
            public string TextureName { get {
                    return tn;
          }set{tn = value;}}
            /// <summary>
            /// The name area runs from (NameStartU, NameStartV) to (NameEndU, NameEndV). Nothing
            /// here requires start to be below end or the values to lie within 0 to 1.
            /// </summary>
            public float nsu;
            /// <summary>
            /// nameStartU
            /// </summary>
            public float NameStartU { get {
                    return nsu;
          }set{nsu = value;}}
            public float nsv;
            /// <summary>
            /// nameStartV
            /// </summary>
            public float NameStartV { get {
                    return nsv;
          }set{nsv = value;}}
            public float neu;
            /// <summary>
            /// nameEndU
            /// </summary>
            public float NameEndU { get {
                    return neu;
          }set{neu = value;}}
            public float nev;
            /// <summary>
            /// nameEndV
            /// </summary>
            public float NameEndV { get {
                    return nev;
          }set{nev = value;}}
            /// <summary>
            /// NameReverse is an int flag, not a bool, like the other three reverse fields.
            /// </summary>
            public int nr;
            /// <summary>
            /// nameReverse
            /// </summary>
            public int NameReverse { get {
                    return nr;
          }set{nr = value;}}
            /// <summary>
            /// Colors are stored as strings; nothing here parses them into a color value.
            /// </summary>
            public string nc;
            /// <summary>
            /// nameColor
            /// </summary>
            public string NameColor { get {
                    return nc;
          }set{nc = value;}}
            /// <summary>
            /// The back number group starts here. Its reverse flag is NumberReverse, not
            /// NumberBackReverse, and its color is NumberBackrColor. These names are used as they
            /// stand in the column table.
            /// </summary>
            public float nbsu;
            /// <summary>
            /// numberBackStartU
            /// </summary>
            public float NumberBackStartU { get {
                    return nbsu;
          }set{nbsu = value;}}
            public float nbsv;
            /// <summary>
            /// numberBackStartV
            /// </summary>
            public float NumberBackStartV { get {
                    return nbsv;
          }set{nbsv = value;}}
            public float nbeu;
            /// <summary>
            /// numberBackEndU
            /// </summary>
            public float NumberBackEndU { get {
                    return nbeu;
          }set{nbeu = value;}}
            public float nbev;
            /// <summary>
            /// numberBackEndV
            /// </summary>
            public float NumberBackEndV { get {
                    return nbev;
          }set{nbev = value;}}
            /// <summary>
            /// The field is nr0 because nr already holds NameReverse; the table maps
            /// "numberReverse" to "nr0".
            /// </summary>
            public int nr0;
            /// <summary>
            /// numberReverse
            /// </summary>
            public int NumberReverse { get {
                    return nr0;
          }set{nr0 = value;}}
            public string nbc;
            /// <summary>
            /// numberBackrColor
            /// </summary>
            public string NumberBackrColor { get {
                    return nbc;
          }set{nbc = value;}}
            /// <summary>
            /// The chest group has the same six-field layout, under the prefix nc: ncsu, ncsv,
            /// nceu, ncev, ncr and ncc.
            /// </summary>
            public float ncsu;
            /// <summary>
            /// numberChestStartU
            /// </summary>
            public float NumberChestStartU { get {
                    return ncsu;
          }set{ncsu = value;}}
            public float ncsv;
            /// <summary>
            /// numberChestStartV
            /// </summary>
            public float NumberChestStartV { get {
                    return ncsv;
          }set{ncsv = value;}}
            public float nceu;
            /// <summary>
            /// numberChestEndU
            /// </summary>
            public float NumberChestEndU { get {
                    return nceu;
          }set{nceu = value;}}
            public float ncev;
            /// <summary>
            /// numberChestEndV
            /// </summary>
            public float NumberChestEndV { get {
                    return ncev;
          }set{ncev = value;}}
            public int ncr;
            /// <summary>
            /// numberChestReverse
            /// </summary>
            public int NumberChestReverse { get {
                    return ncr;
          }set{ncr = value;}}
            public string ncc;
            /// <summary>
            /// numberChestColor
            /// </summary>
            public string NumberChestColor { get {
                    return ncc;
          }set{ncc = value;}}
            /// <summary>
            /// The leg group repeats the layout under the prefix nl: nlsu, nlsv, nleu, nlev, nlr
            /// and nlc.
            /// </summary>
            public float nlsu;
            /// <summary>
            /// numberLegStartU
            /// </summary>
            public float NumberLegStartU { get {
                    return nlsu;
          }set{nlsu = value;}}
            public float nlsv;
            /// <summary>
            /// numberLegStartV
            /// </summary>
            public float NumberLegStartV { get {
                    return nlsv;
          }set{nlsv = value;}}
            public float nleu;
            /// <summary>
            /// numberLegEndU
            /// </summary>
            public float NumberLegEndU { get {
                    return nleu;
          }set{nleu = value;}}
            public float nlev;
            /// <summary>
            /// numberLegEndV
            /// </summary>
            public float NumberLegEndV { get {
                    return nlev;
          }set{nlev = value;}}
            public int nlr;
            /// <summary>
            /// numberLegReverse
            /// </summary>
            public int NumberLegReverse { get {
                    return nlr;
          }set{nlr = value;}}
            public string nlc;
            /// <summary>
            /// numberLegColor
            /// </summary>
            public string NumberLegColor { get {
                    return nlc;
          }set{nlc = value;}}
            /// <summary>
            /// ExcludeCaptainMarkNo is a single raw string; nothing here splits it into numbers or
            /// checks it.
            /// </summary>
            public string ecmn;
            /// <summary>
            /// excludeCaptainMarkNo
            /// </summary>
            public string ExcludeCaptainMarkNo { get {
                    return ecmn;
          }set{ecmn = value;}}

        }
        #endregion

        /// <summary>
        /// Thirty-three pairs, one per field. The mapping must keep the odd spellings exactly:
        /// "numberBackrColor" goes to "nbc" and "numberReverse" to "nr0".
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            // A new dictionary is built on each call; a repeated key would make Add throw
            // ArgumentException.
            var returnDictionary = new Dictionary<string, string>();
returnDictionary.Add("id", "i");
returnDictionary.Add("teamId", "ti");
returnDictionary.Add("versionId", "vi");
returnDictionary.Add("positionType", "pt");
returnDictionary.Add("no", "n");
returnDictionary.Add("shape", "s");
returnDictionary.Add("directoryName", "dn");
returnDictionary.Add("textureName", "tn");
returnDictionary.Add("nameStartU", "nsu");
returnDictionary.Add("nameStartV", "nsv");
returnDictionary.Add("nameEndU", "neu");
returnDictionary.Add("nameEndV", "nev");
returnDictionary.Add("nameReverse", "nr");
returnDictionary.Add("nameColor", "nc");
returnDictionary.Add("numberBackStartU", "nbsu");
returnDictionary.Add("numberBackStartV", "nbsv");
returnDictionary.Add("numberBackEndU", "nbeu");
returnDictionary.Add("numberBackEndV", "nbev");
returnDictionary.Add("numberReverse", "nr0");
returnDictionary.Add("numberBackrColor", "nbc");
returnDictionary.Add("numberChestStartU", "ncsu");
returnDictionary.Add("numberChestStartV", "ncsv");
returnDictionary.Add("numberChestEndU", "nceu");
returnDictionary.Add("numberChestEndV", "ncev");
returnDictionary.Add("numberChestReverse", "ncr");
returnDictionary.Add("numberChestColor", "ncc");
returnDictionary.Add("numberLegStartU", "nlsu");
returnDictionary.Add("numberLegStartV", "nlsv");
returnDictionary.Add("numberLegEndU", "nleu");
returnDictionary.Add("numberLegEndV", "nlev");
returnDictionary.Add("numberLegReverse", "nlr");
returnDictionary.Add("numberLegColor", "nlc");
returnDictionary.Add("excludeCaptainMarkNo", "ecmn");
        
            return returnDictionary;
        }
    }
}
