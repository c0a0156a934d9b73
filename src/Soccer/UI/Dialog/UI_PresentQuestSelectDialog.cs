/*
 * Shows one candidate player at a time from mPlayersList with club name, card image, a rendered 3D
 * model, rarity stars and skill names. The user pages through the players with swipes or the arrow
 * buttons, and the chosen index goes out through onSubmit. The caller fills the public lists and
 * dictionaries, then calls Init, which builds the model loader, the display objects and the
 * optional tutorial overlay. Open comes after Init and shows that overlay only if Init created it.
 * mSelectPlayerIdx is the shared cursor that every refresh, swipe and club jump reads or moves.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using Soccer.Common;
using System;
using Soccer.UI.Tutorial;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// プレゼントクエストの対象者選択画面ダイアログ.
	/// </summary>
	public class UI_PresentQuestSelectDialog : UI_DialogAbstract
	{

        /// <summary>
        /// Filled by the caller before Init. Each entry's PersonId must be a key of mPersons, that
        /// person's TeamId a key of mTeams, and its skill ids keys of the skill dictionaries, or
        /// the Dictionary indexers throw.
        /// </summary>
        public List<Soccer.Common.CardModel.Param> mPlayersList;
	    /// <summary>
	    /// Init builds one tutorial overlay page per entry; a null or empty list means no overlay.
	    /// </summary>
	    public List<Soccer.Common.QuestStageCautionModelAbstract.Param> mEventList;
	    public Dictionary<int, Soccer.Common.TeamModel.Param> mTeams;
	    public Dictionary<int, Soccer.Common.PersonCustomModel.Param> mPersons;
        

	    public Dictionary<int, Soccer.Common.LeaderSkillModel.Param> mCaptainSkills;
	    public Dictionary<int, Soccer.Common.ActionSkillModel.Param> mActionSkills;

	    #region SerializeFild
#pragma warning disable 649
		[SerializeField]
		private RawImage mChrImage;
		
		[SerializeField]
		private GameObject mCardObj;
		
		[SerializeField]
		private Text mClubName;

		[SerializeField]
		private UI_SwipeController mSwipeCtrl;
		
		[SerializeField]
		private RectTransform mButtonLeft;
		
		[SerializeField]
		private RectTransform mButtonRight;
		
		/// <summary>
		/// キャプションテキスト.
		/// </summary>
		[SerializeField]
		private Text mCaptionText;
		
		[SerializeField]
		private Text mYearText;
		
        [SerializeField]
        private List<GameObject> mRarityStar;
		
		[SerializeField]
		private Text mCaptainSkillText;
		
		[SerializeField]
		private Text mActionSkillText;
		
		[SerializeField]
		private RectTransform mButtonChangeRT;

		private GameObject mLoadChr;
		
		/// <summary>
		/// 表示するキャラ
		/// </summary>
		private GameObject mDispChr;
#pragma warning restore 649
		#endregion

		private UI_TutorialOverlapDescription mDialog;

		private int mSelectPlayerIdx = 0;

		public Action onBack;

		public Action<int> onSubmit;
		
		public readonly string CaptionBase = "クラブの中から欲しい選手を獲得してください";
		
		protected override void Awake()
		{
			base.Awake();

			// The arrow is first moved 20 outward, and the tween target is computed from that
			// moved position. It therefore travels 30 inward and ends 10 inside its layout spot:
			// with x = 0 it runs from 20 to -10 over one second and restarts forever.
			var left = mButtonLeft;
			left.anchoredPosition = new Vector2(left.anchoredPosition.x + 20f, left.anchoredPosition.y);
			left.DOAnchorPos(new Vector2(left.anchoredPosition.x - 30f, left.anchoredPosition.y), 1f).SetLoops(-1);

			var right = mButtonRight;
			// Mirror of the left arrow: with x = 0 it runs from -20 to 10.
			right.anchoredPosition = new Vector2(right.anchoredPosition.x - 20f, right.anchoredPosition.y);
			right.DOAnchorPos(new Vector2(right.anchoredPosition.x + 30f, right.anchoredPosition.y), 1f).SetLoops(-1);
		}
		
		public override void Open ()
		{
			// Starts at 1.1 and pulses to 1.3 and back endlessly with sine easing.
			mButtonChangeRT.localScale = Vector3.one * 1.1f;
			mButtonChangeRT.DOScale(1.3f,1f).SetEase(Ease.InOutSine).SetLoops(-1,LoopType.Yoyo);
			// The swipe direction is inverted: a left swipe passes false, so the index moves
			// forward.
			mSwipeCtrl.onSwipe = (is_left) =>
			{
				OnChangePlayer(!is_left);
			};
			// Only Init sets mDialog, so Init has to run before Open for the overlay to appear.
			if(mDialog != null)
			{
				var path = AssetBundleManager.Tutorial.Tuto.CheckReporter();
				Singleton<AssetBundleManager>.I.LoadAsset(path, Path.GetFileName(path),(asset)=>
				{
					TutorialSO data = (TutorialSO)asset;
					if(data == null)
						return;
					//遷移途中で破棄した場合処理しない
					if(this == null || gameObject == null)	
						return;
					// The navi character comes from the loaded TutorialSO before the overlay
					// opens.
					mDialog.SetNaviChar(data.naviChrId);
					mDialog.Open();
				
					
				});
				
			}
			
		}
		
		/// <summary>
		/// 初期化
		/// </summary>
		public void Init()
		{
			// The loader object and the display object are paired here. SetPlayerInfo reads both,
			// so it cannot run before Init.
			mLoadChr = new GameObject();
			var load_chr = mLoadChr.AddComponent<RegistLoadChr>();
			load_chr.SetSingleModelSystem();
			mClubName.text = mTeams[mPersons[mPlayersList[mSelectPlayerIdx].PersonId].TeamId].Name;
			
			mDispChr = new GameObject();
			mDispChr.transform.position = new Vector3(0, 200, 0);
			var r = mDispChr.AddComponent<RegistDispChr>();
			mLoadChr.GetComponent<RegistLoadChr >().AddDispChr(r);
			
			mChrImage.enabled = true;
			
			// The display's render texture feeds the RawImage, which is how the 3D model appears
			// in the UI.
			mChrImage.texture = r.GetRenderTexture();
			
			if (mEventList != null && mEventList.Count > 0)
			{
				var tutoList = new List<TutorialMessage>(); 
				
				for (int i = 0; i < mEventList.Count; i++)
				{
					// Each caution message becomes a plain page with no anchors, arrows or image
					// and an empty end callback.
					tutoList.Add(new TutorialMessage
					{
						message = mEventList[i].Message,
                        is_anchor_left = false,
                        is_anchor_right = false,
                        is_upwindow = false,
                        is_arrow = false,
                        is_arrowup = false,
						image = null,
						end_message_callback = new UnityEngine.Events.UnityEvent()
					});
				}
				var go = Singleton<UIManager>.I.CreateDialog<UI_TutorialOverlapDescription>(ResourceInfo.UI.TutorialDialog.CreateTutorialOverlapDescription(), true);
				// The overlay is shown over a black backdrop at 50 percent alpha.
				go.SetData(tutoList, new Color(0,0,0,0.5f), ()=>{});
			
				mDialog = go;
			}

			// The club count is prefixed to the caption, so three teams give "3" followed by
			// CaptionBase.
			mCaptionText.text = mTeams.Count.ToString() + CaptionBase;

			SetPlayerInfo();
		}
	    
		public override void Close()
		{
			// mLoadChr is cleared after closing. Destroy below triggers OnDestroy, which calls
			// Close a second time, and that second pass then skips the loader.
			if (mLoadChr != null)
			{
				var load_chr = mLoadChr.GetComponent<RegistLoadChr >();
				if (load_chr != null)
				{
					load_chr.Close();
				}
				
				mLoadChr = null;
			}
			if (this != null && gameObject != null)
			{
				Destroy(this.gameObject);
				
			}

        }

        /// <summary>
        /// 破棄.
        /// </summary>
        public void OnDestroy()
        {
            Close();
        }
		
		/// <summary>
		/// Steps the cursor with wrap-around: with 5 players, left from 0 gives 4 and right from 4
		/// gives 0.
		/// </summary>
		public void OnChangePlayer(bool is_left)
		{
			if (is_left)
			{
				mSelectPlayerIdx--;
				
				if(mSelectPlayerIdx < 0)
				{
					mSelectPlayerIdx = mPlayersList.Count - 1;
				}
			}else
			{
				mSelectPlayerIdx++;
				
				if(mSelectPlayerIdx >  mPlayersList.Count - 1)
				{
					mSelectPlayerIdx = 0;
				}
			}
			Singleton<SoundUtil>.I.CallSysSE_ChangeDeck();
			SetPlayerInfo();
		}
		
		/// <summary>
		/// 戻るボタン（anroidのみ）押した時の処理
		/// </summary>
		public void OnButtonBackKey()
		{
			// Unity's bool conversion treats a destroyed overlay as false. The back key therefore
			// closes a live overlay first and only leaves the screen when none is present.
			if(mDialog)
			{
				mDialog.Close();
				return;
			}
			OnButtonBack();
		}
		
		/// <summary>
		/// 戻るボタン押した時の処理
		/// </summary>
		public void OnButtonBack()
		{
			Util.Action.Call(onBack);
		}
		
		/// <summary>
		/// 決定ボタン押した時の処理
		/// </summary>
		public void OnButtonDecide()
		{
			// The selected index is read when the fade-out callback runs, not when the button is
			// pressed.
			Singleton<UIManager>.I.UIFade.Out(()=>
			{
				Util.Action.Call(onSubmit,mSelectPlayerIdx);
			},0.12f);
		}

		/// <summary>
		/// 別のクラブに変更
		/// </summary>
		public void OnButtonChangeClubPlayers()
		{
			Singleton<SoundUtil>.I.CallSysSE_Tap();
			// Opens a club picker seeded with the current player's team and all of the source
			// data.
			var dialog = Singleton<UIManager>.I.CreateDialog<UI_SelectPlayersListForPQDialog>(ResourceInfo.UI.QuestDialog.CreateSelectPlayersListForPQDialog(),true);
			
			dialog.onClose = ()=>
			{
				dialog.Close();
			};
			
			// Jumps to the first player whose person belongs to the chosen team. If no player
			// matches, the cursor stays put, but the view is still refreshed.
			dialog.onSelectClubPlayers = (id)=>
			{
				dialog.Close();
				for (int i = 0; i < mPlayersList.Count; i++) {
					if(mPersons[mPlayersList[i].PersonId].TeamId == id)
					{
						mSelectPlayerIdx = i;
						break;
					}
				}
				SetPlayerInfo();
			};
			
			dialog.Init(mPersons[mPlayersList[mSelectPlayerIdx].PersonId].TeamId,mPlayersList,mPersons,mTeams);
			dialog.Open();

		}
		
		#region 選手詳細用
		
		
		/// <summary>
		/// 選手情報をセット
		/// </summary>
		public void SetPlayerInfo()
		{
			mClubName.text = mTeams[mPersons[mPlayersList[mSelectPlayerIdx].PersonId].TeamId].Name;
			
			var person = mPersons[mPlayersList[mSelectPlayerIdx].PersonId];

			mYearText.text = person.VersionId.ToString();

 			// The previous model is hidden before the loader is given the new person.
 			var dispChrScript = mDispChr.GetComponent<RegistDispChr>();
            dispChrScript.OffCharacter();

			
			mCardObj.SetActive(false);
			// Captured so the async card load can tell whether the user has moved on. If index 2
			// was requested and the user swiped to 3 before it arrived, the callback returns and
			// the card stays hidden until the load for 3 lands.
			var calledPlayerIdx = mSelectPlayerIdx;
			string path = AssetBundleManager.PlayerSprite.Card(mPlayersList[mSelectPlayerIdx].Id); 
			Singleton<AssetBundleManager>.I.LoadAsset(path,Path.GetFileName(path),(asset)=>
			{
				// Unity reports a destroyed component as null, so a load that finishes after the
				// dialog is gone does nothing.
				if (this == null)
				{
					return;
				}
			
				if(calledPlayerIdx != mSelectPlayerIdx)
				{
					return;
				}
				
				mCardObj.GetComponent<Image>().sprite = asset.CreateSpriteFromTexture2d();
				mCardObj.SetActive(true);
			});
			
			
			var load_chr = mLoadChr.GetComponent<RegistLoadChr >();
			load_chr.SetInfo(0,mPersons[mPlayersList[mSelectPlayerIdx].PersonId]);

            int rarity = mPlayersList[mSelectPlayerIdx].Rarity;
            // Turns on the leading stars. Rarity 3 with five star objects shows stars 0 to 2 and
            // hides 3 and 4; a rarity above the star count shows them all.
            for (int i = 0; i < mRarityStar.Count; i++)
            {
                if (i < rarity)
                {
                    mRarityStar[i].SetActive(true);
                }
                else
                {
                    mRarityStar[i].SetActive(false);
                }
            }

			// アクションスキル
			mActionSkillText.text = mActionSkills[mPlayersList[mSelectPlayerIdx].ActionSkillId].Name;
			
			// キャプテンスキル
			mCaptainSkillText.text = mCaptainSkills[mPlayersList[mSelectPlayerIdx].LeaderSkillId].Name;

			// Runs on every player change and asks Unity to release assets that nothing references
			// any more.
			Resources.UnloadUnusedAssets();
		}

		#endregion
		
	}
}
