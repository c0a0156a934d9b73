/*
 * Holds touch-panel, drag, tap and flick state as public fields with no logic of its own, so
 * whoever writes a field and whoever reads it must share one mutable instance and agree on when
 * each value is current.
 */
using UnityEngine;

public class PuniStatusData
{
	public bool IsActive;
	public bool IsDeform;

	//タッチ状態
	public bool IsTchOn;
	//複数入力フラグ
	public bool IsTapOn;
	//フリック状態
	public bool IsFlkOn;

	//タッチパネル状態
	public bool TPIsOn;
	public bool TPIsNow;
	public bool TPIsOff;
	public Vector2 TPTchPos;
	public Vector2 TPTchRawPos;
	public float TPPncRate;

	//ドラッグ徴収法などの情報
	public Vector2 TchNmlVec;
	public float TchPow;
	public float TchLimPow;
	public float TchNmlPow;

	//タップ情報
	public Vector2 TapPos;
	public Vector2 TapRawPos;
	public bool TapIsMulti;

	//フリック情報
	public bool FlkIsLongTm;
	public Vector2 FlkNmlVec;
	public Vector2 FlkLstNmlVec;
	public Vector2 FlkOldNmlVec;
	public int FlkDstLv;
	public bool FlkIsMulti;
	public bool FlkIsOne;
	public Vector2 FlkTchPos;
	public Vector2 FlkLstPos;
}
