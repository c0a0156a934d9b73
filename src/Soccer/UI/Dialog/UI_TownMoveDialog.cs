/*
 * Shows a floating confirm panel over the town object being placed and sends the placement to the
 * town screen. Create stores the object in the static targetTownObj and only then builds the
 * dialog, because Awake reads that field to pick which of two panels to keep. OnUpdate keeps the
 * kept panel pinned above the object each frame and enables its OK button only while the object is
 * buildable. Both buttons close the dialog and reopen the town menu, either at once or from the
 * callbacks of the request that the OK button starts.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;


/// <summary>
/// タウンページ上の 移動ダイアログの作成を行います
/// </summary>

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// Awake hides the town's special UI and Close shows it again, so every path out of this dialog
	/// goes through Close.
	/// </summary>
	public class UI_TownMoveDialog : UI_TownDialog
	{
        /// <summary>
        /// ターゲットになるオブジェクト
        /// </summary>
        public static TownObj targetTownObj;

//GameObject
        /// <summary>
        /// 地面更新用
        /// </summary>
        private TownCamera mCamScr;

		/// <summary>
		/// キャンセルを押した時のUIの親GameObject
		/// </summary>
		private GameObject mMoveCancelGo;

		/// <summary>
		/// 移動ボタンのスクリプト
		/// </summary>
		private Button mMoveBtnScr;

		/// <summary>
		/// 移動ボタンの親GameObject
		/// </summary>
		private GameObject mMoveGo;

		/// <summary>
		/// 表示対象のGameObject
		/// </summary>
		GameObject mMoveTarGo;

        /// <summary>
        /// Awake
        /// </summary>
		override protected void Awake()
		{
            var camObj = GameObject.Find("TownCamera");
            if (camObj != null)
            {
                mCamScr = camObj.GetComponent<TownCamera>();
            }

            // Both panels are looked up before either is destroyed, so the Find calls still see
            // both children.
            mMoveCancelGo = TransformTool.GetTargetTransformEquals(transform, "MoveCancelPanel").gameObject;
            mMoveGo = TransformTool.GetTargetTransformEquals(transform, "MovePanel").gameObject;

            //新規追加アイテムだったら消す
            if (targetTownObj != null && targetTownObj.IsNewItem == true)
            {
                Destroy(mMoveGo);
                mMoveTarGo = mMoveCancelGo;
                
            }
            else
            {
                Destroy(mMoveCancelGo);
                mMoveTarGo = mMoveGo;
            }

            // mMoveBtnScr is taken from the panel that is kept, so it refers to the visible button.
            var moveBtnObj = TransformTool.GetTargetTransformEquals(mMoveTarGo.transform, "Btn_MoveOk").gameObject;
			mMoveBtnScr = moveBtnObj.GetComponent<Button>();
            
            if (targetTownObj != null)
            {
                Vector3 pos = mCamScr.GetScreenPos(targetTownObj.transform.position);
                // The first position is lifted by a height scaled to the screen: 150 pixels at a
                // screen height of 800, or 300 at 1600. The panel then stays hidden until OnUpdate
                // moves it.
                mMoveTarGo.transform.position = new Vector3(pos.x, pos.y + (Screen.height / 800.0f * 150.0f), 0);
                mMoveTarGo.SetActive(false);
            }
            // ShowSpUI is called on mTownScr only after base.Awake has run.
            base.Awake();

            //天地を非表示にする
            mTownScr.ShowSpUI(false);
            
		}

        /// <summary>
        /// 更新処理
        /// </summary>
		override protected void OnUpdate()
		{
            if(targetTownObj == null)
            {
                return;
            }
            // mMoveTarGo can become null if the panel is destroyed while the dialog lives. The
            // checks stop the update from touching it then.
            if(gameObject == null || mMoveTarGo == null)
            {
                return;
            }


            // Each frame the panel follows a point 6 world units above the object, using the
            // special-UI projection rather than the one used in Awake.
            Vector3 pos = mCamScr.GetSPUIScreenPos(targetTownObj.transform.position + new Vector3(0.0f,6.0f,0.0f));
            mMoveTarGo.transform.position = new Vector3(pos.x, pos.y,0);

            // The panel is shown on the first frame that has a position, so it never appears at
            // the spot set in Awake.
            if (mMoveTarGo.activeSelf == false)
            {
                mMoveTarGo.SetActive(true);
            }

            // Positioning still runs while this dialog's own object is inactive. Only the button
            // state update is skipped.
            if (gameObject.activeSelf == false)
            {
                return;
            }

            if (mMoveBtnScr != null &&
                targetTownObj != null)
            {

                // With IsBuildable false, the OK button cannot be pressed, so the request branches
                // below run only for a placement that was buildable on the last active frame.
                if (targetTownObj.IsBuildable == true)
                {
                    mMoveBtnScr.interactable = true;
                }
                else
                {
                    mMoveBtnScr.interactable = false;
                }
   
            }
            
		}

        /// <summary>
        /// Open
        /// </summary>
		public override void Open()
		{
		}

        /// <summary>
        /// 閉じる
        /// </summary>
		override public void Close()
		{
            //天地を表示にする
            mTownScr.ShowSpUI(true);

            // This restores the special UI hidden in Awake before the base class closes the
            // dialog.
            base.Close();

        }

        /// <summary>
        /// バックボタンを押しました
        /// </summary>
		override public void OnBackButton()
		{
            // マイタウンに戻ります
            Close();
            // The object's move is cancelled after the dialog has closed. A combination building
            // also gets a message built from its name and a translated text.
            if (targetTownObj != null)
            {
                targetTownObj.SetMoveCancel();

                //複合施設だったら、メッセージを表示する
                if (targetTownObj.IsCombinationBuild == true)
                {
                    Singleton<UIManager>.I.UIDialog.Show(
                          targetTownObj.TownBuilding.Name + Singleton<TextManager>.I.Translate(Lang.TOWN_COMBINATION_KEEP),
                          null,
                          null);
                }
            }
            // The town menu is reopened whether or not there was a target.
            UI_TownMenuDialog.Create();
        }

        /// <summary>
        /// ボタンを押しました
        /// </summary>
        /// <param name="obj"></param>
		public void OnClickButton(UnityEngine.Object button)
		{
			if (button == null)
			{
				return;
			}

			// The choice is made by the clicked object's name, so the button GameObjects must keep
			// the names "Btn_Ng" and "Btn_MoveOk". Any other name does nothing.
			switch (button.name)
			{
                case "Btn_Ng":
                    //マイタウンに戻ります
                    Singleton<SoundUtil>.I.CallSE(SoundUtil.SE.TAP_BUTTON);
                    OnBackButton();
                    break;
                case "Btn_MoveOk":
                    {
                        Singleton<SoundUtil>.I.CallSysSE_Tap();
                        // The dialog closes before any request is sent, so the callbacks run with
                        // this dialog already gone and must not rely on its instance fields.
                        Close();

                        // Without a target or a town screen no request can be sent. The move is
                        // cancelled if there is an object, and the menu comes back.
                        if (targetTownObj == null || mTownScr == null)
                        {
                            if (targetTownObj != null)
                            {
                                targetTownObj.SetMoveCancel();
                            }

                            //新規アイテムやったら閉じる
                            UI_TownMenuDialog.Create();

                            return;
                        }

                        // IsBuildWait stays true while a request is pending. Every callback below
                        // clears it.
                        targetTownObj.IsBuildWait = true;

                        //引数のObjが倉庫に保管してあったら、取り出しを行うう
                        if (targetTownObj.IsBuildInStore == true)
                        {

                            // This path is for an object kept in the store and sends a pickup
                            // request. The first callback plays the installation sound. The second
                            // cancels the move. Both reopen the menu.
                            mTownScr.SendRequestPickup(targetTownObj,

                                () =>
                                {
                                    //SE再生, インストール音だけを流す
                                    Singleton<SoundUtil>.I.CallSysSE_Town_Installation();

                                    //新規アイテムやったら閉じる
                                    UI_TownMenuDialog.Create();
                                    if (targetTownObj != null)
                                    {
                                        targetTownObj.IsBuildWait = false;
                                    }
                                }
                                ,
                                () =>
                                {
                                    if (targetTownObj != null)
                                    {
                                        targetTownObj.SetMoveCancel();
                                    }
                                    //新規アイテムやったら閉じる
                                    UI_TownMenuDialog.Create();
                                    if (targetTownObj != null)
                                    {
                                        targetTownObj.IsBuildWait = false;
                                    }
                                }
                            );

                        }
                        //施設が土地代だけで買える施設でしたら、ダイヤを使い、建設するか問い合わせる
                        else if (targetTownObj.TownBuilding.LevelUpGoldOnly == 1)
                        {
                            // When LevelUpGoldOnly is 1, the build is asked for through the
                            // object's own diamond-based immediate build request. The callbacks
                            // have the same shape as the other branches.
                            targetTownObj.SetReqBuildNowByDia(
                                () =>
                                {
                                    //SE再生, インストール音だけを流す
                                    Singleton<SoundUtil>.I.CallSysSE_Town_Installation();

                                    //新規アイテムやったら閉じる
                                    UI_TownMenuDialog.Create();
                                    if (targetTownObj != null)
                                    {
                                        targetTownObj.IsBuildWait = false;
                                    }
                                }
                                ,
                                () =>
                                {
                                    if (targetTownObj != null)
                                    {
                                        targetTownObj.SetMoveCancel();
                                    }


                                    //新規アイテムやったら閉じる
                                    UI_TownMenuDialog.Create();
                                    if (targetTownObj != null)
                                    {
                                        targetTownObj.IsBuildWait = false;
                                    }
                                }
                            );
                        }
                        //引数のObjのモノを移動する
                        else
                        {

                            // Any other object is sent as a build or move request to the town
                            // screen.
                            mTownScr.SendRequestBuildOrMove(targetTownObj,

                                () =>
                                {
                                    //SE再生, インストール音だけを流す
                                    Singleton<SoundUtil>.I.CallSysSE_Town_Installation();

                                    
                                    //新規アイテムやったら閉じる
                                    UI_TownMenuDialog.Create();
                                    if (targetTownObj != null)
                                    {
                                        targetTownObj.IsBuildWait = false;
                                    }
                                }
                                ,
                                () =>
                                {
                                    if (targetTownObj != null)
                                    {
                                        targetTownObj.SetMoveCancel();
                                    }
                                    //新規アイテムやったら閉じる
                                    UI_TownMenuDialog.Create();
                                    if (targetTownObj != null)
                                    {
                                        targetTownObj.IsBuildWait = false;
                                    }
                                }
                            );
                        }
                        
                        
                        
                        // Each of the three branches ends the same way: the menu dialog is created
                        // again and IsBuildWait goes back to false.
                        break;
                    }
			}
		}

        /// <summary>
        /// 生成関数
        /// </summary>
		public static void Create(TownObj targetTownObj)
		{
            // Any open dialog is closed first, so this dialog is not stacked on top of another.
            UI_DialogAbstract existingDlg = Singleton<UIManager>.I.GetCurrentDialog();
            if (existingDlg != null)
            {
                Singleton<UIManager>.I.CloseAllDialog();
            }
            // The field must be set before CreateDialog, because Awake on the new instance reads
            // it while it is being created.
            UI_TownMoveDialog.targetTownObj = targetTownObj;

            // ダイアログ生成
            Singleton<UIManager>.I.CreateDialog<UI_TownMoveDialog>(Soccer.Common.ResourceInfo.UI.TownDialog.CreateTownMoveDialog(), true);
		}
	}
}
