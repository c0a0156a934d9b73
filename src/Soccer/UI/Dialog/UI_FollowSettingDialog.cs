/*
 * Shows one friend's card icon, level, club name and follow state, and picks which follow buttons
 * are visible. Each button press only forwards to the onSetFollow, onRemoveFollow or
 * onRemoveFollowed callback set by the caller. Init must be called with the friend data before the
 * buttons mean anything, and Close destroys the dialog's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;

using Action = Soccer.Common.Util.Action;

namespace Soccer.UI.Dialog
{
	public class UI_FollowSettingDialog : UI_DialogAbstract
	{
		[SerializeField]
		GameObject mButtonSetFollow;
		[SerializeField]
		GameObject mButtonRemoveFollow;
		[SerializeField]
		GameObject mButtonRemoveFollower;

		[SerializeField]
		Image mPlayerIcon;
		[SerializeField]
		Text mTextLevel;
		[SerializeField]
		Text mTextClubName;
		[SerializeField]
		ImageSelector mForrowIconList;

		[SerializeField]
		UI_FriendNodeBase m_FriendNodeBase;

		public System.Action onSetFollow;
		public System.Action onRemoveFollow;
		public System.Action onRemoveFollowed;

		protected override void Awake()
		{
			base.Awake();
		}

		public override void Open()
		{
		}

		public override void Close()
		{
			GameObject.Destroy(this.gameObject);
		}

		public void Init(FriendModel.Param data)
		{
			// True for Mutual or Follow; it shows Remove Follow and hides Set Follow, so exactly
			// one of those two buttons is visible.
			var follow = (data.FollowStatus == UserFriendModel.FollowStatus.Mutual || data.FollowStatus == UserFriendModel.FollowStatus.Follow);

			mPlayerIcon		.SetAssetBundleSprite(AssetBundleManager.PlayerCard.CardPath(data.userCardStatusTotal.CardId, false));
			mTextLevel		.text = data.userCommon.Level.ToString();
			mTextClubName	.text = data.userCommon.Name;
			// The image is picked by the integer value of FollowStatus, so the selector's image
			// order follows the enum order.
			mForrowIconList	.SetImage((int)data.FollowStatus);
			m_FriendNodeBase.SetData(data.userCommon.UserName, data.userCommon.LoginAt, data.userCommon.AppealComment);

			mButtonRemoveFollow.SetActive(follow);
			mButtonSetFollow.SetActive(!follow);
			// Remove Follower appears only for the Followed status, independent of the two buttons
			// above.
			mButtonRemoveFollower.SetActive(data.FollowStatus == UserFriendModel.FollowStatus.Followed);
		}

		public void OnButtonSetFollow()
		{
			Action.Call(this.onSetFollow);
		}

		public void OnButtonRemoveFollow()
		{
			Action.Call(this.onRemoveFollow);
		}

		public void OnButtonRemoveFollowed()
		{
			Action.Call(this.onRemoveFollowed);
		}
	}
}
