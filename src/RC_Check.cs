/*
 * Base component for the asset check screens, giving them shared helpers. These find child objects
 * by name to set their text or image, pull typed assets out of bundle load results, set up an
 * Animator, format a bundle path with its version, and pack coach textures. Subclasses call these
 * from their own button and load handlers. DummyChrAnim is a separate component whose OnMotionEnd
 * and OnAction methods are empty.
 */
using System;
using Soccer.Common;
using Soccer.Common.Util;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>素材確認兼資料作成用.
/// アプリケーション本体の動作には一切影響がない.
/// </summary>
public class RC_Check : MonoBehaviour
{
    /// <summary>ダミーオブジェクト.</summary>
    public class DummyChrAnim : MonoBehaviour
    {
        // ------------------------------------------------.
        // Callback function.
        // ------------------------------------------------.
        /// <summary>モーション終了時のコールバック.</summary>
        /// <param name="name">モーション名.</param>
        private void OnMotionEnd(string name)
        {
        }

        /// <summary>再生位置指定モーション再生アニメのアクション.</summary>
        /// <param name="no">アクションNo.</param>
        private void OnAction(int no)
        {
        }
    }

    /// <summary>BundleからObject取得.</summary>
    /// <param name="bundlePtrs">BundlePointer.</param>
    /// <param name="bi">BundleInfoModel.Param.</param>
    public Object LoadObj(BundlePointers bundlePtrs, BundleInfoModel.Param bi)
    {
        // Returns null when there is no info or the load results lack its path; otherwise returns
        // the first asset of that bundle.
        if (bi == null) {
            return null;
        }

        if (bundlePtrs.results.ContainsKey(bi.Path) == false) {
            return null;
        }
        UnityEngine.Object[] assetArray = bundlePtrs.results[bi.Path].LoadAll();
        return assetArray[0];
    }

    /// <summary>画像GameObjectをダウンロードできた画像と入れ替える.</summary>
    /// <param name="imgName">画像ゲームオブジェクト.</param>
    /// <param name="tex">画像.</param>
    public void ChangeImage(string imgName, Texture2D tex)
    {
        // A null texture leaves the current sprite untouched.
        if (tex == null) {
            return;
        }
        var img = this.transform.GetTargetTransformEq(imgName);
        if (img != null) {
            var imgImage = img.GetComponent<Image>();
            // A new sprite is created from the texture on every call.
            imgImage.sprite = tex.CreateSpriteFromTexture2d();
        }
    }

    /// <summary>画像GameObjectをダウンロードできた画像と入れ替える.</summary>
    /// <param name="imgName">画像ゲームオブジェクト.</param>
    /// <param name="spr">画像.</param>
    public void ChangeImage(string imgName, Sprite spr)
    {
        if (spr == null) {
            return;
        }
        var img = this.transform.GetTargetTransformEq(imgName);
        if (img != null) {
            var imgImage = img.GetComponent<Image>();
            imgImage.sprite = spr;
        }
    }

    /// <summary>テキスト内容を変更.</summary>
    /// <param name="tarTextName">テキスト表示GameObject.</param>
    /// <param name="text">表示するテキスト.</param>
    /// <param name="useColor">文字に色有り無し変更.</param>
    public void ChangeText(string tarTextName, string text, bool useColor = true)
    {
        // A missing target is ignored. The color flag matters: the default of true draws red text,
        // and false draws white.
        var textTransform = this.transform.GetTargetTransformEq(tarTextName);
        if (textTransform != null) {
            var textText = textTransform.GetComponent<Text>();
            textText.text = text;
            if (useColor) {
                textText.color = Color.red;
            } else {
                textText.color = Color.white;
            }
        }
    }

    /// <summary>AssetBundleManager からデータ取得.</summary>
    /// <param name="info">BundleInfoModel.Param.</param>
    /// <param name="callback">取得対象のコールバック.</param>
    /// <typeparam name="T">取得対象の型.</typeparam>
    public void LoadCollectAppend<T>(BundleInfoModel.Param info, Action<T> callback) where T : UnityEngine.Object
    {
        // With null info nothing is appended and the callback never runs.
        if (info == null) {
            return;
        }

        // Meant to be called between AssetBundleManager.I.LoadCollectInit and LoadCollectLoad, as
        // RC_CHCheck.LoadAsset does.
        AssetBundleManager.I.LoadCollectAppend(
            info,
            (Soccer.Common.BundlePointers ptrs) => {
                // The callback runs only if the results contain this path, and it receives the
                // asset loaded as T.
                if (ptrs.results.ContainsKey(info.Path)) {
                    var bp = ptrs.results[info.Path];
                    callback.Call(bp.LoadOne<T>());
                }
            });
    }

    /// <summary>アニメーションコントローラーをセット.</summary>
    /// <param name="tarGo">対象ゲームオブジェクト.</param>
    /// <param name="rac">アニメーションファイル名.</param>
    public void SetAnimationController(GameObject tarGo, RuntimeAnimatorController rac)
    {
        // Looks for an Animator on the object, then in its children, and adds one to the object as
        // a last resort.
        var anim = tarGo.GetComponent<Animator>();
        if (anim == null) {
            anim = tarGo.GetComponentInChildren<Animator>();
        }
        if (anim == null) {
            anim = tarGo.AddComponent<Animator>();
        }
        if (anim == null) {
            return;
        }
        anim.runtimeAnimatorController = rac;
        // Root motion is applied, and AlwaysAnimate keeps the Animator updating when its renderers
        // are not visible.
        anim.applyRootMotion = true;
        anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
    }

    /// <summary>モーション再生.</summary>
    /// <param name="tarGo">対象ゲームオブジェクト.</param>
    /// <param name="motNo">モーションNo.</param>
    public void SetMotion(GameObject tarGo, int motNo)
    {
        var anim = tarGo.GetComponent<Animator>();
        if (anim == null) {
            anim = tarGo.GetComponentInChildren<Animator>();
        }
        if (anim == null) {
            anim = tarGo.AddComponent<Animator>();
        }
        if (anim == null) {
            return;
        }
        // The value stays set; unlike RC_AdvCheck.SetMotion, nothing resets AnimNo afterwards.
        anim.SetInteger("AnimNo", motNo);
    }

    /// <summary>AssetBundlePath取得.</summary>
    /// <param name="info">BundleInfoModel.Param.</param>
    /// <returns>AssetBudlePath.</returns>
    public string GetAbPath(BundleInfoModel.Param info)
    {
        if (info == null) {
            return string.Empty;
        }
        // A version v and a path p give "/v/p".
        return "/" + info.Version + "/" + info.Path;
    }

    /// <summary>コーチのテクスチャをパッカーに追加.</summary>
    /// <param name="texPacker">パッカーObject.</param>
    /// <param name="texUni">制服Tex.</param>
    /// <param name="texFace">口周辺のTex.</param>
    /// <param name="texSkin">カスタマイズのTex.</param>
    public static void PackCoachTexture(TexturePacker texPacker, Texture2D texUni, Texture2D texFace, Texture2D texSkin)
    {
        // Adds the uniform, face and skin textures in that order, each with its own fixed
        // placement arguments.
        Texture2D tex2d;
        tex2d = texUni;
        texPacker.AddTex(tex2d, 0f, 1f, 1f);
        tex2d = texFace;
        texPacker.AddTex(tex2d, 0.5f, 0.5f, 1f);
        tex2d = texSkin;
        texPacker.AddTex(tex2d, 0f, 0.125f, 0.5f);
    }
}
