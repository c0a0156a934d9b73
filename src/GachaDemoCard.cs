/*
 * Slides a card in and out as a step machine with a phase and a sub-step. SetAppear and SetLeave
 * activate the card and restart at sub-step 0. Appearing starts off to the right at x=5, slides
 * left to x=1.7, pushes forward in z to -0.8, then sways gently around yaw 180. Leaving slides
 * right until x reaches 5 and then deactivates. BACKCARD_MOVE has no case in Update.
 */
using UnityEngine;

/// <summary>
/// GACHA用ちびちゃ制御
/// </summary>
public class GachaDemoCard : MonoBehaviour 
{

	//--Member--
	public enum MainStep
	{
		NONE,
		BACKCARD_MOVE,
		CARD_APPEAR,
		CARD_LEAVE
	};
	
	private MainStep mStep0;
	private int mStep1;
	
	/// <summary>
	/// The x position where the slide-in stops; the leave step also uses it as a lower clamp.
	/// </summary>
	const float CARD_MOVE_LOW_X = 1.7f;

	private Gacha mGachaScr;

	/// <summary>
	/// Phase of the sway; it grows by 0.75 per second, so one full sway takes about 8.4 s.
	/// </summary>
	private float mCardApperSinValue;

	private bool mMoveFast = false;
	private float mMoveSpeed = 3.2f; //カードの移動速度

	/// <summary>
	/// 
	/// </summary>
	private void Awake() 
	{
		mStep1 = 0;
		
		transform.position = new Vector3(5.0f, 1, -1);
		transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
		transform.localRotation = Quaternion.Euler(0, 180, 0);

		mGachaScr = GameObject.Find("GachaBase").GetComponent<Gacha>();
	}
	
	private void Update()
	{
		switch(mStep0)
		{
		// NONE hides the card and puts it back at the right-hand start.
		case MainStep.NONE:
			StepNone();
			break;
		case MainStep.CARD_APPEAR:
			StepCardAppear();
			break;
		case MainStep.CARD_LEAVE:
			StepCardLeave();
			break;
		}
	}
	

	
	public void StepNone()
	{
		switch(mStep1)
		{
		case 0:
			//非表示
			gameObject.SetActive(false);
			transform.position = new Vector3(5.0f, 1, -1);
			mStep1++;
			break;
			
		case 1:
			break;
		}
	}


	//ちびちゃが眠りから覚めて、カードが上空に現れて、落ちてくる
	public void StepCardAppear()
	{

		Vector3 vec = Vector3.zero;

		switch(mStep1)
		{
		case 0:
			transform.position = new Vector3(5.0f, 1, -1.3f);
			transform.localRotation = Quaternion.Euler(0, 180, 0);
			mCardApperSinValue = 0;

			if(mMoveFast){
				// The fast and normal paths both read the same config speed.
				mMoveSpeed = mGachaScr.GachaConfig.gachaTopCardSpeed; 
			}
			else{
				mMoveSpeed = mGachaScr.GachaConfig.gachaTopCardSpeed; 
			}


			mStep1++;
			break;
			
		case 1:
			if (transform.position.x > CARD_MOVE_LOW_X)
			{
				vec = transform.position;
					vec.x -= mMoveSpeed * Time.deltaTime;
					// The clamp stops the slide exactly at 1.7. At speed 12 and 60 fps, the
					// 3.3-unit slide takes about 17 frames.
					vec.x = Mathf.Max(vec.x, CARD_MOVE_LOW_X);
				transform.position = vec;
			}
			else
			{
				mStep1++;
			}
			break;
			
			
		case 2:
			vec = transform.position;
			// Moves from -1.3 toward -0.8 at 3 units per second, which takes about 0.17 s, then
			// snaps to -0.8.
			vec.z += 3 * Time.deltaTime;
			transform.position = vec;
			if(transform.position.z > -0.8f)
			{
				vec = transform.position;
				vec.z = -0.8F;
				transform.position = vec;
				mStep1++;
			}
			break;

		case 3:
			//待機領域(カードが動かず留まる)
			mCardApperSinValue += 0.75f * Time.deltaTime;
			// Swings yaw within ±7° around 180.
			float rotY2 = Mathf.Sin(mCardApperSinValue) * 7;
			transform.localRotation = Quaternion.Euler(0, 180 + rotY2, 0);
			break;
		}


	}
	public void StepCardLeave()
	{
		switch(mStep1)
		{ 
		case 0:
			mStep1++;
			mCardApperSinValue = 0;

			if(mMoveFast){
				mMoveSpeed = mGachaScr.GachaConfig.gachaTopCardSpeed; 
			}
			else{
				mMoveSpeed = mGachaScr.GachaConfig.gachaTopCardSpeed; 
			}
			
			break;
			
		case 1:
			if (transform.position.x < 5.0f)
			{
				Vector3 vec = transform.position;
				vec.x += mMoveSpeed * Time.deltaTime;
				// Moving right, this clamp only matters when the card starts left of 1.7, where it
				// lifts x to 1.7.
				vec.x = Mathf.Max(vec.x, CARD_MOVE_LOW_X);
				transform.position = vec;
				
			}
			else
			{
				mStep1++;
			}
			
			break;
			
			
		case 2:
			gameObject.SetActive(false);
			break;
		}
	}



	public void SetAppear(bool fast = false){
		mMoveFast = fast;
		gameObject.SetActive(true);
		SetStep(MainStep.CARD_APPEAR);
	}

	public void SetLeave(bool fast = false){
		mMoveFast = fast;
		gameObject.SetActive(true);
		SetStep(MainStep.CARD_LEAVE);
	}

	/// <summary>
	/// Always resets the sub-step. It activates the card only for BACKCARD_MOVE and CARD_APPEAR, so
	/// leaving depends on SetLeave having activated it.
	/// </summary>
	public void SetStep(MainStep step)
	{
		mStep0 = step;
		mStep1 = 0;
		switch( mStep0 )
		{
		case MainStep.BACKCARD_MOVE:
		case MainStep.CARD_APPEAR:
			gameObject.SetActive( true );
			break;
		}
	}
}
