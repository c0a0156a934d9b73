/*
 * Lets the player pick one card as a league reward. Init draws the first card and the reward
 * summary. Arrows, swipes and a club picker change mSelectPlayerIdx, and SetPlayerInfo then
 * redraws the club, year, card, rarity stars, skills and character for that index. OnButtonDecide
 * sends the choice through AcceptSelectableCard, and its first callback starts a card reveal and
 * model animation that end by calling onClose once. The character is loaded through mLoadChr and
 * rendered by mDispChr into a texture that mChrImage shows.
 */
using Soccer.Common;
using static Soccer.Common.AjaxLeagueController;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using Soccer.UI.Dialog;

namespace Soccer.UI.Dialog
{
	public class UI_LeaguePresentSelectDialog : UI_DialogAbstract
	{
		#region 宣言
		[HideInInspector] public List<CardModel.Param> mPlayersList;
		[HideInInspector] public Dictionary<int, TeamModel.Param> mTeams;
		[HideInInspector] public Dictionary<int, PersonCustomModel.Param> mPersons;
		[HideInInspector] public Dictionary<int, LeaderSkillModel.Param> mCaptainSkills;
		[HideInInspector] public Dictionary<int , ActionSkillModel.Param> mActionSkills;
		[HideInInspector] public GetSelectableCardList.Model.Param mModel;
		[SerializeField] RawImage mChrImage;
		[SerializeField] private GameObject mCardObj;
		[SerializeField] Text mClubName;
		[SerializeField] UI_SwipeController mSwipeCtrl;
		[SerializeField] RectTransform mButtonLeft;
		[SerializeField] RectTransform mButtonRight;
		[SerializeField] Text mCaptionText;
		[SerializeField] Text mYearText;
		[SerializeField] private List<GameObject> mRarityStar;
		[SerializeField] Text mCaptainSkillText;
		[SerializeField] Text mActionSkillText;
		[Space(10),SerializeField] private UI_LeagueResult_PointRewards rewards;
		[SerializeField] private LeagueInfoController mInfo;
		[SerializeField] RectTransform mButtonChangeRT;
		[SerializeField] UI_ResultBigReward_CardPanel m_BigCard;
		private GameObject mLoadChr;
		private GameObject mDispChr;
		/// <summary>
		/// Index into mPlayersList; it starts at 0 and wraps at both ends.
		/// </summary>
		private int mSelectPlayerIdx;
		public Action onClose;

		#endregion

		public readonly string CaptionBase = "クラブの中から欲しい選手を獲得してください";

		/// <summary>
		/// Fields are assigned before Init because Init and SetPlayerInfo read them. mPlayersList
		/// follows the enumeration order of param.cards.
		/// </summary>
		public static UI_LeaguePresentSelectDialog CreateDialog(GetSelectableCardList.Model.Param param, Action onClose)
		{
			var dialog = UIManager.I.CreateDialog<UI_LeaguePresentSelectDialog>(ResourceInfo.UI.LeagueDialog.CreateLeaguePresentSelectDialog(), true);
			dialog.onClose = onClose;
			dialog.mModel = param;
			dialog.mPlayersList = param.cards.Values.ToList();
			dialog.mPersons = param.persons;
			dialog.mTeams = param.teams;
			dialog.mCaptainSkills = param.leaderSkills;
			dialog.mActionSkills = param.actionSkills;
			dialog.Init();
			dialog.Open();
			return dialog;
		}

		/// <summary>
		/// id is the selectable-reward entry and cardId is the chosen card. The reveal starts only
		/// from the first callback passed.
		/// </summary>
		void OnSubmit(int id, int cardId)
		{
			AcceptSelectableCard.Action(
				id, cardId,
				(AcceptSelectableCard.Model.Param model) =>
				{
					UIManager.I.SetDisplayHeader(false);
					UIManager.I.SetDisplayFooter(false);
					StartCoroutine(ShowBigRewardAndFinish());
				},
				null,
				null
			);
		}

		/// <summary>
		/// Runs in this order: prepare the big card, load the model bundle, start the card
		/// animation, request the model one second later, wait for the animation to end, then call
		/// onClose.
		/// </summary>
		private IEnumerator ShowBigRewardAndFinish()
		{
			var card = mPlayersList[mSelectPlayerIdx];
			var person = mPersons[card.PersonId];
			m_BigCard.SetData("ポイント報酬", mPlayersList[mSelectPlayerIdx], person);
			m_BigCard.gameObject.SetActive(true);
			yield return StartCoroutine(m_BigCard.Prepare());

			AssetBundleManager.I.LoadCollectInit();
			ModelUIManager.I.AddAssetBundlesLoadCollectAppend(new List<ModelUIManager.ModelUIDataFromAssetBundle>
			{
				new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.Besteleven_cardget, 1, 0, 1)
			});

			bool isWait = true;
			// The load callback only clears isWait; the loop below checks it once per frame.
			AssetBundleManager.I.LoadCollectLoad(delegate (BundlePointers ptrs)
			{
				isWait = false;
			});
			while (isWait)
			{
				yield return null;
			}

			var cor = StartCoroutine(m_BigCard.StartAnim(true));

			yield return new WaitForSeconds(1);

			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.Besteleven_cardget);

			yield return cor;

			Util.Action.CallOnce(ref onClose);
		}


		protected override void Awake()
		{
			base.Awake();

			// Each arrow is pushed 20 units outward, then tweened 30 units inward over one second,
			// repeating forever. For a left arrow at x = 100, that is a jump to 120 and a slide to
			// 90.
			RectTransform rt = mButtonLeft;
			rt.anchoredPosition = new Vector2(rt.anchoredPosition.x + 20,rt.anchoredPosition.y); 
			rt.DOAnchorPos(new Vector3(rt.anchoredPosition.x - 30,rt.anchoredPosition.y), 1, false).SetLoops(-1);
			rt = mButtonRight;
			rt.anchoredPosition = new Vector2(rt.anchoredPosition.x - 20, rt.anchoredPosition.y);
			rt.DOAnchorPos(new Vector3(rt.anchoredPosition.x + 30, rt.anchoredPosition.y), 1, false).SetLoops(-1);
			mCardObj.AddComponent<UI_PlayerCardController>();
		}

		public override void Open()
		{
			UIManager.I.SetDisplayHeader(false);
			UIManager.I.SetDisplayFooter(true);
			mButtonChangeRT.localScale = Vector3.one*1.1f;
			mButtonChangeRT.DOScale(1.3f,1).SetEase(Ease.InOutSine).SetLoops(-1,LoopType.Yoyo);
			// A left swipe passes false and moves to the next player; a right swipe moves back.
			mSwipeCtrl.onSwipe = delegate(bool is_left)
			{
				OnChangePlayer(!is_left);
			};
		}

		public void Init()
		{
			mLoadChr = new GameObject();
			var regist = mLoadChr.AddComponent<RegistLoadChr>();
			regist.SetSingleModelSystem();
			// mSelectPlayerIdx is still 0 here, so the first card in mPlayersList is shown.
			mCaptionText.text = mTeams.Count + CaptionBase;
			mClubName.text = mTeams[mPersons[mPlayersList[mSelectPlayerIdx].PersonId].TeamId].Name;
			mDispChr = new GameObject();
			mDispChr.transform.position = new Vector3(0, 200,0);
			var scr = mDispChr.AddComponent<RegistDispChr>();
			mLoadChr.GetComponent<RegistLoadChr>().AddDispChr(scr);
			mChrImage.enabled = true;
			mChrImage.texture = scr.GetRenderTexture();

			SetPlayerInfo();

			/*ランキング報酬*/
			mInfo.SetPastData(mModel.leagues[mModel.userLeagueSelectableCards[0].LeagueId]);
			// Only the first selectable entry is read, so the list must not be empty. A point
			// reward id above 0 takes precedence over a ranking reward id, and when both are 0 no
			// reward is shown.
			if(mModel.userLeagueSelectableCards[0].LeaguePointRewardId > 0) //ポイント順の報酬であるならば、ポイントを表示
			{
				rewards.Show(mModel.leaguePointRewards[mModel.userLeagueSelectableCards[0].LeaguePointRewardId], 0.1f);
			}
			else if(mModel.userLeagueSelectableCards[0].LeagueRankingRewardId > 0) //ランキングの場合は順位を表示
			{
				rewards.Show(mModel.leagueRankingRewards[mModel.userLeagueSelectableCards[0].LeagueRankingRewardId], 0.1f);
			}
		}

		public override void Close()
		{
			mLoadChr.GetComponent<RegistLoadChr>().Close();
			Destroy(gameObject);
		}

		/// <summary>
		/// With 5 players, going left from index 0 gives 4, and going right from index 4 gives 0.
		/// </summary>
		public void OnChangePlayer(bool is_left)
		{
			if (is_left) 
			{
				mSelectPlayerIdx--;
				if (mSelectPlayerIdx < 0)
				{
					mSelectPlayerIdx = mPlayersList.Count - 1;
				}
			}
			else
			{
				mSelectPlayerIdx++;
				if (mSelectPlayerIdx > mPlayersList.Count - 1)
				{
					mSelectPlayerIdx = 0;
				}
			}
			SoundUtil.I.CallSysSE_ChangeDeck();
			SetPlayerInfo();
		}

		/// <summary>
		/// Sends the Id of the first selectable entry together with the Id of the card shown now.
		/// </summary>
		public void OnButtonDecide()
		{
			OnSubmit(mModel.userLeagueSelectableCards[0].Id,mPlayersList[mSelectPlayerIdx].Id);
		}

		public void OnButtonChangeClubPlayers()
		{
			SoundUtil.I.CallSysSE_Tap();
			var dialog = UIManager.I.CreateDialog<UI_SelectPlayersListForPQDialog>(ResourceInfo.UI.QuestDialog.CreateSelectPlayersListForPQDialog(), true);
			dialog.onClose = delegate
			{
				dialog.Close();
			};
			// Jumps to the first player whose person belongs to the chosen team; if none matches,
			// the index stays unchanged.
			dialog.onSelectClubPlayers = delegate(int id)
			{
				dialog.Close();
				for ( int i = 0; i < mPlayersList.Count; i++)
				{
					if (mPersons[mPlayersList[i].PersonId].TeamId == id)
					{
						mSelectPlayerIdx = i;
						break;
					}
				}
				SetPlayerInfo();
			};
			dialog.Init(mPersons[mPlayersList[mSelectPlayerIdx].PersonId].TeamId, mPlayersList, mPersons, mTeams);
			dialog.Open();
		}

		/// <summary>
		/// Every lookup needs the card's PersonId, that person's TeamId, and the card's
		/// ActionSkillId and LeaderSkillId to be keys of their dictionaries.
		/// </summary>
		public void SetPlayerInfo()
		{
			mClubName.text = mTeams[mPersons[mPlayersList[mSelectPlayerIdx].PersonId].TeamId].Name;
			mYearText.text = mPersons[mPlayersList[mSelectPlayerIdx].PersonId].VersionId.ToString();
			mDispChr.GetComponent<RegistDispChr>().OffCharacter();
			mCardObj.GetComponent<UI_PlayerCardController>().SetData(mPlayersList[mSelectPlayerIdx].Id);
			var regist = mLoadChr.GetComponent<RegistLoadChr>();
			regist.SetInfo(0,mPersons[mPlayersList[mSelectPlayerIdx].PersonId]);
			var imageIndex = mPlayersList[mSelectPlayerIdx].Rarity;
			// Rarity sets how many stars are lit, counting from the first; rarity 3 with 5 stars
			// lights the first three.
			for( var i = 0; i < mRarityStar.Count; i++)
			{
				if (i < imageIndex)
				{
					mRarityStar[i].SetActive(true);
				}
				else
				{
					mRarityStar[i].SetActive(false);
				}
			}
			mActionSkillText.text = mActionSkills[mPlayersList[mSelectPlayerIdx].ActionSkillId].Name;
			mCaptainSkillText.text = mCaptainSkills[mPlayersList[mSelectPlayerIdx].LeaderSkillId].Name;
		}

	}
}
