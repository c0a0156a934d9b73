/*
 * Login bonus camera built on CameraBase. OnAwake adds two animation clips from Resources to the
 * base mAnim and caches this object's Camera. Each normal-mode update runs StepMove before the
 * base update. SetCamera changes the step, resets the sub-step, returns the base to NORMAL mode
 * and stops the camera animation.
 */
using UnityEngine;

/// <summary>
/// ログインボーナス用カメラ
/// </summary>
public class LogboCamera : CameraBase
{
    public enum CamStep
    {
        STOP,
        SKIP_CAMERA
    }

    private Camera mCamScr = null;
    private Camera mUICamScr = null;

    private CamStep mMainStep = CamStep.STOP;

    public void SetCamera(CamStep step, int step1 = 0, int step2 = 0)
    {
        mMainStep = step;
        mStep1 = step1;

        mCamMode = CameraMode.NORMAL;
        StopAnimCamera();
    }

    /// <summary>
    /// 使用するアニメの読み込み
    /// </summary>
    public void LoadAnimCamera()
    {
        if (mAnim == null) return;

        int cntAnim = 0;
        string[] animNames = new string[]{
            "Loginbonus/camera/qs02cm00",
            "Loginbonus/camera/qs02cm01"
        };
        foreach (string name in animNames)
        {
            AnimationClip clip = Resources.Load<AnimationClip>(name);
            // The {0:00} format names the clips "00" and "01" in load order.
            mAnim.AddClip(clip, string.Format("{0:00}", cntAnim));
            cntAnim++;
        }
    }

    protected override void OnAwake()
    {
        LoadAnimCamera();
        mCamScr = gameObject.GetComponent<Camera>();
    }

    protected override void OnUpdateNormal()
    {
        StepMove();

        base.OnUpdateNormal();
    }

    protected override void OnLateUpdateAnim()
    {

    }

    public Vector3 GetScreenPos(Vector3 wPos)
    {
        return mCamScr.WorldToScreenPoint(wPos);
    }

    public Vector3 GetSPUIScreenPos(Vector3 wPos)
    {
        Vector3 v = mCamScr.WorldToScreenPoint(wPos);
        // Setting z to 1 places the converted point one unit in front of the UI camera.
        v.z = 1;
        return mUICamScr.ScreenToWorldPoint(v);
    }

    void StepMove()
    {
        switch (mMainStep)
        {
            case CamStep.STOP:
                //処理なし
                break;
            case CamStep.SKIP_CAMERA:
                StepSkipCamera();
                break;
        }
    }

    void StepSkipCamera()
    {
        switch (mStep1)
        {
            // Step 0 never advances, so every normal-mode update places the camera at this fixed
            // pose again, with the current look point set equal to the target.
            case 0:
                mMoveTar = new Vector3(4.0f, 22f, -8f);
                mLookAtTar = new Vector3(3.8f, 21.7f, 0);
                mLookAtNow = mLookAtTar;
                mCamScr.fieldOfView = 70f;

                this.transform.position = mMoveTar;
                this.transform.LookAt(mLookAtTar);



                break;
        }
    }

    void OnDrawGizmos()
    {
    }
}
