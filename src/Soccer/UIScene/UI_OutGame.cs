/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

namespace Soccer.UIScene
{
    public class UI_OutGame : MonoBehaviour
    {
    }
}
