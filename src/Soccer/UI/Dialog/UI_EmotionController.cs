/*
 * Shows at most one emotion icon at a time out of eight prefabs. Awake creates one hidden instance
 * of each prefab and stores them in enum order, so a list position equals the matching EMOTION_IDX
 * value. ShowEmotion and HideEmotion then only switch the active state of those cached instances,
 * so both need Awake to have run first.
 */
using UnityEngine;
using Soccer;
using Soccer.Common;
using Soccer.UI.Dialog;
using DG.Tweening;
using System.Collections.Generic;

namespace Soccer.UI.Dialog
{
	public class UI_EmotionController : MonoBehaviour
	{
		public enum EMOTION_IDX
		{
			EXCLAMATION = 0,// 「！」
			QUESTION,		// 「？」
			FUN,			// 「鼻歌」
			SWEAT,			// 「ガーン」
			NOTICED,		// 「ビビビ」
			SHOCK,			// 「ギョエー」
			LOVE,			// 「❤」
			TROUBLE,		// 「＃」
		}

		public GameObject exclamationPrefab;
		public GameObject questionPrefab;
		public GameObject funPrefab;
		public GameObject sweatPrefab;
		public GameObject noticedPrefab;
		public GameObject ShockPrefab;
		public GameObject lovePrefab;
		public GameObject troublePrefab;


		/// <summary>
		/// Filled once in Awake. Index i holds the instance for EMOTION_IDX value i, and
		/// ShowEmotion depends on that match.
		/// </summary>
		private List<GameObject> mEmotionList;

		void Awake()
		{
			mEmotionList = new List<GameObject>();
			// These blocks must stay in the same order as the enum. Reordering either one makes
			// ShowEmotion light the wrong icon.
			GameObject temp = this.InstantiateChild( exclamationPrefab, this.gameObject );
			temp.SetActive( false );
			mEmotionList.Add( temp );

			temp = this.InstantiateChild( questionPrefab, this.gameObject );
			temp.SetActive( false );
			mEmotionList.Add( temp );

			temp = this.InstantiateChild( funPrefab, this.gameObject );
			temp.SetActive( false );
			mEmotionList.Add( temp );

			temp = this.InstantiateChild( sweatPrefab, this.gameObject );
			temp.SetActive( false );
			mEmotionList.Add( temp );

			temp = this.InstantiateChild( noticedPrefab, this.gameObject );
			temp.SetActive( false );
			mEmotionList.Add( temp );

			temp = this.InstantiateChild( ShockPrefab, this.gameObject );
			temp.SetActive( false );
			mEmotionList.Add( temp );

			temp = this.InstantiateChild( lovePrefab, this.gameObject );
			temp.SetActive( false );
			mEmotionList.Add( temp );

			temp = this.InstantiateChild( troublePrefab, this.gameObject );
			temp.SetActive( false );
			mEmotionList.Add( temp );
		}

		public void ShowEmotion( EMOTION_IDX target_emotion )
		{
			for( int i = 0, max = mEmotionList.Count; i < max; i++ ) 
			{
				// One pass turns on the single matching entry and turns off all the others. For
				// example, SHOCK (5) leaves only entry 5 visible. A cast value outside 0..7 leaves
				// every icon hidden.
				mEmotionList[i].SetActive(  i == ( int )target_emotion );
			}
		}

		public void HideEmotion()
		{
			for( int i = 0, max = mEmotionList.Count; i < max; i++ ) 
			{
				mEmotionList[i].SetActive( false );
			}
		}

	}
}
