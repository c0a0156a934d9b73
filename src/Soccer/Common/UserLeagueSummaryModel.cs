/*
 * Subclass adding nothing to UserLeagueSummaryModelAbstract's inherited members here.
 */
namespace Soccer.Common {
  public class UserLeagueSummaryModel : UserLeagueSummaryModelAbstract {
  }
}
