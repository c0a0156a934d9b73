using UnityEngine;

namespace Soccer.Common
{
    /// <summary>
    /// リーグデイリーミッション設定モデル
    /// </summary>
    public class LeagueDailyMissionModel : LeagueDailyMissionModelAbstract
    {
    }
}
