/*
 * Fills one result row by placing the given name, inside a color tag, into the fixed Japanese
 * message shown in svoText.
 */
using Soccer.Common;
using Soccer.Common.Util;
using Soccer.UI.Dialog;
using Soccer.UIScene;
using UnityEngine;
using UnityEngine.UI;

public class UI_Result_SuperVisiorNode : MonoBehaviour
{
  [SerializeField]
  private Text svoText;

  private const string FORMAT_SVO_TEXT = "監督指示\n<color=#FF0066>{0}</color>を獲得しました";

  public void SetData(string message)
  {
    this.svoText.text = string.Format(FORMAT_SVO_TEXT, message);
  }
}
