/*
 * A small card that loads its own art: on a cache miss it hides the image and loads the sprite
 * asynchronously. The sprite is shown only if no newer card id was requested meanwhile, and is
 * then cached.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
    public class UI_PlayerSmallCardHQController : UI_PlayerSmallCardController
    {
        /// <summary>
        /// Id of the latest SetCardImage request; an async result for any older id is dropped.
        /// </summary>
        private int mSetCardId = 0;

        public override void SetCardImage(int card_id)
        {
            UnityEngine.Sprite findingSprite = ResourceManager.I.GetCardSprite(card_id, false);
            if (findingSprite != null)
            {
                mSetCardId = card_id;
                mCardImage.sprite = findingSprite;
                mCardImage.enabled = true;
            }
            else
            {
                // その場ではなにもしないが、2回以上呼ばれたら古いコールバックは無効とする
                mSetCardId = card_id;
                string path = AssetBundleManager.PlayerSprite.CardSmall(card_id);
                mCardImage.enabled = false;
                // The callback's this != null uses Unity's destroyed-object check, so a card
                // destroyed during the load ignores the result.
                AssetBundleManager.I.LoadAsset(path, Path.GetFileName(path), (asset) =>
                {
                    // 非同期の終わるタイミングで死んでいる可能性がある
                    if (this != null && mSetCardId == card_id)
                    {
                        var spritetex = asset.CreateSpriteFromTexture2d();
                        this.mCardImage.sprite = spritetex;
                        mCardImage.enabled = true;
                        ResourceManager.I.StoreCardSprite(mSetCardId, spritetex, false);
                    }
                }, "prefab");
            }
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
