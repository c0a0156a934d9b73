/*
 * Tracks a stamina pool with a maximum, a current value, and a limit that caps the current value.
 * Pay spends current stamina and LmtPay lowers the limit. Update, given the frame's delta time,
 * refills current stamina by the recovery amount every RECOVERY_TIMER_STEP seconds, never past the
 * limit. The Get methods report current stamina as fractions of the limit or of the maximum.
 */
using UnityEngine;

/// <summary>
/// プレイヤースタミナ
/// </summary>
[System.Serializable]
public class PlayerStamina
{
	//回復の間隔秒
	private const float RECOVERY_TIMER_STEP = 0.1f;

	//最大スタミナ値
	private float mMaxStamina;
	//現在のスタミナ値
	private float mCurrStamina;
	//制限スタミナ値
	private float mLmtStamina;
	//回復値
	private float mAddStamina;

	//回復カウントダウン
	private float mRecoveryCountdown;

	///<summary>
	/// プレイヤースタミナのコンストラクタ
	/// <param name="staminaMax">最大スタミナ値</param>
	/// <param name="staminaAdd">回復値</param>
	/// </summary>
	public PlayerStamina(float staminaMax, float staminaAdd, PlayerScript p)
	{
		mMaxStamina = staminaMax;
		mCurrStamina = staminaMax;
		mLmtStamina = staminaMax;
		mAddStamina = staminaAdd;
	}

	/// <summary>
	/// 最大スタミナ値のプロパティ
	/// </summary>
	public float MaxStamina
	{
		set
		{
			mMaxStamina = value;
		}

		get
		{
			return mMaxStamina;
		}
	}

	/// <summary>
	/// 現在のスタミナ値のプロパティ
	/// </summary>
	public float CurrStamina
	{
		set
		{
			mCurrStamina = value;
		}

		get
		{
			return mCurrStamina;
		}
	}

	/// <summary>
	/// 制限スタミナ値のプロパティ
	/// </summary>
	public float LmtStamina
	{
		set
		{
			mLmtStamina = value;
		}

		get
		{
			return mLmtStamina;
		}
	}

	public void Update(PlayerScript playerScr, float deltaTime)
	{
		//回復カウントダウン
		mRecoveryCountdown -= deltaTime;
		//カウントが以下だったら回復
		if (mRecoveryCountdown < 0.0f)
		{
			mCurrStamina += mAddStamina;

			if (mLmtStamina < mCurrStamina)
			{
				mCurrStamina = mLmtStamina;
			}

			mRecoveryCountdown = RECOVERY_TIMER_STEP;
		}
	}


	/// <summary>
	/// スタミナの使用
	/// </summary>
	/// <param name="stamina">消費分のスタミナ</param>
	/// <returns>スタミナが足りるか</returns>
	public bool Pay(float stamina, int teamNO, int PlNo)
	{
		// The cost is taken even when the payment fails: going below 0 clamps current to 0 and
		// returns false. Only a successful payment restarts the recovery delay.
		mCurrStamina -= stamina;
		if (mCurrStamina < 0)
		{
			mCurrStamina = 0.0f;
			return false;
		}
		mRecoveryCountdown = RECOVERY_TIMER_STEP;

		return true;
	}

	public bool LmtPay(float stamina)
	{
		mLmtStamina -= stamina;

		// The limit never drops below 30% of the maximum. E.g. max 100, limit 40, paying 20 gives
		// 20, which is raised to 30, and current is cut to 30 if higher.
		if (mLmtStamina < mMaxStamina*0.3f)
		{
			mLmtStamina = mMaxStamina*0.3f;
		}

		if (mLmtStamina < mCurrStamina)
		{
			mCurrStamina = mLmtStamina;
		}
		
		return true;
	}

	//スタミナの残量取得
	public float GetRemain()
	{
		return mCurrStamina / mLmtStamina;
	}

	//スタミナの制限割合（最大値基準）の取得
	public float GetMaxLmtRate()
	{
		return mLmtStamina / mMaxStamina;
	}

	//スタミナの残量（最大値基準）の取得
	public float GetMaxRemain ()
	{
		// Equals current over maximum, e.g. max 100, limit 50, current 25 gives 0.5 * 0.5 = 0.25.
		return GetRemain() * GetMaxLmtRate (); 
	}

	public void Reset()
	{
		mCurrStamina = mMaxStamina;
		mLmtStamina = mMaxStamina;
	}

	public void LimitReset()
	{
		mCurrStamina = mLmtStamina;
	}

	public void Reset(float maxStamina)
	{
		mMaxStamina = maxStamina;
		mCurrStamina = maxStamina;
		mLmtStamina = maxStamina;
	}
}
