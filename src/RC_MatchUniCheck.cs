using UnityEngine;

public class RC_MatchUniCheck : RC_Check
{
	[SerializeField]
	private GameObject storeGo;

}
