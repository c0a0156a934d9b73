/*
 * Subclass adding nothing to UserLeagueSelectableCardModelAbstract's inherited members.
 */
namespace Soccer.Common {
  public class UserLeagueSelectableCardModel : UserLeagueSelectableCardModelAbstract {
  }
}
