/*
 * Adds a stored league rank name to the inherited league log param, read through a getter.
 */
namespace Soccer.Common {
  public class UserLeagueLogModel : UserLeagueLogModelAbstract {
    [System.Serializable]
    public class Param : UserLeagueLogModelAbstract.Param {
      public string _leagueRankName;    // 開催時のリーグ名

      public string LeagueRankName { get { return _leagueRankName; } }
    }
  }

}
