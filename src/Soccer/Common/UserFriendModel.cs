/*
 * FollowStatus values; Mutual's 3 equals Follow's 1 plus Followed's 2.
 */
namespace Soccer.Common {
  public class UserFriendModel : UserFriendModelAbstract {
    public enum FollowStatus {
      None = 0,
      Follow = 1,
      Followed = 2,
      Mutual = 3,
    }  
  }
}
