/*
 * Holds chant sound records, either one result per model or int-keyed entries in the subclass,
 * which names its JSON resource.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Soccer.Common
{
	[Serializable]
	public class SoundChantModel : SoundChantModelAbstract
	{
		[Serializable]
		public class Param : SoundChantModelAbstract.Param
		{
		}

		public Param result;
  	}

  	[Serializable]
  	public class SoundChantsModel : SoundChantModel
  	{

  		[SerializeField]
  		public Dictionary<int,Param> soundChants;

  		/// <summary>
  		/// Ignores file_id, so the path is fixed.
  		/// </summary>
  		public override string GetResourcePath( int file_id = 0 )
  		{
  			return "json/soundChants";
  		}
	}
}
