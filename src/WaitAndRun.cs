/*
 * Calls a callback once after a delay. Play arms it, and Update adds up frame time until the delay
 * is exceeded.
 */
using UnityEngine;

public class WaitAndRun : MonoBehaviour
{
    #region Private
    int mStep;
    float mTimer;
    float mWaitSec;
    System.Action onRun;
    #endregion

    void Update()
    {
        switch (mStep) {
        case 0:
            break;
        case 1:
            mTimer += Time.deltaTime;
            // Moving to step 2 stops further counting, so the callback runs once per Play; a later
            // Play rearms it.
            if (mWaitSec < mTimer) {
                ++mStep;
                if (null != onRun) {
                    onRun();
                }
            }
            break;
        case 2:
            break;
        }
    }

    public void Play(float sec, System.Action onRun)
    {
        this.onRun = onRun;
        mWaitSec = sec;
        mTimer = 0f;
        mStep = 1;
    }
}
