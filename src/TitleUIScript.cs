/*
 * Runs the title screen: the start button creates a fade filter and, about 0.6 seconds later,
 * Update loads the Game scene once. Other buttons load the ParamTest or Town scenes at once, and
 * the logo button runs a sound test only while Left Shift is held.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;

public class TitleUIScript : MonoBehaviour {

	[SerializeField]
	private GameObject GlobalManagerPrefab;

	[SerializeField]
	private GameObject FadeFilterPrefab;

	// ----------------------------------------
	private int Phase;
	/// <summary>
	/// Phase 0 waits for the start button, 1 accumulates PhaseTimer, and 2 stops repeat loads.
	/// </summary>
	private float PhaseTimer;

	// ----------------------------------------
	private void Awake(){
		// Time scale is set to 1 so the scaled deltaTime feeding PhaseTimer runs at real speed.
		Singleton<TimeManager>.I.SetTimeScale( 1.0f );
	}
	private void Start () {
		Phase = 0;
		PhaseTimer = 0.0f;
	}

	// ----------------------------------------
	private void Update () {
		switch ( Phase ) {
		case	0:		break;
		case	1:
			PhaseTimer += Time.deltaTime;
			if ( PhaseTimer > 0.6f ) {
				Application.LoadLevel("Game");
				Phase = 2;
			}
			break;
		case	2:		break;
		}
	}

	// ----------------------------------------
	public void OnTitleUIStartButton() {
		GameObject fadeFilterObj = Instantiate(FadeFilterPrefab);
		FadeFilterScript filter = fadeFilterObj.GetComponent<FadeFilterScript>();
		filter.Setup( 1.0f, 0.5f, 0.5f, 0.5f );
		// ----------------------------------------
		Phase = 1;
	}

	public void OnTitleUILogoButton() {
		if ( !Input.GetKey( KeyCode.LeftShift ) ) {	return;	}
		Singleton<SoundUtil>.I.SetupGameAudienceCtrlTest();
	}

	public void OnParamTestButton() {
		Application.LoadLevel("ParamTest");
	}

	public void OnTownButton() {
		Application.LoadLevel("Town");
	}
}
