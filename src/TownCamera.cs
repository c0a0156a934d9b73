/*
 * Drives the town camera by rewriting two targets each frame, a camera position target mMoveTar
 * and a look-at target mLookAtTar, then calling base.OnUpdateNormal. SetCamera picks a CamStep and
 * a substep in mStep1, and PhaseMove runs the matching handler; in most handlers substep 0
 * computes targets once and later substeps ramp or idle. In NORMAL, one-finger drag pans with
 * momentum and pinch zooms with its own momentum; distances stay between cameraDistNear and a far
 * distance chosen by land level, and the look-at stays inside a rectangle turned by the default
 * yaw. Raycast helpers map screen touches to ground points, cells and objects.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class TownCamera : CameraBase {

	#region enum

    public enum CamStep {
		STOP,
		NORMAL,
		EDIT,
		FOCUS_CHR,
		FOCUS_BUILD,
		FOCUS_TAR_POS,
	}
	#endregion // enum

	private const string ANIM_CLIP_LOAD_PATH = "Town/town/camera";		// アニメのクリップ類のロードパス

	//	自動移動を開始する結界箇所rate値
	private const float AUTO_MOVE_EDGE_X_RATE 			= 0.2f;
	private const float AUTO_MOVE_EDGE_YH_RATE 			= 0.2f;
	private const float AUTO_MOVE_EDGE_YL_RATE 			= 0.2f;
	
	/// <summary>
	/// Scale on the ground offset between touch and screen centre during edge scrolling, on top of
	/// a fixed 0.01 factor.
	/// </summary>
	private const float SIDE_AUTO_MOVE_CAM_SPEED	= 4.0f;
	
	Camera 				mCamScr 				= null;
	TownController 		mCtrlScr 				= null;
	Town 				mTownScr 				= null;
	Camera				mUICamScr				= null;
	CamStep				mMainStep				= CamStep.STOP;
	GameObject			mFocusGo				= null;		//	カメラが向く、という意味で"フォーカス"扱いのゲームオブジェクト
	Vector3				mMoveMomentVel			= Vector3.zero;
	/// <summary>
	/// Unit vector from look-at to camera used when NORMAL restarts at substep 0; NomalCameraMove
	/// refreshes it after every move, so a restart keeps the last orientation.
	/// </summary>
	Vector3				mAtToCamDirOnUsual		= Vector3.zero;

	Vector3				mFocusPos				= Vector3.zero;		//	カメラが向く、という意味で"フォーカス"扱いの位置座標
	float				mFocusDist				= 1.0f;
	
	public Camera CamScr { get { return mCamScr; } }

	// 画面フォーカス対象設定
    #region mainStep1, step2
    public void SetCamera(CamStep step, int step1 = 0, int step2 = 0)
	{
        // mStep1 restarts at step1, so calling this again with the same focus step reruns its
        // substep 0 and recomputes the targets.
        mMainStep = step;
        mStep1 = step1;
        
        mCamMode = CameraMode.NORMAL;
        StopAnimCamera();
    }
    #endregion

    #region マスカメラ
    // 最接近/Fixed状態にする
    public  void 		SetDistNear() {
		// Starts from straight back (-Z), turns it by the default yaw and then the default pitch,
		// since the right-hand quaternion applies first, and puts the camera target cameraDistNear
		// from the unchanged look-at target.
		Vector3 dirVec = Vector3.back;
		dirVec.Normalize();
		dirVec = Quaternion.Euler(mTownScr.TownConfig.cameraDefaltAngleX, 0 , 0 ) * Quaternion.Euler(0 , mTownScr.TownConfig.caneraDefaultAngleY, 0 ) * dirVec;
		mMoveTar = mLookAtTar + dirVec * mTownScr.TownConfig.cameraDistNear;
	}

	public void SetDistStart() {
		mLookAtNow = mTownScr.TownConfig.cameraLookAtPosFirst;			// 最初に見るべき地点
		mLookAtTar = mLookAtNow;			// 最初に見るべき地点
		
		//	仮に初期化。('cameraPosFirst'を2000設定にしないと初期値の方向ベクトルが取れないのでこの方法）
		mMoveTar = mLookAtNow - new Vector3(0,0,40);
		Vector3 dirVec = mMoveTar - mLookAtTar;
		dirVec.Normalize();
		dirVec = Quaternion.Euler(mTownScr.TownConfig.cameraDefaltAngleX, 0 , 0 ) * Quaternion.Euler(0 , mTownScr.TownConfig.caneraDefaultAngleY, 0 ) * dirVec;
		// Unlike the other setters this moves the transform at once, five times cameraDistFirst
		// out, and aims it with LookAt; mMoveTar keeps the provisional point 40 units behind the
		// look-at.
		gameObject.transform.position = mLookAtTar + dirVec * mTownScr.TownConfig.cameraDistFirst * 5.0f;
		gameObject.transform.LookAt(mLookAtTar);

		mCamDelta = 0.0f;
	}

	public  void 		SetDistBuild( GameObject tarTownObjGo = null )
	{
		// Shifts both targets by the horizontal offset from the current look-at to the object, so
		// the camera slides with its relative offset intact; with no object only the distance is
		// reset to cameraDistBuild along the current direction.
		if( null != tarTownObjGo ) {
			Vector3 dPos = tarTownObjGo.transform.position - mLookAtNow;
			dPos.y = 0;
			mMoveTar += dPos;
			mLookAtTar += dPos;
		}
		
		Vector3 dirVec = mMoveTar - mLookAtTar;
		dirVec.Normalize();
		mCamDelta = 0.2f;
		mMoveTar = mLookAtTar + dirVec * mTownScr.TownConfig.cameraDistBuild;
	}	
	#endregion

	#region UpdateNormal系
	public void UpdateCurrLookAtPosGround() {
		// Intersects the forward ray, 1000 units long, with the ground square at y 0 spanning
		// -10000 to 10000; when MathTool.GetCrossPoint returns nonzero the first point becomes
		// mLookAtNow, otherwise mLookAtNow is kept.
		Vector3 linePosOrig = transform.position;
		Vector3 linePosTar = transform.position + transform.forward * 1000.0f;
		Vector3 lineTarMinP = new Vector3( -10000,0, -10000 );
    	Vector3 lineTarMaxP = new Vector3(  10000,0, 10000 );
    	Vector3[] collPosArray = null;
    
    	if( 0 != MathTool.GetCrossPoint( out collPosArray , linePosOrig, linePosTar, lineTarMinP, lineTarMaxP ) ) {
    		mLookAtNow = collPosArray[0];
    	}
	}

	public void SetFocusObj( GameObject go )
	{
		mFocusGo = go;
	}

	#endregion
	#region 初期設定
	protected override void OnAwake() {
		// The objects named UI_Camera, TownBase and Controller must exist at Awake, since each
		// lookup result is used without a null check.
		mCamScr 			        = gameObject.GetComponent<Camera>();
		mUICamScr			        = GameObject.Find("UI_Camera").GetComponent<Camera>();				//	UI用	
		mTownScr 			        = GameObject.Find("TownBase").GetComponent<Town>();
		var ctrlObj 		        = GameObject.Find("Controller");
		mCtrlScr			        = ctrlObj.GetComponent<TownController>();

		LoadCameraAnimClips(ANIM_CLIP_LOAD_PATH);

		// カメラ初期位置(1)
		mLookAtNow 					= mTownScr.TownConfig.cameraLookAtPosFirst;			// 最初に見るべき地点
		mLookAtTar					= mLookAtNow;			// 最初に見るべき地点

		// カメラ初期位置(2)
		//	とりあえず初期化
		mMoveTar = mLookAtNow - new Vector3(0,0,40);

		// The point 40 units along -Z only supplies the unit direction (0, 0, -1), which the
		// default yaw and pitch then turn; only targets are set here, and this direction becomes
		// the NORMAL default.
		Vector3 dirVec = mMoveTar - mLookAtTar;
		dirVec.Normalize();
		dirVec = Quaternion.Euler(mTownScr.TownConfig.cameraDefaltAngleX, 0 , 0 ) * Quaternion.Euler(0 , mTownScr.TownConfig.caneraDefaultAngleY, 0 ) * dirVec;
		mMoveTar = mLookAtTar + dirVec * mTownScr.TownConfig.cameraDistFirst;
		mAtToCamDirOnUsual = dirVec;

		mCamDelta					= mTownScr.TownConfig.cameraMoveDeltaDefault;

		mMoveMomentVel				= Vector3.zero;
	}
	#endregion

	#region 更新
	protected override void OnUpdateNormal()
	{
		// While an unmanaged dialog shows, both the target updates and the base update are
		// skipped, freezing the camera.
		if( mTownScr.IsShowUnmanagedDialog() == true ) {
			return;
		}

		PhaseMove();
		base.OnUpdateNormal();
	}

	void CamMoveTouch() {
		TownCtrlState tcs = mCtrlScr.GetState();

		Vector3 posOrig = Vector3.zero;
		// Both the current and the previous touch must hit the ground, otherwise the frame is
		// ignored.
		bool isPosHit = GetTouchedGround(out posOrig, tcs.posOrig[0] );

		Vector3 oldOrig = Vector3.zero;
		bool isOldHit = GetTouchedGround(out oldOrig, tcs.oldOrig[0] );

		if( false == isPosHit || false == isOldHit ) {	// カメラ移動はゲーム内でドラッグの場合のみ
			return;
		}

		// Dragging cancels pinch inertia; -1000 is the marker CamMovePnch reads as no previous
		// distance.
		mOldCamDist			= -1000;
		mDistMoment 		= 0;

		// Previous minus current ground point moves the view against the finger so the grabbed
		// ground stays under it. Momentum halves each touched frame and adds this delta times
		// cameraVelPower, taken before y is zeroed.
		Vector3 TempVec = oldOrig - posOrig;
		mMoveMomentVel = (mMoveMomentVel * 0.5f) + TempVec * mTownScr.TownConfig.cameraVelPower;
		TempVec.y = 0;

		Vector3 tarLookAt = mLookAtTar + TempVec;
		//	移動エリアを越えている場合はこの時の移動力を返す
		Vector3 diffPos = CheckCamMove( tarLookAt );
		// Uses the clamped look-at, not the requested one, and moves both targets by the same
		// amount, so at a limit the pan along that axis drops to zero while the camera offset is
		// preserved.
		TempVec = diffPos - mLookAtTar;

		mMoveTar 			+= TempVec;
		mLookAtTar 			+= TempVec;
	}
	
	/// <summary>
	/// Pinch state: zoom inertia, the scaled ground distance between fingers at pinch start, the
	/// camera distance at that moment, and last frame's distance or a negative marker.
	/// </summary>
	float				mDistMoment				= 0.0f;
	float				mPnchBaseDist			= 1.0f;
	float				mPnchStartCamDist		= 1.0f;
	float				mPnchOld				= 0.0f;
	float				mOldCamDist				= 0.0f;

	void CamMovePnch() {
		TownCtrlState tcs = mCtrlScr.GetState();

		// isDown marks the first pinch frame, where the baseline is captured and no zoom happens;
		// a ray that misses leaves its point at Vector3.zero.
		if( tcs.isDown ) {
			Vector3 startPos0 = Vector3.zero;
			GetTouchedGround( out startPos0, tcs.pnchStartOrig[0] );
			Vector3 startPos1 = Vector3.zero;
			GetTouchedGround( out startPos1, tcs.pnchStartOrig[1] );

			mPnchBaseDist = (startPos0 - startPos1).magnitude * mTownScr.TownConfig.cameraPnchZoomValue;

			Vector3 camToAt = mMoveTar - mLookAtTar;
			mPnchStartCamDist = camToAt.magnitude;

			mPnchOld = mPnchBaseDist;

			mOldCamDist			= -1000;
			mDistMoment 		= 0;
		} else {
			Vector3 camDirAtToCam = (mMoveTar - mLookAtTar).normalized;
			// Zoom is baseline times (pnchStreach - 1), subtracted from the start distance and
			// clamped: baseline 10, pnchStreach 1.5 and start 30 give 25; pnchStreach 0.8 gives
			// 32. Land level n uses far entry n-1, and -1 counts as level 1.
			float nowValue = mPnchBaseDist * tcs.pnchStreach - mPnchBaseDist;
			int landLevel = mTownScr.GetLandLevel();
			float cameraDistFar = mTownScr.TownConfig.cameraDistFarArray[ landLevel == -1 ? 0 : landLevel -1 ];
			nowValue = Mathf.Max( Mathf.Min( mPnchStartCamDist - nowValue, cameraDistFar ), mTownScr.TownConfig.cameraDistNear );

			// The first frame after a reset only seeds the previous distance, so inertia gets no
			// jump from -1000.
			if( mOldCamDist < 0.0f ) {
				mOldCamDist = nowValue;
			}
			// Inertia is this frame's distance change times cameraPnchMomentPower plus half the
			// previous inertia; NomalCameraMove keeps applying it after release.
			mDistMoment = ((float)nowValue - mOldCamDist) * mTownScr.TownConfig.cameraPnchMomentPower + mDistMoment * 0.5f;

			// Only the distance changes; the direction from look-at to camera is kept.
			mMoveTar = mLookAtTar + camDirAtToCam * (float)nowValue;	// 現在の高さ維持だと勾配で詰めるときテンポが悪い

			mOldCamDist = nowValue;
		}
	}

	#endregion

	#region touch check（タッチ判定系）

	/// <summary>
	/// The touch helpers cast 1000 units against one layer, mask 1 &lt;&lt; layer, and return the
	/// hit through an out value that is null or Vector3.zero on a miss.
	/// </summary>
	public bool GetTouchedTownObj( out GameObject townObjGo, Vector2 tchScrPos ) {
		var ray = mCamScr.ScreenPointToRay(tchScrPos);
		
		RaycastHit hit = new RaycastHit();
		if (true == Physics.Raycast(ray, out hit, 1000.0f, 1 << (int)LAYERNO.TOWNOBJ) )
		{
			townObjGo = hit.transform.gameObject;
			return true;
		}
		
		townObjGo = null;
		return false;
	}
	
	public bool GetTouchedGrid( out Grid g, Vector2 tchScrPos ) {
		var ray = mCamScr.ScreenPointToRay(tchScrPos);
		
		RaycastHit hit = new RaycastHit();
		if (true == Physics.Raycast(ray, out hit, 1000.0f, 1 << (int)LAYERNO.GROUND) )
		{
			// The hit point becomes a cell under Grid's zero-skipping numbering.
			g = Grid.ToGridPosXZ( hit.point );
			return true;
		}
		g = null;
		return false;
	}
	
	public bool GetTouchedGround( out Vector3 wPos, Vector2 tchScrPos ) {
		var ray = mCamScr.ScreenPointToRay(tchScrPos);
		
		RaycastHit hit = new RaycastHit();
		if (true == Physics.Raycast(ray, out hit, 1000.0f, 1 << (int)LAYERNO.GROUND) )
		{
			wPos = hit.point;
			return true;
		}
		wPos = Vector3.zero;
		return false;
	}
	
	#endregion

	#region 「場所を見る」移動系

	public void SetCameraDist( float dist ) {
		// Keeps the current direction; if both targets coincide, normalized yields the zero vector
		// and the camera target lands on the look-at.
		Vector3 camDirAtToCam = (mMoveTar - mLookAtTar).normalized;
		mMoveTar = mLookAtTar + camDirAtToCam * dist;
	}
	#endregion

	#region screenPos get
	//	ワールドスペースUIに必要なスクリーン座標取得(主にスペルの発生位置とスペルのスクリーン位置合わせられないの為のやむをえない処理…)
	public Vector3 GetScreenPos( Vector3 wPos ) {
		return mCamScr.WorldToScreenPoint( wPos );
	}
	
	//	SpriteUI用。スクリーンからワールドではなく、スクリーンからUICamのspriteUI空間に直接移動
	public Vector3 GetSPUIScreenPos( Vector3 wPos ) {
		Vector3 tempScreenPos = mCamScr.WorldToScreenPoint( wPos );
		// Depth 1 makes the UI camera unproject to a point one unit in front of it, placing the
		// world object's screen position in sprite UI space.
		tempScreenPos.z = 1;
		return mUICamScr.ScreenToWorldPoint(tempScreenPos);
	}
	#endregion

	//	スクロール移動（移動量のベクトルを引数に入れて、カメラ用央VerのXZベクトルを返す)
	public Vector3 MakeCamRotXZPos( Vector3 vecXZ ) {
		// Takes the horizontal direction from the camera to mLookAtNow, gets its angle from +Z
		// with MathTool.Get2DirAngleXZ, converts radians to degrees and turns the input by that
		// yaw, making an XZ scroll vector relative to the camera heading; input y is dropped.
		Vector3 camDir = mLookAtNow - transform.position;
		camDir.y = 0; 
		camDir.Normalize();
		
		float dirAngle = 57.29578f * MathTool.Get2DirAngleXZ( Vector3.zero, camDir, Vector3.forward);
		
		Vector3 ret = new Vector3( vecXZ.x, 0, vecXZ.z );
		ret = Quaternion.Euler( 0, dirAngle, 0 ) * ret;
		return ret;
	}

	#region 移動系

	void	PhaseMove() {
		// STOP writes nothing, leaving both targets where they are.
		switch( mMainStep ) {
		case CamStep.STOP:				break;
		case CamStep.NORMAL:			CamNormal();		break;
		case CamStep.EDIT:				CamEdit();			break;
		case CamStep.FOCUS_CHR:			CamFocusChr();		break;
		case CamStep.FOCUS_BUILD: 		CamFocusBuild();	break;
		case CamStep.FOCUS_TAR_POS: 	CamFocusPos(); 		break;
		}
	}

	void	CamNormal() {
		TownCtrlState tcs = mCtrlScr.GetState();

		switch( mStep1 ) {
		case 0:
		{
			// Keeps the distance measured to mLookAtNow but re-aims the camera target from
			// mLookAtTar along mAtToCamDirOnUsual, and drops mCamDelta to 0.01 for the ramp in
			// substep 1.
			float tempLen = (mMoveTar - mLookAtNow).magnitude;
			mMoveTar = mLookAtTar + mAtToCamDirOnUsual * tempLen;

			mCamDelta = 0.01f;
			++ mStep1;
		}
		break;
		case 1:
		{
			float addDelta = 0.005f;		// タッチの有無に関わらず足しているのは、でないときに多少の遅延が欲しいため

			if( tcs.isTch ) {
				addDelta += 0.01f;
			}

			// At 30 fps an idle frame adds 0.005 and a touched frame 0.015; once mCamDelta exceeds
			// cameraMoveDeltaDefault it is capped and substep 2 follows.
			mCamDelta += addDelta * (30.0f * Time.deltaTime);
			if(    mTownScr.TownConfig.cameraMoveDeltaDefault < mCamDelta ) {
				mCamDelta = mTownScr.TownConfig.cameraMoveDeltaDefault;
				++ mStep1;
			}

			NomalCameraMove();
		}
		break;
		case 2:		// 通常処理
		{
			NomalCameraMove();
		}
		break;
		case 100:	// 現在位置維持
		{
			UpdateCurrLookAtPosGround();	// 地面との交差で座標を出す

			// The ground intersection updates mLookAtNow, while the camera target is rebuilt
			// around mLookAtTar at cameraDistFirst along the default yaw and pitch; jumping to
			// substep 1 skips step 0's re-aim.
			mMoveTar = mLookAtTar - new Vector3(0,0,40);

			Vector3 dirVec = mMoveTar - mLookAtTar;
			dirVec.Normalize();
			dirVec = Quaternion.Euler(mTownScr.TownConfig.cameraDefaltAngleX, 0 , 0 ) * Quaternion.Euler(0 , mTownScr.TownConfig.caneraDefaultAngleY, 0 ) * dirVec;
			mMoveTar = mLookAtTar + dirVec * mTownScr.TownConfig.cameraDistFirst;
			mAtToCamDirOnUsual = dirVec;

			mCamDelta = 0.01f;

			mStep1 = 1;
		}
		break;
		}
	}

	void 	NomalCameraMove() {
		TownCtrlState tcs = mCtrlScr.GetState();

		// Touch wins over pinch, and inertia and limits run only when neither is active.
		if( tcs.isTch ) {	// カメラ移動
			CamMoveTouch();
		} else if( tcs.isPnch ) {	// カメラ寄り
			CamMovePnch();
		} else {
			//	移動制限リミット判定（移動加速度を残すと意味がないのでここで加速度を0）
			if( 0.05f < mMoveMomentVel.magnitude ) {
				// Momentum shorter than 0.05 is zeroed; otherwise both targets drift by momentum
				// times deltaTime and momentum is multiplied by cameraVelFric once per frame, so
				// its decay depends on frame rate.
				mMoveTar += mMoveMomentVel * Time.deltaTime;
				mLookAtTar += mMoveMomentVel * Time.deltaTime;

				mMoveMomentVel *= mTownScr.TownConfig.cameraVelFric;
			} else {
				mMoveMomentVel = Vector3.zero;
			}

			// Clamping each idle frame pulls a drifted look-at back inside the limits, carrying
			// the camera along.
			Vector3 diffV = CheckCamMove( mLookAtTar );
			diffV -= mLookAtTar;
			mMoveTar += diffV;
			mLookAtTar += diffV;
		

			//	ピンチによる移動力維持(大元は上の（モメンタム）処理を参考に)
			mDistMoment *= mTownScr.TownConfig.cameraPnchMomentFric;
			// Pinch inertia changes only the distance, clamped to the same range as CamMovePnch;
			// below 0.01 it is ignored but still decays.
			if( 0.01f < Mathf.Abs( mDistMoment)) {
				Vector3 camDir = mMoveTar - mLookAtTar;
				float nowLen = camDir.magnitude;
				camDir.Normalize();

				nowLen += mDistMoment * Time.deltaTime;

				int landLevel = mTownScr.GetLandLevel();
				float cameraDistFar = mTownScr.TownConfig.cameraDistFarArray[ landLevel == -1 ? 0 : landLevel -1 ];
				nowLen = Mathf.Max( Mathf.Min( nowLen,  cameraDistFar ), mTownScr.TownConfig.cameraDistNear );

				mMoveTar = mLookAtTar + camDir * nowLen;
			}
		}

		mAtToCamDirOnUsual = (mMoveTar - mLookAtTar).normalized;	// PNCHとの整合性から移動後に値を更新
	}

	void 	CamEdit() {
		TownCtrlState tcs = mCtrlScr.GetState();

		if( tcs.isTch ) {	// カメラ移動
			CamEditMoveTouch();
		}
	}
	
	void CamEditMoveTouch() {
		TownCtrlState tcs = mCtrlScr.GetState();

		//	中央結界＋自動操作
		int WindowThresholdX =  (int)(Screen.width * AUTO_MOVE_EDGE_X_RATE);
		int WindowThresholdYH = (int)(Screen.height * AUTO_MOVE_EDGE_YH_RATE);
		int WindowThresholdYL = (int)(Screen.height * AUTO_MOVE_EDGE_YL_RATE);

		if( (tcs.posOrig[0].x < WindowThresholdX || Screen.width-WindowThresholdX < tcs.posOrig[0].x ||
		     tcs.posOrig[0].y < WindowThresholdYL || Screen.height-WindowThresholdYH < tcs.posOrig[0].y )) { // カメラ移動

			Vector3 dir = Vector3.zero;

			Vector2 midScreenPos = new Vector2( Screen.width/2, Screen.height/2 );
			Vector3 tempV = Vector3.zero;
			Vector3 tempV2 = Vector3.zero;
			bool isTouchHit = GetTouchedGround(out tempV, tcs.posOrig[0] );
			bool isMidHit = GetTouchedGround(out tempV2, midScreenPos );
			// Velocity is the ground offset from screen centre to touch times 0.04 per frame, not
			// scaled by deltaTime; nothing moves unless both rays hit, and the move is clamped and
			// flattened like a drag.
			dir = (tempV - tempV2) * 0.01f * SIDE_AUTO_MOVE_CAM_SPEED;

			if( isTouchHit && isMidHit ) {
				Vector3 tarLookAt = mLookAtTar + dir;
				Vector3 diffPos = CheckCamMove( tarLookAt );
				dir = diffPos - mLookAtTar;
				dir.y = 0;

				mMoveTar += dir;
				mLookAtTar += dir;
			}
		}
	}

	// 規定位置
	Vector3 CheckCamMove( Vector3 chkPos ) {
		// Rotates the point by minus the default yaw into the frame where the limit arrays are
		// axis aligned, clamps X to left and right and Z to bottom and top, and rotates back with
		// y unchanged; callers subtract their start to get the permitted move.
		Vector3 camRotMovePos = Quaternion.Euler( 0 , -mTownScr.TownConfig.caneraDefaultAngleY, 0 ) * chkPos;

		int landLevel = mTownScr.GetLandLevel();
		int idxLevel = (landLevel == -1 ? 0 : landLevel -1 );
		float limitRight	= mTownScr.TownConfig.cameraLimitRightArray[idxLevel];
		float limitTop		= mTownScr.TownConfig.cameraLimitTopArray[idxLevel];
		float limitLeft		= mTownScr.TownConfig.cameraLimitLeftArray[idxLevel];
		float limitBottom	= mTownScr.TownConfig.cameraLimitBottomArray[idxLevel];
		if ( camRotMovePos.x < limitLeft ) {
			camRotMovePos.x = limitLeft;
		} else if ( limitRight < camRotMovePos.x ) {
			camRotMovePos.x = limitRight;
		}
		if ( camRotMovePos.z < limitBottom ) {
			camRotMovePos.z = limitBottom;
		} else if ( limitTop < camRotMovePos.z ) {
			camRotMovePos.z = limitTop;
		}

		return Quaternion.Euler( 0 , mTownScr.TownConfig.caneraDefaultAngleY, 0 ) * camRotMovePos;
	}
	
	public float CheckCamDist( float dist ) {
		int landLevel = mTownScr.GetLandLevel();
		float cameraDistFar = mTownScr.TownConfig.cameraDistFarArray[ landLevel == -1 ? 0 : landLevel -1 ];
		// Same formula as the pinch distance, using mPnchStartCamDist from the last pinch start,
		// which is 1 before any pinch.
		return Mathf.Max( Mathf.Min( mPnchStartCamDist - dist, cameraDistFar ), mTownScr.TownConfig.cameraDistNear );
	}
	#endregion

	#region フォーカス系

	void	CamFocusBuild() {
		switch( mStep1 ) {
		case 0:
		{
			// Needs mFocusGo from SetFocusObj carrying a TownObj. Reversing GetPosToAt keeps the
			// current view direction; the look-at goes 3 units above the object and the camera
			// backs off by the distance listed for the object's size.
			mCamDelta = mTownScr.TownConfig.cameraMoveDeltaFocus;

			//	カメラの位置と距離から向く場所の計算
			Vector3 camToAtDir = GetPosToAt();

			Vector3 XZCamToAtDir = camToAtDir;
			XZCamToAtDir.y = 0;
			camToAtDir *= -1;

			TownObj townObj = mFocusGo.GetComponent<TownObj>();

			mLookAtTar = mFocusGo.transform.position + new Vector3(0,3.0f,0);
			mMoveTar = mLookAtTar + camToAtDir * mTownScr.TownConfig.buildCompleteCameraDistArray[ townObj.GetObjSize() ];
			// Scales absolute world height, so the drop grows with the camera target's height.
			mMoveTar.y *= 0.9f;

			++ mStep1;
		}
		break;
		case 1:
		{
			//	フォーカスなので特に変更なし。次のフォーカス命令を聞く。
		}
		break;
		}
	}

	void	CamFocusChr() {
		switch( mStep1 ) {
		case 0:
		{
			// Same as the building focus but with the configured character offset and distance and
			// a 0.6 height scale.
			mCamDelta = mTownScr.TownConfig.cameraMoveDeltaFocus;

			//	カメラの位置と距離から向く場所の計算
			Vector3 camToAtDir = GetPosToAt();

			Vector3 XZCamToAtDir = camToAtDir;
			XZCamToAtDir.y = 0;
			camToAtDir *= -1;

			mLookAtTar = mFocusGo.transform.position + new Vector3(0, mTownScr.TownConfig.cameraChrFocusAtOffsetY, 0);
			mMoveTar = mLookAtTar + camToAtDir * mTownScr.TownConfig.cameraChrFocusDist;
			mMoveTar.y *= 0.6f;

			++ mStep1;
		}
		break;
		case 1:
		{
			//	フォーカスなので特に変更なし。次のフォーカス命令を聞く。
		}
		break;
		}
	}

	/// <summary>
	/// Only stores the point and distance; they apply when FOCUS_TAR_POS runs substep 0 after
	/// SetCamera.
	/// </summary>
	public void SetFocusPos( Vector3 pos, float focusDist = 15.0f ) {
		mFocusPos = pos;
		mFocusDist = focusDist;
	}

	void	CamFocusPos() {
		switch( mStep1 ) {
		case 0:
		{
			mCamDelta = mTownScr.TownConfig.cameraMoveDeltaFocus;

			// Looks straight at the stored point with no height offset or scaling, keeping the
			// current view direction at mFocusDist.
			mLookAtTar = mFocusPos;

			//	注視位置に対して、現在の向きの逆方向へ移動。
			Vector3 camToAtDir = GetPosToAt();
			camToAtDir.Normalize();

			camToAtDir *= -1;

			mMoveTar = mLookAtTar + camToAtDir * mFocusDist;

			++ mStep1;
		}
		break;
		case 1:
		{
			//	フォーカスなので特に変更なし。次のフォーカス命令を聞く。
		}
		break;
		}
	}

	#endregion	// フォーカス系処理

	public Grid GetLookAtGrid() {
		// Converts the look-at target, not mLookAtNow, into a cell.
		return Grid.ToGridPosXZ(mLookAtTar);
	}

	public GameObject GetTouchGameObject( Vector2 tchScrPos, LAYERNO layer, bool check2d = false )
	{
		var ray = mCamScr.ScreenPointToRay(tchScrPos);
		
		RaycastHit hit = new RaycastHit();
		if (true == Physics.Raycast(ray, out hit, 1000.0f, 1 << (int)layer) )
		{
			return hit.transform.gameObject;
		}

		return null;
	}

	public Vector3 GetPosToAt() {
		// Unit direction from the camera's actual position to mLookAtNow; the focus steps reverse
		// it to keep the heading.
		return (mLookAtNow - transform.position).normalized;
	}

	public GameObject GetTouchGameObjectInSpUI( Vector2 tchScrPos, LAYERNO layer ) {
		// Unprojects at depth 1 through the UI camera, the inverse of GetSPUIScreenPos, and
		// returns a 2D collider overlapping that point.
		Vector3 screenPos = new Vector3( tchScrPos.x, tchScrPos.y, 1 );
		Vector2 worldPos = mUICamScr.ScreenToWorldPoint(screenPos);
		Collider2D col = Physics2D.OverlapPoint( worldPos );
		if( null != col ) {
			return col.gameObject;
		}
		return null;
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		if( this.mTownScr != null && this.mTownScr.TownConfig != null ) {
			// Draws the pan limits with the same yaw and land-level index as CheckCamMove, as a
			// flat box centred between the limits.
			Gizmos.matrix = Matrix4x4.TRS( Vector3.zero,
			                              Quaternion.Euler(0,mTownScr.TownConfig.caneraDefaultAngleY,0), 
			                              new Vector3(1,1,1) );			
			
			int landLevel = mTownScr.GetLandLevel();
			landLevel = ( landLevel == -1 ? 1 : landLevel );
			float limitRight	= mTownScr.TownConfig.cameraLimitRightArray[landLevel - 1];
			float limitTop		= mTownScr.TownConfig.cameraLimitTopArray[landLevel - 1];
			float limitLeft		= mTownScr.TownConfig.cameraLimitLeftArray[landLevel - 1];
			float limitBottom	= mTownScr.TownConfig.cameraLimitBottomArray[landLevel - 1];

			float sizeX = (limitRight - limitLeft)/2;
			float posX = (limitLeft +sizeX);

			float sizeZ = (limitTop - limitBottom)/2;
			float posZ = (limitBottom + sizeZ);

			Gizmos.DrawWireCube( new Vector3( posX, 0, posZ ), new Vector3( sizeX * 2, 0.5f, sizeZ * 2 ) );
		}
		// Resetting the matrix draws the target markers in world space: a line from camera target
		// to look-at target, with a sphere on each.
		Gizmos.matrix = Matrix4x4.identity;
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine( mMoveTar, mLookAtTar );
		
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere( mMoveTar, 0.5f );
		
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere( mLookAtTar, 1.0f );
	}
}
