using UnityEngine;
using CommonEnum;
using Message;
using Statement;

public class RC_GachaButtonCheck : RC_Check
{
	[SerializeField]
	private RC_NumPanel numPanelGachaScr;

	[SerializeField]
	private RC_NumPanel numPanelTypeScr;

}
