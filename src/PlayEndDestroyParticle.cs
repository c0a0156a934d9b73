/*
 * Destroys its GameObject on the first frame in which no ParticleSystem on it or on any descendant
 * is playing, found by a recursive walk of the transform tree in Update.
 */
using UnityEngine;

public class PlayEndDestroyParticle : MonoBehaviour {

	void Update ()
	{
		// パーティクルが全て停止したら削除する
		bool playing = IsParticlePlaying( transform );
		if( ! playing ) {
			Destroy( gameObject );
		}
	}

	private bool IsParticlePlaying( Transform t )
	{
		return IsParticlePlaying( t, false );
	}

	// 子階層も含めて再生中のパーティクルがあるか調べる
	private bool IsParticlePlaying( Transform t, bool playing )
	{
		if( t == null ) {
			return playing;
		}
		ParticleSystem ps = t.GetComponent<ParticleSystem>();
		if( ps != null && ps.isPlaying ) {
			playing = true;
		}
		for( int i = 0; i < t.childCount; ++i ) {
			playing = IsParticlePlaying( t.GetChild( i ), playing );
		}
		return playing;
	}
}
