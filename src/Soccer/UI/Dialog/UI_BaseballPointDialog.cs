/*
 * Dialog that lists baseball status items as a column of rows. ShowDialog creates it from a
 * resource path, fills it with Init and then calls Open, which scales the window in from the zero
 * scale set in Awake. The back button and CloseDialog scale the window out and destroy the dialog
 * once that tween completes.
 */
using System.Collections.Generic;
using Soccer.Common;
using Soccer.UI.Dialog;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// ポイントダイアログ
    /// </summary>
    public class UI_BaseballPointDialog : UI_DialogAbstract
    {
        [SerializeField] GameObject m_Window;
        [SerializeField] GameObject nodePreafabOdd;
        [SerializeField] GameObject nodePreafabEven;
        [SerializeField] GameObject nodeParent;

        /// <summary>
        /// ダイアログを開く
        /// </summary>
        public static void ShowDialog(List<UserBaseballStatusInfoModel.Param> param)
        {          
            var dialog = UIManager.I.CreateDialog<UI_BaseballPointDialog>(
                new ResourceInfo("UI/Dialog/Quest/UI_BaseballPointDialog"), true);
            // Init runs before Open, so the rows exist before the window grows in.
            dialog.Init(param);
            dialog.Open();
        }

        /// <summary>
        /// ダイアログを開く OverRide
        /// </summary>
        public override void Open()
        {
            // Grows the window from the zero scale set in Awake to full size in 0.2 s.
            m_Window.transform.DOScale(Vector3.one, 0.2f);
        }

        /// <summary>
        /// ダイアログを閉じる Overide
        /// </summary>
        public override void Close()
        {
            // Destroys at once with no animation; CloseDialog is the animated path that ends here.
            Destroy(this.gameObject);
        }

        void Awake(){
            base.Awake();
            // Both prefabs act as hidden templates; Init activates each clone it makes.
            nodePreafabEven.SetActive(false);
            nodePreafabOdd.SetActive(false);
            m_Window.transform.localScale = Vector3.zero;
        }


        /// <summary>
        /// 戻るボタン が押下時の処理
        /// </summary>
        public override void OnBackButton()
        {
            CloseDialog();
        }

        /// <summary>
        /// ダイアログ 閉じるボタン
        /// </summary>
        public void CloseDialog()
        {
            m_Window.transform.DOScale(Vector3.zero, 0.2f)
            .OnComplete(() => {
                this.Close();
            });
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init( List<UserBaseballStatusInfoModel.Param> mParam)
        {
            // プレハブを生成
            for (int i = 0; i < mParam.Count; i++) {
                var param = mParam[i];
                GameObject node;

                // Rows alternate templates by index: rows 0, 2 and 4 use the even prefab, rows 1
                // and 3 the odd one.
                if(i%2 == 0){
                    node = Instantiate(nodePreafabEven);
                }else{
                    node = Instantiate(nodePreafabOdd);                    
                }
                // プレハブを生成
                node.SetActive(true);
                nodeParent.SetChild(node);
                // Scale is reset to one after the row is attached under nodeParent.
                node.transform.localScale = Vector3.one; 
                // Passes the item, its number and the "× {0}" format to the row component.
                node.GetComponent<UI_Result_TechnicNode>().SetData(param.Item,param.Number,"× {0}");
            }
        }
    }
}
