/*
 * Model for one user town mission, held in result. Short-named public fields take the JSON keys
 * directly, and properties expose them under full names. Id, EndAt, Value and TargetValue are
 * long, and the others are int.
 */
using System;

namespace Soccer.Common {
  /// <summary>
  /// ユーザーの街ミッション (Status 0: 未受注, 1: 受注中, 2: 達成)
  /// </summary>
  public abstract class UserTownMissionModelAbstract : BaseModel {
    [Serializable]
    public class Param : BaseParam {
      public long i; // Id
      public int ui; // UserId
      public int tmi; // TownMissionId
      public int s; // Status
      public long ea; // EndAt
      public long v; // Value
      public long tv; // TargetValue

      public long Id { get { return i; } set { i = value; } }
      public int UserId { get { return ui; } set { ui = value; } }
      public int TownMissionId { get { return tmi; } set { tmi = value; } }
      public int Status { get { return s; } set { s = value; } }
      public long EndAt { get { return ea; } set { ea = value; } }
      public long Value { get { return v; } set { v = value; } }
      public long TargetValue { get { return tv; } set { tv = value; } }
    }

    public Param result;
  }
}
