/*
 * Keeps a shadow on the ground. Every frame it pins the world height to mGroundHeight (0 until
 * set), keeps x and z, and resets local scale to one.
 */
using UnityEngine;

public class TeamShadow : MonoBehaviour {
	
	private float mGroundHeight;
	
	private static readonly Vector3 VECTOR3_ONE = new Vector3(1f,1f,1f);

	public void SetDefaultHeight(float h){
		mGroundHeight = h;
	}

	private Vector3 m_TmpPos;
	
	private Transform _transform;
	
	// Use this for initialization
	void Awake () {
		_transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		m_TmpPos = _transform.position;
		m_TmpPos.y = mGroundHeight;
		_transform.position = m_TmpPos;
		_transform.localScale = VECTOR3_ONE;
	}
}
