using UnityEngine;

/// <summary>
/// 街の入力状態（TownController が毎フレーム更新）. Screen positions; index 0 is the first finger
/// (or the mouse), 1 the second during a pinch.
/// </summary>
public class TownCtrlState
{
	public bool isTch;		// 一本指で触っている（離したフレームも含む）
	public bool isDown;		// 触り始め（ピンチ開始もこのフレーム）
	public bool isUp;		// 離したフレーム
	public bool isTap;		// 離したフレームで、あまり動かさず短く触った
	public bool isPnch;		// 二本指で触っている
	public Vector2[] posOrig = new Vector2[2];			// 現在の位置
	public Vector2[] oldOrig = new Vector2[2];			// 前フレームの位置
	public Vector2[] pnchStartOrig = new Vector2[2];	// ピンチ開始時の位置
	public float pnchStreach = 1.0f;					// ピンチ開始時からの指の間隔の比率

	public void Clear()
	{
		isTch = isDown = isUp = isTap = isPnch = false;
		pnchStreach = 1.0f;
	}
}
