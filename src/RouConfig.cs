using UnityEngine;

/// <summary>
/// Spin tuning per wheel kind. Speeds are Animation playback speeds, and the panel counts set how
/// many slots pass the pointer while braking.
/// </summary>
public class RouConfig : ScriptableObject
{
    /// <summary>
    /// ノーマル滑車スピード
    /// </summary>
    public float normalRotateMaxSpeed = 5.0f;
    /// <summary>
    /// ノーマル滑車加速度
    /// </summary>
    public float normalRotateAccel = 8.0f;
    /// <summary>
    /// ノーマル滑車回す時間(枚数)
    /// </summary>
    public int normalRotateStopThrewPanels = 40;

    /// <summary>
    /// 昇格滑車スピード
    /// </summary>
    public float rankupRotateMaxSpeed = 8.0f;
    /// <summary>
    /// 昇格滑車加速度
    /// </summary>
    public float rankupRotateAccel = 8.0f;
    /// <summary>
    /// 昇格滑車回す時間(枚数)
    /// </summary>
    public int rankupRotateStopThrewPanels = 30;

    /// <summary>
    /// キャラ12枚滑車スピード
    /// </summary>
    public float chrRotateMaxSpeed = 3.0f;
    /// <summary>
    /// キャラ12枚滑車加速度
    /// </summary>
    public float chrRotateAccel = 8.0f;
    /// <summary>
    /// キャラ12枚滑車回す時間(枚数)
    /// </summary>
    public int chrRotateStopThrewPanels = 10;

    /// <summary>
    /// ルーレットのパネルのスケール
    /// </summary>
    public float itemPanelBaseScale = 0.5f;
    /// <summary>
    /// パネルに矢印が近づいたときの最大サイズ加算値
    /// </summary>
    public float itemPanelAddMaxScale = 4.0f;
}
