/*
 * Extends the single camera-area model with an id-keyed table of Params loaded from
 * json/anim_camera_area_table.
 */
using System;
using Soccer.Common;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	[Serializable]
	public class GameAnimationCameraAreasModel : GameAnimationCameraAreaModel
	{
		[SerializeField]
		public Dictionary<int, Param> anim_camera_area_table;

		public override string GetResourcePath(int id = 0)
		{
			return "json/anim_camera_area_table";
		}
	}
}
