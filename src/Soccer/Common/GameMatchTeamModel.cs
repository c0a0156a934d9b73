/*
 * Holds one team's match data as a serializable result: name, team, match deck, uniform icon path
 * and per-card statuses, with property wrappers over the short raw fields.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Soccer.Common
{
    public class GameMatchTeamModel : BaseModel
    {
        [System.Serializable]
        public class Param : BaseParam
        {
            [SerializeField]
            public string n;
            [SerializeField]
            public TeamModel.Param team;
            [SerializeField]
            public UserDeckMatchModel.Param userDeck;
            [SerializeField]
            public string uniformIconPath;
            /// <summary>
            /// Starts as an empty dictionary rather than null, though the setter can still replace
            /// it.
            /// </summary>
            [SerializeField]
            public Dictionary<long, UserCardStatusModel.Param> userCardStatuses = new Dictionary<long, UserCardStatusModel.Param>();

            /// <summary>
            /// The raw field keeps the text as stored, and each read passes it through
            /// DecodeHtmlSpecialChars, so a value set here comes back decoded.
            /// </summary>
            public string Name { get { return n.DecodeHtmlSpecialChars(); } set { n = value; } }
            public TeamModel.Param Team { get { return team; } set { team = value; } }
            public UserDeckMatchModel.Param UserDeck { get { return userDeck; } set { userDeck = value; } }
            public Dictionary<long, UserCardStatusModel.Param> UserCardStatuses { get { return userCardStatuses; } set { userCardStatuses = value; } }
        }

        public Param result;
    }

}
