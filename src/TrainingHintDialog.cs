/*
 * Runs the hint dialog shown before a training. Awake caches child nodes, hides the description
 * image, window, tap prompt and back button, points the canvas at its own camera if one exists,
 * and builds a coach model render into a RawImage. Callers fill the title, difficulty, limit line,
 * sub-missions, scores and clear rank through the setters, and Open plays the show animation. The
 * first Update then either pulses the tap prompt or, when isPause is set, shows the back button. A
 * tap or back press runs Hide, which fades the dialog and hands OnClose to CallOnce; Close and
 * OnDestroy release the coach render.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using UnityEngine.UI;

using Soccer.Common;
using Soccer.UI.Dialog;

using DG.Tweening;

public class TrainingHintDialog : UI_DialogAbstract
{
    public Sprite[] spriteDescripts;

    public Action OnClose;
    public bool isPause = false;
    private Transform mTrsTitle;

    /// <summary>
    /// Indexed in step with submissionMessages by SetSubMission, so both arrays need a slot for
    /// every index used.
    /// </summary>
    [SerializeField]
    private Image[] subMissionClearImages;
    [SerializeField]
    private Text[] submissionMessages;

    /// <summary>
    /// Indexed by rank in SetClearRank; a rank at or past its length hides ClearedRankImage
    /// instead.
    /// </summary>
    [SerializeField]
    private Sprite[] ClearedRankSprites;
    [SerializeField]
    private Image ClearedRankImage;

    private Transform mTrsHighScore;
    [SerializeField]
    private Text mTrsHighScoreTexts;

    private Transform mTrsWindow;
    private Transform mTrsTapStart;

    private Image mImgDescript;

    private Text mTxtTitle;
    private Text mTxtDescription;
    private Text mTxtLimit;
    private Text mTxtHighScore;
    private Text mTxtMessage;

    private Image mImgTapToStart;
    private Image mImgTapToStartBg;
    /// <summary>
    /// One-shot flag: Inactive clears it, and the first Update afterwards sets up the tap prompt or
    /// back button and sets it again.
    /// </summary>
    private bool mIsShowTapToStart = false;


    GameObject mBackButton;
    #region 戻るButton 
    public Action onBack;
    public string message
    {
        get { return mTxtMessage.text; }
        set { mTxtMessage.text = value; }
    }

    public string title
    {
        get { return mTxtTitle.text; }
        set { mTxtTitle.text = value; }
    }
    #endregion

    /// <summary>
    /// Root hosting the coach render; built in Awake and released through DestroyRenderCoach by
    /// Close or OnDestroy, whichever reaches it first.
    /// </summary>
    protected GameObject mCoachModel;
    [SerializeField]
    protected RawImage mCoachRawImage;

    /// Unity の Awake
    protected override void Awake()
    {

        base.Awake();

        mTrsTitle = transform.FindChild("Content/Title");
        mTrsHighScore = transform.FindChild("Content/HighScore");
        mTrsWindow = transform.FindChild("Content/Window");
        mTrsTapStart = transform.FindChild("Content/TapStart");

        mImgDescript = transform.FindChild("Content/ImgDescript").GetComponent<Image>();


        mTxtTitle = mTrsTitle.FindChild("Text_Title").GetComponent<Text>();
        mTxtDescription = mTrsTitle.FindChild("Text_Description").GetComponent<Text>();
        mTxtLimit = mTrsTitle.FindChild("Text_Limit").GetComponent<Text>();
        mTxtHighScore = mTrsHighScore.FindChild("Num_HighScore").GetComponent<Text>();
        mTxtMessage = mTrsWindow.FindChild("Text_Message").GetComponent<Text>();

        mImgTapToStart = mTrsTapStart.FindChild("Img_TapToStart").GetComponent<Image>();
        mImgTapToStartBg = mTrsTapStart.FindChild("Img_Bg").GetComponent<Image>();

        mBackButton = transform.FindChild("Content/BackButton").gameObject;
        // Runs before anything opens so the description image and window start at scale 0 and Show
        // can grow them.
        Inactive();
        Canvas canvas = GetComponent<Canvas>();
        SetCanvasCamera(canvas);
        mCoachModel = new GameObject();
        mCoachModel.name = "TrainingHintDialog";
        SetupRenderCoach(mCoachModel, (mCoachRawImage));
        // Overrides the 500, 500, 500 set inside SetupRenderCoach; a model loaded later is
        // parented at the root's origin, wherever the root is then.
        mCoachModel.transform.position = new Vector3(-500f, 500f, 500f);
        return;
    }
    public void SetCanvasCamera(Canvas canvas)
    {
        if (canvas == null)
        {
            return;
        }

        // Switches the canvas to camera space only when a child camera named
        // TrainingHintDialog_Camera exists; otherwise the canvas keeps its render mode.
        Transform anchorTrs = transform.FindChild("TrainingHintDialog_Camera");
        Camera AnchorCam = anchorTrs != null ? anchorTrs.GetComponent<Camera>() : null;

        if (AnchorCam == null)
        {
            return;
        }

        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = AnchorCam;
    }

    /// Unity の Update
    void Update()
    {

        if (!mIsShowTapToStart)
        {
            if (isPause == false)
            {
                // Unpaused: the prompt is reset to opaque and loops between alpha 1 and 0.1 every
                // second indefinitely while its background fades in. Paused: no prompt; the back
                // button appears and the ScreenButton on this object is disabled.
                Color col = mImgTapToStart.color;
                col.a = 1f;
                mImgTapToStart.color = col;

                mImgTapToStart.DOFade(0.1f, 1f).SetLoops(-1, LoopType.Yoyo);
                mImgTapToStartBg.DOFade(1f, 1f);
            }
            else
            {
                mBackButton.SetActive(true);
                this.GetComponent<ScreenButton>().enabled = false;
            }

            mIsShowTapToStart = true;
        }
        return;
    }

    /// 開く
    public override void Open()
    {
        Show();
    }

    /// 閉じる
    public override void Close()
    {
        // Releases the coach render before destroying the dialog; clearing the field keeps
        // OnDestroy, which the Destroy call triggers, from releasing it again.
        if (mCoachModel != null)
        {
            DestroyRenderCoach(mCoachModel);
        }
        mCoachModel = null;
        Destroy(gameObject);
    }
    public void OnDestroy()
    {
        if (mCoachModel != null)
        {
            DestroyRenderCoach(mCoachModel);
        }
        mCoachModel = null;
    }
    /// 画面タップしたとき
    public void OnTapScreen()
    {
        // The tap sound is skipped while paused, but Hide runs either way.
        if (isPause == false)
        {
            Singleton<SoundUtil>.I.CallSysSE_Tap();
        }
        Hide();
    }


    /// 制限時間ベースの クリア条件を設定する
    public void SetTimeLimitClearConditions(int training_type, string title, int difficulty, int time_limit)
    {
        // Each Set*ClearConditions variant writes the title and description image first, then
        // overwrites the limit line; the baseball variant empties it.
        SetLimitClearConditions(training_type, title, difficulty);
        SetConditionsTime(time_limit);
    }

    /// 持球数ベースの クリア条件を設定する
    public void SetBallLimitClearConditions(int training_type, string title, int difficulty, int balls)
    {
        SetLimitClearConditions(training_type, title, difficulty);
        SetConditionsBalls(balls);
    }

    /// 走者数ベースの クリア条件を設定する
    public void SetRunnerLimitClearConditions(int training_type, string title, int difficulty, int runners)
    {
        SetLimitClearConditions(training_type, title, difficulty);
        SetConditionsRunners(runners);
    }

    public void SetBaseballClearConditions(int training_type, string title, int difficulty)
    {
        SetLimitClearConditions(training_type, title, difficulty);
        ClearLimitConditions();
    }

    public void ClearLimitConditions()
    {
        mTxtLimit.text = string.Empty;
    }

    /// ゲームの クリア条件を設定する
    public void SetLimitClearConditions(int training_type, string title, int difficulty)
    {
        // difficulty indexes this table directly, so it must be 0 to 5; difficulty 2 appends the
        // third entry after a single space.
        List<string> difficlityStringTable = new List<string>()
        {
            "ZERO",
            "初級",
            "中級",
            "上級",
            "超級",
            "地獄級",
        };

        SetImageDescript(training_type);
        mTxtTitle.text = title + " " + difficlityStringTable[difficulty];
    }

    public void SetDescription(string txt)
    {
        mTxtDescription.text = txt;
    }


    public void SetSubMission(int idx, string conditions, bool is_clear)
    {
        // idx must be valid in both arrays; is_clear only toggles the mark's Image component, not
        // its object.
        subMissionClearImages[idx].enabled = is_clear;
        submissionMessages[idx].text = conditions;
    }

    public void SetHighScore(int score)
    {
        // Clamped to 0–999999, so -5 shows 0 and 1234567 shows 999999.
        mTxtHighScore.text = Mathf.Clamp(score, 0, 999999).ToString();
    }

    public void SetScore(int hiscore, int ss_score, int s_score, int a_score)
    {

        // Builds one rich-text line of the SS, S and A thresholds, white when hiscore has reached
        // that threshold and grey otherwise, each clamped and right-aligned in six characters.
        // Example: hiscore 1200 with SS 3000, S 1500, A 800 gives grey SS and S and a white A
        // shown as three spaces then 800.
        StringBuilder sb = new StringBuilder("SS:");
        
        if(ss_score <= hiscore)
        {
            sb.Append("<color=white>");
        }
        else
        {
            sb.Append("<color=grey>");
        }
        sb.Append(string.Format("{0, 6}", Mathf.Clamp(ss_score, 0, 999999)));
        sb.Append("</color> S:");

        if (s_score <= hiscore)
        {
            sb.Append("<color=white>");
        }
        else
        {
            sb.Append("<color=grey>");
        }
        sb.Append(string.Format("{0, 6}", Mathf.Clamp(s_score, 0, 999999)));
        sb.Append("</color> A:");

        if (a_score <= hiscore)
        {
            sb.Append("<color=white>");
        }
        else
        {
            sb.Append("<color=grey>");
        }
        sb.Append(string.Format("{0, 6}", Mathf.Clamp(a_score, 0, 999999)));
        sb.Append("</color>");

        mTrsHighScoreTexts.text = sb.ToString();
    }

    public void SetClearRank(int rank)
    {
        if (rank < ClearedRankSprites.Length)
        {
            ClearedRankImage.gameObject.SetActive(true);
            ClearedRankImage.sprite = ClearedRankSprites[rank];
        }
        else
        {
            ClearedRankImage.gameObject.SetActive(false);
        }
    }

    void SetConditionsTime(int time)
    {
        // For non-negative whole seconds this equals time: 125 gives 2 * 60 + 5 = 125, still shown
        // in seconds.
        var sec = Mathf.FloorToInt(time / 60f) * 60 + Mathf.FloorToInt(time % 60f);

        mTxtLimit.text = string.Format("制限時間 {0}秒", sec);
    }

    void SetConditionsBalls(int ballCount)
    {
        mTxtLimit.text = string.Format("持ち球数 {0}球", ballCount);
    }

    void SetConditionsRunners(int runnerCount)
    {
        mTxtLimit.text = string.Format("走者 {0}人", runnerCount);
    }

    void SetImageDescript(int training_type)
    {
        // training_type is 1-based; the clamp maps 0 or less to the first sprite and anything past
        // the array to the last.
        int idx = Mathf.Clamp(training_type - 1, 0, spriteDescripts.Length - 1);

        mImgDescript.sprite = spriteDescripts[idx];
    }


    // アニメーション
    void Inactive()
    {
        // Zero-duration tweens apply the hidden state at once: description image scaled and faded
        // to 0, window scaled to 0, tap prompt images transparent.
        Sequence seq = DOTween.Sequence();
        seq.Append(mImgDescript.transform.DOScale(0f, 0f))
            .Join(mImgDescript.DOFade(0f, 0f));

        seq = DOTween.Sequence();
        seq.Append(mTrsWindow.transform.DOScale(0f, 0f));

        mImgTapToStart.DOFade(0f, 0f);
        mImgTapToStartBg.DOFade(0f, 0f);

        mIsShowTapToStart = false;

        mBackButton.SetActive(false);
    }

    void Show()
    {
        // The description image scales and fades in over 0.3 s; the window starts growing after a
        // 0.3 s delay and finishes 0.2 s later.
        Sequence seq = DOTween.Sequence();
        seq.Append(mImgDescript.transform.DOScale(1f, 0.3f))
            .Join(mImgDescript.DOFade(1f, 0.3f));

        seq = DOTween.Sequence();
        seq.SetDelay(0.3f)
            .Append(mTrsWindow.transform.DOScale(1f, 0.2f));
    }

    void Hide()
    {
        // Needs a CanvasGroup on this object; the whole dialog fades over 0.5 s and only then
        // passes OnClose by reference to CallOnce, while the image and window scale up to 3.
        Sequence seq = DOTween.Sequence();
        var cg = this.gameObject.GetComponent<CanvasGroup>();
        seq.Append(cg.DOFade(0f, 0.5f))
            .OnComplete(() =>
            {
                Soccer.Common.Util.Action.CallOnce(ref OnClose);
            });

        seq = DOTween.Sequence();
        seq.Append(mImgDescript.transform.DOScale(3f, 0.3f));

        seq = DOTween.Sequence();
        seq.Append(mTrsWindow.transform.DOScale(3f, 0.5f));

        seq = DOTween.Sequence();
        seq.Append(mTrsWindow.transform.DOScale(3f, 0.5f));

        mBackButton.SetActive(false);
    }


    public override void OnBackButton()
    {
        Hide();
    }

    public static void DestroyRenderCoach(GameObject root)
    {
        if (root == null)
        {
            return;
        }

        // Releases the temporary texture only when a camera sits under root, which is the case
        // once SetupRenderCoach's load callback has run for this root; the reuse branch adds no
        // camera, so a borrowed texture stays with its owner.
        var cam = root.GetComponentInChildren<Camera>();
        if (cam != null)
        {
            if (cam.targetTexture != null)
            {
                RenderTexture.ReleaseTemporary(cam.targetTexture);
            }

            cam.targetTexture = null;
        }

        GameObject.Destroy(root);
    }
    public static void SetupRenderCoach(GameObject root, RawImage render)
    {
        root.transform.position = new Vector3(500f, 500f, 500f);
        // An active object named NaviCaoruObj from an earlier load lets this root reuse the target
        // texture of the camera under that object's parent instead of loading again.
        var objRoot = GameObject.Find("NaviCaoruObj");

        if (objRoot != null)
        {
            var cam = objRoot.transform.parent.gameObject.GetComponentInChildren<Camera>();
            render.gameObject.SetActive(true);
            render.texture = cam.targetTexture;

        }
        else
        {

            Singleton<AssetBundleManager>.I.LoadAsset(
                "UI/Dialog/Adv/ChrModel/advmodelchr_trainer",
                "advmodelchr_trainer",
                (loaded) =>
                {
                    // The load completes later; if the root was destroyed meanwhile, the Unity
                    // null check stops the setup.
                    if (!root)
                    {
                        return;
                    }

                    var newActor = GameObject.Instantiate(loaded) as GameObject;
                    // This name is what later SetupRenderCoach calls search for.
                    newActor.name = "NaviCaoruObj";

                    UI_AdvModel.ResetAssetBundleChrShader(newActor);
                    // Model on layer 30 and camera culling mask 1 << 30 so the camera draws only
                    // this layer; unscaled-time animation keeps it moving when the time scale is
                    // zero.
                    TransformTool.SetLayerNo(newActor.transform, 30);

                    var anim = newActor.GetComponent<Animator>();
                    if (anim != null)
                    {
                        anim.SetInteger("AnimNo", 0);
                        anim.updateMode = AnimatorUpdateMode.UnscaledTime;
                    }

                    // カメラを用意する
                    var obj_ = new GameObject();
                    obj_.transform.SetParent(root.transform);
                    // The camera sits 13.5 units along the root's z axis and 0.108 up, turned 180
                    // degrees about y to face back toward the model at the root's origin and
                    // tilted by 8 degrees; the narrow 12-degree field of view frames it from that
                    // distance.
                    obj_.transform.rotation = Quaternion.AngleAxis(180f, Vector3.up) * Quaternion.AngleAxis(-8f, Vector3.right);
                    obj_.transform.localPosition = new Vector3(0, 0.108f, 13.5f);

                    // カメラを作る

                    var cam = obj_.AddComponent<Camera>();
                    cam.cullingMask = 1 << 30;
                    render.gameObject.SetActive(true);
                    // A 512 by 512 temporary texture with a 24-bit depth buffer, cleared to
                    // transparent white so only the model shows in the RawImage;
                    // DestroyRenderCoach releases it.
                    cam.targetTexture = RenderTexture.GetTemporary(512, 512, 24);
                    cam.backgroundColor = new Color(1f, 1f, 1f, 0);
                    cam.clearFlags = CameraClearFlags.SolidColor;
                    cam.fieldOfView = 12f;
                    render.texture = cam.targetTexture;
                    newActor.transform.SetParent(root.transform);
                    newActor.transform.localPosition = new Vector3(0f, 0f, 0f);

                },
                "prefab"
       );
        }
    }
}
