/*
 * A list entry whose Caption reads and writes straight through to the Text component on m_Text,
 * with nothing cached.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Common
{
    /// <summary>
    /// 選択形のアイテムUIクラス
    /// </summary>
    public class UI_ComboBoxNode : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_Text = null;      //アイテムのテキスト

        /// <summary>
        /// The caption is assigned only when m_Text is already set.
        /// </summary>
        public UI_ComboBoxNode(string caption)
        {
            if (m_Text != null)
            {
                Caption = caption;
            }
        }

        /// <summary>
        /// アイテムのテキストの取得・変更
        /// </summary>
        public string Caption
        {
            get
            {
                return m_Text.GetComponent<Text>().text;
            }
            // Both accessors fetch the Text component on each call; m_Text must be set or the
            // access fails.
            set
            {
                m_Text.GetComponent<Text>().text = value;
            }
        }

    }
}
