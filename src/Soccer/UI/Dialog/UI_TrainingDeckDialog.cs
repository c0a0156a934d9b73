/*
 * Shows the user's decks side by side and lets the player drag cards from the current deck into a
 * training member zone until the training's required count is reached, then confirm the start.
 * Awake caches child views and offsets the banner and member zone, Open fades and slides them back
 * and opens input after a short frame delay, and Init builds one page per deck and fills it with
 * player icons. Switching decks clears the member list and the zone, while drop and remove
 * callbacks keep the join count, the start button pulse and the masks on other icons in step.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using Soccer;
using Soccer.Common;
using Soccer.UIScene;
using DG.Tweening;

namespace Soccer.UI.Dialog
{
		public class UI_TrainingDeckDialog : UI_DialogAbstract
		{
				/// <summary>
				/// Message placed in the confirm dialog that OnButtonGameStart opens.
				/// </summary>
				private readonly string TRAINING_START_CONFIRM_MESSAGE = "トレーニングを開始します\nよろしいですか？";

				/// <summary>
				/// Pixel offset applied in Awake, with the banner moved up and the member zone
				/// moved down; the tweens in Open reverse it so both views slide 50 units into
				/// their laid-out positions.
				/// </summary>
				private readonly float ANIMATION_POS_Y = 50.0f;

				/// <summary>
				/// Length of each half of the start button pulse: scale to 1.2, then back to 1, at
				/// 0.5 s each, for a 1 s cycle.
				/// </summary>
				private readonly float GAMESTART_BUTTON_SCALE_ANIMATION_DURATION = 0.5f;


				private int mUserTeamId;

				private TrainingTipsData mTrainingTipsData;

				/// <summary>
				/// Zero-based index of the deck on screen, also used as the child index in
				/// mDeckList and the index into mDeckNoList.
				/// </summary>
				public int currentDeckIdx { get; set; }

				private int mDeckMaxNum;

				/// <summary>
				/// Card ids dropped into the member zone for the current deck; its count drives the
				/// join number, the start button and the masks.
				/// </summary>
				private List<long> mTrainingMemberList;

				private GameObject mPlayerIconPrefab;

				private RectTransform mDeckList;

				private UI_PlayerStatusDialog mPlayerDetailDialog;

				[SerializeField]
				private List<Sprite> mTrainingBgList;

				[SerializeField]
				private List<Sprite> mTrainingIconList;

				private Image mTrainingImage;

				private Image mTrainingIcon;

				private Text mTextTrainingTitle;

				private Text mTextTrainingDescription;

				private UI_SpriteNum mTrainingJoinNum;

				private UI_SpriteNum mTrainingNeedNum;

				private UI_SelectorController mDeckSelector;

				/// <summary>
				/// Counted down once per frame by InputOn; player icon clicks are ignored while it
				/// is above zero.
				/// </summary>
				private int mWaitFrame = 10;

				private UI_TrainingMemberZone mTrainingMemberZone;

				private GameObject mButtonGameStartObj;

				private Button mButtonGameStart;

				[SerializeField]
				private List<GameObject> mDeckNoList;



				public Action onBack;

				public Action<List<long>> onGameStart;

				/// <summary>
				/// Receives a card id and a callback; the status dialog opens only when the caller
				/// invokes that callback.
				/// </summary>
				public Action<long, Action<PlayerDetailData>> onGetPlayerDetailData;



				protected override void Awake ()
				{
						base.Awake ();

						mTrainingMemberList = new List<long>();

						mPlayerIconPrefab = Resources.Load(ResourceInfo.UI.Card.CreateIcon().path) as GameObject;

						Transform contents = this.transform.FindChild("Contents");
						// Contents start fully transparent and are faded in by Open.
						contents.GetComponent<CanvasGroup>().alpha = 0.0f;

						mTrainingImage = contents.FindChild("TrainingImage").GetComponent<Image>();

						mTrainingIcon = mTrainingImage.transform.FindChild("TrainingIcon").GetComponent<Image>();
						mTextTrainingTitle = mTrainingImage.transform.FindChild("TextTrainingTitle").GetComponent<Text>();
						mTextTrainingDescription = mTrainingImage.transform.FindChild("TextTrainingDescription").GetComponent<Text>();
						mTrainingJoinNum = mTrainingImage.transform.FindChild("JoinNum").GetComponent<UI_SpriteNum>();
						mTrainingNeedNum = mTrainingImage.transform.FindChild("NeedNum").GetComponent<UI_SpriteNum>();

						mTrainingMemberZone = contents.transform.FindChild("TrainingMember").GetComponent<UI_TrainingMemberZone>();
						mTrainingMemberZone.onDrop = OnDropTrainingMemberZoneCallBack;


						mDeckList = contents.transform.FindChild("DeckList/Contents").GetComponent<RectTransform>();

						mButtonGameStartObj = contents.FindChild("ButtonGameStart").gameObject;

						// Deck numbers are stored counting from 1, so deck 1 opens at index 0;
						// isForce fetches fresh data rather than a cached copy.
						ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get((UserModel.Param userModel) => {
								// 保存されているデッキを初期表示する
								var activeDeckIndex = userModel.DeckNo - 1;
								currentDeckIdx = activeDeckIndex;
						}, isForce: true);

						RectTransform trainingImageRT = mTrainingImage.GetComponent<RectTransform>();
						Vector2 trainingImagePos = trainingImageRT.anchoredPosition;
						// Open tweens each view back by the opposite offset, returning it to its
						// layout position.
						trainingImageRT.anchoredPosition = new Vector2(trainingImagePos.x, trainingImagePos.y + ANIMATION_POS_Y);

						RectTransform trainingMemberZoneRT = mTrainingMemberZone.GetComponent<RectTransform>();
						Vector2 trainingMemberZonePos = trainingMemberZoneRT.anchoredPosition;
						trainingMemberZoneRT.anchoredPosition = new Vector2(trainingMemberZonePos.x, trainingMemberZonePos.y - ANIMATION_POS_Y);
				}

				public override void Open ()
				{
						// The start button stays disabled until enough members are dropped;
						// OnDropTrainingMemberZoneCallBack uses this reference without a null
						// check, so drops need Open to have run.
						mButtonGameStart = mButtonGameStartObj.GetComponentInChildren<Button>();
						mButtonGameStart.interactable = false;

						float duration = 0.5f;

						CanvasGroup cg = this.transform.FindChild("Contents").GetComponent<CanvasGroup>();
						DOTween.To((float val) => { cg.alpha = val; }, 0.0f, 1.0f, duration).SetEase(Ease.OutCubic);

						RectTransform trainingImageRT = mTrainingImage.GetComponent<RectTransform>();
						Vector2 trainingImagePos = new Vector2(trainingImageRT.anchoredPosition.x, trainingImageRT.anchoredPosition.y - ANIMATION_POS_Y);
						trainingImageRT.DOAnchorPos(trainingImagePos, duration).SetEase(Ease.OutCubic);

						RectTransform trainingMemberZoneRT = mTrainingMemberZone.GetComponent<RectTransform>();
						Vector2 trainingMemberZonePos = new Vector2(trainingMemberZoneRT.anchoredPosition.x, trainingMemberZoneRT.anchoredPosition.y + ANIMATION_POS_Y);
						trainingMemberZoneRT.DOAnchorPos(trainingMemberZonePos, duration).SetEase(Ease.OutCubic);

						this.GetComponent<GraphicRaycaster>().enabled = true;
						// Input opens only after the shared UI fade finishes; the null checks
						// cover the dialog being destroyed while the fade runs.
						Singleton<UIManager>.I.UIFade.In(() => {
								if(this == null || this.gameObject == null)
										return;

								StartCoroutine(InputOn());
						});
				}

				private IEnumerator InputOn()
				{
						// Starting from 10, the value drops once per frame, and the loop exits
						// when it reaches -1, so clicks open about ten frames after the fade; the
						// loop also stops if the dialog is destroyed.
						while(true)
						{
								if(this == null || this.gameObject == null)
								{
										break;
								}

								mWaitFrame--;

								if(mWaitFrame < 0)
								{
										break;
								}

								yield return null;
						}
				}

				public override void Close ()
				{
						GameObject.Destroy(this.gameObject);
				}



				/// <summary>
				/// Each deck_list entry needs at least 15 players, since indices 0 to 14 are read
				/// directly.
				/// </summary>
				public void Init(int user_team_id, List<List<DeckPlayerData>> deck_list, TrainingTipsData tip_data)
				{
						mUserTeamId = user_team_id;
						mDeckMaxNum = deck_list.Count;
						mTrainingTipsData = tip_data;

						Transform contents = this.transform.FindChild("Contents");

						GameObject deckList = mDeckList.gameObject;
						GameObject deckBaseObj = deckList.transform.FindChild("Deck").gameObject;

						Transform deckSelector = contents.FindChild("DeckSelector");
						mDeckSelector = deckSelector.GetComponent<UI_SelectorController>();
						mDeckSelector.selectorNodeNum = mDeckMaxNum;
						// One selector node per deck.
						mDeckSelector.CreateNode();

						mTrainingMemberZone.SetData(mTrainingTipsData.playNum);

						// A single hidden icon with raycast blocking turned off is shared by every
						// player icon as its drag visual.
						GameObject draggingPlayer = MonoBehaviourExtensions.InstantiateChild(this, mPlayerIconPrefab, contents.gameObject);
						var baseController = draggingPlayer.AddComponent<UI_PlayerBaseController>();
						baseController.SetRaycastBlock(false);
						draggingPlayer.SetActive(false);

						// Starts at i = 1 because the "Deck" template already serves as the first
						// page; with 3 decks it is cloned twice, giving children 0 to 2.
						for(int i = 1, max = mDeckMaxNum; i < max; i++)
						{
								MonoBehaviourExtensions.InstantiateChild(this, deckBaseObj, deckList);
						}

						for(int i = 0, max = mDeckMaxNum; i < max; i++)
						{
								// The first child of each deck page holds its player icons.
								GameObject playerList = deckList.transform.GetChild(i).transform.GetChild(0).gameObject;

								var deck = deck_list[i];
								// Icons are added in this fixed order, entries 10 down to 0 and
								// then 11 to 14, so sibling order follows it rather than the list
								// order.
								SetPlayer(deck[10], playerList, draggingPlayer);
								SetPlayer(deck[9], playerList, draggingPlayer);
								SetPlayer(deck[8], playerList, draggingPlayer);
								SetPlayer(deck[7], playerList, draggingPlayer);
								SetPlayer(deck[6], playerList, draggingPlayer);
								SetPlayer(deck[5], playerList, draggingPlayer);
								SetPlayer(deck[4], playerList, draggingPlayer);
								SetPlayer(deck[3], playerList, draggingPlayer);
								SetPlayer(deck[2], playerList, draggingPlayer);
								SetPlayer(deck[1], playerList, draggingPlayer);
								SetPlayer(deck[0], playerList, draggingPlayer);
								SetPlayer(deck[11], playerList, draggingPlayer);
								SetPlayer(deck[12], playerList, draggingPlayer);
								SetPlayer(deck[13], playerList, draggingPlayer);
								SetPlayer(deck[14], playerList, draggingPlayer);
						}

						// バナー情報セット
						mTrainingImage.sprite = mTrainingBgList[mTrainingTipsData.trainingBgType];
						// trainingBgType indexes mTrainingBgList from 0, while trainingType is
						// 1-based, so type 1 uses mTrainingIconList[0].
						mTrainingIcon.sprite = mTrainingIconList[mTrainingTipsData.trainingType-1];

						mTextTrainingTitle.text = mTrainingTipsData.title;
						mTextTrainingDescription.text = mTrainingTipsData.description;
						mTrainingJoinNum.Value = 0;
						mTrainingNeedNum.Value = mTrainingTipsData.playNum;

						// Shows the saved deck without the slide-in animation.
						ChangeCurrentDeck(false);
				}

				private void SetPlayer(DeckPlayerData dpd, GameObject player_list, GameObject dragging_player)
				{
						// Each icon reports clicks and removals from the member zone back to this
						// dialog and shares the one dragging icon.
						GameObject player = MonoBehaviourExtensions.InstantiateChild(this, mPlayerIconPrefab, player_list);
						UI_TrainingPlayerController pc = player.AddComponent<UI_TrainingPlayerController>();
						pc.onClickCallBack = OnClickPlayerIconCallBack;
						pc.onRemoveMemberZoneCallBack = OnRemoveTrainingMemberCallBack;
						pc.UpdateData (mUserTeamId, dpd, is_base: true);
						pc.SetDraggingIconObj(dragging_player);
				}

				// 選択中デッキのセット
				private void ChangeCurrentDeck(bool is_anim = true)
				{
						// Callers that change the index clear the old deck's masks first, since
						// the helper only scans the current deck's icons.
						SetAllNonTrainingMemberDisabledMask(false);
		 
						// Any selection belongs to the previous deck, so the list, the join count
						// and the zone are all reset.
						mTrainingMemberList.Clear();
						mTrainingJoinNum.Value = 0;
						mTrainingMemberZone.RemoveAllPlayerIcon();

						Vector2 pos = mDeckList.anchoredPosition;
						// Pages are 640 units apart; index 2 puts the list at x = -1280, which
						// brings the third page into view.
						pos.x = this.currentDeckIdx * -640f;
						mDeckList.anchoredPosition = pos;

						Transform trans = mDeckList.transform.GetChild(this.currentDeckIdx);

						if(is_anim)
						{
								// From() plays these as entering tweens: over 0.5 s the page fades
								// up from 0 alpha and drops 10 units into place.
								trans.GetComponent<CanvasGroup>().DOFade(0.0f, 0.5f).From();
								trans.DOLocalMoveY(trans.localPosition.y + 10.0f, 0.5f).From();
						}

						mDeckSelector.UpdateSelector(this.currentDeckIdx);

						//デッキ表示非表示
						for(int i = 0, max = mDeckNoList.Count; i < max; i++)
						{
								// Shows only the number marker for the current deck.
								mDeckNoList[i].SetActive(i == this.currentDeckIdx);
						}

						if(null != mButtonGameStart)
						{
								// A deck change drops all members, so an enabled start button is
								// turned off and its looping pulse, tagged with the button name,
								// is killed.
								if(true == mButtonGameStart.interactable)
								{
										mButtonGameStart.interactable = false;
										DG.Tweening.DOTween.Kill(mButtonGameStart.name, false);
								}
						}
				}

				private void SetAllNonTrainingMemberDisabledMask(bool is_on, long user_card_id = -1)
				{
						// Scans only the current deck's icons. When is_on is true, every
						// non-member except user_card_id is masked and that card loses its focus;
						// when false, the masks are lifted. The default -1 exempts nothing unless
						// a card carries that id.
						Transform list = mDeckList.transform.GetChild(this.currentDeckIdx).transform.GetChild(0);
						foreach(Transform childTrans in list)
						{
								if(childTrans == list)
								{
										continue;
								}

								UI_TrainingPlayerController pc = childTrans.GetComponent<UI_TrainingPlayerController>();

								if((false == pc.isTrainingMember) && (pc.playerData.userCardId != user_card_id))
								{
										pc.SetDisabledMask(is_on);
								}

								if(true == is_on && pc.playerData.userCardId == user_card_id)
								{
										pc.ChangeShowForcus(false);
								}
						}
				}

				public void OnButtonBack()
				{
						Util.Action.CallOnce(ref this.onBack);
				}

				public void OnButtonGameStart()
				{
						// On confirm, the ids sent come from the member zone itself rather than
						// from mTrainingMemberList; cancel only closes the dialog.
						UI_ConfirmDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmMiniDialog(), true);
						dialog.message.text = TRAINING_START_CONFIRM_MESSAGE;
						dialog.SetCallback(
								() => {
										dialog.Close();

										Util.Action.CallOnce(ref this.onGameStart, mTrainingMemberZone.GetMemberIDS());
								},
								() => {
										dialog.Close();
								});
						dialog.Open();
				}

				public void OnButtonLeft()
				{
						SetAllNonTrainingMemberDisabledMask(false);
						this.currentDeckIdx -= 1;
						// Wraps around: with 3 decks, moving left from index 0 goes to 2.
						if(this.currentDeckIdx < 0)
						{
								this.currentDeckIdx = mDeckMaxNum - 1;
						}

						this.ChangeCurrentDeck();
				}

				public void OnButtonRight()
				{
						SetAllNonTrainingMemberDisabledMask(false);
						this.currentDeckIdx += 1;
						// Wraps around: with 3 decks, moving right from index 2 returns to 0.
						if(this.currentDeckIdx > mDeckMaxNum - 1)
						{
								this.currentDeckIdx = 0;
						}

						this.ChangeCurrentDeck();
				}

				/// <summary>
				/// 選手をクリックした時のコールバック
				/// </summary>
				/// <param name="userTeamId">選手のUserTeamId.</param>
				/// <param name="user_card_id">選手のUserCardId.</param>
				private void OnClickPlayerIconCallBack(int userTeamId, long user_card_id)
				{
						// Blocked until InputOn has counted the wait down.
						if(mWaitFrame > 0)
						{
								return;
						}
						// The status dialog is set up in status view mode for the clicked card and
						// closes from its own back callback.
						onGetPlayerDetailData(user_card_id, (PlayerDetailData detail_data) => {
								mPlayerDetailDialog = Singleton<UIManager>.I.CreateDialog<UI_PlayerStatusDialog>(ResourceInfo.UI.DeckStatusDialog.CreatePlayerStatusDialog(), true);
								mPlayerDetailDialog.Open();
								mPlayerDetailDialog.Init(UI_PlayerListDialog.CALL_TYPE.STATUS_VIEW, userTeamId, user_card_id);
								mPlayerDetailDialog.onBackCallBack = () => {
										mPlayerDetailDialog.Close();
								};
						});
				}

				/// <summary>
				/// トレーニングメンバーエリア選手Drop時コールバック
				/// </summary>
				/// <param name="user_card_id">選手のUserCardId.</param>
				private void OnDropTrainingMemberZoneCallBack(long user_card_id)
				{
						// Added without a duplicate check; each drop raises the join count.
						mTrainingMemberList.Add(user_card_id);

						mTrainingJoinNum.Value = mTrainingMemberList.Count;

						// 必要人数になった時
						if(mTrainingMemberList.Count >= mTrainingTipsData.playNum)
						{
								// 開始ボタンをON
								mButtonGameStart.interactable = true;
								// The pulse restarts itself on completion, so it loops until it is
								// killed by its id, the button name.
								var seq = DOTween.Sequence();
								seq.Append(mButtonGameStart.transform.parent.DOScale(1.2f, GAMESTART_BUTTON_SCALE_ANIMATION_DURATION));
								seq.Append(mButtonGameStart.transform.parent.DOScale(1f, GAMESTART_BUTTON_SCALE_ANIMATION_DURATION));
								seq.OnComplete(() => seq.Restart(true));
								seq.SetId(mButtonGameStart.name);

								// 未選択状態の他のカードを選択出来ない状態にする
								SetAllNonTrainingMemberDisabledMask(true, user_card_id);
						}
				}

				/// <summary>
				/// トレーニングメンバーエリアから選手削除時のコールバック
				/// </summary>
				/// <param name="user_card_id">選手のUserCardId.</param>
				private void OnRemoveTrainingMemberCallBack(long user_card_id)
				{
						// 必要人数の状態から削除した時
						if(mTrainingMemberList.Count >= mTrainingTipsData.playNum)
						{
								// 他のカードを選択出来る状態にする
								SetAllNonTrainingMemberDisabledMask(false, user_card_id);
								DG.Tweening.DOTween.Kill(mButtonGameStart.name, false);
						}

						mTrainingMemberList.Remove(user_card_id);

						mTrainingJoinNum.Value = mTrainingMemberList.Count;

						// Below the required count the start button is always disabled.
						mButtonGameStart.interactable = false;
				}
		}
}
