/*
 * User achievement record with nothing added to its base model.
 */
using UnityEngine;

namespace Soccer.Common
{
    public class UserAchievementModel : UserAchievementModelAbstract
    {
    }
}
