/*
 * Plays punch-scale tap animations on its own object and reports whether a new one started,
 * without overlapping a running one.
 */
using UnityEngine;

using DG.Tweening;

public class TownObjTween : MonoBehaviour
{
    public enum AnimType
    {
        TAP,
        TAP2,
        DISAPPER,
    }
    // Use this for initialization
    void Awake ()
    {
        mOwnerGo = gameObject;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Returns true only when a punch starts. While one is running, each call returns false and
    /// counts mPunchOffTimer down by that frame's deltaTime. Once the timer falls below 0 the busy
    /// flag clears, so a tween whose OnComplete never fires does not block later punches.
    /// </summary>
    public bool SetPunch( AnimType type )
    {
        if ( !mPunchNow)
        {
            mPunchOffTimer = 5;
            mPunchNow = true;
            switch (type)
            {
                case AnimType.TAP:
                    mOwnerGo.transform.DOPunchScale(new Vector3(0.1f, -0.1f, 0.1f), 0.2f, 2, 0.5f).OnComplete(() =>
                    {
                        mPunchNow = false;
                    });
                    break;
                case AnimType.TAP2:
                    mOwnerGo.transform.DOPunchScale(new Vector3(0.3f, -0.3f, 0.3f), 0.4f, 3, 0.4f).OnComplete(() =>
                    {
                        mPunchNow = false;
                    });
                    break;
                case AnimType.DISAPPER:
                    // DISAPPER stays busy through both the punch and the following 0.3 s shrink to
                    // scale 0.
                    mOwnerGo.transform.DOPunchScale(new Vector3(0.3f, -0.3f, 0.3f), 0.4f, 3, 0.4f).OnComplete(() =>
                    {
                        mOwnerGo.transform.DOScale(0, 0.3f).OnComplete(() =>
                        {
                            mPunchNow = false;
                        });
                    });
                    break;
            }
            return true;
        }
        mPunchOffTimer -= Time.deltaTime;
        if (mPunchOffTimer < 0)
        {
            mPunchNow = false;
        }
        return false;
    }

    GameObject mOwnerGo;
    bool mPunchNow;
    float mPunchOffTimer;
}
