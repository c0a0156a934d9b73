/*
 * Finds the TrainingArea components under Obj in Awake, and SetPlaceInfo places the first one from
 * tap-place data, so the stage needs at least one area and Awake must run first.
 */
using UnityEngine;
using Soccer.Common;

public class PassTapStage : MonoBehaviour
{
    Transform mPlPosRoot;
    Transform mEnPosRoot;
    TrainingArea[] mPlayAreas;

    //=============================================================================
    void Awake ()
    {
        Transform objTrs = transform.FindChild ("Obj");
        mPlayAreas = objTrs.GetComponentsInChildren <TrainingArea> ();
    }
    //-----------------------------------------------------------------------------
    public void SetPlaceInfo (TapPlaceInfo tapPlaceInfo)
    {
        mPlayAreas [0].SetPlaceInfo (tapPlaceInfo.areaPos, tapPlaceInfo.areaSizeX, tapPlaceInfo.areaSizeZ);
    }
}
