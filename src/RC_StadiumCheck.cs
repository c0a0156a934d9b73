/*
 * Lets a tester step through stadium numbers, levels, supporter-set ids and long-background ids
 * with on-screen buttons, then loads the matching assets as one batch and builds a rotating
 * stadium preview from them. LoadAsset queues each bundle with a callback that stores the result
 * in a field. The batch's completion callback runs MakeStadium, which reads those fields.
 * MakeStadium first packs the supporter texture into a render texture, builds the ad texture once,
 * replaces the previous model with a fresh instance, swaps its materials and groups its animated
 * parts under Animator objects. Update spins the model each frame at a speed chosen by mStep.
 */
using System;
using System.Collections.Generic;
using Soccer.Common;
using UnityEngine;
using UnityEngine.UI;

public class RC_StadiumCheck : RC_Check
{
    /// <summary>
    /// Degrees per second for the slow rotation steps; the fast steps in Update use 20.
    /// </summary>
    private const float CAMSPEED = 10f;
    /// <summary>
    /// The Check methods keep each target between 1 and one less than its MAX constant, wrapping on
    /// either side.
    /// </summary>
    private const int MAX_STADIUM = 1000;
    private const int MAX_LEVEL = 5;
    private const int MAX_SUPPOTER = 100000;
    private const int MAX_BG_LARGE = 100;
    /// <summary>
    /// Material names that LoadStadiumModel compares with each renderer's shared material to decide
    /// which renderers get the generated supporter and ad textures.
    /// </summary>
    private const string MDL_SWAP_MAT_SUPSETS_NAME = "SupporterSet";
    private const string MDL_SWAP_MAT_AD_NAME = "Ad";

    [SerializeField]
    private GameObject storeGo;

    /// <summary>
    /// Rotation phase 0 to 5, advanced by OnTouchScreen: 0 and 3 hold still, 1 and 2 turn toward
    /// negative Y at 10 and 20 degrees per second, and 4 and 5 turn back at the same speeds.
    /// </summary>
    private int mStep = 0;
    /// <summary>
    /// Accumulated Y angle in degrees, applied to the model every frame; it is never wrapped, so it
    /// simply keeps growing or shrinking.
    /// </summary>
    private float mHeadRotY = 0f;
    private int mTarStadNo = 1;
    private int mTarLevel = 1;
    private int mTarSup = 1;
    private int mTarBgLarge = 1;

    /// <summary>
    /// The current stadium instance; MakeStadium destroys it before creating the next one.
    /// </summary>
    private GameObject mModelGo;

    //evt 初期化
    private void Awake()
    {
        // Each check clamps its target and writes it to its label, so the UI shows the start
        // values before the first load.
        CheckStadiumIndex();
        CheckLavelIndex();
        CheckSupIndex();
        CheckBgLargeIndex();
        SwitchImagePanel();
        // The supporter id is passed as LoadAsset's teamId.
        LoadAsset(mTarSup, mTarStadNo, mTarLevel);
    }

    private void Update()
    {
        switch (mStep)
        {
            case 0:
                break;
            case 1:
                mHeadRotY -= CAMSPEED * Time.deltaTime;
                break;
            case 2:
                mHeadRotY -= 20f * Time.deltaTime;
                break;
            case 3:
                break;
            case 4:
                mHeadRotY += CAMSPEED * Time.deltaTime;
                break;
            case 5:
                mHeadRotY += 20f * Time.deltaTime;
                break;
        }
        // Null until the first batch completes and MakeStadium has built a model.
        if (mModelGo != null)
        {
            mModelGo.transform.rotation = Quaternion.Euler(0f, mHeadRotY, 0f);
        }
    }

    public void OnButtonClick(UnityEngine.Object btn)
    {
        // Buttons are told apart only by their object name; a name not listed falls through and
        // does nothing.
        switch (btn.name)
        {
            case "btn_p1": mTarStadNo++; CheckStadiumIndex(); break;
            case "btn_m1": mTarStadNo--; CheckStadiumIndex(); break;
            case "btn_p10": mTarStadNo += 10; CheckStadiumIndex(); break;
            case "btn_m10": mTarStadNo -= 10; CheckStadiumIndex(); break;
            case "btn_p100": mTarStadNo += 100; CheckStadiumIndex(); break;
            case "btn_m100": mTarStadNo -= 100; CheckStadiumIndex(); break;

            // Loading happens only here and in Awake; changing a number only updates its label
            // until this button is pressed.
            case "btn_load": LoadAsset(mTarSup, mTarStadNo, mTarLevel); break;

            case "btn_sup_p1": mTarSup++; CheckSupIndex(); break;
            case "btn_sup_m1": mTarSup--; CheckSupIndex(); break;
            case "btn_sup_p10": mTarSup += 10; CheckSupIndex(); break;
            case "btn_sup_m10": mTarSup -= 10; CheckSupIndex(); break;
            case "btn_sup_p100": mTarSup += 100; CheckSupIndex(); break;
            case "btn_sup_m100": mTarSup -= 100; CheckSupIndex(); break;
            case "btn_sup_p1000": mTarSup += 1000; CheckSupIndex(); break;
            case "btn_sup_m1000": mTarSup -= 1000; CheckSupIndex(); break;

            case "btn_lv_p1": mTarLevel++; CheckLavelIndex(); break;
            case "btn_lv_m1": mTarLevel--; CheckLavelIndex(); break;

            case "btn_bgl_p1": mTarBgLarge++; CheckBgLargeIndex(); break;
            case "btn_bgl_m1": mTarBgLarge--; CheckBgLargeIndex(); break;

            case "btn_scale":
                // SwitchImagePanel wraps the index back to 0 after the last image.
                currImagePanel++;
                SwitchImagePanel();
                break;
            case "btn_apply_game":
                break;
        }
    }

    int currImagePanel;

    private void SwitchImagePanel()
    {
        // Wraps the index into the image array's range, then enables only the image at that index
        // and disables the rest; with three images, index 3 becomes 0.
        if(currImagePanel < 0)
        {
            currImagePanel = suppoterSetImages.Length - 1;
        }
        if (currImagePanel >= suppoterSetImages.Length)
        {
            currImagePanel = 0;
        }

        for (int i = 0, l = suppoterSetImages.Length; i < l; i ++)
        {
            suppoterSetImages[i].enabled = i == currImagePanel;
        }
    }

    public void OnTouchScreen()
    {
        mStep += 1;
        // Keeps the step in 0 to 5, so six touches return to the stopped phase 0.
        mStep %= 6;
    }

    private void CheckStadiumIndex()
    {
        // Choosing another stadium also stops the preview and returns it to its starting angle.
        this.mHeadRotY = 0;
        this.mStep = 0;
        // Wrapping jumps straight to the far end rather than carrying the remainder: 995 plus 10
        // gives 1005, which becomes 1, and 5 minus 10 gives -5, which becomes 999.
        if (mTarStadNo <= 0)
        {
            mTarStadNo = 999;
        }
        else if (MAX_STADIUM <= mTarStadNo)
        {
            mTarStadNo = 1;
        }

        this.ChangeText("text_stad_no", string.Empty + mTarStadNo, false);
    }

    private void CheckLavelIndex()
    {
        // Levels run 1 to 4: 0 wraps to 4 and 5 wraps to 1.
        if (mTarLevel <= 0)
        {
            mTarLevel = 4;
        }
        else if (MAX_LEVEL <= mTarLevel)
        {
            mTarLevel = 1;
        }

        this.ChangeText("text_lv", "lv " + mTarLevel, false);
    }

    private void CheckSupIndex()
    {
        if (mTarSup <= 0)
        {
            // Supporter ids run 1 to 99999.
            mTarSup = 99999;
        }
        else if (MAX_SUPPOTER <= mTarSup)
        {
            mTarSup = 1;
        }

        this.ChangeText("text_sup_no", string.Empty + mTarSup, false);
    }
    private void CheckBgLargeIndex()
    {
        if (mTarBgLarge <= 0)
        {
            // Long-background ids run 1 to 99; LoadAsset reads this value from the field rather
            // than taking it as a parameter.
            mTarBgLarge = 99;
        }
        else if (MAX_BG_LARGE <= mTarBgLarge)
        {
            mTarBgLarge = 1;
        }

        this.ChangeText("text_bgl", string.Empty + mTarBgLarge, false);
    }

    public void LoadAsset(int teamId, int stadiumId, int level)
    {
        // Starts a new collected batch; every LoadCollectAppend below joins it, and
        // LoadCollectLoad at the end issues it with MakeStadium as the completion callback.
        Singleton<AssetBundleManager>.I.LoadCollectInit();

        // The ad animator controller is fetched only on the first load and reused afterwards.
        if(mAdAnim == null)
        {
            var adAnimCtrlInfo = AssetBundleManager.Stadium.Animation("adctrl");
            LoadCollectAppend(adAnimCtrlInfo, (RuntimeAnimatorController loaded) =>
            {
                mAdAnim = loaded;
            });
        }

        var supporterAnimCtrlInfo = AssetBundleManager.Stadium.Animation("supportersetctrl");
        LoadCollectAppend(supporterAnimCtrlInfo, (RuntimeAnimatorController loaded) =>
        {
            mSupporterSetAnim = loaded;
        });

        var supporterBaseTexInfo = AssetBundleManager.Stadium.SuppoterSetBase();
        LoadCollectAppend(supporterBaseTexInfo, new Action<Texture2D>((loaded) =>
        {
            mSupporterSetBaseTex = loaded;
        }));

        var homeSupporterTexInfo = AssetBundleManager.Stadium.SuppoterSet(teamId);
        LoadCollectAppend(homeSupporterTexInfo, new Action<Texture2D>((loaded) =>
        {
            mSupporterSetTex = loaded;
            // Shows the loaded supporter texture in five preview images and lists its bundle path
            // in text_sup.
            ChangeImage("image_sup", loaded);
            ChangeImage("image_sup_2", loaded);
            ChangeImage("image_sup_4_1", loaded);
            ChangeImage("image_sup_4_2", loaded);
            ChangeImage("image_sup_8", loaded);
            ChangeText("text_sup", GetAbPath(homeSupporterTexInfo), true);
        }));

        string vsbgResourceName = AssetBundleManager.Quest.VS_BG(stadiumId, level);
        var vsbgBi = Singleton<AssetBundleManager>.I.GetBundleInfo(vsbgResourceName);
        LoadCollectAppend(vsbgBi, new Action<Texture2D>((loaded) =>
        {
            ChangeImage("image_vsbg", loaded);
            // Replaces text_sup with the supporter path, plus this bundle's path on a second line.
            ChangeText("text_sup", GetAbPath(homeSupporterTexInfo) + "\n" + GetAbPath(vsbgBi), true);
        }));

        var flagAnimCtrlInfo = AssetBundleManager.Stadium.Animation("flagctrl");
        LoadCollectAppend(flagAnimCtrlInfo, (RuntimeAnimatorController loaded) =>
        {
            mFlagAnim = loaded;
        });

        var adAssetInfo = AssetBundleManager.Stadium.Ad.AdSet();
        LoadCollectAppend(adAssetInfo, (GameObject loaded) =>
        {
            mAdObjGo = loaded;
        });

        var stadiumModelInfo = AssetBundleManager.Stadium.Model(stadiumId, level);
        LoadCollectAppend(stadiumModelInfo, (GameObject loaded) =>
        {
            mStadiumModelGo = loaded;
            ChangeText("text_stad_model", GetAbPath(stadiumModelInfo), true);
        });

        // This sprite is requested separately rather than appended to the batch.
        AssetBundleManager.Images.VSGameView.Stadium.LoadStadiumSprite(stadiumId, level, (spr) =>
        {
            ChangeImage("image_select", spr);
        });

        var bgLargeModelInfo = AssetBundleManager.Stadium.BGLong(mTarBgLarge);
        // When BGLong yields no info, nothing is queued and mBgLargeTex keeps the texture from any
        // earlier load, which ChangeBgLong then applies.
        if (bgLargeModelInfo != null)
        {
            LoadCollectAppend(bgLargeModelInfo, (Texture2D loaded) =>
            {
                mBgLargeTex = loaded;
                ChangeText("text_bg_long", GetAbPath(homeSupporterTexInfo), true);
            });
        }

        Singleton<AssetBundleManager>.I.LoadCollectLoad((ptrs) =>
        {
            MakeStadium();
        });
    }
    private void MakeStadium()
    {
        // Clearing the ad material makes LoadStadiumModel build a new one from mTexAds[0]. mMatSup
        // is not cleared and is reused across stadiums; LoadSupporterSetTexture refreshes its
        // texture.
        mMatAd = null;

        LoadSupporterSetTexture(() =>
        {
            // The ad texture is assembled only while the list is empty, so once one has been
            // added, every later stadium reuses that same random ad strip.
            if (mTexAds.Count == 0 && mAdObjGo != null)
            {
                MakeAdTex((loadedTexture) =>
                {
                    mTexAds.Add(loadedTexture);
                });
            }

            if (this.mModelGo != null)
            {
                Destroy(this.mModelGo);
            }
            mModelGo = LoadStadiumModel(mStadiumModelGo);
            MaterialBinder.ResetShader(mModelGo);
            SetupAnimation(mModelGo);
            gameObject.SetChild(mModelGo, false);
        });
    }

    /// <summary>
    /// Instantiates the source model, turns off shadows and light probes on every renderer and
    /// marks each one static. It then swaps the supporter and ad materials and finally applies the
    /// long background.
    /// </summary>
    private GameObject LoadStadiumModel(GameObject modelSrcGo)
    {
        var modelGo = GameObject.Instantiate(modelSrcGo);
        var renderers = modelGo.transform.GetComponentsInChildren<Renderer>();

        foreach (var renderer in renderers)
        {
            renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            renderer.receiveShadows = false;
            renderer.useLightProbes = false;
            renderer.gameObject.isStatic = true;

            if (renderer.sharedMaterial.name.Equals(MDL_SWAP_MAT_SUPSETS_NAME))
            {
                if (mTexSupSet != null)
                {
                    // Created once from the first renderer that carries the supporter material;
                    // later renderers and later models share it.
                    if(mMatSup == null)
                    {
                        mMatSup = new Material(renderer.sharedMaterial);
                        mMatSup.mainTexture = mTexSupSet;
                    }
                    renderer.sharedMaterial = mMatSup;
                }
            }
            else if(renderer.sharedMaterial.name.Equals(MDL_SWAP_MAT_AD_NAME) && 0 < mTexAds.Count)
            {
                // Ad renderers are swapped only once at least one ad texture exists; otherwise
                // they keep their bundle material.
                if (mMatAd == null)
                {
                    mMatAd = new Material(renderer.sharedMaterial);
                    mMatAd.mainTexture = mTexAds[0];
                }
                renderer.sharedMaterial = mMatAd;
            }
        }

        ChangeBgLong(modelGo);
        return modelGo;
    }

    const string AD_POLY_SEARCH_NAME = "AdPoly_";
    const string FLAG_POLY_SEARCH_NAME = "FlagPoly_";
    public const string SUPSET_POLY_SEARCH_NAME = "SupporterSetPoly_";

    /// <summary>
    /// Sorts the model's direct children by name fragment, checking ad, then flag, then supporter,
    /// so a name containing two fragments goes to the first matching group. Children are collected
    /// before reparenting because moving them while iterating the transform would change the
    /// collection being walked. Each non-empty group with a loaded controller is moved under a new
    /// child object that receives an Animator.
    /// </summary>
    private void SetupAnimation(GameObject go)
    {
        var adPolyTransforms = new List<Transform>();
        var flagPolyTransforms = new List<Transform>();
        var supPolyTransforms = new List<Transform>();

        foreach(Transform polyTrans in go.transform)
        {
            if(polyTrans.name.Contains(AD_POLY_SEARCH_NAME))
            {
                adPolyTransforms.Add(polyTrans);
            }
            else if(polyTrans.name.Contains(FLAG_POLY_SEARCH_NAME))
            {
                flagPolyTransforms.Add(polyTrans);
            }
            else if(polyTrans.name.Contains(SUPSET_POLY_SEARCH_NAME))
            {
                supPolyTransforms.Add(polyTrans);
            }
        }
        if(0 < adPolyTransforms.Count && mAdAnim != null)
        { 
            var tarGo = new GameObject(AD_POLY_SEARCH_NAME);
            tarGo.transform.SetParent(go.transform);
            foreach(var v in adPolyTransforms)
            {
                v.SetParent(tarGo.transform);
            }
            ApplyAnimCtrl(tarGo, mAdAnim);
        }

        if(0 < flagPolyTransforms.Count && mFlagAnim != null)
        { 
            var tarGo = new GameObject(FLAG_POLY_SEARCH_NAME);
            tarGo.transform.SetParent(go.transform);
            foreach(var v in flagPolyTransforms)
            {
                v.SetParent(tarGo.transform);
            }
            ApplyAnimCtrl(tarGo, mFlagAnim);
        }

        if(0 < supPolyTransforms.Count && mSupporterSetAnim != null)
        { 
            var tarGo = new GameObject(SUPSET_POLY_SEARCH_NAME);
            tarGo.transform.SetParent(go.transform);
            foreach(var v in supPolyTransforms)
            {
                v.SetParent(tarGo.transform);
            }
            ApplyAnimCtrl(tarGo, mSupporterSetAnim);
        }
    }

    /// <summary>
    /// Draws the base texture over the whole area and the team texture twice, once over each half
    /// (1 to 0.5 and 0.5 to 0), into a 1024 RGB565 render texture. The result replaces the texture
    /// on the shared supporter material if that material exists, and onComplete runs only after the
    /// render texture is made.
    /// </summary>
    private void LoadSupporterSetTexture(Action onComplete)
    {
        TexturePacker tp = new TexturePacker();
        tp.AddTex(mSupporterSetBaseTex, 0f, 1f, 1f, 0f);
        tp.AddTex(mSupporterSetTex, 0f, 1f, 1f, 0.5f);
        tp.AddTex(mSupporterSetTex, 0f, 0.5f, 1f, 0f);
        tp.MakeRenderTex((loadedTex) =>
        {
            mTexSupSet = loadedTex;

            if(mMatSup != null)
            {
                mMatSup.mainTexture = mTexSupSet;
            }

            onComplete();
        }, 1024, RenderTextureFormat.RGB565, detachActiveRenderBuffer:true);
    }

    private void ApplyAnimCtrl(GameObject tarGo, RuntimeAnimatorController animatorController)
    {
        var anim = tarGo.AddComponent<Animator>();
        anim.runtimeAnimatorController = animatorController;
    }
     
    /// <summary>
    /// Instantiates the ad set inactive only to read each direct child's material texture; the
    /// clone is destroyed once the packed texture is made.
    /// </summary>
    private void MakeAdTex(Action<Texture2D> callback)
    {
        var go = UnityEngine.GameObject.Instantiate(mAdObjGo);
        go.SetActive(false);

        var objs = new List<Renderer>();
        for (int i = 0; i < go.transform.childCount; i++)
        {
            objs.Add(go.transform.GetChild(i).GetComponent<Renderer>());
        }

        // ランダムに開始IndexをずらしてTextureを4枚くっつけてくっつけて一枚のTexture2Dに描く
        var startDrawTexIndex = UnityEngine.Random.Range(0, objs.Count);
        // Takes four textures in a row from a random start, wrapping around: with 3 children and
        // start 2, the picks are 2, 0, 1, 2. At least one child is required, because the index is
        // taken modulo the child count.
        var texs = new List<Texture2D>(4);
        for(int loop = 0; loop < 4; loop++)
        {
            var tar = objs[(startDrawTexIndex + loop) % objs.Count];
            texs.Add(tar.sharedMaterial.mainTexture as Texture2D);
        }

        var tp = new TexturePacker();
        // Each texture fills one horizontal quarter, top to bottom, in a 256 output.
        tp.AddTex(texs[0], 0f, 1f, 1f, 0.75f);
        tp.AddTex(texs[1], 0f, 0.75f, 1f, 0.5f);
        tp.AddTex(texs[2], 0f, 0.5f, 1f, 0.25f);
        tp.AddTex(texs[3], 0f, 0.25f, 1f, 0f);
        tp.Make((loadedTexture) =>
        {
            // finish on new texture
            UnityEngine.GameObject.Destroy(go);
            callback(loadedTexture);
        }, 256);
    }

    /// <summary>
    /// Puts the long background on the transform that TransformTool finds for BGLongPoly. Using
    /// renderer.material gives this instance its own material copy, so the source model's shared
    /// material is left unchanged.
    /// </summary>
    private void ChangeBgLong(GameObject stdMdlGo)
    {
        var tex = mBgLargeTex;
        if(tex == null)
        {
            return;
        }

        var BGLONG_POLY_SEARCH = "BGLongPoly";
        {
            var tar = TransformTool.GetTargetTransformEquals(stdMdlGo.transform, BGLONG_POLY_SEARCH);
            if(tar != null)
            {
                var renderer = tar.gameObject.GetComponent<Renderer>();
                renderer.material.mainTexture = tex;
            }
        }
    }

    Texture2D mSupporterSetBaseTex;
    Texture2D mSupporterSetTex;

    GameObject mStadiumModelGo;

    GameObject mAdObjGo;
    Material mMatAd;
    Material mMatSup;

    /// <summary>
    /// Filled by MakeAdTex only while it is empty and never cleared; only the first entry is used.
    /// </summary>
    List<Texture2D> mTexAds = new List<Texture2D>();
    /// <summary>
    /// Render texture built by LoadSupporterSetTexture and assigned to the supporter material.
    /// </summary>
    RenderTexture mTexSupSet;

    Texture2D mBgLargeTex;

    RuntimeAnimatorController mSupporterSetAnim;
    RuntimeAnimatorController mFlagAnim;
    RuntimeAnimatorController mAdAnim;

    /// <summary>
    /// Preview images cycled by btn_scale; only one is enabled at a time.
    /// </summary>
    [SerializeField]
    private Image[] suppoterSetImages;
}
