/*
 * Plays game audio through a pool of track objects, two positional BGM sources and one jingle
 * source, all routed into groups of a mixer loaded from Resources. Start must run before any play
 * call: it loads the mixer, its groups and snapshots, and the sound data list, and adds MAX_TRACK
 * pooled tracks. PlaySound looks up a SoundData by key, rejects the request when limits on busy
 * tracks, repeat timing or per-clip count are hit, then configures an idle track and plays it.
 * Jingles push the mixer toward a jingle snapshot for the clip's length, and pendingJingles and
 * mixerReset let ResetMixerSnapShot override that. BGM changes either restart both sides or
 * cross-fade into cloned sources, and flags let StopBGM interrupt a running cross-fade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;
using DG.Tweening;

public class OSPWrapper : Singleton<OSPWrapper>
{
    /// <summary>
    /// Used both as the number of tracks spawned in Start and as the cap on tracks playing at once
    /// in PlaySound_impl.
    /// </summary>
    private static readonly int MAX_TRACK = 16;

    //////////////AudioMixer////////////////
    private static readonly string MIXER_GROUP_MASTER = "Master";
    private static readonly string MIXER_GROUP_SE = "SEGroup";
    private static readonly string MIXER_GROUP_BGM = "BGMGroup";
    private static readonly string MIXER_GROUP_VOICE = "VoiceGroup";
    private static readonly string MIXER_GROUP_JINGLE = "JingleGroup";
    private static readonly string MIXER_GROUP_SYSTEM = "SystemGroup";
    /// <summary>
    /// Filled in Start for five types; PlaySound_impl indexes it by the sound's type, so a type not
    /// added there throws KeyNotFoundException.
    /// </summary>
    private Dictionary<SoundType, AudioMixerGroup> AudioMixerGroupSet = new Dictionary<SoundType, AudioMixerGroup>();
    
    /// <summary>
    /// Seconds within which a second start of the same clip is refused by inSuppressingTime.
    /// </summary>
    private static readonly float SUPPRESSING_TIME = 0.1f;

    private AudioMixer audioMixer;
    private static readonly string SNAPSHOT_MASTER = "Snapshot";
    private static readonly string SNAPSHOT_PLAYING_JINGLE = "Snapshot_PlayingJingle";
    private static readonly string SNAPSHOT_PAUSING = "Snapshot_Pausing";
    private static readonly float SNAPSHOT_TRANSITION_TIME = 0.5f;
    private Dictionary<string, AudioMixerSnapshot> AudioMixerSnapShotSet = new Dictionary<string, AudioMixerSnapshot>();
    
    [SerializeField]
    private GameObject AudioSourcePrefab;

    [SerializeField]
    private List<OSPSourceWrapper> AudioTracks = new List<OSPSourceWrapper>();
    [SerializeField]
    private List<SoundData> SoundDataList;

    private static readonly string DATASET_PATH = "SoundDataSet";

    /// <summary>
    /// The two BGM fields are replaced by fresh clones after every cross-fade, and the old objects
    /// are destroyed.
    /// </summary>
    [SerializeField]
    private AudioSource BGM_Left;
    [SerializeField]
    private AudioSource BGM_Right;
    [SerializeField]
    private AudioSource JNG_Port;

    void Start()
    {
        // The "as" cast yields null if the asset is missing or of another type, and the next line
        // would then throw.
        this.audioMixer = Resources.Load("Sounds/MainAudioMixer") as AudioMixer;

        var AudioMixerGroups = this.audioMixer.FindMatchingGroups("/" + MIXER_GROUP_MASTER);
        // First throws InvalidOperationException if no group with that name is found under the
        // Master path.
        this.AudioMixerGroupSet[SoundType.JINGLE] = AudioMixerGroups.First(c => c.name == MIXER_GROUP_JINGLE);
        this.AudioMixerGroupSet[SoundType.SE] = AudioMixerGroups.First(c => c.name == MIXER_GROUP_SE);
        this.AudioMixerGroupSet[SoundType.BGM] = AudioMixerGroups.First(c => c.name == MIXER_GROUP_BGM);
        this.AudioMixerGroupSet[SoundType.VOICE] = AudioMixerGroups.First(c => c.name == MIXER_GROUP_VOICE);
        this.AudioMixerGroupSet[SoundType.SYSTEM] = AudioMixerGroups.First(c => c.name == MIXER_GROUP_SYSTEM);

        this.AudioMixerSnapShotSet[SNAPSHOT_MASTER] = this.audioMixer.FindSnapshot(SNAPSHOT_MASTER);
        this.AudioMixerSnapShotSet[SNAPSHOT_PLAYING_JINGLE] = this.audioMixer.FindSnapshot(SNAPSHOT_PLAYING_JINGLE);
        this.AudioMixerSnapShotSet[SNAPSHOT_PAUSING] = this.audioMixer.FindSnapshot(SNAPSHOT_PAUSING);

        this.BGM_Left.outputAudioMixerGroup = this.AudioMixerGroupSet[SoundType.BGM];
        this.BGM_Right.outputAudioMixerGroup = this.AudioMixerGroupSet[SoundType.BGM];

        // Replaces any list set in the Inspector with the list held by the asset.
        SoundDataList = Resources.Load<SoundDataSet>(DATASET_PATH).SoundDatas;

        foreach (var soundData in SoundDataList)
        {
            if (soundData.Sound == null || soundData.SoundDataKey == null) continue;
        }

        for (int i = 0; i < MAX_TRACK; ++i)
        {
            // The prefab must carry an OSPSourceWrapper. Otherwise a null entry is added, and the
            // lambdas in PlaySound_impl would throw on it.
            var go = Instantiate(AudioSourcePrefab, this.transform.position, Quaternion.identity);
            go.transform.SetParent(this.transform, false);
            this.AudioTracks.Add(go.GetComponent<OSPSourceWrapper>());
        }
    }

    /// <summary>
    /// Remembers the state last applied, so the snapshot switches only when timeScale crosses zero
    /// and not on every frame.
    /// </summary>
    private bool isPause = false;

    /// <summary>
    /// Example: timeScale going from 1 to 0 calls PausingSound(true) once, and a later change from
    /// 0 to 0.5 restores the master snapshot once.
    /// </summary>
    void Update()
    {
        if (isPause)
        {
            if (Time.timeScale != 0) { PausingSound(false); isPause = false; }
        }
        else
        {
            if (Time.timeScale == 0) { PausingSound(true); isPause = true; }
        }
    }

    /// <summary>
    /// Sets the global listener volume, which silences every source regardless of mixer routing.
    /// </summary>
    public void Mute(bool flag)
    {
        if (flag)
            AudioListener.volume = 0f;
        else
            AudioListener.volume = 1f;
    }

    /// <summary>
    /// The string overloads use Enum.Parse, which is case-sensitive and throws for names that are
    /// not SoundKey members.
    /// </summary>
    public OSPSourceWrapper PlaySound(Transform target, string key, float delay = 0, bool loop = false)
    {
        SoundKey sk = (SoundKey)System.Enum.Parse(typeof(SoundKey), key);
        return this.PlaySound_impl(target, sk, delay, loop);
    }
    public OSPSourceWrapper PlaySound(Vector3 targetPosition, string key, float delay = 0, bool loop = false)
    {
        SoundKey sk = (SoundKey)System.Enum.Parse(typeof(SoundKey), key);
        return this.PlaySound_impl(targetPosition, sk, delay, loop);
    }
    public OSPSourceWrapper PlaySound(Transform target, SoundKey key, float delay = 0, bool loop = false)
    {
        return this.PlaySound_impl(target, key, delay, loop);
    }
    public OSPSourceWrapper PlaySound(Vector3 targetPosition, SoundKey key, float delay = 0, bool loop = false)
    {
        return this.PlaySound_impl(targetPosition, key, delay, loop);
    }

    /// <summary>
    /// Takes target as object so one path serves both a boxed Vector3 and a Transform. It returns
    /// null when the key is unknown, when MAX_TRACK tracks are busy, or when the clip is inside its
    /// repeat window.
    /// </summary>
    private OSPSourceWrapper PlaySound_impl(object target, SoundKey soundKey, float delay = 0, bool loop = false, bool force = false)
    {
        // Matches on the enum's name and takes the first entry with that key.
        var soundData = SoundDataList.Find(c => c.SoundDataKey == (soundKey.ToString()));
        if (soundData == null) { return null; }
        var count = this.AudioTracks.Count(c => c.isPlaying);
        if (count >= MAX_TRACK)
        {
            return null;
        }
        if (inSuppressingTime(soundData))
        {
            return null;
        }

        // Example: with SyncCount 4 and four tracks already playing this clip, the request is
        // dropped when LateAdvantage is false. Otherwise the matching track with the smallest time
        // is stopped to make room.
        var soundSyncCount = this.AudioTracks.Count(c => c.clip == soundData.Sound && c.isPlaying);
        if (soundSyncCount >= soundData.SyncCount)
        {
            if (!soundData.LateAdvantage) { return null; }
            var oldests = this.AudioTracks
                .Where(c => c.clip == soundData.Sound && c.isPlaying)
                .OrderBy(d => d.time).ToArray();
            if (oldests[0] != null)
            {
                oldests[0].Stop();
            }
        }

        bool isTrace = false;
        Vector3 position = Vector3.zero;
        UnityEngine.Transform targetT = null;
        // Any non-Vector3 target is treated as a Transform; "as" gives null for other types.
        if (target is Vector3)
        {
            position = (Vector3)target;
        }
        else
        {
            isTrace = true;
            targetT = target as UnityEngine.Transform;
        }


        // Takes the first idle track, which can be the one just stopped for the per-clip limit.
        var osps = this.AudioTracks.First(c => !c.isPlaying);
        // Example: Level 0.5 with the default RandomVolume (1,1) gives 1.5.
        osps.volume = soundData.Level + soundData.RandomVolume.GetRandom();
        var audioSource = osps.audioSource;


        audioSource.rolloffMode = soundData.RollOff;
        audioSource.dopplerLevel = soundData.DopplerLevel;
        audioSource.maxDistance = soundData.Distance;

        audioSource.clip = soundData.Sound;


        audioSource.loop = loop;
        // RandomPitch is an offset around 1: the default (0,0) gives pitch 1, and (-0.1,0.1) gives
        // 0.9 to 1.1.
        audioSource.pitch = soundData.RandomPitch.GetRandom() + 1f;
        if (soundData.Type == SoundType.JINGLE)
            StartCoroutine(_CheckPlayingJingle(osps.clip.length));

        // A traced sound starts at the target's current position, and the transform is stored on
        // the track.
        if (isTrace)
        {
            osps.transform.position = targetT.position;
            osps.TargetTransform = targetT;
        }
        else
        {
            osps.transform.position = position;
        }

        osps.isTrace = isTrace;
        var targetGroup = AudioMixerGroupSet[soundData.Type];
        audioSource.outputAudioMixerGroup = targetGroup;

        // The track starts after delay seconds.
        osps.PlayDelayed(delay);

        return osps;
    }


    /// <summary>
    /// Blends toward the jingle snapshot over SNAPSHOT_TRANSITION_TIME, waits for audioLength, then
    /// blends back. WaitForSeconds uses scaled time, so the wait stalls while timeScale is 0.
    /// </summary>
    private IEnumerator _CheckPlayingJingle(float audioLength)
    {
        // Counts running jingle coroutines, so ResetMixerSnapShot knows whether one will still try
        // to blend back.
        this.pendingJingles++;
        audioMixer.TransitionToSnapshots(new AudioMixerSnapshot[]
        {
			this.AudioMixerSnapShotSet[SNAPSHOT_MASTER],
			this.AudioMixerSnapShotSet[SNAPSHOT_PLAYING_JINGLE],
		}, new float[]
        {
			0f,
			1f,
		}, SNAPSHOT_TRANSITION_TIME);

        yield return new WaitForSeconds(audioLength);
        this.pendingJingles--;

        // The first coroutine to finish after a reset consumes the flag and skips its blend-back.
        // Example: with two jingles pending, a reset sets the flag, the first to finish clears it,
        // and the second blends back to master.
        if (this.mixerReset)
        {
            this.mixerReset = false;
            yield break;
        }

        this.audioMixer.TransitionToSnapshots(new AudioMixerSnapshot[]
        {
			this.AudioMixerSnapShotSet[SNAPSHOT_MASTER],
			this.AudioMixerSnapShotSet[SNAPSHOT_PLAYING_JINGLE],
		}, new float[]
        {
			1f,
			0f,
		}, SNAPSHOT_TRANSITION_TIME);
    }

    private bool mixerReset = false;
    private int pendingJingles = 0;
    /// <summary>
    /// Blends back to the master weights at once and, if jingles are still waiting, marks that the
    /// next finishing one should not blend again.
    /// </summary>
    public void ResetMixerSnapShot()
    {
        this.audioMixer.TransitionToSnapshots(new AudioMixerSnapshot[]
        {
			this.AudioMixerSnapShotSet[SNAPSHOT_MASTER],
			this.AudioMixerSnapShotSet[SNAPSHOT_PLAYING_JINGLE],
		}, new float[]
        {
			1f,
			0f,
		}, SNAPSHOT_TRANSITION_TIME);

        this.mixerReset = this.pendingJingles > 0;
    }

    /// <summary>
    /// Both switches are instant. Resuming selects the master snapshot outright, which also drops
    /// any jingle weighting.
    /// </summary>
    public void PausingSound(bool pause)
    {
        if (pause)
        {
            this.AudioMixerSnapShotSet[SNAPSHOT_PAUSING].TransitionTo(0.0f);
        }
        else
        {
            this.AudioMixerSnapShotSet[SNAPSHOT_MASTER].TransitionTo(0.0f);
        }
    }

    /// <summary>
    /// Fades the track's AudioSource volume to zero through DOTween over fade seconds, and stops
    /// the track only when the tween completes.
    /// </summary>
    public void StopSound(OSPSourceWrapper osps, float fade = 0.3f)
    {
        if (osps == null) return;

        osps.GetComponent<AudioSource>().DOFade(0, fade).OnComplete(() =>
        {
            osps.Stop();
        });

    }

    /// <summary>
    /// Restarts both sides from volume 0 and fades them to Level. An unknown key gives a null
    /// soundData and throws on the next line.
    /// </summary>
    public void PlayBGM(SoundKey soundKey,float fadeTime = 0.5f)
    {
        var soundData = this.SoundDataList.Find(c => c.SoundDataKey == soundKey.ToString());
        var volume = soundData.Level;

        this.BGM_Left.clip = soundData.Sound;
        this.BGM_Right.clip = soundData.Sound;

        this.BGM_Left.volume = 0.0f;
        this.BGM_Right.volume = 0.0f;

        this.BGM_Left.Play();
        this.BGM_Right.Play();

        this.BGM_Left.DOFade(volume, fadeTime);
        this.BGM_Right.DOFade(volume, fadeTime);
    }

    public void SetBGMPosition(Vector3 leftPosition, Vector3 rightPosition)
    {
        BGM_Left.transform.position = leftPosition;
        BGM_Right.transform.position = rightPosition;
    }

    /// <summary>
    /// Polled each frame by CrossFadeBGM_Impl to end its wait early.
    /// </summary>
    private bool isForceCrossFadeStop = false;

    public void StopCrossFadeBGM()
    {
        if (isCrossFading)
        {
            isForceCrossFadeStop = true;
        }
    }

    /// <summary>
    /// isCrossFading is set before the coroutine starts, so a StopBGM in the same frame sees the
    /// cross-fade.
    /// </summary>
    public void CrossFadeBGM(SoundKey soundKey,float fadeTime = 0.5f)
    {
        isCrossFading = true;
        StartCoroutine(CrossFadeBGM_Impl(soundKey, fadeTime));
    }

    private bool isCrossFading = false;
    private bool stopAfterCrossFade = false;
    private float stopAfterCrossFadeTime = 0.5f;

    /// <summary>
    /// Clones both current sources, so the clones keep their settings and mixer group, and plays
    /// the new clip on them from silence. Four fades then run in parallel, and each one increments
    /// counter when it completes.
    /// </summary>
    IEnumerator CrossFadeBGM_Impl(SoundKey soundKey,float fadeTime = 0.5f)
    {
        var targetVolume = this.SoundDataList.Find(c => c.SoundDataKey == soundKey.ToString()).Level;

        var New_BGM_LeftSource = UnityEngine.Object.Instantiate<AudioSource>(this.BGM_Left).GetComponent<AudioSource>();
        var New_BGM_RightSource = UnityEngine.Object.Instantiate<AudioSource>(this.BGM_Right).GetComponent<AudioSource>();

        New_BGM_LeftSource.clip = this.SoundDataList.Find(c => c.SoundDataKey == soundKey.ToString()).Sound;
        New_BGM_RightSource.clip = New_BGM_LeftSource.clip;

        New_BGM_LeftSource.volume = 0.0f;
        New_BGM_RightSource.volume = 0.0f;

        New_BGM_LeftSource.transform.SetParent(this.transform, false);
        New_BGM_RightSource.transform.SetParent(this.transform, false);

        New_BGM_LeftSource.Play();
        New_BGM_RightSource.Play();


        int counter = 0;

        New_BGM_LeftSource.DOFade(targetVolume, fadeTime).OnComplete(() =>
        {
            counter++;
        });

        New_BGM_RightSource.DOFade(targetVolume, fadeTime).OnComplete(() =>
        {
            counter++;
        });

        this.BGM_Left.DOFade(0.0f, fadeTime).OnComplete(() =>
        {
            counter++;
        });

        this.BGM_Right.DOFade(0.0f, fadeTime).OnComplete(() =>
        {
            counter++;
        });

        // Waits until all four fades report, or until a forced stop breaks out early. Fades still
        // in progress are left running.
        while (counter < 4)
        {
            if (this.isForceCrossFadeStop)
            {
                isForceCrossFadeStop = false;
                break;
            }
            yield return new WaitForEndOfFrame();
        }

        // The old sources are destroyed even when the wait ended early, and the fields then point
        // at the clones.
        Destroy(this.BGM_Left.gameObject);
        this.BGM_Left = New_BGM_LeftSource;
        Destroy(this.BGM_Right.gameObject);
        this.BGM_Right = New_BGM_RightSource;

        isCrossFading = false;
        // Applies a StopBGM that was requested during the cross-fade: the clones' tweens are
        // killed and they fade out with the stored time.
        if (stopAfterCrossFade)
        {
            stopAfterCrossFade = false;
            this.BGM_Left.DOKill();
            this.BGM_Right.DOKill();
            StopBGM(stopAfterCrossFadeTime);
        }
        yield break;
    }

    /// <summary>
    /// During a cross-fade this defers the stop to the coroutine and forces it to finish. The fades
    /// below still start on whatever sources the fields hold right now.
    /// </summary>
    public void StopBGM(float fadeTime = 0.5f)
    {
        if (isCrossFading)
        {
            stopAfterCrossFade = true;
            stopAfterCrossFadeTime = fadeTime;
        }
        StopCrossFadeBGM();

        // Pause is used rather than Stop once the volume reaches zero.
        this.BGM_Left.DOFade(0.0f, fadeTime).OnComplete(() =>
        {
            this.BGM_Left.Pause();
        });
        this.BGM_Right.DOFade(0.0f, fadeTime).OnComplete(() =>
        {
            this.BGM_Right.Pause();
        });
    }

    #region private

    /// <summary>
    /// A SoundData with no clip counts as suppressed, so it never plays.
    /// </summary>
    private bool inSuppressingTime(SoundData data)
    {
        // Realtime keeps the window working while timeScale is 0. Example: a same-clip track
        // started 0.05 s ago blocks the request, and one started 0.2 s ago does not.
        float now = Time.realtimeSinceStartup;

        if (data.Sound == null) { return true; }

        foreach (var src in AudioTracks)
        {
            // A track with the same clip that was started less than the window ago counts as a
            // repeat; the track's time is the real time of its play call.
            if (data.Sound == src.clip && (now - src.time) < SUPPRESSING_TIME)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Renames each pooled track after its clip, wrapping the name in "__" when the track is idle.
    /// </summary>
    private void debugInfo()
    {
        foreach (var a in AudioTracks)
        {
            if (a.clip != null)
            {
                if (a.isPlaying)
                {
                    a.name = a.clip.name;
                }
                else
                {
                    a.name = "__" + a.clip.name + "__";
                }
            }
            else
            {
                a.name = "__null__";
            }
        }
    }

    #endregion

    #region for MagicLeap

    public Vector3 GetJinglePosition()
    {
        Vector3 J_Offset = Vector3.zero;
        Vector3 size = Vector3.zero;

        return J_Offset + size * 50f;
    }
    #endregion

    /// <summary>
    /// Plays on the dedicated jingle source at Level, outside the pool's limits, and returns
    /// silently for unknown keys. It then starts the same snapshot coroutine as pooled jingles.
    /// </summary>
    public void PlayJingle(SoundKey soundKey)
    {
        
        var soundData = this.SoundDataList.Find(c => c.SoundDataKey == soundKey.ToString());
        if(soundData == null)
        {
            return;
        }

        var volume = soundData.Level;

        this.JNG_Port.clip = soundData.Sound;
        this.JNG_Port.volume = volume;

        this.JNG_Port.Play();
        this.StartCoroutine(_CheckPlayingJingle(JNG_Port.clip.length));
    }
}
