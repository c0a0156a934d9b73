/*
 * Declares an RC_Check subclass holding one inspector-assigned GameObject reference, storeGo.
 */
using UnityEngine;

public class RC_CoachCheck : RC_Check
{
	[SerializeField]
	private GameObject storeGo;


}
