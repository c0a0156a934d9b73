using UnityEngine;

namespace Soccer.Common
{
    /// <summary>
    /// リーグ風船データ
    /// </summary>
    public class LeagueBalloonModel : LeagueBalloonModelAbstract
    {

    }
}
