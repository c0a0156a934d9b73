/*
 * Creates the sound manager under this object's parent and configures it with the
 * inspector-assigned mixer, groups and snapshots plus fixed name tables, then destroys only this
 * component, not its GameObject.
 */
using UnityEngine;
using UnityEngine.Audio;
using indigo.SoundManager;

public class SoundManagerBootScript : Singleton<SoundManagerBootScript>
{
	[SerializeField]
	AudioMixer Mixer;

	[SerializeField]
	GameObject[] SoundSource_Inside_Prefabs;

	[SerializeField]
	AudioMixerGroup[] MixerGroups;

	[SerializeField]
	AudioMixerSnapshot[] MixerSnapshots;

	/// <summary>
	/// Group names with a per-group integer, passed to Setup along with the mixer.
	/// </summary>
	SoundManager.SoundGroupData[] SoundGrpDatas = new SoundManager.SoundGroupData[]
	{new SoundManager.SoundGroupData("BGM", 2)
	,new SoundManager.SoundGroupData("SE", -1)
	,new SoundManager.SoundGroupData("VOICE", 1)
	,new SoundManager.SoundGroupData("JINGLE", 2)
	,new SoundManager.SoundGroupData("AUDIENCE", -1)
	,new SoundManager.SoundGroupData("PLAYBYPLAY_VOICE", 2)
	};

	/// <summary>
	/// Passed to AppendMixerGroups together with the inspector MixerGroups array.
	/// </summary>
	string[] MixerGroupNames = new string[]{
	 "MASTER"
	,"AUDIENCE_ENV"
	,"AUDIENCE_A"
	,"AUDIENCE_B"
	,"BGM"
	,"JINGLE"
	,"SE_GAME"
	,"SE_SYS"
	,"VOICE"
	,"PLAYBYPLAY_VOICE"
	};

	string[] MixerSnapshotNames = new string[]{
		"Snapshot_0"
	,"Snapshot_HalfTime"
	};

	protected override void Init()
	{
		base.Init();

		// SoundManager Setup
		SoundManager.CreateInstance(transform.parent);
		// Setup must follow CreateInstance, since SoundManager.I is used from here on.
		SoundManager.I.Setup(Mixer, SoundGrpDatas);
		SoundManager.I.AppendMixerGroups(MixerGroupNames, MixerGroups);
		SoundManager.I.AppendSnapshots(MixerSnapshotNames, MixerSnapshots);

		// 自分のインスタンスを破棄
		Destroy(this);
	}
}
