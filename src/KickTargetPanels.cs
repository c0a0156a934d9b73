/*
 * Holds a pool of target panels and score labels split over six layouts of 2, 3, 4, 6, 9 and 12
 * panels, and lays out one layout at a time. Init finds the frame, panel and score objects by
 * fixed child paths and sizes the hit arrays. It must run before SetPanels, which shows the chosen
 * frame, moves that layout's panels into the frame slots with score labels, arms them and hides
 * the rest. Each panel is tagged with its position index, so OnHitPanel can record a hit against
 * the points array, and GetPanelPoint sums the points of this round's hits.
 */
using UnityEngine;

using Soccer.Common;

public class KickTargetPanels : MonoBehaviour 
{
	/// <summary>
	/// Layout kinds; Num is the number of layouts and sizes the first dimension of the tables.
	/// </summary>
	public enum PanelType
	{
		Num2,
		Num3,
		Num4,
		Num6,
		Num9,
		Num12,
		Num,
	}

	/// <summary>
	/// Score label kinds in the order AttachScore fills them; Num sizes the first dimension of
	/// mScores.
	/// </summary>
	public enum ScoreType
	{
		Val100,
		Val300,
		Val500,
		Val1000,
		Val2000,
		Val3000,
		Num,
	}

	public const int PanelNum2 = 2;
	public const int PanelNum3 = 3;
	public const int PanelNum4 = 4;
	public const int PanelNum6 = 6;
	public const int PanelNum9 = 9;
	public const int PanelNum12 = 12;
	/// <summary>
	/// Second table dimension, large enough for the biggest layout.
	/// </summary>
	public readonly int PanelMaxNum = PanelNum12;

	protected Transform[]			mFrames;
	/// <summary>
	/// Indexed [layout, slot]; slots beyond a layout's panel count stay null.
	/// </summary>
	protected KickTargetOnePanel[,]	mOnePanels;
	protected Transform[,]			mPanels;
	/// <summary>
	/// Frame slot transforms, [layout, position]; panel position i of a layout is parented to
	/// position i.
	/// </summary>
	protected Transform[,]			mPanelPositions;	
	protected Transform[,]			mScores;

	protected Transform				mPanelParent;
	protected Transform				mScoreParent;


	/// <summary>
	/// Index in the points array holding the highest value, set by SetPanels.
	/// </summary>
	protected int					mMaxPointIndex;

	/// <summary>
	/// Number of label objects stored per score kind, the second dimension of mScores.
	/// </summary>
	public virtual int ScoreMaxNum
	{
		get { return 4; } // 100 300 500 1000 を 4種類分.
	}

	public readonly int ScoreValue100	= 100;
	public readonly int ScoreValue300	= 300;
	public readonly int ScoreValue500	= 500;
	public readonly int ScoreValue1000	= 1000;
	public readonly int ScoreValue2000	= 2000;

	private bool[] mHitPanelFlags 					= null;
	/// <summary>
	/// Hit order for the current round: entry k is the panelId of the k-th hit, and it holds -1
	/// after Reset.
	/// </summary>
	protected int[]  mLastHitPanelIdxs				= null;
	/// <summary>
	/// Points per layout position, indexed by panelId.
	/// </summary>
	protected int[]				mPoints				= null;
	
	private bool mIsFreeze = false;
	
	public int lastHitPanelIdx
	{ get { return (0 < hitPanelCount) ? mLastHitPanelIdxs[hitPanelCount - 1] : -1; } }
	
	public int hitPanelCount
	{ get; protected set; }

	public int panelNum
	{ get { return mPanels.Length; } }
	
	public bool isComplete
	{ get { return false; } }
	
	/// <summary>
	/// Gets the count of the panel.
	/// </summary>
	/// <value>The count of the panel.</value>
	public int panelCount
	{
		get { return mPanels.Length; }
	}

	void Awake()
	{
		DebugCreateObject (transform);

		hitPanelCount = 0;
		
		mHitPanelFlags = null;
		mLastHitPanelIdxs = null;
	}

	protected void AttachPanelPosition( PanelType type, Transform t )
	{
		// Child i becomes slot i, so a frame may have no more than PanelMaxNum children.
		int n = t.childCount;
		for (int i = 0; i < n; ++i) 
		{
			mPanelPositions[(int)type,i] = t.GetChild (i);
		}
	}

	void SetPanelObject( PanelType panelType, int index, Transform t )
	{
		mPanels[(int)panelType,index] = t;
		mOnePanels[(int)panelType,index] = t.GetComponent<KickTargetOnePanel> ();
	}

	protected void AttachPanel( Transform t )
	{
		int n = t.childCount;
		for (int i = 0; i < n; ++i) 
		{
			Transform panel = t.GetChild (i);

			// Children are taken in order and split into consecutive runs of 2, 3, 4, 6, 9 and 12;
			// child 10, for example, becomes slot 1 of the 6-panel layout. Children past 35 are
			// ignored.
			switch( i )
			{
			case 0:	SetPanelObject( PanelType.Num2, 0, panel ); break;
			case 1:	SetPanelObject( PanelType.Num2, 1, panel ); break;
			case 2:	SetPanelObject( PanelType.Num3, 0, panel ); break;
			case 3:	SetPanelObject( PanelType.Num3, 1, panel ); break;
			case 4:	SetPanelObject( PanelType.Num3, 2, panel ); break;
			case 5:	SetPanelObject( PanelType.Num4, 0, panel ); break;
			case 6:	SetPanelObject( PanelType.Num4, 1, panel ); break;
			case 7:	SetPanelObject( PanelType.Num4, 2, panel ); break;
			case 8:	SetPanelObject( PanelType.Num4, 3, panel ); break;
			case 9:	SetPanelObject( PanelType.Num6, 0, panel ); break;
			case 10:	SetPanelObject( PanelType.Num6, 1, panel ); break;
			case 11:	SetPanelObject( PanelType.Num6, 2, panel ); break;
			case 12:	SetPanelObject( PanelType.Num6, 3, panel ); break;
			case 13:	SetPanelObject( PanelType.Num6, 4, panel ); break;
			case 14:	SetPanelObject( PanelType.Num6, 5, panel ); break;
			case 15:	SetPanelObject( PanelType.Num9, 0, panel ); break;
			case 16:	SetPanelObject( PanelType.Num9, 1, panel ); break;
			case 17:	SetPanelObject( PanelType.Num9, 2, panel ); break;
			case 18:	SetPanelObject( PanelType.Num9, 3, panel ); break;
			case 19:	SetPanelObject( PanelType.Num9, 4, panel ); break;
			case 20:	SetPanelObject( PanelType.Num9, 5, panel ); break;
			case 21:	SetPanelObject( PanelType.Num9, 6, panel ); break;
			case 22:	SetPanelObject( PanelType.Num9, 7, panel ); break;
			case 23:	SetPanelObject( PanelType.Num9, 8, panel ); break;
			case 24:	SetPanelObject( PanelType.Num12, 0, panel ); break;
			case 25:	SetPanelObject( PanelType.Num12, 1, panel ); break;
			case 26:	SetPanelObject( PanelType.Num12, 2, panel ); break;
			case 27:	SetPanelObject( PanelType.Num12, 3, panel ); break;
			case 28:	SetPanelObject( PanelType.Num12, 4, panel ); break;
			case 29:	SetPanelObject( PanelType.Num12, 5, panel ); break;
			case 30:	SetPanelObject( PanelType.Num12, 6, panel ); break;
			case 31:	SetPanelObject( PanelType.Num12, 7, panel ); break;
			case 32:	SetPanelObject( PanelType.Num12, 8, panel ); break;
			case 33:	SetPanelObject( PanelType.Num12, 9, panel ); break;
			case 34:	SetPanelObject( PanelType.Num12, 10, panel ); break;
			case 35:	SetPanelObject( PanelType.Num12, 11, panel ); break;
			}
		}
	}

	protected void SetScoreObject( ScoreType scoreType, int index, Transform t )
	{
		mScores[(int)scoreType,index] = t;
	}

	protected virtual void AttachScore( Transform t )
	{
		int n = t.childCount;
		for (int i = 0; i < n; ++i) 
		{
			Transform score = t.GetChild (i);
			
			// Each four children form one score kind in ScoreType order: child i becomes kind i /
			// 4, label i % 4, so child 13 is the second 1000 label.
			switch( i )
			{
			case 0:		SetScoreObject( ScoreType.Val100, 0, score ); break;
			case 1:		SetScoreObject( ScoreType.Val100, 1, score ); break;
			case 2:		SetScoreObject( ScoreType.Val100, 2, score ); break;
			case 3:		SetScoreObject( ScoreType.Val100, 3, score ); break;
			case 4:		SetScoreObject( ScoreType.Val300, 0, score ); break;
			case 5:		SetScoreObject( ScoreType.Val300, 1, score ); break;
			case 6:		SetScoreObject( ScoreType.Val300, 2, score ); break;
			case 7:		SetScoreObject( ScoreType.Val300, 3, score ); break;
			case 8:		SetScoreObject( ScoreType.Val500, 0, score ); break;
			case 9:		SetScoreObject( ScoreType.Val500, 1, score ); break;
			case 10:	SetScoreObject( ScoreType.Val500, 2, score ); break;
			case 11:	SetScoreObject( ScoreType.Val500, 3, score ); break;
			case 12:	SetScoreObject( ScoreType.Val1000, 0, score ); break;
			case 13:	SetScoreObject( ScoreType.Val1000, 1, score ); break;
			case 14:	SetScoreObject( ScoreType.Val1000, 2, score ); break;
			case 15:	SetScoreObject( ScoreType.Val1000, 3, score ); break;
			case 16:	SetScoreObject( ScoreType.Val2000, 0, score ); break;
			case 17:	SetScoreObject( ScoreType.Val2000, 1, score ); break;
			case 18:	SetScoreObject( ScoreType.Val2000, 2, score ); break;
			case 19:	SetScoreObject( ScoreType.Val2000, 3, score ); break;
			case 20:	SetScoreObject( ScoreType.Val3000, 0, score ); break;
			case 21:	SetScoreObject( ScoreType.Val3000, 1, score ); break;
			case 22:	SetScoreObject( ScoreType.Val3000, 2, score ); break;
			case 23:	SetScoreObject( ScoreType.Val3000, 3, score ); break;
			}
		}
	}

	protected void AttachObject()
	{
		// FindChild returns null for a missing path and the later calls then fail, so the
		// hierarchy must match these paths.
		mPanelParent = transform.FindChild ("KickTargetPanel/kicktarget_panels");
		mScoreParent = transform.FindChild ("KickTargetPanel/kicktarget_scores");

		mFrames = new Transform[(int)PanelType.Num];
		Transform go = transform.FindChild ("KickTargetPanel/PracticeObject_kframe/kicktarget_frame");
		mFrames[(int)PanelType.Num2] = go.FindChild ("Frame_2");
		mFrames[(int)PanelType.Num3] = go.FindChild ("Frame_3");
		mFrames[(int)PanelType.Num4] = go.FindChild ("Frame_4");
		mFrames[(int)PanelType.Num6] = go.FindChild ("Frame_6");
		mFrames[(int)PanelType.Num9] = go.FindChild ("Frame_9");
		mFrames[(int)PanelType.Num12] = go.FindChild ("Frame_12");

		// Both panel tables must exist before AttachPanel, which fills them together through
		// SetPanelObject.
		mPanels = new Transform[ (int)PanelType.Num, PanelMaxNum ];
		mOnePanels = new KickTargetOnePanel[ (int)PanelType.Num, PanelMaxNum ];
		go = transform.FindChild ("KickTargetPanel/kicktarget_panels");
		AttachPanel( go );

		mPanelPositions = new Transform[ (int)PanelType.Num, PanelMaxNum ];
		go = transform.FindChild ("KickTargetPanel/PracticeObject_kframe/kicktarget_frame");
		AttachPanelPosition (PanelType.Num2, go.FindChild ("Frame_2"));
		AttachPanelPosition (PanelType.Num3, go.FindChild ("Frame_3"));
		AttachPanelPosition (PanelType.Num4, go.FindChild ("Frame_4"));
		AttachPanelPosition (PanelType.Num6, go.FindChild ("Frame_6"));
		AttachPanelPosition (PanelType.Num9, go.FindChild ("Frame_9"));
		AttachPanelPosition (PanelType.Num12, go.FindChild ("Frame_12"));

		// ScoreMaxNum sets how many labels of each kind can be stored.
		mScores = new Transform[ (int)ScoreType.Num, ScoreMaxNum ];
		go = transform.FindChild ("KickTargetPanel/kicktarget_scores");
		AttachScore (go);
	}

	private void DebugCreateObject( Transform t )
	{
		int n = t.childCount;
		for (int i = 0; i < n; ++i) 
		{
			DebugCreateObject( t.GetChild (i) );
		}
	}
	
	public void SetPanels( int count, int[] points )
	{
		PanelType type = PanelType.Num2;
		// Counts that are not listed, 2 included, fall back to the 2-panel layout.
		switch( count )
		{
		case PanelNum3:	type = PanelType.Num3; break;
		case PanelNum4: type = PanelType.Num4; break;
		case PanelNum6: type = PanelType.Num6; break;
		case PanelNum9: type = PanelType.Num9; break;
		case PanelNum12: type = PanelType.Num12; break;
		}

		SetPanels (type, count, points);
	}

	public virtual void SetPanels( PanelType panelType, int count, int[] points )
	{
		int pt = (int)panelType;

		// The array is stored, not copied, and GetPanelPoint reads it by panelId.
		mPoints = points;
		// Panel, ScoreはPanelSetting直下の子供なので、そこにをつける
		for( int t=0; t<mPanels.GetLength(0); ++t )
		{
			for( int i=0; i<mPanels.GetLength(1); ++i )
			{
				if( mPanels[t,i] != null )
				{
					mPanels[t,i].SetParent( mPanelParent );
					mPanels[t,i].rotation = Quaternion.Euler( Vector3.zero );
				}
			}
		}
		
		// Pulling every panel and label back under its parent undoes the previous layout, so
		// labels placed on panels earlier are free for reuse. mScores has no null check, so every
		// label slot must be filled.
		for( int t=0; t<mScores.GetLength(0); ++t )
		{
			for( int i=0; i<mScores.GetLength(1); ++i )
			{
				mScores[t,i].transform.SetParent( mScoreParent );
				mScores[t,i].rotation = Quaternion.Euler( Vector3.zero );
			}
		}

		for( int i = 0; i < mFrames.Length; ++i )
		{
			// Only the chosen layout's frame stays active.
			mFrames[i].gameObject.SetActive( i==pt );
		}
		
		mMaxPointIndex = 0;
		int maxPoint = 0;
		for( int i=0; i<points.Length; ++i )
		{
			// The strict comparison keeps the first of equal maxima: points {100, 500, 500} give
			// index 1, and if no value is above 0 the index stays 0.
			if (maxPoint < points[i]) {
				maxPoint = points[i];
				mMaxPointIndex = i;
			}
		}
		
		// Panelとスコアを配置する
		int panelIdx = 1;
		int[] scoreSetCounters = new int[(int)ScoreType.Num];

		for( int i=0; i<count; ++i ) 
		{
			Transform panel;
			// Pool slot 0 always goes to the highest-scoring position and the others fill slots 1,
			// 2 and on in order; with count 3 and max index 1, position 0 takes slot 1, position 1
			// takes slot 0 and position 2 takes slot 2. panelId is set to the position so that a
			// hit maps back to points[i].
			if( i == mMaxPointIndex )
			{
				panel = mPanels[pt,0];
				mOnePanels[pt,0].panelId = i;
			}
			else
			{
				panel = mPanels[pt,panelIdx];
				mOnePanels[pt,panelIdx].panelId = i;
				++panelIdx;
			}

			if( panel==null ) continue;

			// The panel sits at the origin of frame slot i, so the frame decides where it appears.
			panel.SetParent( mPanelPositions[pt,i] );
			panel.localPosition = Vector3.zero;
			
			int sidx = 0;
			// Values outside the five listed leave sidx at 0, which uses the 100 labels.
			switch( points[i] )
			{
			case 100:	sidx = (int)ScoreType.Val100; break;
			case 300:	sidx = (int)ScoreType.Val300; break;
			case 500:	sidx = (int)ScoreType.Val500; break;
			case 1000:	sidx = (int)ScoreType.Val1000; break;
			case 2000:	sidx = (int)ScoreType.Val2000; break;
			}

			// scoreSetCounters hands out the labels of each kind in turn, and a kind has only
			// ScoreMaxNum labels, so at most that many positions can share a value. The label is
			// offset 0.1 along the panel's local z.
			mScores[sidx,scoreSetCounters[sidx]].SetParent( panel );
			mScores[sidx,scoreSetCounters[sidx]].localPosition = new Vector3( 0, 0, 0.1f );
			mScores[sidx,scoreSetCounters[sidx]].rotation = Quaternion.Euler( Vector3.zero );
			++scoreSetCounters[sidx];
		}

		// Hit情報初期化
		for( int t=0; t<mOnePanels.GetLength(0); ++t )
		{
			for( int i=0; i<mOnePanels.GetLength(1); ++i )
			{
				if( mOnePanels[t,i] != null )
				{
					// Init reactivates and arms the panels of the chosen layout; the other pool
					// panels are hidden.
					if( t == pt )
					{
						mOnePanels[t,i].Init();
					}
					else
					{
						mOnePanels[t,i].gameObject.SetActive( false );
					}
				}
			}
		}
	}

	public void Init ( KickTargetPlaceInfo kickTargetPlaceInfo )
	{
		AttachObject();
		// Length of a two-dimensional array is its total size, 6 × 12 = 72, so any panelId of a
		// layout fits.
		mHitPanelFlags = new bool[mOnePanels.Length];
		mLastHitPanelIdxs = new int[mOnePanels.Length];
		
		// Needs a CheckLine child with three children, one for each segment.
		SetCheckLinePos (kickTargetPlaceInfo);
		
		Clear ();
	}

	public void Init ()
	{
		AttachObject();
		mHitPanelFlags = new bool[mOnePanels.Length];
		mLastHitPanelIdxs = new int[mOnePanels.Length];

		// Without placement data the check lines are hidden.
		DisableCheckLinePos();

		Clear ();
	}

	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear ()
	{
		for (int i = 0; i < mHitPanelFlags.Length; ++i)
			mHitPanelFlags [i] = false;

		Reset ();
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void Reset ()
	{
		// Unlike Clear, this keeps the hit flags, so a panel hit earlier is not counted again.
		hitPanelCount = 0;
		mIsFreeze = false;
		
		for (int i = 0; i < mLastHitPanelIdxs.Length; ++i)
			mLastHitPanelIdxs [i] = -1;

	}

	/// <summary>
	/// Rollback this instance.
	/// </summary>
	public void Rollback ()
	{
		Freeze ();

		// Unflags only this round's hits and leaves earlier ones flagged; Freeze runs first, so no
		// further hits are recorded until Reset.
		for (int i = 0; i < hitPanelCount; ++i) {
			int lastHitPanelIdxs = mLastHitPanelIdxs [i];
			mHitPanelFlags [lastHitPanelIdxs] = false;
		}
	}

	public void Freeze ()
	{
		mIsFreeze = true;
		
		// Turns off the colliders of the whole pool, not only the active layout.
		for( int t=0; t<mOnePanels.GetLength(0); ++t )
		{
			for( int i=0; i<mOnePanels.GetLength(1); ++i )
			{
				if( mOnePanels[t,i] != null )
				{
					mOnePanels[t,i].Freeze();
				}
			}
		}
	}

	private void SetCheckLinePos( KickTargetPlaceInfo placeInfo )
	{
		Transform t = transform.FindChild("CheckLine");
		
		// The three segments join the four cone positions in order: 0 to 1, 1 to 2 and 2 to 3.
		SetLinePos (t.GetChild(0), placeInfo.conePos0, placeInfo.conePos1);
		SetLinePos (t.GetChild(1), placeInfo.conePos1, placeInfo.conePos2);
		SetLinePos (t.GetChild(2), placeInfo.conePos2, placeInfo.conePos3);
	}

	private void DisableCheckLinePos()
	{
		Transform t = transform.FindChild("CheckLine");
		t.gameObject.SetActive(false);
	}

	private void SetLinePos (Transform t, Vector3 pos0, Vector3 pos1)
	{
		Vector3 p = t.position;
		// Centres the line between the two points in x and z and keeps its own height.
		p.x = pos0.x + (pos1.x - pos0.x) / 2f;
		p.z = pos0.z + (pos1.z - pos0.z) / 2f;
		t.position = p;
		t.rotation = Quaternion.Euler (0, GetAim (pos0, pos1), 0);

		// Half the span places the end markers symmetrically: points (0,0,0) and (4,0,0) give a
		// centre at x 2, ends at local x -2 and 2, and child 2 starting at -2 with a z scale of 4.
		float dist = Vector3.Distance(pos0,pos1) / 2.0f;
		t.GetChild (0).localPosition = new Vector3 (-dist, 0.02f, 0f);
		t.GetChild (1).localPosition = new Vector3 (dist, 0.02f, 0f);
		t.GetChild (2).localPosition = new Vector3 (-dist, 0.01f, 0f);
		t.GetChild (2).localScale = new Vector3 (1, 1, dist * 2f);
	}

	// 水平面での得角度
	public float GetAim( Vector3 p1, Vector3 p2 )
	{
		float dx = p2.x - p1.x;
		float dz = p2.z - p1.z;
		// Atan2 of dz and dx gives the angle from +x toward +z, between -180 and 180 after
		// conversion; a step from (0,0,0) to (0,0,1) gives 90.
		float rad = Mathf.Atan2 (dz, dx);
		return rad * Mathf.Rad2Deg;
	}

	public void OnHitPanel (KickTargetOnePanel panel)
	{
		if (mIsFreeze)
			return;
		
		// panelId is the layout position set in SetPanels and also indexes mPoints.
		int panelIdx = panel.panelId;
		
		// A panel already flagged since the last Clear is ignored.
		if (!mHitPanelFlags [panelIdx]) {
			mHitPanelFlags		[panelIdx] = true;
			mLastHitPanelIdxs	[hitPanelCount] = panelIdx;
			++hitPanelCount;

			// オブジェクトをインスタンス化します
			GameObject effect = TrainingObjectSetup.InstantiateObject(ResourceInfo.Training.Practice.EffHoIn().path);
			effect.transform.position = panel.transform.position;
			// The effect is destroyed one second after it is placed.
			Destroy (effect, 1);
		}
	}

	// 現在までに当てたパネルのポイント
	public int GetPanelPoint()
	{
		int getPoint = 0;
		for( int i=0; i<hitPanelCount; ++i )
		{
			// Points {100, 300, 500} with hits on ids 2 and then 0 sum to 600; SetPanels must have
			// set mPoints first.
			getPoint += mPoints[ mLastHitPanelIdxs[i] ];
		}
		return getPoint;
	}

	// hitCountのidx番目に何番のパネルあたったか
	public int GetLastHitPanelIdxs( int index )
	{
		// Entries at or past hitPanelCount hold -1 after Reset.
		return mLastHitPanelIdxs[ index ];
	}

	// Panelsの中で、ポイントが一番高いパネルのインデックス取得
	public int GetMaxPointIndex()
	{
		// Stays 0 until SetPanels has run.
		return mMaxPointIndex;
	}
}
