/*
 * Defines a ScriptableObject holding a list of per-sound settings, looked up by SoundDataKey when
 * a sound is played.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundDataSet : ScriptableObject
{
    public List<SoundData> SoundDatas = new List<SoundData>();
}


[System.Serializable]
public class SoundData
{
    public string SoundDataKey;
    public string SoundFilename;
    public AudioClip Sound;
    public SoundType Type;
    public float Level;
    public AudioRolloffMode RollOff;
    public SoundEffectType SoundEffect;
    public int SyncCount = 4; // 重複再生できる最大数
    public float Distance = 20; // サウンド無効になる距離.
    public float DopplerLevel = 1.0f;
    public bool LateAdvantage = true; // 再生数超えた場合,後発優位か先行優位か？


    /// <summary>
    /// Both ranges are offsets: pitch is 1 plus RandomPitch, and volume is Level plus RandomVolume.
    /// The defaults give pitch 1 and volume Level plus 1.
    /// </summary>
    public MinMaxSet RandomPitch = new MinMaxSet(0, 0);
    public MinMaxSet RandomVolume = new MinMaxSet(1, 1);
}
