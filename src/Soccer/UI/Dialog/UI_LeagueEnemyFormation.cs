/*
 * Shows an opponent's lineup before a league match and animates it into view. Init fills the club
 * header and the home/away texts, sums the team power and creates hidden player icons, with the
 * first eleven on the field and the rest on the bench. StartAnim then fades every icon in and
 * counts the power label up. The OK button skips the count-up, the back button closes the
 * home/away panel if it is open and cancels otherwise, and the quick-match panel passes the chosen
 * side to onClickMatchStart.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Soccer.Common;
using Soccer.UIScene;
using Soccer.Common.Util;

namespace Soccer.UI.Dialog
{
    public class UI_LeagueEnemyFormation : UI_DialogAbstract
    {
        [SerializeField]
        private GameObject mFormationRoot;
        [SerializeField]
        private GameObject mBenchRoot;
        [SerializeField]
        private Text mTextFormationEnemyClubName;
        [SerializeField]
        private Image mFormationEnemyClubIcon;
		[SerializeField]
		private Text mEnemyTotalPowerNum;

        /// <summary>
        /// Holds the canvas groups of every icon, field icons first and then bench icons, in
        /// creation order. Init fills this list and StartAnim reads it, so Init must run first.
        /// </summary>
        private List<CanvasGroup> mPlayerCanvasGroupList;

		[SerializeField, Space(10)]
		private CanvasGroup mHomeAwayPanel;
		[SerializeField]
		private Text HomeUpText;
		[SerializeField]
		private Text HomeBonusText;
		[SerializeField]
		private Text AwayUpText;
		[SerializeField]
		private Text AwayBonusText;

		/// <summary>
		/// Holds the sum of total_param over every player passed to Init. The count-up aims for
		/// this value, and OnDisable writes it to the label.
		/// </summary>
		private int totalPow;

		/// <summary>
		/// Set by the OK button to end the count-up loop early. The coroutine resets it when it
		/// starts.
		/// </summary>
		private bool isSkip = false;

		public System.Action onClickOK;
        public System.Action onClickCancel;
		public Action<bool> onClickMatchStart;

        public UI_LeagueEnemyFormation()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            mPlayerCanvasGroupList = new List<CanvasGroup>();
        }

        public override void Open()
        {

        }

        public override void Close()
        {
            GameObject.Destroy(this.gameObject);
        }

        public void Init(string enemyClubName, int enemyClubId, List<DeckPlayerData> playerList
			, LeagueRankConditionModel.Param leagueRankCondition)
        {
			HomeUpText.text = leagueRankCondition.EffectTextHome;
			HomeBonusText.text = leagueRankCondition.BonusTextHome;
			AwayUpText.text = leagueRankCondition.EffectTextAway;
			AwayBonusText.text = leagueRankCondition.BonusTextAway;
			// Fades the panel to hidden and turns off raycast blocking when the fade completes, so
			// the panel starts closed.
			HideHomeAwayPanel();
			mTextFormationEnemyClubName.text = enemyClubName;
            mFormationEnemyClubIcon.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(enemyClubId));

			totalPow = 0;
			foreach (var data in playerList){
				totalPow += data.total_param;
			}
			mEnemyTotalPowerNum.text = "0";

			var fieldRect = mFormationRoot.GetComponent<RectTransform>().rect;
            CanvasGroup canvasGroup = null;
            var playerObj = Resources.Load(ResourceInfo.UI.Card.CreateIcon().path) as GameObject;
            // Indexes 0 to 10 are read without a bounds check, so playerList needs at least eleven
            // entries. Alpha starts at 0 so the icons stay hidden until StartAnim runs.
            for (int i = 0; i < 11; i++)
            {
                var player = this.InstantiateChild(playerObj, mFormationRoot);
                var ctrl = player.AddComponent<UI_PlayerController>();
                player.GetComponent<CanvasGroup>().blocksRaycasts = false;
                ctrl.fieldRect = fieldRect;
                ctrl.InitData(i, enemyClubId, playerList[i], UI_PlayerController.SETPOSITION_TYPE.NONE, false);
                ctrl.EnableName();
                ctrl.SetLevel(playerList[i].level);
                ctrl.SetLimitBreak(playerList[i].limitBreakCount);
                canvasGroup = player.GetComponent<CanvasGroup>();
                canvasGroup.alpha = 0;
                mPlayerCanvasGroupList.Add(canvasGroup);
            }
            // The first entry keeps its own x, but its y is pinned to -0.09.
            mPlayerCanvasGroupList[0].GetComponent<UI_PlayerController>().SetPosition(new Vector2(playerList[0].position.x, -0.09f));

            // Entries past the eleventh go to the bench. With exactly eleven entries this loop
            // does nothing.
            for (int i = 11; i < playerList.Count; i++)
            {
                var player = this.InstantiateChild(playerObj, mBenchRoot);
                var ctrl = player.AddComponent<UI_PlayerController>();
                player.GetComponent<CanvasGroup>().blocksRaycasts = false;
                ctrl.fieldRect = fieldRect;
                ctrl.InitData(i, enemyClubId, playerList[i], UI_PlayerController.SETPOSITION_TYPE.NONE, false);
                ctrl.EnableName();
                ctrl.SetLevel(playerList[i].level);
                ctrl.SetLimitBreak(playerList[i].limitBreakCount);
                canvasGroup = player.GetComponent<CanvasGroup>();
                canvasGroup.alpha = 0;
                mPlayerCanvasGroupList.Add(canvasGroup);
            }
        }

        public void StartAnim()
        {
            for (int i = 0, count = mPlayerCanvasGroupList.Count; i < count; i++)
            {
                var canvasGroup = mPlayerCanvasGroupList[i];
                canvasGroup.alpha = 0;

                Sequence seq = DOTween.Sequence();
                // Each icon fades from 0 to 1 over 0.5 s. From() makes 1.5 the starting scale, so
                // at the same time the icon shrinks from 1.5 to its current scale.
                seq.Append(canvasGroup.DOFade(1f, 0.5f))
                    .Join(canvasGroup.transform.DOScale(1.5f, 0.5f).From().OnStart(() => { }));
            }
			StartCoroutine(coTotalPowerCountUp(totalPow, 0f, 0.5f));
        }

		IEnumerator coTotalPowerCountUp(int totalPower, float delay, float showTime){
			yield return new WaitForSeconds(delay);
			float StartTime = Time.time;
			isSkip = false;
			// The label shows totalPower times the elapsed fraction, truncated to an int. For
			// example, 2000 with 0.25 s of 0.5 s elapsed reads 1000. The sound effect plays every
			// frame while the dialog is active.
			while (Time.time - StartTime < showTime && !isSkip){
				mEnemyTotalPowerNum.text = ((int)(totalPower * (Time.time - StartTime) / showTime)).ToString();

				if(isActiveAndEnabled){
					SoundUtil.I.CallSE(SoundUtil.SE.POWER_COUNT);
				}
				yield return null;
			}
			// Runs after time-out or skip, and writes the exact total so truncation never leaves a
			// lower number.
			mEnemyTotalPowerNum.text = totalPower.ToString();
		}

        public void OnOkButton()
        {
			isSkip = true;
            Soccer.Common.Util.Action.Call(onClickOK);
        }

        public void OnBackButton()
		{
			// ホームアウェイパネルが出ていたら閉じるだけ
			if (mHomeAwayPanel.blocksRaycasts){
				HideHomeAwayPanel();
				return;
			}
			Soccer.Common.Util.Action.CallOnce(ref onClickCancel);
        }

		public void OnClickQuickMatch()
		{
			ShowHomeAwayPanel();
		}

		void OnDisable()
		{
			// If the dialog is disabled in the middle of the count, the label jumps to the full
			// total.
			mEnemyTotalPowerNum.text = totalPow.ToString();
		}

		private void ShowHomeAwayPanel(){
			// blocksRaycasts serves as the panel's open flag, which OnBackButton checks. It is set
			// at once on show but cleared only after the hide fade finishes.
			mHomeAwayPanel.blocksRaycasts = true;
			mHomeAwayPanel.alpha = 0;
			mHomeAwayPanel.DOFade(1, 0.3f);
		}

		private void HideHomeAwayPanel(){
			mHomeAwayPanel.DOFade(0, 0.2f).OnComplete(() => mHomeAwayPanel.blocksRaycasts = false);
		}

		public void OnClicMatchStart(bool isAway)
		{
			Soccer.Common.Util.Action.CallOnce(ref onClickMatchStart, isAway);
		}
    }
}
