/*
 * Extends the league ranking reward param with present details, a selectable card type and a rank
 * range from RankBegin to RankEnd.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
    /// <summary>
    /// リーグランキング報酬設定モデル
    /// </summary>
    public class LeagueRankingRewardModel : LeagueRankingRewardModelAbstract
    {
        [System.Serializable]
        public new class Param : LeagueRankingRewardModelAbstract.Param
        {
            public List<PresentDetailModel.Param> pd;
            public int _sct;
            public string _sctTxt;
            public int _rankBegin;
            public int _rankEnd;

            public List<PresentDetailModel.Param> PresentDetails { get { return pd; } }
            /// <summary>
            /// Cast from _sct without validation, so unknown numbers pass through as unnamed enum
            /// values.
            /// </summary>
            public SelectableCardType SelectableCardType { get { return (SelectableCardType)_sct; } }
            public string SelectableCardTypeText { get { return _sctTxt; } }
            /// <summary>
            /// Only exposes the stored bounds, and no check keeps RankBegin at or below RankEnd.
            /// </summary>
            public int RankBegin { get { return _rankBegin; } }
            public int RankEnd { get { return _rankEnd; } }
        }

    }
}
