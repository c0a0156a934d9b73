/*
 * Eases an assigned camera toward a target position and rotation over a set time, with Update
 * doing the work each frame. The SetInterpolate overloads store a target and start a run. SetPos
 * and SetPosLookAt either retarget a run in progress or move the camera immediately. Starting a
 * run does nothing until a camera is assigned.
 */
using UnityEngine;

public class TeamCamInterpolate : MonoBehaviour {
	
	bool mInterpolate;
	Vector3 mTargetCamPos;
	Quaternion mTargetCamQuat;
	
	float mInterpolateNowTime;
	float mInterpolateTotalTime = 1f;
	
	[SerializeField]
	Camera mTargetCam;
	
	public void SetTargetCam(Camera cam){
		mTargetCam = cam;
	}
	
	/// <summary>
	/// Uses this component's own transform as the target, so the camera travels to wherever this
	/// object sits.
	/// </summary>
	public void SetInterpolate(float time){
		if(mTargetCam == null){
			return;
		}
		mTargetCamPos = gameObject.transform.position;
		mTargetCamQuat = gameObject.transform.rotation;
		mInterpolateTotalTime = time;
		mInterpolateNowTime = time;
		mInterpolate = true;
	}
	
	public bool IsInterpolate(){
		return mInterpolate;
	}
	
	public void SetInterpolate(Vector3 target_pos,Quaternion target_quat,float time){
		if(mTargetCam == null){
			return;
		}
		mTargetCamPos = target_pos;
		mTargetCamQuat = target_quat;
		mInterpolateTotalTime = time;
		mInterpolateNowTime = time;
		mInterpolate = true;
	}
	
	/// <summary>
	/// Takes the camera's current rotation as the target, so only the position changes.
	/// </summary>
	public void SetInterpolatePos(Vector3 target_pos,float time){
		if(mTargetCam == null){
			return;
		}
		mTargetCamPos = target_pos;
		mTargetCamQuat = mTargetCam.gameObject.transform.rotation;
		mInterpolateTotalTime = time;
		mInterpolateNowTime = time;
		mInterpolate = true;
	}
	
	public void SetPosLookAt(Vector3 pos,Vector3 lookat,bool force_interpolate = false){
		// With force_interpolate and no run active, only the stored target changes; nothing moves,
		// because mInterpolate stays false.
		if(mInterpolate || force_interpolate){
			mTargetCamPos = pos;
			mTargetCamQuat.SetLookRotation(lookat-pos);
		}
		else{
			mTargetCam.gameObject.transform.position = pos;
			mTargetCam.gameObject.transform.rotation = Quaternion.LookRotation((lookat-pos).normalized);
		}
	}
	
	public void SetPos(Vector3 pos){
		if(mInterpolate){
			mTargetCamPos = pos;
		}
		else{
			mTargetCam.gameObject.transform.position = pos;
		}
	}
	
	// Use this for initialization
	void Awake () {
		mInterpolate = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(mTargetCam == null){
			return;
		}
		
		if(!mInterpolate){
			return;
		}

		mInterpolateNowTime-=Time.deltaTime;

		if(mInterpolateNowTime <= 0f){
			mInterpolate = false;
			mTargetCam.gameObject.transform.position = mTargetCamPos;
			mTargetCam.gameObject.transform.rotation = mTargetCamQuat;
		}
		else{
			// rate climbs from 0 to 1. Each frame blends from the camera's current pose rather
			// than the start pose, so most of the motion happens early. Example: with a 1s total
			// and 0.25s left, rate is 0.75, and the camera covers three quarters of the remaining
			// gap. A time of 0 snaps on the first frame and never reaches this division.
			float rate = 1f - (mInterpolateNowTime/mInterpolateTotalTime);
			mTargetCam.gameObject.transform.position = mTargetCam.gameObject.transform.position * (1f-rate) + mTargetCamPos * rate;
			mTargetCam.gameObject.transform.rotation = Quaternion.Slerp(mTargetCam.gameObject.transform.rotation,mTargetCamQuat, rate);
		}
	}
}
