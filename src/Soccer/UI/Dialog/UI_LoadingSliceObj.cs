/*
 * Moves a vertical streak across the screen for a loading effect. SetStart picks a random base X,
 * sway width, vertical speed, length and sway frequency from the serialized min/max ranges, and
 * places the streak just past one screen edge. Update moves it vertically and sways it around the
 * base X with a cosine. Once it passes the opposite edge, Update calls SetStart again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	public class UI_LoadingSliceObj : MonoBehaviour {
		[SerializeField]
		Image img;
		[SerializeField]
		RectTransform rectTrans;

		[SerializeField]
		float loopYOffset;
		[SerializeField]
		float startYOffset;
		[SerializeField]
		float endYOffset;
		[SerializeField]
		float startXPosMin;
		[SerializeField]
		float startXPosMax;
		[SerializeField]
		float upSpeedMin;
		[SerializeField]
		float upSpeedMax;
		[SerializeField]
		float lengthMin;
		[SerializeField]
		float lengthMax;
		[SerializeField]
		float cosWidthMin;
		[SerializeField]
		float cosWidthMax;
		[SerializeField]
		float cosScaleMin;
		[SerializeField]
		float cosScaleMax;

		
		float defaultXPos;
		float xCosWidth;
		float yPos;
		float ySpeed;
		float bodyLength;
		float cosTimer;
		float cosScale;

		public static readonly float screenHeight = 1138f;


		// Use this for initialization
		void Awake () {
			if(img == null) {
				img = GetComponent<Image>();
			}
			if(rectTrans == null) {
				rectTrans = GetComponent<RectTransform>();
			}
			SetStart();

		}

		void OnEnable() {
			SetStart();
		}

		// Update is called once per frame
		void Update () {
			yPos += ySpeed * Time.unscaledDeltaTime;

			cosTimer += Time.unscaledDeltaTime;
			// The X position is base + width * cos(time * scale). For example, a width of 20 and a
			// scale of 2 swing between base-20 and base+20 with a period of pi seconds.
			float xPos = defaultXPos + xCosWidth * Mathf.Cos(cosTimer * cosScale);

			rectTrans.anchoredPosition = new Vector2(xPos, yPos);


			// A rising streak restarts once yPos passes screenHeight + bodyLength + endYOffset. A
			// falling streak restarts once yPos drops below -endYOffset. A speed of zero never
			// restarts.
			if(ySpeed > 0 && yPos > screenHeight + bodyLength + endYOffset  || ySpeed < 0 && yPos < 0 - endYOffset) {

				SetStart();
			}
		}


		void SetStart() {
			defaultXPos = UnityEngine.Random.Range(startXPosMin, startXPosMax);
			xCosWidth = UnityEngine.Random.Range(cosWidthMin, cosWidthMax);
			ySpeed = UnityEngine.Random.Range(upSpeedMin, upSpeedMax);
			bodyLength = UnityEngine.Random.Range(lengthMin, lengthMax);

			// The starting edge follows the sign of the speed. Falling streaks start above
			// screenHeight plus their length, and rising streaks start below zero. Both are pushed
			// further out by loopYOffset and startYOffset.
			if(ySpeed < 0) {
				yPos = screenHeight + bodyLength + loopYOffset + startYOffset;
			}else {
				yPos = 0  - loopYOffset - startYOffset;
			}

			// startYOffset is zeroed after its first use, so every later placement is offset by
			// loopYOffset alone.
			startYOffset = 0;

			rectTrans.anchoredPosition = new Vector2(defaultXPos, yPos);
			// The rect height is set to the chosen length, matching the bodyLength used in the
			// edge tests.
			rectTrans.sizeDelta = new Vector2(rectTrans.sizeDelta.x, bodyLength );

			cosTimer = 0;
			cosScale = UnityEngine.Random.Range(cosScaleMin, cosScaleMax);

			img.enabled = true;
		}


	}
}
