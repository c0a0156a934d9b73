/*
 * Lists helper candidates as friend nodes and reports the chosen helper id, or a cancel, through
 * callbacks after a screen fade. Open hides the footer toggles and starts two coroutines: one
 * turns the footer back on after a second, and one counts down mWaitFrame. The back and select
 * handlers do nothing until that count has run out. Init builds one node per entry and, outside
 * NPC battles, puts a no-helper entry at the top.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Soccer.Common;
using DG.Tweening;
using Soccer.UI.Tutorial;

namespace Soccer.UI.Dialog
{
    using Common = Soccer.Common;
    public class UI_HelperSelectDialog : UI_DialogAbstract
    {
        /// <summary>
        /// Nodes in creation order, matching the order of the list passed to Init.
        /// </summary>
        private List<UI_FriendNode>     mHelperList;

        GameObject mHelperListParent;
        UI_ListNodeController mHelperNodeCtrl;

        public System.Action<int> onSubmit;
        public System.Action      onCancel;
        public System.Action<FriendModel.Param> onClickPlayerIcon;

        /// <summary>
        /// Input gate counted down once per frame by InputOn. The back and select handlers act only
        /// once it reaches 0, about ten frames after Open. If Open never runs, they never act.
        /// </summary>
        private int                 mWaitFrame  = 10;

        #region MonoBehaviour Methods.
        protected override void Awake()
        {
            base.Awake();
            mHelperList = new List<UI_FriendNode>();

            mHelperListParent = this.transform.FindChild("Contents/ScrollView/Content").gameObject;
            mHelperNodeCtrl = this.mHelperListParent.transform.FindChild("UI_FriendNode").GetComponent<UI_ListNodeController>();
        }
        #endregion

        public override void Open()
        {
            // チュートリアル中なら助っ人を自動選択してタグを押させる
            TutorialProgress.FirstHelper();

            // フッター非表示
            Common.UIManager.I.UIFooter.SetToggleAllOff();

            // FooterOn undoes the footer hiding above after one second, and InputOn opens the
            // input gate.
            this.StartCoroutine(FooterOn());
            this.StartCoroutine(InputOn());
            Common.UIManager.I.UIFade.In();
        }

        IEnumerator FooterOn()
        {
            yield return new WaitForSeconds(1.0f);

            // The check against null here uses Unity's destroyed-object test, so a dialog closed
            // within the second does not touch the footer.
            if(this != null)
            {
                // フッター表示
                Common.UIManager.I.UIFooter.SetToggleAllOn();
            }
        }

        IEnumerator InputOn()
        {
            while (true)
            {
                // The loop stops if the dialog is destroyed. Otherwise it decrements until
                // mWaitFrame drops below 0.
                if(this == null || this.gameObject == null)
                {
                    break;
                }

                mWaitFrame--;
                if(mWaitFrame < 0)
                {
                    break;
                }

                yield return null;
            }
        }

        public override void Close()
        {
            // The footer is switched back on here as well, so closing before FooterOn fires still
            // leaves it visible.
            Common.UIManager.I.UIFooter.SetToggleAllOn();
            Destroy(this.gameObject);
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        /// <param name="list_data">助っ人のリスト.</param>
        /// <param name="isNpc">助っ人が「NPC戦」かどうか</param>
        public void Init( 
            List<FriendModel.Param> list_data,
            bool isNpc = false)
        {
            // The no-helper entry is added only outside NPC battles. It goes at index 0 when the
            // list is empty or its first entry is not already that entry, so repeated Init calls
            // on the same list do not stack duplicates.
            if (!isNpc)
            {
                // リスト先頭に「助っ人無しの選択肢」を追加
                //  空だったらそれだけ追加
                if (0 == list_data.Count || list_data[0].UserId != UIScene.UI_Quest.NO_HELPER_ID)
                {
                    // This changes the caller's list in place, so the caller sees the extra first
                    // entry too.
                    list_data.Insert(0, new FriendModel.Param()
                    {
                        userCommon = new UserCommonModel.Param() { Id = UIScene.UI_Quest.NO_HELPER_ID }
                    });
                }
            }

            foreach (FriendModel.Param param in list_data)
            {
                GameObject node_obj = mHelperNodeCtrl.Create();
                node_obj.SetActive(true);

                UI_FriendNode ctrl = node_obj.GetComponent<UI_FriendNode>();
                ctrl.SetFrindNodeData(param, isNpc);

                ctrl.onSelectedCallBack = OnButtonSelectHelper;
                // Only entries with a positive UserId get the player icon callback. Others,
                // including any with an id of 0 or less, get none.
                if (param.UserId > 0)
                {
                    ctrl.onClickPlayerIconCallBack = onClickPlayerIcon;
                }

                mHelperList.Add(ctrl);
            }
        }

        /// <summary>
        /// cancelボタンが押されたときのリソース
        /// </summary>
        public void OnButtonBack()
        {
            if (mWaitFrame > 0)
            {
                return;
            }

            // Back fades out, fades straight back in and then reports cancel. Select fades out and
            // reports the id without fading back in, leaving the next screen to handle the fade.
            UIManager.I.UIFade.Out(() =>
            {
                UIManager.I.UIFade.In();
                Util.Action.CallOnce(ref onCancel);
            });
        }

        /// <summary>
        /// ヘルパー選択が押されたときのリソース
        /// </summary>
        /// <param name="helper_id">Helper identifier.</param>
        public void OnButtonSelectHelper(int helper_id )
        {
            if (mWaitFrame > 0)
            {
                return;
            }

            UIManager.I.UIFade.Out(() =>
            {
                Util.Action.CallOnce(ref onSubmit, helper_id);
            });
        }

        /// <summary>
        /// 表示切替ボタン
        /// </summary>
        public void OnButtonChangeView()
        {
            for(int i = 0; i < mHelperList.Count; i++)
            {
                mHelperList[i].ChangeViewMode(i == 1);
            }
        }
    }
}
