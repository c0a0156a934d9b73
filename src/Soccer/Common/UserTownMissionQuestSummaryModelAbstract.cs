/*
 * Per-user quest count for town missions, held in result; ui and n are the JSON keys, and UserId
 * and Num are their property names.
 */
using System;

namespace Soccer.Common {
  /// <summary>
  /// 街ミッションのクエスト集計
  /// </summary>
  public abstract class UserTownMissionQuestSummaryModelAbstract : BaseModel {
    [Serializable]
    public class Param : BaseParam {
      public int ui; // UserId
      public int n; // Num

      public int UserId { get { return ui; } set { ui = value; } }
      public int Num { get { return n; } set { n = value; } }
    }

    public Param result;
  }
}
