using UnityEngine;

/// <summary>
/// 街のコイン（取得物）エフェクト. Removes its object once the set time has passed.
/// </summary>
public class TownCoin : MonoBehaviour
{
	private float mRemoveTime = -1f;

	public void SetRemoveTime(float time)
	{
		mRemoveTime = time;
	}

	private void Update()
	{
		if (mRemoveTime < 0f)
		{
			return;
		}
		mRemoveTime -= Time.deltaTime;
		if (mRemoveTime <= 0f)
		{
			Destroy(gameObject);
		}
	}
}
