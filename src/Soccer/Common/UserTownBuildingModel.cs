/*
 * Defines building status codes, where Building, Display and Standby share the values of
 * Construction, Complete and Keep. It also adds a stadium model id field, read and written through
 * StadiumModelId.
 */
namespace Soccer.Common {
  public class UserTownBuildingModel : UserTownBuildingModelAbstract {
    public enum BuildingStatus {
      Construction = 0,
      Complete = 1,
      Keep = 2,
      Combination = 3,

      // 別名（街）
      Building = Construction,  // 建築中
      Display = Complete,       // 設置中
      Standby = Keep,           // 倉庫
    }

    [System.Serializable]
    public class Param : UserTownBuildingModelAbstract.Param {
      public int smi; // StadiumModelId
      public int StadiumModelId { get { return smi; } set { smi = value; } }
    }
  }
}
