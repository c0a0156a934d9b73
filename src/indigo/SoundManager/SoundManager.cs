/*
 * Keeps one scene-wide registry of sound prefabs, mixer groups, mixer snapshots and per-group
 * voice limits, and spawns playing instances from it. Prefabs enter the registry through the
 * Append methods, through the Resources fallback inside CallSound, or through a bundle download
 * started by LoadAndPlaySound and LoadAndPlayBGM. CallSound instantiates a registered prefab,
 * attaches or configures a SoundSource, checks its voice limit, routes its AudioSource to a mixer
 * group and starts playback as a coroutine on this manager. Live instances sit in one tracked list
 * that the query methods read and that DestroySound, Clean and ClearCache shrink. Master volume
 * and mute go through exposed mixer parameters, and snapshot changes go through
 * TransitionToSnapshots.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Audio;
using Soccer.Common;

namespace indigo.SoundManager
{
    /// <summary>
    /// サウンドマネージャ: シーンに一つだけ
    /// </summary>
    public class SoundManager : Singleton<SoundManager>
    {
        [SerializeField]
        GameObject[] SoundSource_Inside_Prefabs;
        /// <summary>
        /// Default group limits, registered by Init through Setup. SE and AUDIENCE carry -1, which
        /// is the same value GetSoundGroupMaxVoice returns for an unregistered group name.
        /// </summary>
        private SoundGroupData[] SoundGrpDatas = new SoundGroupData[]
        {
            new SoundGroupData("BGM", 2),
            new SoundGroupData("SE", -1),
            new SoundGroupData("VOICE", 1),
            new SoundGroupData("JINGLE", 2),
            new SoundGroupData("AUDIENCE", -1),
            new SoundGroupData("PLAYBYPLAY_VOICE", 2)
        };

        /// <summary>
        /// Paired by index with the serialized MixerGroups array in Init. Only the shorter of the
        /// two lengths is registered, so a name without a matching inspector entry is silently not
        /// registered.
        /// </summary>
        private string[] MixerGroupNames = new string[]
        {
            "MASTER",
            "AUDIENCE_ENV",
            "AUDIENCE_A",
            "AUDIENCE_B",
            "BGM",
            "JINGLE",
            "SE_GAME",
            "SE_SYS",
            "VOICE",
            "PLAYBYPLAY_VOICE",
        };

        [SerializeField]
        AudioMixerGroup[] MixerGroups;

        /// <summary>
        /// Paired by index with MixerSnapshots in Init in the same way, with only the shorter
        /// length registered.
        /// </summary>
        private string[] MixerSnapshotNames = new string[]
        {
            "Snapshot_0",
            "Snapshot_HalfTime"
        };

        [SerializeField]
        AudioMixerSnapshot[] MixerSnapshots;

        

        /// <summary>
        /// Init passes this field back into Setup, so it has to be assigned before Init runs.
        /// SetMixerGroupVolume and the snapshot methods dereference it directly.
        /// </summary>
        public AudioMixer Mixer;        

        /// <summary>
        /// Group name to voice limit; whichever Setup call registers a name first wins.
        /// </summary>
        public Dictionary<string, SoundGroupData> SoundGroupsDic = new Dictionary<string, SoundGroupData>();

        /// <summary>
        /// Central name-to-prefab registry that CallSound reads. The key is the name given when the
        /// prefab was appended and can differ from the prefab object's own name. CallSound uses the
        /// object's name for the SoundSourceDataDic lookup.
        /// </summary>
        public Dictionary<string, GameObject> SoundPrefabsDic = new Dictionary<string, GameObject>();

        public Dictionary<string, AudioMixerGroup> MixerGroupDic = new Dictionary<string, AudioMixerGroup>();

        public Dictionary<string, AudioMixerSnapshot> MixerSnapshotDic = new Dictionary<string, AudioMixerSnapshot>();

        /// <summary>
        /// Keyed by prefab name and rebuilt wholesale by SetSoundSourceData.
        /// </summary>
        public Dictionary<string, SoundSourceData> SoundSourceDataDic = new Dictionary<string, SoundSourceData>();

        /// <summary>
        /// Instances started by CallSound that have not been removed yet. The field has the same
        /// name as its element type, so SoundSource.Add, Contains and Clear inside this class refer
        /// to this list.
        /// </summary>
        private List<SoundSource> SoundSource;
        
        /// <summary>
        /// Baseline contents for downloadedAssets; ClearCache copies them back.
        /// </summary>
        private readonly string[] originalAssets = new string[]
        {
            "snd_bgm_104_prefab",
            "snd_bgm_001_02_prefab",
            "snd_bgm_005_prefab",
            "se_sys_001",
            "se_sys_104"
        };

        /// <summary>
        /// Names reported by CheckSoundSourceDownloaded. It starts with the same entries as
        /// originalAssets and grows through AddDownloadedSound.
        /// </summary>
        private List<string> downloadedAssets = new List<string>(3)
        {
            "snd_bgm_104_prefab",
            "snd_bgm_001_02_prefab",
            "snd_bgm_005_prefab",
            "se_sys_001",
            "se_sys_104"
        };

        /// <summary>
        /// Filled only by AppendPermanentPrefabs. Clean restores SoundPrefabsDic from it, and
        /// InitialPrefabsLoaded reports whether it holds anything.
        /// </summary>
        private Dictionary<string, GameObject> permanentAssets = new Dictionary<string, GameObject>();

        //コンポーネント生成時の処理は反応が良くないため
        //備忘録として残す
        public SoundManager()
        {
            // Creating the list here means it exists before Init or any other call touches it.
            SoundSource = new List<SoundSource>();
        }

        /// <summary>
        /// SoundManagerのインスタンスを生成
        /// THE WORLDでのみ呼び出して生成する
        /// </summary>
        /// <param name="parent"></param>
        public static void CreateInstance(Transform parent = null)
        {
            // シーンに既にあればそれを使う
            if (I != null)
            {
                // An existing instance is reused, so calling this again creates no second manager.
                return;
            }
            GameObject go = new GameObject("SoundManager");
            if (parent != null)
            {
                // With worldPositionStays false, the new object keeps its identity local transform
                // under the parent.
                go.transform.SetParent(parent, false);
            }
            go.AddComponent<SoundManager>();
        }

        public bool InitialPrefabsLoaded
        {
            // True once AppendPermanentPrefabs has stored at least one prefab; ClearCache resets
            // it to false.
            get { return permanentAssets.Count > 0; }
        }

        /// <summary>
        /// SoundSource方式から去ってくるときに呼び出す
        /// Dictionaryリソース解放完了待機
        /// </summary>
        public void Clean()
        {
            // Only forgets the tracked instances. Their GameObjects are not touched by this
            // method.
            SoundSource.Clear();
            // Copies the permanent set into a new dictionary. Later appends then change only the
            // working registry and leave permanentAssets as it is.
            SoundPrefabsDic = new Dictionary<string, GameObject>(permanentAssets);
        }

        /// <summary>
        /// プレハブを全て破棄する
        /// </summary>
        public void ClearCache()
        {
            // Playback is stopped first so that no instance is still sounding when the prefab
            // entries are dropped below.
            Singleton<SoundUtil>.I.StopBgm();
            Singleton<SoundUtil>.I.StopAllSound(string.Empty);
            // Each registered prefab has its AudioSource stopped and triggers an unused-asset
            // unload. The dictionary is passed by ref, to match the helper's signature.
            ForEachHelper.IterateDictionary(ref SoundPrefabsDic, (entry) => ClearPrefabCache(entry.Key));
            SoundPrefabsDic.Clear();
            permanentAssets.Clear();
            SoundSource.Clear();
            // Builds a new list from the baseline array, so names added later by
            // AddDownloadedSound are forgotten.
            downloadedAssets = new List<string>(originalAssets);
        }

        public void AddDownloadedSound(BundleInfoModel.Param soundName)
        {
            // Takes the text after the last '/' of p. For "Sound_Bgm/snd_bgm_104_prefab", index is
            // 9 and the stored name is "snd_bgm_104_prefab".
            int index = soundName.p.LastIndexOf("/");
            // Skips values with no '/' at all or with nothing after the final '/'.
            if (index > -1 && soundName.p.Length > (index + 1))
            {
                string assetName = soundName.p.Substring(index + 1);
                // Duplicate names are ignored, so the list holds each name once.
                if (!downloadedAssets.Contains(assetName))
                {
                    downloadedAssets.Add(assetName);
                }
            }
        }

        public class SoundGroupData
        {
            public string Name;
            public int VoiceMax;

            public SoundGroupData()
            {
                Name = string.Empty;
                VoiceMax = 1;
            }

            public SoundGroupData(string name, int voiceMax)
            {
                Name = name;
                VoiceMax = voiceMax;
            }
        }

        public class SoundSourceData
        {
            public string MixerName;
            public string SoundGroupName;
            public int Priority;            

            public SoundSourceData(string mixerName, string soundGroupName, int prio)
            {
                MixerName = mixerName;
                SoundGroupName = soundGroupName;
                Priority = prio;                
            }
        }

        public void SetSoundSourceData(List<SoundSourceSettingModel.Param> soundSourceSettings) {            
            // Cleared first so that every call replaces the whole table; a duplicate PrefabName
            // inside one settings list makes Dictionary.Add throw.
            SoundSourceDataDic.Clear ();

            foreach (SoundSourceSettingModel.Param p in soundSourceSettings) {
                SoundSourceData sndSrc = new SoundSourceData (p.MixerName, p.SoundGroupName, p.Priority);

                SoundSourceDataDic.Add(p.PrefabName, sndSrc);
            }
        }

        /// <summary>
        /// The three Setup overloads all replace Mixer and add only group names that are not yet
        /// known, so the first registration of a name wins.
        /// </summary>
        public void Setup(AudioMixer mixer, Dictionary<string, SoundGroupData> dic)
        {
            Mixer = mixer;

            ForEachHelper.IterateDictionary(ref dic, (kvp) =>
                {
                    if (!SoundGroupsDic.ContainsKey(kvp.Key))
                    {
                        SoundGroupsDic.Add(kvp.Key, kvp.Value);
                    }
                });
        }

        public void Setup(AudioMixer mixer, SoundGroupData[] soundGroupDatas)
        {
            Mixer = mixer;

            foreach (SoundGroupData data in soundGroupDatas)
            {
                if (!SoundGroupsDic.ContainsKey(data.Name))
                {
                    SoundGroupsDic.Add(data.Name, data);
                }
            }
        }

        public void Setup(AudioMixer mixer, string[] soundGroupNames, int[] soundGroupMaxVoices)
        {
            Mixer = mixer;

            // Uses the shorter array. For example, three names with two limits register only the
            // first two names.
            int len = (soundGroupNames.Length < soundGroupMaxVoices.Length ?
                soundGroupNames.Length : soundGroupMaxVoices.Length);

            for (int i = 0; i < len; i++)
            {
                if (!SoundGroupsDic.ContainsKey(soundGroupNames[i]))
                {
                    SoundGroupData grpData = new SoundGroupData();
                    grpData.Name = soundGroupNames[i];
                    grpData.VoiceMax = soundGroupMaxVoices[i];
                    SoundGroupsDic.Add(soundGroupNames[i], grpData);
                }
            }
        }

        /// <summary>
        /// Each call replaces the permanent set. A prefab whose name is already in SoundPrefabsDic
        /// is skipped and is therefore not marked permanent either.
        /// </summary>
        public void AppendPermanentPrefabs(List<GameObject> objectList)
        {
            permanentAssets.Clear();

            for (int i = 0; i < objectList.Count; i++)
            {
                if(!SoundPrefabsDic.ContainsKey(objectList[i].name))
                {
                    SoundPrefabsDic.Add(objectList[i].name, objectList[i]);
                    permanentAssets.Add(objectList[i].name, objectList[i]);
                }
            }
        }

        /// <summary>
        /// An existing key is never overwritten; remove it first to replace the prefab.
        /// </summary>
        public void AppendPrefab(string soundSourceName, GameObject soundSourcePrefab)
        {
            if (!SoundPrefabsDic.ContainsKey(soundSourceName))
            {
                SoundPrefabsDic.Add(soundSourceName, soundSourcePrefab);
            }
        }

        /// <summary>
        /// Names and prefabs are matched by index up to the shorter length, and keys already
        /// present are kept.
        /// </summary>
        public void AppendPrefabs(string[] soundSourceNames, GameObject[] soundSourcePrefabs)
        {
            int len = (soundSourceNames.Length < soundSourcePrefabs.Length ?
                soundSourceNames.Length : soundSourcePrefabs.Length);

            for (int i = 0; i < len; i++)
            {
                if (!SoundPrefabsDic.ContainsKey(soundSourceNames[i]))
                {
                    SoundPrefabsDic.Add(soundSourceNames[i], soundSourcePrefabs[i]);
                }
            }
        }

        /// <summary>
        /// Only drops registry entries, then asks Unity to unload assets that nothing references
        /// any more. Instances already spawned keep playing.
        /// </summary>
        public void RemovePrefabs(string[] soundSourceNames, bool hardClean = true)
        {
            for (int i = 0; i < soundSourceNames.Length; i++)
            {
                if (SoundPrefabsDic.ContainsKey(soundSourceNames[i]))
                {
                    SoundPrefabsDic.Remove(soundSourceNames[i]);
                }
            }
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Unlike RemovePrefabs, this does not call Resources.UnloadUnusedAssets.
        /// </summary>
        public void RemovePrefab(string soundSourceName, bool hardClean = true)
        {
            if (SoundPrefabsDic.ContainsKey(soundSourceName))
            {
                SoundPrefabsDic.Remove(soundSourceName);
            }
        }

        /// <summary>
        /// Stops the AudioSource on the registered prefab object itself, not on the spawned
        /// instances.
        /// </summary>
        private void ClearPrefabCache(string soundSourceNames)
        {
            if (SoundPrefabsDic.ContainsKey(soundSourceNames))
            {
                SoundPrefabsDic[soundSourceNames].GetComponent<AudioSource>().Stop();
            }

            //GCにお任せ
            Resources.UnloadUnusedAssets();
        }

        // 既に再生した事があるか確認
        public bool CheckSoundSourceManaged(string soundSourceName)
        {
            // True when the name is registered as a prefab, whether or not it has ever been
            // played.
            return SoundPrefabsDic.ContainsKey(soundSourceName);
        }

        // 再生中かどうか確認
        public bool CheckSoundSourcePlaying(string calledName) {
            // Linear scan of the tracked list, comparing the name that CallSound stored through
            // SetCalledName.
            for (int i = 0; i < SoundSource.Count; i++) {
                if (SoundSource [i].GetCalledName () == calledName) {
                    return true;
                }
            }

            return false;
        }

        // ダウンロード済みかどうか確認
        public bool CheckSoundSourceDownloaded(string soundSourceName)
        {
            // Checks only the name list kept by AddDownloadedSound and ClearCache, not the prefab
            // registry.
            if(downloadedAssets.Contains(soundSourceName))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Nothing is played here; the callback receives the prefab or null and decides what to do.
        /// It runs synchronously when the prefab is already registered, and otherwise once the
        /// bundle coroutine finishes.
        /// </summary>
        public void LoadAndPlaySound (string soundSourceName, System.Action<GameObject> loadedSound) 
        {
            if (SoundPrefabsDic.ContainsKey(soundSourceName)) {
                loadedSound(SoundPrefabsDic[soundSourceName]);
            } else {
                BundleInfoModel.Param bp = Singleton<AssetBundleManager>.I.GetBundleInfo(soundSourceName);
                // Marks the bundle request as sound and to be cached before it is handed to
                // PrepareSoundBundle.
                bp.isSound = true;
                bp.shouldCache = true;
                StartCoroutine(
                    Singleton<AssetBundleManager>.I.PrepareSoundBundle(bp, () =>
                    {
                        // After the download, the prefab is used only if something has registered
                        // it under soundSourceName by then; otherwise the callback gets null.
                        if(SoundPrefabsDic.ContainsKey(soundSourceName))
                        {
                            loadedSound(SoundPrefabsDic[soundSourceName]);
                        } else
                        {
                            loadedSound(null);
                        }
                    }
                ));
            }
        }

        public void LoadAndPlayBGM(string soundSourceName, System.Action<GameObject> loadedSound)
        {
            if (SoundPrefabsDic.ContainsKey(soundSourceName))
            {
                loadedSound(SoundPrefabsDic[soundSourceName]);
            }
            else
            {
                // The bundle lookup uses a "Sound_Bgm/" prefix while the registry key stays the
                // bare name. For example, "snd_bgm_005_prefab" is fetched as
                // "Sound_Bgm/snd_bgm_005_prefab" and then looked up as "snd_bgm_005_prefab".
                BundleInfoModel.Param bp = Singleton<AssetBundleManager>.I.GetBundleInfo("Sound_Bgm/" + soundSourceName);
                bp.isSound = true;
                bp.shouldCache = true;
                StartCoroutine(
                    Singleton<AssetBundleManager>.I.PrepareSoundBundle(bp, () =>
                    {
                        if (SoundPrefabsDic.ContainsKey(soundSourceName))
                        {
                            loadedSound(SoundPrefabsDic[soundSourceName]);
                        }
                        else
                        {
                            loadedSound(null);
                        }
                    }
                ));
            }
        }

        /// <summary>
        /// Adds mixer groups by name; keys already present keep their first group.
        /// </summary>
        public void AppendMixerGroups(Dictionary<string, AudioMixerGroup> dic)
        {
            ForEachHelper.IterateDictionary(ref dic, (kvp) =>
                {
                    if (!MixerGroupDic.ContainsKey(kvp.Key))
                    {
                        MixerGroupDic.Add(kvp.Key, kvp.Value);
                    }
                });
        }

        public void AppendMixerGroups(string[] mixerGroupNames, AudioMixerGroup[] mixerGroups)
        {
            int len = (mixerGroupNames.Length < mixerGroups.Length ?
               mixerGroupNames.Length : mixerGroups.Length);

            for (int i = 0; i < len; i++)
            {
                if (!MixerGroupDic.ContainsKey(mixerGroupNames[i]))
                {
                    MixerGroupDic.Add(mixerGroupNames[i], mixerGroups[i]);
                }
            }
        }

        /// <summary>
        /// This overload takes snapshots, chosen by parameter type, and fills MixerSnapshotDic
        /// rather than MixerGroupDic.
        /// </summary>
        public void AppendMixerGroups(Dictionary<string, AudioMixerSnapshot> dic)
        {
            ForEachHelper.IterateDictionary(ref dic, (kvp) =>
                {
                    if (!MixerSnapshotDic.ContainsKey(kvp.Key))
                    {
                        MixerSnapshotDic.Add(kvp.Key, kvp.Value);
                    }
                });
        }

        public void AppendSnapshots(string[] names, AudioMixerSnapshot[] shapshots)
        {
            int len = (names.Length < shapshots.Length ?
               names.Length : shapshots.Length);

            for (int i = 0; i < len; i++)
            {
                if (!MixerSnapshotDic.ContainsKey(names[i]))
                {
                    MixerSnapshotDic.Add(names[i], shapshots[i]);
                }
            }
        }

        /// <summary>
        /// Leaves SoundGroupsDic, SoundSourceDataDic, permanentAssets and the tracked list
        /// untouched. Until mixer groups and snapshots are registered again, routing by name and
        /// SetSnapshot cannot find them.
        /// </summary>
        public void ClearAllRegistrationAssets()
        {
            SoundPrefabsDic.Clear();
            MixerGroupDic.Clear();
            MixerSnapshotDic.Clear();
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// paramName is an exposed mixer parameter name; for volume parameters, val is in decibels.
        /// </summary>
        public void SetMixerGroupVolume(string paramName, float val)
        {
            Mixer.SetFloat(paramName, val);
        }

        public void ClearMixerGroupVolume(string paramName)
        {
            // Removes the override so the parameter follows the active snapshot again, instead of
            // returning to any level stored here.
            Mixer.ClearFloat(paramName);
        }

        public void SetSnapshot(string snapshotName, float timeToReach = 0.0f)
        {
            // Indexing throws KeyNotFoundException for an unregistered snapshot name.
            AudioMixerSnapshot[] ss = { MixerSnapshotDic[snapshotName] };
            // A single snapshot at full weight; with timeToReach 0 the change is immediate.
            float[] bl = { 1.0f };

            Mixer.TransitionToSnapshots(ss, bl, timeToReach);
        }

        public void SetSnapshotBlend(string[] snapshotNames, float[] blendRatios, float timeToReach = 0.0f)
        {
            // Names and blendRatios are index-aligned, so blendRatios[i] weights snapshotNames[i].
            AudioMixerSnapshot[] ss = new AudioMixerSnapshot[snapshotNames.Length];

            for(int i = 0; i < snapshotNames.Length; i++)
            {
                ss[i] = MixerSnapshotDic[snapshotNames[i]];
            }

            Mixer.TransitionToSnapshots(ss, blendRatios, timeToReach);
        }

        public bool IsEnableSound(SoundSource sndSource)
        {
            // Unity's overloaded == also treats a destroyed component as null here.
            if (sndSource == null)
            {
                return false;
            }

            // A source already flagged for destruction counts as disabled even while it is still
            // listed.
            if (sndSource.GetIsDestroyTrigger())
            {
                return false;
            }

            return SoundSource.Contains(sndSource);
        }

        //ボリュームを「0.0～2.0」で指定
        public void SetMasterVolume(float vol)
        {            
            // Values up to 1 map linearly onto -80..0 dB. For example, 0.5 gives -80 * 0.5 = -40
            // dB, and 1.0 gives 0 dB.
            if (vol <= 1.0f)
            {
                float cVol = (vol < 0.0f ? 0.0f : vol);
                cVol = (vol > 1.0f ? 1.0f : vol);

                SetMixerGroupVolume("MASTER_VOLUME", -80.0f * (1.0f - cVol));
            }
            else
            {
                float cVol = (vol > 2.0f ? 2.0f : vol);
                // Above 1, each unit becomes 20 dB of gain. For example, 1.5 becomes 0.5 and gives
                // +10 dB, and 2.0 gives +20 dB.
                vol -= 1.0f;
                SetMixerGroupVolume("MASTER_VOLUME", 20.0f * vol);
            }
        }

        public void SetMasterVolumeFix(int vol)
        {
            // Out-of-range levels snap to the ends. For example, 7 becomes 4 (+4 dB), and -3
            // becomes 0 (-80 dB).
            vol = Mathf.Clamp(vol, 0, 4);
            switch (vol)
            {
                // ボリューム最小
                case 0:
                    SetMixerGroupVolume("MASTER_VOLUME", -80.0f);
                    break;

                // ボリューム55%
                case 1:
                    SetMixerGroupVolume("MASTER_VOLUME", -8f);
                    break;

                // ボリューム85%
                case 2:
                    SetMixerGroupVolume("MASTER_VOLUME", -2.0f);
                    break;

                // ボリューム115%
                case 3:
                    SetMixerGroupVolume("MASTER_VOLUME", 1.0f);
                    break;

                // ボリューム最大
                case 4:
                    SetMixerGroupVolume("MASTER_VOLUME", 4.0f);
                    break;
            }
        }

        /// <summary>
        /// mixerName is passed on as an exposed parameter name. Muting forces -80 dB, and unmuting
        /// clears the override rather than restoring an earlier value.
        /// </summary>
        public void SetMixerMute(string mixerName, bool isMute)
        {
            if (isMute)
            {
                SetMixerGroupVolume(mixerName, -80.0f);                
            }
            else
            {
                ClearMixerGroupVolume(mixerName);
            }
        }

#region public_interface

        /// <summary>
        /// Registers the serialized defaults after the base singleton setup: group limits first,
        /// then mixer groups, then snapshots.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            Setup(Mixer, SoundGrpDatas);
            AppendMixerGroups(MixerGroupNames, MixerGroups);
            AppendSnapshots(MixerSnapshotNames, MixerSnapshots);
        }

        /// <summary>
        /// 音源を再生する
        /// </summary>
        /// <param name="soundName"></param>
        /// <param name="mixerGrpName"></param>
        /// <param name="delayTime"></param>
        /// <returns></returns>
        public SoundSource CallSound(string soundName, string mixerGrpName = "__sndmgr_mixer_group_default__", float delayTime = 0.0f)
        {
            // The default sentinel leaves the prefab's own output mixer group unchanged, and a
            // null parent puts the instance under this manager.
            return CallSound(soundName, mixerGrpName, null, Vector3.zero, null, delayTime);
        }

        /// <summary>
        /// 音源を再生する
        /// </summary>
        /// <param name="soundName"></param>
        /// <param name="parent"></param>
        /// <param name="localPosition"></param>
        /// <param name="mixerGrpName"></param>
        /// <param name="delayTime"></param>
        /// <returns></returns>
        public SoundSource CallSound(string soundName, Transform parent,
                                     Vector3 localPosition,
                                     string mixerGrpName = "__sndmgr_mixer_group_default__",
                                     float delayTime = 0.0f)
        {
            return CallSound(soundName, mixerGrpName, parent, localPosition, null, delayTime);
        }

        /// <summary>
        /// 音源を再生する
        /// </summary>
        /// <param name="soundName"></param>
        /// <param name="onPrePlayCallback"></param>
        /// <param name="mixerGrpName"></param>
        /// <param name="delayTime"></param>
        /// <returns></returns>
        public SoundSource CallSound(string soundName, System.Action<SoundSource> onPrePlayCallback,
                                     string mixerGrpName = "__sndmgr_mixer_group_default__",
                                     float delayTime = 0.0f)
        {
            return CallSound(soundName, mixerGrpName, null, Vector3.zero, onPrePlayCallback, delayTime);
        }

        /// <summary>
        /// 指定したBGMを再生し、他のBGMデバイスは停止する
        /// ※BGMチャンネルの仕様上、複数のBGMは同時再生できないため、再生時は常に他を止める必要がある
        /// </summary>
        /// <param name="soundName"></param>
        /// <param name="mixerGrpName"></param>
        /// <param name="delayTime"></param>
        /// <returns></returns>
        public SoundSource CallBGM(string soundName, string mixerGrpName = "__sndmgr_mixer_group_default__", float delayTime = 0f)
        {
            // Unloads unreferenced assets before starting the new track, then plays through the
            // general CallSound path with no parent.
            Resources.UnloadUnusedAssets();

            SoundSource bgm = CallSound(soundName, mixerGrpName, null, Vector3.zero, null, delayTime);

            return bgm;
        }

        public SoundSource CallSound(string soundName, string mixerGrpName,
                                      Transform parent, Vector3 localPosition,                               
                                      System.Action<SoundSource> onPrePlayCallback, float delayTime)
        {
            // A missing key and a key whose prefab has been destroyed are both handled by the
            // fallback below.
            if (!SoundPrefabsDic.ContainsKey(soundName) || SoundPrefabsDic[soundName] == null) {
                // "none" is a silent no-op and returns null.
                if (soundName.CompareTo ("none") == 0) {
                    return null;
                }

                // Only these two system sounds can be loaded on demand from Resources under "SE/".
                // Once loaded, they are registered so that later calls skip the load.
                if (soundName.CompareTo ("se_sys_001") == 0 || soundName.CompareTo ("se_sys_104") == 0) {
                    GameObject prefab = Resources.Load<GameObject> ("SE/" + soundName);

                    if (prefab != null) {
                        AppendPrefab (soundName, prefab);
                    } else {
                        return null;
                    }
                } else {
                    // ここから先はダウンロードな音源
                    return null;
                }
            }

            // Spawned at the world origin, so after parenting, the localPosition set below is the
            // final position relative to the parent.
            GameObject go = Instantiate(SoundPrefabsDic[soundName], Vector3.zero, Quaternion.identity);

            if (parent == null)
            {
                // 親が指定されていなかったら、自分の子供にする
                go.transform.SetParent(gameObject.transform);
            }
            else
            {
                go.transform.SetParent(parent);
            }

            go.transform.localPosition = localPosition;

            // A prefab that already carries a SoundSource keeps its own settings. Otherwise a new
            // component is configured from the table or from fallback values.
            if (go.GetComponent<SoundSource>() == null)
            {
                // 設計パラメーターから取得
                SoundSource snd = go.AddComponent<SoundSource>();                
                
                // The table is keyed by the prefab object's name, which can differ from the
                // registry key soundName.
                if (SoundSourceDataDic.ContainsKey(SoundPrefabsDic[soundName].name))
                {                    
                    SoundSourceData d = SoundSourceDataDic[SoundPrefabsDic[soundName].name];

					snd.AwakeSetup_WhenAppend(Singleton<SoundManager>.I, d.MixerName, d.SoundGroupName, d.Priority);
                }
                else //暫定パラメーター設定
                {
					// The two Resources system sounds fall back to the SE_SYS mixer, the SE group
					// and priority 10. Other unlisted prefabs get a SoundSource without this
					// setup.
					if (soundName.CompareTo("se_sys_001") == 0 || soundName.CompareTo("se_sys_104") == 0) {
						snd.AwakeSetup_WhenAppend (Singleton<SoundManager>.I, "SE_SYS", "SE", 10);
					} else {
						// ここのクラスではダウンロード済みSEは再生しない
					}
                }
            }

            SoundSource sndSource = go.GetComponent<SoundSource>();
            // Stores the lookup name that the name-based queries and CheckSoundSourcePlaying
            // compare against.
            sndSource.SetCalledName(soundName);

            // ここでリミッターを確認して不要なら破棄する
            if (!sndSource.CheckVoiceLimit())
            {
                // Rejected instances are destroyed before they are tracked, so the list never
                // holds them.
                Destroy(go);
                //返す物が無い
                return null;
            }

            // ここから先は再生
            SoundSource.Add(sndSource);

            // The instance is tracked before routing and the callback run, so it is already
            // visible to the queries while onPrePlayCallback runs.
            AudioSource audioSource = go.GetComponent<AudioSource>();

            // outputAudioMixerGroup
            // MIXERのGROUPを変換する
            if (string.IsNullOrEmpty(mixerGrpName))
            {
                // 指定されていなかったらNULL
                audioSource.outputAudioMixerGroup = null;
            }
            else
            {
                // mixerGrpNameが設定されていなければデフォルトで
                if (mixerGrpName != "__sndmgr_mixer_group_default__")
                {
                    // 存在するならミキサー指定
                    if (MixerGroupDic.ContainsKey(mixerGrpName))
                    {
                        // An unregistered mixer group name leaves the prefab's own output group in
                        // place, while an empty name removes mixer routing altogether.
                        audioSource.outputAudioMixerGroup = MixerGroupDic[mixerGrpName];
                    }
                }
            }

            if(onPrePlayCallback != null)
            {
                // Runs before playback starts, so the caller can still adjust the source.
                onPrePlayCallback(sndSource);
            }

            // The play coroutine belongs to this manager, so disabling or destroying the manager's
            // GameObject stops any delayed start.
            StartCoroutine(sndSource.Play(delayTime));            

            return sndSource;
        }

        /// <summary>
        /// 指定した名前と同じ名前のSoundSourceを返します
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public SoundSource GetSoundSourceFromName(string n)
        {
            // The list returned is the live tracked list, not a copy. The first match in insertion
            // order, the oldest instance, is returned.
            List<SoundSource> sndSourceCpy = GetSoundSourceList();            

            for (int i = 0; i < sndSourceCpy.Count; i++)
            {
                if (sndSourceCpy[i].GetCalledName() == n)
                {
                    return sndSourceCpy[i];
                }
            }

            return null;
        }

        /// <summary>
        /// 指定した名前と同じ名前のSoundSourceを返します
        /// 複数ある時はすべて
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public List<SoundSource> GetSoundSourcesFromName(string n)
        {
            // Returns a new list that is empty when nothing matches; the tracked list itself is
            // only read.
            List<SoundSource> sndSourceCpy = GetSoundSourceList();

            //返すやつ
            List<SoundSource> returnList = new List<SoundSource>();
            returnList.Clear();

            for (int i = 0; i < sndSourceCpy.Count; i++)
            {
                if (sndSourceCpy[i].GetCalledName() == n)
                {
                    returnList.Add(sndSourceCpy[i]);
                }
            }

            return returnList;
        }

        /// <summary>
        /// 指定サウンドグループのsoundsourceを返す
        /// </summary>
        /// <returns>The sound sources from group name.</returns>
        /// <param name="groupName">Group name.</param>
        public List<SoundSource> GetSoundSourcesFromGroupName(string groupName)
        {
            // Matches on the group name each SoundSource reports, and also returns a new list.
            List<SoundSource> sndSourceCpy = GetSoundSourceList();

            //返すやつ
            List<SoundSource> returnList = new List<SoundSource>();
            returnList.Clear();

            for (int i = 0; i < sndSourceCpy.Count; i++)
            {
                if (sndSourceCpy[i].GetSoundGroupName() == groupName)
                {
                    returnList.Add(sndSourceCpy[i]);
                }
            }

            return returnList;
        }

        /// <summary>
        /// ターゲットの音を破棄する
        /// </summary>
        public void DestroySound(SoundSource soundSource)
        {
            // Only removes the entry from tracking; this method does not touch the instance's
            // GameObject.
            if (SoundSource.Contains(soundSource))
            {
                SoundSource.Remove(soundSource);
            }
        }

        /// <summary>
        /// 指定したターゲットの音が
        /// 再生リストに入っているか確認する
        /// </summary>
        /// <param name="soundSource"></param>
        public bool IsSoundEnable(SoundSource soundSource)
        {
            //もう無い時はfalse
            if (!soundSource)
            {
                // The Unity bool conversion makes a destroyed component false as well as null.
                // Unlike IsEnableSound, the destroy trigger is not checked here.
                return false;
            }

            //管理リストに入っているかどうか
            if (SoundSource.Contains(soundSource))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 現在再生している音の一覧ｗ
        /// </summary>
        /// <returns></returns>
        public List<SoundSource> GetSoundSourceList()
        {
            // Returns the internal list itself, so any change made by a caller changes the
            // manager's tracking.
            return SoundSource;
        }

        public int GetSoundGroupMaxVoice(string grpName)
        {
            if (!SoundGroupsDic.ContainsKey(grpName))
            {
                // Unknown groups return -1, the same value SE and AUDIENCE are registered with, so
                // a caller cannot tell the two cases apart by this result.
                return -1;
            }

            return SoundGroupsDic[grpName].VoiceMax;
        }

        public AudioMixerGroup GetMixerGroup(string mixerGrpName)
        {
            // Returns null for names not registered through AppendMixerGroups or Init.
            if (MixerGroupDic.ContainsKey(mixerGrpName))
            {
                return MixerGroupDic[mixerGrpName];
            }

            return null;
        }

#endregion
    }
}
