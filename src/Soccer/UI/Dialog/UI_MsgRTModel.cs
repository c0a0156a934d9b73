/*
 * Loads and places the 3D character for a UI_MsgRTDialog and renders it with a dedicated camera
 * into the dialog's RenderTexture. Setup loads a manager model from an asset bundle. SetupPlayer
 * builds load data from a player's customisation and loads it through ChrModelManager. Both limit
 * the camera to one layer, chosen from CameraLayers by the texture number. Once loaded, the model
 * is renamed, moved onto that layer and parented under ChrModelRoot at a fixed pose. It is then
 * registered with the dialog through SetChrModelChrGo.
 */
using System.Collections.Generic;
using Soccer.Common;
using UnityEngine;

namespace Soccer.UI.Dialog
{
    public class UI_MsgRTModel : MonoBehaviour
    {
        /// <summary>
        /// キャラクターデータ
        /// </summary>
        public class ChrModelData
        {
            /// <summary>
            /// Bundle path used as the key into the load results in SetupLoaded; it is set only on
            /// the asset bundle route.
            /// </summary>
            public string     AB_Path;
            public GameObject ChrGO;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public ChrModelData()
            {
                AB_Path  = string.Empty;
                ChrGO    = null;
            }

            /// <summary>
            /// アニメーションセット
            /// </summary>
            /// <param name="key"></param>
            /// <param name="isOm"></param>
            public void SetAnim(string key, bool isOm)
            {
                // ChrGO must already be loaded; before that it is null.
                ChrGO.GetComponent<Animator>().SetBool(key, isOm);
            }
        }
        
        /// <summary>
        /// 表示管理カメラ
        /// </summary>
        [SerializeField] private GameObject ChrCamera;


        /// <summary>
        /// モデルルート
        /// </summary>
        [SerializeField] private GameObject ChrModelRoot;
        

        /// <summary>
        /// カメラに設定するレイヤー
        /// </summary>
        int[] CameraLayers = { 10, 11, 9, 20, 21, 29 };


        /// <summary>
        /// 本体キャラクター
        /// </summary>
        private ChrModelData m_ChrModel;


        private UI_MsgRTDialog mMasterScr;

        /// <summary>
        /// Index into CameraLayers, equal to the render texture number the dialog passes in.
        /// </summary>
        private int m_UseLayerNo;


        /// <summary>
        /// Needs m_ChrModel and its ChrGO to be loaded, or the call fails.
        /// </summary>
        public void SetAnimTorophy(bool isTorophy) {
            m_ChrModel.SetAnim("GetTorophy", isTorophy);
        }

        /// <summary>
        /// セットアップ
        /// </summary>
        /// <param name="targetRenderTexture"></param>
        /// <param name="useLayerNo"></param>
        /// <param name="teamNo"></param>
        /// <param name="managerNo"></param>
        public void Setup(UI_MsgRTDialog master, RenderTexture targetRenderTexture, int useLayerNo, int teamNo, int managerNo)
        {
            List<BundleInfoModel.Param> bundleInfoModelParams = new List<BundleInfoModel.Param>();
            mMasterScr                                        = master;

            m_UseLayerNo = useLayerNo;
            ChrCamera.GetComponent<Camera>().targetTexture = targetRenderTexture;
            // The mask lets the camera see one layer only. For example, useLayerNo 2 picks layer
            // 9, giving a mask of 1 << 9 = 512. useLayerNo must be between 0 and 5.
            ChrCamera.GetComponent<Camera>().cullingMask   = 1 << CameraLayers[useLayerNo];
            TransformTool.SetLayerNo(ChrCamera.transform, CameraLayers[useLayerNo]);

            m_ChrModel    = new ChrModelData();
            m_ChrModel.AB_Path = UI_AdvModel.GetManagerAssetBundlePath(teamNo, managerNo, 1);
            bundleInfoModelParams.Add(AssetBundleManager.I.GetBundleInfo(m_ChrModel.AB_Path));

            // SetupLoaded runs when the bundle load completes, which may be after this object has
            // been destroyed.
            AssetBundleManager.I.LoadCollectAppend(bundleInfoModelParams, SetupLoaded, false);
        }

        /// <summary>
        /// モデル読み込み後
        /// </summary>
        /// <param name="ptrs"></param>
        public void SetupLoaded(BundlePointers ptrs)
        {
            // 自分が消えていたら処理しない
            if ((this == null) || (this.gameObject == null))
            {
                // Unity's overloaded == makes this true for a destroyed component, so a late
                // callback does nothing.
                return;
            }


            // The first loaded asset is taken as the character prefab.
            Object[] objs = ptrs.results[m_ChrModel.AB_Path].LoadAll();

            // 表示用キャラクター
            m_ChrModel.ChrGO   = (GameObject)Object.Instantiate(objs[0]);
            UI_AdvModel.ResetAssetBundleChrShader(m_ChrModel.ChrGO);  // Shader復帰
            m_ChrModel.ChrGO.name = "CHR_00";
            // Puts the model on the layer in ChrCamera's culling mask so that it is rendered into
            // the texture.
            TransformTool.SetLayerNo(m_ChrModel.ChrGO.transform, CameraLayers[m_UseLayerNo]);
            m_ChrModel.ChrGO.transform.SetParent(ChrModelRoot.transform);
            // Places the model one unit down and 4.5 units forward from the root, turned 180
            // degrees about Y.
            m_ChrModel.ChrGO.transform.localPosition    = new Vector3(0, -1f, 4.5f);
            m_ChrModel.ChrGO.transform.localEulerAngles = new Vector3(0,  180, 0);

            // マスターからChrを使えるように登録
            mMasterScr.SetChrModelChrGo(m_ChrModel.ChrGO);
        }

        /// <summary>
        /// セットアップ
        /// </summary>
        /// <param name="targetRenderTexture"></param>
        /// <param name="useLayerNo"></param>
        /// <param name="person"></param>
        public void SetupPlayer(UI_MsgRTDialog master, RenderTexture targetRenderTexture, int useLayerNo, PersonCustomModel.Param person)
        {
            mMasterScr                                        = master;

            m_UseLayerNo = useLayerNo;
            ChrCamera.GetComponent<Camera>().targetTexture = targetRenderTexture;
            ChrCamera.GetComponent<Camera>().cullingMask   = 1 << CameraLayers[useLayerNo];
            TransformTool.SetLayerNo(ChrCamera.transform, CameraLayers[useLayerNo]);

            // 作成
            CharaLoadData data = CreateCharaLoadData(person);
            var list = new List<CharaLoadData>() { data };

            // ロード
            ChrModelManager.I.LoadCollectAppend(list, () =>
            {
                // Skips the follow-up step when this component was destroyed during loading.
                if (this != null)
                {
                    SetupPlayerLoaded(() => { }, list);
                }
            });
        }

        public void SetupPlayerLoaded(System.Action onComplete, List<CharaLoadData> list)
        {
            // 自分が消えていたら処理しない
            if ((this == null) || (this.gameObject == null))
            {
                // onComplete is still called when the component is gone, so anything waiting on it
                // is not left waiting.
                onComplete();
                return;
            }

            /*----------------------------------------------------------------------------------------------------*/
            // 生成
            // プレイヤー用
            ChrModelManager.I.LoadModels(new System.Action<bool>(success =>
            {
                // On failure no model is registered with the dialog, but onComplete still runs.
                if (success)
                {
                    m_ChrModel    = new ChrModelData();

                    // 表示用キャラクター
                    m_ChrModel.ChrGO   = ChrModelManager.I.GetModel(SccChrType.Player, 0);
                    UI_AdvModel.ResetAssetBundleChrShader(m_ChrModel.ChrGO);  // Shader復帰
                    m_ChrModel.ChrGO.name = "CHR_00";
                    TransformTool.SetLayerNo(m_ChrModel.ChrGO.transform, CameraLayers[m_UseLayerNo]);
                    m_ChrModel.ChrGO.transform.SetParent(ChrModelRoot.transform);
                    m_ChrModel.ChrGO.transform.localPosition    = new Vector3(0, -1f, 4.5f);
                    m_ChrModel.ChrGO.transform.localEulerAngles = new Vector3(0, 180, 0);

                    // マスターからChrを使えるように登録
                    mMasterScr.SetChrModelChrGo(m_ChrModel.ChrGO);
                }
                onComplete();
            }), ChrModelRoot, list, CharaMotionPtnUtility.MotionCategory.UI);
        }
        
        private CharaLoadData CreateCharaLoadData(PersonCustomModel.Param person)
        {
            // アセットパス修正
            var spikeNameFix = person.SpikeNameFix;
            // An empty or null spike or glove name falls back to a fixed default asset name.
            if (string.IsNullOrEmpty(spikeNameFix)) { spikeNameFix = "sp_0001_01"; }

            var gloveNameFix = person.GloveNameFix;
            if (string.IsNullOrEmpty(gloveNameFix)) { gloveNameFix = "gl_0001_01"; }


            // GK
            if (person.Position == 4)
            {
                // Position 4 selects goalkeeper load data with the GK model type, uniform and
                // captain mark; every other position uses the field-player values.
                return new CharaLoadDataGK(
                    modelType        : person.ModelTypeGK, 
                    playerId         : person.ModelId, 
                    uniNo            : person.UniformIdGK, 
                    gloveName        : gloveNameFix, 
                    spikeName        : spikeNameFix, 
                    numNo            : person.UniformNumber,
                    markNo           : person.captainMarkNoGK, 
                    hqModel          : false, 
                    animCtrlType     : CharaLoadData.CharaAnimType.League, 
                    animOverride     : null, 
                    goalAnimOverride : null, 
                    enemyGoalAnimOverride: null,
                    headId           : 0
                );
            }
            // FP
            else
            {
                // The positional arguments follow the same order as the named GK call above.
                return new CharaLoadDataPlayer(
                    person.ModelTypeFP,
                    person.ModelId, 
                    person.UniformIdFP, 
                    gloveNameFix, 
                    spikeNameFix, 
                    person.UniformNumber,
                    person.captainMarkNoFP, 
                    false, 
                    CharaLoadData.CharaAnimType.League,
                    null,
                    null,
                    null, 
                    0
                );
            }
        }

    }
}
