/*
 * Concrete model that adds nothing to QuestPlayerValueModelAbstract and inherits all its behavior.
 */
using UnityEngine;

namespace Soccer.Common
{
    public class QuestPlayerValueModel : QuestPlayerValueModelAbstract
    {
    }
}
