/*
 * Plays the login bonus presentation as a two-level state machine: mStep0 picks the phase Update
 * runs and mStep1 the sub-step inside it. Both are moved by Update and by load, fade and dialog
 * callbacks. Open loads the models and the icon, panel and jingle bundles, then starts SHOW once
 * both loads report back. SHOW stages the ball, effects, title and pitch, waits for the camera
 * animation or a skip, and opens the result dialog. RESULT then shows the total and event messages
 * in turn and ends by calling onFinish.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using Soccer.Common;
using static Soccer.Common.AjaxQuestController.Area.Model;
using Soccer.Common.Util;
using Soccer.UI.Dialog;

/// <summary>
/// ログインボーナス表示管理.
/// </summary>
public class Logbo : MonoBehaviour
{
    public enum Step
    {
        WAIT, LOAD_AB, WAIT_AB, SHOW, RESULT
    }

    /// <summary>
    /// Phase dispatched by Update; only SHOW and RESULT do work.
    /// </summary>
    [SerializeField] private Step mStep0 = Step.WAIT;
    /// <summary>
    /// Sub-step within the phase; values are the case labels of StepShow and StepResult, and a
    /// value with no case, such as 1000, idles.
    /// </summary>
    [SerializeField] private int mStep1 = 0;

    /// <summary>
    /// Countdown in seconds shared by both phases; SHOW leaves it at or below zero, so the first
    /// event message in RESULT can appear on the first frame.
    /// </summary>
    [SerializeField] private float mTimer1 = 0;

    [SerializeField] private LogboCamera camScr = null;
    [SerializeField] private GameObject ballStoreGo = null;
    [SerializeField] private GameObject chrStoreGo = null;
    [SerializeField] private GameObject bgStoreGo = null;

    [SerializeField] private GameObject ballGo = null;
    [SerializeField] private GameObject ballCourseGo = null;
    [SerializeField] private GameObject ballEffGo = null;
    [SerializeField] private GameObject kickEffSrcGo = null;
    [SerializeField] private GameObject goalEffSrcGo = null;
    [SerializeField] private GameObject titleSrcGo = null;
    [SerializeField] private GameObject pitchSrcGo = null;
    [SerializeField] private GameObject skipButtonGo = null;

    private LogboChr mChrScr = null;
    private LogboChr mChrScrKuma = null;

    /// <summary>
    /// Reward icons keyed 1 gold, 2 diamond and 3 spirit, filled when the icon bundles load.
    /// </summary>
    private Dictionary<int, Texture2D> mDicIcon = new Dictionary<int, Texture2D>();

    private Texture2D mPanelTex = null;

    private System.Action onFinish = null;
    [SerializeField] private Param mLoginBonusData = null;

    private bool mIsSkip = false;

    /// <summary>
    /// Created in SHOW step 0 as the parent of ballStoreGo, so hiding or destroying it takes the
    /// ball, course and effects with it.
    /// </summary>
    private GameObject mRemoveTargetGo = null;

    private GameObject mLoginBonusStarsGo;

    private Animation mBgAnim;
    private Animation mGoalAnim;


    private int mCurrEventMsg;
    /// <summary>
    /// ログインボーナスのデータ.
    /// </summary>
    public Param GetLoginBonusData()
    {
        return mLoginBonusData;
    }

    public Texture2D GetIcon(int id)
    {
        // Only ids 1, 2 and 3 are stored, and only after the icon bundle callback in Open has run.
        return mDicIcon.GetValueOrNull(id);
    }

    public void SetStep(Step step0, int step1 = 0)
    {
        mStep0 = step0;
        mStep1 = step1;
    }

    public void Open(Param data, System.Action finish)
    {
        UIManager.I.SetDisplayFooter(false);
        UIManager.I.SetDisplayHeader(false);

        onFinish = finish;

        mLoginBonusData = data;
        AssetBundleManager abm = AssetBundleManager.I;
        // The appends below follow this call, and LoadCollectLoad at the end of Open comes last.
        abm.LoadCollectInit();

        List<CharaLoadData> listChrs = new List<CharaLoadData>(8);
        // Without a person, model 801 is loaded through ChrLdDataMas; otherwise Position 4 picks
        // the GK loader with the GK model type, uniform and captain mark, and any other Position
        // picks the field-player set.
        if (null == data.person)
        {
            listChrs.Add(new ChrLdDataMas(801));
        }
        else
        {
            if (4 == data.person.Position)
            {
                listChrs.Add(new CharaLoadDataGK(data.person.ModelTypeGK, data.person.ModelId, data.person.UniformIdGK,
                    data.person.GloveNameFix, data.person.SpikeNameFix, data.person.UniformNumber, data.person.captainMarkNoGK));
            }
            else
            {
                listChrs.Add(new CharaLoadDataPlayer(data.person.ModelTypeFP, data.person.ModelId, data.person.UniformIdFP,
                    data.person.GloveNameFix, data.person.SpikeNameFix, data.person.UniformNumber, data.person.captainMarkNoFP));
            }
        }

        // The bear is appended second, which is why the model callback reads it as GetModel(0, 1).
        if (0 < mLoginBonusData.loginBonusBearModelId)
        {
            listChrs.Add(new ChrLdDataMas(mLoginBonusData.loginBonusBearModelId));
        }

        System.Action onFinishedLoading = () =>
        {
            UIManager.I.UIFade.In(() =>
            {
            }, 0.12f, 0);

            SetStep(Step.SHOW, 0);
        };
        // Shared by the model callback and the LoadCollectLoad callback, which may finish in
        // either order: the first sets it true, and the second finds it true and starts SHOW, so
        // SHOW waits for both.
        bool loadReady = false;

        // キャラロード
        ChrModelManager.I.LoadCollectAppend(listChrs, () =>
        {
            GameObject tmp = new GameObject("Tmp");
            ChrModelManager.I.LoadModels((success) =>
            {
                GameObject model = ChrModelManager.I.GetModel(0, 0);
                GameObject modelKuma = ChrModelManager.I.GetModel(0, 1);
                Destroy(tmp);

                // Adding LogboChr runs its Awake, which moves the model to height 5 and
                // deactivates it, so activation and positioning must come after this line.
                mChrScr = model.AddComponent<LogboChr>();
                chrStoreGo.SetChild(model);
                model.SetActive(true);
                model.transform.position = new Vector3(+0.0f, 0f, +0.0f);

                if (0 < mLoginBonusData.loginBonusBearModelId)
                {
                    mChrScrKuma = modelKuma.AddComponent<LogboChr>();
                    chrStoreGo.SetChild(modelKuma);
                    modelKuma.SetActive(true);
                    var tra = modelKuma.transform;
                    tra.position = new Vector3(+2.5f, 0f, -1.5f);
                    tra.rotation = Quaternion.Euler(0, 200, 0);
                }

                if (loadReady) onFinishedLoading();
                loadReady = true;
            }, tmp, listChrs, 0);
        });

        List<BundleInfoModel.Param> iconBundles = new List<BundleInfoModel.Param>(3);
        string pathGold = AssetBundleManager.Icon.Gold(true);
        string pathDiamond = AssetBundleManager.Icon.Diamond(1, true);
        string pathSpirit = AssetBundleManager.Icon.Spirit(true);
        iconBundles.Add(abm.GetBundleInfo(pathGold));
        iconBundles.Add(abm.GetBundleInfo(pathDiamond));
        iconBundles.Add(abm.GetBundleInfo(pathSpirit));

        // Cleared so that a second Open does not make Dictionary.Add throw on existing keys.
        mDicIcon.Clear();
        abm.LoadCollectAppend(iconBundles, (ptrs) =>
        {
            // The first loaded asset of each bundle is used as the texture; LogboWeeks looks these
            // keys up by each day's reward Type.
            mDicIcon.Add(1, ptrs.results[pathGold].LoadAll()[0] as Texture2D);
            mDicIcon.Add(2, ptrs.results[pathDiamond].LoadAll()[0] as Texture2D);
            mDicIcon.Add(3, ptrs.results[pathSpirit].LoadAll()[0] as Texture2D);
        });
        List<BundleInfoModel.Param> panelBundles = new List<BundleInfoModel.Param>(1);
        BundleInfoModel.Param ppath = AssetBundleManager.LoginBonus.PanelTex(data.loginBonusDailyParam.Type);
        panelBundles.Add(ppath);
        abm.LoadCollectAppend(panelBundles, (ptrs) =>
        {
            mPanelTex = (Texture2D)ptrs.results[ppath.Path].LoadAll()[0];
        });
        SoundUtil.I.AddCollectSoundAppends(AssetBundleManager.LoginBonus.LoginJingle());
        abm.LoadCollectLoad((ptrs) =>
        {
            if (loadReady) onFinishedLoading();
            loadReady = true;
        });
    }

    private void Awake()
    {
    }

    private void Update()
    {
        switch (mStep0)
        {
            case Step.WAIT:
                break;
            case Step.SHOW:
                StepShow();
                break;
            case Step.RESULT:
                StepResult();
                break;
        }
    }

    private void StepShow()
    {
        switch (mStep1)
        {
            case 0:
                // Step 0 runs once: the sub-step moves on first, then the whole scene is built in
                // this frame.
                mStep1++;

                camScr.SetAnimCamera(0);
                camScr.IsCameraActive = true;

                SoundUtil.I.MuteBgmTime(2, 0.25f, 0.25f);
                SoundUtil.I.CallJingle("jingle_005");

                GameObject ballCourse = Instantiate(ballCourseGo);
                GameObject ball = Instantiate(ballGo);
                GameObject ballEff = Instantiate(ballEffGo);

                // The ball rides under its course object and starts at the course position; the
                // ball effect starts at the same point under ballStoreGo.
                ballCourse.SetChild(ball);
                Vector3 pos = ballCourse.transform.position;
                ball.transform.position = pos;
                this.ballStoreGo.SetChild(ballEff);
                ballEff.transform.position = pos;
                this.ballStoreGo.SetChild(ballCourse);

                mChrScr.SetAnim(ChrAnimNo.Qs02pl00);

                mTimer1 = 0f;

                GameObject kickEff = Instantiate(kickEffSrcGo);
                ballStoreGo.SetChild(kickEff);

                GameObject goalEff = Instantiate(goalEffSrcGo);
                ballStoreGo.SetChild(goalEff);

                var wGoal0 = ball.AddComponent<WaitAndRun>();
                // Sounds are timed from this frame: se_sys_018 after 2.8 s, then se_sys_003 and
                // se_sys_026 after 3.6 s.
                wGoal0.Play(3.6f, () =>
                {
                    SoundUtil.I.CallSound("se_sys_003");
                    SoundUtil.I.CallSound("se_sys_026");
                });

                var wGoal1 = ballEff.AddComponent<WaitAndRun>();
                wGoal1.Play(2.8f, () =>
                {
                    SoundUtil.I.CallSound("se_sys_018");
                });

                // タイトル、グラウンド等呼び出し
                GameObject title = Instantiate(titleSrcGo);
                bgStoreGo.SetChild(title);

                mLoginBonusStarsGo = title.transform.GetTargetTransformEq("pos_GroundStar").gameObject;

                mBgAnim = title.GetComponent<Animation>();

                GameObject pitch = Instantiate(pitchSrcGo);
                bgStoreGo.SetChild(pitch);
                mGoalAnim = pitch.GetComponent<Animation>();

                // Grouping ballStoreGo under one new object lets step 5 remove the ball, course
                // and both effects with a single Destroy.
                mRemoveTargetGo = new GameObject("RemoveTarget");
                this.bgStoreGo.SetChild(mRemoveTargetGo);
                mRemoveTargetGo.SetChild(ballStoreGo);

                // bg
                StringBuilder sb = new StringBuilder(9);
                sb.Append("p_00_back");//9文字
                for (int i = 1; i <= 8; i++)
                {
                    sb.Remove(2, 2);
                    sb.Insert(2, i.ToString("D2"));
                    Transform trans = pitch.transform.GetTargetTransformEq(sb.ToString());
                    if (null != trans)
                    {
                        trans.gameObject.ResetShader("Unlit/Texture");
                        Renderer rdr = trans.GetComponent<Renderer>();
                        // Renderer.material gives this renderer its own material instance, so
                        // setting the texture leaves the shared asset unchanged.
                        rdr.material.mainTexture = mPanelTex;
                    }
                }
                if (null != mChrScrKuma) mChrScrKuma.SetStep(LogboChr.Step.KUMA_ACTION);

                break;

            case 1:
                // Normal path: when the camera animation ends, the skip button is hidden and step
                // 2 waits one second.
                if (camScr.IsAnimCameraEnd())
                {
                    skipButtonGo.SetActive(false);
                    mTimer1 = 1f;
                    mStep1++;
                }

                // Checked after the camera test, so a skip in the same frame overrides it. Step
                // 1000 idles through the fade-out; behind it the animations jump ahead, the ball
                // group and stars are hidden, and the fade-in resumes at step 3.
                if (true == mIsSkip)
                {
                    mStep1 = 1000;
                    UIManager.I.UIFade.Out(() =>
                    {
                        mBgAnim["Take 001"].time = mBgAnim["Take 001"].length * 0.6f;
                        mGoalAnim["Take 001"].time = mGoalAnim["Take 001"].length;

                        camScr.SetAnimTime(1);

                        // Same condition as step 2, so both paths end on camera animation 1 only
                        // when neither the total bonus nor the event bonus was updated.
                        if (!mLoginBonusData.loginBonusUpdateTotal && !mLoginBonusData.loginBonusUpdateEvent)//カメラカット差分 
                        {
                            camScr.SetAnimCamera(1);
                        }
                        mRemoveTargetGo.SetActive(false);
                        mLoginBonusStarsGo.SetActive(false);

                        UIManager.I.UIFade.In(() =>
                        {
                            mStep1 = 3;
                            mTimer1 = 0f;
                        }, 0.12f, 0);
                    }, 0.12f, 0);
                }
                break;

            case 2:
                mTimer1 -= Time.deltaTime;
                if (mTimer1 < 0f)
                {
                    if (!mLoginBonusData.loginBonusUpdateTotal && !mLoginBonusData.loginBonusUpdateEvent)//カメラカット差分
                    {
                        camScr.SetAnimCamera(1);
                    }
                    mStep1++;
                }
                break;

            case 3:
                // Moves to the idle step 4 before opening the dialog; the dialog's callback jumps
                // to step 5.
                mStep1++;

                UI_LogboResultDialog logboScr = UIManager.I.CreateDialog<UI_LogboResultDialog>(ResourceInfo.UI.LoginBonusDialog.CreateLogboResultDialog());
                logboScr.Init(this, () =>
                {
                    mStep1 = 5;
                });
                break;

            case 4:
                break;

            case 5:
                Destroy(mRemoveTargetGo);

                SetStep(Step.RESULT, 0);
                break;
        }
    }

    private void StepResult()
    {
        switch (mStep1)
        {
            case 0:// 初回
                mCurrEventMsg = 0;
                mStep1 += 2;
                break;
            case 2:// 累計
                // With a total update, step 3 idles while the dialog shows, and its callback moves
                // to step 4 with a 0.2 s delay; otherwise step 4 is reached at once.
                if (mLoginBonusData.loginBonusUpdateTotal)
                {
                    mStep1++;

                    SoundUtil.I.CallSound("se_sys_009");
                    ShowTotalLogin(() =>
                    {
                        mStep1 = 4;
                        mTimer1 = 0.2f;
                    });
                }
                else
                {
                    mStep1 += 2;
                }
                break;
            case 3:
                break;
            case 4:// イベント
                // Each event message is shown in turn: step 5 idles while the dialog is open, and
                // its callback either returns to step 4 with a 0.2 s gap for the next index or
                // ends at step 6.
                if (mLoginBonusData.loginBonusUpdateEvent)
                {
                    mTimer1 -= Time.deltaTime;
                    if (mTimer1 < 0)
                    {
                        SoundUtil.I.CallSound("se_sys_009");
                        mStep1++;
                        ShowEventLogin(() =>
                        {
                            mCurrEventMsg++;
                            if (mCurrEventMsg < mLoginBonusData.loginBonusEventMessages.Count)
                            {
                                mTimer1 = 0.2f;
                                mStep1 = 4;
                            }
                            else
                            {
                                mStep1 = 6;
                            }
                        }, mCurrEventMsg);
                    }
                }
                else
                {
                    mStep1 += 2;
                }
                break;
            case 5:
                break;
            case 6:// 終了
                // Step 6 stays set, so this runs on every later frame, with onFinish passed by ref
                // to Action.CallOnce.
                Action.CallOnce(ref onFinish);
                break;
        }
    }

    private void ShowDailyLogin(System.Action onResult)
    {
        string message = mLoginBonusData.loginBonusDailyMessage + "\n";
        UIManager.I.UIDialog.Show(message, () =>
                {
                    onResult();
                }, null);
    }

    private void ShowTotalLogin(System.Action onResult)
    {
        string message = mLoginBonusData.loginBonusTotalMessage + "\n";
        // The dialog background is turned off before showing; a newline is appended to the total
        // message but not to event messages.
        UIManager.I.UIDialog.ShowBackground(false);
        UIManager.I.UIDialog.Show(message, () =>
        {
            onResult();
        }, null);
    }

    private void ShowEventLogin(System.Action onResult, int no)
    {
        string message = mLoginBonusData.loginBonusEventMessages[no];
        UIManager.I.UIDialog.ShowBackground(false);
        UIManager.I.UIDialog.Show(message, () =>
        {
            onResult();
        }, null);
    }

    public void OnSkipButton()
    {
        // Only raises the flag; SHOW step 1 acts on it whenever it next runs.
        mIsSkip = true;
        skipButtonGo.SetActive(false);
    }
}
