/*
 * Drives the title screen. Open may request a Google Play Games sign-in once, then runs three
 * startup steps strictly in sequence: app initialization, which stores the top model; character
 * and loading-hint setup; and sound setup. Each step's callback launches the next through a shared
 * list and index. When the last step ends, ShowTitle loads and instantiates the 3D title
 * background from an asset bundle, starts title music and decides which title controls are
 * visible. The start button then routes the player to a forced web page, the tutorial, account
 * recreation or the quest scene, based on server close status, registration and the stored login
 * result.
 */
namespace Soccer.UIScene
{
    using Soccer.Common;
    using Soccer.UI.Dialog;
    using Soccer.UI.Tutorial;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using indigo.SoundManager;

    public class UI_Title : UIController
    {
        /// <summary>
        /// OnBackButton returns this flag, so it stays false until the start button has been
        /// pressed.
        /// </summary>
        private bool canBack;
        /// <summary>
        /// When true, OnLoginButton returns without opening the login dialog.
        /// </summary>
        private bool m_IsAlreadyRegistered = false;
        [SerializeField]
        private Text m_BuildVerText;
        /// <summary>
        /// Ordered startup steps, plus the position of the next one to launch. The index starts at
        /// 0 from its field default, and startupActionExe advances it.
        /// </summary>
        private List<System.Action> startupActionList;
        private int startupActionIndex;
        private List<BundleInfoModel.Param> m_InitialDownloadBundles;
        /// <summary>
        /// Result of ApplicationManager.InitApp, stored by the first startup step. ShowTitle and
        /// OnStartStgButton read its isFailedLogin flag and treat null as no failed login.
        /// </summary>
        [SerializeField]
        private Soccer.Common.AjaxTopController.Top.Model.Param topModel;
        /// <summary>
        /// Change-device button, hidden by ShowTitle when the account is registered and the login
        /// did not fail.
        /// </summary>
        [SerializeField]
        private GameObject ChangeMobileBtnOblect;
        /// <summary>
        /// Touch-start image, shown only when the title bundle info reports Version 1.
        /// </summary>
        [SerializeField]
        private Image m_TouchStart;
        /// <summary>
        /// Instantiated without a parent, so it is not destroyed along with this controller;
        /// OnDestroy removes it explicitly.
        /// </summary>
        private UnityEngine.GameObject Title_BG_GO;
        private static readonly string BUILD_VER_TEXT = "Ver.2016/12/15 13:35:15";

        private void Start()
        {
            DataManager.I.SceneData.QuestTopAreaMap = true;
            DataManager.I.SceneData.QuestTopWorldMap = false;
        }

        protected override void OnDestroy()
        {
            // The null check covers a title destroyed before the bundle load finished, when no
            // background was ever created.
            if (this.Title_BG_GO != null)
            {
                UnityEngine.Object.Destroy(this.Title_BG_GO);
                this.Title_BG_GO = null;
            }
            base.OnDestroy();
        }

        protected override void Awake()
        {
            base.Awake();
            this.m_BuildVerText.gameObject.SetActive(true);
            // The label shows the native app version name, not BUILD_VER_TEXT.
            this.m_BuildVerText.text = "Version " + NetworkNative.GetNativeVersionName();

            // The prefab must contain a child named DevButton; otherwise FindChild returns null
            // and reading gameObject throws.
            base.gameObject.transform.FindChild("DevButton").gameObject.SetActive(false);
            UIManager.I.SetDisplayHeader(false);
            UIManager.I.SetDisplayFooter(false);
            UIManager.I.SetDisplayScreenTap(true);
        }

        public override void Open(Action<bool> onComplete)
        {
            // The IsPGSLogin preference is set to 1 before the sign-in attempt. The automatic
            // sign-in is therefore tried at most once, whether it succeeds or not, unless the
            // preference is cleared.
            if (PlayerPrefs.GetInt("IsPGSLogin", 0) == 0)
            {
                PlayerPrefs.SetInt("IsPGSLogin", 1);
                // Sign-in is requested when the player is not signed in or the achievement service
                // is not connected.
                if (!NetworkNative.GoGoolgePlayGamesIsSignedIn() || !NetworkNative.IsAchievementServicesConnected())
                {
                    NetworkNative.GoGooglePlayGamesSignIn();
                }
            }

            // ローディング開始
            this.BeginStartupLoading(delegate (bool result) {
                // ShowTitle runs before the caller's onComplete, so the title is set up by the
                // time Open reports completion. The result passed on comes from the sound step,
                // which only ever calls back with true.
                this.ShowTitle();
                onComplete(result);
            });
        }

        private void ShowTitle()
        {
            UIManager.I.UILoading.CloseStartup();

            // 紐付きチェック
            NetworkNative.CheckReferrerSendToAppBrowser();

            // タイトル3Dロード
            var model = AssetBundleManager.I.GetBundleInfo(AssetBundleManager.Title.Title3DUI.Title_Path());

            // A fresh load batch is built holding only the title bundle. The callback receives the
            // loaded bundles keyed by path.
            AssetBundleManager.I.LoadCollectInit();
            AssetBundleManager.I.LoadCollectAppend(new[] { model }.ToList());
            AssetBundleManager.I.LoadCollectLoad(delegate(BundlePointers ptrs)
            {
                // Unity's overloaded equality makes this true once the controller has been
                // destroyed during the load, so the callback stops before touching destroyed
                // objects.
                if (this == null)
                {
                    return;
                }

                // Title music starts whether or not the background bundle produced a result.
                SoundUtil.I.CallBgm("bgm_001_02");

                // The background is created only if the results contain the title path; otherwise
                // the title shows without it.
                if (ptrs.results.ContainsKey(model.Path))
                {
                    this.Title_BG_GO = UnityEngine.Object.Instantiate(ptrs.results[model.Path].LoadOne<GameObject>());
                    Renderer[] renderers = this.Title_BG_GO.GetComponentsInChildren<Renderer>();// 子供オブジェクの中にあるRendererのComponentを探してくる
                    foreach (Renderer renderer in renderers)
                    {
                        // Reading renderer.material gives each renderer its own material instance.
                        // Its shader is then replaced by the one Shader.Find returns for the same
                        // name, which is null if no such shader is loaded.
                        renderer.material.shader = Shader.Find(renderer.material.shader.name);
                    }
                    // Plays the title sound effect 0.6 seconds after the background appears.
                    // Invoke looks the method up by its string name, so renaming DelaySound would
                    // silently stop the sound.
                    this.Invoke("DelaySound", 0.6f);
                }
            });

            // 端末変更ボタンの統制
            if (DataManager.I.Account.IsRegistered() && topModel != null && !topModel.isFailedLogin)
            {
                // In every other case, including a null topModel, the button keeps the state it
                // has in the prefab.
                ChangeMobileBtnOblect.SetActive(false);
            }

            DataManager.I.SceneData.SelectQuestWorldId = 0;

            // This check runs right after the load starts. It reads Version from the bundle info,
            // not from the loaded asset.
            if (model.Version == 1)
            {
                m_TouchStart.gameObject.SetActive(true);
            }
            else
            {
                m_TouchStart.gameObject.SetActive(false);
            }
        }

        private void DelaySound()
        {
            SoundUtil.I.CallSE(109);
        }

        private void BeginStartupLoading(Action<bool> onComplete)
        {
            // Each step starts a coroutine and calls startupActionExe only from its completion
            // callback, so a step begins after the previous one has finished. The last step ends
            // the chain by hiding the loading animation and calling onComplete instead.
            this.startupActionList = new List<Action>();
            this.startupActionList.Add(delegate {
                base.StartCoroutine(this.startupInitApp(delegate {
                    this.startupActionExe();
                }));
            });
            this.startupActionList.Add(delegate {
                base.StartCoroutine(this.startupHintSetup(delegate {
                    this.startupActionExe();
                }));
            });
            this.startupActionList.Add(delegate {
                base.StartCoroutine(this.startupSoundSetup(delegate(bool ret) {
                    UIManager.I.UILoading.HideLoadingAnim();
                    onComplete(ret);
                }));
            });
            UIManager.I.UILoading.OpenStartUp();
            UIManager.I.UILoading.ShowLoadingAnim();
            // Only the first step is launched directly from here; the later steps are launched
            // from the callbacks.
            this.startupActionExe();
        }

        private void startupActionExe()
        {
            // Nothing happens once every step has been launched. For example, with 3 steps, index
            // 0 shows rate 1 of 3 and runs InitApp, and index 2 shows 3 of 3 and runs sound setup.
            if (this.startupActionList.Count > this.startupActionIndex)
            {
                UIManager.I.UILoading.SetStartUpRate(this.startupActionIndex + 1, this.startupActionList.Count);
                this.startupActionList[this.startupActionIndex]();
                // The increment comes after the step is invoked. This works because each step
                // yields before its callback, so the next startupActionExe runs in a later frame
                // with the new index. A step that called back synchronously would run itself
                // again.
                this.startupActionIndex++;
            }
        }

        private IEnumerator startupInitApp(Action callback = null)
        {
            // The zero-second wait defers InitApp to a later frame, which keeps the chain's
            // callback from running before the index is incremented.
            yield return new WaitForSeconds(0);
            ApplicationManager.I.InitApp(delegate(Soccer.Common.AjaxTopController.Top.Model.Param result)
            {
                // Stored before the callback, so ShowTitle and the start button see this result.
                topModel = result;

                if (callback != null)
                {
                    callback();
                }
            });
        }

        private IEnumerator startupHintSetup(Action callback = null)
        {
            // Character setup with the uniform data runs synchronously. The callback fires only
            // when SetupAB completes, after the short wait.
            ChrModelManager.I.Setup(DataManager.I.LoadUniforms());
            yield return new WaitForSeconds(0.1f);
            LoadingHintManager.I.SetupAB(delegate {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        private IEnumerator startupSoundSetup(Action<bool> callback = null)
        {
            // Sound source settings are applied before the sound asset bundle setup. The callback
            // always receives true.
            Singleton<SoundManager>.I.SetSoundSourceData(DataManager.I.LoadSoundSourceSettings());
            yield return new WaitForSeconds(0.1f);
            SoundUtil.I.SetupAssetBundle(delegate {
                if (callback != null)
                {
                    callback(true);
                }
            });
        }

        public static bool IsShowedTitle()
        {
            return DataManager.I.Common.showedTitle;
        }

        /// <summary>
        /// Save and Reset both write the application data immediately, so the flag survives a
        /// restart.
        /// </summary>
        public static void SaveShowedTitle()
        {
            DataManager.I.Common.showedTitle = true;
            DataManager.I.SaveApplicationData();
        }

        public static void ResetShowedTitle()
        {
            DataManager.I.Common.showedTitle = false;
            DataManager.I.SaveApplicationData();
        }

        public void OnParamSetButton()
        {
        }

        public void OnStartStgButton()
        {
            // The application is reloaded on every press, before any routing decision.
            canBack = true;
            SoundUtil.I.CallSysSE_Tap();
            ApplicationManager.I.Reload();

            // Branch order decides precedence. A Close status with a forced URL wins first, then
            // an unregistered account goes to the tutorial, then a failed login leads to
            // recreation or refusal, and only the remaining case checks tutorial progress.
            if (DataManager.I.GetCloseStatus() == DataManager.CloseStatus.Close && !string.IsNullOrEmpty(DataManager.I.ForceURL))
            {
                UI_WebViewDialog.ShowWebview(DataManager.I.ForceURL);
            }
            else if (!DataManager.I.Account.IsRegistered())
            {
                // The cache directory is created before a new user's first tutorial.
                BundleInfoModel.CreateCacheDirectory();

                // The tutorial scene is entered whatever isSuccess reports.
                TutorialProgress.CheckProgress(delegate(bool isSuccess) {
                    SceneManager.I.ChangeScene(SceneManager.Scene.OutGameTuto, false, false);
                });
            }
            else if ((this.topModel != null) && this.topModel.isFailedLogin)
            {
                // When the server is closed (above StopPurchase), a new account is not created;
                // otherwise the account data is recreated before the tutorial starts.
                if (DataManager.I.GetCloseStatus() > DataManager.CloseStatus.StopPurchase)
                {
                    UIManager.I.UIDialog.Show("新規登録できません", null, null);
                }
                else
                {
                    // Account data is recreated before the dialog appears, and the scene change
                    // waits until the dialog's callback runs.
                    DataManager.I.CreateAcountData();
                    UIManager.I.UIDialog.Show("削除しました<br />ユーザーを新規作成してください", delegate {
                        TutorialProgress.CheckProgress(delegate(bool isSuccess) {
                            SceneManager.I.ChangeScene(SceneManager.Scene.OutGameTuto, false, false);
                        });
                    }, null);
                }
            }
            else
            {
                TutorialProgress.CheckProgress(delegate(bool isSuccess) {
                    // After the progress check, IsTutorial decides between the tutorial scene and
                    // the quest scene.
                    if (TutorialProgress.IsTutorial())
                    {
                        SceneManager.I.ChangeScene(SceneManager.Scene.OutGameTuto, false, false);
                    }
                    else
                    {
                        SceneManager.I.ChangeScene(SceneManager.Scene.Quest, false, false);
                    }
                });
            }
        }

        public override bool OnBackButton()
        {
            return this.canBack;
        }

        public void OnBaseSceneButton()
        {
       }

        public void OnBaseInGameTutoButton()
        {
        }

        public void OnBaseCardSceneButton()
        {
        }

        public void OnBaseSceanEnemyMatchButton()
        {
        }

        public void OnLoginButton()
        {
            if (this.m_IsAlreadyRegistered)
            {
                return;
            }

            UI_OtherLoginDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_OtherLoginDialog>(ResourceInfo.UI.TitleDialog.CreateOtherLoginDialog(), true, false);
            // The lambda captures the local dialog variable, so the dialog's own close handler
            // closes it.
            dialog.onClose = delegate {
                dialog.Close();
            };
            dialog.Open();
        }

        public void OnClearCacheButton()
        {
            UIManager.I.UIDialog.ShowYesNo(TextManager.I.Translate(Soccer.Common.Lang.COMMON_CONFIRM_CLEAR_CACHE, new object[0]), delegate {
                DataManager.ClearCache(delegate {
                    // After the cache clear finishes, a single-button confirm dialog is shown.
                    // Both callbacks given to SetCallback close it and reload the title scene, so
                    // every way of dismissing it ends the same way.
                    Soccer.UI.Dialog.UI_ConfirmDialog ok_dialog = Singleton<Soccer.Common.UIManager>.I.CreateDialog<Soccer.UI.Dialog.UI_ConfirmDialog>(Soccer.Common.ResourceInfo.UI.Common.CreateSingleButtonConfirmDialog(), true, false);
                    ok_dialog.message.text = Singleton<Soccer.Common.TextManager>.I.Translate(Soccer.Common.Lang.COMMON_GO_BACK_TITLE, new object[0]);
                    ok_dialog.SetCallback(delegate {
                        ok_dialog.Close();
                        Singleton<SceneManager>.I.ChangeScene(Soccer.Common.SceneManager.Scene.Title, true, false);
                    }, delegate {
                        ok_dialog.Close();
                        Singleton<Soccer.Common.SceneManager>.I.ChangeScene(Soccer.Common.SceneManager.Scene.Title, true, false);
                    });
                });
            }, null);
        }

        public void OnDeleteStgSaveDataButton()
        {
            UIManager.I.UIDialog.ShowYesNo("保存データを削除します<br />ユーザー新規作成になります<br /><br />よろしいですか？", delegate {
                // Wipe order: delete and persist the save data, recreate the account, reset the
                // scene's temporary variables, clear the tutorial preferences and the hint data.
                // The title scene reloads only after the player acknowledges the result dialog.
                SaveData.DeleteAll();
                SaveData.Save();
                DataManager.I.CreateAcountData();
                DataManager.I.SceneData.InitTempVariable();
                TutorialProgress.ClearTutorialPlayerPrefsForceAll();
                GameManagerScript.DeleteHintSaveData();
                UIManager.I.UIDialog.Show("削除しました", delegate {
                    SceneManager.I.ChangeScene(Soccer.Common.SceneManager.Scene.Title, true, false);
                }, null);
            }, null);
        }

        public void OnTrainingButton()
        {
        }

        public void OnDebugSceneButton()
        {
        }

        public void OnNetworkStartButton()
        {
        }

        public void OnDevelop()
        {
        }

        public void OnInitTempVariableButton()
        {
        }

        public void OnRoulleteButton()
        {
        }

        public void OnTownRankupButton()
        {
        }

        public void OnTownLandupButton()
        {
        }

        public void OnResourceCheckButton()
        {
        }

        public void OnRegistrationButton()
        {
        }
    }
}
