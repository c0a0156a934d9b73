/*
 * Runs the 2D backdrop layer of a scenario screen. Init hides every background image and picks the
 * background bundles to load: five fixed paths for the old default setting, otherwise up to four
 * numbered backgrounds. It turns them into sprites in a load callback and preloads effect prefabs
 * for every "<ef…>" tag found in the scenario messages. SetBg chooses which image should show and
 * Update fades each image's alpha toward that choice, while SetBgEff swaps the effect spawned
 * under bgEffect. Init must run before Update or SetBg, because it creates m_IsDisp.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
    public class UI_Adv2dBg : MonoBehaviour
    {
        /// <summary>
        /// Effect numbers at or above this value are never preloaded, and SetBgEff only clears the
        /// current effect for them, so such a tag number just removes the effect.
        /// </summary>
        public const int EFF_END_CODE = 10000;

        [SerializeField] private Image[] BgImages;
        [SerializeField] private GameObject bgEffect;

        /// <summary>
        /// One flag per BgImages entry: true fades that image in and false fades it out; it stays
        /// null until Init runs.
        /// </summary>
        private bool[] m_IsDisp = null;

        private readonly string[] paths = new string[]
        {
            "UI/Dialog/Adv/2dBg/storybg_001",
            "UI/Dialog/Adv/2dBg/storybg_002",
            "UI/Dialog/Adv/2dBg/storybg_003",
            "UI/Dialog/Adv/2dBg/storybg_004",
            "UI/Dialog/Adv/2dBg/storybg_005"
        };

        /// <summary>
        /// Bundle path per background slot, where index i feeds BgImages[i]. A slot is null when it
        /// is unused or its bundle info was not found. The load callback and OnDestroy both read
        /// it.
        /// </summary>
        string[] mPathArray = new string[5];

        /// <summary>
        /// Maps an effect number to its loaded prefab; the effect load callback fills it and
        /// SetBgEff instantiates from it.
        /// </summary>
        Dictionary<int, GameObject> mDicBkEffect = new Dictionary<int, GameObject>();

        void Awake()
        {

        }

        /// <summary>
        /// Only the exact combination Bg0=0, Bg1=1, Bg2=2, Bg3=-1 counts as the old style; any
        /// other values select numbered backgrounds.
        /// </summary>
        private bool IsOldStyle(ScenarioSettingModelAbstract.Param scenarioSetting)
        {
            if (scenarioSetting.Bg0 == 0 && scenarioSetting.Bg1 == 1 && scenarioSetting.Bg2 == 2 && scenarioSetting.Bg3 == -1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns each distinct effect number in order of first appearance. For example, messages
        /// "&lt;ef3&gt;a&lt;ef3&gt;" and "&lt;ef5#x&gt;" give [3, 5]. Numbers of 0 or less, numbers
        /// of EFF_END_CODE or more, and tags that are not numbers (-1) are skipped.
        /// </summary>
        private List<int> SearchEffectTag(List<ScenarioDataModelAbstract.Param> scenarioDataAll)
        {
            var ret = new List<int>();

            Dictionary<int, int> dic = new Dictionary<int, int>();
            foreach (var item in scenarioDataAll)
            {
                // The lazy pattern matches each "<…>" tag on its own, even when several tags sit
                // on one line.
                Regex reg = new Regex("<.*?>");
                for (Match m = reg.Match(item.Msg); m.Success; m = m.NextMatch())
                {
                    var str = m.Value;
                    if (str.IndexOf("<ef") == 0)
                    {
                        var no = Tag_GetNo(str, "<ef");
                        if (0 < no && no < EFF_END_CODE && !dic.ContainsKey(no))
                        {
                            dic.Add(no, no);
                            ret.Add(no);
                        }
                    }
                }
            }
            return ret;
        }

        public void Init(ScenarioSettingModelAbstract.Param scenarioSetting, List<ScenarioDataModelAbstract.Param> scenarioDataAll)
        {
            // Every image starts fully transparent and hidden, so nothing is visible until SetBg
            // is called.
            m_IsDisp = new bool[BgImages.Length];
            for (int idx = 0; idx < BgImages.Length; idx++)
            {
                var col = BgImages[idx].color;
                col.a = 0;
                BgImages[idx].color = col;
                m_IsDisp[idx] = false;
            }

            List<BundleInfoModel.Param> infoList = new List<BundleInfoModel.Param>();
            BundleInfoModel.Param info;
            if (IsOldStyle(scenarioSetting))
            {
                // Tries all five fixed paths; a path without bundle info leaves its slot null.
                for (int i = 0; i < paths.Length; i++)
                {
                    info = Singleton<AssetBundleManager>.I.GetBundleInfo(paths[i]);
                    mPathArray[i] = null;
                    if (info != null)
                    {
                        infoList.Add(info);
                        mPathArray[i] = info.Path;
                    }
                }
            }
            else
            {
                // Bg0..Bg3 map to slots 0..3, and a value of 0 or less means that slot has no
                // background.
                int[] tmpBgNos = { scenarioSetting.Bg0, scenarioSetting.Bg1, scenarioSetting.Bg2, scenarioSetting.Bg3 };

                for (int i = 0, loop = tmpBgNos.Length; i < loop; ++i)
                {
                    mPathArray[i] = null;

                    int bgNo = tmpBgNos[i];
                    if (bgNo <= 0)
                    {
                        continue;
                    }

                    info = Singleton<AssetBundleManager>.I.GetBundleInfo(AssetBundleManager.ADV.Bg(bgNo));
                    if (info != null)
                    {
                        infoList.Add(info);
                        mPathArray[i] = info.Path;
                    }
                }
            }

            Singleton<AssetBundleManager>.I
            .LoadCollectAppend(infoList, (ptrs) =>
            {
                // Unity's overloaded == treats a destroyed component as null, which is what this
                // check relies on.
                if (this == null)
                {
                    // Loadが終わってきたらすでに対象がいない場合があるのでその対策
                    return;
                }

                for (int i = 0, loop = mPathArray.Length; i < loop; ++i)
                {
                    if (mPathArray[i] == null)
                    {
                        continue;
                    }
                    // Slots past the end of BgImages, or with no Image assigned, are ignored.
                    if (i < BgImages.Length && BgImages[i] != null)
                    {
                        // The first loaded asset is used as the texture. The sprite spans the
                        // whole texture with its pivot at the bottom-left corner.
                        Object[] loadTextures = ptrs.results[mPathArray[i]].LoadAll();
                        Texture2D mainTexture = (Texture2D)loadTextures[0];
                        Sprite texSprite = Sprite.Create(mainTexture, new Rect(0, 0, mainTexture.width, mainTexture.height), Vector2.zero);
                        BgImages[i].sprite = texSprite;
                    }
                }
            }
            , false);

            // Effect prefabs are preloaded only for numbers that actually appear in the messages,
            // and only when a bundle exists for them.
            List<int> listEffect = SearchEffectTag(scenarioDataAll);
            if (0 < listEffect.Count)
            {
                List<BundleInfoModel.Param> effectInfoList = new List<BundleInfoModel.Param>(10);

                for (int i = 0, loop = listEffect.Count; i < loop; ++i)
                {
                    info = Singleton<AssetBundleManager>.I.GetBundleInfo(AssetBundleManager.ADV.BgEffect(listEffect[i]));
                    if (info != null)
                    {
                        effectInfoList.Add(info);
                    }
                }

                if (0 < effectInfoList.Count)
                {
                    Singleton<AssetBundleManager>.I
                    .LoadCollectAppend(effectInfoList, (ptrs) =>
                    {
                        if (this == null)
                        {
                            // Loadが終わってきたらすでに対象がいない場合があるのでその対策
                            return;
                        }

                        for (int i = 0, loop = listEffect.Count; i < loop; ++i)
                        {
                            string assetBoundleKey = AssetBundleManager.ADV.BgEffect(listEffect[i]);
                            // Effects whose bundle info was missing were never requested, so they
                            // have no entry in results.
                            if (ptrs.results.ContainsKey(assetBoundleKey))
                            {
                                var prefabs = ptrs.results[assetBoundleKey].LoadAll();
                                var prefab = prefabs[0] as GameObject;
                                if (prefab != null)
                                {
                                    mDicBkEffect.Add(listEffect[i], prefab);
                                }
                            }
                        }
                    }
                    , false);
                }
            }
        }

        /// <summary>
        /// Alpha moves 8 units per second and is clamped to 0..1, so a full fade takes about 1/8 s.
        /// At 60 fps that is roughly 0.133 per frame, or about 8 frames.
        /// </summary>
        private void Update()
        {
            for (int idx = 0; idx < BgImages.Length; idx++)
            {
                var col = BgImages[idx].color;
                if (m_IsDisp[idx])
                {
                    col.a += 8f * Time.deltaTime;
                    if (col.a > 1f)
                    {
                        col.a = 1;
                    }
                }
                else
                {
                    col.a -= 8f * Time.deltaTime;
                    if (col.a < 0)
                    {
                        col.a = 0;
                    }
                }

                BgImages[idx].color = col;
            }
        }

        /// <summary>
        /// At most one image is flagged visible, which gives a crossfade from the old image to the
        /// new one. A number outside 0..Length-1 hides every image.
        /// </summary>
        public void SetBg(int no)
        {
            for (int idx = 0; idx < BgImages.Length; idx++)
            {
                m_IsDisp[idx] = (idx == no) ? true : false;
            }
        }

        /// <summary>
        /// Existing effect children are always removed first, so any call, even with an unknown
        /// number, clears the current effect. It returns true only when a preloaded prefab was
        /// spawned.
        /// </summary>
        public bool SetBgEff(int effNo)
        {
            for (int i = 0, loop = bgEffect.transform.childCount; i < loop; ++i)
            {
                var t = bgEffect.transform.GetChild(i);
                // Unity's Destroy takes effect later in the frame, so childCount and GetChild stay
                // valid while this loop runs.
                Destroy(t.gameObject);
            }

            if (EFF_END_CODE <= effNo)
            {
                return false;
            }


            var prefab = mDicBkEffect.GetValueOrNull(effNo);
            if (prefab != null)
            {
                GameObject go = Instantiate(prefab);
                MaterialBinder.ResetShader2(go, null);
                // The new instance's particles restart from an empty state.
                ResetParticle(go);
                bgEffect.SetChild(go, false);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Clears and replays every ParticleSystem in the instance, including those on child
        /// objects.
        /// </summary>
        private void ResetParticle(GameObject go)
        {
            if (go == null)
            {
                return;
            }

            ParticleSystem[] particles = go.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particle in particles)
            {
                particle.Clear();
                particle.Play();
            }
        }

        /// <summary>
        /// Unloads only the background bundles recorded in mPathArray; effect bundles are not
        /// unloaded here. If the manager is already gone, nothing is unloaded.
        /// </summary>
        private void OnDestroy()
        {
            AssetBundleManager abm = Singleton<AssetBundleManager>.I;
            if (abm == null)
            {
                return;
            }

            for (int i = 0, loop = mPathArray.Length; i < loop; ++i)
            {
                if (mPathArray[i] == null)
                {
                    continue;
                }

                BundleInfoModel.Param info = abm.GetBundleInfo(mPathArray[i]);
                if (info != null)
                {
                    abm.Unload(info);
                }
            }
        }

        /// <summary>
        /// Reads the integer between the tag name and the first "&gt;", or up to a "#" that comes
        /// before it. For example, "&lt;ef12&gt;" with "&lt;ef" gives start 3 and end 5, so it
        /// parses "12" as 12. It returns -1 when the name is absent or the text is not an integer.
        /// </summary>
        public static int Tag_GetNo(string tagstr, string searchTagName)
        {
            int wStrIndex = tagstr.IndexOf(searchTagName);
            if (wStrIndex < 0)
            {
                return -1;
            }

            int wEndIndex = tagstr.IndexOf(">");
            int wNumIndex = tagstr.IndexOf("#");    // １０進数（#）で指定されているか
            if ((wNumIndex >= 0) && (wNumIndex < wEndIndex))
            {
                wEndIndex = wNumIndex;    // ここまで
            }

            wStrIndex += searchTagName.Length;

            string wNumStr = tagstr.Substring(wStrIndex, wEndIndex - wStrIndex);

            int wNum;
            if (!int.TryParse(wNumStr, out wNum))
            {
                return -1;  // 数値ではない場合
            }

            return wNum;
        }
    }
}
