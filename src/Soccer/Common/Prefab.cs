/*
 * Plain holder class with one public GameObject field and no behavior.
 */
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// 読み込んだプレハブ（無ければgameObjectはnull）
	/// </summary>
	public class Prefab
	{
		public GameObject gameObject;
	}
}
