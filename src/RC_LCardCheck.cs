using UnityEngine;

public class RC_LCardCheck : RC_Check
{
	[SerializeField]
	private GameObject storeGo;

}
