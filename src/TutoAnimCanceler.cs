/*
 * Waits a set number of frames after InitInteger, then writes an integer to the Animator's AnimNo
 * parameter and removes itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;

public class TutoAnimCanceler : MonoBehaviour
{
    Animator mAnim = null;
    int mDelay = 0;
    int mSetNum = -1;

    // Use this for initialization
    void Start()
    {

    }

    public void InitInteger(Animator anim , int delay = 5 , int integer_setting = -1)
    {
        mAnim = anim;
        mDelay = delay;
        mSetNum = integer_setting;

    }

    // Update is called once per frame
    void Update()
    {
        if ( mAnim != null )
        {
            // Counts Update calls, not seconds: a delay of 5 fires on the fifth frame, and zero or
            // less fires at once.
            mDelay--;
            if ( mDelay <= 0 )
            {
                mAnim.SetInteger( "AnimNo" , mSetNum );
                GameObject.Destroy( this );
            }

        }

    }
}
