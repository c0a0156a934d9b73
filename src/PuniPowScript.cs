/*
 * Drives an on-screen drag controller: a slime (PuniSlmScript) stretched from a base point toward
 * the finger, a pulsing finger light at the drag tip, a follow-finger icon and a short-lived flick
 * mark. Callers start a drag with StartController or StartControllerInBack, feed positions through
 * MoveController, and end it with EndController. InitBackController and RetouchController toggle
 * the IsBack flag that MoveController checks. MoveController turns the base-to-finger distance
 * into the slime's TargetVector and colour phase, the object's rotation, and the finger light's
 * offset and pulse size. Every tween here uses SetUpdate(true), so it runs independently of
 * Unity's time scale.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PuniPowScript : MonoBehaviour
{
	public static readonly float PUNI_ALPHA = 0.7975f;

	//スケール係数
	private static readonly float SCALE_COEF = 0.0018761726f;

	//回転を始める距離の定義
	private static readonly float ROT_DIST_LIM = 0.01f;

	private static readonly float FL_MIN_SIZE = 0.18f;
	private static readonly float FL_MAX_SIZE = 0.35f;
	private static readonly float FL_SIZE_ZM_BY = 2.0f;
	private static readonly float FL_SCALE_TIME = 0.6f;
	private static readonly Vector3 FL_V3_MIN_SIZE = new Vector3( FL_MIN_SIZE * SCALE_COEF, FL_MIN_SIZE * SCALE_COEF, 1.0f );
	
	private static readonly float FI_SIZE = 1.0f;
	private static readonly Vector3 FI_V3_SIZE = new Vector3( FI_SIZE * SCALE_COEF, FI_SIZE * SCALE_COEF, 1.0f );

	private static readonly float FM_SIZE = 0.9f;
	private static readonly Vector3 FM_V3_SIZE = new Vector3( FM_SIZE * SCALE_COEF, FM_SIZE * SCALE_COEF, 1.0f );
	
	private static readonly Color SLM_LIM_COL = new Color( 0.0f, 1.0f, 1.0f, 1.0f );
	private static readonly Color FL_OFF_COL = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
	private static readonly Color FL_ON_COL = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
	private static readonly Color FM_OFF_COL = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
	private static readonly Color FM_ON_COL = new Color( 1.0f, 1.0f, 1.0f, 0.6f );
	private static readonly Color FI_OFF_COL = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
	private static readonly Color FI_ON_COL = new Color( 1.0f, 1.0f, 1.0f, 1.0f );

	[SerializeField]
	private GameObject FlkMarkGo = null;
	[SerializeField]
	private GameObject FingerGo = null;
	[SerializeField]
	private GameObject FingerLightGo = null;

	[SerializeField]
	private PuniSlmScript PuniSlmScr = null;

	[SerializeField]
	private Sprite[] FlMarkSpr = null;

	//パラメータ
	private bool IsReady;
	private bool IsBack;
	private Vector3 BasePos;
	private Vector3 MovePos;
	private float LimPow;

	//フィンガーライト
	private bool IsFlDisp;
	private Image FlImage;
	private Image FmImage;
	private Image FiImage;
	private RectTransform FmRect;
	private float FlScale;
	private bool FlSclFlag;

	//パニパウ回転
	private float RotateObjAngle;

	//スライム演出
	private int SlmColPhase;
	private bool IsSlmDeform;

	//Tween
	private Tween FlColTween;
	private Tween FmColTween;
	private Tween FmColTween2;
	private Tween FmPosTween;

	private Vector3 FlMaxScale = new Vector3( 0.0f, 0.0f, 1.0f );

	//プロパティ
	public bool isReady
	{
		get { return IsReady; }
	}
	public bool isSlmDeform
	{
		get { return IsSlmDeform; }
	}

	void Start()
	{
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

		IsFlDisp = false;
		FlImage = FingerLightGo.GetComponent<Image>();
		FlImage.color = FL_OFF_COL;
		FingerLightGo.transform.localScale = FL_V3_MIN_SIZE;
		FlScale = FL_MIN_SIZE;
		FlSclFlag = false;
		// Starts the endless pulse: UpdateFlScale calls itself again from each tween's OnComplete,
		// so this single call keeps the light growing and shrinking.
		UpdateFlScale();

		FiImage = FingerGo.GetComponent<Image>();
		FiImage.color = FI_OFF_COL;
		FingerGo.transform.localScale = FI_V3_SIZE;
		FingerGo.SetActive(false);

		FmImage = FlkMarkGo.GetComponent<Image>();
		FmRect = FlkMarkGo.GetComponent<RectTransform>();
		FmImage.color = FM_OFF_COL;
		FlkMarkGo.transform.localScale = FM_V3_SIZE;

		PuniSlmScr.TargetVector = Vector3.zero;
		IsSlmDeform = false;

		RotateObjAngle = 0.0f;

		IsBack = false;
		IsReady = true;
	}

	public void SetLimPow( float lim_pow )
	{
		// Puts the colour threshold 0.10 below the given value, with a floor of 0.10. So 0.5 gives
		// 0.4, while 0.15 gives 0.05, which is raised to 0.10.
		LimPow = lim_pow - 0.10f;
		if( LimPow < 0.10f ) LimPow = 0.10f;
	}

	public void StartControllerInBack( Vector3 basePos )
	{
		StartController( basePos );
		// Zeroes the slime's blend value on top of the normal start.
		PuniSlmScr.ForceStartSize();
	}

	public void StartController( Vector3 basePos )
	{
		BasePos = basePos;
		MovePos = basePos;
		transform.position = basePos;
		SlmColPhase = 0;
		
		PuniSlmScr.TargetVector = Vector3.zero;
		PuniSlmScr.FadeInAnim();
		IsSlmDeform = false;

		RotateObjAngle = 0.0f;
		this.gameObject.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );

		FlScale = FL_MIN_SIZE;
		FingerLightGo.transform.localPosition = Vector3.zero;
		DispFingerLight();

		IsBack = false;
	}

	public void MoveController( Vector3 movePos )
	{
		MovePos = movePos;

		//方角
		float dist = Vector3.Distance( BasePos, MovePos );
		Vector3 moveVec = MovePos - BasePos;
		
		//スライムフェード
		PuniSlmScr.TargetVector = new Vector3( 0.0f, (dist / PuniSlmScr.transform.localScale.y ), 0.0f) ;
		IsSlmDeform = ( PuniSlmScr.TargetVector.y >= 0.50f ) ? true : false;
		ColorChangeSlmLim( dist );
		
		if( dist >= ROT_DIST_LIM )
		{
			// Vector3.Angle is unsigned (0..180), so the sign of x picks the side. E.g. a drag
			// straight right gives 90, and the -90 z rotation below turns local up toward the
			// drag. Below ROT_DIST_LIM the last angle is kept.
			RotateObjAngle = Vector3.Angle(Vector3.up, moveVec) * Mathf.Sign(moveVec.x);
		}
		this.gameObject.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, RotateObjAngle*-1.0f );
		
		// Since the object faces the drag, offsetting the light along local y by dist puts it at
		// the finger. The clamped size (0.18..0.35) only takes effect at the next expansion in
		// UpdateFlScale.
		FingerLightGo.transform.localPosition = new Vector3( 0.0f, dist, 0.0f );
		FlScale = Mathf.Clamp( dist, FL_MIN_SIZE, FL_MAX_SIZE );

		// While returning, the light is hidden once the slime stops deforming.
		if( IsBack && !IsSlmDeform )
		{
			EraseFingerLight();
		}
	}

	//戻し
	public void InitBackController( Vector3 movePos )
	{
		// Only sets the flag; MoveController acts on it.
		IsBack = true;
	}

	public void EndController()
	{
		EraseFingerLight();
		PuniSlmScr.FadeOutAnim();
		PuniSlmScr.TargetVector = Vector3.zero;
		
		SlmColPhase = 0;

		IsBack = false;
	}

	public void RetouchController()
	{
		DispFingerLight();

		IsBack = false;
	}

	/// <summary>
	/// MovePos and the slime target are left alone; the next MoveController call measures from the
	/// new base.
	/// </summary>
	public void MoveBaseController( Vector3 basePos )
	{
		BasePos = basePos;
		transform.position = basePos;
	}

	//パニコンの色変え
	public void PuniconColSet( Color reqCol, float dur = 0.5f )
	{
		reqCol.a = PUNI_ALPHA;
		PuniSlmScr.ColorAnime( reqCol, dur );
	}
	
	//スライム色
	private void ColorChangeSlmLim( float moveDist )
	{
		// Two phases give one colour tween per threshold crossing instead of one every frame:
		// above LimPow the slime fades to cyan over 1.2 s, and back below it fades to white over
		// 0.6 s. A distance exactly equal to LimPow changes nothing. PuniSlmScript.ColorAnime sets
		// the alpha of both to PUNI_ALPHA.
		switch( SlmColPhase )
		{
		case 0:
		default:
			if( moveDist > LimPow )
			{
				SlmColPhase = 1;
				PuniSlmScr.ColorAnime( SLM_LIM_COL, 1.2f );
			}
			break;
		case 1:
			if( moveDist < LimPow )
			{
				SlmColPhase = 0;
				Color col = new Color( 1.0f, 1.0f, 1.0f, PUNI_ALPHA );
				PuniSlmScr.ColorAnime( col, 0.6f );
			}
			break;
		}
	}

	//フォロー指表示
	public void DispFingerIcon( Vector2 pos )
	{
		if( !FingerGo.activeSelf )
		{
			FingerGo.SetActive( true );
			FiImage.color = FI_ON_COL;
		}
		FingerGo.transform.localPosition = pos;
	}

	//フォロー指非表示
	public void EraseFingerIcon()
	{
		if( FingerGo.activeSelf )
		{
			FingerGo.SetActive( false );
			FiImage.color = FI_OFF_COL;
		}
	}

	//フリックマーク
	public void DispFlkMark( int lv, Vector2 pos, Vector2 nmlVec )
	{
		FmImage.color = FM_OFF_COL;
		// The mark starts 0.10 behind pos, against the flick direction, and slides forward to pos
		// over 0.5 s with an ease-out.
		Vector2 posVec = nmlVec * 0.10f;
		Vector2 chgPos = pos - posVec;

		// Level 0 uses the first sprite and every other level the second, so FlMarkSpr needs at
		// least two entries.
		if( lv == 0 )
		{
			FmImage.sprite = FlMarkSpr[0];
		}
		else
		{
			FmImage.sprite = FlMarkSpr[1];
		}
		
		// Killing the previous mark's tweens lets a new flick restart the animation rather than
		// overlap the old one.
		FmColTween.Kill( false );
		FmColTween2.Kill( false );
		FmPosTween.Kill( false );

		FlkMarkGo.transform.localPosition = chgPos;
		FmPosTween =
			FlkMarkGo
				.transform
				.DOLocalMove( pos, 0.50f )
				.SetEase( Ease.OutCirc )
				.SetUpdate( true );

		// Dividing by 2π/360 converts radians to degrees. Atan2(x, y) measures from up, so (1,0)
		// gives 90, and the negated z rotation points the mark along the flick, as in
		// MoveController.
		float bakRad = Mathf.Atan2( nmlVec.x, nmlVec.y ) / ( ( 2 * Mathf.PI ) / 360.0f );
		FmRect.localRotation = Quaternion.Euler( 0.0f, 0.0f, bakRad *-1.0f );

		FmColTween =
			FmImage
				.DOColor( FM_ON_COL, 0.15f )
				.SetUpdate( true );
		
		// The first tween fades in to alpha 0.6 over 0.15 s. This one, delayed by exactly that
		// time, fades out over 0.25 s.
		FmColTween2 =
			FmImage
				.DOColor( FM_OFF_COL, 0.25f )
				.SetDelay( 0.15f )
				.SetUpdate( true );
	}

	private void DispFingerLight()
	{
		// IsFlDisp makes repeat calls no-ops, so a running fade isn't restarted. Killing the old
		// tween stops a fade-out from finishing after this fade-in, and OnComplete pins the exact
		// final colour.
		if( !IsFlDisp )
		{
			IsFlDisp = true;
			FlColTween.Kill( false );
			FlColTween =
				FlImage
					.DOColor( FL_ON_COL, 0.10f )
					.SetUpdate( true )
					.OnComplete(
					() => {
						FlImage.color = FL_ON_COL;
					} );
		}
	}

	private void EraseFingerLight()
	{
		if( IsFlDisp )
		{
			IsFlDisp = false;
			FlColTween.Kill( false );
			FlColTween =
				FlImage
					.DOColor( FL_OFF_COL, 0.10f )
					.SetUpdate( true )
					.OnComplete(
					() => {
						FlImage.color = FL_OFF_COL;
					} );
		}
	}

	/// <summary>
	/// Alternates on FlSclFlag: one tween grows the light to twice FlScale times SCALE_COEF, the
	/// next shrinks it back to the minimum, each over 0.6 s, and each OnComplete calls this method
	/// again. E.g. FlScale 0.35 peaks at 0.7 * SCALE_COEF.
	/// </summary>
	private void UpdateFlScale()
	{
		if( !FlSclFlag )
		{
			FlSclFlag = true;
			
			float dt = FlScale * SCALE_COEF;
			float flScl = dt * FL_SIZE_ZM_BY;
			FlMaxScale.x = flScl * 1000f;
			FlMaxScale.y = flScl * 1000f;
			FlMaxScale.x /= 1000f;
			FlMaxScale.y /= 1000f;

			FingerLightGo
				.transform
				.DOScale( FlMaxScale, FL_SCALE_TIME )
				.OnComplete( UpdateFlScale )
				.SetUpdate( true );
		}
		else
		{
			FlSclFlag = false;

			FingerLightGo
				.transform
				.DOScale( FL_V3_MIN_SIZE, FL_SCALE_TIME )
				.OnComplete( UpdateFlScale )
				.SetUpdate( true );
		}
	}
}
