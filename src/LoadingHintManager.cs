/*
 * Rotates through the loading-hint bundles. SetupAB collects the bundle entries whose names start
 * with "LoadingData" and restores a saved position, so it must run before LoadFromCache, which
 * reads infoModels. LoadFromCache loads the entry at that position, hands it to the caller as a
 * LoadingSO, and then advances and saves the position so the next call shows the next hint.
 */
using UnityEngine;
using System.Collections.Generic;
using Soccer.Common;
using System.IO;

public class LoadingHintManager : Singleton<LoadingHintManager>
{
    public bool downLoadInitFlag = false;

    private const string loadingHintSaveName = "LoadingHint_No";
    private List<BundleInfoModel.Param> infoModels;
    /// <summary>
    /// Index of the next hint in infoModels, saved under loadingHintSaveName so the rotation
    /// carries on across runs.
    /// </summary>
    private int count = 0;
    public List<string> GetNotLoadData()
    {
        return null;
    }

    public List<BundleInfoModel.Param> GetBundleInfos()
    {
        return null;
    }

    
    public void GetLoadingHint(int id, System.Action<LoadingSO> callback)
    {
    }
    

    public void SetupAB(System.Action callback)
    {
        AssetBundleManager.I.LoadCollectInit();
        infoModels = AssetBundleManager.I.GetBundleInfoByStartWith("LoadingData", AssetBundleManager.VERSION_INFO_JSON.LOADING_VERSION);
        downLoadInitFlag = true;
        count = SaveData.GetInt(SaveData.CommonSaveDataKey, loadingHintSaveName, 0);
        if (callback != null)
        {
            callback();
        }
    }

    public void LoadFromCache( System.Action<LoadingSO> callback)
    {
        // A saved index that is out of range wraps back to 0. For example, count 5 with 5 entries
        // loads entry 0.
        if (count >= infoModels.Count || count < 0)
        {
            count = 0;
        } 
        var model = infoModels[count];
        AssetBundleManager.I.LoadAsset<Object>(model, Path.GetFileName(model.Path), (asset) =>
        {
            if (asset != null)
            {
                var lso = (LoadingSO)asset;
                Soccer.Common.Util.Action.Call<LoadingSO>(callback, lso);
            }
            // The index advances even when the asset came back null, so that entry is passed over
            // next time.
            count++;
            SaveData.SetInt(SaveData.CommonSaveDataKey, loadingHintSaveName, count);
            SaveData.Save();
        }, "prefab");
    }

}
