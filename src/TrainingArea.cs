/*
 * Describes a rectangular ground area, kept in mAreaRect with world x as the rect's x and world z
 * as its y, taken from the lbTrs and rtTrs corners. SetPlaceInfo and SetPlaceInfoFormation move
 * the corners, the boundary line objects and, for formation play, two goals, then rebuild the
 * rect. Check and GetPtcCrossPosXZ use the rect to test points and to find where a path leaves the
 * area. Check also refreshes the rect, so the public getters reflect the rect as of the last
 * Awake, placement or Check. This class only moves ltTrs and rbTrs, never reads them.
 */
using UnityEngine;

public class TrainingArea : MonoBehaviour
{
    public Transform lbTrs;
    public Transform rtTrs;
    public Transform ltTrs;
    public Transform rbTrs;

    /// <summary>
    /// May hold a negative width after SetPlaceInfo, as explained there.
    /// </summary>
    Rect mAreaRect;
    Vector2 mWorkPos;

    public float x { get { return mAreaRect.x; } }
    public float y { get { return mAreaRect.y; } }
    /// <summary>
    /// The centre is returned at height 0.
    /// </summary>
    public Vector3 centerPos { get { return new Vector3 (mAreaRect.center.x, 0f, mAreaRect.center.y); } }
    public float width { get { return mAreaRect.width; } }
    public float height { get { return mAreaRect.height; } }

    public Rect areaRect { get { return mAreaRect; } }
    //=============================================================================
    void Awake ()
    {
        mAreaRect = new Rect ();
        mAreaRect.xMax = rtTrs.transform.position.x;
        mAreaRect.yMax = rtTrs.transform.position.z;
        mAreaRect.xMin = lbTrs.transform.position.x;
        mAreaRect.yMin = lbTrs.transform.position.z;
    
        mWorkPos = new Vector2 ();
    }
    //-----------------------------------------------------------------------------
    public void SetPlaceInfo (Vector3 pos, float sizex, float sizez)
    {
        // Half sizes; sizex 10 and sizez 6 give dx 5 and dz 3.
        float dx = sizex * 0.5f;
        float dz = sizez * 0.5f;
        // Here lbTrs sits at +dx and rtTrs at -dx, so the rect built below has xMin = pos.x + dx
        // and a width of -sizex; Check passes allowInverse true so Contains still accepts points
        // inside it.
        lbTrs.position = pos + new Vector3 (dx, 0.0f, -dz);
        rtTrs.position = pos + new Vector3 (-dx, 0.0f, +dz);
        ltTrs.position = pos + new Vector3 (dx, 0.0f, +dz);
        rbTrs.position = pos + new Vector3 (-dx, 0.0f, -dz);
    
        // Children 0–3 of lineGroup are the boundary lines; each is put at a corner, 0.1 above the
        // area, and stretched along its local z.
        Transform lineTrs = transform.FindChild ("lineGroup");
        lineTrs.GetChild (0).position = pos + new Vector3 (dx, 0.1f, -dz);
        lineTrs.GetChild (1).position = pos + new Vector3 (-dx, 0.1f, +dz);
        lineTrs.GetChild (2).position = pos + new Vector3 (dx, 0.1f, +dz);
        lineTrs.GetChild (3).position = pos + new Vector3 (-dx, 0.1f, -dz);
    
        lineTrs.GetChild (0).localScale = new Vector3 (1f, 1f, sizex);
        lineTrs.GetChild (1).localScale = new Vector3 (1f, 1f, sizex);
        lineTrs.GetChild (2).localScale = new Vector3 (1f, 1f, sizez);
        lineTrs.GetChild (3).localScale = new Vector3 (1f, 1f, sizez);
    
        lineTrs.GetChild (0).rotation = Quaternion.Euler (0f, 90f, 0f);
        lineTrs.GetChild (1).rotation = Quaternion.Euler (0f, 270f, 0f);
        lineTrs.GetChild (2).rotation = Quaternion.Euler (0f, 0f, 0f);
        lineTrs.GetChild (3).rotation = Quaternion.Euler (0f, 180f, 0f);
    
        // Rebuilt from the moved corners so later tests use the new placement.
        mAreaRect = new Rect ();
        mAreaRect.xMax = rtTrs.transform.position.x;
        mAreaRect.yMax = rtTrs.transform.position.z;
        mAreaRect.xMin = lbTrs.transform.position.x;
        mAreaRect.yMin = lbTrs.transform.position.z;
    }
    //-----------------------------------------------------------------------------
    public void SetPlaceInfoFormation (Vector3 pos, float sizex, float sizez, float goalSize, float goalHight,
                                       System.Action team0HitCallBack, System.Action team1HitCallBack)
    {
        // Example: sizex 20, sizez 30 and goalSize 6 give dx 10, dz 15, oneDx 7 for each stretch
        // of end line beside a goal, and halfGs 3.
        float dx = sizex * 0.5f;
        float dz = sizez * 0.5f;
        float oneDx = (sizex - goalSize) * 0.5f; // 片側のX
        float halfGs = goalSize * 0.5f;
        // Unlike SetPlaceInfo, lbTrs is the low-x, low-z corner and rtTrs the high one, so this
        // rect has positive width and height.
        lbTrs.position = pos + new Vector3 (-dx, 0.0f, -dz);
        rtTrs.position = pos + new Vector3 (+dx, 0.0f, +dz);
        ltTrs.position = pos + new Vector3 (-dx, 0.0f, +dz);
        rbTrs.position = pos + new Vector3 (+dx, 0.0f, -dz);
    
        Transform lineTrs = transform.FindChild ("lineGroup");
        // Eight lines: 0–3 are the end-line pieces of length oneDx on the z edges, 4 and 5 the
        // full sidelines of length sizez, 6 and 7 pieces of length goalSize; no rotation is set
        // here, so each keeps its current one.
        lineTrs.GetChild (0).position = pos + new Vector3 (+dx, 0.1f, +dz);
        lineTrs.GetChild (1).position = pos + new Vector3 (-dx + oneDx, 0.1f, +dz);
        lineTrs.GetChild (2).position = pos + new Vector3 (-dx + oneDx, 0.1f, -dz);
        lineTrs.GetChild (3).position = pos + new Vector3 (+dx, 0.1f, -dz);
        lineTrs.GetChild (4).position = pos + new Vector3 (+dx, 0.1f, +dz);
        lineTrs.GetChild (5).position = pos + new Vector3 (-dx, 0.1f, +dz);
        lineTrs.GetChild (6).position = pos + new Vector3 (+dx - oneDx, 0.1f, +dz);
        lineTrs.GetChild (7).position = pos + new Vector3 (+dx - oneDx, 0.1f, -dz);
    
        lineTrs.GetChild (0).localScale = new Vector3 (1f, 1f, oneDx);
        lineTrs.GetChild (1).localScale = new Vector3 (1f, 1f, oneDx);
        lineTrs.GetChild (2).localScale = new Vector3 (1f, 1f, oneDx);
        lineTrs.GetChild (3).localScale = new Vector3 (1f, 1f, oneDx);
        lineTrs.GetChild (4).localScale = new Vector3 (1f, 1f, sizez);
        lineTrs.GetChild (5).localScale = new Vector3 (1f, 1f, sizez);
        lineTrs.GetChild (6).localScale = new Vector3 (1f, 1f, goalSize);
        lineTrs.GetChild (7).localScale = new Vector3 (1f, 1f, goalSize);
    
        Transform goalRoot = transform.FindChild ("Goal");
        // 0
        {
            // Goal_0 stands on the +z edge and receives team0HitCallBack; its children 0 and 1 go
            // to ±halfGs across x, and child 2 must carry a MiniGoalScript. Goal_1 mirrors this on
            // the -z edge with team1HitCallBack.
            Transform goalTrs = goalRoot.FindChild ("Goal_0");
            goalTrs.position = pos + new Vector3 (0f, 0.0f, +dz);
            goalTrs.GetChild (0).localPosition = new Vector3 (+halfGs, 0f, 0f);
            goalTrs.GetChild (1).localPosition = new Vector3 (-halfGs, 0f, 0f);
            MiniGoalScript mgs = goalTrs.GetChild (2).GetComponent<MiniGoalScript> ();
            mgs.Init (goalSize, goalHight, team0HitCallBack);
        }
        // 1
        {
            Transform goalTrs = goalRoot.FindChild ("Goal_1");
            goalTrs.position = pos + new Vector3 (0f, 0.0f, -dz);
            goalTrs.GetChild (0).localPosition = new Vector3 (+halfGs, 0f, 0f);
            goalTrs.GetChild (1).localPosition = new Vector3 (-halfGs, 0f, 0f);
            MiniGoalScript mgs = goalTrs.GetChild (2).GetComponent<MiniGoalScript> ();
            mgs.Init (goalSize, goalHight, team1HitCallBack);
        }
    
        mAreaRect = new Rect ();
        mAreaRect.xMax = rtTrs.transform.position.x;
        mAreaRect.yMax = rtTrs.transform.position.z;
        mAreaRect.xMin = lbTrs.transform.position.x;
        mAreaRect.yMin = lbTrs.transform.position.z;
    }
    //-----------------------------------------------------------------------------
    public bool Check (Vector3 pos)
    {
        // Rebuilt on each call, so corners moved by other code take effect; the test uses x and z
        // only.
        mAreaRect.xMax = rtTrs.transform.position.x;
        mAreaRect.yMax = rtTrs.transform.position.z;
        mAreaRect.xMin = lbTrs.transform.position.x;
        mAreaRect.yMin = lbTrs.transform.position.z;
    
        mWorkPos.x = pos.x;
        mWorkPos.y = pos.z;
    
        if (mAreaRect.Contains (mWorkPos, true)) {
            return true;
        }
        return false;
    }
    //-----------------------------------------------------------------------------
    public int GetPtcCrossPosXZ (ref Vector3 outPos, Vector3 checkStartPos, Vector3 pos)
    {
        // Heights are flattened so the crossing search stays in the XZ plane.
        checkStartPos.y = 0f;
        pos.y = 0f;
        Vector3 nowPos = Vector3.zero;
        int crossSideIndex = 0;
        Vector3[] autPosX = new Vector3[]{ Vector3.zero, Vector3.zero };
        Vector3[] autPosZ = new Vector3[]{ Vector3.zero, Vector3.zero };
        Vector3 linePos0 = Vector3.zero;
        Vector3 linePos1 = Vector3.zero;
        // The do/while(false) runs once and only groups the steps; edges are chosen by where pos
        // lies, left or right if pos.x is outside the x range and bottom or top if pos.z is
        // outside the z range, so a point off a corner tests one of each.
        do {
            if (pos.x < mAreaRect.xMin) {
                // 外
                // 左辺
                linePos0.Set (mAreaRect.xMin, 0.0f, mAreaRect.yMin);
                linePos1.Set (mAreaRect.xMin, 0.0f, mAreaRect.yMax);
                // Only entry 0 of each result array is used below.
                MathTool.GetCrossPoint (out autPosX, checkStartPos, pos, linePos0, linePos1);
            } else if (mAreaRect.xMax < pos.x) {
                // 外
                // 右辺
                linePos0.Set (mAreaRect.xMax, 0.0f, mAreaRect.yMin);
                linePos1.Set (mAreaRect.xMax, 0.0f, mAreaRect.yMax);
                MathTool.GetCrossPoint (out autPosX, checkStartPos, pos, linePos0, linePos1);
            }
            if (pos.z < mAreaRect.yMin) {
                // 外
                // 下辺
                linePos0.Set (mAreaRect.xMin, 0.0f, mAreaRect.yMin);
                linePos1.Set (mAreaRect.xMax, 0.0f, mAreaRect.yMin);
                MathTool.GetCrossPoint (out autPosZ, checkStartPos, pos, linePos0, linePos1);
            } else if (mAreaRect.yMax < pos.z) {
                // 外
                // 上辺
                linePos0.Set (mAreaRect.xMin, 0.0f, mAreaRect.yMax);
                linePos1.Set (mAreaRect.xMax, 0.0f, mAreaRect.yMax);
                MathTool.GetCrossPoint (out autPosZ, checkStartPos, pos, linePos0, linePos1);
            }
            // A zero-magnitude result counts as no crossing; when both are found, the one with the
            // smaller magnitude wins, and the side index is 0 for an x edge or 1 for a z edge.
            if (0f < autPosX [0].magnitude && 0f < autPosZ [0].magnitude) {
                if (autPosX [0].magnitude < autPosZ [0].magnitude) {
                    nowPos = autPosX [0];
                    crossSideIndex = 0;
                } else {
                    nowPos = autPosZ [0];
                    crossSideIndex = 1;
                }
            } else if (0f < autPosX [0].magnitude) {
                nowPos = autPosX [0];
                crossSideIndex = 0;
            } else if (0f < autPosZ [0].magnitude) {
                nowPos = autPosZ [0];
                crossSideIndex = 1;
            }
        } while (false);
        // If pos lies inside the rect, no edge is tested, outPos becomes zero and 0 is returned.
        outPos = nowPos;
        return crossSideIndex;
    }
    //=============================================================================
    void OnDrawGizmos ()
    {
        // Draws only in the editor while not playing: a half-transparent yellow box spanning lbTrs
        // to rtTrs, its height equal to their height difference.
        if (Application.isPlaying) {
            return;
        }
    
        if (lbTrs && rtTrs) {
            Color col = Color.yellow;
            col.a = 0.5f;
            Gizmos.color = col;
    
            Vector3 size = rtTrs.position - lbTrs.position;
            Vector3 pos = lbTrs.position + size * 0.5f;
            Gizmos.DrawCube (pos, size);
        }
    }
}
