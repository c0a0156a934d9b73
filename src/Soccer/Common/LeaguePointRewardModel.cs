/*
 * Extends the league point reward param with present details and a selectable card type, hiding
 * the base Param with its own nested class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
    /// <summary>
    /// リーグポイント報酬設定モデル
    /// </summary>
    public class LeaguePointRewardModel : LeaguePointRewardModelAbstract
    {
        [System.Serializable]
        public new class Param : LeaguePointRewardModelAbstract.Param
        {
            public List<PresentDetailModel.Param> pd;
            public int _sct;
            public string _sctTxt;

            public List<PresentDetailModel.Param> PresentDetails { get { return pd; } }
            /// <summary>
            /// A plain cast from _sct, so an int with no matching SelectableCardType member still
            /// produces a value rather than an error.
            /// </summary>
            public SelectableCardType SelectableCardType { get { return (SelectableCardType)_sct; } }
            public string SelectableCardTypeText { get { return _sctTxt; } }
        }

    }
}
