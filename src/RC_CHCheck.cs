/*
 * Builds a clubhouse preview for a chosen team and level. It loads a flag, a team icon, two
 * background textures and a level model from asset bundles, then packs the textures into one and
 * applies it to the model. Step buttons change team and level, and their check methods wrap them.
 * The load button, and Awake, run LoadAsset with the current values. Texture callbacks store their
 * results in fields that the model callback reads, and Update turns the model according to mStep,
 * which OnTouchScreen cycles.
 */
using Soccer.Common;
using Soccer.Common.Util;
using UnityEngine;
using UnityEngine.UI;

/// <summary>部活クラブ確認用.</summary>
public class RC_CHCheck : RC_Check
{
    // ------------------------------------------------.
    // Member variable.
    // ------------------------------------------------.
    [SerializeField]
    private GameObject storeGo;

    // ------------------------------------------------.
    // Private variable.
    // ------------------------------------------------.
    /// <summary>ステップ.</summary>
    private int mStep;
    /// <summary>角度.</summary>
    private float mHeadRotY = 135f;
    /// <summary>カメラ回転スピード.</summary>
    private const float CAMSPEED = 10f;
    /// <summary>部活TeamNo.</summary>
    private int mTarTeamNo = 1;
    /// <summary>部活levelNo.</summary>
    private int mTarLevel;
    /// <summary>部活supNo.</summary>
    private int mTarSup = 1;
    /// <summary>大背景.</summary>
    private int mTarBgLarge = 1;
    /// <summary>モデルがあるゲームオブジェクト.</summary>
    private GameObject mModelGo;
    /// <summary>旗Tex.</summary>
    private Texture2D mFlagTex;
    /// <summary>大背景Tex.</summary>
    private Texture2D mL0Tex;
    /// <summary>小背景Tex.</summary>
    private Texture2D mS0Tex;
    /// <summary>部活teamの最大値.</summary>
    private const int MAX_TEAM = 1000;
    /// <summary>部活levelの最大値.</summary>
    private const int MAX_LEVEL = 3;
    /// <summary>部活supterの最大値.</summary>
    private const int MAX_SUPPOTER = 100000;
    /// <summary>部活大背景の最大値.</summary>
    private const int MAX_BG_LARGE = 100;

	// ------------------------------------------------.
	// Monobehavior function.
	// ------------------------------------------------.
	/// <summary>初期化.</summary>
	private void Awake()
    {
        // Team 1 and level 0 are already in range, so these checks mainly fill in the labels
        // before the first load.
        CheckTeamIndex();
        CheckLavelIndex();
        LoadAsset(mTarTeamNo, mTarLevel);
    }

    /// <summary>毎フレームの更新処理.</summary>
    private void Update()
    {
        // Steps 1 and 2 turn at -10 and -20 degrees per second, and steps 4 and 5 at +10 and +20;
        // steps 0 and 3 hold.
        switch (mStep) {
            case 0:
                break;
            case 1:
                mHeadRotY -= CAMSPEED * Time.deltaTime;
                break;
            case 2:
                mHeadRotY -= 20 * Time.deltaTime;
                break;
            case 3:
                break;
            case 4:
                mHeadRotY += CAMSPEED * Time.deltaTime;
                break;
            case 5:
                mHeadRotY += 20 * Time.deltaTime;
                break;
        }
        if (mModelGo != null) {
            mModelGo.transform.rotation = Quaternion.Euler(0f, mHeadRotY, 0f);
        }
    }

    /// <summary>ボタン押下.</summary>
    public void OnButtonClick(Object btn)
    {
        // Team and level changes only update labels; nothing loads until btn_load.
        switch (btn.name) {
            case "btn_p1":
                ++mTarTeamNo;
                CheckTeamIndex();
                break;
            case "btn_m1":
                --mTarTeamNo;
                CheckTeamIndex();
                break;
            case "btn_p10":
                mTarTeamNo += 10;
                CheckTeamIndex();
                break;
            case "btn_m10":
                mTarTeamNo -= 10;
                CheckTeamIndex();
                break;
            case "btn_p100":
                mTarTeamNo += 100;
                CheckTeamIndex();
                break;
            case "btn_m100":
                mTarTeamNo -= 100;
                CheckTeamIndex();
                break;
            case "btn_load":
                LoadAsset(mTarTeamNo, mTarLevel);
                break;
            case "btn_lv_p1":
                ++mTarLevel;
                CheckLavelIndex();
                break;
            case "btn_lv_m1":
                --mTarLevel;
                CheckLavelIndex();
                break;
        }
    }

    /// <summary>画面をタッチ.</summary>
    public void OnTouchScreen()
    {
        ++mStep;
        mStep %= 6;
    }

    /// <summary>部活チームインデックス確認.</summary>
    private void CheckTeamIndex()
    {
        mHeadRotY = 135f;
        mStep = 0;
        // Team numbers wrap within 1 to 999: 0 or below becomes 999, and 1000 or above becomes 1.
        // So 995 plus 10 gives 1, not 5.
        if (mTarTeamNo <= 0) {
            mTarTeamNo = MAX_TEAM - 1;
        } else if (MAX_TEAM <= mTarTeamNo) {
            mTarTeamNo = 1;
        }
        ChangeText("text_no", string.Empty + mTarTeamNo, false);
    }

    /// <summary>レベルインデックス確認.</summary>
    private void CheckLavelIndex()
    {
        // Levels wrap within 0 to 2: -1 becomes 2 and 3 becomes 0.
        if (mTarLevel < 0) {
            mTarLevel = MAX_LEVEL - 1;
        } else if (MAX_LEVEL <= mTarLevel) {
            mTarLevel = 0;
        }
        ChangeText("text_lv", "lv " + mTarLevel, false);
    }

    /// <summary>サポーター数インデックス確認.</summary>
    private void CheckSupIndex()
    {
        // Supporter counts wrap within 1 to 99999, in the same way as team numbers.
        if (mTarSup <= 0) {
            mTarSup = MAX_SUPPOTER - 1;
        } else if (MAX_SUPPOTER <= mTarSup) {
            mTarSup = 1;
        }
        ChangeText("text_sup_no", string.Empty + mTarSup, false);
    }

    /// <summary>大背景インデックス確認.</summary>
    private void CheckBgLargeIndex()
    {
        // Large background numbers wrap within 1 to 99.
        if (mTarBgLarge <= 0) {
            mTarBgLarge = MAX_BG_LARGE - 1;
        } else if (MAX_BG_LARGE <= mTarBgLarge) {
            mTarBgLarge = 1;
        }
        ChangeText("text_bgl", string.Empty + mTarBgLarge, false);
    }

    /// <summary>クラブ ハウスデータをロード.</summary>
    /// <param name="teamId">TeamId.</param>
    /// <param name="level">Level.</param>
    public void LoadAsset(int teamId, int level)
    {
        // Starts a fresh collection. Each append below adds one bundle, and LoadCollectLoad at the
        // end starts the load.
        Soccer.Common.AssetBundleManager.I.LoadCollectInit();

        // Flagスプライトデータ.
        string key = Soccer.Common.AssetBundleManager.Town.Flag(mTarTeamNo, mTarLevel);
        // クラブハウス用 Flagスプライトデータ.
        var flagBi = Soccer.Common.AssetBundleManager.I.GetBundleInfo(key);
        // The base LoadCollectAppend skips a null bundle info, so a missing asset only drops its
        // callback.
        LoadCollectAppend(flagBi, (Texture2D loaded) => {
            mFlagTex = loaded;
            ChangeImage("image_flag", loaded);
            ChangeText("text_flag", GetAbPath(flagBi));
        });

        // チームアイコン.
        key = "Town/tobjicon/clubhouse_" + mTarLevel.ToString("D2") + "_" + mTarTeamNo.ToString("D3") + "_4x5";
        // クラブハウス チーム ロゴsprite データを取得.
        var chBi = Soccer.Common.AssetBundleManager.I.GetBundleInfo(key);
        LoadCollectAppend(chBi, (Texture2D loaded) => {
            ChangeImage("image_icon", loaded);
            ChangeText("text_icon", GetAbPath(chBi));
        });

        // 大背景スプライトデータ.
        key = AssetBundleManager.Stadium.BGMiddle.Large00(teamId).Path;
        // クラブハウス用 大背景スプライトデータ.
        var bl0Bi = Soccer.Common.AssetBundleManager.I.GetBundleInfo(key);
        LoadCollectAppend(bl0Bi, (Texture2D loaded) => {
            // This texture is only stored, not shown; BindClubhouseTex uses it when the model
            // arrives.
            mL0Tex = loaded;
        });

        // 小背景スプライトデータ.
        key = AssetBundleManager.Stadium.BGMiddle.Small00(teamId).Path;
        // クラブハウス用 小背景スプライトデータ.
        var bl1Bi = Soccer.Common.AssetBundleManager.I.GetBundleInfo(key);
        LoadCollectAppend(bl1Bi, (Texture2D loaded) => {
            mS0Tex = loaded;
        });

        // クラブハウスModelデータ.
        key = "Town/tobj/clubhouse_" + level.ToString("D2") + "_4x5";
        var chMdlBi = Soccer.Common.AssetBundleManager.I.GetBundleInfo(key);
        // This callback reads mFlagTex, mL0Tex and mS0Tex, so it depends on those callbacks having
        // run first. A texture whose bundle was not found keeps its value from an earlier load, or
        // stays null.
        LoadCollectAppend(chMdlBi, (GameObject loaded) => {
            // The previous model is destroyed even if the new asset is null, which leaves no model
            // shown.
            if (mModelGo != null) {
                GameObject.Destroy(mModelGo);
            }
            if (loaded != null) {
                mModelGo = GameObject.Instantiate(loaded);
                // The model is placed at the origin with no rotation; Update applies mHeadRotY on
                // the next frame.
                mModelGo.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                mModelGo.transform.position = new Vector3(0f, 0f, 0f);
                BindClubhouseTex(mModelGo, mFlagTex, mL0Tex, mS0Tex);
                mModelGo.ResetShader();
                this.transform.SetChild(mModelGo.transform);
            }
        });
        // The completion callback is empty because all results are handled in the per-bundle
        // callbacks.
        AssetBundleManager.I.LoadCollectLoad((Soccer.Common.BundlePointers ptrs) =>
        {
        });
    }

    /// <summary>モデルにテクスチャを割り当てる.</summary>
    /// <param name="clubHouseMdlGo">撮影対象モデル.</param>
    /// <param name="texFlag">旗.</param>
    /// <param name="texL0">大背景.</param>
    /// <param name="texS0">小背景.</param>
    private void BindClubhouseTex(GameObject clubHouseMdlGo, Texture2D texFlag, Texture2D texL0, Texture2D texS0)
    {
        // The model's base texture comes from the first MeshRenderer found in its children.
        var clubHouseTex = clubHouseMdlGo.GetComponentInChildren<MeshRenderer>().material.mainTexture as Texture2D;

        // テクスチャパッカーを作成.
        var texPacker = new TexturePacker();
        // 部活モデル テクスチャを作成.
        TownObj.MakeBillboard(texPacker, clubHouseTex, texFlag, texL0, null, texS0, null);
        // テクスチャを結合.
        texPacker.Make((Texture2D clubhouseTex) => {
            // 結合したテクスチャを再度配置.
            clubHouseMdlGo.ReplaceAllTexture(clubhouseTex);
            // マテリアルを結合する.
            clubHouseMdlGo.MargeMaterial();
        }, 512);
    }
}
