/*
 * Holds chant setting records, either one result per model or int-keyed entries in the subclass,
 * which names its JSON resource.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Soccer.Common
{
	[Serializable]
	public class SoundChantSettingModel : SoundChantSettingModelAbstract
	{
		[Serializable]
		public class Param : SoundChantSettingModelAbstract.Param
		{
		}

		public Param result;
	}

	[Serializable]
	public class SoundChantSettingsModel : SoundChantSettingModel
	{

		[SerializeField]
		public Dictionary<int,Param> soundChantSettings;

		/// <summary>
		/// Returns one fixed path whatever file_id is passed.
		/// </summary>
		public override string GetResourcePath( int file_id = 0 )
		{
			return "json/soundChantSettings";
		}
	}
}
