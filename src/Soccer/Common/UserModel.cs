/*
 * Extends the user param with follow limits, level experience, a send-error flag and nested ext,
 * consume, tutorial and trophy params. Name, UserName and AppealComment hide the base properties:
 * their getters HTML-decode the base value, while their setters store raw text in n, un and ac. A
 * static table maps question ids 1 to 4 to prompt text.
 */
using System.Collections.Generic;

namespace Soccer.Common {
  public class UserModel : UserModelAbstract {
    public const int MASTER_USER_ID = 0;

    public Param result;

    /// <summary>
    /// Static and shared by every instance; lookups need keys 1 to 4, and other keys throw
    /// KeyNotFoundException through the indexer.
    /// </summary>
    public static Dictionary<int, string> SecretQuestionArray = new Dictionary<int, string>() {
      { 1, "母の旧姓" },
      { 2, "子供の頃の親友の名前は？" },
      { 3, "小学校の先生の名前は？" },
      { 4, "自動車のナンバーは？" },
    };

    [System.Serializable]
    public class Param : UserModelAbstract.Param {
      public int MaxFollowNum { get { return mfwc; } }
      public int MaxFollowerNum { get { return mfrc; } }
      public int NowLevelExp { get { return lexp0; } }
      public int NextLevelExp { get { return lexp1; } }
      public bool IsSendError { get { return ise; } }

      public int mfwc; // MaxFollowNum
      public int mfrc; // MaxFollowerNum
      public int lexp0; // NowLevelExp
      public int lexp1; // NextLevelExp
      public bool ise; // IsSendError

      public UserExtModel.Param ext;
      public List<UserConsumeItemUseModelAbstract.Param> consume;
      public UserTutorialModel.Param tutorial;
      public TrophyModelAbstract.Param trophy;

      /// <summary>
      /// The setter stores the value as given, but the getter decodes it, so reading back may
      /// differ from what was set if it holds HTML entities.
      /// </summary>
      public string Name {
        get { return base.Name.DecodeHtmlSpecialChars(); }
        set { this.n = value; }
      }

      public string UserName {
        get { return base.UserName.DecodeHtmlSpecialChars(); }
        set { this.un = value; }
      }

      public string AppealComment {
        get { return base.AppealComment.DecodeHtmlSpecialChars(); }
        set { this.ac = value; }
      }

      // FMatch履歴用
      public int fmachedNum;

      public int townMissionCompleteCount;
    }
  }
}
