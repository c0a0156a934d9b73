/*
 * Extends the league rank condition param with home and away bonus texts, an integer point value
 * and a helper that gathers its sub-mission ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
    /// <summary>
    /// リーグランキング条件設定モデル
    /// </summary>
    public class LeagueRankConditionModel : LeagueRankConditionModelAbstract
    {
        [System.Serializable]
        public new class Param : LeagueRankConditionModelAbstract.Param
        {
            public string _bth;
            public string _bta;
            public int _pv;

            public string BonusTextHome { get { return _bth; } }
            public string BonusTextAway { get { return _bta; } }
            public int PointValueInt { get { return _pv; } }

            /// <summary>
            /// ミッションidを取得する
            /// </summary>
            /// <returns></returns>
            public List<int> GetSubmissionIds(){
                // Builds a new list on each call with SubMissionId1, 2 and 3 in that order and no
                // filtering, so ids 10, 0 and 12 give [10, 0, 12].
                var subIds = new List<int>();
                subIds.Add(SubMissionId1);
                subIds.Add(SubMissionId2);
                subIds.Add(SubMissionId3);
                return subIds;
            }
        }
    }
}
