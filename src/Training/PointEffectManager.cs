/*
 * Batches score popups: RegistEffect merges points registered within an entry's receipt window
 * into one queued EffectData. UpdateManager, which needs Init first and is called repeatedly by
 * the owner, ticks every window and shows the head entry once its window has closed. A shown entry
 * becomes a point-effect prefab under the icon root that is destroyed after one second. It is
 * initialized with the camera, position and summed points, optionally rescaled, and paired with a
 * bonus or combo sound. Consecutive popups are spaced more than 0.15 seconds apart.
 */
using UnityEngine;
using System.Collections.Generic;
using Soccer;
using Soccer.Common;

namespace Training
{
	public class PointEffectManager : MonoBehaviour
	{
		/// <summary>
		/// Minimum gap in seconds between two shown popups, so a backlog appears one at a time.
		/// </summary>
		private const float CREATE_EFFECT_DELAY = 0.15f;
		private const float EFFECT_LIFE_TIME = 1.0f;

		public enum PointType
		{
			Base,
			Bonus,
			Combo,
			NORMAL = Base,
		}

		public enum BonusSeType
		{
			Normal,		// 汎用
			Panel,		// パネル踏み
			None,		// 無し
		}

		public class EffectData
		{
			/// <summary>
			/// Seconds after creation during which further registrations merge into this entry.
			/// </summary>
			public const float RECEIPT_TIME = 0.5f;

			public int	point;
			public int	bonusPoint;
			public int	comboPoint;
			public int	mul;

			public bool		playBonusSe;
			public bool		playComboSe;

			public Vector3	viewPos;
			public Transform viewTrs;

			/// <summary>
			/// Bit set of the PointTypes added, bit n for type n: Base then Combo gives 1 | 4 = 5.
			/// </summary>
			public int		pointType;

			public float	receiptTime;

			

			public EffectData(Vector3 _viewPos,Transform _viewTrs,int _point, int _mul,PointType _pointType = PointType.Base ,
							  float _receiptTime = RECEIPT_TIME, bool _playBonusSe = false, bool _playComboSe = false)
			{
				AddPoint(_pointType, _point, _mul, _playBonusSe, _playComboSe);

				viewPos         = _viewPos;
				viewTrs			= _viewTrs;
				receiptTime		= _receiptTime;
			}

			public void AddPoint(PointType pointType, int point, int mul, bool playBonusSe, bool playComboSe)
			{
				switch ( pointType )
				{
				case PointType.Base:
					this.point += point;
					break;

				case PointType.Bonus:
					bonusPoint += point;
					break;

				case PointType.Combo:
					comboPoint += point;
					// Combo points accumulate, but the multiplier is replaced by the latest combo
					// registration.
					this.mul = mul;
					break;

				}

				// Sound flags only turn on, so one request within the window is enough to play the
				// sound.
				if ( playBonusSe )
				{
					this.playBonusSe = playBonusSe;
				}
				if ( playComboSe )
				{
					this.playComboSe = playComboSe;
				}

				// Masking with 31 keeps the shift count within an int's 32 bits.
				this.pointType |= 1 << ((int)pointType & 31);
			}

			/// <summary>
			/// Update時間
			/// </summary>
			public void UpdateTime()
			{
				// Clamping to exactly zero matters because IsTimeEnable tests for 0.0 to see the
				// window closed.
				if ( receiptTime > 0.0f )
				{
					receiptTime -= TimeManager.I.DeltaTime3D;
					if ( receiptTime < 0.0f )
					{
						receiptTime = 0.0f;
					}
				}
			}

			/// <summary>
			/// 時間が有効かどうか
			/// </summary>
			public bool IsTimeEnable()
			{
				return (receiptTime == 0.0f) ? false : true;
			}

			/// <summary>
			/// ボーナスタイプかどうか
			/// </summary>
			public bool IsBonusType()
			{
				// Example: pointType 5 masked with 2 gives 0, so it is not a bonus entry.
				int bonusBit = pointType & (1 << (int)PointType.Bonus);

				return (bonusBit > 0) ? true : false;
			}

			/// <summary>
			/// コンボタイプかどうか
			/// </summary>
			public bool IsComboType()
			{
				int comboBit = pointType & (1 << (int)PointType.Combo);

				return (comboBit > 0) ? true : false;
			}
		}

		Object					mPointEffectPrefab;
		Camera					mMainCamera;
		GameObject				mIconRootGo;
		List<EffectData>		mEffectDataQueue;
		List<GameObject>		mEffetObjQueue;

		float					mLastCreateTime;

		private int				mMulSeCount;							// コンボの音を出す回数
		private BonusSeType		mBonusSeType = BonusSeType.Normal;		// ボーナスの音の種類

		private bool				mIsScaleChange = false;
		private Vector3				mScaleChangeValue = new Vector3(0.75f,0.75f,0.75f);


		// Use this for initialization
		public void Init(Camera mcam, GameObject iconRootGo,int mulSeCount, BonusSeType bonusSeType)
		{
			mMainCamera             = mcam;
			mIconRootGo				= iconRootGo;

			mPointEffectPrefab		= ResourceManager.I.Load<Object>(ResourceInfo.Training.UI.GetPointEffect());

			mEffectDataQueue		= new List<EffectData>();
			mEffetObjQueue			= new List<GameObject>();

			// Starts the spacing timer now, so the first popup waits more than 0.15 s after Init.
			mLastCreateTime			= Time.time;

			// 音関係
			mMulSeCount				= mulSeCount;
			mBonusSeType			= bonusSeType;
	    }

		/// <summary>
		/// The scale is applied to each effect's numbers as it is created, not to popups already on
		/// screen.
		/// </summary>
		public void SetScaleChange(bool change,float scaleValue)
		{
			mIsScaleChange = change;
			mScaleChangeValue = new Vector3(scaleValue,scaleValue,scaleValue);
		}

		// Update is called once per frame
		public void UpdateManager()
		{
			// Every entry's window ticks, but only the head can be shown, so a later entry that
			// closed first waits its turn.
			for ( int i = 0 ; i < mEffectDataQueue.Count ; i++ )
			{
				mEffectDataQueue[i].UpdateTime();
			}

			if ( mEffectDataQueue.Count > 0 )
			{
				// Example: two closed entries in the queue are shown on separate updates at least
				// 0.15 s apart.
				if ( !mEffectDataQueue[0].IsTimeEnable() && 
					(Time.time - mLastCreateTime) > CREATE_EFFECT_DELAY )
				{
					mLastCreateTime = Time.time;

					EffectData data = mEffectDataQueue[0];
					mEffectDataQueue.RemoveAt(0);

					// The prefab, icon root and lists all come from Init, so this fails if Init
					// has not run.
					GameObject effectGo = Object.Instantiate(mPointEffectPrefab) as GameObject;
					effectGo.transform.SetParent(mIconRootGo.transform);
					Object.Destroy(effectGo, EFFECT_LIFE_TIME);
				
					GetPointEffect pointEffect = effectGo.GetComponent<GetPointEffect>();
					pointEffect.Init(mMainCamera,data.viewPos, data.viewTrs);
					pointEffect.SetPoint(data.point,data.bonusPoint,data.comboPoint,data.mul,data.pointType);
					if ( mIsScaleChange )
					{
						pointEffect.SetPointNumScale(mScaleChangeValue);
					}

					// 効果音関係
					PlaySe(data);
				}
			}
			if (mEffetObjQueue.Count > 0)
			{
				// Removes entries whose objects were destroyed, which Unity's object check treats
				// as false.
				mEffetObjQueue.RemoveAll(x => !x);
			}

		}

		/// <summary>
		/// 効果音再生
		//  ボーナスの種類 -- 常に鳴らす（上書き）
		//  連続ボーナス
		//  回数ボーナス
		//  
		///<summary>
		private void PlaySe(EffectData data)
		{
			// ボーナス音は優先的に再生する
			if ( data.playBonusSe )
			{
				// An explicit bonus request outranks everything else, and at most one shout plays
				// per popup.
				PlayShoutBonus();
			}
			else if (data.IsBonusType() )
			{
				// ボーナス音
				PlayShoutBonus();
			}
			else if ( data.playComboSe )
			{
				PlayShoutCombo();
			}
			else if ( data.IsComboType() && mMulSeCount > 0)
			{
				// With mMulSeCount 5, mul 10 plays a shout and mul 7 stays silent; a count of 0
				// skips this branch, avoiding division by zero.
				if ( data.mul % mMulSeCount == 0 )
				{
					PlayShoutCombo();
				}
			}
		}

		/// <summary>
		/// ボーナス音の再生
		/// </summary>
		protected void PlayShoutBonus()
		{
			switch ( mBonusSeType )
			{
			case BonusSeType.Normal:
			// Any unlisted value falls back to the normal bonus sound.
			default:
				PlayShoutBonusNormal();
				break;

			case BonusSeType.Panel:
				PlayShoutBonusPanel();
				break;

			case BonusSeType.None:
				break;
			}
		}

		// ボーナスの歓声（通常）
		private void PlayShoutBonusNormal()
		{
			// 汎用音と歓声を混ぜて再生する

			string[]	shutSeTable = new string[]{
				"se_adc_208","se_adc_208","se_adc_208","se_adc_208",
				"se_adc_209","se_adc_209","se_adc_209","se_adc_209",
			};

			string[]	shutSeVoice = new string[]{
				"vic_training0004",
				"vic_training0005",
				"vic_training0006",
				"vic_training0007",
				"vic_training0008",
				"vic_training0010",
				"vic_training0012",
			};

			// Half the time a voice line plays, otherwise a general sound; the general table lists
			// each of its two names four times, so both are equally likely.
			if ( UnityEngine.Random.Range( 0,2) == 0 )
			{
				// 歓声
				int	id = UnityEngine.Random.Range(0,shutSeVoice.Length);
				SoundUtil.I.CallSound(shutSeVoice[id]);
			}
			else
			{
				// 汎用音
				int id = UnityEngine.Random.Range(0, shutSeTable.Length);
				SoundUtil.I.CallSound(shutSeTable[id]);
			}
		}

		// ボーナスの歓声（パネル）
		private void PlayShoutBonusPanel()
		{
			string[]	shutSeVoice = new string[]{
				"vic_training0004",
				"vic_training0005",
				"vic_training0006",
				"vic_training0007",
				"vic_training0008",
				"vic_training0010",
				"vic_training0012",
			};

			int id = UnityEngine.Random.Range(0, shutSeVoice.Length);
			SoundUtil.I.CallSound(shutSeVoice[id]);
		}

		/// <summary>
		/// コンボ音の再生
		/// </summary>
		protected void PlayShoutCombo()
		{
			string[]	shutSeVoice = new string[]{
				"vic_training0004",
				"vic_training0005",
				"vic_training0006",
				"vic_training0007",
				"vic_training0008",
				"vic_training0010",
				"vic_training0012",
			};

			int id = UnityEngine.Random.Range(0,shutSeVoice.Length);
			SoundUtil.I.CallSound(shutSeVoice[id]);
		}

		public void Clear()
		{
			mEffectDataQueue.Clear();
			for (int i = 0 ; i < mEffectDataQueue.Count ; ++i)
			{
				if (mEffetObjQueue[i])
				{
					Destroy(mEffetObjQueue[i]);
				}
			}
			mEffetObjQueue.Clear();
		}

		public void RegistEffect(Vector3 pos,Transform trs,int point,int mulNum,
								 PointType pointType = PointType.Base,float receiptTime = EffectData.RECEIPT_TIME,
								 bool playBonusSe = false,bool playComboSe = false
								)
		{
			bool isNew = true;
			// Merges into the first entry still accepting; only when none is open is a new entry
			// queued, so a burst within 0.5 s becomes one popup.
			for (int i = 0 ; i < mEffectDataQueue.Count ; ++i)
			{
				if (mEffectDataQueue[i].IsTimeEnable())
				{
					mEffectDataQueue[i].AddPoint(pointType,point,mulNum,playBonusSe,playComboSe);
					isNew = false;
					break;
				}
			}
			if(isNew)
			{
				// 受付中のデータが無いので新規で追加
				mEffectDataQueue.Add( new EffectData(pos , trs , point , mulNum, pointType,
													 receiptTime, playBonusSe, playComboSe) );
			}
		}
	}
}
