/*
 * Shows one club's three featured players at a time, and lets the user move between clubs by
 * swiping, by tapping the arrows or by picking from a list. When the user submits, the dialog runs
 * a timed confirm sequence. Init filters the clubs and chooses the starting one. SetPlayerInfo
 * then redraws everything for mShowPlayerIdx, which OnChangePlayer and the list picker change.
 * OnButtonSubmit only moves the stateChangeUniform machine from 0 to 1; Update then hides the
 * controls, fades in a white overlay, sends the confirm request, waits, calls onSubmit with the
 * shown club and fades out. Close removes the separate background object built in Awake.
 */
using DG.Tweening;
using Soccer.Common;
using Soccer.UIScene;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	using Common = Soccer.Common;
	public class UI_ClubPlayersR2016Dialog : UI_DialogAbstract
	{
		/// <summary>
		/// The player's own club passed to Init; its id picks the starting club and is the first id
		/// sent with the confirm request.
		/// </summary>
		private ClubData mClubData;

		// スワイプ対象となるプレイヤーリスト
		private List<ClubData> mPlayersList = null;

		[SerializeField]
		private Text mClubName;

		/// <summary>
		/// Raised by OnButtonBack; the dialog does not close itself here.
		/// </summary>
		public System.Action onBack;

		/// <summary>
		/// Receives the shown club's id and name in state 5, after the confirm reply and the short
		/// wait, while the overlay is still opaque.
		/// </summary>
		public System.Action<int, string> onSubmit;

		public System.Action onFinishStartUp;

		[SerializeField]
		private Image mPlayersSprite;

		[SerializeField]
		private UI_SwipeController mSwipeCtrl;

		[SerializeField]
		private List<UI_RegistPlayerInfo> mPlayerInfoList;

		[SerializeField]
		private RectTransform mButtonLeft;

		[SerializeField]
		private RectTransform mButtonRight;

		[SerializeField]
		private Text mSubmitText;

		[SerializeField]
		private List<Image> mPlayersClubIcons;

		[SerializeField]
		private RectTransform mButtonPlayersRT;

		public Dictionary<int, Common.PersonCustomModel.Param> mPersons;
		/// <summary>
		/// Filled from the confirm response in the success callback of state 2; left untouched when
		/// the request fails.
		/// </summary>
		public Dictionary<int, Common.PersonCustomModel.Param> mPersonsForTeam;
		public List<Common.CardModel.Param> mCardsForTeam;

        /// <summary>
        /// Index into mPlayersList of the club being shown; OnChangePlayer wraps it, and both
        /// asset-load callbacks compare against it to drop stale results.
        /// </summary>
        private int mShowPlayerIdx;

        /// <summary>
        /// Step of the submit sequence run by Update: 0 idle, 1 setup, 2 fade in and request, 3
        /// waiting for the reply, 4 and 5 short wait, 6 fade out, 7 done.
        /// </summary>
        private int stateChangeUniform;
        /// <summary>
        /// Shared by the states: it counts up during the fade-in, then down for the wait and for
        /// the fade-out.
        /// </summary>
        private float stateTimer;

        /// <summary>
        /// White overlay created in state 1 and destroyed at the end of state 6.
        /// </summary>
        private Image fadeImg;

        /// <summary>
        /// Created in Awake at the scene root, not under the dialog, which is why Close destroys it
        /// separately.
        /// </summary>
        private GameObject mBgObj3D;

        [SerializeField]
        private Sprite mBgDummy;

		public UI_ClubPlayersR2016Dialog()
		{
		}

        void Update()
        {
            switch (stateChangeUniform)
            {
                case 0:		// Submitが押されるまで待つ

                    break;

                case 1:
                    {
                        // Controls are found by absolute hierarchy path, so this relies on the
                        // dialog being an active clone directly under /UIView with these child
                        // names.
                        GameObject back = GameObject.Find("/UIView/UI_ClubPlayersR2016Dialog(Clone)/Contents/ButtonBack");
                        back.SetActive(false);
                        GameObject sub = GameObject.Find("/UIView/UI_ClubPlayersR2016Dialog(Clone)/Contents/ButtonSubmit");
                        sub.SetActive(false);
                        GameObject left = GameObject.Find("/UIView/UI_ClubPlayersR2016Dialog(Clone)/Contents/ButtonLeft");
                        left.SetActive(false);
                        GameObject right = GameObject.Find("/UIView/UI_ClubPlayersR2016Dialog(Clone)/Contents/ButtonRight");
                        right.SetActive(false);
                        GameObject leftField = GameObject.Find("/UIView/UI_ClubPlayersR2016Dialog(Clone)/Contents/ButtonLeftField");
                        leftField.SetActive(false);
                        GameObject rightField = GameObject.Find("/UIView/UI_ClubPlayersR2016Dialog(Clone)/Contents/ButtonRightField");
                        rightField.SetActive(false);
                        GameObject namePlate = GameObject.Find("/UIView/UI_ClubPlayersR2016Dialog(Clone)/Contents/ClubNamePlate");
                        namePlate.SetActive(false);

                        // The overlay is parented to the dialog root, centred, and sized 1136
                        // square. It starts white with zero alpha so that state 2 can raise it.
                        GameObject parent = GameObject.Find("/UIView/UI_ClubPlayersR2016Dialog(Clone)/");
                        GameObject fade = new GameObject();
                        fadeImg = fade.AddComponent<Image>();
                        fade.transform.SetParent(parent.transform);
                        fade.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                        fade.GetComponent<RectTransform>().sizeDelta = new Vector2(1136, 1136);

                        fadeImg.color = new Color(1, 1, 1, 0);

                        stateTimer = 0;

                        // Setup takes a single frame; the fade begins on the next one.
                        stateChangeUniform++;

                    }
                    break;

                case 2:	// えらんでいます画面表示
                    stateTimer += Time.deltaTime;

                    // Alpha equals elapsed seconds, so the overlay is fully white after one
                    // second; for example, 0.5 s gives alpha 0.5.
                    fadeImg.color = new Color(1, 1, 1, stateTimer);

                    if (stateTimer >= 1f)
                    {
                        // The state moves to 3 before the request is sent. Whether the reply comes
                        // at once or later, success therefore lands on 4 and an error on 5.
                        stateChangeUniform++;

                        // Sends the own club's id and the shown club's id; Update idles in state 3
                        // until one of the callbacks below advances the state.
                        Common.AjaxTutorialController.RegisterCardConfirm.Action(2016 // 年度
                            , mClubData.clubId 
                            , mPlayersList[mShowPlayerIdx].clubId
                            , (Soccer.Common.AjaxTutorialController.RegisterCardConfirm.Model.Param param) =>
                            {
                                mPersonsForTeam = param.persons;
                                mCardsForTeam = param.cards;
                                stateChangeUniform++;

                            } // 成功
                            , (Soccer.Common.Error model) =>
                            {
                                // An error jumps from 3 straight to 5, skipping state 4. The wait
                                // then counts down from the value left by the fade, about one
                                // second, instead of from 0.3.
                                stateChangeUniform += 2;
                            } // エラー
                            );
                    }

                    break;

                case 3:		// プレイヤー選択Controller.Actionが終了するまで待つ

                    break;

                case 4:	// seが終わるまでのウェイト
                    stateTimer = 0.3f;
                    stateChangeUniform++;

                    break;

                case 5:	// seが終わるまでのウェイトを減らす
                    stateTimer -= Time.deltaTime;
                    if (stateTimer <= 0)
                    {
                        stateTimer = 0.5f;	// フェードアウトかかる時間
                        stateChangeUniform++;

                        // Uses the index as it stands now; the controls that change it were hidden
                        // in state 1.
                        onSubmit(mPlayersList[mShowPlayerIdx].clubId, mPlayersList[mShowPlayerIdx].clubName);
                    }

                    break;

                case 6:	// フェードアウト

                    stateTimer -= Time.deltaTime;

                    // Doubling maps the 0.5 s countdown onto alpha 1 down to 0; for example, 0.25
                    // s left gives alpha 0.5.
                    fadeImg.color = new Color(1, 1, 1, stateTimer * 2);

                    if (stateTimer <= 0)
                    {
                        GameObject.Destroy(fadeImg.gameObject);
                        fadeImg = null;
                        stateChangeUniform++;
                    }

                    break;

                case 7: // 終了-これにならない

                    break;
            }
        }

		protected override void Awake()
		{
			base.Awake();

			// mShowPlayerIdx stays 0 unless Init finds the own club in the filtered list.
			mShowPlayerIdx = 0;
            stateChangeUniform = 0;

			// 矢印ボタンのエフェクト長さは元地点から20
			RectTransform leftButtonRT = mButtonLeft;
			// Each arrow is shifted 20 units inward, then tweened back to its original spot over
			// one second on an endless loop, so it keeps sliding outward. The target is read after
			// the shift, so for the left arrow x + 20 - 20 returns to the start.
			leftButtonRT.anchoredPosition = new Vector2(leftButtonRT.anchoredPosition.x + 20, leftButtonRT.anchoredPosition.y);
			leftButtonRT.DOAnchorPos(new Vector2(leftButtonRT.anchoredPosition.x - 20, leftButtonRT.anchoredPosition.y), 1).SetLoops(-1);

			RectTransform rightButtonRT = mButtonRight;
			rightButtonRT.anchoredPosition = new Vector2(rightButtonRT.anchoredPosition.x - 20, rightButtonRT.anchoredPosition.y);
			rightButtonRT.DOAnchorPos(new Vector2(rightButtonRT.anchoredPosition.x + 20, rightButtonRT.anchoredPosition.y), 1).SetLoops(-1);

            // A half-transparent black copy of mBgDummy, scaled 1000 times and placed at y = 1000.
            mBgObj3D = new GameObject();
            SpriteRenderer sr = mBgObj3D.AddComponent<SpriteRenderer>();
            sr.sprite = mBgDummy;
            sr.color = new Color(0, 0, 0, 0.5f);
            mBgObj3D.transform.position = new Vector3(0, 1000, 1);
            mBgObj3D.transform.localScale = new Vector3(1000, 1000, 1);
		}

		public override void Open()
		{
			// The swipe direction is inverted: a left swipe calls OnChangePlayer(false) and shows
			// the next club.
			mSwipeCtrl.onSwipe = (bool is_left) =>
			{
				this.OnChangePlayer(!is_left);
			};

			// Unity runs a coroutine up to its first yield inside StartCoroutine, so
			// onFinishStartUp fires during Open, before the scale tween below is set up.
			StartCoroutine(this.OpeningEffect());

			// 選手エリアを拡大させる
			this.mButtonPlayersRT.localScale = Vector3.one * 1.1f;
			// Scales from 1.1 to 1.3 and back over one second each way, forever.
			this.mButtonPlayersRT.DOScale(1.3f, 1.0f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
		}

		private IEnumerator OpeningEffect()
		{
			Common.Util.Action.Call(onFinishStartUp);

			yield break;
		}

		public override void Close()
		{
            if (mBgObj3D != null)
            {
                Destroy(mBgObj3D);
            }
            mBgObj3D = null;

			Destroy(gameObject);
		}

		public void Init(ClubData data, List<ClubData> players_list)
		{
			// Shows the own club's name first; SetPlayerInfo replaces it with the name of the club
			// chosen below.
			mClubName.text = data.clubName;
			mClubData = data;

			// プレイヤーは3名いないとスワイプ対象にならない
			mPlayersList = new List<ClubData>();
			// Clubs whose playerList is null or not exactly three long are dropped, because
			// SetPlayerInfo reads playerList by info-panel index. At least one club must pass,
			// since SetPlayerInfo reads mPlayersList[mShowPlayerIdx] straight away.
			for (int i = 0; i < players_list.Count; ++i)
			{
				if (players_list[i].playerList != null && players_list[i].playerList.Count == 3)
				{
					mPlayersList.Add(players_list[i]);
				}
			}

			// 自クラブを起点とする
			for (int i = 0; i < mPlayersList.Count; ++i)
			{
				// If the own club was filtered out, the index keeps its current value, 0 after
				// Awake.
				if (mPlayersList[i].clubId == mClubData.clubId)
				{
					mShowPlayerIdx = i;
					break;
				}
			}

			SetPlayerInfo();
		}

		public void SetPlayerInfo()
		{
            // Captured so that each load callback can tell whether the user has moved on. For
            // example, a load requested for index 2 that completes after a swipe to 3 is
            // discarded.
            int calledPlayerIdx = mShowPlayerIdx;

            string path = Common.AssetBundleManager.TeamIcon.TeamSelectPlayerPath(mPlayersList[mShowPlayerIdx].clubId);
            // Hidden until the new texture arrives, so the previous club's image is not left
            // showing in the meantime.
            mPlayersSprite.enabled = false;
            Singleton<Common.AssetBundleManager>.I.LoadAsset(path, System.IO.Path.GetFileName(path), (UnityEngine.Object asset) =>
            {
                // Unity's overloaded null check is true once the dialog has been destroyed, which
                // stops a late callback from touching dead components.
                if (this == null || gameObject == null)
                {
                    return;
                }
                if (calledPlayerIdx != mShowPlayerIdx)
                {
                    return;
                }

            	mPlayersSprite.enabled = true;
                mPlayersSprite.sprite = asset.CreateSpriteFromTexture2d();
            	}, "prefab");

            // All three emblems stay hidden until the emblem load below succeeds for the
            // still-current index.
            mPlayersClubIcons[0].enabled = false;
            mPlayersClubIcons[1].enabled = false;
            mPlayersClubIcons[2].enabled = false;

            path = Common.AssetBundleManager.TeamIcon.TeamEmblemPath(mPlayersList[mShowPlayerIdx].clubId);
            Singleton<Common.AssetBundleManager>.I.LoadAsset(path, System.IO.Path.GetFileName(path), (UnityEngine.Object asset) =>
            {
                if (this == null || gameObject == null)
                {
                    return;
                }
                if (mPlayersClubIcons == null)
                {
                    return;
                }
                if (mPlayersClubIcons[0] == null) { return; }
                if (mPlayersClubIcons[1] == null) { return; }
                if (mPlayersClubIcons[2] == null) { return; }

                if (calledPlayerIdx != mShowPlayerIdx)
                {
                    return;
                }

                mPlayersClubIcons[0].enabled = true;
                mPlayersClubIcons[1].enabled = true;
                mPlayersClubIcons[2].enabled = true;

                mPlayersClubIcons[0].sprite = null;
                mPlayersClubIcons[1].sprite = null;
                mPlayersClubIcons[2].sprite = null;

                // エンブレム
                mPlayersClubIcons[0].sprite = asset.CreateSpriteFromTexture2d();
                // One sprite made from the emblem texture is shared by all three icons.
                mPlayersClubIcons[1].sprite = mPlayersClubIcons[0].sprite;
                mPlayersClubIcons[2].sprite = mPlayersClubIcons[0].sprite;
            }, "prefab");

			mClubName.text = mPlayersList[mShowPlayerIdx].clubName;

			// カードの詳細情報セット(これは内部でさらにカードセットする)
			for (int i = 0; i < mPlayerInfoList.Count; i++)
			{
				// Panel i shows playerList[i], so mPlayerInfoList must have no more than three
				// entries to match the filter in Init.
				mPlayerInfoList[i].SetInfo(
					mPlayersList[mShowPlayerIdx].playerList[i].fullName,
					mPlayersList[mShowPlayerIdx].playerList[i].rarity,
					mPlayersList[mShowPlayerIdx].playerList[i].positionType);
			}

			// Runs on every redraw, letting Unity unload textures and sprites of earlier clubs
			// that nothing references any more.
			GC.Collect();
			Resources.UnloadUnusedAssets();
		}

		public void OnButtonBack()
		{
			// Only forwards the tap; closing is left to whoever handles onBack.
			Common.Util.Action.Call(onBack);
		}

        public void OnButtonSubmit()
        {
            // Taps after the first are ignored because the state has left 0, so the sequence runs
            // only once.
            if (stateChangeUniform == 0)
            {
                stateChangeUniform = 1;
            }
        }

		public void OnChangePlayer(bool is_left)
		{
			// 左右スワイプ
			if (is_left)
			{
				// Wraps around: with five clubs, going left from 0 gives 4 and going right from 4
				// gives 0.
				mShowPlayerIdx--;
				if (mShowPlayerIdx < 0)
				{
					mShowPlayerIdx = mPlayersList.Count - 1;
				}
			}
			else
			{
				mShowPlayerIdx++;
				if (mShowPlayerIdx > mPlayersList.Count - 1)
				{
					mShowPlayerIdx = 0;
				}
			}

            Singleton<SoundUtil>.I.CallSysSE_ChangeDeck();
			SetPlayerInfo();
		}

		/// <summary>
		/// クラブのプレイヤー表示変更
		/// </summary>
		public void OnButtonChangeClubPlayers()
		{
            Singleton<SoundUtil>.I.CallSysSE_Tap();


			// Declared before it is assigned so that the lambdas below capture the variable
			// holding the created picker.
			UI_SelectPlayersListJ1J2Dialog dialog = null;
			dialog = Singleton<UIManager>.I.CreateDialog<UI_SelectPlayersListJ1J2Dialog>(ResourceInfo.UI.RegistrationDialog.CreateSelectPlayersListJ1J2Dialog(), true);
			dialog.onClose = () => { if (dialog != null) dialog.Close(); };
			dialog.onSelectClubPlayers = (int selected_club_id) =>
			{
                Singleton<SoundUtil>.I.CallSysSE_Tap();

				// 行先のクラブまで移動する
				for (int i = 0; i < mPlayersList.Count; ++i)
				{
					// If the picked id is not in the filtered list, the current club stays shown.
					if (mPlayersList[i].clubId == selected_club_id)
					{
						mShowPlayerIdx = i;
						break;
					}
				}

				// 表示を変更する
				SetPlayerInfo();

				// 終了
				if (dialog != null) dialog.Close();
			};
			// The picker gets the current club id and the same filtered list this dialog browses.
			dialog.Init(mPlayersList[mShowPlayerIdx].clubId, mPlayersList);
			dialog.Open();
		}

	}
}
