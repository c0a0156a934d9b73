/*
 * Turns three inherited sub-mission clear counts into booleans; any count above zero counts as
 * cleared.
 */
namespace Soccer.Common {
  public class UserQuestStageModel : UserQuestStageModelAbstract {
    [System.Serializable]
    public class Param : UserQuestStageModelAbstract.Param {
      public bool IsClearSubMission1 { get { return ClearSubMission1Count > 0; } }
      public bool IsClearSubMission2 { get { return ClearSubMission2Count > 0; } }
      public bool IsClearSubMission3 { get { return ClearSubMission3Count > 0; } }
    }
  }
}
