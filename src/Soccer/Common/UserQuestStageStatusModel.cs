/*
 * Two quest status codes, 1 and 2, held as assignable static ints.
 */
namespace Soccer.Common {
  public class UserQuestStageStatusModel : UserQuestStageStatusModelAbstract {
    public static int STATUS_NOT_IN_QUEST = 1;
    public static int STATUS_IN_QUEST = 2;
  }
}
