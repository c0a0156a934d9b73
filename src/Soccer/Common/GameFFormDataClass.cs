/*
 * List of GameFForm rows from json/game_fform_data, each with an area id and a 22-slot int array;
 * GetGameFFormData indexes from 0 and throws when out of range.
 */
using System;
using System.Collections.Generic;
using Soccer.Common;
using UnityEngine;

namespace Soccer.Common
{
	[Serializable]
	public class GameFFormDataClass : BaseModel
	{
		public List<GameFForm> game_fform_data;
		public override string GetResourcePath(int id = 0)
		{
			return "json/game_fform_data";
		}

		public GameFForm GetGameFFormData(int no)
		{
			return this.game_fform_data[no];
		}
	}

	[Serializable]
	public class GameFForm : BaseModel
	{
		public int farea_id;
		public int[] pos = new int[22];
	}
}
