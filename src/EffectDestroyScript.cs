/*
 * Each frame checks the first ParticleSystem found on this object or its children; once it is not
 * alive and no ParticleAnimator is found, the GameObject is destroyed.
 */
using UnityEngine;

public class EffectDestroyScript : MonoBehaviour
{
    void Update()
    {
        bool isAnim = false;
        ParticleSystem pscr = gameObject.GetComponentInChildren<ParticleSystem>();
        if (pscr && pscr.IsAlive())
        {
            isAnim = true;
        }
        if (isAnim == false)
        {
            ParticleAnimator pfa = gameObject.GetComponentInChildren<ParticleAnimator>();
            if (pfa == null)
            {
                Destroy(gameObject);
            }
        }
    }
}
