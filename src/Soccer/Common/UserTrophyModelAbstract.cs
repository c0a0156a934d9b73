/*
 * Model for one trophy a user holds, in result; unlike the tap item, building and mission models,
 * its Id is an int, not a long.
 */
using System;

namespace Soccer.Common {
  /// <summary>
  /// ユーザーの獲得トロフィー
  /// </summary>
  public abstract class UserTrophyModelAbstract : BaseModel {
    [Serializable]
    public class Param : BaseParam {
      public int i; // Id
      public int ui; // UserId
      public int ti; // TrophyId

      public int Id { get { return i; } set { i = value; } }
      public int UserId { get { return ui; } set { ui = value; } }
      public int TrophyId { get { return ti; } set { ti = value; } }
    }

    public Param result;
  }
}
