/*
 * Decides whether a movement step crosses the gate between StartTrs and EndTrs, working on the XZ
 * plane only. Check copies the current endpoints and the step into the 2D work fields and builds
 * the line through the gate. It then finds where the step meets that line and, unless endless is
 * set, also requires the meeting point to lie between the endpoints. Heights are ignored
 * throughout.
 */
using UnityEngine;

public class PassCheckPoint : MonoBehaviour
{
    public Transform StartTrs;
    public Transform EndTrs;

    Vector2 mA;
    Vector2 mB;
    Vector2 mABNorm;

    Vector2 mWorkPos;
    Vector2 mWorkDir;

    /// <summary>
    /// Midpoint of the two endpoints in full 3D, read live from the transforms.
    /// </summary>
    public Vector3 centerPos {
        get {
            Vector3 diff = EndTrs.position - StartTrs.position;
            return StartTrs.position + (diff * 0.5f);
        }
    }
    //=============================================================================
    void Awake ()
    {
        mA = new Vector2 ();
        mB = new Vector2 ();
        mABNorm = new Vector2 ();
        mWorkPos = new Vector2 ();
        mWorkDir = new Vector2 ();
    }
    //-----------------------------------------------------------------------------
    public bool Check (Vector3 pos, Vector3 ray, bool endless = false)
    {
        UpdatePos (pos, ray);

        Vector2 abVec = new Vector2 (mB.x - mA.x, mB.y - mA.y);
        abVec = abVec.normalized;
        // Perpendicular to AB, so the gate line is n·X + d = 0 with d from the next line.
        mABNorm.x = -(abVec.y);
        mABNorm.y = +(abVec.x);
    
        float d = -Vector2.Dot (mA, mABNorm);
        // Fraction of ray needed to reach the line from pos; t in (0,1] means the step pos→pos+ray
        // reaches it. Example: A (0,0), B (2,0), pos (1,-1), ray (0,2) give n (0,1), d 0, t 0.5. A
        // ray parallel to the gate makes the denominator zero and t fails the range test.
        float t = -(Vector2.Dot (mABNorm, mWorkPos) + d) / Vector2.Dot (mABNorm, mWorkDir);
        if (0f < t && t <= 1f) {
            if (endless) {
                return true;
            } else {
                Vector2 P = new Vector2 (mWorkPos.x + (mWorkDir.x * t), mWorkPos.y + (mWorkDir.y * t));
                Vector2 AP = new Vector2 (P.x - mA.x, P.y - mA.y);
                Vector2 BP = new Vector2 (P.x - mB.x, P.y - mB.y);
                // A negative dot product means P lies strictly between A and B; in the example P
                // (1,0) gives AP (1,0), BP (-1,0), r -1, so the gate counts as crossed.
                float r = Vector2.Dot (AP, BP);
            
                if (r < 0f) {
                    return true;
                }
            }
        }
        return false;
    }
    //-----------------------------------------------------------------------------
    void UpdatePos (Vector3 pos, Vector3 ray)
    {
        mWorkPos.x = pos.x;
        // The 3D z becomes the 2D y here and in the endpoints below.
        mWorkPos.y = pos.z;

        mWorkDir.x = ray.x;
        mWorkDir.y = ray.z;

        // Endpoints are reread on every call, so gate transforms moved at runtime are honored.
        Vector3 sp = StartTrs.position;
        mA.x = sp.x;
        mA.y = sp.z;
    
        Vector3 ep = EndTrs.position;
        mB.x = ep.x;
        mB.y = ep.z;
    }
}
