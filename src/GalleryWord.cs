/*
 * Queues up to five spectator lines through RequestText and shows them one at a time as a speech
 * bubble that pops up above the owning GalleryScript. Update drives a three-phase machine: Wait
 * takes the oldest queued line, Draw scales the bubble up over mPopStartTime, holds it for
 * mPopTime, then scales it back down, and DrawEnd pauses 0.3 s before returning to Wait. While
 * drawing, the bubble tracks the spectator's head in screen space and fades to half opacity when
 * the ball or any player is close. Start uses the GalleryScript passed to Init, so Init must run
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

public class GalleryWord : MonoBehaviour {
	private const int MessageNum = 5;	// 一度に溜められる観客達のメッセージ数

	/// <summary>
	/// Indices into mFukidasi, so the Inspector order of the bubble images must match these values.
	/// </summary>
	public const int FukidashiNum = 2;
	public const int FukidashiNormal = 0;
	public const int FukidashiHigh = 1;

	/// <summary>
	/// Pause in seconds after a bubble closes before the next queued line may open.
	/// </summary>
	private const float DrawIntervalTime = 0.3f;
	private readonly float AlphaRange = 2.0f;	// 不透明度が変わる範囲
	private readonly float AlphaValue = 0.5f;	// 透明な時の不透明度	
	private readonly int WaitAnimNum = 5;		// 待機アニメーションの種類数
	private readonly int ActionAnimNum = 5;		// アクションアニメーションの種類数

	public class MessageInfo
	{
		public string mText;		// 喋ってるセリフ内容
		public bool mAction;		// アクションするかどうか
		public int mFukidasiId;		// どの吹き出しか

		public MessageInfo(){}

		public void SetInfo(string text, bool action, int fukidasiId)
		{
			mText = text;
			mAction = action;
			mFukidasiId = fukidasiId;
		}

		public void Copy(MessageInfo info)
		{
			SetInfo(info.mText, info.mAction, info.mFukidasiId);
		}
	}

	enum Phase
	{
		Wait,		// 待機フェイズ
		Draw,		// 描画フェイズ
		DrawEnd,	// 描画終了
	}

	[SerializeField]
	private GameObject mGalleryBase;	// ベースオブジェクト
	[SerializeField]
	private Text mText;		// セリフ文を表示するためのテキスト
	[SerializeField]
	private Image[] mFukidasi;	// 吹き出し(白・青)

	private Phase mPhase;		// フェイズ
	/// <summary>
	/// Sub-step within the current phase; SetPhase resets it to zero, so every phase starts at step
	/// 0.
	/// </summary>
	private int mPhase1;
	private float mPhaseTimer;	// フェイズ用タイマー
	private int mMessageCount;	// 何件のメッセージを持っているか
	private GalleryScript mGalleryObject;	// 呼び出し元の観客オブジェクト
	private Camera mCamera;		// カメラ
	/// <summary>
	/// Seconds taken to scale the bubble from 0 to 1, and again from 1 to 0; mPopTime is the hold
	/// between them.
	/// </summary>
	private float mPopStartTime;
	private float mPopTime;

	private MessageInfo mMessageInfo = new MessageInfo();	// 表示するメッセージに関する情報
	/// <summary>
	/// Slots 0..mMessageCount hold pending lines, oldest first; entries are copied by value with
	/// Copy, so slots never share a MessageInfo instance.
	/// </summary>
	private MessageInfo[] mMessageInfos = new MessageInfo[MessageNum];	// 表示保留しているメッセージに関する情報

	private float mAlpha;		// テキストの不透明度
	private Animator mAnimator;	// ギャラリー用のアニメーター
	private GameManagerScript mGameManager;		// ゲームマネージャースクリプト
	private PlayerManagerScript mPlayerManager;	// プレイヤーマネージャースクリプト

	// オブジェクトのアクティブをセットする
	private void SetActiveBase(bool active)
	{
		if(mGalleryBase.activeInHierarchy != active)
		{
			mGalleryBase.SetActive(active);	// アクティブ処理
		}
	}

	// どの吹き出しを使用するかのアクティブ処理
	private void UpdateActiveFukidasi(int useFukidasiId)
	{
		// 吹き出しの種類分回す
		for (int i = 0, n = mFukidasi.Length; i < n; i++)
		{
			bool isActive = false;

			// 使用する吹き出しなら
			if(i == useFukidasiId)
			{
				isActive = true;
			}

			GameObject fukidasiGo = mFukidasi[i].gameObject;
			// 違うならアクティブ状態をセット
			if(fukidasiGo.activeInHierarchy != isActive)
			{
				fukidasiGo.SetActive(isActive);
			}
		}

		if (mAnimator != null)
		{
			if (useFukidasiId == FukidashiNormal)
			{
				mAnimator.Play("Normal");
			}
			else
			{
				mAnimator.Play("Move");
			}
		}
	}

	// Use this for initialization
	void Start ()
	{
		// アニメーター取得
		mAnimator = GetComponent<Animator>();

		mAlpha = 0.0f;

		// -1 means the queue is empty; the value is the index of the newest pending line.
		mMessageCount = -1;

		// 保留メッセージの初期化
		for(int i = 0; i < mMessageInfos.Length; i++)
		{
			mMessageInfos[i] = new MessageInfo();
		}

		SetActiveBase(false);	// ベースオブジェクトを非アクティブ
		// mMessageInfo still has its default bubble id 0 here, so the normal bubble is selected
		// under the hidden base and "Normal" plays.
		UpdateActiveFukidasi(mMessageInfo.mFukidasiId);

		// フェイズ初期化
		SetPhase(Phase.Wait);

		// カメラを取得
		mCamera = Singleton<GameManagerScript>.I.GetCameraScr().GetComponent<Camera>();
		// ゲームマネージャ取得
		mGameManager = Singleton<GameManagerScript>.I;
		// プレイヤーマネージャ取得
		mPlayerManager = Singleton<PlayerManagerScript>.I;

		// 待機アニメーションの種類からランダムで再生
		int animNo = Random.Range(0, WaitAnimNum);
		mGalleryObject.SetAnim((ChrAnimNo)((int)ChrAnimNo.Normal10 + animNo));
	}

	// テキスト描画するように呼ばれる
	public void RequestText(string text, bool action, int fukidasiId)
	{
		// 一度の描画量を超えてないか確認
		if(mMessageCount >= mMessageInfos.Length - 1)
		{
			return;
		}

		mMessageCount++;

		// メッセージを情報に適応し保留状態にしておく
		mMessageInfos[mMessageCount].SetInfo(text, action, fukidasiId);
	}

	// 初期化
	public void Init(GalleryScript galleryObject, float popStartTime, float popTime)
	{
		// スクリプトを持っておく
		mGalleryObject = galleryObject;
		mPopStartTime = popStartTime;
		mPopTime = popTime;
	}

	// フェイズ変更
	// phase : 変更するフェイズ番号
	private void SetPhase(Phase phase)
	{
		mPhase = phase;
		mPhase1 = 0;
		mPhaseTimer = 0.0f;
	}

	// 待機フェイズ
	private void PhaseWait()
	{
		// 初回アクション処理
		if(mPhase1 == 0)
		{
			// テキスト表示す時にモーションさせるなら  
			if(mMessageInfo.mAction)
			{
				// モーションの種類分からランダムにモーションさせる
				int react = Random.Range(0, WaitAnimNum);
				mGalleryObject.SetAnim((ChrAnimNo)((int)ChrAnimNo.Normal10 + react));
			}

			mPhase1++;
		}

		// mMessageInfo still holds the previously shown line, which is why the step above reacts
		// to its action flag.
		if(mMessageCount >= 0)		// 表示するテキストがあるなら
		{
			// 表示用のメッセージ情報に代入し
			mMessageInfo.Copy(mMessageInfos[0]);

			// Shifts each slot down one place: after a dequeue from 3 pending, slots 0..1 hold the
			// old 1..2 and mMessageCount becomes 1.
			for (int i = 0; i < mMessageInfos.Length - 1; i++)
			{
				// 保留メッセージのメッセージを前に詰める
				mMessageInfos[i].Copy(mMessageInfos[i + 1]);
			}

			// メッセージカウントを戻す
			mMessageCount--;

			// 描画フェイズへ
			SetPhase(Phase.Draw);
		}
	}

	// 描画フェイズ
	private void PhaseDraw()
	{
		switch(mPhase1)
		{
		case 0:
			// Zero scale is set before the base is activated, so no full-size frame appears before
			// the pop-in.
			mGalleryBase.transform.localScale = Vector3.zero;
			SetActiveBase(true);
			UpdateActiveFukidasi(mMessageInfo.mFukidasiId);
						
			mText.text = mMessageInfo.mText;

			mPhaseTimer = 0.0f;
			mPhase1++;

			// モーションさせるなら
			if(mMessageInfo.mAction)
			{
				// 集まる前のアクションアニメーションを再生
				int react = Random.Range(0, ActionAnimNum);
				mGalleryObject.SetAnim((ChrAnimNo)((int)ChrAnimNo.Normal20 + react));		
			}
			break;

		case 1:		// 拡大
			mPhaseTimer += Time.deltaTime;

			// Linear grow: with mPopStartTime 0.2, after 0.1 s the scale is 0.5. The final frame
			// overshoots slightly and is then snapped to one.
			float scale = mPhaseTimer / mPopStartTime;
			mGalleryBase.transform.localScale = new Vector3(scale, scale, scale);

			if((mPhaseTimer) >= mPopStartTime)
			{
				// 大きさを戻す
				mGalleryBase.transform.localScale = Vector3.one;

				mPhaseTimer = 0.0f;
				mPhase1++;
			}
			break;

		case 2:		// 停止
			mPhaseTimer += Time.deltaTime;

			if(mPhaseTimer >= mPopTime)
			{
				mPhaseTimer = 0.0f;
				mPhase1++;
			}
			break;

		case 3:		// 縮小
			mPhaseTimer += Time.deltaTime;

			// Mirror of the grow step, running from 1 toward 0. It snaps to zero and hides the
			// base once the same duration has passed.
			float scale2 = 1.0f - (mPhaseTimer / mPopStartTime);
			mGalleryBase.transform.localScale = new Vector3(scale2, scale2, scale2);

			if((mPhaseTimer) >= mPopStartTime)
			{
				// 大きさを戻す
				mGalleryBase.transform.localScale = Vector3.zero;
				SetActiveBase(false);

				mPhaseTimer = 0.0f;
				mPhase1++;

				SetPhase(Phase.DrawEnd);
			}
			break;
		}

		if(mCamera != null)
		{
			Vector3 pos = mGalleryObject.transform.position;	// 誰の前にテキストを出すか
			pos.y += 2; 	// 頭の上になるようにずらす

			// カメラ目線へ変換
			Vector3 screenpos = mCamera.WorldToViewportPoint(pos);

			// Horizontal factor that keeps the 640x1136 reference height and follows the screen's
			// aspect: at 1920x1080 it is about 3.16, so viewport x 0.5 maps to roughly 1010.
			float width = Screen.width / (640.0f * Screen.height / 1136.0f);

			// カメラ目線に合わせ配置
			// UIの座標系に合わせてサイズを変更している
			GetComponent<RectTransform>().anchoredPosition = new Vector2(screenpos.x * 640.0f * width, screenpos.y * 1136.0f);
		}

		CheckAlphaNearObject();
	}

	// 近くのキャラクターの判定
	private void CheckAlphaNearObject()
	{
		// 自身がいる座標を取得(少し後ろにした位置に調整)
		Vector3 myPos = mGalleryObject.transform.position;
		myPos.z += 2.0f;

		// ボールオブジェクトを取得
		GameObject ballGo = mGameManager.GetBallGo();

		// Starting above AlphaRange means the bubble stays opaque when no ball or player is close.
		float minDistance = AlphaRange + 1.0f;		// 判定より大きな値にする
		float distance = Vector3.Distance(ballGo.transform.position, myPos);	// ボールからの距離を測る
		minDistance = Mathf.Min(minDistance, distance);		// 最小距離を使用

		// プレイヤーからの距離も測る
		for(int teamIndex = 0; teamIndex < PlayerManagerScript.TEAM_NUM; teamIndex++)
		{
			for(int playerIndex = 0; playerIndex < PlayerManagerScript.TEAM_PLAYER_NUM; playerIndex++)
			{
				GameObject playerObj = mPlayerManager.GetPlayerGo(teamIndex, playerIndex);
				if(playerObj != null)
				{
					distance = Vector3.Distance(playerObj.transform.position, myPos);
					minDistance = Mathf.Min(minDistance, distance);
				}
			}
		}

		float alpha = 1.0f;

		// 範囲内なら
		if(minDistance <= AlphaRange)
		{
			alpha = AlphaValue;		// 透明にする
		}

		// 設定する不透明度が変わったなら
		if(alpha != mAlpha)
		{
			mAlpha = alpha;

			// 不透明度変更(現在使用している吹き出しの色を変更する)
			Color color = mFukidasi[mMessageInfo.mFukidasiId].color;
			color.a = mAlpha;
			mFukidasi[mMessageInfo.mFukidasiId].color = color;

			// テキストの不透明度変更
			color = mText.color;
			color.a = mAlpha;
			mText.color = color;
		}
	}

	// 描画終了
	private void PhaseDrawEnd()
	{
		switch(mPhase1)
		{
		case 0:
			mPhaseTimer += Time.deltaTime;
			
			// 描画間隔を開けて終了
			if(mPhaseTimer >= DrawIntervalTime)
			{
				// 次の描画のため待機フェイズへ
				SetPhase(Phase.Wait);
			}
			break;
		}
	}

	// 現在描画中かどうかを返す
	// return true : 待機フェイズ以外/false : 待機フェイズ
	public bool IsDrawing()
	{
		// Also true during the DrawEnd pause, so callers see the bubble as busy until the 0.3 s
		// gap is over.
		return mPhase != Phase.Wait;
	}

	// Update is called once per frame
	void Update ()
	{
		switch (mPhase)
		{
		case Phase.Wait:
			PhaseWait();
			break;

		case Phase.Draw:
			PhaseDraw();
			break;
			
		case Phase.DrawEnd:
			PhaseDrawEnd();
			break;
		}
	}
}
