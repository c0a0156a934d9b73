using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 矢印アニメーション
/// </summary>
public class ArrowControl : MonoBehaviour
{
    /// <summary> 反転アニメーション </summary>
    private readonly string[] ArrowAnim = new string[] { "＞＞＞", "<color=red>＞</color>＞＞", "<color=red>＞＞</color>＞", "<color=red>＞＞＞</color>" };

    /// <summary> index </summary>
    private int index;
    /// <summary> Complete </summary>
    private bool isComplete;
    /// <summary> 矢印テキスト </summary>
    [SerializeField]
    private Text arrow;
    /// <summary>
    /// 反転アニメーションの開始
    /// </summary>
    public IEnumerator StartAnim()
    {
        // 最初の表示
        index = 0;
        // Frames go from no red to all red; the index wraps so the loop cycles through four
        // frames.
        arrow.text = ArrowAnim[index];
        // coroutineなのでループだとじゃまくさいのでwhile(true)
        while (true)
        {
            // 次表示
            index = (index+1) % ArrowAnim.Length;
            // The frame changes before the complete check, so one last frame is written before the
            // final all-red one.
            arrow.text = ArrowAnim[index];

            // Complete
            if (isComplete) { break; }

            // 0.5秒
            yield return new WaitForSeconds(0.5f);
        }

        // 最後の表示
        arrow.text = ArrowAnim[ArrowAnim.Length - 1];
    }

    /// <summary>
    /// Complete関数
    /// 次画面遷移とかに使用
    /// </summary>
    public void SetComplete()
    {
        // Only read between frames, so the animation stops within 0.5 seconds.
        isComplete = true;
    }
}
