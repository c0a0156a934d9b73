/*
 * Holds the layout of a pass stage. Awake finds the Position/Player and Position/Enemy roots and
 * every TrainingArea under Obj. SetPlaceInfo applies kick-place data to the first two areas and
 * two player markers, the getters read marker positions, and the area check delegates to
 * TrainingArea. Awake must run before any other member.
 */
using UnityEngine;
using Soccer.Common;

public class PassStage : MonoBehaviour
{
    Transform mPlPosRoot;
    Transform mEnPosRoot;
    TrainingArea[] mPlayAreas;

    public int playAreaNum { get { return mPlayAreas.Length; } }
    //=============================================================================
    void Awake ()
    {
        Transform posTrs = transform.FindChild ("Position");
        mPlPosRoot = posTrs.FindChild ("Player");
        mEnPosRoot = posTrs.FindChild ("Enemy");
    
        Transform objTrs = transform.FindChild ("Obj");
        // Array order follows the hierarchy, so area index 0 is the first TrainingArea found under
        // Obj.
        mPlayAreas = objTrs.GetComponentsInChildren <TrainingArea> ();
    }
    //-----------------------------------------------------------------------------
    public void SetPlaceInfo (KickPlaceInfo kickPlaceInfo)
    {
        // Each area is set only if it exists, so a stage with fewer areas ignores the unused data.
        if (0 < mPlayAreas.Length) {
            mPlayAreas [0].SetPlaceInfo (kickPlaceInfo.areaPos0, kickPlaceInfo.areaSizeX0, kickPlaceInfo.areaSizeZ0);
        }
        if (1 < mPlayAreas.Length) {
            mPlayAreas [1].SetPlaceInfo (kickPlaceInfo.areaPos1, kickPlaceInfo.areaSizeX1, kickPlaceInfo.areaSizeZ1);
        }
    
        // Player children 1 and 2 take playerPos0 and playerPos1; child 0 keeps its authored
        // position, and the Player root needs at least three children.
        Transform plTrs = mPlPosRoot.GetChild (1);
        if (plTrs != null) {
            plTrs.position = kickPlaceInfo.playerPos0;
        }
        plTrs = mPlPosRoot.GetChild (2);
        if (plTrs != null) {
            plTrs.position = kickPlaceInfo.playerPos1;
        }
    }
    //-----------------------------------------------------------------------------
    public bool CheckPlayArea (int idx, Vector3 pos)
    {
        // idx must be below playAreaNum.
        return mPlayAreas [idx].Check (pos);
    }
    //-----------------------------------------------------------------------------
    public Vector3 GetPlayerPosition (int idx)
    {
        // idx is a child index under the Player root, so index 1 returns the marker set from
        // playerPos0.
        return mPlPosRoot.GetChild (idx).position;
    }
    //-----------------------------------------------------------------------------
    public Vector3 GetEnemyPosition ()
    {
        // Returns the Enemy root's own position, not a child's.
        return mEnPosRoot.position;
    }
}
