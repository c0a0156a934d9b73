/*
 * A club row for exactly three players, each shown with a name and a position icon. The emblem is
 * handled as in the other rows. When selected, the row shows a mask whose text pulses in an
 * endless colour tween; OnDestroy and each new SetNodeData call stop that tween. OnSelect passes
 * the club id to onSelect.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

using System.Collections.Generic;
using Soccer.Common;
using Soccer.UIScene;
using DG.Tweening;

namespace Soccer.UI.Dialog
{
    using Common = Soccer.Common;
    public class UI_PlayersNode3 : MonoBehaviour
    {
        int mClubId;
        [SerializeField]
        Image mClubIcon;
        [SerializeField]
        Text mClubName;

        [SerializeField]
        List<Text> mPlayerNames;
        [SerializeField]
        List<Image> mPlayerPositions;
        [SerializeField]
        List<Sprite> mPositionType;

        [SerializeField]
        GameObject mMask;
        [SerializeField]
        GameObject mMaskText;

        public Action<int> onSelect;

        void Awake()
        {
            mClubIcon.enabled = true;
        }

        void OnDestroy()
        {
            // Stops the endless tween on the text so it does not keep running for a destroyed
            // object.
            if (mMaskText != null)
                mMaskText.GetComponent<Text>().DOKill();
        }

        public void SetNodeData(ClubData data, bool is_selected)
        {
			List<string> player_name = new List<string>();
			List<int> position_type = new List<int>();
            for (int i = 0; i < data.playerList.Count; i++)
            {
				player_name.Add(data.playerList[i].fullName);
				position_type.Add(data.playerList[i].positionType);
            }
			SetNodeData(data.clubId, data.clubName, player_name, position_type, is_selected);
        }

        public void SetNodeData(int club_id, string club_name, List<string> player_name, List<int> position_type, bool is_selected)
        {
            mClubId = club_id;
            mClubName.text = club_name;
            if (0 < club_id)
            {
                mClubIcon.enabled = true;
                mClubIcon.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(club_id));
            }
            else
            {
                mClubIcon.enabled = false;
            }

			// Needs at least three names and positions and three UI entries of each kind; anything
			// beyond three is ignored.
			for (int i = 0; i < 3; i++) {
				mPlayerNames[i].text = player_name[i];
			}
			for (int i = 0; i < 3; i++) {
				// The position type is used directly as an index into mPositionType, so it must
				// lie between 0 and the sprite count minus 1.
				mPlayerPositions[i].sprite = mPositionType[position_type[i]];
			}

			// Stops any earlier pulse first so repeated calls do not stack tweens.
			mMaskText.GetComponent<Text>().DOKill();
			if (is_selected) {
				mMask.SetActive(true);
				mMaskText.SetActive(true);
				mMaskText.GetComponent<Text>().color = Color.yellow;
				// The text starts opaque yellow and fades to alpha 0.3 over 1 s and back, forever
				// (-1 loops, Yoyo).
				mMaskText.GetComponent<Text>().DOColor(new Vector4(1,1,0,0.3f),1f).SetLoops(-1,LoopType.Yoyo);
			}
			else {
				mMask.SetActive(false);
				mMaskText.SetActive(false);
			}
        }

        public void OnSelect()
        {
            Common.Util.Action.Call(onSelect, mClubId);
        }
    }
}
