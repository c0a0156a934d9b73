/*
 * A BaseModel subclass that stores an int id with two strings, path and iconPath.
 */
using System;
using UnityEngine;

namespace Soccer.Common
{
	[Serializable]
	public class TownModelLoadData : BaseModel
	{
		public int id;
		public string path;
		public string iconPath;
	}
}
