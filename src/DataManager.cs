/*
 * Holds the app's runtime state: a nested Scene object with the selections and results that
 * screens pass to each other, a Time helper that estimates server time from one sync, and account,
 * common and config data read from and written to SaveData. Init creates the Scene and Time
 * objects, and SetInitialData must then receive the server's top response before server time means
 * anything. SetInitialData also sets the flag that SendFailedSaveError coroutines wait on before
 * they report. Sound source settings, uniforms and the town master are each stored as a "version"
 * int plus a "value" JSON string under their own key, and ClearCache resets all three to version 0
 * with empty text. Once AddEventListener has run, OnModelCacheNotify copies config from user model
 * updates.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using UnityEngine;
using indigo.SoundManager;
using Soccer;
using indigo;
using Soccer.Common;
using Soccer.UIScene;


/// <summary>
/// 動的データ取り扱いのためのマネージャ
/// アプリケーションを閉じる時に保存される静的データはSaveDataクラスで取り扱うこと
/// </summary>
public class DataManager : Singleton<DataManager>, Soccer.Common.IModelEventLisitener<Soccer.Common.UserModel.Param>
{
    /// <summary>
    /// Per-session selections handed between screens. Most values live only in memory, but
    /// SelectAreaId and IsShowCardBonus go through PlayerPrefs, so they survive a restart.
    /// </summary>
    [System.Serializable]
    public class Scene
	{
        /// <summary>
        /// PlayerPrefs key behind SelectAreaId. Renaming it leaves values already stored on devices
        /// under the old key.
        /// </summary>
        const string SEL_AREA_ID_KEY = "SEL_AREA_ID";

        public Soccer.Common.UserQuestContinueModelAbstract.Param m_Continue;
        public int continueOwnScore;
        public int continueOppScore;

        public Soccer.Common.GameMatchModel.Param GameMatchModel
        {
            get { return _gameMatchData; }
            set { _gameMatchData = value; }
        }

        public bool QuestClearResult
        {
            get { return _questClearResult; }
            set { _questClearResult = value; }
        }

        public Soccer.UIScene.QuestResultData QuestResultData
        {
            get { return _questResultData; }
            set { _questResultData = value; }
        }

        public Soccer.Common.AjaxLeagueController.Clear.Model.Param LeagueResultData
        {
            get { return _leagueRersultData; }
            set { _leagueRersultData = value; }
        }

        public bool QuestIsLeague
        {
            get { return _questIsLeague; }
            set { _questIsLeague = value; }
        }

        public DataManager.MatchType MatchType
        {
            get { return _matchType; }
            set { _matchType = value; }
        }

        public string OverrideBGMName
        {
            get { return _overrideBGMName; }
            set { _overrideBGMName = value; }
        }

        /// <summary>
        /// Lazy load: the first get parses the saved town JSON through LoadTownMastar.
        /// SaveTownMasterVersion sets this to null, so the next get reads the newly saved JSON.
        /// </summary>
        public Soccer.Common.AjaxTownController.Master.Model.Param TownMasterModel
        {
            get 
            {
                if (_townMasterModel == null)
                {
                    _townMasterModel = Singleton<DataManager>.I.LoadTownMastar();
                }
                return _townMasterModel;
            }
            set { _townMasterModel = value; }
        }


        public bool IsTutoEvent
        {
            get { return this._isTutoEvent; }
            set { this._isTutoEvent = value; }
        }

        public int SelectQuestStageId
        {
            get { return this.mSelectQuestStageId; }
            set { this.mSelectQuestStageId = value; }
        }
        public int ScenarioSettingId
        {
            get { return this.mScenarioSettingId; }
            set { this.mScenarioSettingId = value; }
        }

        public bool QuestTopAreaMap
        {
            get { return this.mQuestTopAreaMap; }
            set { this.mQuestTopAreaMap = value; }
        }

        public bool QuestTopWorldMap
        {
            get { return this.mQuestTopWorldMap; }
            set { this.mQuestTopWorldMap = value; }
        }

        public int SelectEventPresentId
        {
            get { return this.mSelectEventPresentId; }
            set { this.mSelectEventPresentId = value; }
        }

        public int SelectGachaCabinetId
        {
            get { return this.mSelectGachaCabinetId; }
            set { this.mSelectGachaCabinetId = value; }
        }

        /// <summary>
        /// Every get and set goes straight to PlayerPrefs, with a default of 0. The value therefore
        /// outlives this Scene instance and InitTempVariableQuestMap.
        /// </summary>
        public int SelectAreaId
        {
            get { return PlayerPrefs.GetInt(SEL_AREA_ID_KEY, 0); }
            set { PlayerPrefs.SetInt(SEL_AREA_ID_KEY, value); }
        }

        public int SelectQuestEventId
        {
            get { return this.mSelectQuestEventId; }
            set { this.mSelectQuestEventId = value; }
        }

        public int SelectQuestPortal
        {
            get { return this.mSelectedQuestPortal; }
            set { this.mSelectedQuestPortal = value; }
        }

        public int ForceQuestPortal
        {
            get { return this.mForceQuestPortal; }
            set { this.mForceQuestPortal = value; }
        }

        /// <summary>
        /// Only difficulty 1 reads as true. Setting false writes 2, and any other value set through
        /// SelectQuestDifficulty (3, for example) also reads as false.
        /// </summary>
        public bool SelectQuestNormal
        {
            get { return this.mSelectQuestDifficulty == 1 ? true : false; }
            set { this.mSelectQuestDifficulty = value ? 1 : 2;}
        }

        public int SelectQuestDifficulty
        {
            get { return this.mSelectQuestDifficulty; }
            set { this.mSelectQuestDifficulty = value; }
        }

        public int SelectQuestNewEventCount
        {
            get { return this.mSelectQuestNewEventCount; }
            set { this.mSelectQuestNewEventCount = value; }
        }

        public int SelectQuestWorldId
        {
            get { return this.mSelectQuestWorldId; }
            set { this.mSelectQuestWorldId = value; }
        }

        public int SelectQuestAreaId
        {
            get { return this.mSelectQuestAreaId; }
            set { this.mSelectQuestAreaId = value; }
        }

        public int RunQuestStageId
        {
            get { return this.mRunQuestStageId; }
            set { this.mRunQuestStageId = value; }
        }

        public int SelectEventWorldId
        {
            get { return this.mSelectEventWorldId; }
            set { this.mSelectEventWorldId = value; }
        }

        public long SecretAreaTownMissionId
        {
            get { return this.mSecretAreaTownMissionId; }
            set { this.mSecretAreaTownMissionId = value; }
        }

        /// <summary>
        /// Remembers one league id under a PlayerPrefs key and returns true only when the id
        /// differs from the stored one. For example, calls with 5, 5, 6, 5 return true, false,
        /// true, true. The default of -1 makes the first call with any other id return true.
        /// </summary>
        public bool IsShowCardBonus( int leagueId )
        {
            if( PlayerPrefs.GetInt( "LCCL", -1 ) == leagueId )
            {
                return false;
            }

            PlayerPrefs.SetInt( "LCCL", leagueId );
            return true;
        }

        public int SelectQuestTeamId
        {
            get { return this.mSelectQuestTeamId; }
            set { this.mSelectQuestTeamId = value; }
        }

        /// <summary>
        /// One team per portal; a later call for the same portal overwrites the earlier choice.
        /// </summary>
        public void SetSelectQuestTeamIdForPortal( int portalId, int teamId )
        {
            if( this.mSelectQuestTeamIdForPortal.ContainsKey( portalId ) )
            {
                this.mSelectQuestTeamIdForPortal[portalId] = teamId;
            }
            else
            {
                this.mSelectQuestTeamIdForPortal.Add( portalId, teamId );
            }
        }

        /// <summary>
        /// Portals never set return 0. This is not the default of 2 that SelectQuestTeamId uses.
        /// </summary>
        public int GetSelectQuestTeamIdForPortal( int portalId )
        {
            if( this.mSelectQuestTeamIdForPortal.ContainsKey( portalId ) )
            {
                return this.mSelectQuestTeamIdForPortal[portalId];
            }
            else
            {
                return 0;
            }
        }
        
        public long[] BattleTrainingSelectPlayerIdList
        {
            get { return this.mBattleTrainingSelectPlayerIdList; }
            set { this.mBattleTrainingSelectPlayerIdList = value; }
        }

        public Soccer.UIScene.DeckData SelectedDeck
        {
            get
            {
                return this.mSelectedDeck;
            }
            set
            {
                this.mSelectedDeck = value;
            }
        }

        public bool isCallFromEventBanner
        {
            get
            {
                return this.mIsCallFromEventBanner;
            }
            set
            {
                this.mIsCallFromEventBanner = value;
            }
        }

        public Soccer.Common.AjaxLeagueController.Top.Model.Param LastLeagueModel
        {
            get
            {
                return this.mLastLeagueModel;
            }
            set
            {
                this.mLastLeagueModel = value;
            }
        }


        //ログインボーナス情報を返す。
        public Soccer.Common.AjaxUserController.Loginbonus.Model.Param GetLoginBonusParam()
        {
            return m_LoginBonusParam;
        }

        /// <summary>
        /// 変更先のシーンを元に、ログインボーナス情報をセットして、
        /// アップデート表示を行うかどうか変更させる。
        /// </summary>
        /// <param name="nextScene"></param>
        public void NextSceneCheckLoginBonus(SceneManager.Scene nextScene)
        {
            // The scene change happens inside the server callback, so this method returns before
            // any scene changes. GetLoginBonusParam returns null until the first response has been
            // stored.
            AjaxUserController.Loginbonus.Action(result =>
            {

                //ローカルに持つ。
                m_LoginBonusParam = result;
                // When update is true, the login bonus scene replaces nextScene, and nextScene is
                // not kept anywhere here.
                if (result.update)
                {
                    Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.LoginBonus, false);
                }
                else
                {
                    Singleton<SceneManager>.I.ChangeScene(nextScene, false);
                }
            });
        }

        public void InitTempVariable()
        {
            InitTempVariableQuestMap();
        }
        /// <summary>
        /// Resets the quest map selections to their entry defaults. Setting SelectAreaId also
        /// writes PlayerPrefs. Portals, ScenarioSettingId, the per-portal teams, the deck and the
        /// league model are left as they are.
        /// </summary>
        public void InitTempVariableQuestMap()
        {
            isCallFromEventBanner = false;

            QuestTopAreaMap = true;

            SelectQuestNewEventCount = 0;
            SelectQuestWorldId = 0;

            //クエスト画面に入った時点では通常
            SelectQuestDifficulty = 1;

            //クエスト画面に入った時点ではノーマル
            SelectQuestTeamId = 2;

            //名前でなくてIdでいい
            SelectAreaId = 0;
            //新クエスト　ワールドとエリアで選ぶのはやめたので
            SelectQuestEventId = 0;
            // The stage resets to 1, not 0, matching the field's initial value.
            SelectQuestStageId = 1;
            SelectEventPresentId = 0;
            // Null rather than an empty array, so readers must handle null.
            BattleTrainingSelectPlayerIdList = null; 

            // New instances replace the old ones, so anyone still holding the previous objects
            // will not see later changes.
            GameMatchModel = new Soccer.Common.GameMatchModel.Param();

            QuestResultData = new Soccer.UIScene.QuestResultData();

        }

        private string _overrideBGMName = string.Empty;

        [SerializeField]
        private Soccer.Common.GameMatchModel.Param _gameMatchData = new Soccer.Common.GameMatchModel.Param();
        [SerializeField]
        private bool _questClearResult = true;
        [SerializeField]
        private QuestResultData _questResultData = new QuestResultData();
        private Soccer.Common.AjaxLeagueController.Clear.Model.Param _leagueRersultData;
        private bool _questIsLeague;
        private MatchType _matchType;



        private int mSelectQuestStageId = 1;
        private int mScenarioSettingId = 1;
        private bool mQuestTopAreaMap = true;
        private bool mQuestTopWorldMap = false;
        private int mSelectEventPresentId = 0;
        private int mSelectGachaCabinetId = 0;
        private int mSelectQuestEventId = 0;
        private int mSelectedQuestPortal = 0;
        private int mForceQuestPortal = 0;
        private int mSelectQuestNewEventCount = 0;
        private int mSelectQuestWorldId = 0;
        private int mSelectQuestAreaId = 0;
        private int mRunQuestStageId = 0;
        private int mSelectEventWorldId = 0;
        private int mSelectQuestDifficulty = 1;
        private int mSelectQuestTeamId = 2;
        /// <summary>
        /// InitTempVariableQuestMap never clears this, so per-portal choices last as long as this
        /// Scene instance.
        /// </summary>
        private readonly Dictionary<int, int> mSelectQuestTeamIdForPortal = new Dictionary<int, int>();
        private long mSecretAreaTownMissionId = 0;
        public long[] mBattleTrainingSelectPlayerIdList = null;
        private Soccer.UIScene.DeckData mSelectedDeck = null;
        private bool mIsCallFromEventBanner = false;
        private Soccer.Common.AjaxLeagueController.Top.Model.Param mLastLeagueModel = null;
        private Soccer.Common.AjaxUserController.Loginbonus.Model.Param m_LoginBonusParam = null;

        [SerializeField]
        private Soccer.Common.AjaxTownController.Master.Model.Param _townMasterModel = null;

        private bool _isTutoEvent = false;
    }

    /// <summary>
    /// None shares value 0 with OtherMatch, so the two cannot be told apart and default(MatchType)
    /// equals both.
    /// </summary>
    public enum MatchType
    {
        OtherMatch,                 // 通常の試合
        FriendMatchNotTown,         // 学校のない友好度マッチ
        FriendMatchTown,            // 学校のある友好度マッチ
        None = OtherMatch,          // 友好度マッチでない
    }

    //サーバ閉鎖状態
    public enum CloseStatus
    {
        //開放中
        None,
        //購入
        StopPurchase,
        //閉鎖中
        Close,
    }

    //サーバから返却された共通セーブデータ
    [SerializeField]
    private Soccer.Common.CommonSaveData m_Common;
    /// <summary>
    /// Set only through SetCloseStatus; it starts open.
    /// </summary>
    private CloseStatus closeStatus = CloseStatus.None;

    //暫定で利用・・・・消すな
    [SerializeField]
    private string m_Abc;

    /// <summary>
    /// Replaced by LoadSaveData or CreateAcountData. Until then it is a fresh default object.
    /// </summary>
    [SerializeField]
    private AccountSaveData m_Account = new AccountSaveData();

    [SerializeField]
    private ConfigData m_Config = new ConfigData();

    //ForceURLへの遷移をさせるためのもの
    private string forceURL = string.Empty;

    /// <summary>
    /// Init replaces this.
    /// </summary>
    [SerializeField]
    private Time timeData;
    /// <summary>
    /// Wraps deserialization of stored JSON: the stored strings must hold their list, dictionary or
    /// object under a "val" field, which callers then read back out.
    /// </summary>
    public class DummyModel<T>
    {
        public T val;
    }

    /// <summary>
    /// Only SetInitialData sets this, and nothing here resets it. SendFailedSaveError waits on it.
    /// </summary>
    [SerializeField]
    private bool m_IsExistsStartData = false;

    /// <summary>
    /// sceneData and timeData stay null until this runs, and SceneData, SetInitialData and
    /// SaveTownMasterVersion all depend on them.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        sceneData = new Scene();

        timeData = new DataManager.Time();
    }

    public CommonSaveData Common
    {
        get
        {
            return m_Common;
        }
    }
    public AccountSaveData Account
    {
        get
        {
            return m_Account;
        }
    }
    public ConfigData Config
    {
        get { return m_Config; }
    }

    /// <summary>
    /// The setter ignores null and empty strings, so once a value is set it cannot be cleared
    /// through this property.
    /// </summary>
    public string Abc
    {
        get
        {
            return m_Abc;
        }
        set
        {
            if(!string.IsNullOrEmpty(value))
            {
                m_Abc = value;
            }
        }
    }

    public Time TimeData
    {
        get { return timeData; }
    }

    public bool IsExistsStartData
    {
        get
        {
            return m_IsExistsStartData;
        }
    }

    private string AddColorToLog(string log)
    {
        return Util.Log.AddColorToLog(log, "yellow");
    }

    /// <summary>
    /// Estimates server time by storing the server clock and the local clock at one moment, then
    /// adding the local time that has passed since.
    /// </summary>
    public class Time
    {
        [SerializeField]
        private DateTime m_ServerTime;
        [SerializeField]
        private DateTime m_StartTime;

        public Time()
        {
        }

        /// <summary>
        /// m_StartTime is the local clock at the time of this call, which fixes the point that
        /// GetServerNow measures elapsed time from.
        /// </summary>
        public void SetServerTime(DateTime serverTime, DateTime startAt)
        {
            m_ServerTime = serverTime;
            m_StartTime = DateTime.Now;
        }

        /// <summary>
        /// Example: if the server time was 12:00:00 when the local clock read 09:00:00, then at
        /// local 09:00:30 this returns 12:00:30. Moving the device clock after the sync shifts the
        /// result.
        /// </summary>
        public DateTime GetServerNow()
        {
            var now = DateTime.Now;
            System.TimeSpan addTimeSpan = (now - m_StartTime);

            return m_ServerTime + addTimeSpan;
        }

        /// <summary>
        /// The Unix epoch is built with an unspecified kind and converted with ToLocalTime, which
        /// treats it as UTC. The result is true only while the estimated server time is strictly
        /// before the given second; at the exact moment it is false.
        /// </summary>
        public bool IsInTime(long unixSecond)
        {
            return DateTime.Compare(GetServerNow(),new DateTime(1970,1,1).ToLocalTime() + System.TimeSpan.FromSeconds(unixSecond))<0;
        }

        /// <summary>
        /// Example: in a UTC+9 zone, 86400 gives "1970年1月2日 09:00".
        /// </summary>
        public string GetTimeStringFormLong(long unixsec)
        {
            return (new DateTime(1970,1,1).ToLocalTime() + System.TimeSpan.FromSeconds(unixsec)).ToString("yyyy年M月d日 HH:mm");
        }
        /// <summary>
        /// Same conversion as above, formatted with slashes; 86400 in UTC+9 gives "1970/1/2 09:00".
        /// </summary>
        public string GetTimeStringFormLongSlash(long unixsec)
        {
            return (new DateTime(1970,1,1).ToLocalTime() + System.TimeSpan.FromSeconds(unixsec)).ToString("yyyy/M/d HH:mm");
        }
    }

    /// <summary>
    /// ロードデータなければfalse
    /// </summary>
    /// <returns></returns>
    public bool LoadSaveData()
    {
        // Migration step: data under AccountOther is copied over the main key and the old key is
        // deleted. Any failure here returns false before the normal load and is reported as a save
        // error.
        if(SaveData.HasKey(SaveData.Key.AccountOther))
        {
            try
            {
                SaveData.SetData(SaveData.SaveDataKey, SaveData.GetData<AccountSaveData>(SaveData.Key.AccountOther));
                try
                {
                    SaveData.DeleteKey(SaveData.Key.AccountOther);
                    SaveData.Save();
                }
                catch(System.Exception e)
                {
                    StartCoroutine(SendFailedSaveError(e,false));
                    return false;
                }
            }
            catch(System.Exception e)
            {
                StartCoroutine(SendFailedSaveError(e,false));
                return false;
            }
        }


        // With no main key, m_Account keeps its current value and the caller must create an
        // account.
        if(!SaveData.HasKey(SaveData.SaveDataKey)) return false;

        try
        {
            m_Account = SaveData.GetData<AccountSaveData>(SaveData.SaveDataKey);
            // If this read throws, m_Account has already been replaced even though the method
            // returns false.
            m_Common = SaveData.GetData<CommonSaveData>(SaveData.CommonSaveDataKey);

            // The cookie token is set only after both reads succeed.
            NetworkNative.setCookieToken(this.Account.Token);
            
            return true;
        }
        catch(System.Exception e)
        {
            // isLoad true selects the load-failure label in SendFailedSaveError.
            StartCoroutine(SendFailedSaveError(e,true));
            return false;
        }
    }

    //未登録の場合はaccountIdだけを設定した初期アカウントデータをつくる
    public void CreateAcountData()
    {
        // Overwrites any saved account with a fresh default and writes it at once.
        m_Account = new AccountSaveData();
        SaveAccountData();
    }

    public void SetAccountToken(string token,string userHash)
    {
        m_Account.Token = token;
        m_Account.UserHash = userHash;
        SaveAccountData();
    }
    public void SaveAccountData()
    {
        // SetData runs outside the try, so exceptions from it reach the caller; only Save failures
        // are reported.
        SaveData.SetData(SaveData.SaveDataKey, m_Account);
        try
        {
            SaveData.Save();
        }
        catch(System.Exception e)
        {
            StartCoroutine(SendFailedSaveError(e,false));
        }

    }
    public void SaveApplicationData()
    {
        SaveData.SetData(SaveData.CommonSaveDataKey, m_Common);
        try
        {
            SaveData.Save();
        }
        catch(System.Exception e)
        {
            StartCoroutine(SendFailedSaveError(e,false));
        }
    }
    public void SaveClearedTutorialId(int tutorialId)
    {
        // The tutorial id is both the sub-key and the stored value; IsSavedTutorialId checks that
        // they match.
        SaveData.SetInt(SaveData.TutorialSaveDataKey, tutorialId.ToString(), tutorialId);

        try
        {
            SaveData.Save();
        }
        catch(System.Exception e)
        {
            StartCoroutine(SendFailedSaveError(e,false));
        }
    }
    public void RemoveClearedTutorialId(int tutorialId)
    {
        // No Save call here, so the deletion reaches storage only when something later calls
        // SaveData.Save.
        SaveData.DeleteKey(SaveData.TutorialSaveDataKey, tutorialId.ToString());
    }
    public bool IsSavedTutorialId(int tutorialId)
    {
        // Example: after SaveClearedTutorialId(3), the stored 3 equals 3, so this is true. An id
        // that was never saved reads as the default -1, so only an id of -1 matches without being
        // saved.
        return SaveData.GetInt(SaveData.TutorialSaveDataKey, tutorialId.ToString(), -1) == tutorialId;
    }

    /// <summary>
    /// Writes the version and the JSON. Only after Save succeeds and the text is non-empty does it
    /// parse the JSON back and push it to SoundManager. The empty text that ClearCache passes
    /// stores version 0 and leaves SoundManager unchanged.
    /// </summary>
    public void SaveSoundSourceSettingVersion(int version, string soundSourceSettings)
    {
        SaveData.SetInt(SaveData.SoundSourceSettingVersionSaveDataKey, "version", version);
        SaveData.SetString(SaveData.SoundSourceSettingVersionSaveDataKey, "value", soundSourceSettings);
        try
        {
            SaveData.Save();

            if( ! string.IsNullOrEmpty( soundSourceSettings ) )
            {
                // Parse errors from LoadSoundSourceSettings land in the same catch and are
                // reported as save failures.
                Singleton<SoundManager>.I.SetSoundSourceData(this.LoadSoundSourceSettings());
            }
        }
        catch(System.Exception e)
        {
            StartCoroutine(SendFailedSaveError(e,false));
        }
    }

    public int LoadSoundSourceSettingVersion()
    {
        // 0 when nothing has been stored; ClearCache also writes 0.
        return SaveData.GetInt(SaveData.SoundSourceSettingVersionSaveDataKey, "version", 0);
    }

    public List<SoundSourceSettingModel.Param> LoadSoundSourceSettings()
    {
        string s = SaveData.GetString(SaveData.SoundSourceSettingVersionSaveDataKey, "value", string.Empty);
        return JSONSerializer.Deserialize<DummyModel<List<SoundSourceSettingModel.Param>>>(s).val;
    }

    /// <summary>
    /// Same storage pattern as the sound settings. The uniforms are parsed straight from the
    /// argument and handed to ChrModelManager; SetExtParams runs only in LoadUniforms.
    /// </summary>
    public void SaveUniformVersion(int version, string uniforms)
    {
        SaveData.SetInt(SaveData.UniformVersionSaveDataKey, "version", version);
        SaveData.SetString(SaveData.UniformVersionSaveDataKey, "value", uniforms);
        try
        {
            SaveData.Save();

            if( ! string.IsNullOrEmpty( uniforms ) )
            {
                Singleton<ChrModelManager>.I.Setup( JSONSerializer.Deserialize<DummyModel<Dictionary<int, UniformModel.Param>>>(uniforms).val );
            }
        }
        catch(System.Exception e)
        {
            StartCoroutine(SendFailedSaveError(e,false));
        }
    }

    public int LoadUniformVersion()
    {
        return SaveData.GetInt(SaveData.UniformVersionSaveDataKey, "version", 0);
    }

    public Dictionary<int, UniformModel.Param> LoadUniforms()
    {
        string s = SaveData.GetString(SaveData.UniformVersionSaveDataKey, "value", string.Empty);
        // Reads back the stored JSON, with an empty string as the default when nothing has been
        // stored.
        Dictionary<int, UniformModel.Param> uniforms = JSONSerializer.Deserialize<DummyModel<Dictionary<int, UniformModel.Param>>>(s).val;
        
        // 拡張データのデコード
        foreach( KeyValuePair<int, UniformModel.Param> item in uniforms )
        {
            // Decodes the extension data on each freshly deserialized entry before the dictionary
            // is returned.
            item.Value.SetExtParams();
        }

        return uniforms;
    }

    public void SaveTownMasterVersion(int version, string townJson)
    {
        SaveData.SetInt(SaveData.TownMasterVersionSaveDataKey, "version", version);
        SaveData.SetString(SaveData.TownMasterVersionSaveDataKey, "value", townJson);
        try
        {
            SaveData.Save();
            // Drops the cached model so the next TownMasterModel get parses the new JSON. If Save
            // throws, the old cache is kept.
            this.SceneData.TownMasterModel = null;
        }
        catch(System.Exception e)
        {
            StartCoroutine(SendFailedSaveError(e,false));
        }
    }

    /// <summary>
    /// 保存しているおくにIDの取得
    /// </summary>
    /// <returns></returns>
    public int LoadTownMasterVersion()
    {
        return SaveData.GetInt(SaveData.TownMasterVersionSaveDataKey, "version", 0);
    }

    public AjaxTownController.Master.Model.Param LoadTownMastar()
    {
        string s = SaveData.GetString(SaveData.TownMasterVersionSaveDataKey, "value", string.Empty);
        // This is what TownMasterModel's lazy getter calls.
        return JSONSerializer.Deserialize<DummyModel<AjaxTownController.Master.Model.Param>>(s).val;
    }

    public CloseStatus GetCloseStatus()
    {
        return this.closeStatus;
    }

    public void SetCloseStatus(int closeStatus)
    {
        // Casts the int as it is: 0 is None, 1 is StopPurchase, 2 is Close, and any other value
        // gives a CloseStatus that matches none of these names.
        this.closeStatus = (CloseStatus)closeStatus;
    }

    public string ForceURL
    {
        get
        {
            return this.forceURL;
        }
        set
        {
            this.forceURL = value;
        }
    }

    public void SetInitialData(Soccer.Common.AjaxTopController.Top.Model.Param result)
    {
        // Setting this releases any SendFailedSaveError coroutines that are waiting.
        m_IsExistsStartData = true;

        var now  = System.DateTime.Now;
        var tmpServerTime = result.ServerTime;
        // Example: a ServerTime of 12:00:00.000 with a DelayMillseconds of 250 stores 12:00:00.250
        // as the server time at this moment.
        var serverTime = tmpServerTime.AddMilliseconds(result.DelayMillseconds);

        timeData.SetServerTime(serverTime,result.StartAt);

        
        // 端末データはアカウント削除時に消える。	
        if( ! this.Account.IsRegistered() ) 
        {	
            // Only for accounts that are not registered. For registered ones the directory is left
            // alone.
            BundleInfoModel.CreateCacheDirectory();	
        }

        mVersionId = result.versionId;
        // Goes through the private setter, which also forwards the value to AssetBundleManager.
        OptimizationVersion = result.optVersion;
    }

    [SerializeField]
    private int mVersionId;
    public int VersionId { get { return mVersionId; } }

    [SerializeField]
    private int mOptimizationVersion;
    public int OptimizationVersion { 
        get { return mOptimizationVersion; }
        private set
        {
            // When AssetBundleManager is not valid, the value is still stored, but nothing here
            // forwards it to a manager created later.
            if(Singleton<AssetBundleManager>.IsValid())
            {
                Singleton<AssetBundleManager>.I.SetDownloaderVersion(value);
            }
            mOptimizationVersion = value;
        }
    }
    [SerializeField]
    private DataManager.Scene sceneData;
    public DataManager.Scene SceneData{get{ return this.sceneData;}}

    /// <summary>
    /// Nothing in this class changes it from 1.
    /// </summary>
    int m_AssetBundleCacheVersion = 1;
    
    public int AssetBundleCacheVersion { get { return m_AssetBundleCacheVersion; } }

    


    /// <summary>
    /// キャッシュのクリア
    /// </summary>
    public static void ClearCache(System.Action onCleared = null)
    {
        // The order matters: engine and manager caches are cleared, then the version JSON and the
        // three stored blobs, then the temporary cache. The cache directory is then recreated and
        // the engine cache is cleaned a second time before the model caches are cleared.
        Caching.CleanCache();

        DownloadManager.I.Clean();
        Singleton<AssetBundleManager>.I.Clean();
        TextureManager.I.Clean();
        Singleton<SoundManager>.I.ClearCache();

        AssetBundleManager.DeleteCacheVersionInfoJSON();

        // Each of these calls Save. With empty text, SoundManager and ChrModelManager are not
        // updated, the town master cache is dropped, and later version reads return 0.
        Singleton<DataManager>.I.SaveSoundSourceSettingVersion(0, string.Empty);
        Singleton<DataManager>.I.SaveTownMasterVersion(0, string.Empty);
        Singleton<DataManager>.I.SaveUniformVersion(0, string.Empty);

        Util.ClearTemporaryCache();

        BundleInfoModel.CreateCacheDirectory();

        Caching.CleanCache();

        ModelCache.ClearAll();

        //クッキーが生きてる時に作る
        if( Singleton<DataManager>.I.Account.IsRegistered() )
        {
            // Only when the account is registered, because the user model is rebuilt from the
            // server and needs the cookie.
            ModelCacheAbstrcat<UserModelCache,UserModel.Param>.I.Notify(false);
        }

        // Runs last, synchronously, after all clearing has finished.
        Soccer.Common.Util.Action.Call( onCleared );

    }

    //Saveに失敗したらがめんに結果を反映させる
    //起動直後にくると困った時に直るまでまつ
    IEnumerator SendFailedSaveError(System.Exception e,bool isLoad)
    {
        // Polls once a second until SetInitialData has run, so errors raised at startup are held
        // back until then rather than lost.
        while(!IsExistsStartData)
        {
            yield return new UnityEngine.WaitForSeconds(1.0f);
        }


        // If ErrorCatchManager is not valid at that point, the error is dropped without any
        // report.
        if (Singleton<ErrorCatchManager>.IsValid())
        {
            string condition = "LoadDeserializeException";
            if(!isLoad)
            {
                condition = "SaveSerializeException";
            }
            string stackTrace = e.StackTrace;
            Singleton<ErrorCatchManager>.I.HandleLog(condition, stackTrace, UnityEngine.LogType.Exception);
        }
    }

    //user modelを読み込むと新しくデータが作られる
    //規約の認証等でここでデータをとって反映させる
    public void AddEventListener()
    {
        // After this call, OnModelCacheNotify receives user model updates; pair it with
        // RemoveEventListener.
        ModelCacheAbstrcat<UserModelCache,UserModel.Param>.I.AddEventListener(this);
    }
    
    public void RemoveEventListener()
    {
        ModelCacheAbstrcat<UserModelCache,UserModel.Param>.I.RemoveEventListener(this);
    }
    public void OnModelCacheNotify(UserModel.Param model) 
    {
        // A null model is ignored. Otherwise config is updated from the model's ext data and its
        // frame rate is applied right away.
        if(model != null &&  model != null)
        {
            m_Config.UpdateByExt(model.ext);
            Singleton<ApplicationManager>.I.SetFrameRate(this.m_Config.FrameRate);
        }
    }
}
