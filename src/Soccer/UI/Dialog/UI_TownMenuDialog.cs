/*
 * Runs the town's main menu dialog. On Awake it fills either the home-town panel (free carpenter
 * count, mission badges, town name, event banner) or the friend-town panel, chosen by
 * Town.isFriendTownCurr, and hides the news ticker. Each OnUpdate refreshes the carpenter label
 * when the free count changes and rebuilds the mission badges when mTownScr sets
 * IsUpdateTownMissionBadge. It then advances a step counter that scrolls mTownScr's news strings
 * one at a time through ShowNewsText. Button clicks open other town dialogs, and static Create
 * closes any open dialogs before building this one.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Soccer.Common;
using DG.Tweening;
using DG.Tweening.Core;

namespace Soccer.UI.Dialog
{
	using Common = Soccer.Common;
	public class UI_TownMenuDialog : UI_TownDialog
	{
		public override void Open ()
		{
			base.Open ();
		}

		public override void Close ()
		{
			base.Close ();
		}

		/// <summary>
		/// Filled in only by UpdateFriendInfo, which runs when the friend-town panel is in use.
		/// </summary>
		[SerializeField]
		UI_FriendTown m_FriendTown = null;

		/// <summary>
		/// Cached MissionBadge object found by path in OnUpdate; it stays null until the lookup
		/// succeeds, so the lookup is retried on each frame until then.
		/// </summary>
		GameObject mMissionBadgeGo = null;
		protected override void Awake ()
		{
			base.Awake ();

			mTCtrl.IsStop = false;

			if (! Town.isFriendTownCurr) {
				Text text = TransformTool.GetTargetTransformEquals (transform, "TextMrBuildCount").GetComponent<Text> ();
				// Label reads free/total carpenters, e.g. 2 free of 3 gives "2/3"; OnUpdate
				// rewrites it whenever the free count changes.
				text.text = mTownScr.GetFreeCarpenterNum () + "/" + mTownScr.mUser.CarpenterNum;

				UpdateTownMissionBadge ();

				Text hometownName = TransformTool.GetTargetTransformEquals (transform, "HomeTownText").GetComponent<Text> ();
				hometownName.text = mTownScr.mTownHome.Name;

				mTownScr.mTownEventBannerDialog.Popup ();

				// Each branch hides the other branch's panel, so only one of HomeTownMenu and
				// FriendTownMenu stays visible.
				TransformExtender.GetTargetTransformEq (gameObject.transform, "FriendTownMenu").gameObject.SetActive (false);

			} else {
				UpdateFriendInfo ();

				TransformExtender.GetTargetTransformEq (gameObject.transform, "HomeTownMenu").gameObject.SetActive (false);
			}

			// The news banner starts hidden; UpdateScrollText shows it through ShowNewsText.
			TransformTool.GetTargetTransformEquals (transform, "News").GetComponent<Image> ().enabled = false;
			TransformTool.GetTargetTransformEquals (transform, "NewsText").GetComponent<Text> ().enabled = false;

			// Touch on the 3D area is turned back on 0.2 seconds after Awake, not at once.
			gameObject.AddComponent<WaitAndRun> ().Play (0.2f, () => { 
				mTownScr.NoTouch3dArea = false;
			});
		}

		/// <summary>
		/// Fills the friend panel from mTownScr.mTargetUser and leaves it unchanged when there is
		/// no target user.
		/// </summary>
		public void UpdateFriendInfo ()
		{
			Common.UserModel.Param friendUserParam = mTownScr.mTargetUser;

			if (friendUserParam == null) {
				return;
			}

			m_FriendTown.SetData (friendUserParam, mTownScr.mTownHome.Name, mTownScr.isFriendMutual);
		}

		/// <summary>
		/// Free carpenter count last written to the label; starting at -1 makes the first OnUpdate
		/// differ from any non-negative count and write the label.
		/// </summary>
		int mLastUpdateFreeCarpenterNum = -1;
		/// <summary>
		/// Sets the pulsing new-building icon from the store check, sets the mission badge to the
		/// completed-mission count, and sets the pulsing "new" mark from that count and
		/// TownMissionStatus.
		/// </summary>
		public void UpdateTownMissionBadge ()
		{
			Image newbuilding = TransformTool.GetTargetTransformEquals (transform, "IconNewBuilding").GetComponent<Image> ();
			if (mTownScr.IsNewBuildingExistInStore ()) {
				newbuilding.enabled = true;
				// Moving the icon to the last sibling draws it above the other children of its
				// parent.
				newbuilding.GetComponent<RectTransform> ().SetAsLastSibling ();

				// Killing earlier tweens before resetting scale keeps repeated calls from stacking
				// pulses; the loop then scales 0.8 to 1.0 over 0.5 seconds and back, without end.
				newbuilding.GetComponent<RectTransform> ().DOKill ();
				newbuilding.GetComponent<RectTransform> ().localScale = Vector3.one * 0.8f;
				newbuilding.GetComponent<RectTransform> ().DOScale (Vector3.one * 1.0f, 0.5f).SetLoops (-1, LoopType.Yoyo);

			} else {
				newbuilding.enabled = false;
			}
			
			Image newmark = TransformTool.GetTargetTransformEquals (transform, "IconNew").GetComponent<Image> ();
			UI_BadgeController badge = TransformTool.GetTargetTransformEquals (transform, "MissionBadge").GetComponent<UI_BadgeController> ();
			newmark.enabled = false;
			badge.OnChangeNumber (mTownScr.mUser.townMissionCompleteCount);
			
			if (mTownScr.mUser.townMissionCompleteCount > 0) {
				newmark.enabled = false;
			} else {
				switch (mTownScr.mUser.TownMissionStatus) {
				case 1:	//完了
					newmark.enabled = false;
					break;
				case 0:	//未達成
					newmark.enabled = true;
					break;
				case 2:	//未受注
					newmark.enabled = false;
					break;
				}
			}
			badge.OnChangeNumber (mTownScr.mUser.townMissionCompleteCount);
			// This check sets the mark's final state: it shows only with zero completed missions
			// and status 0, so count 0 with status 2 hides it, and count 3 hides it whatever the
			// status.
			if (mTownScr.mUser.townMissionCompleteCount > 0 || mTownScr.mUser.TownMissionStatus != 0) {
				newmark.enabled = false;
			} else {
				newmark.enabled = true;
				newmark.GetComponent<RectTransform> ().SetAsLastSibling ();

				newmark.GetComponent<RectTransform> ().DOKill ();
				newmark.GetComponent<RectTransform> ().localScale = Vector3.one * 0.8f;
				newmark.GetComponent<RectTransform> ().DOScale (Vector3.one * 1.0f, 0.5f).SetLoops (-1, LoopType.Yoyo);
			}
		}

		/// <summary>
		/// onComplete is invoked in both branches, so a null callback throws when the tween ends.
		/// </summary>
		public void ShowNewsText (bool isShow, Action onComplete, string text = "")
		{
			var textTr = TransformTool.GetTargetTransformEquals (transform, "NewsText");
			var newsTr = TransformTool.GetTargetTransformEquals (transform, "News");

			if (isShow) {
				// Showing starts with the banner flattened to zero height, grows it to 1.3 over
				// 0.2 seconds, then settles it to 1 over 0.08 seconds before the text starts
				// moving.
				newsTr.localScale = new Vector3 (1, 0, 1);
				
				Image news = newsTr.GetComponent<Image> ();
				news.enabled = true;

				Text newsText = textTr.GetComponent<Text> ();
				newsText.text = text;
				newsTr.DOScale (new Vector3 (1, 1.3f, 1), 0.2f).OnComplete (() => {
					newsTr.DOScale (new Vector3 (1, 1, 1), 0.08f).OnComplete (() => {
						RectTransform textRect = textTr.GetComponent<RectTransform> ();

						// Right pivot at the left anchor places the text's right edge on the
						// banner's left edge, the same layout the tween reaches at value 0.
						textRect.pivot = new Vector2 (1, textRect.pivot.y);
						textRect.anchorMin = new Vector2 (0, textRect.anchorMin.y);
						textRect.anchorMax = new Vector2 (0, textRect.anchorMax.y);
						newsText.enabled = true;

						var seq = DOTween.Sequence ();
						seq.Append (
                            DOTween.To(new DOSetter<float>(
                                (float val) =>
                                {
                                	// As val runs linearly from 1 to 0 over 10 seconds, the text
                                	// moves from its left edge at the banner's right edge to its
                                	// right edge at the banner's left edge, crossing the banner
                                	// from right to left.
                                	textRect.pivot = new Vector2(1 - val, textRect.pivot.y);
                                    textRect.anchorMin = new Vector2(val, textRect.anchorMin.y);
                                    textRect.anchorMax = new Vector2(val, textRect.anchorMax.y);
                                }), 1, 0, 10f).SetEase(Ease.Linear))
                            .OnComplete(()=>{ onComplete.Invoke(); });
					});
				});
			} else {
				// Hiding flattens the banner over 0.1 seconds but leaves the text component
				// enabled.
				newsTr.DOScale (new Vector3 (1, 0, 1), 0.1f).OnComplete (() => {
					onComplete.Invoke ();
				});
			}
		}

		/// <summary>
		/// Empty or null text hides the banner and returns without calling onComplete; otherwise
		/// the text scrolls for 10 seconds as in ShowNewsText, then both are hidden and onComplete
		/// runs.
		/// </summary>
		public void SetNewsText (string text, Action onComplete)
		{
			if (string.IsNullOrEmpty (text)) {
				TransformTool.GetTargetTransformEquals (transform, "News").GetComponent<Image> ().enabled = false;
				TransformTool.GetTargetTransformEquals (transform, "NewsText").GetComponent<Text> ().enabled = false;
			} else {
				TransformTool.GetTargetTransformEquals (transform, "News").GetComponent<Image> ().enabled = true;
				Text newsText = TransformTool.GetTargetTransformEquals (transform, "NewsText").GetComponent<Text> ();
				newsText.enabled = true;
				newsText.text = text;
				RectTransform textObj = TransformTool.GetTargetTransformEquals(transform, "NewsText").GetComponent<RectTransform>();
				var seq = DOTween.Sequence ();
				seq.Append (
                    DOTween.To(new DOSetter<float>(
                        (float val) =>
                        {
                        	textObj.pivot = new Vector2(1 - val, textObj.pivot.y);
                            textObj.anchorMin = new Vector2(val, textObj.anchorMin.y);
                            textObj.anchorMax = new Vector2(val, textObj.anchorMax.y);
                        }), 1, 0, 10f).SetEase(Ease.Linear))
                    .OnComplete(() => {
                        TransformTool.GetTargetTransformEquals(transform, "News").GetComponent<Image>().enabled = false;
                        TransformTool.GetTargetTransformEquals(transform, "NewsText").GetComponent<Text>().enabled = false;
                        onComplete.Invoke();
                    });
            }
		}

		/// <summary>
		/// Ticker step (0 wait, 1 start, 2 scrolling, 3 finishing, 4 idle) and the countdown in
		/// seconds used by steps 0 and 3; a timer of 0 makes the first frame move straight to step
		/// 1.
		/// </summary>
		int mScrTextStep = 0;
		float mScrTextTimer = 0;
		protected override void OnUpdate ()
		{
			// Change is detected with GetFreeCarpenterNum(true), while the label shows
			// GetFreeCarpenterNum(false).
			int free = mTownScr.GetFreeCarpenterNum (true);
			if(mLastUpdateFreeCarpenterNum != free)
			{
				Text text = TransformTool.GetTargetTransformEquals (transform, "TextMrBuildCount").GetComponent<Text> ();
				text.text = mTownScr.GetFreeCarpenterNum(false) + "/" + mTownScr.mUser.CarpenterNum;
				mLastUpdateFreeCarpenterNum = free;
			}

			// Clearing the flag after the rebuild makes each request from OnUpdateUser rebuild the
			// badges once.
			if (mTownScr.IsUpdateTownMissionBadge) {
				UpdateTownMissionBadge ();
				mTownScr.IsUpdateTownMissionBadge = false;
			}

			if (0 < mTownScr.mUser.townMissionCompleteCount) {
				if (mMissionBadgeGo == null) {
					Transform findTr = gameObject.transform.FindChild ("HomeTownMenu/BasePanel/Btn_Mission/MissionBadge");
					if (findTr != null) {
						mMissionBadgeGo = findTr.gameObject;
					}
				}

				// While missions are complete and the badge object is missing or inactive, the
				// badges are rebuilt on every frame.
				if (mMissionBadgeGo == null || ! mMissionBadgeGo.activeSelf || ! mMissionBadgeGo.activeInHierarchy) {
					UpdateTownMissionBadge ();
				}
			}
			
			//ニュース処理
			UpdateScrollText ();
		}

		void UpdateScrollText ()
		{
			switch (mScrTextStep) {
			case 0:	//待機
			{
				mScrTextTimer -= Time.deltaTime;
				if (mScrTextTimer < 0) {
					mScrTextStep++;
				}
			}
				break;
			case 1:	//告知スタート
			{
				// Once the index passes the end, it wraps to 0 and the step stays 1, so the next
				// frame retries; an empty list keeps the ticker in step 1.
				if (mTownScr.ListNewsString.Count <= mTownScr.CurrNewsIndex) {
					mTownScr.CurrNewsIndex = 0;
					break;
				}
				
				// Moving to step 2 before the call keeps later frames from starting a second
				// scroll while this one runs.
				mScrTextStep++;
				// When the scroll ends, step 3 starts with a 0.5 second pause and the next string
				// is selected.
				ShowNewsText (true, () => {
					mScrTextStep = 3;
					mScrTextTimer = 0.5f;
					mTownScr.CurrNewsIndex++;
				}, mTownScr.ListNewsString [mTownScr.CurrNewsIndex]);
			}
				break;
			case 2:	//告知中(何もしない)
				break;
			case 3:	//告知終了
			{
				mScrTextTimer -= Time.deltaTime;
				if (mScrTextTimer < 0) {
					mScrTextStep = 0;
					// After the 0.5 second pause, the banner hides and step 0 waits 2 seconds, so
					// one string's cycle is about 10 + 0.5 + 2 seconds.
					mScrTextTimer = 2;
					ShowNewsText (false, () => {

					});
				}
			}
				break;
			case 4:	//何もしない
				break;
			}
		}

		/// <summary>
		/// Given to the mission dialog as its update callback; the badge rebuild is deferred to the
		/// next OnUpdate through the flag.
		/// </summary>
		void OnUpdateUser (Common.UserModel.Param user)
		{
			mTownScr.UpdateUser (user);
			mTownScr.IsUpdateTownMissionBadge = true;
		}
		
		public void OnClickButton (UnityEngine.Object button)
		{
			// Dispatch uses the clicked object's name; Btn_Mission also casts it to GameObject,
			// which throws for other object types.
			switch (button.name) {
			case "Btn_Build":
				Singleton<SoundUtil>.I.CallSysSE_Tap();
				//建設
				Soccer.Common.UserItemModelCache.I.Get ((model) => {
					mTownScr.mUserItems = model.userItems;
					UI_TownBuildMenuDialog.Create ();
				});
				break;
			case "Btn_Mission":
				Singleton<SoundUtil>.I.CallSysSE_Tap();
				Button btn = ((GameObject)button).GetComponent <Button> ();
				btn.interactable = true;
				
				//クエスト
				UI_TownMissionDialog dialog = Singleton<Soccer.Common.UIManager>.I.CreateDialog<UI_TownMissionDialog> (ResourceInfo.UI.TownDialog.CreateTownMissionDialog (), true);
				dialog.SetOnUpdateUserCallback (this.OnUpdateUser);
					break;
			case "Btn_Friend":
				Singleton<SoundUtil>.I.CallSysSE_Tap();
				//リスト（フレンド）
				UI_TownFriendListDialog.Create ();
				break;
			case "Btn_Home":
				//自分の街へ移動
				Town.isFriendTown = false;
				Singleton<Soccer.Common.SceneManager>.I.ChangeScene (Common.SceneManager.Scene.Town, true);
				break;
			case "Btn_HomeTown":
				Singleton<SoundUtil>.I.CallSysSE_Tap();
				//ツアーメニュー
				UI_TownInfoDialog.Create ();
				break;
			case "Btn_AddMrBuild":
				Singleton<SoundUtil>.I.CallSysSE_Tap();
				//大工さん
				if (mTownScr.mUser.CarpenterNum < mTownScr.mCarpenterNumMax) {
					UI_TownAddMrBuildDialog.Create ();
				} else {
					string addStr = "これ以上増やすことは出来ません";
					Singleton<Soccer.Common.UIManager>.I.UIDialog.Show (addStr, () => {
						UI_TownMenuDialog.Create ();
					}, null);
				}
				break;
				case "Btn_CupList":
				Singleton<SoundUtil>.I.CallSysSE_Tap();
				ShowTrophyDialog();
			break;
			}
		}

		public void ShowTrophyDialog ()
		{
			var friendUserParam = mTownScr.mTargetUser;
				
			if (friendUserParam != null) {
				// The trophy dialog opens only for a target user whose trophy exists and has an
				// ImageId above 0.
				if (friendUserParam.trophy != null && friendUserParam.trophy.ImageId > 0) {
					UI_FriendTrophyDialog.ShowTrophyDialog (
						friendUserParam.Id,
						friendUserParam.trophy.Id
					);
				}
			}
		}

		public static void Create ()
		{
			// Any open dialogs are closed first, so this menu replaces them.
			UI_DialogAbstract dialog = Singleton<Soccer.Common.UIManager>.I.GetCurrentDialog ();
			if (dialog != null) {
				Singleton<Soccer.Common.UIManager>.I.CloseAllDialog ();
			}
			Singleton<Soccer.Common.UIManager>.I.CreateDialog<UI_TownMenuDialog> (ResourceInfo.UI.TownDialog.CreateTownMenuDialog (), true);
		}
	}
}
