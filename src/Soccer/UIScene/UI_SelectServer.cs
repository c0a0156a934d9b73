/*
 * Lists network environments as buttons and lets the user switch to one or delete saved data.
 * Awake clones a template button for every Environment value except Local, colours it from saved
 * PlayerPrefs state, and wires it to OnSwitchEnviroment and, for flagged environments, to
 * ClearSpecificSaveData. Switching clears the cache first when the choice differs from the value
 * stored under "assetBundleEnvironment", then reloads the application and returns to the title
 * scene. The two delete actions ask a yes/no question, then wipe either all save data or only one
 * environment's keys, and reset the affected buttons' colours.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;

namespace Soccer.UIScene
{
    public class UI_SelectServer : UIController
    {
        // Use this for initialization
        protected override void Awake()
        {
            base.Awake();

            // Clones are placed under the template's parent, next to it.
            var envTemplateObj = transform.FindChild("PanelSelectServer/ButtonEnvTemplate").gameObject;
             
            // index counts only the buttons that are created, so skipping Local leaves no gap in
            // the layout.
            var index = 0;
            foreach (NetworkManager.Environment env in System.Enum.GetValues(typeof(NetworkManager.Environment)))
            {
                /** Local追加により外部ビルドに対して配慮 **/
                if (env == NetworkManager.Environment.Local)
                {
                    continue;
                }

                var envObj = Object.Instantiate(envTemplateObj);
                envObj.transform.SetParent(envTemplateObj.transform.parent);
                envObj.transform.localScale = Vector3.one;
                envObj.transform.FindChild("Text").GetComponent<Text>().text = env.ToString();
                envObj.name = env.ToString();
                // Buttons stack downward from y = 190 in steps of 70: index 0 sits at 190, 1 at
                // 120 and 2 at 50.
                envObj.transform.localPosition = new Vector2(envTemplateObj.transform.localPosition.x, 190f - 70f * index);

                // ボタンの選択状況を表示
                if (PlayerPrefs.HasKey("assetBundleEnvironment") && PlayerPrefs.GetInt("assetBundleEnvironment") == (int)env)
                {
                    envObj.GetComponent<Image>().color = Color.green;
                }
                else if (PlayerPrefs.HasKey("debugKey" + env) && PlayerPrefs.GetInt("debugKey" + env) == 1)
                {
                    envObj.GetComponent<Image>().color = Color.yellow;
                }

                var btn = envObj.GetComponent<Button>();
                // The handler passes the button's GameObject name, which was set to
                // env.ToString(), and OnSwitchEnviroment parses it back into the enum.
                btn.onClick.AddListener(() =>
                {
                    this.OnSwitchEnviroment(btn.name);
                });

                // The DeleteSave child is shown and wired only for environments whose debugKey
                // flag is 1.
                if (PlayerPrefs.HasKey("debugKey" + env) && PlayerPrefs.GetInt("debugKey" + env) == 1)
                {
                    var btnClear = envObj.transform.FindChild("DeleteSave").gameObject;
                    btnClear.SetActive(true);
                    btnClear.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        this.ClearSpecificSaveData(btn.name);
                    });
                }
                index++;
            }
            
        }

        public override void Open(System.Action<bool> onComplete)
        {
            Singleton<UIManager>.I.SetDisplayHeader(false);
            Singleton<UIManager>.I.SetDisplayFooter(false);
            Singleton<UIManager>.I.SetDisplayScreenTap(true);
            onComplete(true);
        }

        /// <summary>
        /// 環境を切り替えてタイトルに戻る
        /// </summary>
        public void OnSwitchEnviroment(string envName)
        {
            var env = EnumExtensions.GetByString<NetworkManager.Environment>(envName, NetworkManager.Environment.StandAlone);
            // The cache is cleared only when no environment is stored or the stored one differs,
            // and the new value is written inside the callback, after clearing. Both branches then
            // set the environment, reset the scene's temporary data, reload and go to Title.
            if (!PlayerPrefs.HasKey("assetBundleEnvironment") || PlayerPrefs.GetInt("assetBundleEnvironment") != (int)env)
            {
                DataManager.ClearCache(() =>
                {
                    PlayerPrefs.SetInt("assetBundleEnvironment", (int)env);
                    Singleton<NetworkManager>.I.SetEnvironment(env);

                    Singleton<DataManager>.I.SceneData.InitTempVariable();

                    Singleton<ApplicationManager>.I.Reload();
                    Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.Title);
                });
            }
            else
            {
                Singleton<NetworkManager>.I.SetEnvironment(env);
                Singleton<DataManager>.I.SceneData.InitTempVariable();

                Singleton<ApplicationManager>.I.Reload();
                Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.Title);
            }
        }

        public void OnClearSaveData()
        {
            Singleton<UIManager>.I.UIDialog.ShowYesNo("保存データを削除します<br />ユーザー新規作成になります<br /><br />よろしいですか？", () =>
            {
                DataManager.ClearCache(() =>
                {
                    // GetComponentsInChildren also returns the panel's own Image, which is skipped
                    // by name; every button then goes back to white with its DeleteSave child
                    // hidden.
                    var btnImage = transform.FindChild("PanelSelectServer").GetComponentsInChildren<Image>();
                    for (var i = 0; i < btnImage.Length; ++i)
                    {
                        if (btnImage[i].gameObject.name == "PanelSelectServer")
                        {
                            continue;
                        }

                        btnImage[i].color = Color.white;
                        var deleteBtn = btnImage[i].transform.FindChild("DeleteSave");
                        if (deleteBtn != null)
                        {
                            deleteBtn.gameObject.SetActive(false);
                        }
                    }


                    SaveData.DeleteAll();
                    Singleton<DataManager>.I.SceneData.InitTempVariable();

                    Singleton<UIManager>.I.UIDialog.Show("削除しました", null, null);
                });
            }, null);
        }

        public void ClearSpecificSaveData(string envName)
        {
            var env = EnumExtensions.GetByString<NetworkManager.Environment>(envName, NetworkManager.Environment.StandAlone);

            Singleton<UIManager>.I.UIDialog.ShowYesNo("<color=red>指定した</color>保存データを削除します<br />ユーザー新規作成になります<br /><br />よろしいですか？", () =>
            {

                System.Action deleteSaveData = () =>
                {
                    Singleton<NetworkManager>.I.SetEnvironment(env);
                    var btnImage = transform.FindChild("PanelSelectServer").GetComponentsInChildren<Image>();
                    for (var i = 0; i < btnImage.Length; ++i)
                    {
                        // Only the button named after the target environment is reset, and the
                        // loop stops at the first match.
                        if (btnImage[i].gameObject.name == envName)
                        {
                            btnImage[i].color = Color.white;
                            var deleteBtn = btnImage[i].transform.FindChild("DeleteSave");
                            if (deleteBtn != null)
                            {
                                deleteBtn.gameObject.SetActive(false);
                            }
                            break;
                        }
                    }

                    // Only the two SaveData keys and this environment's debugKey flag are removed,
                    // unlike the full DeleteAll in OnClearSaveData.
                    SaveData.DeleteKey(SaveData.SaveDataKey);
                    SaveData.DeleteKey(SaveData.CommonSaveDataKey);
                    PlayerPrefs.DeleteKey("debugKey" + env);

                    Singleton<UIManager>.I.UIDialog.Show("<color=red>" + envName + "</color>のセーブデータを削除しました", null, null);
                };

                // When the target is the stored selection, the cache is cleared and the stored
                // selection removed before deleting, so the next Awake colours no button green.
                if (PlayerPrefs.HasKey("assetBundleEnvironment") && PlayerPrefs.GetInt("assetBundleEnvironment") == (int)env)
                {
                    DataManager.ClearCache(() =>
                    {
                        PlayerPrefs.DeleteKey("assetBundleEnvironment");

                        deleteSaveData();
                    });
                }
                else
                {
                    deleteSaveData();
                }
            }, null);
        }
    }
}
