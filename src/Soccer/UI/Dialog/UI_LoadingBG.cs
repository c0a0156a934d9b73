/*
 * Scrolls a loading background vertically from startYPos toward endYPos at scrollSpeed units per
 * unscaled second, and jumps back to the start once it passes the end. On every enable it also
 * fades the image in from black to white over one second.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Soccer.UI.Dialog
{
	public class UI_LoadingBG : MonoBehaviour {
		[SerializeField]
		Image img;
		[SerializeField]
		RectTransform rectTrans;
		[SerializeField]
		float startYPos;
		[SerializeField]
		float endYPos;
		public static readonly float screenHeight = 1138f;
		[SerializeField]
		float scrollSpeed;
		float yPos;

		// Use this for initialization
		void Awake () {
			if(img == null) {
				img = GetComponent<Image>();
			}
			if(rectTrans == null) {
				rectTrans = GetComponent<RectTransform>();
			}

			SetStart();
			yPos = startYPos;
		}
		
		// Update is called once per frame
		void Update () {
			// Unscaled time keeps the scroll moving even while Time.timeScale is zero.
			yPos += scrollSpeed * Time.unscaledDeltaTime;
			
			rectTrans.anchoredPosition = new Vector2(
				rectTrans.anchoredPosition.x,
				yPos );

			// The end test depends on direction: a positive speed wraps above endYPos and a
			// negative speed wraps below it. A speed of zero never wraps.
			if(scrollSpeed > 0 && yPos > endYPos  || scrollSpeed < 0 && yPos < endYPos) {

				SetStart();
			}
		}
		
		void OnEnable (){
			img.color = Color.black;
			img.DOColor(Color.white, 1.0f);
		}


		void SetStart() {
			yPos = startYPos;

			rectTrans.anchoredPosition = new Vector2(
				rectTrans.anchoredPosition.x,
				yPos );
		}
		
		
	}
}
