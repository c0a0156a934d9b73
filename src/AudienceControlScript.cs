/*
 * Plays crowd sounds for one side of a match: a background chant layer plus one-shot reaction
 * sounds triggered by game events. Setup must run before Update, since it builds the per-event
 * settings table and the TrgEventPrioPlayClass gate that Update and SetTrgEvent use. SetTrgEvent
 * asks the gate whether a reaction may play, plays it, and can briefly lower or raise the current
 * chant. SetChantChangeTrgEvent only reserves a chant type and duration. ChantChangeProc consumes
 * that reservation on the next Update and otherwise alternates between a chant phase and a silent
 * phase, with every timer counting down by Time.deltaTime.
 */
using UnityEngine;
using System.Collections.Generic;

using Soccer.Common;

public class AudienceControlScript : MonoBehaviour
{
    //** ------------------------------------------------------------------------------------- **//
    //**	Class																				  **//
    //** ------------------------------------------------------------------------------------- **//
    public enum TRGEVENT {
        NONE = 0,
        OUR_DRIBBLE_PULLOUT,
        OUR_DRIBBLE_ENEMYPENALTYAREA,
        OUR_TACKLE,
        OUR_TACKLE_TAKEBALL,
        OUR_SHOOT_ENEMYAREA,
        OUR_SHOOT_ENEMYPENALTYAREA,
        OUR_SHOOT_ENMEMYGK_CATCH,
        OUR_SHOOT_SUCCESS,
        OUR_GK_CATCH_OURPENALTYAREA_ENEMY_SHOOT,
        ENM_DRIBBLE_PULLOUT,
        ENM_DRIBBLE_OURPENALTYAREA,
        ENM_TACKLE,
        ENM_TACKLE_TAKEBALL,
        ENM_SHOOT_OURAREA,
        ENM_SHOOT_OURPENALTYAREA,
        ENM_SHOOT_OURGK_CATCH,
        ENM_SHOOT_SUCCESS,
        ENM_GK_CATCH_OURPENALTYAREA_OUR_SHOOT,
        ENM_YELLOWCARD,
        ENM_REDCARD,
        ENM_FOUL,
        OUR_FOUL,
        OUR_YELLOWCARD,
        OUR_REDCARD,
        OUR_SUBSTITUTION,
        ENM_SUBSTITUTION,
        OUR_WIN,
        OUR_NEAR_GOAL_GOALLINE,
        OUR_HIT_GOALPOST,
        ENM_NEAR_GOAL_GOALLINE,
        ENM_HIT_GOALPOST,
        ADDED_DATA208,
        ADDED_DATA209,
        ADDED_DATA210,
        _MAX
    }

    /// <summary>
    /// The ordinal of each value is used as the key into mSoundChantModels in
    /// SetChantChangeTrgEvent.
    /// </summary>
    public enum CHANTTRGEVENT {
        NONE = 0,
        KICKOFF,
        GOAL_WIN_NOW,
        GOAL_LOSE_NOW,
        OUR_SETPLAY,
        ENM_SETPLAY,
        WINNING,
        DEFEATED,
        _MAX
    }

    /// <summary>
    /// The ordinals of CHANT through CHANCE index ChantSoundSourceName, so that array needs an
    /// entry at every index that gets reserved. NONE marks that nothing is reserved or playing.
    /// </summary>
    public enum CHANTTYPE {
        NONE = -1,
        CHANT = 0,
        CHEER = 1,
        OVERCOME = 2,
        PILEUP = 3,
        CHANCE = 4,
        _MAX
    };

    [SerializeField]
    private Dictionary<int, TrgEventDataClass> TrgEventData = new Dictionary<int, TrgEventDataClass>();

    [System.Serializable]
    public class TrgEventDataClass
    {
        public string	SoundName;
        public float	MuteRatio;
        public float	AddVolumeVal;
        public float	MuteTime;
        public float	CanSameEventTime;
        public float	CanNotSameEventTime;
        public int		CanPlayRandomPer;
        public float	CanPlayRandomInterval;
        public float	HomeVolume;
        public float	AwayVolume;

        public TrgEventDataClass()
        {
            SoundName = string.Empty;
            MuteRatio = 1f;
            AddVolumeVal = 0f;
            MuteTime = 0f;
            CanSameEventTime = 0.5f;	//** イベントが同じならば、再生を許可する
            CanNotSameEventTime = 1f;	//** イベントが違う場合でも、再生を許可する
            CanPlayRandomPer = 50;
            CanPlayRandomInterval = 0.5f;
            HomeVolume = 1f;
            AwayVolume = 1f;
        }
    }

    /// <summary>
    /// Gate for reaction sounds. It remembers the last reaction played, its event and player, and
    /// how long repeats are blocked, plus a list of event and player pairs whose random roll
    /// recently failed.
    /// </summary>
    public class TrgEventPrioPlayClass
    {
        public TrgEventPrioPlayClass()
        {
            PlayingSoundSource	= null ;
            PlayingTime			= 0f ;
            TrgEventType		= TRGEVENT.OUR_DRIBBLE_PULLOUT ;
            CanSameEventTime	= -1f ;
            CanNotSameEventTime	= -1f ;
            TrgPlayerGO					= null ;
            // The list is created by its field initializer, which runs before this constructor
            // body, so Clear is valid here.
            LotteryInterval.Clear() ;
        }

        /// <summary>
        /// イベントを上書きして再生可能かの戻り値
        /// </summary>
        /// <param name="newTrgEventType"></param>
        /// <returns></returns>
        public bool OverrideTrgEvent(
            TRGEVENT newTrgEventType, GameObject playerGO,
            int canPlayRandomPer, float lotteryIntervalTime )
        {
            // With no reaction playing, any event may play. Otherwise a repeat of the same event
            // from the same player waits until CanSameEventTime has counted below zero, and any
            // other event waits for CanNotSameEventTime. Both count down only while the sound
            // plays.
            bool playable = false ;

            if( PlayingSoundSource == null )
            {
                playable = true ;
            }
            else
            {
                if( ( newTrgEventType == TrgEventType ) &&
                    ( TrgPlayerGO == playerGO ) )
                {
                    if( CanSameEventTime < 0f )
                    {
                        playable = true ;
                    }
                }
                else
                {
                    if( CanNotSameEventTime < 0f )
                    {
                        playable = true ;
                    }
                }
            }

            if( playable == true )
            {
                // A pair still inside its lottery interval is rejected without a roll.
                if( IsLotteryInterval(newTrgEventType, playerGO) == false )
                {
                    // Random.Range with int arguments returns 0 to 99, so the test passes on
                    // canPlayRandomPer + 1 values out of 100: 50 gives a 51% chance, 0 still gives
                    // 1%, and 99 or more always passes. A failed roll blocks the same event and
                    // player for lotteryIntervalTime seconds; a passed roll sets no block.
                    if( Random.Range( 0, 100 ) <= canPlayRandomPer )
                    {
                        return ( true );
                    }
                    else
                    {
                        SetLotteryInterval(newTrgEventType, playerGO, lotteryIntervalTime);
                    }
                }
            }

            return ( false );
        }

        /// <summary>
        /// 再生SoundSourceの登録
        /// </summary>
        /// <param name="trgEventType"></param>
        /// <param name="soundSrc"></param>
        public void SetPlayedSound( indigo.SoundManager.SoundSource soundSrc, TRGEVENT newTrgEventType, GameObject playerGO,
            float canSameEventTime, float canNotSameEventTime )
        {
            // Restarts both repeat windows from the event's settings. With CanSameEventTime 0.5,
            // the same event from the same player is refused for the first 0.5 s of playback.
            PlayingSoundSource	= soundSrc ;
            TrgEventType		= newTrgEventType ;
            TrgPlayerGO			= playerGO ;
            PlayingTime			= 0f ;
            CanSameEventTime	= canSameEventTime ;
            CanNotSameEventTime	= canNotSameEventTime ;
        }

        /// <summary>
        /// キャンセルされた抽選時に時間を設定
        /// </summary>
        /// <param name="playerGO"></param>
        /// <param name="time"></param>
        private void SetLotteryInterval(TRGEVENT newTrgEventType, GameObject playerGO, float remainTime)
        {
            TrgEventLotteryIntervalClass lotteryIntervalClass = new TrgEventLotteryIntervalClass();

            lotteryIntervalClass.RemainTime = remainTime;
            lotteryIntervalClass.TrgEventType = newTrgEventType;
            lotteryIntervalClass.TrgPlayerGO = playerGO;

            LotteryInterval.Add(lotteryIntervalClass);
        }

        /// <summary>
        /// playerGOが抽選中かのフラグ戻り値
        /// </summary>
        /// <param name="playerGO"></param>
        /// <returns></returns>
        private bool IsLotteryInterval(TRGEVENT newTrgEventType, GameObject playerGO)
        {
            // Matches on both event type and player object, so the same event from another player
            // is not blocked.
            foreach (TrgEventLotteryIntervalClass lotteryClass in LotteryInterval)
            {
                if(lotteryClass.TrgEventType == newTrgEventType)
                {
                    if(lotteryClass.TrgPlayerGO == playerGO)
                    {
                        return ( true );
                    }
                }
            }

            return ( false );
        }


        /// <summary>
        /// Update処理
        /// </summary>
        public void UpdateProc()
        {
            if( PlayingSoundSource != null )
            {
                // Once the sound manager reports the source is no longer enabled, the slot is
                // cleared so the next OverrideTrgEvent plays without waiting.
                if( Singleton<indigo.SoundManager.SoundManager>.I.IsEnableSound( PlayingSoundSource ) == false )
                {
                    PlayingSoundSource	= null ;
                    PlayingTime			= 0f ;
                    CanSameEventTime	= -1f ;
                    TrgPlayerGO					= null ;
                }
                else
                {
                    PlayingTime += Time.deltaTime ;
                    CanSameEventTime -= Time.deltaTime ;
                    CanNotSameEventTime -= Time.deltaTime ;
                }
            }

            // Expired lottery blocks are removed once their remaining time drops below zero.
            for (int i = 0; i < LotteryInterval.Count; i++)
            {
                LotteryInterval[i].RemainTime -= Time.deltaTime;
                if (LotteryInterval[i].RemainTime < 0f)
                {
                    LotteryInterval.Remove(LotteryInterval[i]);
                }
            }
        }

        public class TrgEventLotteryIntervalClass
        {
            public float		RemainTime;
            public TRGEVENT		TrgEventType;
            public GameObject	TrgPlayerGO;

            public TrgEventLotteryIntervalClass()
            {
            }
        }

        private indigo.SoundManager.SoundSource PlayingSoundSource;
        private float							PlayingTime;
        private TRGEVENT						TrgEventType;
        private float							CanSameEventTime;
        private float							CanNotSameEventTime;
        private GameObject						TrgPlayerGO;
        private List<TrgEventLotteryIntervalClass> LotteryInterval = new List<TrgEventLotteryIntervalClass>();
    }

    //** ------------------------------------------------------------------------------------- **//
    //**	IF																					  **//
    //** ------------------------------------------------------------------------------------- **//
    [SerializeField]
    private List<SoundAudienceTriggerModel.Param> mSoundAudienceTriggerModels;
    [SerializeField]
    private Dictionary<int, SoundChantModel.Param> mSoundChantModels;

    /// <summary>
    /// Replaces the models and resets all chant state. It must run before the first Update, because
    /// Update dereferences TrgEventRoutineClass.
    /// </summary>
    public void Setup(bool isHome, string playMixerGrp, string[] chantSoundSource, List<SoundAudienceTriggerModel.Param> soundAudienceTriggerModels, Dictionary<int, SoundChantModel.Param> soundChantModels)
    {
        mSoundAudienceTriggerModels = soundAudienceTriggerModels;
        mSoundChantModels = soundChantModels;

        IsHome = isHome ;
        IsChantChangeEnable = true ;
        PlayMixerGroupName = playMixerGrp ;
        ChantSoundSourceName = chantSoundSource ;

        EnvPlayPhase = 0 ;
        ChantPlayTimer = 0f ;

        // A CHANT reservation is set so the first ChantChangeProc starts the chant. Home sides
        // hold it for 25 to 35 seconds, away sides for 10 to 15.
        RsvChant = CHANTTYPE.CHANT;
        RsvChantTime = ( IsHome == true ) ?
            ( 25f + UnityEngine.Random.Range( 0f, 10f ) ) :
            ( 10f + UnityEngine.Random.Range(  0f,  5f ) ) ;

        TrgEventChangeTimer = 0f ;
        TrgEventRoutineClass = new TrgEventPrioPlayClass();

        PlayingChantSoundSource = null ;

        // Each row is stored under its Id, so a later row with the same Id replaces the earlier
        // one. Mute ratio and added volume come from the Home or Away columns according to IsHome.
        foreach( var soundAudienceTrigger in soundAudienceTriggerModels )
        {
            TrgEventData[ soundAudienceTrigger.Id ] = new TrgEventDataClass() ;

            TrgEventData[ soundAudienceTrigger.Id ].SoundName = soundAudienceTrigger.SoundSourceName ;

            if( IsHome == true )
            {
                TrgEventData[ soundAudienceTrigger.Id ].MuteRatio = soundAudienceTrigger.HomeMuteRatio ;
                TrgEventData[ soundAudienceTrigger.Id ].AddVolumeVal = soundAudienceTrigger.HomeAddVolume ;
            }
            else
            {
                TrgEventData[ soundAudienceTrigger.Id ].MuteRatio = soundAudienceTrigger.AwayMuteRatio ;
                TrgEventData[ soundAudienceTrigger.Id ].AddVolumeVal = soundAudienceTrigger.AwayAddVolume ;
            }

            TrgEventData[ soundAudienceTrigger.Id ].MuteTime = soundAudienceTrigger.VolumeChangeSecond ;

            TrgEventData[ soundAudienceTrigger.Id ].CanSameEventTime = soundAudienceTrigger.SameIntervalSecond ;
            TrgEventData[ soundAudienceTrigger.Id ].CanNotSameEventTime = soundAudienceTrigger.NotSameIntervalSecond ;

            TrgEventData[ soundAudienceTrigger.Id ].CanPlayRandomPer = soundAudienceTrigger.PlayPercent ;
            TrgEventData[ soundAudienceTrigger.Id ].CanPlayRandomInterval = soundAudienceTrigger.PlayNotIntervalSecond ;

            TrgEventData[ soundAudienceTrigger.Id ].HomeVolume = soundAudienceTrigger.HomeVolume ;
            TrgEventData[ soundAudienceTrigger.Id ].AwayVolume = soundAudienceTrigger.AwayVolume ;
        }
    }

    public void Finish()
    {
        // Destroys the chant outright without a fade. Reaction sounds held by the gate are not
        // touched.
        if( PlayingChantSoundSource != null )
        {
            PlayingChantSoundSource.SetDestroy() ;

            PlayingChantSoundSource = null ;
        }
    }

    public void SetChantChangeTrgEvent( CHANTTRGEVENT eventType )
    {
        // Indexing a Dictionary throws KeyNotFoundException if no model has this event's ordinal.
        // The name is matched case-insensitively, and any unrecognized name falls back to CHANT.
        string chantTypeName = mSoundChantModels[(int)eventType].ChantTypeName;
        switch(chantTypeName.ToLower())
        {
            case "chant":   RsvChant = CHANTTYPE.CHANT;     break;
            case "cheer":   RsvChant = CHANTTYPE.CHEER;     break;
            case "overcome":RsvChant = CHANTTYPE.OVERCOME;  break;
            case "pileup":  RsvChant = CHANTTYPE.PILEUP;    break;
            case "chance":  RsvChant = CHANTTYPE.CHANCE;    break;
            default:        RsvChant = CHANTTYPE.CHANT;     break;
        }

        // Only the reservation changes here; ChantChangeProc applies it on the next Update. For
        // example, a base of 20 and a random add of 10 give a duration between 20 and 30 seconds.
        RsvChantTime = mSoundChantModels[(int)eventType].TimeSecoundBase + UnityEngine.Random.Range(0f, mSoundChantModels[(int)eventType].TimeSecondAddRandom);
    }

    /// <summary>
    /// 引数：(int)eventType 
    /// 引数：playerGo      
    /// </summary>
    /// <param name="eventType"></param>
    /// <param name="playerGo"></param>
    public void SetTrgEvent( TRGEVENT eventType, GameObject playerGo )
    {
        // TrgEventData is indexed by the event ordinal, so an event with no row from Setup throws
        // KeyNotFoundException.
        if (TrgEventRoutineClass.OverrideTrgEvent(eventType, playerGo, TrgEventData[(int)eventType].CanPlayRandomPer, TrgEventData[(int)eventType].CanPlayRandomInterval) == true)
        {
            string soundName = TrgEventData[(int)eventType].SoundName;

            indigo.SoundManager.SoundSource soundSrc = Singleton<indigo.SoundManager.SoundManager>.I.CallSound(soundName, PlayMixerGroupName, 0f);

            // If the sound manager returns no source, the gate is not updated and no repeat window
            // starts.
            if (soundSrc != null)
            {
                soundSrc.SetVolume(IsHome ? TrgEventData[(int)eventType].HomeVolume : TrgEventData[(int)eventType].AwayVolume);

                TrgEventRoutineClass.SetPlayedSound(soundSrc, eventType, playerGo, TrgEventData[(int)eventType].CanSameEventTime, TrgEventData[(int)eventType].CanNotSameEventTime);

                if (PlayingChantSoundSource != null)
                {
                    // The chant is adjusted only when a chant is playing and MuteTime is positive.
                    // A ratio of exactly 1 skips its call, as does an added volume of exactly 0.
                    // With MuteTime 3, the calls get 0.2, 2.8 and 0.2 seconds.
                    if (TrgEventData[(int)eventType].MuteTime > 0f)
                    {
                        if (TrgEventData[(int)eventType].MuteRatio != 1f)
                        {
                            //タイミングの調整
                            PlayingChantSoundSource.SetMuteConstantTime(0.2f, TrgEventData[(int)eventType].MuteTime - 0.2f, 0.2f, TrgEventData[(int)eventType].MuteRatio);
                        }
                        if (TrgEventData[(int)eventType].AddVolumeVal != 0f)
                        {
                            //タイミングの調整
                            PlayingChantSoundSource.AddVolumeConstantTime(0.2f, TrgEventData[(int)eventType].MuteTime - 0.2f, 0.2f, TrgEventData[(int)eventType].AddVolumeVal);
                        }
                    }
                    // TrgEventChangeTimer is set to MuteTime whenever a chant is playing, even
                    // when MuteTime is zero, and TrgEventProc counts it down each frame.
                    TrgEventChangeTimer = TrgEventData[(int)eventType].MuteTime;
                }
            }
        }
    }

    public void SetSourceMute( bool mute )
    {
        if( PlayingChantSoundSource != null )
        {
            PlayingChantSoundSource.SetSourceMute( mute ) ;
        }

        // Muting also freezes ChantChangeProc, so chant timers and reservations hold until
        // unmuted.
        IsChantChangeEnable = ( mute == true ) ? ( false ) : ( true ) ;
    }

    /// <summary>
    /// Runs the event timer, then the chant logic, then the gate's countdowns each frame. Setup
    /// must have run first or TrgEventRoutineClass is null.
    /// </summary>
    void Update()
    {
        TrgEventProc() ;
        ChantChangeProc() ;
        TrgEventRoutineClass.UpdateProc() ;
    }

    void TrgEventProc()
    {
        TrgEventChangeTimer -= Time.deltaTime ;
    }

    void ChantChangeProc()
    {
        if( IsChantChangeEnable == false ) {
            return ;
        }

        // A reservation for the chant already playing does not restart it. It only extends the
        // remaining time to at least the reserved duration.
        if( RsvChant != CHANTTYPE.NONE ) {
            if( RsvChant == PlayingChant ) {
                if( ChantPlayTimer < RsvChantTime ) {
                    ChantPlayTimer = RsvChantTime ;
                }
                RsvChant = CHANTTYPE.NONE ;
            } else {
                // The current chant fades out before the new one is requested. If the sound
                // manager is not valid, the reservation is kept and retried next frame. If
                // CallSound returns null, the old chant is already fading and the reservation is
                // likewise retried.
                ChantChangeProc_SetFadeout() ;

                if(Singleton<indigo.SoundManager.SoundManager>.IsValid()==true)
                {
                    indigo.SoundManager.SoundSource soundSrc = Singleton<indigo.SoundManager.SoundManager>.I.CallSound( ChantSoundSourceName[ (int)RsvChant ], ChantChangeProc_cb1, PlayMixerGroupName, 0f ) ;
                    if( soundSrc == null ) {
                        return ;
                    }

                    PlayingChantSoundSource = soundSrc.SetVolume( ( IsHome == true ) ? ( 1.00f ) : ( 1.00f ) ) ;
                    PlayingChant = RsvChant ;
                    RsvChant = CHANTTYPE.NONE ;
                    // A new chant starts its countdown from the reserved duration in phase 0.
                    ChantPlayTimer = RsvChantTime ;

                    EnvPlayPhase = 0 ;
                }
            }
        }

        // Phase 0 plays the current chant until ChantPlayTimer expires, then fades it out and
        // waits through 5 to 20 seconds of silence in phase 1. Phase 1 then starts the base CHANT
        // for 10 to 35 seconds and returns to phase 0.
        switch( EnvPlayPhase ) {
            case 0:
                ChantPlayTimer -= Time.deltaTime ;
                if( ChantPlayTimer < 0f ) {
                    ChantChangeProc_SetFadeout() ;

                    PlayingChant = CHANTTYPE.NONE ;
                    ChantPlayTimer = 5f + UnityEngine.Random.Range( 0f, 15f ) ;
                    EnvPlayPhase = 1 ;
                }
                break ;
            case 1:
                ChantPlayTimer -= Time.deltaTime ;
                if( ChantPlayTimer < 0f ) {
                    ChantChangeProc_SetFadeout() ;

                    // When the sound manager is not valid, the timer stays below zero, so the
                    // restart is tried again each frame.
                    if(Singleton<indigo.SoundManager.SoundManager>.IsValid()==true)
                    {
                        indigo.SoundManager.SoundSource chantSrc = Singleton<indigo.SoundManager.SoundManager>.I.CallSound(
                            ChantSoundSourceName[ (int)CHANTTYPE.CHANT ],
                            ChantChangeProc_cb1,
                            PlayMixerGroupName, 0f ) ;
                        // PlayingChant becomes CHANT even when CallSound returned null, so a later
                        // CHANT reservation only extends the timer.
                        PlayingChantSoundSource = ( chantSrc != null ) ? chantSrc.SetVolume( ( IsHome == true ) ? ( 1.00f ) : ( 1.00f ) ) : null ;
                        PlayingChant = CHANTTYPE.CHANT ;
                        ChantPlayTimer = 10f + UnityEngine.Random.Range( 0f, 25f ) ;
                        EnvPlayPhase = 0 ;
                    }
                }
                break ;
        }
    }
    /// <summary>
    /// Passed to CallSound as its callback; it fades the given source in over 1 second.
    /// </summary>
    void ChantChangeProc_cb1( indigo.SoundManager.SoundSource scr )
    {
        scr.SetFadeIn( 1.00f ) ;
    }
    void ChantChangeProc_SetFadeout()
    {
        // Fades the chant out over 2 seconds and drops the reference, so SetTrgEvent,
        // SetSourceMute and Finish no longer act on it.
        if( PlayingChantSoundSource != null ) {
			PlayingChantSoundSource.SetFadeOutDestroy( 2.00f );
            PlayingChantSoundSource = null ;
        }
    }

    private bool IsHome ;

    // ==========================================================================================

    private bool IsChantChangeEnable ;

    private indigo.SoundManager.SoundSource PlayingChantSoundSource = null ;
    private CHANTTYPE						PlayingChant = CHANTTYPE.NONE ;
    private string							PlayMixerGroupName ;
    private string[]						ChantSoundSourceName ;
    private int								EnvPlayPhase = 0 ;
    private float							ChantPlayTimer ;

    private CHANTTYPE						RsvChant = CHANTTYPE.NONE ;
    private float							RsvChantTime ;

    private float							TrgEventChangeTimer ;
    private TrgEventPrioPlayClass			TrgEventRoutineClass ;
}
