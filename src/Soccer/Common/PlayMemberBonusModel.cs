/*
 * Extends the inherited bonus Param with a serializable name and cabinet id, each a public field
 * behind a read-write property.
 */
using System;
using UnityEngine;

namespace Soccer.Common
{
    public class PlayMemberBonusModel : PlayMemberBonusModelAbstract
    {
        /// <summary>
        /// The new modifier hides the base Param, so code typed against the abstract model still
        /// gets the base class.
        /// </summary>
        [Serializable]
        public new class Param : PlayMemberBonusModelAbstract.Param
        {
            public String _name;

            public String Name
            {
                get { return _name; }
                set { _name = value; }
            }

            public int _cabId;

            public int CabinetId
            {
                get { return _cabId; }
                set { _cabId = value; }
            }
        }
    }
}
