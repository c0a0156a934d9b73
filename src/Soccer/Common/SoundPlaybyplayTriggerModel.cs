/*
 * Holds play-by-play trigger records, either a single result per model or a list in the subclass,
 * which reports its JSON resource path.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Soccer.Common
{
	[Serializable]
	public class SoundPlaybyplayTriggerModel : SoundPlaybyplayTriggerModelAbstract
	{
		[Serializable]
		public class Param : SoundPlaybyplayTriggerModelAbstract.Param
		{
		}

		public Param result;

	}

	[Serializable]
	public class SoundPlaybyplayTriggersModel : SoundPlaybyplayTriggerModel
	{

		[SerializeField]
		public List<Param> soundPlaybyplayTriggers;

		/// <summary>
		/// Returns the same path for any file_id.
		/// </summary>
		public override string GetResourcePath( int file_id = 0 )
		{
			return "json/soundPlaybyplayTriggers";
		}
	}
}
