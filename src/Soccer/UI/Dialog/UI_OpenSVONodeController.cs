/*
 * Builds the unlock line for a newly gained SVO entry. Awake finds the Text child, and Init wraps
 * the entry name in a color tag chosen by type and drops it into MESSAGE_BODY.
 */
namespace Soccer.UI.Dialog
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// クエストクリア時に開放されたSVOUIのアイテムを制御
    /// </summary>
    public class UI_OpenSVONodeController : MonoBehaviour
    {
        /// <summary>
        /// 開放メッセージ
        /// </summary>
        private readonly string MESSAGE_BODY = "監督指示\n「{0}」を獲得しました";

        /// <summary>
        /// 開放メッセージ
        /// </summary>
        private Text mMessage;

        /// <summary>
        /// 初期化
        /// </summary>
        private void Awake()
        {
            var search_tf = transform;

            mMessage = search_tf.FindChild("Text").GetComponent<Text>();
        }

        /// <summary>
        /// データを更新
        /// </summary>
        /// <param name="type">1:恒常　2:イベント　3:救済</param>
        /// <param name="svo_name">開放した監督指示名</param>
        public void Init(int type, string svo_name)
        {
            // Types 1, 2 and 3 wrap the name in red, blue or #990 color tags. Any other type
            // leaves the empty string, so the message shows empty quotes with no name.
            string color_svo_name = string.Empty;
            if (type == 1)
            {
                //恒常の場合
                color_svo_name = string.Format("<color=red>{0}</color>", svo_name);
            }
            else if (type == 2)
            {
                //イベントの場合
                color_svo_name = string.Format("<color=blue>{0}</color>", svo_name);
            }
            else if (type == 3)
            {
                //救済の場合
                color_svo_name = string.Format("<color=#990>{0}</color>", svo_name);
            }
            

            // For example, type 2 with name X puts "<color=blue>X</color>" inside the quotes on
            // the second line of the template.
            mMessage.text = string.Format(MESSAGE_BODY, color_svo_name);
        }
    }
}
