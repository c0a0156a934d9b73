/*
 * Shows the enemy club's lineup before a match and lets the player continue, start a quick match
 * or go back. Init fills the header, sums the total power and creates a card icon for each player:
 * the first 11 go on the formation and the rest on the bench. Every icon starts invisible, and its
 * CanvasGroup is kept in mPlayerCanvasGroupList. StartAnim then fades and scales all icons in at
 * once and counts the total power up. The button handlers kill the sequences tagged with this
 * dialog before raising onFinish, onQuickMatch or onBack. Awake must run before Init, and Init
 * before StartAnim.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Soccer.Common;
using Soccer.UIScene;

namespace Soccer.UI.Dialog
{
	public class UI_EnemyFormation : UI_DialogAbstract
	{
		private GameObject mVSFormationView;
		private GameObject mFormationRoot;
		private GameObject mBenchRoot;
		private Text mTextFormationEnemyClubName;
		private Image mFormationEnemyClubIcon;
		private Text mEnemyTotalPowerNum;
		private int mSelectedStadiumId;
		/// <summary>
		/// Holds the starters in slot order, followed by the bench; StartAnim animates every entry.
		/// </summary>
		private List<CanvasGroup> mPlayerCanvasGroupList;
		[SerializeField]
		private Text m_StadiumName;
		[SerializeField]
		private Image m_AwayImage;
		[SerializeField]
		private Image m_HomeImage;
		[SerializeField]
		[Header("すぐ試合ボタン")]
		private GameObject m_QuickMatchBtn;
		[SerializeField]
		private GameObject m_WithNPCQuickMatchBtn;
		public Action onFinish;
		public Action onQuickMatch;
		public Action onBack;
		/// <summary>
		/// Sum of total_param over the whole playerList, bench included; it is the target of the
		/// count-up.
		/// </summary>
		private int totalPow;
		private readonly float SHOW_TAP_TO_NEXT_TIME = 1f;
		protected override void Awake()
		{
			base.Awake();
			this.mPlayerCanvasGroupList = new List<CanvasGroup>();
			Transform contents = base.transform.FindChild("Contents");
			this.mVSFormationView = contents.FindChild("VSFormationView").gameObject;
			Transform viewTransform = this.mVSFormationView.transform;
			this.mFormationRoot = viewTransform.FindChild("EnemyDeck/Formation").gameObject;
			this.mBenchRoot = viewTransform.FindChild("PlateBench").gameObject;
			this.mTextFormationEnemyClubName = viewTransform.FindChild("PlateTotalPower/TextClubName").GetComponent<Text>();
			this.mFormationEnemyClubIcon = viewTransform.FindChild("PlateTotalPower/ClubIcon").GetComponent<Image>();
			this.mEnemyTotalPowerNum = viewTransform.FindChild("PlateTotalPower/TotalPower").GetComponent<Text>();
		}
		public override void Open()
		{
			Singleton<Soccer.Common.UIManager>.I.UIFade.In();
		}
		public override void Close()
		{
			// Sequences in StartAnim use SetTarget(this), so this stops them before the objects
			// they animate are destroyed.
			DOTween.Kill(this, false);
			UnityEngine.Object.Destroy(base.gameObject);
		}
		public void Init(QuestVSViewData data, bool isNPC = false, bool isNoQuickMatch = false)
		{
			// Stadium name: the user's own stadium when at home, otherwise the quest stage's
			// stadium.
			this.Init(data.enemyClubName, data.enemyClubId, data.enemyPlayerList, data.isHomeStadium, (!data.isHomeStadium) ? data.questStage.StadiumName : data.userStadiumData.name, isNPC, isNoQuickMatch);
		}
		public void Init(string enemyClubName, int enemyClubId, List<DeckPlayerData> playerList, bool isHome, string stadiumName, bool isNPC, bool isNoQuickMatch)
		{
			this.m_HomeImage.enabled = isHome;
			this.m_AwayImage.enabled = !isHome;
			this.m_StadiumName.text = stadiumName;
			// The NPC quick-match button shows exactly when isNPC is set. The normal one shows
			// only when quick match is allowed and the enemy is not an NPC, so at most one of the
			// two is visible.
			if (isNoQuickMatch)
			{
				this.m_QuickMatchBtn.SetActive(false);
				this.m_WithNPCQuickMatchBtn.SetActive(isNPC);
			}
			else
			{
				this.m_QuickMatchBtn.SetActive(!isNPC);
				this.m_WithNPCQuickMatchBtn.SetActive(isNPC);
			}
			this.mTextFormationEnemyClubName.text = enemyClubName;
			this.mFormationEnemyClubIcon.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(enemyClubId));
			// Reset before summing, so calling Init again does not add onto an earlier total.
			this.totalPow = 0;
			using (List<DeckPlayerData>.Enumerator enumerator = playerList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					DeckPlayerData current = enumerator.Current;
					this.totalPow += current.total_param;
				}
			}
			// The label starts at 0; coTotalPowerCountUp raises it to totalPow.
			this.mEnemyTotalPowerNum.text = 0.ToString();
			Rect rect = this.mFormationRoot.GetComponent<RectTransform>().rect;
			CanvasGroup canvasGroup = null;
			// The card icon prefab is loaded once and instantiated for every player.
			GameObject original = UnityEngine.Resources.Load(ResourceInfo.UI.Card.CreateIcon().path) as GameObject;
			// Always builds exactly 11 starters, so playerList must hold at least 11 entries or
			// the indexer throws.
			for (int i = 0; i < 11; i++)
			{
				GameObject playerObject = this.InstantiateChild(original, this.mFormationRoot);
				UI_PlayerController player = playerObject.AddComponent<UI_PlayerController>();
				playerObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
				player.fieldRect = rect;
				// Mirrors x within the 0–1 field so the enemy faces the other way, for example 0.3
				// → 0.7. This writes into the caller's DeckPlayerData, so a second Init with the
				// same objects mirrors them back.
				playerList[i].position.x = 1f - playerList[i].position.x;
				player.InitData(i, enemyClubId, playerList[i], UI_PlayerController.SETPOSITION_TYPE.NONE, false);
				player.EnableName();
				player.SetLevel(playerList[i].level);
				player.SetLimitBreak(playerList[i].limitBreakCount);
				canvasGroup = playerObject.GetComponent<CanvasGroup>();
				canvasGroup.alpha = 0f;
				this.mPlayerCanvasGroupList.Add(canvasGroup);
			}
			// The first entry is placed at a fixed y of -0.09 and keeps its mirrored x.
			this.mPlayerCanvasGroupList[0].GetComponent<UI_PlayerController>().SetPosition(new Vector2(playerList[0].position.x, -0.09f));
			// Entries from index 11 onward go to the bench; with exactly 11 players this loop does
			// nothing.
			for (int j = 11; j < playerList.Count; j++)
			{
				GameObject benchObject = this.InstantiateChild(original, this.mBenchRoot);
				UI_PlayerController benchPlayer = benchObject.AddComponent<UI_PlayerController>();
				benchObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
				benchPlayer.fieldRect = rect;
				benchPlayer.InitData(j, enemyClubId, playerList[j], UI_PlayerController.SETPOSITION_TYPE.NONE, false);
				benchPlayer.EnableName();
				benchPlayer.SetLevel(playerList[j].level);
				benchPlayer.SetLimitBreak(playerList[j].limitBreakCount);
				canvasGroup = benchObject.GetComponent<CanvasGroup>();
				canvasGroup.alpha = 0f;
				this.mPlayerCanvasGroupList.Add(canvasGroup);
			}
		}
		public void StartAnim()
		{
			int i = 0;
			int count = this.mPlayerCanvasGroupList.Count;
			while (i < count)
			{
				CanvasGroup canvasGroup = this.mPlayerCanvasGroupList[i];
				canvasGroup.alpha = 0f;
				// Each icon gets its own sequence, so all start together. Alpha fades 0 → 1 over
				// 0.5 s while the scale shrinks from 1.5 to its current value.
				DOTween.Sequence().SetTarget(this).Append(canvasGroup.DOFade(1f, 0.5f)).Join(canvasGroup.transform.DOScale(1.5f, 0.5f).From<Tweener>().OnStart(delegate
				{
				}));
				i++;
			}
			base.StartCoroutine(this.coTotalPowerCountUp(this.totalPow, 0f, 0.5f, null));
		}
		private IEnumerator coTotalPowerCountUp(int totalPower, float delay, float showTime, Action onComplete = null)
		{
			yield return new WaitForSeconds(delay);
			float StartTime = Time.time;
			while (Time.time - StartTime < showTime)
			{
				// Linear count-up: with totalPower 12000 and 0.25 s of 0.5 s elapsed, it shows
				// 6000. The value is clamped to 0–99999, and a sound plays every frame.
				this.mEnemyTotalPowerNum.text = Mathf.Clamp((int)(totalPower * (Time.time - StartTime) / showTime), 0, 99999).ToString();
				Singleton<SoundUtil>.I.CallSE(5);
				yield return null;
			}
			// The loop can stop short of the full value, so the exact total (clamped) is written
			// once time is up.
			this.mEnemyTotalPowerNum.text = Mathf.Clamp(totalPower, 0, 99999).ToString();
			Soccer.Common.Util.Action.CallOnce(ref onComplete);
			yield break;
		}
		public void OnButtonTapToNext()
		{
			DOTween.Kill(this, false);
			Singleton<SoundUtil>.I.CallSysSE_Tap();
			// onFinish is raised from the fade-out's completion callback, not immediately.
			Singleton<Soccer.Common.UIManager>.I.UIFade.Out(delegate
			{
				Soccer.Common.Util.Action.CallOnce(ref this.onFinish);
			}, 0.12f, 0f);
		}
		public void OnButtonQuickMatch()
		{
			DOTween.Kill(this, false);
			Singleton<SoundUtil>.I.CallSysSE_Tap();
			Singleton<Soccer.Common.UIManager>.I.UIFade.Out(delegate
			{
				Soccer.Common.Util.Action.CallOnce(ref this.onQuickMatch);
			}, 0.12f, 0f);
		}
		public void OnButtonBack()
		{
			// Back skips the fade and raises onBack at once.
			DOTween.Kill(this, false);
			Singleton<SoundUtil>.I.CallSysSE_Close();
			Soccer.Common.Util.Action.CallOnce(ref this.onBack);
		}
		public void OnActiveTapToNext()
		{
		}
	}
}
