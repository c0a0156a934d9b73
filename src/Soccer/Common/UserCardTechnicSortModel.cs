/*
 * Wraps a single user card id from the API, stored in uci and exposed through UserCardId.
 */
namespace Soccer.Common
{
    public class UserCardTechnicSortModel : BaseModel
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
            public int uci;

            public int UserCardId { get { return uci; } set { uci = value; } }
        }


    }
}
