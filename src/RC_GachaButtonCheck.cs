using UnityEngine;

public class RC_GachaButtonCheck : RC_Check
{
	[SerializeField]
	private RC_NumPanel numPanelGachaScr;

	[SerializeField]
	private RC_NumPanel numPanelTypeScr;

}
