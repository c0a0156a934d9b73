/*
 * Records whether an object on layer 9 is inside this collider. Both trigger and collision events
 * write to the goal flag or the area flag chosen by mHitType. Callers read the flags and call
 * Reset.
 */
using UnityEngine;

public class BaseballGoalScript : MonoBehaviour
{
    public enum HitType
    {
        Goal,   // ゴール
        Area,   // ゴールエリア
    };

    [SerializeField]
    private int mHitCount = 0;
    [SerializeField]
    private HitType mHitType = HitType.Goal;

    private bool mBallInGoal = false;
    private bool mBallInArea = false;
    private int mDepth = 0;

    public void Init(int hitCount, HitType hitType, int depth)
    {
        mHitCount = hitCount;
        mHitType = hitType;
        mDepth = depth;
    }

    /// <summary>
    /// The chosen flag holds the result of the latest enter or exit event.
    /// </summary>
    private void SetHitInOut(bool inout)
    {
        switch (mHitType)
        {
            case HitType.Goal:
                mBallInGoal = inout;
                break;
            case HitType.Area:
                mBallInArea = inout;
                break;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer == 9)
        {
            SetHitInOut(true);
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.layer == 9)
        {
            SetHitInOut(false);
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.layer == 9)
        {
            SetHitInOut(true);
        }
    }
    void OnCollisionExit(Collision col)
    {
        if (col.gameObject.layer == 9)
        {
            SetHitInOut(false);
        }
    }
    public bool IsBallInGoal()
    {
        return mBallInGoal;
    }
    public bool IsBallInArea()
    {
        return mBallInArea;
    }
    /// <summary>
    /// Clears both flags no matter which type this instance is.
    /// </summary>
    public void Reset()
    {
        mBallInGoal = false;
        mBallInArea = false;
    }
    public int GetHitCount()
    {
        return mHitCount;
    }
    public int GetDepth()
    {
        return mDepth;
    }
    public void SetDepth(int depth)
    {
        mDepth = depth;
    }
}
