/*
 * Shows a navigator bust-up sprite on the Image attached to this object. It first asks UIManager
 * for a sprite that is already loaded. If there is none, it hides the image and requests a load
 * whose callback shows the image and sets the sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.Common.Util;


namespace Soccer.UI.Dialog
{
    using Common = Soccer.Common;
    /// <summary>
    /// ナビゲーターキャラクターを管理するクラス
    /// </summary>
    public class UI_NavigationCharController : MonoBehaviour
    {
        Image mNavigationCharacterImage;

        void Awake()
        {
            mNavigationCharacterImage = GetComponent<Image>();
        }

        public void SetCharacter(UIManager.LOAD2DBUSTUPCHR chara_type,int show_type)
        {
            LoadNaviCharSprite(mNavigationCharacterImage, chara_type , show_type);
            // This runs straight after the lookup, so a sprite that arrives later through the load
            // callback is not resized to its native size here.
            mNavigationCharacterImage.SetNativeSize();
        }

        void LoadNaviCharSprite(Image distImg, UIManager.LOAD2DBUSTUPCHR chr, int typeNo)
            {
                // まずローカルに問い合わせる
                distImg.sprite = Common.UIManager.I.Get2dBustupSprite(chr, typeNo);

                // A null sprite means it is not loaded yet, and hiding the object keeps an empty
                // Image off the screen meanwhile.
                if (null == distImg.sprite)
                {
                    distImg.gameObject.SetActive(false); // ロードされてないから画像出ないよ
                                                         // 読み込みがないようなので読み込みをリクエストする
                    Common.UIManager.I.Load2dBustup(chr, typeNo, (Sprite spr) =>
                    {
                        // The callback captures distImg, so that Image must still exist when the
                        // load finishes.
                        distImg.gameObject.SetActive(true);
                        distImg.sprite = spr;
                    });
                }
            }


    }
}
