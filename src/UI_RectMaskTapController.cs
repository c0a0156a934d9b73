/*
 * Raycast filter that lets this graphic catch pointer events everywhere except inside
 * touchPassRect, so taps there reach whatever lies beneath.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 限定的にタップ入力を受け付けるコンポーネント
/// </summary>
public class UI_RectMaskTapController : MonoBehaviour, ICanvasRaycastFilter {

    public RectTransform touchPassRect { get; set; }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) {
        // 指定の矩形にポインタが収まっていなければ押せる
        return !RectTransformUtility.RectangleContainsScreenPoint(touchPassRect, sp, eventCamera);
    }
}
