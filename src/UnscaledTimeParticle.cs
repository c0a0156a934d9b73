/*
 * Collects the particle systems under this object once in Awake, then restarts any stopped one
 * only while timeScale is 0; systems added after Awake are not covered.
 */
using UnityEngine;

/// <summary>
/// timeScale が 0 の間もパーティクルを止めない（アクションスキルの予兆エフェクト用）。止まっていれば再生し直す。
/// </summary>
public class UnscaledTimeParticle : MonoBehaviour
{
	private ParticleSystem[] mParticles;

	void Awake()
	{
		mParticles = GetComponentsInChildren<ParticleSystem>();
	}

	void Update()
	{
		if (Time.timeScale > 0f || mParticles == null)
		{
			return;
		}
		for (int i = 0; i < mParticles.Length; i++)
		{
			if (!mParticles[i].isPlaying)
			{
				mParticles[i].Play(true);
			}
		}
	}
}
