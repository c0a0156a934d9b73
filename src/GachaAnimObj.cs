/*
 * Plays a set of Animation clips that are keyed by two-digit index names, and can chain them in
 * order. AddAnimClip registers clips as "00", "01" and so on, Play starts one clip by number, and
 * Update polls the current clip each frame so it can start the next one when auto-play is on.
 */
using UnityEngine;

public class GachaAnimObj : MonoBehaviour
{
    private Animation  mAnim;
    private int        mCurrPlayNo;
    private bool       mAutoPlayNext;
    private string     mCurrPlayAnim = string.Empty;

    private int mStep1;

    void Awake()
    {
        // Adds an Animation component when the object has none, so mAnim is set before Play,
        // AddAnimClip or Update use it.
        Animation anim = gameObject.GetComponent<Animation>();
        if (anim == null)
        {
            anim = gameObject.AddComponent<Animation>();
        }
        mAnim = anim;
    }

    void Update()
    {
        switch( mStep1 )
        {
            case 0:
                break;
            case 1:
                // Step 1 waits for the current clip to stop. Step 2 is the resting state once the
                // chain has reached the clip count.
                if( !mAnim.IsPlaying(mCurrPlayAnim) )
                {
                    if( mAutoPlayNext )
                    {
                        if( mAnim.GetClipCount() <= mCurrPlayNo )
                        {
                            mStep1 ++;
                        }else{
                            Play(mCurrPlayNo + 1, mAutoPlayNext);
                        }
                    }
                }
                break;
            case 2:
                break;
        }
    }

    public void Play( int animNo = 0, bool autoPlayNext = false )
    {
        mCurrPlayNo = animNo;
        mCurrPlayAnim = string.Format("{0:00}", animNo);
        mAutoPlayNext = autoPlayNext;
        mAnim.Stop();
        mAnim.Play(mCurrPlayAnim);
        mStep1 = 1;
    }

    public void AddAnimClip( AnimationClip clip )
    {
        // The new name is the current clip count, so the first clip added is "00" and the third is
        // "02". These are the names Play builds from its number.
        int no = mAnim.GetClipCount();
        mAnim.AddClip( clip, string.Format("{0:00}", no) );
    }
}
