/*
 * Adds nothing to the prefab instantiator; it spawns its prefab as a child during Awake.
 */
using UnityEngine;

namespace Soccer.UI.Dialog
{
    public class UI_TapToNextController : UI_SimplePrefabInstantiator
    {
    }
}
