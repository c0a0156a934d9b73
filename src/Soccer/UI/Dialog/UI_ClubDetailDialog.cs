/*
 * Lets the player name a club and pick a home town, then confirms and reports both through
 * onSubmit. Init limits the homes to the chosen club, fixes the starting home and fills the name
 * field and the dropdown. The dropdown updates mHomeId through OnChangeHome, and OnButtonSubmit
 * checks the name before the confirm dialog.
 */
using System;
using System.Collections.Generic;
using Soccer.Common;
using Soccer.UIScene;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// クラブ詳細（クラブ名・ホーム設定）. The last registration step: the player names the club and
	/// picks its home town among the homes of the chosen club, then submits both.
	/// </summary>
	public class UI_ClubDetailDialog : UI_DialogAbstract
	{
		[SerializeField]
		protected Text mClubName;
		[SerializeField]
		protected Text mPlayersClubName;
		[SerializeField]
		protected InputField mInputClubName;
		[SerializeField]
		protected Dropdown mHomeDropdown;

		public Action onBack;					// 戻るボタン時発行イベント.
		public Action<int, string> onSubmit;	// 決定ボタン時発行イベント(homeId, clubName).
		public Action onFinishStartUp;			// 起動完了時コールバック.

		protected List<HomeData> mHomeList = new List<HomeData>();
		protected int mHomeId;

		public void Init(ClubData club, string playersClubName, List<HomeData> homes,
			Dictionary<int, PersonCustomModel.Param> persons, List<CardModel.Param> cards,
			AjaxTutorialController.RegisterTop.Model.Param masterModels)
		{
			// The short form starts from the club's own name and home, with playersId 0.
			Init(club, club.clubName, club.homeId, playersClubName, homes, 0, persons, cards, masterModels);
		}

		/// <summary>
		/// The players' data (persons, cards, master) is for the club's 3D line-up, whose art is not here.
		/// </summary>
		protected void Init(ClubData club, string clubName, int homeId, string playersClubName, List<HomeData> homes, int playersId,
			Dictionary<int, PersonCustomModel.Param> persons, List<CardModel.Param> cards,
			AjaxTutorialController.RegisterTop.Model.Param masterModels)
		{
			mHomeId = homeId;

			// ホームはクラブに属するものから選ぶ
			mHomeList.Clear();
			if (homes != null)
			{
				// Only homes whose clubId matches the club's are offered.
				mHomeList.AddRange(homes.FindAll(h => h.clubId == club.clubId));
			}
			// A starting home that is not among this club's homes falls back to the first one
			// listed. With an empty list, the given id is kept as it is.
			if (mHomeList.Count > 0 && mHomeList.FindIndex(h => h.homeId == mHomeId) < 0)
			{
				mHomeId = mHomeList[0].homeId;
			}

			if (mClubName != null) { mClubName.text = club.clubName; }
			if (mPlayersClubName != null) { mPlayersClubName.text = playersClubName; }
			// A null name leaves the field empty instead of failing.
			mInputClubName.text = clubName ?? string.Empty;
			if (mHomeDropdown != null)
			{
				mHomeDropdown.options.Clear();
				foreach (HomeData home in mHomeList)
				{
					mHomeDropdown.options.Add(new Dropdown.OptionData(home.homeName));
				}
				// If the home is not found, FindIndex gives -1, which is raised to 0, so the first
				// entry is shown.
				mHomeDropdown.value = Mathf.Max(0, mHomeList.FindIndex(h => h.homeId == mHomeId));
			}
		}

		public override void Open()
		{
			OpenWithAnimation(() => Soccer.Common.Util.Action.Call(onFinishStartUp));
		}

		public override void Close()
		{
			Destroy(gameObject);
		}

		public override void OnBackButton()
		{
			OnButtonBack();
		}

		public void OnButtonBack()
		{
			Soccer.Common.Util.Action.Call(onBack);
		}

		public void OnChangeHome(int index)
		{
			// Out-of-range indexes are ignored, and the previous home stays selected.
			if (0 <= index && index < mHomeList.Count)
			{
				mHomeId = mHomeList[index].homeId;
			}
		}

		public void OnButtonSubmit()
		{
			// The length is checked after Trim, so "  A  " counts as one character and gets the
			// too-short message.
			string name = mInputClubName.text.Trim();
			// クラブ名は2～12文字。登録は確認してから
			if (name.Length <= 0) {
				UIManager.I.UIDialog.Show(TextManager.I.Translate(Lang.REGIST_CLUBNAME_LENGTH_ZERO), null, null);
			} else if (name.Length < 2) {
				UIManager.I.UIDialog.Show(TextManager.I.Translate(Lang.REGIST_CLUBNAME_LENGTH_LOW), null, null);
			} else if (name.Length > 12) {
				UIManager.I.UIDialog.Show(TextManager.I.Translate(Lang.REGIST_CLUBNAME_LENGTH_OVER), null, null);
			} else {
				// onSubmit runs only after the player says yes, and it gets the name trimmed of
				// surrounding spaces.
				UIManager.I.UIDialog.ShowYesNo(TextManager.I.Translate(Lang.REGIST_REGISTCLUB_CONFIRM), () =>
				{
					if (onSubmit != null)
					{
						onSubmit(mHomeId, name);
					}
				});
			}
		}
	}
}
