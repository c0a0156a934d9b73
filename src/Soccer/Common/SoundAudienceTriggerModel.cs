/*
 * Holds audience sound trigger records, either one result per model or a list in the subclass,
 * which names its JSON resource.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Soccer.Common
{
	[Serializable]
	public class SoundAudienceTriggerModel : SoundAudienceTriggerModelAbstract
	{
		[Serializable]
		public class Param : SoundAudienceTriggerModelAbstract.Param
		{
		}

		public Param result;

	}

	[Serializable]
	public class SoundAudienceTriggersModel : SoundAudienceTriggerModel
	{

		[SerializeField]
		public List<Param> soundAudienceTriggers;

		/// <summary>
		/// Ignores file_id, so every call returns one path.
		/// </summary>
		public override string GetResourcePath( int file_id = 0 )
		{
			return "json/soundAudienceTriggers";
		}
	}
}
