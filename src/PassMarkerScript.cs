/*
 * Shows a spinning ground marker at the point the ball's trace reports. Phase 0 is hidden and
 * phase 1 is shown. Update checks each frame whether the ball is active, its trace found a hit and
 * its marker is on. On a change, a DOTween scale tween grows or shrinks the marker.
 */
using UnityEngine;
using DG.Tweening;

public class PassMarkerScript : MonoBehaviour
{

	//****************************************
	// 定数宣言
	//****************************************
	private static readonly float Y_ADDER = 0.01f;
	/// <summary>
	/// Hidden size: zero width and depth, so the marker collapses to nothing.
	/// </summary>
	private static readonly Vector3 S_MARK_SIZE = new Vector3(0.0f, 1.0f, 0.0f);
	private static readonly Vector3 N_MARK_SIZE = new Vector3(1.3f, 1.0f, 1.3f);
	//****************************************
	// 変数宣言
	//****************************************

	private Renderer MakerRenderer;
	private int Phase;
	private Tween MarkSizeTween;

	// Use this for initialization
	void Start () {
		var logBehaviour = LogBehaviour.ErrorsOnly;
		DOTween.Init(false, true, logBehaviour);
		transform.localScale = S_MARK_SIZE;
		//位置する場所セットは、表示するときでいいかな。
		MakerRenderer = gameObject.GetComponent<Renderer>();
		MakerRenderer.enabled = false;
		MarkSizeTween.Kill(false);
		Phase = 0;
	}

	// Update is called once per frame
	void Update () {

		bool isTracePlayer = true;
		bool hitCheck = false;
		BallScript ball = Singleton<GameManagerScript>.I.GetBallScr();
		Vector3 hitPos = ball.GetIsTracePos(out hitCheck);
		bool isActive = ball.gameObject.activeInHierarchy;
		// Comparing IsDispMark() with true means the marker needs all three conditions.
		bool isActiveMarkerAll = isActive && hitCheck && ball.IsDispMark() == isTracePlayer;
		
		switch (Phase) {
		case 0:
			if (isActiveMarkerAll) {
				Phase = 1;
				// Places the marker at the hit point but at a fixed height of 0.01.
				hitPos.y = Y_ADDER;
				MakerRenderer.enabled = true;
				gameObject.transform.position = hitPos;
				transform.localScale = S_MARK_SIZE;
				// Kills any running tween first so a shrink still in progress cannot fight the new
				// grow.
				MarkSizeTween.Kill(false);
				MarkSizeTween = transform.DOScale(N_MARK_SIZE, 0.2f)
					.OnComplete( () => {
						// Snaps to the exact size when the 0.2 second grow ends.
						transform.localScale = N_MARK_SIZE;
					});
			}
			break;
		case 1:
			if (isActiveMarkerAll == false) {
				Phase = 0;
	
				MarkSizeTween.Kill(false);
				MarkSizeTween = transform.DOScale(S_MARK_SIZE, 0.4f)
					.OnComplete( () => {
						transform.localScale = S_MARK_SIZE;
						// The renderer is hidden only after the 0.4 second shrink finishes, so the
						// shrink stays visible.
						MakerRenderer.enabled = false;
					});
			}
			break;
		}

		if (Singleton<GameManagerScript>.I.IsGamePause() == false) {
			// Spins 2 degrees per frame, not per second (120° a second at 60 fps), and stops while
			// the game is paused.
			gameObject.transform.Rotate(0.0f, 2.0f, 0.0f);
		}
	}
	
}
