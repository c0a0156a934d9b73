/*
 * A drop-down picker: each NodeItem added gets a cloned button under the content object, and
 * clicking that button stores the item in SelectedNodeItem, puts its caption on the selected
 * button and closes the list. The selected button opens and closes the scroll view, whose height
 * is recomputed after every add so it shows at most DisplayListNum buttons. m_NodeItems keeps each
 * clone so ClearAllNodeItems, also run from OnDestroy, can unhook and destroy them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Soccer.UI.Common
{
    /// <summary>
    /// Caption and Id describe an entry; ObjNode is filled in by AddNodeItem with the button cloned
    /// for it.
    /// </summary>
    public struct NodeItem
    {

        public int Id;
        public string Caption;
        public GameObject ObjNode;

        public NodeItem(string caption)
        {
            Caption = caption;
            Id = 0;
            ObjNode = null;
        }

        public NodeItem(string caption, int id)
        {
            Id = id;
            Caption = caption;
            ObjNode = null;
        }
    }

    /// <summary>
    /// 選択形UIクラス
    /// </summary>
    public class UI_ComboBox : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_SelectedButton = null;
        [SerializeField]
        private GameObject m_ScrollView = null;
        [SerializeField]
        private GameObject m_Contents = null;
        [SerializeField]
        private GameObject m_NodeButton = null;

        /// <summary>
        /// Caps how many buttons tall the scroll view grows; more items than this must be scrolled.
        /// </summary>
        public int DisplayListNum = 3;

        /// <summary>
        /// Created in Awake, so AddNodeItem needs Awake to have run first.
        /// </summary>
        private List<NodeItem> m_NodeItems;

        /// <summary>
        /// Set only from a node button's click handler; it keeps its default value until the user
        /// picks something.
        /// </summary>
        public NodeItem SelectedNodeItem;

        void Awake()
        {
            this.m_NodeItems = new List<NodeItem>();
        }

        /// <summary>
        /// コレクションに要素を追加する
        /// </summary>
        public void AddNodeItem(NodeItem item)
        {
            //初期化
            var clone = Instantiate(m_NodeButton);
            // The clone's first child Text shows the caption; the template must have one.
            clone.GetComponentInChildren<Text>().text = item.Caption;
            // Parented under the content object, so the scroll view lists the clones in the order
            // they were added.
            clone.transform.SetParent(m_Contents.transform);
            clone.transform.localScale = Vector3.one;

            //イベントの登録
            clone.GetComponent<Button>().onClick.AddListener(() =>
            {
                // The lambda captures the item parameter itself, so it also sees the ObjNode
                // assigned below when the click happens.
                this.SelectedNodeItem = item;
                this.SelectNodeItem(this.SelectedNodeItem);

                this.CloseScrollView();
            });

            // NodeItem is a struct, so ObjNode must be set before Add; the list stores a copy.
            item.ObjNode = clone;
            this.m_NodeItems.Add(item);

            // Example: button height 40, five items, DisplayListNum 3 gives a view 120 tall.
            this.UpdateScrollView();
        }

        /// <summary>
        /// コレクションをクリアする
        /// </summary>
        public void ClearAllNodeItems()
        {
            // Listeners are removed before Destroy, and entries whose button is already gone are
            // skipped.
            if (this.m_NodeItems != null)
            {
                for (var i = 0; i < this.m_NodeItems.Count; i++)
                {
                    var node = this.m_NodeItems[i].ObjNode;

                    if (node != null)
                    {
                        node.GetComponent<Button>().onClick.RemoveAllListeners();
                        Destroy(node);
                    }
                    else
                        continue;
                }

                this.m_NodeItems.Clear();
            }
        }

        /// <summary>
        /// スクロールビューの高さを変更する
        /// </summary>
        private void UpdateScrollView()
        {
            var listNum = this.m_NodeItems.Count < this.DisplayListNum ? this.m_NodeItems.Count : this.DisplayListNum;
            var listHeight = this.m_NodeButton.GetComponent<RectTransform>().sizeDelta.y * listNum;

            var scrollSize = this.m_ScrollView.GetComponent<RectTransform>().sizeDelta;
            scrollSize.y = listHeight;

            this.m_ScrollView.GetComponent<RectTransform>().sizeDelta = scrollSize;
        }

        /// <summary>
        /// 開いた時の初期表示 (リストの先頭を表示する)
        /// </summary>
        public void SelectTopNodeItem()
        {
            if (this.m_NodeItems != null)
            {
                if (this.m_NodeItems.Count > 0)
                {
                    // Shows the first item's caption without changing SelectedNodeItem; an empty
                    // list leaves the text as it is.
                    this.m_SelectedButton.GetComponentInChildren<Text>().text = this.m_NodeItems[0].Caption;
                }
            }
        }

        /// <summary>
        /// リストアイテムから選択ボタンのテキストへ
        /// </summary>
        public void SelectNodeItem(NodeItem item)
        {
            this.m_SelectedButton.GetComponentInChildren<Text>().text = item.Caption;
        }

        /// <summary>
        /// 選択ボタンのクリックイベント
        /// </summary>
        public void OnClickSelectedButton()
        {
            // The scroll view's own active flag is the open or closed state; no separate field
            // tracks it.
            if (this.m_ScrollView.activeSelf)
            {
                this.CloseScrollView();
            }
            else
            {
                this.OpenScrollView();
            }
        }

        /// <summary>
        /// スクロールビューを開ける
        /// </summary>
        public void OpenScrollView()
        {
            this.m_ScrollView.SetActive(true);
        }

        /// <summary>
        /// スクロールビューを閉じる
        /// </summary>
        public void CloseScrollView()
        {
            this.m_ScrollView.SetActive(false);
        }

        public void OnDestroy()
        {
            this.ClearAllNodeItems();
        }

    }
}
