/*
 * Holds a user's extended settings and status as short-named public fields, each read through a
 * descriptive property. Most getters return the raw field. The footer flags turn ints into bools
 * by testing for a positive value. UserType casts an int to GuestUserType. CameraZoomRate passes
 * cz to BaseParam.CalcRate against 100. The constants give volume, frame-rate and camera limits
 * and defaults, but nothing here clamps the fields to them.
 */
namespace Soccer.Common {
  public class UserExtModel : BaseModel {
    public const int MAX_VOLUME_VALUE         = 100;

    /// <summary>
    /// Frame-rate range is 30 to 60, and the default of 40 lies inside it; fr is returned
    /// unchecked.
    /// </summary>
    public const int MIN_FRAME_RATE           = 30;
    public const int MAX_FRAME_RATE           = 60;

    public const bool DEFAULT_IS_SIMPLE_GRAPHIC = false;
    public const int DEFAULT_FRAME_RATE         = 40;

    /// <summary>
    /// Default zoom of 50 on the scale that CameraZoomRate measures against 100.
    /// </summary>
    public const int DEFAULT_CAMERA_ZOOM        = 50;

    public const bool DEFAULT_CAMERA_SHAKE      = true;
    public const bool DEFAULT_CAMERA_SKILL      = true;

    public Param result;

    /// <summary>
    /// UserType casts ut into this enum without validation, so an unlisted int yields an unnamed
    /// enum value rather than an error.
    /// </summary>
    public enum GuestUserType {
      Guest = 0,
      Brarovik = 1,
      Han = 2,
      Game = 3,
      Google = 4,
      Facebook = 5,
    }

    /// <summary>
    /// Right takes the implicit next value, 2.
    /// </summary>
    public enum Side {
      Left = 1,
      Right
    }
    [System.Serializable]
    public class Param : BaseParam {
      public int Gold { get { return g; } }
      public string InviteCode { get { return ic; } }
      public bool IsGoldPassword { get { return gp; } }
      public bool IsStopper { get { return sp; } }
      public GuestUserType UserType { get { return (GuestUserType)ut; } }
      public bool InQuest { get { return iq; } }
      public bool IsSimpleGraphic { get { return isg; } }
      public int SoundVolume { get { return v; } }
      /// <summary>
      /// These mute flags are plain ints returned as stored, not converted to bool like the footer
      /// flags below.
      /// </summary>
      public int isBgmMute { get { return bm;} }
      public int isSeMute { get { return sm; } }
      public int isVoiceMute { get { return vm; } }
      public int isCheerMute { get { return cm; } }
      public int FrameRate { get { return fr; } }
      public int CameraZoom { get { return cz; } }
      public int isNotificationEvent { get { return ne; } }
      public int isNotificationBuild { get { return nb; } }
      /// <summary>
      /// Zoom scaled against 100 by BaseParam.CalcRate.
      /// </summary>
      public float CameraZoomRate { get { return BaseParam.CalcRate(cz, 100); } }
      public bool CameraShake { get { return cs; } }
      public int FlickSense { get { return fs; } }
      public int PresentNum{ get { return pn; } }
      public int DirectionMessageNum { get { return dm; } }

      /// <summary>
      /// Any positive value enables the footer entry; zero or negative disables it.
      /// </summary>
      public bool IsFooterEnableDeck { get { return ftd > 0; } }
      public bool IsFooterEnableQuest { get { return ftq > 0; } }
      public bool IsFooterEnableTown { get { return ftt > 0; } }
      public bool IsFooterEnableLeague { get { return ftl > 0; } }
      public bool IsFooterEnableGacha { get { return ftg > 0; } }

      public int FooterQuestIconId { get { return fqid; } }
      public int FooterTeamIconId { get { return fdid; } }
      public int FooterTownIconId { get { return ftid; } }
      public int FooterLeagueIconId { get { return flid; } }
      public int FooterGachaIconId { get { return fgid; } }

      /// <summary>
      /// These public fields are the serialized storage; every property above reads exactly one of
      /// them.
      /// </summary>
      public int g; // Gold
      public string ic; // InviteCode
      public bool gp; // GoldPassword
      public bool sp; // Stopper
      public int ut; // UserType
      public bool iq; // InQuest クエスト流入経験判定
      public bool isg; // IsSimpleGraphic Simple表示フラグ
      public int v; // SoundVolume 音量
      public int bm; // isBgmMute
      public int sm; // isSeMute
      public int vm; // isVoiceMute
      public int cm; // isCheerMute
      public int fr; // FrameRate
      public int cz; // CameraZoom
      public int ne; // isNotificationEvent
      public int nb; // isNotificationBuild
      public bool cs; // CameraShake
      public int fs; // FlickSense フリック感度
      public int pn; // PresentNum
      public int dm; // DirectionMessageNum
      public int ftd; // IsFooterEnableDeck
      public int ftq; // IsFooterEnableQuest
      public int ftt; // IsFooterEnableTown
      public int ftl; // IsFooterEnableLeague
      public int ftg; // IsFooterEnableGacha
      public int fqid; // FooterQuestIconId
      public int fdid; // FooterTeamIconId
      public int ftid; // FooterTownIconId
      public int flid; // FooterLeagueIconId
      public int fgid; // FooterGachaIconId
    }
  }
}
