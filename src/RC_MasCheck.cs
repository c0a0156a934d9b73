using UnityEngine;

public class RC_MasCheck : RC_Check
{
	[SerializeField]
	private GameObject storeGo;


}
