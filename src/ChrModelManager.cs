/*
 * Builds and tracks match character models (players, goalkeepers, coaches, referees, mascots,
 * cheerleaders) from asset bundles, in three material groups of sixteen slots each. The caller
 * first runs Setup, then fetches bundles through CheckAssetBundle, a LoadCollectAppend overload or
 * LoadCollectAppendCached, each of which stores the resulting BundlePointers. LoadModels then
 * fills one group: each slot's head and body are instantiated with their UVs squeezed into that
 * slot's cell of a 4×4 atlas. MakeMixedTexture then packs all the slots' textures into the atlas
 * and assigns it to the group's shared materials. Animator controllers and override controllers
 * are cached per animation type, and a separate single-character path keeps its own bundle
 * pointers and number material.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using Soccer.Common;
using System;

/// <summary>
/// Reached as a singleton through I. The static helpers (PrepareLoadList, MakeMatPosTexturePl) read
/// uniforms and the unload flags through ChrModelManager.I, so Setup must have run on that same
/// instance before any bundle request is built.
/// </summary>
public class ChrModelManager : Singleton<ChrModelManager>
{
    /// <summary>
    /// Number of material groups. Each group owns one body material, one head material and one
    /// packed atlas texture, plus one row in maBodies and maHeads and one slot array in
    /// mListChrMdlLoad.
    /// </summary>
    public const int MAT_COUNT = 3;
    /// <summary>
    /// Slots per group, laid out as a 4×4 grid of quarter-size atlas cells. Slot i sits in column i
    /// % 4 and row i / 4, so slot 6 lands in column 2, row 1.
    /// </summary>
    public const int MAT_SPLIT = 16;

    /// <summary>
    /// When true, PrepareLoadList leaves back-number textures out of the bundle request, so TexNum
    /// lookups then find nothing and pack a null texture.
    /// </summary>
    [SerializeField]
    private bool mIsNoUnload = false;

    /// <summary>
    /// When true, PrepareLoadList leaves name textures out of the bundle request; PackPlTexture
    /// skips the name region when that texture comes back null.
    /// </summary>
    [SerializeField]
    private bool mIsNameUnload = false;

    /// <summary>
    /// Uniform table keyed by uniformId, set in Setup. It supplies the directory and texture names
    /// for body and uniform paths, NameReverse, and the UV mappings for back, chest, leg numbers
    /// and the name. A missing id makes GetValueOrNull's result unusable at every caller.
    /// </summary>
    private Dictionary<int, UniformModel.Param> uniforms;

    /// <summary>
    /// キャラアニメのキャッシュ
    /// </summary>
    [SerializeField]
    private List<AnimatorCache> mAnimatorCaches = new List<AnimatorCache>();

    /// <summary>
    /// ゲーム内演出用カメラのアニメのキャッシュ
    /// </summary>
    [SerializeField]
    private List<GoalCameraAnimationCache> mCameraAnimationCache = new List<GoalCameraAnimationCache>();

    /// <summary>
    /// 背番号を表示するスプライトを作成するときに使うマテリアル
    /// </summary>
    [SerializeField]
    private Material mNumberMaterial = null;

    /// <summary>
    /// 読みこみ先が同じテクスチャなら使いまわす。
    /// </summary>
    [SerializeField]
    private GameObject[,] maBodies = null;

    /// <summary>
    /// 読みこみ先が同じテクスチャなら使いまわす。
    /// </summary>
    [SerializeField]
    private GameObject[,] maHeads = null;

    /// <summary>
    /// Per-group body material. BindMaterial takes it from the first body bound in the group, and
    /// every later body shares it, so setting its mainTexture in MakeMixedTexture retextures the
    /// whole group at once.
    /// </summary>
    [SerializeField]
    private Material[] maMaterials = new Material[MAT_COUNT];

    /// <summary>
    /// Per-group head material, created by BindMaterialHead on the first head bound. It receives
    /// the same atlas as the body material.
    /// </summary>
    [SerializeField]
    private Material[] maMaterialsHead = new Material[MAT_COUNT];

    /// <summary>
    /// Per-group packed atlas. A RenderTexture here came from the temporary pool and goes back
    /// through RenderTexture.ReleaseTemporary; any other texture is destroyed instead.
    /// </summary>
    [SerializeField]
    private Texture[] maTextures = new Texture[MAT_COUNT];

    /// <summary>
    /// Static so that the static AddRigidBody can apply it to each collider it creates. Only
    /// colliders built after SetPlayerPhysicMaterial get the new value.
    /// </summary>
    private static PhysicMaterial mPlayerPhysicMaterial = null;

    /// <summary>
    /// Scene containers created lazily by LoadChrModels under the parent passed to the first load.
    /// LoadChrModels hands mPlayersGo to every model loader, so all group bodies end up under it.
    /// </summary>
    [SerializeField]
    private GameObject mPlayersGo = null;

    [SerializeField]
    private GameObject mBenchGo = null;

    [SerializeField]
    private GameObject mRefereeGo = null;

    [SerializeField]
    private GameObject mSpvGo = null;

    [SerializeField]
    private GameObject mCheerGo = null;

    [SerializeField]
    private GameObject mMascotGo = null;


    /// <summary>
    /// アセット管理用
    /// </summary>
    [SerializeField]
    private List<CharaLoadData[]> mListChrMdlLoad = new List<CharaLoadData[]>();

    /// <summary>
    /// リソース管理用ポインター
    /// </summary>
    [SerializeField]
    private BundlePointers mBundlePointers = null;

    /// <summary>
    /// 背番号を表示するスプライトを作成するときに使うマテリアル
    /// </summary>
    [SerializeField]
    private Material mNumberMaterialSingle = null;

    /// <summary>
    /// リソース管理用ポインター
    /// </summary>
    [SerializeField]
    private BundlePointers mBundlePointersSingle = null;

    /// <summary>
    /// Cached origin position and rotation, passed to Instantiate for heads and bodies before they
    /// are parented.
    /// </summary>
    private static readonly Vector3 VECTOR3_ZERO = new Vector3(0f,0f,0f);

    private static readonly Quaternion QUATERNION_IDENTITY = Quaternion.identity;

    #region MonoBehaviour function

    /// <summary>
    /// Gives every temporary render-texture atlas back to the pool before the singleton is torn
    /// down. Atlases that are not RenderTextures are not released here.
    /// </summary>
    protected override void OnDestroy()
    {
        for (int i = 0; i < maTextures.Length; ++i)
        {
            if (maTextures[i] != null)
            {
                if (maTextures[i] is RenderTexture)
                {
                    RenderTexture.ReleaseTemporary(maTextures[i] as RenderTexture);
                }
            }
        }

        base.OnDestroy();
    }

    #endregion MonoBehaviour function

    #region Public API

    /// <summary>
    /// Must run before any load. It sizes the 3×16 head and body tables, prepares one load-data
    /// array per group, stores the uniform table and makes the two number materials.
    /// </summary>
    public void Setup(Dictionary<int, UniformModel.Param> uniforms)
    {
        maBodies = new GameObject[MAT_COUNT, MAT_SPLIT];
        maHeads = new GameObject[MAT_COUNT, MAT_SPLIT];

        // One 16-slot CharaLoadData array per group. LoadModels, OverwriteModel and the texture
        // packing all index this list by group number and the array by slot.
        mListChrMdlLoad.Add(new CharaLoadData[MAT_SPLIT]);
        mListChrMdlLoad.Add(new CharaLoadData[MAT_SPLIT]);
        mListChrMdlLoad.Add(new CharaLoadData[MAT_SPLIT]);

        var loadedMaterial = ResourceManager.I.Load<Material>(ResourceInfo.Chara.PlayerNumber());
        // The instantiated copy is kept as the back-number material, and the loaded source asset
        // is then released with UnloadAsset.
        mNumberMaterial = UnityEngine.Object.Instantiate(loadedMaterial);
        this.uniforms = uniforms;
        UnityEngine.Resources.UnloadAsset(loadedMaterial);

        // Pointers from any earlier match are dropped. Model, texture and animator lookups find
        // nothing until CheckAssetBundle or LoadCollectAppend stores new results.
        mBundlePointers = null;

        // シングル用も同じように作成しておく。
        var loadedMaterialSingle = ResourceManager.I.Load<Material>(ResourceInfo.Chara.PlayerNumber());
        mNumberMaterialSingle = UnityEngine.Object.Instantiate(loadedMaterialSingle);
        mBundlePointersSingle = null;
    }

    /// <summary>
    /// 読み込んだ情報から、指定したモデルを取り出す。
    /// フラグによって、頭のクビフリスクリプト、剛体コライダー等の付与をオフにしたりする。
    /// </summary>
    /// <returns>モデル本体</returns>
    /// <param name="matNo">Mat no.</param>
    /// <param name="matPos">Mat position.</param>
    /// <param name="attachKubifuri">クビフリスクリプトを頭に追加するかどうか</param>
    /// <param name="attachRigidBody">当たり判定用コライダーを追加するかどうか</param>
    public GameObject GetModel(int matNo, int matPos, bool attachKubifuri = true, bool attachRigidBody = true)
    {
        // Mascot and cheerleader slots have a null head, so they never receive KubifuriScript
        // here. Out-of-range matNo (0 to MAT_COUNT−1) or matPos (0 to MAT_SPLIT−1) throws.
        if(attachKubifuri && maHeads[matNo, matPos] != null && maHeads[matNo, matPos].GetComponent<KubifuriScript>() == null){
            maBodies[matNo, matPos].AddComponent<KubifuriScript>();
        }

        // The Rigidbody is added only once, also for a slot with no head such as a mascot or
        // cheerleader.
        if(attachRigidBody && maBodies[matNo, matPos] != null){
            if(maBodies[matNo, matPos].GetComponent<Rigidbody>() == null){
                AddRigidBody(maBodies[matNo, matPos]);
            }
        }

        // Null when the slot is empty or its body failed to load.
        return maBodies[matNo, matPos];
    }

    /// <summary>
    /// モデルの読みこみ対象アップデートを行い、アセットバンドル情報として読み込みを行う
    /// </summary>
    /// <param name="listLoadTarget">更新対象の情報</param>
    /// <param name="onComplete">読み込みが完了した時点で動作するメソッド</param>
    /// <param name="isSingle">挨拶用に、単キャラロード時に利用する区切りフラグ</param>
    public void CheckAssetBundle(List<CharaLoadData> listLoadTarget, UnityAction onComplete, bool isSingle = false) 
    {
        // The result is stored before onComplete runs, so the callback can go straight on to
        // LoadModels (shared pointers) or LoadCharacterSingle (single pointers).
        SendRequestToAssetBundle(listLoadTarget, (result) =>
        {
            // 付近に出るキャラ（挨拶）だけ別に置いておく
            if (isSingle)
            {
                mBundlePointersSingle = result;
            }
            else 
            {
                mBundlePointers = result;
            }
            onComplete();
        });
    }

    /// <summary>
    /// 現在のアセットの読み込み対象に、モデルの情報を書き加える。
    /// </summary>
    /// <param name="listLoadTarget">追加読み込み対象</param>
    /// <param name="onComplete">追加読み込みが完了した時点で動作するメソッド</param>
    public void LoadCollectAppend(List<CharaLoadData> listLoadTarget, UnityAction onComplete)
    {
        // The one-parameter lambda makes this call bind to the private static LoadCollectAppend,
        // which builds the request list. Only mBundlePointers is replaced, never the
        // single-character pointers.
        LoadCollectAppend(listLoadTarget, (result) => 
        {
            mBundlePointers = result;
            onComplete();
        });
    }

    /// <summary>
    /// 現在のアセットの読み込み対象に、モデルの情報を書き加える。
    /// </summary>
    /// <param name="listLoadTarget0">追加読み込み対象</param>
    /// <param name="listLoadTarget1">追加読み込み対象（先頭が０）</param>
    /// <param name="listLoadTarget2">追加読み込み対象（先頭が０）</param>
    /// <param name="onComplete">追加読み込みが完了した時点で動作するメソッド</param>
    public void LoadCollectAppend(List<CharaLoadData> listLoadTarget0, List<CharaLoadData> listLoadTarget1, List<CharaLoadData> listLoadTarget2, UnityAction onComplete)
    {
        // The three lists are joined in order, target 0 first, into one request.
        List<CharaLoadData> listLoadTarget = new List<CharaLoadData>();
        listLoadTarget.AddRange(listLoadTarget0);
        listLoadTarget.AddRange(listLoadTarget1);
        listLoadTarget.AddRange(listLoadTarget2);

        LoadCollectAppend(listLoadTarget, (result) => 
        {
            mBundlePointers = result;
            onComplete();
        });
    }

    /// <summary>
    /// 指定したキャラのアセットバンドルを解放する。
    /// </summary>
    /// <param name="listUnloadTarget">解放対象</param>
    public void UnloadCharacter(List<CharaLoadData> listUnloadTarget)
    {
        // Each entry goes to the unloader for its type. Types other than the five handled here are
        // skipped silently.
        for (int i = 0; i < listUnloadTarget.Count; ++i)
        {
            CharaLoadData curr = listUnloadTarget[i];

            switch (curr.chrType)
            {
                case CharaLoadData.CharaType.Player:
                case CharaLoadData.CharaType.GK:
                    Unloadplayer(curr);
                    break;
                case CharaLoadData.CharaType.Referee:
                    UnloadReferee(curr);
                    break;
                case CharaLoadData.CharaType.Coach:
                    UnloadCoach(curr);
                    break;
                case CharaLoadData.CharaType.Mascot:
                    UnloadMascot(curr);
                    break;
                case CharaLoadData.CharaType.CheerLeader:
                    UnloadCheer(curr);
                    break;
            }
        }
    }

    /// <summary>
    /// アセットバンドルから、モデルを取り出す。
    /// </summary>
    /// <param name="onComplete">取り出しが完了した時点で動作する（成否は気にしない）</param>
    /// <param name="parentGo">モデルの親とするゲームオブジェクト</param>
    /// <param name="listLoadTarget">取り出し対象数（指定した数だけ取り出そうとする</param>
    /// <param name="tarMatNo">取り出した情報をクラス内で保持する番号</param>
    public void LoadModels(System.Action<bool> onComplete, GameObject parentGo, List<CharaLoadData> listLoadTarget, int tarMatNo)
    {
        // Clears every slot of the target group, even slots the new list will not fill, and
        // empties their load data, so nothing from the previous group survives.
        for (int i = 0; i < MAT_SPLIT; ++i)
        {
            if (maHeads[tarMatNo, i] != null)
            {
                Destroy(maHeads[tarMatNo, i]);
            }

            if (maBodies[tarMatNo, i] != null)
            {
                Destroy(maBodies[tarMatNo, i]);
            }

            mListChrMdlLoad[tarMatNo][i] = null;
        }

        // The old atlas is freed here, and the group's materials are rebuilt later in
        // LoadChrModels, which runs without overwrite.
        if (maTextures[tarMatNo] is RenderTexture)
        {
            RenderTexture.ReleaseTemporary(maTextures[tarMatNo] as RenderTexture);
        }
        else
        {
            Destroy(maTextures[tarMatNo]);
        }
        maTextures[tarMatNo] = null;

        // The list may hold at most MAT_SPLIT entries. Entry i goes to slot i, which also fixes
        // its atlas cell; slots past Count stay null and are skipped.
        for (int i = 0; i < listLoadTarget.Count; ++i)
        {
            mListChrMdlLoad[tarMatNo][i] = listLoadTarget[i];
        }

        // parentGo's transform is used only when the scene containers do not exist yet.
        bool isSuccess = LoadChrModels(parentGo.transform, tarMatNo);
        if (isSuccess)
        {
            // The atlas is built only when every pending slot got a body. On failure the slots
            // keep isLoaded false and no atlas is made, and onComplete reports false.
            MakeMixedTexture(() => { onComplete(isSuccess); }, tarMatNo);
        }
        else
        {
            onComplete(isSuccess);
        }
    }

    /// <summary>
    /// 単キャラロード用の情報を作成する
    /// </summary>
    public void LoadCharacterSingle(System.Action<GameObject> onComplete, CharaLoadDataPlayer p, GameObject parent)
    {
        // Head
        var headInfo = ResourceInfo.Chara.Head(p.modelId);
        // Unlike LoadPlayerModel, the head path uses modelId directly rather than GetHeadId, and
        // everything comes from the single-character pointers.
        GameObject headSrc = LoadModelSrc(headInfo.path, mBundlePointersSingle);

        if (headSrc == null)
        {
            // ヘッドの読みこみに失敗したら、何もやらないで問答無用だったら抜ける。
            onComplete(null);
            return;
        }

        // Head and body instances here skip the UV remapping done in CreateHeadModel and
        // CreateBodyModel, because the single atlas below covers the whole texture.
        GameObject head = UnityEngine.Object.Instantiate(headSrc, VECTOR3_ZERO, QUATERNION_IDENTITY);

        // Body
        var unf = ChrModelManager.I.uniforms.GetValueOrNull(p.uniformId);

        // The uniform lookup by uniformId must succeed, since its DirectoryName is read without a
        // check.
        var bodyInfo = ResourceInfo.Chara.Body(p, unf.DirectoryName);
        GameObject bodySrc = LoadModelSrc(bodyInfo.path, mBundlePointersSingle);

        if (bodySrc == null)
        {
            // ボディの読みこみに失敗したら、何もやらないで問答無用だったら抜ける。
            onComplete(null);
            return;
        }

        GameObject body = UnityEngine.Object.Instantiate(bodySrc, VECTOR3_ZERO, QUATERNION_IDENTITY);

        // A fresh unlit material per call, so each single character keeps its own atlas and does
        // not touch the group materials.
        var mat = new Material(Shader.Find("Unlit/Texture"));

        // The body renderer is found as the first transform whose name contains "body". Both
        // renderers get the per-call material before the head is attached and the animator bound.
        MakeMixedTextureSingle(() =>
        {
            BindMaterialSingle(TransformTool.GetTargetTransformContains(body.transform, "body"), mat);
            BindMaterialSingle(head.transform, mat);
            // ボディにヘッドを結合する
            onComplete(CombineBodySingle(parent, p, head, body));
        }, p, mat);
    }

    /// <summary>
    /// These container getters return null until the first LoadModels or ReloadModels has run
    /// LoadChrModels.
    /// </summary>
    public GameObject GetPlayersGo()
    {
        return mPlayersGo;
    }

    public GameObject GetBenchGo()
    {
        return mBenchGo;
    }

    public GameObject GetRefereeGo()
    {
        return mRefereeGo;
    }

    public GameObject GetSpvGo()
    {
        return mSpvGo;
    }

    public GameObject GetCheerGo()
    {
        return mCheerGo;
    }

    public GameObject GetMascotGo()
    {
        return mMascotGo;
    }

    /// <summary>
    /// After clearing, BindAnimation and AddOverrideAnimation reload controllers from whichever
    /// mBundlePointers is current at that time.
    /// </summary>
    public void ClearAnimatorCache()
    {
        mAnimatorCaches.Clear();
        mCameraAnimationCache.Clear();
    }

    /// <summary>
    /// Returns the first cached controller for the type. Null means either no cache entry or an
    /// entry whose controller was missing from the bundles.
    /// </summary>
    public RuntimeAnimatorController GetAnimatorCache(CharaLoadData.CharaAnimType charAnimType)
    {
        for (int i = 0; i < mAnimatorCaches.Count; ++i)
        {
            if (mAnimatorCaches[i].mCharAnimType == charAnimType)
            {
                return mAnimatorCaches[i].mAnimator;
            }
        }

        return null;
    }

    #region Bind Animation

    /// <summary>
    /// アニメーションを付ける。
    /// アニメーションの中身は、キャラ種別ごとなので、lp_huidae等のの自由なアニメーションのみはそこまで管理していない
    /// </summary>
    /// <param name="tarGo">付けるものの親ゲームオブジェクト</param>
    /// <param name="data">付けるものの情報</param>
    public void BindAnimation(GameObject tarGo, CharaLoadData data, bool removeAnimator = true)
    {
        // Uses the load data's animCtrlType; this overload never applies override animations.
        BindAnimation(tarGo, data.animCtrlType, removeAnimator);
    }

    /// <summary>
    /// アニメーションを付ける
    /// アニメーションの中身は、キャラ種別ごとなので、lp_huidae等のの自由なアニメーションのみはそこまで管理していない
    /// </summary>
    /// <param name="tarGo">付けるものの親ゲームオブジェクト</param>
    /// <param name="animCtrlType">付けるアニメーションの種類</param>
    public void BindAnimation(GameObject tarGo, CharaLoadData.CharaAnimType animCtrlType, string animationName, bool removeAnimator = true)
    {
        // An empty name means the plain controller. Any other name is looked up among the
        // overrides that AddOverrideAnimation prepared.
        if(string.IsNullOrEmpty(animationName))
        {
            // 通常のアニメーター定義のアタッチといっしょ
            BindAnimation(tarGo, animCtrlType, removeAnimator);
        }
        else
        {
            // オーバーライドアニメーションの場合は、あらたにオーバーライドコントローラーを作る等の必要がある。
            BindOverrideAnimation(tarGo, animCtrlType, animationName);
        }
    }

    public void BindAnimation(GameObject tarGo, CharaLoadData.CharaAnimType animCtrlType, bool removeAnimator = true)
    {
        // GetComponentInChildren also checks tarGo itself, so the Animator may sit on the root or
        // on any descendant.
        Animator animator = tarGo.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            AnimatorCache ctrl = null;
            for (int i = 0, i_max = mAnimatorCaches.Count; i < i_max; ++i)
            {
                AnimatorCache tmpCtrl = mAnimatorCaches[i];
                if (tmpCtrl.mCharAnimType == animCtrlType)
                {
                    ctrl = tmpCtrl;
                    break;
                }
            }

            // On a miss, an entry is cached even when mBundlePointers lacks the controller. That
            // type then keeps resolving to a null controller until ClearAnimatorCache.
            if (ctrl == null)
            {
                ResourceInfo info = ResourceInfo.Chara.AnimCtrl(animCtrlType);
                ctrl = new AnimatorCache();
                ctrl.mCharAnimType = animCtrlType;

                if (mBundlePointers != null && mBundlePointers.results.ContainsKey(info.path))
                {
                    UnityEngine.Object[] requests = mBundlePointers.results[info.path].LoadAll(null);
                    // The first object in the controller bundle is taken as the controller; any
                    // other type there makes this cast throw.
                    ctrl.mAnimator = (RuntimeAnimatorController)requests[0];
                }

                mAnimatorCaches.Add(ctrl);
            }

            if (ctrl != null)
            {
                // アニメーション無効
                animator.runtimeAnimatorController = null;
                animator.enabled = false;

                //アニメーションセット
                animator.runtimeAnimatorController = ctrl.mAnimator;
                animator.enabled = true;
                // Root motion lets the clips move the body, and AlwaysAnimate keeps the animation
                // updating while the model is off screen.
                animator.applyRootMotion = true;
                animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            }
        }
    }

    /// <summary>
    /// 取得済のモデルに、オーバーライドアニメモーションを付加する。
    /// </summary>
    /// <param name="tarGo">持ち主のGO</param>
    /// <param name="animCtrlType">付加するアニメーション種別</param>
    /// <param name="animationName">付加するアニメーション名</param>
    public int BindOverrideAnimation(GameObject tarGo, CharaLoadData.CharaAnimType animCtrlType, string animationName, bool removeAnimator = true)
    {
        // Unlike BindAnimation, only tarGo itself is searched for the Animator. It returns how
        // many clips the override replaced, or 0 when nothing was overridden.
        Animator animator = tarGo.GetComponent<Animator>();
        if (animator != null)
        {
            AnimatorCache ctrl = null;
            for (int i = 0, i_max = mAnimatorCaches.Count; i < i_max; ++i)
            {
                AnimatorCache tmpCtrl = mAnimatorCaches[i];
                if (tmpCtrl.mCharAnimType == animCtrlType)
                {
                    ctrl = tmpCtrl;
                    break;
                }
            }

            // The override is reassigned only when a different controller is on the Animator, so
            // repeated calls for the same name leave a running override untouched.
            if (ctrl != null && ctrl.mOverrideAnimator.ContainsKey(animationName))
            {
                // 違うオーバライドアニメーターがアサインされているときか、空ならオーバーライドアニメーターを貼る。
                if(animator.runtimeAnimatorController != ctrl.mOverrideAnimator[animationName].overrideAnimatorController){
                    // 非アクティブだと動作しないので、強制アクティブ化しておく。
                    var wasActive = tarGo.activeSelf;
                    if(!tarGo.activeSelf){
                        tarGo.SetActive(true);
                    }

                    // オーバーライドアニメーション存在したら、それを付けて制御（ルートモーション有効）
                    animator.runtimeAnimatorController = null; // そのまま付けるとごくまれに貼られないことがあるので外して付ける
                    animator.runtimeAnimatorController = ctrl.mOverrideAnimator[animationName].overrideAnimatorController;
                    animator.enabled = true;
                    animator.applyRootMotion = true;
                    animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;

                    // 終わったら、アクティブ状態を戻しておく。
                    if(!wasActive){
                        // The object's active state is only restored when the method switched it
                        // on, so an object that was already active is left alone.
                        tarGo.SetActive(wasActive);
                    }
                }
                // Returned even when the override was already assigned, so callers always learn
                // how many clips the override replaces.
                return ctrl.mOverrideAnimator[animationName].overridenAnimations;
            }
            else
            {
                // キャッシュないときは、アニメーション定義だけつけて終わり
                BindAnimation(tarGo, animCtrlType, removeAnimator);
            }
        }

        // Also reached after falling back to the base controller, so 0 means either no Animator or
        // no prepared override.
        return 0;
    }
    #endregion

    /// <summary>
    /// カメラアニメーション追加
    /// <param name="animationName">チーム名</param>
    /// </summary>
    public void AddCameraOverrideAnimation(string animationName)
    {
        // Each name is cached at most once; later requests for it return straight away.
        for (int i = 0, m = mCameraAnimationCache.Count; i < m; ++i)
        {
            if (mCameraAnimationCache[i].animationName == animationName)
            {
                return;
            }
        }

        AnimationClip teamGoalAnimation = null;
        AnimationClip enemyGoalAnimation = null;
        ResourceInfo info = ResourceInfo.Chara.OverrideGoalCamera(animationName);

        // When the bundle is absent nothing is cached, so a later call with the same name tries
        // again.
        if (mBundlePointers != null && mBundlePointers.results.ContainsKey(info.path))
        {
            UnityEngine.Object[] requests = mBundlePointers.results[info.path].LoadAll(null);

            if (requests.Length == 0)
            {
                return;
            }

            for (int r = 0; r < requests.Length; r++)
            {
                // Clips are picked by exact name, and objects that are not AnimationClips are
                // ignored.
                if (requests[r] as AnimationClip != null && (requests[r] as AnimationClip).name == "teamGoalAnimation")
                {
                    teamGoalAnimation = (AnimationClip) requests[r];
                }
                else if(requests[r] as AnimationClip != null && (requests[r] as AnimationClip).name == "enemyGoalAnimation")
                {
                    enemyGoalAnimation = (AnimationClip) requests[r];
                }
            }
        }

        // Only a complete pair is cached. With one clip missing, GetGoalAnimations returns null
        // for this name.
        if (teamGoalAnimation != null && enemyGoalAnimation != null)
        {
            mCameraAnimationCache.Add(new GoalCameraAnimationCache(animationName, teamGoalAnimation, enemyGoalAnimation));
        }
    }

    /// <summary>
    /// ゲームの演出用カメラのOverrideAnimationを取得する
    /// </summary>
    public AnimationClip[] GetGoalAnimations(string animationName)
    {
        // Returns a new two-element array, team clip first and enemy clip second, or null when the
        // name was never cached.
        for (int i = 0, max = mCameraAnimationCache.Count; i < max; ++i)
        {
            if (mCameraAnimationCache[i].animationName == animationName)
            {
                return mCameraAnimationCache[i].GetAnimations();
            }
        }

        return null;
    }

    /// <summary>
    /// AnimatorControllerにOverrideAnimationを追加する
    /// </summary>
    public void AddOverrideAnimation(CharaLoadData.CharaAnimType animCtrlType, string animationName)
    {
        // Finds or builds the base controller for the type, then builds at most one override
        // controller per animation name on top of it.
        AnimatorCache ctrl = null;
        for (int i = 0, i_max = mAnimatorCaches.Count; i < i_max; ++i)
        {
            AnimatorCache tmpCtrl = mAnimatorCaches[i];
            if (tmpCtrl.mCharAnimType == animCtrlType)
            {
                ctrl = tmpCtrl;
                break;
            }
        }

        // Unlike BindAnimation, a missing controller bundle returns here without caching anything,
        // so a later call can still succeed.
        if (ctrl == null)
        {
            ResourceInfo info = ResourceInfo.Chara.AnimCtrl(animCtrlType);
            ctrl = new AnimatorCache();
            ctrl.mCharAnimType = animCtrlType;

            if (mBundlePointers != null && mBundlePointers.results.ContainsKey(info.path))
            {
                UnityEngine.Object[] requests = mBundlePointers.results[info.path].LoadAll(null);
                ctrl.mAnimator = (RuntimeAnimatorController)requests[0];
            }
            else
            {
                return;
            }

            mAnimatorCaches.Add(ctrl);
        }

        if (ctrl.mOverrideAnimator == null)
        {
            ctrl.mOverrideAnimator = new Dictionary<string, AnimatorOverrider>();
        }

        // An already built override for this name is kept as is, which makes repeated calls from
        // CombineBody cheap.
        if (ctrl.mOverrideAnimator.ContainsKey(animationName) && ctrl.mOverrideAnimator[animationName] != null)
        {
            return;
        }

        ResourceInfo overrideInfo = ResourceInfo.Chara.OverrideAnim(animCtrlType, animationName);
        AnimationClip[] overrideClips = null;
        if (mBundlePointers != null && mBundlePointers.results.ContainsKey(overrideInfo.path))
        {
            UnityEngine.Object[] requests = mBundlePointers.results[overrideInfo.path].LoadAll(null);

            if (requests.Length == 0)
            {
                return;
            }

            // Every object in the override bundle is cast to AnimationClip, so a bundle holding
            // any other type throws here.
            overrideClips = new AnimationClip[requests.Length];
            for (int r = 0; r < requests.Length; r++)
            {
                overrideClips[r] = (AnimationClip)requests[r];
            }
        }
        else
        {
            return;
        }

        // アニメーターオーバーライドコントローラー作成
        ctrl.mOverrideAnimator[animationName] = new AnimatorOverrider();
        // The override controller starts empty and takes the cached base controller, so the name
        // lookups below see the base controller's clips.
        ctrl.mOverrideAnimator[animationName].overrideAnimatorController.runtimeAnimatorController = ctrl.mAnimator;

        // アニメーションコントローラーにオーバーライドアニメーションを登録する（名前が同じものがあったとき）
        int success = 0;
        for (int i = 0; i < overrideClips.Length; ++i)
        {
            // The indexer returns the base controller's clip with that name, or null. Only clips
            // whose names exist in the base controller are replaced; a bundle with three clips,
            // two of them matching, gives a count of 2.
            if (ctrl.mOverrideAnimator[animationName].overrideAnimatorController[overrideClips[i].name] != null)
            {
                ctrl.mOverrideAnimator[animationName].overrideAnimatorController[overrideClips[i].name] = overrideClips[i];
                ++success;
            }
        }

        ctrl.mOverrideAnimator[animationName].overridenAnimations = success;
    }

    public void OverwriteModel(int matNo, int matPos, CharaLoadData data)
    {
        // Clearing isLoaded makes the next ReloadModels rebuild and repack only this slot; the
        // existing model stays until then.
        data.isLoaded = false;
        mListChrMdlLoad[matNo][matPos] = data;
    }

    public void ReloadModels(System.Action<bool> onComplete, int matNo)
    {
        // The containers' parent comes from mPlayersGo, so a LoadModels call must have created the
        // containers first. With overwrite on, the group materials are kept and only slots with
        // isLoaded false are rebuilt.
        bool isSuccess = LoadChrModels(mPlayersGo.transform.parent, matNo, true);
        if (isSuccess)
        {
            // With overwrite on, the old atlas is packed first and the changed slots are drawn
            // over it, so slots that did not change keep their look.
            MakeMixedTexture(() => { onComplete(isSuccess); }, matNo, true);
        }
        else
        {
            onComplete(isSuccess);
        }
    }

    public void SetPlayerPhysicMaterial(PhysicMaterial material)
    {
        // Affects only colliders that AddRigidBody creates after this call.
        mPlayerPhysicMaterial = material;
    }

    public void SetNameUnload(bool unload)
    {
        // Read by the next PrepareLoadList; requests already built are not changed.
        mIsNameUnload = unload;
    }

    public void SetNoUnload(bool unload)
    {
        // Read by the next PrepareLoadList; requests already built are not changed.
        mIsNoUnload = unload;
    }

    #endregion Public API

    #region Private API

    /// <summary>
    /// Starts a fresh bundle collection, adds the targets, then triggers loading.
    /// </summary>
    private static void SendRequestToAssetBundle(List<CharaLoadData> listLoadTarget, UnityAction<BundlePointers> onSuccess)
    {
        /***************************************************************
         * アセット読みこみ処理フロー
         * 
         * 1.読みこみ対象のアセットパスを、アセットバンドルマネージャに更新させる
         * 2.アセットバンドルが存在しているか確認し、無いならサーバからDLする
         * 3.アセットバンドルが存在すれば、他の情報ファイルも探す
         * 4.AssetBundleCreateRquestを取得できる状態になる
         * 5.外部でアセットを利用する。
         * 6.利用が終わったらreleaseを呼ぶタイミング
         */

        Singleton<AssetBundleManager>.I.LoadCollectInit();
        // onSuccess is reached only through this append callback; the callback handed to
        // LoadCollectLoad does nothing.
        LoadCollectAppend(listLoadTarget, (result) =>
        {
            onSuccess(result);
        });
        // 読みこむ呼びだし
        Singleton<AssetBundleManager>.I.LoadCollectLoad(ptrs => { });
    }

    /// <summary>
    /// A positive headId picks a separate head; otherwise the model's own id is used. With headId 0
    /// and modelId 12 the result is 12.
    /// </summary>
    private static int GetHeadId(CharaLoadDataPlayer data)
    {
        return (0 < data.headId) ? data.headId : data.modelId;
    }

    /// <summary>
    /// Mirrors the player branch of PrepareLoadList, so the same bundle entries that were requested
    /// for the player are released.
    /// </summary>
    private void Unloadplayer(CharaLoadData curr)
    {
        // The data is assumed to be CharaLoadDataPlayer with a known uniformId, since neither the
        // cast result nor the uniform lookup is checked.
        Singleton<AssetBundleManager>.I.Unload(Singleton<AssetBundleManager>.I.GetBundleInfo(ResourceInfo.Chara.AnimCtrl(curr.animCtrlType).path));

        CharaLoadDataPlayer data = curr as CharaLoadDataPlayer;
        UniformModel.Param unf = uniforms.GetValueOrNull(data.uniformId);

        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Player.GetHeadModel(GetHeadId(data)));
        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Player.GetHeTex(GetHeadId(data)));
        if (0 <= unf.NameReverse)
        {
            Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Player.GetNaTex(data.modelId));
        }
        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Player.GetSkTex(data.modelId));

        // Both body variants (markNo 0 and 1) were requested, so both are unloaded. markNo is
        // changed only for the path lookup and then restored.
        int backupMarkNo = data.markNo;
        data.markNo = 0;
        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Player.GetBodyModel(data, unf.DirectoryName));
        data.markNo = 1;
        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Player.GetBodyModel(data, unf.DirectoryName));
        data.markNo = backupMarkNo;

        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Player.GetUniTex(unf.TextureName, unf.DirectoryName));
        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Player.GetGloveTex(data.gloveName));
        // Mark and number textures were only requested for positive numbers, so they are unloaded
        // only then.
        if (0 < data.markNo)
        {
            Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Player.GetMaTex(data.markNo));
        }
        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Player.GetSpikeTex(data.spikeName));
        if (0 < data.numNo)
        {
            Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Player.GetNumTex(data.numNo));
        }
    }

    private void UnloadReferee(CharaLoadData curr)
    {
        CharaLoadDataReferee data = curr as CharaLoadDataReferee;

        // Entries that are not CharaLoadDataReferee are ignored.
        if (data == null)
        {
            return;
        }

        Singleton<AssetBundleManager>.I.Unload(Singleton<AssetBundleManager>.I.GetBundleInfo(ResourceInfo.Chara.AnimCtrl(curr.animCtrlType).path));
        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Referee.GetBodyModel(data));
        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Referee.GetHeadModel(data));
        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Referee.GetHeTex(data));
        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Referee.GetSkTex(data));
        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Referee.GetUniTex(data));
        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Referee.GetCafTex(data));
        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Referee.GetWhiTex(data));
    }

    /// <summary>
    /// Releases the controller, head, body, face, skin and uniform entries that PrepareLoadList
    /// requested for a coach.
    /// </summary>
    private void UnloadCoach(CharaLoadData curr)
    {
        CharaLoadDataCoach data = curr as CharaLoadDataCoach;

        Singleton<AssetBundleManager>.I.Unload(Singleton<AssetBundleManager>.I.GetBundleInfo(ResourceInfo.Chara.AnimCtrl(curr.animCtrlType).path));
        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Coach.GetBodyModel(data));
        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Coach.GetHeadModel(data));
        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Coach.GetHeTex(data));
        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Coach.GetSkTex(data));
        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Coach.GetUniTex(data));
    }

    /// <summary>
    /// A mascot has no head, so only the controller, body model and body texture are released.
    /// </summary>
    private void UnloadMascot(CharaLoadData curr)
    {
        ChrLdDataMas data = curr as ChrLdDataMas;

        Singleton<AssetBundleManager>.I.Unload(Singleton<AssetBundleManager>.I.GetBundleInfo(ResourceInfo.Chara.AnimCtrl(curr.animCtrlType).path));
        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Mascot.GetBodyModel(data));
        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Mascot.GetBodyTex(data));
    }

    /// <summary>
    /// A cheerleader has no head, so only the controller, body model and body texture are released.
    /// </summary>
    private void UnloadCheer(CharaLoadData curr)
    {
        CharaLoadDataCheerLeader data = curr as CharaLoadDataCheerLeader;

        Singleton<AssetBundleManager>.I.Unload(Singleton<AssetBundleManager>.I.GetBundleInfo(ResourceInfo.Chara.AnimCtrl(curr.animCtrlType).path));
        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Cheer.GetBodyModel(data));
        Singleton<AssetBundleManager>.I.Unload(AssetBundleManager.Cheer.GetBodyTex(data));
    }

    /// <summary>
    /// アセットバンドルの読み込み対象を更新する
    /// </summary>
    private static void LoadCollectAppend(List<CharaLoadData> listLoadTarget, UnityAction<BundlePointers> onSuccess)
    {
        // アニメーションコントローラー
        List<BundleInfoModel.Param> listLoadTargetParam = new List<BundleInfoModel.Param>(64);

        // ローディング対象を作る
        PrepareLoadList(listLoadTarget, listLoadTargetParam);

        // The assembled list is handed to AssetBundleManager, and its pointer result goes to
        // onSuccess as is.
        Singleton<AssetBundleManager>.I.LoadCollectAppend(listLoadTargetParam, ((BundlePointers ptrs) =>
        {
            onSuccess(ptrs);
        }), false);
    }
    
    /// <summary>
    /// チームモデル読み込みリストを作成する
    /// </summary>
    private static void PrepareLoadList(List<CharaLoadData> listLoadTarget, List<BundleInfoModel.Param> listLoadTargetParam)
    {
        // Reads the singleton's uniform table and flags, because this method is static.
        Dictionary<int, UniformModel.Param> uniforms = ChrModelManager.I.uniforms;
        bool isNameUnload = ChrModelManager.I.mIsNameUnload;
        bool isNoUnload = ChrModelManager.I.mIsNoUnload;
        // データ作成
        for (int i = 0, i_max = listLoadTarget.Count; i < i_max; ++i)
        {

            CharaLoadData curr = listLoadTarget[i];
            // One controller entry is added per target, so the list holds repeats when targets
            // share an animation type.
            listLoadTargetParam.Add(Singleton<AssetBundleManager>.I.GetBundleInfo(ResourceInfo.Chara.AnimCtrl(curr.animCtrlType).path)); // アニメーションコントローラー

            switch (curr.chrType)
            {
                case CharaLoadData.CharaType.Player:
                case CharaLoadData.CharaType.GK:
                    {
                        CharaLoadDataPlayer data = curr as CharaLoadDataPlayer;

                        // The uniform must exist for the id, since its fields are read without a
                        // null check.
                        UniformModel.Param unf = uniforms.GetValueOrNull(data.uniformId);

                        listLoadTargetParam.Add(AssetBundleManager.Player.GetHeadModel(GetHeadId(data))); // 頭
                        listLoadTargetParam.Add(AssetBundleManager.Player.GetHeTex(GetHeadId(data)));//頭のテクスチャ
                        // A negative NameReverse means the uniform shows no name, so its texture
                        // is never requested.
                        if (0 <= unf.NameReverse && !isNameUnload)
                        {
                            listLoadTargetParam.Add(AssetBundleManager.Player.GetNaTex(data.modelId));//顔の名前のテクスチャ
                        }
                        listLoadTargetParam.Add(AssetBundleManager.Player.GetSkTex(data.modelId));    // テクスチャ - 肌色

                        // Body paths depend on markNo, so the data object is changed for the
                        // duration of the two lookups and restored after. Both the unmarked and
                        // the marked body are requested.
                        int backupMarkNo = data.markNo;
                        data.markNo = 0;
                        listLoadTargetParam.Add(AssetBundleManager.Player.GetBodyModel(data, unf.DirectoryName)); // 指定体モデル
                        data.markNo = 1;
                        listLoadTargetParam.Add(AssetBundleManager.Player.GetBodyModel(data, unf.DirectoryName)); // 補助に１を入れておく
                        data.markNo = backupMarkNo;

                        listLoadTargetParam.Add(AssetBundleManager.Player.GetUniTex(unf.TextureName, unf.DirectoryName));   // テクスチャ - ユニフォーム
                        listLoadTargetParam.Add(AssetBundleManager.Player.GetGloveTex(data.gloveName));   // テクスチャ - グローブ

                        // Mark and number textures are requested only for positive numbers; 0
                        // means none.
                        if (0 < data.markNo)
                        {
                            listLoadTargetParam.Add(AssetBundleManager.Player.GetMaTex(data.markNo));   // テクスチャ - マーク
                        }

                        listLoadTargetParam.Add(AssetBundleManager.Player.GetSpikeTex(data.spikeName));   // テクスチャ - スパイク
                        
                        // The number texture is requested only for a positive numNo while
                        // mIsNoUnload is false.
                        if (!isNoUnload && 0 < data.numNo)
                        {
                            listLoadTargetParam.Add(AssetBundleManager.Player.GetNumTex(data.numNo));    // テクスチャ - 背番号
                        }

                        // Null or empty override names are skipped; each other name adds one
                        // override bundle request.
                        if (data.animOverrideNames != null)
                        {
                            for (int j = 0; j < data.animOverrideNames.Length; ++j)
                            {
                                if (!string.IsNullOrEmpty(data.animOverrideNames[j]))
                                {
                                    listLoadTargetParam.Add(AssetBundleManager.Player.GetOverrideAnim(data.animCtrlType, data.animOverrideNames[j]));
                                }
                            }
                        }

                        // Goal overrides are requested only for TYPE_PL data. The enemy goal
                        // override is requested only when a team goal name is also set.
                        if (data.animCtrlType == CharaLoadData.CharaAnimType.TYPE_PL)
                        {
                            // ゴールアニメ
                            if (!string.IsNullOrEmpty(data.goalAnimOverrideName))
                            {
                                listLoadTargetParam.Add(AssetBundleManager.Player.GetOverrideAnim(data.animCtrlType, data.goalAnimOverrideName));
                                listLoadTargetParam.Add(AssetBundleManager.Player.GetOverrideGoalCamera(data.goalAnimOverrideName));

                                // 敵がゴールを迎えた時
                                if (!string.IsNullOrEmpty(data.enemyGoalAnimOverrideName))
                                {
                                    listLoadTargetParam.Add(AssetBundleManager.Player.GetOverrideAnim(data.animCtrlType, data.enemyGoalAnimOverrideName));
                                }
                            }
                        }
                    }
                    break;
                case CharaLoadData.CharaType.Referee:
                    {
                        // Referees have no uniform lookup; all seven paths come from the referee
                        // data.
                        CharaLoadDataReferee data = curr as CharaLoadDataReferee;
                        listLoadTargetParam.Add(AssetBundleManager.Referee.GetBodyModel(data));     // 指定体モデル
                        listLoadTargetParam.Add(AssetBundleManager.Referee.GetHeadModel(data));     // 頭
                        listLoadTargetParam.Add(AssetBundleManager.Referee.GetHeTex(data));         // テクスチャ - 頭
                        listLoadTargetParam.Add(AssetBundleManager.Referee.GetSkTex(data));         // テクスチャ - 肌色
                        listLoadTargetParam.Add(AssetBundleManager.Referee.GetUniTex(data));        // テクスチャ - ユニフォーム
                        listLoadTargetParam.Add(AssetBundleManager.Referee.GetCafTex(data));        // テクスチャ - 主審カフ
                        listLoadTargetParam.Add(AssetBundleManager.Referee.GetWhiTex(data));        // テクスチャ - 主審
                    }
                    break;
                case CharaLoadData.CharaType.Coach:
                    {
                        CharaLoadDataCoach data = curr as CharaLoadDataCoach;

                        listLoadTargetParam.Add(AssetBundleManager.Coach.GetBodyModel(data));   // 指定体モデル
                        listLoadTargetParam.Add(AssetBundleManager.Coach.GetHeadModel(data));   // 頭
                        listLoadTargetParam.Add(AssetBundleManager.Coach.GetHeTex(data));       // テクスチャ - 頭
                        listLoadTargetParam.Add(AssetBundleManager.Coach.GetSkTex(data));       // テクスチャ - 肌色
                        listLoadTargetParam.Add(AssetBundleManager.Coach.GetUniTex(data));      // テクスチャ - ユニフォーム
                    }
                    break;
                case CharaLoadData.CharaType.Mascot:
                    {
                        // A mascot needs only a body model and one body texture, which cover its
                        // whole atlas cell.
                        ChrLdDataMas data = curr as ChrLdDataMas;

                        listLoadTargetParam.Add(AssetBundleManager.Mascot.GetBodyModel(data));   // 指定体モデル
                        listLoadTargetParam.Add(AssetBundleManager.Mascot.GetBodyTex(data));     // 体のテクスチャ色
                    }
                    break;
                case CharaLoadData.CharaType.CheerLeader:
                    {
                        CharaLoadDataCheerLeader data = curr as CharaLoadDataCheerLeader;

                        listLoadTargetParam.Add(AssetBundleManager.Cheer.GetBodyModel(data));   // 指定体モデル
                        listLoadTargetParam.Add(AssetBundleManager.Cheer.GetBodyTex(data));     // テクスチャ - ユニフォーム
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// 対象に絞って、onCompleteコールバック版キャラクターローダー
    /// </summary>
    private bool LoadChrModels(Transform parentTrans, int loadTargetMatNo, bool overwrite = false)
    {
        // Each container is made once, on first need, under parentTrans; later calls leave its
        // parent unchanged.
        if (mPlayersGo == null)
        {
            mPlayersGo = new GameObject("Players");
            mPlayersGo.transform.SetParent(parentTrans);
        }

        if (mBenchGo == null)
        {
            mBenchGo = new GameObject("Bench");
            mBenchGo.transform.SetParent(parentTrans);
        }

        if (mRefereeGo == null)
        {
            mRefereeGo = new GameObject("Referee");
            mRefereeGo.transform.SetParent(parentTrans);
        }

        if (mSpvGo == null)
        {
            mSpvGo = new GameObject("Spv");
            mSpvGo.transform.SetParent(parentTrans);
        }

        if (mCheerGo == null)
        {
            mCheerGo = new GameObject("Cheer");
            mCheerGo.transform.SetParent(parentTrans);
        }

        if (mMascotGo == null)
        {
            mMascotGo = new GameObject("Mascot");
            mMascotGo.transform.SetParent(parentTrans);
        }

        // A full load throws away the group's materials so BindMaterial and BindMaterialHead
        // rebuild them. An overwrite keeps them so slots that did not change still point at valid
        // materials.
        if (!overwrite)
        {
            // 真面目に作り直すので、前の分を消す。
            if (maMaterials[loadTargetMatNo] != null)
            {
                // The head material is destroyed only when a body material exists, but both
                // entries are cleared in any case.
                Destroy(maMaterialsHead[loadTargetMatNo]);
                Destroy(maMaterials[loadTargetMatNo]);
            }

            maMaterials[loadTargetMatNo] = null;
            maMaterialsHead[loadTargetMatNo] = null;
        }

        bool isSuccess = true;
        var loadTarget = mListChrMdlLoad[loadTargetMatNo];
        for (int i = 0; i < MAT_SPLIT; ++i)
        {
            CharaLoadData curr = loadTarget[i];

            // Empty slots and slots already built are skipped, so an overwrite touches only slots
            // reset by OverwriteModel.
            if (curr == null)
            {
                continue;
            }
            if (curr.isLoaded)
            {
                continue;
            }

            // With overwrite, the slot's old models are destroyed and cleared before being
            // rebuilt.
            if (overwrite)
            {
                if (maHeads[loadTargetMatNo, i] != null)
                {
                    Destroy(maHeads[loadTargetMatNo, i]);
                    maHeads[loadTargetMatNo, i] = null;
                }

                if (maBodies[loadTargetMatNo, i] != null)
                {
                    Destroy(maBodies[loadTargetMatNo, i]);
                    maBodies[loadTargetMatNo, i] = null;
                }
            }

            // All types go under mPlayersGo. A type without a case here leaves the body null and
            // the load fails.
            switch (curr.chrType)
            {
                case CharaLoadData.CharaType.Player:
                case CharaLoadData.CharaType.GK:
                    LoadPlayerModel(mPlayersGo, curr as CharaLoadDataPlayer, loadTargetMatNo, i);
                    break;
                case CharaLoadData.CharaType.Coach:
                    LoadCoaModel(mPlayersGo, curr as CharaLoadDataCoach, loadTargetMatNo, i);
                    break;
                case CharaLoadData.CharaType.Referee:
                    LoadRefModel(mPlayersGo, curr as CharaLoadDataReferee, loadTargetMatNo, i);
                    break;
                case CharaLoadData.CharaType.Mascot:
                    LoadMasModel(mPlayersGo, curr as ChrLdDataMas, loadTargetMatNo, i);
                    break;
                case CharaLoadData.CharaType.CheerLeader:
                    LoadCheerModel(mPlayersGo, curr as CharaLoadDataCheerLeader, loadTargetMatNo, i);
                    break;
            }

            // A missing body marks the whole load failed, but the slots already built are kept.
            // For example, with three slots and slot 2 failing, slots 0 and 1 stay.
            if (maBodies[loadTargetMatNo, i] == null)
            {
                isSuccess = false;
            }
        }

        // No atlas has been packed yet at this point; callers pack only on success.
        return isSuccess;
    }

    /// <summary>
    /// プレイヤーモデルを読み込む
    /// </summary>
    private void LoadPlayerModel(GameObject parentGo, CharaLoadDataPlayer data, int matNo, int matPos)
    {
        // 頭
        var headInfo = ResourceInfo.Chara.Head(GetHeadId(data));
        // Stops at a missing head, which leaves the body slot null and so makes LoadChrModels
        // report failure.
        GameObject headSrc = LoadModelSrc(headInfo.path, mBundlePointers);
        if (headSrc == null)
        {
            // ヘッドの読みこみに失敗したら、何もやらないで問答無用で抜ける。
            return;
        }

        // matPos selects the atlas cell the head UVs are remapped into.
        maHeads[matNo, matPos] = CreateHeadModel(headSrc, matPos);

        // ボディ
        UniformModel.Param unf = ChrModelManager.I.uniforms.GetValueOrNull(data.uniformId);

        var bodyInfo = ResourceInfo.Chara.Body(data, unf.DirectoryName);
        // The body path depends on the uniform's directory and on the data, including markNo.
        GameObject bodySrc = LoadModelSrc(bodyInfo.path, mBundlePointers);
        if (bodySrc == null)
        {
            // ボディの読みこみに失敗したら、何もやらないで問答無用で抜ける。
            return;
        }

        // The body UVs go into the same atlas cell as the head.
        maBodies[matNo, matPos] = CreateBodyModel(bodySrc, matPos);

        /***************************************
         * ヘッド、ボディをくっつける
         ***************************************/
        CombineBody(parentGo, data, matNo, matPos);
    }

    private void LoadCoaModel(GameObject parentGo, CharaLoadDataCoach data, int matNo, int matPos)
    {
        // 頭
        var headInfo = ResourceInfo.Chara.CoachHead(data.headNo);
        // The coach, referee, mascot and cheerleader loaders do not stop on a missing model. A
        // null body source leaves the body slot empty.
        GameObject headSrc = LoadModelSrc(headInfo.path, mBundlePointers);

        // A null head source yields a null head, and CombineBody then skips the head attachment.
        maHeads[matNo, matPos] = CreateHeadModel(headSrc, matPos);

        // ボディ
        var bodyInfo = ResourceInfo.Chara.CoachBody(data.bodyType);
        GameObject bodySrc = LoadModelSrc(bodyInfo.path, mBundlePointers);

        // A null body source yields a null body; CombineBody then returns early and LoadChrModels
        // records the failure.
        maBodies[matNo, matPos] = CreateBodyModel(bodySrc, matPos);

        /***************************************
         * ヘッド、ボディをくっつける
         ***************************************/
        CombineBody(parentGo, data, matNo, matPos);
    }

    private void LoadRefModel(GameObject parentGo, CharaLoadDataReferee data, int matNo, int matPos)
    {
        // 頭
        var headInfo = ResourceInfo.Chara.RefereeHead(data.headNo);
        GameObject headSrc = LoadModelSrc(headInfo.path, mBundlePointers);

        maHeads[matNo, matPos] = CreateHeadModel(headSrc, matPos);

        // ボディ
        var bodyInfo = ResourceInfo.Chara.RefereeBody(data.bodyType);
        GameObject bodySrc = LoadModelSrc(bodyInfo.path, mBundlePointers);

        maBodies[matNo, matPos] = CreateBodyModel(bodySrc, matPos);

        /***************************************
         * ヘッド、ボディをくっつける
         ***************************************/
        CombineBody(parentGo, data, matNo, matPos);
    }

    private void LoadMasModel(GameObject parentGo, ChrLdDataMas data, int matNo, int matPos)
    {
        // Body only. The model is found by bodyNo, and its texture later fills the whole atlas
        // cell.
        var bodyInfo = ResourceInfo.Chara.Mascot(data.bodyNo);
        GameObject bodySrc = LoadModelSrc(bodyInfo.path, mBundlePointers);

        maBodies[matNo, matPos] = CreateBodyModel(bodySrc, matPos);
        // Cleared so the slot never keeps a head from its previous occupant.
        maHeads[matNo, matPos] = null;

        /***************************************
         * ヘッド、ボディをくっつける
         ***************************************/
        CombineBody(parentGo, data, matNo, matPos);
    }

    private void LoadCheerModel(GameObject parentGo, CharaLoadDataCheerLeader data, int matNo, int matPos)
    {
        // The body is chosen by cheerNo and unifomShapeNo; the texture adds teamNo in
        // MakeMatPosTextureCheer.
        var bodyInfo = ResourceInfo.Chara.CheerLeader(data.cheerNo,data.unifomShapeNo);
        GameObject bodySrc = LoadModelSrc(bodyInfo.path, mBundlePointers);

        maBodies[matNo, matPos] = CreateBodyModel(bodySrc, matPos);
        maHeads[matNo, matPos] = null;

        /***************************************
         * ヘッド、ボディをくっつける
         ***************************************/
        CombineBody(parentGo, data, matNo, matPos);
    }

    private GameObject CombineBody(GameObject parentGo, CharaLoadData data, int matNo, int matPos)
    {
        /***************************************
         * ヘッド、ボディをくっつける
         ***************************************/

        GameObject body = maBodies[matNo, matPos];
        // A null body returns null with no side effects, and the slot stays empty.
        if (body == null)
        {
            return null;
        }
        body.transform.SetParent(parentGo.transform); //ボディの親をPlayerListに変更

        Transform bodyTransform = null;
        // Picks the transform whose renderer gets the group material, by type-specific name
        // fragment. Its renderer must exist, or BindMaterial throws.
        switch (data.chrType)
        {
            case CharaLoadData.CharaType.Mascot:
                bodyTransform = TransformTool.GetTargetTransformContains(body.transform, "mall_mas_"); // 体の中心にするトランスフォーム
                break;
            case CharaLoadData.CharaType.CheerLeader:
                bodyTransform = TransformTool.GetTargetTransformContains(body.transform, "mall_che_"); // 体の中心にするトランスフォーム
                break;
            default:
                bodyTransform = TransformTool.GetTargetTransformContains(body.transform, "body"); // 体の中心にするトランスフォーム
                break;
        }

        BindMaterial(bodyTransform, matNo);

        GameObject head = maHeads[matNo, matPos];
        if (head != null)
        {
            // The head is attached only to a bone named exactly "head". With no such bone the head
            // stays loose and gets no head material.
            Transform headTransform = TransformTool.GetTargetTransformEquals(body.transform, "head", false, false);
            if (headTransform != null)
            {
                // false keeps the head's local offset, so it snaps to the bone rather than keeping
                // its world position.
                head.transform.SetParent(headTransform, false); // 頭を、ボディのトランスフォーム下に移動
                BindMaterialHead(bodyTransform, head.transform, matNo);
            }
        }

        // アニメーションオーバーライド読込
        if (data.animOverrideNames != null)
        {
            for (int i = 0; i < data.animOverrideNames.Length; ++i)
            {
                if (!string.IsNullOrEmpty(data.animOverrideNames[i]))
                {
                    AddOverrideAnimation(data.animCtrlType, data.animOverrideNames[i]);
                }
            }
        }

        // Same override and goal-camera rules as PrepareLoadList, so each request here finds its
        // bundle if that load succeeded.
        if (data.animCtrlType == CharaLoadData.CharaAnimType.TYPE_PL)
        {
            // ゴールアニメ
            if (!string.IsNullOrEmpty(data.goalAnimOverrideName))
            {
                AddOverrideAnimation(data.animCtrlType, data.goalAnimOverrideName);
                AddCameraOverrideAnimation(data.goalAnimOverrideName);

                // 敵がゴールを迎えた時
                if (!string.IsNullOrEmpty(data.enemyGoalAnimOverrideName))
                {
                    AddOverrideAnimation(data.animCtrlType, data.enemyGoalAnimOverrideName);
                }
            }
        }

        // アニメーターセット
        BindAnimation(body, data);

        // For example, group 1, slot 5 becomes "Player_1_5".
        body.name = "Player_" + matNo + "_" + matPos;

        return body;
    }

    /// <summary>
    /// Single-character version of CombineBody. The materials are bound by the caller, and the
    /// animator uses the single-character pointers without caching.
    /// </summary>
    private GameObject CombineBodySingle(GameObject parentGo, CharaLoadData data, GameObject head, GameObject body)
    {
        /***************************************
         * ヘッド、ボディをくっつける
         ***************************************/
        body.transform.SetParent(parentGo.transform); //ボディの親をPlayerListに変更

        GameObject headGo = head;
        if (headGo != null)
        {
            Transform headTransform = TransformTool.GetTargetTransformEquals(body.transform, "head", false, false);
            if (headTransform != null)
            {
                headGo.transform.SetParent(headTransform, false); // 頭を、ボディのトランスフォーム下に移動
            }
        }

        // アニメーターセット
        BindAnimationSingle(body, data.animCtrlType);

        // Each single load uses the same name, so several single characters under one parent
        // cannot be told apart by name.
        body.name = "Player_Single";

        return body;
    }

    /// <summary>
    /// モデルにマテリアル結び付け
    /// </summary>
    private void BindMaterial(Transform tarTr, int tarMatNo)
    {
        // Renderer.material returns that renderer's own material instance, and it becomes the
        // group material for every later body in the group.
        if (maMaterials[tarMatNo] == null)
        {
            //なければ、最初に生成したモデルをマテリアルとして保持する
            maMaterials[tarMatNo] = tarTr.GetComponent<Renderer>().material;
        }

        // Using sharedMaterial makes all the group's bodies render with the one material instance
        // whose mainTexture MakeMixedTexture sets.
        var renderer = tarTr.GetComponent<Renderer>();
        renderer.sharedMaterial = maMaterials[tarMatNo];
    }

    private void BindMaterialSingle(Transform tarTr, Material mat)
    {
        var renderer = tarTr.GetComponent<Renderer>();
        renderer.sharedMaterial = mat;
    }

    /// <summary>
    /// モデルにマテリアル結び付け - 頭のみ
    /// </summary>
    private void BindMaterialHead(Transform bodyTr, Transform tarTr, int tarMatNo)
    {
        // Created once per group with the unlit shader; all heads in the group share it and
        // receive the group atlas.
        if (maMaterialsHead[tarMatNo] == null)
        {
            maMaterialsHead[tarMatNo] = new Material(Shader.Find("Unlit/Texture"));
        }

        var renderer = tarTr.GetComponent<Renderer>();
        renderer.sharedMaterial = maMaterialsHead[tarMatNo];
    }

    /// <summary>
    /// 対象モデルのゲームオブジェクトに、アニメーターを結びつける
    /// シングルキャラ用
    /// </summary>
    private void BindAnimationSingle(GameObject tarGo, CharaLoadData.CharaAnimType animCtrlType, bool removeAnimator = true)
    {
        // Loads the controller from the single-character pointers on every call, with no cache. If
        // the bundle is missing, the controller is set to null.
        RuntimeAnimatorController runtimeCtrl = null;
        Animator animator = tarGo.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            ResourceInfo info = ResourceInfo.Chara.AnimCtrl(animCtrlType);
            if (mBundlePointersSingle != null && mBundlePointersSingle.results.ContainsKey(info.path))
            {
                UnityEngine.Object[] requests = mBundlePointersSingle.results[info.path].LoadAll(null);
                runtimeCtrl = (RuntimeAnimatorController)requests[0];
            }
        }

        // With removeAnimator on, the controller already on the Animator is destroyed before the
        // new one goes in.
        if (animator.runtimeAnimatorController != null && removeAnimator)
        {
            GameObject.Destroy(animator.runtimeAnimatorController);
        }
        
        animator.runtimeAnimatorController = null;
        animator.enabled = false;

        //アニメーションセット
        animator.runtimeAnimatorController = runtimeCtrl;
        animator.enabled = true;
        animator.applyRootMotion = true;
        animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
    }

    #endregion Private API

    #region Public API - Utilty function

    /// <summary>
    /// アセットバンドルから、オブジェクトを取り出す
    /// </summary>
    /// <returns>取り出したモデル<c>GameObject</c>.</returns>
    /// <param name="path">参照先パス</param>
    /// <param name="bundlePointer">モデルリスト<c>BundlePointers</c>.</param>
    public static GameObject LoadModelSrc(string path, BundlePointers bundlePointer)
    {
        GameObject modelSrc = null;
        if (bundlePointer != null && bundlePointer.results.ContainsKey(path))
        {
            UnityEngine.Object[] requests = bundlePointer.results[path].LoadAll(null);
            // The first object of the entry is cast to GameObject, so any other type throws; a
            // missing path or null pointers return null.
            modelSrc = (GameObject)requests[0];
        }

        return modelSrc;
    }

    #endregion Public API - Utilty function

    #region Private API - Utilty function

    /// <summary>
    /// 完全な複合テクスチャを作成する。
    /// </summary>
    private void MakeMixedTexture(System.Action onComplete, int loadTargetMatNo, bool overwrite = false)
    {
        // One packer per build, which collects regions in order and renders them into a new atlas.
        TexturePacker packer = new TexturePacker();

        // The four floats are read as left, top, right and bottom UV edges, so (0, 1, 1, 0) lays
        // the old atlas over the whole new one as a background.
        if (overwrite && maTextures[loadTargetMatNo] != null)
        {
            packer.AddTex(maTextures[loadTargetMatNo], 0, 1, 1, 0);
        }

        var loadTarget = mListChrMdlLoad[loadTargetMatNo];
        for (int i = 0; i < MAT_SPLIT; ++i)
        {
            CharaLoadData curr = loadTarget[i];

            if (curr == null)
            {
                continue;
            }
            if (curr.isLoaded)
            {
                continue;
            }
            else
            {
                // isLoaded is set here rather than in LoadChrModels, so a failed model load leaves
                // slots pending for the next try.
                curr.isLoaded = true;
            }

            switch (curr.chrType)
            {
                case CharaLoadData.CharaType.Player:
                case CharaLoadData.CharaType.GK:
                    {
                        CharaLoadDataPlayer data = curr as CharaLoadDataPlayer;
                        MakeMatPosTexturePl(packer, data, i, mBundlePointers, mNumberMaterial);
                    }
                    break;
                case CharaLoadData.CharaType.Coach:
                    {
                        CharaLoadDataCoach data = curr as CharaLoadDataCoach;
                        MakeMatPosTextureCoa(packer, data, i);
                    }
                    break;
                case CharaLoadData.CharaType.Referee:
                    {
                        CharaLoadDataReferee data = curr as CharaLoadDataReferee;
                        MakeMatPosTextureRef(packer, data, i);
                    }
                    break;
                case CharaLoadData.CharaType.Mascot:
                    {
                        ChrLdDataMas data = curr as ChrLdDataMas;
                        MakeMatPosTextureMas(packer, data, i);
                    }
                    break;
                case CharaLoadData.CharaType.CheerLeader:
                    {
                        CharaLoadDataCheerLeader data = curr as CharaLoadDataCheerLeader;
                        MakeMatPosTextureCheer(packer, data, i);
                    }
                    break;
            }
        }

        // Renders a 1024-pixel RGB565 atlas, then assigns it to both group materials. The body
        // material must already exist, so at least one body must have been bound in the group.
        packer.MakeRenderTex((newTex) =>
        {
                maMaterials[loadTargetMatNo].mainTexture = newTex;

                if (maMaterialsHead[loadTargetMatNo] != null)
                {
                    maMaterialsHead[loadTargetMatNo].mainTexture = newTex;
                }

                // The old atlas is freed only after the new one exists, because with overwrite it
                // was one of the packing sources.
                if (overwrite)
                {
                    // 上書きの時は、残ってたら消す。
                    if (maTextures[loadTargetMatNo] is RenderTexture)
                    {
                        RenderTexture.ReleaseTemporary(maTextures[loadTargetMatNo] as RenderTexture);
                    }
                    else
                    {
                        Destroy(maTextures[loadTargetMatNo]);
                    }
                }

            // Recorded so OnDestroy, LoadModels and the next overwrite can release it.
            maTextures[loadTargetMatNo] = newTex;

            onComplete();
        }, 1024, RenderTextureFormat.RGB565, true);
    }

    private void MakeMixedTextureSingle(System.Action onComplete, CharaLoadDataPlayer p, Material mat)
    {
        TexturePacker packer = new TexturePacker();

        // The material belongs to this character alone, so it is packed even when the data is
        // already marked loaded.
        if (!p.isLoaded)
        {
            p.isLoaded = true;
        }

        // The slot index passed here has no effect, because isSingle makes CalcOffsetU and
        // CalcOffsetV return 0 and the scale 1, so the textures fill the whole atlas.
        MakeMatPosTexturePl(packer, p, 1, mBundlePointersSingle, mNumberMaterialSingle, true);

        // A 256-pixel atlas for one character, assigned only to the per-call material.
        packer.MakeRenderTex((newTex) =>
        {
            // シングル用はそのエリア内だけでパック
            mat.mainTexture = newTex;

            onComplete();
        }, 256, RenderTextureFormat.RGB565, true);
    }

    private static void MakeMatPosTexturePl(TexturePacker packer, CharaLoadDataPlayer data, int matPos, BundlePointers bundlePointers, Material numberMaterial, bool isSingle = false)
    {
        // Every texture is fetched even when it was never requested; LoadTexture then returns null
        // for it.
        Texture2D texHead = LoadTexture(ResourceInfo.Chara.TexHead(GetHeadId(data)), bundlePointers); // テクスチャ - 頭
        Texture2D texSkin = LoadTexture(ResourceInfo.Chara.TexSkin(data.modelId), bundlePointers);    // テクスチャ - 肌色
        Texture2D texName = LoadTexture(ResourceInfo.Chara.TexName(data.modelId), bundlePointers);   // テクスチャ - 名前

        UniformModel.Param unf = ChrModelManager.I.uniforms.GetValueOrNull(data.uniformId);

        Texture2D texUni = LoadTexture(ResourceInfo.Chara.TexUniform(unf.TextureName, unf.DirectoryName), bundlePointers);   // テクスチャ - ユニフォーム
        Texture2D texGlove = LoadTexture(ResourceInfo.Chara.TexGlove(data.gloveName), bundlePointers); // テクスチャ - グローブ
        Texture2D texSpike = LoadTexture(ResourceInfo.Chara.TexSpike(data.spikeName), bundlePointers); // テクスチャ - スパイク
        // Fetched even for numNo 0; the number regions are still added, with whatever LoadTexture
        // returned.
        Texture2D texNum = LoadTexture(ResourceInfo.Chara.TexNum(data.numNo), bundlePointers);   // テクスチャ - 背番号

        Texture2D texMark = null;
        // A mark texture is looked up only for positive markNo; otherwise texMark stays null and
        // the mark region is skipped.
        if (0 < data.markNo)
        {
            ResourceInfo info = ResourceInfo.Chara.TexMark(data.markNo);
            texMark = LoadTexture(info, bundlePointers); // テクスチャ - マーク
        }

        PackPlTexture(packer, matPos, texUni, texHead, texSkin, texSpike, texGlove, texNum, texName, texMark, unf, numberMaterial, isSingle);
    }

    /// <summary>
    /// Coach textures are keyed by headNo for face and skin and by bodyType and bodyTexId for the
    /// uniform, then laid out by PackGoaTexture.
    /// </summary>
    private void MakeMatPosTextureCoa(TexturePacker packer, CharaLoadDataCoach data, int matPos)
    {
        Texture2D texFace = LoadTexture(ResourceInfo.Chara.TexCoachFace(data.headNo), mBundlePointers);    // テクスチャ - 顔
        Texture2D texSkin = LoadTexture(ResourceInfo.Chara.TexCoachSkin(data.headNo), mBundlePointers);    // テクスチャ - 肌色
        Texture2D texUni = LoadTexture(ResourceInfo.Chara.TexCoachUniform(data.bodyType, 1, data.bodyTexId), mBundlePointers);   // テクスチャ - ユニフォーム

        PackGoaTexture(packer, matPos, texUni, texFace, texSkin);
    }

    /// <summary>
    /// Referee face and skin follow headNo, the uniform follows colorType and bodyType, and
    /// PackRefTexture adds the armband and flag.
    /// </summary>
    private void MakeMatPosTextureRef(TexturePacker packer, CharaLoadDataReferee data, int matPos)
    {
        Texture2D texFace = LoadTexture(ResourceInfo.Chara.TexRefereeFace(data.headNo), mBundlePointers);   // テクスチャ - 顔
        Texture2D texSkin = LoadTexture(ResourceInfo.Chara.TexRefereeSkin(data.headNo), mBundlePointers);   // テクスチャ - 肌色
        Texture2D texUni = LoadTexture(ResourceInfo.Chara.TexRefereeUniform(data.colorType, data.bodyType), mBundlePointers);    // テクスチャ - ユニフォーム
        Texture2D texCaf = LoadTexture(ResourceInfo.Chara.TexRefereeCaf(1), mBundlePointers); // テクスチャ - アームバンド
        Texture2D texWhi = LoadTexture(ResourceInfo.Chara.TexRefereeWhi(1), mBundlePointers); // テクスチャ - 旗

        PackRefTexture(packer, matPos, texUni, texFace, texSkin, texCaf, texWhi);
    }

    /// <summary>
    /// One body texture fills the mascot's whole atlas cell.
    /// </summary>
    private void MakeMatPosTextureMas(TexturePacker packer, ChrLdDataMas data, int matPos)
    {
        Texture2D texBody = LoadTexture(ResourceInfo.Chara.TexMascot(data.bodyNo), mBundlePointers);    // テクスチャ - 体

        PackMasAndCheerTexture(packer, matPos, texBody);
    }

    private void MakeMatPosTextureCheer(TexturePacker packer, CharaLoadDataCheerLeader data, int matPos)
    {
        // One body texture per team, cheer number and shape fills the cheerleader's whole atlas
        // cell.
        Texture2D texBody = LoadTexture(ResourceInfo.Chara.TexCheerLeader(data.teamNo, data.cheerNo, data.unifomShapeNo), mBundlePointers);    // テクスチャ - 体

        PackMasAndCheerTexture(packer, matPos, texBody);
    }

    private static Texture2D LoadTexture(ResourceInfo info, BundlePointers bundlePointers)
    {
        Texture2D ret = null;
        if (bundlePointers != null && bundlePointers.results.ContainsKey(info.path))
        {
            UnityEngine.Object[] requests = bundlePointers.results[info.path].LoadAll(null);
            // The as cast returns null rather than throwing when the first object is not a
            // Texture2D, unlike LoadModelSrc.
            ret = requests[0] as Texture2D;
        }
        return ret;
    }

    /// <summary>
    /// ボディモデルを、適切にスキンメッシュをバインドして作り直す
    /// </summary>
    private GameObject CreateBodyModel(GameObject mdlSrc, int texIndexNo)
    {
        // A null source returns null, which LoadChrModels counts as a failed body.
        if (mdlSrc == null)
        {
            return null;
        }

        // Instantiated at the origin and then given its own remapped mesh, so other instances of
        // the same source are unaffected.
        GameObject mdlInstance = UnityEngine.Object.Instantiate(mdlSrc, VECTOR3_ZERO, QUATERNION_IDENTITY);

        // UVを取得して、マテリアル周りをここでごまかす対応を取る
        ReplaceUVSkinnedMesh(mdlInstance, texIndexNo);

        return mdlInstance;
    }

    /// <summary>
    /// 頭モデルを、作り直す
    /// ここでは、スケール調整などの対応を中心にやっているので、
    /// ほんらいは、スタティックバッチ対応や、メッシュコンバインなどを調整したいところ
    /// </summary>
    private GameObject CreateHeadModel(GameObject mdlSrc, int texIndexNo)
    {
        // Null source gives a null head; the slot then has no head.
        if (mdlSrc == null)
        {
            return null;
        }

        // The source name is copied over, so the instance is named like the asset without a clone
        // suffix.
        GameObject mdlInstance = GameObject.Instantiate(mdlSrc);
        mdlInstance.name = mdlSrc.name;

        // UVを取得して、マテリアル周りをここでごまかす対応を取る
        ReplaceUVMesh(mdlInstance, texIndexNo);

        return mdlInstance;
    }

    /// <summary>
    /// Adds physics to a body once per GetModel call, on a body that has no Rigidbody yet. The
    /// returned list holds the three box colliders but not the capsule.
    /// </summary>
    private static List<BoxCollider> AddRigidBody(GameObject owner)
    {
        List<BoxCollider> result = new List<BoxCollider>();

        Rigidbody rigidBody = owner.AddComponent<Rigidbody>();
        rigidBody.mass = 13.0f;
        rigidBody.angularDrag = 0.0f;
        rigidBody.useGravity = false;
        rigidBody.collisionDetectionMode = CollisionDetectionMode.Continuous;
        // No gravity, all motion and rotation frozen, and continuous collision detection.
        rigidBody.constraints = RigidbodyConstraints.FreezeAll;

        Transform rootTransform = TransformTool.GetTargetTransformEquals(owner.transform, "root");

        // Colliders go on the "root" bone and three on the "hip" bone. Either bone missing throws
        // here.
        BoxCollider boxColider = rootTransform.gameObject.AddComponent<BoxCollider>();
        boxColider.center = new Vector3(0.0f, 0.9400f, 0.0f);
        boxColider.size = new Vector3(0.7f, 1.8972f, 0.7f);
        boxColider.isTrigger = false;
        // Every shape starts disabled, so it takes part in collisions only after other code
        // enables it.
        boxColider.enabled = false; // 衝突判定外す
        boxColider.transform.SetParent(rootTransform, false);
        boxColider.material = mPlayerPhysicMaterial;
        result.Add(boxColider);

        rootTransform = TransformTool.GetTargetTransformEquals(owner.transform, "hip");
        boxColider = rootTransform.gameObject.AddComponent<BoxCollider>();
        boxColider.center = new Vector3(0.0f, 0.4986f, 0.0f);
        boxColider.size = new Vector3(0.7f, 1.5000f, 0.7f);
        boxColider.isTrigger = false;
        boxColider.enabled = false; // 衝突判定外す
        boxColider.transform.SetParent(rootTransform, false);
        boxColider.material = mPlayerPhysicMaterial;
        result.Add(boxColider);

        rootTransform = TransformTool.GetTargetTransformEquals(owner.transform, "hip");
        boxColider = rootTransform.gameObject.AddComponent<BoxCollider>();
        boxColider.center = new Vector3(0.0f, 0.2000f, 0.0f);
        boxColider.size = new Vector3(2.5f, 3.2000f, 0.9f);
        boxColider.isTrigger = false;
        boxColider.enabled = false; // 衝突判定外す
        boxColider.transform.SetParent(rootTransform, false);
        boxColider.material = mPlayerPhysicMaterial;
        result.Add(boxColider);

        rootTransform = TransformTool.GetTargetTransformEquals(owner.transform, "hip");
        // The capsule gets the same material and disabled state as the boxes but is not added to
        // the result list.
        CapsuleCollider capsuleColider = rootTransform.gameObject.AddComponent<CapsuleCollider>();
        capsuleColider.center = new Vector3(0.0f, 0.3000f, -0.8000f);
        capsuleColider.radius = 1.6000f;
        capsuleColider.height = 4.0000f;
        capsuleColider.isTrigger = false;
        capsuleColider.enabled = false; // 衝突判定外す
        capsuleColider.transform.SetParent(rootTransform, false);
        capsuleColider.material = mPlayerPhysicMaterial;

        return result;
    }

    /// <summary>
    /// Left edge of a slot's cell. For slot 6, 0.25 × (6 % 4) = 0.5; the single atlas always uses
    /// 0.
    /// </summary>
    private static float CalcOffsetU(int plNum, bool isSingle)
    {
        if(isSingle)
        {
            return 0;
        }

        float offset = 0.25f * (plNum % 4);
        return offset;
    }

    /// <summary>
    /// Bottom edge of a slot's cell, with row 0 at the top. Slot 0 gives 0.75, slot 6 gives 1 −
    /// 0.25 × 2 = 0.5, and slot 15 gives 0.
    /// </summary>
    private static float CalcOffsetV(int plNum, bool isSingle)
    {
        if(isSingle)
        {
            return 0;
        }

        return 1 - 0.25f * ((plNum / 4) + 1);
    }

    /// <summary>
    /// Cell size: a quarter of the atlas per slot, or the whole atlas for a single character.
    /// </summary>
    private static float CalcOffsetBaseRt(bool isSingle)
    {
        if(isSingle)
        {
            return 1;
        }

        return 0.25f ;
    }

    // 選手用レイアウト
    private static void PackPlTexture(TexturePacker texPacker, int plNum, Texture2D texUni, Texture2D texHeadSkin, Texture2D texSkin, Texture2D texSpike, Texture2D texGlove, Texture2D texNum, Texture2D texName, Texture2D texMark, UniformModel.Param uniform, Material numberMaterial, bool isSingle = false)
    {
        // Every region below is given in cell fractions, scaled by offsetR and shifted into the
        // cell. For slot 6, the uniform spans u 0.5 to 0.75 and v 0.5 to 0.75.
        float offsetU = CalcOffsetU(plNum, isSingle);
        float offsetV = CalcOffsetV(plNum, isSingle);
        float offsetR = CalcOffsetBaseRt(isSingle);

        //頭以外
        Texture2D tex = texUni;
        // The uniform covers the whole cell; each later region lies inside this rectangle.
        texPacker.AddTex(tex, 0 + offsetU, 1f * offsetR + offsetV, 1f * offsetR + offsetU, 0 + offsetV);

        // 頭
        tex = texHeadSkin;

        // Head texture in the right half and lower half of the cell.
        texPacker.AddTex(tex, 0.5f * offsetR + offsetU, 0.5f * offsetR + offsetV, 1f * offsetR + offsetU, 0 + offsetV);

        //肌色
        tex = texSkin;

        // Skin strip along the bottom, left half wide and one eighth of the cell high.
        texPacker.AddTex(tex, 0 + offsetU, 0.125f * offsetR + offsetV, 0.5f * offsetR + offsetU, 0 + offsetV);

        //スパイク
        tex = texSpike;

        // Spike texture in the top-right sixteenth of the cell.
        texPacker.AddTex(tex, 0.75f * offsetR + offsetU, 1f * offsetR + offsetV, 1f * offsetR + offsetU, 0.75f * offsetR + offsetV);

        //手
        tex = texGlove;
        // Glove texture just below the spike, from 0.5 to 0.75 of the cell height.
        texPacker.AddTex(tex, 0.75f * offsetR + offsetU, 0.75f * offsetR + offsetV, 1f * offsetR + offsetU, 0.5f * offsetR + offsetV);
        
        // Numberを入れていく
        tex = texNum;
        UniformModel.UniformMappingData nu = uniform.num_back;
        // rev 1 or 3 flips the end u, and 2 or 3 flips the end v. The sign is kept through
        // AddOffset so the packer receives a negative end coordinate.
        float rfx = nu.rev == 1 || nu.rev == 3 ? -1f : 1f;
        float rfy = nu.rev == 2 || nu.rev == 3 ? -1f : 1f;
        // The same number texture goes to back, chest and leg, each with its own mapping and
        // colour, drawn with the supplied number material.
        texPacker.AddTex(tex, nu.su * offsetR + offsetU, nu.sv * offsetR + offsetV, AddOffset(nu.eu * rfx * offsetR, offsetU), AddOffset(nu.ev * rfy * offsetR, offsetV), numberMaterial, nu.col);
        nu = uniform.num_chest;
        rfx = nu.rev == 1 || nu.rev == 3 ? -1f : 1f;
        rfy = nu.rev == 2 || nu.rev == 3 ? -1f : 1f;
        texPacker.AddTex(tex, nu.su * offsetR + offsetU, nu.sv * offsetR + offsetV, AddOffset(nu.eu * rfx * offsetR, offsetU), AddOffset(nu.ev * rfy * offsetR, offsetV), numberMaterial, nu.col);
        nu = uniform.num_leg;
        rfx = nu.rev == 1 || nu.rev == 3 ? -1f : 1f;
        rfy = nu.rev == 2 || nu.rev == 3 ? -1f : 1f;
        texPacker.AddTex(tex, nu.su * offsetR + offsetU, nu.sv * offsetR + offsetV, AddOffset(nu.eu * rfx * offsetR, offsetU), AddOffset(nu.ev * rfy * offsetR, offsetV), numberMaterial, nu.col);

        // 名前の追加
        if (texName != null)
        {
            nu = uniform.name;
            // A negative name rev turns the name region off for that uniform.
            if (0 <= nu.rev)
            {
                tex = texName;
                rfx = nu.rev == 1 || nu.rev == 3 ? -1f : 1f;
                rfy = nu.rev == 2 || nu.rev == 3 ? -1f : 1f;
                texPacker.AddTex(tex, nu.su * offsetR + offsetU, nu.sv * offsetR + offsetV, AddOffset(nu.eu * rfx * offsetR, offsetU), AddOffset(nu.ev * rfy * offsetR, offsetV), numberMaterial, nu.col);
            }
        }

        // 右肩に、マークを入れていく
        if (texMark != null)
        {
            // Mark region near the lower-left of the cell, from 0.125 to 0.375 of the cell height.
            texPacker.AddTex(texMark, 0 * offsetR + offsetU, 0.375f * offsetR + offsetV, 0.125f * offsetR + offsetU, 0.125f * offsetR + offsetV);
        }
    }

    // ゴール用レイアウト
    private void PackGoaTexture(TexturePacker texPacker, int matPos, Texture2D texUni, Texture2D texFace, Texture2D texSkin)
    {
        // Same cell placement as CalcOffsetU and CalcOffsetV for a non-single slot, with the scale
        // fixed at 0.25.
        float offsetU = 0.25f * (matPos % 4);
        float offsetV = 1 - 0.25f * ((matPos / 4) + 1);

        // 頭-以外-　ユニフォーム領域
        Texture2D tex = texUni;
        // The uniform covers the whole cell first; face and skin are placed inside it.
        texPacker.AddTex(tex, 0 + offsetU, 0.25f + offsetV, 0.25f + offsetU, 0 + offsetV);

        // 頭-　指定の頭
        tex = texFace;

        // Face in the lower-right quarter of the cell.
        texPacker.AddTex(tex, 0.125f + offsetU, 0.125f + offsetV, 0.25f + offsetU, 0 + offsetV);

        // 頭-　指定の肌色
        tex = texSkin;

        // Skin strip along the bottom, half the cell wide and one eighth high.
        texPacker.AddTex(tex, 0 + offsetU, 0.03125f + offsetV, 0.125f + offsetU, 0 + offsetV);
    }

    // 主審用レイアウト
    private void PackRefTexture(TexturePacker texPacker, int matPos, Texture2D texUni, Texture2D texFace, Texture2D texSkin, Texture2D texCaf, Texture2D texWhi)
    {
        // Same cell and face/skin layout as PackGoaTexture, plus two small regions along the left
        // edge.
        float offsetU = 0.25f * (matPos % 4);
        float offsetV = 1 - 0.25f * ((matPos / 4) + 1);

        // 頭-以外-　ユニフォーム領域
        Texture2D tex = texUni;
        texPacker.AddTex(tex, 0 + offsetU, 0.25f + offsetV, 0.25f + offsetU, 0 + offsetV);

        // 頭-　指定の頭
        tex = texFace;

        texPacker.AddTex(tex, 0.125f + offsetU, 0.125f + offsetV, 0.25f + offsetU, 0 + offsetV);

        // 頭-　指定の肌色
        tex = texSkin;

        texPacker.AddTex(tex, 0 + offsetU, 0.03125f + offsetV, 0.125f + offsetU, 0 + offsetV);

        // 手に付ける腕輪
        tex = texCaf;

        // Armband and flag share a column one eighth of the cell wide, stacked above the skin
        // strip.
        texPacker.AddTex(tex, 0 + offsetU, 0.09375f + offsetV, 0.03125f + offsetU, 0.03125f + offsetV);

        // 手に持つ旗
        tex = texWhi;

        texPacker.AddTex(tex, 0 + offsetU, 0.125f + offsetV, 0.03125f + offsetU, 0.09375f + offsetV);
    }

    // マスコット、チア用レイアウト
    private void PackMasAndCheerTexture(TexturePacker texPacker, int matPos, Texture2D texAll)
    {
        // One texture spans the whole cell, since mascots and cheerleaders use a single body
        // texture.
        float offsetU = 0.25f * (matPos % 4);
        float offsetV = 1 - 0.25f * ((matPos / 4) + 1);

        // 頭-以外-　ユニフォーム領域
        texPacker.AddTex(texAll, 0 + offsetU, 0.25f + offsetV, 0.25f + offsetU, 0 + offsetV);
    }

    /// <summary>
    /// 引数で与えられた座標(texCoord)が負数だった場合
    /// offsetは整数だが0.25がかけられたfloatっぽい数字
    /// 
    /// TexCoord(0か1)がほしかったのに結果がUVのoffsetに沿った値となる。
    /// </summary>
    /// <returns>回答とオフセット</returns>
    /// <param name="texCoord">x座標(u)かy座標(v)の少数</param>
    /// <param name="offset">オフセットの算出値</param>
    private static float AddOffset(float texCoord, float offset)
    {
        // Adds the cell offset while keeping a flipped coordinate negative. With texCoord −0.1 and
        // offset 0.5 the result is −0.6; with 0.1 and 0.5 it is 0.6.
        if (texCoord < 0)
        {// オフセット値を加算しない時　もしくは　UV座標変換が掛かる時
            return -1 * (Mathf.Abs(texCoord) + offset);
        }
        else
        {
            return texCoord + offset;
        }
    }

    /// <summary>
    /// Remaps a skinned body's UVs into its atlas cell and replaces the shared mesh with a new
    /// single-submesh copy.
    /// </summary>
    private void ReplaceUVSkinnedMesh(GameObject player, int plNum)
    {
        SkinnedMeshRenderer comp = player.GetComponentInChildren<SkinnedMeshRenderer>();
        // Mesh.uv returns a copy, so the source mesh's UVs are not changed by the loop.
        Vector2[] uv = comp.sharedMesh.uv;
        float offsetX = 0.25f * (plNum % 4);
        // Row term for the cell: slot 6 gives 0.5. UVs land one unit below the CalcOffsetV range,
        // so slot 6 maps 0..1 to −0.5..−0.25, which is 0.5..0.75 shifted down by 1.
        float offsetY = 0.25f * ((plNum / 4) + 1);

        int uvSize = uv.Length;
        for (int i = 0; i < uvSize; ++i)
        {
            Vector2 pos = uv[i];

            pos.x = pos.x * 0.25f + offsetX;
            pos.y = pos.y * 0.25f - offsetY;
            uv[i] = pos;
        }

        // サブメッシュフレームワーク
        Mesh mesh = comp.sharedMesh;
        // Every submesh of the source is listed so CombineMeshes can merge them into one submesh
        // drawn by one material.
        var count = mesh.subMeshCount;
        CombineInstance[] combine = new CombineInstance[count];

        for (int i = 0; i < count; ++i)
        {
            combine[i] = new CombineInstance()
            {
                mesh = mesh,
                subMeshIndex = i
            };
        }

        // A new mesh is assigned, so the shared source asset, used by other instances, is left
        // untouched.
        comp.sharedMesh = new Mesh();
        // mergeSubMeshes is true and useMatrices is false, so the result has one submesh with the
        // vertices kept in mesh space.
        comp.sharedMesh.CombineMeshes(combine, true, false);

        // End - サブメッシュフレームワーク

        comp.sharedMesh.uv = uv;
    }

    private void ReplaceUVMesh(GameObject player, int plNum)
    {
        // Same remapping as ReplaceUVSkinnedMesh, for head models drawn through a MeshFilter.
        MeshFilter comp = player.GetComponentInChildren<MeshFilter>();
        // Reading MeshFilter.mesh gives this filter its own mesh instance, so the combine sources
        // below refer to that instance rather than the asset.
        Vector2[] uv = comp.mesh.uv;
        float offsetX = 0.25f * (plNum % 4);
        float offsetY = 0.25f * ((plNum / 4) + 1);

        int uvSize = uv.Length;
        for (int i = 0; i < uvSize; ++i)
        {
            Vector2 pos = uv[i];

            pos.x = pos.x * 0.25f + offsetX;
            pos.y = pos.y * 0.25f - offsetY;
            uv[i] = pos;
        }

        // サブメッシュフレームワーク
        var count = comp.mesh.subMeshCount;
        CombineInstance[] combine = new CombineInstance[count];

        for (int i = 0; i < count; ++i)
        {
            combine[i] = new CombineInstance()
            {
                mesh = comp.sharedMesh,
                subMeshIndex = i
            };
        }

        // After the new empty mesh is assigned, sharedMesh refers to it, so the combine writes
        // into the new mesh.
        comp.mesh = new Mesh();
        comp.sharedMesh.CombineMeshes(combine, true, false);

        // End - サブメッシュフレームワーク

        comp.sharedMesh.uv = uv;
    }

    #endregion Private API - Utilty function

    #region PreEvent Load

    /// <summary>
    /// アセットバンドルの読み込み対象を更新する
    /// </summary>
    public void LoadCollectAppendCached(List<CharaLoadData> listLoadTarget, UnityAction onComplete, List<BundleInfoModel.Param> listLoadTargetParam = null)
    {
        // A caller-supplied list is appended to, so entries already in it stay part of the
        // request.
        if (listLoadTargetParam == null)
        {
            listLoadTargetParam = new List<BundleInfoModel.Param>(128);
        }

        // ローディング対象を作る
        PrepareLoadList(listLoadTarget, listLoadTargetParam);

        // まずはこれからロードするもの以外を削除する
        Singleton<AssetBundleManager>.I.RemoveUnusedMatchCache(listLoadTargetParam);

        // Bundles not in the request are removed from the match cache before loading, so only this
        // request's entries stay cached.
        Singleton<AssetBundleManager>.I.LoadCollectAppend(listLoadTargetParam, (result) =>
        {
            foreach(var path in result.results)
            {
                // Marks each returned bundle as cached before the pointers are stored and
                // onComplete runs.
                path.Value.IsMatchCached = true;
            }
            mBundlePointers = result;
            onComplete();
        }, false);
    }

    #endregion

    #region Classes

    /// <summary>
    /// One entry per animation type: the base controller plus override controllers keyed by
    /// override name.
    /// </summary>
    [Serializable]
    private class AnimatorCache
    {
        public CharaLoadData.CharaAnimType mCharAnimType;
        public RuntimeAnimatorController mAnimator;
        /// <summary>
        /// Initialised here, so lookups on a new entry find an empty dictionary.
        /// </summary>
        public Dictionary<string, AnimatorOverrider> mOverrideAnimator = new Dictionary<string, AnimatorOverrider>();
    }

    /// <summary>
    /// カメラの演出用ゴールアニメーションをキャッシュするクラス
    /// </summary>
    [Serializable]
    private class GoalCameraAnimationCache
    {
        /// <summary>
        /// Created only by AddCameraOverrideAnimation, which passes two non-null clips.
        /// </summary>
        private AnimationClip teamGoalAnimation = null;
        private AnimationClip enemyGoalAnimation = null;

        public string animationName { private set; get; }

        public GoalCameraAnimationCache(string animationName, AnimationClip teamGoalAnimation, AnimationClip enemyGoalAnimation)
        {
            this.animationName = animationName;
            this.teamGoalAnimation = teamGoalAnimation;
            this.enemyGoalAnimation = enemyGoalAnimation;
        }

        /// <summary>
        /// A new array on each call, team clip first and enemy clip second.
        /// </summary>
        public AnimationClip[] GetAnimations()
        {
            return new AnimationClip[] { this.teamGoalAnimation, this.enemyGoalAnimation };
        }
    }

    /// <summary>
    /// Holds one override controller and how many of its clips were replaced by name.
    /// </summary>
    public class AnimatorOverrider
    {
        ///<summary>
        /// 差し替えられたアニメーションの数
        /// </summary>
        public int overridenAnimations;

        /// <summary>
        /// OVerrideコントローラー（置き換え済み）
        /// </summary>
        public AnimatorOverrideController overrideAnimatorController;

        public AnimatorOverrider()
        {
            this.overridenAnimations = 0;
            // Starts empty; AddOverrideAnimation sets its base controller and then fills it with
            // the matching clips.
            this.overrideAnimatorController = new AnimatorOverrideController();
        }
    }

    #endregion Classes
}
