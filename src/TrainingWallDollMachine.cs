/*
 * Builds a row of wall figures and controls how many stand. Awake spawns the prefab as a child or
 * uses the PracticeObject_04 child, collects the root/body children whose names contain "_rot"
 * with their default local positions, and gives each one's first child a TrainingWallDoll that
 * reports back here. SetDollNum spreads the first num figures around the centre and drops the rest
 * below ground. Hits set isHitDoll until Reset clears it.
 */
using UnityEngine;

public class TrainingWallDollMachine : MonoBehaviour
{
    const int DOLL_NUM_MAX = 6; 
    /// <summary>
    /// Local height given to unused figures so they sit below the field.
    /// </summary>
    const float DOLL_THROUGH_VALUE = -2f;
    public Object prefab;
    Transform mWallDoll;
    Transform[] mPointTrs; // 座標変更人形
    /// <summary>
    /// Authored local positions in body child order; the x gap between the first two sets the
    /// spacing in SetDollNum.
    /// </summary>
    Vector3[] mDefaultPoint;
    //                             人形0 1  2     3    4    5
    //                                    左←→右
    readonly float[][] POSITION_TBL = new float[][]{ new float[DOLL_NUM_MAX], // 0体
                                                     new float[DOLL_NUM_MAX], // 1体
                                                     new float[]{ -0.5f, 0.5f, 00f, 00f, 00f, 00f }, 
                                                     new float[]{ -1f, 0f, 1f, 0f, 0f, 0f }, 
                                                     new float[]{ -1.5f, -0.5f, 0.5f, 1.5f, 0f, 0f }, 
                                                     new float[]{ -2f, -1f, 0f, 1f, 2f, 0f }, 
                                                     new float[]{ -2.5f, -1.5f, -0.5f, 0.5f, 1.5f, 2.5f } };
    //-----------------------------------------------------------------------------
    public bool isHitDoll { get; private set; } //!< ボールが人形に当ったかどうか

    //=============================================================================
    void Awake ()
    {
        if (prefab) {
            GameObject go = Instantiate (prefab) as GameObject;
            transform.SetChild (go.transform, false);
            mWallDoll = go.transform;
            mWallDoll.localPosition = Vector3.zero;
            mWallDoll.localScale = Vector3.one;
            mWallDoll.localRotation = Quaternion.identity;
        } else {
            mWallDoll = transform.FindChild ("PracticeObject_04");
        }

        // 座標の初期化
        Transform root = mWallDoll.FindChild ("root");
        Transform body = root.FindChild ("body");
        // Two passes use the same "_rot" filter, so the arrays are sized and filled exactly.
        int coutn = 0;
        for (int i = 0; i < body.childCount; ++i) {
            Transform tr = body.GetChild (i);
            if (tr.name.Contains ("_rot")) {
                ++coutn;
            }
        }
        mPointTrs = new Transform[coutn];
        mDefaultPoint = new Vector3[coutn];

        int count = 0, indx = 0;
        for (; count < body.childCount; ++count) {
            Transform tr = body.GetChild (count);
            if (tr.name.Contains ("_rot")) {
                mPointTrs [indx] = tr;
                mDefaultPoint [indx] = mPointTrs [indx].transform.localPosition;
                ++indx;
            }
        }

        // 人型にコリジョンを被せる
        foreach (Transform tr in mPointTrs) {
            // The collider goes on the first child of each "_rot" transform, and eventTarget
            // routes its hits to OnHitWallDoll here.
            GameObject go = tr.GetChild (0).gameObject;
            TrainingWallDoll dol = go.AddComponent <TrainingWallDoll> ();
            dol.eventTarget = gameObject;
        }

        Reset ();
    }
    //-----------------------------------------------------------------------------
    public void Reset ()
    {
        isHitDoll = false;
    }
    //-----------------------------------------------------------------------------
    // 最大6体
    // 人形の配置は左から行っていく
    public void SetDollNum (int num)
    {
        float[] pos;
        // Each table row holds multiples of the spacing centred on zero; num of 7 or more uses the
        // six-figure row.
        if (num < POSITION_TBL.Length) {
            pos = POSITION_TBL [num];
        } else {
            pos = POSITION_TBL [POSITION_TBL.Length - 1];		
        }
        // Example: defaults 0.8 apart and num 3 give x of -0.8, 0 and 0.8 to the first three
        // figures, while the rest get x 0 and y -2; at least two "_rot" figures are needed, and at
        // most six since rows have six entries.
        float demi = mDefaultPoint [1].x - mDefaultPoint [0].x;
        for (int i = 0; i < mPointTrs.Length; ++i) {
            Vector3 tmp = mPointTrs [i].transform.localPosition;
            tmp.x = pos [i] * demi;
            tmp.y = (i < num) ? mDefaultPoint [i].y : DOLL_THROUGH_VALUE;
            mPointTrs [i].transform.localPosition = tmp;
        }
    }
    //-----------------------------------------------------------------------------
    void OnHitWallDoll (TrainingWallDoll doll)
    {
        // Stays true until Reset, so several hits in one attempt count once.
        isHitDoll = true;
    }
}
