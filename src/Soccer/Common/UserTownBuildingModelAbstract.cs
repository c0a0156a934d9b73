/*
 * Model for one user town building, read into result. Param's short public fields match the JSON
 * keys that JSONSerializer binds, and each is mirrored by a full-name property. Id and the three
 * time fields are long, and the other numbers are int.
 */
using System;

namespace Soccer.Common {
  /// <summary>
  /// ユーザーの街の建物
  /// </summary>
  public abstract class UserTownBuildingModelAbstract : BaseModel {
    [Serializable]
    public class Param : BaseParam {
      public long i; // Id
      public int ui; // UserId
      public int bi; // BuildingId
      public int l; // Level
      public int s; // Status
      public int px; // PosX
      public int pz; // PosZ
      /// <summary>
      /// The @ prefix lets the C# keyword in serve as a field name, so the JSON key "in" still
      /// binds here.
      /// </summary>
      public int @in; // IsNew
      public long bsa; // BuildStartAt
      public long bea; // BuildEndAt
      public long ra; // RefreshedAt
      public string sn; // StadiumName

      public long Id { get { return i; } set { i = value; } }
      public int UserId { get { return ui; } set { ui = value; } }
      public int BuildingId { get { return bi; } set { bi = value; } }
      public int Level { get { return l; } set { l = value; } }
      public int Status { get { return s; } set { s = value; } }
      public int PosX { get { return px; } set { px = value; } }
      public int PosZ { get { return pz; } set { pz = value; } }
      public int IsNew { get { return @in; } set { @in = value; } }
      public long BuildStartAt { get { return bsa; } set { bsa = value; } }
      public long BuildEndAt { get { return bea; } set { bea = value; } }
      public long RefreshedAt { get { return ra; } set { ra = value; } }
      public string StadiumName { get { return sn; } set { sn = value; } }
    }

    public Param result;
  }
}
