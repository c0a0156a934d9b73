/*
 * Concrete model that adds nothing to LeagueTalentCardLogModelAbstract and inherits all its
 * behavior.
 */
using UnityEngine;

namespace Soccer.Common
{
    public class LeagueTalentCardLogModel : LeagueTalentCardLogModelAbstract
    {
    }
}
