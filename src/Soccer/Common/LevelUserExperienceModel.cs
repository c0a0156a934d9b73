/*
 * Concrete subclass that adds no members to LevelUserExperienceModelAbstract and inherits
 * everything.
 */
using UnityEngine;

namespace Soccer.Common
{
    public class LevelUserExperienceModel : LevelUserExperienceModelAbstract
    {
    }
}
