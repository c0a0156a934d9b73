/*
 * Describes an app version row for one OS type. Besides the OS type, it holds a force and a
 * recommend string for the app as a whole and for each of five areas: deck, quest, town, league
 * and gacha. The values live in short fields behind readable properties. A thirteen-entry table
 * maps the readable column names to those fields.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class UpdateAppVersionModelAbstract : BaseModel
    {
        #region constructor


        protected UpdateAppVersionModelAbstract ()
        {}
        #endregion


        #region property


        /// <summary>
        /// Holds one record; null until a subclass or caller assigns it.
        /// </summary>
        public Param result;

        /// <summary>
        /// This record has no id field, so the table below has no "id" entry. Among the files here,
        /// it is the only model that lacks one.
        /// </summary>
        [Serializable]
        public class Param : BaseParam
        {

            /// <summary>
            /// OsType is a plain int; nothing here lists or checks its allowed values.
            /// </summary>
            public int ot;
            /// <summary>
            /// osType
            /// </summary>
            public int OsType { get {
                    return ot;
          }set{ot = value;}}
            /// <summary>
            /// Each force and recommend value below is kept as a raw string. Nothing here parses or
            /// compares them, so any ordering between versions is left to the caller.
            /// </summary>
            public string f;
            /// <summary>
            /// force
            /// </summary>
            public string Force { get {
                    return f;
          }set{f = value;}}
            public string r;
            /// <summary>
            /// recommend
            /// </summary>
            public string Recommend { get {
                    return r;
          }set{r = value;}}
            /// <summary>
            /// From here on, the fields come in force and recommend pairs, one pair per area, each
            /// named with the area's first letter followed by f or r.
            /// </summary>
            public string df;
            /// <summary>
            /// deckForce
            /// </summary>
            public string DeckForce { get {
                    return df;
          }set{df = value;}}
            public string dr;
            /// <summary>
            /// deckRecommend
            /// </summary>
            public string DeckRecommend { get {
                    return dr;
          }set{dr = value;}}
            public string qf;
            /// <summary>
            /// questForce
            /// </summary>
            public string QuestForce { get {
                    return qf;
          }set{qf = value;}}
            public string qr;
            /// <summary>
            /// questRecommend
            /// </summary>
            public string QuestRecommend { get {
                    return qr;
          }set{qr = value;}}
            public string tf;
            /// <summary>
            /// townForce
            /// </summary>
            public string TownForce { get {
                    return tf;
          }set{tf = value;}}
            public string tr;
            /// <summary>
            /// townRecommend
            /// </summary>
            public string TownRecommend { get {
                    return tr;
          }set{tr = value;}}
            public string lf;
            /// <summary>
            /// leagueForce
            /// </summary>
            public string LeagueForce { get {
                    return lf;
          }set{lf = value;}}
            public string lr;
            /// <summary>
            /// leagueRecommend
            /// </summary>
            public string LeagueRecommend { get {
                    return lr;
          }set{lr = value;}}
            public string gf;
            /// <summary>
            /// gachaForce
            /// </summary>
            public string GachaForce { get {
                    return gf;
          }set{gf = value;}}
            public string gr;
            /// <summary>
            /// gachaRecommend
            /// </summary>
            public string GachaRecommend { get {
                    return gr;
          }set{gr = value;}}

        }
        #endregion

        /// <summary>
        /// Thirteen pairs, built on each call, starting with "osType" to "ot" instead of an id.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var returnDictionary = new Dictionary<string, string>();
returnDictionary.Add("osType", "ot");
returnDictionary.Add("force", "f");
returnDictionary.Add("recommend", "r");
returnDictionary.Add("deckForce", "df");
returnDictionary.Add("deckRecommend", "dr");
returnDictionary.Add("questForce", "qf");
returnDictionary.Add("questRecommend", "qr");
returnDictionary.Add("townForce", "tf");
returnDictionary.Add("townRecommend", "tr");
returnDictionary.Add("leagueForce", "lf");
returnDictionary.Add("leagueRecommend", "lr");
returnDictionary.Add("gachaForce", "gf");
returnDictionary.Add("gachaRecommend", "gr");
        
            return returnDictionary;
        }
    }
}
