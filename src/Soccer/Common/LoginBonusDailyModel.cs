/*
 * Concrete subclass that adds no members to LoginBonusDailyModelAbstract and inherits everything.
 */
using UnityEngine;

namespace Soccer.Common
{
    public class LoginBonusDailyModel : LoginBonusDailyModelAbstract
    {
    }
}
