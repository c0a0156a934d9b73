/*
 * Fills one town row by loading the icon through SetAssetBundleSprite from the given path and
 * showing the message unchanged.
 */
using Soccer.Common;
using Soccer.Common.Util;
using Soccer.UI.Dialog;
using Soccer.UIScene;
using UnityEngine;
using UnityEngine.UI;

public class UI_Result_TownReleaseNode : MonoBehaviour
{
  [SerializeField]
  private Image townIcon;
  [SerializeField]
  private Text townText;

  public void SetData(string iconPath, string message)
  {
    this.townIcon.SetAssetBundleSprite(iconPath);
    this.townText.text = message;
  }
}
