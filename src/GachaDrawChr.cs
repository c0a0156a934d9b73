/*
 * Drives a character figure through two phases. In APPEAR, all renderers are hidden for
 * mAppearDelay seconds; then the figure is shown walking while it grows from mAppearScale to 1 at
 * 2 per second, and the flow switches to WAIT. WAIT forces scale 1 and, each time the current
 * motion ends, plays a rarity-based idle and hides the ball, then repeats. mKeeper chooses between
 * the 270 and 260 clip sets. SetAnimPoseRare records the rarity and picks a stance, and rarity 5
 * with kind 1 also shows the ball. The ball and its effect are created once and then reused.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// GACHA2用WR-チテイ制御
/// </summary>
public class GachaDrawChr : MonoBehaviour 
{
	//Gkライン用待機と歩き出すモーション
	public enum MainStep
	{
		WAIT,
		APPEAR
	};
	private MainStep mStep0 = MainStep.WAIT;
	private ChrAnim mAnim;

	private bool mKeeper;
	
	/// <summary>
	/// Collected once in Awake; SetVisible toggles these renderers, including the ones on children.
	/// </summary>
	private Renderer[] mRenderers;
	
	//レア度
	private int mRare = 1;

	private int mStep1;
	private float mTimer1;
	private GameObject mBallPrefab;
	
	//出現時の大きさ
	private float mAppearScale = 0.7f;
	/// <summary>
	/// Seconds to stay hidden before the walk begins; set with SetAppearDelay before APPEAR starts.
	/// </summary>
	private float mAppearDelay;
	
	//--WR
	private GameObject mBallGo;
	private GameObject mBallEffGo;

	//--Methods WR-チテイ

	public void SetBallPrefab(GameObject prefab){mBallPrefab = prefab;}
	public void SetStep(MainStep step0, int step1 = 0)
	{
		mStep0 = step0;
		mStep1 = step1;
	}
	
	public void SetAppearDelay(float delay = 0)
	{
		mAppearDelay = delay;
	}
	
	private void Awake() 
	{
		mAnim = gameObject.AddComponent<ChrAnim>();
		
		
		if(mKeeper){
			mAnim.SetAnimNo(ChrAnimNo.Gkz0000);
		}
		else{
			mAnim.SetAnimNo(ChrAnimNo.Plz0000);
		}

		mRenderers = gameObject.GetComponentsInChildren<Renderer>();
	}
	
	private void Update()
	{
		switch(mStep0)
		{
		case MainStep.WAIT:
			StepWait();
			break;
		case MainStep.APPEAR:
			StepAppear();
			break;
		}
	}
	
	private void StepWait()
	{
		//待機モーションから(歩き出すモーション)
		switch(mStep1)
		{
		case 0:
			mStep1++;
			transform.localScale = new Vector3(1f, 1f, 1f);
			break;
		case 1:
			//アニメ終了
			if(mAnim.IsMotionEnd())
			{	
				// The idle depends on the rarity recorded by SetRarity or SetAnimPoseRare; rarity
				// 4 or higher uses the alternate idle.
				SetAnimWait(mRare);
				SetBall(false);

				// Going back to sub-step 0 reapplies scale 1 on the next frame and then waits for
				// the idle to finish, so the idle loops.
				mStep1 = 0;
			}
			break;
		}
	}
	
	private void StepAppear()
	{
		switch(mStep1)
		{
		case 0:
			mStep1++;
			transform.localScale = new Vector3(mAppearScale, mAppearScale, mAppearScale);
			mTimer1 = mAppearDelay;
			
			// Hiding the renderers during the delay keeps the shrunken pose from showing before
			// the walk starts.
			SetVisible(false);
			break;
		case 1:
			mTimer1 -= Time.deltaTime;
			if(mTimer1 < 0.0f)
			{
				mStep1++;
				
				//スケールが見えてから、アニメってもらう
				SetAnimWalk();
				SetVisible(true);
			}
			break;
		case 2:
			// Starting from the default 0.7, reaching full size takes about 0.15 s.
			mAppearScale += 2 * Time.deltaTime;
			if(mAppearScale > 1.0f)
			{
				mStep1++;
				mAppearScale = 1.0f;
			}
			transform.localScale = new Vector3(mAppearScale, mAppearScale, mAppearScale);
			break;
		case 3:
			SetStep(MainStep.WAIT);
			break;
		}
	}
	
	public void SetVisible(bool visible)
	{
		
		foreach(Renderer ren in mRenderers)
		{
			ren.enabled = visible;
		}
	}
	
	public void SetRarity(int rare = 1)
	{
		mRare = rare;
	}

	/// <summary>
	/// Does nothing without a prefab or a child transform named "ball". The ball and its effect are
	/// each instantiated once, and later calls only reparent the ball and toggle it.
	/// </summary>
	public void SetBall(bool enable = true)
	{
		if(mBallPrefab == null)
		{
			return;
		}
		
		Transform trans = TransformTool.GetTargetTransformEquals(this.gameObject.transform, "ball", false, false);
		
		if(trans != null){
			if(mBallGo == null)
			{
				mBallGo = GameObject.Instantiate(mBallPrefab);
			}
			
			trans.SetChild(mBallGo.transform);
			mBallGo.SetActive(enable);
			
			
			if(mBallEffGo == null)
			{
				// The effect prefab is loaded from Resources by path and parented under the ball,
				// so it follows the ball's active state.
				mBallEffGo = GameObject.Instantiate(Resources.Load<GameObject>("Gacha/Gacha_effect/Prefabs/lgc_out_ball"));
				mBallGo.SetChild(mBallEffGo);
			}



		}
	}

	/// <summary>
	/// Rarity 4 and above select the 001 idle; anything lower, including 0 and negative values,
	/// selects 000.
	/// </summary>
	public void SetAnimWait(int rare = 1)
	{
		if(rare>=4){
			if(mKeeper){
				mAnim.SetAnimNo(ChrAnimNo.Chr270_001);
			}else{
				mAnim.SetAnimNo(ChrAnimNo.Chr260_001);
			}
		}else{
			if(mKeeper){
				mAnim.SetAnimNo(ChrAnimNo.Chr270_000);
			}else{
				mAnim.SetAnimNo(ChrAnimNo.Chr260_000);
			}
		}
	}
	
	public void SetAnimWalk(){
		if(mKeeper){
			mAnim.SetAnimNo(ChrAnimNo.Chr270_20);
		}else{
			mAnim.SetAnimNo(ChrAnimNo.Chr260_20);
		}
	}

	public void SetAnimAct1(){
		if(mKeeper){
			mAnim.SetAnimNo(ChrAnimNo.Chr270_41);
		}else{
			mAnim.SetAnimNo(ChrAnimNo.Chr260_41);
		}
	}

	public void SetAnimAct2(){
		if(mKeeper){
			mAnim.SetAnimNo(ChrAnimNo.Chr270_30);
		}else{
			mAnim.SetAnimNo(ChrAnimNo.Chr260_30);
		}
	}

	//レアリティによる構えポーズの設定
	public void SetAnimPoseRare(int rare = 2, int kind = 0, GameObject ballPr = null)
	{
		SetRarity(rare);
		
		switch(rare)
		{
		case 0:
		case 1:
			if(mKeeper){
				mAnim.SetAnimNo(ChrAnimNo.Chr270_010);
			}else{
				mAnim.SetAnimNo(ChrAnimNo.Chr260_010);
			}
			break;
		case 2:
			if(mKeeper){
				mAnim.SetAnimNo(ChrAnimNo.Chr270_11);
			}else{
				mAnim.SetAnimNo(ChrAnimNo.Chr260_11);
			}
			break;
		case 3:
			if(mKeeper){
				mAnim.SetAnimNo(ChrAnimNo.Chr270_12);
			}else{
				mAnim.SetAnimNo(ChrAnimNo.Chr260_12);
			}
			
			break;
		case 4:
			if(mKeeper){
				mAnim.SetAnimNo(ChrAnimNo.Chr270_31);
			}else{
				mAnim.SetAnimNo(ChrAnimNo.Chr260_31);
			}
			break;
		case 5:
			//天シュート選出
			if(kind == 1){
				if(mKeeper){
					mAnim.SetAnimNo(ChrAnimNo.Chr270_33);
				}else{
					mAnim.SetAnimNo(ChrAnimNo.Chr260_33);
				}
				
				SetBall(true);
			}
			else{
				if(mKeeper){
					mAnim.SetAnimNo(ChrAnimNo.Chr270_32);
				}else{
					mAnim.SetAnimNo(ChrAnimNo.Chr260_32);
				}
			}
			break;
		}
		SetStep(MainStep.WAIT);
	}
}
