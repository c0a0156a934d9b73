/*
 * Declares an empty UIController subclass with no members of its own.
 */
using UnityEngine;

namespace Soccer.Common
{
    public class UI_DEBUG_AbTest : UIController
    {
}
}
