/*
 * Shows clubs split into two tabs by ClubData.type 1 and 2, and rebuilds the node list whenever a
 * tab is pressed. Init partitions the list and stores the selected id. It opens the type 2 tab
 * only when the selected club is found with that type, and otherwise opens the type 1 tab. PressJ1
 * and PressJ2 differ only in which list they show and which button they disable. Each destroys
 * earlier clones named "Node", optionally plays the tap sound and disables the current tab's
 * button. Each then clones the hidden template per club, marking the selected club and moving it
 * first. Node selection is relayed through OnSelectClubPlayers.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.UIScene;
using System.Collections.Generic;
using Soccer.Common;

using Soccer.Common.Util;
namespace Soccer.UI.Dialog
{
	public class UI_SelectPlayersListJ1J2Dialog : UI_DialogAbstract 
	{
        #region member variables
        [SerializeField] protected Transform mPlayersNodeBase = null;
        [SerializeField] protected Button mButtonJ1 = null;
        [SerializeField] protected Button mButtonJ2 = null;
        #endregion

        #region delegate
        public System.Action onClose = null;
        public System.Action<int> onSelectClubPlayers = null; // < クラブ選手情報を選択されたら
        #endregion

        // Private members
        private List<ClubData> mJ1ClubList;
        /// <summary>
        /// Clubs whose type is neither 1 nor 2 appear in neither list.
        /// </summary>
        private List<ClubData> mJ2ClubList;
        private int mSelectedClubId;

        protected override void Awake()
        {
            base.Awake();

            mPlayersNodeBase.gameObject.SetActive(false);
        }

        public override void Open() {}

        public override void Close()
        {
            Destroy(this.gameObject);
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init(int selected_club_id, List<ClubData> club_list)
        {
            GameObject nodeBase = this.mPlayersNodeBase.gameObject;
            GameObject parentObj = this.mPlayersNodeBase.transform.parent.gameObject;

            // FindAll keeps the original order of club_list within each tab.
            mJ1ClubList = club_list.FindAll(m => m.type == 1);
            mJ2ClubList = club_list.FindAll(m => m.type == 2);
            mSelectedClubId = selected_club_id;

            bool isJ2 = false;
            // The search stops at the first club whose id matches.
            for (int i = 0, max = club_list.Count; i < max; ++i)
            {
                if (club_list[i].clubId == selected_club_id)
                {
                    if (club_list[i].type == 2)
                    {
                        isJ2 = true;
                    }
                    break;
                }
            }
            if (isJ2)
            {
                // is_tap false: no tap sound plays when the dialog first opens.
                PressJ2(false);
            }
            else
            {
                PressJ1(false);
            }
        }

        public void PressJ1(bool is_tap)
        {
            GameObject nodeBase = this.mPlayersNodeBase.gameObject;
            GameObject parentObj = this.mPlayersNodeBase.transform.parent.gameObject;

            // すでに生成されているノードの破棄
            int childCount = parentObj.transform.GetChildCount();
            // Iterates from the end because SetParent(null) removes each child immediately and
            // shifts the later indices. Detaching also takes the node out of the layout at once,
            // since Destroy only takes effect at the end of the frame.
            for (int i = childCount - 1; i >= 0; --i)
            {
                Transform child = parentObj.transform.GetChild(i);
                // Only clones renamed "Node" are removed, so the template keeps its own name and
                // survives.
                if (child.name == "Node")
                {
                    child.SetParent(null);
                    Destroy(child.gameObject);
                }
            }

            if (is_tap)
            {
                Singleton<SoundUtil>.I.CallSysSE_Tap();
            }

            // The shown tab's button is made non-interactable so that it cannot be pressed again,
            // and the other tab's button is enabled.
            mButtonJ1.interactable = false;
            mButtonJ2.interactable = true;

            bool isFirst = false;
            for (int i = 0, max = mJ1ClubList.Count; i < max; ++i)
            {
                ClubData club = mJ1ClubList[i];
                GameObject go = this.InstantiateChild(nodeBase, parentObj);
                // This name is what the cleanup at the top of PressJ1 and PressJ2 matches.
                go.name = "Node";
                go.SetActive(true);

                UI_PlayersNode3 node = go.GetComponent<UI_PlayersNode3>();
                node.SetNodeData(club, club.clubId == mSelectedClubId);
                node.onSelect = this.OnSelectClubPlayers;

                if (club.clubId == mSelectedClubId)
                {
                    // The selected club becomes the first child of the list.
                    go.GetComponent<RectTransform>().SetAsFirstSibling();
                    isFirst = true;
                }
            }
        }

        public void PressJ2(bool is_tap)
        {
            GameObject nodeBase = this.mPlayersNodeBase.gameObject;
            GameObject parentObj = this.mPlayersNodeBase.transform.parent.gameObject;

            // すでに生成されているノードの破棄
            int childCount = parentObj.transform.GetChildCount();
            // Same backward removal of "Node" clones as in PressJ1.
            for (int i = childCount - 1; i >= 0; --i)
            {
                Transform child = parentObj.transform.GetChild(i);
                if (child.name == "Node")
                {
                    child.SetParent(null);
                    Destroy(child.gameObject);
                }
            }
            
            if (is_tap)
            {
                Singleton<SoundUtil>.I.CallSysSE_Tap();
            }

            // Mirror of PressJ1: the type 1 button is enabled and the type 2 button is disabled.
            mButtonJ1.interactable = true;
            mButtonJ2.interactable = false;

            bool isFirst = false;
            for (int i = 0, max = mJ2ClubList.Count; i < max; ++i)
            {
                ClubData club = mJ2ClubList[i];
                GameObject go = this.InstantiateChild(nodeBase, parentObj);
                go.name = "Node";
                go.SetActive(true);

                UI_PlayersNode3 node = go.GetComponent<UI_PlayersNode3>();
                node.SetNodeData(club, club.clubId == mSelectedClubId);
                node.onSelect = this.OnSelectClubPlayers;

                if (club.clubId == mSelectedClubId)
                {
                    isFirst = true;
                    go.GetComponent<RectTransform>().SetAsFirstSibling();
                }
            }
        }

        /// <summary>
        /// 選択肢押下時のイベント
        /// </summary>
        public void OnClose()
        {
            Soccer.Common.Util.Action.Call(this.onClose);
        }

        /// <summary>
        /// クラブ選択
        /// </summary>
        public void OnSelectClubPlayers(int club_id)
        {
            Soccer.Common.Util.Action.Call<int>(this.onSelectClubPlayers, club_id);
        }
    }
}
