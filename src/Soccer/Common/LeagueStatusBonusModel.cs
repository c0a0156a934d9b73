/*
 * Concrete model that adds nothing to LeagueStatusBonusModelAbstract and inherits all its
 * behavior.
 */
using UnityEngine;

namespace Soccer.Common
{
    public class LeagueStatusBonusModel : LeagueStatusBonusModelAbstract
    {
    }
}
