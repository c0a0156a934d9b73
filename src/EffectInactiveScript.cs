/*
 * Each frame checks the first ParticleSystem found on this object or its children. Once it is not
 * alive and no ParticleAnimator is found, the GameObject is deactivated rather than destroyed, and
 * checking stops because Update does not run on inactive objects.
 */
using UnityEngine;

public class EffectInactiveScript : MonoBehaviour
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
                                gameObject.SetActive(false);
                        }
                }
        }
}
