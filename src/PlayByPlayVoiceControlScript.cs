/*
 * Plays commentary voices chosen by trigger name, optionally wrapped with player-name clips,
 * through SoundManager. Setup builds two lookup tables from the trigger and name parameter lists
 * and must run before any request or Update, since both read them. RequestTrgEvent rejects a
 * trigger that is already tracked, unknown, lost in the random roll or outranked by a
 * higher-priority voice; otherwise it starts the first clip and records a PlayingVoice. Each
 * frame, PlayingVoiceProc starts queued follow-up clips as earlier ones end, calls the end
 * callback, and drops the entry once its same-trigger interval has run out.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using indigo.SoundManager;
using Soccer.Common;

public class PlayByPlayVoiceControlScript : MonoBehaviour {
	// 再生種別
	public enum TrgEventRes {
		OK,			// 再生OK
		NG_SAMETRG,	// 同じ種別の音が再生中
		NG_NOTRGNAME,	// 再生トリガー名が見つからない
		NG_RANDOM,		// 各パターンどれもヒットしなくて再生が入らなかった場合
		NG_HIPRIO,		// 再生鳴っているSEの方が優先度が高い
		NG_NOINIT,		// 再生が機能不全になっている
	}

	/// <summary>
	/// One weighted choice for a trigger; a higher Prio wins over playing voices, and SameInterval
	/// is counted in seconds after the last clip ends.
	/// </summary>
	class TrgEventSoundData {
		public string SoundName;		// サウンド名
		public float  PlayPer;			// 再生確率（％）
		public int    Prio;				// プライオリティ
		public float  SameInterval;		// 同じ種別を再生するまでの時間

		public TrgEventSoundData() {
			SoundName	= string.Empty;
			PlayPer		= 0.0f;
			Prio		= 0;
			SameInterval= 0.0f;
		}
	}

	class TrgEventData {
		public List<TrgEventSoundData> SoundDatas;		// トリガー毎のサウンドデータ

		public TrgEventData() {
			SoundDatas = new List<TrgEventSoundData>();
		}
	}

	class PlayerNameSoundData {
		public string SoundName_sh;		// ショートサウンド名
		public float  PlayPer;			// 再生確率（％）
		public PlayerNameSoundData() {
			SoundName_sh = string.Empty;
			PlayPer		= 0.0f;
		}
	}

	class PlayerNameData {
		public List<PlayerNameSoundData> SoundDatas;		// 選手毎のサウンドデータ

		public PlayerNameData() {
			SoundDatas = new List<PlayerNameSoundData>();
		}
	}

	/// <summary>
	/// One request in flight: the source playing now, up to two queued clip names played in order,
	/// and the countdown that keeps the trigger blocked. IntervalTimer only starts falling once no
	/// clip is left.
	/// </summary>
	class PlayingVoice {
		public SoundSource		PlaySoundSource;
		public string			SoundName;
		public string			TrgEventName;
		public float			IntervalTimer;
		public int				Prio;
		public string			AfterSoundName;
		public string			After2SoundName;
		public UnityAction		OnPlayEndCallback;

		public PlayingVoice() {
			PlaySoundSource		= null;
			SoundName			= string.Empty;
			TrgEventName		= string.Empty;
			IntervalTimer		= 0.0f;
			Prio				= 0;
			AfterSoundName		= string.Empty;
			After2SoundName		= string.Empty;
			OnPlayEndCallback	= null;
		}
	}


	/// <summary>
	/// Mixer group passed to every CallSound.
	/// </summary>
	private string PlayMixerGroupName;
	// トリガーによって再生されるデータを保持
	Dictionary<string, TrgEventData>	TrgEvent;
	Dictionary<string, PlayerNameData>	PlayerName;
	// 再生中のボイスを管理する
	private List<PlayingVoice>	PlayingVoices;

	/// <summary>
	/// Filled during the scan and emptied afterward, so PlayingVoices is not changed while it is
	/// being indexed.
	/// </summary>
	private List<PlayingVoice> deleteDatas = new List<PlayingVoice>();

	// 確率計算用
	List<int>	m_PerList = new List<int>( 256 );

	// Use this for initialization
	public void Setup( string playMixerGrp, List<SoundPlaybyplayNameModel.Param> soundPlaybyplayNames, List<SoundPlaybyplayTriggerModel.Param> soundPlaybyplayTriggers ) {
		PlayMixerGroupName = playMixerGrp;


		TrgEvent = new Dictionary<string, TrgEventData>();
		for( int i = 0; i < soundPlaybyplayTriggers.Count; ++i ) {
			var trData = soundPlaybyplayTriggers[ i ];
			var sddata= new TrgEventSoundData();
			sddata.SoundName	= trData.SoundName;
			sddata.PlayPer		= trData.PlayPercent;
			sddata.Prio			= trData.Priority;
			sddata.SameInterval	= trData.SameIntervalSecond;
			// Rows with the same TriggerName are grouped in source order, and that order is the
			// index PickupTrgEventSound returns.
			if( ! TrgEvent.ContainsKey(trData.TriggerName) ) {
				var trde = new TrgEventData();
				trde.SoundDatas.Add( sddata );
				TrgEvent.Add( trData.TriggerName, trde );
			} else {
				TrgEventData trev = TrgEvent[trData.TriggerName];
				trev.SoundDatas.Add( sddata );
				TrgEvent[trData.TriggerName] = trev;
			}
		}

		PlayerName = new Dictionary<string, PlayerNameData>();
		for( int i = 0; i < soundPlaybyplayNames.Count; ++i ) {
			var nmData  = soundPlaybyplayNames[i];
			var sddata = new PlayerNameSoundData();
			sddata.SoundName_sh	= nmData.SoundNameShoot;
			// Name clips are always weighted 100, so with several clips for one player the roll is
			// even across them.
			sddata.PlayPer		= 100.0f;
			if( ! PlayerName.ContainsKey(nmData.PlayerName) ) {
				var pnm = new PlayerNameData();
				pnm.SoundDatas.Add( sddata );
				PlayerName.Add( nmData.PlayerName, pnm );
			} else {
				PlayerNameData pnam = PlayerName[nmData.PlayerName];
				pnam.SoundDatas.Add( sddata );
				PlayerName[nmData.PlayerName] = pnam;
			}
		}
		PlayingVoices = new List<PlayingVoice>();
	}

	// 試合終了、戻るボタンを押したときなど、終了処理呼ぶ
	public void Finish() {
		// Stops every still-enabled source and empties the list without calling any end callbacks.
		var EndIndex = new List<int>();
		for( int i = 0; i < PlayingVoices.Count; ++i ) {
			var data = PlayingVoices[i];
			if( null != data.PlaySoundSource ) {
				if( Singleton<SoundManager>.I.IsSoundEnable(data.PlaySoundSource) ) {
					data.PlaySoundSource.SetDestroy();
				}
			}
			EndIndex.Add( i );
		}
		// Every index is collected and removed from the highest down, so each stored index stays
		// valid while the list shrinks.
		EndIndex.Reverse();
		foreach( var wkindex in EndIndex ) {
			var data = PlayingVoices[wkindex];
			PlayingVoices.Remove( data );
		}
	}


	public TrgEventRes RequestTrgEvent( string eventType, string beforePlayerName, string afterPlayerName, UnityAction onPlayEndCallback ) {
		return TrgEventPlay( eventType, beforePlayerName, afterPlayerName, onPlayEndCallback );
	}


	TrgEventRes TrgEventPlay( string trgEvent, string pre_PlayerName = "", string post_PlayerName = "", UnityAction onPlayEndCallback = null ) {
		// 同名SE
		if( IsTrgEventStillPlaying(trgEvent) ) {
			return TrgEventRes.NG_SAMETRG;
		}
		if( ! TrgEvent.ContainsKey(trgEvent) ) {
			// 名前がない
			return TrgEventRes.NG_NOTRGNAME;
		}
		int pidx = PickupTrgEventSound( trgEvent );
		if( pidx == -1 ) {
			// PICKUP失敗
			return TrgEventRes.NG_RANDOM;
		}
		var sndData  = TrgEvent[trgEvent].SoundDatas[pidx];
		// 優先度が高いSEが鳴っていない
		if( ! CheckPlayingSoundPrio(sndData.Prio) ) {
			return TrgEventRes.NG_HIPRIO;
		}

		PlayingVoice playvoice = new PlayingVoice();
		string wkScName			= sndData.SoundName;
		// The name "none" means no event clip, while player names may still play.
		if( wkScName == null || wkScName == "none" ) {
			wkScName			= System.String.Empty;
		}
		//プレイヤー名がテーブルにあるか調べる
		if( pre_PlayerName != System.String.Empty && PlayerName.ContainsKey(pre_PlayerName) ) {
			int pidx1 = PickupPlayerNameSound( pre_PlayerName );
			string playernam = PlayerName[pre_PlayerName].SoundDatas[pidx1].SoundName_sh;
			playvoice.PlaySoundSource	= Singleton<SoundManager>.I.CallSound( playernam, PlayMixerGroupName, 0.0f );
			playvoice.SoundName			= playernam;
			playvoice.AfterSoundName	= wkScName;		// 後に再生するもの
		}else{
			playvoice.PlaySoundSource	= Singleton<SoundManager>.I.CallSound( sndData.SoundName, PlayMixerGroupName, 0.0f );
			playvoice.SoundName			= wkScName;
			playvoice.AfterSoundName	= System.String.Empty;
		}
		playvoice.TrgEventName		= trgEvent;
		playvoice.IntervalTimer		= sndData.SameInterval;
		playvoice.Prio				= sndData.Prio;
		// A post-player name goes into whichever queue slot is still free. Example: with both
		// names known, the order is name, event clip, name.
		if( post_PlayerName != System.String.Empty && PlayerName.ContainsKey(post_PlayerName) ) {
			int pidx1 = PickupPlayerNameSound( post_PlayerName );
			string playernam = PlayerName[post_PlayerName].SoundDatas[pidx1].SoundName_sh;
			if( System.String.Empty == playvoice.AfterSoundName ) {
				playvoice.AfterSoundName	= playernam;
				playvoice.After2SoundName	= System.String.Empty;
			} else {
				playvoice.After2SoundName	= playernam;
			}
		}
		playvoice.OnPlayEndCallback = onPlayEndCallback;
		// OK means started, not finished; the callback fires later from PlayingVoiceProc.
		PlayingVoices.Add( playvoice );
		return TrgEventRes.OK;
	}

	private void Update() {
		// ボイス管理
		PlayingVoiceProc();
	}

	// 再生中のボイス管理
	void PlayingVoiceProc()
	{
		// 消失を調べる
		for( int i = 0; i < PlayingVoices.Count; ++ i ) {
			var data = PlayingVoices[i];
			// A source counts as ended when it is null or no longer enabled in SoundManager. Each
			// ended entry either advances its queue by one clip or, with nothing queued, fires its
			// callback once and counts IntervalTimer down by this frame's delta.
			if( data.PlaySoundSource == null || ! Singleton<SoundManager>.I.IsSoundEnable(data.PlaySoundSource) ) {
				if( string.Empty != data.AfterSoundName ) {
					// 後に再生するの決まっている場合
					data.PlaySoundSource	= Singleton<SoundManager>.I.CallSound( data.AfterSoundName, PlayMixerGroupName, 0.0f );
					data.AfterSoundName		= data.After2SoundName;
					data.After2SoundName	= System.String.Empty;
				} else {
					if( null != data.OnPlayEndCallback ) {
						data.OnPlayEndCallback();
						data.OnPlayEndCallback = null;
					}
					data.PlaySoundSource = null;
					// インターバルを減らしていく
					data.IntervalTimer -= Time.deltaTime;
					// Example: SameInterval 3 keeps the entry, and so blocks its trigger, for
					// about three seconds after its last clip ends.
					if( 0.0f > data.IntervalTimer ) {
						deleteDatas.Add( data );
					}
				}
			}
		}
		for (int i = 0; i < deleteDatas.Count; i++)
		{
			PlayingVoices.Remove(deleteDatas[i]);    
		}
		deleteDatas.Clear();
	}

	// 鳴っているトリガー音を調べる
	// 音が鳴っているトリガーは鳴らさない
	bool IsTrgEventStillPlaying( string trgEvent ) {
		for( int i = 0; i < PlayingVoices.Count; ++i ) {
			var data = PlayingVoices[i];
			if( data.TrgEventName == trgEvent ) {
				return true;
			}
		}
		return false;
	}

	// 鳴っている音より優先度が低い音は鳴らさない
	bool CheckPlayingSoundPrio( int prio ) {
		// 高い音が鳴っているか調べて
		for( int i = 0; i < PlayingVoices.Count; ++i ) {
			var data = PlayingVoices[i];
			if( null != data.PlaySoundSource ) {
				// Only entries with a live source count, so an entry waiting out its interval
				// never blocks, whatever its priority.
				if( data.Prio > prio ) {
					// 優先度が高い音が鳴っている
					return false;
				}
			}
		}
		// 鳴っている優先度が同じか低い音は停止する
		for( int i = 0; i < PlayingVoices.Count; ++i ) {
			var data = PlayingVoices[i];
			if( null != data.PlaySoundSource ) {
				// Equal priority is cut off too, so a new request replaces a same-priority voice.
				// Clearing the queue makes the next PlayingVoiceProc treat the entry as ended,
				// fire its callback and start its interval.
				if( data.Prio <= prio ) {
					data.PlaySoundSource.SetDestroy();
					data.AfterSoundName		= System.String.Empty;
					data.After2SoundName	= System.String.Empty;
				}
			}
		}
		return true;
	}

	int	PickupTrgEventSound( string trgEvent ) {
		var sndDataBase = TrgEvent[ trgEvent ].SoundDatas;
		int SoundCount  = sndDataBase.Count;
		m_PerList.Clear();
		int PerSum       = 0;
		for( int i = 0; i < SoundCount; ++i ) {
			// PlayPer is truncated to int. When the weights add up to less than 100, an extra
			// no-play slot takes the rest. Example: weights 30 and 20 give [30, 20, 50], and a
			// roll in the last 50 returns -1.
			int wkper = (int)sndDataBase[i].PlayPer;
			m_PerList.Add( wkper );
			PerSum += wkper;
		}
		if( PerSum < 100 ) {
			m_PerList.Add( 100 - PerSum );
		}
		int pidx = PickupOnePer( ref m_PerList );
		if( pidx >= SoundCount ) {
			// 再生しない枠が選ばれた
			return -1;
		}
		return pidx;
	}

	int PickupPlayerNameSound( string playerName ) {
		var sndDataBase = PlayerName[ playerName ].SoundDatas;
		int SoundCount  = sndDataBase.Count;
		m_PerList.Clear();
		int PerSum       = 0;
		for( int i = 0; i < SoundCount; ++i ) {
			int wkper = (int)sndDataBase[i].PlayPer;
			m_PerList.Add( wkper );
			PerSum += wkper;
		}
		// No no-play slot is added here, so the result is always an index into the player's clips.
		return PickupOnePer( ref m_PerList );
	}

	// リストに入った％からサイコロを振る
	// リストは最大100に足すように作られていなければいけない
	int		PickupOnePer( ref List<int> PerList ) {
		// リストから最大数を計算
		int AllPer          = 0;
		int PerListCount    = PerList.Count;
		for( int i = 0; i < PerListCount; ++ i ) {
			AllPer += PerList[i];
		}
		// Random.Range with int arguments excludes the max, so PickupValue lies in 1..AllPer, and
		// subtracting weights in order returns the first index where the running total reaches it.
		// Example: [30, 20, 50] with a roll of 45 gives 15, then -5, so index 1. If AllPer is 0,
		// nothing matches and 0 is returned.
		int PickupValue		= 1 + Random.Range( 0, AllPer );
		for( int i = 0; i < PerListCount; ++ i ) {
			PickupValue -= PerList[i];
			if( PickupValue <= 0 ) {
				return i;
			}
		}
		return 0;
	}
}
