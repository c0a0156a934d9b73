/*
 * Concrete subclass that adds no members to HomeModelAbstract and inherits everything.
 */
using UnityEngine;

namespace Soccer.Common
{
    public class HomeModel : HomeModelAbstract
    {
    }
}
