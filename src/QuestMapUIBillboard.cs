/*
 * Each frame, copies the X Euler angle of a target transform, plus an offset, onto this object
 * while keeping its own Y and Z rotation.
 */
using UnityEngine;

public class QuestMapUIBillboard : MonoBehaviour {

	public Transform mLook;
    public float offset;

	float mLookAngle;

    public void SetLook(Transform tr , float offset = 0) {
        mLook = tr;
        this.offset = offset;
    }

	void Update () {
		UpdateLookAngle();
	}

	void UpdateLookAngle() {
		if(mLook == null) {
			return;
		}

		Vector3 look = mLook.rotation.eulerAngles;
        // This skips the rotation write when the target's X angle equals the stored angle plus the
        // offset.
        if(look.x == mLookAngle + offset) {
			return;
		}
        mLookAngle = look.x;

		Vector3 rot = transform.eulerAngles;
        transform.rotation = Quaternion.Euler(mLookAngle + offset, rot.y, rot.z);
	}
}
