/*
 * Reveals a visual-novel message one character at a time and fires inline angle-bracket tags as
 * their positions are reached. Setup strips every <...> tag from the message and records each
 * tag's position in the stripped text. It also backs up the window colours and shows the whole
 * text fully transparent, after which StartMove runs the DispTextProc coroutine. Tag_Do runs the
 * tags as their positions come up; they can change speed, pause for a time or until released, and
 * drive emotions, backgrounds, effects, screen filters, sound, animations and text colour through
 * the master UI_AdvDialog. Reaching the end, a touch click or a direct skip all lead to one finish
 * path, which applies the remaining tags through Tag_Do_Skip, shows the full text and reports
 * completion, while Update points one of three speaker arrows at the talker's horizontal model
 * position.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// ビジュアルノベルウィンドウ.
	/// </summary>
	public class UI_AdvMessageWindow : MonoBehaviour
	{
		#region 公開変数
		/// <summary>
		/// キャラ名.
		/// </summary>
		[SerializeField]
		private Text m_NameText = null;
		/// <summary>
		/// 名前背景矩形.
		/// </summary>
		[SerializeField]
		private Image[] m_NamePlate = null;

		/// <summary>
		/// 本文.
		/// </summary>
		[SerializeField]
		private Text m_Text = null;
		/// <summary>
		/// 本文背景矩形.
		/// </summary>
		[SerializeField]
		private Image m_BG = null;
		/// <summary>
		/// 会話になった際に発言者がどちらなのかを示す矢印.
		/// </summary>
		[SerializeField]
		private Image[] m_TalkArrow = null;
		/// <summary>
		/// 次のステップに行けるアイコン.
		/// </summary>
		[SerializeField]
		private Image m_NextIcon = null;
		/// <summary>
		/// CharImage.
		/// </summary>
		[SerializeField]
		private GameObject m_CharImageGO = null;

		#endregion 公開変数

		#region プライベート変数

		/// <summary>
		/// Original colours captured by Setup: index 0 is the name text, 1 the body text and 2 the
		/// background, which also tints the arrows and name plates. SetDark multiplies these
		/// values, so Setup must run before SetDark.
		/// </summary>
		private Color[] m_ColorBackup = null;
		/// <summary>
		/// Colour given to the character being faded in, as a #RRGGBBAA hex string. It starts as
		/// the body text colour, is replaced by &lt;col&gt; tags and is restored by &lt;colend&gt;.
		/// </summary>
		private string m_TagChgColor = null;

		/// <summary>
		/// マスタービジュアルノベルダイアログ.
		/// </summary>
		private UI_AdvDialog m_MasterDlg = null;

		/// <summary>
		/// 発言キャラゲームオブジェクト.
		/// </summary>
		private GameObject m_TalkerGO = null;

		/// <summary>
		/// メッセージ表示速度.
		/// </summary>
		private int m_MessageSpeed = 0;
		/// <summary>
		/// メッセージ表示ウェイト.
		/// </summary>
		private float m_MessageWait = 0f;
		/// <summary>
		/// メッセージ表示ストップ.
		/// </summary>
		private bool m_MessageStop = false;
		/// <summary>
		/// メッセージ表示ストップ解除フラグ.
		/// </summary>
		private bool m_MessageStopRelease = false;
		/// <summary>
		/// メッセージ表示スキップフラグ.
		/// </summary>
		private bool m_MessageSkipFlag = false;

		/// <summary>
		/// 口アニメ禁止フラグ.
		/// </summary>
		private bool m_MouthAnimDisable = false;

		/// <summary>
		/// キャラアニメ番号.
		/// </summary>
		private int m_ChrAnimNo = -1;

		/// <summary>
		/// シナリオメッセージのタグ保持辞書：文字の位置.
		/// </summary>
		private List<int> MessTagDic_IndexPos = new List<int>();
		/// <summary>
		/// シナリオメッセージのタグ保持辞書：タグ文字列.
		/// </summary>
		private List<string> MessTagDic_Str = new List<string>();

		/// <summary>
		/// 再生コールバック.
		/// </summary>
		private UnityAction<int> m_OnFinishCallback = null;

		#endregion // プライベート変数

		#region プロパティ

		/// <summary>
		/// 会話中フラグ.
		/// </summary>
		private bool m_IsTalking = false;
		/// <summary>
		/// 会話中フラグ.
		/// </summary>
		/// <returns></returns>
		public bool GetIsTalking()
		{
			// True only while the reveal coroutine runs and no <m_anm0> tag has switched mouth
			// animation off.
			return (!m_MouthAnimDisable) && (m_IsTalking);
		}
		/// <summary>
		/// キャラアニメ番号取得.
		/// </summary>
		public int GetChrAnimNo()
		{
			// -1 means no <chr_anm> tag has set a number since Setup or the last ResetChrAnimNo.
			return m_ChrAnimNo;
		}
		/// <summary>
		/// 取得済みキャラアニメ番号解除.
		/// </summary>
		public void ResetChrAnimNo()
		{
			// Restores the -1 marker, so GetChrAnimNo reports nothing until another <chr_anm> tag
			// fires.
			m_ChrAnimNo = -1;
		}

		#endregion // プロパティ

		/// <summary>
		/// 発言者矢印表示.
		/// </summary>
		private void Update()
		{
			// Each frame every guard below must pass (a talker, at least three arrows, a master
			// dialog with a model root, and model data for the talker); otherwise the arrows are
			// left as they are.
			if (m_TalkerGO == null)
			{
				return;
			}
			if (m_TalkArrow == null)
			{
				return;
			}
			if (m_TalkArrow.Length < 3)
			{
				return;
			}

			if (m_MasterDlg == null)
			{
				return;
			}
			GameObject _ModelRoot = m_MasterDlg.ChrModelGo;
			if (_ModelRoot == null)
			{
				return;
			}
			UI_AdvModel _AdvModel = _ModelRoot.GetComponent<UI_AdvModel>();
			UI_AdvModel.ChrModelData _ChrModel = _AdvModel.GetChrModelData(m_TalkerGO);
			if (_ChrModel == null)
			{
				return;
			}
			Vector3 _VecPos = _ChrModel.NowLocalPosition;


			// The talker's local x picks the arrow: below -0.5 gives 0, above 0.5 gives 2, and
			// anything in between gives 1. For example, x = -1.2 shows arrow 0 only.
			int _TalkerPosIdx = -1;
			if (_VecPos.x < -0.5f)
			{
				_TalkerPosIdx = 0;
			}
			else if (0.5f < _VecPos.x)
			{
				_TalkerPosIdx = 2;
			}
			else
			{
				_TalkerPosIdx = 1;
			}

			//発言者矢印表示
			for (int i = 0, max = m_TalkArrow.Length; i < max; ++i)
			{
				// Every other arrow, including any past index 2, is hidden, so exactly one arrow
				// is shown.
				if (i == _TalkerPosIdx)
				{
					m_TalkArrow[i].gameObject.SetActive(true);
				}
				else
				{
					m_TalkArrow[i].gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// セットアップ.
		/// </summary>
		public void Setup(UI_AdvDialog masterDlg, string name, string message, GameObject talkerGO,
			UnityAction<int> onFinishCallback = null, bool autoFinish = false)
		{
			// Resets every per-message flag and parses the message, so showing a new line in this
			// window means calling Setup again before StartMove.
			m_MasterDlg = masterDlg;
			m_OnFinishCallback = onFinishCallback;
			// Tags are stripped here: m_DispBaseText keeps only displayable characters, and the
			// tag lists hold positions into it.
			m_DispBaseText = MessagePreCalc(message);

			if (m_NameText)
			{
				m_NameText.text = name;
			}

			//とりあえず無発言者
			if ((m_TalkArrow != null) && (3 <= m_TalkArrow.Length))
			{
				// Hides all arrows until Update finds a talker position; this is skipped entirely
				// when fewer than three arrows exist.
				for (int i = 0; i < m_TalkArrow.Length; ++i)
				{
					m_TalkArrow[i].gameObject.SetActive(false);
				}
			}

			m_ColorBackup = new Color[3];
			// The name text may be absent, in which case white is stored; m_Text and m_BG are read
			// directly and must be assigned.
			m_ColorBackup[0] = (m_NameText != null) ? m_NameText.color : Color.white;
			m_ColorBackup[1] = m_Text.color;
			m_ColorBackup[2] = m_BG.color;

			m_TagChgColor = MakeColorString(m_Text.color);

			SetDispNextIcon(false);
			m_TalkerGO = talkerGO;

			m_MessageSpeed = 1;
			m_MessageWait = -1f;
			m_MessageStop = false;
			// With autoFinish the release flag is already set, so the reveal passes a <stop> tag
			// without waiting.
			m_MessageStopRelease = autoFinish;
			m_MessageSkipFlag = false;
			m_MouthAnimDisable = false;

			m_ChrAnimNo = -1;


			//---------------------------------
			m_DispStrBuilder.Length = 0;
			m_DispStrBuilder.Append(m_DispBaseText);
			//---------------------------------
			m_DispStrBuilder.Insert(0, "<color=#00000000>");
			m_DispStrBuilder.Append("</color>");

			// Wrapping the whole text in a fully transparent colour tag lets the Text component
			// lay out every line at final size while nothing is visible yet.
			m_Text.text = m_DispStrBuilder.ToString();
			// Stays false until StartMove, so GetIsTalking reports false between Setup and the
			// start of the reveal.
			m_IsTalking = false;
		}

		/// <summary>
		/// 動きはじめる.
		/// </summary>
		public void StartMove()
		{
			m_IsTalking = true;
			StartCoroutine(DispTextProc());
		}

		/// <summary>
		/// Reused to build each frame's rich-text string instead of allocating per character.
		/// </summary>
		private StringBuilder m_DispStrBuilder = new StringBuilder(512);
		/// <summary>
		/// Message with all tags removed; every index stored in MessTagDic_IndexPos and m_ColorChgs
		/// refers to this string.
		/// </summary>
		private string m_DispBaseText = string.Empty;
		/// <summary>
		/// Colour changes recorded by MessagePreCalc in ascending position order, replayed into the
		/// rich text by AppendColorTag.
		/// </summary>
		private List<ColorChgs> m_ColorChgs = new List<ColorChgs>();

		/// <summary>
		/// テキスト表示処理.
		/// </summary>
		private System.Collections.IEnumerator DispTextProc()
		{
			//---------------------------------
			int _StrLen = m_DispBaseText.Length;
			//---------------------------------
			int _StrCount = 0;

			// Tags at position 0 fire before the first character appears.
			Tag_Do(_StrCount);

			//文字表示SE出力
			Singleton<SoundUtil>.I.CallSound("se_sys_025");

			// The loop keeps running after the last character while a <stop> is unreleased or a
			// wait is pending, so tags at the very end can still pause.
			while ((_StrCount < _StrLen) || (m_MessageStop) || (0 < m_MessageWait))
			{
				_StrLen = m_DispBaseText.Length;
				if (_StrCount < _StrLen)
				{
					string _NowStr = m_DispBaseText.Substring(_StrCount, 1);
					// Line breaks are stepped over without fading or yielding. Only \n plays the
					// character sound, so a \r\n pair plays it once.
					if ((_NowStr == "\r") || (_NowStr == "\n"))
					{
						++_StrCount;
						Tag_Do(_StrCount);

						//改行文字表示SE出力
						if (_NowStr == "\n")
						{
							Singleton<SoundUtil>.I.CallSound("se_sys_025");
						}
						continue;
					}
				}

				//---------------------------------
				while ((m_MessageStop) && (!m_MessageStopRelease))
				{
					// Holds here while a <stop> tag is active, until SetMessageSkip or autoFinish
					// sets the release flag.
					yield return null;
				}
				if ((m_MessageStop) && (m_MessageStopRelease))
				{
					// Both flags are cleared so that a later <stop> waits again.
					m_MessageStop = false;
					m_MessageStopRelease = false;

					//メッセージの処理がすべて終了している場合はループを抜ける
					if (_StrCount >= _StrLen)
					{
						break;
					}
				}
				//---------------------------------
				while (0 < m_MessageWait)
				{
					//---------------------------------
					//Wai中にタッチエリアでクリック
					if (m_MasterDlg != null)
					{
						// A touch click during a wait ends the whole reveal at once rather than
						// only cancelling the wait.
						if (m_MasterDlg.GetTouchAreaClickedTrg() == true)
						{
							goto BREAK_FOR_ALL;
						}
					}
					//Wai中にスキップ
					if (m_MessageSkipFlag)
					{
						// The skip flag is consumed here and the reveal jumps to the finish path.
						m_MessageSkipFlag = false;
						goto BREAK_FOR_ALL;
					}
					//---------------------------------
					m_MessageWait -= Time.fixedDeltaTime;
					// The wait counts down by Time.fixedDeltaTime once per rendered frame, so its
					// length follows the frame count. With a 0.02 fixed step, <wa1> lasts 50
					// frames.
					yield return null;
				}
				if (_StrCount >= _StrLen)
				{
					//メッセージの処理がすべて終了している場合はループを抜ける
					break;
				}

				// _AlpBase is the alpha of the character being revealed, and the speed decides how
				// many steps the fade takes.
				int _AlpBase = 0;
				while (_AlpBase <= 256)
				{
					//Wai中にタッチエリアでクリック
					if (m_MasterDlg != null)
					{
						if (m_MasterDlg.GetTouchAreaClickedTrg() == true)
						{
							goto BREAK_FOR_ALL;
						}
					}
					//Wai中にスキップ
					if (m_MessageSkipFlag)
					{
						goto BREAK_FOR_ALL;
					}

					// At speed 2 or more the character fades in over three frames with alpha 0,
					// 128 and 256 (clamped to 255 by MakeColorTag). Lower speeds show it at full
					// alpha in one pass with no yield.
					if (m_MessageSpeed >= 2)
					{
						string _InsStr = MakeColorTag(m_TagChgColor, _AlpBase);

						m_DispStrBuilder.Length = 0;
						m_DispStrBuilder.Append(m_DispBaseText);
						// Inserting after the character first keeps index _StrCount valid for the
						// second insert. The result is the revealed prefix, then the current
						// character in m_TagChgColor with the fade alpha, then the rest fully
						// transparent.
						m_DispStrBuilder.Insert(_StrCount + 1, "</color><color=#00000000>");
						m_DispStrBuilder.Insert(_StrCount, _InsStr);
						m_DispStrBuilder.Append("</color>");
						// Adds the colour spans that begin at or before this character.
						m_Text.text = AppendColorTag(ref m_DispStrBuilder, _StrCount);


						_AlpBase += 0x80;
						//---------------------------------
						yield return null;
						//---------------------------------
					}
					else
					{
						string _InsStr = MakeColorTag(m_TagChgColor, 255);

						m_DispStrBuilder.Length = 0;
						m_DispStrBuilder.Append(m_DispBaseText);
						m_DispStrBuilder.Insert(_StrCount + 1, "</color><color=#00000000>");
						m_DispStrBuilder.Insert(_StrCount, _InsStr);
						m_DispStrBuilder.Append("</color>");
						m_Text.text = AppendColorTag(ref m_DispStrBuilder, _StrCount);

						// 257 leaves the fade loop right after the single full-alpha pass.
						_AlpBase = 257;
					}

				}

				++_StrCount;
				// Tags placed right after the revealed character fire now, before the next one; a
				// wait or stop set here takes effect on the next loop pass.
				Tag_Do(_StrCount);

				while (true)
				{
					// The reveal pauses while the master dialog's screen filter is still working.
					if ((m_MasterDlg != null) && m_MasterDlg.IsScreenFilterWorking())
					{
						yield return null;
					}
					else
					{
						break;
					}
				}

				//---------------------------------
				if (m_MessageSpeed == 0)
				{
					//特に何もしない
				}
				else if (m_MessageSpeed == 1)
				{
					// Speed 0 yields nowhere on this path, so consecutive characters appear in the
					// same frame until a wait, stop or screen filter interrupts. Speed 1 waits one
					// frame per character.
					yield return null;
				}
				else
				{
					// For example, <ms4> waits 0.2 s after each three-frame fade.
					yield return new WaitForSeconds(0.05f * m_MessageSpeed);
				}
				//---------------------------------
			}
		//ループからのbreak用ラベル
		BREAK_FOR_ALL:

			Tag_Do_Skip(_StrCount);
			//---------------------------------
			m_DispStrBuilder.Length = 0;
			// This finish path is reached by the loop ending, a break or a goto. Tag_Do_Skip has
			// just applied every tag not yet fired, and the text is now rebuilt with all colour
			// spans and no transparency.
			m_DispStrBuilder.Append(m_DispBaseText);
			// Passing the full length makes AppendColorTag treat every colour change as reached.
			m_Text.text = AppendColorTag(ref m_DispStrBuilder, _StrLen);
			//---------------------------------
			//暗くしていたのをもとに戻す
			SetDark(false);
			//---------------------------------
			SetDispNextIcon(true);
			//---------------------------------
			if (m_MasterDlg != null)
			{
				m_MasterDlg.SetMessageWindowDispFinish();
			}

			if (m_OnFinishCallback != null)
			{
				// The callback is invoked with 1.
				m_OnFinishCallback.Invoke(1);
			}

			// Cleared last, so GetIsTalking stays true through the finish notifications.
			m_IsTalking = false;

			yield break;
		}

		/// <summary>
		/// 「>」アイコンの表示設定.
		/// </summary>
		/// <param name="isDisp"></param>
		public void SetDispNextIcon(bool isDisp)
		{
			if (m_NextIcon != null)
			{
				m_NextIcon.gameObject.SetActive(isDisp);
			}
		}

		/// <summary>
		/// stopタグで待っているか.
		/// </summary>
		public bool GetIsMessageStop()
		{
			// True only while paused on a <stop> tag that has not yet been released.
			return (m_MessageStop) && (!m_MessageStopRelease);
		}

		/// <summary>
		/// メッセージ表示スキップ.
		/// </summary>
		public void SetMessageSkip()
		{
			// Only releases a <stop> pause. If it is set before a stop is reached, that stop is
			// passed without waiting.
			m_MessageStopRelease = true;
		}

		/// <summary>
		/// メッセージ表示スキップ（1フレーム）.
		/// </summary>
		public void SetMessageSkipDirect()
		{
			// Checked during waits and character fades; when seen there, the reveal jumps straight
			// to the finish path and shows the whole text.
			m_MessageSkipFlag = true;
		}

		/// <summary>
		/// 非発言者など状態を切り替える.
		/// </summary>
		public void SetDark(bool isDark)
		{
			// Color.gray is (0.5, 0.5, 0.5, 1), so darkening halves the RGB of the backed-up
			// colours and keeps their alpha, while white restores them exactly. Arrows and name
			// plates take the background's backup colour.
			Color _FilterCol = (isDark) ? Color.gray : Color.white;
			m_BG.color = m_ColorBackup[2] * _FilterCol;
			m_Text.color = m_ColorBackup[1] * _FilterCol;
			if (m_TalkArrow != null)
			{
				for (int i = 0; i < m_TalkArrow.Length; ++i)
				{
					m_TalkArrow[i].color = m_ColorBackup[2] * _FilterCol;
				}
			}
			if (m_NamePlate != null)
			{
				for (int i = 0; i < m_NamePlate.Length; ++i)
				{
					m_NamePlate[i].color = m_ColorBackup[2] * _FilterCol;
				}
			}
			if (m_NameText != null)
			{
				m_NameText.color = m_ColorBackup[0] * _FilterCol;
			}
		}

		/// <summary>
		/// メッセージ事前計算.
		/// </summary>
		/// <returns>表示に必要なメッセージ（タグを削除する）</returns>
		private string MessagePreCalc(string message)
		{
			//タグレス表示用文字列作る
			MessTagDic_IndexPos.Clear();
			MessTagDic_Str.Clear();

			m_ColorChgs.Clear();

			// The lazy pattern matches each <...> separately, and every angle-bracket pair is
			// stripped whatever its contents.
			Regex r = new Regex("<.*?>");
			Match m;
			int _OffsetUn = 0;
			for (m = r.Match(message); m.Success; m = m.NextMatch())
			{
				// Subtracting the length of earlier tags gives the position in the stripped text.
				// In "a<ms2>bc<wa1>d" the tags land at positions 1 and 3 of "abcd".
				MessTagDic_IndexPos.Add(m.Index - _OffsetUn);
				MessTagDic_Str.Add(m.Value);
				_OffsetUn += m.Value.Length;
			}

			for (int i = 0; i < MessTagDic_IndexPos.Count; ++i)
			{
				// Only <col...> and <colend> tags produce entries, and they stay in the ascending
				// order that AppendColorTag relies on.
				string _ColorNo = Tag_GetColorNo(MessTagDic_Str[i]);
				if (_ColorNo != string.Empty)
				{
					ColorChgs _ColorChg = new ColorChgs();
					_ColorChg.m_pos = MessTagDic_IndexPos[i];
					_ColorChg.m_color = _ColorNo;
					m_ColorChgs.Add(_ColorChg);
				}
			}

			return r.Replace(message, string.Empty);
		}

		/// <summary>
		/// Shared by both MakeColorTag overloads and by MakeColorString(Color); each result is
		/// copied out with ToString before the builder is reused.
		/// </summary>
		private StringBuilder mColorTagBuilder = new StringBuilder(17);
		/// <summary>
		/// カラータグを作成する.
		/// </summary>
		private string MakeColorTag(Color col, int alp)
		{
			// Alpha arrives on a 0-255 scale and is converted to 0-1 before formatting.
			col.a = (alp / 255f);
			MakeColorString(col, ref mColorTagBuilder);
			mColorTagBuilder.Insert(0, "<color=");
			mColorTagBuilder.Append(">");

			return mColorTagBuilder.ToString();
		}

		/// <summary>
		/// カラータグを作成する.
		/// </summary>
		private string MakeColorTag(string col, int alp)
		{
			int _Alp = alp;
			if (255 < _Alp)
			{
				_Alp = 255;
			}

			mColorTagBuilder.Length = 0;
			mColorTagBuilder.Append(col);

			// Keeping only the first seven characters (#RRGGBB) drops any alpha in the colour
			// string so the given alpha replaces it. For example, "#FF0000FF" with 128 becomes
			// <color=#FF000080>.
			mColorTagBuilder.Length = 7;
			mColorTagBuilder.Insert(0, "<color=");
			mColorTagBuilder.Append(_Alp.ToString("X2"));
			mColorTagBuilder.Append(">");
			return mColorTagBuilder.ToString();
		}


		/// <summary>
		/// 指定色を書いた文字列にする.
		/// </summary>
		private void MakeColorString(Color col, ref StringBuilder strBuilder)
		{
			// Channels are scaled by 256 and clamped to 0..255, so 1.0 gives FF and 0.5 gives 80.
			int _R = (int)(col.r * 256);
			int _G = (int)(col.g * 256);
			int _B = (int)(col.b * 256);
			int _A = (int)(col.a * 256);

			if (_R < 0)
			{
				_R = 0;
			}
			if (255 < _R)
			{
				_R = 255;
			}

			if (_G < 0)
			{
				_G = 0;
			}
			if (255 < _G)
			{
				_G = 255;
			}

			if (_B < 0)
			{
				_B = 0;
			}
			if (255 < _B)
			{
				_B = 255;
			}

			if (_A < 0)
			{
				_A = 0;
			}
			if (255 < _A)
			{
				_A = 255;
			}

			// Writes #RRGGBBAA into the caller's builder, discarding whatever it held.
			strBuilder.Length = 0;
			strBuilder.Append("#");
			strBuilder.Append(_R.ToString("X2"));
			strBuilder.Append(_G.ToString("X2"));
			strBuilder.Append(_B.ToString("X2"));
			strBuilder.Append(_A.ToString("X2"));
		}

		/// <summary>
		/// 指定色を書いた文字列にする.
		/// </summary>
		private string MakeColorString(Color col)
		{
			// Same conversion as the overload above, but it writes into the shared builder and
			// returns a string.
			int _R = (int)(col.r * 256);
			int _G = (int)(col.g * 256);
			int _B = (int)(col.b * 256);
			int _A = (int)(col.a * 256);

			if (_R < 0)
			{
				_R = 0;
			}
			if (255 < _R)
			{
				_R = 255;
			}

			if (_G < 0)
			{
				_G = 0;
			}
			if (255 < _G)
			{
				_G = 255;
			}

			if (_B < 0)
			{
				_B = 0;
			}
			if (255 < _B)
			{
				_B = 255;
			}

			if (_A < 0)
			{
				_A = 0;
			}
			if (255 < _A)
			{
				_A = 255;
			}

			mColorTagBuilder.Length = 0;
			mColorTagBuilder.Append("#");
			mColorTagBuilder.Append(_R.ToString("X2"));
			mColorTagBuilder.Append(_G.ToString("X2"));
			mColorTagBuilder.Append(_B.ToString("X2"));
			mColorTagBuilder.Append(_A.ToString("X2"));
			return mColorTagBuilder.ToString();
		}

		/// <summary>
		/// ColorTagを挿入する.
		/// </summary>
		private string AppendColorTag(ref StringBuilder baseStrBuilder, int strCount)
		{
			// _ChkLen tracks where the revealed prefix ends once tags are inserted. It starts at
			// strCount, capped to the builder length, and grows by each inserted tag: 8 plus the
			// colour length for an opening tag, 8 for </color>.
			int _ChkLen = baseStrBuilder.Length;
			if (_ChkLen > strCount)
			{
				_ChkLen = strCount;
			}

			bool _ColorEndFlag = false;
			// Walking from the last entry backwards inserts at higher indices first, so lower
			// m_pos values still point at the right characters.
			for (int _ColorChgsCnt = m_ColorChgs.Count - 1; 0 <= _ColorChgsCnt; --_ColorChgsCnt)
			{
				ColorChgs _ColChgs = m_ColorChgs[_ColorChgsCnt];
				if (strCount >= _ColChgs.m_pos)
				{
					if (_ColChgs.m_color != "end")
					{
						baseStrBuilder.Insert(_ColChgs.m_pos, ">");
						baseStrBuilder.Insert(_ColChgs.m_pos, _ColChgs.m_color);
						baseStrBuilder.Insert(_ColChgs.m_pos, "<color=");
						_ChkLen += 8 + _ColChgs.m_color.Length;
					}
					else
					{
						baseStrBuilder.Insert(_ColChgs.m_pos, "</color>");
						_ChkLen += 8;
					}
				}
				else
				{
					// Among the changes not yet reached, the loop finishes on the earliest one. If
					// that one is an end marker, a span opened earlier is still open at strCount.
					if (_ColChgs.m_color != "end")
					{
						_ColorEndFlag = false;
					}
					else
					{
						_ColorEndFlag = true;
					}
				}
			}
			if (_ColorEndFlag)
			{
				// That open span is closed at the end of the revealed prefix, before the fade tag
				// and the transparent remainder that follow.
				baseStrBuilder.Insert(_ChkLen, "</color>");
			}
			return baseStrBuilder.ToString();
		}


		/// <summary>
		/// タグ処理.
		/// </summary>
		/// <returns>true:終了</returns>
		private bool Tag_Do(int strPos)
		{
			//その場でやっておきたい処理
			for (int i = 0, max = MessTagDic_IndexPos.Count; i < max; ++i)
			{
				// Every pending tag at or before strPos fires, and fired tags are set to -1 so
				// later calls and Tag_Do_Skip ignore them.
				int _Pos = MessTagDic_IndexPos[i];
				if ((0 <= _Pos) && (_Pos <= strPos))
				{
					string _TagStr = MessTagDic_Str[i];

					//終わったので見ないように
					//<em1000>は黒を表示中ならば消えるエモーション.
					MessTagDic_IndexPos[i] = -1;

					// Emotion 1000 force-closes every UI_AdvEmotion under the emotion root; any
					// other non-negative number starts that emotion on the talker.
					int _TagEmotion = Tag_GetEmotionNo(_TagStr);
					if (_TagEmotion == 1000)
					{
						if (m_MasterDlg != null)
						{
							//全部クリア
							//黒しか前に出ていないはずだけど予期しない時のためfor回す
							UI_AdvEmotion[] _Emotions = m_MasterDlg.EmotionRootGo.GetComponentsInChildren<UI_AdvEmotion>();
							for (int _EmoCnt = 0, _EmoMax = _Emotions.Length; _EmoCnt < _EmoMax; ++_EmoCnt)
							{
								_Emotions[_EmoCnt].ForceClose();
							}
						}
					}
					else if ((0 <= _TagEmotion) && (m_TalkerGO != null) && (m_MasterDlg != null))
					{
						m_MasterDlg.SetupEmotion(m_TalkerGO, (UI_AdvDialog.EMOTIONTYPE)_TagEmotion, _TagStr);
					}

					int _TagMessSpeed = Tag_GetMessageSpeed(_TagStr);
					if (0 <= _TagMessSpeed)
					{
						m_MessageSpeed = _TagMessSpeed;
					}
					float _TagMessWai = Tag_GetMessageWait(_TagStr);
					// A wait returns at once. Later tags at the same position fire on the next
					// Tag_Do call, which comes after the next character has been revealed.
					if (0 < _TagMessWai)
					{
						m_MessageWait = _TagMessWai;
						return true;
					}
					int _TagMessBgChg = Tag_GetBgChange(_TagStr);
					// -2 means no background tag. A <bgm> tag also contains "<bg", but its
					// remainder does not parse, so it yields -2 too.
					if ((_TagMessBgChg != -2) && (m_MasterDlg != null))
					{
						//背景を変える
						m_MasterDlg.Setup2dBg(_TagMessBgChg);
					}
					// Only positive effect numbers are passed on.
					int _TagMessBkEf = UI_Adv2dBg.Tag_GetNo(_TagStr, "<ef");
					if (0 < _TagMessBkEf)
					{
						if (m_MasterDlg != null)
						{
							//エフェクトを表示する
							m_MasterDlg.SetupBkEffect(_TagMessBkEf);
						}
					}

					// -1 means no screen filter tag; any other parsed number is passed to the
					// master dialog.
					int _TagMessSF = Tag_GetScreenFilter(_TagStr);
					if ((_TagMessSF != -1) && (m_MasterDlg != null))
					{
						m_MasterDlg.SetScreenFilter(_TagMessSF);
					}

					// Sound and BGM names are lowercased before playing.
					string _TagSeOneShot = Tag_GetCallSeOneShot(_TagStr);
					if (_TagSeOneShot != string.Empty)
					{
						//大文字は小文字に.
						Singleton<SoundUtil>.I.CallSound(_TagSeOneShot.ToLower());
					}
					string _TagBgm = Tag_GetCallBgm(_TagStr);
					if (_TagBgm != string.Empty)
					{
						//大文字は小文字に.
						Singleton<SoundUtil>.I.CallBgm(_TagBgm.ToLower());
					}
					// The same number goes to the window's Animator and to the character image's
					// Animator, each only when present and initialized.
					int _TagAnimNo = Tag_GetAnimNo(_TagStr);
					if (_TagAnimNo != -1)
					{
						//会話中は背景変えなく、キャラアニメ
						//ビジュアルノベルウィンドウはアニメーターついていないかも
						Animator _AnimWind = base.gameObject.GetComponent<Animator>();
						if ((_AnimWind != null) && _AnimWind.isInitialized)
						{
							_AnimWind.SetInteger("AnimNo", _TagAnimNo);
						}
						//キャラ顔画像（表示中）を変える
						if (m_CharImageGO != null)
						{
							Animator _AnimCharImg = m_CharImageGO.GetComponent<Animator>();
							if ((_AnimCharImg != null) && _AnimCharImg.isInitialized)
							{
								_AnimCharImg.SetInteger("AnimNo", _TagAnimNo);
							}
						}
					}

					bool _TagMessStop = Tag_GetStop(_TagStr);
					// Like a wait, a stop returns early and leaves later tags at this position for
					// the next call.
					if (_TagMessStop)
					{
						m_MessageStop = true;
						return true;
					}

					int _UsedTag_MouthAnim = Tag_GetMouthAnim(_TagStr);
					if (_UsedTag_MouthAnim != -1)
					{
						// 0 turns mouth animation off; any other value turns it back on.
						m_MouthAnimDisable = (_UsedTag_MouthAnim == 0) ? true : false;
					}

					int _UsedTag_ChrAnim = Tag_GetChrAnimNo(_TagStr);
					if (_UsedTag_ChrAnim != -1)
					{
						m_ChrAnimNo = _UsedTag_ChrAnim;
					}

					// <col> sets the colour for characters revealed from now on, and <colend>
					// returns to the body text's original colour.
					string _TagColorNo = Tag_GetColorNo(_TagStr);
					if (_TagColorNo != string.Empty)
					{
						if (_TagColorNo != "end")
						{
							m_TagChgColor = _TagColorNo;
						}
						else
						{
							m_TagChgColor = MakeColorString(m_ColorBackup[1]);
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// タグ処理（スキップ）.
		/// </summary>
		private void Tag_Do_Skip(int strPos)
		{
			// Fires each tag not yet fired at or after strPos; fired tags hold -1 and are skipped.
			string _SkipRequestBgmPath = string.Empty;
			for (int i = 0; i < MessTagDic_IndexPos.Count; ++i)
			{
				if (MessTagDic_IndexPos[i] >= strPos)
				{

					// Unlike Tag_Do, this pass ignores speed, wait, stop and one-shot sound tags,
					// and sets emotions even when no talker is assigned.
					int _TagEmotion = Tag_GetEmotionNo(MessTagDic_Str[i]);
					if (_TagEmotion == 1000)
					{
						if (m_MasterDlg != null)
						{
							//全部クリア
							//黒しか前に出ていないはずだけど予期しない時のためfor回す
							UI_AdvEmotion[] _Emotions = m_MasterDlg.EmotionRootGo.GetComponentsInChildren<UI_AdvEmotion>();
							foreach (var _Emotion in _Emotions)
							{
								_Emotion.ForceClose();
							}
						}
					}
					else if ((0 <= _TagEmotion) && (m_MasterDlg != null))
					{
						//スキップされた場合はこのまま.
						m_MasterDlg.SetupEmotion(m_TalkerGO, (UI_AdvDialog.EMOTIONTYPE)_TagEmotion, MessTagDic_Str[i]);
					}

					int _TagMessBgChg = Tag_GetBgChange(MessTagDic_Str[i]);
					if ((_TagMessBgChg != -2) && (m_MasterDlg != null))
					{
						//背景を変える
						m_MasterDlg.Setup2dBg(_TagMessBgChg);
					}
					int _TagMessBkEf = UI_Adv2dBg.Tag_GetNo(MessTagDic_Str[i], "<ef");
					if (0 < _TagMessBkEf)
					{
						if (m_MasterDlg != null)
						{
							//エフェクトを表示する
							m_MasterDlg.SetupBkEffect(_TagMessBkEf);
						}
					}
					int _TagMessSF = Tag_GetScreenFilter(MessTagDic_Str[i]);
					if (_TagMessSF != -1)
					{
						if (m_MasterDlg != null)
						{
							//フィルター
							m_MasterDlg.SetScreenFilter(_TagMessSF);
						}
					}

					// Only the last BGM tag among the skipped ones is kept and played after the
					// loop, so the tracks before it never start.
					string _TagBgm = Tag_GetCallBgm(MessTagDic_Str[i]);
					if (_TagBgm != string.Empty)
					{
						//スキップはBGMだけ処理
						_SkipRequestBgmPath = _TagBgm;
					}

					int _TagAnimNo = Tag_GetAnimNo(MessTagDic_Str[i]);
					if (_TagAnimNo != -1)
					{
						//会話中は背景変えなく、キャラアニメ
						//ビジュアルノベルウィンドウはアニメーターついていないかも
						Animator _AnimWind = base.gameObject.GetComponent<Animator>();
						if ((_AnimWind != null) && _AnimWind.isInitialized)
						{
							_AnimWind.SetInteger("AnimNo", _TagAnimNo);
						}
					}

					int _UsedTag_MouthAnim = Tag_GetMouthAnim(MessTagDic_Str[i]);
					if (_UsedTag_MouthAnim != -1)
					{
						m_MouthAnimDisable = (_UsedTag_MouthAnim == 0) ? true : false;
					}

					int _UsedTag_ChrAnim = Tag_GetChrAnimNo(MessTagDic_Str[i]);
					if (_UsedTag_ChrAnim != -1)
					{
						m_ChrAnimNo = _UsedTag_ChrAnim;
					}

					string _TagColorNo = Tag_GetColorNo(MessTagDic_Str[i]);
					if (_TagColorNo != string.Empty)
					{
						if (_TagColorNo != "end")
						{
							m_TagChgColor = _TagColorNo;
						}
						else
						{
							m_TagChgColor = MakeColorString(m_ColorBackup[1]);
						}
					}
				}
			}

			//BGMは最後のみ処理される.
			if (_SkipRequestBgmPath != string.Empty)
			{
				//大文字は小文字に.
				Singleton<SoundUtil>.I.CallBgm(_SkipRequestBgmPath.ToLower());
			}
		}


		/// <summary>
		/// 表示する文字列内にあるタグ文字列からエモーションNoを取得する.
		/// </summary>
		public static int Tag_GetEmotionNo(string tagstr)
		{
			// Reads the number between "<em" and the first '>' or '#', so "<em3#x>" and "<em3>"
			// both give 3. Returns -1 when the tag is absent or not numeric.
			int _Pos = tagstr.IndexOf("<em");
			if (_Pos < 0)
			{
				return -1;
			}

			string _NumStr;
			int _EmoPos = tagstr.IndexOf(">");
			int _ColPos = tagstr.IndexOf("#");	// タグ有り
			if ((0 <= _ColPos) && (_ColPos < _EmoPos))
			{
				_EmoPos = _ColPos;
			}

			_Pos += 3;
			_NumStr = tagstr.Substring(_Pos, _EmoPos-_Pos);

			int _EmotionNo;
			if (Int32.TryParse(_NumStr, out _EmotionNo) == false)
			{
				return -1;
			}
			return _EmotionNo;
		}

		/// <summary>
		/// 表示する文字列内にあるタグ文字列からメッセージ表示速度を取得する.
		/// </summary>
		private int Tag_GetMessageSpeed(string tagstr)
		{
			string _TagStr = tagstr;
			if (_TagStr.IndexOf("<ms") < 0)
			{
				return -1;
			}

			// Removing the prefix and '>' leaves the number, so "<ms3>" gives 3; -1 if it is not
			// an integer.
			_TagStr = _TagStr.Replace("<ms", string.Empty);
			_TagStr = _TagStr.Replace(">", string.Empty);

			int _MessSpeedNo;
			if (Int32.TryParse(_TagStr, out _MessSpeedNo) == false)
			{
				return -1;
			}
			return _MessSpeedNo;
		}

		/// <summary>
		/// 表示する文字列内にあるタグ文字列からメッセージ表示ウェイトを取得する.
		/// </summary>
		private float Tag_GetMessageWait(string tagstr)
		{
			string _TagStr = tagstr;
			if (_TagStr.IndexOf("<wa") < 0)
			{
				return -1f;
			}

			_TagStr = _TagStr.Replace("<wa", string.Empty);
			_TagStr = _TagStr.Replace(">", string.Empty);

			float _MessWaitNo;
			// Parsed with the invariant culture, so "<wa1.5>" means 1.5 under any locale; -1 when
			// missing or not a number.
			if (float.TryParse(_TagStr, NumberStyles.Float, CultureInfo.InvariantCulture, out _MessWaitNo) == false)
			{
				return -1f;
			}
			return _MessWaitNo;
		}

		/// <summary>
		/// 表示する文字列内にあるタグ文字列からメッセージ表示中の背景変更要求を取得する.
		/// </summary>
		private int Tag_GetBgChange(string tagstr)
		{
			string _TagStr = tagstr;
			if (_TagStr.IndexOf("<bg") < 0)
			{
				// -2 rather than -1 marks no request, so -1 can still be passed on to Setup2dBg as
				// a value.
				return -2;
			}

			_TagStr = _TagStr.Replace("<bg", string.Empty);
			_TagStr = _TagStr.Replace(">", string.Empty);

			int _BackGroundNo;
			if (Int32.TryParse(_TagStr, out _BackGroundNo) == false)
			{
				return -2;
			}
			return _BackGroundNo;
		}

		/// <summary>
		/// 画面フィルター.
		/// </summary>
		private int Tag_GetScreenFilter(string tagstr)
		{
			string _TagStr = tagstr;
			if (_TagStr.IndexOf("<sf") < 0)
			{
				return -1;
			}

			_TagStr = _TagStr.Replace("<sf", string.Empty);
			_TagStr = _TagStr.Replace(">", string.Empty);

			int _ScreenFilter;
			if (Int32.TryParse(_TagStr, out _ScreenFilter) == false)
			{
				return -1;
			}
			return _ScreenFilter;
		}

		/// <summary>
		/// 表示する文字列内にあるタグ文字列から効果音要求を取得する.
		/// </summary>
		private string Tag_GetCallSeOneShot(string tagstr)
		{
			int _Pos = tagstr.IndexOf("<se");
			if (_Pos < 0)
			{
				return string.Empty;
			}

			_Pos += 3;//"<se"文字数
			int _LastPos = tagstr.LastIndexOf(">");
			// Takes everything between "<se" and the last '>', trimmed, so "<se se_a>" gives
			// "se_a".
			string _SeStr = tagstr.Substring(_Pos, _LastPos - _Pos);

			return _SeStr.Trim();//空白削除
		}

		/// <summary>
		/// 表示する文字列内にあるタグ文字列からBGM要求を取得する.
		/// </summary>
		private string Tag_GetCallBgm(string tagstr)
		{
			string _TagStr = tagstr;
			if (_TagStr.IndexOf("<bgm") < 0)
			{
				return string.Empty;
			}

			// Removes the prefix, '>' and all spaces, so "<bgm bgm_01>" gives "bgm_01".
			_TagStr = _TagStr.Replace("<bgm", string.Empty);
			_TagStr = _TagStr.Replace(">", string.Empty);

			//空白削除
			_TagStr = _TagStr.Replace(" ", string.Empty);
			return _TagStr;
		}

		/// <summary>
		/// 表示する文字列内にあるタグ文字列からアニメ番号を取得する.
		/// </summary>
		private int Tag_GetAnimNo(string tagstr)
		{
			string _TagStr = tagstr;
			// "<anm" does not occur inside "<m_anm" or "<chr_anm", so those tags stay separate.
			if (_TagStr.IndexOf("<anm") < 0)
			{
				return -1;
			}

			_TagStr = _TagStr.Replace("<anm", string.Empty);
			_TagStr = _TagStr.Replace(">", string.Empty);

			int _AnimNo;
			if (Int32.TryParse(_TagStr, out _AnimNo) == false)
			{
				return -1;
			}
			return _AnimNo;
		}

		/// <summary>
		/// 表示する文字列内にあるタグ文字列から口アニメーションの状態を取得する.
		/// </summary>
		private int Tag_GetMouthAnim(string tagstr)
		{
			string _TagStr = tagstr;
			if (_TagStr.IndexOf("<m_anm") < 0)
			{
				return -1;
			}

			_TagStr = _TagStr.Replace("<m_anm", string.Empty);
			_TagStr = _TagStr.Replace(">", string.Empty);

			int _AnimNo;
			if (Int32.TryParse(_TagStr, out _AnimNo) == false)
			{
				return -1;
			}
			return _AnimNo;
		}

		/// <summary>
		/// 表示する文字列内にあるタグ文字列からキャラ画像アニメを取得する.
		/// </summary>
		private int Tag_GetChrAnimNo(string tagstr)
		{
			string _TagStr = tagstr;
			if (_TagStr.IndexOf("<chr_anm") < 0)
			{
				return -1;
			}

			_TagStr = _TagStr.Replace("<chr_anm", string.Empty);
			_TagStr = _TagStr.Replace(">", string.Empty);

			int _AnimNo;
			if (Int32.TryParse(_TagStr, out _AnimNo) == false)
			{
				return -1;
			}
			return _AnimNo;
		}

		/// <summary>
		/// 表示する文字列内にあるタグ文字列からストップ要求を取得する.
		/// </summary>
		private bool Tag_GetStop(string tagstr)
		{
			string _TagStr = tagstr;
			// Only the exact text <stop> counts.
			if (_TagStr.IndexOf("<stop>") < 0)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// 表示する文字列内にあるタグ文字列からカラー番号を取得する.
		/// </summary>
		private string Tag_GetColorNo(string tagstr)
		{
			string _TagStr = tagstr;
			// <colend> is checked first because it also contains "<col".
			if(_TagStr == "<colend>")
			{
				return "end";
			}

			if (_TagStr.IndexOf("<col") < 0)
			{
				return string.Empty;
			}

			_TagStr = _TagStr.Replace("<col", string.Empty);
			_TagStr = _TagStr.Replace(">", string.Empty);

			//空白削除
			_TagStr = _TagStr.Replace(" ", string.Empty);

			// Returns the rest with spaces removed, so "<col #FF0000>" gives "#FF0000";
			// MakeColorTag later keeps its first seven characters.
			return _TagStr;
		}

		/// <summary>
		/// One recorded colour change: a position in the stripped text and either a colour string
		/// or "end".
		/// </summary>
		public class ColorChgs
		{
			public int m_pos;
			public string m_color;
		}

		/// <summary>
		/// キャラ顔画像の削除.
		/// </summary>
		public void SetChrImageDestroy()
		{
			if (m_CharImageGO != null)
			{
				// Destroys the face image object and drops the reference, so later <anm> tags skip
				// it.
				Destroy(m_CharImageGO);
				m_CharImageGO = null;
			}
		}

		public void SetChrImage(GameObject go)
		{
			// This object's Animator receives AnimNo from <anm> tags handled in Tag_Do.
			m_CharImageGO = go;
		}
	}
}
