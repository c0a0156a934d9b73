/*
 * Writes a technique name and its signed point value, capped at 999999 and formatted with digit
 * grouping.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Result_TechnicNode : MonoBehaviour
{
  [SerializeField]
  private Text technicName;
  [SerializeField]
  private Text technicPoint;
  private const string POINT_FORMAT_PLUS = "+ {0:N0}pt";
  private const string POINT_FORMAT_MINUS = "- {0:N0}pt";

  public void SetData(string name, int score)
  {
    this.technicName.text = name;

    // A score of zero takes the minus branch and shows as "- 0pt", while 1234567 shows as "+
    // 999,999pt".
    if (score > 0)
    {
        // 獲得技術点
        this.technicPoint.text = string.Format(POINT_FORMAT_PLUS, Mathf.Clamp(score, 0, 999999));
    }
    else
    {
        this.technicPoint.text = string.Format(POINT_FORMAT_MINUS, Mathf.Clamp(Mathf.Abs(score), 0, 999999));
    }
  }

  /**
   * 獲得・加算などの文言差し替え用
   */
  public void SetData(string name, int score, string format)
  {
    this.technicName.text = name;

    // Here a negative score clamps to 0 and takes no sign.
    this.technicPoint.text = string.Format(format, Mathf.Clamp(score, 0, 999999));
  }
}
