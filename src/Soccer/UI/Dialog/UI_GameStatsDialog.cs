/*
 * Shows the end-of-match stats dialog. CreateDialog fades the screen out, hides any fade filter,
 * builds the dialog, passes the callbacks and lists into SetData, then fades back in. SetData
 * fills score and stat rows from templates, creates a free-standing camera that keeps spinning,
 * and starts an auto-scroll coroutine for the score list, which a pointer press stops and a
 * release restarts. OnClickToResult either goes straight to the result callback or, when a
 * continue price is set, walks through a diamond-spend flow with a shop detour before calling
 * continueCallback. Close destroys the camera, stops the coroutine and removes the dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Soccer.Common;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	public class UI_GameStatsDialog : UI_DialogAbstract
	{
		/// <summary>
		/// One goal entry; UI_StatsScoreNode compares seconds with the half length to work out the
		/// added-time minute.
		/// </summary>
		public struct ScoreData
		{
			public bool isFirstHalf;
			public bool isAdditional;
			public int seconds;
			public bool isOwnPlayer;
			public string playerName;

			public ScoreData(bool isFirst, bool isAdd, int sec, bool isOwn, string name)
			{
				isFirstHalf = isFirst;
				isAdditional = isAdd;
				seconds = sec;
				isOwnPlayer = isOwn;
				playerName = name;
			}
		}
		/// <summary>
		/// Each side holds one or two values depending on the constructor used, and
		/// UI_StatsStatsNode passes one or two format arguments by array length, so str_format
		/// needs matching placeholders.
		/// </summary>
		public struct StatsData
		{
			public string str_format;
			public int[] own_pt;
			public int[] enemy_pt;
			public string stats_name;

			public StatsData(string format, int own, int enemy, string name)
			{
				str_format = format;
				own_pt = new int[] { own };
				enemy_pt = new int[] { enemy };
				stats_name = name;
			}
			public StatsData(string format, int own1, int own2, int enemy1, int enemy2, string name)
			{
				str_format = format;
				own_pt = new int[] { own1, own2 };
				enemy_pt = new int[] { enemy1, enemy2 };
				stats_name = name;
			}
		}
		public struct StatsData2
		{
			public string str_format;
			public int own_pt1;
			public int own_pt2;
			public int enemy_pt1;
			public int enemy_pt2;
			public string stats_name;

			public StatsData2(string format, int own1, int own2, int enemy1, int enemy2, string name)
			{
				str_format = format;
				own_pt1 = own1;
				own_pt2 = own2;
				enemy_pt1 = enemy1;
				enemy_pt2 = enemy2;
				stats_name = name;
			}
		}

		/// <summary>
		/// Formatted with the player's diamond count as {0} and the continue price as {1}.
		/// </summary>
		private const string LACK_OF_DIAMOND_MESSAGE = "Ｊダイヤが不足しています\n所持数：{0}個(必要数：{1}個)\nJダイヤを購入しますか？";
        private const string SMALL_TEXT_FORMAT = "<color=red>Jダイヤ{0}個</color>で\nコンティニューしますか?";

        [Header("スコア")]
		[SerializeField] private GameObject m_ScorePrefab;
		[SerializeField] private GameObject m_ScoreParent;
		[SerializeField] private ScrollRect m_ScoreScroll;
		[Header("情報")]
		[SerializeField] private GameObject m_StatsPrefab;
		[SerializeField] private GameObject m_StatsParent;
		[Header("コンティニュー")]
		[SerializeField] private GameObject m_ContinueBtn;
		
		/// <summary>
		/// A value of 0 or below makes OnClickToResult skip the continue offer.
		/// </summary>
		private int m_ContinueDiaNum;
		/// <summary>
		/// Read by AutoScroll to decide whether to scroll and how fast.
		/// </summary>
		private int scoreCount;
		public Action toResultCallback;
		public Action<int> continueCallback;

		public static void CreateDialog(
			int ownTeamId,
			string ownTeamName,
			int enemyTeamId,
			string enemyTeamName,
			List<ScoreData> scores,
			List<StatsData> statss,
			Action toResult,
			int continueDia,
			Action<int> continueCallback
		)
		{
			// The dialog is built inside the callback passed to UIFade.Out, after a 0.12 second
			// fade, so it appears while the screen is covered and then UIFade.In reveals it.
			UIManager.I.UIFade.Out(()=> {
				// Unity5移行メモ
				// 始まりがフェードインの場合の強制フェードアウト対応
				// ロード画面
				var ff = GameObject.FindObjectOfType<FadeFilterScript>(); //このタイミングでフェードインはもう終わってるだろう
				// Deactivating the found FadeFilterScript object keeps it from staying on top of
				// the new dialog.
				if (ff != null)
				{
					ff.gameObject.SetActive(false);
				}

                var dlg = UIManager.I.CreateDialog<UI_GameStatsDialog>(new ResourceInfo("UI/Dialog/InGame/UI_GameStatsDialog"),true);

                dlg.toResultCallback = toResult;
				dlg.continueCallback = continueCallback;
				// SetData has to run before Open because Open does nothing and SetData performs
				// all the setup.
				dlg.SetData(ownTeamId, ownTeamName, enemyTeamId, enemyTeamName, scores, statss, continueDia);
				dlg.Open();
				UIManager.I.UIFade.In();
			},0.12f);

		}

		private Coroutine m_Coroutine;
		private Camera m_RotateCam;

		public override void Open()
		{
		}

		/// <summary>
		/// The camera is a separate scene object, not a child of the dialog, so it has to be
		/// destroyed here; the scroll coroutine is stopped before the dialog object goes.
		/// </summary>
		public override void Close()
		{
			if (m_RotateCam != null)
			{
				GameObject.Destroy(m_RotateCam.gameObject);
				m_RotateCam = null;
			}

			if (m_Coroutine != null)
			{
				StopCoroutine(m_Coroutine);
				m_Coroutine = null;
			}

			GameObject.Destroy(gameObject);
		}
		
		public void SetData(
			int ownTeamId,
			string ownTeamName,
			int enemyTeamId,
			string enemyTeamName,
			List<ScoreData> scores,
			List<StatsData> statss,
			int continueDiaNum
		)
		{
			// A new camera is made on every SetData call and is only removed in Close.
			CreateRotateCamera();
			scoreCount = scores.Count;
			// First-half goals get round 0 durations and additional minutes, and second-half goals
			// get round 1; the match length in minutes is shared by both.
			int round0HalfSec          = Singleton<GameManagerScript>.I.MtcRound0HalfSec;
			int round1HalfSec          = Singleton<GameManagerScript>.I.MtcRound1HalfSec;
			int round0AddSec = Singleton<GameManagerScript>.I.MtcRound0AddiSec;
			int round1AddSec = Singleton<GameManagerScript>.I.MtcRound1AddiSec;
			int round0Add    = Singleton<GameManagerScript>.I.GameMatchModel.match.AdditionalMinuteFirst;
			int round1Add    = Singleton<GameManagerScript>.I.GameMatchModel.match.AdditionalMinuteSecond;
			int fullTimeMin  = Singleton<GameManagerScript>.I.GameMatchModel.match.Minute;
			for (int i = 0; i < scores.Count; i++)
			{
				var node = this.InstantiateChild(m_ScorePrefab, m_ScoreParent).GetComponent<UI_StatsScoreNode>();
				if (scores[i].isFirstHalf)
				{
					node.SetData(round0HalfSec, round0AddSec, fullTimeMin, round0Add, scores[i]);
				}
				else
				{
					node.SetData(round1HalfSec, round1AddSec, fullTimeMin, round1Add, scores[i]);
				}
			}
			
			for (int i = 0; i < statss.Count; i++)
			{
				var node = this.InstantiateChild(m_StatsPrefab, m_StatsParent).GetComponent<UI_StatsStatsNode>();
				// The delay of i times 0.1 staggers the fade-ins; the fourth row (i = 3) starts
				// fading after 0.3 seconds.
				node.SetData(statss[i], i * 0.1f);
			}

			m_ContinueDiaNum = continueDiaNum;

			// The continue button stays hidden; continuing is offered through the result button
			// instead.
			m_ContinueBtn.SetActive(false);

			// Templates are hidden only after all clones exist, so the clones are created active
			// while the templates themselves disappear from view.
			m_StatsPrefab.SetActive(false);
			m_ScorePrefab.SetActive(false);
			m_Coroutine = StartCoroutine(AutoScroll());
		}

		/// <summary>
		/// With a positive continue price the continue dialog opens and ToResult is passed as its
		/// cancel action; otherwise the result callback runs right away.
		/// </summary>
		public void OnClickToResult()
		{
			if (m_ContinueDiaNum > 0)
			{
				// コンティニューチェック
				OnClickContinue(ToResult);
			}
			else
			{
			// 続けずにそのままリザルトへ
				ToResult();
			}
		}

		/// <summary>
		/// Fades out, then passes toResultCallback by ref to Util.Action.CallOnce and closes the
		/// dialog.
		/// </summary>
		private void ToResult()
		{
			UIManager.I.UIFade.Out(()=> {
				Soccer.Common.Util.Action.CallOnce(ref toResultCallback);
				Close();
			},0.12f);
		}

		/// <summary>
		/// Fetches the user model first, so haveDia is the balance at fetch time and every later
		/// comparison uses that value.
		/// </summary>
		private void OnClickContinue(Action cancel)
		{
			UserModelCache.I.Get((UserModel.Param res)=> {
				int haveDia = res.ext.Gold;
				var dlg = UIManager.I.CreateDialog<UI_ConfirmDiaContinueDialog>(ResourceInfo.UI.Dialog.CreateConfirmDiaContinueDialog(),true);
				dlg.Init(
					string.Format(SMALL_TEXT_FORMAT, m_ContinueDiaNum),
					res.ext.Gold,
					m_ContinueDiaNum,
					Singleton<GameManagerScript>.I.GameMatchModel.continueOwn,
					Singleton<GameManagerScript>.I.GameMatchModel.continueOpp,
					Singleton<GameManagerScript>.I.GameMatchModel.matchInfo.playerTeamInfo.teamName,
					Singleton<GameManagerScript>.I.GameMatchModel.matchInfo.playerTeamInfo.teamId,
					Singleton<GameManagerScript>.I.GameMatchModel.matchInfo.enemyTeamInfo.teamName,
					Singleton<GameManagerScript>.I.GameMatchModel.matchInfo.enemyTeamInfo.teamId);
				dlg.okCallback = () => {
					// When the price is above the captured balance a shortage prompt opens;
					// otherwise a second confirmation opens before any spending.
					if(m_ContinueDiaNum > haveDia)
					{
						// 足りない時
						var dialog = UIManager.I.CreateDialog<UI_ConfirmDialog>( ResourceInfo.UI.Common.CreateConfirmDialog(),true);
						dialog.message.text = string.Format(LACK_OF_DIAMOND_MESSAGE, haveDia, m_ContinueDiaNum);
						// Choosing OK goes to the diamond shop; when the shop closes, the continue
						// dialog is closed and OnClickContinue runs again so the balance is
						// fetched anew. Choosing cancel only closes the prompt and leaves the
						// continue dialog open.
						dialog.SetCallback( () => {
							dialog.Close();
							var dia = UIManager.I.CreateDialog<UI_ShopDiamondDialog>(ResourceInfo.UI.ShopDialog.CreateShopDiamondDialog(),true);
							dia.onClose = () => {
								dlg.Close();
								OnClickContinue(cancel);
							};
							dia.Open();
						},()=>{
							dialog.Close();
						});
						dialog.Open();
					}
					else
					{
						// 足りる時
						var dlg_ = UIManager.I.CreateDialog<UI_ConfirmDiaItemDialog>(ResourceInfo.UI.Dialog.CreateConfirmDiaContinue2Dialog(),true);
						// With a price of 3 the text reads "<color=red>Ｊダイヤ3個</color>を使って復活します..."
						// and the balance and price are passed along.
						dlg_.Init("<color=red>Ｊダイヤ"+ m_ContinueDiaNum + "個</color>を使って復活します\nよろしいですか？", haveDia, m_ContinueDiaNum);
						// Confirming closes the continue dialog, fades out, passes the price to
						// continueCallback through Util.Action.CallOnce and closes this dialog;
						// the second confirmation itself is not closed on this path.
						dlg_.okCallback = () => {
							dlg.Close();
							UIManager.I.UIFade.Out(()=> {
								Soccer.Common.Util.Action.CallOnce(ref continueCallback, m_ContinueDiaNum);
								Close();
							},0.12f);
						};
						dlg_.cancelCallback = () => {
							dlg_.Close();
						};
						dlg_.Open();
					}
				};
				// Declining the continue runs the cancel action, which is ToResult from
				// OnClickToResult, so the flow still ends at the result screen.
				dlg.cancelCallback = () => {
					Soccer.Common.Util.Action.Call(cancel);
					dlg.Close();
				};
				dlg.Open();
			},false);
		}


		/// <summary>
		/// Stops auto-scroll while the player drags the score list.
		/// </summary>
		public void OnScoresPointerDown()
		{
			if (m_Coroutine != null)
			{
				StopCoroutine(m_Coroutine);
				m_Coroutine = null;
			}
		}

		/// <summary>
		/// Any running coroutine is stopped first so two scroll loops never run together, then the
		/// cycle restarts from its first 2 second wait.
		/// </summary>
		public void OnScoresPointerUp()
		{
			if (m_Coroutine != null)
			{
				StopCoroutine(m_Coroutine);
				m_Coroutine = null;
			}
			m_Coroutine = StartCoroutine(AutoScroll());
		}

		/// <summary>
		/// With five or fewer scores nothing scrolls. Otherwise it waits 2 seconds, scrolls down,
		/// waits 3 seconds, scrolls back up quickly, and repeats until stopped.
		/// </summary>
		private IEnumerator AutoScroll()
		{
			if (scoreCount <= 5)
			{
				yield break;
			}
			
			while (true)
			{
				float goal = Time.time + 2f;
				while (goal > Time.time)
				{
					yield return null;
				}

				while (m_ScoreScroll.verticalNormalizedPosition > 0f)
				{
					// The downward speed is 2 / (scoreCount - 5) per second; with 9 scores that is
					// 0.5 per second, so top to bottom takes 2 seconds. The early return keeps the
					// divisor at 1 or more.
					m_ScoreScroll.verticalNormalizedPosition -= Time.deltaTime * 2f / (scoreCount - 5);
					yield return null;
				}

				// The last step can overshoot below 0, so the position is clamped back before the
				// pause.
				m_ScoreScroll.verticalNormalizedPosition = 0f;

				goal = Time.time + 3f;
				while (goal > Time.time)
				{
					yield return null;
				}

				// Scrolling up at 4 per second takes about 0.25 seconds, and the position is
				// clamped to 1 afterwards.
				while (m_ScoreScroll.verticalNormalizedPosition < 1f)
				{
					m_ScoreScroll.verticalNormalizedPosition += Time.deltaTime * 4f;
					yield return null;
				}

				m_ScoreScroll.verticalNormalizedPosition = 1f;
			}
		}

		/// <summary>
		/// Places a perspective camera 30 units up, pitched 15 degrees, and tweens it a full turn
		/// around the world y axis every 60 seconds at constant speed, looping forever.
		/// </summary>
		void CreateRotateCamera()
		{
			m_RotateCam = new GameObject("RotCam").AddComponent<Camera>();
			m_RotateCam.orthographic = false;
			m_RotateCam.fieldOfView = 60;
			m_RotateCam.nearClipPlane = 1f;
			m_RotateCam.farClipPlane = 500f;
			m_RotateCam.transform.position = new Vector3(0, 30, 0);
			m_RotateCam.transform.localEulerAngles = new Vector3(15, 0, 0);
			m_RotateCam.transform.DOLocalRotate(new Vector3(0, 360, 0), 60, RotateMode.WorldAxisAdd)
				.SetEase(Ease.Linear)
				.SetLoops(-1);
		}
	}
}
