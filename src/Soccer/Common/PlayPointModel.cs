/*
 * Defines a play point param with a point value, and PlayPointsModel, which holds many of them
 * keyed by int and loads them from a fixed resource path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
    /// <summary>
    /// AS プレイポイントデータ
    /// </summary>
    public class PlayPointModel : PlayPointModelAbstract
    {
        [Serializable]
        public new class Param : PlayPointModelAbstract.Param
        {
            public int _p;

			public int Point { get { return this._p; } set { this._p = value; } }
        }

        public Param result;
    }

    /// <summary>
    /// AS プレイポイント複数形データ
    /// </summary>
    [Serializable]
    public class PlayPointsModel : PlayPointModel
    {
        [SerializeField]
        public Dictionary<int, Param> PlayPoint;

        public override string GetResourcePath(int id = 0)
        {
			// Ignores id, so every call returns the same path.
			return "json/PlayPoint";
        }
    }
}
