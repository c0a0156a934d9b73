/*
 * Drives a five-tab footer whose toggles, overlay objects, images, selection frames and icons are
 * parallel collections indexed by FooterScene order. Turning a toggle on runs its On*Button
 * handler: SetTween moves the looping highlight to that tab, the tab's add-color overlay is shown,
 * and SceneManager is asked to change scene unless isRunToggleEvent is false. Turning a toggle off
 * only hides its overlay. SetToggleStatusFromSceneManager syncs the toggles to the current scene
 * with scene requests suppressed, and ChangeScene sets forceFlg around the toggle assignment so
 * the handlers pass it on. Town and League first check unlock state through a UserModelCache
 * callback and, when locked, show a dialog and roll the toggles back.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using Soccer.Common;
using Soccer.UI.Common;
using Soccer.UI.Dialog;


namespace Soccer.UIScene
{
    public class UI_Footer : MonoBehaviour
    {

        /// <summary>
        /// These values are used as indexes into FooterToggles, AddColorToggles, FooterImages,
        /// FooterSelected and mIcon, so the inspector order of every array must be Team 0, Quest 1,
        /// Town 2, League 3, Gacha 4.
        /// </summary>
        public enum FooterScene
        {
            Team,
            Quest,
            Town,
            League,
            Gacha
        }

        /// <summary>
        /// Template material; Awake copies it once and assigns that single copy to every add-color
        /// image.
        /// </summary>
        [SerializeField]
        Material mAddMaterial;

        [SerializeField]
        private Toggle[] FooterToggles;
        [SerializeField]
        private GameObject[] AddColorToggles;
        [SerializeField]
        private Image[] FooterImages;
        [SerializeField]
        private Image[] FooterSelected;
        [SerializeField]
        private Color nonSelectedColor;

        /// <summary>
        /// When false, the toggle handlers still update the highlight and overlay but skip
        /// SceneManager.ChangeScene; only SetToggleStatusFromSceneManager clears it, and it sets it
        /// back to true before returning.
        /// </summary>
        bool isRunToggleEvent = true;

        Tweener mGrandprixOpenTween;
        /// <summary>
        /// SetTween kills these four tweens before creating new ones, so only the selected tab
        /// keeps animating.
        /// </summary>
        Tweener m_TweenImage = null;
        Tweener m_TweenAddImage = null;
        Tweener m_TweenAddColor;
        Tweener m_TweenSelected;

        /// <summary>
        /// Holds ChangeScene's force argument only while it assigns isOn; Team and Gacha read it
        /// directly, Town and League copy it, and Quest ignores it.
        /// </summary>
        bool forceFlg = false;

        /// <summary>
        /// 強制的にシーン遷移をする(UI_Footerの判断を無視してシーン遷移)
        /// </summary>
        /// <param name="scene"></param>
        public void ChangeScene(FooterScene scene, bool force = false)
        {
            // Toggle.onValueChanged runs during the isOn assignment, so the handlers read forceFlg
            // while it still holds this call's value.
            forceFlg = force;
            // With force, the toggle is first turned off, which runs the handler's off branch and
            // lets the following isOn = true count as a change even when this tab was already on.
            if (forceFlg == true)
            {
                FooterToggles[(int)scene].isOn = false;
            }
            FooterToggles[(int)scene].isOn = true;
            // Cleared right after the assignment so later user taps are not forced; Town and
            // League already hold their copy by this point.
            forceFlg = false;
        }

        [SerializeField]
        List<GameObject> mIcon;

        /// <summary>
        /// Disables clicking and the button tween on one icon; a null entry is skipped, as is any
        /// missing component.
        /// </summary>
        void OffIcon(GameObject icon)
        {
            if (icon == null)
                return;

            var toggle = icon.GetComponent<Toggle>();
            if (toggle != null)
                toggle.interactable = false;

            var control = icon.GetComponent<UI_ButtonTweenController>();
            if (control != null)
                control.enabled = false;
        }

        /// <summary>
        /// Mirror of OffIcon, but it looks up Selectable, which also finds a Toggle, so any
        /// selectable icon can be re-enabled.
        /// </summary>
        void OnIcon(GameObject icon)
        {
            if (icon == null)
                return;

            var toggle = icon.GetComponent<Selectable>();
            if (toggle != null)
                toggle.interactable = true;

            var control = icon.GetComponent<UI_ButtonTweenController>();
            if (control != null)
                control.enabled = true;
        }

        /// <summary>
        /// Disables every icon and also cancels a pending scene change in SceneManager.
        /// </summary>
        public void AllOff()
        {
            for (int i = 0; i < mIcon.Count; i++)
            {
                OffIcon(mIcon[i]);
            }

            Singleton<SceneManager>.I.CancelChangeScene();
        }
        public void AllOn()
        {
            for (int i = 0; i < mIcon.Count; i++)
            {
                OnIcon(mIcon[i]);
            }
        }

        /// <summary>
        /// mIcon is indexed by FooterScene, so it needs at least three entries here and four for
        /// OffLeague.
        /// </summary>
        public void OffTown()
        {
            OffIcon(mIcon[(int)FooterScene.Town]);
        }
        public void OffLeague()
        {
            OffIcon(mIcon[(int)FooterScene.League]);
        }
        /// <summary>
        /// Disables every icon, then re-enables only the Team icon; unlike AllOff it leaves any
        /// pending scene change alone.
        /// </summary>
        public void OnlyStamen()
        {
            for (int i = 0; i < mIcon.Count; i++)
            {
                OffIcon(mIcon[i]);
            }
            OnIcon(mIcon[(int)FooterScene.Team]);
        }

        /// <summary>
        /// Same as OnlyStamen but leaves only the Gacha icon usable.
        /// </summary>
        public void OnlyGacha()
        {
            for (int i = 0; i < mIcon.Count; i++)
            {
                OffIcon(mIcon[i]);
            }
            OnIcon(mIcon[(int)FooterScene.Gacha]);
        }

        /// <summary>
        /// 強制的に for FooterToggle
        /// </summary>
        /// <param name="id"></param>
        public void OffAddColor(int id)
        {
            AddColorToggles[id].SetActive(false);
        }



        /// <summary>
        /// 強制的に for FooterToggle
        /// </summary>
        /// <param name="id"></param>
        public void OnAddColor(int id)
        {
            AddColorToggles[id].SetActive(true);
        }

        /// <summary>
        /// Copying the material means the shared asset is never changed; all overlays then use that
        /// one copy.
        /// </summary>
        void Awake()
        {
            var mat = new Material(mAddMaterial);
            for (int i = 0; i < AddColorToggles.Length; i++)
            {
                AddColorToggles[i].GetComponent<Image>().material = mat;
            }

            //各シーンから独立したUICamera(描画用)設定
            var canvas = GetComponent<Canvas>();

            // Only a footer with a Canvas is handed to UI_CameraManager; the false argument is
            // passed through unchanged.
            if (canvas != null)
            {
                Singleton<UI_CameraManager>.I.ChangeRenderModeCamera(GetComponent<Canvas>(), false);
            }
        }

        /// <summary>
        /// Highlights Quest and shows its overlay directly, without a toggle event, so no scene
        /// change is requested at startup.
        /// </summary>
        void Start()
        {
            SetTween(FooterScene.Quest);
            AddColorToggles[1].SetActive(true);
        }

        // シーンマネージャーからシーンを取得し、それに基づいてトグルの状態を設定する
        public void SetToggleStatusFromSceneManager(SceneManager.Scene scene)
        {
            // The isOn assignments below run the handlers synchronously, and with this false they
            // update visuals without asking SceneManager to change scene again.
            isRunToggleEvent = false;              
            // A scene with no matching case leaves every toggle as it was.
            switch (scene)
            {
                case SceneManager.Scene.Team:
                    FooterToggles[0].isOn = true;
                    break;
                case SceneManager.Scene.Quest:
                    FooterToggles[1].isOn = true;
                    break;
                case SceneManager.Scene.Town:
                    FooterToggles[2].isOn = true;
                    break;
                case SceneManager.Scene.League:
                    FooterToggles[3].isOn = true;
                    break;
                case SceneManager.Scene.Gacha:
                    FooterToggles[4].isOn = true;
                    break;
            }       
            // The Town and League handlers copy the flag before their UserModelCache callbacks
            // run, so this reset does not reach those callbacks.
            isRunToggleEvent = true;
        }

        /// <summary>
        /// Picks the first toggle that is on, in index order; if none is on, the final else returns
        /// Gacha, so the initial Quest value is always replaced.
        /// </summary>
        public FooterScene GetSceneName()
        {
            FooterScene name = FooterScene.Quest;
            if (FooterToggles[0].isOn == true)
            {
                name = FooterScene.Team;
            }
            else if (FooterToggles[1].isOn == true)
            {
                name = FooterScene.Quest;
            }
            else if (FooterToggles[2].isOn == true)
            {
                name = FooterScene.Town;
            }
            else if (FooterToggles[3].isOn == true)
            {
                name = FooterScene.League;
            }
            else
            {
                name = FooterScene.Gacha;
            }
            return name;
        }

        /// <summary>
        /// Quest always requests a forced scene change (true) whatever forceFlg holds.
        /// </summary>
        public void OnQuestButton(bool isON)
        {
            if (isON == true)
            {
                SetTween(FooterScene.Quest);
                if(isRunToggleEvent == true)
                    Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.Quest, true, false);
                AddColorToggles[1].SetActive(true);
            }
            else
            {
                AddColorToggles[1].SetActive(false);
            }
        }

        /// <summary>
        /// When the Quest toggle is interactable, sets QuestTopAreaMap and resets the selected
        /// quest event and stage IDs to 0.
        /// </summary>
        public void OnClickQuestButton()
        {
            if (FooterToggles[1].interactable == true)
            {
                DataManager.I.SceneData.QuestTopAreaMap = true;
                DataManager.I.SceneData.SelectQuestEventId = 0;
                DataManager.I.SceneData.SelectQuestStageId = 0;
            }
        }

        /// <summary>
        /// The off branch hides the overlay at once, but the on branch acts only when the cache
        /// callback runs.
        /// </summary>
        public void OnTownButton(bool isON)
        {
            if (isON == true)
            {
                // The unlock check runs inside the cache callback, so it may finish after this
                // method returns; forceFlg and isRunToggleEvent are copied here, so the callback
                // uses their values from when the toggle changed.
                bool force = forceFlg;
                bool runToggleEvent = isRunToggleEvent;
                UserModelCache.I.Get(model =>
                {
                    if (!model.ext.IsFooterEnableTown)
                    {
                        // The lock case shows NOT_REACH_TO_TOWNLEVEL and then re-syncs the
                        // toggles, which turns the current scene's tab back on with scene requests
                        // suppressed.
                        Singleton<UIManager>.I.UIDialog.Show(Lang.NOT_REACH_TO_TOWNLEVEL);
                        SetToggleStatusFromSceneManager(Singleton<SceneManager>.I.CurrentScene);
                    }
                    else
                    {
                        SetTween(FooterScene.Town);
                        if (runToggleEvent == true)
                        {
                            //　手動用の処理　フレンズタウンに戻る処理を追加
                            if (Town.isFriendTown)
                            {
                                Town.isFriendTown = false;
                                // Leaving a friend's town clears Town.isFriendTown and always
                                // forces the change, whatever force held.
                                Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.Town, true, false);
                            }
                            else
                            {
                                //  リクエストから戻ってきたばかりの可能性がある自チームの場合
                                Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.Town, force, false);
                            }
                        }
                        AddColorToggles[2].SetActive(true);
                    }
                });
            }
            else
            {
                AddColorToggles[2].SetActive(false);
            }
        }

        /// <summary>
        /// Team and Gacha change scene synchronously and need no unlock check, so they read
        /// forceFlg and isRunToggleEvent directly.
        /// </summary>
        public void OnTeamButton(bool isON)
        {
            if (isON == true)
            {


                SetTween(FooterScene.Team);

                if (isRunToggleEvent == true)
                    Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.Team, forceFlg, false);

                AddColorToggles[0].SetActive(true);
            }
            else
            {
                AddColorToggles[0].SetActive(false);
            }
        }

        /// <summary>
        /// Same flow as OnTownButton, keyed on IsFooterEnableLeague and
        /// NOT_REACH_TO_GRANDPRIXLEVEL, without the friend-town branch.
        /// </summary>
        public void OnLeagueButton(bool isON)
        {
            if (isON == true)
            {
                bool force = forceFlg;
                bool runToggleEvent = isRunToggleEvent;
                UserModelCache.I.Get(model =>
                {
                    if (!model.ext.IsFooterEnableLeague)
                    {
                        Singleton<UIManager>.I.UIDialog.Show(Lang.NOT_REACH_TO_GRANDPRIXLEVEL);
                        SetToggleStatusFromSceneManager(Singleton<SceneManager>.I.CurrentScene);
                    }
                    else
                    {
                        SetTween(FooterScene.League);
                        if (runToggleEvent == true)
                            Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.League, force, false);

                        AddColorToggles[3].SetActive(true);
                    }
                });
            }
            else
            {
                AddColorToggles[3].SetActive(false);
            }
        }

        /// <summary>
        /// Gacha passes forceFlg, so only a forced ChangeScene call makes its request forced.
        /// </summary>
        public void OnGachaButton(bool isON)
        {
            if (isON == true)
            {
                SetTween(FooterScene.Gacha);
                if (isRunToggleEvent == true)
                    Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.Gacha, forceFlg, false);
                AddColorToggles[4].SetActive(true);
            }
            else
            {
                AddColorToggles[4].SetActive(false);
            }
        }

        /// <summary>
        /// Moves the looping highlight to one tab; type must be a valid index in FooterImages,
        /// FooterSelected and AddColorToggles.
        /// </summary>
        private void SetTween(FooterScene type)
        {
            if (m_TweenImage != null)
            {
                m_TweenImage.Kill(true);
            }
            if (m_TweenAddImage != null)
            {
                m_TweenAddImage.Kill(true);
            }
            if (m_TweenSelected != null)
            {
                m_TweenSelected.Kill(true);
            }
            if (m_TweenAddColor != null)
            {
                m_TweenAddColor.Kill(true);
            }

            // Resets every footer image to scale 1 and nonSelectedColor before the chosen one is
            // raised.
            ImagesSizeInit();
            FooterImages[(int)type].color = Color.white;
            // The chosen image starts at 1.1 and its tween yoyos between 1.1 and 1.2, taking 1.5 s
            // each way.
            FooterImages[(int)type].transform.localScale = Vector3.one * 1.1f;
            AddColorToggles[(int)type].transform.localScale = Vector3.one * 1.1f;

            m_TweenImage = FooterImages[(int)type].transform.DOScale(1.2f, 1.5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
            // The selection frame tweens from its current scale to 1.3 and back, with no start
            // value set here.
            m_TweenSelected = FooterSelected[(int)type].transform.DOScale(1.3f, 1.5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
            m_TweenAddImage = AddColorToggles[(int)type].transform.DOScale(1.2f, 1.5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
            AddColorToggles[(int)type].GetComponent<Image>().color = Color.black;
            // The overlay yoyos between black and grey 96/255, about 0.376 per channel, over 1.5 s
            // each way.
            float _colorChangeTo = 96f / 255f;
            m_TweenAddColor = AddColorToggles[(int)type].GetComponent<Image>().DOColor(new Color(_colorChangeTo, _colorChangeTo, _colorChangeTo, 1f), 1.5f).SetLoops(-1, LoopType.Yoyo);
        }

        /// <summary>
        /// Only FooterImages are reset; FooterSelected frames and overlay scales keep the values
        /// their tweens last left.
        /// </summary>
        private void ImagesSizeInit()
        {
            foreach (Image f in FooterImages)
            {
                f.transform.localScale = Vector3.one;
                f.color = nonSelectedColor;
            }
        }

        /// <summary>
        /// Inspector context-menu helpers; each passes flags in SetToggleInteractive's order Team,
        /// Quest, Town, League, Gacha.
        /// </summary>
        [ContextMenu("SetOn")]
        public void SetToggleAllOn()
        {
            SetToggleInteractive(true, true, true, true, true);
        }

        [ContextMenu("SetOff")]
        public void SetToggleAllOff()
        {
            SetToggleInteractive(false, false, false, false, false);
        }

        [ContextMenu("Set1")]
        public void SetToggle1()
        {
            SetToggleInteractive(true, false, false, false, false);
        }

        [ContextMenu("Set2")]
        public void SetToggle2()
        {
            SetToggleInteractive(false, true, false, false, false);
        }

        [ContextMenu("Set3")]
        public void SetToggle3()
        {
            SetToggleInteractive(false, false, true, false, false);
        }

        [ContextMenu("Set4")]
        public void SetToggle4()
        {
            SetToggleInteractive(false, false, false, true, false);
        }

        [ContextMenu("Set5")]
        public void SetToggle5()
        {
            SetToggleInteractive(false, false, false, false, true);
        }

        /// <summary>
        /// フッターのインタラクティブを設定する
        /// </summary>
        /// <param name="clubOn"></param>
        /// <param name="tourOn"></param>
        /// <param name="townOn"></param>
        /// <param name="leagueOn"></param>
        /// <param name="gachaOn"></param>
        public void SetToggleInteractive(bool clubOn, bool tourOn, bool townOn, bool leagueOn, bool gachaOn)
        {
            // Each index is cast to FooterScene, so a toggle at index 5 or higher matches no case
            // and stays unchanged.
            for (var i = 0; i < FooterToggles.Length; i++)
            {
                switch ((FooterScene)i)
                {
                    case FooterScene.Team:
                        FooterToggles[i].interactable = clubOn;
                        // Unlike OffIcon and OnIcon, these cases act on FooterToggles rather than
                        // mIcon and use the UI_ButtonTweenController without a null check.
                        FooterToggles[i].GetComponent<UI_ButtonTweenController>().enabled = clubOn;
                        break;
                    case FooterScene.Quest:
                        FooterToggles[i].interactable = tourOn;
                        FooterToggles[i].GetComponent<UI_ButtonTweenController>().enabled = tourOn;
                        break;
                    case FooterScene.Town:
                        FooterToggles[i].interactable = townOn;
                        FooterToggles[i].GetComponent<UI_ButtonTweenController>().enabled = townOn;
                        break;
                    case FooterScene.League:
                        FooterToggles[i].interactable = leagueOn;
                        FooterToggles[i].GetComponent<UI_ButtonTweenController>().enabled = leagueOn;
                        break;
                    case FooterScene.Gacha:
                        FooterToggles[i].interactable = gachaOn;
                        FooterToggles[i].GetComponent<UI_ButtonTweenController>().enabled = gachaOn;
                        break;
                }
            }
        }

        [SerializeField]
        private Image m_GrandprixOpenImage;
        [SerializeField]
        private Image m_TourOpenImage;
        [SerializeField]
        private Image m_TownOpenImage;
        [SerializeField]
        private Image m_TeamOpenImage;
        [SerializeField]
        private Image m_GachaOpenImage;

        /// <summary>
        /// An id of 0 or less hides the badge; a positive id loads that badge sprite from the asset
        /// bundle and leaves enabled as it is.
        /// </summary>
        public void SetGrandprixOpenImage(int id)
        {
            if (id <= 0)
            {
                m_GrandprixOpenImage.enabled = false;
            }
            else
            {
                m_GrandprixOpenImage.SetAssetBundleSprite(AssetBundleManager.Footer.Badge(id));
            }
        }


        /// <summary>
        /// Shows or hides the league badge without changing its sprite.
        /// </summary>
        public void SetGradprixOpenImageLocal(bool isShow)
        {
            m_GrandprixOpenImage.enabled = isShow;
        }

        /// <summary>
        /// Same rule as SetGrandprixOpenImage, applied to the Quest tab's badge.
        /// </summary>
        public void SetTourInfoImage(int id)
        {
            if (id <= 0)
            {
                m_TourOpenImage.enabled = false;
            }
            else
            {
                m_TourOpenImage.SetAssetBundleSprite(AssetBundleManager.Footer.Badge(id));
            }
        }
        /// <summary>
        /// Same rule, applied to the Town badge.
        /// </summary>
        public void SetTownInfoImage(int id)
        {
            if (id <= 0)
            {
                m_TownOpenImage.enabled = false;
            }
            else
            {
                m_TownOpenImage.SetAssetBundleSprite(AssetBundleManager.Footer.Badge(id));
            }
        }

        /// <summary>
        /// Same rule, applied to the Team badge.
        /// </summary>
        public void SetTeamInfoImage(int id)
        {
            if (id <= 0)
            {
                m_TeamOpenImage.enabled = false;
            }
            else
            {
                m_TeamOpenImage.SetAssetBundleSprite(AssetBundleManager.Footer.Badge(id));
            }
        }

        /// <summary>
        /// Same rule, applied to the Gacha badge.
        /// </summary>
        public void SetGachaInfoImage(int id)
        {
            if (id <= 0)
            {
                m_GachaOpenImage.enabled = false;
            }
            else
            {
                m_GachaOpenImage.SetAssetBundleSprite(AssetBundleManager.Footer.Badge(id));
            }
        }
    }
}
