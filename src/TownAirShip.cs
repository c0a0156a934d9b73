/*
 * Loads an airship shadow prefab from Resources on Awake, attaches it to the first child through
 * SetChild, and places it 10 units above with a fixed rotation.
 */
using UnityEngine;

public class TownAirShip : MonoBehaviour
{
	private GameObject mShadowGo;

	void Awake()
	{
		mShadowGo = GameObject.Instantiate(Resources.Load<GameObject>("Town/shadow/AirShipShadow"));
		GameObject ship = gameObject.transform.GetChild(0).gameObject;
		ship.SetChild(mShadowGo, false);
		mShadowGo.transform.position = ship.transform.position + new Vector3(0,10,0);
		mShadowGo.transform.rotation = Quaternion.Euler(90,90,0);
	}

	void Update()
	{
	}
}
