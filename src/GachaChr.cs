/*
 * Runs a gacha-screen character as a two-level step machine: mStep0 picks the phase, mStep1 is the
 * sub-step within it, and Update advances one of them each frame. A SetAppear* call sets the start
 * position, activates the object and enters APPEAR, which walks to a fixed spot and turns.
 * WAIT_ACTION then checks whether the animator has a "gc"+card clip, and WAIT_NORMAL plays a
 * motion chosen by player position and tells the Gacha ball to grow. If that clip exists,
 * WAIT_SPECIAL plays it once the motion ends and then re-enters WAIT_NORMAL at sub-step 0. A
 * SetLeave* call shrinks the ball, walks out, and deactivates in STAND, the phase ChangeAble
 * reports.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// GACHA画面女キャラ
/// </summary>
public class GachaChr : MonoBehaviour 
{
	
	//--Member--

	private ChrAnim mAnim;
	/// <summary>
	/// Found by name in Awake and not read again in this class.
	/// </summary>
	private Camera mCamScr;
	private Gacha mGachaScr;

	/// <summary>
	/// Phases dispatched by Update; SetStep sets the phase and its sub-step together, with the
	/// sub-step defaulting to 0.
	/// </summary>
	public enum MainStep
	{
		INIT,
		APPEAR,
		STAND,
		WAIT_ACTION,
		WAIT_NORMAL,
		WAIT_SPECIAL,
		LEAVE
	};
	/// <summary>
	/// Starting in STAND lets ChangeAble report true before the first appearance.
	/// </summary>
	private MainStep mStep0 = MainStep.STAND;
	private int mStep1;
	private float mTimer1;

	private bool mLeftLeg = true;

	//ガチャ画面でのチャフラ
	private float mRotY;

	/// <summary>
	/// Replaced by GachaConfig.gachaTopCharSpeed at the start of both APPEAR and LEAVE, so this
	/// default only applies before either runs.
	/// </summary>
	private float mMoveSpeed = 3.0f;
	
	//出現・退場モーション時ケフリング舞台位置
	private Vector3 VEC_BACK = new Vector3(0, 1.0f, 0);

	/// <summary>
	/// Only the start position written by SetAppear*; the walk-in target is the fixed point in
	/// StepAppear.
	/// </summary>
	private Vector3 mChrInTarPos = new Vector3(5, 0, 0);
	/// <summary>
	/// Walk-out destination chosen by SetLeave* and read by StepLeave.
	/// </summary>
	private Vector3 mChrOutTarPos = new Vector3(5, 0, 0.5f);

	/// <summary>
	/// Velocity used only by CalcFall, which damps it, adds gravity and zeroes it on landing.
	/// </summary>
	private Vector3 mVel = Vector3.zero;

	/// <summary>
	/// The card number serves twice: it is appended to "gc" to find a clip, and it is cast directly
	/// to ChrAnimNo in StepActionLegend.
	/// </summary>
	private int mTargetCardAnimNo = 0;
	private bool mHasSpecialMotion;
	/// <summary>
	/// Values 1 to 4 select the FW, MF, DF and GK motions; any other value matches no case, so
	/// WAIT_NORMAL does nothing each frame.
	/// </summary>
	private int mPlayerPosition;
	private bool mDoFast;

	//--Methods--

	/// <summary>
	/// 
	/// </summary>
	private void Awake() 
	{
		gameObject.transform.position = new Vector3(0, 5.0f, 0);

		// While inactive Update does not run, so nothing happens until a SetAppear* call activates
		// the object.
		gameObject.SetActive(false);
		
		// Each character gets its own ChrAnim, which every step uses to switch motions.
		mAnim = gameObject.AddComponent<ChrAnim>();

		mCamScr = GameObject.Find("ChrCamera2").GetComponent<Camera>();
		mGachaScr = GameObject.Find("GachaBase").GetComponent<Gacha>();

		mStep1 = 0;
		mTimer1 = 0;

		mTargetCardAnimNo = 0;
	}
	
	private void Update()
	{
		switch(mStep0)
		{
		case MainStep.INIT:
			StepInit();
			break;
		case MainStep.APPEAR:
			StepAppear();
			break;
		case MainStep.STAND:
			StepStand();
			break;
		case MainStep.WAIT_ACTION:
			// WAIT_ACTION lasts one frame: it faces yaw 200, caches the clip check, then hands
			// over to WAIT_NORMAL.
			transform.rotation = Quaternion.Euler(0, 200, 0);
			// For example, card number 12 looks for a clip named "gc12".
			mHasSpecialMotion = HasTargetAnim("gc" + mTargetCardAnimNo);
			SetStep(MainStep.WAIT_NORMAL, 0);


			break;
		case MainStep.WAIT_NORMAL:
			switch(mPlayerPosition){
			case 1:
				StepActionFW();
				break;
			case 2:
				StepActionMF();
				break;
			case 3:
				StepActionDF();
				break;
			case 4:
				StepActionGk();
				break;
			}
			break;
		case MainStep.WAIT_SPECIAL:
			StepActionLegend();
			break;
		case MainStep.LEAVE:
			StepLeave();
			break;
		}
	}

    /// <summary>
    /// Scans the controller's clips for an exact name match; with no controller assigned it returns
    /// false.
    /// </summary>
    bool HasTargetAnim(string animName)
    {
        Animator anim = mAnim.GetAnimator();
        RuntimeAnimatorController ac = anim.runtimeAnimatorController;
        if (ac == null)
        {
            return false;
        }
        else
        {
            for (int i = 0, max = ac.animationClips.Length; i < max; i++)
            {
                AnimationClip clip = ac.animationClips[i];
                if (clip.name == animName)
                {
                    return true;
                }
            }
        }
        return false;
    }
	/// <summary>
	/// Must run before the character reaches WAIT_ACTION, because that phase reads the card number
	/// and WAIT_NORMAL reads the position.
	/// </summary>
	public void SetPlayerData(int position, bool leftLeg, int cardNo = 0){

		mPlayerPosition = position;
		mLeftLeg = leftLeg;
		mTargetCardAnimNo = cardNo;
	}
	
	public void SetStep(MainStep step0, int step1 = 0)
	{
		mStep0 = step0;
		mStep1 = step1;
	}
	

	//--MainStep--
	private void StepInit()
	{
		mAnim.SetAnimNo(ChrAnimNo.Plz0000);

		// Places the character above the stage, facing yaw 0 at scale 1.2, before APPEAR starts.
		gameObject.transform.position = new Vector3(0, 5.0f, 0.5f);
		
		gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);

		gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		
		mTimer1 = 0;
		
		mRotY = 200+40;
		
		SetStep(MainStep.APPEAR, 0);
	}


	
	/// <summary>人出現
	/// </summary>
	private void StepAppear()
	{
		switch(mStep1)
		{
		case 0:
			// The ball is fitted to the character before the walk starts.
			mGachaScr.GetBallScr().FitPlayerBallNode(gameObject);
			mStep1++;

			if(mDoFast){
				mAnim.SetAnimNo(ChrAnimNo.Plz0210);
				mMoveSpeed = mGachaScr.GachaConfig.gachaTopCharSpeed;
			}
			else{
				mAnim.SetAnimNo(ChrAnimNo.Plz0210);
				mMoveSpeed = mGachaScr.GachaConfig.gachaTopCharSpeed;
			}

			break;
		case 1:
			// MoveToTarPos returns false on arrival. At the default speed of 12 and 60 fps, the
			// step is 0.2 per frame, so the 4.75 walk from the right-hand start takes about 24
			// frames.
			if (!MoveToTarPos(this.gameObject, new Vector3(0.25f, 0, 0.5f), mMoveSpeed, 0.3f))
			{
				mStep1++;
				mTimer1 = 0;
			}
			break;
		case 2:
			mTimer1 += Time.deltaTime;
			// The turn keeps going for just over 0.15 s before moving on to WAIT_ACTION.
			if (mTimer1 > 0.15f)
			{
				mStep1++;
			}
			RotTar(gameObject, 20, 0.4f);
			break;
		case 3:
			SetStep(MainStep.WAIT_ACTION, 0);
			break;
		}
	}
	
	/// <summary>
	/// Rotates toward yaw 180+rot by a fixed lerp fraction on every call, so the speed depends on
	/// frame rate. At 0.4 the remaining gap shrinks to 60% per frame, which means about 78% of the
	/// turn is done after three frames.
	/// </summary>
	public void RotTar(GameObject go, float rot = 20, float rotSpeed = 1.0f)
	{
		go.transform.rotation = Quaternion.Lerp(go.transform.rotation, Quaternion.Euler(0, 180 + rot, 0), rotSpeed);
	}


	private void StepStand()
	{
		switch(mStep1)
		{
		case 0:
			//待機アニメへ
			mAnim.SetAnimNo(ChrAnimNo.Plz0000);
			mTimer1 = 0;
			mStep1++;
			break;
		case 1:
			break;
		}
	}


	/// <summary>
	/// Timeline: idle for 0.7 s, switch to Plz0001, then 0.1 s later fit the ball and start growing
	/// it.
	/// </summary>
	private void StepLifting()
	{
		switch(mStep1)
		{
		case 0:
			//待機
			mAnim.SetAnimNo(ChrAnimNo.Plz0000);
			mStep1++;
			mTimer1 = 0.7f;
			break;
		case 1:
			mTimer1 -= Time.deltaTime;
			if(mTimer1 < 0.0f)
			{
				mStep1++;
				mTimer1 = 0.1f;
				mAnim.SetAnimNo(ChrAnimNo.Plz0001);
			}
			break;
		case 2:
			mTimer1 -= Time.deltaTime;
			if(mTimer1 < 0.0f)
			{
				GachaBall bl = mGachaScr.GetBallScr();
				bl.FitPlayerBallNode(gameObject);
				bl.SetStep(GachaBall.Step.TO_LARGE);
				mStep1++;
			}
			break;
		case 3:
			//持つアニメ終了(ボール取得アニメへ)
			break;
		}
	}

	//GKなど
	private void StepActionGk()
	{
		switch(mStep1)
		{
		case 0:
			// mLeftLeg picks one of a pair of clips; the DF and FW steps use the same pattern.
			mAnim.SetAnimNo(mLeftLeg ? ChrAnimNo.Chr330_01 : ChrAnimNo.Chr330_04);
			mStep1++;
			mTimer1 = 0;
			break;
		case 1:

			RotTar(this.gameObject, 20, 0.4f);
			mTimer1 += Time.deltaTime;
			// The character turns for 0.2 s before the ball is told to grow, so the ball appears
			// after the turn has begun.
			if(mTimer1 > 0.2f)
			{
				mStep1++;
			}
			break;
		case 2:
			GachaBall bl = mGachaScr.GetBallScr();
			bl.FitPlayerBallNode(gameObject);
			bl.SetStep(GachaBall.Step.TO_LARGE);
			mTimer1 = 0;
			mStep1++;
			break;
		case 3:
			//アニメ終了
			if(mHasSpecialMotion && mAnim.IsMotionEnd()){
				SetStep(MainStep.WAIT_SPECIAL, 0);
			}
			break;
		}
	}
	
	//--DF
	private void StepActionDF()
	{
		switch(mStep1)
		{
		case 0:
			mAnim.SetAnimNo(mLeftLeg ? ChrAnimNo.Chr330_11 : ChrAnimNo.Chr330_06);
			mStep1++;
			mTimer1 = 0;
			break;
		case 1:

			RotTar(this.gameObject, 20, 0.4f);
			mTimer1 += Time.deltaTime;
			if(mTimer1 > 0.2f)
			{
				mStep1++;
			}
			break;
		case 2:
			GachaBall bl = mGachaScr.GetBallScr();
			bl.FitPlayerBallNode(gameObject);
			bl.SetStep(GachaBall.Step.TO_LARGE);
			mTimer1 = 0;
			mStep1++;
			break;
		case 3:
			//アニメ終了
			if(mHasSpecialMotion && mAnim.IsMotionEnd()){
				SetStep(MainStep.WAIT_SPECIAL, 0);
			}
			break;
		}
	}

	//--FW
	private void StepActionFW()
	{
		switch(mStep1)
		{
		case 0:
			mAnim.SetAnimNo(mLeftLeg ? ChrAnimNo.Chr330_21 : ChrAnimNo.Chr330_051);
			mTimer1 = 0;
			mStep1++;
			break;
		case 1:

			RotTar(this.gameObject, 20, 0.4f);
			mTimer1 += Time.deltaTime;
			if(mTimer1 > 0.2f)
			{
				mStep1++;
			}
			break;
		case 2:
			GachaBall bl = mGachaScr.GetBallScr();
			bl.FitPlayerBallNode(gameObject);
			bl.SetStep(GachaBall.Step.TO_LARGE);


			mStep1++;
			break;
		case 3:
			//アニメ終了
			if(mHasSpecialMotion && mAnim.IsMotionEnd()){
				SetStep(MainStep.WAIT_SPECIAL, 0);
			}

			break;
		}
	}

	private void StepActionLegend(){

		switch(mStep1)
		{
		case 0:
			// Plays the card-specific motion found by HasTargetAnim, using the card number itself
			// as the enum value.
			mAnim.SetAnimNo((ChrAnimNo)mTargetCardAnimNo);
			mTimer1 = 0;
			mStep1++;
			break;
		case 1:
			RotTar(this.gameObject, 20, 0.4f);
			mTimer1 += Time.deltaTime;
			if(mTimer1 > 0.2f)
			{
				mStep1++;
			}
			break;
		case 2:
			GachaBall bl = mGachaScr.GetBallScr();
			bl.FitPlayerBallNode(gameObject);
			bl.SetStep(GachaBall.Step.TO_LARGE);

			
			mStep1++;
			break;
		case 3:
			//アニメ終了
			if(mAnim.IsMotionEnd()){
				// When the motion ends, the flow re-enters WAIT_NORMAL at sub-step 0, which starts
				// the position motion again.
				SetStep(MainStep.WAIT_NORMAL, 0);
			}
			break;
		}

	}

	//--MF
	private void StepActionMF()
	{
		switch(mStep1)
		{
		case 0:
			// Unlike the other positions, MF grows the ball on the first frame, with no turn
			// delay.
			GachaBall bl = mGachaScr.GetBallScr();
			bl.FitPlayerBallNode(gameObject);
			bl.SetStep(GachaBall.Step.TO_LARGE);
			mAnim.SetAnimNo(ChrAnimNo.GcMf2);
			mTimer1 = 0;
			mStep1++;
			break;
		case 1:
			//アニメ終了
			if(mHasSpecialMotion && mAnim.IsMotionEnd()){
				SetStep(MainStep.WAIT_SPECIAL, 0);
			}
			break;

		}
	}
		
	


	private void StepLeave()
	{
		switch(mStep1)
		{
		case 0:
			//ボールをFitballから解除
			mGachaScr.GetBallScr().SetStep(GachaBall.Step.TO_SMALL);
			mStep1++;

			if(mDoFast){
				mAnim.SetAnimNo(ChrAnimNo.Plz0210);
				mMoveSpeed = mGachaScr.GachaConfig.gachaTopCharSpeed;
			}
			else{
				mAnim.SetAnimNo(ChrAnimNo.Plz0210);
				mMoveSpeed = mGachaScr.GachaConfig.gachaTopCharSpeed;
			}

			break;
		case 1:
			if (!MoveToTarPos(this.gameObject, mChrOutTarPos, mMoveSpeed, 0.2f))
			{
				mStep1++;
			}
			break;
		case 2:
			// STAND is set before deactivating so that ChangeAble reports true once the character
			// is gone.
			SetStep(MainStep.STAND, 0);
			gameObject.SetActive(false);
			break;
		}
	}

	
	/// <summary>
	/// Enters from the right at (5,0,0.5); SetAppearLeftIn enters from (-3,0,0).
	/// </summary>
	public void SetAppearRightIn(bool fast = false)
	{

		mDoFast = fast;

		mChrInTarPos = new Vector3(5, 0, 0.5f);
		gameObject.transform.position = mChrInTarPos;

		gameObject.SetActive(true);
		SetStep(MainStep.APPEAR, 0);
	}
	
	/// <summary>
	/// The exit targets are (-5,0,0.5) here and (3,0,0) in SetLeaveRightOut; the current position
	/// is not changed.
	/// </summary>
	public void SetLeaveLeftOut(bool fast = false)
	{

		mDoFast = fast;
		mChrOutTarPos = new Vector3(-5, 0, 0.5f);
		SetStep(MainStep.LEAVE, 0);
	}
	
	
	public void SetAppearLeftIn(bool fast = false)
	{
		mDoFast = fast;
		
		mChrInTarPos = new Vector3(-3.0f, 0, 0);
		gameObject.transform.position = mChrInTarPos;

		gameObject.SetActive(true);
		SetStep(MainStep.APPEAR, 0);
	}
	
	public void SetLeaveRightOut(bool fast = false)
	{
		mDoFast = fast;

		mChrOutTarPos = new Vector3(3.0f, 0, 0);
		
		SetStep(MainStep.LEAVE, 0);
	}
	

	
	/// <summary>落下中
	/// </summary>
	private void StepAppearFall()
	{
		if(!CalcFall())
		{
			mAnim.SetAnimNo(ChrAnimNo.GkJumpLand);
			mStep1++;
		}
	}
	
	/// <summary>
	/// 落下計算
	/// </summary>
	private bool CalcFall()
	{
		// Damping and gravity are applied per frame, not scaled by time. From rest, the first
		// frame gives vel.y = -1.8, which moves 0.03 down at 60 fps.
		mVel *= 0.98f;
		mVel.y -= 1.8f;
		Vector3 pos = transform.position;
		pos += mVel * Time.deltaTime;
		
		bool bResult = true;
		if(pos.y < 0.0f)
		{
			pos.y = 0.0f;
			// On landing, y is clamped to 0, the velocity is cleared and false is returned;
			// StepAppearFall uses that result to play the landing motion.
			bResult = false;
			mVel = Vector3.zero;
		}
		transform.position = pos;
		
		return bResult;
	}


	public bool ChangeAble(){
		return mStep0 == MainStep.STAND;
	}


	/// <summary>
	/// Turns toward the target, then steps speed*deltaTime along the direction. If the remaining
	/// distance is shorter than the step, it snaps to the target and returns false; otherwise it
	/// moves and returns true.
	/// </summary>
	public static bool MoveToTarPos(GameObject go, Vector3 tarPos, float speed, float rotSpeed = 0.2f)
	{
		TownChr.RotTarPosXZ(go, tarPos, rotSpeed);
		
		Vector3 dir = (tarPos - go.transform.position).normalized;
		Vector3 vec = dir * speed * Time.deltaTime;
		
		if ((go.transform.position - tarPos).magnitude < vec.magnitude)
		{
			go.transform.position = tarPos;
			return false;
		}
		
		go.transform.position += vec;
		return true;
	}


}
