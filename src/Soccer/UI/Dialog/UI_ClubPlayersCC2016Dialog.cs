/*
 * Runs a dialog for picking one club's set of three players. Init keeps only the clubs with
 * exactly three players and preselects the user's own club. SetPlayerInfo then fills the name,
 * portrait, emblems and player rows for the entry at mShowPlayerIdx. Swipes, OnChangePlayer and
 * the list dialog from OnButtonChangeClubPlayers move that index and refresh the display.
 * Submitting starts a state machine, stepped each frame by Update, that hides the controls, fades
 * in a full-screen image, sends the confirmation request, calls onSubmit and fades out. Awake also
 * creates a separate dimmed sprite object, which only Close destroys.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Soccer.Common;
using Soccer.UIScene;

namespace Soccer.UI.Dialog
{
    public class UI_ClubPlayersCC2016Dialog : UI_DialogAbstract
    {
        /// <summary>
        /// The user's own club from Init; its clubId selects the starting entry and is sent as the
        /// first club argument of the confirmation request.
        /// </summary>
        ClubData mClubData;

        /// <summary>
        /// Filtered copy built by Init; every entry has exactly three players, and mShowPlayerIdx
        /// indexes it, so it needs at least one entry before SetPlayerInfo runs.
        /// </summary>
        List<ClubData> mPlayersList;

        [SerializeField]
        Text mClubName;

        [SerializeField]
        Image mPlayersSprite;

        [SerializeField]
        UI_SwipeController mSwipeCtrl;

        /// <summary>
        /// Row i shows playerList[i] of the shown entry, so this list must not hold more than three
        /// rows.
        /// </summary>
        [SerializeField]
        List<UI_RegistPlayerInfo> mPlayerInfoList;

        [SerializeField]
        RectTransform mButtonLeft;

        [SerializeField]
        RectTransform mButtonRight;

        [SerializeField]
        Text mSubmitText;

        /// <summary>
        /// SetPlayerInfo uses indices 0 to 2 and gives all three the same emblem sprite.
        /// </summary>
        [SerializeField]
        List<Image> mPlayersClubIcons;

        [SerializeField]
        RectTransform mButtonPlayersRT;

        public System.Action onBack;
        /// <summary>
        /// Called from state 5 of Update with the clubId and clubName of the entry shown at that
        /// moment.
        /// </summary>
        public System.Action<int, string> onSubmit;
        public System.Action onFinishStartUp;

        public Dictionary<int, PersonCustomModel.Param> mPersons;
        /// <summary>
        /// Filled only by a successful confirmation response, together with mCardsForTeam.
        /// </summary>
        public Dictionary<int, PersonCustomModel.Param> mPersonsForTeam;
        public List<CardModel.Param> mCardsForTeam;

        int mShowPlayerIdx;
        /// <summary>
        /// Submit state: 0 is idle, 1 to 6 are the steps in Update, and 7 is the end state, which
        /// is never left.
        /// </summary>
        int stateChangeUniform;
        /// <summary>
        /// Counts up from 0 as the fade-in alpha in state 2, and counts down from 0.3 in state 5
        /// and from 0.5 in state 6.
        /// </summary>
        float stateTimer;
        Image fadeImg;

        GameObject mBgObj3D;
        [SerializeField]
        Sprite mBgDummy;

        /// <summary>
        /// Advances the submit sequence by at most one state per frame. State 3 waits for the
        /// request callbacks. Success moves 3 to 4, and an error jumps from 3 straight to 5.
        /// </summary>
        void Update()
        {
            switch(stateChangeUniform)
            {
                case 0: break;

                    // ボタン非表示
                case 1:
                    {
                        GameObject go;
                        // The absolute paths assume the dialog was instantiated under /UIView with
                        // Unity's default "(Clone)" name; if Find returns null, the SetActive call
                        // throws.
                        go = GameObject.Find("/UIView/UI_ClubPlayersCC2016Dialog(Clone)/Contents/ButtonBack");
                        go.SetActive(false);
                        go = GameObject.Find("/UIView/UI_ClubPlayersCC2016Dialog(Clone)/Contents/ButtonSubmit");
                        go.SetActive(false);
                        go = GameObject.Find("/UIView/UI_ClubPlayersCC2016Dialog(Clone)/Contents/ButtonLeft");
                        go.SetActive(false);
                        go = GameObject.Find("/UIView/UI_ClubPlayersCC2016Dialog(Clone)/Contents/ButtonRight");
                        go.SetActive(false);
                        go = GameObject.Find("/UIView/UI_ClubPlayersCC2016Dialog(Clone)/Contents/ButtonLeftField");
                        go.SetActive(false);
                        go = GameObject.Find("/UIView/UI_ClubPlayersCC2016Dialog(Clone)/Contents/ButtonRightField");
                        go.SetActive(false);
                        go = GameObject.Find("/UIView/UI_ClubPlayersCC2016Dialog(Clone)/Contents/ClubNamePlate");
                        go.SetActive(false);

                        //　黒画像展開
                        GameObject parent = GameObject.Find("/UIView/UI_ClubPlayersCC2016Dialog(Clone)/");
                        // Adding an Image gives the new object a RectTransform, which the next
                        // lines position and size.
                        GameObject fade = new GameObject();
                        fadeImg = fade.AddComponent<Image>();
                        fade.transform.SetParent(parent.transform);
                        fade.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                        // The zero anchored position and the 1136-square size place the image over
                        // the whole dialog.
                        fade.GetComponent<RectTransform>().sizeDelta = new Vector2(1136.0f, 1136.0f);
                        // Starts white and fully transparent, so state 2 fades it in.
                        fadeImg.color =  new Color(1,1,1, 0);

                        stateTimer = 0;
                        stateChangeUniform++;
                    }
                    break;

                // 黒ー
                case 2:
                {
                    stateTimer += Time.deltaTime;
                    // Alpha equals elapsed seconds, so the overlay is opaque after about one
                    // second; at 0.4 s it is 40% visible.
                    fadeImg.color = new Color(1,1,1,stateTimer);
                    if(stateTimer >= 1.0f)
                    {
                        stateChangeUniform ++;

                        // 3人カードIDAPI送信
                        AjaxTutorialController.RegisterCardConfirm.Action(
                                2016,
                                mClubData.clubId,
                                mPlayersList[mShowPlayerIdx].clubId,
                                (AjaxTutorialController.RegisterCardConfirm.Model.Param model) =>
                                {
                                    // Runs asynchronously, and only while the state is 3; moving
                                    // to 4 here ends the wait.
                                    mPersonsForTeam = model.persons;
                                    mCardsForTeam   = model.cards;

                                    stateChangeUniform ++;
                                },
                                (Error error) =>
                                {
                                    // Skips state 4, so state 5 counts down from the value of at
                                    // least 1.0 left by state 2, not from 0.3. onSubmit still
                                    // runs, just later.
                                    stateChangeUniform += 2;
                                },
                                null
                                );
                    }
                }
                break;

                // API通信終わるまで待ち
                case 3: break;

                // タイムラグ（ローディング）
                case 4:
                    {
                        // Sets a 0.3-second pause before onSubmit.
                        stateTimer = 0.3f;
                        stateChangeUniform++;
                    }
                    break;

                // タイムラグ（ローディング）
                case 5:
                    {
                        stateTimer -= Time.deltaTime;
                        if(stateTimer <= 0.0f)
                        {
                            // Reset before the call so that state 6 starts with a 0.5-second
                            // fade-out.
                            stateTimer = 0.5f;
                            stateChangeUniform++;

                            onSubmit(mPlayersList[mShowPlayerIdx].clubId, mPlayersList[mShowPlayerIdx].clubName);
                        }
                    }
                    break;

                // 0.5秒でフェードアウト
                case 6:
                    {
                        stateTimer -= Time.deltaTime;
                        // Doubling maps the 0.5 s timer onto alpha 1 to 0; with 0.25 s left, alpha
                        // is 0.5.
                        fadeImg.color = new Color(1, 1, 1, stateTimer * 2.0f);
                        if (stateTimer <= 0.0f)
                        {
                            // Only the overlay is removed; the buttons hidden in state 1 stay
                            // hidden.
                            Destroy(fadeImg.gameObject);
                            fadeImg = null;
                            stateChangeUniform++;
                        }
                    }
                    break;

                // おわり
                case 7: break;
            }
        }

        /// <summary>
        /// Resets the index and the submit state, starts the arrow animations and creates the dim
        /// background object.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            mShowPlayerIdx = 0;
            stateChangeUniform = 0;

            // LeftButton
            RectTransform trans = mButtonLeft;
            // Shifts the left arrow 20 units right, then tweens it back to its original x over 1
            // s, restarting endlessly. For example, x=100 jumps to 120 and slides to 100. The
            // right arrow mirrors this.
            trans.anchoredPosition = new Vector2(trans.anchoredPosition.x + 20.0f, trans.anchoredPosition.y);
            trans.DOAnchorPos(new Vector3(trans.anchoredPosition.x - 20.0f, trans.anchoredPosition.y), 1.0f).SetLoops(-1);

            // RightButton
            trans = mButtonRight;
            trans.anchoredPosition = new Vector2(trans.anchoredPosition.x - 20.0f, trans.anchoredPosition.y);
            trans.DOAnchorPos(new Vector3(trans.anchoredPosition.x + 20.0f, trans.anchoredPosition.y), 1.0f).SetLoops(-1);


            // A world-space sprite, tinted black at half alpha, placed at y=1000 and scaled 1000;
            // it is separate from the dialog's hierarchy, so Close must destroy it.
            mBgObj3D = new GameObject();

            SpriteRenderer sr = mBgObj3D.AddComponent<SpriteRenderer>();
            sr.sprite = mBgDummy;
            sr.color = new Color(0.0f,0.0f,0.0f,0.5f);

            mBgObj3D.transform.position = new Vector3(0.0f, 1000.0f, 1.0f);
            mBgObj3D.transform.localScale = new Vector3(1000.0f, 1000.0f, 1.0f);
        }

        public override void Open()
        {
            // スワップのコールバックを追加
            mSwipeCtrl.onSwipe = (bool is_left) => 
            {
                OnChangePlayer(!is_left);
            };

            StartCoroutine(OpeningEffect());

            // ふわっとさせる
            mButtonPlayersRT.localScale = Vector3.one * 1.1f;
            // Pulses between scale 1.1 and 1.3 with a yoyo loop that never ends.
            mButtonPlayersRT.DOScale( 1.3f, 1.0f).SetLoops(-1, DG.Tweening.LoopType.Yoyo).SetEase(Ease.InOutSine);
        }

        /// <summary>
        /// Ends at its first step, so StartCoroutine runs it to completion inside Open and calls
        /// onFinishStartUp there.
        /// </summary>
        IEnumerator OpeningEffect()
        {
            Util.Action.Call(onFinishStartUp);
            yield break;
        }

        public override void Close()
        {
            if (mBgObj3D != null)
            {
                Destroy(mBgObj3D);        
            }

            mBgObj3D=null;

            // まずこのダイアログを破棄する
            Destroy(gameObject);
        }

        /// <summary>
        /// The own-club search picks the preselected entry. For example, clubs A (3 players), B
        /// (2), C (3) with own club C give [A, C] and index 1. If the own club is absent, the index
        /// stays at Awake's 0.
        /// </summary>
        public void Init(ClubData data, List<ClubData> players_list)
        {
            mClubName.text = data.clubName;
            mClubData = data;

            // 必要なものだけにする
            mPlayersList = new List<ClubData>();
            for (int idx = 0; idx < players_list.Count; idx++)
            {
                if (players_list[idx].playerList != null && players_list[idx].playerList.Count == 3)
                {
                    mPlayersList.Add(players_list[idx]);
                }
            }

            // 自分のチーム名と同じのを選んでいることにする
            for (int idx = 0; idx < mPlayersList.Count; idx++)
            {
                if (mPlayersList[idx].clubId == mClubData.clubId)
                {
                    mShowPlayerIdx = idx;
                    break;
                }
            }

            SetPlayerInfo();
        }

        /// <summary>
        /// Starts two asynchronous asset loads and fills the text and rows immediately. The
        /// portrait and emblems stay hidden until their loads finish.
        /// </summary>
        public void SetPlayerInfo()
        {
            // Captured so that the emblem callback can drop a result that arrives after the index
            // has moved to another club.
            int calledPlayerIdx = mShowPlayerIdx;

            // プレイヤー
            string path = AssetBundleManager.TeamIcon.TeamSelectPlayerPath(mPlayersList[mShowPlayerIdx].clubId);
            mPlayersSprite.enabled = false;
            Singleton<AssetBundleManager>.I.LoadAsset(
                path,
                System.IO.Path.GetFileName(path),
                (asset) =>
            {
                // Unity's overloaded equality makes this true once the dialog has been destroyed,
                // so late callbacks do not touch dead components.
                if (this == null || gameObject == null)
                {
                    return;
                }
                mPlayersSprite.enabled = true;
                mPlayersSprite.sprite = asset.CreateSpriteFromTexture2d();
            },
                "prefab");

            // エンブレム
            mPlayersClubIcons[0].enabled = false;
            mPlayersClubIcons[1].enabled = false;
            mPlayersClubIcons[2].enabled = false;
            path = AssetBundleManager.TeamIcon.TeamEmblemPath(mPlayersList[mShowPlayerIdx].clubId);
            Singleton<AssetBundleManager>.I.LoadAsset(
                path,
                System.IO.Path.GetFileName(path),
                (asset) =>
            {
                if (this == null || gameObject == null)
                {
                    return;
                }
                if(mPlayersClubIcons==null)
                {
                    return;
                }

                if(mPlayersClubIcons[0]==null)
                {
                    return;
                }

                if(mPlayersClubIcons[1]==null)
                {
                    return;
                }

                if(mPlayersClubIcons[2]==null)
                {
                    return;
                }

                if(calledPlayerIdx!=mShowPlayerIdx)
                {
                    return;
                }
                mPlayersClubIcons[0].enabled = true;
                mPlayersClubIcons[1].enabled = true;
                mPlayersClubIcons[2].enabled = true;
                mPlayersClubIcons[0].sprite = null;
                mPlayersClubIcons[1].sprite = null;
                mPlayersClubIcons[2].sprite = null;
                mPlayersClubIcons[0].sprite = asset.CreateSpriteFromTexture2d();
                mPlayersClubIcons[1].sprite = mPlayersClubIcons[0].sprite;
                mPlayersClubIcons[2].sprite = mPlayersClubIcons[0].sprite;
            },
                "prefab");

            // チーム名
            mClubName.text = mPlayersList[mShowPlayerIdx].clubName;

            // プレイヤー情報
            for (int i = 0; i < mPlayerInfoList.Count; i++)
            {
                // Uses the same index i for the row and the player, so it depends on the
                // three-player filter in Init.
                mPlayerInfoList[i].SetInfo(
                        mPlayersList[mShowPlayerIdx].playerList[i].fullName,
                        mPlayersList[mShowPlayerIdx].playerList[i].rarity,
                        mPlayersList[mShowPlayerIdx].playerList[i].positionType);
            }

            // Forces a collection and unloads unreferenced assets on every refresh, which includes
            // each swipe.
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
        }

        public void OnButtonBack()
        {
            Util.Action.Call(onBack);
        }

        /// <summary>
        /// Starts the sequence only from the idle state, and no shown path sets the state back to
        /// 0, so a dialog submits at most once.
        /// </summary>
        public void OnButtonSubmit()
        {
            // 0以外は連打してもうけつけない
            if (stateChangeUniform == 0)
            {
                stateChangeUniform = 1;
            }
            else
            {
            }
        }
        
        /// <summary>
        /// Wraps at both ends: with 4 entries, moving left from 0 gives 3, and moving right from 3
        /// gives 0.
        /// </summary>
        public void OnChangePlayer(bool is_left)
        {
            if (is_left)
            {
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

        public void OnButtonChangeClubPlayers()
        {
            Singleton<SoundUtil>.I.CallSysSE_Tap();

            // Opens a list dialog preset to the shown club; its selection callback moves this
            // dialog's index.
            var dialog = Singleton<UIManager>.I.CreateDialog<UI_SelectPlayersListJ1J2Dialog>(ResourceInfo.UI.RegistrationDialog.CreateSelectPlayersListJ1J2Dialog(), true);

            dialog.onClose = () => {
                if (dialog != null) dialog.Close();
            };
            dialog.onSelectClubPlayers = (selected_club_id) => 
            {
                Singleton<SoundUtil>.I.CallSysSE_Tap();

                // If no entry has the selected clubId, the index is left unchanged, and the
                // current club is redrawn.
                for (int idx = 0; idx < mPlayersList.Count; idx++)
                {
                    if (mPlayersList[idx].clubId == selected_club_id)
                    {
                        mShowPlayerIdx = idx;
                        break;
                    }
                }
                SetPlayerInfo();

                if (dialog != null) dialog.Close();
            };
            dialog.Init(mPlayersList[mShowPlayerIdx].clubId, mPlayersList);
            dialog.Open();
        }
    }
}
