/*
 * Animates a loading indicator. Awake shows the first frame, then Start schedules UpdateLoading
 * every 0.3 seconds to step the main image through loadingImageList and grow a row of dots.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Soccer.UI.Dialog
{
	public class UI_LoadingAnime : MonoBehaviour
	{
		[SerializeField] List<Sprite>	loadingImageList	= null;
		[SerializeField] List<Image>	mImageLoadingDotList = null;
		private Image 		mLoadingImage = null;

		private int			mDotNum; 	// 画像をロード中の・の数
		private int			mLoadingAnimeCounter;
		private readonly float	UPDATE_TIME			= 0.3f;

		void Awake()
		{
			mLoadingImage = transform.FindChild( "LoadingImage" ).GetComponent<Image>();
			mLoadingImage.sprite = loadingImageList[0];
		}
		// Use this for initialization
		void Start ()
		{
			mDotNum = 0;
			mLoadingAnimeCounter = 0;
			InvokeRepeating("UpdateLoading", UPDATE_TIME, UPDATE_TIME);
		}

		private void UpdateLoading()
		{
			for( int i = 0 ; i < mImageLoadingDotList.Count ; i++ )
			{
				// Dot i is shown while i < mDotNum. mDotNum cycles through 0, 1, 2 and 3, so the
				// number of visible dots counts up to three and then drops back to none.
				mImageLoadingDotList[i].enabled = ( i < mDotNum );
			}
			mLoadingImage.sprite = loadingImageList[mLoadingAnimeCounter];
			mDotNum = ( mDotNum + 1 ) % 4;
			// Wraps the frame index by the list length so the animation loops.
			mLoadingAnimeCounter = ( mLoadingAnimeCounter + 1 ) % loadingImageList.Count;
		}
	}//end of UI_LoadingAnime

}//end of namespace
