/*
 * Concrete model that adds nothing to QuestStageCautionModelAbstract and inherits all its
 * behavior.
 */
using UnityEngine;

namespace Soccer.Common
{
    public class QuestStageCautionModel : QuestStageCautionModelAbstract
    {
    }
}
