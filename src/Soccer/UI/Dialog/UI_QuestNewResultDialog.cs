/*
 * Drives a quest result screen as one scripted sequence of tweens, waits and pop-ups, then reports
 * completion through onFinish. Init picks the match or training set of plates from the result
 * data, hides them, and chooses a scroll or scale presenter for unlock lists before starting the
 * Direction coroutine. Direction runs the score plates, an optional follow prompt, reward screens
 * and feature-unlock notices, then shows the retry and OK buttons. All waits share the nextFlg
 * field: OnButtonOK sets it, and WaitForOkClick and WaitForSecondsOrSkip clear it and then poll it
 * each frame. OnClickRetry asks the server to start the stage again and changes scene on its
 * reply.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Soccer.Common;
using Soccer.UIScene;

namespace Soccer.UI.Dialog
{

public class UI_QuestNewResultDialog : Soccer.UI.Dialog.UI_DialogAbstract 
{
	/// <summary>
	/// クエストリザルトデータ
	/// </summary>
	private QuestResultData mQuestResultData;
	
	/// <summary>
	/// Receives clearTitle in Init, while mTextQuestName receives questName; both are found in
	/// Awake.
	/// </summary>
	private Text mTextAreaName;
	private Text mTextQuestName;
	/// <summary>
	/// Shown only while WaitForOkClick is waiting with showOKButton true, and hidden again once the
	/// wait ends.
	/// </summary>
	private GameObject m_OKButton;
	private GameObject m_RetryButton;
	/// <summary>
	/// The sub-quest, exp and gains plates are found in Init under PlateResultMatch or
	/// PlateResultTraining, so they stay null until Init runs.
	/// </summary>
	private GameObject m_SubQuestPlate;
	private GameObject m_ExpPlate;
	private GameObject m_GainsPlate;
	private GameObject m_TechWindow;
	/// <summary>
	/// Points at m_SuperVisiorScroll or m_SuperVisiorScalable, as chosen in Init, so the rest of
	/// the code never needs to know which presenter is in use.
	/// </summary>
	private GameObject m_SuperVisior;
	private GameObject m_SuperVisiorScroll;
	private GameObject m_SuperVisiorScalable;
	/// <summary>
	/// Points at the scroll or scale town-release presenter, as chosen in Init; it stays null if
	/// Init returned early for STORY.
	/// </summary>
	private GameObject m_TownRelease;
	private GameObject m_TownReleaseScroll;
	private GameObject m_TownReleaseScalable;
	private GameObject m_RewardList;
	
	/// <summary>
	/// Assigned in the inspector; it is used only when bigRewardList is not empty or rewardTrophy
	/// is set.
	/// </summary>
	[SerializeField]
	private UI_ResultBigReward m_BigReward;
	
	/// <summary>
	/// Kept inactive except while one unlock notice is playing in Direction.
	/// </summary>
	[SerializeField]
	private UI_GetNewFeatureDialog m_GetNewFeature;
	
	/// <summary>
	/// Both boost objects are set from isBoost together; only the one inside the visible plate set
	/// shows.
	/// </summary>
	[SerializeField]
	private GameObject m_BoostObj_Match;
	[SerializeField]
	private GameObject m_BoostObj_Training;
	
	private UI_DialogAbstract m_Dialog;

    /// <summary>
    /// {0} is filled with followTargetName before the message is shown in the follow confirm
    /// dialog.
    /// </summary>
    private readonly string FOLLOW_CONFIRM_DIALOG_MESSAGE = "助けてくれた\n{0}\nをフォローしますか？";
    private readonly string FOLLOW_SUCCESS_DIALOG_MESSAGE = "{0}\nをフォローしました";

    /// <summary>
    /// Invoked through CallOnce at the very end of Direction, after the last OK tap or unlock
    /// notice.
    /// </summary>
    public System.Action onFinish;
    public System.Action<int, System.Action> onFollow;

	/// <summary>
	/// 次に進むフラグを処理に投げる.
	/// Animation_Event用
	/// </summary>
	private bool nextFlg;
	
	/// <summary>
	/// Caches references to fixed children under "Contents"; a renamed or missing path makes
	/// FindChild return null and the following GetComponent or gameObject call throw.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		
		/// Findするためのトランスフォーム
		Transform findTransform = this.transform.FindChild("Contents");
		
		/// エリア名テキスト
		this.mTextAreaName = findTransform.FindChild("PlateArea/TextAreaName").GetComponent<Text>();
		/// クエスト名テキスト
		this.mTextQuestName = findTransform.FindChild("PlateArea/TextQuestName").GetComponent<Text>();
		/// OKボタン
		this.m_OKButton = findTransform.FindChild("BelowButtons/OKButton").gameObject;
		/// リトライボタン
		this.m_RetryButton = findTransform.FindChild("BelowButtons/RetryButton").gameObject;
		/// リワードリスト
		this.m_RewardList = findTransform.Find("RewardList").gameObject;
		
		/// テクニカルウィンドウ
		this.m_TechWindow = findTransform.Find("TechnicalWindow/Window").gameObject;
		
		/// ウルトラスーパーバイザー解放スクロール演出
		this.m_SuperVisiorScroll = findTransform.Find("PlateSupervisiorScroll").gameObject;
		/// ウルトラスーパーバイザー解放スケール演出
		this.m_SuperVisiorScalable = findTransform.Find("PlateSupervisiorScalable").gameObject;
		
		/// タウン解放スクロール演出
		this.m_TownReleaseScroll = findTransform.Find("PlateTownReleaseScroll").gameObject;
		/// タウン解放スケール演出
		this.m_TownReleaseScalable = findTransform.Find("PlateTownReleaseScalable").gameObject;
	}
	
	/// <summary>
	/// Open does nothing, because showing the content is driven by Init and Direction, and Close
	/// destroys the whole dialog object.
	/// </summary>
	public override void Open() { }
	public override void Close() { Destroy(this.gameObject); }
	
	/// <summary>
	/// 処理初期化
	/// </summary>
	/// <param name="user_team_id">ユーザーチームID</param>
	/// <param name="data">リザルトデータ</param>
	public void Init(int user_team_id, QuestResultData data) {

		// Stored first because every coroutine and button handler reads its lists and flags from
		// this field.
		this.mQuestResultData = data;

		var findTransform = this.transform.FindChild("Contents");

		// タイプ分解
		switch (data.questType) {
			// Match results hide the training plate and bind the match plates; the gains plate
			// also gets the user and enemy team ids and scores here.
			case QuestResultData.QuestType.MATCH:
				// トレーニングリザルト
				findTransform.FindChild("PlateResultTraining").gameObject.SetActive(false);
				
				// サブクエストプレート
				this.m_SubQuestPlate = findTransform.Find("PlateResultMatch/PlateSubQuest").gameObject;
				/// 経験値プレート
				this.m_ExpPlate = findTransform.Find("PlateResultMatch/PlateExp").gameObject;
				/// ゲインプレート
				this.m_GainsPlate = findTransform.Find("PlateResultMatch/PlateGains").gameObject;
				// 試合結果設定
				this.m_GainsPlate.GetComponent<UI_Result_Gain>().SetMatchScore(user_team_id, this.mQuestResultData.enemyTeamId, this.mQuestResultData.myTeamScore, this.mQuestResultData.enemyTeamScore);
				break;
			
			// TRAINING and BASEBALL share the training plates; the match plate is hidden instead.
			case QuestResultData.QuestType.TRAINING:
			case QuestResultData.QuestType.BASEBALL:
				// マッチリザルト
				findTransform.FindChild("PlateResultMatch").gameObject.SetActive(false);
				
				/// サブクエストプレート
				this.m_SubQuestPlate = findTransform.Find("PlateResultTraining/PlateSubQuest").gameObject;
				/// 経験値プレート
				this.m_ExpPlate = findTransform.Find("PlateResultTraining/PlateExp").gameObject;
				/// ゲインプレート
				this.m_GainsPlate = findTransform.Find("PlateResultTraining/PlateGains").gameObject;
				break;
			
			// STORY returns before labels, hiding or Direction, so no animation runs and onFinish
			// is not invoked from this dialog.
			case QuestResultData.QuestType.STORY:
				/// 終了
				return;
		}
		
		// ラベル代入
		mTextAreaName.text = this.mQuestResultData.clearTitle;
		mTextQuestName.text = this.mQuestResultData.questName;
		
		// The technique window gets the evaluation ids and master data now, although the detail
		// button only appears at the end of the score sequence.
		m_TechWindow.GetComponent<UI_Result_Technics>().Init(mQuestResultData.clearEvaluationIdList, mQuestResultData.clearEvaluationMasterDataList);
		
		// 非表示に設定してあるモノに処理
		m_OKButton.SetActive(false);
		// These start hidden so that Direction_Score_ResultShow can switch each one on and slide
		// it in from x 840. The gains plate gets scale (1,0,1) so DOScaleY(1) later opens it
		// vertically from a flat line.
		m_RetryButton.SetActive(false);
		m_SubQuestPlate.SetActive(false);
		m_ExpPlate.SetActive(false);
		
		/// アニメーション用に規定値を設定
		this.m_GainsPlate.transform.localScale = (Vector3.right + Vector3.forward);
		
		/// リワードリストを非アクティブ化
		this.m_RewardList.SetActive(false);
		
		/// ウルトラスーパーバイザー解放表示の非アクティブ化
		this.m_SuperVisiorScroll.SetActive(false);
		/// タウン開放表示の非アクティブ化
		this.m_TownReleaseScroll.SetActive(false);
		/// ウルトラスーパーバイザー解放スケール演出を非表示に
		this.m_SuperVisiorScalable.SetActive(false);
		/// タウン解放スケール演出を非表示に
		this.m_TownReleaseScalable.SetActive(false);
		
		/// 表示数に応じて演出を切り替える
		if (this.mQuestResultData.openSVOIdList.Count > 6) {
			// More than six ids use the scrolling presenter: seven ids choose m_SuperVisiorScroll,
			// while six or fewer choose m_SuperVisiorScalable.
			this.m_SuperVisior = this.m_SuperVisiorScroll;
		} else {
			this.m_SuperVisior = this.m_SuperVisiorScalable;
		}
		
		/// 表示数に応じて演出を切り替える
		if (this.mQuestResultData.openFacilityList.Count > 6) {
			// Uses the same limit as the supervisor choice: more than six facilities use the
			// scroll layout, and six or fewer use the scale layout.
			this.m_TownRelease = this.m_TownReleaseScroll;
		} else {
			this.m_TownRelease = this.m_TownReleaseScalable;
		}
		
		/// ブースト演出
		this.m_BoostObj_Match.SetActive(mQuestResultData.isBoost);
		this.m_BoostObj_Training.SetActive(mQuestResultData.isBoost);

		// Started last, so every plate is already hidden and every presenter is chosen before the
		// first frame of the sequence.
		StartCoroutine(Direction());
	}
	
	/// <summary>
	/// 演出処理
	/// </summary>
	/// <returns>The direction.</returns>
	private IEnumerator Direction() {
		// The score plates must finish first, because the reward step below slides them out again.
		yield return StartCoroutine(Direction_Score_ResultShow());

        // チームフォロー
        if (mQuestResultData.canFollow) {
            // The player taps OK on the score screen before the follow prompt appears.
            yield return StartCoroutine(WaitForOkClick());

            var followDialog = UIManager.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmDialog(), true);
            followDialog.message.text = string.Format(FOLLOW_CONFIRM_DIALOG_MESSAGE, mQuestResultData.followTargetName);
            followDialog.SetCallback(
                ()=> {
                    // Follows mQuestResultData.userId. Success and error each open a single-button
                    // dialog whose button closes it and calls OnButtonOK, which ends the wait
                    // below.
                    AjaxFriendController.Follow.Action(mQuestResultData.userId, 
                        (result) => {
                            var confirmDialog = UIManager.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateSingleButtonConfirmDialog(), true);
                            confirmDialog.message.text = string.Format(FOLLOW_SUCCESS_DIALOG_MESSAGE, mQuestResultData.followTargetName);
                            confirmDialog.SetCallback(
                                () => {
                                    confirmDialog.Close();
                                    OnButtonOK();
                                }, null
                            );
                            confirmDialog.Open();
                            followDialog.Close();
                        }, 
                        (error) => {
                            var confirmDialog = UIManager.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateSingleButtonConfirmDialog(), true);
                            confirmDialog.message.text = "フォローできませんでした";
                            confirmDialog.SetCallback(
                                () => {
                                    confirmDialog.Close();
                                    OnButtonOK();
                                }, null
                            );
                            confirmDialog.Open();
                            followDialog.Close();
                        }, null);
                },
                ()=> {
                    // Declining skips the request and releases the wait directly through
                    // OnButtonOK.
                    followDialog.Close();
                    OnButtonOK();
                }
            );
            followDialog.Open();

            // OK stays hidden, so only a button in one of the follow dialogs can advance.
            // StartCoroutine runs this wait up to its first yield at once, so nextFlg is cleared
            // before any dialog button can be pressed.
            yield return StartCoroutine(WaitForOkClick(false));
        }

		// ブースト関連の処理
		if (mQuestResultData.multiExp > 1 || mQuestResultData.multiMoney > 1 || mQuestResultData.multiSpirit > 1 || mQuestResultData.multiCrystal > 1) {
			// Uses the same test as the effect start in Direction_Score_ResultShow, so the effects
			// shown there are always hidden here; for example, multiExp 2 with the other
			// multipliers at 1 triggers both.
			ModelUIManager.I.RequestHide(ModelUIManager.ModelType.ItemEffect, 0);
			EffectUIManager.I.RequestHide(EffectUIManager.EffectType.ItemEffectB, 0);
			EffectUIManager.I.RequestHide(EffectUIManager.EffectType.ItemEffectF, 0);
		}
		
		// 初回クリア報酬
		if (mQuestResultData.bigRewardList.Count > 0 || mQuestResultData.rewardTrophy != null) {
			yield return StartCoroutine(WaitForOkClick());
			yield return StartCoroutine(this.m_BigReward.SetUpAndShow(this.mQuestResultData.bigRewardList, this.mQuestResultData.rewardTrophy));
			
			// ビッグリワードをセットした場合の処理
			if (mQuestResultData.rewardList.Count > 0) {
				this.m_BigReward.SetBigRewardActive(false);
				yield return StartCoroutine(Direction_Score_ResultHide());
				yield return StartCoroutine(this.m_RewardList.GetComponent<UI_Result_Rewards>().ShowReward(mQuestResultData.rewardList));
			}
		}
		else if (mQuestResultData.rewardList.Count > 0) {
			yield return StartCoroutine(WaitForOkClick());
			yield return StartCoroutine(Direction_Score_ResultHide());
			yield return StartCoroutine(this.m_RewardList.GetComponent<UI_Result_Rewards>().ShowReward(mQuestResultData.rewardList));
		}
		
		// フィーチャー解放処理
		bool isMove = false;
		
		// タウンの解放判定
		if (mQuestResultData.releaseTown) {
			// isMove records that at least one unlock notice played; when it is set, the final
			// retry and OK step is skipped.
			yield return StartCoroutine(WaitForOkClick());
			
			this.m_GetNewFeature.gameObject.SetActive(true);
			yield return StartCoroutine(this.m_GetNewFeature.ShowGetNewFeature(
				"<color=red>タウン</color>が開放されました\n\n早速タウンに行ってみましょう",
				ModelUIManager.ModelType.OpenTown, false
			));
			this.m_GetNewFeature.gameObject.SetActive(false);
			
			isMove = true;
		}
		
		// グランプリの解放判定
		if (mQuestResultData.releaseLeague) {
			// The OK wait before the notices happens once: grand prix waits only if the town
			// notice did not already wait.
			if (! mQuestResultData.releaseTown) {
				yield return StartCoroutine(WaitForOkClick());
			}
			
			this.m_GetNewFeature.gameObject.SetActive(true);
			yield return StartCoroutine(this.m_GetNewFeature.ShowGetNewFeature(
				"<color=red>グランプリ</color>が開放されました\n\n早速グランプリに行ってみましょう",
				ModelUIManager.ModelType.OpenGrandprix, false
			));
			this.m_GetNewFeature.gameObject.SetActive(false);
			
			
			isMove = true;
		}
		
		// タップパスの解放判定
		if (mQuestResultData.releaseTappass) {
			// Tap pass waits only when neither the town nor the grand prix notice played before
			// it.
			if (! mQuestResultData.releaseTown && ! mQuestResultData.releaseLeague) {
				yield return StartCoroutine(WaitForOkClick());
			}
			
			this.m_GetNewFeature.gameObject.SetActive(true);
			yield return StartCoroutine(this.m_GetNewFeature.ShowGetNewFeature(
				"<color=red>タップパス</color>機能が開放されました\n\n早速タップパスについて\n練習してみましょう",
				ModelUIManager.ModelType.OpenTapPass, false
			));
			this.m_GetNewFeature.gameObject.SetActive(false);
			
			isMove = true;
		}

		// 2015ツアー解放判定
		if(mQuestResultData.release2015Tour){
			// This check does not include releaseTappass, so after a tap-pass-only unlock the tour
			// notice follows without another OK wait.
			if (! mQuestResultData.releaseTown && ! mQuestResultData.releaseLeague) {
				yield return StartCoroutine(WaitForOkClick());
			}
			
			this.m_GetNewFeature.gameObject.SetActive(true);
			yield return StartCoroutine(this.m_GetNewFeature.ShowGetNewFeature(
				"<color=red>2015ツアー</color>が開放されました",
				Soccer.Common.ModelUIManager.ModelType.OpenTour2015, true
			));
			this.m_GetNewFeature.gameObject.SetActive(false);
			
			isMove = true;

		}
		
		/// イベント参加フラグがまだ入っている場合のみ、戦いや練習をしていても処理
		if (! isMove) {
			
			// Retry is offered only when SelectEventPresentId is zero or less. If canRetry is
			// false, the player list must also be null; for example, canRetry false with id 0 and
			// a null list shows retry, but id 3 does not.
			if (mQuestResultData.canRetry && Singleton<DataManager>.I.SceneData.SelectEventPresentId <= 0) {
				this.m_RetryButton.SetActive(true);
				
			} else {
				if (Singleton<DataManager>.I.SceneData.SelectEventPresentId <= 0 && Singleton<DataManager>.I.SceneData.BattleTrainingSelectPlayerIdList == null) {
					this.m_RetryButton.SetActive(true);
				}
			}
			
			// OKボタンを押されるまで待機
			yield return StartCoroutine(WaitForOkClick());
		}

        // Reached after every quest type except STORY, either straight after the unlock notices or
        // after the final OK tap.
        Soccer.Common.Util.Action.CallOnce (ref onFinish);

        yield break;
	}
	
	/// <summary>
	/// 設定されているテキストやゲージなどの演出.
	/// </summary>
	private IEnumerator Direction_Score_ResultShow() {
		// Waits one frame before the first plate is shown.
		yield return null;


		/*---------- サブクエストプレート---------- */
		// サブクエストプレートをアクティブに
		m_SubQuestPlate.SetActive(true);
		// The sub-quest plate starts with the states from before the quest; SetIconChange below
		// then changes them to the states from after it.
		m_SubQuestPlate.GetComponent<UI_SubQuest>().Init(mQuestResultData.preSubQuestClearStateList, mQuestResultData.subQuestTextList);

		// 移動開始
		m_SubQuestPlate.transform.DOLocalMoveX(840, 0.3f).From().SetEase(Ease.OutSine);
		// From() makes the tween start at x 840 and end at the plate's current position. A tap
		// during this 0.3 s wait ends the pause early, and DOTween.CompleteAll snaps the plate
		// into place.
		yield return StartCoroutine(WaitForSecondsOrSkip(0.3f));


		/*---------- サブクエストの状態変更演出 ----------*/
		yield return StartCoroutine(m_SubQuestPlate.GetComponent<UI_SubQuest>().SetIconChange(mQuestResultData.preSubQuestClearStateList, mQuestResultData.nowSubQuestClearStateList));

		
		/*---------- 経験値プレート ----------*/
		// 経験値プレートをアクティブに
		m_ExpPlate.SetActive(true);
		
		// 移動開始
		m_ExpPlate.transform.DOLocalMoveX(840, 0.3f).From().SetEase(Ease.OutSine);
		yield return StartCoroutine(WaitForSecondsOrSkip(0.3f));


		// ブースト関連の処理
		if (mQuestResultData.multiExp > 1 || mQuestResultData.multiMoney > 1 || mQuestResultData.multiSpirit > 1 || mQuestResultData.multiCrystal > 1) {
			// Boost effects start when any reward multiplier is above 1; Direction hides them
			// again after the follow step.
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.ItemEffect, 0f, 5f);
			EffectUIManager.I.RequestShow(EffectUIManager.EffectType.ItemEffectB, 0f, 5f);
			EffectUIManager.I.RequestShow(EffectUIManager.EffectType.ItemEffectF, 0f, 5f);
		}
		
		// 獲得経験値演出
		yield return StartCoroutine(m_ExpPlate.GetComponent<UI_ResultExp>().StartExpAdd(mQuestResultData));


		// ウルトラスーパーバイザー解放演出
		if(mQuestResultData.openSVOIdList.Count > 0)
		{
			// onOpen is assigned before the presenter is activated, so it is in place to fill the
			// presenter with the current id lists.
			UI_Result_SuperVisior superVisior = m_SuperVisior.GetComponent<UI_Result_SuperVisior>();
			superVisior.onOpen = () => {
				superVisior.Init(mQuestResultData.openSVOIdList, mQuestResultData.superViewOrderMasterDataList);
			};
			
			m_SuperVisior.SetActive(true);
			// This 0.2 s pause does not read nextFlg, so a tap cannot skip it.
			yield return new WaitForSeconds(0.2f);
			
			// 音楽演出
			SoundUtil.I.CallJingle("jingle_106");
			SoundUtil.I.MuteBgmTime(1.2f, 0.25f, 0.25f);
			
			// Polls every frame until the presenter is deactivated, for example by CloseDialog
			// from OnBackButton; the sequence stays here until then.
			while (m_SuperVisior.activeInHierarchy)
			{
				yield return null;
			}
		}


		// タウン解放演出
		if(mQuestResultData.openFacilityList.Count > 0)
		{
			// Uses the same pattern as the supervisor block: set onOpen, activate, play the
			// jingle, then poll until the presenter closes.
			UI_Result_TownRelease townRelease = m_TownRelease.GetComponent<UI_Result_TownRelease>();
			townRelease.onOpen = () => {
				townRelease.Init(mQuestResultData.openFacilityList);
			};
			
			m_TownRelease.SetActive(true);
			yield return new WaitForSeconds(0.2f);
			
			// 音楽演出
			SoundUtil.I.CallJingle("jingle_106");
			SoundUtil.I.MuteBgmTime(1.2f, 0.25f, 0.25f);
			
			while (m_TownRelease.activeInHierarchy)
			{
				yield return null;
			}
		}
	
		// A short pause that a tap can skip; it also runs CompleteAll, which finishes any tween
		// still running.
		yield return StartCoroutine(WaitForSecondsOrSkip(0.1f));

		/*---------- ゲインプレート ----------*/
		// ゲインプレートをアクティブに
		m_GainsPlate.SetActive(true);
		
		// 拡張開始
		m_GainsPlate.transform.DOScaleY(1, 0.2f).SetEase(Ease.OutSine);
		
		// コンポーネント取得
		UI_Result_Gain gain = m_GainsPlate.GetComponent<UI_Result_Gain>();
		// Gives the 0.2 s vertical scale-in time to finish; a tap completes it at once.
		yield return StartCoroutine(WaitForSecondsOrSkip(0.3f));

		// キックカウント演出
		yield return StartCoroutine(gain.StartPointCount(mQuestResultData.techPoint));

		// ランクアニメーション演出
		yield return StartCoroutine(gain.StartValueationAnim(mQuestResultData.techRank));
		
		// ゴールド・スピリットカウント演出
		yield return StartCoroutine(gain.StartGoldSpiritCount(mQuestResultData.getGold, mQuestResultData.getSpirits));

		// アイテム獲得演出
		yield return StartCoroutine(gain.StartGetItemAnimation(mQuestResultData.getItemList));

		// 詳細情報が存在していればボタン表示
		if (mQuestResultData.clearEvaluationIdList.Count > 0) {
			// The detail button appears only if the technique window received at least one
			// evaluation id in Init.
			gain.EnableDetailButton();
		}
        yield break;
	}
	
	/// <summary>
	/// Three tweens are staggered by delays of 0, 0.1 and 0.2 s, and the last one ends at 0.4 s, so
	/// the 0.5 s wait covers all of them. A skip completes them at once, which also runs their
	/// OnComplete deactivations.
	/// </summary>
	private IEnumerator Direction_Score_ResultHide() {
		/*---------- サブクエストプレート ----------*/
		m_SubQuestPlate.transform.DOLocalMoveX(-840, 0.3f).SetEase(Ease.InSine).OnComplete(
			() => {
				m_SubQuestPlate.SetActive(false);
			}
		);


		/*---------- 経験値プレート ----------*/
		m_ExpPlate.transform.DOLocalMoveX(-840, 0.3f).SetDelay(0.1f).SetEase(Ease.InSine).OnComplete(
			() => {
				m_ExpPlate.SetActive(false);
			}
		);


		/*---------- ゲインプレート ----------*/
		m_GainsPlate.transform.DOScaleY(0, 0.2f).SetDelay(0.2f).SetEase(Ease.InSine).OnComplete(
			() => {
				m_GainsPlate.SetActive(false);
			}
		);
		
		yield return StartCoroutine(WaitForSecondsOrSkip(0.5f));
		
        yield break;
	}
	
	/// <summary>
	/// ０Kボタン処理.
	/// </summary>
	public void OnButtonOK() {
		// Called by the OK button and by the follow dialog callbacks; it ends whichever wait is
		// currently polling nextFlg.
		this.nextFlg = true;
	}
	
	/// <summary>
	/// 決定ボタンを押されるまで待機.
	/// </summary>
	/// <returns>The for ok click.</returns>
	private IEnumerator WaitForOkClick(bool showOKButton = true) {
		// Passing false keeps the button hidden, for waits that something else releases, such as
		// the follow dialogs.
		this.m_OKButton.SetActive(showOKButton);
		
		this.nextFlg = false;		// 次に進むのを止めておく
		while (! this.nextFlg) {	// 次に進むまで待機
			yield return null;		// 次フレーム
		}
		
		// Hidden again so that the button never stays visible between steps.
		this.m_OKButton.SetActive(false);
		yield break;
	}
    
    /// <summary>
    /// t秒待機するが、次に進まれたら即座に次へ.
    /// </summary>
    /// <returns>The for seconds or skip.</returns>
    /// <param name="time">T.</param>
    private IEnumerator WaitForSecondsOrSkip(float time) {
		// The deadline is absolute: at Time.time 10.0 with time 0.3, the loop exits at 10.3 unless
		// nextFlg turns true sooner.
		float goalTime = Time.time + time;	// ゴールタイム
		this.nextFlg = false;				// 次に進むのを止めておく
		while (! this.nextFlg && Time.time < goalTime) {	// 次に進むか、ゴールタイムに達するまで待機
			yield return null;	// 1frame待機
		}
		
		// Runs whether the wait timed out or was skipped, and completes every active DOTween
		// tween, not only those on this dialog.
		DOTween.CompleteAll();	// DOTweenの動いているモノを全て終了させる
		yield break;
	}

	/// <summary>
	/// Maps a training type id to its scene. Ids without a case, such as 22 or 0, change nothing.
	/// </summary>
	private void ChangeTrainingScene(int trainingType)
	{
		switch (trainingType) {
			case 1:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnPassA);
				break;
			
			case 2:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnShootA);
				break;
			
			case 3:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnDribbleA);
				break;
			
			case 4:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnVolleyA);
				break;
			
			case 5:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnDefenseA);
				break;
			
			case 6:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnSetPlayA);
				break;
			
			case 7:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnFormationA);
				break;
			
			case 8:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnPassB);
				break;
			
			case 9:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnShootB);
				break;
			
			case 10:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnDribbleB);
				break;
			
			case 11:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnVolleyB);
				break;
			
			case 12:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnDefenseB);
				break;
			
			case 13:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnSetPlayB);
				break;
			
			case 14:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnFormationB);
				break;
			
			case 15:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnPassC);
				break;
			
			case 16:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnShootC);
				break;
			
			case 17:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnDribbleC);
				break;
			
			case 18:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnVolleyC);
				break;
			
			case 19:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnDefenseC);
				break;
			
			case 20:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnPassC);
				break;
			
			case 21:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnFormationC);
				break;
				
			case 31:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnDribbleE);
				break;
			
			case 50:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnNewShootA);
				break;
			
			case 60:
				SceneManager.I.ChangeScene(SceneManager.Scene.InGameTrnBaseballA);
				break;
		}
	}
	
	/// <summary>
	/// クエスト選択に戻る処理.
	/// </summary>
	public void OnClickRetry() {
		// All three retry paths run inside the fade-out callback, so the screen is already dark
		// when the server is called.
		UIManager.I.UIFade.Out(() => {
			// A non-null player list marks a training retry; a null list falls through to
			// restarting a match with the selected deck.
			if(Singleton<DataManager>.I.SceneData.BattleTrainingSelectPlayerIdList != null)
			{
				// The selected player ids are copied into a List before they are passed to the
				// training request.
				List<long> userCardIdList = Singleton<DataManager>.I.SceneData.BattleTrainingSelectPlayerIdList.ToList();
				
				DeckData deckData = Singleton<DataManager>.I.SceneData.SelectedDeck;
				// With a selected deck, the request sends the deck id, formation and positions
				// worked out from the player ids; without one, it sends the card id list alone.
				if(deckData != null)
				{
					// isTraining is always true here, and isBoost repeats the multiplier test used
					// in Direction.
					bool isTraining = true;
					bool isBoost = false;
					if (mQuestResultData.multiExp > 1 || mQuestResultData.multiMoney > 1 || mQuestResultData.multiSpirit > 1 || mQuestResultData.multiCrystal > 1) {
						isBoost = true;
					}
					AjaxQuestController.StartTraining.Action(Singleton<DataManager>.I.SceneData.SelectQuestStageId,
						Singleton<DataManager>.I.SceneData.SelectEventPresentId,
						deckData.userDeckId,
						deckData.formationId,
						deckData.getTrainingPlayerPositionList(userCardIdList),
						isTraining,
						isBoost,
						(model) => {
							// The training type is read from SceneData.GameMatchModel after the
							// reply, not from the model argument.
							var data = Singleton<DataManager>.I.SceneData.GameMatchModel.training.questTrainingSet;
							// Info情報が入っているので、ダイアログを表示する。
							if (Singleton<DataManager>.I.SceneData.GameMatchModel.message != string.Empty) {
								UIManager.I.UIDialog.Show(Singleton<DataManager>.I.SceneData.GameMatchModel.message, () => {
									ChangeTrainingScene(data.TrainingType);
								}, null);
							}
							else {
								ChangeTrainingScene(data.TrainingType);
							}
						},
						(error) => {
							// On error the message is shown and the Quest scene is loaded when it
							// is confirmed.
							UIManager.I.UIDialog.Show(error.message, () => {
								SceneManager.I.ChangeScene(SceneManager.Scene.Quest, true);
							}, null
							);
						}
					);
				}
				else
				{
					// The deckless request is built the same way as the deck request and has the
					// same success and error handling.
					bool isTraining = true;
					bool isBoost = false;
					if (mQuestResultData.multiExp > 1 || mQuestResultData.multiMoney > 1 || mQuestResultData.multiSpirit > 1 || mQuestResultData.multiCrystal > 1) {
						isBoost = true;
					}
					AjaxQuestController.StartTraining.Action(Singleton<DataManager>.I.SceneData.SelectQuestStageId,
						Singleton<DataManager>.I.SceneData.SelectEventPresentId,
						userCardIdList,
						isTraining,
						isBoost,
						(model) => {
							var data = Singleton<DataManager>.I.SceneData.GameMatchModel.training.questTrainingSet;
							// Info情報が入っているので、ダイアログを表示する。
							if (Singleton<DataManager>.I.SceneData.GameMatchModel.message != string.Empty) {
								UIManager.I.UIDialog.Show(Singleton<DataManager>.I.SceneData.GameMatchModel.message, () => {
									ChangeTrainingScene(data.TrainingType);
								}, null);
							}
							else {
								ChangeTrainingScene(data.TrainingType);
							}
						},
						(error) => {
							UIManager.I.UIDialog.Show(error.message, () => {
								SceneManager.I.ChangeScene(SceneManager.Scene.Quest, true);
							}, null
							);
						}
					);
				}
			}
			else
			{
				// A match retry sends every deck setting along with isRetry true; a reply then
				// leads to the InGame scene.
				bool isRetry = true;
				bool isBoost = false;
				if (mQuestResultData.multiExp > 1 || mQuestResultData.multiMoney > 1 || mQuestResultData.multiSpirit > 1 || mQuestResultData.multiCrystal > 1) {
					isBoost = true;
				}

				var data = Singleton<DataManager>.I.SceneData.SelectedDeck;
				AjaxQuestController.Start.Action(Singleton<DataManager>.I.SceneData.SelectQuestStageId,
					Singleton<DataManager>.I.SceneData.SelectEventPresentId,
					data.userDeckId,
					data.formationId, data.getPlayerPositionList(),
					data.leaderUserCardId, data.cornerKickUserCardId, data.freeKickUserCardId, data.penaltyKickUserCardId, isRetry, isBoost,
					(model) => {
						Singleton<DataManager>.I.SceneData.GameMatchModel.match.OpeningDemo = 2;	// リトライ用なので、OpeningDemoは2に
						
						// Info情報が入っているので、ダイアログを表示する。
						if (Singleton<DataManager>.I.SceneData.GameMatchModel.message != string.Empty) {
							UIManager.I.UIDialog.Show(Singleton<DataManager>.I.SceneData.GameMatchModel.message, () => {
								SceneManager.I.ChangeScene(SceneManager.Scene.InGame);
							}, null);
						} else {
							SceneManager.I.ChangeScene(SceneManager.Scene.InGame);
						}
					}, (error) => {
						// On error the selected event and stage are set back to 0 and
						// QuestTopAreaMap is set, before the Quest scene loads.
						UIManager.I.UIDialog.Show(error, () => {
							Singleton<DataManager>.I.SceneData.QuestTopAreaMap = true;
							Singleton<DataManager>.I.SceneData.SelectQuestEventId = 0;
							Singleton<DataManager>.I.SceneData.SelectQuestStageId = 0;
							SceneManager.I.ChangeScene(SceneManager.Scene.Quest, true);
						});
					}
				);
			}
		},
		0.12f);
	}
    
    /// <summary>
    /// Backボタン押下時の処理.
    /// </summary>
	public override void OnBackButton() {
		// Back closes only the topmost open panel, checking the technique window, then the
		// supervisor presenter, then the town presenter; if none is open it does nothing. Closing
		// a presenter also lets the polling loop in Direction_Score_ResultShow continue.
		if(this.m_TechWindow.activeInHierarchy){
			this.m_TechWindow.GetComponent<UI_Result_Technics>().CloseDialog();
			return;
		}
		
		// The null checks matter because these fields are set only in Init, and not at all for
		// STORY.
		if(this.m_SuperVisior != null && this.m_SuperVisior.activeInHierarchy){
			this.m_SuperVisior.GetComponent<UI_Result_SuperVisior>().CloseDialog();
			return;
		}
		
		if(this.m_TownRelease != null && this.m_TownRelease.activeInHierarchy){
			this.m_TownRelease.GetComponent<UI_Result_TownRelease>().CloseDialog();
			return;
		}	
	}
}

}
