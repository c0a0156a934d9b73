using UnityEngine;

/// <summary>
/// 対象との向きに応じて、音量を制御する。
/// </summary>
public class DirectivityDetect : MonoBehaviour {

	/// <summary> <para>指向性の判定方式。</para>
	/// <para>　</para>
	/// <para>Direction・Cross・Axisの３種類</para>
	/// </summary>
	public enum AxisType{
		Direction,Cross,Axis
	}
	public AxisType axisType;
	/// <summary>
	/// 対象のアンカー
	/// </summary>
	public GameObject tgtAnchor;

	/// <summary>
	/// 音量カーブ
	/// </summary>
	public AnimationCurve curve;

	/// <summary>
	/// 音の大きさ（0～1）
	/// </summary>
	public float outValue;

	private AudioSource		mAudioSrc;			// メインオーディオソース

	// Use this for initialization
	void Start () {
		// A curve with fewer than two keys is replaced by a linear 0→1 mapping.
		if (curve.length < 2) {
			curve = AnimationCurve.Linear (0, 0, 1, 1);
		}
		if (tgtAnchor == null) {
			// The main camera is taken only once, at Start.
			tgtAnchor = Camera.main.gameObject;
		}
		mAudioSrc = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (tgtAnchor == null) {
			return;
		}

		// 音源が無いなら処理しない。
		if (mAudioSrc == null) {
			return;
		}

		switch (axisType) {
			case AxisType.Direction:
				// The dot product of the direction from the anchor and the anchor's forward is
				// mapped from [-1, 1] to [0, 1]. Ahead gives 1, to the side 0.5, behind 0.
				outValue = DirectiveVolume (transform.position - tgtAnchor.transform.position, tgtAnchor.transform.forward);
				break;
			case AxisType.Cross:
				// This gives 1 when the forwards are perpendicular and 0 when they are parallel or
				// opposite, for unit vectors.
				outValue = ClossVolume (transform.forward, tgtAnchor.transform.forward);
				break;
			case AxisType.Axis:
				outValue = DirectiveVolume (transform.forward, tgtAnchor.transform.forward);
				break;
		}
		// The curve output is clamped, so the volume stays within 0–1.
		outValue = Mathf.Clamp (curve.Evaluate (outValue), 0, 1);
		mAudioSrc.volume = outValue;
	}
	/// <summary>
	///  Direction方式の指向性チェック
	/// </summary>
	/// <param name="_dir">推移ベクトル</param>
	/// <param name="_tgtDir">参照ベクトル</param>
	float DirectiveVolume(Vector3 _dir, Vector3 _tgtDir){
		float	_dot	= Vector3.Dot (_dir.normalized, _tgtDir);
		_dot = (_dot + 1) * 0.5f;
		return	_dot;
	}

	/// <summary>
	/// Cross方式の指向性チェック
	/// </summary>
	float ClossVolume (Vector3 _dir,Vector3 _tgtDir) {
		float	_dot = Vector3.Dot (_dir, _tgtDir);
		_dot = 1 - Mathf.Abs (_dot);
		return _dot;
	}
}
