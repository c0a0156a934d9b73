/*
 * Controls the gacha scene camera on top of CameraBase. It can drift its move and look-at targets
 * in slow idle loops, hold a fixed waiting view, or play one of the preloaded animation clips.
 * OnAwake picks a starting loop at random and loads the clips. SetCamera switches the behaviour
 * and restarts its sub-step, and SetAnimCamera starts a clip by AnimCamNo. Each frame,
 * OnUpdateNormal adjusts the targets for the current CamType before calling the base update.
 */
using UnityEngine;

//ガチャのカメラ制御

public class GachaCamera : CameraBase 
{
    /// <summary>
    /// The values match the order of clip_names in LoadAnimCamera, since each clip is registered
    /// under its position as two digits.
    /// </summary>
    public enum AnimCamNo
    {
        START = 0,
        END = 1,
        CHAR0 = 2,
        CHAR1_2 = 3,
        CHAR1 = 4,
        CHAR2 = 5,
        CHAR3 = 6,
        CHAR4 = 7,

        LCHAR0 = 8,
        LCHAR1 = 9,
        LCHAR2 = 10,
        LCHAR3 = 11,
        LCHAR4 = 12,
        LCHAR5 = 13,
        LSTART = 14,
        LSTART11 = 15,
        LEND = 16,
    }

    public enum CamType
    {
        NONE,

        LOOP0,
        LOOP1,
        GACHA_WAIT,
    }

    private CamType mCamType;

    private int mCamLoop0Count;
    private int mCamLoop1Count;

    protected override void OnAwake()
    {
        mLookAtNow = new Vector3(0, 1, 0);
        mLookAtTar = mLookAtNow;

        mMoveTar = new Vector3(0, 1, -1);

        mCamDelta = 0.3f;

        // Range with int arguments excludes the upper bound, so this picks NONE, LOOP0 or LOOP1,
        // never GACHA_WAIT.
        mCamType = (CamType)UnityEngine.Random.Range(0, 3);

        LoadAnimCamera();
    }

    public void LoadAnimCamera()
    {
        if(mAnim == null)
        {
            return;
        }

        int no = 0;

        string[] clip_names = new string[]
            {
                "Gacha/camera/gc00cm00",
                "Gacha/camera/gc00cm99",
                "Gacha/camera/gc01cm00",
                "Gacha/camera/gc02cm01",
                "Gacha/camera/gc02cm00",
                "Gacha/camera/gc03cm00",
                "Gacha/camera/gc03cm00_s4",
                "Gacha/camera/gc03cm00_s5",

                "Gacha/camera/lgc00cm00",
                "Gacha/camera/lgc02cm00",
                "Gacha/camera/lgc03cm00",
                "Gacha/camera/lgc04cm00",
                "Gacha/camera/lgc05cm00",
                "Gacha/camera/lgc05cm00_l",
                "Gacha/camera/lgc_10cm00",
                "Gacha/camera/lgc_10cm01",
                "Gacha/camera/lgc_10cm02",
            };

        foreach( string cname in clip_names )
        {
            AnimationClip clip = UnityEngine.Resources.Load<AnimationClip>(cname);
            // The names run "00" through "16", so LEND (16) corresponds to the last path and START
            // (0) to the first.
            mAnim.AddClip(clip,  string.Format("{0:00}", no) );
            no ++;
        }
    }

    protected override void OnUpdateNormal()
    { 
		switch (mCamType)
		{
			case CamType.NONE:
				// NONE returns early and skips base.OnUpdateNormal entirely.
				return;

			case CamType.LOOP0:
				CamLoop0();
				break;

			case CamType.LOOP1:
				CamLoop1();
				break;

			case CamType.GACHA_WAIT:
				GachaWait();
				break;
		}

        base.OnUpdateNormal();
    }

    protected override void OnLateUpdateAnim()
    {
        // Offsets the animated position by mAnimCamStartPos on every late update in animation
        // mode.
        transform.position = transform.position + mAnimCamStartPos;
    }

    //カメラをセットする
    public void SetCamera( CamType type )
    {
        //通常に戻しておく
        mCamMode = CameraMode.NORMAL;

        mCamType = type;

        // Resetting the sub-step makes the chosen loop set its starting targets again on its next
        // update.
        mStep1 = 0;
        mTimer1 = 0;
    }

    public void SetAnimCamera( AnimCamNo no, Vector3 pos, float rotY = 0 )
    {
        GameObject camRoot = gameObject.transform.parent.gameObject;
        // Rotates the parent root by rotY, turning the whole animated path about the vertical
        // axis.
        camRoot.transform.rotation = UnityEngine.Quaternion.Euler(0, rotY, 0);

        base.SetAnimCamera((int)no, pos);
    }

    void CamLoop0()
    {
        switch( mStep1 )
        {
            case 0:
                mCamLoop0Count = 0;
                mMoveTar.Set(10f, 4f, 28f);
                mLookAtTar.Set(0, 0, 47.25f);
                mStep1 ++;
                break;
            case 1:
                mCamLoop0Count ++;
                // 0.017453292 is pi/180, which turns the frame count into degrees. At count 90 the
                // offset is about (0.04, 0, 0).
                float rad = 0.017453292f * (mCamLoop0Count % 360);
                float cos_bairitsu = UnityEngine.Mathf.Cos(rad);
                float sin_bairitsu = UnityEngine.Mathf.Sin(rad);

                Vector3 offset = Vector3.zero;
                offset.Set(sin_bairitsu * 0.04f, cos_bairitsu * 0.01f, 0);
                // The offsets add up on both targets. The sine and cosine sums cancel over each
                // 360-frame cycle, so the camera traces a small closed loop instead of drifting
                // away.
                mMoveTar += offset;
                mLookAtTar += offset;
                mCamDelta = 1f;
                break;
            case 2:
                break;
        }
    }

   void CamLoop1()
    {
        switch( mStep1 )
        {
            case 0:
                mCamLoop1Count = 0;
                mMoveTar.Set(-5f, 1f, 32f);
                mLookAtTar.Set(0, 4f, 47.25f);
                mStep1 ++;
                break;
            case 1:
                mCamLoop1Count ++;
                float rad = 0.017453292f * (mCamLoop1Count % 360);
                float sin_bairitsu = UnityEngine.Mathf.Sin(rad);

                Vector3 offset = Vector3.zero;
                offset.Set(sin_bairitsu * 0.04f, 0, 0);
                // Only the look-at target sways sideways; the camera position stays where case 0
                // put it.
                mLookAtTar += offset;
                mCamDelta = 1f;
                break;
            case 2:
                break;
        }
    }

    void GachaWait()
    {
        switch( mStep1 )
        {
            case 0:
                // Sets a fixed view once and then holds it while sub-step 1 does nothing.
                mMoveTar.Set(0, 5, -30);
                mLookAtTar.Set(0, 10, -40);
                mStep1 ++;
                break;
            case 1:
                break;
        }
    }
}
