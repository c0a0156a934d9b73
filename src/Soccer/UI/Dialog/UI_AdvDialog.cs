using System;
using System.Collections.Generic;
using Soccer.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// ADV（ストーリー）ダイアログ. Plays a scenario line by line: UI_AdvModel places the characters
	/// (slots A to F, each drawn into its own RawImage), UI_Adv2dBg the backgrounds, and
	/// UI_AdvMessageWindow types the line; a tap after the line is shown goes to the next one, and
	/// OnFinish is called after the last line or on skip.
	/// </summary>
	public class UI_AdvDialog : UI_DialogAbstract
	{
		/// <summary>
		/// 表示位置. NOT hides the character, NOT_INIT marks a slot no line has placed yet.
		/// </summary>
		public enum DISPCHRPOSITION
		{
			NOT_INIT = -1,
			NOT = 0,
			C,
			L2,
			R2,
			L3,
			R3,
			LOW_C,
			LOW_L2,
			LOW_R2,
			LOW_L3,
			LOW_R3,
			SIDE_L,
			SIDE_R,
		}

		/// <summary>
		/// 向き. C faces the camera, Ln / Rn turn n steps to the left / right.
		/// </summary>
		public enum DISPCHRYANGLE
		{
			C = 0,
			L1, L2, L3, L4, L5, L6, L7, L8, L9, L10, L11, L12, L13, L14, L15, L16, L17, L18,
			R1, R2, R3, R4, R5, R6, R7, R8, R9, R10, R11, R12, R13, R14, R15, R16, R17, R18,
		}

		/// <summary>
		/// エモーション. The number N of a message tag &lt;emN&gt;; it indexes mEmotionPrefabs.
		/// </summary>
		public enum EMOTIONTYPE
		{
			NONE = -1,
		}

		/// <summary>
		/// 呼び出し元. The tutorial story can't be skipped.
		/// </summary>
		public enum CallFrom
		{
			Adv = 0,
			QuestStory = 1,
			Tutorial = 2,
		}

		[SerializeField]
		private GameObject mChrModelGo;
		[SerializeField]
		private GameObject mEmotionRootGo;
		[SerializeField]
		private UI_AdvMessageWindow mMessageWindow;
		[SerializeField]
		private UI_Adv2dBg mBg2d;
		[SerializeField]
		private RawImage[] mChrRawImages = new RawImage[6];
		[SerializeField]
		private GameObject[] mEmotionPrefabs = new GameObject[0];
		[SerializeField]
		private Vector3 mEmotionOffset = new Vector3(0f, 1.6f, 0f);
		[SerializeField]
		private Image mScreenFilter;
		[SerializeField]
		private GameObject mSkipButton;

		private const float SCREEN_FILTER_TIME = 0.5f;

		public Action OnFinish;

		public bool IsTutorialPreRegist { get; set; }

		private List<ScenarioDataModelAbstract.Param> mDataAll;
		private int mLineIdx = -1;
		private bool mIsDispFinish;
		private bool mTouchClicked;
		private bool mIsFinished;
		private float mFilterTimer;
		private float mFilterFrom;
		private float mFilterTo;
		private Color mFilterColor = Color.black;

		public GameObject ChrModelGo { get { return mChrModelGo; } }

		public GameObject EmotionRootGo { get { return mEmotionRootGo; } }

		public override void Open()
		{
			gameObject.SetActive(true);
		}

		public override void Close()
		{
			Destroy(gameObject);
		}

		public override void OnBackButton()
		{
		}

		public void Setup(int scenarioSettingId, ScenarioSettingModelAbstract.Param scenarioSetting,
			List<ScenarioDataModelAbstract.Param> scenarioDataAll, bool isPlay, CallFrom callFrom)
		{
			mDataAll = scenarioDataAll ?? new List<ScenarioDataModelAbstract.Param>();
			mLineIdx = -1;
			mIsFinished = false;
			if (mSkipButton != null)
			{
				mSkipButton.SetActive(callFrom != CallFrom.Tutorial);
			}

			mChrModelGo.GetComponent<UI_AdvModel>().Setup(this, scenarioSetting, 1);
			if (mBg2d != null)
			{
				mBg2d.Init(scenarioSetting, mDataAll);
				mBg2d.SetBg(0);
			}
			if (!string.IsNullOrEmpty(scenarioSetting.Bgm))
			{
				Singleton<SoundUtil>.I.CallBgm(scenarioSetting.Bgm.ToLower());
			}
			if (isPlay)
			{
				NextLine();
			}
		}

		private void Update()
		{
			// 表示し終えた台詞はタップで次へ
			if (mIsDispFinish && GetTouchAreaClickedTrg())
			{
				NextLine();
			}
			// <stop>で止まっている台詞はタップで先へ（文字送り中のタップはウィンドウが受け取り、全文を表示する）
			else if (!mIsDispFinish && mMessageWindow.GetIsMessageStop() && GetTouchAreaClickedTrg())
			{
				mMessageWindow.SetMessageSkip();
			}

			if (mScreenFilter != null && IsScreenFilterWorking())
			{
				mFilterTimer += Time.deltaTime;
				Color c = mFilterColor;
				c.a = Mathf.Lerp(mFilterFrom, mFilterTo, Mathf.Clamp01(mFilterTimer / SCREEN_FILTER_TIME));
				mScreenFilter.color = c;
				mScreenFilter.enabled = c.a > 0f;
			}
		}

		private void NextLine()
		{
			mIsDispFinish = false;
			mTouchClicked = false;
			mLineIdx++;
			if (mDataAll == null || mDataAll.Count <= mLineIdx)
			{
				Finish();
				return;
			}
			ScenarioDataModelAbstract.Param line = mDataAll[mLineIdx];
			GameObject talker = mChrModelGo.GetComponent<UI_AdvModel>().SetChr(line);
			// "<br>"は改行、"<pname>"はユーザー名、"<tname>"はチーム名
			string teamName = string.Empty;
			string userName = string.Empty;
			UserModelCache.I.Get(param => { teamName = param.Name; userName = param.UserName; }, false);
			string msg = line.Msg.Replace("<br>", "\r\n").Replace("<pname>", userName).Replace("<tname>", teamName);
			mMessageWindow.Setup(this, line.Name, msg, talker);
			mMessageWindow.StartMove();
		}

		private void Finish()
		{
			if (mIsFinished)
			{
				return;
			}
			mIsFinished = true;
			Soccer.Common.Util.Action.Call(OnFinish);
		}

		/// <summary>
		/// タッチエリア（ボタン）押下.
		/// </summary>
		public void OnTouchAreaClicked()
		{
			mTouchClicked = true;
		}

		/// <summary>
		/// A tap is reported once, then cleared.
		/// </summary>
		public bool GetTouchAreaClickedTrg()
		{
			bool ret = mTouchClicked;
			mTouchClicked = false;
			return ret;
		}

		public void SetMessageWindowDispFinish()
		{
			mIsDispFinish = true;
			// 表示中のタップ（<stop>を進めたもの）で次の台詞へは進まない
			mTouchClicked = false;
		}

		public void OnSkipButtonClicked()
		{
			if (mMessageWindow != null)
			{
				mMessageWindow.SetMessageSkipDirect();
			}
			Finish();
		}

		public void SetupEmotion(GameObject talkerGo, EMOTIONTYPE type, string tagStr)
		{
			int no = (int)type;
			if (no < 0 || mEmotionPrefabs.Length <= no || mEmotionPrefabs[no] == null)
			{
				return;
			}
			GameObject go = Instantiate(mEmotionPrefabs[no]);
			go.AddComponent<UI_AdvEmotion>().Setup(this, talkerGo, mEmotionOffset, tagStr);
		}

		public void Setup2dBg(int no)
		{
			if (mBg2d != null)
			{
				mBg2d.SetBg(no);
			}
		}

		public void SetupBkEffect(int effNo)
		{
			if (mBg2d != null)
			{
				mBg2d.SetBgEff(effNo);
			}
		}

		/// <summary>
		/// 画面フィルター: 0 fades it away, 1 fades to black, 2 to white.
		/// </summary>
		public void SetScreenFilter(int no)
		{
			if (mScreenFilter == null)
			{
				return;
			}
			mFilterFrom = mScreenFilter.enabled ? mScreenFilter.color.a : 0f;
			mFilterTo = no == 0 ? 0f : 1f;
			if (no != 0)
			{
				mFilterColor = no == 2 ? Color.white : Color.black;
			}
			mFilterTimer = 0f;
		}

		public bool IsScreenFilterWorking()
		{
			return mFilterTimer < SCREEN_FILTER_TIME && mFilterFrom != mFilterTo;
		}

		public void SetChrRT_Position(int idx, Vector3 pos)
		{
			mChrRawImages[idx].rectTransform.localPosition = pos;
		}

		public Color GetChrRT_Color(int idx)
		{
			return mChrRawImages[idx].color;
		}

		public void SetChrRT_Color(int idx, Color color)
		{
			mChrRawImages[idx].color = color;
		}
	}
}
