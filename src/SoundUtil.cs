/*
 * Wraps SoundManager in a scene singleton that routes the game's audio: it maps mute settings to
 * mixer parameters, builds sound names for system effects, jingles and BGM, and keeps the
 * SoundSource handles for BGM, the looping jingle and crowd ambience. Match audio runs in two
 * phases: AudienceInit and PlayByPlayVoiceInit first queue asset-bundle loads, and only the load
 * callback creates the child controller objects and sets the matching m_Is...Inited flag. Trigger
 * methods return early, or return NG_NOINIT, until that flag is set, and the Finish methods
 * destroy the controllers and clear it. BGM changes go through a coroutine that uses isFadeLoading
 * so that one load runs at a time.
 */
using indigo.SoundManager;
using Soccer.Common;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Events;

/**
 * Sound 用のユーティリティクラス
 * @file SoundUtil.cs
 */
public class SoundUtil : Singleton<SoundUtil>
{
    /// <summary>
    /// AudienceControlのprefab
    /// </summary>
    private AudienceControlScript AudienceCtrlScr_Home = null;
    /// <summary>
    /// Created at runtime by AudienceInit for the away side and left null when the away team id is
    /// below 1, so every use is null-checked.
    /// </summary>
    private AudienceControlScript AudienceCtrlScr_Away = null;
    /// <summary>
    /// Only SetupGameAudienceCtrlTest uses this prefab; it instantiates it without any of the chant
    /// loading that AudienceInit does.
    /// </summary>
    [SerializeField]
    private GameObject AudienceCtrlTestPrefab;
    /// <summary>
    /// AudienceControlが初期化済みかどうか
    /// </summary>
    public bool m_IsAudienceInited = false;
    /// <summary>
    /// PlayByPlayVoiceControlのprefab
    /// </summary>
    private PlayByPlayVoiceControlScript PlayByPlayVoiceCtrlScr = null;
    /// <summary>
    /// PlayByPlayVoiceControlが初期化済みかどうか
    /// </summary>
    public bool m_IsPlayByPlayVoiceInited = false;
    /// <summary>
    /// プレイバイプレイで使用するカードIDごとの名前辞書
    /// </summary>
    public Dictionary<int, string> PlayerNameFromCardID = null;

    /// <summary>
    /// CallSE の SE 番号 (se_sys_NNN)
    /// </summary>
    public enum SE
    {
        /// <summary>
        /// Each value is the three-digit suffix CallSE appends to "se_sys_", so TAP_BUTTON plays
        /// "se_sys_001".
        /// </summary>
        TAP_BUTTON = 1,             // タップ
        POWER_COUNT = 5,            // 数値カウントアップ
        RESULT_REWARD_GET = 6,      // 報酬獲得
        MISSION_CLEAR = 9,          // ミッションクリア
        UNLOCK = 21,                // 解放
        CARD_DRAG_START = 105,      // 選手ドラッグ開始
        CARD_DROP = 106,            // 選手ドロップ
        SYSTEM_TRUE = 107,          // 決定・完了
        /// <summary>
        /// An alias with the same value as SYSTEM_TRUE, so both play "se_sys_107"; changing one
        /// number leaves the other unchanged only if the alias is rewritten.
        /// </summary>
        AVERAGE_MARK_POP = SYSTEM_TRUE, // 評価マーク表示
        BATTLE_SIGN_APPEAR = 109,   // 対戦表示
    }

    /// <summary>
    /// システム設定状態の更新対象を示す
    /// </summary>
    public enum SettingMuteType
    {
        /// <summary>
        /// SetMute maps each member to one or more named mixer parameters; only the names used
        /// there are affected.
        /// </summary>
        BGM,
        SE,
        AUDIENCE,
        PLAYBYPLAY
    }

    /// <summary>
    /// BGMのSoundSource
    /// </summary>
    public SoundSource BgmSoundSource = null;
    /// <summary>
    /// JINGLEのループ再生音のSoundSource
    /// </summary>
    public SoundSource JingleLoopSoundSource = null;
    /// <summary>
    /// SE_ENVのSoundSource
    /// </summary>
    public SoundSource EnvSoundSource = null;

    /// <summary>
    /// Homeチーム・Awayチームのチャント用音声のassetbundle名群
    /// </summary>
    string[] homeAudienceChants = new string[5];
    /// <summary>
    /// Both arrays use fixed slots filled by LoadSoundChantAb: 0 chant, 1 cheer, 2 overcome, 3
    /// pileup, 4 chance. Slot 1 of the home array also feeds the crowd ambience source, and
    /// AudienceFinish passes both whole arrays to RemovePrefabs.
    /// </summary>
    string[] awayAudienceChants = new string[5];

    /// <summary>
    /// BGM呼び出し時の登録テーブル
    /// </summary>
    private string CallBgm_SoundName = string.Empty;
    /// <summary>
    /// フェードを実行中のフラグ
    /// </summary>
    private bool isFadeLoading = false;

    /// <summary>
    /// SEを最も鳴らしまくるであろう対戦中用のバッファ
    /// </summary>
    private StringBuilder mSeStrBuilder = new StringBuilder("se_sys_", 10);

    /// <summary>
    /// Only clears the controller references; creating them is left to the Init methods.
    /// </summary>
    protected override void Awake()
    {
		base.Awake();

        //※AwakeではDataManagerなどの参照が取れない場合があった

        AudienceCtrlScr_Home = null;
        AudienceCtrlScr_Away = null;
        PlayByPlayVoiceCtrlScr = null;
    }

    // Use this for initialization
    void Start ()
    {
        // Starts with no cached BGM handle, so the first CallBgm takes the branch with the short
        // 0.2 second wait.
        BgmSoundSource = null;

        // Applies the saved volume before the mute flags; each flag is then pushed through
        // SetMute, so the mixer matches the saved configuration from the first frame onward.
        SetMasterVolumeFix(DataManager.I.Config.VolumeSound);

        SetMute(SettingMuteType.BGM, DataManager.I.Config.IsMuteBGM);
        SetMute(SettingMuteType.SE, DataManager.I.Config.IsMuteSE);
        SetMute(SettingMuteType.PLAYBYPLAY, DataManager.I.Config.IsMuteVoice);
        SetMute(SettingMuteType.AUDIENCE, DataManager.I.Config.IsMuteCheer);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Scales the given volume by 1.2 before passing it on, so 0.5 becomes 0.6 and 1.0 becomes 1.2;
    /// SetMasterVolumeFix below passes its integer unchanged.
    /// </summary>
    public void SetMasterVolume(float vol)
    {
        SoundManager.I.SetMasterVolume(vol * 1.2f);
    }

    public void SetMasterVolumeFix(int vol)
    {
        SoundManager.I.SetMasterVolumeFix(vol);
    }

    /// <summary>
    /// Mute is applied per mixer parameter name, so a type can cover several groups at once; any
    /// value not listed falls through to default and changes nothing.
    /// </summary>
    public void SetMute(SettingMuteType type, bool isMute)
    {
        switch (type)
        {
            case SettingMuteType.BGM:
                SoundManager.I.SetMixerMute("BGM_VOLUME", isMute);
                break;
            case SettingMuteType.SE:
                // The SE setting also mutes the voice and jingle mixers, so jingles are silent
                // whenever effects are muted even though BGM is not.
                SoundManager.I.SetMixerMute("SE_SYS_VOLUME", isMute);
                SoundManager.I.SetMixerMute("SE_GAME_VOLUME", isMute);
                SoundManager.I.SetMixerMute("VOICE_VOLUME", isMute);
                SoundManager.I.SetMixerMute("JINGLE_VOLUME", isMute);
                break;
            case SettingMuteType.AUDIENCE:
                // The crowd setting covers the ambience group and both team groups, "AUDIENCE_A"
                // for home and "AUDIENCE_B" for away, matching the group names given to the
                // controllers in AudienceInit.
                SoundManager.I.SetMixerMute("AUDIENCE_ENV_VOLUME", isMute);
                SoundManager.I.SetMixerMute("AUDIENCE_A_VOLUME", isMute);
                SoundManager.I.SetMixerMute("AUDIENCE_B_VOLUME", isMute);
                break;
            case SettingMuteType.PLAYBYPLAY:
                SoundManager.I.SetMixerMute("PLAYBYPLAY_VOICE_VOLUME", isMute);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// AudienceControl用の初期化処理
    /// </summary>
    public void AudienceInit(int home_team_id, int away_team_id, List<Soccer.Common.SoundAudienceTriggerModel.Param> soundAudienceTriggerModels, Dictionary<int, Soccer.Common.SoundChantModel.Param> soundChantModels, Dictionary<int, Soccer.Common.SoundChantSettingModel.Param> soundChantSettings)
    {
        // Guards against a second setup, but the flag is only set inside the load callback, so a
        // call made before the first load finishes passes this check.
        if (m_IsAudienceInited == true)
        {
            return;
        }

        //ゲーム開始時に鳴っているかもしれない前BGMを止めておく
        StopBgm();

        // Everything in this lambda runs only after LoadSoundChantAb has loaded the chant bundles,
        // so the controllers are never set up with sounds that are not yet available.
        SetupAb_Chant(() =>
        {
            // A team id below 1 means no crowd for that side; the side's reference stays null and
            // the event and chant triggers for it do nothing.
            if(home_team_id >= 1)
            {
                GameObject goHome = new GameObject("AudienceControl_Home");
                // Controllers are siblings of this object under the same parent, at local origin
                // with identity rotation and unit scale.
                goHome.transform.SetParent( base.transform.parent );
                goHome.transform.localPosition = Vector3.zero;
                goHome.transform.rotation = Quaternion.identity;
                goHome.transform.localScale = Vector3.one;
                AudienceCtrlScr_Home = goHome.AddComponent<AudienceControlScript>();
                AudienceCtrlScr_Home.Setup(true, "AUDIENCE_A", homeAudienceChants, soundAudienceTriggerModels, soundChantModels);
            }
            else
            {
                AudienceCtrlScr_Home = null;
            }

            if (away_team_id >= 1)
            {
                GameObject goAway = new GameObject("AudienceControl_Away");
                goAway.transform.SetParent(base.transform.parent);
                goAway.transform.localPosition = Vector3.zero;
                goAway.transform.rotation = Quaternion.identity;
                goAway.transform.localScale = Vector3.one;
                AudienceCtrlScr_Away = goAway.AddComponent<AudienceControlScript>();
                AudienceCtrlScr_Away.Setup(false, "AUDIENCE_B", awayAudienceChants, soundAudienceTriggerModels, soundChantModels);
            }
            else
            {
                AudienceCtrlScr_Away = null;
            }

            // The ambience loop uses slot 1 of the home array (the cheer entry from the home
            // team's setting) on the "AUDIENCE_ENV" group, so it depends on the home team id being
            // at least 1 for that slot to be filled.
            EnvSoundSource = SoundManager.I.CallSound(homeAudienceChants[1], "AUDIENCE_ENV", 0.0f);
            m_IsAudienceInited = true;
        }, home_team_id, away_team_id, soundChantSettings);
    }

    /// <summary>
    /// Does nothing unless setup has completed. Otherwise it finishes and destroys each controller,
    /// destroys the ambience source and releases the prefabs named in both chant arrays, after
    /// which AudienceInit may run again.
    /// </summary>
    public void AudienceFinish()
    {
        if (m_IsAudienceInited == true)
        {
            if (AudienceCtrlScr_Home != null)
            {
                AudienceCtrlScr_Home.Finish();
                GameObject.Destroy(AudienceCtrlScr_Home.gameObject);
                AudienceCtrlScr_Home = null;
            }
            if (AudienceCtrlScr_Away != null)
            {
                AudienceCtrlScr_Away.Finish();
                GameObject.Destroy(AudienceCtrlScr_Away.gameObject);
                AudienceCtrlScr_Away = null;
            }
            if (EnvSoundSource != null)
            {
                EnvSoundSource.SetDestroy();
            }

            SoundManager.I.RemovePrefabs(homeAudienceChants, true);
            SoundManager.I.RemovePrefabs(awayAudienceChants, true);

            m_IsAudienceInited = false;
        }
    }

    /// <summary>
    /// Mutes or unmutes the controllers' own sources, leaving the mixer parameters set by SetMute
    /// untouched; sides with no controller are skipped.
    /// </summary>
    public void AudienceCheerAudioSourceMute(bool mute)
    {
        if (AudienceCtrlScr_Home != null)
        {
            AudienceCtrlScr_Home.SetSourceMute(mute);
        }
        if (AudienceCtrlScr_Away != null)
        {
            AudienceCtrlScr_Away.SetSourceMute(mute);
        }
    }

    public void AudienceCheerMute(bool mute)
    {
        AudienceCheerAudioSourceMute(mute);
    }

    //試合中のAudienceSoundCtrlのセットアップ処理
    public void SetupGameAudienceCtrl(int home_team_id, int away_team_id, List<Soccer.Common.SoundAudienceTriggerModel.Param> soundAudienceTriggerModels, Dictionary<int, Soccer.Common.SoundChantModel.Param> soundChantModels, Dictionary<int, Soccer.Common.SoundChantSettingModel.Param> soundChantSettings)
    {
		AudienceInit(home_team_id, away_team_id, soundAudienceTriggerModels, soundChantModels, soundChantSettings);
    }

    /// <summary>
    /// Thin wrapper kept for the in-match call site; it only forwards to AudienceFinish.
    /// </summary>
    public void FinishGameAudienceCtrl()
    {
        AudienceFinish();
    }

    /// <summary>
    /// Stops BGM and instantiates the serialized test prefab; it does not set m_IsAudienceInited,
    /// so the trigger methods still return early afterwards.
    /// </summary>
    public void SetupGameAudienceCtrlTest()
    {
        StopBgm();
        Instantiate(AudienceCtrlTestPrefab);
    }

    //オーディエンスの再生チャント変更イベントのトリガー
    public void SetChantTrg_AudienceCtrl(bool isHome, AudienceControlScript.CHANTTRGEVENT trg)
    {
        // Chant change requests made before loading finishes are dropped, not queued.
        if (m_IsAudienceInited == false)
        {
            return;
        }

        if (isHome == true)
        {
            if (AudienceCtrlScr_Home != null)
            {
                AudienceCtrlScr_Home.SetChantChangeTrgEvent(trg);
            }
        }
        else
        {
            if (AudienceCtrlScr_Away != null)
            {
                AudienceCtrlScr_Away.SetChantChangeTrgEvent(trg);
            }
        }
    }

    //オーディエンスのイベントトリガー
    public void SetEventTrg_AudienceCtrl(bool isHome, AudienceControlScript.TRGEVENT trg, GameObject playerGo = null)
    {
        // Same early return as the chant trigger; playerGo is passed through unchanged and may be
        // null.
        if (m_IsAudienceInited == false)
        {
            return;
        }

        if(isHome == true)
        {
            if(AudienceCtrlScr_Home != null)
            {
                AudienceCtrlScr_Home.SetTrgEvent(trg, playerGo);
            }
        }
        else
        {
            if (AudienceCtrlScr_Away != null)
            {
                AudienceCtrlScr_Away.SetTrgEvent(trg, playerGo);
            }
        }
    }

    //オーディエンスのミュートの状態設定
    public void SetMute_AudienceCtrl(bool isMute, float fadeTime = 1.0f)
    {
        // Switches between two mixer snapshots by name over fadeTime seconds, so "mute" here is
        // whatever the "Snapshot_HalfTime" snapshot defines rather than the per-group mute flags.
        if (isMute == true)
        {
            SoundManager.I.SetSnapshot("Snapshot_HalfTime", fadeTime);
        }
        else
        {
            SoundManager.I.SetSnapshot("Snapshot_0", fadeTime);
        }

    }

    /// <summary>
    /// PlayByPlayVoiceControl用の初期化処理
    /// </summary>
    /// <param name="initClass">初期化用のクラス</param>
    public void PlayByPlayVoiceInit(PlayByPlayVoiceInitData initClass, List<Soccer.Common.SoundPlaybyplayNameModel.Param> soundPlaybyplayNames, List<Soccer.Common.SoundPlaybyplayTriggerModel.Param> soundPlaybyplayTriggers)
    {
        // As with the crowd, the flag becomes true only in the load callback, so overlapping calls
        // before that point both proceed.
        if (m_IsPlayByPlayVoiceInited == true)
        {
            return;
        }

        // Splits the player list into two parallel arrays indexed the same way, so card_ids[i] and
        // uniform_numbers[i] always describe the same player.
        int[] card_ids = new int[initClass.Players.Count];
        int[] uniform_numbers = new int[initClass.Players.Count];
        for (int i = 0; i < initClass.Players.Count; ++i)
        {
            card_ids[i] = initClass.Players[i].CardId;
            uniform_numbers[i] = initClass.Players[i].UniformNo;
        }
        // The controller is created only after every voice bundle queued by
        // SetupAb_PlayByPlayVoice has reported back.
        SetupAb_PlayByPlayVoice(card_ids, uniform_numbers, soundPlaybyplayNames, () =>
        {
            GameObject go = new GameObject("PlayByPlayVoiceControl");
            go.transform.SetParent(base.transform.parent);
            go.transform.localPosition = Vector3.zero;
            go.transform.rotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            PlayByPlayVoiceCtrlScr = go.AddComponent<PlayByPlayVoiceControlScript>();
            PlayByPlayVoiceCtrlScr.Setup("PLAYBYPLAY_VOICE", soundPlaybyplayNames, soundPlaybyplayTriggers);

            m_IsPlayByPlayVoiceInited = true;
        });
    }

    /// <summary>
    /// Finishes and destroys the controller and clears the flag. PlayerNameFromCardID is left as it
    /// is and is rebuilt on the next setup.
    /// </summary>
    public void PlayByPlayVoiceFinish()
    {
        if (m_IsPlayByPlayVoiceInited == false)
        {
            return;
        }

        if (PlayByPlayVoiceCtrlScr != null)
        {
            PlayByPlayVoiceCtrlScr.Finish();
            GameObject.Destroy(PlayByPlayVoiceCtrlScr.gameObject);
            PlayByPlayVoiceCtrlScr = null;
        }

        m_IsPlayByPlayVoiceInited = false;
    }

    //試合中のPlayByPlayVoiceControlのセットアップ処理
    public void SetupGamePlayByPlayVoiceCtrl(PlayByPlayVoiceInitData initClass, List<Soccer.Common.SoundPlaybyplayNameModel.Param> soundPlaybyplayNames, List<Soccer.Common.SoundPlaybyplayTriggerModel.Param> soundPlaybyplayTriggers)
    {
        PlayByPlayVoiceInit(initClass, soundPlaybyplayNames, soundPlaybyplayTriggers);
    }

    public void FinishGamePlayByPlayVoiceCtrl()
    {
        PlayByPlayVoiceFinish();
    }

    //プレイバイプレイのイベントトリガー
    public PlayByPlayVoiceControlScript.TrgEventRes SetEventTrg_PlayByPlayVoiceCtrl(string trgEventName, int beforeCardID = 0, int afterCardID = 0, UnityAction onPlayEndCallback = null)
    {
        // Callers get NG_NOINIT instead of an exception while loading is still in progress.
        if (m_IsPlayByPlayVoiceInited == false)
        {
            return PlayByPlayVoiceControlScript.TrgEventRes.NG_NOINIT;
        }

        string beforeCardName = string.Empty;
        string afterCardName = string.Empty;
        // A card id of 0 means no player for that slot. An id that is not in the dictionary also
        // gives an empty name, so the request still goes out with an empty string.
        if (beforeCardID != 0)
        {
            if (PlayerNameFromCardID.ContainsKey(beforeCardID) == true)
            {
                beforeCardName = PlayerNameFromCardID[beforeCardID];
            }
        }
        if (afterCardID != 0)
        {
            if (PlayerNameFromCardID.ContainsKey(afterCardID) == true)
            {
                afterCardName = PlayerNameFromCardID[afterCardID];
            }
        }

        // The controller decides whether the event plays and reports that through the returned
        // value; onPlayEndCallback is handed over untouched.
        return PlayByPlayVoiceCtrlScr.RequestTrgEvent(trgEventName, beforeCardName, afterCardName, onPlayEndCallback);
    }

    /// <summary>
    /// シーン内の全サウンドの再生を停止
    /// </summary>
    public void StopAllSound(string soundGroupName = "" )
    {
        List<SoundSource> lstTarget;

        // An empty group name (the default) targets every source SoundManager lists; any other
        // value targets only that group.
        if (soundGroupName == string.Empty)
        {
            lstTarget = SoundManager.I.GetSoundSourceList();
        }
        else {
            lstTarget = SoundManager.I.GetSoundSourcesFromGroupName(soundGroupName);
        }


        foreach (SoundSource src in lstTarget)
        {
            // Cached handles that match a source being destroyed are cleared first, so later calls
            // such as StopBgm or CallBgm do not act on a destroyed source.
            if (src == BgmSoundSource)
            {
                BgmSoundSource = null;
            }
            if (src == JingleLoopSoundSource)
            {
                JingleLoopSoundSource = null;
            }
            if (src == EnvSoundSource)
            {
                EnvSoundSource = null;
            }
            src.SetDestroy();
        }
    }


    //============================

    /// <summary>
    /// SEの再生
    /// </summary>
    public SoundSource CallSound(string soundName)
    {
        // Plays the name as given on the default mixer group with 0.0 passed as the last argument,
        // unlike CallBgm and CallJingle, which wrap the name.
        SoundSource rv = SoundManager.I.CallSound(soundName, "__sndmgr_mixer_group_default__", 0.0f);

        return rv;
    }
    public SoundSource CallSE(SE se)
    {
        return CallSE((int)se);
    }
    public SoundSource CallSE(int seId)
    {
        // Cutting the buffer back to 7 characters keeps only the "se_sys_" prefix, so one builder
        // is reused for every call without allocating a new prefix.
        mSeStrBuilder.Length = 7;
        // The "000" format pads to at least three digits: 5 gives "se_sys_005", 107 gives
        // "se_sys_107", and 1234 gives "se_sys_1234".
        mSeStrBuilder.Append(seId.ToString("000"));
        string soundName = mSeStrBuilder.ToString();

        SoundSource rv = SoundManager.I.CallSound(soundName, "__sndmgr_mixer_group_default__", 0.0f);

        return rv;
    }

    public bool IsSoundEnable(SoundSource soundSource)
    {
        bool rv = SoundManager.I.IsSoundEnable(soundSource);

        return rv;
    }
    //============================

    /// <summary>
    /// BGMの再生
    /// </summary>
    /// <param name="soundName">再生する音源名</param>
    public void CallBgm(string soundName)
    {
        // Public BGM names are short forms: "bgm_104" becomes "snd_bgm_104_prefab", which is the
        // form stored by GetCalledName and checked in the coroutine's switch.
        soundName = "snd_" + soundName + "_prefab";

        if (BgmSoundSource != null)
        {
            // A request for the BGM already playing returns at once, so calling this every time a
            // screen opens does not restart the track.
            if (BgmSoundSource.GetCalledName() == soundName)
            {
                return; //呼び出し済みなのでスルー
            }
            //フェードアウトをさせつつ、ロードが終わったらフェードイン
            StartCoroutine(CallBgm_FaceOutWaitProc(soundName, 1.0f));
        }
        else
        {
            // With no current BGM the coroutine waits at most 0.2 seconds for another load to
            // finish, against 1.0 second when a track is already playing.
            StartCoroutine(CallBgm_FaceOutWaitProc(soundName, 0.2f));
        }
    }

    /// <summary>
    /// フェードアウト用コルーチン
    /// </summary>
    /// <param name="soundName">再生する音源名</param>
    /// <param name="waitTime">待ち時間</param>
    IEnumerator CallBgm_FaceOutWaitProc(string soundName, float waitTime)
    {
        // The wait ends when the other load clears the flag or when waitTime has passed, whichever
        // comes first; after a timeout this call takes the flag even if the earlier load is still
        // running.
        float goalTime = (Time.time + waitTime);
        while (isFadeLoading == true && goalTime > Time.time)
        {
            yield return null;
        }
        // The flag is taken here and cleared inside finishedLoading, or at once when the sound is
        // not downloaded. Callers arriving in the meantime wait until it clears or waitTime ends.
        isFadeLoading = true;

        //呼出中管理テーブルに登録
        CallBgm_SoundName = soundName;

        // Shared by both load paths. It starts the loaded track through CallBGM, stores the new
        // handle and releases the flag, so no second BGM starts until this runs.
        UnityAction<string> finishedLoading = (string loadedSoundName) =>
        {
            BgmSoundSource =
                SoundManager.I.CallBGM(
                    loadedSoundName,
                    "__sndmgr_mixer_group_default__", 0.0f
                );
            isFadeLoading = false;
        };

        // If the sound is not yet downloaded, nothing plays and the current BGM keeps playing; the
        // flag is released at once so later requests are not held up.
        if (SoundManager.I.CheckSoundSourceDownloaded(soundName) == true)
        {
            if (BgmSoundSource != null)
            {
                // The old track is stopped and destroyed, and one frame passes before the new one
                // is loaded.
                BgmSoundSource.Stop();
                BgmSoundSource.SetDestroy();
                yield return null;
            }

            switch (soundName)
            {
                case "snd_bgm_104_prefab": //ファミリー鯖
                case "snd_bgm_001_02_prefab": //プログラマー鯖
                case "snd_bgm_005_prefab": //ディレクター鯖

                    // These three names are loaded from Resources under "BGM/" and registered with
                    // SoundManager under the name recorded in CallBgm_SoundName, so
                    // finishedLoading runs in this same frame.
                    GameObject[] loadedSound = new GameObject[1];
                    loadedSound[0] = Resources.Load("BGM/" + soundName) as GameObject;
                    string[] name = new string[] { CallBgm_SoundName };
                    SoundManager.I.AppendPrefabs(name, loadedSound);
                    finishedLoading(name[0]);

                    break;

                default: //それ以外はAssetBundleからDLする
                    //再生準備が整った時の呼び出し元でSEに項目を登録
                    SoundManager.I.LoadAndPlayBGM(soundName, (preparedSound) =>
                    {
                        finishedLoading(preparedSound.name);
                    });
                    break;
            }
        }
        else
        {
            isFadeLoading = false;
        }
    }

    /// <summary>
    /// BGMの再生 ※シーン内でのみ呼び出す用
    /// </summary>
    /// <param name="soundName">再生する音源名</param>
    public void CallBgmInside(string soundName)
    {
        // Unlike CallBgm, the name is used exactly as given, with no prefix or suffix added, and
        // playback starts at once through CallSound without the coroutine or the load flag.
        if (BgmSoundSource != null)
        {
            if (BgmSoundSource.GetCalledName() == soundName)
            {
                return; //呼び出し済みなのでスルー
            }
            BgmSoundSource.SetDestroy();
        }
        BgmSoundSource = SoundManager.I.CallSound(soundName, "__sndmgr_mixer_group_default__", 0.0f);
    }

    /// <summary>
    /// BGM停止
    /// </summary>
    public void StopBgm()
    {
        // Destroys the current BGM and clears the handle, so the next CallBgm takes the 0.2 second
        // path and never matches the old name.
        if (BgmSoundSource != null)
        {
            BgmSoundSource.SetDestroy();
            BgmSoundSource = null;
        }
    }

    /// <summary>
    /// BGMの一定時間ミュート処理
    /// </summary>
    public void MuteBgmTime(float waitTime, float outTime = 0.25f, float inTime = 0.25f, float muteRatio = 0.0f)
    {
        // The arguments are passed on in the order out, wait, in, ratio; a muteRatio of 0.0 means
        // fully silent for waitTime seconds between the fades.
        if (BgmSoundSource != null)
        {
            BgmSoundSource.SetMuteConstantTime(outTime, waitTime, inTime, muteRatio);
        }
    }

    /// <summary>
    /// BGMの一定時間ミュート処理の停止誘導
    /// </summary>
    public void StopMuteBgmTime()
    {
        if (BgmSoundSource != null)
        {
            BgmSoundSource.StopMuteConstantTime();
        }
    }

    /// <summary>
    /// BGMのボリューム値変更
    /// </summary>
    /// <param name="val"></param>
    public void ChangeBgmVolume(float val)
    {
        if (BgmSoundSource != null)
        {
            BgmSoundSource.SetVolume(val);
        }
    }

    //============================

    /// <summary>
    /// ジングル音の再生
    /// </summary>
    public void CallJingle(string soundName, System.Action<SoundSource> onComplete = null)
    {
        // Same wrapping as CallBgm: "jingle_006" becomes "snd_jingle_006_prefab".
        soundName = "snd_" + soundName + "_prefab";

        if( onComplete != null )
        {
            // The callback runs synchronously with the SoundSource returned by CallSound, before
            // this method returns.
            onComplete(SoundManager.I.CallSound(soundName, "__sndmgr_mixer_group_default__", 0.0f));
        }
        else
        {
            SoundManager.I.CallSound(soundName, "__sndmgr_mixer_group_default__", 0.0f);
        }
    }

    /// <summary>
    /// ループするジングル音の再生
    /// </summary>
    public void CallLoopJingle(string soundName, System.Action<SoundSource> onComplete = null)
    {
        // Only one looping jingle is tracked; any previous one is destroyed before the new one
        // starts.
        if (JingleLoopSoundSource != null)
        {
            JingleLoopSoundSource.SetDestroy();
        }
        JingleLoopSoundSource = null;

        // The callback runs inside CallJingle, so JingleLoopSoundSource is already set when this
        // method returns.
        CallJingle(soundName, (sound_src) => {
            JingleLoopSoundSource = sound_src;
            if( onComplete != null )
            {
                onComplete(sound_src);
            }
        });
    }

    /// <summary>
    /// ループするジングル音のフェードアウト停止
    /// </summary>
    public void FadeoutLoopJingle()
    {
        if (JingleLoopSoundSource != null)
        {
            // Fades out over one second; the handle is cleared at once, so a new loop can start
            // while the old one is still fading.
            JingleLoopSoundSource.SetFadeOutDestroy(1.0f);
            JingleLoopSoundSource = null;
        }
    }

    //============================

    public void CallSysSE_Tap()
    {
        SoundManager.I.CallSound("se_sys_001", "__sndmgr_mixer_group_default__", 0.0f);
    }

    public void CallSysSE_Close()
    {
        SoundManager.I.CallSound("se_sys_104", "__sndmgr_mixer_group_default__", 0.0f);
    }
    
    /// <summary>
    /// TapDecide and TapCoach below both play "se_sys_003".
    /// </summary>
    public void CallSysSE_TapDecide()
    {
        SoundManager.I.CallSound("se_sys_003", "__sndmgr_mixer_group_default__", 0.0f);
    }
    public void CallSysSE_ChangeDeck()
    {
        SoundManager.I.CallSound("se_sys_103", "__sndmgr_mixer_group_default__", 0.0f);
    }
    public void CallSysSE_TapCoach()
    {
        SoundManager.I.CallSound("se_sys_003", "__sndmgr_mixer_group_default__", 0.0f);
    }
    public void CallSysSE_ActionSkill()
    {
        SoundManager.I.CallSound("se_sys_004", "__sndmgr_mixer_group_default__", 0.0f);
    }
    public void CallSysSE_Result_CountUp()
    {
        SoundManager.I.CallSound("se_sys_005", "__sndmgr_mixer_group_default__", 0.0f);
    }
    public void CallSysSE_Result_ItemGet()
    {
        SoundManager.I.CallSound("se_sys_006", "__sndmgr_mixer_group_default__", 0.0f);
    }
    public void CallSysSE_Result_ClearSubMission()
    {
        SoundManager.I.CallSound("se_sys_009", "__sndmgr_mixer_group_default__", 0.0f);
    }

    public void CallSysSE_TouchLine()
    {
        SoundManager.I.CallSound("se_sys_010", "__sndmgr_mixer_group_default__", 0.0f);
    }
    
    public void CallSysSE_KickOff()
    {
        SoundManager.I.CallSound("se_sys_011", "__sndmgr_mixer_group_default__", 0.0f);
    }

    public void CallSysSE_FinishFirstHalf()
    {
        SoundManager.I.CallSound("se_sys_012", "__sndmgr_mixer_group_default__", 0.0f);
    }

    public void CallSysSE_EndGame()
    {
        SoundManager.I.CallSound("se_sys_013", "__sndmgr_mixer_group_default__", 0.0f);
    }

    public void CallSysSE_Foul()
    {
        SoundManager.I.CallSound("se_sys_014", "__sndmgr_mixer_group_default__", 0.0f);
    }

    public void CallSysSE_Foul_Offside()
    {
        SoundManager.I.CallSound("se_sys_015", "__sndmgr_mixer_group_default__", 0.0f);
    }

    public void CallSysSE_Foul_Card()
    {
        SoundManager.I.CallSound("se_sys_016", "__sndmgr_mixer_group_default__", 0.0f);
    }

    public void CallSysSE_KickBall_Weak()
    {
        SoundManager.I.CallSound("se_sys_017", "__sndmgr_mixer_group_default__", 0.0f);
    }

    public void CallSysSE_KickBall_Strong()
    {
        SoundManager.I.CallSound("se_sys_018", "__sndmgr_mixer_group_default__", 0.0f);
    }

    public void CallSysSE_Hit_GoalBar()
    {
        SoundManager.I.CallSound("se_sys_019", "__sndmgr_mixer_group_default__", 0.0f);
    }

    public void CallSysSE_Punching()
    {
        SoundManager.I.CallSound("se_sys_020", "__sndmgr_mixer_group_default__", 0.0f);
    }

    public void CallSysSE_Trap()
    {
    }

    public void CallSysSE_Town_TapBuilding()
    {
        SoundManager.I.CallSound("se_sys_021", "__sndmgr_mixer_group_default__", 0.0f);
    }

    public void CallSysSE_Town_Moving()
    {
        SoundManager.I.CallSound("se_sys_022", "__sndmgr_mixer_group_default__", 0.0f);
    }

    public void CallSysSE_Town_Installation()
    {
        SoundManager.I.CallSound("se_sys_023", "__sndmgr_mixer_group_default__", 0.0f);
    }

    public void CallSysSE_Town_GetGold()
    {
        SoundManager.I.CallSound("se_sys_024", "__sndmgr_mixer_group_default__", 0.0f);
    }

    public void CallSysSE_Town_TapBalloon()
    {
        SoundManager.I.CallSound("se_sys_025", "__sndmgr_mixer_group_default__", 0.0f);
    }

    public void CallSysSE_PanelBreak()
    {
        SoundManager.I.CallSound("se_sys_026", "__sndmgr_mixer_group_default__", 0.0f);
    }

    /// <summary>
    /// 自主練成功時
    /// </summary>
    public void CallSysSE_TrainingSuccess()
    {
        SoundManager.I.CallSound("se_sys_028", "__sndmgr_mixer_group_default__", 0.0f);
    }

    /// <summary>
    /// 自主練スタート時
    /// </summary>
    public void CallSysSE_TrainingStart()
    {
        SoundManager.I.CallSound("se_sys_029", "__sndmgr_mixer_group_default__", 0.0f);
    }

    /// <summary>
    /// 自主練の残時間表示がカウントされる時
    /// </summary>
    public void CallSysSE_TrainingDispTime()
    {
        SoundManager.I.CallSound("se_sys_030", "__sndmgr_mixer_group_default__", 0.0f);
    }

    /// <summary>
    /// 選手研修の６色ゲージを変動時
    /// </summary>
    public void CallSysSE_PlayerTrainingChangeGauge()
    {
        SoundManager.I.CallSound("se_sys_107", "__sndmgr_mixer_group_default__", 0.0f);
    }

    /// <summary>
    /// 選手研修のレベルアップ時
    /// </summary>
    public void CallSysSE_PlayerTrainingLevelUp()
    {
        SoundManager.I.CallSound("se_sys_108", "__sndmgr_mixer_group_default__", 0.0f);
    }

    /// <summary>
    /// 選手研修の限界突破完了時
    /// </summary>
    public void CallSysSE_PlayerTrainingLimitBreak()
    {
        // Holds BGM silent for 3.5 seconds with 0.25 second fades on each side so that the jingle
        // plays over a silent BGM.
        MuteBgmTime(3.5f, 0.25f, 0.25f);
        CallJingle("jingle_006");
    }

    /// <summary>
    /// プランニングシュートの勝利時のリザルト
    /// </summary>
    public void CallSysSE_PlayerWinResult() {
        CallJingle("jingle_101");
    }

    /// <summary>
    /// プランニングシュートの敗北時のリザルト
    /// </summary>
    public void CallSysSE_PlayerLoseResult() {
        CallJingle("jingle_008");
    }

    /// <summary>
    /// プランニングシュートの同点時のリザルト
    /// </summary>
    public void CallSysSE_PlayerDrawResult() {
        CallJingle("jingle_011");
    }

    /// <summary>
    /// 自主練失敗時
    /// </summary>
    public void CallSysSE_TrainingMiss()
    {
        // The only wrapper here that uses CallSound directly with a sound outside the "se_sys_"
        // series.
        CallSound("se_adc_210");
    }

    /// <summary>
    /// Public entry point for preparing the system sound bundles; it only forwards to
    /// SetupAb_System.
    /// </summary>
    public void SetupAssetBundle(UnityAction onLoadComplete)
    {
        SetupAb_System(onLoadComplete);
    }

    /// <summary>
    /// システム分類音SEの再生準備系処理
    /// </summary>
    public void SetupAb_System(UnityAction onLoadComplete)
    {
        // Bundles are loaded once; after SoundManager reports its initial prefabs as loaded, later
        // calls invoke onLoadComplete at once in the same frame.
        if (SoundManager.I.InitialPrefabsLoaded == false)
        {
            LoadSoundSysAb(onLoadComplete);
        }
        else
        {
            onLoadComplete();
        }
    }
    public bool CheckSoundSourcePlaying(string calledName)
    {
        return SoundManager.I.CheckSoundSourcePlaying(calledName);
    }
    private void LoadSoundSysAb(UnityAction onLoadComplete)
    {
        //ローダーの初期化処理
        AssetBundleManager.I.LoadCollectInit();

        List<Soccer.Common.BundleInfoModel.Param> infoModels = new List<Soccer.Common.BundleInfoModel.Param>();
        Soccer.Common.BundleInfoModel.Param info;

        // Bundles with no info entry are left out instead of being added as null, so the load goes
        // ahead with whichever of the three exist.
        info = AssetBundleManager.I.GetBundleInfo("Sound_System/sound_system");
        if (info != null) { infoModels.Add(info); }

        info = AssetBundleManager.I.GetBundleInfo("Sound_Audience/sound_audience");
        if (info != null) { infoModels.Add(info); }

        info = AssetBundleManager.I.GetBundleInfo("Sound_Voice/sound_voice");
        if (info != null) { infoModels.Add(info); }

        //ローダーのセットアップ処理
        AssetBundleManager.I.LoadCollectAppend(
            infoModels,
            (loadedPointers) => {
                List<GameObject> loadedSound = new List<GameObject>();
                // Each loaded bundle has all its assets extracted and cast to GameObject, then the
                // bundle is unloaded; a non-GameObject asset would make the cast throw.
                foreach( KeyValuePair<string, Soccer.Common.BundlePointer> loadedPair in loadedPointers.results )
                {
                    Object[] soundPtrs = loadedPair.Value.LoadAll();
                    for( int i = 0; i < soundPtrs.Length; ++i )
                    {
                        loadedSound.Add((GameObject)soundPtrs[i]);
                    }
                    AssetBundleManager.I.Unload(loadedPair.Value);
                }
                // Registered as permanent, which keeps these sounds apart from the chant prefabs
                // that AudienceFinish removes per match.
                SoundManager.I.AppendPermanentPrefabs(loadedSound);

                for (int i = 0; i < infoModels.Count; ++i)
                {
                    // Marks each bundle as downloaded so that availability checks such as
                    // CheckSoundSourceDownloaded can treat its sounds as present.
                    SoundManager.I.AddDownloadedSound(infoModels[i]);
                }
            }
        );

        //ロード実行
        AssetBundleManager.I.LoadCollectLoad(
            (ptrs) =>
            {
                // Runs when LoadCollectLoad finishes; a null callback is allowed here, unlike in
                // SetupAb_System's already-loaded branch.
                if (onLoadComplete != null)
                {
                    onLoadComplete();
                }
            }
        );
    }

    /// <summary>
    /// 実験用追加ロード ※リソースはクライアント固有のものを想定
    /// </summary>
    public void AddCollectSoundAppends( string[] assetList, System.Action onComplete = null )
    {
        //追加ロードの要素に要素を紐付け
        List<Soccer.Common.BundleInfoModel.Param> soundListLoadTarget = new List<Soccer.Common.BundleInfoModel.Param>();
        // Every path gets an info lookup, and the result is added without a null check.
        for (int i = 0; i < assetList.Length; ++i)
        {
            soundListLoadTarget.Add(AssetBundleManager.I.GetBundleInfo(assetList[i]));
        }

        //AudioClip添付のPrefabの追加ロードイベントを登録
        AssetBundleManager.I.LoadCollectAppendSound(
            soundListLoadTarget,
            (soundPointer) => {
                // onComplete is called once per entry in the list, so passing three paths gives
                // the caller three calls when loading finishes.
                for (int i = 0; i < soundListLoadTarget.Count; ++i)
                {
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                }
            }
        );
    }

    /// <summary>
    /// 実験用追加ロード ※リソースはクライアント固有のものを想定
    /// </summary>
    public void AddCollectSoundAppends(string assetList, System.Action onComplete = null)
    {
        //追加ロードの要素に要素を紐付け
        List<Soccer.Common.BundleInfoModel.Param> soundListLoadTarget = new List<Soccer.Common.BundleInfoModel.Param>();
            // Single-path form of the method above; the list has one entry, so onComplete is
            // called once.
            soundListLoadTarget.Add(AssetBundleManager.I.GetBundleInfo(assetList));

        //AudioClip添付のPrefabの追加ロードイベントを登録
        AssetBundleManager.I.LoadCollectAppendSound(
            soundListLoadTarget,
            (soundPointer) => {
                for (int i = 0; i < soundListLoadTarget.Count; ++i)
                {
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                }
            }
        );
    }


    //オーディエンスのチャント音声のセットアップ処理
    private void SetupAb_Chant(UnityAction onLoadComplete, int home_team_id, int away_team_id, Dictionary<int, Soccer.Common.SoundChantSettingModel.Param> soundChantSettings)
    {
        // Kept as a separate step in front of LoadSoundChantAb; it adds nothing to the load.
        LoadSoundChantAb(onLoadComplete, home_team_id, away_team_id, soundChantSettings);
    }

    //オーディエンスのチャント音声の読み込み処理
    private void LoadSoundChantAb(UnityAction onLoadComplete, int home_team_id, int away_team_id, Dictionary<int, Soccer.Common.SoundChantSettingModel.Param> soundChantSettings)
    {
        // The dictionary indexer throws KeyNotFoundException if a team id of 1 or more has no
        // setting entry.
        if(home_team_id >= 1)
        {
            homeAudienceChants[0] = soundChantSettings[home_team_id].HomeChant;
            homeAudienceChants[1] = soundChantSettings[home_team_id].HomeCheer;
            homeAudienceChants[2] = soundChantSettings[home_team_id].HomeOvercome;
            homeAudienceChants[3] = soundChantSettings[home_team_id].HomePileup;
            homeAudienceChants[4] = soundChantSettings[home_team_id].HomeChance;
        }

        if (away_team_id >= 1)
        {
            // The away array is filled from the same Home... fields of the away team's own setting
            // entry.
            awayAudienceChants[0] = soundChantSettings[away_team_id].HomeChant;
            awayAudienceChants[1] = soundChantSettings[away_team_id].HomeCheer;
            awayAudienceChants[2] = soundChantSettings[away_team_id].HomeOvercome;
            awayAudienceChants[3] = soundChantSettings[away_team_id].HomePileup;
            awayAudienceChants[4] = soundChantSettings[away_team_id].HomeChance;
        }

        List<Soccer.Common.BundleInfoModel.Param> infoModels = new List<Soccer.Common.BundleInfoModel.Param>();

        for (int i = 0; i < homeAudienceChants.Length; ++i)
        {
            // Empty or null slots are skipped, so a setting may leave some chant kinds blank and
            // only the named bundles are requested under "Sound_Audience/".
            if (!string.IsNullOrEmpty(homeAudienceChants[i]))
            {
                infoModels.Add(AssetBundleManager.I.GetBundleInfo("Sound_Audience/" + homeAudienceChants[i]));
            }
        }
        for (int i = 0; i < awayAudienceChants.Length; ++i)
        {
            if (!string.IsNullOrEmpty(awayAudienceChants[i]))
            {
                infoModels.Add(AssetBundleManager.I.GetBundleInfo("Sound_Audience/" + awayAudienceChants[i]));
            }
        }

        AssetBundleManager.I.LoadCollectAppendSound(
            infoModels,
            (ptrs) =>
            {
                // onLoadComplete is invoked without a null check, so callers must always pass one.
                onLoadComplete();
            }
        );
    }

    /// <summary>
    /// プレイバイプレイ音声のセットアップ処理
    /// @param   card_ids       カードIDリスト
    /// </summary>
    private void SetupAb_PlayByPlayVoice(int[] card_ids, int[] uniform_numbers, List<Soccer.Common.SoundPlaybyplayNameModel.Param> soundPlaybyplayNames, UnityAction onLoadComplete)
    {
        string mainAssetbundlePath = "Sound_PlayByPlayVoice/sound_playbyplayvoice";

        List<Soccer.Common.BundleInfoModel.Param> infoModels = new List<Soccer.Common.BundleInfoModel.Param>();
        // The shared voice bundle is always requested, so the counter starts at 1 before any
        // per-player bundle is added.
        infoModels.Add(AssetBundleManager.I.GetBundleInfo(AssetBundleManager.VERSION_INFO_JSON.VERSION, mainAssetbundlePath));

        // Counts loads still pending: incremented before each append and decremented in each
        // callback, so onLoadComplete runs when it returns to 0. With the main bundle and two
        // matched players it goes 1, 2, 3 and then down to 0.
        int appendCallNum = 0;

        appendCallNum++;
        AssetBundleManager.I.LoadCollectAppendSound(
            infoModels,
            (ptrs) => {
                appendCallNum--;
                if(appendCallNum <= 0)
                {
                    onLoadComplete.Invoke();
                }
            }
        );

        // Rebuilt on every setup, so names from an earlier match never carry over.
        PlayerNameFromCardID = new Dictionary<int, string>();

        for (int i = 0; i < card_ids.Length; ++i)
        {
            List<Soccer.Common.BundleInfoModel.Param> infoModelSND = new List<Soccer.Common.BundleInfoModel.Param>();

            string playerName = "";
            int card = 0;

            //名前検索
            int target_name_tbl_idx = GetPlayerNameTblIdxNo(soundPlaybyplayNames, card_ids[i], uniform_numbers[i]);
            // A player with no matching name entry gets no voice bundle and no name entry, and
            // triggers naming that card pass an empty name.
            if( target_name_tbl_idx != -1 )
            {
                playerName = soundPlaybyplayNames[target_name_tbl_idx].PlayerName;
                card = card_ids[i];

                string target_ab_path = soundPlaybyplayNames[target_name_tbl_idx].AssetbundlePath;

                infoModelSND.Add(AssetBundleManager.I.GetBundleInfo(AssetBundleManager.VERSION_INFO_JSON.VERSION, target_ab_path));

                // Duplicate card ids keep the first name found, but each matched player still
                // queues its own bundle load.
                if (PlayerNameFromCardID.ContainsKey(card) == false)
                {
                    PlayerNameFromCardID.Add(card, playerName);
                }


                appendCallNum++;
                AssetBundleManager.I.LoadCollectAppendSound(
                    infoModelSND,
                    (ptrs) => {
                        appendCallNum--;
                        if(appendCallNum <= 0)
                        {
                            onLoadComplete.Invoke();
                        }
                    }
                );
            }
        }
    }

    /// <summary>
    /// 指定選手の名前読み込みテーブル番号を名前リストから取得
    /// </summary>
    /// <param name="cardId"></param>
    /// <param name="uniformNo"></param>
    /// <returns></returns>
    int GetPlayerNameTblIdxNo(List<Soccer.Common.SoundPlaybyplayNameModel.Param> soundPlaybyplayNames, int cardId, int uniformNo)
    {
        // Exact card id matches come first. Only if none exists is a generic entry tried, whose
        // CardId is the negated uniform number, so uniform 10 matches an entry with CardId -10.
        // The first match in list order wins, and -1 means not found.
        for (int i = 0; i < soundPlaybyplayNames.Count; ++i)
        {
            if( soundPlaybyplayNames[i].CardId == cardId )
            {
                return i;
            }
        }
        for (int i = 0; i < soundPlaybyplayNames.Count; ++i)
        {
            if (soundPlaybyplayNames[i].CardId == (-1 * uniformNo))
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// プレイバイプレイのPlayByPlayVoiceInit関数の引数のための構造体
    /// </summary>
    public class PlayByPlayVoiceInitDataPlayerName
    {
        /// <summary>
        /// A card id of 0 matches no name entry only when the list has no entry with CardId 0; the
        /// default uniform number of 1 falls back to an entry with CardId -1.
        /// </summary>
        public int CardId;
        public int UniformNo;
        public PlayByPlayVoiceInitDataPlayerName()
        {
            CardId = 0;
            UniformNo = 1;
        }
        public PlayByPlayVoiceInitDataPlayerName(int cardId, int uniformId)
        {
            CardId = cardId;
            UniformNo = uniformId;
        }
    };
    public class PlayByPlayVoiceInitData
    {
        /// <summary>
        /// Filled through AppendPlayer; PlayByPlayVoiceInit reads the list in order, and an empty
        /// list loads only the shared voice bundle.
        /// </summary>
        public List<PlayByPlayVoiceInitDataPlayerName> Players;
        public PlayByPlayVoiceInitData()
        {
            Players = new List<PlayByPlayVoiceInitDataPlayerName>();
        }
        public void AppendPlayer(int cardId, int uniformId)
        {
            // Each call adds a new entry even when the same card id was already added; duplicate
            // ids then keep the first name found in SetupAb_PlayByPlayVoice.
            PlayByPlayVoiceInitDataPlayerName initData = new PlayByPlayVoiceInitDataPlayerName(cardId, uniformId);
            Players.Add(initData);
        }
    }

}
