/*
 * Pulses an arrow image's alpha up and down in a loop while active, starting from transparent.
 * SetVisible shows or hides both the image and its parent and restarts the cycle from transparent.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// タップを促す演出ギミック.
/// FadeInOut演出をもつ矢印画像を表示させます.
/// </summary>
public class GachaTapNext : MonoBehaviour {
  //! 手札のステップ番号を格納します
  private int mStep1;
  //! 矢印画像のImageComponent
  private Image mImage;
  //! 開始時の色情報を格納します
  private Color mFirstColor = Color.white;
  //! 色情報を格納します
  private Color mCurrColor = Color.white;
  //! FadeInOutの速度です.
  private float mSpeed = 1.00f;

  void Awake() {
    mImage = this.gameObject.GetComponent<Image>();
    mFirstColor = mImage.color;
    mCurrColor = mFirstColor;
    mCurrColor.a = 0.00f;
    mImage.color = mCurrColor;
    mStep1 = 0;
  }

  void Update() {
    switch(this.mStep1) {
    case 0:
      this.mStep1++;
      mCurrColor = mFirstColor;
      mCurrColor.a = 0.00f;
      mImage.color = mCurrColor;
      break;
    case 1:
      // Alpha rises at mSpeed per second up to 1.20 and then falls to 0, so at speed 1 each half
      // of the cycle takes 1.2 seconds.
      mCurrColor.a += mSpeed * Time.deltaTime;
      // FadeIN完了時
      if (mCurrColor.a > 1.20f) {
        mCurrColor.a = 1.20f;
        this.mStep1++;
      }
      mImage.color = mCurrColor;
      break;
    case 2:
      mCurrColor.a -= mSpeed * Time.deltaTime;
      // FadeOut完了時
      if (mCurrColor.a < 0.00f) {
        mCurrColor.a = 0.00f;
        this.mStep1--;
      }
      mImage.color = mCurrColor;
      break;
    default:
      break;
    }
  }

  /// <summary>
  /// 可視化属性を施す関数.
  /// </summary>
  /// <param name="visible">可視化属性</param>
  public void SetVisible(bool visible) {
    mCurrColor = mFirstColor;
    mCurrColor.a = 0.00f;
    mImage.color = mCurrColor;

    this.gameObject.transform.parent.gameObject.SetActive(visible);
    this.gameObject.SetActive(visible);
    this.mStep1 = 0;
  }
}
