/*
 * Bundles everything a deck screen reads in one response: decks, the user's cards and their
 * statuses, card and person data, formations, skills, teams and town buildings. Most collections
 * are dictionaries keyed by id. Apply adds nothing to the base behaviour, so the data stays as it
 * was loaded.
 */
using System.Collections.Generic;

namespace Soccer.Common
{
    public class UserDeckInfoModel : BaseModel
    {
        /// <summary>
        /// Paramは必ず用意します.
        /// ただし中身が空でも動作します.
        /// ここに用意したフィールド名がAPIレスポンスのフィールド名と一致する場合、自動的に変数にコピーされます.
        /// </summary>
        [System.Serializable]
        public class Param : BaseParam
        {
            [UnityEngine.SerializeField]
            public List<UserDeckModel.Param> userDecks;
            [UnityEngine.SerializeField]
            public System.Collections.Generic.Dictionary<long, UserCardModel.Param> userCards;
            [UnityEngine.SerializeField]
            public FriendModel.Param friend;
            [UnityEngine.SerializeField]
            public Dictionary<int, CardModel.Param> cards;
            [UnityEngine.SerializeField]
            public Dictionary<int, PersonCustomModel.Param> persons;
            [UnityEngine.SerializeField]
            public List<FormationModel.Param> formations;
            [UnityEngine.SerializeField]
            public Dictionary<int, SupervisionOrderModel.Param> supervisionOrders;
            /// <summary>
            /// Total and base statuses share one value type, so for one card the two
            /// GetParameterList results line up item by item and can be passed to
            /// GetSubParameterList.
            /// </summary>
            [UnityEngine.SerializeField]
            public Dictionary<long, UserCardStatusModel.Param> userCardStatusesTotal;
            [UnityEngine.SerializeField]
            public Dictionary<long, UserCardStatusModel.Param> userCardStatusesBase;
            [UnityEngine.SerializeField]
            public Dictionary<int, ActionSkillModel.Param> actionSkills;
            [UnityEngine.SerializeField]
            public Dictionary<int, PassiveSkillModel.Param> passiveSkills;
            [UnityEngine.SerializeField]
            public Dictionary<int, LeaderSkillModel.Param> leaderSkills;
            /// <summary>
            /// userCardMax and stadiumBuildingId are single values rather than collections.
            /// </summary>
            [UnityEngine.SerializeField]
            public int userCardMax;
            [UnityEngine.SerializeField]
            public Dictionary<int, TeamModel.Param> teams;
            [UnityEngine.SerializeField]
            public long stadiumBuildingId;
            [UnityEngine.SerializeField]
            public Dictionary<int, TownBuildingModelAbstract.Param> townBuildings;
            [UnityEngine.SerializeField]
            public List<UserTownBuildingModel.Param> userTownBuildings;
        }

        public Param result;

        public override void Apply()
        {
            // Only the base class behaviour runs here; result is not touched.
            base.Apply();
        }

    }
}
