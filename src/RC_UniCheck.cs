/*
 * Declares an RC_Check subclass holding only a serialized store object reference.
 */
using Soccer.Common;
using UnityEngine;
using UnityEngine.UI;

public class RC_UniCheck : RC_Check
{
	[SerializeField]
	private GameObject storeGo;
}
