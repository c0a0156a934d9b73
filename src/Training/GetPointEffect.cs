/*
 * Shows a points popup over a world position or a followed transform. Awake finds the Base, Bonus
 * and Combo groups under GetPointNum and hides them. Init supplies the camera and an optional
 * target, and from then on Update reprojects the popup every frame. SetPoint selects a single
 * group from the pointType bit flags and fills its number images; groups are only switched on
 * here, and Awake is the only place that hides them.
 */
using UnityEngine;
using Training.UI;

namespace Training
{
	public class GetPointEffect : MonoBehaviour
	{
		private GameObject				mBaseObj;				///< ポイント表示
		private GameObject				mBonusObj;				///< ボーナスポイント表示
		private GameObject				mComboObj;				///< コンボ表示
	
		private Transform				mPointNumTrans;
		private Transform				mBaseTrans;
		private Transform				mComboTrans;

		private Camera					mIconCam;
		private Vector3					mViewPos;
		private Transform				mViewTargetTrs;
		/// <summary>
		/// Computed once from the screen size when the class is first initialized; it is twice the
		/// width-to-height ratio.
		/// </summary>
		private static readonly float	SCREEN_RATIO_MUL2 = (Screen.width / (float)Screen.height) * 2.0f;

		// Use this for initialization
		void Awake ()
		{
			mPointNumTrans		= transform.FindChild( "GetPointNum" );
			mBaseObj			= mPointNumTrans.Find( "Base" ).gameObject;
			mBonusObj			= mPointNumTrans.Find( "Bonus" ).gameObject;
			mComboObj			= mPointNumTrans.Find( "Combo" ).gameObject;
			mBaseTrans			= mBaseObj.transform;
			mComboTrans			= mComboObj.transform;
			mIconCam			= null;
			mViewPos			= Vector3.zero;
			mViewTargetTrs		= null;
			mBaseObj.SetActive( false );
			mBonusObj.SetActive( false );
			mComboObj.SetActive( false );
		}

		void Update()
		{
			UpdatePosition();
		}

		void UpdatePosition()
		{
			// Nothing is positioned until Init supplies a camera.
			if( mIconCam )
			{
				if( mViewTargetTrs )
				{
					// A followed target overrides the fixed position given to Init, and the popup
					// is placed 2.4 units above it.
					mViewPos = mViewTargetTrs.position;
					mViewPos.y += 2.4f;
				}
				Vector3 pos = mIconCam.WorldToViewportPoint( mViewPos );

				// 座標変換
				pos.x = (pos.x - 0.5f) * SCREEN_RATIO_MUL2;
				pos.y = (pos.y - 0.5f) * 2.0f;	// キャンバスの高さに2.0が入っているため2倍に
				pos.z = 0;

				mPointNumTrans.position = pos;
			}
		}

		public void Init(Camera iconCam, Vector3 pos, Transform targetTrs = null)
		{
			mIconCam			= iconCam;
			mViewPos			= pos;			
			mViewTargetTrs		= targetTrs;

			UpdatePosition();
		}

		public void SetPoint( int point, int bonusPoint, int comboPoint, int mul, int pointType )
		{
			bool isPointDraw		= ( point > 0 && ( ( pointType & (int)GetPointValue2.PointType.Normal ) != 0 ) );
			bool isBonusDraw		= ( bonusPoint > 0 && ( ( pointType & (int)GetPointValue2.PointType.Bonus ) != 0 ) );
			bool isComboDraw		= ( ( pointType & (int)GetPointValue2.PointType.Combo ) != 0 );
			ImageNum imagenum;

			// Precedence is combo, then plain points, then bonus alone. Combo shows even with zero
			// points, while the other two need a positive value.
			if( isComboDraw )
			{
				mComboObj.SetActive( true );
				imagenum			= mComboTrans.FindChild( "Value" ).GetComponentInChildren<ImageNum>();
				// Combo shows combo plus the current points, clamped to four digits, with the
				// multiplier in its own number clamped to 0..999.
				imagenum.value		= Mathf.Clamp( comboPoint + point, 0, 9999 );
				imagenum			= mComboTrans.FindChild( "Combo" ).GetComponentInChildren<ImageNum>();
				imagenum.value		= Mathf.Clamp( mul, 0, 999 );

				if( isBonusDraw )
				{
					var trs				= mComboTrans.FindChild( "Bonus" );
					trs.gameObject.SetActive( true );
					imagenum			= trs.GetComponentInChildren<ImageNum>();
					imagenum.value		= Mathf.Clamp( bonusPoint, 0, 9999 );
				}
			}
			else if( isPointDraw )
			{
				mBaseObj.SetActive( true );
				imagenum			= mBaseObj.GetComponentInChildren<ImageNum>();
				imagenum.value		= Mathf.Clamp( point, 0, 9999 );

				// With Normal and Bonus flags, point 50 and bonus 10, the Base group shows 50 and
				// its own Bonus child shows 10, while mBonusObj stays hidden.
				if( isBonusDraw )
				{
					var trs				= mBaseTrans.FindChild( "Bonus" );
					trs.gameObject.SetActive( true );
					imagenum			= trs.GetComponentInChildren<ImageNum>();
					imagenum.value		= Mathf.Clamp( bonusPoint, 0, 9999 );
				}
			}
			else if( isBonusDraw )
			{
				mBonusObj.SetActive( true );
				imagenum			= mBonusObj.GetComponentInChildren<ImageNum>();
				imagenum.value		= Mathf.Clamp( bonusPoint, 0, 9999 );
			}

		}

		public void SetPointNumScale(Vector3 scaleValue)
		{
			mPointNumTrans.localScale = scaleValue;
		}
	}
}
