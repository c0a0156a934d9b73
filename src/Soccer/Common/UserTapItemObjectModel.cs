/*
 * Adds a Status enum whose only member, avail, has the value 3.
 */
namespace Soccer.Common {
  public class UserTapItemObjectModel : UserTapItemObjectModelAbstract {
    public enum Status {
      avail = 3,
    }
  }
}
