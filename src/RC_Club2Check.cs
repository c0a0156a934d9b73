/*
 * Declares an RC_Check subclass holding one inspector-assigned GameObject reference, storeGo.
 */
using UnityEngine;

public class RC_Club2Check : RC_Check
{
	[SerializeField]
	private GameObject storeGo;

}
