/*
 * A list row for one club showing its emblem, its name, all player names on one line, and whether
 * it is selected. OnSelect passes the club id to onSelect. The ClubData overload collects the
 * players' full names and hands them to the explicit overload.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

using System.Collections.Generic;
using Soccer.Common;
using Soccer.UIScene;

namespace Soccer.UI.Dialog
{
    using Common = Soccer.Common;
    public class UI_PlayersNode : MonoBehaviour
    {
        int mClubId;
        [SerializeField]
        Image mClubIcon;
        [SerializeField]
        Text mClubName;
        [SerializeField]
        Text mPlayersName;
        [SerializeField]
        Transform mSelectButton;
        [SerializeField]
        GameObject mSelectedText;
        [SerializeField]
        GameObject mNonSelectedText;

        public Action<int> onSelect;

        void Awake()
        {
            mClubIcon.enabled = true;
        }

        public void SetNodeData(ClubData data, bool is_selected)
        {
            List<string> player_name = new List<string>();
            for (int i = 0; i < data.playerList.Count; i++)
            {
                player_name.Add(data.playerList[i].fullName);
            }
            SetNodeData(data.clubId, data.clubName, player_name, is_selected);
        }

        public void SetNodeData(int club_id, string club_name, List<string> player_name, bool is_selected)
        {
            mClubId = club_id;
            mClubName.text = club_name;
            // A club id of 0 or less hides the emblem.
            if (0 < club_id)
            {
                mClubIcon.enabled = true;
                mClubIcon.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(club_id));
            }
            else
            {
                mClubIcon.enabled = false;
            }

            string name = string.Empty;
            bool is_first_person = true;
            for (int i = 0; i < player_name.Count; i++)
            {
                if (!is_first_person)
                {
                    name += "　/　";
                }
                name += player_name[i];
                if (is_first_person)
                {
                    is_first_person = false;
                }
            }
            mPlayersName.text = name;

            // The selected row's button is disabled, and the two text objects show which state
            // applies.
            mSelectButton.GetComponentInChildren<Button>().interactable = !is_selected;
            mSelectedText.SetActive(is_selected);
            mNonSelectedText.SetActive(!is_selected);
        }

        public void OnSelect()
        {
            Common.Util.Action.Call(onSelect, mClubId);
        }
    }
}
