/*
 * Reveals the string in messageText on this object's Text component one character at a time,
 * spread over messageText.Length × speed seconds of real time. SetText restarts the reveal from
 * the current time. Update turns elapsed time into a character count and rewrites the Text only
 * when that count changes. Pausing pushes the reference time forward, and Skip reveals everything
 * on the next frame.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Training.UI{
	public class MessageControl : MonoBehaviour {
		
		/// <summary>
		/// 表示にかける時間
		/// </summary>
		public float speed = (float)0.03;
		
		public string messageText = string.Empty;
		
		/// <summary>
		/// スタート時に再生するか
		/// </summary>
		public bool playOnAwake = true;
		
		/// <summary>
		/// テキスト
		/// </summary>
		private Text mMessageText;
		
		/// <summary>
		/// 更新時間
		/// </summary>
		private float mLastUpdateTime;
		
		/// <summary>
		/// 総表示時間
		/// </summary>
		private float mTotalDisplayTime;
		
		/// <summary>
		/// ポーズ中か
		/// </summary>
		private bool mIsPause;
		
		private int mLastCharCount;
		
		
		//! 再生中か
		public bool isPlay
		{
			// Stays true after SetText because mLastCharCount is reset to -1.
			get{ return mLastCharCount < messageText.Length; }
		}
		
		private void Awake()
		{
			mMessageText = this.gameObject.GetComponent<Text>();
			if( !mMessageText )
			{
				this.enabled = false;
				return;
			}
			
			SetText( messageText );
			
			if( !playOnAwake )
			{
				mIsPause = true;
			}
		}
		
		private void Update()
		{
			
			if( mIsPause )
			{
				// While paused, each frame moves the start reference forward by RealTimeSpan,
				// which offsets the elapsed time measured below.
				mLastUpdateTime += Singleton< TimeManager >.I.RealTimeSpan;
			}
			
			int count;
			
			// 文字数計算
			if( mTotalDisplayTime > 0 )
			{
				// Example: speed 0.03 and 10 characters give a total of 0.3 s; after 0.15 s the
				// count is 5.
				count = (int)( Mathf.Clamp01( ( Time.realtimeSinceStartup - mLastUpdateTime ) / mTotalDisplayTime ) * messageText.Length );
			}
			else
			{
				count = messageText.Length;
			}
			
			// 文字数が変化
			if( count != mLastCharCount )
			{
				mMessageText.text = (messageText.Substring( 0, count )).ToString();
				mLastCharCount = count;
			}
			
		}
		
		
		/// <summary>
		/// テキストを設定
		/// </summary>
		public void SetText( string text )
		{
			mLastUpdateTime = Time.realtimeSinceStartup;
			
			if( text != null )
			{
				messageText = text;
			}
			
			// -1 never equals a real count, so the next Update always writes the Text, even when
			// the count is 0.
			mLastCharCount = -1;
			mTotalDisplayTime = messageText.Length * speed;
			mIsPause = false;
			
		}
		
		/// <summary>
		/// ポーズ
		/// </summary>
		public void SetPause( bool is_pause )
		{
			mIsPause = is_pause;
		}
		
		
		//! スキップ
		public void Skip()
		{
			// A zero total makes the next Update show the full text.
			mTotalDisplayTime = 0;
		}
		
	} // *** MessageControl
	
	
} // *** namespace Training.UI
