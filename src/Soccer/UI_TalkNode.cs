/*
 * Shows one line of dialogue with a typewriter effect. SetTalkData stores the text and schedules
 * ProcTalk, which reveals one more character per call and reschedules itself until the whole text
 * is shown, then shows the next-message marker. A click while typing shows the full text at once;
 * a click after that raises OnTalkFinish. The name plate and speaker markers are looked up only
 * for the NORMAL and STRONG types, and each method checks talkType before touching them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Soccer.Common.Util;
using Soccer.UIScene;

namespace Soccer {
	namespace UI {
		namespace Dialog {
			public class UI_TalkNode : MonoBehaviour {
				/// <summary>
				/// Plate 0 serves left and centre speakers, plate 1 right speakers.
				/// </summary>
				readonly int NAME_PLATE_IDX_LEFT_AND_CENTER = 0;
				readonly int NAME_PLATE_RIGHT = 1;
				/// <summary>
				/// Seconds to wait before a line break is revealed, in place of the normal
				/// per-character delay.
				/// </summary>
				readonly float LINE_FEED_WAIT_TIME = 1.0f;
				readonly string LINE_FEED_CHAR = "\n";
				
				public enum TALK_TYPE {
					NORMAL,				//通常
					STRONG,				//強調
					STRONGEST,			//フルスクリーン強調
					NARRATION,      	//ナレーション
					REPOTER				// レポーター
				}
				
				/// <summary>
				/// Read in Awake to decide which children are looked up, so it must be set before
				/// Awake runs, as a serialized value is.
				/// </summary>
				public TALK_TYPE talkType = TALK_TYPE.NORMAL;
				
				public enum TALK_TARGET_POSITION {
					LEFT,
					CENTER,
					RIGHT
				}
				
				List<GameObject> mNamePlateList;
				List<GameObject> mTalkTargetPositionList;
				
				Image mBackGround;
				Text mTextName;
				Text mTextBody;
				
				GameObject mNextMessage;
				
				bool mIsTalkFinish;
				string mTalkTextAll;
				int mTalkTextNum;
				float mTalkSpeed;
				
				Color mNameDefaultColor;
				Color mTextDefultColor;
				
				public System.Action OnTalkFinish;
				
				void Awake ()
				{
					Transform _transform = transform;
					if (talkType != TALK_TYPE.NARRATION && talkType != TALK_TYPE.STRONGEST
						&& talkType != TALK_TYPE.REPOTER) {
						mNamePlateList = new List<GameObject> ();
						mTalkTargetPositionList = new List<GameObject> ();
					
						mNamePlateList.Add (_transform.FindChild ("NamePlate/Plate_0").gameObject);
						mNamePlateList.Add (_transform.FindChild ("NamePlate/Plate_1").gameObject);
					
						mTextName = _transform.FindChild ("NamePlate/TextName").GetComponent<Text> ();
						mNameDefaultColor = mTextName.color;
					
						mTalkTargetPositionList.Add (_transform.FindChild ("TalkTarget/Left").gameObject);
						mTalkTargetPositionList.Add (_transform.FindChild ("TalkTarget/Center").gameObject);
						mTalkTargetPositionList.Add (_transform.FindChild ("TalkTarget/Right").gameObject);
					}
				
					mBackGround = _transform.FindChild ("BackGround").GetComponent<Image> ();
				
					mTextBody = _transform.FindChild ("TextBody").GetComponent<Text> ();
					mTextBody.text = string.Empty;
					mTextDefultColor = mTextBody.color;
				
					mNextMessage = _transform.FindChild ("NextMessage").gameObject;
					mNextMessage.SetActive (false);
				
					// True until data arrives, so a click before SetTalkData raises OnTalkFinish.
					mIsTalkFinish = true;
				}
				
				public void SetTalkData (TalkNodeData data)
				{
					mIsTalkFinish = false;
					mTalkTextNum = 0;
					mTalkTextAll = data.body;
					mTalkSpeed = data.talkSpeed;
					
					if (talkType != TALK_TYPE.NARRATION && talkType != TALK_TYPE.STRONGEST
						&& talkType != TALK_TYPE.REPOTER) {
						mTextName.text = data.name;
					
						mNamePlateList [NAME_PLATE_IDX_LEFT_AND_CENTER].SetActive (data.talkPosition != TALK_TARGET_POSITION.RIGHT);
						mNamePlateList [NAME_PLATE_RIGHT].SetActive (data.talkPosition == TALK_TARGET_POSITION.RIGHT);
					
						mTalkTargetPositionList [0].SetActive (data.talkPosition == TALK_TARGET_POSITION.LEFT);
						mTalkTargetPositionList [1].SetActive (data.talkPosition == TALK_TARGET_POSITION.CENTER);
						mTalkTargetPositionList [2].SetActive (data.talkPosition == TALK_TARGET_POSITION.RIGHT);
					}
					// Invoke takes a method name; the delegate is built only to get ProcTalk's
					// name. The first character appears after talkSpeed seconds.
					Invoke (new System.Action (ProcTalk).Method.Name, mTalkSpeed);
				}
				
				void ProcTalk ()
				{
					// A click sets the flag, so a call that was already scheduled ends here
					// without rescheduling.
					if (!mIsTalkFinish) {
						mTalkTextNum++;
						if (mTalkTextNum <= mTalkTextAll.Length) {
							float nextWaitTime = mTalkSpeed;
						
							string talkTextTmp = mTalkTextAll;
							mTextBody.text = talkTextTmp.Substring (0, mTalkTextNum);
						
							// 現状の文字列の最後に改行コードがある場合は、改行時の表示時間を設定する
							if (mTalkTextNum + 1 < mTalkTextAll.Length && talkTextTmp.Substring (0, mTalkTextNum + 1).EndsWith (LINE_FEED_CHAR)) {
								nextWaitTime = LINE_FEED_WAIT_TIME;
							}
						
							Invoke (new System.Action (ProcTalk).Method.Name, nextWaitTime);
						} else {
							mTextBody.text = mTalkTextAll;
							mIsTalkFinish = true;
							mNextMessage.SetActive (true);
						}
					}
				}
				
				public void SetDisable (bool is_on)
				{
					mBackGround.color = (is_on) ? Color.gray : Color.white;
					// Dividing a Color halves all four channels, alpha included.
					mTextBody.color = (is_on) ? mTextDefultColor / 2.0f : mTextDefultColor;
				
					if (talkType != TALK_TYPE.NARRATION && talkType != TALK_TYPE.STRONGEST
						&& talkType != TALK_TYPE.REPOTER) {
						mTextName.color = (is_on) ? mNameDefaultColor / 2.0f : mNameDefaultColor;
					
						foreach (GameObject namePlate in mNamePlateList) {
							Image namePlateImage = namePlate.GetComponent<Image> ();
							if (null != namePlateImage) {
								namePlateImage.color = (is_on) ? Color.gray : Color.white;
							}
						}
					
						foreach (GameObject target in mTalkTargetPositionList) {
							target.GetComponent<Image> ().color = (is_on) ? Color.gray : Color.white;
						}
					}

					if (is_on) {
						// The next-message marker is hidden while disabled but not shown again on
						// re-enable.
						mNextMessage.SetActive (false);
					}
				}
				
				public void OnPointerClick ()
				{
					if (!mIsTalkFinish) {
						mTextBody.text = mTalkTextAll;
						mIsTalkFinish = true;
						mNextMessage.SetActive (true);
					} else {
						Action.Call (OnTalkFinish);
					}
				}
			}
		}
	}
}
