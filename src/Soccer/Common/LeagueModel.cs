using UnityEngine;


namespace Soccer.Common
{
    /// <summary>
    /// リーグデータ
    /// </summary>
    public class LeagueModel : LeagueModelAbstract
    {
    }
}
