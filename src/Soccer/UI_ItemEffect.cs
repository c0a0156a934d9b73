/*
 * Rotates a vertical list of ItemEffectNode banners. Awake collects the nodes under NodeList and
 * hides them; SetData reuses the node already showing the same effect type, or else the first
 * inactive one, fills it and restarts the 5-second rotation timer. When more than one node is
 * active, ChangeBanner slides the list up 38 units over one second, moves the shown node to the
 * end of the sibling order, snaps back and advances to the next active node.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;


namespace Soccer
{
	namespace UI
	{
		namespace Dialog
		{
			// アイテム効果バナー
			public class UI_ItemEffect : MonoBehaviour
			{
				readonly float CHANGE_START_TIME = 5f;
				readonly float CHANGING_TIME = 1f;

				private ItemEffectNode[] mItemEffectList;
				private List<RectTransform> mItemEffectTransformList;

				private RectTransform mNodeListRoot;

				private int mShowTargetIdx;
				private bool mIsSetData;

				void Awake()
				{
					mItemEffectTransformList = new List<RectTransform>();

					mNodeListRoot = this.transform.FindChild("NodeList").GetComponent<RectTransform>();
					mItemEffectList = mNodeListRoot.GetComponentsInChildren<ItemEffectNode>();

					foreach (ItemEffectNode item_effect in mItemEffectList)
					{
						mItemEffectTransformList.Add(item_effect.GetComponent<RectTransform>());

						item_effect.gameObject.SetActive(false);
					}
					mShowTargetIdx = 0;
					mIsSetData = false;
				}

				// データの設定
				public void SetData(int item_id, int effect_type, float time_limit)
				{
					// A node with a matching effect type wins even over an earlier free one; if
					// none matches and none is inactive, target stays null.
					ItemEffectNode target = null;
					foreach (ItemEffectNode item_effect in mItemEffectList)
					{
						if (item_effect.effectType == effect_type)
						{
							target = item_effect;
							break;
						}
						else if (!item_effect.gameObject.activeInHierarchy && target == null)
						{
							target = item_effect;
						}
					}

					target.gameObject.SetActive(true);

					target.SetData(item_id, effect_type, time_limit);

					CancelInvoke("ChangeBanner");
					Invoke("ChangeBanner", CHANGE_START_TIME);

					mIsSetData = true;
				}

				// バナーの入れ替え
				void ChangeBanner()
				{
					mIsSetData = false;

					// 表示ノード数を取得
					int show_count = 0;
					foreach (ItemEffectNode item_effect in mItemEffectList)
					{
						if (item_effect.gameObject.activeInHierarchy)
						{
							show_count++;
						}
					}

					// With one visible node nothing rotates, and no further ChangeBanner is
					// scheduled until the next SetData.
					if (show_count > 1)
					{
						Sequence mySequence = DOTween.Sequence();
						mySequence.Append(DOTween.To(OnMove, 0, 38, CHANGING_TIME));
						mySequence.OnComplete(() =>
						{
							mItemEffectTransformList[mShowTargetIdx].SetAsLastSibling();
							OnMove(0);
							do
							{
								mShowTargetIdx = (mShowTargetIdx + 1) % mItemEffectList.Length;
							} while (!mItemEffectTransformList[mShowTargetIdx].gameObject.activeInHierarchy);

							// A SetData during the slide sets mIsSetData and has already scheduled
							// its own ChangeBanner, so the reschedule is skipped here to keep a
							// single timer.
							if (!mIsSetData)
							{
								Invoke("ChangeBanner", CHANGE_START_TIME);
							}
							mIsSetData = false;
						});
					}
				}

				void OnMove(float val)
				{
					Vector2 pos = mNodeListRoot.anchoredPosition;
					pos.y = val;
					mNodeListRoot.anchoredPosition = pos;
				}
			}
		}
	}
}
