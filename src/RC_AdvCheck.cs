/*
 * Lets a user pick an advisor type, a character number and a team number with step buttons, load
 * the matching model from asset bundles, spin it, and play numbered motions on it. OnButtonClick
 * changes the index fields, the Check methods clamp or wrap them, and each result is mirrored into
 * a text label. Loading happens only in Awake and on the load button, so changing an index alone
 * does not replace the model. The load callback owns mModelGo and creates mWar on it, which
 * SetMotion later uses. Update turns whatever model is current according to mStep, which
 * OnTouchScreen advances.
 */
using Soccer.Common;
using Soccer.Common.Util;
using Soccer.UI.Dialog;
using UnityEngine;

/// <summary>アドバイザー確認用.</summary>
public class RC_AdvCheck : RC_Check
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
    private float mHeadRotY = 180f;
    /// <summary>キャラNo.</summary>
    private int mChrNo = 1;
    /// <summary>チームNo.</summary>
    private int mTeamNo;
    /// <summary>モーションNo.</summary>
    private int mMotNo;
    /// <summary>アドバイザーNo.</summary>
    private int mAdvNo;
    /// <summary>モデルがあるゲームオブジェクト.</summary>
    private GameObject mModelGo;
    /// <summary>アドバイザー名の一覧 【マネ子/リポ子/トレーナー】.</summary>
    private string[] mAdvNames = new string[] { "マネ子", "リポ子", "トレーナー" };
    /// <summary>遅延実行用.</summary>
    private WaitAndRun mWar;

    // ------------------------------------------------.
    // Monobehavior function.
    // ------------------------------------------------.
    /// <summary>初期化.</summary>
    private void Awake()
    {
        // Each check corrects its index before the first load, so the initial request uses
        // character 1, team 1 (raised from 0) and advisor 0.
        CheckChrIndex();
        CheckTeamIndex();
        CheckAdvIndex();
        LoadAsset(mAdvNo, mChrNo, mTeamNo);
    }
    
    /// <summary>毎フレームの更新処理.</summary>
    private void Update()
    {
        // mStep runs from 0 to 5. Steps 0 and 3 hold the angle, 1 and 2 turn at -45 and -90
        // degrees per second, and 4 and 5 turn at +45 and +90. The angle itself is never wrapped.
        switch (mStep) {
            case 0:
                break;
            case 1:
                mHeadRotY -= 45f * Time.deltaTime;
                break;
            case 2:
                mHeadRotY -= 90f * Time.deltaTime;
                break;
            case 3:
                break;
            case 4:
                mHeadRotY += 45f * Time.deltaTime;
                break;
            case 5:
                mHeadRotY += 90f * Time.deltaTime;
                break;
        }
        if (mModelGo != null) {
            // The whole rotation is rebuilt from the accumulated angle each frame, so any X or Z
            // tilt on the model is replaced.
            mModelGo.transform.rotation = Quaternion.Euler(0f, mHeadRotY, 0f);
        }
    }

    /// <summary>ボタン押下.</summary>
    public void OnButtonClick(Object btn)
    {
        // Dispatches on the clicked object's name; names not listed here are ignored.
        switch (btn.name) {
            case "btn_p1":
                ++mChrNo;
                CheckChrIndex();
                break;
            case "btn_m1":
                --mChrNo;
                CheckChrIndex();
                break;
            case "btn_p10":
                mChrNo += 10;
                CheckChrIndex();
                break;
            case "btn_m10":
                mChrNo -= 10;
                CheckChrIndex();
                break;
            case "btn_p100":
                mChrNo += 100;
                CheckChrIndex();
                break;
            case "btn_m100":
                mChrNo -= 100;
                CheckChrIndex();
                break;
            // Only this case loads, and it uses the current advisor, character and team values
            // together.
            case "btn_load":
                LoadAsset(mAdvNo, mChrNo, mTeamNo);
                break;
            case "btn_t_p1":
                ++mTeamNo;
                CheckTeamIndex();
                break;
            case "btn_t_m1":
                --mTeamNo;
                CheckTeamIndex();
                break;
            case "btn_t_p10":
                mTeamNo += 10;
                CheckTeamIndex();
                break;
            case "btn_t_m10":
                mTeamNo -= 10;
                CheckTeamIndex();
                break;
            case "btn_t_p100":
                mTeamNo += 100;
                CheckTeamIndex();
                break;
            case "btn_t_m100":
                mTeamNo -= 100;
                CheckTeamIndex();
                break;
            // Changing the advisor only updates its label; the model changes on the next load.
            case "btn_adv_p1":
                ++mAdvNo;
                CheckAdvIndex();
                break;
            case "btn_adv_m1":
                --mAdvNo;
                CheckAdvIndex();
                break;
            case "btn_m_p1":
                ++mMotNo;
                CheckMotIndex();
                break;
            case "btn_m_m1":
                --mMotNo;
                CheckMotIndex();
                break;
            case "btn_m_p10":
                mMotNo += 10;
                CheckMotIndex();
                break;
            case "btn_m_m10":
                mMotNo -= 10;
                CheckMotIndex();
                break;
            // Plays the number shown in the motion label, which CheckMotIndex keeps within 0 to
            // 2000.
            case "btn_m_play":
                SetMotion(mMotNo);
                break;
        }
    }

    /// <summary>モーション再生.</summary>
    /// <param name="no">モーションNo.</param>
    public void SetMotion(int no)
    {
        // Needs a loaded model, since mModelGo and mWar are both set only in the load callback.
        var anim = mModelGo.GetComponentInChildren<Animator>();
        if (anim != null) {
            anim.SetInteger("AnimNo", no);
            // After 0.3 seconds AnimNo is set back to -1, so the controller receives the number as
            // a short pulse rather than a held value.
            mWar.Play(0.3f, () => {
                anim.SetInteger("AnimNo", -1);
            });
        }
    }

    /// <summary>画面をタッチ.</summary>
    public void OnTouchScreen()
    {
        // Advances the rotation mode; the modulo turns 6 back into 0, so six taps make a full
        // cycle.
        ++mStep;
        mStep %= 6;
    }

    /// <summary>コーチインデックス確認.</summary>
    private void CheckChrIndex()
    {
        // Changing the character restarts the view at 180 degrees with rotation stopped.
        mHeadRotY = 180f;
        mStep = 0;
        // Clamps rather than wraps: 1995 plus 10 becomes 2000, and 5 minus 10 becomes 0.
        if (mChrNo < 0) {
            mChrNo = 0;
        } else if (2000 < mChrNo) {
            mChrNo = 2000;
        }
        ChangeText("text_chr_no", string.Empty + mChrNo, false);
    }

    /// <summary>チームインデックス確認.</summary>
    private void CheckTeamIndex()
    {
        // Team numbers are clamped to 1 through 2000, so 0 and negatives become 1. The view angle
        // is left as it is.
        if (mTeamNo <= 0) {
            mTeamNo = 1;
        } else if (2000 < mTeamNo) {
            mTeamNo = 2000;
        }
        ChangeText("text_team_no", string.Empty + mTeamNo, false);
    }

    /// <summary>モーションインデックス確認.</summary>
    private void CheckMotIndex()
    {
        // Unlike character and team, motions wrap: -1 becomes 2000 and 2001 becomes 0.
        if (mMotNo < 0) {
            mMotNo = 2000;
        } else if (2000 < mMotNo) {
            mMotNo = 0;
        }
        ChangeText("text_mot_no", string.Empty + mMotNo, false);
    }

    /// <summary>アドバイザーインデックス確認.</summary>
    private void CheckAdvIndex()
    {
        // Adding the length before the second modulo keeps the result non-negative. With three
        // names, -1 gives (-1 + 3) % 3 = 2, and 3 gives 0.
        mAdvNo = (mAdvNo % mAdvNames.Length + mAdvNames.Length) % mAdvNames.Length;
        ChangeText("text_adv_no", mAdvNames[mAdvNo], false);
    }

    /// <summary>アドバイザーデータをロード.</summary>
    /// <param name="advType">アドバイザーの種類.</param>
    /// <param name="chrNo">キャラNo.</param>
    /// <param name="teamNo">チームNo.</param>
    public void LoadAsset(int advType, int chrNo, int teamNo = 0)
    {
        string advModelPath = string.Empty;

        // Type 0 uses both team and character, while types 1 and 2 use only the character. Trainer
        // character 0 uses a fixed path, and for any other type the path stays empty.
        switch (advType) {
            case 0:
                advModelPath = UI_AdvModel.GetManagerAssetBundlePath(teamNo, chrNo, 1);
                break;
            case 1:
                advModelPath = AssetBundleManager.ADV.Reporter(chrNo);
                break;
            case 2:
                if (chrNo == 0) {
                    advModelPath = "UI/Dialog/Adv/ChrModel/advmodelchr_trainer";
                } else {
                    advModelPath = AssetBundleManager.ADV.Trainer(chrNo);
                }
                break;
        }

        var infos = new System.Collections.Generic.List<BundleInfoModel.Param>(4);
        var info = AssetBundleManager.I.GetBundleInfo(advModelPath);
        // Without bundle info for the path nothing is loaded, and the current model stays.
        if (info != null) {
            infos.Add(info);
        }

        if (0 < infos.Count) {
            // The collection is started, given its bundle, then loaded. The append callback
            // replaces the model and the load callback updates the name label.
            AssetBundleManager.I.LoadCollectInit();
            AssetBundleManager.I.LoadCollectAppend(
                infos,
                (BundlePointers ptrs) =>
                {
                    if (mModelGo != null) {
                        Object.Destroy(mModelGo);
                    }
                    // Instantiates the first asset in the bundle; the previous model is destroyed
                    // first so only one is shown.
                    mModelGo = (GameObject)Object.Instantiate(ptrs.results[advModelPath].LoadAll()[0]);
                    // Each new model gets its own WaitAndRun, which SetMotion reaches through
                    // mWar.
                    mWar = mModelGo.AddComponent<WaitAndRun>();
                    mModelGo.ResetShader();
                    this.gameObject.SetChild(mModelGo);
                },
                false);
            AssetBundleManager.I.LoadCollectLoad((BundlePointers ptrs) =>
            {
                // The default color flag of ChangeText applies here, so the bundle path is drawn
                // in red while the index labels are white.
                ChangeText("text_name", GetAbPath(info));
            });
        }
    }
}
