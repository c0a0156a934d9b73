/*
 * A Unity component that wraps one AudioSource for SoundManager and sets its final volume from
 * several parts: the clip's starting volume, a caller ratio, the product of active mute ratios,
 * fade-in and fade-out ratios, and a sum of timed volume offsets. Play loads streamed clips, waits
 * out an optional delay, plays, and then destroys the object itself. Most setters return this so
 * calls can be chained. Destruction goes through SetDestroy, which runs once, and OnDestroy then
 * unloads streamed data and reports to SoundManager. CheckVoiceLimit reads the manager's source
 * list to limit how many sources in one group play at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace indigo.SoundManager
{
	/// <summary>
	/// One instance controls one AudioSource on the same GameObject. Fade, mute and add-volume
	/// coroutines only change stored ratios; the AudioSource volume is recalculated only by
	/// SetVolume and by the Play loop each frame.
	/// </summary>
	public class SoundSource : MonoBehaviour
	{
		//プライオリティ(小さいほど優先度高い）
		[SerializeField]
		private int	Priority;

		/// <summary>
		/// CheckVoiceLimit compares this name with other sources' names, so sources share a voice
		/// budget only when the names match exactly.
		/// </summary>
		[SerializeField]
		private string SoundGroupName = "SE";

		//AudioSourceコンポーネント
		private AudioSource	AudioSourceCmp;

		//呼び出し名
		private string CalledName;

		//Destroy開始フラグ
		private bool IsDestroyTrigger;
		//SoundManagerのDestroyに巻き込まれたか
		private bool IsDestroyWithManagerDestroy;

		//再生経過時間
		private float PlayTime;

		//音源大きさ
		private float SourceVolume;
		//操作による音量
		private float ControlVolumeRatio;

		//---フェードイン用変数
		private float FadeInTimer;
		/// <summary>
		/// Starts at 1 so a source without SetFadeIn plays at full level; SetFadeIn sets it to 0
		/// and a coroutine ramps it back up.
		/// </summary>
		private float FadeInVolumeRatio;
		private float FadeInTime;

		//---フェードアウトデストロイ用変数
		private float FadeOutDestroyTimer;
		/// <summary>
		/// The fade-out duration and the ratio in front of it are used only by FadeOutDestroyProc,
		/// which calls SetDestroy when the ratio reaches the end of its run.
		/// </summary>
		private float FadeOutDestroyVolumeRatio;
		private float FadeOutDestroyOutTime;

		//---ミュート一定時間用変数
		private int MuteConstantProcId;
		/// <summary>
		/// Keyed by the id from SetMuteConstantTime; each value is a multiplier, and
		/// ResetSourceVolume multiplies all of them together, so overlapping mutes add up.
		/// </summary>
		private Dictionary<int, float> MuteConstantProcRatio = new Dictionary<int, float>();

		//---ボリューム加算一定時間用変数
		private Dictionary<int, float> AddVolumeConstantProcVal = new Dictionary<int, float>();


		//--------------
		//---起動時処理

		private void Awake()
		{
			// Runs before AwakeSetup_WhenAppend and before any setter, so every ratio is neutral
			// until a caller changes it.
			PlayTime = 0.0f;
			IsDestroyTrigger = false;
			IsDestroyWithManagerDestroy = false;

			// Needs an AudioSource on the same GameObject, and most methods use it without a null
			// check.
			AudioSourceCmp = GetComponent<AudioSource>();

			//ボリューム取得、初期化
			SourceVolume = AudioSourceCmp.volume;
			// The clip volume captured above becomes the base, and every later volume is this base
			// times the ratios.
			ControlVolumeRatio = 1.0f;
			FadeOutDestroyVolumeRatio = 1.0f;
			FadeInVolumeRatio = 1.0f;
		}


		//---生成直後にSoundManagerから呼び出し
		public void	AwakeSetup_WhenAppend( SoundManager sndManager, string mixerName, string soundGrpName, int prio )
		{
			//AudioSource設定
			AudioSource src = gameObject.GetComponent<AudioSource>();
			// With the mixer name "none" the AudioSource keeps the output group it already has.
			if( mixerName != "none" ) {
				src.outputAudioMixerGroup = sndManager.GetMixerGroup( mixerName );
			}

			SoundGroupName = soundGrpName;
			Priority = prio;
		}

		public string	GetSoundGroupName()
		{
			return SoundGroupName;
		}

		public int	GetPriority()
		{
			return Priority;
		}

		public float	GetPlayTime()
		{
			return PlayTime;
		}

		/// <summary>
		/// Reads clip.length directly, so a clip must be assigned before this is called.
		/// </summary>
		public float	GetAudioClipLength()
		{
			return AudioSourceCmp.clip.length;
		}

		public string	GetCalledName()
		{
			return CalledName;
		}

		public bool	GetIsDestroyTrigger()
		{
			return IsDestroyTrigger;
		}


		//---AudioMixer
		public SoundSource	SetMixer( AudioMixerGroup mixerGroup )
		{
			AudioSourceCmp.outputAudioMixerGroup = mixerGroup;
			return this;
		}

		//---呼び出し名
		public SoundSource	SetCalledName( string n )
		{
			CalledName = n;
			return this;
		}

		//---ピッチ
		public SoundSource	SetPitch( float pitch )
		{
			AudioSourceCmp.pitch = pitch;
			return this;
		}

		//---ピッチ(半音keyCount個分変化、-12〜12のキーカウント)
		public SoundSource	SetPitch( int keyCount )
		{
			// Equal temperament: keyCount 12 gives 2.0 (one octave up), -12 gives 0.5, and 7 gives
			// about 1.498.
			AudioSourceCmp.pitch = Mathf.Pow( 2.0f, keyCount / 12.0f );	//2の12乗根、半音ずつの変化
			return this;
		}

		//---ボリューム
		public SoundSource	SetVolume( float vol )
		{
			//音源に対してのボリューム比
			ControlVolumeRatio = vol;

			// The new ratio is applied at once, so it also takes effect before Play has started.
			ResetSourceVolume();
			return this;
		}

		//--------------
		//---フェードイン

		//---フェードイン
		public SoundSource	SetFadeIn( float inTime )
		{
			FadeInTimer = 0.0f;
			FadeInTime = inTime;
			FadeInVolumeRatio = 0.0f;

			// A second SetFadeIn call resets the shared timer and starts another coroutine, and
			// both coroutines then advance the same timer.
			StartCoroutine( FadeInProc() );

			return this;
		}

		//---フェードイン処理用コルーチン
		private IEnumerator	FadeInProc()
		{
			// With inTime 0 the loop never runs, so there is no division by zero and the ratio
			// jumps straight to 1.
			while( FadeInTimer < FadeInTime ) {

				FadeInTimer += Time.deltaTime;
				
				//経過時間から音量値を計算
				FadeInVolumeRatio = FadeInTimer / FadeInTime;

				if( FadeInVolumeRatio < 0.0f ) { FadeInVolumeRatio = 0.0f; }
				if( FadeInVolumeRatio > 1.0f ) { FadeInVolumeRatio = 1.0f; }

				yield return null;
			}

			//時間経過でフェードイン終了
			FadeInVolumeRatio = 1.0f;
		}


		//--------------
		//---再生
		
		//---再生
		public IEnumerator	Play( float delayTime = 0.0f )
		{
			//参照が壊れていたら無視

			if( AudioSourceCmp == null || AudioSourceCmp.clip == null ) {
				yield break;
			}

			//ストリーム再生の場合、すぐに再生出来ないかもしれない為、一度読み込みが始まるまで待つ
			if( AudioSourceCmp.clip.preloadAudioData == false ) {
				// Streamed clips (preloadAudioData false) may not be in memory, so loading is
				// started here and the next loop waits for it to finish.
				if( AudioSourceCmp.clip.loadState != AudioDataLoadState.Loaded ) {
					AudioSourceCmp.clip.LoadAudioData();
				}

				// The wait ends on Loaded or Failed, and it also ends if the AudioSource or its
				// clip goes away during loading.
				while( AudioSourceCmp != null && AudioSourceCmp.clip != null && AudioSourceCmp.clip.loadState != AudioDataLoadState.Loaded && AudioSourceCmp.clip.loadState != AudioDataLoadState.Failed ) {
					yield return null;
				}

				//ストリーム読み込み途中、もしくは読み込み完了で参照が壊れていたら無視
				if( AudioSourceCmp == null || AudioSourceCmp.clip == null ) {
					yield break;
				}
			}

			//読み込み失敗の場合は無視
			if( AudioSourceCmp.clip.loadState != AudioDataLoadState.Failed ) {

				//遅らせる時間待つ
				if( delayTime != 0.0f ) {
					// The delay runs only after loading, so the total wait is load time plus
					// delayTime.
					yield return new WaitForSeconds( delayTime );
				}

				//中断中に参照が壊れていたら無視
				if( AudioSourceCmp == null || AudioSourceCmp.clip == null ) {
					yield break;
				}

				AudioSourceCmp.Play();

				// Ends when playback stops on its own, when Stop is called, or when SetDestroy
				// sets IsDestroyTrigger.
				while( IsDestroyTrigger == false && AudioSourceCmp != null && AudioSourceCmp.clip != null && AudioSourceCmp.isPlaying == true ) {
					yield return null;

					// Time is added after the yield, so the frame in which Play was called does
					// not count, and a source still in its delay keeps PlayTime at 0.
					PlayTime += Time.deltaTime;

					// Each frame the current fade, mute and add-volume ratios are written to the
					// AudioSource here.
					ResetSourceVolume();
				}

				//再生終了のAudioClipがストリーム再生なら、ファイルを閉じる(再生終了は強制破棄とか再生スキップボタンとか、他再生などによる停止も含む)
				if( AudioSourceCmp != null && AudioSourceCmp.clip != null && AudioSourceCmp.clip.preloadAudioData == false && AudioSourceCmp.clip.loadState != AudioDataLoadState.Unloaded ) {
					// Streamed data is released here whatever the reason playback ended, because
					// the next step destroys the object.
					AudioSourceCmp.clip.UnloadAudioData();
				}
			}

			// A clip that failed to load also reaches this call, so a failed source removes itself
			// instead of staying around.
			SetDestroy();
		}
		
		
		//---停止(停止した際の処理が走ることはないので、破棄する時もこちらを呼び出す)
		public void	Stop()
		{
			// Stops this component's fade, mute and add-volume coroutines before the sound is
			// stopped.
			StopAllCoroutines();

			AudioSourceCmp.Stop();

			if( AudioSourceCmp.clip.preloadAudioData == false && AudioSourceCmp.clip.loadState != AudioDataLoadState.Unloaded ) {
				AudioSourceCmp.clip.UnloadAudioData();
			}

			SetDestroy();
		}



		//--------------
		//---ミュート一定時間

		//---ミュート一定時間
		public int	SetMuteConstantTime( float outTime, float waitTime, float inTime, float muteVolRatio )
		{
			// The id is read before the increment, so the caller gets the key the coroutine was
			// started with.
			int id = MuteConstantProcId;

			StartCoroutine( MuteConstantTimeProc( MuteConstantProcId, outTime, waitTime, inTime, muteVolRatio ) );
			MuteConstantProcId++;					//タイムアウト等でプロセスが残らない限り重複は起きない

			return id;
		}

		//---ミュート一定時間処理コルーチン
		private IEnumerator	MuteConstantTimeProc( int id, float outTime, float waitTime, float inTime, float muteVolRatio )
		{
			// Example: muteVolRatio 0.2 gives volRatio 0.8, so the multiplier falls from 1 to 0.2,
			// holds there, and rises back to 1; at half of outTime it is 1 - 0.5*0.8 = 0.6.
			float		volRatio = 1.0f - muteVolRatio;

			float		timeTimer = 0.0f;

			//プロセス追加
			MuteConstantProcRatio.Add( id, 1.0f );


			//---ミュートに向けて処理
			while( timeTimer < outTime ) {
				//値がなくなっていたら無視
				if( MuteConstantProcRatio.ContainsKey( id ) == false ) { yield break; }

				//時間加算
				timeTimer += Time.deltaTime;

				//音量比率反映
				MuteConstantProcRatio[ id ] = 1.0f - timeTimer / outTime * volRatio;
				// On the last frame the timer can pass outTime, so the value can dip just below
				// muteVolRatio; only values below 0 are clamped.
				if( MuteConstantProcRatio[ id ] < 0.0f ) { MuteConstantProcRatio[ id ] = 0.0f; }

				yield return null;
			}

			//---指定時間ミュート状態を保つ
			timeTimer = 0.0f;
			// Removing the id through StopMuteConstantTime ends this coroutine at its next check,
			// in any of the three phases.
			while( timeTimer < waitTime ) {
				//値がなくなっていたら無視
				if( MuteConstantProcRatio.ContainsKey( id ) == false ) { yield break; }

				//時間加算
				timeTimer += Time.deltaTime;
				yield return null;
			}

			//---通常音量に向けて処理
			timeTimer = 0.0f;
			while( timeTimer < inTime ) {
				//値がなくなっていたら無視
				if( MuteConstantProcRatio.ContainsKey( id ) == false ) { yield break; }

				//時間加算
				timeTimer += Time.deltaTime;

				//音量比率反映
				MuteConstantProcRatio[ id ] = 1.0f - volRatio + timeTimer / inTime * volRatio;
				if( MuteConstantProcRatio[ id ] < 0.0f ) { MuteConstantProcRatio[ id ] = 0.0f; }

				yield return null;
			}

			//プロセス破棄
			if( MuteConstantProcRatio.ContainsKey( id ) == false ) { yield break; }
			// On the last frame of the rise the value can go slightly above 1, but the entry is
			// removed here right after that.
			MuteConstantProcRatio.Remove( id );
		}

		//---ミュート一定時間中断
		public void StopMuteConstantTime( int id = -1 )
		{
			//指定IDを中断
			if( id != -1 ) {
				if( MuteConstantProcRatio.ContainsKey( id ) == true ) {
					MuteConstantProcRatio.Remove( id );
				}
			}

			//全て中断
			else {
				List<int> li = new List<int>();
				li.Clear();

				// The keys are collected first so the dictionary is not changed while it is being
				// walked.
				ForEachHelper.IterateDictionary( ref MuteConstantProcRatio,
					kvp => {
						li.Add( kvp.Key );
					} );

				for( int i = 0; i < li.Count; i++ ) {
					MuteConstantProcRatio.Remove( li[ i ] );
				}
			}
		}


		//--------------
		//---ボリューム加算一定時間

		//---ボリューム加算一定時間
		public int	AddVolumeConstantTime( float outTime, float waitTime, float inTime, float addVolVal )
		{
			int id = MuteConstantProcId;

			// Uses the same counter as SetMuteConstantTime, so ids never collide between mute
			// entries and add-volume entries.
			StartCoroutine( AddVolumeConstantTimeProc( MuteConstantProcId, outTime, waitTime, inTime, addVolVal ) );
			MuteConstantProcId++;					//タイムアウト等でプロセスが残らない限り重複は起きない

			return id;
		}

		//---ボリューム加算一定時間処理コルーチン
		private IEnumerator	AddVolumeConstantTimeProc( int id, float outTime, float waitTime, float inTime, float addVolVal )
		{
			// Example: addVolVal 0.3 rises to about 0.3 over outTime (0.15 at half), holds there,
			// then falls back toward 0; these values are added after all the ratios are
			// multiplied.
			float		timeTimer = 0.0f;

			//プロセス追加
			AddVolumeConstantProcVal.Add( id, 0.0f );


			//---加算に向けて処理
			while( timeTimer < outTime ) {
				//値がなくなっていたら無視
				if( AddVolumeConstantProcVal.ContainsKey( id ) == false ) { yield break; }

				//時間加算
				timeTimer += Time.deltaTime;

				//音量比率反映
				AddVolumeConstantProcVal[ id ] = timeTimer / outTime * addVolVal;

				yield return null;
			}

			//---指定時間加算状態を保つ
			timeTimer = 0.0f;
			while( timeTimer < waitTime ) {
				//値がなくなっていたら無視
				if( AddVolumeConstantProcVal.ContainsKey( id ) == false ) { yield break; }

				//時間加算
				timeTimer += Time.deltaTime;
				yield return null;
			}

			//---通常音量に向けて処理
			timeTimer = 0.0f;
			while( timeTimer < inTime ) {
				//値がなくなっていたら無視
				if( AddVolumeConstantProcVal.ContainsKey( id ) == false ) { yield break; }

				//時間加算
				timeTimer += Time.deltaTime;

				//音量比率反映
				AddVolumeConstantProcVal[ id ] = ( 1.0f - timeTimer / inTime ) * addVolVal;

				yield return null;
			}

			//プロセス破棄
			if( AddVolumeConstantProcVal.ContainsKey( id ) == false ) { yield break; }
			AddVolumeConstantProcVal.Remove( id );
		}

		//---ボリューム加算一定時間中断
		public void StopVolumeConstantTime( int id = -1 )
		{
			//指定IDを中断
			if( id != -1 ) {
				if( AddVolumeConstantProcVal.ContainsKey( id ) == true ) {
					AddVolumeConstantProcVal.Remove( id );
				}
			}
			
			//全て中断
			else {
				List<int> li = new List<int>();
				li.Clear();

				ForEachHelper.IterateDictionary( ref AddVolumeConstantProcVal,
					kvp => {
						li.Add( kvp.Key );
					} );

				for( int i = 0; i < li.Count; i++ ) {
					AddVolumeConstantProcVal.Remove( li[ i ] );
				}
			}
		}



		//--------------
		//---フェードアウトデストロイ

		//---フェードアウトデストロイ
		public void	SetFadeOutDestroy( float outTime )
		{
			// Unlike SetFadeIn, FadeOutDestroyVolumeRatio is not reset here, so the fade starts
			// from whatever value the ratio already has.
			FadeOutDestroyTimer = 0.0f;
			FadeOutDestroyOutTime = outTime;

			StartCoroutine( FadeOutDestroyProc() );
		}


		//---フェードアウトデストロイ処理用コルーチン
		private IEnumerator	FadeOutDestroyProc()
		{
			// With outTime 0 the loop is skipped and SetDestroy runs at once.
			while( FadeOutDestroyTimer < FadeOutDestroyOutTime ) {

				FadeOutDestroyTimer += Time.deltaTime;
				
				//経過時間から音量値を計算
				FadeOutDestroyVolumeRatio = 1.0f - FadeOutDestroyTimer / FadeOutDestroyOutTime;

				if( FadeOutDestroyVolumeRatio < 0.0f ) { FadeOutDestroyVolumeRatio = 0.0f; }
				if( FadeOutDestroyVolumeRatio > 1.0f ) { FadeOutDestroyVolumeRatio = 1.0f; }

				yield return null;
			}

			//時間経過でフェードアウト終了
			SetDestroy();
		}


		//---破棄
		public void	SetDestroy()
		{
			// The flag makes repeated calls from Play's end, a fade-out, Stop or a voice-limit
			// eviction harmless, and it also drops this source from voice counting.
			if( IsDestroyTrigger == false ) {
				StopAllCoroutines();
				AudioSourceCmp.Stop();

				IsDestroyTrigger = true;
				Destroy( gameObject );
			}
		}

		//---SoundManagerの破棄に巻き込まれた(SoundManager側の処理では破棄しない)
		public void	SetDestroyWithManagerDestroy()
		{
			// This path does not set IsDestroyTrigger or stop coroutines itself; OnDestroy does
			// the stopping and reports to the manager.
			IsDestroyWithManagerDestroy = true;

			Destroy( gameObject );
		}

		
		//---オブジェクトの破棄時
		private void	OnDestroy()
		{
			StopAllCoroutines();
			AudioSourceCmp.Stop();
			
			// Releases streamed data a second time in case the object was destroyed without going
			// through Play's end or Stop.
			if( AudioSourceCmp != null && AudioSourceCmp.clip != null && AudioSourceCmp.clip.preloadAudioData == false && AudioSourceCmp.clip.loadState != AudioDataLoadState.Unloaded ) {
				AudioSourceCmp.clip.UnloadAudioData();
			}

			if( Singleton<SoundManager>.IsValid() ) {
				// Reports to the manager only while its singleton still exists, so the manager can
				// remove this source from its list.
				Singleton<SoundManager>.I.DestroySound( this );
			}
		}


		//---音量再設定
		private void	ResetSourceVolume()
		{
			if( AudioSourceCmp != null ) {
				//ミュート加算分割比率反映
				float allVolRatio = 1.0f;
				// Example: base 0.8, control 0.5, mute product 0.6, both fades 1, offsets 0.1
				// gives 0.8*0.5*0.6 + 0.1 = 0.34, and the result is then clamped to 0..1.
				if( MuteConstantProcRatio.Count > 0 ) {
					foreach( float v in MuteConstantProcRatio.Values ) {
						allVolRatio *= v; 
					}
				}

				//ボリューム加算分反映
				float addVolumeTotal = 0.0f;
				if( AddVolumeConstantProcVal.Count > 0 ) {
					foreach( float v in AddVolumeConstantProcVal.Values ) {
						addVolumeTotal += v; 
					}
				}

				//通常ボリューム、操作ボリュームの比率とミュート等でのボリューム比率、フェードギミックを反映
				float volume = SourceVolume * ControlVolumeRatio * allVolRatio * FadeOutDestroyVolumeRatio * FadeInVolumeRatio + addVolumeTotal;
				if( volume < 0.0f ) { volume = 0.0f; }
				else if( volume > 1.0f ) { volume = 1.0f; }

				AudioSourceCmp.volume = volume;
			}
		}

		//---ミュート
		public void	SetSourceMute( bool mute )
		{
			AudioSourceCmp.mute = mute;
		}

		//ミュート中か
		public bool	IsSourceMute()
		{
			return AudioSourceCmp.mute;
		}


		//---ボイスリミットチェック
		public bool	CheckVoiceLimit()
		{
			//ボイス制限の最大値を取得
			if( Singleton<SoundManager>.I.GetSoundGroupMaxVoice( SoundGroupName ) < 0 ) {
				return true;	//制限なしは即許可
			}

			// Returning true means this source may play; false means it should not.
			List<SoundSource> srcList = Singleton<SoundManager>.I.GetSoundSourceList();

			int	nowVoice = 0;
			// Start above any real priority so the first counted source sets it; after the loop
			// this holds the smallest (lowest-priority) value among live sources of this group.
			int	maxPrio = 0x00010000;
			// Sources that already have IsDestroyTrigger set are skipped, so sources in the middle
			// of being destroyed do not use up voices.
			for( int i = 0; i < srcList.Count; i++ ) {
				if( srcList[ i ].GetIsDestroyTrigger() == false && srcList[ i ].GetSoundGroupName() == SoundGroupName ) {
					int prio = srcList[ i ].GetPriority();
					if( prio < maxPrio ) {
						maxPrio = prio;
					}
					nowVoice++;
				}
			}

			// Eviction happens only when the live count has reached the group maximum.
			if( Singleton<SoundManager>.I.GetSoundGroupMaxVoice( SoundGroupName ) <= nowVoice ) {
				//指定音源の優先度が低い時はキャンセル
				if( maxPrio > Priority ) {
					return false;
				}
				//同優先度の場合は長く再生してるものから変える
				else {
					// Among the lowest-priority sources the one with the longest PlayTime is
					// dropped. PlayTime counts only frames after Play started, so a delayed source
					// still waiting reads 0 and is the last to be chosen.
					float	maxTime = -1.0f;
					SoundSource longestTimeSource = null;
					for( int i = 0; i < srcList.Count; i++ ) {
						if( srcList[ i ].GetSoundGroupName() == SoundGroupName && srcList[ i ].GetIsDestroyTrigger() == false && srcList[ i ].GetPriority() == maxPrio ) {
							if( maxTime < srcList[ i ].GetPlayTime() ) {
								maxTime = srcList[ i ].GetPlayTime();
								longestTimeSource = srcList[ i ];
							}
						}
					}

					// If no source matches, nothing is evicted and the request is refused.
					if( longestTimeSource == null ) { return false; }		//なにかがおかしい時
					longestTimeSource.SetDestroy();

				}
			}

			return true;
		}

	}
}
