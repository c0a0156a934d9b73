/*
 * Shows an integer as a row of digit sprites with a plus or minus sign, optional commas and a
 * name, then animates it away. SetPoint activates the object and lays out the digits;
 * PointUpEffect runs a rise to (0,40) over 0.4 s and a 0.5 s hold, calls the start callback, then
 * a second sequence moves to (20,0) while shrinking to zero and deactivates the object. IsEffect
 * marks a running effect, so OnDisable fires the interruption callback only when the object is
 * disabled mid-effect. mEffectSeq always holds the latest sequence so it can be killed.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Plus → +数値、Minus → -数値
/// </summary>
public class TechnicalPointText : MonoBehaviour
{
	public enum EffectPlayType
	{
		TYPE_00 = 0,
		TYPE_01 = 1,
		TP_ET = TYPE_00,	// 標準
	}

	enum ImageType
	{
		F0 = 0,
		F1 = 1,
		F2 = 2,
		F3 = 3,
		F4 = 4,
		F5 = 5,
		F6 = 6,
		F7 = 7,
		F8 = 8,
		F9 = 9,
	}
	EffectPlayType		EffPlayType;
	bool				IsEffect ;



	RectTransform		mRect ;
	[SerializeField]
	private Sprite[]   	mImageResources;
	[SerializeField]
	private Image[]   	mPoint;
	/// <summary>
	/// Horizontal step between neighbouring digit images, measured in Awake, used to place the sign
	/// one step past the highest shown digit.
	/// </summary>
	private float		mPlusOffset ;
	[SerializeField]
	private RectTransform		mPlus;
	[SerializeField]
	private RectTransform		mMinus;
	[SerializeField]
	private RectTransform[]		mComma;
	[SerializeField]
	private Text		mNameText;

	private Sequence	mEffectSeq;

	public delegate void PointEffectStartComplete();
	public delegate void PointEffectEndComplete();

	private bool	ShowNameFlag;       //ネームを表示するか

	public delegate void PointEffectInterruption();

	private Vector3		orgPosition;      //元の座標
	private Vector3		orgScale;         //元のサイズ
	public PointEffectInterruption	pointEffectInterruption;      //停止時処理　OnDisableで実行

	void Awake()
	{
		// Needs at least two digit images.
		RectTransform rect1 = mPoint[0].GetComponent<RectTransform>() ;
		RectTransform rect2 = mPoint[1].GetComponent<RectTransform>() ;
		mPlusOffset = rect2.anchoredPosition.x - rect1.anchoredPosition.x ;

		mRect = GetComponent<RectTransform>();
		if( mNameText == null ){
			ShowNameFlag = false;
		}else{
			mNameText.text = string.Empty;
			ShowNameFlag = true;
		}

		EffPlayType	= EffectPlayType.TYPE_00 ;
		orgPosition = mRect.anchoredPosition;
		orgScale = mRect.localScale;

		IsEffect = false;
		pointEffectInterruption = null;
	}

	/// <summary>
	/// Returns the index of the highest digit, i.e. digit count minus one, or maxKeta if no break
	/// happens. For 1234 it divides to 123, 12, 1, and at i=3 1/10 is 0, so it returns 3; 0 to 9
	/// give 0. Negative values give the same result because division truncates toward zero.
	/// </summary>
	private int GetKeta(int point, int maxKeta )
	{
		int keta = maxKeta ;
		int Work = point ;
		for( int i=0 ; i<maxKeta ; i++ )
		{
			int higherDigits = Work / 10;
			if( higherDigits == 0 ){
				keta = i ;
				break ;
			}
			Work /= 10 ;
		}
		return keta ;
	}

	public void SetPoint(int point,string name="")
	{
		gameObject.SetActive(true);

		if( ShowNameFlag ){
			mNameText.text = name;
		}

		// Caps the value at six digits.
		point = Mathf.Clamp(point,-999999,999999);
		
		int len = GetKeta(point,mPoint.Length);

		int Work = Mathf.Abs(point) ;
		for( int i=0 ; i<mPoint.Length ; i++ )
		{
			// mPoint[0] is the ones place; positions above len are hidden, so leading zeros never
			// show. The sprite array is indexed by digit, so it needs entries for 0 to 9.
			int value = Work % 10;
			bool Disp = ( i <= len  ? true : false );
			mPoint[i].sprite = mImageResources[value];
			mPoint[i].gameObject.SetActive(Disp);
			Work /= 10;
		}

		// One comma per three digits above the first: 1234 has len 3 and one comma, 999 has len 2
		// and none.
		int commaNum = len / 3;
		if( mComma != null && mComma.Length > 0 ){
			for( int i = 0 ;i < mComma.Length; ++i ){
				bool comma = ( i < commaNum ? true : false );
				mComma[i].gameObject.SetActive(comma);
			}
		}
		
		// Zero counts as non-negative and shows the plus sign.
		if( point >= 0 )
		{
			if( mPlus != null )
			{
				mPlus.gameObject.SetActive(true);
				RectTransform rect = mPoint[len].GetComponent<RectTransform>();
				mPlus.anchoredPosition = new Vector2( rect.anchoredPosition.x + mPlusOffset , rect.anchoredPosition.y );
			}
			
			if( mMinus != null )
			{
				mMinus.gameObject.SetActive(false);
			}
		}
		else
		{
			if( mPlus != null ){
				mPlus.gameObject.SetActive(false);
			}
            
			if( mMinus != null ){
				mMinus.gameObject.SetActive(true);
				RectTransform rect = mPoint[len].GetComponent<RectTransform>();
				mMinus.anchoredPosition = new Vector2( rect.anchoredPosition.x + mPlusOffset , rect.anchoredPosition.y );
			}
		}
	}

	public void PointUpEffect( EffectPlayType effPlayType, PointEffectStartComplete startCallback = null,PointEffectEndComplete endCallback = null)
	{
		EffPlayType = effPlayType;
	    //ポジション初期化
	    mRect.anchoredPosition = new Vector2(0,0);
		mRect.localScale = orgScale;

	    IsEffect = true;

		//　上方向
		PointEffectStart(startCallback,endCallback);
	}

	void PointEffectStart(PointEffectStartComplete startCallback,PointEffectEndComplete endCallback)
	{
		float showTime = 0.0f;

		if( EffPlayType == EffectPlayType.TYPE_00 ){
			showTime = 0.5f;
		}else{
			showTime = 0.5f;
		}
        mEffectSeq	 	= DOTween.Sequence();

        mEffectSeq.Append(mRect.DOAnchorPos(new Vector2(0,40), 0.4f ));

        mEffectSeq.AppendInterval(showTime);

        mEffectSeq.AppendCallback(() =>
		{
			if( startCallback != null ){
				startCallback();
			}
			//end
			PointEffectEnd(endCallback);
		});
		
	}

	void PointEffectEnd(PointEffectEndComplete endCallback)
	{
		float outTime = 0.2f;
		float moveX = 20.0f;

        mEffectSeq	 	= DOTween.Sequence();
		mEffectSeq.Append(mRect.DOAnchorPos(new Vector2(moveX,0), outTime ));

		// Join runs the shrink at the same time as the move.
		mEffectSeq.Join(mRect.DOScale(new Vector3(0,0,1),outTime));

        mEffectSeq.AppendCallback(() =>
		{
			if( endCallback != null ){
				endCallback();
			}
			
			IsEffect = false;
			// IsEffect is already false here, so the resulting OnDisable does not fire the
			// interruption callback.
			gameObject.SetActive(false);
		});
	}

	// OnDisable時処理をセット
	public void SetPointEffectInterruptionCallback(PointEffectInterruption _pointEffectInterruption)
	{
		pointEffectInterruption = _pointEffectInterruption;
	}

	// エフェクト強制終了
	public void EffectKill()
	{
		IsEffect = false;
		// Clearing the callback first means a later disable will not report an interruption;
		// Kill(false) leaves the node where it stopped and skips pending callbacks.
		pointEffectInterruption = null;
		mEffectSeq.Kill(false);
	}

	void OnDisable()
	{
		if( IsEffect )
		{
			//エフェクト中に切られたので終了
			IsEffect = false;

			if( pointEffectInterruption != null ){
			   pointEffectInterruption();
			}
		}
		mEffectSeq.Kill(false);

		//処理終了
		gameObject.SetActive(false);
	}

	void OnEnable()
	{
		
	}

}
