/*
 * Concrete model that adds nothing to LeagueNpcModelAbstract and inherits all its behavior.
 */
using UnityEngine;

namespace Soccer.Common
{
    public class LeagueNpcModel : LeagueNpcModelAbstract
    {
    }
}
