/*
 * Holds play-by-play name records, either a single result per model or a list in the subclass,
 * which names its JSON resource.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Soccer.Common
{
	[Serializable]
	public class SoundPlaybyplayNameModel : SoundPlaybyplayNameModelAbstract
	{
		[Serializable]
		public class Param : SoundPlaybyplayNameModelAbstract.Param
		{
		}

		public Param result;

	}

	[Serializable]
	public class SoundPlaybyplayNamesModel : SoundPlaybyplayNameModel
	{

		[SerializeField]
		public List<Param> soundPlaybyplayNames;

		/// <summary>
		/// file_id is unused, so the path is constant.
		/// </summary>
		public override string GetResourcePath( int file_id = 0 )
		{
			return "json/soundPlaybyplayNames";
		}
	}
}
