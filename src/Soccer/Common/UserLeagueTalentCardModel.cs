/*
 * Subclass adding nothing to UserLeagueTalentCardModelAbstract's inherited members.
 */
namespace Soccer.Common {
  public class UserLeagueTalentCardModel : UserLeagueTalentCardModelAbstract {
  }
}
