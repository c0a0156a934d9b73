/*
 * Runs the in-match substitution screen. Init splits the player list into field and bench node
 * grids, placing field nodes by the deck's formation coordinates. Each drop of a bench player on a
 * field node reports back through OnChangePlayer. That call appends the pair to mChangeResult and
 * updates the remaining-change counter, the reset/submit buttons and whether the bench still
 * accepts drags. Submit hands the accumulated result to onSubmit. Reset rebuilds the grids and
 * clears the pending changes. A navigation character model is rendered into a RawImage and torn
 * down on close or destroy.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using System;
using indigo.SoundManager;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
	public class UI_PlayerChangeDialog : UI_DialogAbstract
	{
		/// <summary>
		/// Swaps made so far, in the order they happened. The list is cleared on reset.
		/// </summary>
		private ChangePlayerResult mChangeResult;
		/// <summary>
		/// Substitutions allowed for this session, as passed to Init.
		/// </summary>
		private int mRestChangeNum;
		/// <summary>
		/// Substitutions made since the last Init or reset.
		/// </summary>
		private int mChangeNum;

		private List<PlayerChangeData> mPlayerList;

		private Soccer.Common.UserDeckMatchModel.Param deck;
		
		private PlayerChangeNode[] mFieldPlayerList;
		
		[SerializeField]
		private PlayerChangeNode[] mBenchPlayerList;
		
		[SerializeField]
		private UI_SpriteNum mSpriteRestChangeNum;
		
		[SerializeField]
		private GameObject mFieldGrid;

		[SerializeField]
		private CanvasGroup mBenchCanvasGroup;

		[SerializeField]
		private GameObject mBenchGrid;
		
		[SerializeField]
		private RectTransform mArrow;
		
		private Sequence mArrowMotionSequence;

		[SerializeField]
		private PlayerChangeNode mMovingNode;
		
		private UnityEngine.UI.Button mResetButton;
		private UnityEngine.UI.Button mSubmitButton;

		public Action onBack;
		public Action<ChangePlayerResult> onSubmit;

		private int teamId;
		private bool hasHelper;

		protected GameObject mNaviModel;
		[SerializeField]
		protected RawImage mNaviRawImage;

		protected override void Awake()
		{
			base.Awake();
			mChangeResult = new ChangePlayerResult();
			mChangeResult.changedList = new List<ChangePlayerResult.ChangePlayer>();
			
			// Grids are read from the scene hierarchy here, replacing any serialized bench array.
			mFieldPlayerList = mFieldGrid.GetComponentsInChildren<PlayerChangeNode>();
			mBenchPlayerList = mBenchGrid.GetComponentsInChildren<PlayerChangeNode>();
			mChangeNum = 0;
		}

		#region implemented abstract members of UI_DialogAbstract
		
		/// <summary>
		/// Builds a looping arrow bob: 10 units left over one second, then back over one second,
		/// then a restart. Reset and submit start disabled until a change is made.
		/// </summary>
		public override void Open ()
		{
			// 矢印の移動モーションを設定
			mArrowMotionSequence = DOTween.Sequence();
			mArrowMotionSequence.Append(mArrow.DOAnchorPos(new Vector2(mArrow.anchoredPosition.x - 10.0f, mArrow.anchoredPosition.y),1.0f,false));
			mArrowMotionSequence.Append(mArrow.DOAnchorPos(new Vector2(mArrow.anchoredPosition.x, mArrow.anchoredPosition.y),1.0f,false));
			mArrowMotionSequence.AppendCallback(()=>{mArrowMotionSequence.Restart(true);});
			
			mResetButton = transform.FindChild("Contents/ButtonReset").GetComponentInChildren<UnityEngine.UI.Button>();
			mResetButton.interactable = false;
			mSubmitButton = transform.FindChild("Contents/ButtonSubmit").GetComponentInChildren<UnityEngine.UI.Button>();
			mSubmitButton.interactable = false;
		}
		
		/// <summary>
		/// Destroys the navi render model through the tutorial helper before destroying the dialog,
		/// and nulls it so OnDestroy does not touch it again.
		/// </summary>
		public override void Close ()
		{
			if (mNaviModel != null) {
				Soccer.UI.Tutorial.UI_TutorialOverlapDescription.DestroyRenderNaviChar(mNaviModel);
			}
			mNaviModel = null;
			Destroy(this.gameObject);
		}
		
		#endregion

		/// <summary>
		/// Cleans up the navi model only when the dialog was destroyed without going through Close.
		/// </summary>
		public void OnDestroy()
		{
			if (mNaviModel != null) {
				Destroy (mNaviModel);
			}
			mNaviModel = null;
		}

		/// <summary>
		/// deck and hasHelper are stored so OnResetButton can rebuild the same layout.
		/// </summary>
		public void Init(int rest_change_num, List<PlayerChangeData> player_list, int navi_id, Soccer.Common.UserDeckMatchModel.Param deck, bool hasHelper)
		{
			this.deck = deck;
			this.hasHelper = hasHelper;
			
			mPlayerList = player_list;
			mRestChangeNum = rest_change_num;
			
			// ChangeRestChangeNum null-checks the buttons, so Init may run before Open has found
			// them.
			InitPlayerChangeList(deck, hasHelper);
			ChangeRestChangeNum();

			// ナビキャラの描画
			mNaviModel = new GameObject();

			Soccer.UI.Tutorial.UI_TutorialOverlapDescription.SetupDefaultRenderNaviChar(mNaviModel, this.mNaviRawImage, -1, null);
		}

		/// <summary>
		/// Field slots beyond the field count and bench slots beyond the shown bench count are
		/// hidden. Only field nodes receive the change callback; bench nodes only get the shared
		/// moving node for dragging.
		/// </summary>
		private void InitPlayerChangeList(Soccer.Common.UserDeckMatchModel.Param deck, bool helper)
		{
			List<PlayerChangeData> fieldList = mPlayerList.FindAll(x => !x.isBench);
			List<PlayerChangeData> benchList = mPlayerList.FindAll(x => x.isBench == true);
			
			for (int i = 0, n = mFieldPlayerList.Length; i < n; i++)
			{
				mFieldPlayerList[i].SetForcus(false);
				if (i < fieldList.Count)
				{
					int idx = fieldList[i].idx;
					mFieldPlayerList[i].gameObject.SetActive(true);
					mFieldPlayerList[i].SetData(fieldList[i]);
					mFieldPlayerList[i].moveObj = mMovingNode;
					mFieldPlayerList[i].onChangePlayer = new Action<int,int>(OnChangePlayer);
					// Deck coordinates are treated as 0–100 and flipped vertically into anchor
					// space. For example, x 50 and z 20 give the anchor (0.5, 0.8).
					Vector2 FormPos = new Vector2(deck.GetPositionX(idx), deck.GetPositionZ(idx)) / 100.0f;
					FormPos.y = 1 - FormPos.y;
					// The first field slot ignores the deck and is pinned just below the bottom
					// centre of the grid.
					if (i == 0)
					{
						FormPos = new Vector2(0.5f, -0.06f);
					}
					mFieldPlayerList[i].GetComponent<RectTransform>().anchorMax = FormPos;
					mFieldPlayerList[i].GetComponent<RectTransform>().anchorMin = FormPos;
				}
				else
				{
					mFieldPlayerList[i].gameObject.SetActive(false);
				}
			}
			
			for (int i = 0, n = mBenchPlayerList.Length; i < n; i++)
			{
				mBenchPlayerList[i].SetForcus(false);
				int listNum = benchList.Count;
				// Without a helper, the last bench entry is not shown. For example, five bench
				// players give four visible slots.
				if (!helper)
				{
					listNum -= 1;
				}
				
				if (i < listNum)
				{
					mBenchPlayerList[i].gameObject.SetActive(true);
					mBenchPlayerList[i].SetData(benchList[i]);
					mBenchPlayerList[i].moveObj = mMovingNode;
				}
				else
				{
					mBenchPlayerList[i].gameObject.SetActive(false);
				}
			}
			
			if (mChangeResult.changedList.Count > 0)
			{
				mChangeResult.changedList.Clear();
			}
			mChangeNum = 0;
		}
		
		/// <summary>
		/// For example, 3 allowed with 1 made shows 2. When none remain, the bench group stops
		/// taking raycasts, so no further drags can start.
		/// </summary>
		private void ChangeRestChangeNum()
		{
			mSpriteRestChangeNum.Value = mRestChangeNum - mChangeNum;
			if (null != mResetButton)
			{
				mResetButton.interactable = 0 < mChangeNum;
			}
			if (null != mSubmitButton)
			{
				mSubmitButton.interactable = 0 < mChangeNum;
			}
			mBenchCanvasGroup.blocksRaycasts = (mRestChangeNum == mChangeNum) ? false:true;
		}
		
		/// <summary>
		/// Leaving after confirmation fires onBack without applying the pending changes.
		/// </summary>
		public override void OnBackButton()
		{
			UI_ConfirmDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmDialog(),true);
			dialog.SetCallback(() =>
				{
					dialog.Close();
					Soccer.Common.Util.Action.CallOnce(ref onBack);
				},
				() =>
				{
					dialog.Close();
				}
			);
			dialog.message.text = "選手交代を中止します\nよろしいですか？";
			dialog.Open();
		}
		
		/// <summary>
		/// Passes the current mChangeResult to onSubmit after confirmation. It is not copied, so
		/// later resets clear the same list.
		/// </summary>
		public void OnSubmitButton()
		{
			UI_ConfirmDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmDialog(),true);
			dialog.SetCallback(() =>
				{
					dialog.Close();
					Soccer.Common.Util.Action.CallOnce(ref onSubmit, mChangeResult);
				},
				() =>
				{
					dialog.Close();
				}
			);
			dialog.message.text = "選手交代を確定します\nよろしいですか？";
			dialog.Open();
		}

		
		/// <summary>
		/// After confirmation, the grids are rebuilt from the stored deck and the counter and
		/// buttons are refreshed.
		/// </summary>
		public void OnResetButton()
		{
			UI_ConfirmDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmDialog(),true);
			dialog.SetCallback(() =>
				{
					dialog.Close();
					InitPlayerChangeList(deck, hasHelper);
					ChangeRestChangeNum();
				},
				() =>
				{
					dialog.Close();
				}
			);
			dialog.message.text = "選手交代をリセットします\nよろしいですか？";
			dialog.Open();
		}
		
		/// <summary>
		/// Invoked by a field node with the bench and field indices of a swap. It plays the system
		/// sound, records the pair and updates the counter.
		/// </summary>
		public void OnChangePlayer(int bench_idx, int field_idx)
		{
			Singleton<SoundManager>.I.CallSound("se_sys_106", "__sndmgr_mixer_group_default__", 0f);
			mChangeResult.changedList.Add(new ChangePlayerResult.ChangePlayer{benchIdx=bench_idx, fieldIdx=field_idx});
			mChangeNum++;
			ChangeRestChangeNum();
		}
	}

	/// <summary>
	/// One player row for the change screen. isBench decides the grid, and idx is the deck index
	/// used to look up the formation position.
	/// </summary>
	public class PlayerChangeData
	{
		public int teamId;
		public int idx;
		public int personId;
		public long userCardId;
		public int modelId;
		public int positionType;
		public string uniformPath;
		public string name;
		public int staminaNow;
		public int staminaMax;
		public int rarity;
		public int cardType;
		public int level;
		public int total;
		
		public bool isHelper;
		public bool isBench;

		public PlayerChangeData(){}

		/// <summary>
		/// Copy constructor: builds a new instance from the fields of an existing PlayerChangeData.
		/// </summary>
		public PlayerChangeData(PlayerChangeData data)
		{
			this.teamId = data.teamId;
			this.idx = data.idx;
			this.userCardId = data.userCardId;
			this.modelId = data.modelId;
			this.personId = data.personId;
			this.positionType = data.positionType;
			this.name = data.name;
			this.staminaNow = data.staminaNow;
			this.staminaMax = data.staminaMax;
			this.rarity = data.rarity;
			this.isHelper = data.isHelper;
			this.isBench = data.isBench;
			this.uniformPath = data.uniformPath;
			this.cardType = data.cardType;
		}
	}

	/// <summary>
	/// Result returned through onSubmit. Each entry pairs a bench index with the field index it
	/// replaced.
	/// </summary>
	public class ChangePlayerResult
	{
		public struct ChangePlayer
		{
			public int benchIdx;
			public int fieldIdx;
		}
		
		public List<ChangePlayer> changedList;
	}
}
