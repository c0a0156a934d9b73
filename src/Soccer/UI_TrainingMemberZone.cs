/*
 * Acts as a drop target that collects up to a set number of training members. SetData builds one
 * numbered slot per member; OnDrop either swaps a member already in the zone with the one under
 * the pointer or clones a newly dragged player into the List child with an elastic controller tied
 * to those slots. LateUpdate closes gaps left by destroyed members, keeping each mPlayerList
 * position equal to its controller's Idx, and GetMemberIDS returns card ids in left-to-right
 * screen order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using System;
using System.Collections.Generic;
using System.Linq;

using Soccer.Common.Util;

namespace Soccer
{
	namespace UI
	{
		namespace Dialog
		{
			public class UI_TrainingMemberZone : MonoBehaviour ,IDropHandler,IPointerExitHandler, IPointerEnterHandler
			{
				GameObject mMemberList;

				//有効なメンバの最大人数
				int mMemberNumLimit;

				//メンバ一人ひとりを紐づけたリスト
				List<UI_ElasticityController> mPlayerList;
				

				//白いサークルのプレハブ
				[SerializeField]
				private GameObject targetBGPrefab;

				[SerializeField]
				private GameObject targetBGParent;
				//白いサークルの座標をまとめた配列
				RectTransform[] targets;

				public Action<long> onDrop;

				void Awake ()
				{
					mPlayerList = new List<UI_ElasticityController> ();
					mMemberList = transform.FindChild ("List").gameObject;

				}

				public void SetData (int member_num_limit)
				{
					mMemberNumLimit = member_num_limit;

					targets = new RectTransform[member_num_limit];

					// The prefab is active only while cloning, so the copies start active while
					// the prefab itself stays hidden.
					targetBGPrefab.SetActive (true);

					for (int i = 0; i < member_num_limit; i++) {
						var target = this.InstantiateChild (targetBGPrefab, targetBGParent);
						targets [i] = target.GetComponent<RectTransform> ();

						// Slot labels are two digits starting at one: slot 0 shows "01", slot 9
						// shows "10".
						target.GetComponentInChildren<Text> ().text = (i + 1).ToString ("00");
					}

					targetBGPrefab.SetActive (false);


				}

				public void RemoveAllPlayerIcon ()
				{
					foreach (Transform child in mMemberList.transform) {
						var pc = child.GetComponent<UI_TrainingPlayerController> ();

						// Frees the source icon so it can be chosen again before its copy is
						// destroyed.
						pc.basePlayerIcon.isTrainingMember = false;
						pc.basePlayerIcon.SetDisabledMask (false);

						GameObject.Destroy (child.gameObject);
					}

					mPlayerList.Clear ();
				}

				void LateUpdate ()
				{
					if (mPlayerList.Count > 0) {
						int remove_idx = -1;
						for (int i = 0, max = mPlayerList.Count; i < max; i++) {
							// A destroyed Unity object compares equal to null, so this finds
							// members removed elsewhere.
							if (null == mPlayerList [i]) {
								remove_idx = i;
							} else {
								// Each live entry after a gap moves down one place; only the last
								// gap found is removed in a frame.
								if (remove_idx > -1) {
									mPlayerList [i].UpdateIdx (i - 1);
								}
							}
						}

						if (remove_idx > -1) {
							mPlayerList.RemoveAt (remove_idx);
						}
					}
				}

				public void OnDrop (PointerEventData eventData)
				{
					GameObject dropped = eventData.pointerDrag;
					UI_TrainingPlayerController dropped_controller = dropped.GetComponent<UI_TrainingPlayerController> ();
					if (null != dropped_controller) {
						foreach (Transform child in mMemberList.transform) {
							UI_TrainingPlayerController child_controller = child.GetComponent<UI_TrainingPlayerController> ();
							// member枠内に既にあるならドロップを受け付けない
							if (child.gameObject != dropped && dropped_controller.playerData.registrationNumber == child_controller.playerData.registrationNumber) {
								return;
							}
						}

						dropped_controller.isDropTrainingMemberZone = true;

						if (dropped_controller.isEnable) {
							// Counted before any copy is added, so it is also the append index
							// when no member is under the pointer.
							int cur_member_cnt = mMemberList.transform.childCount;
							if (dropped_controller.isTrainingMember) {
								//一度Memberになったプレイヤーの並び順を変更する
								UI_ElasticityController player = dropped.GetComponent<UI_ElasticityController> ();
								// The member under the pointer, if any; dropping on empty space
								// leaves the order unchanged.
								UI_ElasticityController target = eventData.pointerCurrentRaycast.gameObject.GetComponentInParent<UI_ElasticityController> ();

								if (null != player && null != target) {
									int p_idx = player.Idx;
									int t_idx = target.Idx;
									//Listのなかでの場所を入れ替える
									var tmp = mPlayerList [p_idx];
									mPlayerList [p_idx] = mPlayerList [t_idx];
									mPlayerList [t_idx] = tmp;

									//場所のIndexを更新する
									player.UpdateIdx (t_idx);
									target.UpdateIdx (p_idx);
								}
							} else if (cur_member_cnt < mMemberNumLimit) {
								//所属前のプレイヤーをドロップ
								GameObject dp_player = this.InstantiateChild (dropped, mMemberList);
								UI_TrainingPlayerController pc = dp_player.GetComponent<UI_TrainingPlayerController> ();
								pc.UpdateData (dropped_controller.userTeamId, dropped_controller.playerData, false);
								pc.SetDraggingIconObj (dropped_controller.draggingIcon);
								pc.isTrainingMember = true;
								pc.basePlayerIcon = dropped_controller.basePlayerIcon;

								pc.onRemoveMemberZoneCallBack = dropped_controller.onRemoveMemberZoneCallBack;

								dropped_controller.isAddedMember = true;

								onDrop.Call (dropped_controller.playerData.userCardId);

								UI_ElasticityController rc = dp_player.AddComponent<UI_ElasticityController> ();
								UI_ElasticityController target = eventData.pointerCurrentRaycast.gameObject.GetComponentInParent<UI_ElasticityController> ();
								if (null != target) {
									//入れたい位置のIndexを見つける
									int cur_child_idx = target.Idx;
									//入れたい位置のIndex番目にプレイヤーのデータを挿入
									rc.Init (cur_child_idx, UI_ElasticityController.ELASTICITY_DIRECTION.HORIZONTAL, eventData.position, dropped_controller.GetComponent<RectTransform> ().sizeDelta, targets, 5.0f);
									// Inserting shifts later members: with three members and a
									// drop on index 1, the new one takes 1 and the old 1 and 2
									// become 2 and 3.
									mPlayerList.Insert (cur_child_idx, rc);
									//後ろのidxを1足す
									cur_child_idx = cur_child_idx + 1;
									for (; cur_child_idx < mPlayerList.Count; cur_child_idx++) {
										mPlayerList [cur_child_idx].UpdateIdx (cur_child_idx);
									}
								} else {
									rc.Init (cur_member_cnt, UI_ElasticityController.ELASTICITY_DIRECTION.HORIZONTAL, eventData.position, dropped_controller.GetComponent<RectTransform> ().sizeDelta, targets, 5.0f);
									mPlayerList.Add (rc);
								}
							} else {
								// Zone full: the drop is refused, though isDropTrainingMemberZone
								// stays set.
								dropped_controller.isAddedMember = false;
							}
						}
					}
				}

				public List<long> GetMemberIDS ()
				{
					List<UI_TrainingPlayerController> members = new List<UI_TrainingPlayerController> ();
					for (int i = 0; i < mMemberList.transform.childCount; i++) {
						var pc = mMemberList.transform.GetChild (i).GetComponent<UI_TrainingPlayerController> ();
						if (pc != null) {
							members.Add (pc);
						}
					}

					//表示されている順番に並び替える
					return members.OrderBy (p => p.transform.position.x).Select (p => p.playerData.userCardId).ToList ();
				}

				public void OnPointerEnter (PointerEventData eventData)
				{
					GameObject dropForTarget = eventData.pointerDrag;
					if (null != dropForTarget) {
					}
				}

				public void OnPointerExit (PointerEventData eventData)
				{
					GameObject dropForTarget = eventData.pointerDrag;
					if (null != dropForTarget) {
					}
				}
			}
		}
	}
}
