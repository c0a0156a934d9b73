/*
 * Holds sound source setting records, either one result per model or a list in the subclass, which
 * names its JSON resource.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Soccer.Common
{
	[Serializable]
	public class SoundSourceSettingModel : SoundSourceSettingModelAbstract
	{
		[Serializable]
		public class Param : SoundSourceSettingModelAbstract.Param
		{
		}

		public Param result;

	}

	[Serializable]
	public class SoundSourceSettingsModel : SoundSourceSettingModel
	{

		[SerializeField]
		public List<Param> sound_source_setting;

		/// <summary>
		/// file_id is ignored, so the path never varies.
		/// </summary>
		public override string GetResourcePath( int file_id = 0 )
		{
			return "json/soundSourceSettings";
		}
	}
}
