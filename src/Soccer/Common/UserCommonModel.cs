/*
 * Holds a user's common profile as read from the API. Name, UserName and AppealComment return
 * their stored text after DecodeHtmlSpecialChars on every read, while their setters store the
 * value exactly as given.
 */
namespace Soccer.Common
{
    public class UserCommonModel : BaseModel
    {
        public Param result;
        /// <summary>
        /// Paramは必ず用意します.
        /// ただし中身が空でも動作します.
        /// ここに用意したフィールド名がAPIレスポンスのフィールド名と一致する場合、自動的に変数にコピーされます.
        /// </summary>
        [System.Serializable]
        public class Param : BaseParam
        {
            public int i;
            public string n;
            public string un;
            public int ti;
            public int l;
            public string ac;
            public long luci;
            public int ati;
            public long la;

            public int Id { get { return i; } set { i = value; } }
            /// <summary>
            /// A value written through this setter is decoded again when read back, so text that
            /// contains HTML entities may not read back as it was written.
            /// </summary>
            public string Name { get { return n.DecodeHtmlSpecialChars(); } set { n = value; } }
            public string UserName { get { return un.DecodeHtmlSpecialChars(); } set { un = value; } }
            public int TeamId { get { return ti; } set { ti = value; } }
            public int Level { get { return l; } set { l = value; } }
            public string AppealComment { get { return ac.DecodeHtmlSpecialChars(); } set { ac = value; } }
            public long LeaderUserCardId { get { return luci; } set { luci = value; } }
            public int AppealTrophyId { get { return ati; } set { ati = value; } }
            /// <summary>
            /// LoginAt is a long and is passed through with no conversion.
            /// </summary>
            public long LoginAt { get { return la; } set { la = value; } }
        }
    }
}
