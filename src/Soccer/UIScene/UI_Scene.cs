/*
 * Generic singleton base for scene UI controllers. The static accessor searches the scene for the
 * first live object of type T, calls Init on it when it is cached, and returns the cached value
 * afterwards. Awake compares each new component with that instance and destroys any duplicate.
 * OnDestroy clears the cache so a later lookup can find and initialise a replacement.
 */
namespace Soccer.UIScene
{
    using Soccer.Common;
    using UnityEngine;

    public class UI_Scene<T> : UIController where T: UIController
    {
        private static T instance = null;

        public static T I
        {
            get
            {
                if (instance == null)
                {
                    instance = (T)FindObjectOfType(typeof(T));
                    if (instance != null)
                    {
                        instance.Init();
                    }
                }
                return instance;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            this.CheckInstance();
        }

        protected bool CheckInstance()
        {
            if (this == I)
            {
                return true;
            }
            // Destroy(this) removes only this component; its GameObject stays in the scene.
            Destroy(this);
            return false;
        }

        public static bool IsValid()
        {
            return (instance != null);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Only the cached instance clears the field, so destroying a rejected duplicate leaves
            // the real singleton in place.
            if (this == instance)
            {
                instance = null;
            }
        }
    }
}
