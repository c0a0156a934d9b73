/// <summary>
/// Lists the sound keys and, in SoundType, the sound categories, whose zero value is NONE.
/// </summary>
public enum SoundKey
{
	BGM_001,
	SHOT_001,
	SHOT_002,
	JNG_001,	
	BOUND_001,
	COIN_TOSS,
	APPLAUSE_001,
	WOW_001,
	VO_FAULT,
	VO_NET,
	VO_OUT,
	SPECIAL_GAUGE_MAX,
	SPECIAL_SHOT,
	GAUGE_EMPTY,
	SPECIAL_CHANGE_SE,
	NET_CONNECTING,
    PERFECT_SHOT001,
    PERFECT_SHOT002,
    PERFECT_SHOT003,
    PERFECT_SHOT004,
    SE_SUBMIT,
    SE_CANCEL,
}

public enum SoundType
{
	NONE,
	SE,
	BGM,
	JINGLE,
	VOICE,
	SYSTEM,
}
