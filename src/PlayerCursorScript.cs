/*
 * Draws a marker on the ground under the currently controlled player. It shows only while the
 * player manager is ready, cursor display is on, and the controlled player exists with its enemy
 * flag set. Each frame, Update either hides it through dispOff or follows the player's hip bone.
 * Because dispOff clears masterGo, the next valid frame counts as a player switch, which snaps the
 * marker into place and pulses its size.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerCursorScript : MonoBehaviour {
	private static readonly float Y_ADDER = 0.1f;
	private static readonly Vector3 B_CURSOR_SIZE = new Vector3(1.4f, 1f, 1.4f);
	private static readonly Vector3 N_CURSOR_SIZE = new Vector3(1f, 1f, 1f);
	//-------
	private Renderer CursorRenderer;

	private GameObject masterGo;
	private GameObject plGo;
	private PlayerScript plScr;
	private Tween CurSizeTween;
	private Transform hipTrans;
	private PlayerManagerScript playerMgr;
	private Transform myTrans;
	//-------
	private void Start ()
	{
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
		this.playerMgr = Singleton<PlayerManagerScript>.I;
		this.myTrans = this.transform;
		this.myTrans.localScale = N_CURSOR_SIZE;
		this.myTrans.position = new Vector3(0f, Y_ADDER, 0f);

		this.CursorRenderer = this.gameObject.GetComponent<Renderer>();
		// The cursor starts hidden and with no tracked player.
		this.dispOff();
	}
	//	更新
	private void Update ()
	{
		if(this.playerMgr.IsPlayerMgrReady() == false) { this.dispOff(); return; }
		if(this.playerMgr.IsPlCursorDisp() == false) { this.dispOff(); return; }
		this.plGo = this.playerMgr.GetControlPlayerGo();
		if(this.plGo == null) { this.dispOff(); return; }
		this.plScr = this.playerMgr.GetControlPlayerScr();
		if(this.plScr == null) { this.dispOff(); return; }
		if(this.plScr.GetPlEnemyFlag() == false) { this.dispOff(); return; }

		this.CursorRenderer.enabled = true;
		// A new player snaps the cursor to the hip at Y_ADDER height and restarts the pulse from
		// 1.4 wide back to normal over 0.3 seconds. The old tween is killed first so two tweens
		// never drive the scale at once.
		if(this.plGo != this.masterGo)
		{
			this.masterGo = this.plGo;
			Transform masterTrans = this.masterGo.transform;
			this.hipTrans = TransformTool.GetTargetTransformEquals(masterTrans, "hip", false, false);
			// If there is no "hip" child, the player's root transform is followed instead.
			if(this.hipTrans == null) { this.hipTrans = masterTrans; }
			Vector3 myPos = this.hipTrans.position;
			myPos.y = Y_ADDER;
			this.myTrans.position = myPos;

			this.CurSizeTween.Kill();
			this.myTrans.localScale = B_CURSOR_SIZE;
			this.CurSizeTween = this.myTrans
				.DOScale(N_CURSOR_SIZE, 0.3f)
				.OnComplete(() => this.myTrans.localScale = N_CURSOR_SIZE);
		}
		else
		{
			Vector3 myPos = this.hipTrans.position;
			myPos.y = Y_ADDER;
			Vector3 currPos = this.myTrans.position;
			// Each frame the cursor moves 80% of the way to the hip. Starting at x=0 with the hip
			// at x=10 gives 8, then 9.6, so the lag depends on frame rate.
			myPos.x = (currPos.x * 0.2f) + (myPos.x * 0.8f);
			myPos.y = (currPos.y * 0.2f) + (myPos.y * 0.8f);
			myPos.z = (currPos.z * 0.2f) + (myPos.z * 0.8f);
			this.myTrans.position = myPos;
		}
		float yawAng = this.plScr.plChrDirAngYD;
		this.myTrans.rotation = Quaternion.Euler(new Vector3(0f, yawAng, 0f));
	}

	private void dispOff()
	{
		this.CursorRenderer.enabled = false;
		this.CurSizeTween.Kill();
		this.masterGo = null;
		this.hipTrans = null;
	}
}
