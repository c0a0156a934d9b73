/*
 * Builds and drives a 3D quest map: it loads bundles for the map, tiles, roads, icons, ball and
 * tap objects, then lays out one tile, road and icon per area node and places a running player
 * character on the current node. Init must run first. Its bundle callback builds everything in a
 * fixed order and sets mIsInit through InitCamera, and until then Update does nothing. Each frame,
 * Update reads taps, drags and pinches through mInput to move the camera, run the player to a
 * tapped area or open a tap object. Input is switched by request flags that take effect on the
 * next Update. DestroyMapObject frees instantiated objects, cloned materials and the map bundle,
 * both on re-init and on destroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Soccer.Common;
using Soccer.UIScene;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityStandardAssets.Water;

public partial class QuestMapBase : MonoBehaviour
{
    /// <summary>
    /// Holds what _UnloadMapDataInfo must free later: the bundle the map prefab came from and the
    /// ground material whose texture is unloaded.
    /// </summary>
    public class MapDataInfo
    {
        public BundlePointer mapBp;

        public Material groundMaterial;
    }

    /// <summary>
    /// One reward parsed by ShowTapUI from a "type:id:num" entry of a tap object's reward string.
    /// </summary>
    private struct ItemData
    {
        public int itemType;

        public int itemId;

        public int num;
    }

    /// <summary>
    /// Invoked by RequestAreaNodeShakeHand with the tapped area's node, after the player has run
    /// there and the hand-shake wait has passed.
    /// </summary>
    public Action<QuestAreaNodeData> onSelectStage;

    private Transform mMapParent;

    private QuestMapCamera mMapCamera;

    private List<QuestMapArea> mQuestMapAreas = new List<QuestMapArea>();

    private List<QuestMapIcon> mQuestMapIcons = new List<QuestMapIcon>();

    private bool mIsInit;

    private List<QuestAreaNodeData> mQuestAreaNodes = new List<QuestAreaNodeData>();

    /// <summary>
    /// Index into the id-sorted mQuestAreaNodes, not into the list passed to Init; areas and icons
    /// use the same index.
    /// </summary>
    private int mNodeIndex;

    private bool mInputEnable;

    /// <summary>
    /// Set by InputEnable and InputDisable. Update consumes it on its next call, copies
    /// mRequestInputEnable into mInputEnable and skips input for that frame.
    /// </summary>
    private bool mRequestInput;

    private bool mRequestInputEnable;

    private QuestMapInput mInput = new QuestMapInput();

    private List<GameObject> mQuestMapRoads = new List<GameObject>();

    [SerializeField]
    private Material mWaterBasicMaterial;

    [SerializeField]
    private RuntimeAnimatorController mItemAnimArea;

    [SerializeField]
    private RuntimeAnimatorController mItemAnimIcon;

    private QuestMapChr mQuestMapChr;

    /// <summary>
    /// Base world units passed to QuestMapChr.RequestRun; RequestPlayerMove multiplies it by its
    /// speed argument.
    /// </summary>
    private static readonly float PLAYER_RUN_SPEED = 20f;

    /// <summary>
    /// Cloned tree materials keyed by the original material name, so every tree renderer sharing
    /// one material shares one clone; DestroyMapObject destroys them.
    /// </summary>
    private Dictionary<string, Material> treeMaterials = new Dictionary<string, Material>();

    [SerializeField]
    private Vector3 m_WorldUIOffset;

    [SerializeField]
    private Canvas m_WorldUICanvas;

    private int worldId;

    /// <summary>
    /// Master list of tap objects; userTapObjs refers to its entries through TapItemObjectId, and
    /// only entries whose WorldId equals worldId are used.
    /// </summary>
    private List<TapItemObjectModelAbstract.Param> tapObjs;

    private List<UserTapItemObjectModelAbstract.Param> userTapObjs;

    /// <summary>
    /// Texture tiling along y that the road material has before stretching; SetRoadLength
    /// multiplies it by the road length.
    /// </summary>
    private float baseRoadTileY;

    /// <summary>
    /// Loaded tap-object prefabs keyed by ModelId; CreateTapObj instantiates only models found
    /// here.
    /// </summary>
    private readonly Dictionary<int, GameObject> tapObjects = new Dictionary<int, GameObject>();

    [SerializeField]
    private GameObject m_TapObjEffectPrefab;

    [SerializeField]
    private GameObject m_TapUIPrefab;

    [SerializeField]
    private GameObject m_TapOpenEffect;

    private MapDataInfo m_mapDataInfo = new MapDataInfo();

    /// <summary>
    /// Seconds RequestAreaNodeShakeHand waits after the hand-shake before it reports the stage
    /// selection.
    /// </summary>
    private float waitTime = 1.5f;

    /// <summary>
    /// Finds the "Map" child that parents every spawned object and sets up the camera rig, if
    /// present, with fixed limits.
    /// </summary>
    private void Awake()
    {
        mMapParent = base.transform.FindChild("Map");
        mMapCamera = MonoBehaviourExtensions.GetFindChildComponent<QuestMapCamera>(this, "CameraLockAt");
        if (mMapCamera != null)
        {
            mMapCamera.Init(5.3f, 7f, 12f, 12f, -25f, -15f);
        }
    }

    /// <summary>
    /// Order matters: a pending enable or disable request uses up the frame before anything else
    /// runs, and a disabled map resets mInput so a gesture begun while disabled is not carried
    /// over.
    /// </summary>
    private void Update()
    {
        if (!mIsInit)
        {
            return;
        }
        if (CheckRequestInput())
        {
            return;
        }
        if (CheckInputDisable())
        {
            return;
        }
        // mInput must be updated before the tap, drag and pinch checks read its state for this
        // frame.
        mInput.Update();
        UpdateInputTap();
        UpdateInputDrag();
        UpdateSmooth();
        UpdateInputPinch();
    }

    /// <summary>
    /// Only the first Camera found under this object is toggled; the map objects themselves stay
    /// active.
    /// </summary>
    public void SetVisible(bool isShow)
    {
        Camera[] cameras = base.gameObject.GetComponentsInChildren<Camera>(includeInactive: true);
        if (cameras.Length > 0)
        {
            cameras[0].enabled = isShow;
        }
    }

    /// <summary>
    /// Returns true on the frame a request is applied, so Update skips input until the following
    /// frame.
    /// </summary>
    private bool CheckRequestInput()
    {
        bool result = false;
        if (mRequestInput)
        {
            result = true;
            mRequestInput = false;
            mInputEnable = mRequestInputEnable;
        }
        return result;
    }

    private bool CheckInputDisable()
    {
        bool result = false;
        if (!mInputEnable)
        {
            result = true;
            mInput.Reset();
        }
        return result;
    }

    /// <summary>
    /// Entry point. Input is disabled, paths for every needed bundle are collected, and one
    /// LoadCollectAppend loads them; all map building happens in its callback. complete is passed
    /// on to coInitAnimation, which calls it after the intro animation.
    /// </summary>
    public void Init(QuestWorldModelAbstract.Param world, string gridFolderpath, int portalId, List<QuestAreaNodeData> area_list, int nodeIndex, PersonCustomModel.Param person, int openSecretNumber, List<ModelUIManager.ModelType> models, List<TapItemObjectModelAbstract.Param> _tapObjs, List<UserTapItemObjectModelAbstract.Param> _userTapObjs, bool isAnimStartCamera = true, Action<bool> complete = null, bool isNew = false)
    {
        InputDisable();
        worldId = world.Id;
        tapObjs = _tapObjs;
        userTapObjs = _userTapObjs;
        // Here nodeIndex is still an index into area_list. It is remapped to the sorted list after
        // the map is rebuilt.
        SetNodeIndex(nodeIndex);
        DestroyMapObject();
        // Starts loading the player character early, so it can load alongside the map bundles;
        // coCreatePlayer later uses the same load data.
        List<CharaLoadData> plLoadData = AppendChrAssetBundle(person);
        List<BundleInfoModel.Param> list = new List<BundleInfoModel.Param>();
        string mapPath = string.Empty;
        string closePath = string.Empty;
        string normalPath = string.Empty;
        string bossPath = string.Empty;
        string roadClosePath = string.Empty;
        string roadOpenPath = string.Empty;
        // Without a folder path, the map bundle is chosen by the world's TeamId and the tile and
        // road bundles by portalId. Otherwise all of them come from gridFolderpath.
        if (string.IsNullOrEmpty(gridFolderpath))
        {
            mapPath = AssetBundleManager.Quest.QuestMap(world.TeamId);
            closePath = ResourceInfo.QuestMap.CreateGridClose(portalId).path;
            normalPath = ResourceInfo.QuestMap.CreateGridNormal(portalId).path;
            bossPath = ResourceInfo.QuestMap.CreateGridBoss(portalId).path;
            roadClosePath = ResourceInfo.QuestMap.CreateRoadClose(portalId).path;
            roadOpenPath = ResourceInfo.QuestMap.CreateRoadOpen(portalId).path;
        }
        else
        {
            mapPath = AssetBundleManager.Quest.QuestMap(gridFolderpath);
            closePath = ResourceInfo.QuestMap.CreateGridClose(gridFolderpath).path;
            normalPath = ResourceInfo.QuestMap.CreateGridNormal(gridFolderpath).path;
            bossPath = ResourceInfo.QuestMap.CreateGridBoss(gridFolderpath).path;
            roadClosePath = ResourceInfo.QuestMap.CreateRoadClose(gridFolderpath).path;
            roadOpenPath = ResourceInfo.QuestMap.CreateRoadOpen(gridFolderpath).path;
        }
        list.Add(AssetBundleManager.I.GetBundleInfo(mapPath));
        list.Add(AssetBundleManager.I.GetBundleInfo(closePath));
        list.Add(AssetBundleManager.I.GetBundleInfo(normalPath));
        list.Add(AssetBundleManager.I.GetBundleInfo(bossPath));
        list.Add(AssetBundleManager.I.GetBundleInfo(roadClosePath));
        list.Add(AssetBundleManager.I.GetBundleInfo(roadOpenPath));
        string secretOpenPath = string.Empty;
        string secretClosePath = string.Empty;
        string secretRoadPath = string.Empty;
        // Secret tile and road bundles are requested only when some node has areaType 100. When
        // none does, the GameObjects built from them stay null in the callback.
        if (area_list.Find((QuestAreaNodeData p) => p.areaType == 100) != null)
        {
            if (string.IsNullOrEmpty(gridFolderpath))
            {
                secretOpenPath = ResourceInfo.QuestMap.CreateGridSecretOpen(portalId).path;
                secretClosePath = ResourceInfo.QuestMap.CreateGridSecretClose(portalId).path;
                secretRoadPath = ResourceInfo.QuestMap.CreateRoadSecret(portalId).path;
            }
            else
            {
                secretOpenPath = ResourceInfo.QuestMap.CreateGridSecretOpen(gridFolderpath).path;
                secretClosePath = ResourceInfo.QuestMap.CreateGridSecretClose(gridFolderpath).path;
                secretRoadPath = ResourceInfo.QuestMap.CreateRoadSecret(gridFolderpath).path;
            }
            list.Add(AssetBundleManager.I.GetBundleInfo(secretOpenPath));
            list.Add(AssetBundleManager.I.GetBundleInfo(secretClosePath));
            list.Add(AssetBundleManager.I.GetBundleInfo(secretRoadPath));
        }
        string clearPath = ResourceInfo.QuestMap.CreateIconCleared().path;
        string completePath = ResourceInfo.QuestMap.CreateIconComplete().path;
        string newPath = ResourceInfo.QuestMap.CreateIconNew().path;
        list.Add(AssetBundleManager.I.GetBundleInfo(clearPath));
        list.Add(AssetBundleManager.I.GetBundleInfo(completePath));
        list.Add(AssetBundleManager.I.GetBundleInfo(newPath));
        int ballId = world.BallId;
        string ballPath = ResourceInfo.InGame.Core.CreateBallRenderer(ballId).path;
        list.Add(AssetBundleManager.I.GetBundleInfo(ballPath));
        List<int> tapObjIds = new List<int>();
        // Adds one bundle per distinct ModelId among the user's tap objects of this world. Two
        // user entries with the same model load it once.
        if (userTapObjs != null && tapObjs != null)
        {
            for (int i = 0; i < userTapObjs.Count; i++)
            {
                TapItemObjectModelAbstract.Param param = tapObjs.Find((TapItemObjectModelAbstract.Param p) => p.Id == userTapObjs[i].TapItemObjectId);
                if (param != null && param.WorldId == worldId && !tapObjIds.Contains(param.ModelId))
                {
                    list.Add(AssetBundleManager.I.GetBundleInfo(AssetBundleManager.Quest.TapObj(param.ModelId)));
                    tapObjIds.Add(param.ModelId);
                }
            }
        }
        AssetBundleManager.I.LoadCollectAppend(list, delegate(BundlePointers ptrs)
        {
            // The component may have been destroyed while loading. Unity's overloaded == reports
            // it as null, and the callback then stops.
            if (this == null)
            {
                return;
            }
            GameObject originalMap = null;
            BundlePointer bp = null;
            GameObject mapUi = null;
            GameObject gridUi = null;
            GameObject bgUi = null;
            GameObject bossUi = null;
            GameObject secretOpenGrid = null;
            GameObject roadUi = null;
            GameObject iconNew = null;
            GameObject icClear = null;
            GameObject icComp = null;
            GameObject ballModel = null;
            GameObject secretCloseGrid = null;
            GameObject secretRoad = null;
            // Each result is matched to its path by key. LoadAll()[0] takes the first asset in the
            // bundle as the prefab, and each renderer's shader is replaced by the one Shader.Find
            // returns for the same name.
            foreach (KeyValuePair<string, BundlePointer> result in ptrs.results)
            {
                if (mapPath == result.Key)
                {
                    bp = result.Value;
                    originalMap = (GameObject)(object)result.Value.LoadAll()[0];
                }
                else if (closePath == result.Key)
                {
                    mapUi = (GameObject)(object)result.Value.LoadAll()[0];
                    Renderer[] renderers = mapUi.GetComponentsInChildren<Renderer>(includeInactive: true);
                    foreach (Renderer renderer in renderers)
                    {
                        renderer.sharedMaterial.shader = Shader.Find(renderer.sharedMaterial.shader.name);
                    }
                    Collider[] colliders = mapUi.GetComponentsInChildren<Collider>(includeInactive: true);
                    foreach (Collider collider in colliders)
                    {
                        // Colliders on the closed-tile prefab are turned off, so tapping a closed
                        // tile never reaches OnMapTap's area handling.
                        collider.enabled = false;
                    }
                }
                else if (normalPath == result.Key)
                {
                    gridUi = (GameObject)(object)result.Value.LoadAll()[0];
                    Renderer[] renderers = gridUi.GetComponentsInChildren<Renderer>(includeInactive: true);
                    foreach (Renderer renderer in renderers)
                    {
                        renderer.sharedMaterial.shader = Shader.Find(renderer.sharedMaterial.shader.name);
                    }
                }
                else if (bossPath == result.Key)
                {
                    bgUi = (GameObject)(object)result.Value.LoadAll()[0];
                    Renderer[] renderers = bgUi.GetComponentsInChildren<Renderer>(includeInactive: true);
                    foreach (Renderer renderer in renderers)
                    {
                        renderer.sharedMaterial.shader = Shader.Find(renderer.sharedMaterial.shader.name);
                    }
                }
                else if (clearPath == result.Key)
                {
                    icClear = (GameObject)(object)result.Value.LoadAll()[0];
                    Renderer[] renderers = icClear.GetComponentsInChildren<Renderer>(includeInactive: true);
                    foreach (Renderer renderer in renderers)
                    {
                        renderer.sharedMaterial.shader = Shader.Find(renderer.sharedMaterial.shader.name);
                    }
                }
                else if (completePath == result.Key)
                {
                    icComp = (GameObject)(object)result.Value.LoadAll()[0];
                    Renderer[] renderers = icComp.GetComponentsInChildren<Renderer>(includeInactive: true);
                    foreach (Renderer renderer in renderers)
                    {
                        renderer.sharedMaterial.shader = Shader.Find(renderer.sharedMaterial.shader.name);
                    }
                }
                else if (newPath == result.Key)
                {
                    iconNew = (GameObject)(object)result.Value.LoadAll()[0];
                    Renderer[] renderers = iconNew.GetComponentsInChildren<Renderer>(includeInactive: true);
                    foreach (Renderer renderer in renderers)
                    {
                        renderer.sharedMaterial.shader = Shader.Find(renderer.sharedMaterial.shader.name);
                    }
                }
                else if (roadClosePath == result.Key)
                {
                    bossUi = (GameObject)(object)result.Value.LoadAll()[0];
                    Renderer[] renderers = bossUi.GetComponentsInChildren<Renderer>(includeInactive: true);
                    foreach (Renderer renderer in renderers)
                    {
                        renderer.sharedMaterial.shader = Shader.Find(renderer.sharedMaterial.shader.name);
                    }
                }
                else if (roadOpenPath == result.Key)
                {
                    roadUi = (GameObject)(object)result.Value.LoadAll()[0];
                    Renderer[] renderers = roadUi.GetComponentsInChildren<Renderer>(includeInactive: true);
                    foreach (Renderer renderer in renderers)
                    {
                        renderer.sharedMaterial.shader = Shader.Find(renderer.sharedMaterial.shader.name);
                    }
                }
                else if (ballPath == result.Key)
                {
                    ballModel = (GameObject)(object)result.Value.LoadAll()[0];
                    Renderer[] renderers = ballModel.GetComponentsInChildren<Renderer>(includeInactive: true);
                    foreach (Renderer renderer in renderers)
                    {
                        renderer.sharedMaterial.shader = Shader.Find(renderer.sharedMaterial.shader.name);
                    }
                }
                else if (secretOpenPath == result.Key)
                {
                    secretOpenGrid = (GameObject)(object)result.Value.LoadAll()[0];
                    Renderer[] renderers = secretOpenGrid.GetComponentsInChildren<Renderer>(includeInactive: true);
                    foreach (Renderer renderer in renderers)
                    {
                        renderer.sharedMaterial.shader = Shader.Find(renderer.sharedMaterial.shader.name);
                    }
                }
                else if (secretClosePath == result.Key)
                {
                    secretCloseGrid = (GameObject)(object)result.Value.LoadAll()[0];
                    Renderer[] renderers = secretCloseGrid.GetComponentsInChildren<Renderer>(includeInactive: true);
                    foreach (Renderer renderer in renderers)
                    {
                        renderer.sharedMaterial.shader = Shader.Find(renderer.sharedMaterial.shader.name);
                    }
                }
                else if (secretRoadPath == result.Key)
                {
                    secretRoad = (GameObject)(object)result.Value.LoadAll()[0];
                    Renderer[] renderers = secretRoad.GetComponentsInChildren<Renderer>(includeInactive: true);
                    foreach (Renderer renderer in renderers)
                    {
                        renderer.sharedMaterial.shader = Shader.Find(renderer.sharedMaterial.shader.name);
                    }
                }
                else
                {
                    // Any other key must be a tap-object bundle. Its model is stored by ModelId
                    // and gets render queue 4000, so it draws after everything with a lower queue.
                    for (int j = 0; j < tapObjIds.Count; j++)
                    {
                        if (AssetBundleManager.Quest.TapObj(tapObjIds[j]) == result.Key)
                        {
                            GameObject tapObjModel = (GameObject)(object)result.Value.LoadAll()[0];
                            Renderer[] renderers = tapObjModel.GetComponentsInChildren<Renderer>(includeInactive: true);
                            foreach (Renderer renderer in renderers)
                            {
                                renderer.sharedMaterial.shader = Shader.Find(renderer.sharedMaterial.shader.name);
                                renderer.sharedMaterial.renderQueue = 4000;
                            }
                            tapObjects[tapObjIds[j]] = tapObjModel;
                        }
                    }
                }
            }
            // Order matters: nodes must be sorted before tiles, roads and icons are built, because
            // each uses its position in mQuestAreaNodes as its Index.
            CreateQuestAreaNode(area_list);
            CreateMap(originalMap, bp);
            // Each Create call returns the single object that coInitAnimation should pop in, or
            // null when there is none.
            GameObject newGrid = CreateGrid(openSecretNumber, mapUi, gridUi, bgUi, secretCloseGrid, secretOpenGrid);
            GameObject newRoad = CreateRoad(bossUi, roadUi, secretRoad, openSecretNumber > 0);
            GameObject newIcon = CreateIcon(iconNew, icClear, icComp);
            // Second call, now that areas and icons exist, so the current stage and new stages get
            // their animator states. nodeIndex was found in area_list order, so it is mapped to the
            // same node's position in the sorted list.
            SetNodeIndex(area_list.Count > 0 ? mQuestAreaNodes.IndexOf(area_list[nodeIndex]) : nodeIndex);
            // The player is spawned at the current node's position; the node comes from the sorted
            // list through the remapped mNodeIndex.
            CreatePlayer(mQuestAreaNodes[mNodeIndex], person, plLoadData, ballModel);
            // InitCamera runs its callback right away. mIsInit then turns on Update, tap objects
            // are spawned, and the intro coroutine starts with the secret close tile only when a
            // secret was opened.
            InitCamera(isAnimStartCamera, delegate
            {
                mIsInit = true;
                CreateTapObj();
                if (openSecretNumber > 0)
                {
                    StartCoroutine(coInitAnimation(models, newGrid, newIcon, newRoad, secretCloseGrid, isNew, complete));
                }
                else
                {
                    StartCoroutine(coInitAnimation(models, newGrid, newIcon, newRoad, null, isNew, complete));
                }
            });
        }, false);
    }

    /// <summary>
    /// A completed tap is treated as a map tap at the reported screen position.
    /// </summary>
    private void UpdateInputTap()
    {
        if (mInput != null && mInput.IsTap())
        {
            OnMapTap(mInput.GetTapPosition());
        }
    }

    private void UpdateInputDrag()
    {
        if (mInput != null && mInput.IsDrag())
        {
            mMapCamera.MoveLockAt(mInput.GetDragMove());
        }
    }

    /// <summary>
    /// When the finger is neither tapping nor dragging, the value mInput gives for after a drag
    /// still moves the camera target.
    /// </summary>
    private void UpdateSmooth()
    {
        if (mInput != null && !mInput.IsTap() && !mInput.IsDrag())
        {
            mMapCamera.MoveLockAt(mInput.GetDragAfter());
        }
    }

    /// <summary>
    /// Pinch gestures are ignored while the camera is still changing angle. Pinching out switches
    /// Down to Up, pinching in switches Up to Down, both with the animated flag set.
    /// </summary>
    private void UpdateInputPinch()
    {
        if (mMapCamera != null && mMapCamera.IsAngleMove())
        {
            return;
        }
        if (mInput != null && mInput.IsPinchOut() && mMapCamera.IsAngleTypeDown())
        {
            mMapCamera.SetAngleType(QuestMapCamera.AngleType.Up, true);
        }
        if (mInput != null && mInput.IsPinchIn() && mMapCamera != null && mMapCamera.IsAngleTypeUp())
        {
            mMapCamera.SetAngleType(QuestMapCamera.AngleType.Down, true);
        }
    }

    /// <summary>
    /// Raycasts up to 1000 units against layer mask 1, the Default layer only. Area tiles are
    /// checked before tap objects, so a hit on an object with both components always starts a run.
    /// </summary>
    private void OnMapTap(Vector3 position)
    {
        if (UnityEngine.Camera.main == null)
        {
            return;
        }
        Ray ray = UnityEngine.Camera.main.ScreenPointToRay(position);
        RaycastHit hitInfo = default(RaycastHit);
        if (Physics.Raycast(ray, out hitInfo, 1000f, 1))
        {
            GameObject hitGo = hitInfo.collider.gameObject;
            QuestMapArea area = hitGo.GetComponent<QuestMapArea>();
            if ((bool)area)
            {
                StartCoroutine(RequestAreaNodeRun(area));
                Singleton<SoundUtil>.I.CallSysSE_Tap();
                return;
            }
            QuestMapTapObj tapObj = hitGo.GetComponent<QuestMapTapObj>();
            if ((bool)tapObj)
            {
                // Input stays off until the tap object calls back InputEnable.
                InputDisable();
                tapObj.OnTap(InputEnable);
                Singleton<SoundUtil>.I.CallSysSE_Tap();
            }
        }
    }

    /// <summary>
    /// Starts a coroutine that waits delay seconds and then calls RequestPlayerMove with the
    /// default speed.
    /// </summary>
    private void RequestPlayerMoveDelay(int targetNodeIndex, float delay)
    {
        StartCoroutine(RequestPlayerMoveDelayCoroutine(targetNodeIndex, delay));
    }

    private IEnumerator RequestPlayerMoveDelayCoroutine(int targetNodeIndex, float delay)
    {
        yield return new WaitForSeconds(delay);
        RequestPlayerMove(targetNodeIndex);
    }

    /// <summary>
    /// Builds the list of positions the player runs through from mNodeIndex to targetNodeIndex,
    /// then updates the current node. Type-100 nodes hang off a base node through fromAreaId, while
    /// other nodes are walked in index order. Example with indices 0 to 3 plain, 4 of type 100 from
    /// node 1, current 3, target 4: secretPath becomes [p4] and the base is 1; the linear walk adds
    /// p3, p2, p1; the result is [p3, p2, p1, p4].
    /// </summary>
    private void RequestPlayerMove(int targetNodeIndex, float speed = 1f)
    {
        List<Vector2> path = new List<Vector2>();
        List<Vector2> secretPath = new List<Vector2>();
        // Choosing the node the player already stands on requests no run.
        if (mNodeIndex == targetNodeIndex)
        {
            return;
        }
        int baseIndex = targetNodeIndex;
        int targetIdx = targetNodeIndex;
        // Walks back from a type-100 target through each fromAreaId, collecting positions. If the
        // walk reaches the current node, the reversed chain alone is the path.
        while (mQuestAreaNodes[targetIdx].areaType == 100)
        {
            secretPath.Add(mQuestAreaNodes[targetIdx].position);
            targetIdx = mQuestAreaNodes.IndexOf(mQuestAreaNodes.Find((QuestAreaNodeData p) => p.number == mQuestAreaNodes[targetIdx].fromAreaId));
            if (targetIdx == mNodeIndex)
            {
                secretPath.Add(mQuestAreaNodes[targetIdx].position);
                secretPath.Reverse();
                mQuestMapChr.RequestRun(secretPath, PLAYER_RUN_SPEED * speed);
                SetNodeIndex(targetNodeIndex);
                return;
            }
        }
        // baseIndex is the first node in the chain that is not type 100. secretPath is reversed so
        // it runs outward from the base to the target.
        baseIndex = targetIdx;
        secretPath.Reverse();
        int currentIdx = mNodeIndex;
        // If the player stands on a type-100 node, it first walks back toward its base. Meeting
        // the target on the way ends the path there.
        while (mQuestAreaNodes[currentIdx].areaType == 100 && currentIdx != baseIndex)
        {
            path.Add(mQuestAreaNodes[currentIdx].position);
            currentIdx = mQuestAreaNodes.IndexOf(mQuestAreaNodes.Find((QuestAreaNodeData p) => p.number == mQuestAreaNodes[currentIdx].fromAreaId));
            if (currentIdx == targetNodeIndex)
            {
                path.Add(mQuestAreaNodes[currentIdx].position);
                mQuestMapChr.RequestRun(path, PLAYER_RUN_SPEED * speed);
                SetNodeIndex(targetNodeIndex);
                return;
            }
        }
        // Steps one index at a time from the current node to baseIndex and adds both end points.
        // For example, 1 to 3 adds p1, p2 and p3.
        while (true)
        {
            path.Add(mQuestAreaNodes[currentIdx].position);
            if (currentIdx == baseIndex)
            {
                break;
            }
            if (currentIdx > baseIndex)
            {
                currentIdx--;
            }
            else
            {
                currentIdx++;
            }
        }
        path.AddRange(secretPath);
        mQuestMapChr.RequestRun(path, PLAYER_RUN_SPEED * speed);
        SetNodeIndex(targetNodeIndex);
    }

    /// <summary>
    /// Full response to tapping an area: block UI and map input, follow the player with the camera,
    /// run, wait until the player is back in its Wait phase, shake hands, then release the camera
    /// and UI input. Map input stays disabled here; nothing in this method calls InputEnable.
    /// </summary>
    private IEnumerator RequestAreaNodeRun(QuestMapArea area, bool isMoveCamera = true, float speed = 1f)
    {
        Singleton<UIManager>.I.UIFade.SetInputOff();
        InputDisable();
        // The camera follows the player when the target is a different node, or when the camera is
        // more than 1 unit away (squared distance above 1) from the player.
        if (isMoveCamera && (mNodeIndex != area.Index || (mMapCamera.transform.localPosition - mQuestMapChr.transform.localPosition).sqrMagnitude > 1f))
        {
            mMapCamera.SetObjectTarget(true, mQuestMapChr.gameObject);
        }
        RequestPlayerMove(area.Index, speed);
        // One frame passes before polling, so the run just requested has a chance to leave the
        // Wait phase.
        yield return null;
        while (true)
        {
            if (mQuestMapChr.GetFhaseAction() == QuestMapChr.PhaseAction.Wait)
            {
                break;
            }
            yield return null;
        }
        yield return StartCoroutine(RequestAreaNodeShakeHand(area));
        mMapCamera.SetObjectTarget(false, null);
        Singleton<UIManager>.I.UIFade.SetInputOn();
    }

    /// <summary>
    /// The player faces and greets the tapped node's position. After waitTime seconds,
    /// onSelectStage receives the area's node data.
    /// </summary>
    private IEnumerator RequestAreaNodeShakeHand(QuestMapArea area)
    {
        InputDisable();
        mQuestMapChr.RequestShakeHand(mQuestAreaNodes[area.Index].position);
        yield return new WaitForSeconds(waitTime);
        Soccer.Common.Util.Action.Call(onSelectStage, area.QuestAreaNode);
    }

    /// <summary>
    /// Copies area_list and sorts it by ascending id. Every later index (areas, icons, mNodeIndex)
    /// refers to this sorted order, not to area_list.
    /// </summary>
    public void CreateQuestAreaNode(List<QuestAreaNodeData> area_list)
    {
        mQuestAreaNodes.Clear();
        for (int i = 0; i < area_list.Count; i++)
        {
            mQuestAreaNodes.Add(area_list[i]);
        }
        mQuestAreaNodes.Sort((QuestAreaNodeData a, QuestAreaNodeData b) => a.id - b.id);
    }

    private void CreatePlayer(QuestAreaNodeData questAreaNode, PersonCustomModel.Param person, List<CharaLoadData> plLoadData, GameObject ballModel)
    {
        StartCoroutine(coCreatePlayer(questAreaNode, person, plLoadData, ballModel));
    }

    /// <summary>
    /// mQuestMapChr is assigned only when the model-load callback runs; RequestPlayerMove and
    /// RequestAreaNodeRun use it. The callback ignores its success flag.
    /// </summary>
    private IEnumerator coCreatePlayer(QuestAreaNodeData questAreaNode, PersonCustomModel.Param person, List<CharaLoadData> plLoadData, GameObject ballModel)
    {
        if (this == null)
        {
            yield break;
        }
        Singleton<ChrModelManager>.I.LoadModels(delegate(bool success)
        {
            if (questAreaNode != null)
            {
                GameObject model = Singleton<ChrModelManager>.I.GetModel(1, 0, false, false);
                model.transform.SetParent(mMapParent.transform);
                // Render queue 3010 is applied to the whole model; the ball gets the same value in
                // CreateBall.
                RenderQueue.SetQueue(model, 3010);
                mQuestMapChr = model.AddComponent<QuestMapChr>();
                // The character is placed idle at the node position passed in.
                mQuestMapChr.forceRun = true;
                mQuestMapChr.RequestWait(questAreaNode.position);
                CreateBall(model, ballModel);
            }
        }, base.gameObject, plLoadData, 1);
    }

    /// <summary>
    /// The ball is spawned under the map parent and moved under the model's transform named "ball"
    /// when one exists. Otherwise it stays under the map parent.
    /// </summary>
    private void CreateBall(GameObject attachObject, GameObject ballModel)
    {
        GameObject ballGo = MonoBehaviourExtensions.InstantiateChild(this, ballModel, mMapParent.gameObject);
        RenderQueue.SetQueue(ballGo, 3010);
        if ((bool)ballGo)
        {
            Transform ballAttach = TransformTool.GetTargetTransformEquals(attachObject.transform, "ball");
            if ((bool)ballAttach)
            {
                ballGo.transform.SetParent(ballAttach);
            }
        }
    }

    /// <summary>
    /// Instantiates the map prefab and adjusts every renderer found under this object: the ocean
    /// gets the water material and a WaterBasic component, ground and tree materials switch to
    /// Unlit/Transparent, trees get shared clones and a billboard, and the rest have their shader
    /// replaced by name. Shadows and light probes are off for all of them.
    /// </summary>
    private void CreateMap(GameObject mapPrefab, BundlePointer bp = null)
    {
        if (mapPrefab == null || mMapParent == null)
        {
            return;
        }
        GameObject mapGo = MonoBehaviourExtensions.InstantiateChild(this, mapPrefab, mMapParent.gameObject);
        if (mapGo == null)
        {
            return;
        }
        m_mapDataInfo.mapBp = bp;
        // The search runs over all active renderers under this component, not only the new map. It
        // runs before tiles, roads and icons exist, so at this point in Init it covers the map and
        // any other active children.
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer renderer in renderers)
        {
            if (renderer.name == "quest_ocean")
            {
                renderer.GetComponent<MeshRenderer>().sharedMaterial = mWaterBasicMaterial;
                renderer.gameObject.AddComponent<WaterBasic>();
            }
            else if (renderer.name.Contains("ground"))
            {
                // The ground material is kept so _UnloadMapDataInfo can unload its main texture
                // later.
                m_mapDataInfo.groundMaterial = renderer.sharedMaterial;
                renderer.sharedMaterial.shader = Shader.Find("Unlit/Transparent");
            }
            else if (renderer.name.Contains("tree"))
            {
                // The shader is changed on the original material before it is cloned, so the clone
                // carries the unlit shader too.
                renderer.sharedMaterial.shader = Shader.Find("Unlit/Transparent");
                renderer.sharedMaterial = GetCloneMaterial(renderer.sharedMaterial);
                QuestMapUIBillboard questMapUIBillboard = renderer.gameObject.AddComponent<QuestMapUIBillboard>();
                // The billboard turns each tree toward the map camera with a -90 degree offset.
                questMapUIBillboard.SetLook(mMapCamera.transform, -90f);
            }
            else
            {
                renderer.sharedMaterial.shader = Shader.Find(renderer.sharedMaterial.shader.name);
            }
            renderer.shadowCastingMode = ShadowCastingMode.Off;
            renderer.receiveShadows = false;
            renderer.useLightProbes = false;
        }
    }

    /// <summary>
    /// Builds character load data from the person, queues it with ChrModelManager using an empty
    /// callback, and returns the same list for coCreatePlayer. Position 4 uses the GK model,
    /// uniform and captain fields; any other position uses the FP ones.
    /// </summary>
    public List<CharaLoadData> AppendChrAssetBundle(PersonCustomModel.Param person)
    {
        List<CharaLoadData> list = new List<CharaLoadData>();
        if (person != null)
        {
            if (person.Position == 4)
            {
                list.Add(new CharaLoadDataGK(person.ModelTypeGK, person.ModelId, person.UniformIdGK, person.GloveNameFix, person.SpikeNameFix, person.UniformNumber, person.captainMarkNoGK, false, CharaLoadData.CharaAnimType.Town));
            }
            else
            {
                list.Add(new CharaLoadDataPlayer(person.ModelTypeFP, person.ModelId, person.UniformIdFP, person.GloveNameFix, person.SpikeNameFix, person.UniformNumber, person.captainMarkNoFP, false, CharaLoadData.CharaAnimType.Town));
            }
        }
        else
        {
            // Without a person, a fixed default player is loaded.
            list.Add(new CharaLoadDataPlayer(CharaLoadDataPlayer.ModelType.Short, 1, 2, "gl_0001_01", "sp_0001_05", 11, 0, false, CharaLoadData.CharaAnimType.Town));
        }
        ChrModelManager.I.LoadCollectAppend(list, delegate
        {
        });
        return list;
    }

    /// <summary>
    /// Places an icon only for New, Clear and Complete nodes. It returns the icon of the last New
    /// node in sorted order, or null when there is none.
    /// </summary>
    private GameObject CreateIcon(GameObject iconNew, GameObject iconClear, GameObject iconComp)
    {
        GameObject result = null;
        QuestAreaNodeData questAreaNodeData = null;
        for (int i = 0; i < mQuestAreaNodes.Count; i++)
        {
            questAreaNodeData = mQuestAreaNodes[i];
            if (questAreaNodeData == null)
            {
                continue;
            }
            GameObject iconGo = null;
            switch (questAreaNodeData.progress)
            {
                case QuestAreaNodeData.Progress.New:
                    iconGo = MonoBehaviourExtensions.InstantiateChild(this, iconNew, mMapParent.gameObject);
                    result = iconGo;
                    break;
                case QuestAreaNodeData.Progress.Clear:
                    iconGo = MonoBehaviourExtensions.InstantiateChild(this, iconClear, mMapParent.gameObject);
                    break;
                case QuestAreaNodeData.Progress.Complete:
                    iconGo = MonoBehaviourExtensions.InstantiateChild(this, iconComp, mMapParent.gameObject);
                    break;
            }
            if ((bool)iconGo)
            {
                // Node positions are 2D, with y mapped to world z. The icon sits 0.3 units left of
                // and 0.3 units beyond its node's tile and is turned -15 degrees around its up
                // axis.
                iconGo.transform.position = new Vector3(questAreaNodeData.position.x - 0.3f, 0f, questAreaNodeData.position.y + 0.3f);
                iconGo.transform.Rotate(Vector3.up, -15f, Space.Self);
                QuestMapIcon questMapIcon = iconGo.AddComponent<QuestMapIcon>();
                if ((bool)questMapIcon)
                {
                    questMapIcon.Init(i, mMapCamera.transform, mItemAnimIcon);
                    mQuestMapIcons.Add(questMapIcon);
                    // Icons get an extra 4 on their render queue, against 3 for tiles and 2 for
                    // roads.
                    RenderQueue.AddQueue(iconGo, 4);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Builds one road into each node from the node it is reached from, stretched to the distance
    /// between them. It returns the road of a New type-100 node when newFlg is set, otherwise null.
    /// </summary>
    private GameObject CreateRoad(GameObject roadClose, GameObject roadOpen, GameObject roadSecret, bool newFlg)
    {
        GameObject result = null;
        QuestAreaNodeData questAreaNode = null;
        QuestAreaNodeData fromNode = null;
        for (int i = 0; i < mQuestAreaNodes.Count; i++)
        {
            questAreaNode = mQuestAreaNodes[i];
            if (questAreaNode == null)
            {
                continue;
            }
            fromNode = null;
            // Beyond the first node, a fromAreaId of 0 or less links to the node whose id is one
            // less. Otherwise the link is the node whose number equals fromAreaId. Nodes with no
            // such node get no road.
            if (i > 0 && questAreaNode.fromAreaId <= 0)
            {
                fromNode = mQuestAreaNodes.Find((QuestAreaNodeData p) => p.id == questAreaNode.id - 1);
            }
            else
            {
                fromNode = mQuestAreaNodes.Find((QuestAreaNodeData p) => p.number == questAreaNode.fromAreaId);
            }
            if (fromNode == null)
            {
                continue;
            }
            GameObject roadGo = null;
            switch (questAreaNode.progress)
            {
                case QuestAreaNodeData.Progress.Close:
                    // Closed type-100 nodes get no road, so a closed secret stays hidden.
                    if (questAreaNode.areaType != 100)
                    {
                        roadGo = MonoBehaviourExtensions.InstantiateChild(this, roadClose, mMapParent.gameObject);
                    }
                    break;
                case QuestAreaNodeData.Progress.New:
                case QuestAreaNodeData.Progress.Work:
                case QuestAreaNodeData.Progress.Clear:
                case QuestAreaNodeData.Progress.Complete:
                    if (questAreaNode.areaType != 100)
                    {
                        roadGo = MonoBehaviourExtensions.InstantiateChild(this, roadOpen, mMapParent.gameObject);
                    }
                    else
                    {
                        roadGo = MonoBehaviourExtensions.InstantiateChild(this, roadSecret, mMapParent.gameObject);
                    }
                    break;
            }
            if ((bool)roadGo)
            {
                // The road starts at the from-node and turns so its local +z points at this node.
                // For example, from (0,0) to (3,4): dx is -3 and dy is -4, Atan2 gives about
                // -143.13 degrees, and adding 180 gives a 36.87 degree yaw, pointing along (0.6,
                // 0.8). The length is 5.
                roadGo.transform.position = new Vector3(fromNode.position.x, 0f, fromNode.position.y);
                float dx = fromNode.position.x - questAreaNode.position.x;
                float dy = fromNode.position.y - questAreaNode.position.y;
                float angle = Mathf.Atan2(dx, dy);
                float degree = angle * 180f / (float)Math.PI;
                roadGo.transform.Rotate(new Vector3(0f, degree + 180f, 0f));
                float length = Vector2.Distance(questAreaNode.position, fromNode.position);
                if (newFlg && questAreaNode.progress == QuestAreaNodeData.Progress.New && questAreaNode.areaType == 100)
                {
                    result = roadGo;
                }
                // Renderer.material creates this road's own material instance, so the tiling read
                // here is the prefab's unstretched value, taken again for every road.
                baseRoadTileY = roadGo.GetComponent<Renderer>().material.mainTextureScale.y;
                SetRoadLength(roadGo, length);
                mQuestMapRoads.Add(roadGo);
                RenderQueue.AddQueue(roadGo, 2);
            }
        }
        return result;
    }

    /// <summary>
    /// Stretches the road along z by length and scales its texture tiling the same way, so the
    /// texture keeps its density. For example, base tiling 1 and length 5 give 5.
    /// </summary>
    private void SetRoadLength(GameObject road, float length)
    {
        road.transform.localScale = new Vector3(1f, 1f, length);
        Vector2 mainTextureScale = road.GetComponent<Renderer>().material.mainTextureScale;
        mainTextureScale.y = baseRoadTileY * length;
        road.GetComponent<Renderer>().material.mainTextureScale = mainTextureScale;
    }

    /// <summary>
    /// Spawns a tile for every node: closed or secret-closed prefabs for Close nodes, otherwise
    /// boss (areaType 2), secret-open (areaType 100) or normal. Non-closed tiles also get a name
    /// label on the world UI canvas.
    /// </summary>
    private GameObject CreateGrid(int secretOpenId, GameObject closePrefab, GameObject normalPrefab, GameObject bossPrefab, GameObject secretClose, GameObject secretOpen)
    {
        GameObject result = null;
        GameObject normalUIPrefab = ResourceManager.I.Load<GameObject>(ResourceInfo.QuestMap.CreateWorldUINormal());
        GameObject bossUIPrefab = ResourceManager.I.Load<GameObject>(ResourceInfo.QuestMap.CreateWorldUIBoss());
        QuestAreaNodeData questAreaNodeData = null;
        for (int i = 0; i < mQuestAreaNodes.Count; i++)
        {
            questAreaNodeData = mQuestAreaNodes[i];
            GameObject tileGo = null;
            switch (questAreaNodeData.progress)
            {
                case QuestAreaNodeData.Progress.Close:
                    if (questAreaNodeData.areaType == 100)
                    {
                        tileGo = MonoBehaviourExtensions.InstantiateChild(this, secretClose, mMapParent.gameObject);
                    }
                    else
                    {
                        tileGo = MonoBehaviourExtensions.InstantiateChild(this, closePrefab, mMapParent.gameObject);
                    }
                    break;
                default:
                    if (questAreaNodeData.areaType == 2)
                    {
                        tileGo = MonoBehaviourExtensions.InstantiateChild(this, bossPrefab, mMapParent.gameObject);
                    }
                    else if (questAreaNodeData.areaType == 100)
                    {
                        tileGo = MonoBehaviourExtensions.InstantiateChild(this, secretOpen, mMapParent.gameObject);
                    }
                    else
                    {
                        tileGo = MonoBehaviourExtensions.InstantiateChild(this, normalPrefab, mMapParent.gameObject);
                    }
                    break;
            }
            if ((bool)tileGo)
            {
                tileGo.transform.position = new Vector3(questAreaNodeData.position.x, 0f, questAreaNodeData.position.y);
                QuestMapArea questMapArea = tileGo.AddComponent<QuestMapArea>();
                if ((bool)questMapArea)
                {
                    questMapArea.Init(i, questAreaNodeData, mItemAnimArea);
                    mQuestMapAreas.Add(questMapArea);
                    RenderQueue.AddQueue(tileGo, 3);
                    // The returned tile is the New one to animate. With no secret opened
                    // (secretOpenId 0 or less) that is a New node that is not type 100; otherwise
                    // it is the node whose id equals secretOpenId. When several match, the last
                    // one wins.
                    if (questAreaNodeData.progress == QuestAreaNodeData.Progress.New && (questAreaNodeData.areaType != 100 && secretOpenId <= 0 || secretOpenId == questAreaNodeData.id))
                    {
                        result = tileGo;
                    }
                    if (questAreaNodeData.progress != QuestAreaNodeData.Progress.Close)
                    {
                        GameObject worldUI;
                        if (questAreaNodeData.areaType == 2)
                        {
                            worldUI = UnityEngine.Object.Instantiate(bossUIPrefab, tileGo.transform.position + m_WorldUIOffset, Quaternion.identity);
                        }
                        else
                        {
                            worldUI = UnityEngine.Object.Instantiate(normalUIPrefab, tileGo.transform.position + m_WorldUIOffset, Quaternion.identity);
                        }
                        // The label is moved under the world-space canvas with its world position
                        // kept, then reset to unit scale and turned to face the map camera.
                        worldUI.transform.SetParent(m_WorldUICanvas.transform, worldPositionStays: true);
                        worldUI.transform.localScale = Vector3.one;
                        worldUI.GetComponent<QuestMapUIBillboard>().SetLook(mMapCamera.transform, 0f);
                        worldUI.GetComponentInChildren<Text>().text = questAreaNodeData.name;
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Spawns the user's tap objects for this world whose model was loaded. A TapType of 1 is shown
    /// only when the user entry's Status is 3, and Status 3 also gets the effect prefab at the
    /// object's position.
    /// </summary>
    private void CreateTapObj()
    {
        if (tapObjs == null || userTapObjs == null)
        {
            return;
        }
        for (int i = 0; i < userTapObjs.Count; i++)
        {
            TapItemObjectModelAbstract.Param param = tapObjs.Find((TapItemObjectModelAbstract.Param p) => p.Id == userTapObjs[i].TapItemObjectId);
            if (param != null && param.WorldId == worldId && (param.TapType != 1 || userTapObjs[i].Status == 3) && tapObjects.ContainsKey(param.ModelId))
            {
                GameObject instanceGo = MonoBehaviourExtensions.InstantiateChild(this, tapObjects[param.ModelId], mMapParent.gameObject);
                QuestMapTapObj questMapTapObj = instanceGo.AddComponent<QuestMapTapObj>();
                questMapTapObj.SetData(param, userTapObjs[i], ShowTapUI);
                if (userTapObjs[i].Status == 3)
                {
                    instanceGo = MonoBehaviourExtensions.InstantiateChild(this, m_TapObjEffectPrefab, mMapParent.gameObject);
                    instanceGo.transform.position = questMapTapObj.transform.position;
                    questMapTapObj.SetEffect(instanceGo);
                }
            }
        }
    }

    /// <summary>
    /// Parses the reward string as comma-separated "type:id:num" triples. For example,
    /// "1:200:5,2:10:1" gives two items, and the popups appear at the tapped object 1.2 seconds
    /// apart. A malformed entry makes int.Parse throw before the particle or popups appear.
    /// </summary>
    private void ShowTapUI(GameObject tapGo, UserTapItemObjectModelAbstract.Param tap)
    {
        string[] rewards = tap.Reward.Split(',');
        List<ItemData> list = new List<ItemData>();
        for (int i = 0; i < rewards.Length; i++)
        {
            string[] fields = rewards[i].Split(':');
            list.Add(new ItemData
            {
                itemType = int.Parse(fields[0]),
                itemId = int.Parse(fields[1]),
                num = int.Parse(fields[2])
            });
        }
        ShowTapOpenParticle(tapGo);
        StartCoroutine(coShowTapItems(tapGo.transform.position, list));
    }

    /// <summary>
    /// Plays the open effect on the tapped object, forces its renderers to queue 4001 so it draws
    /// above the tap models at 4000, and destroys it after the longest particle system duration.
    /// With no particle systems, that duration is 0.
    /// </summary>
    private void ShowTapOpenParticle(GameObject parent)
    {
        GameObject effectGo = MonoBehaviourExtensions.InstantiateChild(this, m_TapOpenEffect, parent);
        effectGo.SetActive(value: true);
        effectGo.transform.localPosition = Vector3.zero;
        Renderer[] renderers = effectGo.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material.renderQueue = 4001;
        }
        float duration = 0f;
        ParticleSystem[] particles = effectGo.GetComponentsInChildren<ParticleSystem>();
        for (int j = 0; j < particles.Length; j++)
        {
            duration = Mathf.Max(duration, particles[j].duration);
        }
        UnityEngine.Object.Destroy(effectGo, duration);
        Singleton<SoundUtil>.I.CallSE(110);
    }

    /// <summary>
    /// 初期演出. For a newly opened stage the closed tile (when a secret was just opened) gives way
    /// to the new tile, road and icon, which grow into place one after another; then the queued
    /// model effects play and complete(true) is called.
    /// </summary>
    private IEnumerator coInitAnimation(List<ModelUIManager.ModelType> models, GameObject newGrid, GameObject newIcon, GameObject newRoad, GameObject secretCloseGrid, bool isNew, Action<bool> complete)
    {
        const float POP_TIME = 0.3f;
        if (isNew)
        {
            // All three are hidden first, so they can pop in one after another. Null entries, such
            // as a missing road, are skipped.
            GameObject[] targets = { newGrid, newRoad, newIcon };
            foreach (GameObject target in targets)
            {
                if (target != null)
                {
                    target.SetActive(false);
                }
            }
            if (secretCloseGrid != null && newGrid != null)
            {
                // 閉じたタイルを一度見せてから開く
                GameObject closeGo = MonoBehaviourExtensions.InstantiateChild(this, secretCloseGrid, mMapParent.gameObject);
                // The temporary closed tile is shown in place of the new tile for 0.6 seconds
                // before it is removed.
                closeGo.transform.position = newGrid.transform.position;
                yield return new WaitForSeconds(POP_TIME * 2f);
                UnityEngine.Object.Destroy(closeGo);
            }
            foreach (GameObject target in targets)
            {
                if (target == null)
                {
                    continue;
                }
                Vector3 scale = target.transform.localScale;
                target.SetActive(true);
                // Scales each object from zero up to its stored scale over 0.3 seconds; at t =
                // 0.15 it is at half size. The final assignment puts back the exact scale, because
                // the last frame stops below 1.
                for (float t = 0f; t < POP_TIME; t += Time.deltaTime)
                {
                    target.transform.localScale = scale * (t / POP_TIME);
                    yield return null;
                }
                target.transform.localScale = scale;
            }
        }
        // Model effects play only after the pop-ins, and only when a ModelUIManager exists.
        if (models != null && ModelUIManager.IsValid())
        {
            foreach (ModelUIManager.ModelType model in models)
            {
                ModelUIManager.I.RequestShow(model);
            }
        }
        Soccer.Common.Util.Action.Call(complete, true);
    }

    private IEnumerator coShowTapItems(Vector3 pos, List<ItemData> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            CreateTapUI(pos, items[i].itemType, items[i].itemId, items[i].num);
            yield return new WaitForSeconds(1.2f);
        }
    }

    /// <summary>
    /// The popup is cloned under the template's own parent, so m_TapUIPrefab must be a scene object
    /// with a parent. It floats 1 unit above the tapped position, faces the camera, and is filled
    /// and set moving by QuestMapTapObjUI.
    /// </summary>
    private void CreateTapUI(Vector3 pos, int type, int id, int num)
    {
        GameObject popupGo = MonoBehaviourExtensions.InstantiateChild(this, m_TapUIPrefab, m_TapUIPrefab.transform.parent.gameObject);
        popupGo.SetActive(value: true);
        popupGo.transform.position = pos + new Vector3(0f, 1f, 0f);
        popupGo.GetComponent<QuestMapUIBillboard>().SetLook(mMapCamera.transform, 0f);
        QuestMapTapObjUI tapObjUI = popupGo.GetComponent<QuestMapTapObjUI>();
        tapObjUI.SetItem(type, id, num);
        tapObjUI.Move();
    }

    /// <summary>
    /// Aims the camera down at the tile of mNodeIndex without animation and calls the callback
    /// once, right away. mQuestMapAreas is indexed by position, which matches Index only while
    /// every node produced a tile.
    /// </summary>
    private void InitCamera(bool isAnimStartCamera, Action callback)
    {
        mMapCamera.SetAngleType(QuestMapCamera.AngleType.Down, mQuestMapAreas[mNodeIndex].transform.position, false);
        Soccer.Common.Util.Action.CallOnce(ref callback);
    }

    private void OnDestroy()
    {
        DestroyMapObject();
    }

    /// <summary>
    /// Destroys the shared materials of the tracked tiles, icons and roads, every child of the map
    /// parent, and the cloned tree materials; it also stops the camera following and unloads the
    /// map bundle. It runs both when Init starts over and in OnDestroy.
    /// </summary>
    private void DestroyMapObject()
    {
        if (mQuestMapAreas != null)
        {
            for (int i = 0; i < mQuestMapAreas.Count; i++)
            {
                if (mQuestMapAreas[i] != null)
                {
                    foreach (Renderer renderer in mQuestMapAreas[i].GetComponentsInChildren<Renderer>())
                    {
                        UnityEngine.Object.Destroy(renderer.sharedMaterial);
                    }
                }
            }
            mQuestMapAreas.Clear();
        }
        if (mQuestMapIcons != null)
        {
            for (int j = 0; j < mQuestMapIcons.Count; j++)
            {
                if (mQuestMapIcons[j] != null)
                {
                    foreach (Renderer renderer in mQuestMapIcons[j].GetComponentsInChildren<Renderer>())
                    {
                        UnityEngine.Object.Destroy(renderer.sharedMaterial);
                    }
                }
            }
            mQuestMapIcons.Clear();
        }
        if (mQuestMapRoads != null)
        {
            for (int k = 0; k < mQuestMapRoads.Count; k++)
            {
                if (mQuestMapRoads[k] != null)
                {
                    foreach (Renderer renderer in mQuestMapRoads[k].GetComponentsInChildren<Renderer>())
                    {
                        UnityEngine.Object.Destroy(renderer.sharedMaterial);
                    }
                }
            }
            mQuestMapRoads.Clear();
        }
        if (mMapParent != null)
        {
            // Object.Destroy is deferred until the end of the frame, so childCount stays fixed and
            // this forward loop reaches every child.
            for (int l = 0; l < mMapParent.childCount; l++)
            {
                UnityEngine.Object.Destroy(mMapParent.GetChild(l).gameObject);
            }
        }
        if (mMapCamera != null)
        {
            mMapCamera.SetObjectTarget(false, null);
        }
        if (treeMaterials != null)
        {
            foreach (Material value in treeMaterials.Values)
            {
                if (value != null)
                {
                    UnityEngine.Object.Destroy(value);
                }
            }
            treeMaterials.Clear();
        }
        _UnloadMapDataInfo();
    }

    /// <summary>
    /// Takes effect on the next Update, not at once.
    /// </summary>
    public void InputEnable()
    {
        mRequestInput = true;
        mRequestInputEnable = true;
    }

    public void InputDisable()
    {
        mRequestInput = true;
        mRequestInputEnable = false;
    }

    /// <summary>
    /// Animator state 1 goes to the current tile and icon, and also to the icons of New nodes;
    /// everything else gets 0. Areas and icons are found by their Index, so nodes without one are
    /// skipped.
    /// </summary>
    public void SetNodeIndex(int nodeIndex)
    {
        mNodeIndex = nodeIndex;
        for (int i = 0; i < mQuestAreaNodes.Count; i++)
        {
            int aniamtorState = 0;
            int icAniamtorState = 0;
            if (mNodeIndex == i)
            {
                aniamtorState = 1;
                icAniamtorState = 1;
            }
            else if (mQuestAreaNodes[i].progress == QuestAreaNodeData.Progress.New)
            {
                icAniamtorState = 1;
            }
            QuestMapArea questMapArea = mQuestMapAreas.Find((QuestMapArea m) => m.Index == i);
            if ((bool)questMapArea)
            {
                questMapArea.SetAniamtorState(aniamtorState);
            }
            QuestMapIcon questMapIcon = mQuestMapIcons.Find((QuestMapIcon m) => m.Index == i);
            if ((bool)questMapIcon)
            {
                questMapIcon.SetAniamtorState(icAniamtorState);
            }
        }
    }

    /// <summary>
    /// A coroutine: the caller must run it with StartCoroutine. It shows the Clear model after one
    /// frame and hides all models 2 seconds later.
    /// </summary>
    public IEnumerator ShowClearEffect()
    {
        yield return null;
        Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.Clear);
        yield return new WaitForSeconds(2f);
        Singleton<ModelUIManager>.I.RequestHideAll();
    }

    private Material InstantiateMaterial(Material org)
    {
        Material material = UnityEngine.Object.Instantiate(org);
        // Removing "(Clone)" keeps the clone's name equal to the original, which
        // GetTreeRenderQueue checks.
        material.name = material.name.Replace("(Clone)", string.Empty);
        return material;
    }

    /// <summary>
    /// Returns one clone per original material name. The first request creates it and sets its
    /// render queue, and later requests reuse it.
    /// </summary>
    private Material GetCloneMaterial(Material org)
    {
        if (!treeMaterials.ContainsKey(org.name))
        {
            Material material = InstantiateMaterial(org);
            treeMaterials.Add(org.name, material);
            material.renderQueue = GetTreeRenderQueue(material);
        }
        return treeMaterials[org.name];
    }

    /// <summary>
    /// Tree materials whose name contains "02" get queue 3002, others 3001, so the "02" trees draw
    /// after the rest.
    /// </summary>
    private int GetTreeRenderQueue(Material m)
    {
        if (m.name.Contains("02"))
        {
            return 3002;
        }
        return 3001;
    }

    private void _UnloadMapDataInfo()
    {
        // Unloads the map bundle with its loaded objects, but only when a bundle was recorded and
        // the manager still exists. The ground texture is then unloaded and cleared from the
        // material.
        if (m_mapDataInfo.mapBp != null && AssetBundleManager.IsValid())
        {
            AssetBundleManager.I.Unload(m_mapDataInfo.mapBp, true);
        }
        if (m_mapDataInfo.groundMaterial != null)
        {
            Resources.UnloadAsset(m_mapDataInfo.groundMaterial.mainTexture);
            m_mapDataInfo.groundMaterial.mainTexture = null;
        }
    }

    /// <summary>
    /// Converts a world position to the coordinates ModelUIManager uses: the viewport is centred on
    /// 0 and scaled by 17.3 × 2, with x also multiplied by the camera aspect. For example, viewport
    /// (0.75, 0.5) at aspect 1.5 gives (12.975, 0).
    /// </summary>
    public Vector2 GetModelUIPosition(Vector3 pos)
    {
        Camera mapCam = mMapCamera.GetComponentInChildren<Camera>();
        Vector2 viewportPos = mapCam.WorldToViewportPoint(pos);
        float modelY = (viewportPos.y - 0.5f) * 17.3f * 2f;
        float modelX = (viewportPos.x - 0.5f) * 17.3f * 2f * mapCam.aspect;
        return new Vector2(modelX, modelY);
    }
}
