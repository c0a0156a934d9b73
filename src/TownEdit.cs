/*
 * Grid editor for a town map. A left-button tap that barely moves is ray-cast onto the ground and
 * turned into a grid cell. That cell then toggles between EMPTY and VACANT in a 40 by 40 state
 * array, and a marker cube named after the cell is added or removed. Each Update reads input first
 * and then eases the camera toward a fixed target set in Start.
 */
using System;
using UnityEngine;

public class TownEdit : MonoBehaviour
{
  /// <summary>
  /// Size of the state array. Grid x from -20 to 19 and z from -19 to 20 map into it; see
  /// GetGridState.
  /// </summary>
  private const int VACANT_WIDTH = 40;
  private const int VACANT_HEIGHT = 40;

  private const float TAP_CHECK_DIST = 0.2F;

  UnityEngine.Camera mCamScr;
  float mCamDelta;

  Vector3 mLookAtTar;
  Vector3 mLookAtNow;
  Vector3 mMoveTar;
  float mCamDist;

  public enum GridState
  {
    EMPTY = 0,
    VACANT = 1,
    NAVI_POINT = 2,
  };

  GridState[,] mGridState;

  // Use this for initialization
  void Start()
  {
    // Requires a scene object named "Camera" that carries a Camera component, or Start throws.
    GameObject camCtrlObj = GameObject.Find("Camera");
    mCamScr = camCtrlObj.GetComponent<Camera>();
    mCamDelta = 0.2F;
    mCamDist = 20;

    mLookAtNow = new Vector3(0, 0, 0);
    mLookAtTar = mLookAtNow;
    // Normalizing (0,1,-0.2) gives about (0,0.981,-0.196). Times the distance of 20, the camera
    // target is about (0,19.6,-3.9), steeply above the origin.
    Vector3 offset = new Vector3(0.0f, 1.0f, -0.2F);
    offset.Normalize();

    mMoveTar = mLookAtNow + offset * mCamDist;

    mGridState = new GridState[VACANT_HEIGHT, VACANT_WIDTH];
    for (int z = 0; z < VACANT_HEIGHT; ++z)
    {
      for (int x = 0; x < VACANT_WIDTH; ++x)
      {
        mGridState[z, x] = GridState.EMPTY;
      }
    }
  }

  // Update is called once per frame
  void Update()
  {
    CheckInput();

    UpdateCamera();
  }

  float mTotalMoveValueDownUp = 0;
  Vector2 mOldPos = Vector3.zero;
  void CheckInput()
  {
    if (Input.GetMouseButtonDown(0))
    {
      mOldPos = Input.mousePosition;
      mTotalMoveValueDownUp = 0;
    }
    else if (Input.GetMouseButton(0))
    {
      Vector2 touchPos = Input.mousePosition;
      Vector2 dist = touchPos - mOldPos;
      // mOldPos does not move during a drag, so each frame adds the current offset from the press
      // point: holding 1 pixel away for 3 frames gives a total of 3.
      mTotalMoveValueDownUp += dist.magnitude;
    }
    else if (Input.GetMouseButtonUp(0))
    {
      // Only a press whose total movement stays under 0.2 counts as a tap.
      if (mTotalMoveValueDownUp < TAP_CHECK_DIST)
      {
        SwitchVacant(Input.mousePosition);
      }
    }
    else if (Input.GetMouseButtonDown(1))
    {
      // Right-button branches run only when no left-button event fired this frame, and they only
      // overwrite mOldPos.
      mOldPos = Input.mousePosition;
    }
    else if (Input.GetMouseButton(1))
    {
      mOldPos = Input.mousePosition;
    }
    else if (Input.GetMouseButtonUp(1))
    {
    }
  }

  void UpdateCamera()
  {    
    mCamScr.transform.position = Vector3.Lerp(mCamScr.transform.position, mMoveTar, mCamDelta);
    mLookAtNow = Vector3.Lerp(mLookAtNow, mLookAtTar, mCamDelta);
    mCamScr.transform.LookAt(mLookAtNow, Vector3.up);
  }

  /// <summary>
  /// タップした地面のグリッドを調べる
  /// </summary>
  /// <returns>グリッドの値</returns>
  public bool GetTouchedGridPoint(out Grid g, Vector2 tchScrPos)
  {
    RaycastHit hit = new RaycastHit();
    Ray ray = this.mCamScr.ScreenPointToRay(tchScrPos);

    Vector3 w = Vector3.zero;

    // Hits only within 1000 units, and only colliders on the layer whose bit is set in 256 (bit
    // 8).
    if (Physics.Raycast(ray, out hit, 1000, 256))
    {
      w = hit.point;
      g = Grid.ToGridPosXZ(w);
      return true;
    }

    // On a miss g is a default Grid, and the false result tells the caller not to use it.
    w = Vector3.zero;
    g = new Grid();
    return false;
  }

  public void SwitchVacant(Vector2 touchPos)
  {
    Grid g;
    if (GetTouchedGridPoint(out g, touchPos))
    {
      GridState state = GetGridState(g);
      // Any state other than EMPTY, NAVI_POINT included, toggles back to EMPTY.
      if (state == GridState.EMPTY)
      {
        SetGridState(g, GridState.VACANT);
      }
      else
      {
        SetGridState(g, GridState.EMPTY);
      }
    }
  }

  public GridState GetGridState(Grid g)
  {
    // Row is 20 - z and column is x + 20. Cell (0,0) is [20,20] and (-20,20) is [0,0]; z=-20 or
    // x=20 falls outside the array and throws.
    return mGridState[((g.z - (VACANT_HEIGHT / 2)) * -1), g.x + (VACANT_WIDTH / 2)];
  }

  public void SetGridState(Grid g, GridState state)
  {
    mGridState[((g.z - (VACANT_HEIGHT / 2)) * -1), g.x + (VACANT_WIDTH / 2)] = state;
    SetObj(g, state);
  }

  public void SetObj(Grid g, GridState state)
  {
    GameObject parent = GameObject.Find("StateObj");
    if (parent == null)
    {
      parent = new GameObject("StateObj");
    }


    switch (state)
    {
      case GridState.EMPTY:
        {
          // GameObject.Find only sees active objects and returns the first one with this name.
          GameObject testobj = GameObject.Find("st_" + g.x + "_" + g.z);
          if (testobj != null)
          {
            Destroy(testobj);
          }
        }
        break;
      case GridState.VACANT:
        {
          // Each VACANT or NAVI_POINT call makes a new cube. Setting one cell twice leaves two
          // cubes with the same name, and a later EMPTY call removes only one of them.
          GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
          cube.name = "st_" + g.x + "_" + g.z;
          cube.transform.SetLocalScaleX(Grid.ONE_GRID_WIDTH);
          cube.transform.SetLocalScaleZ(Grid.ONE_GRID_HEIGHT);
          Vector3 pos = Grid.ToWorldPosXZ(g, true);
          // Shifts the cube by half a cell along +x and -z from the position ToWorldPosXZ returns.
          cube.transform.position = pos + new Vector3(Grid.ONE_GRID_WIDTH / 2.0F, 0.0F, -Grid.ONE_GRID_WIDTH / 2.0F);

        }
        break;
      case GridState.NAVI_POINT:
        {
          GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
          cube.name = "st_" + g.x + "_" + g.z;
          cube.transform.SetLocalScaleX(Grid.ONE_GRID_WIDTH);
          cube.transform.SetLocalScaleZ(Grid.ONE_GRID_HEIGHT);
          Vector3 pos = Grid.ToWorldPosXZ(g, true);
          cube.transform.position = pos + new Vector3(Grid.ONE_GRID_WIDTH / 2.0F, 0.0F, -Grid.ONE_GRID_WIDTH / 2.0F);
        }
        break;
    }
  }
}
