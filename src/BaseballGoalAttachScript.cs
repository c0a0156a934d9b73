/*
 * Configures a baseball target prefab and fades its board when the ball comes near. Awake finds
 * the board mesh and the "scaleNode" under the first child, then applies the starting depth as a
 * render queue to every mesh under the scale node. Attach adds and initializes a
 * BaseballGoalScript on each "GoalCheckColl" object in the hierarchy. Update waits until the game
 * manager returns a ball, then each frame fades the board to half alpha while the ball is within
 * 15 units.
 */
using UnityEngine;
using DG.Tweening;

public class BaseballGoalAttachScript : MonoBehaviour
{
    [SerializeField]
    private int mHitCount = 0;
    [SerializeField]
    private BaseballGoalScript.HitType mHitType = BaseballGoalScript.HitType.Goal;
    [SerializeField]
    private BaseballGoalScript mBaseballGoal = null;

    private GameObject mBoard = null;
    private MeshRenderer mBoardMesh = null;
    private Transform mScaleNode = null;
    /// <summary>
    /// Set once the ball is found; from then on the lookup is skipped and the distance check runs
    /// instead.
    /// </summary>
    private bool mIsBallTransform = false;
    private Transform mBallTransform = null;
    private Transform mMyTransform = null;
    /// <summary>
    /// Last alpha state sent to the board, so a tween starts only when the state changes.
    /// </summary>
    private bool mAlphaEnable = false;
    private int mDepth = 0;

    private readonly float CheckBallDistance = 15.0f;
    private readonly int BaseRenderQueue = 2600;

    void Awake()
    {
		SetBoard();
        SetScaleNode();
        // mDepth is still its initial 0 here, so the render queue starts at 2600.
        SetDepth(mDepth);
    }

    void Start()
    {
        mMyTransform = transform;
    }

    void Update()
    {
        if (!mIsBallTransform)
        {
            GameObject ball = Singleton<GameManagerScript>.I.GetBallGo();
            if (ball != null)
            {
                mIsBallTransform = true;
                mBallTransform = ball.transform;
            }
        }
        else {
            // Only the ball's height is dropped; this object's own y stays in the distance.
            Vector3 ballPosXZ = mBallTransform.position;
            ballPosXZ.y = 0.0f;
            float distance = Vector3.Distance(mMyTransform.position, ballPosXZ);
            SetBoardAlphaHalf(distance < CheckBallDistance);
        }
    }

    private void SetBoardAlphaHalf(bool enable, float a = 0.5f)
    {
        // Runs only on a state change, so a ball sitting inside the radius does not restart the
        // tween every frame.
        if (mAlphaEnable != enable)
        {
            mAlphaEnable = enable;
            if (mBoardMesh != null)
            {
                Color c = mBoardMesh.material.color;
                // Keeps the current RGB and changes only alpha, which DOTween then animates over
                // 0.5 seconds.
                c.a = enable ? a : 1.0f;
                mBoardMesh.material.DOColor(c, 0.5f);
            }
        }
    }

    public void Attach()
    {
        AttachRecursiveCall(transform);
    }

    /// <summary>
    /// Offsets every mesh material under the scale node from the base queue, e.g. depth 3 gives
    /// 2603, and passes the depth on to the goal script if one is set.
    /// </summary>
    public void SetDepth(int depth)
    {
        mDepth = depth;
        if (mScaleNode != null)
        {
            SetDepthRenderQueue(mScaleNode, BaseRenderQueue + mDepth);
        }
        if (mBaseballGoal != null)
        {
            mBaseballGoal.SetDepth(mDepth);
        }
    }
    /// <summary>
    /// Walks depth-first and gives the same queue value to every MeshRenderer found, including t
    /// itself.
    /// </summary>
    private void SetDepthRenderQueue(Transform t, int renderQueue)
    {
        if (t == null)
        {
            return;
        }
        MeshRenderer m = t.GetComponent<MeshRenderer>();
        if (m != null)
        {
            m.material.renderQueue = renderQueue;
        }
        int c = t.childCount;
        for (int i = 0; i < c; ++i)
        {
            SetDepthRenderQueue(t.GetChild(i), renderQueue);
        }
    }
    /// <summary>
    /// Adds a new component to each "GoalCheckColl" node found; mBaseballGoal keeps the last one
    /// visited in depth-first order.
    /// </summary>
    private void AttachRecursiveCall(Transform t)
    {
        if (t == null)
        {
            return;
        }
        if (t.name == "GoalCheckColl")
        {
            mBaseballGoal = t.gameObject.AddComponent<BaseballGoalScript>();
            mBaseballGoal.Init(mHitCount, mHitType, mDepth);
        }
        int c = t.childCount;
        for (int i = 0; i < c; ++i)
        {
            AttachRecursiveCall(t.GetChild(i));
        }
    }

    /// <summary>
    /// A hit type outside both cases leaves mBoard and mBoardMesh null, and the alpha fade then
    /// does nothing.
    /// </summary>
    private void SetBoard()
    {
        switch (mHitType)
        {
            case BaseballGoalScript.HitType.Area:
                SetBoardArea();
                break;
            case BaseballGoalScript.HitType.Goal:
                SetBoardGoal();
                break;
        }
    }
    /// <summary>
    /// The board is the first child of the first child's first child whose name contains "target_".
    /// Any missing level stops the search with no board set.
    /// </summary>
    private void SetBoardGoal()
    {
        Transform p = transform;
        if (p.childCount < 1)
        {
            return;
        }
        p = transform.GetChild(0);
        if (p == null)
        {
            return;
        }
        if (p.childCount < 1)
        {
            return;
        }
        p = p.GetChild(0);
        if (p == null)
        {
            return;
        }
        int c = p.childCount;
        for (int i = 0; i < c; ++i)
        {
            Transform t = p.GetChild(i);
            if (t.name.IndexOf("target_") != -1)
            {
                mBoard = t.gameObject;
                if (mBoard != null)
                {
                    mBoardMesh = mBoard.GetComponent<MeshRenderer>();
                }
                break;
            }
        }
    }
    /// <summary>
    /// For the area type, the board is the first child of the first child.
    /// </summary>
    private void SetBoardArea()
    {
        Transform p = transform;
        if (p.childCount < 1)
        {
            return;
        }
        p = transform.GetChild(0);
        if (p == null)
        {
            return;
        }
        if (p.childCount < 1)
        {
            return;
        }
        p = p.GetChild(0);
        if (p == null)
        {
            return;
        }
        mBoard = p.gameObject;
        if (mBoard != null)
        {
            mBoardMesh = mBoard.GetComponent<MeshRenderer>();

        }
    }

    public BaseballGoalScript GetBaseballGoal()
    {
        return mBaseballGoal;
    }

    /// <summary>
    /// Looks for a child named "scaleNode" only directly under the first child; if none is found,
    /// ChangeScale and the render-queue depth do nothing.
    /// </summary>
    public void SetScaleNode()
    {
        Transform p = transform;
        if (p.childCount < 1)
        {
            return;
        }
        p = transform.GetChild(0);
        if (p == null)
        {
            return;
        }
        Transform scale = p.FindChild("scaleNode");
        if (scale != null)
        {
            mScaleNode = scale;
        }
    }
    public void ChangeScale(Vector3 scale)
    {
        if (mScaleNode != null)
        {
            mScaleNode.localScale = scale;
        }
    }

    public int GetHitCount()
    {
        return mHitCount;
    }
}
