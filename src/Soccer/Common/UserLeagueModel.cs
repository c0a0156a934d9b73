/*
 * Extends the inherited league param with ranking, best-score ranking, rank name, play point id
 * and bonus fields, all exposed read-only. It also turns three inherited sub-mission clear
 * counters into booleans, which GetSubmissionStatus and IsClearSubMission reuse.
 */
using System.Collections.Generic;

namespace Soccer.Common {
  public class UserLeagueModel : UserLeagueModelAbstract {
    [System.Serializable]
    public class Param : UserLeagueModelAbstract.Param {
      public int _ranking;    // スコアランキングの順位
      public int _maxScoreRanking;    // スコアランキングの順位（最高スコア）
      public string _leagueRankName;    // 開催時のリーグ名
      public int _gkPlayPointId;    // 参加時のプレイポイント
      public int _bonus;    // MVPボーナス分のポイント

      /// <summary>
      /// A counter above zero counts as cleared; zero or negative means not cleared.
      /// </summary>
      public bool IsClearSubMission1 { get { return SubMissionClear1 > 0; } }
      public bool IsClearSubMission2 { get { return SubMissionClear2 > 0; } }
      public bool IsClearSubMission3 { get { return SubMissionClear3 > 0; } }
      public int Ranking { get { return _ranking; }}
      public int MaxScoreRanking { get { return _maxScoreRanking; }}
      public string LeagueRankName { get { return _leagueRankName; }}
      public int GiantKillingPlayPointId { get { return _gkPlayPointId; }}
      public int Bonus { get { return _bonus; }}

      /// <summary>
      /// Builds a new three-item list on each call, with sub-missions 1, 2 and 3 at indexes 0, 1
      /// and 2.
      /// </summary>
      public List<bool> GetSubmissionStatus() {
        List<bool> subMissionStatus = new List<bool>();
        subMissionStatus.Add(IsClearSubMission1);
        subMissionStatus.Add(IsClearSubMission2);
        subMissionStatus.Add(IsClearSubMission3);
        return subMissionStatus;
      }

      /// <summary>
      /// Index is 0-based, so 0 asks about sub-mission 1; any index outside 0 to 2 throws
      /// ArgumentOutOfRangeException.
      /// </summary>
      public bool IsClearSubMission(int index) {
        return GetSubmissionStatus()[index];
      }
    }
  }
}
