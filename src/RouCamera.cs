/*
 * Drives the roulette camera through a CamStep state machine on top of CameraBase. SetCamera picks
 * the step and sub-step, and each OnUpdateNormal runs that step's handler, which writes mMoveTar,
 * mLookAtTar and mCamDelta. It then calls the base update and finally adds any quake offset.
 * ResetDemoStart, SetChrCam and SetQuake preset positions, targets or shake before or alongside a
 * step, and gizmos draw the current targets in the editor.
 */
using UnityEngine;
using Soccer.Common;

public class RouCamera : CameraBase {
	//==============================================================================
	// 定数宣言部
	//==============================================================================
    /// <summary>
    /// 進行ステップ.
    /// </summary>
    public enum CamStep
    {
        NORMAL,

        FOCUS_ROULETTE,

        STOP,
        
        DEMO,

        /// <summary>
        /// キャラ表示型のルーレットに設定.
        /// </summary>
        CHR_ROULETTE,

        /// <summary>
        /// キャラ表示型のルーレット、準備が終わるまで待期処理.
        /// </summary>
        CHR_ROULETTE_WAIT,
    }

	//==============================================================================
	// 変数宣言部
	//==============================================================================

	//--------------------------------------------------

	Camera mCamScr;

    CamStep mStep0;

    /// <summary>
    /// Start position shared by ResetDemoStart and the DEMO step.
    /// </summary>
    Vector3 mDemoFirstPos = new Vector3(-0.003969464f, 7.022603f, -4.488788f);

    /// <summary>
    /// デモ開始時の向き.
    /// </summary>
    Quaternion mDemoFirstQuat = Quaternion.Euler(56.4f, 0, -2.1f);

    /// <summary>
    /// Character focus point; SetChrCam overwrites it before CHR_ROULETTE reads it.
    /// </summary>
    Vector3 mRouTarPos = new Vector3(0, 1.3f, -2);

	float mQuakePow;

    /// <summary>
    /// Quake power is multiplied by this on each AddQuake call, not per second.
    /// </summary>
    const float QUAKE_FRIC = 0.7f;
    
	/// <summary>
	/// パターン
	/// </summary>
	int mQuakeStep;

    /// <summary>
    /// Shake offsets stay zero until SetQuake fills them from the current right and up axes.
    /// </summary>
    Vector3[] mQuakePos = new Vector3[]{ new Vector3(), new Vector3(), new Vector3(), new Vector3() };

    //--------------------------------------------------

	public void SetCamera(CamStep step, int step1 = 0, int step2 = 0)
    {
		// Resets the base mode to NORMAL and stops any camera animation, so the new step's handler
		// runs from step1 on the next update.
		mStep0 = step;
        mStep1 = step1;
		mCamMode = CameraMode.NORMAL;
		StopAnimCamera();
	}

	// --------------------------------------------------
	// シーン内オーバーライド
	// --------------------------------------------------
	protected override void OnAwake() {
		mCamScr = GetComponent<Camera>();
		LoadCameraAnimClips(ResourceInfo.Roulette.Camera().path);
        IsCameraActive = true;

        // Initial mCamDelta; the step handlers overwrite it.
        mCamDelta = 0.2f;
	}

	protected override void OnUpdateNormal() {
		switch(mStep0) {
            case CamStep.NORMAL: StepNormal(); break;
            case CamStep.FOCUS_ROULETTE: StepFocusRoulette(); break;
            case CamStep.STOP: break;
            case CamStep.DEMO: StepDemo(); break;

            case CamStep.CHR_ROULETTE_WAIT:
                this.StepChrRouletteWait();
                break;

            case CamStep.CHR_ROULETTE: 
                this.StepChrRoulette(); 
                break;
        }

        // The quake is added after the base update, so the shake sits on top of whatever position
        // that update leaves.
        base.OnUpdateNormal();

        this.AddQuake();
	}

    /// <summary>
    /// 通常.
    /// </summary>
    private void StepNormal() {
        switch(mStep1) {
            case 0:
				
				Vector3 movePos = new Vector3 (0, 4.3f, 5.0f);
				// Euler(32, 180, 0) turns forward to face -z, tilted 32 degrees down; the look
				// target sits 100 units along that direction.
				Vector3 targetDir = Quaternion.Euler(32f, 180, 0) * Vector3.forward;

				mMoveTar = movePos;
				mLookAtTar = movePos + targetDir * 100.0f;

                mCamDelta = 0.1f;
                mStep1 += 1;
                break;

            case 1:
                break;
		}
	}

    /// <summary>
    /// フォーカスルーレット.
    /// </summary>
    private void StepFocusRoulette() {
        switch(mStep1) {
            case 0:
				Vector3 movePos = new Vector3 (-1.04f, 2.69f, 3.005f);
				Vector3 targetDir = Quaternion.Euler (35.1f, 152.2f, -2.05f) * Vector3.forward;

				mMoveTar = movePos;
				mLookAtTar = movePos + targetDir * 100.0f;

                mStep1 += 1;
                break;

            case 1:
                break;
		}
	}

    /// <summary>
    /// デモ開始状態にリセット.
    /// </summary>
    public void ResetDemoStart()
    {
        this.transform.position = mDemoFirstPos;
        mMoveTar = this.transform.position;
        // (0, -0.32, 0.68) normalised points forward about 25 degrees below horizontal. The camera
        // aims 10 units along it, with current and target look points equal.
        mLookAtNow = mMoveTar + (                 (-Vector3.up * 0.32f) + (Vector3.forward * 0.68f)).normalized * 10.0f;
        mLookAtTar = mLookAtNow;
        this.gameObject.transform.LookAt(mLookAtTar);
    }

    /// <summary>
    /// デモ.
    /// </summary>
    private void StepDemo() {
        switch(mStep1) {
            case 0:
                mStep1 += 1;

                this.transform.position = mDemoFirstPos;
                var qt = mDemoFirstQuat;
                mMoveTar = this.transform.position;
                mLookAtTar = mMoveTar + qt * Vector3.forward * 10.0f;
                // Here the current look point keeps that shallow angle while the target uses
                // mDemoFirstQuat, so the two start apart.
                mLookAtNow = mMoveTar + (                 (-Vector3.up * 0.32f) + (Vector3.forward * 0.68f)).normalized * 10.0f;
                this.gameObject.transform.LookAt(mLookAtTar);

                // mCamDelta is held at 0 for 0.2 s, then grows by 0.1 per second with no cap while
                // DEMO lasts.
                mCamDelta = 0;
                mTimer1 = 0;
                break;

            case 1:
                mTimer1 += Time.deltaTime;

                if (0.2f < mTimer1)
                {
                    mStep1 += 1;
                }
                break;

            case 2:
                mCamDelta += 0.1f * Time.deltaTime;
                break;
		}
	}

    // キャラ表示型処理.
    #region キャラ表示型処理

    /// <summary>
    /// 完成したキャラクター情報をセット.
    /// </summary>
    /// <param name="tarGo"></param>
    public void SetChrCam(GameObject tarGo)
    {
        mRouTarPos = tarGo.transform.position;
        // Aims 0.2 above the character's origin.
        mRouTarPos.y += 0.2f;
        SetCamera(CamStep.CHR_ROULETTE);
    }

    /// <summary>
    /// キャラクター型ルーレットの停止待機処理.
    /// </summary>
    private void StepChrRouletteWait()
    {
        switch (mStep1)
        {
            case 0:
                mStep1 += 1;
                mTimer1 = 0;

                var pos = new Vector3(0, 2.0f, -4.0f);
                this.transform.position = pos;

                mLookAtTar = new Vector3(0, 0.7f, 0);

                // Current and target look points are equal and mCamDelta is 0, so the view snaps
                // from (0, 2, -4) onto (0, 0.7, 0).
                mLookAtNow = mLookAtTar;
                mCamDelta = 0;
                this.gameObject.transform.LookAt(mLookAtTar);

                break;

            case 1:
                break;
        }
    }

    private void StepChrRoulette()
    {
        switch (mStep1)
        {
            case 0:
                mStep1 += 1;
                mTimer1 = 0;

                Vector3 dir = mRouTarPos - this.transform.position;
                var dirLen = dir.magnitude;
                // The move target is 80% of the way to the character. From (0, 2, -4) towards (0,
                // 1.2, 0) the direction is (0, -0.8, 4), giving (0, 1.36, -0.8).
                mMoveTar = this.transform.position + dir.normalized * dirLen * 0.8f;
                mLookAtTar = mRouTarPos;

                mCamDelta = 0.1f;
                mTimer1 = 0;
                break;

            case 1:
                mCamDelta += 1.4f * Time.deltaTime;

                mTimer1 += Time.deltaTime;
                // After 0.35 s mCamDelta has climbed from 0.1 to about 0.59. It then drops to 0.07
                // and the move target pulls back 0.4 in z.
                if (0.35f < mTimer1)
                {
                    mStep1 += 1;
                    mCamDelta = 0.07f;
                    mMoveTar.z -= 0.4f;
                }

                break;

            case 2:
                break;

        }
    }
    #endregion

    /// <summary>
    /// 振動カメラの追加.
    /// </summary>
    private void AddQuake() {
        // Decay happens before the threshold check: from the default 0.2 the power runs 0.14,
        // 0.098 and so on, and shaking stops after 8 calls. mQuakeStep rises first, so the offsets
        // cycle -right, up, -up, right.
        mQuakePow = mQuakePow * QUAKE_FRIC;
        if (0.01f < mQuakePow) {
            mQuakeStep++;
            this.gameObject.transform.position += this.mQuakePos[mQuakeStep % mQuakePos.Length] * mQuakePow;
        }
	}

    /// <summary>
    /// 振動カメラのセット.
    /// </summary>
    /// <param name="pow"></param>
    public void SetQuake(float pow = 0.2f) {
        mQuakePow = pow;
        // The axes are captured here, so later rotation does not change the shake directions;
        // vertical offsets are half the size of horizontal ones.
        this.mQuakePos[0] = this.gameObject.transform.right;
        this.mQuakePos[1] = -this.gameObject.transform.right;
        this.mQuakePos[2] = this.gameObject.transform.up * 0.5f;
        this.mQuakePos[3] = -this.gameObject.transform.up * 0.5f;
    }
    
	/// <summary>
	/// Applies the same shake from the base's animation late update, so the power decays there as
	/// well.
	/// </summary>
	protected override void OnLateUpdateAnim() {
		// アニメーション上書き.
        this.AddQuake();
	}

    /// <summary>
    /// Editor aid: a yellow line from the move target to the look target, a blue sphere of radius
    /// 0.5 at the move target and a red sphere of radius 1 at the look target.
    /// </summary>
    void OnDrawGizmos()
    {
		Gizmos.color = Color.red;
		Gizmos.matrix = Matrix4x4.identity;
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(mMoveTar, mLookAtTar);
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(mMoveTar, 0.5f);
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(mLookAtTar, 1.0f);
	}
}
