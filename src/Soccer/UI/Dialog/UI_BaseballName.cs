/*
 * Shows one batter's name and position icon in the batting-order column and toggles its highlight,
 * with GetBaseballName reshaping the name into vertical text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

namespace Soccer.UI.Dialog
{
    public class UI_BaseballName : MonoBehaviour
    {
        [SerializeField]
        private Text m_PlayerName;
        [SerializeField]
        private Image m_PlayerPosition;
        [SerializeField]
        private ImageSelector m_SelectedImage;

        /// <summary>
        /// The name is stored already laid out vertically by GetBaseballName.
        /// </summary>
        public void SetData(string name, Sprite posImage)
        {
            m_PlayerName.text = GetBaseballName(name);
            m_PlayerPosition.sprite = posImage;
        }

        /// <summary>
        /// Index 1 of the ImageSelector marks the selected batter and index 0 marks all others.
        /// </summary>
        public void SetSelected(bool isShow)
        {
            m_SelectedImage.SetImage(isShow ? 1 : 0);
        }

        public static string GetBaseballName(string str)
        {
            // The long-vowel mark is swapped for a vertical bar so it reads correctly in vertical
            // text.
            str = str.Replace("ー", "｜");
            var sb = new StringBuilder();
            switch(str.Length)
            {
                case 0:
                case 1:
                {
                    sb.Append(str);
                    break;
                }
                case 2:
                {
                    // Two-character names get an empty line between them to fill roughly the
                    // height of three.
                    sb.Append(str[0]).Append("\n\n").Append(str[1]);
                    break;
                }
                case 3:
                {
                    sb.Append(str[0]).Append("\n").Append(str[1]).Append("\n").Append(str[2]);
                    break;
                }
                case 4:
                {
                    sb.Append(str[0]).Append("\n").Append(str[1]).Append("\n").Append(str[2]).Append("\n").Append(str[3]);
                    break;
                }
                case 5:
                {
                    sb.Append(str[4]).Append(str[0])
                      .Append("\n\u3000").Append(str[1])
                      .Append("\n\u3000").Append(str[2])
                      .Append("\n\u3000").Append(str[3]);
                    break;
                }
                case 6:
                {
                    sb.Append(str[4]).Append(str[0])
                      .Append("\n").Append(str[5]).Append(str[1])
                      .Append("\n\u3000").Append(str[2])
                      .Append("\n\u3000").Append(str[3]);
                    break;
                }
                case 7:
                {
                    sb.Append(str[4]).Append(str[0])
                      .Append("\n").Append(str[5]).Append(str[1])
                      .Append("\n").Append(str[6]).Append(str[2])
                      .Append("\n\u3000").Append(str[3]);
                    break;
                }
                default:
                {
                    sb.Append(str[4]).Append(str[0])
                      .Append("\n").Append(str[5]).Append(str[1])
                      .Append("\n").Append(str[6]).Append(str[2])
                      .Append("\n").Append(str[7]).Append(str[3]);
                    break;
                }
            }
            return sb.ToString();
        }
    }
}
