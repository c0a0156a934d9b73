/*
 * Announces a newly unlocked feature along with its model. ShowGetNewFeature runs as a coroutine.
 * It loads the result jingles and the model's asset bundle, plays a jingle, shows the model, and
 * opens the dialog with a scale tween. It then waits for OnButtonOK, optionally triggers the
 * model's Next animation, and closes the dialog before hiding the model. Awake deactivates the
 * object, so it has to be active again before the coroutine starts its inner wait.
 */
using DG.Tweening;
using Soccer.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新機能、新しいモデルアンロック
/// </summary>
public class UI_GetNewFeatureDialog : MonoBehaviour
{


    [SerializeField]
    private Text mMessage;

    [SerializeField]
    private RectTransform mDialog;
    /// <summary>
    /// Set only by OnButtonOK and cleared when the wait begins.
    /// </summary>
    private bool nextFlg = false;

    public void OnButtonOK()
    {
        nextFlg = true;
    }

    private IEnumerator WaitForOkClick()
    {
        // Clearing the flag here discards any OK tap made before the dialog finished opening.
        nextFlg = false;
        while (!nextFlg)
        {
            yield return null;
        }
    }

    // 初期化
    void Awake()
    {
        //最初は消しておく
        this.gameObject.SetActive(false);

    }
    /// <summary>
    /// 開始メソッド
    /// </summary>
    public IEnumerator ShowGetNewFeature(string msg, ModelUIManager.ModelType modelType, bool isHideAnim = false)
    {
        // The dialog starts collapsed to zero height until loading is done.
        mDialog.localScale = new Vector3(1, 0, 1);
        mMessage.text = msg;
        bool isWait = true;
        //サウンドを読み込む
        Singleton<AssetBundleManager>.I.LoadCollectInit();
        var soundListLoadTarget = new System.Collections.Generic.List<BundleInfoModel.Param>();
        Singleton<SoundUtil>.I.AddCollectSoundAppends(AssetBundleManager.ResultDialogJingles());
        Singleton<ModelUIManager>.I.AddAssetBundlesLoadCollectAppend(new System.Collections.Generic.List<ModelUIManager.ModelUIDataFromAssetBundle>
        {
            new ModelUIManager.ModelUIDataFromAssetBundle(modelType, 1, 0, 1)
        });

        // The load callback clears isWait. Until it runs, the loop below yields every frame.
        Singleton<AssetBundleManager>.I.LoadCollectLoad(
            (BundlePointers ptr) =>
            {
            //ロードおわった

            isWait = false;
            });

        while (isWait)
        {
            yield return null;
        }
        Singleton<SoundUtil>.I.CallJingle("jingle_106");
        Singleton<SoundUtil>.I.MuteBgmTime(1.66f, 0.25f, 0.25f, 0);

        Singleton<ModelUIManager>.I.RequestShow(modelType);

        mDialog.DOScaleY(1, 0.25f);
        // This wait matches the 0.25 s open tween, so OK is only accepted once the dialog is fully
        // open.
        yield return new WaitForSeconds(0.25f);

        yield return StartCoroutine(WaitForOkClick());

        // With isHideAnim set, the model gets the Next trigger before the dialog shrinks.
        if (isHideAnim)
        {
            Singleton<ModelUIManager>.I.SetAnimationTrigger(modelType, "Next");
        }


        mDialog.DOScaleY(0, 0.25f);
        yield return new WaitForSeconds(0.25f);

        // The model is hidden only after the 0.25 s close tween has had time to finish.
        Singleton<ModelUIManager>.I.RequestHide(modelType);
    }

}
