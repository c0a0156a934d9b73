/*
 * Shows one facility-unlock entry on the quest-clear screen. Awake looks up the Image and Text
 * children once, and Init writes the unlock message from the data.
 */
namespace Soccer.UI.Dialog
{
    using Soccer.UIScene;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// クエストクリア時に開放された施設UIのアイテムを制御
    /// </summary>
    public class UI_OpenFacilityNodeController : MonoBehaviour
    {
        /// <summary>
        /// 施設のアイコン
        /// </summary>
        private Image mImage;

        /// <summary>
        /// 施設の開放メッセージ
        /// </summary>
        private Text mMessage;

        /// <summary>
        /// 初期化
        /// </summary>
        private void Awake()
        {
            var search_tf = transform;
            mImage = search_tf.FindChild("Image").GetComponent<Image>();
            mMessage = search_tf.FindChild("Text").GetComponent<Text>();
        }

        /// <summary>
        /// データを更新
        /// </summary>
        /// <param name="data"></param>
        public void Init(FacilityOpenData data)
        {
            // Awake must have run first, because mMessage is found there.
            mMessage.text = data.message;
        }
    }
}
