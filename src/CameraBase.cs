/*
 * Drives a camera object in one of two modes chosen by mCamMode, and only while IsCameraActive is
 * true. In NORMAL mode each Update eases the position toward mMoveTar and the gaze toward
 * mLookAtTar. In ANIM mode a small step machine restarts a clip on the attached Animation and
 * waits for it to end, and LateUpdate adds a half turn and an offset on top of the animated pose.
 * LoadCameraAnimClips registers clips under two-digit index names. SetAnimCamera must select one
 * of those names before the time, speed and end queries are used, because they all look up the
 * Animation by mCurrentAnim.
 */
using UnityEngine;

/// <summary>
/// カメラベースClass
/// </summary>
public class CameraBase : MonoBehaviour
{
	/// <summary>カメラモード.</summary>
	public enum CameraMode
	{
		/// <summary>通常.</summary>
		NORMAL,
      /// <summary>Animation.</summary>
      ANIM,
		
	};
	
    /// <summary>
    /// Starts as NORMAL, the enum's zero value; within this class only SetAnimCamera changes it.
    /// </summary>
    protected CameraMode            mCamMode;

	/// <summary>
	/// Assigning true turns the camera on and false turns it off. Update and LateUpdate do nothing
	/// while it is off.
	/// </summary>
	public bool IsCameraActive {
		get {
			return (mIsCameraActive);
		}
		set {
			mIsCameraActive = value;
		}
	}

  public Vector3 LookAtTar {
    get {
      return mLookAtTar;
    }
  }
	
    /// <summary>カメラ用アニメーション.</summary>
    protected Animation             mAnim            = null;

    /// <summary>
    /// Fraction of the remaining gap closed per frame by the NORMAL-mode lerps. Awake sets 0.1, so
    /// each frame covers 10% of what is left, and the speed depends on frame rate.
    /// </summary>
    protected float                 mCamDelta        = 0.0f;

    protected Vector3               mLookAtTar = Vector3.zero;

    /// <summary>
    /// Smoothed gaze point that trails mLookAtTar; the camera actually looks at this point.
    /// </summary>
    protected Vector3               mLookAtNow = Vector3.zero;

    protected Vector3               mMoveTar   = Vector3.zero;

    /// <summary>
    /// Step of AnimCamNormal: 0 starts the clip, 1 waits for it to finish, and 2 idles.
    /// SetAnimCamera resets it to 0.
    /// </summary>
    protected int                   mStep1 = 0;

    protected float                 mTimer1 = 0.0f;

    /// <summary>
    /// Holds the value OnSkip receives when it is negative or 100 or more; GetAnimCameraKey reads
    /// it back.
    /// </summary>
    float                           mAnmEvKey = 0.0f;

    /// <summary>
    /// OnSkip sets this for a negative argument, and SetAnimCamera clears it.
    /// </summary>
    bool                            mAnmEvEnd = false;

	/// <summary>
	/// False after construction, so the camera does nothing until IsCameraActive is set to true.
	/// </summary>
	bool 							mIsCameraActive = false;

	protected float          				mAnimCamRotY = 0f;
    protected int                   mAnimCamNo = 0;
    string mCurrentAnim = string.Empty;

    /// <summary>
    /// World offset added to the animated position in every ANIM-mode LateUpdate; it is cleared
    /// once the clip stops playing.
    /// </summary>
    protected Vector3 mAnimCamStartPos = Vector3.zero;//単発キャラ登場用

    protected CameraMode mNextCamMode;
    
	/// <summary>
	/// Distance between the gaze target and the position target. Right after Awake this is |(0,0,0)
	/// - (0,1,-40)|, about 40.01.
	/// </summary>
	public float GetCamPosAtDist() {
		return (mLookAtTar - mMoveTar).magnitude;
	}

  void Awake()
  {
    mAnim = gameObject.GetComponent<Animation>();

    mLookAtNow = new Vector3(0, 0, 0);
    mLookAtTar = mLookAtNow;
    // Puts the position target 1 unit up and 40 back: (0,0,0) - (0,-1,40) = (0,1,-40).
    mMoveTar = mLookAtNow - new Vector3(0, -1.0f, 40);
    mCamDelta = 0.1f;

    // Runs after the defaults above, so an override can replace them.
    OnAwake();
  }

  protected virtual void OnAwake()
  {
  }

  void Update()
  {
    if (!mIsCameraActive)
      return;

    switch (mCamMode)
    {
      case CameraMode.NORMAL: OnUpdateNormal(); break;
      case CameraMode.ANIM: OnUpdateAnim(); break;
    }
  }

  protected virtual void OnUpdateNormal()
  {
    gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, mMoveTar, mCamDelta);
    mLookAtNow = Vector3.Lerp(mLookAtNow, mLookAtTar, mCamDelta);
    gameObject.transform.LookAt(mLookAtNow, Vector3.up);
  }

  protected virtual void OnUpdateAnim()
  {
    AnimCamNormal();
  }

  void LateUpdate()
  {
    if (!mIsCameraActive)
      return;

    switch (mCamMode)
    {
      case CameraMode.NORMAL: OnLateUpdateNormal(); break;
      case CameraMode.ANIM: OnLateUpdateAnim(); break;
    }
  }

  protected virtual void OnLateUpdateNormal()
  {

  }

  protected virtual void OnLateUpdateAnim()
  {
		// The Animation has already written this frame's pose, so the half turn about Y and the
		// start offset go on top of the sampled clip and are not overwritten by it.
		transform.rotation *= Quaternion.Euler(0.0f, 180.0f, 0.0f);
    transform.position += mAnimCamStartPos;
  }
 
    

    public void SetAnimCamera(int animCamNo, Vector3 pos, float camRotY = 0)
    {
		mAnimCamStartPos = pos;
		mAnimCamRotY = camRotY;
        mAnimCamNo = animCamNo;

        // Clip names are the index padded to two digits, as in LoadCameraAnimClips: 3 becomes "03"
        // and 12 stays "12".
        mCurrentAnim = string.Format("{0:00}", mAnimCamNo);
        
        mCamMode         = CameraMode.ANIM;
        // Restarts the step machine and clears the skip state, so the next Update replays the clip
        // from its start.
        mStep1 = 0;
        mAnmEvKey = 0.0f;
        mAnmEvEnd = false;
    }

    public void SetAnimCamera(int animCamNo)
    {
		SetAnimCamera(animCamNo, Vector3.zero, 0f);
    }

    public void SetAnimTime(float time = 0)
    {
    	if(mCamMode == CameraMode.ANIM){
    		// time is a fraction of the clip length: 0.5 on a 4-second clip seeks to 2 seconds.
    		mAnim[mCurrentAnim].time = mAnim[mCurrentAnim].length* time;
		}
    }

    public void SetSpeed(float speed = 1f)
    {
	    // There is no mode check here, so mCurrentAnim must already name a registered clip.
	    mAnim[mCurrentAnim].speed = speed;
    }

    void AnimCamNormal()
    {
        switch (mStep1)
        {
            case 0:
               
                // The clip is sampled from the origin with no rotation, so the clip alone sets the
                // pose before LateUpdate applies the offset.
                gameObject.transform.position = Vector3.zero;
                gameObject.transform.rotation = Quaternion.identity;

                // Stopping first rewinds a clip that is already running, so Play starts it from
                // time zero.
                mAnim.Stop();
                mAnim.Play(mCurrentAnim);

                mStep1++;
                break;
            case 1:
                
                // StopAnimCamera also ends this wait, because it stops the clip.
                if (!mAnim.IsPlaying(mCurrentAnim))
                {                    
                    mAnimCamStartPos = Vector3.zero;
					mAnimCamRotY = 0f;
                    mStep1++;
                }
                break;
            case 2:
                break;
        }
    }

    /// <summary>
    /// カメラアニメーションを中断する(リザルトスキップ)
    /// </summary>
    public void StopAnimCamera()
    {
        mAnim.Stop();
    }
    
    public bool IsAnimCameraEnd()
    {
        // Also returns true after StopAnimCamera.
        return (!mAnim.IsPlaying(mCurrentAnim));
    }

    public bool IsAnimCameraKeyEnd()
    {
        return (mAnmEvEnd);
    }

    public float GetAnimCameraKey()
    {
        return (mAnmEvKey);
    }

	public float GetCamTime()
	{
		return (mAnim[mCurrentAnim].time);
	}

    void OnSkip(float skipSec = 0.3f)
    {
        // Three cases by value. A negative value marks the end and is stored as the key (-1 gives
        // end true and key -1). A value of 100 or more is stored as the key only (150 gives key
        // 150). Anything else moves the clip forward by that many seconds (the default is 0.3).
        if (skipSec < 0)
        {
            mAnmEvEnd = true;
            mAnmEvKey = skipSec;
        }
        else if (100.0f <= skipSec)
        {
            mAnmEvKey = skipSec;
        }
        else
        {
            mAnim[mCurrentAnim].time += skipSec;
        }

    }

    void OnEnd()
    {
    }
	
	/// <summary>
	/// カメラデータ読込処理.
	/// </summary>
	/// <param name="path">登録アニメーションPath</param>
	protected void LoadCameraAnimClips(string path)
	{
		// Without an Animation component no clip is registered.
		if(mAnim == null)
			return;

        int cnt = 0;
        AnimationClip[] clips = Resources.LoadAll<AnimationClip>(path);
				
		foreach (var clip in clips) {
            // Names follow the load order from Resources: the first clip is "00" and the second
            // "01", and these are the numbers SetAnimCamera selects.
            mAnim.AddClip(clip, string.Format("{0:00}",cnt));
            ++cnt;
        }
	}

}
