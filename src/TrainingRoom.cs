/*
 * Shows a player's 3D model in the training dialog: Setup must hand over the dialog before Start
 * runs, since Start reads its training data, loads the model under mPlayerRootGo and makes the
 * dialog's model image fully opaque.
 */
using UnityEngine;
using System.Collections.Generic;
using Soccer.UI.Dialog;
using Soccer.UIScene;

public class TrainingRoom : MonoBehaviour
{
    [SerializeField] private GameObject mPlayerRootGo;
    UI_PlayerTrainingDialog mMasterDlg;


    public void Setup( UI_PlayerTrainingDialog masterDlg )
    {
        mMasterDlg = masterDlg;
    }

    void Start()
    {
        SetupCharModel();

        var img = mMasterDlg.gameObject.transform.FindChild("Contents/PlayerModel/Char3DImage");

        if (img != null)
        {
            var rwImage = img.gameObject.GetComponent<UnityEngine.UI.RawImage>();
            // Opaque white shows the rendered model with no tint.
            rwImage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
    }

    void SetupCharModel()
    {
        var detailData = mMasterDlg.playerTrainingData.detailData;
        var charaLoadDataList = new List<CharaLoadData>();

        // positionType 4 loads charaLoadDataGK; every other value loads charaLoadDataPlayer.
        if (detailData.positionType == 4 )
        {
            charaLoadDataList.Add(detailData.charaLoadDataGK);
        }
        else
        {
            charaLoadDataList.Add(detailData.charaLoadDataPlayer);
        }

        // The result callback is empty, so a failed load is not reported here.
        Singleton<ChrModelManager>.I.LoadModels(
            (success) => {},
            this.mPlayerRootGo,
            charaLoadDataList,
            0
        );

        // The model is taken right after the load call and moved onto layer 8 along with its
        // children, as TransformTool.SetLayerNo is given.
        var playerGo =  Singleton<ChrModelManager>.I.GetModel( 0, 0 );

        TransformTool.SetLayerNo(playerGo.transform, 8);
    }
}
