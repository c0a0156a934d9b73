/*
 * Sets up one draw button from a sprite and a cost, and forwards the button's click to the stored
 * callback through Action.Call.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common.Util;

public class GachaBtn : MonoBehaviour
{
    [SerializeField]
    UnityEngine.UI.LayoutElement m_layout;
    [SerializeField]
    UnityEngine.UI.Button m_GachaBtnImage;
    [SerializeField]
    UnityEngine.UI.Text m_GachaDiaNum;

    System.Action onClick;

    public void SetData(Sprite btnSprite, int requireCost, System.Action click)
    {
        m_GachaBtnImage.image.sprite = btnSprite;
        // The minimum height is the sprite's height in pixels plus 72: a sprite 1.2 units tall at
        // 100 pixels per unit gives 192.
        m_layout.minHeight = btnSprite.bounds.size.y * btnSprite.pixelsPerUnit + 72;
        m_GachaDiaNum.text = string.Format("×{0}", requireCost);
        onClick = click;
    }

    public void OnClick()
    {
        Action.Call(onClick);
    }
}
