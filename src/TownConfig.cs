/*
 * Declares the town's tuning values as a ScriptableObject asset. The initial values here only seed
 * a newly created asset or a newly added field; Unity keeps whatever an existing asset has saved
 * for each field, and the inspector edits those saved values.
 */
using UnityEngine;

/// <summary>
/// 街の調整値（Town のインスペクターで指定）. Arrays by land (club house) level hold one entry per
/// level, level 1 first; buildCompleteCameraDistArray holds one per building size (small, medium,
/// large).
/// </summary>
public class TownConfig : ScriptableObject
{
	[Header("カメラ:初期注視点")]
	public Vector3 cameraLookAtPosFirst = Vector3.zero;
	[Header("カメラ:初期角度X, Y")]
	public float cameraDefaltAngleX = 40.0f;
	public float caneraDefaultAngleY = 45.0f;
	[Header("カメラ:距離 初期/最接近/建築時")]
	public float cameraDistFirst = 60.0f;
	public float cameraDistNear = 30.0f;
	public float cameraDistBuild = 40.0f;
	[Header("カメラ:最遠距離（土地レベル毎）")]
	public float[] cameraDistFarArray = new float[] { 90f, 100f, 110f, 120f, 130f };
	[Header("カメラ:移動範囲 右/上/左/下（土地レベル毎）")]
	public float[] cameraLimitRightArray = new float[] { 40f, 50f, 60f, 70f, 80f };
	public float[] cameraLimitTopArray = new float[] { 40f, 50f, 60f, 70f, 80f };
	public float[] cameraLimitLeftArray = new float[] { 40f, 50f, 60f, 70f, 80f };
	public float[] cameraLimitBottomArray = new float[] { 40f, 50f, 60f, 70f, 80f };
	[Header("カメラ:追従の速さ 通常/フォーカス")]
	public float cameraMoveDeltaDefault = 0.1f;
	public float cameraMoveDeltaFocus = 0.05f;
	[Header("カメラ:ドラッグ慣性 強さ/減衰")]
	public float cameraVelPower = 20.0f;
	public float cameraVelFric = 0.9f;
	[Header("カメラ:ピンチ 倍率/慣性の強さ/減衰")]
	public float cameraPnchZoomValue = 1.0f;
	public float cameraPnchMomentPower = 20.0f;
	public float cameraPnchMomentFric = 0.9f;
	[Header("カメラ:キャラフォーカス 注視点の高さ/距離")]
	public float cameraChrFocusAtOffsetY = 1.0f;
	public float cameraChrFocusDist = 12.0f;
	[Header("カメラ:建築完了時の距離（小/中/大）")]
	public float[] buildCompleteCameraDistArray = new float[] { 30f, 40f, 50f };
	[Header("カメラ:土地レベルアップ時の注視点と距離（レベル2から）")]
	public Vector3[] cameraLandLvupFocusAtArray = new Vector3[] { Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero };
	/// <summary>
	/// Pairs index by index with the focus points above, so level 3 uses index 1, which is 110.
	/// </summary>
	public float[] cameraLandLvupFocusDistArray = new float[] { 100f, 110f, 120f, 130f };
	[Header("キャラ会話中の建物: 縮め始める/消える距離, 戻る速さ")]
	public float tapMsgTownObjHideStartDist = 20.0f;
	public float tapMsgTownObjHideEndDist = 8.0f;
	public float tapMsgTownObjReturnSpeed = 2.0f;
	[Header("建物のタッチ判定: 高さ, XZの削り幅")]
	public float townObjTouchColliderHeight = 4.0f;
	public float[] townObjTouchColliderCutXZ = new float[] { 0.5f, 0.5f };
	[Header("監督を出す")]
	public bool managerAppear = true;
}
