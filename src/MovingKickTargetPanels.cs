/*
 * Swaps two randomly chosen visible target panels of the current layout by animating each toward a
 * point beside their shared midpoint and then into the other's starting place. MovePanels starts a
 * swap only when none is running, and the swap coroutine clears switchRoutine when it ends so a
 * later call can start another. StopSwitchPanels halts the swap and any movement coroutines in
 * subRoutines, leaving panels wherever they stopped.
 */
using System.Collections;
using UnityEngine;

public class MovingKickTargetPanels : KickTargetPanels {

	#region Private Member Variables

	/// <summary>
	/// Non-null while a swap is in progress; MovePanels uses it as its guard.
	/// </summary>
	private Coroutine switchRoutine;
	private Vector3 newPosition = Vector3.zero;
	/// <summary>
	/// One slot per moving panel, so StopSwitchPanels can stop whichever movements are running.
	/// </summary>
	private Coroutine[] subRoutines = new Coroutine[2];

	#endregion


	#region Event Methods

	public void MovePanels(int currentNum) {
		if (switchRoutine == null) {
			switchRoutine = StartCoroutine(SwitchPanels(currentNum));
		}
	}

	public void StopSwitchPanels() {
		if (switchRoutine != null) {
			StopCoroutine(switchRoutine);
			for (int n = 0; n < subRoutines.Length; n++) {
				if (subRoutines[n] != null) {
					StopCoroutine(subRoutines[n]);
					subRoutines[n] = null;
				}
			}
			switchRoutine = null;
		}
	}

	#endregion


	#region Private Methods

	/// <summary>
	/// Unlisted counts fall back to Num2. With fewer than two visible panels it ends after one frame
	/// without moving anything.
	/// </summary>
	public IEnumerator SwitchPanels(int count) {
		PanelType panelType = PanelType.Num2;
		switch (count) {
			case PanelNum3: {
				panelType =  PanelType.Num3;
				break;
			}
			case PanelNum4: {
				panelType =  PanelType.Num4;
				break;
			}
			case PanelNum6: {
				panelType =  PanelType.Num6;
				break;
			}
			case PanelNum9: {
				panelType =  PanelType.Num9;
				break;
			}
			case PanelNum12: {
				panelType =  PanelType.Num12;
				break;
			}
		}
		int type = (int) panelType;
		var activePanels = new System.Collections.Generic.List<Transform>(12);
		// The scan stops at the first null slot, so panels after a gap are never considered, and
		// hidden panels are skipped.
		for (int n = 0; n < mPanels.GetLength(1); n++) {
			if (mPanels[type, n] == null) {
				break;
			}
			if (mPanels[type, n].gameObject.activeSelf) {
				activePanels.Add(mPanels[type, n]);
			}
		}
		if (activePanels.Count < 2) {
			yield return null;
			switchRoutine = null;
			yield break;
		}
		int selectPanel1 = Random.Range(0, activePanels.Count);
		int selectPanel2 = Random.Range(0, activePanels.Count);
		// Rerolls until the two indices differ, which needs the at-least-two check above to end.
		while (selectPanel1 == selectPanel2) {
			selectPanel2 = Random.Range(0, activePanels.Count);
		}
		var panel1Start = activePanels[selectPanel1].position;
		var panel2Start = activePanels[selectPanel2].position;
		var panel1MidPoint = Vector3.Lerp(panel1Start, panel2Start, 0.5f);
		// Opposite z offsets make the panels pass on different sides instead of through each
		// other.
		panel1MidPoint.z += 1;
		var panel2MidPoint = Vector3.Lerp(panel2Start, panel1Start, 0.5f);
		panel2MidPoint.z -= 1;
		subRoutines[0] = StartCoroutine(LerpPanel(activePanels[selectPanel1], panel1MidPoint));
		subRoutines[1] = StartCoroutine(LerpPanel(activePanels[selectPanel2], panel2MidPoint));
		yield return subRoutines[0];
		yield return subRoutines[1];
		subRoutines[0] = StartCoroutine(LerpPanel(activePanels[selectPanel1], panel2Start));
		subRoutines[1] = StartCoroutine(LerpPanel(activePanels[selectPanel2], panel1Start, offsetTime: true));
		yield return subRoutines[0];
		yield return subRoutines[1];
		subRoutines[0] = null;
		subRoutines[1] = null;
		activePanels[selectPanel1].position = panel2Start;
		activePanels[selectPanel2].position = panel1Start;
		// The random pause keeps switchRoutine set, so MovePanels calls during it are ignored.
		yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
		switchRoutine = null;
	}

	private IEnumerator LerpPanel(Transform lerpPanel, Vector3 targetPosition, bool offsetTime = false) {
		float startTime = offsetTime ? Time.time - Time.deltaTime : Time.time;
		float speed = 15f;
		var startPosition = lerpPanel.position;
		float distCovered = 0;
		float fracJourney = 0;
		float journeyLength = Vector3.Distance(lerpPanel.position, targetPosition);
		while (fracJourney < 1) {
			// At 15 units per second, a 3-unit leg reaches fraction 1 after 0.2 seconds.
			distCovered = (Time.time - startTime) * speed;
			fracJourney = distCovered / journeyLength;
			lerpPanel.position = Vector3.Lerp(startPosition, targetPosition, fracJourney);
			yield return null;
		}
	}

	#endregion
}
