/*
 * Spawns the assigned prefab once as a child of this object during Awake and resets its scale to
 * one.
 */
using UnityEngine;

namespace Soccer.UI.Dialog
{
    public class UI_SimplePrefabInstantiator : MonoBehaviour
    {
        /// <summary>
        /// Set only after a successful spawn, so a call made with no prefab can be retried once one
        /// is assigned.
        /// </summary>
        private bool instantiated = false;
        public GameObject prefab;

        protected virtual void Awake()
        {
            InstantiatePrefab();
        }

        public void InstantiatePrefab()
        {
            if (!instantiated && prefab != null)
            {
                GameObject dynamicSprite = this.InstantiateChild(prefab, this.gameObject);
                dynamicSprite.transform.localScale = Vector3.one;
                instantiated = true;
            }
        }
    }
}
