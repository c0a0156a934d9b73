/*
 * Spins the object around its Y axis at mSpeed degrees per second, starting from the angle given
 * to Init.
 */
using UnityEngine;

public class TownObjAnimRot : MonoBehaviour
{
    public enum Rot
    {
        NONE,
        X,
        Y,
        Z,
    }
    void Update ()
    {
        mCurrAngle += mSpeed * Time.deltaTime;
	    gameObject.transform.rotation = Quaternion.Euler(0, mCurrAngle , 0);
	}

    public void Init( TownObjAnimRot.Rot rot, float speed, float firstAngle = 0)
    {
        mSpeed = speed;
        mRot = rot;
        mCurrAngle = firstAngle;
    }

    TownObjAnimRot.Rot mRot;
    float mSpeed;
    float mCurrAngle;
    int mStep1;
}
