namespace Soccer.Common {
  /// <summary>
  /// Adds nothing to its abstract base.
  /// </summary>
  public class UserDirectionMessageModel : UserDirectionMessageModelAbstract {
  }
}
