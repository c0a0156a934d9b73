/*
 * Plain data holders passed between UI scenes and dialogs. FriendMenuData and PresentData can each
 * be filled from a server model parameter through a constructor. Each of them also has an empty
 * constructor for filling fields by hand.
 */
using Soccer.Common;

namespace Soccer.UIScene {

    public class UserStatusData {
        public int teamId;
        public string clubName;
        public string userName;
        public int level;
        public int exp;
        public int now_level_exp;
        public int next_exp;
        public string comment;
        public long userCardId;
        public int cardId;
        public int player_team_id;
        public bool is_open_league;
        public string league_name;
        public int league_point;
        public int league_next_point;
    }

    public class NodeItemData {
        public int PageNo;
        public int id;
        public string name;
        public string description;
        public int num;
        public int price;
        public int groupId;
    }

    public class FriendMenuData {
        public int follow_num;
        public int follow_max;
        public int follower_num;
        public int follower_max;
        public int listNumPerpage;

        public FriendMenuData() {
        }

        /// <summary>
        /// Copies the friend counts, limits and per-page list size from the friend info response.
        /// </summary>
        public FriendMenuData(AjaxFriendController.Info.Model.Param model) {
            follow_num = model.followCount;
            follow_max = model.followMax;
            follower_num = model.followerCount;
            follower_max = model.followerMax;
            listNumPerpage = model.listNumPerPage;
        }
    }

    public class PresentData {
        public long id;
        public int itemId;
        public UserPresentModel.PresentType presentType;
        public int num;
        public string name;
        public string description;
        public long time_limit;

        public PresentData() {
        }

        /// <summary>
        /// Renames as it copies: ValueId becomes itemId, Amount becomes num, Text becomes
        /// description and ExpireAt becomes time_limit.
        /// </summary>
        public PresentData(UserPresentModel.Param model) {
            id = model.Id;
            itemId = model.ValueId;
            presentType = model.Type;
            num = model.Amount;
            name = model.Name;
            description = model.Text;
            time_limit = model.ExpireAt;
        }
    }

    public class NewAccountData {
        /// <summary>
        /// String fields start empty rather than null, and secretQuestionId starts at 1 until
        /// UI_InputNewGoogleAccountDialog's submit overwrites it.
        /// </summary>
        public string mailAddress = string.Empty;
        public string password = string.Empty;
        public string reEnterPassword = string.Empty;
        public int secretQuestionId = 1;
        public string secretQuestAnswer = string.Empty;
    }

    public class NewGoogleAccountData {
        /// <summary>
        /// Uses the same empty-string defaults as NewAccountData, with an account name and key
        /// instead of a mail address and secret question.
        /// </summary>
        public string account = string.Empty;
        public string accountKey = string.Empty;
        public string password = string.Empty;
        public string reEnterPassword = string.Empty;
    }
}
