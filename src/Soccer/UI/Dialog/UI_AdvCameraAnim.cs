/*
 * Plays the clips named in m_animNames one after another on this GameObject's Animation component.
 * Each clip starts when the previous one stops playing, and after the last one the component
 * removes itself.
 */
using UnityEngine;

namespace Soccer.UI.Dialog
{
    public class UI_AdvCameraAnim : MonoBehaviour
    {
        [SerializeField]
        private string[] m_animNames;

        Animation AnimationScr;
        int m_animCount;

        // Use this for initialization
        void Start()
        {
            AnimationScr = gameObject.GetComponent<Animation>();
            m_animCount = 0;
            AnimationScr.Play(m_animNames[m_animCount]);
        }

        // Update is called once per frame
        void Update()
        {
            if (!AnimationScr.IsPlaying(m_animNames[m_animCount]))
            {
                m_animCount++;
                if (m_animCount < m_animNames.Length)
                {
                    AnimationScr.Play(m_animNames[m_animCount]);
                }
                else
                {
                    // Only this component is destroyed; the GameObject and its Animation remain.
                    Destroy(this);
                    return;
                }
            }
        }
    }
}
