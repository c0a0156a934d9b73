/*
 * Groups a list of particle systems set in the inspector so they can be played, stopped and
 * cleared together, and reports whether any of them is still playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class TapEffect : MonoBehaviour {

    [SerializeField]
    List<ParticleSystem> mParticleList;

    /// <summary>
    /// Returns true at the first system that is playing; an empty list gives false.
    /// </summary>
    public bool IsParticleEnable()
    {
        bool bIsEnable = false;

        for (int index = 0,ie = mParticleList.Count; index < ie; ++index)
        {
            if (mParticleList[index].isPlaying)
            {
                bIsEnable = true;
                break;
            }
        }
        return bIsEnable;
    }

    public void Stop()
    {
        for (int index = 0, ie = mParticleList.Count; index < ie; ++index)
        {
            mParticleList[index].Stop();
        }
    }

    public void Play()
    {
        for (int index = 0, ie = mParticleList.Count; index < ie; ++index)
        {
            mParticleList[index].Play();
        }
    }

    public void Clear()
    {
        for (int index = 0, ie = mParticleList.Count; index < ie; ++index)
        {
            mParticleList[index].Clear();
        }
    }
}
