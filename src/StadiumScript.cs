/*
 * Hides supporter-set objects the camera cannot see and drives the stadium's ad-board animator.
 * Start caches the camera, the ad Animator and the supporter-set children. It keeps the Renderer
 * of every even-indexed child, so each renderer stands for a pair of children. LateUpdate tests
 * each renderer's bounds with IsScreenOut and only ever deactivates pairs. StadiumReset and
 * StadiumGoalEff set the ad animation state through the shared "AnimNo" hash.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StadiumScript : MonoBehaviour {
    /// <summary>
    /// Viewport coordinates run 0 to 1 across the screen; this bound adds slack, so a point at x =
    /// 1.05 still counts as on screen.
    /// </summary>
    private const float SCREEN_OUT_VALUE = 1.1f;

    Camera mCameraScr;
    GameObject mCameraRootObj;
    Animator mAdAnim;
    int mAdAnimNoHash;
    List<GameObject> mListSupSets = new List<GameObject>();
    List<Renderer> mListSupSetsRnd = new List<Renderer>();
    bool mDoOcclusionCulling = true;
    Vector3[] mApos = new Vector3[8];
    Vector3 mViewPos;
    Vector3 mPt1;
    Vector3 mPt2;

    // Use this for initialization
    void Start () {
        //camera plus gimmick
        GameObject camera = GameObject.Find("Camera");
        mCameraScr = camera.GetComponent<Camera>();
        mCameraRootObj = mCameraScr.transform.root.gameObject;
        mAdAnimNoHash = Animator.StringToHash("AnimNo");
        Transform adTransform = TransformTool.GetTargetTransformEquals(this.gameObject.transform, "AdPoly_");
        if (adTransform != null) {
            mAdAnim = adTransform.GetComponent<Animator>();
        }
        GameObject supSetNode = GameObject.Find("SupporterSetPoly_");
        if (supSetNode != null) {
            int soCnt = 0;
            foreach (Transform chrNodeTransform in supSetNode.transform) {
                mListSupSets.Add(chrNodeTransform.gameObject);
                //renderer
                if (soCnt % 2 == 0) {
                    mListSupSetsRnd.Add(chrNodeTransform.gameObject.GetComponent<Renderer>());
                }
                ++soCnt;
            }
        }
    }

    public void OcclusionCullingEnable(bool enable = true) {
        mDoOcclusionCulling = enable;
    }

    void LateUpdate() {
        if (mCameraRootObj == null || mCameraRootObj.activeSelf == false) {
            return;
        }
        if (mDoOcclusionCulling == false) {
            return;
        }
        for (int roop = 0, roopCnt = mListSupSetsRnd.Count; roop < roopCnt; ++roop) {
            Renderer rnd = mListSupSetsRnd[roop];
            // A destroyed or absent renderer leaves no bounds to test, so its pair is hidden
            // outright.
            if (rnd == null) {
                mListSupSets[roop * 2].SetActive(false);
                mListSupSets[roop * 2 + 1].SetActive(false);
                continue;
            }
            if (IsScreenOut(rnd.bounds)) {
                mListSupSets[roop * 2].SetActive(false);
                mListSupSets[roop * 2 + 1].SetActive(false);
            }
        }
    }

    bool IsScreenOut(Bounds bounds) {
        mViewPos = mCameraScr.WorldToViewportPoint(bounds.center);
        // Fast path: a bounds center in front of the camera (z > 0) and inside the widened
        // viewport, e.g. (0.5, 0.5, 10), means visible without testing corners.
        if (0.0f < mViewPos.z && - SCREEN_OUT_VALUE < mViewPos.x && mViewPos.x < SCREEN_OUT_VALUE && -SCREEN_OUT_VALUE < mViewPos.y && mViewPos.y < SCREEN_OUT_VALUE) {
            return false;
        }

        //bounds allpoints to Viewport Point
        mPt1 = bounds.min;
        mPt2 = bounds.max;
        // Entries 0 and 1 are min and max; entries 2 to 7 mix their components to give the other
        // six corners of the axis-aligned box.
        mApos[0] = mPt1;
        mApos[1] = mPt2;
        mApos[2].x = mPt1.x;
        mApos[2].y = mPt1.y;
        mApos[2].z = mPt2.z;
        mApos[3].x = mPt1.x;
        mApos[3].y = mPt2.y;
        mApos[3].z = mPt1.z;
        mApos[4].x = mPt2.x;
        mApos[4].y = mPt1.y;
        mApos[4].z = mPt1.z;
        mApos[5].x = mPt1.x;
        mApos[5].y = mPt2.y;
        mApos[5].z = mPt2.z;
        mApos[6].x = mPt2.x;
        mApos[6].y = mPt1.y;
        mApos[6].z = mPt2.z;
        mApos[7].x = mPt2.x;
        mApos[7].y = mPt2.y;
        mApos[7].z = mPt1.z;
        for (int roop = 0; roop < 8; ++roop) {
            mViewPos = mCameraScr.WorldToViewportPoint(mApos[roop]);
            // Any one corner in front of the camera and inside the margin keeps the set visible;
            // only when all eight fail is it off screen.
            if (0.0f < mViewPos.z && -SCREEN_OUT_VALUE < mViewPos.x && mViewPos.x < SCREEN_OUT_VALUE && -SCREEN_OUT_VALUE < mViewPos.y && mViewPos.y < SCREEN_OUT_VALUE) {
                return false;
            }
        }
        return true;
    }

    public void StadiumReset(bool chgFlag) {
        Transform adTransform = TransformTool.GetTargetTransformEquals(this.gameObject.transform, "AdPoly_");
        if (adTransform != null) {
            mAdAnim = adTransform.GetComponent<Animator>();
            if (mAdAnim != null) {
                mAdAnimNoHash = Animator.StringToHash("AnimNo");
                mAdAnim.SetInteger(mAdAnimNoHash, 0);
            }
        }

        if (chgFlag == true) {
            // True turns the stadium 180 degrees about Y; false restores the unrotated local
            // orientation.
            this.gameObject.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
        }
        else {
            this.gameObject.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        }
    }

    public void StadiumGoalEff() {
        // Switches the ad animator to state 1; StadiumReset puts it back to 0.
        mAdAnim.SetInteger(mAdAnimNoHash, 1);
    }
}
