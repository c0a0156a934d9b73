/*
 * Concrete subclass that adds no members to ItemGroupModelAbstract and inherits everything.
 */
using UnityEngine;

namespace Soccer.Common
{
    public class ItemGroupModel : ItemGroupModelAbstract
    {
    }
}
