using UnityEngine;

/// <summary>
///  GACHA AREA画像回転に関する処理
/// </summary>
public class GachaCrystal : MonoBehaviour
{

	//--Member--
	
	private float mCurrAngle;
	
	/// <summary>
	/// Start
	/// </summary>
	void Start()
	{
		mCurrAngle = 0;
	}
	
	void Update()
	{
		// Steps 1 degree per frame rather than per second, so the spin speed follows frame rate.
		mCurrAngle-=1;
		transform.rotation = Quaternion.Euler(0, mCurrAngle, 0);
	}
}
