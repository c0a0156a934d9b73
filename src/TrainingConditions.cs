/*
 * Tracks whether a training run has finished, based on the InputParam passed to Init. Check ends
 * the run when a time condition is set and the remaining time has reached zero, and reports true
 * only on the first such call. CheckBall ends it when fewer than one ball remains.
 */
using UnityEngine;
using Training;

/// <summary>
/// トレーニングの条件をチェックする
/// </summary>
public class TrainingConditions : MonoBehaviour {

	// 状態
	private enum CLEAR_STATE {
		NONE,
		SUCCESS,
		FAILED,
	}

	public InputParam		inputParam = new InputParam();		// トレーニングに渡す初期条件
	private bool			mIsFinish;							// 終了したか
	private CLEAR_STATE		mClearState;
	

	public bool isFinish
	{
		get
		{
			return mIsFinish;
		}
	}
	public bool isSuccess
	{
		get
		{
			return mClearState == CLEAR_STATE.SUCCESS;
		}
	}
	public bool isFailed
	{
		get
		{
			return mClearState == CLEAR_STATE.FAILED;
		}
	}


	// Use this for initialization
	void Awake () {
		mIsFinish	= false;
		mClearState = CLEAR_STATE.NONE;
	}

	public void Init(InputParam param)
	{
		inputParam	=	param;
		mIsFinish	=	false;
		mClearState	=	CLEAR_STATE.NONE;
	}

	/// <summary>
	/// 達成条件をチェックする
	/// </summary>
	/// <returns>今回初めて終了になったか</returns>
	public bool Check(OutputParam param)
	{
		bool isFinishRecord = false;

		// 時間制限
		if( 0 < inputParam.timeCondition && param.remainTime <= 0)
		{
			if( !mIsFinish ){
				isFinishRecord = true;
			}
			mIsFinish	=	true;
		}

		return isFinishRecord;
	}

	/// <summary>
	/// ボールのチェック
	/// </summary>
	public bool CheckBall(int ballCount)
	{
		if( mIsFinish )
		{
			return false;
		}

		if( ballCount < 1 ){
			mIsFinish = true;
		}

		// Returns true only on the call that ends the run; afterwards the early return gives
		// false.
		return mIsFinish;
	}

}
