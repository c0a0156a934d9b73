/*
 * Shows a deck's six summed player parameters and grand total, its number and main-or-sub status,
 * and its captain's skill text. It also slides between two vertical positions for deck selection
 * and for organizing. UpdateInfo runs the three updates in turn. UpdateParam remembers the last
 * total, so a later rise shows a floating plus-difference that animates in and out. Awake must run
 * before any update, since it caches the transform and the rise label's resting height.
 */
using UnityEngine;
using System.Collections.Generic;
using Soccer.Common;
using DG.Tweening;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	public class UI_DeckStatusPanelController : MonoBehaviour
	{
        [SerializeField]
		private List<Text> mDeckParam;
        [SerializeField]
        private Text mDeckName;
		[SerializeField]
		private Text mDeckMainSub;
		[SerializeField]
		private Text mDeckTotal;
        [SerializeField]
		private Text mDeckUpValue;
        [SerializeField]
		private Button mDeckMainSubButton;
        [SerializeField]
		private Image mDeckMainSubImage;
		[SerializeField]
		private Text mDeckMainSubName;
		[SerializeField]
		private Sprite mDeckSubImage;
		[SerializeField]
		private Sprite mDeckMainImage;
		[SerializeField]
		private Image mDeckBGSlim;
		[SerializeField]
		private Image mDeckBGNormal;
        private RectTransform mMyTransform;

		[SerializeField]
		private UI_LoopScrollTextV2 mLoopText;


        /// <summary>
        /// Total from the previous UpdateParam call. A value of 0 counts as no earlier total, so
        /// the first update never shows a rise.
        /// </summary>
        private int old_total;

        /// <summary>
        /// Resting y of the rise label, captured in Awake; the animation moves the label relative
        /// to this value.
        /// </summary>
        private float upvalue_ypos;

        private readonly float DECK_SELECTING_STATUS_POS_Y = -40;

        private readonly float ORGANIZING_STATUS_POS_Y = 175;

        private readonly float MOVE_TIME = 0.2f;

        void Awake()
        {
            mMyTransform = GetComponent<RectTransform>();
            old_total = 0;
            upvalue_ypos = mDeckUpValue.gameObject.GetComponent<RectTransform>().anchoredPosition.y;
            mDeckUpValue.gameObject.SetActive(false);
        }

        public void UpdateInfo(UIScene.DeckData d, List<UIScene.PlayerListData> l)
        {
            UpdateParam(d.playerDataList);
            UpdateDeckNumber(d.deckNo);
            UpdateDeckCaptainSkill(d.leaderUserCardId.userCardId, l);
        }


        public void UpdateParam(List<UIScene.DeckPlayerData> deck_player_data_list)
        {
            // Both mDeckParam and every player's parameter list need at least six entries.
            int parameter_kind_count = 6;

            int whole_parameter = 0;
            for (int i = 0; i < parameter_kind_count; i++)
            {
                int param = 0;
                for (int j = 0, jmax = deck_player_data_list.Count; j < jmax; j++)
                {
                    param += deck_player_data_list[j].player_parameter_list[i];
                }
                // Each kind is clamped for display only; the unclamped sum goes into the grand
                // total.
                mDeckParam[i].text = Mathf.Clamp(param, 0, 9999).ToString();


                whole_parameter += param;
            }

            // A rise shows the difference: going from 3000 to 3150 shows +150. An equal or lower
            // total, or the first update, hides the label.
            if (old_total != 0 && (old_total < whole_parameter))
            {
                mDeckUpValue.text = "+" + Mathf.Clamp((whole_parameter - old_total), 0, 99999).ToString();
                UpParameterStag();
            }
            else
            {
                mDeckUpValue.gameObject.SetActive(false);
            }
            mDeckTotal.text = Mathf.Clamp(whole_parameter, 0, 99999).ToString();

            
            old_total = whole_parameter;

        }

        /// <summary>
        /// Kills running tweens first, so a new rise restarts the sequence. The label rises 10
        /// units into its resting y while fading in red over 0.5 s, then pulses toward pink while
        /// held there for 3 s. Finally it rises 10 more, fades out over 0.5 s and deactivates.
        /// </summary>
        private void UpParameterStag()
        {
            mDeckUpValue.gameObject.SetActive(true);
            var rt = mDeckUpValue.gameObject.GetComponent<RectTransform>();
            rt.DOKill();
            mDeckUpValue.DOKill();
            Vector2 stay_pos = new Vector2(rt.anchoredPosition.x , upvalue_ypos);
            rt.anchoredPosition = new Vector3(rt.anchoredPosition.x, upvalue_ypos - 10);
            rt.DOAnchorPos(stay_pos, 0.5f).SetEase(Ease.InCubic);
            mDeckUpValue.color = new Color(1, 0, 0, 0);
            mDeckUpValue.DOColor(Color.red, 0.5f).OnComplete(() =>
            {
                // Returns if this component was destroyed while the tween ran, so the callback
                // touches no destroyed objects.
                if (!this)
                {
                    return;
                }
                mDeckUpValue.DOColor(new Color(1, 0.6f, 0.6f, 1), 0.5f).SetLoops(-1, LoopType.Yoyo);
                // Tweening to the position the label already holds acts as a 3-second wait.
                rt.DOAnchorPos(stay_pos, 3f).OnComplete(() =>
                {
                    if (!this)
                    {
                        return;
                    }
                    rt.DOAnchorPos(new Vector2(rt.anchoredPosition.x, upvalue_ypos + 10), 0.5f).SetEase(Ease.OutCubic);
                    mDeckUpValue.DOColor(new Color(1, 0.3f, 0.3f, 0), 0.5f).OnComplete(() =>
                    {
                        if (!this)
                        {
                            return;
                        }
                        mDeckUpValue.gameObject.SetActive(false);
                    });
                });
            });
        }

        private void UpdateDeckNumber(int current_deck_idx)
        {
            // The number is appended after a fixed 0, so deck 3 reads DECK 03.
            mDeckName.text = "DECK 0" + current_deck_idx.ToString();
            // Main-or-sub status is set in the callback passed to the user model cache, which
            // compares this deck with the user's main deck number. Only a sub deck gets an enabled
            // button.
            UserModelCache.I.Get((UserModel.Param mdl) =>
            {
                int main_deck_no = mdl.DeckNo;
                if (current_deck_idx == main_deck_no)
                {
                    mDeckMainSubName.text = "メインデッキ";
                    mDeckMainSubImage.sprite = mDeckMainImage;
                    mDeckMainSubButton.interactable = false;
                }
                else
                {
                    mDeckMainSubName.text = "サブデッキ";
                    mDeckMainSubImage.sprite = mDeckSubImage;
                    mDeckMainSubButton.interactable = true;
                }
            }, false);

        }

        /// <summary>
        /// A null list, or a card id not found in it, returns without touching the text, so the
        /// previous skill text stays.
        /// </summary>
        public void UpdateDeckCaptainSkill(long user_card_id, List<UIScene.PlayerListData> lst) 
		{
            UIScene.PlayerListData p = null;
			if (lst == null)
			{
				return ;
			}

            for(int i = 0, imax = lst.Count; i < imax; i++)
            {
                if(user_card_id == lst[i].userCardId)
                {
                    p = lst[i];
                    break;
                }
            }

            if(p == null)
            {
                return;
            }

			//ループテキスト見えてるやつ動かす
			if(mLoopText != null && mLoopText.gameObject.activeSelf)
			{
				// The text is refreshed only when the scroller exists and is active. Full-width
				// spaces pad the end of the skill name and description.
				mLoopText.SetScrollText(p.leader_skill_name + ":" +
                              p.leader_skill_desc + "　　　", 15);
			}
		}


        /// <summary>
        /// Tweens y from its current value to -40 when selecting decks, or to 175 when organizing,
        /// over 0.2 s. It also swaps between the normal and slim backgrounds, and shows the
        /// main/sub label and button only in select mode.
        /// </summary>
        public void ChangeMode(bool is_select_deck)
        {
            if (is_select_deck)
            {
                DOTween.To(OnMove, mMyTransform.anchoredPosition.y, DECK_SELECTING_STATUS_POS_Y, MOVE_TIME);
                mDeckBGSlim.enabled = false;
                mDeckBGNormal.enabled = true;
                mDeckMainSub.enabled = true;
                mDeckMainSubButton.gameObject.SetActive(true);
            }
            else
            {
                DOTween.To(OnMove, mMyTransform.anchoredPosition.y, ORGANIZING_STATUS_POS_Y, MOVE_TIME);
                mDeckBGSlim.enabled = true;
                mDeckBGNormal.enabled = false;
                mDeckMainSub.enabled = false;
                mDeckMainSubButton.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Tween setter that writes only y and keeps the current x.
        /// </summary>
        private void OnMove(float val)
        {
            Vector2 p = mMyTransform.anchoredPosition;
            p.y = val;
            mMyTransform.anchoredPosition = p;
            return;
        }
    }
}
