/*
 * Controls two overlays that share one root object: the startup progress display and the loading
 * animation. Each has a flag, and closing one deactivates the root only if the other flag is also
 * off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UIScene
{
	/// <summary>
	/// 起動時の読み込み表示（進捗 n/m）と通信中のローディングアニメ
	/// </summary>
	public class UI_Loading : MonoBehaviour
	{
		[SerializeField]
		private GameObject mStartUp;
		[SerializeField]
		private Text mStartUpRateText;
		[SerializeField]
		private GameObject mLoadingAnim;

		public bool IsStartUp { get; private set; }
		public bool IsLoadingAnim { get; private set; }

		// 起動時の読み込み表示を開く
		public void OpenStartUp()
		{
			IsStartUp = true;
			gameObject.SetActive(true);
			if (mStartUp != null) mStartUp.SetActive(true);
		}

		public void CloseStartup()
		{
			IsStartUp = false;
			if (mStartUp != null) mStartUp.SetActive(false);
			// The root stays active while the loading animation is still showing.
			gameObject.SetActive(IsLoadingAnim);
		}

		// 進捗（例: 1/3）
		public void SetStartUpRate(int current, int max)
		{
			// For example, 2 and 5 show "2/5".
			if (mStartUpRateText != null) mStartUpRateText.text = current + "/" + max;
		}

		public void ShowLoadingAnim()
		{
			IsLoadingAnim = true;
			gameObject.SetActive(true);
			if (mLoadingAnim != null) mLoadingAnim.SetActive(true);
		}

		public void HideLoadingAnim()
		{
			IsLoadingAnim = false;
			if (mLoadingAnim != null) mLoadingAnim.SetActive(false);
			// The root stays active while the startup display is still open.
			gameObject.SetActive(IsStartUp);
		}
	}
}
