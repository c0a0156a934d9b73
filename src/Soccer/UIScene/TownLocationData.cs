/*
 * Plain data holder pairing a town location's numeric id with its name.
 */
using UnityEngine;

namespace Soccer.UIScene
{
	public class TownLocationData 
	{
		public int id;
		public string name;
	}
}
