/*
 * Model whose result holds one Param. Its fields use the short JSON keys because JSONSerializer
 * binds public fields, and each field has a full-name property. The STATUS enum gives OK as 0 and
 * NG as 1.
 */
using System;

namespace Soccer.Common {
  /// <summary>
  /// ユーザーのタップアイテム(宝箱など)
  /// </summary>
  public abstract class UserTapItemObjectModelAbstract : BaseModel {
    public enum STATUS {
      OK = 0,
      NG = 1,
    }

    [Serializable]
    public class Param : BaseParam {
      public long i; // Id
      public int tioi; // TapItemObjectId
      public int s; // Status
      public string p; // Position ("x,y,z")
      public string r; // Reward

      public long Id { get { return i; } set { i = value; } }
      public int TapItemObjectId { get { return tioi; } set { tioi = value; } }
      public int Status { get { return s; } set { s = value; } }
      public string Position { get { return p; } set { p = value; } }
      public string Reward { get { return r; } set { r = value; } }
    }

    public Param result;
  }
}
