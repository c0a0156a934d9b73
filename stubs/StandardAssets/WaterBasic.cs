// Standard Assets stand-in: UnityStandardAssets.Water.WaterBasic, which moves the waves of a water shader; nothing is drawn here, so it does nothing.
using UnityEngine;

namespace UnityStandardAssets.Water
{
	public class WaterBasic : MonoBehaviour
	{
	}
}
