/*
 * Each frame, orbits the camera by rotating the base offset 15° about X and mCamYRot about Y, adds
 * mCamOffset, and aims at a point 1.3 up.
 */
using UnityEngine;

/// <summary>
/// GACHA用カメラ制御
/// </summary>
public class GachaChrCamera : MonoBehaviour 
{

	private float		mCamYRot;
	

	private Vector3 mBasePos = new Vector3(0, 0, -3);
	
	
	private Vector3 mCamOffset = new Vector3(0, 0, 0);

	/// <summary>
	/// 
	/// </summary>
	private void Start() 
	{
		transform.position = mBasePos;
			
	}
	
	private void Update()
	{
		transform.position = Quaternion.Euler(15, mCamYRot, 0) * mBasePos + mCamOffset;
		transform.LookAt(new Vector3(0, 1.3f, 0) + mCamOffset, Vector3.up);
		
	}

}
